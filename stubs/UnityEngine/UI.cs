// Stand-in for Unity's UI module (UnityEngine.UI): only the members that src/ calls.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        float from = 1, to = 1, start, duration;

        /// <summary>The alpha that the running fade has reached by now.</summary>
        internal float alpha => duration <= 0 ? to : from + (to - from) * System.Math.Min(1, (Time.time - start) / duration);

        /// <summary>Starts a fade from the alpha reached so far.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            (from, to, start, this.duration) = (this.alpha, alpha, Time.time, duration);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable { }

    public class InputField : Selectable { }
}
