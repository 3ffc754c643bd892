/*
 * Checks that the framework modules keep and restore app state across a simulated restart, where
 * calling LoadModule again stands for the next start. Covered are config values written by
 * DataModule, a corrupt config that falls back to defaults until the next save, a device language
 * with no string file, avatar and thumbnail files cached on disk, and messages that no longer
 * reach a destroyed module. Tests that change static state (screen orientation, an environment
 * variable, the native helper class, bCancelAutoUpnext) put it back in finally blocks.
 */
using System;
using System.IO;
using UnityEngine;
using VeerYeast;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// The global config name, passed to every DataModule get and set below.
    /// </summary>
    private const string Config = DataModule.GLOBAL_CONFIG;
    /// <summary>
    /// Per-test data directory from TestSetup.NewDataPath; the config file and the avatar image are
    /// written under it.
    /// </summary>
    private readonly string _DataPath;

    // The native app's helper class, as AndroidPlatformService reaches it: the device language.
    public static class NativeHost
    {
        /// <summary>
        /// Static and mutable: the test sets it before each LoadModule, so the next GetLanguageId
        /// call returns that value, and it keeps it after the test ends.
        /// </summary>
        public static string LanguageId = "en";

        public static string GetLanguageId()
        {
            return LanguageId;
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a reset player loop and its
    /// own data path.
    /// </summary>
    public FrameworkTests()
    {
        PlayerLoop.Reset();
        _DataPath = TestSetup.NewDataPath("zendebex-fw-");
    }

    [Fact]
    public void SettingsSavedByTheAppAreReadBackOnTheNextStart()
    {
        Singleton<DataModule>.Instance.LoadModule();
        // As PlayerManager stores the sound settings: the bool stays in memory, the float save writes both.
        DataModule.SetBool(Config, "content_player_sound_off", true, false);
        DataModule.SetFloat(Config, "content_player_volume", 0.25f, true);
        DataModule.SetString(Config, "language", "zh", true);

        // Loading again rereads global_config.json, so the asserts below see only what reached
        // disk, not what stayed in memory.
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
        // The file ends in the middle of a number, so it can't be parsed as JSON.
        File.WriteAllText(Path.Combine(_DataPath, "config", "global_config.json"), "{\"content_player_volume\": 0.");

        Singleton<DataModule>.Instance.LoadModule();
        // The unreadable file gives no value, so the caller's default of 1 comes back.
        Assert.Equal(1f, DataModule.GetFloat(Config, "content_player_volume", 1));

        // A save with true writes the file again, so the reload below reads 0.5.
        DataModule.SetFloat(Config, "content_player_volume", 0.5f, true);
        Singleton<DataModule>.Instance.LoadModule();
        Assert.Equal(0.5f, DataModule.GetFloat(Config, "content_player_volume", 1));
    }

    [Fact]
    public void DeviceLanguageWithoutItsStringFileLeavesTheStartGoingInTheLastLanguage()
    {
        string resources = Path.Combine(_DataPath, "Resources");
        Directory.CreateDirectory(Path.Combine(resources, "Localization"));
        File.WriteAllText(Path.Combine(resources, "Localization", "en.json"), "{\"views\": [\"{0} view\", \"{0} views\"]}");
        // Points the localization loader at this temporary Resources folder, which holds only
        // en.json.
        Environment.SetEnvironmentVariable("ZENDEBEX_RESOURCES_PATH", resources);
        // Swaps AndroidSDK.HelperClass for the nested NativeHost class and returns the old helper,
        // which the finally block restores.
        AndroidJavaClass oldHelper = TestSetup.UseNativeHost("FrameworkTests$NativeHost");
        try
        {
            NativeHost.LanguageId = "en-US";
            Singleton<LocalizationModule>.Instance.LoadModule();
            // Chinese is supported, but this build has no Localization/zh_CN: App.Start goes on.
            NativeHost.LanguageId = "zh-CN";
            Singleton<LocalizationModule>.Instance.LoadModule();
        }
        finally
        {
            AndroidSDK.HelperClass = oldHelper;
            Environment.SetEnvironmentVariable("ZENDEBEX_RESOURCES_PATH", null);
        }

        // Both loads leave English current, and the count 3 picks the plural form "{0} views".
        Assert.Equal("en", LocalizationModule.CurrentLanguageId);
        Assert.Equal("3 views", LocalizationModule.GetLocalizedIntString("views", 3));
    }

    [Fact]
    public void AnAvatarShownOnceIsKeptOnDiskForTheNextStart()
    {
        Directory.CreateDirectory(_DataPath);
        string image = Path.Combine(_DataPath, "avatar.png");
        // A 4x2 texture encoded to PNG gives real image bytes that can be decoded.
        byte[] png = new Texture2D(4, 2).EncodeToPNG();
        File.WriteAllBytes(image, png);
        Singleton<DynamicResourceModule>.Instance.LoadModule();
        Singleton<LocalCacheModule>.Instance.LoadModule();
        UserInfo user = new UserInfo { uid = 7, profile = new UserProfile { avatar_url = new Uri(image).AbsoluteUri } };

        Sprite shown = null;
        user.GetUserAvatarAsync(delegate (Sprite s) { shown = s; });
        HostTests.FramesUntil(null, () => shown != null);

        Assert.NotNull(shown);
        // The cache path is the cache root plus UrlTrimToFileName of the URL plus ".png", and
        // equal bytes show the file was stored unchanged.
        string cached = UserAvatarCacheManager.USER_AVATAR_CACHE_ROOT + ContentDownloadUtilities.UrlTrimToFileName(user.profile.avatar_url) + ".png";
        Assert.Equal(png, File.ReadAllBytes(cached));

        // A content thumbnail shown once is kept the same way.
        ContentInfo content = ContentInfo.CreateInstance();
        content.ThumbnailDic[ContentUtils.Thumbnail_Key_Normal_Small] = new Uri(image).AbsoluteUri;
        // Thumbnails use the same naming with a ".jpg" extension.
        string thumb = ContentThumbnailCacheManager.CONTENT_THUMBNAIL_CACHE_ROOT + ContentDownloadUtilities.UrlTrimToFileName(content.GetThumbnailUrl(ContentUtils.Thumbnail_Key_Normal_Small)) + ".jpg";
        content.GetThumbnailSmallAsync(delegate (Texture2D t) { });
        // The callback ignores the texture, so the wait polls for the cache file instead.
        HostTests.FramesUntil(null, () => File.Exists(thumb));
        Assert.True(File.Exists(thumb));
    }

    [Fact]
    public void TurningThePhoneReachesTheExpressModuleAndNoOtherHandler()
    {
        Camera camera = TestSetup.ExpressObjects();

        // Landscape is set before LoadModule so the module starts with the landscape field of
        // view.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Singleton<RawInputModule>.Instance.LoadModule();
        AppExpressModule express = MonoSingleton<AppExpressModule>.Instance;
        express.LoadModule();
        Assert.Equal(AppExpressSession.MAIN_CAMERA_LANDSCAPE_FOV, camera.fieldOfView);
        // Set as a marker: it stays true only if nothing resets it, so the later assert can show
        // the video-end handler never ran.
        AppExpressSession.bCancelAutoUpnext = true;
        try
        {
            // RawInputModule sees the turn and posts it; AppExpressModule picks the portrait view.
            Screen.orientation = ScreenOrientation.Portrait;
            // RawInputModule must update first so it can post the turn before AppExpressModule
            // applies it in LateUpdateModule.
            Singleton<RawInputModule>.Instance.UpdateModule();
            express.LateUpdateModule();

            Assert.Equal(EViewType.Portrait, express.CurrentViewType);
            Assert.Equal(AppExpressSession.MAIN_CAMERA_PORTRAIT_FOV, camera.fieldOfView);
            // The module's video-end handler was not reached.
            Assert.True(AppExpressSession.bCancelAutoUpnext);
        }
        finally
        {
            // Screen orientation is static, so it is set back for the other tests.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            AppExpressSession.bCancelAutoUpnext = false;
        }
    }

    [Fact]
    public void ADestroyedModuleNoLongerHearsMessages()
    {
        TestSetup.ExpressObjects();
        AppExpressModule express = MonoSingleton<AppExpressModule>.Instance;
        express.LoadModule();
        // DestroyImmediate removes the module at once, not at the end of the frame, so the Post
        // below already finds it gone.
        UnityEngine.Object.DestroyImmediate(express.gameObject);
        AppExpressSession.bCancelAutoUpnext = true;
        try
        {
            // The player's video end goes to the listeners still in the scene only.
            Singleton<ContentPlayerModule>.Instance.Post("ContentPlayerModule_OnVideoEnd");

            Assert.True(AppExpressSession.bCancelAutoUpnext);
        }
        finally
        {
            AppExpressSession.bCancelAutoUpnext = false;
        }
    }
}
