/*
 * Connects the Unity player to a native Android host. A single persistent instance receives
 * playback commands from the native side and switches between the streaming and local player
 * controllers. It reports events back through static wrappers around one AndroidJavaClass. Each
 * static wrapper checks helperClass first and returns a fixed default when it is null, so the
 * player keeps running without the native helper. AndroidHelperInit runs from Awake before any
 * wrapper can reach native code. Start then reads screen size and gyroscope support from native
 * and signals player init two frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;

public class Manager : MonoBehaviour {

	/// <summary>
	/// Set by the first Manager to wake; any later Manager destroys its own GameObject, so this
	/// keeps pointing at the surviving instance.
	/// </summary>
	public static Manager instance = null;

    public FadeOverlay overlay;
    public int currentIndex;
    /// <summary>
    /// When left empty, GetAPIUrl picks a regional base on its first call and stores it here, so
    /// the region is asked only once; a value already set is never replaced.
    /// </summary>
    public string infoServerUrl;
    public List<string> infoPaths;
    public List<VideoInfo> playlist = new List<VideoInfo>();
    public VideoInfo currentVideoInfo;
    public Texture2D placeholder;
 
    public float fadeInOutTime = 1.0f;

    void Awake()
    {
        Debug.Log("Manager Awake");
        // Set before the duplicate check, so a duplicate Manager that is about to be destroyed
        // still applies the same frame rate.
        Application.targetFrameRate = 60;

		// A second Manager, such as one in a scene loaded later, destroys itself and returns
		// before it can touch instance or the helper.
		if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
			
        instance = this;
        // Keeps this object alive across scene loads, because native calls target it for the
        // lifetime of the app.
        DontDestroyOnLoad(gameObject);

        AndroidHelperInit();
    }

   
    public void UpdateManagerPlaylist(List<VideoInfo> list)
    {
        // The playlist copies the list's contents, so later changes to the caller's list don't
        // reach it; passing playlist itself empties it, because Clear runs before AddRange reads
        // it.
        playlist.Clear();
        playlist.AddRange(list);
    }

    
    public void UpdateCurrentIndexWithVideoInfo(VideoInfo info)
    {
		// Only forwards info.uid to the native side; currentIndex is not changed here, and a null
		// info throws.
		NativeOnPlayingBegin(info.uid);
    }

    public string GetAPIUrl(string api)
    {
        // Without the helper NativeIsOversea returns false, so the second base URL is the one
        // chosen in that case.
        if (string.IsNullOrEmpty(infoServerUrl))
        {
            if (NativeIsOversea())
            {
                infoServerUrl = "https://api.oversea.example/";    // Oversea
            }
            else
            {
                infoServerUrl = "https://api.domestic.example/";
            }
        }

        // Joins the two parts without doubling the slash: a base ending in "/" plus "/videos"
        // drops one slash to give ".../videos". No slash is ever inserted, so a base without a
        // trailing slash plus "videos" runs together.
        if (api.StartsWith("/") && infoServerUrl.EndsWith("/"))
        {
            return infoServerUrl.Remove(infoServerUrl.Length - 1) + api;
        }
        else
        {
            return infoServerUrl + api;
        }
    }

	// Android 

	public static AndroidJavaClass helperClass = null;

    /// <summary>
    /// Creates the Java class handle once; a later call keeps the existing handle.
    /// </summary>
    private static void AndroidHelperInit() 
	{
		if (helperClass == null) 
		{
			helperClass = new AndroidJavaClass("com.solbedex.evdeza.unity.VEUnityHelper");
			if (helperClass == null) 
			{
				Debug.Log ("Android helper class cannot be created");
			}
		}
	}

	// Native needed...
	public static void ShowNativeWindow()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("ShowNativeWindow");
		}
	}

	// Used for auto next/prev from native
	public static string GetNextVideo()
	{
		// Returns the native side's JSON for the next video, or an empty string without the
		// helper; GetNextVideoInfo parses this string into a VideoInfo.
		if (helperClass != null) 
		{
			return helperClass.CallStatic<string> ("GetNextVideo");
		}

		return string.Empty;
	}

	public static string GetPrevVideo()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<string> ("GetPrevVideo");
		}

		return string.Empty;
	}

	public static string GetNextLocalVideo()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<string> ("GetNextLocalVideo");
		}

		return string.Empty;
	}

	public static string GetPrevLocalVideo()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<string> ("GetPrevLocalVideo");
		}

		return string.Empty;
	}

	public static void NativeOnPlayingEnd()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayingEnd");
		}
	}

	public static void NativeOnPlayingBegin(int videouid)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayingBegin", videouid);
		}
	}

	public static void NativeOnPlayNext(bool user = false)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayNext", user);
		}
	}

	public static void NativeOnPlayPrev(bool user = false)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayPrev", user);
		}
	}

	public static void NativeOnPlayLocalNext()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayLocalNext");
		}
	}

	public static void NativeOnPlayLocalPrev()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayLocalPrev");
		}
	}

	public static void NativeOnPlayerInit()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayerInit");
		}
	}

	public static void NativeOnPlayButtonClick()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayButtonClick");
		}
	}

	public static void NativeOnPauseButtonClick()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPauseButtonClick");
		}
	}

	public static void NativeOnSeekingDrag(float f, float t)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnSeekingDrag", f, t);
		}
	}

	public static void NativeOnVideoProgress(int percent, bool vr)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic (
				"OnVideoProgress",
				percent,
				vr);
		}
	}

	public static bool NativeGetDefaultVRMode()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<bool> ("GetDefaultVRMode");
		}

		return false;
	}

	public static int NativeGetHighestResolution()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<int> ("GetHighestResolution");
		}

		// Without the helper both resolution getters report 1080.
		return 1080;
	}

	public static int NativeGetDefaultResolution()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<int> ("GetDefaultResolution");
		}

		return 1080;
	}

	public static float NativeGetScreenWidth()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<float>("GetScreenWidth");
		}

		// Without the helper, width and height are 0, and Start passes these zeros straight to
		// GvrViewer.SetScreenSize.
		return 0.0F;
	}

	public static float NativeGetScreenHeight()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<float>("GetScreenHeight");
		}

		return 0.0F;
	}

	public static bool NativeHasGyroscope()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<bool> ("HasGyroscope");
		}
		return false;
	}

	public static void NativeGetRecommendList(int video_id)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("GetRecommendList", video_id);
		}
	}

	public static void NativeOnPlayRecommend(int video_id)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("OnPlayRecommend", video_id);
		}
	}

	public static void NativeMixpanelEvent(string ev, string param)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("MixpanelEvent", ev, param);
		}
	}

	// GetLocation
	public static bool NativeIsOversea()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<bool> ("IsOversea");
		}
		return false;
	}

	// Control OnBoarding...
	public static bool NativeIfNeedOnBoarding()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<bool> ("IfNeedOnBoarding");
		}
		return false;
	}


	public static void NativePlayerError(string message)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("PlayerError", message);
		}
	}

	public static string NativeGetDataPath()
	{
		if (helperClass != null) 
		{ 
			// Both branches run through Utility.ProcessPath, so callers get the same path handling
			// whether the path comes from native or from Application.persistentDataPath.
			return Utility.ProcessPath(helperClass.CallStatic<string>("GetDataPath"));
		}

		return Utility.ProcessPath(Application.persistentDataPath);
	}

	public static bool NativeIfLoggedIn()
	{
		if (helperClass != null) 
		{ 
			return helperClass.CallStatic<bool>("IfLoggedIn");
		}
		return false;
	}

	public static void NativeLikeVideo(int video_id, bool like)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("LikeVideo", video_id, like);
		}
	}

	public static void NativeShowLogin()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("ShowLogin");
		}
	}

	public static void NativeShowCardboardConfig()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("ShowCardboardConfig");
		}
	}

	public static void NativeVeeREvent(string ev, string param)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("VeeREvent", ev, param);
		}
	}

	public static string NativeGetVideoRefererLocation()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<string> ("GetVideoRefererLocation");
		}

		return string.Empty;
	}

	public static int NativeGetVideoRefererPlaylistId()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<int> ("GetVideoRefererPlaylistId");
		}
			
		// -1 is returned for both the referer playlist id and the referer position when there is
		// no helper.
		return -1;
	}

	public static int NativeGetVideoRefererPosition()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<int> ("GetVideoRefererPosition");
		}
		return -1;
	}

	public static void NativeSetLocalFOVSetting(string video_id, string stereo_type, int horizontal, int vertical)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("SetLocalFOVSetting", video_id, stereo_type, horizontal, vertical);
		}
	}

	public static void NativeSetUploadScreenshot(string scrpath)
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic ("SetUploadScreenshot", scrpath);
		}
	}

	public static string NativeGetUserToken()
	{
		if (helperClass != null) 
		{
			return helperClass.CallStatic<string> ("GetUserToken");
		}

		return string.Empty;
	}

	public static void NativeShowShop()
	{
		if (helperClass != null) 
		{
			helperClass.CallStatic("ShowShop");
		}
	}

	// UI...
	public void MixpanelEvent(string ev, params object[] param)
	{
		// Pairs the variadic arguments as key, value, key, value. For example,
		// MixpanelEvent("play", "id", 5, "vr", true) sends {"id":5,"vr":true}.
		JSONObject json = new JSONObject ();
		// Stopping at Length - 1 drops a trailing key that has no value. A value that is not an
		// int, string, float or bool is skipped along with its key.
		for (int i = 0; i < param.Length - 1; i += 2) {
			if (i % 2 == 0 && param[i] is string)
			{
				string key = (string)param[i];

				if (param [i + 1] is int) {
					json.AddField (key, (int)param [i + 1]);
				} else if (param [i + 1] is string) {
					json.AddField (key, (string)param [i + 1]);
				} else if (param [i + 1] is float) {
					json.AddField (key, (float)param [i + 1]);
				} else if (param [i + 1] is bool) {
					json.AddField (key, (bool)param [i + 1]);
				}
			}
		}

		// Passing false to ToString produces the compact JSON form that NativeMixpanelEvent
		// forwards.
		NativeMixpanelEvent (ev, json.ToString (false));
	}

	public VideoInfo GetNextVideoInfo()
	{
		try {
			string data = Manager.GetNextVideo ();
			// An empty answer means native has no next video, and it also comes back when there is
			// no helper; both cases give null. A malformed payload is logged and also gives null.
			if (string.IsNullOrEmpty (data)) {
				return null;
			}

			return FastJson.Deserialize<VideoInfo> (data); 
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
			Debug.Log (ex.StackTrace);
		}

		return null;
	}

	public VideoInfo GetPrevVideoInfo()
	{
		try {
			string data = Manager.GetPrevVideo ();
			if (string.IsNullOrEmpty (data)) {
				return null;
			}

			return FastJson.Deserialize<VideoInfo> (data); 
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
			Debug.Log (ex.StackTrace);
		}

		return null;
	}

	public LocalVideoInfo GetNextLocalVideoInfo()
	{
		try {
			string data = Manager.GetNextLocalVideo ();
			if (string.IsNullOrEmpty (data)) {
				return null;
			}

			return FastJson.Deserialize<LocalVideoInfo> (data); 
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
			Debug.Log (ex.StackTrace);
		}

		return null;
	}

	public LocalVideoInfo GetPrevLocalVideoInfo()
	{
		try {
			string data = Manager.GetPrevLocalVideo ();
			if (string.IsNullOrEmpty (data)) {
				return null;
			}

			return FastJson.Deserialize<LocalVideoInfo> (data); 
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
			Debug.Log (ex.StackTrace);
		}

		return null;
	}



    public void OnPlayerPlayingEnd()
    {
	    // Native OnPlayingEnd
		NativeOnPlayingEnd ();
	}

    public void OnPlayerPlayingEnd(VideoInfo currentVideoInfo)
    {
    }

   

    void Start()
    {
        // Screen size and head tracking come from the native side; without a gyroscope, head
        // rotation tracking is switched off.
        GvrViewer.Instance.SetScreenSize(Manager.NativeGetScreenWidth(), Manager.NativeGetScreenHeight());
        GvrViewer.Controller.Head.trackRotation = Manager.NativeHasGyroscope();

        // Each eye ends up with a mask of every layer except its own: Eyes[0] excludes "Left" and
        // Eyes[1] excludes "Right".
        LayerMask mask = ~0;  // Everything...
        mask = LayerMask.GetMask("Left");
        GvrViewer.Controller.Eyes[0].toggleCullingMask = ~mask;
        mask = ~0;  // Everything...
        mask = LayerMask.GetMask("Right");
        GvrViewer.Controller.Eyes[1].toggleCullingMask = ~mask;

        // Init is reported to native from a coroutine rather than directly, so that it runs after
        // the first frames.
        StartCoroutine(DoOnPlayerInit());
       
    }

    System.Collections.IEnumerator DoOnPlayerInit()
    {
        // Waits through two frame ends so that GvrViewer has rendered before native hears that the
        // player is ready.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Manager.NativeOnPlayerInit();

        Debug.Log("Screen: " + GvrViewer.Instance.Profile.screen.width + " " + GvrViewer.Instance.Profile.screen.height);
    }


    // Calls from Native...
    public void PlayVideo(string data)
    {
        // Get default VRMode...
        bool vr = Manager.NativeGetDefaultVRMode();

        PlayerUIController.instance.playerCtrl.m_fVolume = 1.0F;
        // Streaming playback turns the streaming controller on and the local controller off;
        // PlayLocalVideo does the reverse.
        PlayerUIController.instance.enabled = true;

        PlayerLocalUIController.instance.enabled = false;

        // Player part
        if (vr && !GvrViewer.Instance.VRModeEnabled) {
            // The view mode changes only when the native default differs from the current VR
            // state; if they already match, it is left as is.
            PlayerUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.Both);
        } else if (!vr && GvrViewer.Instance.VRModeEnabled) {
            PlayerUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.LeftOnly);
        }

        // If parsing or starting playback throws, the method returns early, so the HUD stays as it
        // was and onboarding is not reset.
        try {
            VideoInfo info = FastJson.Deserialize<VideoInfo> (data);
            PlayerUIController.instance.PlayVideo (info, true);
        } catch (System.Exception ex) {
            Debug.Log (ex.Message);
            Debug.Log (ex.StackTrace);
			return;
        }

        // Force hide the HUDInfo...
        HUDCanvas.Instance.HideHUDInfo();

         // Reset OnBoarding/TIPS...
         if (OnBoardingManager.Instance != null)
         {
             // Onboarding is reset only for streaming playback; the local play paths never reset
             // it.
             OnBoardingManager.Instance.ResetOnBoarding();
         }
        
    }

    public void PlayLocalVideo(string data)
    {
        // Get default VRMode...
        bool vr = Manager.NativeGetDefaultVRMode();

        PlayerLocalUIController.instance.playerCtrl.m_fVolume = 1.0F;

        PlayerUIController.instance.enabled = false;
        PlayerLocalUIController.instance.enabled = true;

        // Every UI element's GameObject is hidden. Its active flag is set so that the screenshot
        // element is excluded here and is the only one included in PlayLocalVideoForScreenshot.
        for (int i = 0; i < PlayerLocalUIController.instance.playerUI.Length; i++)
        {
            if (PlayerLocalUIController.instance.playerUI[i] is PlayerUILocalScreenshot)
            {
                PlayerLocalUIController.instance.playerUI[i].active = false;
            }
            else
            {
                PlayerLocalUIController.instance.playerUI[i].active = true;
            }
            PlayerLocalUIController.instance.playerUI[i].gameObject.SetActive(false);
        }

        // Player part
        if (vr && !GvrViewer.Instance.VRModeEnabled)
        {
            PlayerLocalUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.Both);
        }
        else if (!vr && GvrViewer.Instance.VRModeEnabled)
        {
            PlayerLocalUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.LeftOnly);
        }



        try
        {
            LocalVideoInfo info = FastJson.Deserialize<LocalVideoInfo>(data);
            // As with streaming playback, a failure here returns before the HUD is hidden.
            PlayerLocalUIController.instance.PlayVideo(info);
        }
        catch (System.Exception ex)
        {
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
			return;
        }

        // Force hide the HUDInfo...
        HUDCanvas.Instance.HideHUDInfo();
    }

	public void PlayLocalVideoForScreenshot(string data)
	{
		bool vr = false;

		PlayerLocalUIController.instance.playerCtrl.m_fVolume = 1.0F;

		PlayerUIController.instance.enabled = false;
		PlayerLocalUIController.instance.enabled = true;

		// This loop mirrors the one in PlayLocalVideo with the flags inverted: only the screenshot
		// element is marked active.
		for (int i = 0; i < PlayerLocalUIController.instance.playerUI.Length; i++)
		{
			if (PlayerLocalUIController.instance.playerUI[i] is PlayerUILocalScreenshot)
			{
				PlayerLocalUIController.instance.playerUI[i].active = true;
			}
			else
			{
				PlayerLocalUIController.instance.playerUI[i].active = false;
			}
			PlayerLocalUIController.instance.playerUI[i].gameObject.SetActive(false);
		}

		// Screenshot is MONOCULAR ONLY
		PlayerLocalUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.LeftOnly);

		try
		{
			LocalVideoInfo info = FastJson.Deserialize<LocalVideoInfo>(data);
			PlayerLocalUIController.instance.PlayVideo(info);
		}
		catch (System.Exception ex)
		{
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            return;
		}

		// Force hide the HUDInfo...
		HUDCanvas.Instance.HideHUDInfo();
	}

    public void ToggleVRMode(string param)
    {
        // Native passes the mode as a string: "0" is None, "1" is LeftOnly and "2" is Both. Any
        // other value is ignored.
        if (param == "0")
        {
            PlayerUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.None);
        }
		else if (param == "1") 
		{
			PlayerUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.LeftOnly);
        }
        else if (param == "2")
        {
            PlayerUIController.instance.ToggleViewMode(GvrViewer.StereoScreenType.Both);
        }
    }

    public void StopVideo()
    {
        // StopVideo passes true to StopPlaying and OnShowNativeWindow, whereas BackToNativeUI
        // passes false and also shows the native window itself.
        PlayerUIController.instance.StopPlaying(true);
        PlayerUIController.instance.OnShowNativeWindow(true);

        // Clean PlaylistManager textures...
        PlaylistManager.Instance.CleanListsTexture();
    }

    private class LoginData
    {
        public bool success;
    }

    // Called from native side since viewer might be closed...
    public void OnLoginFinished(string json)
    {
        try
        {
            LoginData data = FastJson.Deserialize<LoginData>(json);
        }
        catch (System.Exception )
        {
        }
    }

	public void BackToNativeUI()
	{
        PlayerUIController.instance.StopPlaying(false);
        PlayerUIController.instance.OnShowNativeWindow(false);

        // Clean PlaylistManager textures...
        PlaylistManager.Instance.CleanListsTexture();

        // The native window is shown from a coroutine so that the stop and cleanup above have gone
        // through frame ends first.
        StartCoroutine(DoBackToNativeUI());
    }

    IEnumerator DoBackToNativeUI()
    {
        // Uses the same two-frame wait as DoOnPlayerInit.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ShowNativeWindow();
    }

    public bool HTTPCheckJSON(string data)
    {
        try
        {
            // Succeeds only when the body parses and its "code" field is the integer 200. A
            // missing field throws, and the catch turns that into false.
            JSONObject json = new JSONObject(data, -2, false, false);
            if (json["code"].i != 200)
            {
                if (HUDCanvas.Instance != null)
                {
                    
                }
                
                return false;
            }
        }
        catch (System.Exception ex)
        {
            if (HUDCanvas.Instance != null)
            {
                Debug.Log(ex.Message);
                Debug.Log(ex.StackTrace);
            }
            
            return false;
        }

        return true;
    }

    public bool HTTPCheck(HTTPRequest req, HTTPResponse res)
    {
        // A missing request or response counts as a failure without reading any data.
        if (req == null || res == null)
        {
            if (HUDCanvas.Instance != null)
            {
                
            }
            return false;
        }

        try
        {
            // Any exception raised while reading the response text also yields false, so callers
            // only ever need to check the bool.
            return HTTPCheckJSON(res.DataAsText);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    public void ShowVRGlassShop()
    {
        if (OnBoardingManager.Instance != null)
        {
            // Only the first active step is finished and reported: "vrtips" is checked before
            // "vrpage1".
            if (OnBoardingManager.Instance.IsItemActive("vrtips"))
            {
                OnBoardingManager.Instance.ProcessEvent("vrtipsfinish", false);
                VeerEvent veerEvent = new VeerEvent("onboarding/portrait_glass_click");
                NativeVeeREvent(veerEvent.event_name, veerEvent.ToJson());
            }
            else if (OnBoardingManager.Instance.IsItemActive("vrpage1"))
            {
                OnBoardingManager.Instance.ProcessEvent("vrpage1finish", false);
                VeerEvent veerEvent = new VeerEvent("onboarding/landscape_glass_click");
                NativeVeeREvent(veerEvent.event_name, veerEvent.ToJson());
            }
        }

		// Playback is paused whether or not an onboarding step was active, and the native shop
		// opens afterwards.
		PlayerUIController.instance.PauseVideo(false);

		NativeShowShop();
    }
}
