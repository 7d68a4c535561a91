/*
 * Sets up the canvas it is attached to in Start, then serves as a set of public handlers for UI
 * events. Start gives the canvas the main camera if it has none, removes other TempUI-tagged
 * objects, and caches the Camera found under the object named ARCamera. EnableARCamera and
 * EnableSecondaryCamera both rely on that cached camera and record the active camera in the
 * SecondaryCamera PlayerPrefs string. LoadLevel raises the static changeAR event, which
 * DefaultTrackableEventHandler instances subscribe to so they can swap their tracked model.
 */
using UnityEngine;

public class AttachCamera : MonoBehaviour
{
    public bool attachCamera = true;
    public bool deleteExistingTempCanvas;

    [System.Serializable]
    public class FindObjPlayAnimation
    {
        public string objectName;
        public string animationName;
        public bool resumeAnimation;
    }

    /// <summary>
    /// Each entry names a scene object looked up with GameObject.Find, the clip to play on its
    /// Animation, and whether that clip's speed is reset to 1 first.
    /// </summary>
    public FindObjPlayAnimation[] findObjPlayAnim;

    private GameObject ARCamera;
    private Camera ARCameraComponent;

    public delegate void ChangeAR();
    /// <summary>
    /// Raised by LoadLevel; DefaultTrackableEventHandler subscribes to it in OnEnable.
    /// </summary>
    public static event ChangeAR changeAR;


    // Use this for initialization
    void Start()
    {
        if (attachCamera == true)
        {
            Canvas tempCan = gameObject.GetComponent<Canvas>();

            // Only an unset camera is filled in, so one assigned in the inspector is kept; a
            // Canvas must be on this same object.
            if (tempCan.worldCamera == null)
            {
                tempCan.worldCamera = Camera.main;
            }
        }

        if (deleteExistingTempCanvas == true)
        {
            GameObject[] tempCanvas = GameObject.FindGameObjectsWithTag("TempUI");

            foreach (GameObject g in tempCanvas)
            {
                // Skipping itself lets the newest canvas survive while older temporary UI is
                // removed.
                if (g != gameObject)
                {
                    Destroy(g);
                }
            }
        }

        ARCamera = GameObject.Find("ARCamera");

        if (ARCamera)
        {
            // Holds the first Camera on ARCamera or its children, and both camera-switching
            // methods use it.
            ARCameraComponent = ARCamera.GetComponentInChildren<Camera>();

        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CloseDeleteCanvas()
    {
        GameObject[] tempCanvas = GameObject.FindGameObjectsWithTag("TempUI");

        foreach (GameObject g in tempCanvas)
        {
            Destroy(g);
        }
    }

    public void DeleteSelectedCanvas(string name)
    {
        GameObject selected = GameObject.Find(name);
        Destroy(selected);
    }

    public void FindObjectPlayAnimation()
    {
        foreach (FindObjPlayAnimation entry in findObjPlayAnim)
        {
            GameObject animatedObject = GameObject.Find(entry.objectName);

            if (entry.resumeAnimation)
            {
                // The clip's playback speed is reset to 1 before playing, so a clip that was
                // slowed or stopped through its speed runs at normal rate.
                animatedObject.GetComponent<Animation>()[entry.animationName].speed = 1;
            }

            animatedObject.GetComponent<Animation>().Play(entry.animationName);

        }

    }

    public void EnableARCamera()
    {
        ARCameraComponent.enabled = true;
        PlayerPrefs.SetString("SecondaryCamera", "false");


        GameObject[] closeCam = GameObject.FindGameObjectsWithTag("CloseCam");
        foreach (GameObject g in closeCam)
        {
            if (g.activeSelf)
            {
                g.SetActive(false);
            }
        }
    }

    public void PlayCameraAnimation(Object aclip)
    {
        AnimationClip animationClip = (AnimationClip)aclip;
        GameObject[] closeCam = GameObject.FindGameObjectsWithTag("CloseCam");
        foreach (GameObject g in closeCam)
        {

            if (g.activeSelf == true)
            {
                Animation animation = g.GetComponent<Animation>();
                // GetClip returns null for an unknown name, so only CloseCam objects that own a
                // clip with this name play it.
                if (animation.GetClip(animationClip.name))
                {
                    animation.Play(animationClip.name);
                }
            }
        }
    }

    public void EnableSecondaryCamera()
    {
        Camera CloseCamera;
        GameObject[] closeCam = GameObject.FindGameObjectsWithTag("CloseCam");

        // Each CloseCam camera is toggled on its own. A disabled one is enabled and the AR camera
        // is turned off; an enabled one is disabled and the AR camera is turned back on. With
        // several CloseCam objects, the AR camera and the flag end in the state set by the last
        // one.
        foreach (GameObject z in closeCam)
        {
            CloseCamera = z.GetComponent<Camera>();

            if (CloseCamera.enabled == false)
            {
                ARCameraComponent.enabled = false;

                CloseCamera.enabled = true;

                PlayerPrefs.SetString("SecondaryCamera", "true");

            }
            else if (CloseCamera.enabled == true)
            {

                CloseCamera.enabled = false;
                PlayerPrefs.SetString("SecondaryCamera", "false");

                ARCameraComponent.enabled = true;

            }
        }

    }

    public void DeleteCurrentCanvas()
    {
        // Destroys the whole object that holds the nearest Canvas on this object or its parents.
        Destroy(gameObject.GetComponentInParent<Canvas>().gameObject);
    }

    public void LoadLevel(string _levelName)
    {
         
        // Every subscribed tracker handler drops its current model and moves on to its next
        // prefab.
        changeAR();
    }

}
