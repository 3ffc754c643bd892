/*
 * P/Invoke bindings into functions linked into the iOS app binary. They cover playback events,
 * player settings, analytics, user actions, orientation, content navigation, screenshots, sharing,
 * and generic config and task calls. Each method is a bare extern with no managed logic, so
 * calling one where those symbols are not linked fails at call time.
 */
using AOT;
using System.Runtime.InteropServices;
/// <summary>
/// Marshalling rules shared by all entries: string arguments are copied into native memory only for
/// the length of the call, and bool arguments and returns use the default four-byte form. A string
/// return is taken over by the marshaller, which frees the native buffer after copying it.
/// </summary>
public static class IOSNativeSDK
{
    //Read
    [DllImport("__Internal")]
    public static extern string GetServerHost();

    [DllImport("__Internal")]
    public static extern void ShowNativeWindow();

    [DllImport ("__Internal")]
    public static extern void OnPlayingEnd();

    [DllImport ("__Internal")]
    public static extern void OnPlayingBegin(int video_uid);

    [DllImport ("__Internal")]
    public static extern void OnPlayNext(bool user);

    [DllImport ("__Internal")]
    public static extern void OnPlayPrev(bool user);

    [DllImport ("__Internal")]
    public static extern void OnPlayLocalNext ();

    [DllImport ("__Internal")]
    public static extern void OnPlayLocalPrev ();

    [DllImport ("__Internal")]
    public static extern void OnPlayerInit();

    [DllImport ("__Internal")]
    public static extern void OnPlayButtonClick();

    [DllImport ("__Internal")]
    public static extern void OnPauseButtonClick();

    [DllImport ("__Internal")]
    public static extern void OnSeekingDrag(float f, float t);



    //Player
    [DllImport ("__Internal")]
    public static extern bool GetDefaultVRMode();
    [DllImport ("__Internal")]
    public static extern int GetHighestResolution();
    [DllImport ("__Internal")]
    public static extern int GetDefaultResolution();
    [DllImport ("__Internal")]
    public static extern bool CanHide2DUI();

    //ProgressBar
    [DllImport ("__Internal")]
    public static extern void OnVideoProgress(int percent, bool vr);

    //Mixpanel
    [DllImport ("__Internal")]
    public static extern void MixpanelEvent(string ev, string param);

    /// <summary>
    /// As with every string-returning entry here, the native side must hand back a heap-allocated,
    /// null-terminated buffer, because the marshaller releases it once the managed string is built.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern string GetLanguageId();

    /// <summary>
    /// The bool return crosses as a four-byte value, and any nonzero result reads as true.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern bool IsOversea();


    [DllImport ("__Internal")]
    public static extern void GetRecommendContentList(int type, int uid);

    //Recommendation
    [DllImport ("__Internal")]
    public static extern void OnPlayRecommendPhoto(int photo_id);

    [DllImport ("__Internal")]
    public static extern void OnPlayRecommend(int video_id);

    //Onboarding

    [DllImport ("__Internal")]
    public static extern bool IfNeedOnBoarding();

    //User
    [DllImport ("__Internal")]
    public static extern bool IfLoggedIn();
    [DllImport ("__Internal")]
    public static extern void LikeVideo(int video_id, bool like);
    [DllImport ("__Internal")]
    public static extern void LikePhoto(int photo_id, bool like);
    /// <summary>
    /// Unlike LikeVideo and LikePhoto, which take an int id, this entry takes a string safe_id.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern void LikeContent(string safe_id, bool like);

    [DllImport ("__Internal")]
    public static extern void ShowLogin();

    /// <summary>
    /// All three strings are copied for the call only, so the native side has to copy any string it
    /// keeps.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern void SetLocalContentFOVSetting(string entity_type, string id, string stereo_type, int horizontal, int vertical);


    [DllImport ("__Internal")]
    public static extern void VeeREvent(string ev, string param);

    [DllImport ("__Internal")]
    public static extern int GetContentRefererPosition ();

    [DllImport ("__Internal")]
    public static extern string GetContentRefererLocation();

    [DllImport ("__Internal")]
    public static extern string GetContentRefererCollectionId ();

    [DllImport ("__Internal")]
    public static extern void ShowShop();

    [DllImport ("__Internal")]
    public static extern void SetUploadScreenshot(string path);
    [DllImport ("__Internal")]
    public static extern void SetImageUploadScreenshot(string path);

    [DllImport ("__Internal")]
    public static extern void SetImageOrientation(float x, float y, float z);

    /// <summary>
    /// A null native result arrives as a null string, so callers must handle null as well as empty.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern string GetUserToken ();


    [DllImport ("__Internal")]
    public static extern void RotateToLandscape();

    [DllImport ("__Internal")]
    public static extern void RotateToPortrait();

    [DllImport ("__Internal")]
    public static extern void LockOrientation();

    [DllImport ("__Internal")]
    public static extern void UnlockOrientation();

    [DllImport ("__Internal")]
    public static extern void ShowNativePage(string url);

    [DllImport ("__Internal")]
    public static extern void RemoveVideo(int uid);

    [DllImport ("__Internal")]
    public static extern void RemovePhoto(int uid);

    [DllImport ("__Internal")]
    public static extern string GetNextContent ();

    [DllImport ("__Internal")]
    public static extern string GetPrevContent ();

    [DllImport ("__Internal")]
    public static extern string GetNextLocalContent ();

    [DllImport ("__Internal")]
    public static extern string GetPrevLocalContent ();

    /// <summary>
    /// Unlike LikeVideo and the other like calls, which return nothing, this entry returns a
    /// string.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern string FollowUser (int user_id, bool follow);

    [DllImport ("__Internal")]
    public static extern string GetWatermarkList();

    [DllImport ("__Internal")]
    public static extern string RefreshScreenshot(string scrpath, int selectedTexture);

    [DllImport ("__Internal")]
    public static extern void ShareScreenshot (string path, string channel, int video_id);

    [DllImport ("__Internal")]
    public static extern void Process360Screenshot(int video_id, string path, string stereo_type);

    /// <summary>
    /// Takes only a channel, while IPlatformServiceInterface.NativeShareCheck also takes a
    /// sharetype, so an iOS implementation has to drop or map that extra argument.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern bool ShareCheck (string channel);

    [DllImport ("__Internal")]
    public static extern void SaveScreenshot(string path);

    [DllImport ("__Internal")]
    public static extern void ShareVideo (int video_id, string channel);

    /// <summary>
    /// The interface pairs this entry with NativeShareImage, not a method named SharePhoto.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern void SharePhoto (int image_id, string channel);

    [DllImport ("__Internal")]
    public static extern void ShareExperience(string safe_id, string channel);

    [DllImport ("__Internal")]
    public static extern void Unity_OnClickPlayNext(string next_safe_id);

    [DllImport ("__Internal")]
    public static extern void Unity_OnClickPlayPrev(string prev_safe_id);


    [DllImport ("__Internal")]
    public static extern string NativeGetConfigValue(string key);

    [DllImport ("__Internal")]
    public static extern string NativeGetFullConfig();

    /// <summary>
    /// Runs synchronously and returns its result as a string; taskName and jsonParms are passed as
    /// plain strings.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern string NativeSyncTask(string taskName, string jsonParms);

    /// <summary>
    /// Returns nothing. Its taskName, jsonParms and taskId line up with the taskName, jsonParams
    /// and callbackTaskId of NativeAsyncTaskCallback, so a result reported later can be matched to
    /// this call by its id.
    /// </summary>
    [DllImport ("__Internal")]
    public static extern void NativeAsyncTask(string taskName, string jsonParms, int taskId);

}
