// Stand-in for the Google VR SDK's IGvrGazePointer: the calls GazeInputModule makes on the registered gaze pointer.
using UnityEngine;

public interface IGvrGazePointer
{
    /// <summary>The gaze reached targetObject (at intersectionPosition); isInteractive: it takes clicks.</summary>
    void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive);

    /// <summary>The gaze stays on targetObject, once a frame.</summary>
    void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive);

    /// <summary>The gaze left targetObject.</summary>
    void OnGazeExit(Camera camera, GameObject targetObject);
}
