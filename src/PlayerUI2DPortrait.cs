/*
 * Drives the portrait 2D video player overlay: it turns player state updates into which controls
 * are shown, fades the controls canvas in and out, and lets touch drags rotate the view. The
 * player controller pushes state through OnUpdate, which passes transitions to ChangeState, while
 * the OnPlaying callbacks set up the title, like state and the end-of-video "next" group. Update
 * handles taps and drags, and it runs one timer that serves two jobs: hiding idle controls during
 * playback, and counting down to autoplay once the video ends. The drag offset builds up in
 * tempEulerAngle, is added to the head rotation on each head update, and is taken back out in
 * OnDisable. LateUpdate reports head yaw and device orientation to the onboarding manager when one
 * exists.
 */
using System;
using DG.Tweening;
using Proto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerUI2DPortrait : PlayerUI
{
	/// <summary>
	/// A state value used only to mean "nothing seen yet"; since no real update matches it, the
	/// next OnUpdate always counts as a transition in ChangeState.
	/// </summary>
	private const MediaPlayerCtrl.MEDIAPLAYER_STATE NoState = (MediaPlayerCtrl.MEDIAPLAYER_STATE)9;

	/// <summary>
	/// Shared timer in seconds: while playing it counts idle time toward hiding the controls, and
	/// after END it counts the autoplay countdown; END and ERROR reset it to 0, and
	/// Get/SetAutoPlayTime expose it.
	/// </summary>
	private float t;

	/// <summary>
	/// Set true once HideUI has hidden the controls and false by ShowUI, END and ERROR, so the idle
	/// check in Update does not hide again every frame.
	/// </summary>
	private bool trigger;

	private Selectable[] childSelectables;

    public CanvasGroup mainCanvas;

    public PlayerViewModeButton buttonViewMode;

	public PlayerPlayPauseButton buttonPlayPause;

	public GameObject imageLoading;

	public SeekBarCtrl seekBar;

	public Text nextTitle;

	public Text currentTitle;

	public Text currentTime;

	public Text durationTime;

	public PlayerResolutionSelection2D resolutionSelectPanel;

    public Button resolutionSelectButton;

    public Button shareButton;

    public Button likeButton;

    public Button recenterButton;

	public Button viewModeButton;

	[Header("Next Video Group")]
	public SceneVideoListEnhanced recommendList;

	public RawImage nextImage;

	public RawImage nextImage2;

	public CanvasGroup nextGroup;

	public GameObject nextCancelGroup;

	public Slider nextProgress;

	public Text nextProgressText;

	public Button nextPlayButton;

	public GameObject allPlayedText;

	[Space]
	public PlayerLikeButton likeButtonInfo;

	public Button refreshButton;

	[Space]
	public CommentList commentList;

	public VideoDetailsPanel videoDetails;
	
	public InfoPanel infoPanel;

	public CommentInputBox commentInput;

	public GameObject videoSharePanel;

	/// <summary>
	/// Seconds without touch before visible controls hide during playback.
	/// </summary>
	public float uiIdleTime = 3f;

    /// <summary>
    /// Length of the autoplay countdown in seconds, used both for the progress slider and for the
    /// remaining-seconds text.
    /// </summary>
    public float nextVideoTime = 6f;

	private bool playing;

	/// <summary>
	/// True only between an OnPlayingEnd that received a next video and the moment the countdown
	/// starts it.
	/// </summary>
	private bool hasNext;

    private VideoInfo currentVideoInfo;

    private bool pressing;

    /// <summary>
    /// Vector3.zero means "no previous sample", so the first frame of a press records a position
    /// without rotating.
    /// </summary>
    private Vector3 lastPressPos = Vector3.zero;

    /// <summary>
    /// Sum of absolute per-frame pointer movement during the current press, used to tell a tap from
    /// a drag.
    /// </summary>
    private Vector2 tdrag = Vector2.zero;

    /// <summary>
    /// Set by OnNextCanceled and cleared by OnPlayingBegin; while set, the countdown stops and
    /// OnPlayingEnd does not show it again.
    /// </summary>
    private bool nextCanceled;

    private GvrHead head;

    private float playPauseInitY;

    private float viewModeInitY;

    private float seekBarInitY;

    private float fullScreenInitY;

    private float recenterInitY;

    /// <summary>
    /// Last state applied by ChangeState; Update and HideUI branch on it.
    /// </summary>
    private MediaPlayerCtrl.MEDIAPLAYER_STATE currentState = NoState;

    private RectTransform playButtonRt;

    private RectTransform recenterButtonRt;

    private RectTransform seekBarRt;

    private RectTransform viewModeRt;

    private RectTransform infoPanelRt;

    /// <summary>
    /// Accumulated drag rotation in degrees, added to the head's local rotation on every head
    /// update.
    /// </summary>
    private Vector3 tempEulerAngle;

    private DeviceOrientation lastOrientation;

    /// <summary>
    /// Keeps drag start and drag end analytics calls paired: at most one start per press, and an
    /// end only if a start was sent.
    /// </summary>
    private bool dragStartEventSent;

    /// <summary>
    /// Set by OnPlayingBeforeBegin so that the first info panel open after a new video does not
    /// send the more-videos event.
    /// </summary>
    private bool newplay;

    private bool ended;

#region Public API
	
	/// <summary>
	/// Caches the RectTransforms of the play, recenter, seek bar and view mode controls and their
	/// starting Y positions, then subscribes to the info panel's close, open and drag events.
	/// </summary>
	void Start()
    {
        childSelectables = GetComponentsInChildren<Selectable>();

    
        head = Camera.main.GetComponentInParent<GvrHead>();

        if (recommendList)
        {
            PlaylistManager.Instance.RegisterRecommendVideoList(recommendList);
        }

        playButtonRt = buttonPlayPause.GetComponent<RectTransform>();

        recenterButtonRt = recenterButton.GetComponent<RectTransform>();

        seekBarRt = seekBar.GetComponent<RectTransform>();

        viewModeRt = viewModeButton.GetComponent<RectTransform>();

        playPauseInitY =  playButtonRt.anchoredPosition.y;

        viewModeInitY = viewModeRt.anchoredPosition.y;

        seekBarInitY = seekBarRt.anchoredPosition.y;

        recenterInitY = recenterButtonRt.anchoredPosition.y;

        infoPanelRt = infoPanel.GetComponent<RectTransform>();

        infoPanel.OnCloseEvent += OnInfoPanelClose;

        infoPanel.OnOpenEvent += OnInfoPanelOpen;

        infoPanel.OnDragEvent += OnInfoPanelDrag;

    }

    /// <summary>
    /// When the info panel closes, the play and recenter buttons go to Y 0, and the seek bar and
    /// view mode button go to 100 above their starting Y (a starting Y of -200 becomes -100); then
    /// the controls hide.
    /// </summary>
    void OnInfoPanelClose()
    {
        Vector2 p = playButtonRt.anchoredPosition;

        p.y = 0;

        playButtonRt.anchoredPosition = p;

        p = recenterButtonRt.anchoredPosition;

        p.y = 0;

        recenterButtonRt.anchoredPosition = p;

        p = seekBarRt.anchoredPosition;

        p.y = seekBarInitY + 100;

        seekBarRt.anchoredPosition = p;

        p = viewModeRt.anchoredPosition;

        p.y = viewModeInitY + 100f;

        viewModeRt.anchoredPosition = p;

        HideUI();

    }

    /// <summary>
    /// The more-videos event is sent only when the recommend tab is on and its panel is active, and
    /// never on the first open after a new play; either way newplay is cleared, so later opens can
    /// send it.
    /// </summary>
    void OnInfoPanelOpen()
    {
  
        if (infoPanel.recommendTab.isOn && infoPanel.recommendPanel.activeInHierarchy)
        {
            if(!newplay) {

                var e = new VeerEventMoreVideosShow ();

                Manager.NativeVeeREvent(e.event_name, e.ToJson());

            }

        }

        newplay = false;

        HideUI();
    }

    void OnInfoPanelDrag()
    {
        HideUI();
    }


    void OnEnable()
    {
        pressing = false;

        // Resetting to the sentinel makes the next OnUpdate re-apply the full control layout for
        // whatever state the player reports, even if it matches the state from before disabling.
        currentState = NoState;

        if (head == null)
        {
            head = Camera.main.GetComponentInParent<GvrHead>();
        }

        // OnDisable removes this subscription, so enable and disable must stay paired.
        head.OnHeadUpdated += OnHeadUpdate;

        if (videoSharePanel)
        {
            videoSharePanel.SetActive(false);
        }

        if(HUDCanvas.Instance != null) {

            HUDCanvas.Instance.loadingImage.SetActive(false);

        }

         // Re-syncs the like button with the stored video info, since the like state may have
         // changed while this UI was disabled.
         if (likeButton != null && currentVideoInfo != null)
        {
            likeButton.GetComponent<PlayerLikeButton>().liked = currentVideoInfo.have_i_liked;
        }

    }

    /// <summary>
    /// Removes the drag offset from the head rotation and stops listening, so other views get the
    /// head without this UI's manual rotation.
    /// </summary>
    void OnDisable()
    {
        if (head != null)
        {
            Quaternion q = head.transform.localRotation;

            var euler = q.eulerAngles;

            euler -= tempEulerAngle;

            q.eulerAngles = euler;

            head.transform.localRotation = q;

            head.OnHeadUpdated -= OnHeadUpdate;
        }
    }


	// Update is called once per frame
	void Update ()
    {
        // -1 means no press event this frame, 1 a press began, and 0 a release with little enough
        // movement to count as a tap.
        int clickCount = -1;

        // While the share panel is open, controls hide once fully visible and all touch handling
        // below is skipped.
        if(videoSharePanel != null && videoSharePanel.activeSelf)
        {
            if(mainCanvas.alpha >= 1)
            {
                HideUI();
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A drag counts only when it starts with no UI element selected, so presses on buttons
            // do not rotate the view.
            if(EventSystem.current.currentSelectedGameObject == null)
            {
                pressing = true;
            }

            if(resolutionSelectPanel.bIsOpened)
            {
                resolutionSelectPanel.Close();
            }

            if(likeButtonInfo != null && EventSystem.current.currentSelectedGameObject != likeButtonInfo.loginButton)
            {
                likeButtonInfo.loginPanel.SetActive(false);
            }

            clickCount = 1;
        }

        if (Input.GetMouseButtonUp(0))
        {
            pressing = false;

            // Tap threshold is screen width over 192: on a 1080 px wide screen, a release after
            // 5.625 px or less of total movement is a tap. The comparison runs before tdrag is
            // reset below.
            if (tdrag.magnitude <= Screen.width / 192f)
            {
                clickCount = 0;
            }

            if (dragStartEventSent)
            {
                VeerEventDataCollector.instance.OnViewDragEnd();

                dragStartEventSent = false;
            }

            lastPressPos = Vector3.zero;

            tdrag = Vector2.zero;
    
        }

        if (pressing)
        {
            // Skipped on the first frame of a press, when there is no earlier sample to measure
            // from.
            if (lastPressPos != Vector3.zero)
            {
                // Ten pixels of pointer movement give one degree: moving 100 px right lowers yaw
                // by 10 degrees, and moving 100 px up raises pitch by 10 degrees.
                tempEulerAngle.y += -(Input.mousePosition.x - lastPressPos.x) / 10.0f;
                tempEulerAngle.x += (Input.mousePosition.y - lastPressPos.y) / 10.0f;
                tempEulerAngle.z = 0;

                tdrag += new Vector2(Mathf.Abs(Input.mousePosition.x - lastPressPos.x), Mathf.Abs(Input.mousePosition.y - lastPressPos.y));
            }

            lastPressPos = Input.mousePosition;

            // Uses the same screen-width/192 threshold as the tap test, so a press is either a tap
            // or a drag that has sent a start event.
            if (tdrag.magnitude > Screen.width / 192f && !dragStartEventSent)
            {
                VeerEventDataCollector.instance.OnViewDragStart();

                dragStartEventSent = true;
            }
        }

        if (currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.END && 
            currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR &&
            !resolutionSelectPanel.bIsOpened) 
        {
        //The player is not playing the last video or viewing error information
            if (Input.GetMouseButtonUp(0) && clickCount == 0 && EventSystem.current.currentSelectedGameObject == null)
            {
                // Any tap resets the idle timer; it then shows the controls if they are even
                // partly faded, and hides them if they are fully visible.
                t = 0;
                if (mainCanvas.alpha < 1f)
                {
                    infoPanel.CloseInfoPanel(false);

                    ShowUI();
                }
                else if(EventSystem.current.currentSelectedGameObject == null)
                {
                    HideUI();
                }
            }
            else
            {
                // Hides after uiIdleTime seconds with no tap; with the default of 3, the controls
                // fade out 3 seconds after the last tap. Returning skips this frame's timer
                // increment.
                if (t >= uiIdleTime && !trigger)
                {
                    HideUI();

                    t = 0;

                    return;
                }

                // Holding a finger down, e.g. while dragging the view, pauses the idle count.
                if (!Input.GetMouseButton(0))
                {
                    t += Time.deltaTime;
                }
            }
		} 
        else if(currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
        {
            // In the error state a tap only closes the info panel; the controls stay as
            // ChangeState left them.
            if(Input.GetMouseButtonUp(0) && clickCount == 0 && EventSystem.current.currentSelectedGameObject == null)
            {
                infoPanel.CloseInfoPanel(false);
            }
        }
        else
        {
            //The player has finished the last video

            if(hasNext && !nextCanceled)
            {
                // With nextVideoTime 6, at t = 3 the ratio is 0.5 and SmoothStep gives 0.5, while
                // at t = 1.5 it gives 0.15625. When the bar reaches 1, hasNext is cleared so the
                // next video is requested only once.
                t += Time.deltaTime;

                nextProgress.value = Mathf.SmoothStep(0f, 1f, t / nextVideoTime);

                if(nextProgress.value >= 1f)
                {
                    t = 0f;

                    hasNext = false;
                    
                    PlayerUIController.instance.TryPlayNextVideo(false);
                }

                if(nextProgressText != null)
                {
                    // Whole seconds left, floored: at t = 3.4 with nextVideoTime 6 this shows 2,
                    // followed by the localized suffix.
                    nextProgressText.text = Mathf.FloorToInt(nextVideoTime - t) + Localization.GetLocalizedString("NextAutoplayText", "秒后自动播放");
                }
            }
        }
       
	}
        

	void LateUpdate()
	{

        if(OnBoardingManager.Instance != null)
        {
            //recenter

            //get head y
            float currentY = head.transform.rotation.eulerAngles.y;

            // Yaw between 45 and 315 degrees means the head is turned more than 45 degrees to
            // either side of forward (e.g. 90 fires, 350 does not), which triggers the recenter
            // prompt unless it is already active.
            if (currentY > 45f && currentY < 315f && !OnBoardingManager.Instance.IsItemActive("recenter"))
            {
                OnBoardingManager.Instance.ProcessEvent("recenter", false);
            }

            // Face-up with hidden controls shows the orientation prompt if it is active; face-up
            // with visible controls sends the hide event instead. The face-up orientation is
            // remembered for the check below.
            if (Input.deviceOrientation == DeviceOrientation.FaceUp)
            {
                if(mainCanvas.alpha == 0)
                {
                    //do recenter onboarding
                    if (OnBoardingManager.Instance.IsItemActive("orient"))
                    {
                        OnBoardingManager.Instance.ProcessEvent("orient", false);
                    
                    }
                }
                else
                {
                    //force hide 
                    OnBoardingManager.Instance.ProcessEvent("orienthide", false);
                }

                lastOrientation = Input.deviceOrientation;
            }

            // Leaving face-up for any landscape or portrait orientation sends the finish event
            // once, because lastOrientation is updated right away.
            if(lastOrientation == DeviceOrientation.FaceUp)
            {
                if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft || 
                   Input.deviceOrientation == DeviceOrientation.LandscapeRight ||
                   Input.deviceOrientation == DeviceOrientation.Portrait ||
                   Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
                {
                    lastOrientation = Input.deviceOrientation;
                    OnBoardingManager.Instance.ProcessEvent("orientfinish", false);
                }
            }
        }
	}

    /// <summary>
    /// Adds the accumulated drag offset to the head's local rotation on each head update.
    /// </summary>
    void OnHeadUpdate(GameObject gameObject)
    {
        Quaternion q = head.transform.localRotation;

        var euler = q.eulerAngles;

        euler += tempEulerAngle;

        q.eulerAngles = euler;

        head.transform.localRotation = q;

        // if need to reset, the tempangle will be zero
        if (!head.trackRotation)
        {
            // The offset is cleared whenever the head is not tracking rotation.
            tempEulerAngle = Vector3.zero;
        }
    }

    /// <summary>
    /// Exposes the shared timer, which after END holds the autoplay countdown progress in seconds.
    /// </summary>
    public override float GetAutoPlayTime()
    {
        return t;
    }

    public override void SetAutoPlayTime(float time)
    {
        t = time;
    }

    /// <summary>
    /// Called by the player controller with the current state; applies any state transition,
    /// toggles buffering feedback, and refreshes the duration and elapsed-time labels.
    /// </summary>
    public override void OnUpdate(float seekBarPos,
                                  MediaPlayerCtrl.MEDIAPLAYER_STATE state,
                                  bool VRModeEnabled,
                                  bool buffering)
    {
        ChangeState(state);

        // The buffering spinner follows the flag only while playing or paused; other states set
        // the spinner themselves in ChangeState.
        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ||
                state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            imageLoading.SetActive(buffering);
        }

        int totalDuration = PlayerUIController.instance.GetCurrentDuration();
        if(totalDuration > 0)
        {
            durationTime.text = FriendlyConvertUtils.MillisecondsToMSString(totalDuration);
        }
        else
        {
            durationTime.text = "--:--";
        }
        // Elapsed time comes from the seek slider's 0-1 value: 0.5 of a 120000 ms video gives
        // 60000 ms, rounded up to a whole millisecond.
        int currentTimeMs = Mathf.CeilToInt(seekBar.m_srcSlider.value * totalDuration);

		if (totalDuration > 0)
        {
            currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(currentTimeMs);
        }
		else
        {
            currentTime.text = "00:00";
        }

	}


    /// <summary>
    /// Runs before a new video starts: it resets the recommend list, marks a new play for
    /// OnInfoPanelOpen, and hides the whole next-video group.
    /// </summary>
    public override void OnPlayingBeforeBegin(object currentVideoInfo)
    {
        if (recommendList)
            recommendList.Init();
        newplay = true;
        nextGroup.gameObject.SetActive(false);
        nextCancelGroup.SetActive(false);
		nextProgress.gameObject.SetActive(false);
	}

    /// <summary>
    /// Stores the video info that ChangeState and LikeVideo read, clears the cancel flag and the
    /// drag offset, and resets the panels. With no info, it blanks the title and hides every
    /// playback control.
    /// </summary>
    public override void OnPlayingBegin(object currentVideoInfo)
    {
		this.currentVideoInfo = (VideoInfo)currentVideoInfo;
        nextCanceled = false;

        nextCancelGroup.SetActive(false);
        nextGroup.gameObject.SetActive(false);
        tempEulerAngle = Vector3.zero;

        if(videoSharePanel.gameObject.activeSelf)
        {
            videoSharePanel.SetActive(false);
        }

		if(videoDetails)
		{
            videoDetails.Init(this.currentVideoInfo);
        }


        if(infoPanel)
        {
            infoPanel.Reset();

            // If this UI is inactive, the info panel is closed with true instead of the false used
            // elsewhere.
            if(!gameObject.activeInHierarchy)
            {
                infoPanel.CloseInfoPanel(true);
            }
        }

        if (recommendList)
        {
            PlaylistManager.Instance.RegisterRecommendVideoList(recommendList);
        }

        if (this.currentVideoInfo != null)
        {
            currentTitle.text = this.currentVideoInfo.title;

            // The play button stays hidden and the loading image shows until the READY or PLAYING
            // transition turns them over.
            buttonPlayPause.gameObject.SetActive(false);

            imageLoading.gameObject.SetActive(true);
            resolutionSelectPanel.Init(this.currentVideoInfo.media, PlayerUIController.instance.GetHighestResolutioin());



            resolutionSelectButton.gameObject.SetActive(false);

            shareButton.gameObject.SetActive(false);

            likeButton.gameObject.SetActive(false);

            //Init liked 
            likeButton.GetComponent<PlayerLikeButton>().liked = this.currentVideoInfo.have_i_liked;


            recenterButton.gameObject.SetActive(false);

            nextGroup.gameObject.SetActive(false);
        }
        else
        {
            currentTitle.text = string.Empty;

            buttonPlayPause.gameObject.SetActive(false);

            seekBar.gameObject.SetActive(false);

            resolutionSelectPanel.gameObject.SetActive(false);

            resolutionSelectButton.gameObject.SetActive(false);

            shareButton.gameObject.SetActive(false);

            likeButton.gameObject.SetActive(false);

            recenterButton.gameObject.SetActive(false);

        }

        nextTitle.gameObject.SetActive(false);

        nextProgress.gameObject.SetActive(false);

        resolutionSelectPanel.gameObject.SetActive(true);

    }


    /// <summary>
    /// The argument is the video to play next, or null when none is left. The info panel shows
    /// recommendations and cannot retract, and the next group shows either the next title with a
    /// countdown or the all-played text.
    /// </summary>
    public override void OnPlayingEnd(object videoInfo)
    {
        VideoInfo info = (VideoInfo)videoInfo;

        if (infoPanel)
        {

            infoPanel.bCanRetract = false;

            infoPanel.ShowRecommend();

            infoPanel.DisableBlur();
        }

        if (info != null)
        {
            nextTitle.text = info.title;
            nextTitle.gameObject.SetActive(true);

            // After a cancel, the countdown slider and cancel group stay hidden even though a next
            // video exists.
            if(!nextCanceled)
            {
                nextProgress.gameObject.SetActive(true);
                nextCancelGroup.gameObject.SetActive(true);
            }

            hasNext = true;

            buttonPlayPause.gameObject.SetActive(false);

            allPlayedText.SetActive(false);

        }
        else
        {

            nextTitle.gameObject.SetActive(true);

            hasNext = false;

            nextProgress.gameObject.SetActive(false);

            buttonPlayPause.gameObject.SetActive(false);

            nextCancelGroup.gameObject.SetActive(false);

            allPlayedText.SetActive(true);
        }

        resolutionSelectPanel.gameObject.SetActive(false);

        recenterButton.gameObject.SetActive(false);

        if (recommendList)
        {
            recommendList.gameObject.SetActive(true);

            recommendList.Open(PlaylistManager.Instance.RecommendVideoList);

            recommendList.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;
        }

        if (nextImage)
        {
            // Both next images start fully transparent, so OnNextThumbnailLoaded can fade them in
            // over 0.2 s.
            nextImage.color = new Color(0.1f,0.1f,0.1f,0f);
        }

        if(nextImage2)
        {
            if(info != null)
            {
                nextImage2.transform.parent.gameObject.SetActive(true);
                // A placeholder texture shows until OnNextThumbnailLoaded supplies the real
                // thumbnail.
                nextImage2.texture = Manager.instance.placeholder;
            }
            else
            {
                nextImage2.transform.parent.gameObject.SetActive(false);
            }
        }

        if(nextGroup)
        {
            nextGroup.gameObject.SetActive(true);

            // The analytics event is sent only while this UI is active; it carries the finished
            // video's id, and the next video's id when there is one.
            if(gameObject.activeInHierarchy)
            {
                if (info != null)
                {
                    Manager.instance.MixpanelEvent("播完推荐视频_显示播完推荐视频",
                        "视频id", currentVideoInfo.uid,
                        "是否VR模式", false,
                        "下一个视频id", info.uid
                    );
                }
                else
                {
                    Manager.instance.MixpanelEvent("播完推荐视频_显示播完推荐视频",
                        "视频id", currentVideoInfo.uid,
                        "是否VR模式", false
                    );
                }
            }

        }

        if(videoSharePanel.activeSelf)
        {
            videoSharePanel.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Rebuilds control visibility only when the state differs from the last applied one, so
	/// repeated OnUpdate calls with the same state do nothing here.
	/// </summary>
	private void ChangeState(MediaPlayerCtrl.MEDIAPLAYER_STATE state)
	{
		if (state != currentState)
		{
            
            if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
            {
                SetNotReadyState();
            }
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
			{
				buttonPlayPause.gameObject.SetActive(true);
				buttonPlayPause.GetComponent<Button>().interactable = true;
				buttonPlayPause.SetPlaySprite();

				// Reads the title from the info stored by OnPlayingBegin.
				currentTitle.text = currentVideoInfo.title;

				refreshButton.gameObject.SetActive(false);

				viewModeButton.gameObject.SetActive(true);
			}
            else if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
            {
				imageLoading.SetActive(false);
                resolutionSelectButton.gameObject.SetActive(false);

                shareButton.gameObject.SetActive(false);

                likeButton.gameObject.SetActive(false);

				seekBar.gameObject.SetActive(false);

            }
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
			{
                SetPlayingState();
			}
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
			{
                buttonPlayPause.gameObject.SetActive(true);
				buttonPlayPause.SetPlaySprite();
			}
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
			{
				seekBar.gameObject.SetActive(false);

                resolutionSelectButton.gameObject.SetActive(false);

                shareButton.gameObject.SetActive(false);

                likeButton.gameObject.SetActive(false);

                buttonPlayPause.gameObject.SetActive(false);

				imageLoading.SetActive(false);


                viewModeButton.gameObject.SetActive(false);

                recenterButton.gameObject.SetActive(false);

				// Player and load errors offer the refresh button; an unsupported video shows a
				// play button that cannot be pressed instead.
				int errorcode = PlayerUIController.instance.GetErrorCode();

				if(errorcode == PlayerUIController.errorPlayer || errorcode == PlayerUIController.errorLoad) {
					refreshButton.gameObject.SetActive(true);
				} else if(errorcode == PlayerUIController.errorNotSupported) {
					refreshButton.gameObject.SetActive(false);
                    buttonPlayPause.gameObject.SetActive(true);
                    buttonPlayPause.GetComponent<Button>().interactable = false;
                    buttonPlayPause.SetPlaySprite();
				}

                if (infoPanel)
                {
                    infoPanel.CloseInfoPanel(false);
                }

                // Stops any running fade, forces full opacity and re-enables raycasts, so the
                // error controls stay visible and clickable; HideUI refuses to hide while in
                // ERROR.
                TweenCGAlpha tween = mainCanvas.GetComponent<TweenCGAlpha>();

                if (tween != null)
                {
                    tween.enabled = false;
                }

                mainCanvas.alpha = 1f;

                trigger = false;

                t = 0f; 

                mainCanvas.blocksRaycasts = true;
            }
			else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
			{
                // Resetting t here starts the autoplay countdown in Update from zero.
                ShowUI();

                trigger = false;

				t = 0f;

				seekBar.gameObject.SetActive(false);

                resolutionSelectPanel.Close();

				resolutionSelectButton.gameObject.SetActive(false);

				imageLoading.SetActive(false);

                shareButton.gameObject.SetActive(false);

                likeButton.gameObject.SetActive(false);

                recenterButton.gameObject.SetActive(false);

                viewModeButton.gameObject.SetActive(false);
            }
		
			// currentState is stored only after the branches run, so they can still compare
			// against the previous state.
			Debug.Log(state);

			currentState = state;
		}
	}

    /// <summary>
    /// Shows the loading image and hides playback controls while the player is not ready.
    /// </summary>
    void SetNotReadyState()
    {
        bool changeResolution = PlayerUIController.instance.IsChangingResolution();

        // During a resolution switch the like, share and resolution buttons and the title are
        // kept, so the switch does not blank them.
        if(!changeResolution)
        {
            likeButton.gameObject.SetActive(false);

            shareButton.gameObject.SetActive(false);

            resolutionSelectButton.gameObject.SetActive(false);

            currentTitle.text = string.Empty;

            recenterButton.gameObject.SetActive(false);
        }

        resolutionSelectPanel.gameObject.SetActive(false);
        buttonPlayPause.gameObject.SetActive(false);

        imageLoading.SetActive(true);

        seekBar.gameObject.SetActive(false);

        refreshButton.gameObject.SetActive(false);

        viewModeButton.gameObject.SetActive(true);

    }

    void SetPlayingState()
    {
        buttonPlayPause.gameObject.SetActive(true);

        buttonPlayPause.GetComponent<Button>().interactable = true;

        buttonPlayPause.SetPauseSprite();

        imageLoading.SetActive(false);

        seekBar.gameObject.SetActive(true);

        refreshButton.gameObject.SetActive(false);

        shareButton.gameObject.SetActive(true);

        likeButton.gameObject.SetActive(true);
 
		// A resolution index of -2 hides the resolution button; OnResolutionChanged treats -2 the
		// same way.
		if(PlayerUIController.instance.GetCurrentResolutionIndex() != -2)
        {
            resolutionSelectButton.gameObject.SetActive(true);
        }
        else
        {
            resolutionSelectButton.gameObject.SetActive(false);
		}
		viewModeButton.gameObject.SetActive(true);

        recenterButton.gameObject.SetActive(true);

    }


    public override void OnError(int errorCode)
    {
    }


    /// <summary>
    /// Any index of 0 or more is selected in the panel and shows loading until the player reports a
    /// state; negative values other than -2 change nothing.
    /// </summary>
    public override void OnResolutionChanged(int resolution)
	{
        if (resolution == -2)
        {
            resolutionSelectButton.gameObject.SetActive(false);
            
        }
		else if(resolution >= 0)
		{
			resolutionSelectPanel.OnResolutionSelected(resolution);

            imageLoading.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the autoplay countdown in Update, resets the shared timer, and hides the countdown
    /// controls.
    /// </summary>
    public override void OnNextCanceled()
    {
        nextCanceled = true;
       
        t = 0;

        nextProgress.gameObject.SetActive(false);

        nextCancelGroup.gameObject.SetActive(false);

        buttonPlayPause.gameObject.SetActive(false);

    }

	/// <summary>
	/// Fades both next-video images from the transparent start set in OnPlayingEnd to opaque over
	/// 0.2 s, and assigns the loaded texture to the second one.
	/// </summary>
	public override void OnNextThumbnailLoaded(Texture2D tex)
	{
		if(nextImage)
		{
            nextImage.DOFade(1f, 0.2f).SetAutoKill(true);
		}

        if(nextImage2)
        {
            nextImage2.texture = tex;

            nextImage2.DOFade(1f, 0.2f).SetAutoKill(true);
        }
	}

    /// <summary>
    /// Hides the recommend list, the next-video group and the play and recenter buttons, and clears
    /// the title.
    /// </summary>
    public override void OnShowNativeWindow()
    {
        if(recommendList)
        {
            recommendList.gameObject.SetActive(false);
        }

        buttonPlayPause.gameObject.SetActive(false);

        nextCancelGroup.gameObject.SetActive(false);

        nextProgress.gameObject.SetActive(false);

        nextGroup.gameObject.SetActive(false);

        currentTitle.text = string.Empty;

        recenterButton.gameObject.SetActive(false);

    }

	/// <summary>
	/// Fades the controls to full opacity over 0.2 s and turns raycasts back on only when the fade
	/// completes; clearing trigger lets the idle timer hide them again later.
	/// </summary>
	public override void ShowUI()
	{
		TweenCGAlpha.Tween(mainCanvas.gameObject, 0.2f, 1f, EnableChildren);

        trigger = false;
	}

	/// <summary>
	/// Turns raycasts off right away and fades to transparent over 0.2 s, unless in ERROR or the
	/// onboarding manager forbids hiding.
	/// </summary>
	public override void HideUI()
	{
         if (currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
        {
            return;
        }
        bool allowHide = true;

        if (OnBoardingManager.Instance != null)
        {
            allowHide = OnBoardingManager.Instance.CanHide2DUI();
        }

		if(allowHide)
		{
            DisableChildren();

            TweenCGAlpha.Tween(mainCanvas.gameObject, 0.2f, 0f, null);

            trigger = true;
        }

        // The login panel closes even when hiding was refused.
        if (likeButtonInfo)
        {
            likeButtonInfo.loginPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Only blocks input through the canvas group; child objects stay active.
    /// </summary>
    void DisableChildren()
    {
        mainCanvas.blocksRaycasts = false;
    }

    void EnableChildren()
    {
        mainCanvas.blocksRaycasts = true;
    }

	public void RefreshClick()
	{
		PlayerUIController.instance.ReplayVideo();
	}

    public void NextButtonClick()
    {
        PlayerUIController.instance.TryPlayNextVideo(true);
    }

    public void PrevButtonClick()
    {
        PlayerUIController.instance.TryPlayPrevVideo(true);
    }


    public void CancelNextButtonClick()
    {
        PlayerUIController.instance.CancelPlayNext();
    }

    public void ReplayClick()
    {
        PlayerUIController.instance.ReplayVideo();
    }

    /// <summary>
    /// Clears the manual drag offset as well as the head recenter, since the offset would otherwise
    /// still be added on the next head update.
    /// </summary>
    public void RecenterClick()
    {
        //Use Gvr api
        GvrViewer.Instance.Recenter();
        
        //Manually recenter
        tempEulerAngle = Vector3.zero;

        //OnBoarding
        if (OnBoardingManager.Instance != null)
        {
            OnBoardingManager.Instance.ProcessEvent("recenterfinish", false);
        }
    }

    public void NextPlayButtonClick()
    {
        PlayerUIController.instance.PlayPauseButtonClick();
        
    }
   

    /// <summary>
    /// Sends the like or unlike for the current video only when logged in, returning true;
    /// otherwise it sends nothing and returns false.
    /// </summary>
    public bool LikeVideo(bool like)
    {
        if(Manager.NativeIfLoggedIn()) {
                Manager.NativeLikeVideo(currentVideoInfo.uid, like);
            return true;
        }

        return false;

    }

#endregion
	
}
