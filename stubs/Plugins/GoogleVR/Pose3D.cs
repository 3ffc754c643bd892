// Stand-in for the Google VR SDK's Pose3D (GvrViewer.HeadPose): a settable head orientation.
using UnityEngine;

public class Pose3D
{
    public Quaternion Orientation { get; set; } = Quaternion.identity;
}
