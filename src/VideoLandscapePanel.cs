/*
 * Drives the landscape video player's on-screen controls from the media player's state, which it
 * polls every frame. PanelUpdate calls ExpressAsMediaState, which compares the player's state with
 * _CurrentMediaState and runs the matching handler only when the state differs. After that it
 * refreshes the progress bar, the play/pause/loading icons and the up-next countdown. When
 * playback reaches End, the up-next popup opens, and if a next item exists and auto-advance hasn't
 * been canceled for the session, a six-second timer plays it. Buffering and end messages from the
 * content player, subscribed in InternalInit, toggle the loading icon and the play/pause part
 * between polls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;
using EntityProto;

public class VideoLandscapePanel : UI2DPanel
{
    [Header("Upnext")]
    [ObjectBinder("bind_UpnextPopupRoot", Required = false)]
    public CanvasGroup UpnextGroup;

    [ObjectBinder("bind_UpnextRecommendList", Required = false)]
    public SceneVideoList UpnextRecommendList;

    [ObjectBinder("bind_NextContentThumnailBg", Required = false)]
    public RawImage UpnextNextThumbnailBg;

    [ObjectBinder("bind_NextContentThumnail", Required = false)]
    public RawImage UpnextNextThumbnail;

    [ObjectBinder("bind_UpnextCancelGroup", Required = false)]
    public GameObject UpnextCancelGroup;

    [ObjectBinder("bind_UpnextAutoPlayProgress", Required = false)]
    public Slider UpnextAutoNextProgressImage;

    [ObjectBinder("bind_UpnextContentTimerText", Required = false)]
    public Text UpnextAutoNextProgressText;

    [ObjectBinder("bind_lt_all_played_text", Required = false)]
    public GameObject UpnextNoNextText;

    [ObjectBinder("bind_NextContentTitleText", Required = false)]
    public Text NextTitle;

    /// <summary>
    /// Seconds counted while in End with a next item pending; reset to zero when the countdown
    /// fires or the user cancels.
    /// </summary>
    private float _AutoPlayNextTimer;

    /// <summary>
    /// Set by OpenAndExpressUpNext and cleared when the countdown fires, so a single End opens at
    /// most one automatic advance.
    /// </summary>
    private bool _bHasNextContent;

    private bool _AutoNextCanceled;

    [Header("Other")]
    [ObjectBinder("bind_Btn_ScreenShot", Required = false)]
    public Button BtnScreenshot;

    [ObjectBinder("bind_ScreenshotSharePopupRoot", Required = false)]
    public PlayerScreenShotSharePanel ScreenShotPopup;

    /// <summary>
    /// Re-evaluated on every access: null when there is no current content, otherwise the content
    /// converted through ContentUtils.EntityAsVideoInfo.
    /// </summary>
    private VideoInfo _CurrentVideoInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }
            return ContentUtils.EntityAsVideoInfo(CurrentContentInfo);
        }
    }

    /// <summary>
    /// Last state handled by ExpressAsMediaState; Unknow until the first poll after a load, and the
    /// loading icon shows while it stays Unknow.
    /// </summary>
    private MediaPlayerState _CurrentMediaState = MediaPlayerState.Unknow;

    /// <summary>
    /// Registering the recommend list lets PlaylistManager supply the list that
    /// OpenAndExpressUpNext later opens; the main UI starts hidden until InternalLoad reopens it.
    /// </summary>
    protected override void InternalInit()
    {
        base.InternalInit();

        Singleton<PlaylistManager>.Instance.RegisterRecommendVideoList(UpnextRecommendList);

        CheckCloseMainUI(true, true);

        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoStartBuffering", HandleOnVideoStartBufferingMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishBuffering", HandleOnVideoFinishBufferingMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoEnd", HandleOnVideoEndMessage);
    }

    protected override void InternalLoad()
    {
        // Resetting here makes the first poll for new content run a handler even if the player
        // reports the same state the previous content ended in.
        _CurrentMediaState = MediaPlayerState.Unknow;

        CloseUpNext();

        ResolutionSelectPanel.Close();
        ScreenShotPopup.Close();
        SharePopup.Close(true);
        HUDCanvas.Instance.loadingImage.SetActive(false);

        ExpressAuto();
        CheckOpenMainUI(true, true);
    }

    /// <summary>
    /// Full refresh from the current content, used on load and again by OnPlayingBegin; it also
    /// runs the state handler if the state has changed.
    /// </summary>
    public void ExpressAuto()
    {
        ExpressFirst();
        ProgressBarPart.Express();
        ExpressPrevNextBtn();
        ExpressLikeBtn();
        ExpressBookmarkBtn();
        ExpressAsMediaState();
        ExpressResolution();
        ExpressContentEdit();
    }

    private void ExpressContentEdit()
    {
        // The more/edit button shows only when the current content sets bNeedShowEditMenu.
        BtnContentMore.gameObject.SetActive(CurrentContentInfo.bNeedShowEditMenu);
    }

    private void ExpressFirst()
    {
        if (CurrentContentInfo != null)
        {
            CurrentTitle.text = CurrentContentInfo.Name;
        }
    }

    private void ExpressResolution()
    {
        if (_CurrentVideoInfo != null)
        {
            // The resolution panel is rebuilt from the video's media list and the controller's
            // highest resolution, then its label is refreshed to the current selection.
            ResolutionSelectPanel.Init(_CurrentVideoInfo.media, PlayerControllerVideo.HighestResolution);
            ResolutionSelectPanel.RefreshSelectedResolutionText();
        }
    }

    private void ExpressPrevNextBtn()
    {
        BtnPlayNext.interactable = MonoSingleton<PlayerListManager>.Instance.HasNextContent();
        BtnPlayPrev.interactable = MonoSingleton<PlayerListManager>.Instance.HasPrevContent();
    }

    private void ExpressLikeBtn()
    {
        if (LikeButton != null && CurrentContentInfo != null)
        {
            LikeButton.Express();
        }
    }

    private void ExpressBookmarkBtn()
    {
        if (BookmarkButton != null && CurrentContentInfo != null)
        {
            BookmarkButton.Express();
        }
    }

    private void ExpressAsMediaState()
    {
        MediaPlayerState _state = Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState();
        // Handlers are edge-triggered: an unchanged state does nothing, so SetActive calls are not
        // repeated every frame.
        if (_state == _CurrentMediaState)
        {
            return;
        }

        BelnoRex.Log("ExpressAsMediaState change from " + _CurrentMediaState + " to " + _state);

        // The field is updated before dispatch so the handlers and the rest of this frame's update
        // see the new state.
        _CurrentMediaState = _state;
        if (_state == MediaPlayerState.NotReady)
        {
            ExpressAsMediaStateNotReady();
        }
        else if (_state == MediaPlayerState.Ready)
        {
            ExpressAsMediaStateReady();
        }
        else if (_state == MediaPlayerState.Stopped)
        {
            ExpressAsMediaStateStopped();
        }
        else if (_state == MediaPlayerState.Playing)
        {
            ExpressAsMediaStatePlaying();
        }
        else if (_state == MediaPlayerState.Paused)
        {
            ExpressAsMediaStatePaused();
        }
        else if (_state == MediaPlayerState.Error)
        {
            ExpressAsMediaStateError();
        }
        else if (_state == MediaPlayerState.End)
        {
            ExpressAsMediaStateEnd();
        }
    }

    private void ExpressAsMediaStateNotReady()
    {
        bool isSwitchResolution = Singleton<PlayerManager>.Instance.VideoCtrl.IsChangingResolution();
        // While a resolution switch is in progress the top bar and recenter button stay visible,
        // so they do not flicker as the player briefly reports NotReady.
        if (isSwitchResolution == false)
        {
            this.TopBarActionBtnRoot.SetActive(false);
            BtnRecenter.gameObject.SetActive(false);
        }

        ResolutionSelectPanel.gameObject.SetActive(false);
        BtnScreenshot.gameObject.SetActive(false);
        ContentProgressBar.gameObject.SetActive(false);
        ExpressPrevNextBtn();

        BtnReplay.gameObject.SetActive(false);
        BtnViewMode.gameObject.SetActive(true);
    }

    private void ExpressAsMediaStateReady()
    {
        this.TopBarActionBtnRoot.SetActive(true);
        BtnScreenshot.gameObject.SetActive(false);
        BtnReplay.gameObject.SetActive(false);
        BtnViewMode.gameObject.SetActive(true);
    }

    private void ExpressAsMediaStatePlaying()
    {
        BtnScreenshot.gameObject.SetActive(true);
        ContentProgressBar.gameObject.SetActive(true);
        ExpressPrevNextBtn();
        BtnReplay.gameObject.SetActive(false);
        int curResolutionIndex = Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex;
        // A CurrentResolutionIndex of -2 hides the resolution selector; any other value, for
        // example 0 or -1, shows it. OnResolutionChanged treats -2 the same way.
        bool bSwitchResolutionNow = curResolutionIndex != -2;
        if (bSwitchResolutionNow == true)
        {
            BtnResolutionSelect.gameObject.SetActive(true);
        }
        else
        {
            BtnResolutionSelect.gameObject.SetActive(false);
        }

        this.TopBarActionBtnRoot.SetActive(true);
        BtnViewMode.gameObject.SetActive(true);
        BtnRecenter.gameObject.SetActive(true);
    }

    private void ExpressAsMediaStatePaused()
    {
        this.TopBarActionBtnRoot.SetActive(true);
        BtnScreenshot.gameObject.SetActive(true);
        BtnReplay.gameObject.SetActive(false);
    }

    private void ExpressAsMediaStateStopped()
    {
        this.TopBarActionBtnRoot.SetActive(false);
        ContentProgressBar.gameObject.SetActive(false);
    }

    private void ExpressAsMediaStateEnd()
    {
        // Zeroing the auto-close timer stops the main UI's idle countdown while the up-next popup
        // takes over the screen.
        this._AutoCloseMainUITimer = 0f;
        ContentProgressBar.gameObject.SetActive(false);
        ResolutionSelectPanel.Close();

        this.TopBarActionBtnRoot.SetActive(false);
        BtnRecenter.gameObject.SetActive(false);
        BtnViewMode.gameObject.SetActive(false);
        OpenAndExpressUpNext();
    }

    private void ExpressAsMediaStateError()
    {
        ContentProgressBar.gameObject.SetActive(false);
        BtnScreenshot.gameObject.SetActive(false);
        this.TopBarActionBtnRoot.SetActive(false);
        BtnViewMode.gameObject.SetActive(false);

        BtnRecenter.gameObject.SetActive(false);

        int errorCode = Singleton<PlayerManager>.Instance.VideoCtrl.GetErrorCode();
        // Error codes 10000 and 10001 show Replay and 10099 hides it; any other code leaves Replay
        // as it was.
        if (errorCode == 10000 || errorCode == 10001)
        {
            BtnReplay.gameObject.SetActive(true);
        }
        else if (errorCode == 10099)
        {
            BtnReplay.gameObject.SetActive(false);
        }

        // The alpha tween is disabled and alpha is forced to 1 with raycasts blocked, so the
        // controls stay visible and clickable; CanCloseMainUI also refuses to hide them in Error.
        TweenCGAlpha tweenCG = MainRootCanvasGroup.GetComponent<TweenCGAlpha>();
        if (tweenCG != null)
        {
            tweenCG.enabled = false;
        }

        this.MainRootCanvasGroup.alpha = 1f;
        this._AutoCloseMainUITimer = 0f;
        this.MainRootCanvasGroup.blocksRaycasts = true;
    }

    protected override void InternalCache()
    {
    }

    public override void PanelUpdate()
    {
        base.PanelUpdate();

        // State is handled first so the progress bar, icon and up-next steps below all read this
        // frame's _CurrentMediaState.
        ExpressAsMediaState();

        ProgressBarPart.UpdateProgressBar();

        OnUpdateExpressPlayPauseLoading();
        UpdateUpNext();
    }

    private void UpdateUpNext()
    {
        if (_CurrentMediaState != MediaPlayerState.End)
        {
            return;
        }
        // The countdown advances only when a next item exists and the session flag isn't set, so
        // canceling once stops it for later videos as well.
        if (_bHasNextContent == true && AppExpressSession.bCancelAutoUpnext == false)
        {
            this._AutoPlayNextTimer += Time.deltaTime;
            // SmoothStep eases the bar: at 1.5 s, t = 0.25 gives 0.25² × (3 − 0.5) = 0.15625; at 3
            // s it reads 0.5; at 6 s it reads 1.
            this.UpnextAutoNextProgressImage.value = Mathf.SmoothStep(0f, 1f, this._AutoPlayNextTimer / 6f);
            if (this._AutoPlayNextTimer >= 6f)
            {
                this._AutoPlayNextTimer = 0f;
                // Clearing the flag before PlayNextContent keeps later frames from firing again
                // while the state is still End.
                _bHasNextContent = false;

                CloseUpNext();

                MonoSingleton<PlayerListManager>.Instance.PlayNextContent(false);
            }

            // Shows whole seconds left, floored: a timer of 2.3 gives FloorToInt(3.7) = 3. On the
            // frame the countdown fires, the timer is back at 0, so the text reads 6.
            UpnextAutoNextProgressText.text =  ( Mathf.FloorToInt(6f - _AutoPlayNextTimer).ToString() )  + LocalizationModule.GetLocalizedString("lt_auto_play_next", "UNKNOW");
        }
    }

    protected override bool IsDragRotationBiasEnabled()
    {
        if ( base.IsDragRotationBiasEnabled() == false )
        {
            return false;
        }

        // Drag rotation is blocked at End and whenever the resolution, screenshot or share popup
        // is open.
        if (this._CurrentMediaState != MediaPlayerState.End &&
            ResolutionSelectPanel.bIsOpened == false &&
            this.ScreenShotPopup.bIsOpen == false &&
            this.SharePopup.bIsOpen == false)
        {
            return true;
        }
        return false;
    }

    protected override void OnEndPressingRegardAsClickNothing()
    {
        base.OnEndPressingRegardAsClickNothing();
    }

    private void OnUpdateExpressPlayPauseLoading()
    {
        // Both buttons are hidden first; at most one branch below shows one again.
        BtnPlay.gameObject.SetActive(false);
        BtnPause.gameObject.SetActive(false);


        bool _bIsInBuffering = Singleton<PlayerManager>.Instance.VideoCtrl.GetIsBuffering();
        // Buffering wins over every state branch unless a popup is open or playback is paused or
        // ended, so the spinner never covers those screens.
        if (_bIsInBuffering == true &&
            SharePopup.bIsOpen == false &&
            ScreenShotPopup.bIsOpen == false &&
            _CurrentMediaState != MediaPlayerState.Paused &&
            _CurrentMediaState != MediaPlayerState.End)
        {
            LoadingIcon.SetActive(true);
        }
        else if (_CurrentMediaState == MediaPlayerState.Unknow)
        {
            LoadingIcon.SetActive(true);
        }
        else if (_CurrentMediaState == MediaPlayerState.Ready)
        {
            LoadingIcon.SetActive(false);
            BtnPlay.gameObject.SetActive(true);
        }
        else if (_CurrentMediaState == MediaPlayerState.End)
        {
            LoadingIcon.SetActive(false);
        }
        else if (_CurrentMediaState == MediaPlayerState.Playing)
        {
            LoadingIcon.SetActive(false);
            BtnPause.gameObject.SetActive(true);
        }
        else if (_CurrentMediaState == MediaPlayerState.Paused)
        {
            LoadingIcon.SetActive(false);
            BtnPlay.gameObject.SetActive(true);
        }
        else if (_CurrentMediaState == MediaPlayerState.Stopped)
        {
            LoadingIcon.SetActive(false);
        }
        else if (_CurrentMediaState == MediaPlayerState.Error)
        {
            LoadingIcon.SetActive(false);
            int errorCode = Singleton<PlayerManager>.Instance.VideoCtrl.GetErrorCode();
            // Only error 10099 offers Play, matching the handler that hides Replay for that code.
            if (errorCode == 10099)
            {
                BtnPlay.gameObject.SetActive(true);
            }
        }

    }

    public override void PanelLateUpdate()
    {
    }

    public override bool CanOpenMainUI()
    {
        // The main UI stays closed while the share or screenshot popup is open, so it can't
        // overlap them.
        if ( this.SharePopup.bIsOpen == true)
        {
            return false;
        }
        if ( this.ScreenShotPopup.bIsOpen == true)
        {
            return false;
        }

        return true;
    }

    public override bool CanCloseMainUI()
    {
        // In Error the controls must stay up, and during onboarding they stay up whenever the
        // onboarding manager says 2D UI can't hide.
        if (this._CurrentMediaState == MediaPlayerState.Error)
        {
            return false;
        }

        if (MonoSingleton<OnBoardingManager>.Instance.bEffective && MonoSingleton<OnBoardingManager>.Instance.CanHide2DUI() == false)
        {
            return false;
        }
        
        return true;
    }

    public override void OnPlayingBeforeBegin()
    {
        // Clears end-of-playback and popup UI before the next item starts; OnPlayingBegin then
        // redraws everything through ExpressAuto.
        ContentProgressBar.gameObject.SetActive(false);
        CloseUpNext();

        ScreenShotPopup.Close();
        SharePopup.Close(true);
    }

    public override void OnPlayingBegin()
    {
        ExpressAuto();
    }

    /// <summary>
    /// open and load upnext info
    /// </summary>
    public void OpenAndExpressUpNext()
    {
        // The main UI and share popup are closed so the up-next popup is the only overlay.
        this.CheckCloseMainUI(true, true);
        SharePopup.Close(true);
        ContentInfo _NextContentInfo = Singleton<ContentPlayerModule>.Instance.PlayerListManager.GetNextContent();
        bool _hasNext = _NextContentInfo != null;
        this.UpnextGroup.gameObject.SetActive(true);

        if (_hasNext == true)
        {
            this._bHasNextContent = true;
            // The countdown bar and cancel group appear only when auto-advance hasn't been
            // canceled this session.
            this.UpnextAutoNextProgressImage.gameObject.SetActive( AppExpressSession.bCancelAutoUpnext == false );
            UpnextCancelGroup.gameObject.SetActive( AppExpressSession.bCancelAutoUpnext == false );
            NextTitle.gameObject.SetActive(true);
            NextTitle.text = _NextContentInfo.Name;
            UpnextNoNextText.SetActive(false);
        }
        else
        {
            this._bHasNextContent = false;
            // With nothing to play next, the session flag is set so no countdown runs. The flag
            // lives in AppExpressSession and stays set after this popup closes.
            AppExpressSession.bCancelAutoUpnext = true;
            this.UpnextAutoNextProgressImage.gameObject.SetActive(false);
            UpnextCancelGroup.gameObject.SetActive(false);
            NextTitle.gameObject.SetActive(true);
            NextTitle.text = LocalizationModule.GetLocalizedString("lt_no_next_content", "UNKNOW");
            UpnextNoNextText.SetActive(true);
        }

        if (_hasNext == true)
        {
            // Placeholders start fully transparent and fade to opaque over 0.2 s once the
            // thumbnail callback runs. The fade happens even when the texture is null, leaving the
            // placeholder visible.
            this.UpnextNextThumbnailBg.color = new Color(0.1f, 0.1f, 0.1f, 0f);
            this.UpnextNextThumbnailBg.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
            this.UpnextNextThumbnail.color = new Color(1f, 1f, 1f, 0f);
            this.UpnextNextThumbnail.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
            ContentUtils.GetThumbnailSmallAsync(_NextContentInfo, delegate(Texture2D t)
            {
                if (t != null)
                {
                    this.UpnextNextThumbnailBg.texture = t;
                    this.UpnextNextThumbnail.texture = t;
                }
                this.UpnextNextThumbnailBg.DOFade(1f, 0.2f).SetAutoKill(true);
                this.UpnextNextThumbnail.DOFade(1f, 0.2f).SetAutoKill(true);
            }, true);
        }
        else
        {
            // With no next item, an opaque dark background and white placeholder show at once,
            // with no fade.
            this.UpnextNextThumbnailBg.color = new Color(0.1f, 0.1f, 0.1f, 1f);
            this.UpnextNextThumbnailBg.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
            this.UpnextNextThumbnail.color = Color.white;
            this.UpnextNextThumbnail.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
        }

        // The implicit Unity bool check skips the list when it's unassigned or destroyed. Scroll
        // position 1 puts the list at its top, and the analytics event is sent only while the
        // panel is active in the hierarchy.
        if ((bool)UpnextRecommendList)
        {
            UpnextRecommendList.gameObject.SetActive(true);
            UpnextRecommendList.Open(Singleton<PlaylistManager>.Instance.RecommendVideoList);
            UpnextRecommendList.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
            if (gameObject.activeInHierarchy)
            {
                EventMoreVideosShow eventMoreVideosShow = new EventMoreVideosShow();
                App.PlatformServiceSDK.NativeVeeREvent(eventMoreVideosShow.event_name, FastJson.Serialize(eventMoreVideosShow));
            }
        }
    }

    public void CloseUpNext()
    {
        UpnextGroup.gameObject.SetActive(false);
    }

    public void OnResolutionChanged(int resolution)
    {
        // -2 hides the selector, values from 0 up select that resolution in the panel, and other
        // negatives are ignored.
        if (resolution == -2)
        {
            BtnResolutionSelect.gameObject.SetActive(false);
        }
        else if (resolution >= 0)
        {
            ResolutionSelectPanel.OnResolutionSelected(resolution);
        }
    }

    public void OnNextCanceled()
    {
        // Setting the session flag stops UpdateUpNext from counting, and resetting the timer keeps
        // the text from resuming mid-count.
        AppExpressSession.bCancelAutoUpnext = true;
        this._AutoPlayNextTimer = 0f;
        UpnextAutoNextProgressImage.gameObject.SetActive(false);
        UpnextCancelGroup.gameObject.SetActive(false);
    }

    public override void OnBeforeBackToNative()
    {
        CloseUpNext();
        BtnRecenter.gameObject.SetActive(false);
        BtnScreenshot.gameObject.SetActive(false);
    }

    private void HandleOnVideoStartBufferingMessage()
    {
        LoadingIcon.gameObject.SetActive(true);
    }

    private void HandleOnVideoFinishBufferingMessage()
    {
        LoadingIcon.gameObject.SetActive(false);
        PlayerManager.EPlayerManagerState state = Singleton<PlayerManager>.Instance.CurrentPlayerManagerState;
        // The progress bar is redrawn only while the player manager is in the video or experience
        // state.
        if (state == PlayerManager.EPlayerManagerState.PlayVideo || state == PlayerManager.EPlayerManagerState.PlayExperience)
        {
            ProgressBarPart.Express();
        }
    }

    private void HandleOnVideoEndMessage()
    {
        // On the end message, the play/pause/replay part is disabled; the up-next popup opens
        // later, when polling sees End.
        PlayPauseReplayPart.SetAsDisable();
    }

    public void StaBtn_SelectResolution()
    {
        ResolutionSelectPanel.Open(null);
    }

    // Point Screenshot button
    public void StaBtn_ScreenShot()
    {
        // The main UI is closed before the screenshot popup opens, since CanOpenMainUI refuses to
        // reopen it while the popup is open.
        this.CheckCloseMainUI(true, true);
        ScreenShotPopup.ScreenshotShare();
    }

    public void StaBtn_CloseScreenshot()
    {
        ScreenShotPopup.Close();
        // Closing the popup first lets CanOpenMainUI pass when the main UI is reopened.
        this.CheckOpenMainUI(false, true);
    }

    // Point Save Pano
    public void StaBtn_SavePano()
    {
        ScreenShotPopup.Save360Screenshot();
    }

    public void StaBtn_UpNextPlayNext()
    {
        CloseUpNext();
        // Manual advance passes true to PlayNextContent, while the countdown in UpdateUpNext
        // passes false.
        MonoSingleton<PlayerListManager>.Instance.PlayNextContent(true);
    }

    public void StaBtn_CancelUpnext()
    {
        this.OnNextCanceled();
    }

    public void StaBtn_UpnextReplay()
    {
        CloseUpNext();
        // Closing up-next before replaying keeps the popup from covering the restarted video; the
        // next poll sees the new state and redraws the controls.
        Singleton<PlayerManager>.Instance.VideoCtrl.Replay();
    }
}
