/*
 * Reacts to Vuforia tracking changes for one image target and manages a spawned model shared
 * across targets. When the target is found, its renderers and colliders are shown and go is
 * spawned if no target has claimed the model yet; the model is then handed to lockarHandler. When
 * the target is lost, they are hidden. State is shared through PlayerPrefs strings such as
 * ShowClose, currentTrackable and UITakePictures, where the text null marks that no target owns
 * the model. The static AttachCamera.changeAR event makes each handler discard its model and pick
 * the next prefab from gos.
 */
using UnityEngine;

namespace Vuforia
{
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        public float distance = 750;
        public float height = 500;
        public GameObject go;
        public GameObject[] gos;
        GameObject spawnedModel;
        public Transform lockpos;
        Rect closeRect;
        GUIStyle closeBtnStyle;
        /// <summary>
        /// This is the index into gos for the next swap; starting at 1 makes the first swap move to
        /// the second prefab.
        /// </summary>
        int nextModelIndex = 1;
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;
        private string trackerName;
        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNITY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            // Each handler's Start overwrites this static, so the one that starts last is kept.
            GuiFuctions.currentTracker = this.gameObject;

            closeRect = new Rect(Screen.width / 40, Screen.height / 50, Screen.width / 6, Screen.width / 6);

            // Resetting these flags at start means OnTrackingLost does nothing until some target
            // has been found.
            PlayerPrefs.SetString("ShowCameraButton", "false");
            PlayerPrefs.SetString("ShowClose", "false");
            PlayerPrefs.SetString("currentTrackable", "null");
            PlayerPrefs.SetString("Destroy", "false");
            PlayerPrefs.SetString("TarckerLost", "false");

            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }



        }



        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status is handled
            // as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }



        public void OnTrackingFound()
        {
            PlayerPrefs.SetString("ShowCameraButton", "true");
            PlayerPrefs.SetString("TarckerLost", "false");
            PlayerPrefs.SetString("lookEnable", "false");

            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            GuiFuctions.mTrackableBehaviour = mTrackableBehaviour;

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Unity names copies with a (Clone) suffix, so spawning is skipped while a copy of go
            // exists. The currentTrackable check then lets only the first target found claim the
            // model.
            if (go != null && GameObject.Find(go.name + "(Clone)") == null)
            {

                if (PlayerPrefs.GetString("currentTrackable") == "null")
                {
                    PlayerPrefs.SetString("currentTrackable", mTrackableBehaviour.TrackableName);
                    spawnedModel = Instantiate(go);
                    trackerName = mTrackableBehaviour.TrackableName;
                    lockarHandler.go = spawnedModel;
                    lockarHandler.distance = distance;
                    lockarHandler.height = height;
                }

            }

            if (spawnedModel != null)
            {
                // Only the target that claimed the model moves it to its own position, with the
                // rotation reset.
                if (mTrackableBehaviour.TrackableName == PlayerPrefs.GetString("currentTrackable"))
                {
                    spawnedModel.transform.rotation = Quaternion.identity;
                    spawnedModel.transform.position = mTrackableBehaviour.gameObject.transform.position;
                }
            }



            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }



            PlayerPrefs.SetString("EnableTracker", "false");

            PlayerPrefs.SetString("ShowClose", "true");

        }

        public void OnTrackingLost()
        {
            // ShowClose is true only after a target was found, so a loss before any detection is
            // ignored.
            if (PlayerPrefs.GetString("ShowClose") == "true")
            {
                Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
                Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

                if (PlayerPrefs.GetString("UITakePictures") == "false")
                {
                    PlayerPrefs.SetString("TarckerLost", "true");
                    PlayerPrefs.SetString("lookEnable", "true");
                }

                // In photo mode a loss also clears ShowClose, which makes Update destroy all
                // TempUI objects on the following frames.
                if (PlayerPrefs.GetString("UITakePictures") == "true")
                {
                    PlayerPrefs.SetString("ShowClose", "false");
                    PlayerPrefs.SetString("TarckerLost", "true");
                    PlayerPrefs.SetString("lookEnable", "false");
                    lockarHandler.destroyGO();
                }

                // Disable rendering:
                foreach (Renderer component in rendererComponents)
                {
                    component.enabled = false;
                }

                // Disable colliders:
                foreach (Collider component in colliderComponents)
                {
                    component.enabled = false;
                }

            }
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS

        void Update()
        {
            // This runs every frame, so while ShowClose is false any TempUI object is destroyed on
            // the next Update.
            if (PlayerPrefs.GetString("ShowClose") == "false")
            {
                GameObject[] tempCanvas = GameObject.FindGameObjectsWithTag("TempUI");

                foreach (GameObject g in tempCanvas)
                {
                    Destroy(g);
                }
            }

            if (PlayerPrefs.GetString("UITakePictures") == "true")
            {
                lockarHandler.destroyGO();
            }
        }

        private void OnEnable()
        {
            AttachCamera.changeAR += HandlechangeAR;
        }

        private void HandlechangeAR()
        {
            OnTrackingLost();

            Destroy(spawnedModel);
            // Releasing currentTrackable lets the next target that is found spawn the new prefab.
            PlayerPrefs.SetString("currentTrackable", "null");

            // With 3 prefabs and the index at 1, the first swap picks gos[1] and the index becomes
            // 2. The second swap picks gos[2], and the index reaches 3 and resets to 0. The third
            // swap picks gos[0].
            go = gos[nextModelIndex % gos.Length];

            nextModelIndex++;

            if (nextModelIndex == gos.Length)
            {
                nextModelIndex = 0;
            }
        }
    }
}
