/*
 * Drives the 2D on-screen controls for local video playback and lets a finger or mouse drag turn
 * the view. Each frame, Update reads the pointer, adds drag deltas to tempEulerAngle, and counts
 * idle time in t to fade the canvas out. The head's OnHeadUpdated event then folds that offset
 * into the head rotation. OnUpdate and the playback callbacks feed ChangeState, which shows or
 * hides buttons once per state change. LateUpdate shows next/previous buttons only in landscape.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUILocal2D : PlayerUI
{
	/// <summary>
	/// Seconds without a held pointer. It hides the UI once it reaches uiIdleTime, and
	/// GetAutoPlayTime/SetAutoPlayTime expose the same counter.
	/// </summary>
	private float t = 0;
    
   

	/// <summary>
	/// Set by HideUI and cleared by ShowUI, ERROR and END. While set, the idle check cannot hide
	/// the UI again.
	/// </summary>
	private bool trigger;

	public CanvasGroup mainCanvas;
	public PlayerPlayPauseButton buttonPlayPause;
	public Button buttonNextVideo;
    public Button buttonPrevVideo;

	public GameObject imageLoading;

	public float uiIdleTime = 3f;

	public SeekBarCtrl seekBar;

	public Text currentTitle;
	public Text currentTime;
	public Text durationTime;

	public Button recenterButton;
	public Button viewModeButton;

	public GameObject allPlayedText;

    public float nextVideoTime = 6f;

	private bool playing = false;
	private bool hasNext = false;

	private LocalVideoInfo currentVideoInfo;

	/// <summary>
	/// Vector3.zero means no previous sample, so the first frame of a press records a position
	/// without rotating.
	/// </summary>
	private Vector3 lastPressPos = Vector3.zero;
	/// <summary>
	/// Sum of absolute per-frame pointer movement during one press. On release it tells a tap from
	/// a drag.
	/// </summary>
	private Vector2 tdrag = Vector2.zero;
	private bool pressing = false;
	private bool nextCanceled = false;

	/// <summary>
	/// Starts at the same value OnEnable restores, so the first state OnUpdate reports differs from
	/// it and passes ChangeState's change check.
	/// </summary>
	private MediaPlayerCtrl.MEDIAPLAYER_STATE currentState = (MediaPlayerCtrl.MEDIAPLAYER_STATE)9;

	public PlayerLocalFOVSelection2D fovSettings;
	public PlayerLocalStereoSelection2D stereoSettings;
	public GameObject settingsPanel;
	public PlayerLocalCustomFOV customFOVPanel;

    private GvrHead head;

	/// <summary>
	/// Accumulated drag rotation in degrees. OnHeadUpdate adds it on top of each head update, and
	/// OnDisable subtracts it when the object turns off.
	/// </summary>
	private Vector3 tempEulerAngle;

	[Space]
	public Button refreshButton;

	private Quaternion tempRotation;
    private ScreenOrientation lastOrientation;


    void Start()
    {
        // OnEnable can run before Start and fetches the head itself when this is still null.
        head = Camera.main.GetComponentInParent<GvrHead>();
    }

    private void OnEnable()
	{
		pressing = false;

        buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();

		// Reset so the next reported state is applied again even if it matches the one seen before
		// disabling.
		currentState = (MediaPlayerCtrl.MEDIAPLAYER_STATE)9;

        if(head == null)
        {
            head = Camera.main.GetComponentInParent<GvrHead>();
        }
           
        // Unsubscribed in OnDisable, so enabling and disabling in pairs never stacks handlers.
        head.OnHeadUpdated += OnHeadUpdate;

        if(HUDCanvas.Instance != null)
        {
            HUDCanvas.Instance.loadingImage.SetActive(false);
        }

        // Unknown forces the next LateUpdate to reapply button visibility for the current
        // orientation.
        lastOrientation = ScreenOrientation.Unknown;
    }
    	

    private void OnDisable()
    {
        if(head != null)
        {
            Quaternion rot = head.transform.localRotation;

            Vector3 euler = rot.eulerAngles;
            // Removes the drag offset that OnHeadUpdate added, leaving the head rotation without
            // the drag.
            euler -= tempEulerAngle;
            rot.eulerAngles = euler;

            head.transform.localRotation = rot;

            head.OnHeadUpdated -= OnHeadUpdate;
        }
    }

    private bool ended = false;

    

	void Update()
	{
		int buttonDown = -1;

		// A press on empty space, with no UI element selected, starts a drag and closes any open
		// FOV or stereo picker.
		if (Input.GetMouseButtonDown(0)) {
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null) {
				pressing = true;
			}

			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null) {
				if (fovSettings.bIsOpened) {
					fovSettings.Close ();
				}
				if (stereoSettings.bIsOpened) {
					stereoSettings.Close ();
				}
			}

			buttonDown = 1;
		}
		if (Input.GetMouseButtonUp (0)) {
			pressing = false;

			// A release counts as a tap only if total drag is small, e.g. 1920 / 192 = 10 pixels
			// on a 1920-wide screen.
			if (tdrag.magnitude <= Screen.width / 192f) {
				buttonDown = 0;

			}

			lastPressPos = Vector3.zero;
			tdrag = Vector2.zero;
		}

		if (pressing) {

			if (lastPressPos != Vector3.zero) {

				// Horizontal movement turns yaw and vertical movement turns pitch at 10 pixels per
				// degree, e.g. 50 pixels right subtracts 5 degrees of yaw. Roll is kept at zero.
				tempEulerAngle.y += -(Input.mousePosition.x - lastPressPos.x) / 10f;
				tempEulerAngle.x += (Input.mousePosition.y - lastPressPos.y) / 10f;
				tempEulerAngle.z = 0;


				tdrag += new Vector2 (Mathf.Abs (Input.mousePosition.x - lastPressPos.x), Mathf.Abs (Input.mousePosition.y - lastPressPos.y));
			}

			lastPressPos = Input.mousePosition;
		}

        // Tap toggling and the idle fade pause at END or ERROR and while a settings picker or the
        // custom FOV panel is open.
        if (currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.END
			&& currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR
			&& !fovSettings.bIsOpened
			&& !stereoSettings.bIsOpened
			&& !customFOVPanel.gameObject.activeSelf) {

			if (Input.GetMouseButtonUp (0) && buttonDown == 0) {
				t = 0;

				// A tap while the canvas is even partly faded shows it. A tap on a fully shown
				// canvas hides it only if no UI element is selected.
				if (mainCanvas.alpha < 1) {
					ShowUI ();
				} else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null) {
					HideUI ();
				}

				// Returning skips the idle check and the timer for this frame, so a tap never also
				// counts toward hiding.
				return;
			}

			if (t >= uiIdleTime && !trigger) {
				HideUI ();

				t = 0;
				return;
			}

			if (!Input.GetMouseButton (0)) {
				// The timer advances only while no button is held, so holding to drag keeps the UI
				// up.
				t += Time.deltaTime;
			}
		}
    }

    void LateUpdate()
    {
        // Acts only when the orientation changes. Orientations other than landscape and portrait
        // leave the buttons as they were.
        if(Screen.orientation != lastOrientation)
        {
            if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                buttonNextVideo.gameObject.SetActive(true);
                buttonPrevVideo.gameObject.SetActive(true);
            }
            else if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                buttonNextVideo.gameObject.SetActive(false);
                buttonPrevVideo.gameObject.SetActive(false);
            }

            lastOrientation = Screen.orientation;
        }
    }


    void OnHeadUpdate(GameObject gameObject)
	{
		// Runs after the head applies its own tracking, so the drag offset adds to the tracked
		// rotation each update.
		Quaternion rot = head.transform.localRotation;

		Vector3 euler = rot.eulerAngles;
		euler += tempEulerAngle;
		rot.eulerAngles = euler;

		head.transform.localRotation = rot;


		// Without rotation tracking the offset is cleared, so it is applied only once.
		if (!head.trackRotation) {
			tempEulerAngle = Vector3.zero;
		}
	}

	public override float GetAutoPlayTime()
	{
		return t;
	}

	public override void SetAutoPlayTime(float time)
	{
		t = time;
	}

	public override void OnUpdate(float seekBarPos, MediaPlayerCtrl.MEDIAPLAYER_STATE state, bool VRModeEnabled, bool buffering)
	{
		ChangeState(state);
		// The buffering spinner follows the buffering flag only while playing or paused. In other
		// states ChangeState controls it.
		if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
			imageLoading.SetActive(buffering);
		}
		int totalDuration = PlayerLocalUIController.instance.GetCurrentDuration();
		if (totalDuration > 0) {
			durationTime.text = FriendlyConvertUtils.MillisecondsToMSString(totalDuration);
		} else {
			durationTime.text = "--:--";
		}

		// Elapsed time comes from the slider fraction and is rounded up, e.g. 0.5 × 120000 ms
		// gives 60000 ms.
		int currentTimeMs = Mathf.CeilToInt(seekBar.m_srcSlider.value * totalDuration);

		if (totalDuration > 0) {
			currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(currentTimeMs);
		}
		else {
			currentTime.text = "00:00";
		}
	}

	public override void OnPlayingBeforeBegin(object currentVideoInfo)
	{

        // Makes LateUpdate reapply orientation-based button visibility after the next video is set
        // up.
        lastOrientation = ScreenOrientation.Unknown;
    }

    public override void OnPlayingBegin(object currentVideoInfo)
	{
		// A null argument means there is no video. The else branch then hides the playback
		// controls.
		LocalVideoInfo info = (LocalVideoInfo)currentVideoInfo;

		this.currentVideoInfo = info;

		nextCanceled = false;

		tempEulerAngle = Vector3.zero;

		if (info != null) {
			// Shows only the file name part of the url as the title.
			currentTitle.text = System.IO.Path.GetFileName (info.url);

			buttonPlayPause.gameObject.SetActive (false);
			imageLoading.gameObject.SetActive (true);
			recenterButton.gameObject.SetActive (false);

			fovSettings.Init (null, PlayerLocalUIController.instance.GetCurrentFOVSetting());
			stereoSettings.Init (StereoTypeUtils.StringToStereoType(PlayerLocalUIController.instance.GetCurrentStereoSetting().ToString()));
		}
        else {
			currentTitle.text = string.Empty;

			buttonPlayPause.gameObject.SetActive (false);
			seekBar.gameObject.SetActive (false);
			buttonNextVideo.gameObject.SetActive (false);
            buttonPrevVideo.gameObject.SetActive(false);
			recenterButton.gameObject.SetActive (false);


			settingsPanel.gameObject.SetActive (false);
		}
	}
    	

    // nextVideoInfo가 null일때 마지막 영상이다.
    public override void OnPlayingEnd(object nextVideoInfo)
	{
		if (nextVideoInfo != null) {
			hasNext = true;

			buttonPlayPause.gameObject.SetActive (false);
		} else {
			hasNext = false;
			
			buttonPlayPause.gameObject.SetActive (false);
		}

		refreshButton.gameObject.SetActive (true);

		recenterButton.gameObject.SetActive (false);
		settingsPanel.gameObject.SetActive (false);
	}

	void ChangeState(MediaPlayerCtrl.MEDIAPLAYER_STATE state)
	{
		// Repeated reports of the same state do nothing, so each branch's show and hide work runs
		// once per transition.
		if (state != currentState) {
			if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY) {
				SetNotReadyState ();
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY) {
                buttonPlayPause.gameObject.SetActive(true);
                buttonPlayPause.SetPlaySprite();

                // READY reads currentVideoInfo.url, so OnPlayingBegin must have stored a non-null
                // info first.
                currentTitle.text = System.IO.Path.GetFileName(currentVideoInfo.url);
                currentTitle.gameObject.SetActive(true);

                refreshButton.gameObject.SetActive(false);

                viewModeButton.gameObject.SetActive(true);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED) {
				imageLoading.SetActive (false);
				seekBar.gameObject.SetActive (false);
			}
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				SetPlayingState ();
			}
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
				buttonPlayPause.gameObject.SetActive (true);
				buttonPlayPause.SetPlaySprite ();
			}
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            {
				
				seekBar.gameObject.SetActive (false);
				buttonPlayPause.gameObject.SetActive (false);
				imageLoading.SetActive (false);
				
				viewModeButton.gameObject.SetActive (false);
				recenterButton.gameObject.SetActive (false);

				int errorCode = PlayerLocalUIController.instance.GetErrorCode ();

                // Player and load errors offer the refresh button. An unsupported format instead
                // shows a disabled play button.
                if (errorCode == PlayerLocalUIController.errorPlayer || errorCode == PlayerLocalUIController.errorLoad)
                {
					refreshButton.gameObject.SetActive (true);
                }
                else if (errorCode == PlayerLocalUIController.errorNotSupported)
                {
					refreshButton.gameObject.SetActive (false);

					buttonPlayPause.gameObject.SetActive (true);
					buttonPlayPause.GetComponent<Button> ().interactable = false;
					buttonPlayPause.SetPlaySprite ();
				}

				// Stops any running fade, so the forced alpha of 1 is not overwritten. HideUI also
				// returns early in ERROR, so the UI stays visible.
				TweenCGAlpha tween = mainCanvas.GetComponent<TweenCGAlpha>();
				if (tween != null)
				{
					tween.enabled = false;
				}

				mainCanvas.alpha = 1f;

				trigger = false;
				t = 0;

				mainCanvas.blocksRaycasts = true;
			}
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                // ShowUI fades the canvas back in, and trigger and t are then reset so the idle
                // timer starts from zero.
                ShowUI();

                trigger = false;
				t = 0f;

				seekBar.gameObject.SetActive (false);
				imageLoading.SetActive (false);

				recenterButton.gameObject.SetActive (false);
				viewModeButton.gameObject.SetActive (false);

				refreshButton.gameObject.SetActive (true);
				buttonPlayPause.gameObject.SetActive (false);


			}

			Debug.Log (state.ToString ());
			currentState = state;
		}
	}
		
	private void SetNotReadyState()
	{
		// During a resolution change the title and recenter button are kept, so the same video
		// does not look unloaded.
		bool changingResolution = PlayerLocalUIController.instance.IsChangingResolution();

		if (!changingResolution)
		{
			currentTitle.text = string.Empty;
			recenterButton.gameObject.SetActive(false);
		}

		buttonPlayPause.gameObject.SetActive (false);

		imageLoading.SetActive (true);
		seekBar.gameObject.SetActive (false);

        buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo ();
        buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();

        refreshButton.gameObject.SetActive (false);
		viewModeButton.gameObject.SetActive (true);

		settingsPanel.SetActive (false);
	}

	private void SetPlayingState()
	{
		currentTitle.gameObject.SetActive(true);

		buttonPlayPause.gameObject.SetActive (true);
		buttonPlayPause.GetComponent<Button> ().interactable = true;
		buttonPlayPause.SetPauseSprite ();

		imageLoading.SetActive (false);

		seekBar.gameObject.SetActive (true);

		refreshButton.gameObject.SetActive (false);
        
		buttonNextVideo.interactable = PlayerLocalUIController.instance.HasNextVideo ();
        buttonPrevVideo.interactable = PlayerLocalUIController.instance.HasPrevVideo();

        viewModeButton.gameObject.SetActive(true);
		recenterButton.gameObject.SetActive(true);

		settingsPanel.SetActive (true);
	}

	
    public override void OnError(int errorCode)
	{
		if (errorCode == PlayerLocalUIController.errorNotSupported) {

		}
	}

	public override void OnResolutionChanged(int resolution)
	{
		if (resolution == -2) {
			
		}
		else if (resolution >= 0) { 
			imageLoading.SetActive (true);
		}
	}


	public override void OnNextCanceled ()
	{
		nextCanceled = true;

		// Resets the shared timer that GetAutoPlayTime reports.
		this.t = 0;
		buttonPlayPause.gameObject.SetActive (false);
	}
	public override void OnNextThumbnailLoaded (Texture2D tex)
	{
        
    }

	public override void OnShowNativeWindow ()
	{
		buttonNextVideo.gameObject.SetActive (false);
        buttonPrevVideo.gameObject.SetActive(false);

        buttonPlayPause.gameObject.SetActive (false);
		
		currentTitle.text = string.Empty;
		recenterButton.gameObject.SetActive (false);
	}

	public override void ShowUI()
	{
		// Raycasts come back only through the EnableChildren callback passed to the tween.
		TweenCGAlpha.Tween (mainCanvas.gameObject, 0.2f, 1f, EnableChildren);

        trigger = false;
    }

	public override void HideUI()
	{
		if (this.currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
			return;
		
		var show = true;
		if (show) {
			// Raycasts are blocked at once, so taps during the fade-out cannot reach the buttons.
			DisableChildren ();
			TweenCGAlpha.Tween (mainCanvas.gameObject, 0.2f, 0f, null);
			trigger = true;
		}
	}

	private void DisableChildren()
	{
		mainCanvas.blocksRaycasts = false;
	}

	private void EnableChildren()
	{
		mainCanvas.blocksRaycasts = true;
	}

	public void RefreshClick()
	{
		PlayerLocalUIController.instance.ReplayVideo ();
	}

	public void NextButtonClick()
	{
		PlayerLocalUIController.instance.TryPlayNextVideo (true);
	}

    public void PrevButtonClick()
    {
        PlayerLocalUIController.instance.TryPlayPrevVideo(true);
    }

	public void CancelNextButtonClick()
	{
		PlayerLocalUIController.instance.CancelPlayNext ();
	}

	public void ReplayClick()
	{
		PlayerLocalUIController.instance.ReplayVideo ();
	}

	public void RecenterClick()
	{
		GvrViewer.Instance.Recenter ();
		// Clears the drag offset too, so the recentered view has no leftover drag rotation.
		tempEulerAngle = Vector3.zero;
	}

	public void NextPlayButtonClick()
	{
		// Forwards to the controller's play/pause toggle.
		PlayerLocalUIController.instance.PlayPauseButtonClick ();
	}
}
