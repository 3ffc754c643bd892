using System;
using System.IO;
using UnityEngine;
using VeerYeast;
using Xunit;

public class FrameworkTests
{
    private const string Config = DataModule.GLOBAL_CONFIG;
    private readonly string _DataPath;

    public FrameworkTests()
    {
        PlayerLoop.Reset();
        _DataPath = Path.Combine(Path.GetTempPath(), "zendebex-fw-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("ZENDEBEX_DATA_PATH", _DataPath);
    }

    [Fact]
    public void SettingsSavedByTheAppAreReadBackOnTheNextStart()
    {
        Singleton<DataModule>.Instance.LoadModule();
        // As PlayerManager stores the sound settings: the bool stays in memory, the float save writes both.
        DataModule.SetBool(Config, "content_player_sound_off", true, false);
        DataModule.SetFloat(Config, "content_player_volume", 0.25f, true);
        DataModule.SetString(Config, "language", "zh", true);

        Singleton<DataModule>.Instance.LoadModule();

        Assert.True(File.Exists(Path.Combine(_DataPath, "config", "global_config.json")));
        Assert.True(DataModule.GetBool(Config, "content_player_sound_off", false));
        Assert.Equal(0.25f, DataModule.GetFloat(Config, "content_player_volume", 1));
        Assert.Equal("zh", DataModule.GetString(Config, "language", null));
    }

    [Fact]
    public void CorruptConfigGivesDefaultsAndTheNextSaveRepairsIt()
    {
        Directory.CreateDirectory(Path.Combine(_DataPath, "config"));
        File.WriteAllText(Path.Combine(_DataPath, "config", "global_config.json"), "{\"content_player_volume\": 0.");

        Singleton<DataModule>.Instance.LoadModule();
        Assert.Equal(1f, DataModule.GetFloat(Config, "content_player_volume", 1));

        DataModule.SetFloat(Config, "content_player_volume", 0.5f, true);
        Singleton<DataModule>.Instance.LoadModule();
        Assert.Equal(0.5f, DataModule.GetFloat(Config, "content_player_volume", 1));
    }

    [Fact]
    public void TurningThePhoneReachesTheExpressModuleAndNoOtherHandler()
    {
        GameObject head = new GameObject("Head");
        head.AddComponent<GvrHead>();
        GameObject cam = new GameObject("Main Camera");
        cam.transform.SetParent(head.transform, false);
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        AppHierarchy.Instance.VRMode2DPanelInst = new GameObject("VRMode2DPanel").AddComponent<VRMode2DPanel>();

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Singleton<RawInputModule>.Instance.LoadModule();
        AppExpressModule express = MonoSingleton<AppExpressModule>.Instance;
        express.LoadModule();
        Assert.Equal(AppExpressSession.MAIN_CAMERA_LANDSCAPE_FOV, camera.fieldOfView);
        AppExpressSession.bCancelAutoUpnext = true;
        try
        {
            // RawInputModule sees the turn and posts it; AppExpressModule picks the portrait view.
            Screen.orientation = ScreenOrientation.Portrait;
            Singleton<RawInputModule>.Instance.UpdateModule();
            express.LateUpdateModule();

            Assert.Equal(EViewType.Portrait, express.CurrentViewType);
            Assert.Equal(AppExpressSession.MAIN_CAMERA_PORTRAIT_FOV, camera.fieldOfView);
            // The module's video-end handler was not reached.
            Assert.True(AppExpressSession.bCancelAutoUpnext);
        }
        finally
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            AppExpressSession.bCancelAutoUpnext = false;
        }
    }
}
