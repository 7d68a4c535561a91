using UnityEngine;
using Vuforia;

/// <summary>
/// Holds the model that a target spawned and the scene's image targets; destroyGO removes the model and
/// frees the one-model claim.
/// </summary>
public class lockarHandler : MonoBehaviour
{
    public static GameObject go;
    public static float distance;
    public static float height;
    public static TrackableBehaviour[] _imagetargetsstatic;

    void Start()
    {
        _imagetargetsstatic = FindObjectsOfType<TrackableBehaviour>();
    }

    public static void destroyGO()
    {
        Destroy(go);
        // "null" is the sentinel that OnTrackingFound tests before it spawns a model.
        PlayerPrefs.SetString("currentTrackable", "null");
    }
}
