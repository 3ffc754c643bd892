using VeerYeast;

/// <summary>
/// VR平台模块: the platform this build runs on, as set on VRPlatformSelector, and the product
/// name put into the HTTP User-Agent.
/// </summary>
public class VRPlatformModule : Singleton<VRPlatformModule>, IModule
{
    public static EVRPlatform Platform
    {
        get { return VRPlatformSelector.Instance.Platform; }
    }

    /// <summary>
    /// The "name_agent" key of the global config, or else the platform name. Read after
    /// DataModule is loaded.
    /// </summary>
    public static string NameAgent
    {
        get { return DataModule.GetString(DataModule.GLOBAL_CONFIG, GlobalConfigKey.NAME_AGENT, Platform.ToString()); }
    }

    public void LoadModule()
    {
    }

    public void UnloadModule()
    {
    }
}
