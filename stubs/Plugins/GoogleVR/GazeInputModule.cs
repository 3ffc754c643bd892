// Stand-in for the Google VR SDK's GazeInputModule: holds the gaze pointer; no gaze ray is cast.
using UnityEngine;

public class GazeInputModule : MonoBehaviour
{
    public static IGvrGazePointer gazePointer;
}
