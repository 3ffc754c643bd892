/*
 * Runs the landscape 2D overlay for an experience. InternalInit hides the main UI, sends
 * scene-list picks to PlayerControllerExperience.GotoScene and subscribes handlers to player and
 * experience messages through MessageHubModule. InternalLoad and OnPlayingBegin run ExpressAuto,
 * which rebuilds the title, play/pause, progress bar, like and bookmark buttons and scene list
 * from the current content. PanelUpdate then moves the progress bar and scene highlight every
 * frame. Buffering messages show and hide the loading icon, and _HasVideoEnded links the video-end
 * and buffering handlers to the resolution button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using ZendeBex;

public class ExperienceLandscapePanel : UI2DPanel
{
	[Header("Experience")]
	[ObjectBinder("bind_SceneSelectionScrollView", false)]
	public SceneSelectionScrollView SceneSelectionScrollView;

	/// <summary>
	/// Null when no content is set, so ExpressResolution skips Init; otherwise it is whatever
	/// ExperienceSceneAdmin returns for the current video pano, which ExpressResolution still
	/// checks for null.
	/// </summary>
	private VeerAssetImmersiveVideo _CurrentVideoComp
	{
		get
		{
			if (CurrentContentInfo == null)
				return null;

			return ExperienceSceneAdmin.Instance.GetCurrentVideoPanoInfo();
		}
	}

	/// <summary>
	/// Set by ExpressVideoEnd and cleared at each buffering start; while true,
	/// StaBtn_SelectResolution will not open the resolution panel.
	/// </summary>
	private bool _HasVideoEnded = false;

	/// <summary>
	/// 回呼功能(Coroutine)
	/// </summary>
	public delegate void CoroutineCallBack();

	/// <summary>
	/// Seconds to wait before showing the loading icon while the environment is dimmed; a buffer
	/// that ends sooner never shows it, because the finish handler stops the coroutine.
	/// </summary>
	public float _CallBackDelay = 1.5f;

	#region Override
	/// <summary>
	/// Several messages feed more than one handler here: OnExperienceVideoEnd reaches
	/// HandleOnExperienceVideoEndMessage, PlayPauseReplayPart.SetAsReplay and ExpressVideoEnd, and
	/// OnVideoFinishBuffering reaches both the buffering handler and ExpressResolution.
	/// </summary>
	protected override void InternalInit()
	{
		base.InternalInit();

		// The main UI starts hidden; InternalLoad asks to open it again once the content has been
		// expressed.
		CheckCloseMainUI(true, true);

		InitSceneSelectionScrollView();

        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoStartBuffering", HandleOnVideoStartBufferingMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishBuffering", HandleOnVideoFinishBufferingMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnExperienceVideoEnd", HandleOnExperienceVideoEndMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishBuffering", ExpressResolution);


        MessageHubModule.Register(this, "ContentPlayerModule_OnPhotoPanoPlayEnd", HandleOnPanoPhotoEndMessage);
		MessageHubModule.Register(this, "ContentPlayerModule_OnPhotoPanoBeginPlay", HandleOnPanoPhotoPlayMessage);

		MessageHubModule.Register(this, "ExperienceMessage_OnExperienceSimpleInfoLoaded", HandleOnExperienceSimpleInfoLoaded);
		MessageHubModule.Register(this, "ExperienceMessage_OnEndLoadScene", HandleOnEndLoadSceneMessage);
		MessageHubModule.Register(this, "ExperienceMessage_OnExperienceSimpleInfoLoaded", ExpressAsMediaStatePlaying);
		MessageHubModule.Register(this, "ExperienceMessage_OnEndLoadScene", ExpressResolution);

		// A resolution change only redraws the play/pause/replay control.
		MessageHubModule.Register(this, "ContentPlayerModule_OnVideoStartChangingResolution", PlayPauseReplayPart.Express);
		MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishChangingResolution", PlayPauseReplayPart.Express);

		MessageHubModule.Register(this, "ContentPlayerModule_OnExperienceVideoEnd", PlayPauseReplayPart.SetAsReplay);
		MessageHubModule.Register(this, "ContentPlayerModule_OnExperienceVideoEnd", ExpressVideoEnd);

		// At the end of an experience the progress bar is hidden if its info sets bHideTimeLine.
		MessageHubModule.Register(this, "ExperienceMessage_OnEndPlayExperience", CheckHideTimeLine);
	}

	/// <summary>
	/// A panorama photo ends through its own message, so this handler moves the shared timeline to
	/// its end state before redrawing the play/pause/replay control.
	/// </summary>
	void HandleOnPanoPhotoEndMessage()
	{
		ExperienceSceneAdmin.Instance.Timeline.SetStateEnd();
		PlayPauseReplayPart.Express();
	}

	void HandleOnPanoPhotoPlayMessage()
	{
		ExperienceSceneAdmin.Instance.Timeline.SetStatePlay();
		PlayPauseReplayPart.Express();
	}

	/// <summary>
	/// Picking a scene jumps the experience to that scene's uid; the highlighted entry is set again
	/// every frame by UpdateSceneSelectScroll.
	/// </summary>
	private void InitSceneSelectionScrollView()
	{
		SceneSelectionScrollView.ActionOnSelectScene = 
			
			(string sceneUid) =>
		{
			PlayerControllerExperience.Instance.GotoScene(sceneUid);
		};
	}

	/// <summary>
	/// The share popup is closed first, because CanOpenMainUI refuses while it is open and the
	/// reopen request at the end would otherwise fail.
	/// </summary>
	protected override void InternalLoad()
	{
		SharePopup.Close(immediate: true);
		HUDCanvas.Instance.loadingImage.SetActive(false);

		ExpressAuto();

		CheckOpenMainUI(true, true);
	}

	/// <summary>
	/// Rebuilds every visible part from the current content; the scene list is built from
	/// CurrentExperienceSimpleInfo, which HandleOnExperienceSimpleInfoLoaded applies again if that
	/// info arrives later.
	/// </summary>
	public void ExpressAuto()
	{
		ExpressFirst();
		PlayPauseReplayPart.Express();
		ProgressBarPart.Express();
		ExpressLikeBtn();
		ExpressBookmarkBtn();
		ExpressContentEdit();
		SceneSelectionScrollView.Init(PlayerControllerExperience.CurrentExperienceSimpleInfo);
	}

	/// <summary>
	/// If no experience info is loaded the access throws and the catch swallows it, leaving the
	/// progress bar as it is.
	/// </summary>
	private void CheckHideTimeLine()
	{
		try
		{
			if (PlayerControllerExperience.CurrentExperienceSimpleInfo.bHideTimeLine)
			{
				ContentProgressBar.gameObject.SetActive(false);
			}
		}
		catch { }
	}

	private void ExpressContentEdit()
	{
		//發佈內容,進入遊戲才會出現
		BtnContentMore.gameObject.SetActive(false);
	}

	/// <summary>
	/// With no content set the previous title stays on screen.
	/// </summary>
	private void ExpressFirst()
	{
		if(CurrentContentInfo != null)
		{
			CurrentTitle.text = CurrentContentInfo.Name;
		}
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

    

    protected override void InternalCache()
	{
	}

	/// <summary>
	/// Runs every frame, so the scene highlight follows a scene change made by any route, not only
	/// by a tap in the list.
	/// </summary>
	public override void PanelUpdate()
	{
		base.PanelUpdate();

		ProgressBarPart.UpdateProgressBar();
		UpdateSceneSelectScroll();
    }

	void UpdateSceneSelectScroll()
	{
		SceneSelectionScrollView.SetSelectedIndex(PlayerControllerExperience.Instance.GetCurrentSceneIndex());
	}

	public override void PanelLateUpdate()
	{

	}

	/// <summary>
	/// Drag rotation needs both the base panel's permission and a closed share popup.
	/// </summary>
	protected override bool IsDragRotationBiasEnabled()
	{
		//基本面板拖曳開關
		if (!base.IsDragRotationBiasEnabled())
		{
			return false;
		}

		if (! SharePopup.bIsOpen) {
				return true;
		}
		return false;
	}

	/// <summary>
	/// An empty tap closes an open card and stops there, so one tap closes one card at most.
	/// </summary>
	protected override void OnEndPressingRegardAsClickNothing()
	{
		base.OnEndPressingRegardAsClickNothing();

		if (CardObject.IsAnyCardOpen)
		{
			CardObject.CheckCloseCurrentCard();
			return;
		}
	}
	#endregion Override

	public override bool CanOpenMainUI()
	{
		if (SharePopup.bIsOpen) //是否處於分享界面
			return false;

		return true;
	}

	/// <summary>
	/// During onboarding the 2D UI may be hidden only when the onboarding manager allows it;
	/// outside onboarding hiding is always allowed.
	/// </summary>
	public override bool CanCloseMainUI()
	{
		if (OnBoardingManager.Instance.bEffective && !OnBoardingManager.Instance.CanHide2DUI())
			return false;

		return true;
	}

	/// <summary>
	/// Closes the share popup without animation before the next content starts.
	/// </summary>
	public override void OnPlayingBeforeBegin()
	{
		SharePopup.Close(immediate: true);
	}

	public override void OnPlayingBegin()
	{
		ExpressAuto ();
	}

	public override void OnBeforeBackToNative()
	{
	}

	private void HandleOnExperienceSimpleInfoLoaded()
	{
		SceneSelectionScrollView.Init(PlayerControllerExperience.CurrentExperienceSimpleInfo);
	}

	#region Coroutine
	/// <summary>
	/// 延遲執行(無參數、不帶回傳值)
	/// </summary>
	IEnumerator DelayInvoke(float delay , CoroutineCallBack callBack)
	{
		// The callback runs only if StopAllCoroutines does not cancel the coroutine first, as both
		// buffering handlers may do.
		yield return new WaitForSeconds(delay);
		callBack();
	}
	#endregion Coroutine

	#region Representation
	void HandleOnVideoStartBufferingMessage()
	{
		// Each new buffer clears the end flag, so resolution selection works again after a replay.
		_HasVideoEnded = false;
		if (PlayerControllerExperience.Instance.bEnvitonmentDimmed)
		{
			// StartCoroutine cannot run on an inactive GameObject, so in that case no icon is
			// scheduled at all.
			if (this.gameObject.activeSelf)
			{
				// Cancels any delayed show still pending, so at most one is queued.
				StopAllCoroutines();
				StartCoroutine(DelayInvoke(_CallBackDelay, () => {
					this.LoadingIcon.gameObject.SetActive(true);
				}));
			}
		}
		else
		{
			this.LoadingIcon.gameObject.SetActive(true);
		}
    }

	void HandleOnVideoFinishBufferingMessage()
	{
		// Stops the delayed show before hiding the icon, so an icon scheduled during a short
		// buffer cannot appear after buffering has ended.
		StopAllCoroutines();

		this.LoadingIcon.gameObject.SetActive(false);
		PlayerManager.EPlayerManagerState _VideoState = PlayerManager.Instance.CurrentPlayerManagerState;

        // The progress bar is redrawn only while the player manager is in its PlayExperience
        // state.
        if (_VideoState == PlayerManager.EPlayerManagerState.PlayExperience)
		{
			ProgressBarPart.Express();
		}
	}

	void HandleOnExperienceVideoEndMessage()
	{
		PlayPauseReplayPart.Express();
	}

	void HandleOnEndLoadSceneMessage()
	{
		ProgressBarPart.Express();
		PlayPauseReplayPart.Express();
    }

    public void StaBtn_UpNextPlayNext()
    {
        PlayerListManager.Instance.PlayNextContent(true);
    }

    public void StaBtn_UpnextReplay()
    {
        PlayerManager.Instance.VideoCtrl.Replay();
    }

    /// <summary>
    /// Shows the progress bar unless the experience info asks to hide the timeline; missing info
    /// counts as not hiding. Replay is hidden, and the resolution button is shown only when the
    /// "low" entry of the current video has a resolution other than -1. If that lookup throws, the
    /// button keeps its previous state. The top-bar buttons are shown in every case.
    /// </summary>
    public void ExpressAsMediaStatePlaying()
	{
        try
        {
            if (PlayerControllerExperience.CurrentExperienceSimpleInfo == null || !PlayerControllerExperience.CurrentExperienceSimpleInfo.bHideTimeLine)
            {
                ContentProgressBar.gameObject.SetActive(true);
            }
        }
		catch {
			BelnoRex.Log("CurrentExperienceSimpleInfo missing");
		}
		BtnReplay.gameObject.SetActive(false);//收回重播功能

		try
		{
			if (ExperienceSceneAdmin.Instance.GetCurrentVideoPanoInfo().GetPlayVideoInfo("low").resolution != -1)
			{
				BtnResolutionSelect.gameObject.SetActive(true);
			}
			else
			{
				BtnResolutionSelect.gameObject.SetActive(false);
			}
		}
		catch
		{
		}

		TopBarActionBtnRoot.SetActive(true);//顯示日誌列的右邊三顆按鈕
		BtnViewMode.gameObject.SetActive(true);//顯示螢幕模式按鈕
		BtnRecenter.gameObject.SetActive(true);//顯示重新取景鍵
    }

    #region Resolution
    /// <summary>
    /// Runs after buffering and after each scene load. It gives the list the current video's URL
    /// list and PlayerControllerVideo.HighestResolution, then refreshes the label even when there
    /// is no video.
    /// </summary>
    void ExpressResolution()
	{
		if(_CurrentVideoComp != null)
		{
			ResolutionSelectPanel.Init(_CurrentVideoComp.VideoUrlInfoList, PlayerControllerVideo.HighestResolution);
		}
		ResolutionSelectPanel.RefreshSelectedResolutionText(true);
	}

	/// <summary>
	/// Does nothing unless the current scene is a video pano whose video has not ended since the
	/// last buffering start.
	/// </summary>
	public void StaBtn_SelectResolution()
	{
		if(!ExperienceSceneAdmin.Instance.IsVideoPanoExperience() || _HasVideoEnded)
		{
			return;
		}
		ResolutionSelectPanel.Open(null);
	}

	public void ExpressVideoEnd()
	{
		try
		{
			// The flag is set before the label refresh, so the picker stays blocked even if the
			// refresh throws.
			_HasVideoEnded = true;
			ResolutionSelectPanel.RefreshSelectedResolutionTextAsVideoEnd(true);
		}
		catch
		{
			BelnoRex.LogWarning("Experience video end extremely.....");
		}
	}
	#endregion Resolution
    #endregion Representation
    /// <summary>
    /// Like, bookmark and collection are switched through their ExpressButton components. A throw
    /// inside that block skips the rest of the block, is logged, and the playback controls after it
    /// are still disabled.
    /// </summary>
    public void DisableUIElements()
    {
        /**
         * 控制項Interactable = false（不可用的狀態）
            1.清晰度切換
            2.分享、右上角的按鈕
            3.like、bookmark、collection按鈕
            4.播放、暫停、重播、上一部、下一部按鈕
            5.進度條旁邊的重心
            6.進度條拖曳
         */

        BtnResolutionSelect.interactable = false;
        BtnShare.interactable = false;
        BtnContentMore.interactable = false; 

        try
        {
             LikeButton.GetComponent<ExpressButton>().interactable = false;
             BookmarkButton.GetComponent<ExpressButton>().interactable = false;
             AddCollectionButton.GetComponent<ExpressButton>().interactable = false;
        }
        catch (Exception e)
        {
            BelnoRex.LogWarning("get express button error: " + e.Message + e.StackTrace);
        }

        BtnPlay.interactable = false;
        BtnPause.interactable = false;
        BtnReplay.interactable = false;
        BtnPlayNext.interactable = false;
        BtnPlayPrev.interactable = false;
        BtnRecenter.interactable = false;
        ContentProgressBar.ProgressBarSlider.interactable = false;

    }

    /// <summary>
    /// Reverses DisableUIElements, except that resolution, play and pause are re-enabled only when
    /// InteractBtnResolutionAndPlayPauseInContentPlayerPanel is set; otherwise they keep their
    /// current state.
    /// </summary>
    public void AvailableUIElements()
    {
        if (PlayerControllerExperience.Instance.InteractBtnResolutionAndPlayPauseInContentPlayerPanel)
        {
            BtnResolutionSelect.interactable = true;
        }
        BtnShare.interactable = true;
        BtnContentMore.interactable = true;
        try
        {
            LikeButton.GetComponent<ExpressButton>().interactable = true;
            BookmarkButton.GetComponent<ExpressButton>().interactable = true;
            AddCollectionButton.GetComponent<ExpressButton>().interactable = true;
        }
        catch (Exception e)
        {
            BelnoRex.LogWarning("get express button error: " + e.Message + e.StackTrace);
        }
        if (PlayerControllerExperience.Instance.InteractBtnResolutionAndPlayPauseInContentPlayerPanel)
        {
            BtnPlay.interactable = true;
            BtnPause.interactable = true;
        }

        BtnReplay.interactable = true;
        BtnPlayNext.interactable = true;
        BtnPlayPrev.interactable = true;
        BtnRecenter.interactable = true;
        ContentProgressBar.ProgressBarSlider.interactable = true;
    }

    /// <summary>
    /// Changes only the slider; the buttons keep their state, unlike DisableUIElements.
    /// </summary>
    public void DisableProgressBar()
    {
        ContentProgressBar.ProgressBarSlider.interactable = false;
    }

    public void AvailableProgressBar()
    {
        ContentProgressBar.ProgressBarSlider.interactable = true;
    }


}
