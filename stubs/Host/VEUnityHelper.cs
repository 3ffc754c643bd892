// Stand-in for the native Android app's Java helper com.solbedex.veervr.unity.VEUnityHelper (the app is not rebuilt):
// the static methods AndroidPlatformService calls through AndroidJavaClass. Queries are answered from the host's
// settings; requests to act are printed, one line each ("native: Name args").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace com.solbedex.veervr.unity
{
    public static class VEUnityHelper
    {
        /// <summary>Every printed request, in order, for a test to read.</summary>
        public static readonly List<string> Calls = new List<string>();

        private static HostSettings _Settings = new HostSettings();
        private static string _ServerHost = string.Empty;
        private static List<string> _NextContent = new List<string>();
        private static List<string> _PrevContent = new List<string>();
        private static List<string> _NextLocalContent = new List<string>();
        private static List<string> _PrevLocalContent = new List<string>();

        public static void Setup(HostSettings settings, string serverHost)
        {
            _Settings = settings;
            _ServerHost = serverHost;
            _NextContent = HostSettings.Texts(settings.NextContent);
            _PrevContent = HostSettings.Texts(settings.PrevContent);
            _NextLocalContent = HostSettings.Texts(settings.NextLocalContent);
            _PrevLocalContent = HostSettings.Texts(settings.PrevLocalContent);
            lock (Calls) Calls.Clear();
        }

        private static void Print(string name, params object[] args)
        {
            string line = "native: " + name;
            foreach (object a in args)
            {
                line += " " + (a is bool ? ((bool)a ? "true" : "false") : Convert.ToString(a, CultureInfo.InvariantCulture));
            }
            lock (Calls) Calls.Add(line);
            Console.WriteLine(line);
        }

        private static string Head(List<string> queue)
        {
            return queue.Count > 0 ? queue[0] : string.Empty;
        }

        // The native app moved on: the head of the queue is used up.
        private static void Take(List<string> queue)
        {
            if (queue.Count > 0) queue.RemoveAt(0);
        }

        // Queries

        public static string GetServerHost() { return _ServerHost; }
        public static string GetLanguageId() { return _Settings.LanguageId; }
        public static string GetDataPath() { return _Settings.DataPath; }
        public static float GetScreenWidth() { return _Settings.ScreenWidth; }
        public static float GetScreenHeight() { return _Settings.ScreenHeight; }
        public static bool HasGyroscope() { return _Settings.HasGyroscope; }
        public static bool GetDefaultVRMode() { return _Settings.DefaultVRMode; }
        public static int GetHighestResolution() { return _Settings.HighestResolution; }
        public static int GetDefaultResolution() { return _Settings.DefaultResolution; }
        public static bool IsOversea() { return _Settings.IsOversea; }
        public static bool IfNeedOnBoarding() { return _Settings.NeedOnBoarding; }
        // A channel is offered when its app is on the phone: the listed ones, or all when there is no list.
        public static bool ShareCheck(string channel, int sharetype) { return _Settings.ShareChannels == null || _Settings.ShareChannels.Contains(channel); }
        public static string GetWatermarkList() { return _Settings.WatermarkList; }
        public static string GetContentRefererLocation() { return _Settings.ContentRefererLocation; }
        public static int GetContentRefererPosition() { return _Settings.ContentRefererPosition; }
        public static string GetContentRefererCollectionId() { return _Settings.ContentRefererCollectionId; }
        public static string GetVideoRefererLocation() { return _Settings.VideoRefererLocation; }
        public static int GetVideoRefererPlaylistId() { return _Settings.VideoRefererPlaylistId; }
        public static int GetVideoRefererPosition() { return _Settings.VideoRefererPosition; }

        public static string NativeGetConfigValue(string key)
        {
            string value;
            return _Settings.Config.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static string NativeGetFullConfig() { return JsonSerializer.Serialize(_Settings.Config); }

        // The sign-in service is not rebuilt: the user is logged in when the settings give a token.
        public static bool IfLoggedIn() { return !string.IsNullOrEmpty(_Settings.UserToken); }
        public static string GetUserToken() { return _Settings.UserToken; }

        // The playlist the native app holds: the head of each queue is the next (previous) content.
        public static string GetNextContent() { return Head(_NextContent); }
        public static string GetPrevContent() { return Head(_PrevContent); }
        public static string GetNextLocalContent() { return Head(_NextLocalContent); }
        public static string GetPrevLocalContent() { return Head(_PrevLocalContent); }
        public static void OnPlayNext(bool manually) { Print("OnPlayNext", manually); Take(_NextContent); }
        public static void OnPlayPrev(bool manually) { Print("OnPlayPrev", manually); Take(_PrevContent); }
        public static void OnPlayLocalNext() { Print("OnPlayLocalNext"); Take(_NextLocalContent); }
        public static void OnPlayLocalPrev() { Print("OnPlayLocalPrev"); Take(_PrevLocalContent); }

        // Requests to act

        public static void OnPlayerInit() { Print("OnPlayerInit"); }
        public static void ShowNativeWindow() { Print("ShowNativeWindow"); }
        public static void ShowNativePage(string url) { Print("ShowNativePage", url); }
        public static void ShowLogin() { Print("ShowLogin"); }
        public static void ShowShop() { Print("ShowShop"); }
        public static void ShowCardboardConfig() { Print("ShowCardboardConfig"); }
        public static void OnPlayingBegin(int videouid) { Print("OnPlayingBegin", videouid); }
        public static void OnPlayingEnd() { Print("OnPlayingEnd"); }
        public static void OnPlayButtonClick() { Print("OnPlayButtonClick"); }
        public static void OnPauseButtonClick() { Print("OnPauseButtonClick"); }
        public static void OnSeekingDrag(float f, float t) { Print("OnSeekingDrag", f, t); }
        public static void OnVideoProgress(int percent, bool vr) { Print("OnVideoProgress", percent, vr); }
        public static void OnPlayRecommend(int video_id) { Print("OnPlayRecommend", video_id); }
        public static void OnPlayRecommendPhoto(int photo_id) { Print("OnPlayRecommendPhoto", photo_id); }
        public static void Unity_OnClickPlayNext(string next_safe_id) { Print("Unity_OnClickPlayNext", next_safe_id); }
        public static void Unity_OnClickPlayPrev(string prev_safe_id) { Print("Unity_OnClickPlayPrev", prev_safe_id); }
        public static void GetRecommendContentList(int type, int uid) { Print("GetRecommendContentList", type, uid); }
        public static void PlayerError(string message) { Print("PlayerError", message); }
        public static void MixpanelEvent(string ev, string param) { Print("MixpanelEvent", ev, param); }
        public static void VeeREvent(string ev, string param) { Print("VeeREvent", ev, param); }
        public static void LikeVideo(int video_id, bool like) { Print("LikeVideo", video_id, like); }
        public static void LikePhoto(int photo_id, bool like) { Print("LikePhoto", photo_id, like); }
        public static void LikeContent(string safe_id, bool like) { Print("LikeContent", safe_id, like); }
        public static void FollowUser(int user_id, bool follow) { Print("FollowUser", user_id, follow); }
        public static void RemovePhoto(int uid) { Print("RemovePhoto", uid); }
        public static void RemoveVideo(int uid) { Print("RemoveVideo", uid); }
        public static void SetLocalContentFOVSetting(string entity_type, string id, string stereo_type, int horizontal, int vertical) { Print("SetLocalContentFOVSetting", entity_type, id, stereo_type, horizontal, vertical); }
        public static void SetImageOrientation(float x, float y, float z) { Print("SetImageOrientation", x, y, z); }
        public static void SetUploadScreenshot(string scrpath) { Print("SetUploadScreenshot", scrpath); }
        public static void SetImageUploadScreenshot(string scrpath) { Print("SetImageUploadScreenshot", scrpath); }
        public static void PlaySound(string path) { Print("PlaySound", path); }

        /// <summary>
        /// The native app puts the watermark on the screenshot: here a copy beside it whose name carries the
        /// watermark's id (nothing is drawn). Answers {"success","message","path"}.
        /// </summary>
        public static string RefreshScreenshot(string scrpath, int selectedTexture)
        {
            Print("RefreshScreenshot", scrpath, selectedTexture);
            if (!File.Exists(scrpath))
            {
                return JsonSerializer.Serialize(new { success = false, message = "no file " + scrpath, path = string.Empty });
            }
            string copy = Path.Combine(Path.GetDirectoryName(scrpath),
                Path.GetFileNameWithoutExtension(scrpath) + "_watermark" + selectedTexture + Path.GetExtension(scrpath));
            File.Copy(scrpath, copy, true);
            return JsonSerializer.Serialize(new { success = true, message = string.Empty, path = copy });
        }
        public static void ShareScreenshot(string path, string channel, int video_id) { Print("ShareScreenshot", path, channel, video_id); }
        public static void Process360Screenshot(int video_id, string path, string stereo_type) { Print("Process360Screenshot", video_id, path, stereo_type); }
        public static void SaveScreenshot(string path) { Print("SaveScreenshot", path); }
        public static void ShareVideo(int video_id, string channel) { Print("ShareVideo", video_id, channel); }
        public static void SharePhoto(int image_id, string channel) { Print("SharePhoto", image_id, channel); }
        public static void ShareExperience(string safe_id, string channel) { Print("ShareExperience", safe_id, channel); }
        public static string NativeSyncTask(string taskName, string jsonParms) { Print("NativeSyncTask", taskName, jsonParms); return string.Empty; }
        public static void NativeAsyncTask(string taskName, string jsonParms, int taskId) { Print("NativeAsyncTask", taskName, jsonParms, taskId); }
    }
}
