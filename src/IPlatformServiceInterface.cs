/// <summary>
/// Platform-neutral contract over native services, with one method per native call. Most methods
/// are named after an IOSNativeSDK entry with a Native prefix. A few have no entry there:
/// InitPlatformSDK, screen width and height, gyroscope, player error, data path and Cardboard
/// config. Each implementation routes calls to its platform and converts arguments where the
/// signatures differ.
/// </summary>
public interface IPlatformServiceInterface
{
    void InitPlatformSDK();
    string NativeGetServerHost();
    void NativeShowNativeWindow ();

    string NativeGetNextLocalContent ();
    string NativeGetPrevLocalContent ();
    void NativeOnPlayingEnd ();
    void NativeOnPlayingBegin(int videouid);
    /// <summary>
    /// manually defaults to false. C# takes that default from this declaration whenever the call
    /// goes through an IPlatformServiceInterface reference, not from the implementing method.
    /// </summary>
    void NativeOnPlayNext(bool manually = false);
    void NativeOnPlayPrev(bool manually = false);
    void NativeOnPlayLocalNext ();
    void NativeOnPlayLocalPrev();
    void NativeGetRecommendContentList(int type, int uid);
    void NativeOnPlayerInit();
    void NativeOnPlayButtonClick();
    void NativeOnPauseButtonClick();
    void NativeOnSeekingDrag(float f, float t);
    void NativeOnVideoProgress(int percent, bool vr);
    bool NativeGetDefaultVRMode();
    int NativeGetHighestResolution();
    int NativeGetDefaultResolution();
    float NativeGetScreenWidth();
    float NativeGetScreenHeight();
    bool NativeHasGyroscope ();
    void NativeOnPlayRecommend(int video_id);
    void NativeOnPlayRecommendPhoto(int photo_id);
    void NativeMixpanelEvent(string ev, string param);
    string NativeGetLanguageId();
    bool NativeIsOversea ();
    bool NativeIfNeedOnBoarding();
    void NativePlayerError(string message);
    string NativeGetDataPath();
    bool NativeIfLoggedIn ();
    void NativeLikeVideo(int video_id, bool like);
    void NativeLikePhoto (int photo_id, bool like);
    void NativeLikeContent (string safe_id, bool like);
    void NativeShowLogin ();
    void NativeShowCardboardConfig();
    void NativeVeeREvent(string ev, string param);
    int NativeGetContentRefererPosition ();
    string NativeGetContentRefererLocation();
    string NativeGetContentRefererCollectionId ();
    void NativeSetLocalContentFOVSetting(string entity_type, string id, string stereo_type, int horizontal, int vertical);
    void NativeSetUploadScreenshot(string scrpath);
    string NativeGetUserToken ();
    void NativeShowShop ();
    void NativeSetImageOrientation(float x, float y, float z);
    void NativeSetImageUploadScreenshot(string scrpath);
    void NativeShowNativePage(string url);
    void NativeRemovePhoto(int uid);
    void NativeRemoveVideo(int uid);
    string NativeGetNextContent ();
    string NativeGetPrevContent ();
    void NativeLockOrientation();
    void NativeUnlockOrientation();
    void NativeRotateToLandscape();
    void NativeRotateToPortrait();
    /// <summary>
    /// Returns void, while IOSNativeSDK.FollowUser returns a string, so an iOS implementation drops
    /// that result.
    /// </summary>
    void NativeFollowUser(int user_id, bool follow);
    string NativeGetWatermarkList();
    string NativeRefreshScreenshot(string scrpath, int selectedTexture);
    void NativeShareScreenshot(string path, string channel, int video_id);
    void NativeProcess360Screenshot(int video_id, string path, string stereo_type);
    /// <summary>
    /// Carries a sharetype in addition to the channel that IOSNativeSDK.ShareCheck accepts.
    /// </summary>
    bool NativeShareCheck (string channel, int sharetype);
    void NativeSaveScreenshot(string path);
    void NativeShareVideo (int video_id, string channel);
    /// <summary>
    /// Named ShareImage here, while the iOS binding is SharePhoto.
    /// </summary>
    void NativeShareImage (int image_id, string channel);
    void NativeShareExperience(string safe_id, string channel);
    //IOS only
    void Native_Unity_OnClickPlayNext(string next_safe_id);
    void Native_Unity_OnClickPlayPrev(string prev_safe_id);

    string NativeGetConfigValue(string key);
    string NativeGetFullConfig();    

    string NativeSyncTask(string taskName, string jsonParms);
    /// <summary>
    /// The async counterpart of NativeSyncTask returns nothing, so any result must come back by
    /// another path, and taskId is what ties that result to this call.
    /// </summary>
    void NativeAsyncTask(string taskName, string jsonParms, int taskId);
}
