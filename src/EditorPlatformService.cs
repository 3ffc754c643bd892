/*
 * Stands in for the native host when the app runs in the Unity editor, implementing
 * IPlatformServiceInterface so callers reach it through App.PlatformServiceSDK like any platform
 * service. Query methods return values from AppTest.Instance test fields or from fixed constants.
 * Notification methods mostly just log through BelnoRex.Log or do nothing. Calls that expect a
 * later answer are simulated by a short coroutine that pushes canned data back into
 * PlaylistManager, ShareManager or PlatformMessage after a delay. The async-task stub replies in
 * the comma-separated form that PlatformMessage.UnityTaskCallback parses, so the whole
 * NativeAsyncTaskManager round trip runs without a device.
 */
using UnityEngine;

public class EditorPlatformService : IPlatformServiceInterface
{
    public void InitPlatformSDK()
    {
    }

    // interface IPlatformServiceInterface

    private static UnityEngine.Events.UnityAction _act_playingEndCallback;
    private static UnityEngine.Events.UnityAction _act_playPrevTestCallback;
    private static UnityEngine.Events.UnityAction _act_playPrevRealCallback;
    private static UnityEngine.Events.UnityAction _act_playNextTestCallback;
    private static UnityEngine.Events.UnityAction _act_playNextRealCallback;
    private static UnityEngine.Events.UnityAction _act_playLocalPrevCallback;
    private static UnityEngine.Events.UnityAction _act_playLocalNextCallback;

    public string NativeGetServerHost()
    {
        // The stage flag is tested first, so when both bTestServerUseStage and
        // bTestServerUseOverSea are set the stage host wins. The oversea flag only chooses between
        // the other two hosts.
        if (AppTest.Instance.bTestServerUseStage)
        {
            return "https://stgapi.vrplayer.example/";
        }
        else
        {
            if (AppTest.Instance.bTestServerUseOverSea)
            {
                return "https://api-global.vrplayer.example/";
            }
            else
            {
                return "https://api.vrplayer.example/";
            }
        }
    }

    public void NativeShowNativeWindow()
    {
    }

    /// <summary>
    /// Local navigation yields nothing in the editor: both local getters and NativeGetPrevContent
    /// return an empty string. Only NativeGetNextContent returns content data.
    /// </summary>
    public string NativeGetNextLocalContent()
    {
        return string.Empty;
    }

    public string NativeGetPrevLocalContent()
    {
        return string.Empty;
    }

    public string NativeGetNextContent()
    {
        // Returns the text of AppTest.Instance.TestNextContentJson, which is the same on every
        // call, so repeated next requests get the same content.
        return AppTest.Instance.TestNextContentJson.text;
    }

    public string NativeGetPrevContent()
    {
        return string.Empty;
    }

    public void NativeOnPlayingEnd()
    {
    }

    public void NativeOnPlayingBegin(int videouid)
    {
    }

    public void NativeOnPlayNext(bool manually = false)
    {
        BelnoRex.Log("NativeOnPlayNext Called, manually : " + manually);
    }

    public void NativeOnPlayPrev(bool manually = false)
    {
        BelnoRex.Log("NativeOnPlayPrev Called, manually : " + manually);
    }

    public void NativeOnPlayLocalNext()
    {
        BelnoRex.Log("NativeOnPlayLocalNext Called");
    }

    public void NativeOnPlayLocalPrev()
    {
        BelnoRex.Log("NativeOnPlayLocalPrev Called");
    }

    public void NativeOnPlayerInit()
    {
        BelnoRex.Log("NativeOnPlayerInit Called");
        // Player init is where the editor test run starts, so Test_EditorTest runs each time the
        // player reports that it has initialised.
        AppTest.Instance.Test_EditorTest();
    }

    public void NativeOnPlayButtonClick()
    {
        BelnoRex.Log("NativeOnPlayButtonClick Called");
    }

    public void NativeOnPauseButtonClick()
    {
        BelnoRex.Log("NativeOnPauseButtonClick Called");
    }

    public void NativeOnSeekingDrag(float f, float t)
    {
        BelnoRex.Log("NativeOnSeekingDrag Called, from " + f + " to " + t);
    }

    public void NativeOnVideoProgress(int percent, bool vr)
    {
        BelnoRex.Log("NativeOnVideoProgress Called, percent " + percent + ", vr " + vr);
    }

    public bool NativeGetDefaultVRMode()
    {
        return AppTest.Instance.TestDefaultVRMode;
    }

    /// <summary>
    /// Fixed values stand in for device capabilities: 2160 as the highest resolution and 1080 as
    /// the default.
    /// </summary>
    public int NativeGetHighestResolution()
    {
        return 2160;
    }

    public int NativeGetDefaultResolution()
    {
        return 1080;
    }

    /// <summary>
    /// Screen size is reported as 0 by 0, as IOSPlatformService also does.
    /// </summary>
    public float NativeGetScreenWidth()
    {
        return 0f;
    }

    public float NativeGetScreenHeight()
    {
        return 0f;
    }

    public bool NativeHasGyroscope()
    {
        return AppTest.Instance.TestHasGyro;
    }

    public void NativeOnPlayRecommend(int video_id)
    {
        BelnoRex.Log("NativeOnPlayRecommend called, video_id = " + video_id);
    }

    public void NativeOnPlayRecommendPhoto(int photo_id)
    {
        BelnoRex.Log("NativeOnPlayRecommendPhoto called, photo_id = " + photo_id);
    }

    /// <summary>
    /// Language, oversea, onboarding, login state and token all come from AppTest fields, so
    /// changing those fields in the editor changes what callers see.
    /// </summary>
    public string NativeGetLanguageId()
    {
        return AppTest.Instance.TestLanguageId;
    }

    public bool NativeIsOversea()
    {
        return AppTest.Instance.TestOversea;
    }

    public void NativeMixpanelEvent(string ev, string param)
    {
        BelnoRex.Log("NativeMixpanelEvent called, ev: " + ev + ", param: " + param);
    }

    public bool NativeIfNeedOnBoarding()
    {
        return AppTest.Instance.TestNeedOnboarding;
    }

    public void NativePlayerError(string message)
    {
        BelnoRex.Log("NativePlayerError Called, message = " + message);
    }

    public string NativeGetDataPath()
    {
        // The persistent data path goes through PathUtils.TrimEndDirectorySeparator, and
        // NativeRefreshScreenshot appends "/testscreenshot.jpg" to the result.
        return PathUtils.TrimEndDirectorySeparator(Application.persistentDataPath);
    }

    public bool NativeIfLoggedIn()
    {
        return AppTest.Instance.TestEditorLogedIn;
    }

    public void NativeLikeVideo(int video_id, bool like)
    {
        BelnoRex.Log(" like video : " + video_id + "   " + like);
    }

    public void NativeLikePhoto(int photo_id, bool like)
    {
        BelnoRex.Log(" like photo : " + photo_id + "   " + like);
    }

    public void NativeLikeContent(string safe_id, bool like)
    {
        BelnoRex.Log(" like content : " + safe_id + "   " + like);
    }

    public void NativeShowLogin()
    {
    }

    public void NativeShowCardboardConfig()
    {
        BelnoRex.Log("NativeShowCardboardConfig Called");
    }

    public void NativeVeeREvent(string ev, string param)
    {
    }

    /// <summary>
    /// Referer location, position and collection id are the constants "editor_test", -1 and "test",
    /// whatever content was opened.
    /// </summary>
    public string NativeGetContentRefererLocation()
    {
        return "editor_test";
    }

    public int NativeGetContentRefererPosition()
    {
        return -1;
    }

    public string NativeGetContentRefererCollectionId()
    {
        return "test";
    }

    public void NativeSetLocalContentFOVSetting(string entity_type, string id, string stereo_type, int horizontal, int vertical)
    {
        BelnoRex.Log("NativeSetLocalContentFOVSetting called, entity_type = " + entity_type + ", id = " + id + ", stereo_type = " + stereo_type + ", horizontal = " + horizontal + ", vertical = " + vertical);
    }

    public void NativeSetImageOrientation(float x, float y, float z)
    {
        BelnoRex.Log(x + ", " + y + ", " + z);
    }

    public void NativeSetUploadScreenshot(string scrpath)
    {
        BelnoRex.Log("NativeSetUploadScreenshot called, scrpath = " + scrpath);
    }

    public void NativeSetImageUploadScreenshot(string scrpath)
    {
        BelnoRex.Log("NativeSetImageUploadScreenshot called, scrpath = " + scrpath);
    }

    public string NativeGetUserToken()
    {
        return AppTest.Instance.TestEditorToken;
    }

    public void NativeShowShop()
    {
        BelnoRex.Log("NativeShowShop");
    }

    public void NativeShowNativePage(string url)
    {
        BelnoRex.Log("NativeShowNativePage called, url = " + url);
    }

    public void NativeRemovePhoto(int uid)
    {
    }

    public void NativeRemoveVideo(int uid)
    {
    }

    public void NativeGetRecommendContentList(int type, int uid)
    {
        // Type 1 delivers the recommended video list and type 3 the photo list; any other type
        // logs nothing and delivers nothing. For example, type 3 with uid 42 logs the uid and,
        // half a second later, passes the TestRecommendPhotoListJson text to
        // PlaylistManager.OnGetRecommendPhotoList.
        if (type == 1)
        {
            BelnoRex.Log("NativeGetRecommendList called, video uid = " + uid);
            // The 0.5 second delay means PlaylistManager receives the list only after this call
            // has returned. The coroutine runs on App.Instance, and uid does not affect which list
            // is sent.
            App.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(0.5f, delegate
            {
                PlaylistManager.Instance.OnGetRecommendVideoList(AppTest.Instance.TestRecommendVideoListJson.text);
            }));
        }
        else
        {
            if (type == 3)
            {
                BelnoRex.Log("NativeGetPhotoRecommendList called, photo uid = " + uid);
                App.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(0.5f, delegate
                {
                    PlaylistManager.Instance.OnGetRecommendPhotoList(AppTest.Instance.TestRecommendPhotoListJson.text);
                }));
            }
        }
    }

    public void NativeLockOrientation()
    {
    }

    public void NativeUnlockOrientation()
    {
    }

    public void NativeRotateToLandscape()
    {
    }

    public void NativeRotateToPortrait()
    {
    }

    public void NativeFollowUser(int user_id, bool follow)
    {
        BelnoRex.Log(" NativeFollowUser user_id : " + user_id + " , follow : " + follow);
    }

    public string NativeGetWatermarkList()
    {
        // Returns a fixed JSON document. Its selected_id is 2, and its watermarks array holds two
        // entries with uid 1 and 2, each carrying icon, image, icon_local and image_local keys.
        return "{\n" +
                "    \"selected_id\": 2,\n" +
                "    \"watermarks\": [\n" +
                "        {\n" +
                "            \"uid\": 1,\n" +
                "            \"icon\": \"http://cdn.vrplayer.example/icon1/source.png?sign=SIGN_PLACEHOLDER&t=0\",\n" +
                "            \"image\": \"http://cdn.vrplayer.example/image1/source.png?sign=SIGN_PLACEHOLDER&t=0\",\n" +
                "            \"icon_local\": \"/Users/devuser/Library/Application Support/studio/PlayerUnity/sticker_tab_default.png\",\n" +
                "            \"image_local\": \"/data/data/com.example.vrplayer/files/watermark/1.jpg\"\n" +
                "        },\n" +
                "        {\n" +
                "            \"uid\": 2,\n" +
                "            \"icon\": \"http://cdn.vrplayer.example/icon2/source.png?sign=SIGN_PLACEHOLDER&t=0\",\n" +
                "            \"image\": \"http://cdn.vrplayer.example/image1/source.png?sign=SIGN_PLACEHOLDER&t=0\",\n" +
                "            \"icon_local\": \"/Users/devuser/Library/Application Support/studio/PlayerUnity/Tab_Halloween.png\",\n" +
                "            \"image_local\": \"/data/data/com.example.vrplayer/files/watermark/2.jpg\"\n" +
                "        }\n" +
                "    ]\n" +
                "}";
    }

    public string NativeRefreshScreenshot(string scrpath, int selectedTexture)
    {
        // The file at scrpath is copied byte for byte into the data directory as
        // testscreenshot.jpg, overwriting any earlier copy, and selectedTexture is ignored.
        // File.ReadAllBytes and File.WriteAllBytes throw on a missing or unwritable path, and
        // nothing here catches that, so the exception reaches the caller.
        byte[] bytes = System.IO.File.ReadAllBytes(scrpath);
        // The data path comes through App.PlatformServiceSDK rather than this instance, so it uses
        // whichever platform service is installed there.
        string screenshotPath = App.PlatformServiceSDK.NativeGetDataPath() + "/testscreenshot.jpg";
        System.IO.File.WriteAllBytes(screenshotPath, bytes);
        ScreenshotRefreshInfo screenshotRefreshInfo = new ScreenshotRefreshInfo();
        screenshotRefreshInfo.success = true;
        screenshotRefreshInfo.message = string.Empty;
        screenshotRefreshInfo.path = screenshotPath;
        // The reply always reports success: FastJson serialises a ScreenshotRefreshInfo with
        // success true, an empty message and the path of the copy.
        return FastJson.Serialize(screenshotRefreshInfo);
    }

    public void NativeShareScreenshot(string path, string channel, int video_id)
    {
        // Only a delayed log happens; unlike NativeSaveScreenshot, no OnShareFinished result goes
        // back to ShareManager. The coroutine runs on ShareManager.Instance, so Unity stops it if
        // that GameObject is destroyed or deactivated before the second passes.
        ShareManager.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(1f, delegate
        {
            BelnoRex.Log("test NativeShareScreenshot in editor");
        }));
    }

    public void NativeProcess360Screenshot(int video_id, string path, string stereo_type)
    {
        BelnoRex.Log("NativeProcess360Screenshot Called, video_id: " + video_id + ", path: " + path + ", stereo_type: " + stereo_type);
    }

    public bool NativeShareCheck(string channel, int sharetype)
    {
        // The comparison is exact and case-sensitive, so only these two upper-case strings return
        // false. Every other channel is reported as shareable, including the same names in lower
        // case, and sharetype is ignored.
        if (channel == "FACEBOOK" || channel == "TWITTER")
        {
            return false;
        }
        return true;
    }

    public void NativeSaveScreenshot(string path)
    {
        BelnoRex.Log("NativeSaveScreenshot Called, path: " + path);
        ShareManager.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(1f, delegate
        {
            // After one second a success JSON goes straight to ShareManager.OnShareFinished, the
            // same handler that PlatformMessage.OnShareFinished forwards native results to.
            ShareManager.Instance.OnShareFinished("{\"success\":true, \"message\":\"\"}");
            BelnoRex.Log("test NativeSaveScreenshot in editor");
        }));
    }

    public void NativeShareVideo(int video_id, string channel)
    {
        BelnoRex.Log("NativeShareVideo Called, video_id: " + video_id + ", channel: " + channel);
        // Video, image and experience shares only log after 0.5 seconds and send no result back.
        ShareManager.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(0.5f, delegate
        {
            BelnoRex.Log("test NativeShareVideo in editor");
        }));
    }

    public void NativeShareImage(int image_id, string channel)
    {
        BelnoRex.Log("NativeShareImage Called, image_id: " + image_id + ", channel: " + channel);
        ShareManager.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(0.5f, delegate
        {
            BelnoRex.Log("test NativeShareImage in editor");
        }));
    }

    public void NativeShareExperience(string safe_id, string channel)
    {
        BelnoRex.Log("NativeShareExperience Called, safe_id: " + safe_id + ", channel: " + channel);
        ShareManager.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(0.5f, delegate
        {
            BelnoRex.Log("test NativeShareExperience in editor");
        }));
    }

    // tell system current content is the next content to play
    public void Native_Unity_OnClickPlayNext(string next_safe_id)
    {
        BelnoRex.Log("Native_Unity_OnClickPlayNext current safe id : " + next_safe_id);
    }

    // tell system current content is the previous content to play
    public void Native_Unity_OnClickPlayPrev(string prev_safe_id)
    {
        BelnoRex.Log("Native_Unity_OnClickPlayNext current safe id : " + prev_safe_id);
    }

    public string NativeGetConfigValue(string key)
    {
        // Config lookups return strings built from the key rather than real configuration. For
        // example, key "ads" yields "NativeGetConfigValue : ads", and code that parses the value
        // receives this text.
        return "NativeGetConfigValue : " + key;
    }

    public string NativeGetFullConfig()
    {
        return "NativeGetFullConfig";
    }

    public string NativeSyncTask(string taskName, string jsonParms)
    {
        BelnoRex.Log("NativeSyncTask " + taskName + " " + jsonParms);
        // Echoes its input: task "a" with params "{}" returns "a {}".
        return taskName + " " + jsonParms;
    }

    public void NativeAsyncTask(string taskName, string jsonParms, int taskId)
    {
        BelnoRex.Log("NativeSyncTask " + taskId + " " + taskName + " " + jsonParms);
        // When called from NativeAsyncTaskManager, taskId is that manager's inner id. After a
        // random delay of 0.1 to 1.0 seconds the reply id,true,{} is sent, and UnityTaskCallback
        // splits it at its first two commas. With several tasks pending, the replies can arrive in
        // a different order from the sends. For example, id -2147483648 is answered with
        // "-2147483648,true,{}", giving success true and result "{}".
        App.Instance.StartCoroutine(CoroutineUtils.WaitForSecond(UnityEngine.Random.Range(0.1f, 1.0f), delegate
        {
            PlatformMessage.Instance.UnityTaskCallback(taskId.ToString() + ",true,{}");
        }));
    }
}
