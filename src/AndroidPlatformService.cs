/*
 * Forwards the platform-service interface to static methods of a Java helper class through Unity's
 * AndroidJavaClass.CallStatic. Most Java method names are the C# name without its "Native" prefix.
 * The exceptions are NativeShareImage, which calls "SharePhoto", and the config and task methods,
 * which keep the prefix. There is no state of its own: every call reads the static
 * AndroidSDK.HelperClass, which InitPlatformSDK must fill first. Until then each forwarding method
 * does nothing, or returns a fixed fallback such as an empty string, false, 0, -1, 1080 or the
 * persistent data path. The four orientation methods have empty bodies and never reach Java.
 */
using UnityEngine;

/// <summary>
/// Android Platform Service
/// </summary>
public class AndroidPlatformService : IPlatformServiceInterface
{
    /// <summary>
    /// The constructor does no setup, so creating an instance touches no Java code. The helper
    /// class is only created once InitPlatformSDK runs.
    /// </summary>
    public AndroidPlatformService()
    {
    }

    public void InitPlatformSDK()
    {
        // AndroidHelperInit creates the Java class only while HelperClass is null, so repeated
        // calls reuse the cached class. Because the field is static, every instance of this
        // service shares the same helper.
        AndroidSDK.AndroidHelperInit();
    }

    /// <inheritdoc />
    public string NativeGetServerHost()
    {
        // Every member below repeats this null test, so a call made before InitPlatformSDK is
        // harmless. It silently returns the fallback instead of throwing a null reference error.
        if (AndroidSDK.HelperClass != null) {
            // The generic argument sets the Java return type that is read back, here a String. A
            // name or signature the Java class lacks only fails when the call runs, not at compile
            // time, because the method is looked up by its string name.
            return AndroidSDK.HelperClass.CallStatic<string>("GetServerHost");
        }
        // An empty string, not null, stands for "no host" when the helper is missing. Callers can
        // therefore test the length without a null check.
        return string.Empty;
    }

    /// <inheritdoc />
    public void NativeShowNativeWindow()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("ShowNativeWindow");
        }
    }

    /// <inheritdoc />
    public void NativeOnPlayingEnd()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPlayingEnd");
        }
    }
        
    /// <inheritdoc />
    public void NativeOnPlayingBegin(int videouid)
    {
        if (AndroidSDK.HelperClass != null) {
            // The int travels through CallStatic's object parameter array, so the Java method must
            // take a single int for the lookup to match.
            AndroidSDK.HelperClass.CallStatic("OnPlayingBegin", videouid);
        }
    }
        
    /// <inheritdoc />
    public void NativeOnPlayNext(bool manually=false)
    {
        if (AndroidSDK.HelperClass != null) {
            // The flag is passed through as given. It is false when the caller omits it, so the
            // Java side must accept a boolean even for the default case.
            AndroidSDK.HelperClass.CallStatic("OnPlayNext", manually);
        }
    }
        
    /// <inheritdoc />
    public void NativeOnPlayPrev(bool manually=false)
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPlayPrev", manually);
        }
    }
        
    /// <inheritdoc />
    public void NativeOnPlayLocalNext()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPlayLocalNext");
        }
    }

    /// <inheritdoc />
    public void NativeOnPlayLocalPrev()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPlayLocalPrev");
        }
    }

    /// <inheritdoc />
    public void NativeOnPlayerInit()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPlayerInit");
        }
    }

    /// <inheritdoc />
    public void NativeOnPlayButtonClick()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPlayButtonClick");
        }
    }

    /// <inheritdoc />
    public void NativeOnPauseButtonClick()
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("OnPauseButtonClick");
        }
    }

    /// <inheritdoc />
    public void NativeOnSeekingDrag(float f, float t)
    {
        if (AndroidSDK.HelperClass != null) {
            // The two floats are sent in the order f, t. Swapping them would still match a
            // two-float Java signature and fail silently rather than at lookup.
            AndroidSDK.HelperClass.CallStatic ("OnSeekingDrag", f, t);
        }
    }

    /// <inheritdoc />
    public void NativeOnVideoProgress(int percent, bool vr)
    {
        if (AndroidSDK.HelperClass != null) {
            // The percent is forwarded without range checks, so any int the caller supplies,
            // negative or above 100, reaches Java unchanged.
            AndroidSDK.HelperClass.CallStatic("OnVideoProgress", percent, vr);
        }
    }

    /// <inheritdoc />
    public bool NativeGetDefaultVRMode()
    {
        if (AndroidSDK.HelperClass != null){
            // Without the helper the default VR mode reads as false.
            return AndroidSDK.HelperClass.CallStatic<bool>("GetDefaultVRMode");
        }
        return false;
    }

    /// <inheritdoc />
    public int NativeGetHighestResolution()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<int>("GetHighestResolution");
        }
        // With no helper the highest resolution falls back to 1080. The default resolution below
        // uses the same value, so in that case the two always agree.
        return 1080;
    }

    /// <inheritdoc />
    public int NativeGetDefaultResolution()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<int>("GetDefaultResolution");
        }
        return 1080;
    }

    /// <inheritdoc />
    public float NativeGetScreenWidth()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<float>("GetScreenWidth");
        }
        // 0f marks an unknown width when the helper is missing. A caller that divides by this
        // value must handle zero.
        return 0f;
    }

    /// <inheritdoc />
    public float NativeGetScreenHeight()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<float>("GetScreenHeight");
        }
        // This is the same zero fallback as the width, so both dimensions read 0 together when the
        // helper is absent.
        return 0f;
    }

    /// <inheritdoc />
    public bool NativeHasGyroscope()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<bool>("HasGyroscope");
        }
        // Without the helper the device is reported as having no gyroscope, whatever the hardware
        // actually has.
        return false;
    }

    /// <inheritdoc />
    public void NativeOnPlayRecommend(int video_id)
    {
        if (AndroidSDK.HelperClass!=null){
            AndroidSDK.HelperClass.CallStatic("OnPlayRecommend", video_id);
        }
    }
        
    /// <inheritdoc />
    public void NativeOnPlayRecommendPhoto(int photo_id)
    {
        if (AndroidSDK.HelperClass != null){
            AndroidSDK.HelperClass.CallStatic("OnPlayRecommendPhoto", photo_id);
        }
    }

    /// <inheritdoc />
    public void NativeMixpanelEvent(string ev,string param)
    {
        if (AndroidSDK.HelperClass!=null){
            // Both strings go to Java in the order event, then parameter. No formatting or
            // validation happens on this side.
            AndroidSDK.HelperClass.CallStatic("MixpanelEvent", ev, param);
        }
    }

    /// <inheritdoc />
    public string NativeGetLanguageId()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<string>("GetLanguageId");
        }
        return string.Empty;
    }
        
    /// <inheritdoc />
    public bool NativeIsOversea()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<bool>("IsOversea");
        }
        return false;
    }

    /// <inheritdoc />
    public bool NativeIfNeedOnBoarding()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<bool>("IfNeedOnBoarding");
        }
        return false;
    }
        
    /// <inheritdoc />
    public void NativePlayerError(string message)
    {
        if (AndroidSDK.HelperClass!=null){
            AndroidSDK.HelperClass.CallStatic("PlayerError", message);
        }
    }
        
    /// <inheritdoc />
    public string NativeGetDataPath()
    {
        if (AndroidSDK.HelperClass!=null){
            return AndroidSDK.HelperClass.CallStatic<string>("GetDataPath");
        }
        // Unlike the other string getters, this falls back to Unity's
        // Application.persistentDataPath rather than an empty string. Callers always get a usable
        // directory even before initialization.
        return Application.persistentDataPath;
    }
        
    /// <inheritdoc />
    public bool NativeIfLoggedIn()
    {
        if (AndroidSDK.HelperClass!=null)
        {
            return AndroidSDK.HelperClass.CallStatic<bool>("IfLoggedIn");
        }
        // A missing helper makes the user appear logged out.
        return false;
    }

    /// <inheritdoc />
    public void NativeLikeVideo(int video_id, bool like)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            AndroidSDK.HelperClass.CallStatic("LikeVideo", video_id, like);
        }
    }

    /// <inheritdoc />
    public void NativeLikePhoto(int photo_id, bool like)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("LikePhoto", photo_id, like);
        }
    }

    /// <inheritdoc />
    public void NativeLikeContent(string safe_id, bool like)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("LikeContent", safe_id, like);
        }
    }

    /// <inheritdoc />
    public void NativeShowLogin()
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("ShowLogin");
        }
    }

    /// <inheritdoc />
    public void NativeShowCardboardConfig()
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("ShowCardboardConfig");
        }
    }

    /// <inheritdoc />
    public void NativeVeeREvent(string ev, string param)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("VeeREvent", ev, param);
        }
    }
    
    /// <inheritdoc />
    public string NativeGetVideoRefererLocation()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetVideoRefererLocation");
        }
        return string.Empty;
    }
    
    /// <inheritdoc />
    public int NativeGetVideoRefererPlaylistId()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<int>("GetVideoRefererPlaylistId");
        }
        // -1 rather than 0 is the fallback, so a caller can tell "no helper" apart from a real
        // zero id.
        return -1;
    }

    /// <inheritdoc />
    public int NativeGetVideoRefererPosition()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<int>("GetVideoRefererPosition");
        }
        // This uses the same -1 fallback as the playlist id above.
        return -1;
    }

    /// <inheritdoc />
    public int NativeGetContentRefererPosition()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<int>("GetContentRefererPosition");
        }
        // The -1 fallback here matches the video referer position.
        return -1;
    }

    /// <inheritdoc />
    public string NativeGetContentRefererLocation()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetContentRefererLocation");
        }
        return string.Empty;
    }
    
    /// <inheritdoc />
    public string NativeGetContentRefererCollectionId()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetContentRefererCollectionId");
        }
        return string.Empty;
    }

    /// <inheritdoc />
    public void NativeSetLocalContentFOVSetting(string entity_type, string id, string stereo_type, int horizontal, int vertical)
    {
        if (AndroidSDK.HelperClass != null)
        {
            // The five values go in a fixed order: three strings (entity_type, id, stereo_type),
            // then horizontal and vertical as ints. The Java method must accept exactly that
            // sequence.
            AndroidSDK.HelperClass.CallStatic("SetLocalContentFOVSetting", entity_type, id, stereo_type, horizontal, vertical);
        }
    }

    /// <inheritdoc />
    public void NativeSetUploadScreenshot(string scrpath)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("SetUploadScreenshot", scrpath);
        }
    }

    /// <inheritdoc />
    public string NativeGetUserToken()
    {
        if (AndroidSDK.HelperClass != null)
        {
            // When the helper is missing, an empty string is returned instead of a token.
            return AndroidSDK.HelperClass.CallStatic<string>("GetUserToken");
        }
        return string.Empty;
    }
    
    /// <inheritdoc />
    public void NativeShowShop()
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("ShowShop");
        }
    }
    
    /// <inheritdoc />
    public void NativeSetImageOrientation(float x, float y, float z)
    {
        if (AndroidSDK.HelperClass != null)
        {
            // The three floats are forwarded in x, y, z order with no conversion or normalization.
            AndroidSDK.HelperClass.CallStatic("SetImageOrientation", x, y, z);
        }
    }
    
    /// <inheritdoc />
    public void NativeSetImageUploadScreenshot(string scrpath)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("SetImageUploadScreenshot", scrpath);
        }
    }
    
    /// <inheritdoc />
    public void NativeShowNativePage(string url)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("ShowNativePage", url);
        }
    }

    /// <inheritdoc />
    public void NativeRemovePhoto(int uid)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("RemovePhoto", uid);
        }
    }

    /// <inheritdoc />
    public void NativeRemoveVideo(int uid)
    {
        if (AndroidSDK.HelperClass != null)
        {
            AndroidSDK.HelperClass.CallStatic("RemoveVideo", uid);
        }
    }

    /// <inheritdoc />
    public string NativeGetNextContent()
    {
        if (AndroidSDK.HelperClass != null)
        {
            // The returned string is handed back untouched. Parsing, if any, happens in the
            // caller.
            return AndroidSDK.HelperClass.CallStatic<string>("GetNextContent");
        }
        return string.Empty;
    }
    
    /// <inheritdoc />
    public string NativeGetPrevContent()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetPrevContent");
        }
        return string.Empty;
    }
    
    /// <inheritdoc />
    public string NativeGetNextLocalContent()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetNextLocalContent");
        }
        return string.Empty;
    }

    /// <inheritdoc />
    public string NativeGetPrevLocalContent()
    {
        if (AndroidSDK.HelperClass != null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetPrevLocalContent");
        }
        return string.Empty;
    }

    /// <inheritdoc />
    public void NativeGetRecommendContentList(int type, int uid)
    {
        if (AndroidSDK.HelperClass != null)
        {
            // This call returns nothing. The two ints are only forwarded, in the order type, uid.
            AndroidSDK.HelperClass.CallStatic("GetRecommendContentList", type, uid);
        }
    }
    
    /// <inheritdoc />
    public void NativeLockOrientation()
    {
    }

    /// <inheritdoc />
    public void NativeUnlockOrientation()
    {
    }

    /// <inheritdoc />
    public void NativeRotateToLandscape()
    {
    }

    /// <inheritdoc />
	public void NativeRotateToPortrait()
    {
    }
    
    /// <inheritdoc />
    public void NativeFollowUser(int user_id, bool follow)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // The id and flag go to Java in that order. Like every void method here, it is a no-op
            // without the helper.
            AndroidSDK.HelperClass.CallStatic("FollowUser", user_id, follow);
        }
    }
    
    /// <inheritdoc />
    public string NativeGetWatermarkList()
    {
        if (AndroidSDK.HelperClass!=null)
        {
            return AndroidSDK.HelperClass.CallStatic<string>("GetWatermarkList");
        }
        return string.Empty;
    }

    /// <inheritdoc />
    public string NativeRefreshScreenshot(string scrpath, int selectedTexture)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // The Java method returns a String, passed back as is. The fallback is empty when the
            // helper is missing.
            return AndroidSDK.HelperClass.CallStatic<string>("RefreshScreenshot", scrpath, selectedTexture);
        }
        return string.Empty;
    }
    
    /// <inheritdoc />
    public void NativeShareScreenshot(string path, string channel, int video_id)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // The arguments go in the order path, channel, video_id. That is two strings then an
            // int, which differs from NativeShareVideo's int-first order.
            AndroidSDK.HelperClass.CallStatic("ShareScreenshot", path, channel, video_id);
        }
    }

    /// <inheritdoc />
    public void NativeProcess360Screenshot(int video_id, string path, string stereo_type)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // The order here is int first, then the two strings, the reverse of ShareScreenshot's
            // string-first layout.
            AndroidSDK.HelperClass.CallStatic("Process360Screenshot", video_id, path, stereo_type);
        }
    }

    /// <inheritdoc />
    public bool NativeShareCheck(string channel, int sharetype)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // Returning false without the helper makes every channel and share type look
            // unavailable.
            return AndroidSDK.HelperClass.CallStatic<bool>("ShareCheck", channel,sharetype);
        }
        return false;
    }

    /// <inheritdoc />
    public void NativeSaveScreenshot(string path)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            AndroidSDK.HelperClass.CallStatic("SaveScreenshot", path);
        }
    }
        
    /// <inheritdoc />
    public void NativeShareVideo(int video_id, string channel)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            AndroidSDK.HelperClass.CallStatic("ShareVideo", video_id, channel);
        }
    }

    /// <inheritdoc />
    public void NativeShareImage(int image_id, string channel)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // The Java method is named "SharePhoto", not "ShareImage", so a rename on either side
            // breaks only this call.
            AndroidSDK.HelperClass.CallStatic("SharePhoto", image_id, channel);
        }
    }

    /// <inheritdoc />
    public void NativeShareExperience(string safe_id, string channel)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            AndroidSDK.HelperClass.CallStatic("ShareExperience", safe_id, channel);
        }
    }

    /// <inheritdoc />
    public void Native_Unity_OnClickPlayNext(string next_safe_id)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            // The next item's id string is passed straight to Java. No lookup or check happens
            // here.
            AndroidSDK.HelperClass.CallStatic("Unity_OnClickPlayNext", next_safe_id);
        }
    }

    /// <summary>
    /// This mirrors Native_Unity_OnClickPlayNext, forwarding the previous item's id to
    /// "Unity_OnClickPlayPrev". Like the others, it does nothing before initialization.
    /// </summary>
    public void Native_Unity_OnClickPlayPrev(string prev_safe_id)
    {
        if (AndroidSDK.HelperClass!=null)
        {
            AndroidSDK.HelperClass.CallStatic("Unity_OnClickPlayPrev", prev_safe_id);
        }
    }

    /// <summary>
    /// Unlike most methods, the Java name keeps the "Native" prefix. The key is forwarded
    /// unchanged, and an empty string comes back only when the helper is missing.
    /// </summary>
    public string NativeGetConfigValue(string key)
    {
        if (AndroidSDK.HelperClass != null) {
            return AndroidSDK.HelperClass.CallStatic<string>("NativeGetConfigValue", key);
        }
        return string.Empty;
    }

    /// <summary>
    /// The whole configuration comes back as one string, returned as is. This side does no parsing.
    /// </summary>
    public string NativeGetFullConfig()
    {
        if (AndroidSDK.HelperClass != null) {
            return AndroidSDK.HelperClass.CallStatic<string>("NativeGetFullConfig");
        }
        return string.Empty;
    }

    /// <summary>
    /// The call is synchronous: the calling thread waits until the Java method returns its string.
    /// Both arguments are forwarded as strings in the order taskName, jsonParms.
    /// </summary>
    public string NativeSyncTask(string taskName, string jsonParms)
    {
        if (AndroidSDK.HelperClass != null) {
            return AndroidSDK.HelperClass.CallStatic<string>("NativeSyncTask", taskName, jsonParms);
        }
        return string.Empty;
    }

    /// <summary>
    /// Nothing is returned here. Of the values sent, only taskId is an int, and it goes after the
    /// two strings, so the Java signature must be string, string, int.
    /// </summary>
    public void NativeAsyncTask(string taskName, string jsonParms, int taskId)
    {
        if (AndroidSDK.HelperClass != null) {
            AndroidSDK.HelperClass.CallStatic("NativeAsyncTask", taskName, jsonParms, taskId);
        }
    }
}
