using System;
using System.IO;
using com.solbedex.veervr.unity;
using UnityEngine;
using VeerYeast;
using Xunit;
using ZendeBex;

/// <summary>
/// The player panels' buttons, tapped from the host's start: each reaches its StaBtn_* handler.
/// </summary>
public class PanelButtonTests
{
    private static bool Active(string name)
    {
        return HostProgram.FindActive(name) != null;
    }

    private static MediaPlayerState VideoState()
    {
        return PlayerManager.Instance.VideoCtrl.MediaPlayerState;
    }

    /// <summary>
    /// A copy of the host's server folder, with room for an experience of one photo panorama scene.
    /// </summary>
    private static string PanoExperienceServer()
    {
        string server = HostTests.ServerCopy();
        Directory.CreateDirectory(Path.Combine(server, "experiences", "pano-experience"));
        return server;
    }

    // The experience's script (a 1.5 s scene on the panorama) and its asset, served by the host.
    private static void WritePanoExperience(string server, HostProgram host)
    {
        string assets = "[{'type':'immersive_photo','id':'p1','medias':[{'resolution':2,'width':2,'height':2,'path':'" + host.Server.Url + "media/photo.png'}]}]";
        string script = "{'properties':{'euid':'pano-experience'},'scenes':[{'suid':'p1s','duration':1500,'objects':"
            + "[{'ouid':'bg','type':'Background','comps':[{'cuid':'cp','type':'Pano','auid':'p1'}]}],'triggers':[]}]}";
        File.WriteAllText(Path.Combine(server, "asset", "assets.json"), assets.Replace('\'', '"'));
        File.WriteAllText(Path.Combine(server, "experiences", "pano-experience", "play.json"),
            "{\"data\":{\"script\":\"" + script.Replace("'", "\\\"") + "\",\"assets\":\"" + assets.Replace("'", "\\\"") + "\"}}");
    }

    /// <summary>
    /// Pause and play of a video move the player and the buttons; at the end of a local video and
    /// of an experience, replay plays them again from the start.
    /// </summary>
    [Fact]
    public void PlayPauseAndReplayChangeThePlayerState()
    {
        Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", "2000");
        string dir;
        string server = PanoExperienceServer();
        HostProgram host = HostTests.StartHost(out dir, settings => settings.Replace(Path.Combine(HostTests.HostDir, "server"), server));
        try
        {
            WritePanoExperience(server, host);
            // Past the click interval of a tap in an earlier start (ExpressButton's cooldown is static).
            host.Frames(15);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            host.Command("tap VideoLandscapePanel/bind_Btn_Pause");
            host.Frames(15);
            Assert.Equal(MediaPlayerState.Paused, VideoState());
            Assert.True(Active("VideoLandscapePanel/bind_Btn_Play"));
            host.Command("tap VideoLandscapePanel/bind_Btn_Play");
            host.Frames(15);
            Assert.Equal(MediaPlayerState.Playing, VideoState());
            Assert.True(Active("VideoLandscapePanel/bind_Btn_Pause"));

            host.Command("PlayLocalContent " + Path.Combine(dir, "localvideo.json"));
            HostTests.FramesUntil(host, () => Active("LocalVideoPanel/bind_Btn_Replay"));
            Assert.Equal(MediaPlayerState.End, VideoState());
            host.Command("tap LocalVideoPanel/bind_Btn_Replay");
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            Assert.True(Active("LocalVideoPanel/bind_Btn_Pause"));

            File.WriteAllText(Path.Combine(dir, "pano.json"), File.ReadAllText(Path.Combine(dir, "experience.json")).Replace("host-experience-1", "pano-experience"));
            host.Command("PlayContent " + Path.Combine(dir, "pano.json"));
            HostTests.FramesUntil(host, () => Active("ExperienceLandscapePanel/bind_Btn_Replay"));
            ExperienceTimeline timeline = Singleton<ExperienceSceneAdmin>.Instance.Timeline;
            Assert.Equal(ExperienceTimelineState.End, timeline.State);
            host.Command("tap ExperienceLandscapePanel/bind_Btn_Replay");
            host.Frames(15);
            Assert.Equal(ExperienceTimelineState.Playing, timeline.State);
            Assert.True(timeline.GetCurrentTimeInMs() < 500f);
            Assert.True(Active("ExperienceLandscapePanel/bind_Btn_Pause"));
        }
        finally
        {
            host.Stop();
            Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", null);
        }
    }

    /// <summary>
    /// Recenter zeroes the drag; the view mode button switches a video to the VR panel (closing the
    /// start hint) and back;
    /// next and previous play the native app's queues and tell it (with no previous item left, the
    /// button does nothing).
    /// </summary>
    [Fact]
    public void RecenterViewModeNextAndPrev()
    {
        string prev = "\"prevContent\": [ { \"safe_id\": \"host-video-0\", \"entity_type\": \"Video\", \"title\": \"Previous video\", \"entity\": "
            + "{ \"uid\": 2000, \"safe_id\": \"host-video-0\", \"title\": \"Previous video\", \"duration\": 60, \"user\": { \"uid\": 1 }, \"tags\": [], "
            + "\"media\": [ { \"url\": \"http://127.0.0.1:18765/media/video_1080.mp4\", \"resolution\": 1080 } ] } } ]";
        string dir;
        HostProgram host = HostTests.StartHost(out dir, settings => settings.Replace("\"prevContent\": []", prev).Replace("\"hasGyroscope\": false", "\"hasGyroscope\": true"));
        try
        {
            // Past the click interval of a tap in an earlier start (ExpressButton's cooldown is static).
            host.Frames(15);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            AppExpressModule express = MonoSingleton<AppExpressModule>.Instance;
            // With a gyroscope the drag is kept as a bias on the head's pose (300 px right: 30° left).
            host.Command("drag 300 0");
            host.Frames(10);
            Assert.Equal(330f, Camera.main.transform.rotation.eulerAngles.y, 1);
            host.Command("tap VideoLandscapePanel/bind_Btn_Recenter");
            host.Frames(15);
            Assert.Equal(Vector3.zero, AppExpressSession.RotationDragBias);
            Assert.Equal(0f, Camera.main.transform.rotation.eulerAngles.y, 1);

            Assert.True(Active("VideoLandscapePanel/Onboarding_has_gyro"));
            host.Command("tap VideoLandscapePanel/bind_Btn_ViewMode");
            host.Frames(15);
            Assert.IsType<VideoVRPanel>(express.CurrentPanel);
            Assert.Null(GameObject.Find("Onboarding_has_gyro"));
            Assert.True(GvrViewer.Instance.VRModeEnabled);
            host.Command("tap VideoVRPanel/bind_Btn_ViewMode");
            host.Frames(15);
            Assert.IsType<VideoLandscapePanel>(express.CurrentPanel);
            Assert.False(GvrViewer.Instance.VRModeEnabled);

            host.Command("tap VideoLandscapePanel/bind_Btn_PlayPrev");
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            host.Frames(15);
            Assert.Contains("native: OnPlayPrev true", VEUnityHelper.Calls);
            Assert.Equal("host-video-0", PlayerManager.Instance.CurrentContentInfo.SafeId);
            host.Command("tap VideoLandscapePanel/bind_Btn_PlayPrev");
            host.Frames(15);
            Assert.Single(VEUnityHelper.Calls, "native: OnPlayPrev true");
            host.Command("tap VideoLandscapePanel/bind_Btn_PlayNext");
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            host.Frames(15);
            Assert.Contains("native: OnPlayNext true", VEUnityHelper.Calls);
            Assert.Equal("host-video-1", PlayerManager.Instance.CurrentContentInfo.SafeId);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// Next and previous of local content play the native app's local queue and tell it so; the
    /// online queue is left as it is.
    /// </summary>
    [Fact]
    public void LocalNextAndPrevPlayTheLocalQueue()
    {
        string photo = File.ReadAllText(Path.Combine(HostTests.HostDir, "samples", "localphoto.json")).Replace("host-local-photo-1", "local-next-photo");
        string video = File.ReadAllText(Path.Combine(HostTests.HostDir, "samples", "localvideo.json")).Replace("host-local-video-1", "local-prev-video");
        string dir;
        HostProgram host = HostTests.StartHost(out dir, settings => settings.Replace("\"nextLocalContent\": []", "\"nextLocalContent\": [" + photo + "]")
            .Replace("\"prevLocalContent\": []", "\"prevLocalContent\": [" + video + "]"));
        try
        {
            host.Frames(15);
            host.Command("PlayLocalContent " + Path.Combine(dir, "localvideo.json"));
            host.Frames(15);
            host.Command("tap LocalVideoPanel/bind_Btn_PlayNext");
            HostTests.FramesUntil(host, () => Active("LocalImagePanel/bind_Btn_PlayPrev"));
            Assert.Contains("native: OnPlayLocalNext", VEUnityHelper.Calls);
            Assert.Equal("local-next-photo", PlayerManager.Instance.CurrentContentInfo.SafeId);

            host.Frames(15);
            host.Command("tap LocalImagePanel/bind_Btn_PlayPrev");
            host.Frames(15);
            Assert.Contains("native: OnPlayLocalPrev", VEUnityHelper.Calls);
            Assert.Equal("local-prev-video", PlayerManager.Instance.CurrentContentInfo.SafeId);
            Assert.DoesNotContain(VEUnityHelper.Calls, c => c.StartsWith("native: OnPlayNext") || c.StartsWith("native: OnPlayPrev"));
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The scene list of an experience, open at first, closes and opens again.
    /// </summary>
    [Fact]
    public void ExperienceSceneListClosesAndOpens()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            host.Frames(15);
            host.Command("PlayContent " + Path.Combine(dir, "experience.json"));
            HostTests.FramesUntil(host, () => Active("ExperienceLandscapePanel/bind_SceneSelectionScrollView/hideScenes"));
            GameObject scroller = HostProgram.FindActive("ExperienceLandscapePanel/bind_SceneSelectionScrollView/Scroller");
            Assert.NotNull(scroller);
            host.Command("tap ExperienceLandscapePanel/bind_SceneSelectionScrollView/hideScenes");
            Assert.False(scroller.activeSelf);
            Assert.True(Active("ExperienceLandscapePanel/bind_SceneSelectionScrollView/showScenes"));
            host.Command("tap ExperienceLandscapePanel/bind_SceneSelectionScrollView/showScenes");
            Assert.True(scroller.activeSelf);
            Assert.False(Active("ExperienceLandscapePanel/bind_SceneSelectionScrollView/showScenes"));
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// At a video's end the up-next card's countdown is cancelled, replay plays the video again and,
    /// at its next end, play next plays the head of the native app's queue.
    /// </summary>
    [Fact]
    public void UpNextCardCancelsReplaysAndPlaysNext()
    {
        Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", "1000");
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            host.Frames(15);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            HostTests.FramesUntil(host, () => Active("bind_UpnextPopupRoot/bind_Btn_CancelUpnext"));
            host.Command("tap bind_UpnextPopupRoot/bind_Btn_CancelUpnext");
            Assert.True(AppExpressSession.bCancelAutoUpnext);
            Assert.False(Active("bind_UpnextPopupRoot/bind_UpnextAutoPlayProgress"));

            host.Frames(15);
            host.Command("tap bind_UpnextPopupRoot/bind_Btn_UpnextReplay");
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            Assert.False(Active("bind_UpnextPopupRoot"));
            Assert.Equal("host-video-1", PlayerManager.Instance.CurrentContentInfo.SafeId);

            HostTests.FramesUntil(host, () => Active("bind_UpnextPopupRoot/bind_Btn_UpNextPlayNext"));
            Assert.DoesNotContain("native: OnPlayNext true", VEUnityHelper.Calls);
            host.Command("tap bind_UpnextPopupRoot/bind_Btn_UpNextPlayNext");
            HostTests.FramesUntil(host, () => VideoState() == MediaPlayerState.Playing);
            Assert.Contains("native: OnPlayNext true", VEUnityHelper.Calls);
            Assert.Equal("Sample video", PlayerManager.Instance.CurrentContentInfo.Name);
        }
        finally
        {
            host.Stop();
            Environment.SetEnvironmentVariable("ZENDEBEX_VIDEO_DURATION_MS", null);
        }
    }

    /// <summary>
    /// The orientation pick of a local photo hands the native app a snapshot and the head's angles
    /// (negated, in radians).
    /// </summary>
    [Fact]
    public void OrientationPickSendsTheHeadsAngles()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir, settings => settings.Replace("\"hasGyroscope\": false", "\"hasGyroscope\": true"));
        try
        {
            File.WriteAllText(Path.Combine(dir, "orient.json"), File.ReadAllText(Path.Combine(dir, "localphoto.json")).Replace("\"LocalPhoto\"", "\"LocalPhotoOrientation\""));
            host.Frames(15);
            host.Command("PlayLocalContent " + Path.Combine(dir, "orient.json"));
            HostTests.FramesUntil(host, () => Active("LocalImageOrientPanel/bind_Btn_SetImageOrient"));
            host.Command("look 30 0");
            host.Frames(10);
            host.Command("tap LocalImageOrientPanel/bind_Btn_SetImageOrient");
            Assert.Contains("native: SetImageUploadScreenshot " + Path.Combine(dir, "data", "screenshot.jpg"), VEUnityHelper.Calls);
            Assert.True(File.Exists(Path.Combine(dir, "data", "screenshot.jpg")));
            Assert.Contains("native: SetImageOrientation -0 -0.5235988 0", VEUnityHelper.Calls);
        }
        finally
        {
            host.Stop();
        }
    }
}
