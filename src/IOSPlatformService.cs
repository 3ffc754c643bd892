/// <summary>
/// Implements IPlatformServiceInterface for iOS by forwarding nearly every call to the matching
/// static method of IOSNativeSDK and returning its result unchanged. The native side therefore
/// supplies hosts, content JSON and settings, and it performs sharing, rotation, likes and removal.
/// A few members answer locally instead: screen width and height are 0, a gyroscope is always
/// reported, and NativeGetDataPath returns Application.persistentDataPath. InitPlatformSDK,
/// NativePlayerError and NativeShowCardboardConfig do nothing. Void methods such as
/// NativeGetRecommendContentList and NativeAsyncTask cannot return results, so any answer has to
/// come back through another path.
/// </summary>
public class IOSPlatformService : IPlatformServiceInterface
{

    public void InitPlatformSDK()
    {
    }

    public string NativeGetServerHost()
    {
        // Unlike the editor service, no AppTest flags are read; the host string comes entirely
        // from IOSNativeSDK.
        return IOSNativeSDK.GetServerHost();
    }

    public void NativeShowNativeWindow()
    {
        IOSNativeSDK.ShowNativeWindow();
    }

    public string NativeGetNextLocalContent()
    {
        return IOSNativeSDK.GetNextLocalContent();
    }

    public string NativeGetPrevLocalContent()
    {
        return IOSNativeSDK.GetPrevLocalContent();
    }

    public void NativeOnPlayingEnd()
    {
        IOSNativeSDK.OnPlayingEnd();
    }

    public void NativeOnPlayingBegin(int videouid)
    {
        IOSNativeSDK.OnPlayingBegin(videouid);
    }

    public void NativeOnPlayNext(bool manually = false)
    {
        IOSNativeSDK.OnPlayNext(manually);
    }

    public void NativeOnPlayPrev(bool manually = false)
    {
        IOSNativeSDK.OnPlayPrev(manually);
    }

    public void NativeOnPlayLocalNext()
    {
        IOSNativeSDK.OnPlayLocalNext();
    }

    public void NativeOnPlayLocalPrev()
    {
        IOSNativeSDK.OnPlayLocalPrev();
    }

    public void NativeOnPlayerInit()
    {
        IOSNativeSDK.OnPlayerInit();
    }

    public void NativeOnPlayButtonClick()
    {
        IOSNativeSDK.OnPlayButtonClick();
    }

    public void NativeOnPauseButtonClick()
    {
        IOSNativeSDK.OnPauseButtonClick();
    }

    public void NativeOnSeekingDrag(float f, float t)
    {
        IOSNativeSDK.OnSeekingDrag(f, t);
    }

    public void NativeOnVideoProgress(int percent, bool vr)
    {
        IOSNativeSDK.OnVideoProgress(percent, vr);
    }

    public bool NativeGetDefaultVRMode()
    {
        return IOSNativeSDK.GetDefaultVRMode();
    }

    public int NativeGetHighestResolution()
    {
        return IOSNativeSDK.GetHighestResolution();
    }

    public int NativeGetDefaultResolution()
    {
        return IOSNativeSDK.GetDefaultResolution();
    }

    /// <summary>
    /// Screen size is not queried from native code; both dimensions are 0.
    /// </summary>
    public float NativeGetScreenWidth()
    {
        return 0f;
    }

    public float NativeGetScreenHeight()
    {
        return 0f;
    }

    /// <summary>
    /// Always true, whatever the device.
    /// </summary>
    public bool NativeHasGyroscope()
    {
        return true;
    }

    public void NativeOnPlayRecommend(int video_id)
    {
        IOSNativeSDK.OnPlayRecommend(video_id);
    }

    public void NativeOnPlayRecommendPhoto(int photo_id)
    {
        IOSNativeSDK.OnPlayRecommendPhoto(photo_id);
    }

    public void NativeMixpanelEvent(string ev, string param)
    {
        IOSNativeSDK.MixpanelEvent(ev, param);
    }

    public string NativeGetLanguageId()
    {
        return IOSNativeSDK.GetLanguageId();
    }

    public bool NativeIsOversea()
    {
        return IOSNativeSDK.IsOversea();
    }

    public bool NativeIfNeedOnBoarding()
    {
        return IOSNativeSDK.IfNeedOnBoarding();
    }

    /// <summary>
    /// Player errors stop here and are not passed to IOSNativeSDK.
    /// </summary>
    public void NativePlayerError(string message)
    {
    }

    public string NativeGetDataPath()
    {
        // Returned as Unity reports it, without the PathUtils.TrimEndDirectorySeparator step that
        // the editor service applies before NativeRefreshScreenshot appends a file name.
        return UnityEngine.Application.persistentDataPath;
    }

    public bool NativeIfLoggedIn()
    {
        return IOSNativeSDK.IfLoggedIn();
    }

    public void NativeLikeVideo(int video_id, bool like)
    {
        IOSNativeSDK.LikeVideo(video_id, like);
    }

    public void NativeLikePhoto(int photo_id, bool like)
    {
        IOSNativeSDK.LikePhoto(photo_id, like);
    }

    public void NativeLikeContent(string safe_id, bool like)
    {
        IOSNativeSDK.LikeContent(safe_id, like);
    }

    public void NativeShowLogin()
    {
        IOSNativeSDK.ShowLogin();
    }

    public void NativeShowCardboardConfig()
    {
    }

    public void NativeVeeREvent(string ev, string param)
    {
        IOSNativeSDK.VeeREvent(ev, param);
    }

    /// <summary>
    /// Returns the constant "editor_test" and calls no native code.
    /// NativeGetContentRefererLocation, below, is the member that asks IOSNativeSDK.
    /// </summary>
    public string NativeGetVideoRefererLocation()
    {
        return "editor_test";
    }

    public int NativeGetContentRefererPosition()
    {
        return IOSNativeSDK.GetContentRefererPosition();
    }

    public string NativeGetContentRefererLocation()
    {
        return IOSNativeSDK.GetContentRefererLocation();
    }

    public string NativeGetContentRefererCollectionId()
    {
        return IOSNativeSDK.GetContentRefererCollectionId();
    }

    public void NativeSetLocalContentFOVSetting(string entity_type, string id, string stereo_type, int horizontal, int vertical)
    {
        IOSNativeSDK.SetLocalContentFOVSetting(entity_type, id, stereo_type, horizontal, vertical);
    }

    public void NativeSetUploadScreenshot(string scrpath)
    {
        IOSNativeSDK.SetUploadScreenshot(scrpath);
    }

    public string NativeGetUserToken()
    {
        return IOSNativeSDK.GetUserToken();
    }

    public void NativeShowShop()
    {
        IOSNativeSDK.ShowShop();
    }

    public void NativeSetImageOrientation(float x, float y, float z)
    {
        IOSNativeSDK.SetImageOrientation(x, y, z);
    }

    public void NativeSetImageUploadScreenshot(string scrpath)
    {
        IOSNativeSDK.SetImageUploadScreenshot(scrpath);
    }

    public void NativeShowNativePage(string url)
    {
        IOSNativeSDK.ShowNativePage(url);
    }

    public void NativeRemovePhoto(int uid)
    {
        IOSNativeSDK.RemovePhoto(uid);
    }

    public void NativeRemoveVideo(int uid)
    {
        IOSNativeSDK.RemoveVideo(uid);
    }

    public string NativeGetNextContent()
    {
        return IOSNativeSDK.GetNextContent();
    }

    public string NativeGetPrevContent()
    {
        return IOSNativeSDK.GetPrevContent();
    }

    public void NativeGetRecommendContentList(int type, int uid)
    {
        // Nothing is returned here; type and uid go to native code unchanged.
        IOSNativeSDK.GetRecommendContentList(type, uid);
    }

    public void NativeLockOrientation()
    {
        IOSNativeSDK.LockOrientation();
    }

    public void NativeUnlockOrientation()
    {
        IOSNativeSDK.UnlockOrientation();
    }

    public void NativeRotateToLandscape()
    {
        IOSNativeSDK.RotateToLandscape();
    }

    public void NativeRotateToPortrait()
    {
        IOSNativeSDK.RotateToPortrait();
    }

    public void NativeFollowUser(int user_id, bool follow)
    {
        IOSNativeSDK.FollowUser(user_id, follow);
    }

    public string NativeGetWatermarkList()
    {
        return IOSNativeSDK.GetWatermarkList();
    }

    public string NativeRefreshScreenshot(string scrpath, int selectedTexture)
    {
        // Returned as is. The editor service returns the same kind of value as a
        // FastJson-serialised ScreenshotRefreshInfo.
        return IOSNativeSDK.RefreshScreenshot(scrpath, selectedTexture);
    }

    public void NativeShareScreenshot(string path, string channel, int video_id)
    {
        IOSNativeSDK.ShareScreenshot(path, channel, video_id);
    }

    public void NativeProcess360Screenshot(int video_id, string path, string stereo_type)
    {
        IOSNativeSDK.Process360Screenshot(video_id, path, stereo_type);
    }

    public bool NativeShareCheck(string channel, int sharetype)
    {
        // Only the channel reaches native code; sharetype is dropped.
        return IOSNativeSDK.ShareCheck(channel);
    }

    // call ios SaveScreenshot
    public void NativeSaveScreenshot(string path)
    {
        IOSNativeSDK.SaveScreenshot(path);
    }

    public void NativeShareVideo(int video_id, string channel)
    {
        IOSNativeSDK.ShareVideo(video_id, channel);
    }

    public void NativeShareImage(int image_id, string channel)
    {
        // Image shares go to IOSNativeSDK.SharePhoto.
        IOSNativeSDK.SharePhoto(image_id, channel);
    }

    public void NativeShareExperience(string safe_id, string channel)
    {
        IOSNativeSDK.ShareExperience(safe_id, channel);
    }

    // tell system current content is the next content to play
    public void Native_Unity_OnClickPlayNext(string next_safe_id)
    {
        IOSNativeSDK.Unity_OnClickPlayNext(next_safe_id);
    }

    // tell system current content is the previous content to play
    public void Native_Unity_OnClickPlayPrev(string prev_safe_id)
    {
        IOSNativeSDK.Unity_OnClickPlayPrev(prev_safe_id);
    }

    public string NativeGetConfigValue(string key)
    {
        return IOSNativeSDK.NativeGetConfigValue(key);
    }

    public string NativeGetFullConfig()
    {
        return IOSNativeSDK.NativeGetFullConfig();
    }

    public string NativeSyncTask(string taskName, string jsonParms)
    {
        // Synchronous: the string from native code is the return value.
        return IOSNativeSDK.NativeSyncTask(taskName, jsonParms);
    }

    public void NativeAsyncTask(string taskName, string jsonParms, int taskId)
    {
        // When called from NativeAsyncTaskManager, taskId is the manager's inner id.
        // NativeAsyncTaskManager.NativeAsyncTaskCallback finds the task only if a later
        // UnityTaskCallback message starts with that same id.
        IOSNativeSDK.NativeAsyncTask(taskName, jsonParms, taskId);
    }
}
