// Stand-in for the Unity engine (UnityEngine): the components and assets that src/ uses, with only the
// members that it calls. What a person would see or hear and no renderer shows is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// Unity's Renderer.material gives each renderer its own copy of the shared material on
        /// first access. Here it is a plain field, and a separate copy comes only from Instantiate.
        /// </summary>
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Behaviour { }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;

        public void SetColor(string name, Color value) => colors[name] = value;

        internal Material Duplicate()
        {
            var copy = (Material)Copy();
            copy.colors = new Dictionary<string, Color>(colors);
            return copy;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly int width, height, channels;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            (this.width, this.height) = (width, height);
            channels = textureFormat == TextureFormat.RGB24 ? 3 : 4;
            pixels = new byte[width * height * channels];
        }

        /// <summary>Reads the screen, which no renderer draws: the pixels read are opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
            {
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                {
                    int i = (y * width + x) * channels;
                    Array.Clear(pixels, i, channels);
                    if (channels == 4)
                    {
                        pixels[i + 3] = 255;
                    }
                }
            }
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height,
                channels == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Only the texture's name is kept; rect and pivot are ignored. A Unity sprite keeps its
        /// texture, rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal string name;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        internal List<AnimationState> states = new List<AnimationState>();
        internal string playing;

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

        public AnimationClip GetClip(string name) => this[name]?.clip;

        internal void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { clip = clip, name = newName });

        public bool Play(string animation)
        {
            if (this[animation] == null)
            {
                return false;
            }
            // playing stays set until another Play. In Unity a clip that does not loop stops at
            // its end.
            playing = animation;
            Console.WriteLine($"[animation] {gameObject.name} plays {animation}");
            return true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("[audio] " + clip?.name);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("[sound] " + clip?.name);
    }

    public class Font : Object { }
}
