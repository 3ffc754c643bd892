using UnityEngine;
using VeerYeast;

/// <summary>
/// VR panel for online video. It also holds the brightness of the content sphere, which the
/// experience player dims and brightens through TargetIntensity and SetIntensity.
/// </summary>
public class VideoVRPanel : UIVRPanel
{
    /// <summary>
    /// Sphere brightness: 1 shows the content as it is, 0 is black.
    /// </summary>
    public float TargetIntensity { get; private set; } = 1f;

    public override CanvasGroup MainRootCanvasGroup
    {
        get { return null; }
    }

    public void SetIntensity(float intensity)
    {
        TargetIntensity = intensity;
        Singleton<PlayerEnvironmentController>.Instance.SphereSetColor(new Color(intensity, intensity, intensity, 1f));
    }
}
