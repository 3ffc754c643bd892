/*
 * Runs the 2D overlay for a local video. Each frame it polls the player state and redraws widgets
 * only when the state has changed. It also updates the progress bar and shows one of the play,
 * pause or loading controls. _CurrentMediaState holds the last state seen. InternalLoad resets it
 * to Unknow, and the end state, the error state and the drag bias read it. ExpressAuto sets the
 * title, closes the settings panels, refreshes the progress bar and the settings, then checks the
 * state. The end and error states reopen the main UI and stop it from closing. Settings panels and
 * the end state turn off drag rotation bias.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VeerPlayer;

public class LocalVideoPanel : UI2DPanel
{
    private LocalVideoInfo _CurrentLocalVideoInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }
            else
            {
                return ContentUtils.EntityAsLocalVideoInfo(CurrentContentInfo);
            }
        }
    }

    [ObjectBinder("bind_LocalContentSetting", bHardcode = false)]
    public PlayerLocalVRMediaSetting LocalContentSetting;

    /// <summary>
    /// This is the last state seen by ExpressAsMediaState. Because it is reset to Unknow on load,
    /// the first real state after load always counts as a change.
    /// </summary>
    private MediaPlayerState _CurrentMediaState = MediaPlayerState.Unknow;

    // ======================== FRAMEWORK ===========================
    // 1) 從基類拆出來需要使用的 區塊 , 實作成虛擬方法
    // A) 1st : 就是讓服務起來

    protected override void InternalInit()
    {
        // Unlike the image panels, this panel also runs the base InternalInit before hiding the
        // main UI and initialising the settings.
        base.InternalInit();

        CheckCloseMainUI(bInstant: true);

        LocalContentSetting.Init();
    }

    // B) 2nd : 在主服務調用 Init之後 , 實作需要執行的服務 , (可能為code Open/Power Open , 初始Tween表現 )

    protected override void InternalLoad()
    {
        // Resets the cached state before ExpressAuto so the state widgets are redrawn for the
        // newly loaded video.
        _CurrentMediaState = MediaPlayerState.Unknow;
        HUDCanvas.Instance.loadingImage.SetActive(value: false);

        ExpressAuto();

        CheckOpenMainUI(bInstant: true);
    }

    // 2) Express機制 (Callback Or 手動調用) , 針對部分會受到內容的資料 更新的 表現 (如標題 , 按鈕 的狀態)

    /// <summary>
    /// 自動更新
    /// </summary>
    public void ExpressAuto()
    {
        ExpressFirst();

        #region Progress Bar

        ProgressBarPart.Express();

        #endregion

        ExpressLocalContentSetting();
        // This runs last. If the state equals the cached one, it returns without touching the
        // widgets, so OnPlayingBegin redraws them only when the state has changed.
        ExpressAsMediaState();
    }

    /// <summary>
    /// 先 即刻 更新 , 依各個按鈕 , 顯示與事件 等
    /// </summary>
    private void ExpressFirst()
    {
        // Title
        if (CurrentContentInfo != null)
        {
            CurrentTitle.text = CurrentContentInfo.Name;
        }

        if (LocalContentSetting != null)
        {
            LocalContentSetting.CloseCustomSettings();
            LocalContentSetting.CloseSettingPanel();
        }


    }

    private void ExpressLocalContentSetting()
    {
        LocalContentSetting.Init();
    }


    #region Media State

    private void ExpressAsMediaState()
    {
        // Read from PlayerManager's local video controller. PanelUpdate calls this every frame.
        MediaPlayerState curMediaState = PlayerManager.Instance.LocalVideoCtrl.MediaPlayerCtrl.GetCurrentState();

        // Returning early keeps the SetActive calls and the log from repeating every frame, so
        // only state changes do work.
        if (curMediaState == _CurrentMediaState)
        {
            return;
        }

        BelnoRex.Log("ExpressAsMediaState change from " + _CurrentMediaState + " to " + curMediaState);

        _CurrentMediaState = curMediaState;

        // Unknow, and any state not listed here, changes nothing and leaves the widgets as they
        // were, while the cache still records it.
        if (MediaPlayerState.Unknow == curMediaState)
        {
        }
        else if (MediaPlayerState.NotReady == curMediaState)
        {           
            ExpressAsMediaStateNotReady();
        }
        else
        if (MediaPlayerState.Ready == curMediaState)
        {
            ExpressAsMediaStateReady();
        }
        else
        if (MediaPlayerState.Stopped == curMediaState)
        {            
            ExpressAsMediaStateStopped();
        }
        else if (MediaPlayerState.Playing == curMediaState)
        {            
            ExpressAsMediaStatePlaying();
        }
        else if (MediaPlayerState.Paused == curMediaState)
        {            
            ExpressAsMediaStatePaused();
        }
        else if (MediaPlayerState.Error == curMediaState)
        {            
            ExpressAsMediaStateError();
        }
        else if (MediaPlayerState.End == curMediaState)
        {            
            ExpressAsMediaStateEnd();
        }
    }  
    
    /// <summary>
    /// 準備還沒好
    /// </summary>
    private void ExpressAsMediaStateNotReady ()
    {
        // Hides the top bar actions, progress, replay and recenter, and keeps view mode visible
        // while loading. OnUpdateExpressPlayPauseLoading shows the loading icon for this state.
        TopBarActionBtnRoot.SetActive(false);
        ContentProgressBar.gameObject.SetActive(false);
        BtnReplay.gameObject.SetActive(false);
        BtnRecenter.gameObject.SetActive(false);
        BtnViewMode.gameObject.SetActive(true);
    }

    /// <summary>
    /// 準備好開始播放
    /// </summary>
    private void ExpressAsMediaStateReady()
    {
        // The only difference from NotReady is that the top bar actions are shown.
        TopBarActionBtnRoot.SetActive(true);
        ContentProgressBar.gameObject.SetActive(false);
        BtnReplay.gameObject.SetActive(false);
        BtnRecenter.gameObject.SetActive(false);
        BtnViewMode.gameObject.SetActive(true);
    }

    /// <summary>
    /// 播放狀態
    /// </summary>
    private void ExpressAsMediaStatePlaying()
    {
        // Playing and Paused set the same visibility here. Only OnUpdateExpressPlayPauseLoading
        // tells them apart, by showing pause or play.
        TopBarActionBtnRoot.SetActive(true);
        ContentProgressBar.gameObject.SetActive(true);
        BtnReplay.gameObject.SetActive(false);
        BtnRecenter.gameObject.SetActive(true);
        BtnViewMode.gameObject.SetActive(true);
    }

    /// <summary>
    /// 暫停狀態
    /// </summary>
    private void ExpressAsMediaStatePaused()
    {
        TopBarActionBtnRoot.SetActive(true);
        ContentProgressBar.gameObject.SetActive(true);
        BtnReplay.gameObject.SetActive(false);
        BtnRecenter.gameObject.SetActive(true);
        BtnViewMode.gameObject.SetActive(true);
    }

    /// <summary>
    /// 停止狀態
    /// </summary>
    private void ExpressAsMediaStateStopped()
    {
        TopBarActionBtnRoot.SetActive(false);
        ContentProgressBar.gameObject.SetActive(false);
        // The stopped state offers only replay and view mode.
        BtnReplay.gameObject.SetActive(true);
        BtnRecenter.gameObject.SetActive(false);
        BtnViewMode.gameObject.SetActive(true);
    }

    /// <summary>
    /// 影片結束 -> 播放下一支 或 重播 ...
    /// </summary>
    private void ExpressAsMediaStateEnd()
    {
        // Reopens the main UI, and CanCloseMainUI then refuses to hide it while the state stays
        // End. View mode is hidden and the setting panel is closed.
        CheckOpenMainUI(false, false);

        TopBarActionBtnRoot.SetActive(false);
        ContentProgressBar.gameObject.SetActive(false);
        BtnReplay.gameObject.SetActive(true);

        BtnRecenter.gameObject.SetActive(false);

        BtnViewMode.gameObject.SetActive(false);

        LocalContentSetting.CloseSettingPanel();
    }

    /// <summary>
    /// 錯誤狀態 -> 播放下一支 或 重播 ...
    /// </summary>
    private void ExpressAsMediaStateError()
    {
        // Same widget layout as End, but the main UI is reopened with (true, true) instead of
        // (false, false). CanCloseMainUI also keeps it open in this state.
        CheckOpenMainUI(true, true);

        TopBarActionBtnRoot.SetActive(false);
        ContentProgressBar.gameObject.SetActive(false);
        BtnReplay.gameObject.SetActive(true);

        BtnRecenter.gameObject.SetActive(false);

        BtnViewMode.gameObject.SetActive(false);

        LocalContentSetting.CloseSettingPanel();
    }

    #endregion

    // 3) 其他 額外 實作 (Set 之類 的 API)

    protected override void InternalCache()
    {
    }

    // ======================== FRAMEWORK E ===========================

    public override void PanelUpdate()
    {
        base.PanelUpdate();

        // The state is checked before the play/pause update so that it reads the cached state for
        // this frame.
        ExpressAsMediaState();

        ProgressBarPart.UpdateProgressBar();

        OnUpdateExpressPlayPauseLoading();
    }

    protected override bool IsDragRotationBiasEnabled()
    {
        if (false == base.IsDragRotationBiasEnabled())
        {
            return false;
        }

        // Not Playing
        if (MediaPlayerState.End == _CurrentMediaState)
        {
            return false;
        }

        if (false == LocalContentSetting.IsSettingPanelOpened() && false == LocalContentSetting.IsCustomPanelOpened())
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
        // All three are hidden each frame, then at most one is shown. For example, Playing shows
        // only pause, Ready or Paused shows only play, and NotReady shows only the loading icon.
        BtnPlay.gameObject.SetActive(false);
        BtnPause.gameObject.SetActive(false);
        LoadingIcon.SetActive(false);

        if (MediaPlayerState.Unknow == _CurrentMediaState)
        {

        }
        else if (MediaPlayerState.NotReady == _CurrentMediaState)
        {
            LoadingIcon.SetActive(true);
        }
        else if (MediaPlayerState.Ready == _CurrentMediaState)
        {
            BtnPlay.gameObject.SetActive(true);
        }
        else if (MediaPlayerState.End == _CurrentMediaState)
        {

        }
        else if (MediaPlayerState.Playing == _CurrentMediaState)
        {
            BtnPause.gameObject.SetActive(true);
        }
        else if (MediaPlayerState.Paused == _CurrentMediaState)
        {
            BtnPlay.gameObject.SetActive(true);
        }        
        else if (MediaPlayerState.Stopped == _CurrentMediaState)
        {
            
        }
        else if (MediaPlayerState.Error == _CurrentMediaState)
        {
           
        }
    }

    public override void PanelLateUpdate()
    {

    }

    /// <summary>
    /// Only the setting panel counts. A tap closes it and returns true. Otherwise false is
    /// returned.
    /// </summary>
    protected override bool ClickNothingCloseMainUIBlocker()
    {
        // LocalContentSetting 點到全螢幕就算收起選單了
        if (LocalContentSetting.IsSettingPanelOpened())
        {
            LocalContentSetting.CloseSettingPanel();
            return true;
        }
        return false;
    }

    public override bool CanOpenMainUI()
    {
        return true;
    }

    public override bool CanCloseMainUI()
    {
        // End後不隱藏
        if (MediaPlayerState.End == _CurrentMediaState)
        {
            return false;
        }

        // Error 生成後不隱藏
        if (MediaPlayerState.Error == _CurrentMediaState)
        {
            return false;
        }

        if (true == OnBoardingManager.Instance.bEffective
            && false == OnBoardingManager.Instance.CanHide2DUI())
        {
            return false;
        }

        return true;
    }

    public override void OnPlayingBeforeBegin()
    {
        
    }

    public override void OnPlayingBegin()
    {
        ExpressAuto();
    }

    public override void OnBeforeBackToNative()
    {
       
    }

}
