/*
 * Runs the 2D overlay for viewing an image in landscape. InternalInit hides the main UI at once.
 * InternalLoad closes the share popup, hides the HUD loading image, refreshes the widgets through
 * ExpressAuto and then shows the main UI at once. ExpressAuto sets the title, the prev/next
 * buttons, the like, bookmark and edit-menu buttons, and it runs again on OnPlayingBegin. Each
 * frame the loading icon follows the image controller's IsLoading flag. An open share popup turns
 * off drag rotation bias and stops the main UI from opening, and onboarding can stop it from
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ImageLandscapePanel : UI2DPanel
{
    private ImageInfo _CurrentImageInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }
            else
            {
                return ContentUtils.EntityAsImageInfo(CurrentContentInfo);
            }
        }
    }

    // ======================== FRAMEWORK ===========================
    // 1) 從基類拆出來需要使用的 區塊 , 實作成虛擬方法
    // A) 1st : 就是讓服務起來

    protected override void InternalInit()
    {
        // The main UI starts hidden with no animation, and InternalLoad shows it again with no
        // animation once the content is expressed.
        CheckCloseMainUI(bInstant: true);
    }

    // B) 2nd : 在主服務調用 Init之後 , 實作需要執行的服務 , (可能為code Open/Power Open , 初始Tween表現 )

    protected override void InternalLoad()
    {
        // The popup is closed before the CheckOpenMainUI call at the end, because CanOpenMainUI
        // returns false while the popup is open.
        SharePopup.Close(immediate: true);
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
        // Prev/next are set to interactable from PlayerListManager only when ExpressAuto runs, not
        // every frame, so they reflect the playlist as it was at load or at playback start.
        ExpressPrevNextBtn();
        ExpressLikeBtn();
        ExpressBookmarkBtn();
        ExpressContentEdit();
    }

    private void ExpressContentEdit()
    {
        BtnContentMore.gameObject.SetActive(CurrentContentInfo.bNeedShowEditMenu);
    }

    /// <summary>
    /// 先 即刻 更新 , 依各個按鈕 , 顯示與事件 等
    /// </summary>
    private void ExpressFirst()
    {
        if (CurrentContentInfo != null)
        {
            CurrentTitle.text = CurrentContentInfo.Name;
        }
    }

    private void ExpressPrevNextBtn()
    {
        BtnPlayNext.interactable = PlayerListManager.Instance.HasNextContent();
        BtnPlayPrev.interactable = PlayerListManager.Instance.HasPrevContent();
    }

    private void ExpressLikeBtn()
    {
        if (LikeButton != null && CurrentContentInfo != null)
        {
            // LikeButton is left alone when it is unassigned or when no content is current.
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


    // 3) 其他 額外 實作 (Set 之類 的 API)

    protected override void InternalCache()
    {

    }

    // ======================== FRAMEWORK E ===========================

    // ----- Panel Base

    public override void PanelUpdate()
    {
        base.PanelUpdate();

        OnUpdateExpressLoading();
    }


    private void OnUpdateExpressLoading()
    {
        // Polled from PanelUpdate every frame, so the icon appears and disappears with IsLoading
        // without needing any callback.
        LoadingIcon.gameObject.SetActive(PlayerManager.Instance.ImageCtrl.IsLoading);
    }


    public override void PanelLateUpdate()
    {

    }


    /// <summary>
    /// Allowed only when the base allows it and the share popup is closed. For example, base true
    /// with the popup open gives false.
    /// </summary>
    protected override bool IsDragRotationBiasEnabled()
    {
        if (!base.IsDragRotationBiasEnabled())
        {
            return false;
        }

        if (!SharePopup.bIsOpen)
        {
            return true;
        }

        return false;
    }


    protected override void OnEndPressingRegardAsClickNothing()
    {
        base.OnEndPressingRegardAsClickNothing();
    }


    public override bool CanOpenMainUI()
    {
        if (true == SharePopup.bIsOpen)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Refuses only when onboarding is effective and it reports that the 2D UI cannot be hidden.
    /// Otherwise closing is allowed.
    /// </summary>
    public override bool CanCloseMainUI()
    {
        if (true == OnBoardingManager.Instance.bEffective
            && false == OnBoardingManager.Instance.CanHide2DUI())
        {
            return false;
        }

        return true;
    }

    public override void OnPlayingBeforeBegin()
    {
        // Closes the share popup at once before playback starts, and OnPlayingBegin then
        // re-expresses the widgets for the new content.
        SharePopup.Close(immediate: true);
    }

    public override void OnPlayingBegin()
    {
        ExpressAuto();
    }

    public override void OnBeforeBackToNative()
    {
    }

}
