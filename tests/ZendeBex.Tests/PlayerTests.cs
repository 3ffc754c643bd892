using System;
using System.Collections.Generic;
using UnityEngine;
using VeerYeast;
using Xunit;

public class PlayerTests : IDisposable
{
    private readonly MediaPlayerCtrl _Native;
    private readonly AndroidJavaClass _OldHelper;

    // The host app's side of the native calls the player makes.
    public static class NativeHost
    {
        public static readonly List<string> PlayerErrors = new List<string>();

        public static int GetHighestResolution()
        {
            return 2160;
        }

        public static void PlayerError(string message)
        {
            PlayerErrors.Add(message);
        }
    }

    // The scene objects the player reaches (the scene file is not in the repository), then the
    // player module loaded as App loads it.
    public PlayerTests()
    {
        PlayerLoop.Reset();
        TestSetup.NewDataPath("zendebex-player-");
        AppHierarchy hierarchy = TestSetup.PlayerObjects();
        Singleton<DataModule>.Instance.LoadModule();
        Singleton<ContentPlayerModule>.Instance.LoadModule();
        _Native = hierarchy.LegacyCtrl.GetComponent<MediaPlayerCtrl>();
        _OldHelper = TestSetup.UseNativeHost("PlayerTests$NativeHost");
        NativeHost.PlayerErrors.Clear();
    }

    public void Dispose()
    {
        Singleton<PlayerManager>.Instance.SetStatePlayNothing();
        AndroidSDK.HelperClass = _OldHelper;
    }

    // Frames as App runs them: the engine updates the objects, then App.Update ticks the module.
    private static void RunFrames(int n, float deltaTime)
    {
        for (int i = 0; i < n; i++)
        {
            PlayerLoop.RunFrame(deltaTime);
            Singleton<ContentPlayerModule>.Instance.UpdateModule();
        }
    }

    // uid 0: no recommendation list is asked for (that request runs on the App object).
    private static string VideoJson(string media)
    {
        return "{\"safe_id\":\"v1\",\"entity_type\":\"Video\",\"entity\":{\"uid\":0,\"safe_id\":\"v1\","
            + "\"horizontal_degree\":360,\"vertical_degree\":180,\"stereo_type\":\"\",\"media\":[" + media + "]}}";
    }

    private static string Media(int resolution, string url)
    {
        return "{\"resolution\":" + resolution + ",\"name\":\"" + resolution + "P\",\"url\":\"" + url + "\"}";
    }

    [Fact]
    public void AVideoPlaysToItsEndAndTheEndIsPosted()
    {
        int ends = 0;
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoEnd", () => ends++);
        PlayerManager manager = Singleton<PlayerManager>.Instance;

        manager.PlayContent(VideoJson(Media(1080, "http://host/v_1080.mp4")));
        PlayerLoop.RunFrames(3);
        // App.Update ticks the module like this every frame.
        Singleton<ContentPlayerModule>.Instance.UpdateModule();

        Assert.Equal(PlayerManager.EPlayerManagerState.PlayVideo, manager.CurrentPlayerManagerState);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, _Native.GetCurrentState());
        Assert.Equal(MediaPlayerState.Playing, manager.VideoCtrl.MediaPlayerState);
        Assert.Equal(0, ends);

        // The stand-in's video lasts 60 s.
        PlayerLoop.RunFrames(61, 1f);
        Singleton<ContentPlayerModule>.Instance.UpdateModule();

        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.END, _Native.GetCurrentState());
        Assert.Equal(MediaPlayerState.End, manager.VideoCtrl.MediaPlayerState);
        Assert.Equal(1, ends);
    }

    // The quality asked for is max(platform default, 1080); with no native host the default reads 0.
    [Theory]
    [InlineData("720:http://h/720,2160:http://h/4k,1080:http://h/1080", "http://h/1080", 1)]
    [InlineData("720:http://h/720,2160:file:///sdcard/v.mp4", "file:///sdcard/v.mp4", 1)]
    [InlineData("720:/sdcard/v.mp4", "file:///sdcard/v.mp4", 0)]
    public void TheStartingQualityIsALocalCopyOrTheHighestAtOrUnderTheTarget(string media, string expectedUrl, int expectedIndex)
    {
        string json = string.Empty;
        foreach (string item in media.Split(','))
        {
            int colon = item.IndexOf(':');
            json += (json.Length > 0 ? "," : "") + Media(int.Parse(item.Substring(0, colon)), item.Substring(colon + 1));
        }

        Singleton<PlayerManager>.Instance.PlayContent(VideoJson(json));

        Assert.Equal(expectedUrl, _Native.m_strFileName);
        // The index is into the media sorted by resolution, as the quality menu lists them.
        Assert.Equal(expectedIndex, Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex);
    }

    // The quality menu item hands the index into the sorted media to the controller.
    [Fact]
    public void AQualitySwitchLoadsTheNewStreamAndResumesWhereItWas()
    {
        PlayerControllerVideo videoCtrl = Singleton<PlayerManager>.Instance.VideoCtrl;
        Singleton<PlayerManager>.Instance.PlayContent(VideoJson(Media(1080, "http://h/1080") + "," + Media(720, "http://h/720")));
        RunFrames(3, 1f / 60f);
        RunFrames(10, 1f);
        int position = _Native.GetSeekPosition();

        videoCtrl.ChangeResolution(0);
        // The rest of the click's frame: a real stream needs frames to load and to buffer at the position it resumes.
        Singleton<ContentPlayerModule>.Instance.UpdateModule();

        Assert.Equal("http://h/720", _Native.m_strFileName);
        Assert.True(videoCtrl.IsChangingResolution());

        RunFrames(30, 1f / 60f);

        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, _Native.GetCurrentState());
        Assert.InRange(_Native.GetSeekPosition(), position, position + 1000);
        Assert.Equal(0, videoCtrl.CurrentResolutionIndex);
        Assert.False(videoCtrl.IsChangingResolution());
        Assert.False(_Native.m_bPauseUpdateTexture);
    }

    [Fact]
    public void AVideoWithNoQualityAtOrUnderTheTargetEndsInALoadError()
    {
        PlayerManager manager = Singleton<PlayerManager>.Instance;

        manager.PlayContent(VideoJson(Media(2160, "http://h/4k")));
        PlayerLoop.RunFrames(3);
        Singleton<ContentPlayerModule>.Instance.UpdateModule();

        Assert.Equal(MediaPlayerState.Error, manager.VideoCtrl.MediaPlayerState);
        Assert.Equal((int)E_MEDIAPLAYER_ERROR_CODE.ERROR_EXOPLAYER_LOADERROR, manager.VideoCtrl.GetErrorCode());
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, _Native.GetCurrentState());
    }

    // Both video controllers watch the one shared player; only the one playing tells the host.
    [Theory]
    [InlineData("{\"safe_id\":\"v1\",\"entity_type\":\"Video\",\"entity\":{\"uid\":0,\"safe_id\":\"v1\",\"stereo_type\":\"\",\"media\":[{\"resolution\":1080,\"url\":\"http://h/1080\"}]}}",
        "10099 ERROR_EXOPLAYER_DECODERERROR, extra: 0")]
    [InlineData("{\"entity_type\":\"LocalVideo\",\"entity\":{\"uid\":\"local-1\",\"url\":\"file:///sdcard/a.mp4\",\"stereo_type\":\"\"}}",
        "10099 解码器初始化错误")]
    public void APlayerErrorIsReportedToTheHostOnce(string json, string report)
    {
        // The local video is a file that is there (a missing one is a load error).
        Singleton<PlayerManager>.Instance.PlayContent(json.Replace("/sdcard/a.mp4", typeof(PlayerTests).Assembly.Location));
        RunFrames(3, 1f / 60f);

        // The native player reports that its decoder failed.
        _Native.OnVideoError((MediaPlayerCtrl.MEDIAPLAYER_ERROR)10099, 0);
        RunFrames(1, 1f / 60f);

        Assert.Equal(report, Assert.Single(NativeHost.PlayerErrors));
    }
}
