/*
 * Drives the on-screen controls of a local video player that can also capture screenshots. The
 * player controller reports playback state through OnUpdate and the other overrides, and
 * ChangeState shows or hides the play button, loader, seek bar, refresh and recenter buttons for
 * each new state. Update reads touch or mouse input: a drag adds to a yaw/pitch offset that
 * OnHeadUpdate adds to the head rotation on each head update, a short tap toggles the canvas, and
 * an idle timer hides it. ScreenshotClick pauses playback and shows a preview; OK sends the saved
 * path to Manager, and Cancel resumes playback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.IO;

public class PlayerUILocalScreenshot : PlayerUI
{
    /// <summary>
    /// Seconds without a held press before Update fades the controls out.
    /// </summary>
    public float uiIdleTime = 3f;
    /// <summary>
    /// Idle timer in seconds; Update adds to it only while the button is not held, and taps, ERROR
    /// and END reset it to zero.
    /// </summary>
    private float t = 0;
    /// <summary>
    /// True after HideUI and false after ShowUI; Update auto-hides only while it is false, so
    /// already hidden controls are not hidden again every frame.
    /// </summary>
    private bool trigger = false;

    public CanvasGroup mainCanvas;

    public PlayerPlayPauseButton buttonPlayPause;
    public GameObject imageLoading;
    public GameObject crosshair;
    public SeekBarCtrl seekBar;
    public Text currentTime;
    public Text durationTime;
    public Button recenterButton;
    public Button refreshButton;
    public Button screenshotButton;

    public GameObject screenshotResultPanel;
    public RawImage screenshotImage;
    public Image flash;

    public PlayerCamScreenShot screenshotCamera;

    #region flag

    private bool playing;
    private bool hasNext;
    /// <summary>
    /// Set only when a press starts with no UI element selected, so presses that select a button do
    /// not rotate the view.
    /// </summary>
    private bool pressing = false;

    LocalVideoInfo currentVideoInfo;

    private bool nextCanceled = false;

    /// <summary>
    /// Vector3.zero means there is no previous sample, so the first frame of a press records a
    /// position but adds no rotation.
    /// </summary>
    private Vector3 lastPressPos = Vector3.zero;
    /// <summary>
    /// Sum of absolute per-frame movement in pixels during one press; on release it tells a tap
    /// from a drag.
    /// </summary>
    private Vector2 tdrag = Vector2.zero;

    private GvrHead head;
    /// <summary>
    /// Drag offset in degrees; OnHeadUpdate adds it to the head rotation and OnDisable subtracts
    /// it.
    /// </summary>
    private Vector3 tempEulerAngle;
    private Quaternion tempRotation;
    private DeviceOrientation lastOrientation;
    private bool ended;

    #endregion

    MediaPlayerCtrl.MEDIAPLAYER_STATE currentState = (MediaPlayerCtrl.MEDIAPLAYER_STATE)9;

    void Start()
    {
        head = Camera.main.GetComponentInParent<GvrHead>();
    }

    void OnEnable()
    {
        pressing = false;
        currentState = (MediaPlayerCtrl.MEDIAPLAYER_STATE)9;

        if (head == null)
        {
            head = Camera.main.GetComponentInParent<GvrHead>();
        }
        // OnDisable removes this handler, so each enable adds one subscription and each disable
        // removes it.
        head.OnHeadUpdated += OnHeadUpdate;

        if (HUDCanvas.Instance != null)
        {
            HUDCanvas.Instance.loadingImage.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (head != null)
        {
            // Subtracts the accumulated drag offset so the head is left without it while this UI
            // is inactive.
            Quaternion rot = head.transform.localRotation;
            Vector3 euler = rot.eulerAngles;
            euler -= tempEulerAngle;
            rot.eulerAngles = euler;
            head.transform.localRotation = rot;

            head.OnHeadUpdated -= OnHeadUpdate;
        }
    }

    void Update() {
        // -1 means no click, 1 means pressed this frame, and 0 means released as a tap.
        short clickState = -1;
        if (Input.GetMouseButtonDown (0))
        {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
                pressing = true;
            clickState = 1;
        }
        if (Input.GetMouseButtonUp (0)) {
            pressing = false;
            // The tap limit scales with screen width: on a 1920-pixel-wide screen a press that
            // moved at most 10 pixels in total counts as a tap.
            if (tdrag.magnitude <= Screen.width /192f)
                clickState = 0;
            // Cleared on release so the next press starts with no previous position and no drag
            // distance.
            lastPressPos = Vector3.zero;
            tdrag = Vector2.zero;
        }
        if (pressing)
        {
            if (lastPressPos != Vector3.zero)
            {
                // Ten pixels of movement give one degree. Moving 50 pixels right lowers yaw by 5,
                // and moving up raises the x angle.
                tempEulerAngle.y += -(Input.mousePosition.x - lastPressPos.x) / 10f;
                tempEulerAngle.x += (Input.mousePosition.y - lastPressPos.y) / 10f;
                tempEulerAngle.z = 0;
                tdrag = tdrag + new Vector2 (Mathf.Abs(Input.mousePosition.x - lastPressPos.x), Mathf.Abs(Input.mousePosition.y - lastPressPos.y));
            }
            lastPressPos = Input.mousePosition;
        }
            
        // In END and ERROR, ChangeState forces the controls visible, so taps do not toggle them
        // and the idle timer does not hide them.
        if (currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.END 
            && currentState != MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
        {
            if ((Input.GetMouseButtonUp(0)) && clickState == 0)
            {
                t = 0;

                // An alpha below 1, which includes a fade in progress, shows the controls; a fully
                // visible canvas hides only when no UI element is selected.
                if (mainCanvas.alpha < 1.0f)
                {
                    ShowUI();
                }
                else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
                {
                    HideUI();
                }
            }
            else
            {
                // The return skips adding to the timer on the frame that hides the controls.
                if (t >= uiIdleTime && !trigger)
                {
                    HideUI();
                    t = 0;
                    return;
                }

                if (!Input.GetMouseButton(0))
                {
                    t += Time.deltaTime;
                }
            }
        }
    }

    void LateUpdate()
    {
    }

    private void OnHeadUpdate(GameObject gameObject)
    {
        // Runs on each head update and adds the drag offset to the head's local rotation.
        Quaternion rot = head.transform.localRotation;
        Vector3 euler = rot.eulerAngles;
        euler += tempEulerAngle;
        rot.eulerAngles = euler;
        head.transform.localRotation = rot;

        // When rotation tracking is off, the offset is cleared after it has been applied once.
        if (!head.trackRotation)
        {
            tempEulerAngle = Vector3.zero;
        }
    }

    public override float GetAutoPlayTime()
    {
        return 0f;
    }

    public override void SetAutoPlayTime(float time)
    {
        return;
    }

    public override void OnUpdate(float seekBarPos, MediaPlayerCtrl.MEDIAPLAYER_STATE state, bool VRModeEnabled, bool buffering)
    {
        ChangeState(state);
        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            imageLoading.SetActive(buffering);

        // A duration of zero or less shows placeholder text for both labels.
        int totalDurationMilliSeconds = PlayerLocalUIController.instance.GetCurrentDuration();

        if (totalDurationMilliSeconds > 0)
            durationTime.text = FriendlyConvertUtils.MillisecondsToMSString(totalDurationMilliSeconds);
        else
            durationTime.text = "--:--";


        // The slider value is used as a fraction of the total and rounded up: 0.25 of 200000 ms
        // gives 50000 ms.
        int currentDurationMilliSeconds = Mathf.CeilToInt(seekBar.m_srcSlider.value * totalDurationMilliSeconds);

        if (totalDurationMilliSeconds > 0)
            currentTime.text = FriendlyConvertUtils.MillisecondsToMSString(currentDurationMilliSeconds);
        else
            currentTime.text = "00:00";
    }

    public override void OnPlayingBeforeBegin(object currentVideoInfo)
    {
        return;
    }

    public override void OnPlayingBegin(object currentVideoInfo)
    {
        // A null argument goes to the else branch, which also hides the seek bar.
        this.currentVideoInfo = (LocalVideoInfo)currentVideoInfo;
        nextCanceled = false;
        tempEulerAngle = Vector3.zero;

        if (this.currentVideoInfo != null)
        {
            buttonPlayPause.gameObject.SetActive(false);
            imageLoading.gameObject.SetActive(true);
            recenterButton.gameObject.SetActive(false);
        }
        else
        {
            buttonPlayPause.gameObject.SetActive(false);
            seekBar.gameObject.SetActive(false);
            recenterButton.gameObject.SetActive(false);
        }
    }

    public override void OnPlayingEnd(object nextVideoInfo)
    {
        // Both branches hide the play button; the only difference is whether hasNext records that
        // a following video exists.
        if (nextVideoInfo != null)
        {
            hasNext = true;
            buttonPlayPause.gameObject.SetActive(false);
        }
        else
        {
            hasNext = false;
            buttonPlayPause.gameObject.SetActive(false);
        }
        refreshButton.gameObject.SetActive(true);
        recenterButton.gameObject.SetActive(false);
    }

    private void ChangeState(MediaPlayerCtrl.MEDIAPLAYER_STATE state)
    {
        // Acts only when the state changes, so OnUpdate can report the same state every frame
        // without redoing this work.
        if (state != currentState)
        {
            if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY)
            {
                SetNotReadyState();
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY)
            {
                buttonPlayPause.gameObject.SetActive(true);
                buttonPlayPause.SetPlaySprite();
                refreshButton.gameObject.SetActive(false);
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
            {
                imageLoading.SetActive(false);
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
                buttonPlayPause.gameObject.SetActive(false);
                imageLoading.SetActive(false);
                recenterButton.gameObject.SetActive(false);
                // The error code picks what the user can do: player and load errors show refresh,
                // and an unsupported format shows a disabled play button.
                int errorCode = PlayerLocalUIController.instance.GetErrorCode();

                if (errorCode == PlayerLocalUIController.errorPlayer || errorCode == PlayerLocalUIController.errorLoad)
                {
                    refreshButton.gameObject.SetActive(true);
                }
                else if (errorCode == PlayerLocalUIController.errorNotSupported)
                {
                    refreshButton.gameObject.SetActive(false);
                    buttonPlayPause.gameObject.SetActive(true);
                    buttonPlayPause.GetComponent<Button>().interactable = false; 
                    buttonPlayPause.SetPlaySprite();
                }
                // Stops any running fade and makes the canvas fully opaque and clickable; HideUI
                // returns early in ERROR, so these controls stay on screen.
                TweenCGAlpha tweenAlpha = mainCanvas.GetComponent<TweenCGAlpha>();
                if (tweenAlpha != null)
                {
                    tweenAlpha.enabled = false;
                }
                mainCanvas.alpha = 1.0f;

                trigger = false;
                t = 0;

                mainCanvas.blocksRaycasts = true;
            }
            else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            {
                ShowUI();
                trigger = false;
                t = 0;
                seekBar.gameObject.SetActive(false);
                imageLoading.SetActive(false);
                recenterButton.gameObject.SetActive(false);
                refreshButton.gameObject.SetActive(true);
                buttonPlayPause.gameObject.SetActive(false);
            }
            Debug.Log(state.ToString());
            // Stored after the handling so the next call compares against the state just applied.
            currentState = state;
        }
    }

    private void SetNotReadyState()
    {
        bool changingResolution = PlayerLocalUIController.instance.IsChangingResolution();
        // The recenter button is left as it is while the resolution is changing.
        if (!changingResolution) recenterButton.gameObject.SetActive(false);
        buttonPlayPause.gameObject.SetActive(false);
        imageLoading.SetActive(true);
        seekBar.gameObject.SetActive(false);
        refreshButton.gameObject.SetActive(false);
    }

    private void SetPlayingState()
    {
        buttonPlayPause.gameObject.SetActive(true);
        buttonPlayPause.SetPauseSprite();
        imageLoading.SetActive(false);
        seekBar.gameObject.SetActive(true);
        refreshButton.gameObject.SetActive(false);
        recenterButton.gameObject.SetActive(true);
        buttonPlayPause.GetComponent<Button>().interactable = true;
    }

    public override void OnError(int errorCode)
    {
        if (errorCode == PlayerLocalUIController.errorNotSupported)
        {
        }
    }

    public override void OnResolutionChanged(int resolution)
    {
        // -2 does nothing here; a resolution of zero or more shows the loader, which
        // SetPlayingState or OnUpdate's buffering flag hides later.
        if (resolution == -2)
        {

        } else if (resolution >= 0)
        {
            imageLoading.SetActive(true);
        }
    }

    /// <summary>
    /// Records the cancel, restarts the idle timer and hides the play button.
    /// </summary>
    public override void OnNextCanceled()
    {
        nextCanceled = true;
        t = 0;
        buttonPlayPause.gameObject.SetActive(false);
    }

    public override void OnNextThumbnailLoaded(Texture2D tex)
    {
    }

    public override void OnShowNativeWindow()
    {
        buttonPlayPause.gameObject.SetActive(false);
        recenterButton.gameObject.SetActive(false);
    }

    public override void ShowUI()
    {
        // Fades to opaque over 0.2 seconds and passes EnableChildren as the callback, so raycasts
        // are turned back on through it rather than here.
        TweenCGAlpha.Tween(mainCanvas.gameObject, 0.2f, 1, EnableChildren);
        trigger = false;
        crosshair.SetActive(false);
    }

    public override void HideUI()
    {
        if (currentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.ERROR)
            return;

        bool IsToggleEnable = true;
        if (IsToggleEnable)
        {
            // Raycasts are turned off at once so the fading canvas takes no taps, and the
            // crosshair is shown while the controls are hidden.
            DisableChildren();

            TweenCGAlpha.Tween(mainCanvas.gameObject, 0.2f, 0, null);
            trigger = true;
        }
    }

    private void DisableChildren()
    {
        mainCanvas.blocksRaycasts = false;
        crosshair.SetActive(true);
    }

    private void EnableChildren()
    {
        mainCanvas.blocksRaycasts = true;
    }

    /// <summary>
    /// Refresh and replay both restart the video through the controller.
    /// </summary>
    public void RefreshClick()
    {
        PlayerLocalUIController.instance.ReplayVideo();
    }

    public void ReplayClick()
    {
        PlayerLocalUIController.instance.ReplayVideo();
    }

    public void RecenterClick()
    {
        // Clears the drag offset along with the recenter, so the view faces the recentered
        // direction.
        GvrViewer.Instance.Recenter();
        tempEulerAngle = Vector3.zero;
    }

    #region Screenshot

    /// <summary>
    /// Kept between the capture and the OK click, which sends it to Manager.
    /// </summary>
    string screenshotPath = string.Empty;
    /// <summary>
    /// Playback is paused first, so the capture shows a still frame. The camera writes a 1920x1080
    /// image and returns its path. The file is read back and decoded into a new texture for the
    /// preview.
    /// </summary>
    public void ScreenshotClick()
    {
        PlayerLocalUIController.instance.PauseVideo();

        screenshotPath = screenshotCamera.ScreenShot(1920, 1080, "ulscreenshot.jpg");
        Texture2D tempTexture = new Texture2D(1920, 1080, TextureFormat.ARGB32, false);
        byte[] texturebuffer = File.ReadAllBytes(screenshotPath);
        tempTexture.LoadImage(texturebuffer);

        if (screenshotImage.texture != null)
        {
            // Textures are Unity objects that must be destroyed explicitly, so the previous
            // preview is freed before it is replaced.
            Destroy(screenshotImage.texture);
            screenshotImage.texture = null;
        }

        screenshotImage.texture = tempTexture;
        screenshotResultPanel.SetActive(true);

        if (flash)
        {
            // A white overlay fades to transparent over 0.6 seconds with DOTween and is then
            // deactivated.
            flash.color = Color.white;
            flash.gameObject.SetActive(true);
            flash.DOFade(0f, 0.6f).OnComplete(() =>
            {
                flash.gameObject.SetActive(false);
            });
        }

        if (string.IsNullOrEmpty(screenshotPath))
        {
            Debug.Log("Screenshot Failed");
        }
    }

    /// <summary>
    /// Frees the preview texture, passes the saved path to Manager and returns to the native UI
    /// without resuming playback.
    /// </summary>
    public void ScreenshotOKClick()
    {
        screenshotResultPanel.SetActive(false);
        Destroy(screenshotImage.texture);
        screenshotImage.texture = null;

        Manager.NativeSetUploadScreenshot(screenshotPath);
        Manager.instance.BackToNativeUI();
    }

    /// <summary>
    /// Discards the preview and resumes the video that ScreenshotClick paused.
    /// </summary>
    public void ScreenshotCancelClick()
    {
        screenshotResultPanel.SetActive(false);
        Destroy(screenshotImage.texture);
        screenshotImage.texture = null;

        PlayerLocalUIController.instance.ResumeVideo();
    }

    #endregion
}
