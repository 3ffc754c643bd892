using UnityEngine;
using VeerYeast;

/// <summary>
/// Build and export settings, set in the Inspector: the target VR platform and which server an
/// exported build talks to when the global config names none (stage first, then oversea, else
/// china).
/// </summary>
public class VRPlatformSelector : MonoSingleton<VRPlatformSelector>
{
    public EVRPlatform Platform = EVRPlatform.Default;

    public bool bExportServerStage = false;

    public bool bExportServerOversea = false;
}
