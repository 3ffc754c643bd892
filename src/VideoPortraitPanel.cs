/*
 * Drives a 2D overlay panel for video playback. Each PanelUpdate polls the player's media state,
 * and only when it differs from the cached _CurrentMediaState does it re-apply the top bar,
 * progress bar, replay, view-mode and recenter layout for that state. InternalLoad and
 * OnPlayingBegin call ExpressAuto to refresh every section for the current content. When the state
 * reaches End, an up-next popup opens and UpdateUpNext runs a six-second countdown that plays the
 * next item unless AppExpressSession.bCancelAutoUpnext is set. Messages registered in InternalInit
 * toggle the loading icon on buffering and disable the play/pause/replay part when the video ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using VeerYeast;

public class VideoPortraitPanel : UI2DPanel
{
	[Header("Upnext")]
	[ObjectBinder("bind_UpnextPopupRoot")]
	public CanvasGroup UpnextGroup;
	[ObjectBinder("bind_UpnextRecommendList")]
	public SceneVideoListEnhanced UpnextRecommendList;
	[ObjectBinder("bind_NextContentThumnailBg")]
	public RawImage UpnextNextThumbnailBg;
	[ObjectBinder("bind_NextContentThumnail")]
	public RawImage UpnextNextThumbnail;
	[ObjectBinder("bind_UpnextCancelGroup")]
	public GameObject UpnextCancelGroup;
	[ObjectBinder("bind_UpnextAutoPlayProgress")]
	public Slider UpnextAutoNextProgressImage;
	[ObjectBinder("bind_UpnextContentTimerText")]
	public Text UpnextAutoNextProgressText;
	[ObjectBinder("bind_lt_all_played_text")]
	public GameObject UpnextNoNextText;
	[ObjectBinder("bind_NextContentTitleText")]
	public Text NextTitle;
	/// <summary>
	/// Seconds counted toward auto-playing the next item. It is reset to 0 when up-next opens, on
	/// cancel, and after auto-play fires.
	/// </summary>
	private float _AutoPlayNextTimer;
	/// <summary>
	/// Set by OpenAndExpressUpNext when a next item exists and cleared once auto-play fires;
	/// UpdateUpNext counts only while it is true.
	/// </summary>
	private bool _bHasNextContent;
	private bool _AutoNextCanceled;

	[Header("Bottom Info")]
	[ObjectBinder("bind_InfoBar")]
	public InfoPanel BottomInfo;
	[ObjectBinderRoot]
	[ObjectBinder("bind_ContentDetail")]
	public ContentDetailView ContentDetail;

	/// <summary>
	/// Last state seen by ExpressAsMediaState, used as a change detector so each per-state layout
	/// runs once per transition. UpdateUpNext, the play/pause logic and drag handling also read it.
	/// </summary>
	private MediaPlayerState _CurrentMediaState = MediaPlayerState.Unknow;
	
	/// <summary>
	/// Converts CurrentContentInfo through ContentUtils.EntityAsVideoInfo on every read, and
	/// returns null when there is no current content.
	/// </summary>
	private VideoInfo _CurrentVideoInfo
	{
		get
		{
			if (this.CurrentContentInfo == null)
			{
				return null;
			}
			return ContentUtils.EntityAsVideoInfo(this.CurrentContentInfo);
		}
	}

	protected override void InternalInit()
	{
		base.InternalInit();
		this.InitRecommandList();
		// The panel starts with the main UI closed, and opening or dragging the bottom info bar
		// closes it again.
		this.CheckCloseMainUI(true, true);
		this.BottomInfo.OnOpenEvent += delegate
		{
			this.CheckCloseMainUI(false, false);
		};
		this.BottomInfo.OnDragEvent += delegate
		{
			this.CheckCloseMainUI(false, false);
		};
		// MessageHubModule routes the player's notifications to these handlers by these string
		// keys, with this panel registered as owner.
		MessageHubModule.Register(this, "ContentPlayerModule_OnVideoStartBuffering", new Action(this.HandleOnVideoStartBufferingMessage));
		MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishBuffering", new Action(this.HandleOnVideoFinishBufferingMessage));
		MessageHubModule.Register(this, "ContentPlayerModule_OnVideoEnd", new Action(this.HandleOnVideoEndMessage));
	}

	private void InitRecommandList()
	{
		// Unity's bool conversion treats an unassigned or destroyed component as false, so the
		// up-next list is optional here and in RefreshRecommandList.
		if (this.UpnextRecommendList)
		{
			this.UpnextRecommendList.Init();
			Singleton<PlaylistManager>.Instance.RegisterRecommendVideoList(this.UpnextRecommendList);
		}
	}

	protected override void InternalLoad()
	{
		// Resetting to Unknow makes the ExpressAsMediaState call inside ExpressAuto see a change,
		// so the layout is applied for the real state even if it equals the state before the load.
		this._CurrentMediaState = MediaPlayerState.Unknow;
		this.CloseUpNext();
		ResolutionSelectPanel.Close();
		SharePopup.Close(true);
		HUDCanvas.Instance.loadingImage.SetActive(false);
		this.ExpressAuto();
		this.CheckOpenMainUI(true, true);
	}

	/// <summary>
	/// ExpressFirst runs first to reset and collapse the info bar. ExpressContentEdit reads
	/// CurrentContentInfo directly, so callers need current content to be set.
	/// </summary>
	public void ExpressAuto()
	{
		this.ExpressFirst();
		this.ProgressBarPart.Express();
		this.ExpressContentInfo();
		this.ExpressRecommandList();
		this.ExpressPrevNextBtn();
		this.ExpressLikeBtn();
		this.ExpressBookmarkBtn();
		this.ExpressFollow();
		this.ExpressAsMediaState();
		this.ExpressResolution();
		this.ExpressContentEdit();
	}

	private void ExpressContentEdit()
	{
		this.BtnContentMore.gameObject.SetActive(this.CurrentContentInfo.bNeedShowEditMenu);
	}

	private void ExpressFirst()
	{
		this.BottomInfo.Reset(false);
		this.BottomInfo.CloseInfoPanel(true);
	}

	private void ExpressResolution()
	{
		if (this._CurrentVideoInfo != null)
		{
			this.ResolutionSelectPanel.Init(this._CurrentVideoInfo.media, PlayerControllerVideo.HighestResolution);
			this.ResolutionSelectPanel.RefreshSelectedResolutionText();
		}
	}

	private void ExpressContentInfo()
	{
		this.ContentDetail.Express(this.CurrentContentInfo);
	}

	private void ExpressRecommandList()
	{
		this.RefreshRecommandList();
	}

	private void ExpressPrevNextBtn()
	{
		this.BtnPlayNext.interactable = MonoSingleton<PlayerListManager>.Instance.HasNextContent();
		this.BtnPlayPrev.interactable = MonoSingleton<PlayerListManager>.Instance.HasPrevContent();
	}

	private void ExpressLikeBtn()
	{
		if (this.LikeButton != null && this.CurrentContentInfo != null)
		{
			this.LikeButton.Express();
		}
	}

	private void ExpressBookmarkBtn()
	{
		if (this.BookmarkButton != null && this.CurrentContentInfo != null)
		{
			this.BookmarkButton.Express();
		}
	}
	
	private void ExpressFollow()
	{
		// Any exception from expressing the follow button, including one from a null
		// CurrentContentInfo, is swallowed so the remaining steps of ExpressAuto still run.
		try
		{
			this.FollowButton.Express(this.CurrentContentInfo.User);
		}
		catch
		{
		}
	}

	private void ExpressAsMediaState()
	{
		// Polled every frame, it returns early when the state is unchanged, so each per-state
		// method runs once per transition rather than every frame. Unknow has no branch and only
		// updates the cache.
		MediaPlayerState currentState = Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState();
		if (currentState == this._CurrentMediaState)
		{
			return;
		}
		BelnoRex.Log("ExpressAsMediaState change from " + this._CurrentMediaState + " to " + currentState);
		this._CurrentMediaState = currentState;
		if (currentState == MediaPlayerState.NotReady)
		{
			this.ExpressAsMediaStateNotReady();
		}
		else if (currentState == MediaPlayerState.Ready)
		{
			this.ExpressAsMediaStateReady();
		}
		else if (currentState == MediaPlayerState.Stopped)
		{
			this.ExpressAsMediaStateStopped();
		}
		else if (currentState == MediaPlayerState.Playing)
		{
			this.ExpressAsMediaStatePlaying();
		}
		else if (currentState == MediaPlayerState.Paused)
		{
			this.ExpressAsMediaStatePaused();
		}
		else if (currentState == MediaPlayerState.Error)
		{
			this.ExpressAsMediaStateError();
		}
		else if (currentState == MediaPlayerState.End)
		{
			this.ExpressAsMediaStateEnd();
		}
	}

	private void ExpressAsMediaStateNotReady()
	{
		bool bChangingResolution = Singleton<PlayerManager>.Instance.VideoCtrl.IsChangingResolution();
		// During a resolution change the top bar and recenter button keep their current
		// visibility; otherwise both are hidden.
		if (!bChangingResolution)
		{
			this.TopBarActionBtnRoot.SetActive(false);
			this.BtnRecenter.gameObject.SetActive(false);
		}
		this.ResolutionSelectPanel.gameObject.SetActive(false);
		this.ContentProgressBar.gameObject.SetActive(false);
		this.ExpressPrevNextBtn();
		this.BtnReplay.gameObject.SetActive(false);
		this.BtnViewMode.gameObject.SetActive(true);
	}

	private void ExpressAsMediaStateReady()
	{
		this.TopBarActionBtnRoot.SetActive(true);
		this.BtnReplay.gameObject.SetActive(false);
		this.BtnViewMode.gameObject.SetActive(true);
	}

	private void ExpressAsMediaStatePlaying()
	{
		this.ContentProgressBar.gameObject.SetActive(true);
		this.ExpressPrevNextBtn();
		this.BtnReplay.gameObject.SetActive(false);
		// Index -2 hides the resolution button, matching the -2 case in OnResolutionChanged.
		if (Singleton<PlayerManager>.Instance.VideoCtrl.CurrentResolutionIndex != -2)
		{
			this.BtnResolutionSelect.gameObject.SetActive(true);
		}
		else
		{
			this.BtnResolutionSelect.gameObject.SetActive(false);
		}
		this.TopBarActionBtnRoot.SetActive(true);
		this.BtnViewMode.gameObject.SetActive(true);
		this.BtnRecenter.gameObject.SetActive(true);
	}

	private void ExpressAsMediaStatePaused()
	{
		this.TopBarActionBtnRoot.SetActive(true);
		this.BtnReplay.gameObject.SetActive(false);
	}

	private void ExpressAsMediaStateStopped()
	{
		this.TopBarActionBtnRoot.SetActive(false);
		this.ContentProgressBar.gameObject.SetActive(false);
	}

	private void ExpressAsMediaStateEnd()
	{
		// Zeroes the main-UI auto-close timer and hides the playback controls. It then opens the
		// up-next popup, whose countdown UpdateUpNext advances.
		this._AutoCloseMainUITimer = 0f;
		this.ContentProgressBar.gameObject.SetActive(false);
		ResolutionSelectPanel.Close();
		this.TopBarActionBtnRoot.SetActive(false);
		this.BtnRecenter.gameObject.SetActive(false);
		this.BtnViewMode.gameObject.SetActive(false);
		this.OpenAndExpressUpNext();
	}

	private void ExpressAsMediaStateError()
	{
		this.ContentProgressBar.gameObject.SetActive(false);
		this.TopBarActionBtnRoot.SetActive(false);
		this.BtnViewMode.gameObject.SetActive(false);
		this.BtnRecenter.gameObject.SetActive(false);
		int errorCode = Singleton<PlayerManager>.Instance.VideoCtrl.GetErrorCode();
		// Codes 10000 and 10001 show the replay button and 10099 hides it; any other code leaves
		// it as it was.
		if (errorCode == 10000 || errorCode == 10001)
		{
			this.BtnReplay.gameObject.SetActive(true);
		}
		else if (errorCode == 10099)
		{
			this.BtnReplay.gameObject.SetActive(false);
		}
		// Disables any alpha tween on the main root and pins it fully visible and clickable.
		// Because CanCloseMainUI refuses to close while in Error, the controls stay on screen.
		TweenCGAlpha component = this.MainRootCanvasGroup.GetComponent<TweenCGAlpha>();
		if (component != null)
		{
			component.enabled = false;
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
		// The state is refreshed first so the progress bar, play/pause and up-next steps below
		// read this frame's state.
		this.ExpressAsMediaState();
		this.ProgressBarPart.UpdateProgressBar();
		this.OnUpdateExpressPlayPauseLoading();
		this.UpdateUpNext();
	}

	private void UpdateUpNext()
	{
		if (this._CurrentMediaState != MediaPlayerState.End)
		{
			return;
		}
		// Counts only when a next item exists and the session has not opted out of auto-next.
		if (this._bHasNextContent && !AppExpressSession.bCancelAutoUpnext)
		{
			this._AutoPlayNextTimer += Time.deltaTime;
			// Worked example: at 3 s the ratio is 0.5 and SmoothStep returns 0.5; at 1.5 s the
			// ratio is 0.25 and 3t²−2t³ gives about 0.156, so the bar eases in and out.
			this.UpnextAutoNextProgressImage.value = Mathf.SmoothStep(0f, 1f, this._AutoPlayNextTimer / 6f);
			// Clearing _bHasNextContent stops further counting, so PlayNextContent(false) is
			// requested once per popup opening.
			if (this._AutoPlayNextTimer >= 6f)
			{
				this._AutoPlayNextTimer = 0f;
				this._bHasNextContent = false;
				this.CloseUpNext();
				MonoSingleton<PlayerListManager>.Instance.PlayNextContent(false);
			}
			// Whole seconds remaining, rounded down; for example, at 2.4 s this shows 3 followed
			// by the localized suffix.
			this.UpnextAutoNextProgressText.text = Mathf.FloorToInt(6f - this._AutoPlayNextTimer).ToString() + LocalizationModule.GetLocalizedString("lt_auto_play_next", "UNKNOW");
		}
	}

	protected override bool IsDragRotationBiasEnabled()
	{
		// Drag rotation bias is off at End and while the resolution panel, the share popup or the
		// bottom info panel is open.
		return base.IsDragRotationBiasEnabled() && this._CurrentMediaState != MediaPlayerState.End && !ResolutionSelectPanel.bIsOpened && !SharePopup.bIsOpen && !this.BottomInfo.IsOpened();
	}

	protected override void OnEndPressingRegardAsClickNothing()
	{
		base.OnEndPressingRegardAsClickNothing();
		// A tap on empty space collapses the info panel only when it is retractable.
		// OpenAndExpressUpNext clears bCanRetract, so the up-next recommendations stay shown.
		if (this.BottomInfo.bCanRetract)
		{
			this.BottomInfo.CloseInfoPanel(false);
		}
	}

	private void OnUpdateExpressPlayPauseLoading()
	{
		// Both buttons are hidden first and each branch enables at most one, so play and pause
		// never show together.
		this.BtnPlay.gameObject.SetActive(false);
		this.BtnPause.gameObject.SetActive(false);
		bool bBuffering = Singleton<PlayerManager>.Instance.VideoCtrl.GetIsBuffering();
		// Buffering shows the loading icon ahead of the per-state layout, except while paused, at
		// End, or when the share popup is open.
		if (bBuffering && !SharePopup.bIsOpen && this._CurrentMediaState != MediaPlayerState.Paused && this._CurrentMediaState != MediaPlayerState.End)
		{
			this.LoadingIcon.SetActive(true);
			return;
		}
		if (this._CurrentMediaState == MediaPlayerState.Unknow)
		{
			this.LoadingIcon.SetActive(true);
		}
		else if (this._CurrentMediaState == MediaPlayerState.NotReady)
		{
			this.LoadingIcon.SetActive(true);
		}
		else if (this._CurrentMediaState == MediaPlayerState.Ready)
		{
			this.LoadingIcon.SetActive(false);
			this.BtnPlay.gameObject.SetActive(true);
		}
		else if (this._CurrentMediaState == MediaPlayerState.End)
		{
			this.LoadingIcon.SetActive(false);
		}
		else if (this._CurrentMediaState == MediaPlayerState.Playing)
		{
			this.LoadingIcon.SetActive(false);
			this.BtnPause.gameObject.SetActive(true);
		}
		else if (this._CurrentMediaState == MediaPlayerState.Paused)
		{
			this.LoadingIcon.SetActive(false);
			this.BtnPlay.gameObject.SetActive(true);
		}
		else if (this._CurrentMediaState == MediaPlayerState.Stopped)
		{
			this.LoadingIcon.SetActive(false);
			this.BtnPlay.gameObject.SetActive(true);
		}
		else if (this._CurrentMediaState == MediaPlayerState.Error)
		{
			this.LoadingIcon.SetActive(false);
			int errorCode = Singleton<PlayerManager>.Instance.VideoCtrl.GetErrorCode();
			// Only error code 10099 offers the play button; the loading icon is off for every
			// error.
			if (errorCode == 10099)
			{
				this.BtnPlay.gameObject.SetActive(true);
			}
		}
	}

	public override void PanelLateUpdate()
	{
	}

	public override bool CanOpenMainUI()
	{
		if (SharePopup.bIsOpen)
		{
			return false;
		}
		return true;
	}

	public override bool CanCloseMainUI()
	{
		// Keeps the UI open while in Error, and while onboarding is active and does not allow
		// hiding the 2D UI.
		if (this._CurrentMediaState == MediaPlayerState.Error)
		{
			return false;
		}
		if (MonoSingleton<OnBoardingManager>.Instance.bEffective && !MonoSingleton<OnBoardingManager>.Instance.CanHide2DUI())
		{
			return false;
		}
		return true;
	}

	public override void OnPlayingBeforeBegin()
	{
		this.ContentProgressBar.gameObject.SetActive(false);
		this.CloseUpNext();
		SharePopup.Close(true);
	}

	public override void OnPlayingBegin()
	{
		this.ExpressAuto();
	}

	private void RefreshRecommandList()
	{
		if (this.UpnextRecommendList)
		{
			this.UpnextRecommendList.gameObject.SetActive(true);
			// Rebinds the list to PlaylistManager's current recommendations and scrolls to the
			// top; a verticalNormalizedPosition of 1 is the top in a ScrollRect.
			this.UpnextRecommendList.Open(Singleton<PlaylistManager>.Instance.RecommendVideoList);
			this.UpnextRecommendList.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		}
	}

	public void OpenAndExpressUpNext()
	{
		// Closes the main UI and the share popup, then fills the popup from the next content
		// reported by ContentPlayerModule's PlayerListManager.
		this.CheckCloseMainUI(true, true);
		SharePopup.Close(true);
		ContentInfo nextContent = Singleton<ContentPlayerModule>.Instance.PlayerListManager.GetNextContent();
		bool bHasNext = nextContent != null;
		this.UpnextGroup.gameObject.SetActive(true);
		if (bHasNext)
		{
			this._bHasNextContent = true;
			this._AutoPlayNextTimer = 0f;
			// The countdown bar and cancel group appear only when the session has not cancelled
			// auto-next.
			this.UpnextAutoNextProgressImage.gameObject.SetActive(!AppExpressSession.bCancelAutoUpnext);
			this.UpnextCancelGroup.gameObject.SetActive(!AppExpressSession.bCancelAutoUpnext);
			this.NextTitle.gameObject.SetActive(true);
			this.NextTitle.text = nextContent.Name;
			this.UpnextNoNextText.SetActive(false);
		}
		else
		{
			this._bHasNextContent = false;
			// With nothing next, the session-wide cancel flag is set as well as _bHasNextContent
			// being cleared, and later up-next openings also read that flag.
			AppExpressSession.bCancelAutoUpnext = true;
			this.UpnextAutoNextProgressImage.gameObject.SetActive(false);
			this.UpnextCancelGroup.gameObject.SetActive(false);
			this.NextTitle.gameObject.SetActive(true);
			this.NextTitle.text = LocalizationModule.GetLocalizedString("lt_no_next_content", "UNKNOW");
			this.UpnextNoNextText.SetActive(true);
		}
		if (bHasNext)
		{
			// Both thumbnails start transparent on the placeholder. The async callback swaps in
			// the texture if one arrived and fades both in over 0.2 s, even on a null result, so
			// the placeholder still appears.
			this.UpnextNextThumbnailBg.color = new Color(0.1f, 0.1f, 0.1f, 0f);
			this.UpnextNextThumbnailBg.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
			this.UpnextNextThumbnail.color = new Color(1f, 1f, 1f, 0f);
			this.UpnextNextThumbnail.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
			ContentUtils.GetThumbnailSmallAsync(nextContent, delegate(Texture2D t)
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
			// Without a next item, the opaque dark background and white placeholder are shown at
			// once, with no fade.
			this.UpnextNextThumbnailBg.color = new Color(0.1f, 0.1f, 0.1f, 1f);
			this.UpnextNextThumbnailBg.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
			this.UpnextNextThumbnail.color = Color.white;
			this.UpnextNextThumbnail.texture = MonoSingleton<AppHierarchy>.Instance.PlaceholderTexture;
		}
		this.RefreshRecommandList();
		// Locks the info bar open on its recommendations; OnEndPressingRegardAsClickNothing will
		// not collapse it while bCanRetract is false.
		this.BottomInfo.bCanRetract = false;
		this.BottomInfo.ShowRecommend();
		this.BottomInfo.DisableBlur();
	}

	public void CloseUpNext()
	{
		this.UpnextGroup.gameObject.SetActive(false);
	}

	public void OnResolutionChanged(int resolution)
	{
		// -2 hides the selector button, non-negative indices are forwarded to the resolution
		// panel, and other negative values are ignored.
		if (resolution == -2)
		{
			this.BtnResolutionSelect.gameObject.SetActive(false);
		}
		else if (resolution >= 0)
		{
			this.ResolutionSelectPanel.OnResolutionSelected(resolution);
		}
	}

	public void OnNextCanceled()
	{
		// The flag lives on AppExpressSession, so this cancels auto-next for the session rather
		// than only for this popup.
		AppExpressSession.bCancelAutoUpnext = true;
		this._AutoPlayNextTimer = 0f;
		this.UpnextAutoNextProgressImage.gameObject.SetActive(false);
		this.UpnextCancelGroup.gameObject.SetActive(false);
	}

	public override void OnBeforeBackToNative()
	{
		this.CloseUpNext();
		this.BtnRecenter.gameObject.SetActive(false);
	}

	private void HandleOnVideoStartBufferingMessage()
	{
		this.LoadingIcon.gameObject.SetActive(true);
	}

	private void HandleOnVideoFinishBufferingMessage()
	{
		this.LoadingIcon.gameObject.SetActive(false);
		PlayerManager.EPlayerManagerState state = Singleton<PlayerManager>.Instance.CurrentPlayerManagerState;
		// The progress bar is re-expressed only while the player manager is playing a video or an
		// experience.
		if (state == PlayerManager.EPlayerManagerState.PlayVideo || state == PlayerManager.EPlayerManagerState.PlayExperience)
		{
			this.ProgressBarPart.Express();
		}
	}

	private void HandleOnVideoEndMessage()
	{
		this.PlayPauseReplayPart.SetAsDisable();
	}

	public void StaBtn_SelectResolution()
	{
		this.ResolutionSelectPanel.Open(null);
	}

	public void StaBtn_UpNextPlayNext()
	{
		this.CloseUpNext();
		// A manual play-next passes true, whereas the auto-play in UpdateUpNext passes false.
		MonoSingleton<PlayerListManager>.Instance.PlayNextContent(true);
	}

	public void StaBtn_CancelUpnext()
	{
		this.OnNextCanceled();
	}

	public void StaBtn_UpnextReplay()
	{
		// Closes the popup before asking the video controller to replay, so the popup does not
		// stay over the restarted video.
		this.CloseUpNext();
		Singleton<PlayerManager>.Instance.VideoCtrl.Replay();
	}
}
