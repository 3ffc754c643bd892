// Stand-in for the Google VR SDK's GvrHead: applies GvrViewer's head pose to its transform each frame.
using UnityEngine;

public class GvrHead : MonoBehaviour
{
    public delegate void HeadUpdatedDelegate(GameObject head);

    /// <summary>Raised each frame after the pose is applied, so listeners can adjust the rotation.</summary>
    public event HeadUpdatedDelegate OnHeadUpdated;

    public bool trackRotation = true;

    void Update()
    {
        if (trackRotation)
        {
            transform.localRotation = GvrViewer.Instance.HeadPose.Orientation;
        }
        if (OnHeadUpdated != null)
        {
            OnHeadUpdated(gameObject);
        }
    }
}
