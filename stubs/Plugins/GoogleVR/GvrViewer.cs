// Stand-in for the Google VR SDK's GvrViewer (project-modified): the members the scripts call; no device, no distortion rendering.
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    /// <summary>
    /// The scripts pass these to ToggleViewMode(int mode), so they are int constants:
    /// 0 toggles, 1 is the flat (mono) view, 2 the headset (stereo) view.
    /// </summary>
    public static class StereoScreenType
    {
        public const int None = 0;
        public const int LeftOnly = 1;
        public const int Both = 2;
    }

    private static GvrViewer _Instance;

    /// <summary>The viewer in the scene; one is created on first use if there is none.</summary>
    public static GvrViewer Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<GvrViewer>();
                if (_Instance == null)
                {
                    _Instance = new GameObject("GvrViewerMain").AddComponent<GvrViewer>();
                }
            }
            return _Instance;
        }
    }

    /// <summary>The stereo rig of the main camera (null when there is no main camera).</summary>
    public static StereoController Controller
    {
        get
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            StereoController controller = cam.GetComponent<StereoController>();
            if (controller == null)
            {
                controller = cam.gameObject.AddComponent<StereoController>();
            }
            return controller;
        }
    }

    public bool VRModeEnabled { get; set; } = true;

    /// <summary>
    /// The tracked head pose. There is no sensor: a program or a test turns the head by setting
    /// HeadPose.Orientation; GvrHead applies it to its transform each frame.
    /// </summary>
    public Pose3D HeadPose { get; } = new Pose3D();

    /// <summary>True in the frame the viewer's trigger was pressed; set it to press, cleared after the frame.</summary>
    public bool Triggered { get; set; }

    public GvrProfile Profile { get; } = new GvrProfile();

    public void SetScreenSize(float width, float height)
    {
        Profile.screen.width = width;
        Profile.screen.height = height;
    }

    /// <summary>Makes the current heading the forward direction (yaw back to 0; pitch and roll follow gravity).</summary>
    public void Recenter()
    {
        Vector3 euler = HeadPose.Orientation.eulerAngles;
        HeadPose.Orientation = Quaternion.Euler(euler.x, 0f, euler.z);
    }

    void LateUpdate()
    {
        Triggered = false;
    }
}
