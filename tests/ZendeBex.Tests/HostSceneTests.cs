using System;
using System.IO;
using System.Linq;
using com.solbedex.veervr.unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that run on the parts the scene's editor set (HostScene), from the host's start with
/// the user's taps.
/// </summary>
public class HostSceneTests
{
    /// <summary>The host's start (with the settings edited), the native app's command on a file in dir, and a second of frames.</summary>
    private static HostProgram Play(out string dir, string command, Func<string, string> editSettings = null, int frames = 60)
    {
        HostProgram host = HostTests.StartHost(out dir, editSettings);
        host.Frames(3);
        host.Command(command.Replace("DIR", dir));
        host.Frames(frames);
        return host;
    }

    /// <summary>The settings of a phone held upright (the screen's width and height swapped).</summary>
    private static string Upright(string settings)
    {
        return settings.Replace("\"screenWidth\": 1920", "\"screenWidth\": 1080").Replace("\"screenHeight\": 1080", "\"screenHeight\": 1920");
    }

    /// <summary>
    /// A guest's like, bookmark, follow and add to collection each open their login popup (its
    /// button is not there before), and its login button asks the native app for its login screen.
    /// Logged in, a like is sent to the native app and the liked image pops. (Held upright: only the
    /// portrait panels have a follow button.)
    /// </summary>
    [Fact]
    public void ContentActionsForGuestAndLoggedIn()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json", Upright);
        try
        {
            string[][] actions = new string[][]
            {
                new string[] { "VideoPortraitPanel/bind_LikeButton", "bind_login_for_like_popup/LoginButton" },
                new string[] { "VideoPortraitPanel/bind_BookmarkButton", "bind_login_for_bookmark_popup/LoginButton" },
                new string[] { "VideoPortraitPanel/bind_FollowButton/bind_Btn_Follow", "VideoPortraitPanel/bind_FollowButton/LoginRoot/LoginButton" },
                new string[] { "VideoPortraitPanel/bind_AddCollectionButton", "bind_login_for_add_to_collection_popup/bind_Btn_Login" },
            };
            foreach (string[] action in actions)
            {
                Assert.Null(HostProgram.FindActive(action[1]));
                host.Frames(40);
                host.Command("tap " + action[0]);
                host.Frames(2);
                int before = VEUnityHelper.Calls.Count;
                host.Command("tap " + action[1]);
                Assert.Equal(action[1] + ": native: ShowLogin", action[1] + ": " + string.Join(", ", VEUnityHelper.Calls.Skip(before)));
            }
        }
        finally
        {
            host.Stop();
        }

        // Logged in, a like is sent to the native app and the liked image pops.
        host = Play(out dir, "PlayContent DIR/video.json", t => t.Replace("\"userToken\": \"\"", "\"userToken\": \"token\""));
        try
        {
            host.Command("tap VideoLandscapePanel/bind_LikeButton");
            host.Frames(1);
            Assert.Equal("native: LikeVideo 2001 true", VEUnityHelper.Calls.Last());
            TweenScale pop = HostProgram.FindActive("VideoLandscapePanel/bind_LikeButton/bind_liked_image").GetComponent<TweenScale>();
            Assert.True(pop.enabled);
            host.Frames(60);
            Assert.False(pop.enabled);
            Assert.Equal(Vector3.one, pop.transform.localScale);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A local video's FOV and stereo presets: the 180 preset and the top-bottom item are saved to
    /// the native app; the custom item opens the custom panel, whose apply saves it.
    /// </summary>
    [Fact]
    public void LocalVideoFOVAndStereoPresets()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayLocalContent DIR/localvideo.json");
        try
        {
            host.Command("tap LocalVideoPanel/bind_LocalContentSetting/FOVButton");
            host.Command("tap FOVSelection/Panel/FOVItem1");
            Assert.Equal("native: SetLocalContentFOVSetting LocalVideo host-local-video-1 none 180 180", VEUnityHelper.Calls.Last());
            host.Frames(30);
            host.Command("tap LocalVideoPanel/bind_LocalContentSetting/StereoButton");
            host.Frames(2);
            host.Command("tap StereoItem_STEREO_TYPE_TOP_BOTTOM");
            Assert.Equal("native: SetLocalContentFOVSetting LocalVideo host-local-video-1 top_bottom 180 180", VEUnityHelper.Calls.Last());
            Assert.Equal("180 x 180", HostProgram.FindActive("FOVButton/Text").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The landscape up-next list builds a cell per recommended video, the portrait photo panel's
    /// list one image per recommended photo; a tap on one plays it.
    /// </summary>
    [Fact]
    public void RecommendedCellPlays()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json");
        try
        {
            host.Command("OnGetRecommendVideoList " + Path.Combine(dir, "recommend.json"));
            host.Frames(2);

            Transform cells = HostProgram.FindActive("VideoLandscapePanel/bind_UpnextRecommendList/Items").transform;
            Assert.Equal(2, cells.GetComponentsInChildren<SceneVideoItem2D>().Length);
            host.Command("tap Items/SceneVideoItem2D(Clone)");
            host.Frames(5);
            int played = PlayerManager.Instance.VideoCtrl.GetCurrentVideoInfo().uid;
            Assert.Contains(played, new int[] { 2002, 2003 });
            Assert.Contains("native: OnPlayRecommend " + played, VEUnityHelper.Calls);
        }
        finally
        {
            host.Stop();
        }

        // Portrait: the recommended photos fill a row of the photo panel's list; a tap on one plays it.
        host = HostTests.StartHost(out dir, Upright);
        try
        {
            string photo = File.ReadAllText(Path.Combine(dir, "photo.json"));
            File.WriteAllText(Path.Combine(dir, "photos.json"), "{\"success\":true,\"photos\":[" + photo.Replace("1001", "1002") + "," + photo.Replace("1001", "1003") + "]}");
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "photo.json"));
            host.Frames(60);
            host.Command("OnGetRecommendPhotoList " + Path.Combine(dir, "photos.json"));
            host.Frames(2);
            Assert.Null(HostProgram.FindActive("ScenePhotoItem2DEnhanced(Clone)/Image2"));
            host.Command("tap ScenePhotoItem2DEnhanced(Clone)/Image1");
            host.Frames(5);
            Assert.Contains("native: OnPlayRecommendPhoto 1003", VEUnityHelper.Calls);
            Assert.Equal(1003, ContentUtils.EntityAsImageInfo(PlayerManager.Instance.CurrentContentInfo).uid);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// An experience's OpenObjectAction opens its card in the modal layout, whose button opens the
    /// card's page and whose backdrop closes it; the hotspot's faded jump to the next scene disables the panel's content actions and enables
    /// them again once it is done.
    /// </summary>
    [Fact]
    public void ExperienceCardAndSceneJump()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/experience-card.json", null, 0);
        try
        {
            HostTests.FramesUntil(host, () => HostProgram.FindActive("CardLayout0Modal") != null);
            Assert.Equal("The card's text", AppHierarchy.Instance.CardLayout0Modal.MainTextComp.text);
            host.Command("tap CardLayout0Modal/bind_main_button");
            Assert.Equal("native: ShowNativePage https://example.com/more", VEUnityHelper.Calls.Last());
            host.Command("tap CardModalRoot");
            Assert.Null(HostProgram.FindActive("CardLayout0Modal"));

            ExpressButton like = AppHierarchy.Instance.ExperienceLandscapePanel.LikeButton.GetComponent<ExpressButton>();
            ZendeBex.ExperienceSceneAdmin scenes = VeerYeast.Singleton<ZendeBex.ExperienceSceneAdmin>.Instance;
            host.Frames(40);
            host.Command("tap image_comp_hi");
            host.Frames(1);
            Assert.True(scenes.IsJumpingScene);
            Assert.False(like.interactable);
            HostTests.FramesUntil(host, () => !scenes.IsJumpingScene);
            Assert.Equal("c2", scenes.CurrentScene.SceneUid);
            Assert.True(like.interactable);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The share popup lays the channels the native app can share to (not qq here) in pages of five, the last
    /// two first for an oversea user; a channel shares the video and closes the popup, and the
    /// native app's answer shows in the result toast; the copy-link button shares the link.
    /// </summary>
    [Fact]
    public void ShareChannelsInPagesAndResultToast()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json", s => s.Replace("\"userToken\"", "\"shareChannels\": [\"wechat\", \"moments\", \"weibo\", \"qzone\", \"facebook\", \"twitter\"],\n  \"userToken\""));
        try
        {
            host.Command("tap VideoLandscapePanel/bind_Btn_Share");
            host.Frames(30);
            Transform page0 = HostProgram.FindActive("VideoLandscapePanel/bind_SharePopup/Background/SharePanel/ShareScrollRect/Page0/Grid").transform;
            Assert.Equal(new[] { "Channel_facebook", "Channel_twitter", "Channel_wechat", "Channel_moments", "Channel_weibo" },
                Enumerable.Range(0, page0.childCount).Select(i => page0.GetChild(i).name));
            Assert.Null(HostProgram.FindActive("Channel_qq"));
            Assert.Equal("Channel_qzone", HostProgram.FindActive("VideoLandscapePanel/bind_SharePopup/Background/SharePanel/ShareScrollRect/Page1/Grid").GetComponentInChildren<ShareChannelButton>().name);

            host.Command("tap Channel_twitter");
            Assert.Equal("native: ShareVideo 2001 twitter", VEUnityHelper.Calls.Last());
            File.WriteAllText(Path.Combine(dir, "shared.json"), "{\"success\":false,\"message\":\"cancelled\"}");
            host.Command("OnShareFinished " + Path.Combine(dir, "shared.json"));
            host.Frames(30);
            Assert.Null(HostProgram.FindActive("VideoLandscapePanel/bind_SharePopup"));
            ShareResultToast toast = HostProgram.FindActive("VideoLandscapePanel/ShareResultToast").GetComponent<ShareResultToast>();
            Assert.Same(toast.failSprite, toast.icon.sprite);

            host.Command("tap VideoLandscapePanel/bind_Btn_Share");
            host.Frames(30);
            host.Command("tap VideoLandscapePanel/bind_SharePopup/Background/SharePanel/CopyLinkButton");
            Assert.Equal("native: ShareVideo 2001 url", VEUnityHelper.Calls.Last());
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A screenshot is watermarked with the selected template; a tap on another watermark
    /// watermarks it again, and a channel shares that copy. The panorama tab saves the video's
    /// frame for the native app to process. A save the native app reports as
    /// failed shows an info dialog, whose button closes it.
    /// </summary>
    [Fact]
    public void ScreenshotWithWatermarkShareAndSaveFailure()
    {
        string dir;
        Func<string, string> watermarks = t => t.Replace("\"watermarkList\": \"\"", "\"watermarkList\": " + System.Text.Json.JsonSerializer.Serialize(
            "{\"selected_id\":2,\"watermarks\":[{\"uid\":1,\"icon_local\":\"" + HostTests.HostDir + "/server/media/photo.png\"},{\"uid\":2,\"icon_local\":\"" + HostTests.HostDir + "/server/media/photo.png\"}]}"));
        HostProgram host = Play(out dir, "PlayContent DIR/video.json", watermarks);
        try
        {
            string shot = Path.Combine(dir, "data", "screenshot");
            host.Command("tap VideoLandscapePanel/bind_Btn_ScreenShot");
            host.Frames(40);
            Assert.Equal("native: RefreshScreenshot " + shot + ".jpg 2", VEUnityHelper.Calls.Last());
            host.Command("tap Watermark0");
            host.Command("tap bind_ScreenshotSharePopupRoot/NormalShotPanel/SharePanel/ShareScrollRect/Page0/Grid/Channel_facebook");
            Assert.Equal("native: ShareScreenshot " + shot + "_watermark1.jpg facebook 2001", VEUnityHelper.Calls.Last());
            File.WriteAllText(Path.Combine(dir, "ok.json"), "{\"success\":true,\"message\":\"\"}");
            host.Command("OnShareFinished " + Path.Combine(dir, "ok.json"));
            Assert.Null(HostProgram.FindActive("VideoLandscapePanel/bind_ScreenshotSharePopupRoot"));

            host.Command("tap VideoLandscapePanel/bind_Btn_ScreenShot");
            host.Frames(40);
            host.Command("tap PanoTab");
            host.Frames(5);
            host.Command("tap bind_Btn_SavePano");
            host.Frames(10);
            Assert.Equal("native: Process360Screenshot 2001 " + Path.Combine(dir, "data", "360screenshot.jpg") + " ", VEUnityHelper.Calls.Last());
            Assert.True(new FileInfo(Path.Combine(dir, "data", "360screenshot.jpg")).Length > 0);
            host.Command("OnShareFinished " + Path.Combine(dir, "ok.json"));
            Assert.Null(HostProgram.FindActive("VideoLandscapePanel/bind_ScreenshotSharePopupRoot"));

            host.Command("tap VideoLandscapePanel/bind_Btn_ScreenShot");
            host.Frames(40);
            host.Command("tap bind_ScreenshotSharePopupRoot/NormalShotPanel/SharePanel/SaveButton");
            Assert.StartsWith("native: SaveScreenshot " + shot + "_watermark", VEUnityHelper.Calls.Last());
            File.WriteAllText(Path.Combine(dir, "failed.json"), "{\"success\":false,\"message\":\"no permission\"}");
            host.Command("OnShareFinished " + Path.Combine(dir, "failed.json"));
            host.Frames(30);
            Assert.True(PopupDialogManager.Instance.IsShowingPopup());
            host.Command("tap PopupInfoDialog(Clone)/OkButton");
            host.Frames(30);
            Assert.False(PopupDialogManager.Instance.IsShowingPopup());
            Assert.Null(HostProgram.FindActive("PopupInfoDialog(Clone)"));
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The quality list of a video with three qualities shows the two the device takes; a pick
    /// loads the other stream.
    /// </summary>
    [Fact]
    public void VideoQualityPick()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            string media = "{ \"url\": \"" + host.Server.Url + "media/video_1080.mp4\", \"name\": \"1080P\", \"name_short\": \"1080\", \"resolution\": 1080, \"size\": 0 }";
            File.WriteAllText(Path.Combine(dir, "video3.json"), File.ReadAllText(Path.Combine(dir, "video.json")).Replace(media,
                media + ", " + media.Replace("1080", "720") + ", " + media.Replace("1080", "2160")));
            host.Frames(3);
            host.Command("PlayContent " + Path.Combine(dir, "video3.json"));
            host.Frames(60);
            host.Command("tap VideoLandscapePanel/bind_Btn_SelectResolution");
            host.Frames(5);
            Assert.Null(HostProgram.FindActive("ResolutionItem2"));
            Assert.Equal("720P", HostProgram.FindActive("ResolutionItem0/Text").GetComponent<UnityEngine.UI.Text>().text);
            host.Command("tap ResolutionItem0");
            host.Frames(5);
            Assert.EndsWith("video_720.mp4", PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.m_strFileName);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A local video's thumbnail capture flashes, shows the shot and hands it to the native app on
    /// confirm.
    /// </summary>
    [Fact]
    public void LocalVideoThumbnailCapture()
    {
        string dir;
        HostProgram host = HostTests.StartHost(out dir);
        try
        {
            File.WriteAllText(Path.Combine(dir, "shot.json"), File.ReadAllText(Path.Combine(dir, "localvideo.json")).Replace("\"LocalVideo\"", "\"LocalVideoScreenshot\""));
            host.Frames(3);
            host.Command("PlayLocalContent " + Path.Combine(dir, "shot.json"));
            host.Frames(60);
            host.Command("tap bind_Btn_SetThumbnail");
            host.Frames(1);
            Assert.NotNull(HostProgram.FindActive("bind_screenshot_flasher"));
            Assert.NotNull(HostProgram.FindActive("bind_screenshot_image").GetComponent<UnityEngine.UI.RawImage>().texture);
            host.Command("tap bind_Btn_ScreenshotConfirm");
            Assert.Contains("native: SetUploadScreenshot " + Path.Combine(dir, "data", "ulscreenshot.jpg"), VEUnityHelper.Calls);
            Assert.True(File.Exists(Path.Combine(dir, "data", "ulscreenshot.jpg")));
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// The video panels' start hint is the one for the device (no_gyro without a gyroscope,
    /// has_gyro with one); ten taps on the info drawer's console button open the debug console.
    /// </summary>
    [Fact]
    public void OnboardingHintAndConsole()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json");
        try
        {
            Assert.NotNull(HostProgram.FindActive("VideoLandscapePanel/Onboarding_no_gyro"));
            Assert.Null(HostProgram.FindActive("VideoLandscapePanel/Onboarding_has_gyro"));
        }
        finally
        {
            host.Stop();
        }
        host = Play(out dir, "PlayContent DIR/video.json", s => Upright(s.Replace("\"hasGyroscope\": false", "\"hasGyroscope\": true")));
        try
        {
            Assert.NotNull(HostProgram.FindActive("VideoPortraitPanel/Onboarding_has_gyro"));
            for (int i = 0; i < 10; i++)
            {
                Assert.Null(HostProgram.FindActive("ConsoleRoot"));
                host.Command("tap bind_InfoBar/bind_Btn_Console");
            }
            host.Frames(1);
            Assert.Contains("current git commit id", HostProgram.FindActive("ConsoleRoot/ConsoleText").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            host.Stop();
        }
    }

    /// <summary>
    /// A hint shows at each change to its panel until it is tapped; the tap finishes it, and neither
    /// the next video nor the next start (from the same data folder) shows it again.
    /// </summary>
    [Fact]
    public void ATappedHintIsFinishedAndNotShownAgain()
    {
        string dir;
        HostProgram host = Play(out dir, "PlayContent DIR/video.json");
        string data = Path.Combine(dir, "data");
        try
        {
            host.Command("PlayContent " + Path.Combine(dir, "photo.json"));
            host.Frames(30);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(30);
            Assert.NotNull(HostProgram.FindActive("VideoLandscapePanel/Onboarding_no_gyro"));
            host.Command("tap VideoLandscapePanel/Onboarding_no_gyro");
            Assert.Null(HostProgram.FindActive("Onboarding_no_gyro"));
            Assert.Contains("\"no_gyro\":true", File.ReadAllText(Path.Combine(data, "config", "onboarding.json")));

            host.Command("PlayContent " + Path.Combine(dir, "photo.json"));
            host.Frames(30);
            host.Command("PlayContent " + Path.Combine(dir, "video.json"));
            host.Frames(30);
            Assert.IsType<VideoLandscapePanel>(VeerYeast.MonoSingleton<AppExpressModule>.Instance.CurrentPanel);
            Assert.Null(HostProgram.FindActive("Onboarding_no_gyro"));
        }
        finally
        {
            host.Stop();
        }
        host = Play(out dir, "PlayContent DIR/video.json", s => System.Text.RegularExpressions.Regex.Replace(s, "\"dataPath\": \"[^\"]*\"",
            "\"dataPath\": " + System.Text.Json.JsonSerializer.Serialize(data)));
        try
        {
            Assert.IsType<VideoLandscapePanel>(VeerYeast.MonoSingleton<AppExpressModule>.Instance.CurrentPanel);
            Assert.Null(HostProgram.FindActive("Onboarding_no_gyro"));
        }
        finally
        {
            host.Stop();
        }
    }
}
