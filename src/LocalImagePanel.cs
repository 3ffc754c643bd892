/*
 * Runs the 2D overlay for a local image with a media settings component. InternalInit hides the
 * main UI and initialises the settings. InternalLoad hides the HUD loading image, runs
 * ExpressAuto, then shows the main UI at once. ExpressAuto sets the title, closes the setting and
 * custom panels, and initialises the settings again, both on load and on OnPlayingBegin. Either
 * settings panel being open turns off drag rotation bias. A tap on empty space first closes an
 * open setting panel. Onboarding can stop the main UI from closing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LocalImagePanel : UI2DPanel
{
    private LocalImageInfo _CurrentLocalImageInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }

            return ContentUtils.EntityAsLocalImageInfo( CurrentContentInfo );
        }
    }

    /// <summary>
    /// The ExpressFirst step checks this field for null. InternalInit, ExpressLocalContentSetting,
    /// IsDragRotationBiasEnabled and ClickNothingCloseMainUIBlocker all use it directly.
    /// </summary>
    [ObjectBinder("bind_LocalContentSetting" , bHardcode = false)]
    public PlayerLocalVRMediaSetting LocalContentSetting;

    // ======================== FRAMEWORK ===========================
    // 1) 從基類拆出來需要使用的 區塊 , 實作成虛擬方法
    // A) 1st : 就是讓服務起來

    protected override void InternalInit()
    {
        CheckCloseMainUI(bInstant: true);

        // The settings are initialised here and again on each ExpressAuto through
        // ExpressLocalContentSetting.
        LocalContentSetting.Init();
    }

    // B) 2nd : 在主服務調用 Init之後 , 實作需要執行的服務 , (可能為code Open/Power Open , 初始Tween表現 )

    protected override void InternalLoad()
    {
        HUDCanvas.Instance.loadingImage.SetActive(value: false);
        
        ExpressAuto();
        
        CheckOpenMainUI(bInstant : true);
    }

    // 2) Express機制 (Callback Or 手動調用) , 針對部分會受到內容的資料 更新的 表現 (如標題 , 按鈕 的狀態)

    /// <summary>
    /// 自動更新
    /// </summary>
    public void ExpressAuto()
    {
        ExpressFirst();
        ExpressLocalContentSetting();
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
            // Both panels are closed so each new item starts without settings showing. This also
            // lets drag rotation bias turn back on.
            LocalContentSetting.CloseCustomSettings();
            LocalContentSetting.CloseSettingPanel();
        }
    }

    private void ExpressLocalContentSetting()
    {
        LocalContentSetting.Init();
    }

    // 3) 其他 額外 實作 (Set 之類 的 API)

    protected override void InternalCache()
    {
    }

    // ======================== FRAMEWORK E ===========================

    public override void PanelUpdate()
    {
        base.PanelUpdate();
    }

    protected override bool IsDragRotationBiasEnabled()
    {
        if (false == base.IsDragRotationBiasEnabled())
        {
            return false;
        }

        // Bias needs both the setting panel and the custom panel closed. For example, only the
        // custom panel open still gives false.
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


    /// <summary>
    /// Only the setting panel is checked. If it is open, the tap closes it and returns true.
    /// Otherwise false is returned and an open custom panel stays open.
    /// </summary>
    protected override bool ClickNothingCloseMainUIBlocker()
    {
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
        // Refuses only when onboarding is effective and the 2D UI cannot be hidden.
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
