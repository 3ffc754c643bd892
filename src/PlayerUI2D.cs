/*
 * Drives the 2D video player overlay by showing, hiding and enabling controls on one canvas in
 * response to player state reports, touch input and onboarding events. The host controller calls
 * OnUpdate every frame, and its ChangeState switches control layout only when the reported state
 * differs from the last one. The OnPlaying and OnNext callbacks set up the title, the resolution
 * panel and the end-of-video group. Update turns pointer drags into a yaw/pitch offset that
 * OnHeadUpdate adds to the head camera on each head update, and turns short taps into show/hide
 * toggles. The single timer t is the idle-hide timer during playback and otherwise the autoplay
 * countdown.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

public class PlayerUI2D : PlayerUI
{
    /// <summary>
    /// Placeholder held in currentState at start and after OnEnable, so any state the player
    /// reports other than this value counts as a change and ChangeState applies its layout.
    /// </summary>
    private const MediaPlayerCtrl.MEDIAPLAYER_STATE NoState = (MediaPlayerCtrl.MEDIAPLAYER_STATE)9;

    /// <summary>
    /// Shared timer in seconds. During playback it counts idle time toward uiIdleTime, and after
    /// the video ends it counts toward nextVideoTime. Taps, idle hiding, ERROR, END and
    /// OnNextCanceled reset it to zero.
    /// </summary>
    private float t;
    public float uiIdleTime = 3f;
    /// <summary>
    /// Length of the autoplay countdown. With 6, the progress bar reads SmoothStep(0,1,0.5) = 0.5
    /// after 3 seconds.
    /// </summary>
    public float nextVideoTime = 6f;
    /// <summary>
    /// Pointer position from the previous frame of a press. Vector3.zero means there is no earlier
    /// sample, so the first frame of a press only records the position.
    /// </summary>
    private Vector3 lastPressPos = Vector3.zero;
    /// <summary>
    /// Sum of absolute x and y pointer movement over the current press, used to tell a tap from a
    /// drag; it is cleared on release.
    /// </summary>
    private Vector2 tdrag = Vector2.zero;

    /// <summary>
    /// True after HideUI actually hid the canvas, so the idle timer does not call HideUI again.
    /// ShowUI, ERROR and END clear it.
    /// </summary>
    private bool trigger;

    private Selectable[] childSelectables;

    public CanvasGroup mainCanvas;

    public PlayerViewModeButton buttonViewMode;
    public PlayerPlayPauseButton buttonPlayPause;
    public Button buttonNextVideo;
    public Button buttonPrevVideo;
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
    public SceneVideoList recommendList;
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

    public Button buttonScreenshot;

    public GameObject screenShotPanel;

    public GameObject videoSharePanel;

    private MediaPlayerCtrl.MEDIAPLAYER_STATE currentState = NoState;

    private bool playing = false;
    /// <summary>
    /// Set by OnPlayingEnd when a next video exists. While it is true and autoplay is not canceled,
    /// Update runs the autoplay countdown.
    /// </summary>
    private bool hasNext = false;

    private VideoInfo currentVideoInfo;

    private bool pressing;
    /// <summary>
    /// Set when the user cancels autoplay; OnPlayingBegin clears it for each new video.
    /// </summary>
    private bool nextCanceled;

    private GvrHead head;

    /// <summary>
    /// Drag offset in Euler angles that OnHeadUpdate adds onto the head's local rotation. OnDisable
    /// subtracts it once, and OnPlayingBegin and RecenterClick zero it.
    /// </summary>
    private Vector3 tempEulerAngle;
    private Quaternion tempRotation;

    /// <summary>
    /// Last orientation seen by LateUpdate, used to send "orientfinish" once when the device leaves
    /// FaceUp.
    /// </summary>
    private DeviceOrientation lastOrientation;
    /// <summary>
    /// Keeps drag start and drag end analytics paired, at most one pair per press.
    /// </summary>
    private bool dragStartEventSent;
    private bool ended;
    private void Start()
    {
        childSelectables = GetComponentsInChildren<Selectable>();
        head = Camera.main.GetComponentInParent<GvrHead>();
        // Registers the list with PlaylistManager; OnPlayingEnd later opens it with
        // PlaylistManager's RecommendVideoList.
        if (recommendList)
        {
            PlaylistManager.Instance.RegisterRecommendVideoList(recommendList);
        }
    }

    void OnEnable()
    {
        pressing = false;
        buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();

        // Forgets the last applied state so the next OnUpdate reapplies the layout for whatever
        // state the player is in.
        currentState = NoState;

        // OnEnable runs before Start the first time the object is enabled, so the head may not be
        // cached yet.
        if (head == null)
        {
            head = Camera.main.GetComponentInParent<GvrHead>();
        }
        // Subscribed here and removed in OnDisable, so the drag offset is applied only while this
        // overlay is enabled.
        head.OnHeadUpdated += OnHeadUpdate;
        if (screenShotPanel)
        {
            screenShotPanel.SetActive(false);
        }

        if (videoSharePanel)
        {
            videoSharePanel.SetActive(false);
        }

        if (HUDCanvas.Instance != null)
        {
            HUDCanvas.Instance.loadingImage.SetActive(false);
        }
        // Restores the like state on re-enable; currentVideoInfo is null until the first
        // OnPlayingBegin.
        if (likeButton != null && currentVideoInfo != null)
        {
            likeButton.GetComponent<PlayerLikeButton>().liked = currentVideoInfo.have_i_liked;
        }
    }

    void OnDisable()
    {
        if (head != null)
        {
            // Removes the accumulated drag offset from the head before unsubscribing, so the
            // rotation added by OnHeadUpdate is not left on the head.
            var rot = head.transform.localRotation;
            Vector3 eulerAngle = rot.eulerAngles;
            eulerAngle -= tempEulerAngle;
            rot.eulerAngles = eulerAngle;
            head.transform.localRotation = rot;
            head.OnHeadUpdated -= OnHeadUpdate;
        }
    }

    private void Update()
    {
        // Stays -1 on frames with no press or release, becomes 1 on a press, and becomes 0 on a
        // release whose drag was small enough to count as a tap.
        short click = -1;
        // While the screenshot or share panel is open, the overlay is hidden once and no input or
        // timer is processed.
        if ((screenShotPanel != null && screenShotPanel.activeSelf) || (videoSharePanel != null && videoSharePanel.activeSelf))
        {
            if (mainCanvas.alpha >= 1)
            {
                HideUI();
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A press that starts while a UI element is selected does not rotate the view.
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                pressing = true;
            }
            if (resolutionSelectPanel.bIsOpened)
            {
                resolutionSelectPanel.Close();
            }

            // Any press that does not select the like button's login button closes its login
            // panel.
            if (likeButtonInfo != null && EventSystem.current.currentSelectedGameObject != likeButtonInfo.loginButton)
            {
                likeButtonInfo.loginPanel.SetActive(false);
            }

            click = 1;
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            pressing = false;
            // The tap threshold scales with screen width: on a 1920-pixel-wide screen it is 1920 /
            // 192 = 10 pixels of summed movement.
            if (tdrag.magnitude <= Screen.width / 192f)
            {
                click = 0;
            }
            if (dragStartEventSent)
            {
                VeerEventDataCollector.instance.OnViewDragEnd();
                dragStartEventSent = false;
            }
            // Resetting to zero marks that the next press has no previous sample.
            lastPressPos = Vector3.zero;
            tdrag = Vector2.zero;
        }
        if (pressing)
        {
            if (lastPressPos != Vector3.zero)
            {
                // Horizontal drag turns yaw against the pointer and vertical drag turns pitch, at
                // 1 degree per 10 pixels; moving 50 pixels right lowers y by 5 degrees.
                tempEulerAngle.y += -(Input.mousePosition.x - lastPressPos.x) / 10;
                tempEulerAngle.x += (Input.mousePosition.y - lastPressPos.y) / 10;
                tempEulerAngle.z = 0;
                tdrag += new Vector2(Mathf.Abs(Input.mousePosition.x - lastPressPos.x), Mathf.Abs(Input.mousePosition.y - lastPressPos.y));
            }
            lastPressPos = Input.mousePosition;

            // Drag start is reported on the first frame the summed movement passes the tap
            // threshold; the matching end is sent on release.
            if (tdrag.magnitude > Screen.width / 192f && !dragStartEventSent)
            {
                VeerEventDataCollector.instance.OnViewDragStart();
                dragStartEventSent = true;
            }
        }

        // Tap toggling and idle hiding run only outside END and ERROR and with the resolution
        // panel closed. Otherwise the branch below runs the autoplay countdown.
        if (currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.END &&
            currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR &&
            !resolutionSelectPanel.bIsOpened)
        {
            if (Input.GetMouseButtonUp(0) && click == 0)
            {
                t = 0;
                if (mainCanvas.alpha < 1)
                {
                    ShowUI();
                }
                else
                {
                    // A tap that selected a control leaves the visible overlay on screen.
                    if (EventSystem.current.currentSelectedGameObject == null)
                    {
                        HideUI();
                    }
                }
            }
            else
            {
                // Idle time accumulates only while the pointer is up. Once it reaches uiIdleTime
                // with the overlay not already hidden, the overlay hides and the count restarts.
                if (t >= uiIdleTime && !trigger)
                {
                    HideUI();
                    t = 0;
                }
                else if (!Input.GetMouseButton(0))
                {
                    t += Time.deltaTime;
                }
            }
        }
        else
        {
            if (hasNext && !nextCanceled)
            {
                t += Time.deltaTime;
                // SmoothStep eases the bar. With nextVideoTime 6, t = 1.5 gives 0.15625 and t = 6
                // gives 1.
                nextProgress.value = Mathf.SmoothStep(0, 1, t / nextVideoTime);

                // Reaching 1 triggers the next video once, because hasNext is cleared and later
                // frames skip this block. The false argument separates autoplay from the button
                // click, which passes true.
                if (nextProgress.value >= 1)
                {
                    t = 0;
                    hasNext = false;
                    PlayerUIController.instance.TryPlayNextVideo(false);
                }

                if (nextProgressText != null)
                {
                    // Seconds left are rounded down, so t = 2.3 with nextVideoTime 6 shows 3. On
                    // the autoplay frame t has just been reset, so the text shows the full count.
                    nextProgressText.text = Mathf.FloorToInt(nextVideoTime - t) + Localization.GetLocalizedString("NextAutoplayText", "秒后自动播放");
                }
            }
        }
    }

    void LateUpdate()
    {
        if (OnBoardingManager.Instance != null)
        {
            // Yaw is 0–360. Values strictly between 45 and 315 mean the head is turned more than
            // 45 degrees from forward either way, which sends the recenter hint unless it is
            // already active.
            float yaw = head.transform.rotation.eulerAngles.y;
            if (yaw > 45 && yaw < 315 && !OnBoardingManager.Instance.IsItemActive("recenter"))
            {
                OnBoardingManager.Instance.ProcessEvent("recenter", false);
                OnBoardingManager.Instance.ProcessEvent("screenshothide", false);
            }

            // Lying the device face up sends "orient" when the overlay is fully transparent and
            // "orienthide" otherwise, and remembers FaceUp.
            if (Input.deviceOrientation == DeviceOrientation.FaceUp)
            {
                if (mainCanvas.alpha == 0)
                {
                    OnBoardingManager.Instance.ProcessEvent("orient", false);
                }
                else
                {
                    OnBoardingManager.Instance.ProcessEvent("orienthide", false);
                }
                lastOrientation = Input.deviceOrientation;
            }
            // After FaceUp, the first landscape or portrait orientation sends "orientfinish" once.
            // Other orientations, such as FaceDown, keep waiting.
            if (lastOrientation == DeviceOrientation.FaceUp)
            {
                if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight || Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
                {
                    lastOrientation = Input.deviceOrientation;
                    OnBoardingManager.Instance.ProcessEvent("orientfinish", false);
                }
            }
        }
    }

    /// <summary>
    /// Called on each head update; adds the drag offset onto the head's local rotation. When
    /// rotation tracking is off, the offset is cleared after being added, so it is not added again
    /// on the next update.
    /// </summary>
    private void OnHeadUpdate(GameObject gameObject)
    {
        var rot = head.transform.localRotation;
        Vector3 eulerAngle = rot.eulerAngles;
        eulerAngle += tempEulerAngle;
        rot.eulerAngles = eulerAngle;
        head.transform.localRotation = rot;

        if (!head.trackRotation)
        {
            tempEulerAngle = Vector3.zero;
        }
    }

    /// <summary>
    /// Exposes the shared timer, which after the video ends is the autoplay countdown position.
    /// </summary>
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
        // State changes go through ChangeState. The loading spinner follows the buffering flag
        // only in PLAYING or PAUSED.
        ChangeState(state);

        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ||
            state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            imageLoading.SetActive(buffering);
        }

        int duration = PlayerUIController.instance.GetCurrentDuration();
        if (duration > 0)
        {
            durationTime.text = FriendlyConvertUtils.MillisecondsToMSString(duration);
        }
        else
        {
            durationTime.text = "--:--";
        }

        // Elapsed time is taken from the seek slider, not the seekBarPos argument. A slider value
        // of 0.5 on a duration of 61000 gives 30500, rounded up; both times use the same
        // converter.
        int currentTimeInt = Mathf.CeilToInt((seekBar.m_srcSlider.value * duration));

        if (duration > 0)
        {
            currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(currentTimeInt);
        }
        else
        {
            currentTime.text = "00:00";
        }
    }

    public override void OnPlayingBeforeBegin(object currentVideoInfo)
    {
        // Hides the end-of-video panels before a new video starts.
        if (recommendList)
        {
            recommendList.gameObject.SetActive(false);
        }
        nextGroup.gameObject.SetActive(false);
        nextCancelGroup.SetActive(false);
        nextProgress.gameObject.SetActive(false);
    }

    public override void OnPlayingBegin(object currentVideoInfo)
    {
        // Resets per-video state (cancel flag, drag offset) and puts controls into a loading
        // layout. ChangeState reveals them as READY and PLAYING arrive.
        this.currentVideoInfo = (VideoInfo)currentVideoInfo;
        nextCanceled = false;
        nextCancelGroup.SetActive(false);
        nextGroup.gameObject.SetActive(false);
        tempEulerAngle = Vector3.zero;

        if (screenShotPanel.gameObject.activeSelf)
        {
            screenShotPanel.GetComponent<PlayerScreenShotSharePanel>().Close();
        }

        if (videoSharePanel.gameObject.activeSelf)
        {
            videoSharePanel.SetActive(false);
        }

        if (this.currentVideoInfo != null)
        {
            currentTitle.text = this.currentVideoInfo.title;

            buttonPlayPause.gameObject.SetActive(false);
            buttonScreenshot.gameObject.SetActive(false);
            imageLoading.gameObject.SetActive(true);
            // Fills the resolution panel from the video's media list, together with the highest
            // resolution the controller reports.
            resolutionSelectPanel.Init(this.currentVideoInfo.media, PlayerUIController.instance.GetHighestResolutioin());
            resolutionSelectButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            likeButton.gameObject.SetActive(false);
            likeButton.GetComponent<PlayerLikeButton>().liked = this.currentVideoInfo.have_i_liked;
            recenterButton.gameObject.SetActive(false);
            if (recommendList)
            {
                recommendList.gameObject.SetActive(false);
            }
            nextGroup.gameObject.SetActive(false);
        }
        else
        {
            // Without video info, all playback controls are hidden, including the seek bar and the
            // next and previous buttons.
            currentTitle.text = string.Empty;

            buttonPlayPause.gameObject.SetActive(false);
            buttonScreenshot.gameObject.SetActive(false);
            seekBar.gameObject.SetActive(false);
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            resolutionSelectPanel.gameObject.SetActive(false);
            resolutionSelectButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            likeButton.gameObject.SetActive(false);
            recenterButton.gameObject.SetActive(false);
        }

        nextTitle.gameObject.SetActive(false);
        nextProgress.gameObject.SetActive(false);
        // The panel object is reactivated in both branches, while its button stays hidden until
        // SetPlayingState.
        resolutionSelectPanel.gameObject.SetActive(true);
    }

    public override void OnPlayingEnd(object videoInfo)
    {
        // The argument is the next video's info, or null when there is none. Setting hasNext here
        // starts Update's countdown once the state is END.
        VideoInfo nextVideoInfo = (VideoInfo)videoInfo;
        if (nextVideoInfo != null)
        {
            nextTitle.text = nextVideoInfo.title;
            nextTitle.gameObject.SetActive(true);
            // If autoplay was already canceled for this video, the countdown bar and cancel button
            // stay hidden.
            if (!nextCanceled)
            {
                nextProgress.gameObject.SetActive(true);
                nextCancelGroup.gameObject.SetActive(true);
            }

            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            buttonScreenshot.gameObject.SetActive(false);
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
            buttonScreenshot.gameObject.SetActive(false);
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            nextCancelGroup.gameObject.SetActive(false);
            allPlayedText.SetActive(true);
        }

        resolutionSelectPanel.gameObject.SetActive(false);
        recenterButton.gameObject.SetActive(false);
        buttonScreenshot.gameObject.SetActive(false);
        if (recommendList)
        {
            recommendList.gameObject.SetActive(true);
            recommendList.Open(PlaylistManager.Instance.RecommendVideoList);
            recommendList.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            // Analytics events are sent only while this overlay is active in the hierarchy.
            if (this.gameObject.activeInHierarchy)
            {
                VeerEventMoreVideosShow evt = new VeerEventMoreVideosShow();
                Manager.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
            }
        }
        if (nextImage)
        {
            // Alpha starts at 0, so OnNextThumbnailLoaded's DOFade brings the thumbnail in from
            // transparent.
            nextImage.color = new Color(0.1f, 0.1f, 0.1f, 0f);
        }
        if (nextImage2)
        {
            if (nextVideoInfo != null)
            {
                nextImage2.transform.parent.gameObject.SetActive(true);
                // The placeholder texture shows until OnNextThumbnailLoaded replaces it.
                nextImage2.texture = Manager.instance.placeholder;
            }
            else
            {
                nextImage2.transform.parent.gameObject.SetActive(false);
            }
        }
        if (nextGroup)
        {
            nextGroup.gameObject.SetActive(true);
            if (this.gameObject.activeInHierarchy)
            {
                if(nextVideoInfo != null)
                {
                    // Event and key names are sent exactly as written; the VR flag is the literal
                    // false in both calls.
                    Manager.instance.MixpanelEvent("播完推荐视频_显示播完推荐视频", "视频id", currentVideoInfo.uid, "是否VR模式", false, "下一个视频id", nextVideoInfo.uid);
                }
                else
                {
                    Manager.instance.MixpanelEvent("播完推荐视频_显示播完推荐视频", "视频id", currentVideoInfo.uid, "是否VR模式", false);
                }
            }
        }

        if (videoSharePanel.activeSelf)
        {
            videoSharePanel.gameObject.SetActive(false);
        }
    }

    private void ChangeState(MediaPlayerCtrl.MEDIAPLAYER_STATE state)
    {
        // Applies a layout only when the state differs from the last applied one, so the per-frame
        // call from OnUpdate does nothing for a steady state. currentState is stored after the
        // layout is applied.
        if (state != currentState)
        {
            if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
            {
                SetNotReadyState();
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
            {
                buttonPlayPause.gameObject.SetActive(true);
                buttonScreenshot.gameObject.SetActive(false);
                buttonPlayPause.SetPlaySprite();
                buttonPlayPause.GetComponent<Button>().interactable = true;
                buttonNextVideo.gameObject.SetActive(true);
                buttonPrevVideo.gameObject.SetActive(true);

                // Reads the currentVideoInfo stored by OnPlayingBegin.
                currentTitle.text = currentVideoInfo.title;
                currentTitle.gameObject.SetActive(true);

                refreshButton.gameObject.SetActive(false);
                viewModeButton.gameObject.SetActive(true);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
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
                buttonScreenshot.gameObject.SetActive(true);
                buttonPlayPause.SetPlaySprite();
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            {
                seekBar.gameObject.SetActive(false);
                resolutionSelectButton.gameObject.SetActive(false);
                buttonScreenshot.gameObject.SetActive(false);
                shareButton.gameObject.SetActive(false);
                likeButton.gameObject.SetActive(false);
                buttonPlayPause.gameObject.SetActive(false);
                imageLoading.SetActive(false);
                viewModeButton.gameObject.SetActive(false);
                recenterButton.gameObject.SetActive(false);
                // Player and load errors offer the refresh button. An unsupported format shows a
                // disabled play button instead, and other codes show neither.
                int errorCode = PlayerUIController.instance.GetErrorCode();
                if (errorCode == PlayerUIController.errorPlayer || errorCode == PlayerUIController.errorLoad)
                {
                    refreshButton.gameObject.SetActive(true);
                }
                else if (errorCode == PlayerUIController.errorNotSupported)
                {
                    refreshButton.gameObject.SetActive(false);
                    buttonPlayPause.gameObject.SetActive(true);
                    buttonPlayPause.GetComponent<Button>().interactable = false;
                    buttonPlayPause.SetPlaySprite();
                }
                buttonNextVideo.gameObject.SetActive(true);
                buttonPrevVideo.gameObject.SetActive(true);
                // This local t shadows the timer field, hence this.t below. The alpha tween
                // component is disabled before alpha is forced to 1.
                TweenCGAlpha t = mainCanvas.GetComponent<TweenCGAlpha>();
                if (t != null)
                {
                    t.enabled = false;
                }
                // The overlay is forced visible, and HideUI returns early in ERROR, so it stays on
                // screen.
                mainCanvas.alpha = 1;
                trigger = false;
                this.t = 0;
                mainCanvas.blocksRaycasts = true;
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                // END shows the overlay and zeroes t, which Update then uses as the autoplay
                // countdown.
                ShowUI();
                trigger = false;
                this.t = 0;
                seekBar.gameObject.SetActive(false);
                resolutionSelectPanel.Close();
                resolutionSelectButton.gameObject.SetActive(false);
                imageLoading.SetActive(false);
                shareButton.gameObject.SetActive(false);
                likeButton.gameObject.SetActive(false);
                recenterButton.gameObject.SetActive(false);
                viewModeButton.gameObject.SetActive(false);
            }
            Debug.Log(state.ToString());
            currentState = state;
        }
    }

    private void SetNotReadyState()
    {
        // During a resolution change, the like, share, resolution and recenter buttons and the
        // title are left as they are; otherwise they are cleared. The spinner shows in both cases.
        bool changingResolution = PlayerUIController.instance.IsChangingResolution();
        if (!changingResolution)
        {
            likeButton.gameObject.SetActive(false);
            shareButton.gameObject.SetActive(false);
            resolutionSelectButton.gameObject.SetActive(false);
            currentTitle.text = string.Empty;
            recenterButton.gameObject.SetActive(false);
        }
        resolutionSelectPanel.gameObject.SetActive(false);
        buttonPlayPause.gameObject.SetActive(false);
        buttonScreenshot.gameObject.SetActive(false);
        imageLoading.SetActive(true);
        seekBar.gameObject.SetActive(false);
        buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();
        buttonNextVideo.gameObject.SetActive(true);
        buttonPrevVideo.gameObject.SetActive(true);
        refreshButton.gameObject.SetActive(false);
        viewModeButton.gameObject.SetActive(true);
    }

    private void SetPlayingState()
    {
        currentTitle.gameObject.SetActive(true);
        buttonPlayPause.gameObject.SetActive(true);
        buttonScreenshot.gameObject.SetActive(true);
        buttonPlayPause.SetPauseSprite();
        buttonPlayPause.GetComponent<Button>().interactable = true;
        imageLoading.SetActive(false);
        seekBar.gameObject.SetActive(true);
        buttonNextVideo.gameObject.SetActive(true);
        buttonPrevVideo.gameObject.SetActive(true);
        refreshButton.gameObject.SetActive(false);
        buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();
        shareButton.gameObject.SetActive(true);
        likeButton.gameObject.SetActive(true);
        // A resolution index of -2 hides the resolution button, here and in OnResolutionChanged.
        if (PlayerUIController.instance.GetCurrentResolutionIndex() != -2)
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

    public override void OnResolutionChanged(int resolution)
    {
        // -2 hides the resolution button. A non-negative index is selected in the panel and shows
        // the spinner until a later OnUpdate in PLAYING or PAUSED reports no buffering. Other
        // negative values are ignored.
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

    public override void OnNextCanceled()
    {
        // Stops Update's countdown through nextCanceled and zeroes t. hasNext stays true but has
        // no effect while autoplay is canceled.
        nextCanceled = true;
        t = 0;
        nextProgress.gameObject.SetActive(false);
        nextCancelGroup.gameObject.SetActive(false);
        buttonPlayPause.gameObject.SetActive(false);
    }

    public override void OnNextThumbnailLoaded(Texture2D tex)
    {
        // Both thumbnails fade to full alpha over 0.2 seconds, and the tweens are auto-killed when
        // done.
        if (nextImage)
        {
            nextImage.texture = tex;
            nextImage.DOFade(1, 0.2f).SetAutoKill(true);
        }
        if (nextImage2)
        {
            nextImage2.texture = tex;
            nextImage2.DOFade(1, 0.2f).SetAutoKill(true);
        }
    }

    public override void OnShowNativeWindow()
    {
        // Hides navigation, autoplay and the title while a native window is shown; ChangeState and
        // OnPlayingBegin show these controls again.
        buttonNextVideo.gameObject.SetActive(false);
        buttonPrevVideo.gameObject.SetActive(false);
        buttonPlayPause.gameObject.SetActive(false);
        nextCancelGroup.gameObject.SetActive(false);
        nextProgress.gameObject.SetActive(false);
        nextGroup.gameObject.SetActive(false);
        currentTitle.text = string.Empty;
        recenterButton.gameObject.SetActive(false);
        buttonScreenshot.gameObject.SetActive(false);
    }

    public override void ShowUI()
    {
        // Fades the canvas to alpha 1 over 0.2 seconds, passing EnableChildren to the tween so
        // raycasts are turned back on through it.
        TweenCGAlpha.Tween(mainCanvas.gameObject, 0.2f, 1, EnableChildren);
        trigger = false;
    }



    public override void HideUI()
    {
        // Does nothing in ERROR so the error controls stay visible. Onboarding can veto hiding, in
        // which case trigger stays false and the idle timer keeps retrying. The like login panel
        // is closed either way.
        if (currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
        {
            return;
        }
        bool notBlocked = true;
        if (OnBoardingManager.Instance != null)
        {
            notBlocked = OnBoardingManager.Instance.CanHide2DUI();
        }
        if (notBlocked)
        {
            // Raycasts are blocked before the fade starts, so fading controls stop taking input at
            // once.
            DisableChildren();
            TweenCGAlpha.Tween(mainCanvas.gameObject, 0.2f, 0, null);
            trigger = true;
        }
        if (likeButtonInfo)
        {
            likeButtonInfo.loginPanel.SetActive(false);
        }

    }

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
        // User clicks pass true to the controller, while the autoplay in Update passes false.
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

    public void RecenterClick()
    {
        // Recenters the viewer and drops the drag offset, so OnHeadUpdate adds no rotation
        // afterward.
        GvrViewer.Instance.Recenter();
        tempEulerAngle = Vector3.zero;
        if (OnBoardingManager.Instance != null)
        {
            OnBoardingManager.Instance.ProcessEvent("recenterfinish", false);
        }
    }

    public void NextPlayButtonClick()
    {
        // Forwards to the controller's play/pause handler.
        PlayerUIController.instance.PlayPauseButtonClick();
    }
}
