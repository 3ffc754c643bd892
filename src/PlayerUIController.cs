/*
 * Drives playback of one video at a time for a 360-degree and stereo player built on
 * MediaPlayerCtrl and the Gvr viewer, and keeps on-screen panels, analytics events and a native
 * host layer in step with it. A play request goes through TryPlay, which stops the old video,
 * picks a stream from the sorted media list, sets texture scale, offset and eye ranges on the
 * sphere materials, and loads the URL once the playlist update calls back. Each frame, Update
 * reads the player's state and position, fires progress checkpoints once per video, feeds
 * StateUpdate and forwards the values to the shown PlayerUI panels. StateUpdate also completes
 * resolution switches begun by ChangeVideoResolution and reports errors, while end-of-video
 * handling fetches the next video and its thumbnail. Shared state lives in fields such as state,
 * selectedResolution, changingRes and the cached current, next and previous VideoInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using BestHTTP;

public class PlayerUIController : MonoBehaviour {

	/// <summary>
	/// Codes returned by playerCtrl.GetError that StateUpdate matches to choose a localized user
	/// message and an internal label.
	/// </summary>
	public const int errorPlayer = 10000;
	public const int errorLoad = 10001;
	public const int errorNotSupported = 10099;

	public PlayerPlayPauseButton buttonPlayPause;

	public MediaPlayerCtrl playerCtrl;

	/// <summary>
	/// Panels driven by this controller; RefreshPlayerUI decides which are shown from their 2D, VR
	/// and orientation flags.
	/// </summary>
	public PlayerUI[] playerUI;

	public Texture2D defaultVideoTexture;

	public MeshFilter leftSphere;
	public MeshFilter rightSphere;
	public MeshRenderer leftSphereRenderer;
	public MeshRenderer rightSphereRenderer;
	public Material leftMaterial_TopBottom;
	public Material rightMaterial_TopBottom;
	public Material leftMaterial_LeftRight;
	public Material rightMaterial_LeftRight;
	public Material normalMaterial;
	public PlayerCamScreenShot screenShot;

	public ScreenOrientation defaultOrientation;

	/// <summary>
	/// Mirror of GvrViewer's VR flag; Update compares against it each frame and calls
	/// OnVRModeChanged when they differ.
	/// </summary>
	private bool VRModeEnabled = false;

	/// <summary>
	/// Index into currentVideoInfo.media, which TryPlay sorts ascending by resolution; -1 means
	/// none chosen and -2 means a media entry named "local" supplied the URL.
	/// </summary>
	private int selectedResolution;
	private int defaultVideoResolution;
	/// <summary>
	/// Read once from the native layer in Awake; ChangeVideoResolution refuses entries whose
	/// resolution exceeds it.
	/// </summary>
	private int highestResolution;
	/// <summary>
	/// Set in Awake; other code reaches the controller through this static, and some methods here
	/// use instance.playerCtrl rather than the field directly.
	/// </summary>
	public static PlayerUIController instance = null;

	private int qosBufferCount;
	private float qosBufferTime;

	private ScreenOrientation lastOrientation = (ScreenOrientation)10;

	/// <summary>
	/// One flag per checkpoint in progressPointsValue, plus a last slot (index 7) used only for the
	/// 100% event in OnPlayerPlayEnd; TryPlay clears all of them so each checkpoint is sent once
	/// per playback.
	/// </summary>
	private bool[] progressPoints = new bool[8];
	private int[] progressPointsValue = new int[7] { 0, 5, 10, 20, 50, 90, 95 };

	private Camera mainCam;

	/// <summary>
	/// When false, OnPlayerFirstFrameReady pauses the video on its first frame and sets this back
	/// to true, so it affects a single load.
	/// </summary>
	private bool autoplay = true;

	/// <summary>
	/// Last state seen by StateUpdate; it is assigned only after a transition has been handled, so
	/// code inside that handling still sees the previous state.
	/// </summary>
	private MediaPlayerCtrl.MEDIAPLAYER_STATE state;

	/// <summary>
	/// changingRes stays true from a ChangeVideoResolution call until playback resumes at the saved
	/// position; reseeked records that the new stream has been sought to that position.
	/// </summary>
	private bool changingRes = false;
	private bool reseeked = false;
	/// <summary>
	/// Stepping table used only for stereo videos in TryPlay, where the native default resolution
	/// moves down one entry, e.g. 2160 becomes 1440 while 720 stays 720.
	/// </summary>
	private int[] resolutions = new int[4] { 720, 1080, 1440, 2160 };

	private int errCount = 0;

	/// <summary>
	/// Load timer in seconds; -1 means not timing. TryPlay sets it to 0, Update adds frame time,
	/// and the 0% checkpoint reports it and resets it to -1.
	/// </summary>
	private float sltime = -1f;
	private float eltime = 0f;

	/// <summary>
	/// Cached navigation targets; next and previous are filled from Manager after each load, and
	/// nextVideoInfo is refetched when a video ends.
	/// </summary>
	private VideoInfo currentVideoInfo;
	private VideoInfo nextVideoInfo;
	private VideoInfo prevVideoInfo;
	private Texture2D nextVideoThumb;

	void Awake(){
		instance = this;

		highestResolution = Manager.NativeGetHighestResolution();

		// The component starts disabled, so OnEnable's event hooks and Update only run after
		// TryPlay enables it, which it does when PlayerLocalUIController.instance exists.
		this.enabled = false;

		mainCam = Camera.main;
	    if(mainCam != null){
	        mainCam = Camera.main;
	    }
	}

	// Use this for initialization
	void Start () {
		// Storing the inverse makes the first Update see a difference and call OnVRModeChanged,
		// which runs RefreshPlayerUI for the starting mode.
		VRModeEnabled = !GvrViewer.Instance.VRModeEnabled;
		mainCullingMask = Camera.main.cullingMask;
		// The main camera draws everything except the "Right" layer.
		Camera.main.cullingMask = ~LayerMask.GetMask("Right");
		// All sphere materials show defaultVideoTexture until a video delivers frames.
		instance.normalMaterial.mainTexture = defaultVideoTexture;
		leftMaterial_LeftRight.mainTexture = defaultVideoTexture;
		leftMaterial_TopBottom.mainTexture = defaultVideoTexture;
		rightMaterial_LeftRight.mainTexture = defaultVideoTexture;
		rightMaterial_TopBottom.mainTexture = defaultVideoTexture;
	}

	private void OnPlayerError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, 
		MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra){
	}

	// Update is called once per frame
	void Update () {
		if(sltime>=0){
			sltime += Time.deltaTime;
		}
		if(GvrViewer.Instance.VRModeEnabled != VRModeEnabled){
			VRModeEnabled = GvrViewer.Instance.VRModeEnabled;
			OnVRModeChanged();
		}
		float seekPercent = playerCtrl.GetSeekBarValue();
		MediaPlayerCtrl.MEDIAPLAYER_STATE currentState = playerCtrl.GetCurrentState();
		int currentLoadPercent = playerCtrl.GetCurrentSeekPercent();
		
		// Local files count as fully loaded, so panels never see the load percentage behind the
		// playhead for them.
		if(playerCtrl.m_strFileName.StartsWith("file://")){
			currentLoadPercent = 100;
		}

		bool vr = GvrViewer.Instance.VRModeEnabled;
		if(currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING){
			bool sended = false;
			// Converts the position to 5% steps: seekPercent 0.23 gives percent 4.6, percentIdx 4
			// and step value 20, which matches progressPointsValue[3]; steps with no entry, such
			// as 15 or 25, send nothing.
			float percent = seekPercent*100f/5f;
			int percentIdx = Mathf.FloorToInt(percent);
			if(percent-percentIdx >= 0
				&& percentIdx >= 0){
				// At most one unsent checkpoint fires per frame; its flag is set before the event,
				// so later frames in the same step skip it.
				for(int i=0; i<progressPointsValue.Length; i++){
					if(percentIdx * 5 == progressPointsValue[i] &&
						!progressPoints[i]){
						progressPoints[i] = true;
						sended = true;
						break;
					}
				}
				if(sended){
					// The 0% checkpoint also carries the load time measured since TryPlay and ends
					// the timer.
					if(percentIdx*5 == 0){
						Manager.instance.MixpanelEvent("观看视频", new object[]{"检查点百分比", (percentIdx*5).ToString()+"%", 
						"是否VR模式", vr?"是":"否", 
						"手机朝向", Input.deviceOrientation.ToString(),
						"视频名称", currentVideoInfo.title,
						"视频id", currentVideoInfo.uid,
						"加载时间", sltime});
						Manager.NativeOnVideoProgress(percentIdx*5, vr);
						VeerEventDataCollector.instance.OnLoadComplete(sltime);
						sltime = -1;
					}else{
						Manager.instance.MixpanelEvent("观看视频", new object[]{"检查点百分比", (percentIdx*5).ToString()+"%", 
							"是否VR模式", vr?"是":"否", 
							"手机朝向", Input.deviceOrientation.ToString(),
							"视频名称", currentVideoInfo.title,
							"视频id", currentVideoInfo.uid});
						Manager.NativeOnVideoProgress(percentIdx*5, vr);
					}
				}
			}

			// Past half the video, the onboarding "screenshot" item is triggered unless it is
			// already active.
			if(seekPercent*100f>50 && OnBoardingManager.Instance != null){
				if(!OnBoardingManager.Instance.IsItemActive("screenshot")){
					OnBoardingManager.Instance.ProcessEvent("screenshot");
				}
			}

		}
		
		// Called every frame, not only on change, because finishing a resolution switch depends on
		// the player's load percentage.
		StateUpdate(currentState);

		for(int i=0; i<playerUI.Length; i++){
			if(playerUI[i]!=null && playerUI[i].gameObject.activeInHierarchy){
				// The last argument is true when the loaded percentage lags the playhead, e.g. 40
				// loaded at seekPercent 0.45 gives 40 < 45.
				playerUI[i].OnUpdate(seekPercent, currentState, vr, currentLoadPercent<(seekPercent*100));
			}
		}

		// In Unity the Android back button also arrives as Escape; either returns to the native
		// interface.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Manager.instance.BackToNativeUI();
		}
	}

	private int mainCullingMask;
	void LateUpdate(){
		// Reacts only to orientation changes: landscape uses a 60 degree field of view and
		// portrait 106.88, then panel visibility is recomputed for the new orientation.
		if(Screen.orientation != lastOrientation){
			if(Screen.orientation == ScreenOrientation.LandscapeLeft){
				if(mainCam != null){
					mainCam.fieldOfView = 60;
				}
			}else if(Screen.orientation == ScreenOrientation.LandscapeRight){
				if(mainCam != null){
					mainCam.fieldOfView = 60;
				}
			}else if(Screen.orientation == ScreenOrientation.Portrait){
				if(mainCam != null){
					mainCam.fieldOfView = 106.88f;
				}
			}else if(Screen.orientation == ScreenOrientation.PortraitUpsideDown){
				if(mainCam != null){
					mainCam.fieldOfView = 106.88f;
				}
			}
			lastOrientation = Screen.orientation;
			RefreshPlayerUI();
		}
	}

	/// <summary>
	/// A panel is shown only if it is active and allowed in the current 2D or VR mode; panels
	/// allowed in 2D are further filtered by orientation, where plain Landscape accepts either
	/// landscape flag and AutoRotation uses the LandscapeLeft flag. Inactive panels are hidden.
	/// </summary>
	void RefreshPlayerUI(){

		float autoPlayTime = -1;

		for(int i=0; i<playerUI.Length; i++){
			// At the end of a video, the autoplay countdown of the first currently shown panel is
			// read before visibility changes and copied afterwards to the panels still shown, so
			// switching layout keeps the countdown.
			if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END &&
				playerUI[i].gameObject.activeSelf &&
				autoPlayTime<0){
				autoPlayTime = playerUI[i].GetAutoPlayTime();
			}
			if(playerUI[i].active){
				bool show = (playerUI[i].ActiveIn2DMode && !VRModeEnabled) ||
								(playerUI[i].ActiveInVRMode && VRModeEnabled);
				if(playerUI[i].ActiveIn2DMode){

					if(Screen.orientation == ScreenOrientation.LandscapeLeft){
						show = show && playerUI[i].ActiveInLandscapeLeft;
					}else if(Screen.orientation == ScreenOrientation.LandscapeRight){
						show = show && playerUI[i].ActiveInLandscapeRight;
					}else if(Screen.orientation == ScreenOrientation.Portrait){
						show = show && playerUI[i].ActiveInPortrait;
					}else if(Screen.orientation == ScreenOrientation.PortraitUpsideDown){
						show = show && playerUI[i].ActiveInPortraitUpsideDown;
					}else if(Screen.orientation == ScreenOrientation.Landscape){
						show = show && (playerUI[i].ActiveInLandscapeLeft || 
										playerUI[i].ActiveInLandscapeRight);
					}else if(Screen.orientation == ScreenOrientation.AutoRotation){
						show = show && playerUI[i].ActiveInLandscapeLeft;
					}
				}
				playerUI[i].gameObject.SetActive(show);
			}else{
				playerUI[i].gameObject.SetActive(false);
			}
		}

		if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END){
			for(int i=0; i<playerUI.Length; i++){
				if(playerUI[i].gameObject.activeSelf &&
					autoPlayTime>=0){
					playerUI[i].SetAutoPlayTime(autoPlayTime);
				}
			}
		}
	}

	public bool IsChangingResolution(){
		return changingRes;
	}

	private void StateUpdate(MediaPlayerCtrl.MEDIAPLAYER_STATE newState){
		// Ends a resolution switch only when the new stream is playing, has been sought back and
		// reports a positive load percentage; until then texture updates stay paused as
		// ChangeVideoResolution left them.
		if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING &&
			changingRes &&
			reseeked &&
			playerCtrl.GetCurrentSeekPercent() >0){
			playerCtrl.m_bPauseUpdateTexture = false;
			changingRes = false;
			Debug.Log("PauseUpdate = false");
		}
		if(newState != state){
			if(newState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING){
				// A successful start resets the error counter, so the count below covers
				// consecutive failures.
				errCount = 0;
				// On entering PLAYING, a position saved by ChangeVideoResolution is restored once
				// per change. This is what makes reseeked true for the check above.
				if(changingRes && !reseeked){
					playerCtrl.SeekTo(reseekPos);
					reseeked = true;
					Debug.Log("Reseek to: " + reseekPos);
				}
			}
			if(newState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR){
				errCount++;
				int errorCode = playerCtrl.GetError();
				string msg = string.Empty;
				// After more than five errors without reaching PLAYING, the generic message is
				// shown whatever the code; e.g. a sixth errorLoad shows the unknown-error text
				// with the code appended.
				if(errCount > 5){
					msg = Localization.GetLocalizedString("ErrorTextUnknown", "o_o? 播放不了吗？跟后台妹子抱怨一下") +
						"(Error: " + errorCode + ")";
				}else if(errorCode == errorPlayer){
					msg = Localization.GetLocalizedString("ErrorTextCompatibility2", "－_－这个视频暂时无法匹配你的手机\n去设置>反馈里跟后台妹子抱怨下吧。")+
						"(Error: " + errorCode + ")";
				}else if(errorCode == errorNotSupported){
					msg = Localization.GetLocalizedString("ErrorTextCompatibility1", "－_－这个视频暂时无法匹配你的手机\n播下一个视频试试看");
				}else if(errorCode == errorLoad){
					msg = Localization.GetLocalizedString("ErrorTextNetwork", "＋_＋连接不给力，换个更好的网络或者刷新试试看？");
				}else{
					msg = Localization.GetLocalizedString("ErrorTextUnknown", "o_o? 播放不了吗？跟后台妹子抱怨一下")+
						"(Error: " + errorCode + ")";
				}
				HUDCanvas.Instance.ShowHUDInfo(msg);
				// A second, fixed label per code is prefixed with the number, e.g. "10001 " plus
				// the load label, and sent to the native layer.
				if(errorCode == errorPlayer){
					msg = "ExoPlayer播放错误";
				}else if(errorCode == errorLoad){
					msg = "加载错误";
				}else if(errorCode == errorNotSupported){
					msg = "解码器初始化错误";
				}else{
					msg = "未知错误";
				}
				msg = errorCode.ToString() + " " + msg;
				Manager.NativePlayerError(msg);

				// Analytics prefer the player's own error detail and fall back to the label built
				// above.
				string realmsg = playerCtrl.GetErrorData();
				if(string.IsNullOrEmpty(realmsg)){
					realmsg = msg;
				}
				VeerEventDataCollector.instance.OnPlayerError(realmsg);
			}
			state = newState;
		}
	}

	/// <summary>
	/// Returns 0 unless the last state seen by StateUpdate is ERROR.
	/// </summary>
	public int GetErrorCode(){
		if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR){
			return playerCtrl.GetError();
		}
		return 0;
	}

	/// <summary>
	/// Comparison for List.Sort that orders media by ascending resolution, so index 0 is the
	/// lowest.
	/// </summary>
	private int SortResolutionList(VideoUrl a, VideoUrl b){
		return a.resolution.CompareTo(b.resolution);
	}

	/// <summary>
	/// Public entry point; counts as a user-initiated play, and newplay clears the current video
	/// before loading.
	/// </summary>
	public void PlayVideo(VideoInfo videoInfo, bool newplay = false){
		TryPlay(videoInfo, true, newplay);
	}

	/// <summary>
	/// byuser reaches analytics inverted, as an automatic-play flag. A null videoInfo only enables
	/// the controller and refreshes panels.
	/// </summary>
	void TryPlay(VideoInfo videoInfo, bool byuser = true, bool newplay = false){
		if(PlayerLocalUIController.instance != null){
			PlayerLocalUIController.instance.enabled = false;
			this.enabled = true;
		}

		RefreshPlayerUI();
		
		if(newplay){
			currentVideoInfo = null;
		}
		
		if(videoInfo != null){

			// The old stream is stopped before textures are reset so the new video starts from the
			// default image; sltime restarts the load timer.
			StopPlaying();

			leftMaterial_LeftRight.mainTexture = defaultVideoTexture;
			leftMaterial_TopBottom.mainTexture = defaultVideoTexture;
			rightMaterial_LeftRight.mainTexture = defaultVideoTexture;
			rightMaterial_TopBottom.mainTexture = defaultVideoTexture;
			normalMaterial.mainTexture = defaultVideoTexture;
			sltime = 0f;

			Manager.instance.MixpanelEvent("观看视频", new object[]{"检查点百分比", "-1%", 
			"是否VR模式", VRModeEnabled?"是":"否", 
			"手机朝向", Input.deviceOrientation.ToString(),
			"视频名称", videoInfo.title,
			"视频id", videoInfo.uid});
		
			// Onboarding runs at the end of the frame and may turn autoplay off for this video.
			StartCoroutine(TryPlayDelayForOnBoarding());

			for(int i=0; i<playerUI.Length; i++){
				if(playerUI[i] != null){
					playerUI[i].OnPlayingBeforeBegin(videoInfo);
				}
			}

			string url = string.Empty;

			currentVideoInfo = videoInfo;
			selectedResolution = -1;
			HUDCanvas.Instance.HideHUDInfo();
			
			if(videoInfo.media == null){
				Debug.Log("VideoInfo.media is null");
				return;
			}else{
				// Sorting in place keeps selectedResolution indices and GetResolutionList in
				// ascending order.
				videoInfo.media.Sort(SortResolutionList);
				defaultVideoResolution = Manager.NativeGetDefaultResolution();

				bool shouldSelectLowestResolution = false;
				if(videoInfo.is_stereo){
					int idx = -1;
					for(int i=0; i<resolutions.Length; i++){
						if(resolutions[i] == defaultVideoResolution){
							idx = i;
							break;
						}
					}
					// idx 0 (720) or a default missing from the table leaves the value unchanged.
					if(idx > 0){
						defaultVideoResolution = resolutions[idx-1];
					}
				}
				// An exact resolution match is kept (the last one if several), but an entry named
				// "local" overrides it with -2 and its URL and ends the search.
				for(int i=0; i<videoInfo.media.Count; i++){
					if(videoInfo.media[i].resolution == defaultVideoResolution){
						selectedResolution = i;
					}
					if(videoInfo.media[i].name == "local"){
						selectedResolution = -2;
						url = videoInfo.media[i].url;
						break;
					}
				}
				// Without an exact match, the highest resolution below the default is taken: media
				// 720, 1080, 1440 with default 2160 gives index 2. If every entry is at or above
				// the default, nothing is selected and the method returns with the old video
				// already stopped.
				if(selectedResolution == -1){
					for(int i=videoInfo.media.Count-1; i>=0; i--){
						if(videoInfo.media[i].resolution < defaultVideoResolution){
							selectedResolution = i;
							break;
						}
					}
				}
				if(selectedResolution != -2 && shouldSelectLowestResolution){
					selectedResolution = 0;
				}
				if(selectedResolution >= 0){
					url = videoInfo.media[selectedResolution].url;
					Debug.Log("selected resolution: " + videoInfo.media[selectedResolution].resolution);
				}else if(selectedResolution == -2){
					Debug.Log("selected resolution: local");
				}else{
					Debug.Log("selected resolution not correct");
					return;
				}
			}

			// Clears any unfinished resolution switch from the previous video.
			changingRes = false;
			playerCtrl.m_bPauseUpdateTexture = false;
			reseekPos = 0;
			VeerEventDataCollector.instance.OnStartPlay(videoInfo, selectedResolution, !byuser);
			for(int i=0; i<progressPoints.Length; i++){
				progressPoints[i] = false;
			}

			// Renderers are looked up from the sphere meshes only if either reference is unset.
			if(leftSphereRenderer == null || rightSphereRenderer == null){
				leftSphereRenderer = leftSphere.GetComponent<MeshRenderer>();
				rightSphereRenderer = rightSphere.GetComponent<MeshRenderer>();
			}

			// A zero angle means full coverage; values are then limited to 1..360 and 1..180,
			// which also keeps the divisions below from dividing by zero.
			int horiDegree = videoInfo.horizontal_degree;
			int vertDegree = videoInfo.vertical_degree;

			if(horiDegree==0)horiDegree = 360;
			if(vertDegree==0)vertDegree = 180;

			horiDegree = Mathf.Clamp(horiDegree, 1, 360);
			vertDegree = Mathf.Clamp(vertDegree, 1, 180);

			Vector2 textureScale = Vector2.zero;
			Vector2 textureOffset = Vector2.zero;
			if(videoInfo.is_stereo){
				// Side by side: each eye samples half the width, so horizontal scale is 180/h
				// instead of 360/h; a 360x180 video gets scale (0.5, 1) and offset y 0. The left
				// sphere reads U 0..0.5 and the right sphere, with offset x 0.5, reads U 0.5..1.
				if(videoInfo.stereo_type == "right_left"){
					leftSphereRenderer.sharedMaterial = leftMaterial_LeftRight;
					rightSphereRenderer.sharedMaterial = rightMaterial_LeftRight;

					textureScale.x = 180f/horiDegree;
					textureScale.y = 180f/vertDegree;

					textureOffset.x = 0f;
					textureOffset.y = 0.5f-180f/vertDegree*0.5f;

					leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMin",0f);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMax",0.5f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMin",0f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMax",1f);
					
					textureOffset.x = 0.5f;
					
					rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMin",0.5f);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMax",1f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMin",0f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMax",1f);
				}else if(videoInfo.stereo_type == "left_right"){
					
					// Same layout with the materials swapped between spheres, so the left sphere
					// reads U 0.5..1 and the right sphere U 0..0.5.
					leftSphereRenderer.sharedMaterial = rightMaterial_LeftRight;
					rightSphereRenderer.sharedMaterial = leftMaterial_LeftRight;

					textureScale.x = 180f/horiDegree;
					textureScale.y = 180f/vertDegree;

					textureOffset.x = 0f;
					textureOffset.y = 0.5f-180f/vertDegree*0.5f;

					rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMin",0f);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMax",0.5f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMin",0f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMax",1f);
					
					textureOffset.x = 0.5f;
					
					leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMin",0.5f);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMax",1f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMin",0f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMax",1f);

				}else if(videoInfo.stereo_type == "top_bottom"){

					// Over-under: each eye gets half the height, so vertical scale is halved; a
					// 360x180 video gets scale (1, 0.5), with offset y 0 for the left sphere (V
					// 0..0.5) and 0.5 for the right sphere (V 0.5..1).
					leftSphereRenderer.sharedMaterial = leftMaterial_TopBottom;
					rightSphereRenderer.sharedMaterial = rightMaterial_TopBottom;

					textureScale.x = 360f/horiDegree;
					textureScale.y = 180f/vertDegree/2f;

					textureOffset.x = 0f;
					textureOffset.y = 0.25f-180f/vertDegree*0.25f;

					leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMin",0f);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMax",1f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMin",0f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMax",0.5f);
					
					textureOffset.y = 0.25f-180f/vertDegree*0.25f + 0.5f;
					
					rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMin",0f);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMax",1f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMin",0.5f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMax",1f);
				}else if(videoInfo.stereo_type == "bottom_top"){

					// Same as top_bottom with the materials and V ranges swapped, so the left
					// sphere reads V 0.5..1.
					leftSphereRenderer.sharedMaterial = rightMaterial_TopBottom;
					rightSphereRenderer.sharedMaterial = leftMaterial_TopBottom;
					
					textureScale.x = 360f/horiDegree;
					textureScale.y = 180f/vertDegree/2f;
					
					textureOffset.x = 0f;
					textureOffset.y = 0.25f-180f/vertDegree*0.25f;
					
					rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMin",0f);
					rightSphereRenderer.sharedMaterial.SetFloat("_UMax",1f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMin",0f);
					rightSphereRenderer.sharedMaterial.SetFloat("_VMax",0.5f);
					
					textureOffset.y = 0.25f-180f/vertDegree*0.25f + 0.5f;
					
					leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
					leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMin",0f);
					leftSphereRenderer.sharedMaterial.SetFloat("_UMax",1f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMin",0.5f);
					leftSphereRenderer.sharedMaterial.SetFloat("_VMax",1f);
				}
			}else{
				// Mono: both spheres share normalMaterial. A 180-degree-wide, 90-degree-tall video
				// gets scale (2, 2) and offset y 0.5 - 2*0.5 = -0.5.
				leftSphereRenderer.sharedMaterial = normalMaterial;
				rightSphereRenderer.sharedMaterial = normalMaterial;

				textureScale.x = 360f/horiDegree;
				textureScale.y = 180f/vertDegree;
				
				textureOffset.x = 0f;
				textureOffset.y = 0.5f-180f/vertDegree*0.5f;

				leftSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
				rightSphereRenderer.sharedMaterial.SetTextureScale("_MainTex", textureScale);
				leftSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
				rightSphereRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureOffset);
			}

			Quaternion rot = Quaternion.identity;
			// Centers partial coverage: y rotation is -90 for 360 degrees and 0 for 180 degrees,
			// since -90 + (360-180)/2 = 0.
			rot.eulerAngles = new Vector3(0f, -90f+(360f-horiDegree)/2f, 0f);
			leftSphere.transform.rotation = rot;
			rightSphere.transform.rotation = rot;

			GvrViewer.Instance.Recenter();
			
			PlaylistManager.Instance.UpdatePlaylistManager(EEntityType.Video, videoInfo.uid,
				(success)=>{
					url = url.Replace("\\", string.Empty);
					if(!url.Contains("://")){
						url = "file://" + url;
					}
					playerCtrl.Load(url);
					playerCtrl.m_bAutoPlay = true;
					
					Manager.instance.UpdateCurrentIndexWithVideoInfo(videoInfo);
					nextVideoInfo = Manager.instance.GetNextVideoInfo();
					prevVideoInfo = Manager.instance.GetPrevVideoInfo();
					for(int i=0; i<playerUI.Length; i++){
						if(playerUI[i] != null){
							playerUI[i].OnPlayingBegin(videoInfo);
							// Panels learn the chosen index, including -2 for a local file.
							playerUI[i].OnResolutionChanged(GetCurrentResolutionIndex());
						}
					}
				});
		}
	}

	/// <summary>
	/// Waits to the end of the frame before sending the onboarding "startplay" event and reading
	/// whether it wants autoplay.
	/// </summary>
	IEnumerator TryPlayDelayForOnBoarding(){
		yield return new WaitForEndOfFrame();
		if(OnBoardingManager.Instance != null){
			OnBoardingManager.Instance.ProcessEvent("startplay");
			autoplay = OnBoardingManager.Instance.GetShouldAutoPlay();
		}
	}

	/// <summary>
	/// Hooked in OnEnable; pauses on the first frame when autoplay was turned off.
	/// </summary>
	void OnPlayerFirstFrameReady(){
		if(!autoplay){
			playerCtrl.Pause();
			autoplay = true;
		}
	}

	public void SetAutoplay(bool ap){
		autoplay = ap;
	}

	/// <summary>
	/// Refreshes panels for the new mode and, when leaving VR on the end screen, logs an analytics
	/// event that includes the next video id if one is cached.
	/// </summary>
	void OnVRModeChanged(){
		RefreshPlayerUI();
		if(!VRModeEnabled && state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END){
			if(nextVideoInfo != null){
				Manager.instance.MixpanelEvent("播完推荐视频_切换回普通模式", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled,
					"下一个视频id", nextVideoInfo.uid});
			}else{
				Manager.instance.MixpanelEvent("播完推荐视频_切换回普通模式", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled});
			}
		}
	}

	void OnPlayerReady(){
	}

	/// <summary>
	/// Runs on the player's end event. It refetches the next video, notifies panels, sends the 100%
	/// checkpoint once, tells Manager, then downloads a thumbnail of the next video, or of the
	/// current one when there is no next, for the panels. Any exception is logged and clears
	/// nextVideoInfo.
	/// </summary>
	void OnPlayerPlayEnd(){
		try{
			nextVideoInfo = null;
			nextVideoInfo = GetNextVideoInfo();
			for(int i=0; i<playerUI.Length; i++){
				if(playerUI[i] != null){
					playerUI[i].OnPlayingEnd(nextVideoInfo);
				}
			}
			
			if(!progressPoints[progressPoints.Length-1]){
				progressPoints[progressPoints.Length-1] = true;
				Manager.instance.MixpanelEvent("观看视频", new object[]{"检查点百分比", "100%", 
					"是否VR模式", VRModeEnabled?"是":"否", 
					"手机朝向", Input.deviceOrientation.ToString(),
					"视频名称", currentVideoInfo.title,
					"视频id", currentVideoInfo.uid});
				Manager.instance.MixpanelEvent("看完视频", new object[]{
					"视频id", currentVideoInfo.uid,
					"视频名称", currentVideoInfo.title});
				Manager.NativeOnVideoProgress(100, VRModeEnabled);
			}
			
			Manager.instance.OnPlayerPlayingEnd();

			// The previous thumbnail texture is destroyed before being replaced, so repeated
			// endings don't accumulate textures.
			if(nextVideoThumb != null){
				Destroy(nextVideoThumb);
			}
			nextVideoThumb = null;
			string url = string.Empty;
			if(nextVideoInfo != null){
				url = nextVideoInfo.thumbnail["url_normal_medium"];
			}else{
				url = currentVideoInfo.thumbnail["url_normal_medium"];
			}
			// Without a thumbnail URL, panels get null at once and no request is made.
			if(string.IsNullOrEmpty(url)){
				for(int i=0; i<playerUI.Length; i++){
					playerUI[i].OnNextThumbnailLoaded(null);
				}
				return;
			}
			// BestHTTP request whose callback runs on completion; a 200 response with a decodable
			// image is stored in nextVideoThumb and passed to every panel, other status codes or
			// no response pass null. The request is disposed at the end of the callback.
			new HTTPRequest(new Uri(url), false, true, (originalRequest, response) => {
				if(response != null){
					if(response.StatusCode == 200){
						Texture2D tex = response.DataAsTexture2D;
						if(tex != null){
							nextVideoThumb = tex;
							for(int i=0; i<playerUI.Length; i++){
								playerUI[i].OnNextThumbnailLoaded(nextVideoThumb);
							}
						}
						response.Dispose();
					}else{
						for(int i=0; i<playerUI.Length; i++){
							playerUI[i].OnNextThumbnailLoaded(null);
						}
					}
				}else{
					for(int i=0; i<playerUI.Length; i++){
						playerUI[i].OnNextThumbnailLoaded(null);
					}
				}
				originalRequest.Dispose();
			}).Send();
		}catch(Exception e){
			Debug.Log(e.Message);
			Debug.Log(e.StackTrace);
			nextVideoInfo = null;
		}
	}

	/// <summary>
	/// Parses Manager's next-video JSON; empty JSON or a parse error gives null.
	/// </summary>
	VideoInfo GetNextVideoInfo(){
		string json = Manager.GetNextVideo();
		if(string.IsNullOrEmpty(json)){
			return null;
		}
		try{
			return FastJson.Deserialize<VideoInfo>(json);
		}catch(Exception e){
			Debug.Log(e.Message);
			Debug.Log(e.StackTrace);
			return null;
		}
	}
	
	/// <summary>
	/// Parses Manager's previous-video JSON; a parse error gives null.
	/// </summary>
	VideoInfo GetPrevVideoInfo(){
		string json = Manager.GetPrevVideo();
		try{
			return FastJson.Deserialize<VideoInfo>(json);
		}catch(Exception e){
			Debug.Log(e.Message);
			Debug.Log(e.StackTrace);
			return null;
		}
	}

	public bool HasNextVideo(){
		return !(nextVideoInfo == null);
	}

	public bool HasPrevVideo(){
		return !(prevVideoInfo == null);
	}

	/// <summary>
	/// Shared by next and previous navigation for a 0.2 second debounce.
	/// </summary>
	private float lastChangeVideoTime = 0f;

	/// <summary>
	/// Only user-initiated next requests are debounced; automatic advances always go through. Uses
	/// the cached next video or fetches one; when none exists nothing plays, but the timestamp is
	/// still updated.
	/// </summary>
	public void TryPlayNextVideo(bool user = false){
		if(user && (Time.realtimeSinceStartup - lastChangeVideoTime <0.2f)){
			return;
		}
		if(nextVideoInfo == null){
			nextVideoInfo = GetNextVideoInfo();
			if(nextVideoInfo != null){
				Manager.NativeOnPlayNext(user);
				// An automatic advance from the end screen is logged as autoplay of the
				// recommended video.
				if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END && !user){
					Manager.instance.MixpanelEvent("播完推荐视频_自动播放下一个", new object[]{
						"视频id", currentVideoInfo.uid,
						"是否VR模式", VRModeEnabled,
						"下一个视频id", nextVideoInfo.uid});
				}
				TryPlay(nextVideoInfo, user);
			}
		}else{
			Manager.NativeOnPlayNext(user);
			if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END && !user){
				Manager.instance.MixpanelEvent("播完推荐视频_自动播放下一个", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled,
					"下一个视频id", nextVideoInfo.uid});
			}
			TryPlay(nextVideoInfo, user);
		}
		lastChangeVideoTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Debounced for every caller, unlike TryPlayNextVideo.
	/// </summary>
	public void TryPlayPrevVideo(bool user = false){
		if(Time.realtimeSinceStartup - lastChangeVideoTime < 0.2f){
			return;
		}
		if(prevVideoInfo == null){
			prevVideoInfo = GetPrevVideoInfo();
			if(prevVideoInfo != null){
				Manager.NativeOnPlayPrev(user);
				TryPlay(prevVideoInfo, user);
			}
		}else{
			Manager.NativeOnPlayPrev(user);
			TryPlay(prevVideoInfo, user);
		}
		lastChangeVideoTime = Time.realtimeSinceStartup;
	}

	public int GetCurrentDuration(){
		return playerCtrl.GetDuration();
	}

	private float lastToggleViewModeTime = 0f;

	public VideoInfo GetCurrentVideoInfo(){
		return currentVideoInfo;
	}

	/// <summary>
	/// mode 0 toggles VR, 1 forces 2D and 2 forces VR. Calls within 0.2 s of the last are ignored,
	/// except during the first second after startup.
	/// </summary>
	public void ToggleViewMode(int mode = 0){
		if(Time.realtimeSinceStartup > 1 && 
		   (Time.realtimeSinceStartup - lastToggleViewModeTime < 0.2f)){
			return;
		}
		if(mode == 0){
			GvrViewer.Instance.VRModeEnabled = !GvrViewer.Instance.VRModeEnabled;
			if(GvrViewer.Instance.VRModeEnabled){
				if(OnBoardingManager.Instance != null){
					OnBoardingManager.Instance.ProcessEvent("entervrmode");
				}
				// VR allows only landscape autorotation and turns a portrait screen to
				// LandscapeLeft; 2D re-enables all orientations. LateUpdate then applies the field
				// of view and panel layout for the new orientation.
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				if(Screen.orientation == ScreenOrientation.Portrait ||
				   Screen.orientation == ScreenOrientation.PortraitUpsideDown){
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
			}else{
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.orientation = ScreenOrientation.AutoRotation;
			}
		}else if(mode == 1){
			GvrViewer.Instance.VRModeEnabled = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}else if(mode == 2){
			GvrViewer.Instance.VRModeEnabled = true;
			if(OnBoardingManager.Instance != null){
				OnBoardingManager.Instance.ProcessEvent("entervrmode");
				if(OnBoardingManager.Instance.IsItemActive("vrtips")){
					OnBoardingManager.Instance.ProcessEvent("vrtipsfinish");
				}
			}
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			if(Screen.orientation == ScreenOrientation.Portrait){
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		StartCoroutine(ToggleViewModeDelay());
		lastToggleViewModeTime = Time.realtimeSinceStartup;
	}
	
	IEnumerator ToggleViewModeDelay() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Acts only while playing; sendevent controls the analytics pause event.
	/// </summary>
	public void PauseVideo(bool sendevent = false){
		if(playerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING){
			playerCtrl.Pause();
			if(sendevent){
				VeerEventDataCollector.instance.OnPause(true);
			}
		}
	}

	public int GetNextVideoId(){
		if(nextVideoInfo != null){
			return nextVideoInfo.uid;
		}
		return -1;
	}

	/// <summary>
	/// Reloads the current video from the start through TryPlay as a user action; on the end screen
	/// it first logs the return event.
	/// </summary>
	public void ReplayVideo(){
		if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END){
			if(nextVideoInfo != null){
				Manager.instance.MixpanelEvent("播完推荐视频_返回", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled,
					"下一个视频id", nextVideoInfo.uid});
			}else{
				Manager.instance.MixpanelEvent("播完推荐视频_返回", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled});
			}
		}
		TryPlay(currentVideoInfo);
	}

	/// <summary>
	/// PLAYING pauses; STOPPED, PAUSED or READY resumes; END with a cached next video advances to
	/// it as a user action; other states do nothing.
	/// </summary>
	public void PlayPauseButtonClick(){
		MediaPlayerCtrl.MEDIAPLAYER_STATE currentState = instance.playerCtrl.GetCurrentState();
		Debug.Log(currentState.ToString());
		if(currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING){
			playerCtrl.Pause();
			VeerEventDataCollector.instance.OnPause(true);
			Manager.NativeOnPauseButtonClick();
		}else if(currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED ||
			currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED ||
			currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY){
			playerCtrl.Play();
			VeerEventDataCollector.instance.OnResume(true);
			Manager.NativeOnPlayButtonClick();
		}else if(currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.END && nextVideoInfo != null){
			Manager.instance.MixpanelEvent("播完推荐视频_点击播放下一个", new object[]{
				"视频id", currentVideoInfo.uid,
				"是否VR模式", VRModeEnabled,
				"下一个视频id", nextVideoInfo.uid});
			TryPlayNextVideo(true);
		}
	}

	/// <summary>
	/// Stops and unloads the stream, resets every target renderer to defaultVideoTexture, then
	/// forces a garbage collection. No end or stop analytics event is sent if the last state was
	/// ERROR or NOT_READY; otherwise external picks the stop event over the end event.
	/// </summary>
	public void StopPlaying(bool external = false){
		bool plstop = false;
		if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR ||
		   state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY){
			plstop = true;
		}
		playerCtrl.Stop ();
		playerCtrl.UnLoad ();
		for(int i=0; i<instance.playerCtrl.m_TargetMaterial.Length; i++){
			instance.playerCtrl.m_TargetMaterial[i].GetComponent<Renderer>().sharedMaterial.mainTexture = defaultVideoTexture;
		}
		System.GC.Collect ();
		if(!plstop){
			if(!external){
				VeerEventDataCollector.instance.OnEndPlay();
			}else{
				VeerEventDataCollector.instance.OnStopVideo();
			}
		}
	}

	private int lastSelectedResolution;
	private int reseekPos;
	/// <summary>
	/// resolution is an index into the sorted media list, not a pixel height. Requests for the
	/// current index, an out-of-range index, a local entry or a resolution above highestResolution
	/// are ignored.
	/// </summary>
	public void ChangeVideoResolution(int resolution){
		if(resolution == selectedResolution){
			return;
		}
		if(resolution >= 0 && resolution < currentVideoInfo.media.Count){
			if(currentVideoInfo.media[resolution].name == "local"){
				return;
			}
			Debug.Log("Changing Resolution to: " + resolution);
			string currentUrl = string.Empty;
			lastSelectedResolution = selectedResolution;
			if(currentVideoInfo.media[resolution].resolution <= highestResolution){
				currentUrl = currentVideoInfo.media[resolution].url;
				selectedResolution = resolution;
			}else{
				return;
			}

			// An empty URL on the chosen entry falls back to the previous selection.
			if(currentUrl == string.Empty){
				currentUrl = currentVideoInfo.media[lastSelectedResolution].url;
				selectedResolution = lastSelectedResolution;
			}
			// The position is saved only on the first switch of a sequence, so a second switch
			// before the first completes still returns to the original position.
			if(!changingRes){
				reseekPos = playerCtrl.GetSeekPosition();
				changingRes = true;
			}
			// Starts the switch that StateUpdate completes: it seeks to reseekPos on PLAYING and
			// resumes texture updates afterwards.
			reseeked = false;
			playerCtrl.m_bPauseUpdateTexture = true;
			Debug.Log("PauseUpdate = true");
			playerCtrl.Load (currentUrl);
			playerCtrl.m_bAutoPlay = true;

			VeerEventDataCollector.instance.OnChangeResolution(currentVideoInfo, selectedResolution);
			int currentResolutionIndex = GetCurrentResolutionIndex();
			for(int i=0; i<playerUI.Length; i++){
				playerUI[i].OnResolutionChanged(currentResolutionIndex);
			}
		}
	}

	public int GetCurrentResolutionIndex(){
		return selectedResolution;
	}

	public int GetHighestResolutioin(){
		return highestResolution;
	}

	/// <summary>
	/// Returns the media list as sorted by TryPlay, or null before any video.
	/// </summary>
	public List<VideoUrl> GetResolutionList(){
		if(currentVideoInfo != null)
			return currentVideoInfo.media;
		return null;
	}

	/// <summary>
	/// Tells panels the next-video countdown was cancelled and logs it when a next video exists.
	/// </summary>
	public void CancelPlayNext(){
		for(int i=0; i<playerUI.Length;i++){
			playerUI[i].OnNextCanceled();
		}
		if(nextVideoInfo != null){
			Manager.instance.MixpanelEvent("播完推荐视频_取消播放下一个", new object[]{
				"视频id", currentVideoInfo.uid,
				"是否VR模式", VRModeEnabled,
				"下一个视频id", nextVideoInfo.uid});
		}
	}

	/// <summary>
	/// Notifies panels that the native window is showing and forgets the current video; the
	/// end-screen analytics event is skipped when external is true.
	/// </summary>
	public void OnShowNativeWindow(bool external = false){
		if(!external && state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END){
			if(nextVideoInfo != null){
				Manager.instance.MixpanelEvent("播完推荐视频_返回", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled,
					"下一个视频id", nextVideoInfo.uid});
			}else{
				Manager.instance.MixpanelEvent("播完推荐视频_返回", new object[]{
					"视频id", currentVideoInfo.uid,
					"是否VR模式", VRModeEnabled});
			}
		}
		for(int i=0; i<playerUI.Length;i++){
			playerUI[i].OnShowNativeWindow();
		}
		currentVideoInfo = null;
	}

	public void ShowUI(){
		for(int i = 0; i < playerUI.Length; i++){
			if(playerUI[i].gameObject.activeSelf){
				playerUI[i].ShowUI ();
			}
		}
	}

	public void HideUI(){
		for(int i = 0; i < playerUI.Length; i++){
			if(playerUI[i].gameObject.activeSelf){
				playerUI[i].HideUI ();
			}
		}
	}

	/// <summary>
	/// Player events are hooked only while enabled; OnDisable removes the same handlers and hides
	/// every panel.
	/// </summary>
	void OnEnable(){
		playerCtrl.OnVideoFirstFrameReady += OnPlayerFirstFrameReady;
		playerCtrl.OnEnd += OnPlayerPlayEnd;
		playerCtrl.OnReady += OnPlayerReady;
		playerCtrl.OnVideoError += OnPlayerError;
		RefreshPlayerUI();
	}

	void OnDisable(){
		playerCtrl.OnVideoFirstFrameReady -= OnPlayerFirstFrameReady;
		playerCtrl.OnEnd -= OnPlayerPlayEnd;
		playerCtrl.OnReady -= OnPlayerReady;
		playerCtrl.OnVideoError -= OnPlayerError;
		for(int i=0; i<playerUI.Length; i++){
			if(playerUI[i] != null){
				playerUI[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns false without changes when not logged in; otherwise sends the like to the native
	/// layer and updates the cached flag.
	/// </summary>
	public bool LikeVideo(bool like){
		if(Manager.NativeIfLoggedIn()){
			Manager.NativeLikeVideo(currentVideoInfo.uid, like);
			currentVideoInfo.have_i_liked = like;
			return true;
		}
		return false;
	}

	void FixedUpdate () {
	}

}
