/*
 * Holds public handlers meant to be wired to UI events, covering toggling, playback, spawning,
 * links and texture stepping. Update fades an optional image and text to transparent. The
 * photo-mode handlers work with DefaultTrackableEventHandler through PlayerPrefs strings, and with
 * the lockarHandler and GuiFuctions types.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class ClickListner : MonoBehaviour
{

    /// <summary>
    /// While this keeps the placeholder text, PlayAnimation does no lookup by name.
    /// </summary>
    public string animationGO = "--GameObject with animation--";
    public bool parentToCanvas;
    public Animation animation;
    public AudioSource audioSource;
    public GameObject parentUIComponent;
    public GameObject[] objectsToShow;

    bool once;

    public GameObject coatObject;
    public bool enableExit;
    public bool RenderInEveryplay;

    public Image _fadeImage;
    public Text _fadeText;
    public float _fadeTime;
    public bool deleteTempUI;

    // Use this for initialization
    void Start()
    {

    }

    public void ToggleCanvas(Object UIElement)
    {
        GameObject gameObjU = (GameObject)UIElement;
        Canvas canU = gameObjU.GetComponent<Canvas>();
        // Only the Canvas component is flipped; the object itself stays active.
        canU.enabled = !canU.enabled;
    }

    public void FindObjAndEnable(string ObjectTag)
    {
        // Inactive objects are found too, so that they can be activated.
        GameObject[] taggedObjects = System.Array.FindAll(FindObjectsOfType<GameObject>(true), g => g.tag == ObjectTag);

        foreach (GameObject z in taggedObjects)
        {
            z.SetActive(true);
        }
    }
    // Update is called once per frame
    void LateUpdate()
    {

    }
    void Update()
    {
        if (_fadeImage)
        {
            // This is called every frame while the reference is set, and the third argument makes
            // the fade ignore Time.timeScale.
            _fadeImage.CrossFadeAlpha(0, _fadeTime, true);
        }
        if (_fadeText)
        {
            _fadeText.CrossFadeAlpha(0, _fadeTime, true);
        }
    }

    public void ToggleGameObject(Object go)
    {

        GameObject gameObj = (GameObject)go;
        bool active = gameObj.activeSelf;
        gameObj.SetActive(!active);
    }

    public void PlayAnimation(string animationName)
    {

        // A real object name replaces the assigned animation on every call; otherwise the assigned
        // one is kept, falling back to this object's own Animation.
        if (animationGO != "--GameObject with animation--" && animationGO != string.Empty)
        {

            animation = GameObject.Find(animationGO).GetComponent<Animation>();
        }
        else if (animation == null)
        {

            animation = GetComponent<Animation>();
        }
        // Clip names that are not found are ignored instead of played.
        if (animation.GetClip(animationName) != null)
        {
            animation.Play(animationName);

        }
    }

    public void OpenURL(string URL)
    {
        Application.OpenURL(URL);
    }

    public void Instantiate(Object objectToInstantiate)
    {
        GameObject obj = objectToInstantiate as GameObject;
        Object.Instantiate(obj);
    }

    public void InstantiateUI(Object objectToInstantiate)
    {
        if (deleteTempUI)
        {

            // TempUI objects are collected before the new copy exists, so the new copy is never in
            // this list.
            GameObject[] tempCanvas = GameObject.FindGameObjectsWithTag("TempUI");

            foreach (GameObject g in tempCanvas)
            {
                Destroy(g);
            }
        }
        GameObject obj = objectToInstantiate as GameObject;
        GameObject newGameObj = Instantiate(obj, obj.transform.position, obj.transform.rotation);
        if (parentUIComponent != null)
        {
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent instead of its world placement.
            newGameObj.transform.SetParent(parentUIComponent.transform, false);
        }
    }

    public void PlayAudio(Object audioClip)
    {
        AudioClip clip = (AudioClip)audioClip;
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void ToggleButtonInteractable(Object UIElement)
    {
        GameObject gameObj = (GameObject)UIElement;
        Button button = gameObj.GetComponent<Button>();
        button.interactable = !button.interactable;
    }

    public void ToggleCheckboxInteractable(Object UIElement)
    {
        GameObject gameObj = (GameObject)UIElement;
        Toggle check = gameObj.GetComponent<Toggle>();
        check.interactable = !check.interactable;
    }

    public void ToggleInputfieldInteractable(Object UIElement)
    {
        GameObject gameObj = (GameObject)UIElement;
        InputField input = gameObj.GetComponent<InputField>();
        input.interactable = !input.interactable;
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void NextButton(Object changeTextureScript)
    {
        // The argument is a GameObject carrying ChangeTextures; the button only forwards the call
        // to it.
        GameObject gameObj = (GameObject)changeTextureScript;
        ChangeTextures texture = gameObj.GetComponent<ChangeTextures>();
        texture.ChangeCoatNext();
    }

    public void PreviousButton(Object changeTextureScript)
    {
        GameObject gameObj = (GameObject)changeTextureScript;
        ChangeTextures texture = gameObj.GetComponent<ChangeTextures>();
        texture.ChangeCoatPrevious();
    }

    public void OpenTakePicture()
    {
        // The photo mode opens once a target has been found.
        if (PlayerPrefs.GetString("ShowCameraButton") == "true")
        {
            // While UITakePictures is true, each DefaultTrackableEventHandler calls
            // lockarHandler.destroyGO every frame, and a tracking loss clears ShowClose.
            PlayerPrefs.SetString("UITakePictures", "true");
        }
    }

    public void CloseTakePicture()
    {

        GuiFuctions.CloseUITakePicture();

        // Every trackable in lockarHandler._imagetargetsstatic is re-enabled after
        // GuiFuctions.CloseUITakePicture runs.
        foreach (TrackableBehaviour tb in lockarHandler._imagetargetsstatic)
        {
            tb.enabled = true;
        }
    }

}
