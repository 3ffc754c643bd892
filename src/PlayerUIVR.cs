/*
 * Runs the VR player overlay. It has two world-space canvases: a controller canvas toggled by
 * trigger presses, and an action canvas shown when the head pitch is in a set band. Both fade in
 * and out and are placed in front of the viewer's current yaw. Media player state arrives through
 * OnUpdate, and ChangeState switches buttons, seek bar and loading image only on state
 * transitions. The field t is shared: while a video plays it is the idle timer that hides the
 * controller canvas, and at END it is the countdown to auto-play the next video. Gaze and trigger
 * events reset or pause whichever of the two is running.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerUIVR : PlayerUI
{
    /// <summary>
    /// uiIdleTime is the seconds the controller canvas stays up with no gaze activity before Update
    /// hides it.
    /// </summary>
    [Header("时间")]
    public float uiIdleTime = 3f;
    /// <summary>
    /// Seconds the end-of-video countdown takes to fill nextProgress from 0 to 1.
    /// </summary>
    public float nextVideoTime = 6f;

    /// <summary>
    /// Horizontal radius for placing the controller canvas around the viewer; it is also handed to
    /// both SphereTransform components.
    /// </summary>
    float distance = 250f;

    /// <summary>
    /// Shared timer: idle seconds while playing, countdown seconds once the state is END;
    /// GetAutoPlayTime and SetAutoPlayTime read and write it directly.
    /// </summary>
    float t;
    /// <summary>
    /// While true, Update adds frame time to t toward uiIdleTime; ShowControllerUI and gaze exit
    /// set it, while gaze start, trigger press and HideControllerUI clear it.
    /// </summary>
    bool trigger;
    Selectable[] childSelectables;

    /// <summary>
    /// A canvas alpha of 0 means fully hidden, and it triggers repositioning on show; for the
    /// trigger toggle, any alpha below 1 counts as hidden.
    /// </summary>
    public CanvasGroup controllerCanvas;
    public CanvasGroup actionCanvas;

    public PlayerViewModeButton buttonViewMode;
    public PlayerPlayPauseButton buttonPlayPause;
    public GameObject buttonRefresh;
    public Button buttonNextVideo;
    public Button buttonPrevVideo;

    /// <summary>
    /// Taken from HUDCanvas in Start, and fetched again in ChangeState if it is still null.
    /// </summary>
    GameObject imageLoading;
    public SeekBarCtrlVR seekBar;
    /// <summary>
    /// Whether this slider is active also tells the gaze handlers that the end countdown is on
    /// screen.
    /// </summary>
    public Slider nextProgress;
    public GameObject nextGroup;
    public Button nextCancelButton;
    public RawImage nextImage;
    public Text currentTitle;
    public Text currentTime;
    public Text durationTime;

    public PlayerResSelect resSelect;

    public CanvasGroup recommendVideoList;
    public GazeActionUIButton recommendVideoButton;
    public CanvasGroup recommendVideoButtonImage;

    //detail
    public GameObject settingPanel;
    public RectTransform settingPage;

    //exception
    public RectTransform[] triggerExceptions;

    bool playing;

    /// <summary>
    /// The countdown in Update advances only while this is true and nextCanceled is false; gaze
    /// start pauses it and gaze exit resumes it.
    /// </summary>
    bool hasNext;
    bool nextCanceled;

    VideoInfo currentVideoInfo;

    GvrHead head;
    /// <summary>
    /// Remembers whether Update already showed the action UI for the current pitch, so show and
    /// hide fire only when the pitch crosses the band edges.
    /// </summary>
    bool actionShow;

    /// <summary>
    /// The last state applied by ChangeState; a repeated state is ignored.
    /// </summary>
    MediaPlayerCtrl.MEDIAPLAYER_STATE currentState;
    Vector3 tempVector;

    private void Start()
    {
        // The gaze pointer must be a PlayerReticle for the cast below; these global gaze events
        // drive the idle timer and the countdown.
        childSelectables = GetComponentsInChildren<Selectable>();

        PlayerReticle reticle = (PlayerReticle)GazeInputModule.gazePointer;
        reticle.globalOnGazeStart += OnGazeStart;
        reticle.globalOnGazeExit += OnGazeExit;
        reticle.globalOnGazeTrigger += OnGazeTrigger;

        imageLoading = HUDCanvas.Instance.loadingImage;

        head = Camera.main.GetComponentInParent<GvrHead>();

        // The recommendation list starts invisible and non-clickable; it only appears while the
        // recommend button is gazed at.
        if (recommendVideoButton)
        {
            recommendVideoList.alpha = 0;
            recommendVideoList.blocksRaycasts = false;
            
            recommendVideoButton.onGazeStart += OnRecommendVideoButtonGazeStart;
            recommendVideoButton.onGazeExit += OnRecommendVideoButtonGazeExit;
        }

        PlaylistManager.Instance.RegisterRecommendVideoList(recommendVideoList.GetComponent<SceneVideoList>());
    }

    void OnRecommendVideoButtonGazeStart()
    {
        // With no recommended videos, gazing at the button does nothing, so the list never
        // appears.
        if (PlaylistManager.Instance.GetRecommendVideoCount() == 0)
        {
            return;
        }

        if (recommendVideoList)
        {
            // The list becomes clickable only in the tween callback, once it is fully faded in;
            // meanwhile the button image fades out.
            TweenCGAlpha.Tween(recommendVideoList.gameObject, 0.4f, 1f, OnRecommendVideoTweenIn);

            if (recommendVideoButtonImage)
            {
                TweenCGAlpha.Tween(recommendVideoButtonImage.gameObject, 0.2f, 0, null);
            }
        }
    }

    void OnRecommendVideoButtonGazeExit()
    {
        if (PlaylistManager.Instance.GetRecommendVideoCount() == 0)
        {
            return;
        }

        if (recommendVideoList)
        {
            // Raycasts come back only through OnRecommendVideoTweenIn on the next gaze start.
            recommendVideoList.blocksRaycasts = false; //防止误触

            TweenCGAlpha.Tween(recommendVideoList.gameObject, 0.4f, 0, null);

            if (recommendVideoButtonImage)
            {
                TweenCGAlpha.Tween(recommendVideoButtonImage.gameObject, 0.2f, 1f, null);
            }
        }
    }

    void OnRecommendVideoTweenIn()
    {
        recommendVideoList.blocksRaycasts = true;
    }

    void OnTrigger()
    {
    }

    /// <summary>
    /// While the countdown is visible, looking at an object pauses auto-next; otherwise the idle
    /// timer stops and resets, so the UI stays up while something is gazed at.
    /// </summary>
    void OnGazeStart()
    {
        if (nextProgress.gameObject.activeInHierarchy)
        {
            hasNext = false;
        }
        else
        {
            trigger = false;
            t = 0;
        }
    }
    /// <summary>
    /// Looking away resumes the countdown, or restarts the idle timer from zero.
    /// </summary>
    void OnGazeExit()
    {
        if (nextProgress.gameObject.activeInHierarchy)
        {
            hasNext = true;
        }
        else
        {
            trigger = true;
            t = 0;
        }
    }

    /// <summary>
    /// Clearing hasNext also stops the countdown until a later gaze exit sets it again.
    /// </summary>
    void OnGazeTrigger()
    {
        trigger = false;
        t = 0;
        //暂停再开始控制界面显示时间
        if (hasNext)
        {
            hasNext = false;
        }
    }

    /// <summary>
    /// Each enable starts with the controller UI hidden and next/prev enabled according to the
    /// playlist.
    /// </summary>
    private void OnEnable()
    {
       
        trigger = false;
        HideControllerUI();
        buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();
    }

    private void OnDisable()
    {
        // The tint is set directly instead of tweened, because TweenSphereColor starts nothing
        // when the component is not active and enabled.
        Color tint = Color.white;
        if (PlayerUIController.instance.leftSphereRenderer != null)
        {
            PlayerUIController.instance.leftSphereRenderer.material.SetColor("_Color", tint);
        }
        if (PlayerUIController.instance.rightSphereRenderer != null)
        {
            PlayerUIController.instance.rightSphereRenderer.material.SetColor("_Color", tint);
        }
        if (imageLoading)
        {
            imageLoading.SetActive(false);
        }

        if (HUDCanvas.Instance.reticle != null)
        {
            HUDCanvas.Instance.reticle.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        {
            // Before END, Update runs the idle timer and the pitch check. With uiIdleTime 3, t
            // grows each frame while trigger is true, and the first frame with t above 3 hides the
            // controller UI and resets t.
            if (currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                if (trigger)
                {
                    if (t > uiIdleTime)
                    {
                        t = 0;
                        HideControllerUI();
                    }
                    else
                    {
                        t += Time.deltaTime;
                    }
                }

                // eulerAngles.x lies in 0 to 360, so only pitches strictly between 40 and 60
                // degrees show the action UI; any other value hides it once.
                if (GvrViewer.Instance.HeadPose.Orientation.eulerAngles.x > 40f && GvrViewer.Instance.HeadPose.Orientation.eulerAngles.x < 60f)
                {
                    if (!actionShow)
                    {
                        ShowActionUI();
                        actionShow = true;
                    }
                }
                else
                {
                    if (actionShow)
                    {
                        HideActionUI();
                        actionShow = false;
                    }
                }
            }
            else if (hasNext && !nextCanceled)
            {
                // Example with nextVideoTime 6: at t = 1.5 the ratio is 0.25 and SmoothStep gives
                // 0.15625; at t = 3 it gives 0.5. The ratio is clamped, so the value reaches
                // exactly 1 once t is 6 or more.
                t += Time.deltaTime;
                nextProgress.value = Mathf.SmoothStep(0f, 1f, t / nextVideoTime);
                if (nextProgress.value >= 1f)
                {
                    t = 0;
                    hasNext = false;

                    // The false argument marks this as the automatic advance, unlike the true
                    // passed by NextButtonClick.
                    PlayerUIController.instance.TryPlayNextVideo(false);
                }
            }

            // A trigger press toggles the controller UI, unless gaze is on an object or the
            // pointer's screen point lies in an active exception rectangle.
            if (GvrViewer.Instance.Triggered && gameObject.activeInHierarchy)
            {
                //检查是否踩中gaze object
                if (GazeInputModule.gazePointer != null)
                {
                    if (((PlayerReticle)GazeInputModule.gazePointer).GetCurrentGazeObject() != null)
                    {
                        // This return ends the whole Update for the frame; no toggle happens while
                        // a gaze object is hit.
                        return;
                    }
                }

                //检查是否是排除区域
                for (int i = 0; i < triggerExceptions.Length; i++)
                {
                    if (triggerExceptions[i] != null)
                    {
                        // The two-argument overload tests the rectangle without a camera, using
                        // the mouse position as the screen point.
                        if (RectTransformUtility.RectangleContainsScreenPoint(triggerExceptions[i], Input.mousePosition))
                        {
                            if (triggerExceptions[i].gameObject.activeInHierarchy)
                            {
                                return;
                            }
                        }
                    }
                }

                // A canvas that is mid-fade counts as hidden, so a press during a fade-out shows
                // it again. Showing also requires no selected UI object and the view-mode button
                // not held down.
                if (controllerCanvas.alpha < 1f)
                {
                    if (EventSystem.current.currentSelectedGameObject == null && !PlayerViewModeButton.viewButtonDown)
                    {
                        ShowControllerUI();
                    }
                }
                else
                {
                    HideControllerUI();
                }
            }
        }
    }

    public override float GetAutoPlayTime() { return t; }
    public override void SetAutoPlayTime(float time) { t = time; }

    /// <summary>
    /// The loading image follows the buffering flag only while playing or paused. Times are in
    /// milliseconds: for a duration of 185000 and seekBarValue 0.5, nowPos is 92500,
    /// ceiling-rounded.
    /// </summary>
    public override void OnUpdate(float seekBarPos, MediaPlayerCtrl.MEDIAPLAYER_STATE state, bool VRModeEnabled, bool buffering)
    {
        ChangeState(state);

        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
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

        int nowPos = Mathf.CeilToInt(seekBar.seekBarValue * duration);
        if (duration > 0)
        {
            currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(nowPos);
        }
        else
        {
            currentTime.text = "00:00";
        }
    }

    public override void OnPlayingBeforeBegin(object currentVideoInfo)
    {
        if (imageLoading)
        {
            // The loading image shows only while this UI is active in the hierarchy.
            imageLoading.SetActive(true && gameObject.activeInHierarchy);
        }

        if (recommendVideoButton)
        {
            recommendVideoButton.gameObject.SetActive(false);
        }

        nextGroup.SetActive(false);
        nextProgress.gameObject.SetActive(false);
        HUDCanvas.Instance.reticle.gameObject.SetActive(false);
    }

    public override void OnPlayingBegin(object currentVideoInfo)
    {
        // A null argument also fails this test, so null returns early and leaves the previous
        // video info in place.
        if (!(currentVideoInfo is VideoInfo))
        {
            return;
        }

        // Kept for the analytics events that OnPlayingEnd sends.
        this.currentVideoInfo = (VideoInfo)currentVideoInfo;

        // A new video re-arms auto-next after an earlier cancel.
        nextCanceled = false;
        nextGroup.SetActive(false);

        if (this.currentVideoInfo != null)
        {
            currentTitle.text = this.currentVideoInfo.title;
            buttonPlayPause.gameObject.SetActive(true);
            buttonRefresh.SetActive(false);
            seekBar.gameObject.SetActive(true);
            buttonNextVideo.gameObject.SetActive(true);
            buttonPrevVideo.gameObject.SetActive(true);
            settingPanel.SetActive(true);

            if (recommendVideoButton)
            {
                if (PlaylistManager.Instance.GetRecommendVideoCount() > 0)
                {
                    recommendVideoButton.gameObject.SetActive(true);
                }
                else
                {
                    recommendVideoButton.gameObject.SetActive(false);
                }
            }

            resSelect.Init();
            HideControllerUI();
            HideActionUI();
        }
        else
        {
            currentTitle.text = string.Empty;
            buttonPlayPause.gameObject.SetActive(false);
            buttonRefresh.SetActive(false);
            seekBar.gameObject.SetActive(false);
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            if (recommendVideoButton)
            {
                recommendVideoButton.gameObject.SetActive(false);
            }
            settingPanel.SetActive(false);

            ShowActionUI();
        }

        nextProgress.gameObject.SetActive(false);
    }

    public override void OnPlayingEnd(object nextVideo)
    {
        // A null next video is allowed by this cast and selects the "all played" branch; any other
        // non-VideoInfo type throws.
        VideoInfo nextInfo = (VideoInfo)nextVideo;

        // The thumbnail stays invisible until OnNextThumbnailLoaded assigns a texture and sets it
        // to white.
        nextImage.color = Utility.whiteTransparent;
        nextGroup.SetActive(true);
        buttonRefresh.SetActive(false);

        if (nextInfo != null)
        {
            currentTitle.text = Localization.GetLocalizedString("NextVideo", "即将播放") + ": " + nextInfo.title;
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            nextProgress.gameObject.SetActive(true);
            // Arms the countdown that Update runs once the state is END.
            hasNext = true;
            buttonPlayPause.gameObject.SetActive(true);
            buttonPlayPause.SetPlaySprite();
            nextCancelButton.gameObject.SetActive(true);
            settingPanel.SetActive(false);
        }
        else
        {
            hasNext = false;
            nextProgress.gameObject.SetActive(false);
            buttonNextVideo.gameObject.SetActive(false);
            buttonPrevVideo.gameObject.SetActive(false);
            currentTitle.text = Localization.GetLocalizedString("AllVideoPlayed", "已经都看完啦");
            buttonPlayPause.gameObject.SetActive(false);
            ShowActionUI();
            nextCancelButton.gameObject.SetActive(false);
            settingPanel.SetActive(false);
        }

        // The event uses currentVideoInfo, so OnPlayingBegin must have stored a video before this
        // point; the next id is added only when there is a next video.
        if (gameObject.activeInHierarchy)
        {
            if (nextInfo != null)
            {
                Manager.instance.MixpanelEvent("播完推荐视频_显示播完推荐视频",
                    "视频id", currentVideoInfo.uid,
                    "是否VR模式", true,
                    "下一个视频id", nextInfo.uid);
            }
            else
            {
                Manager.instance.MixpanelEvent("播完推荐视频_显示播完推荐视频",
                    "视频id", currentVideoInfo.uid,
                    "是否VR模式", true);
            }
        }
    }

    void ChangeState(MediaPlayerCtrl.MEDIAPLAYER_STATE state)
    {
        if (imageLoading == null)
        {
            imageLoading = HUDCanvas.Instance.loadingImage;
        }

        // Only transitions are handled, so calling this every frame from OnUpdate with the same
        // state does nothing.
        if (state != currentState)
        {
            // While loading, playback controls are hidden or made non-interactable, and the
            // settings panel is hidden.
            if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
            {
                buttonPlayPause.gameObject.SetActive(false);
                imageLoading.SetActive(true);
                seekBar.Disable();
                buttonNextVideo.interactable = false;
                buttonPrevVideo.interactable = false;
                settingPanel.SetActive(false);
                buttonRefresh.SetActive(false);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
            {
                imageLoading.SetActive(false);
                buttonPlayPause.gameObject.SetActive(true);
                buttonPlayPause.SetPlaySprite();
                buttonNextVideo.gameObject.SetActive(true);
                buttonPrevVideo.gameObject.SetActive(true);
                buttonRefresh.SetActive(false);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
            {
                buttonPlayPause.gameObject.SetActive(true);
                buttonPlayPause.SetPlaySprite();
                imageLoading.SetActive(false);
                buttonRefresh.SetActive(false);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                buttonPlayPause.gameObject.SetActive(true);
                buttonPlayPause.SetPauseSprite();

                imageLoading.SetActive(false);
                seekBar.gameObject.SetActive(true);

                {
                    seekBar.Enable();
                    buttonNextVideo.gameObject.SetActive(true);
                    buttonPrevVideo.gameObject.SetActive(true);
                    // Interactability is taken again from the playlist, because NOT_READY had
                    // turned both buttons off.
                    buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
                    buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();
                    settingPanel.SetActive(true);
                }
                buttonRefresh.SetActive(false);
                HideControllerUI();
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                buttonPlayPause.gameObject.SetActive(true);
                buttonPlayPause.SetPlaySprite();
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            {
                settingPanel.SetActive(false);
                seekBar.gameObject.SetActive(false);
                buttonRefresh.SetActive(true);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                // At END the controller UI is forced up, and trigger is cleared so the idle timer
                // won't hide it. t resets because Update now uses it as the countdown.
                if (controllerCanvas.alpha < 1f)
                {
                    ShowControllerUI();
                    trigger = false;
                }
                t = 0;

                seekBar.gameObject.SetActive(false);
                resSelect.gameObject.SetActive(false);
                imageLoading.SetActive(false);
                buttonRefresh.SetActive(false);
            }

            Debug.Log(state.ToString());
            // Stored after handling, so a later call with the same state is a no-op.
            currentState = state;
        }
    }

    public override void OnError(int errorCode)
    {
    }

    public override void OnResolutionChanged(int resolution)
    {
        resSelect.RefreshResolutionSelect();
    }

    public override void OnNextCanceled()
    {
        // Update's countdown stays stopped until the next OnPlayingBegin clears this flag.
        nextCanceled = true;
        nextProgress.gameObject.SetActive(false);
    }

    public override void OnNextThumbnailLoaded(Texture2D tex)
    {
        // A thumbnail that arrives while the image is inactive is dropped.
        if (nextImage && nextImage.gameObject.activeInHierarchy)
        {
            nextImage.texture = tex;
            nextImage.color = Color.white;
        }
    }

    public override void OnShowNativeWindow()
    {
        nextGroup.SetActive(false);
    }

    public override void ShowUI()
    {
        ShowControllerUI();
        ShowActionUI();
    }

    public override void HideUI()
    {
        HideControllerUI();
        HideActionUI();
    }

    /// <summary>
    /// The onboarding manager, when present, can veto showing. A fully hidden canvas is first moved
    /// onto a circle of radius distance at the head's yaw, keeping its height: at yaw 90, x is 250
    /// and z is about 0. Then the spheres dim to grey, the canvas fades in, raycasts turn on after
    /// the fade, and trigger starts the idle timer.
    /// </summary>
    void ShowControllerUI()
    {
        if (OnBoardingManager.Instance != null)
        {
            if (!OnBoardingManager.Instance.CanShowVRUI())
            {
                return;
            }
        }
        if (controllerCanvas.alpha == 0)
        {
            tempVector = controllerCanvas.transform.position;
            float euler = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.y;
            tempVector.x = distance * Mathf.Sin(Mathf.Deg2Rad * euler);
            tempVector.z = distance * Mathf.Cos(Mathf.Deg2Rad * euler);
            controllerCanvas.transform.position = tempVector;
            SphereTransform st = controllerCanvas.GetComponent<SphereTransform>();
            st.distance = distance;
            st.Recalculate();
        }

        TweenSphereColor(new Color(0.5f, 0.5f, 0.5f, 1), 0.4f);
        controllerCanvas.gameObject.SetActive(true);
        TweenCGAlpha.Tween(controllerCanvas.gameObject, 0.4f, 1f, EnableControlChildren);
        trigger = true;
        seekBar.enabled = true;
        if (OnBoardingManager.Instance != null)
        {
            OnBoardingManager.Instance.ProcessEvent("vrcontrollerfinish");
            OnBoardingManager.Instance.ProcessEvent("vractionfinish");
        }
        //显示准心
        HUDCanvas.Instance.reticle.gameObject.SetActive(true);
    }

    /// <summary>
    /// Raycasts are cut at once, before the fade, so a fading canvas can't be hit. The reticle is
    /// hidden only if the action canvas is already at alpha 0.
    /// </summary>
    void HideControllerUI()
    {
        DisableControlChildren();
        seekBar.enabled = false;
        TweenCGAlpha.Tween(controllerCanvas.gameObject, 0.4f, 0, null);
        TweenSphereColor(new Color(1, 1, 1, 1), 0.4f);
        trigger = false;

        if (actionCanvas.alpha == 0)
        {
            HUDCanvas.Instance.reticle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The local distance keeps the canvas's current horizontal radius and only rotates it to the
    /// head's yaw; for example, position (0, y, 300) keeps radius 300. st.distance receives the
    /// field value through this.distance.
    /// </summary>
    void ShowActionUI()
    {
        if (actionCanvas.alpha == 0)
        {
            tempVector = actionCanvas.transform.position;
            float euler = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.y;
            float distance = Mathf.Sqrt(tempVector.x * tempVector.x + tempVector.z * tempVector.z);
            tempVector.x = distance * Mathf.Sin(Mathf.Deg2Rad * euler);
            tempVector.z = distance * Mathf.Cos(Mathf.Deg2Rad * euler);
            actionCanvas.transform.position = tempVector;
            SphereTransform st = actionCanvas.GetComponent<SphereTransform>();
            st.distance = this.distance;
            st.Recalculate();
        }

        // The fade and the onboarding event need an active object, but the reticle is shown either
        // way.
        if (gameObject.activeInHierarchy)
        {
            TweenCGAlpha.Tween(actionCanvas.gameObject, 0.4f, 1f, EnableActionChildren);
            if (OnBoardingManager.Instance != null)
            {
                OnBoardingManager.Instance.ProcessEvent("vractionfinish");
            }
        }

        HUDCanvas.Instance.reticle.gameObject.SetActive(true);
    }

    void HideActionUI()
    {
        // When inactive this returns before anything changes, so the action canvas keeps its alpha
        // and raycast state.
        if (!isActiveAndEnabled)
        {
            return;
        }

        DisableActionChildren();
        TweenCGAlpha.Tween(actionCanvas.gameObject, 0.4f, 0, null);

        if (controllerCanvas.alpha == 0)
        {
            HUDCanvas.Instance.reticle.gameObject.SetActive(false);
        }
    }

    void DisableControlChildren()
    {
        controllerCanvas.blocksRaycasts = false;
    }

    void EnableControlChildren()
    {
        controllerCanvas.blocksRaycasts = true;
    }
    void DisableActionChildren()
    {
        actionCanvas.blocksRaycasts = false;
    }

    void EnableActionChildren()
    {
        actionCanvas.blocksRaycasts = true;
    }

    /// <summary>
    /// Shows the controller UI and restarts the idle timer from zero.
    /// </summary>
    public void ShowActionButtonClick()
    {
        ShowControllerUI();
        t = 0;
        trigger = true;
    }

    public void HomeButtonClick()
    {
    }

    void TweenSphereColor(Color to, float time)
    {
        if (isActiveAndEnabled)
        {
            // Stopping first keeps two color tweens from fighting over the sphere materials.
            StopCoroutine("DoTweenSphereColor");
            StartCoroutine(DoTweenSphereColor(to, time));
        }
    }

    /// <summary>
    /// Starts from the left sphere's current color and moves both spheres toward the target at each
    /// end of frame. Each step lerps from the latest color, so the change slows near the end. Once
    /// t reaches time, Lerp returns toColor exactly and the loop ends: for time 0.4, that is after
    /// about 0.4 seconds.
    /// </summary>
    IEnumerator DoTweenSphereColor(Color toColor, float time)
    {
        if (PlayerUIController.instance != null)
        {
            Color nowColor = PlayerUIController.instance.leftSphereRenderer.material.GetColor("_Color");
            float t = 0f;
            while (nowColor != toColor)
            {
                nowColor = Color.Lerp(nowColor, toColor, t / time);
                t += Time.deltaTime;
                PlayerUIController.instance.leftSphereRenderer.material.SetColor("_Color", nowColor);
                PlayerUIController.instance.rightSphereRenderer.material.SetColor("_Color", nowColor);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // Without a controller instance there is no sphere to tint, so the coroutine ends
            // after one frame.
            yield return null;
        }
    }

    public void NextButtonClick()
    {
        PlayerUIController.instance.TryPlayNextVideo(true);
        // Interactability is refreshed after the request, since the position in the playlist may
        // have changed.
        buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();
    }

    public void PrevButtonClick()
    {
        PlayerUIController.instance.TryPlayPrevVideo(true);
        buttonNextVideo.interactable = PlayerUIController.instance.HasNextVideo();
        buttonPrevVideo.interactable = PlayerUIController.instance.HasPrevVideo();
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
        GvrViewer.Instance.Recenter();
    }

    public void CardboardConfigClick()
    {
        Manager.NativeShowCardboardConfig();
    }

    public void RecommendVideoListShowed()
    {
        // The event is sent only while this UI is active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            VeerEventMoreVideosShow voe = new VeerEventMoreVideosShow();
            Manager.NativeVeeREvent(voe.event_name, FastJson.Serialize(voe));
        }
    }

    public void SingleEventOnClick(string evname)
    {
        // Sends a generic event whose name is given by the caller.
        VeerEvent e = new VeerEvent(evname);
        Manager.NativeVeeREvent(e.event_name, e.ToJson());
    }
}
