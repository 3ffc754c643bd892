// Stand-in for the Google VR SDK's GvrEye (one eye of the stereo rig); no eye camera is rendered.
using UnityEngine;

public class GvrEye : MonoBehaviour
{
    /// <summary>Layers this eye flips relative to the main camera's culling mask.</summary>
    public LayerMask toggleCullingMask;
}
