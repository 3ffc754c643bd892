// Stand-in for the Google VR SDK's StereoController (the rig behind GvrViewer.Controller): its head and two eyes.
using UnityEngine;

public class StereoController : MonoBehaviour
{
    /// <summary>The GvrHead on this camera or a parent; added to the camera if there is none.</summary>
    public GvrHead Head
    {
        get
        {
            GvrHead head = GetComponentInParent<GvrHead>();
            if (head == null)
            {
                head = gameObject.AddComponent<GvrHead>();
            }
            return head;
        }
    }

    /// <summary>The left and right eye under this camera; created as child objects if missing.</summary>
    public GvrEye[] Eyes
    {
        get
        {
            GvrEye[] eyes = GetComponentsInChildren<GvrEye>(true);
            if (eyes.Length < 2)
            {
                for (int i = eyes.Length; i < 2; i++)
                {
                    GameObject eye = new GameObject(i == 0 ? "Main Camera Left" : "Main Camera Right");
                    eye.transform.SetParent(transform, false);
                    eye.AddComponent<GvrEye>();
                }
                eyes = GetComponentsInChildren<GvrEye>(true);
            }
            return eyes;
        }
    }
}
