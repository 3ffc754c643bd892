/*
 * Runs the 2D overlay for viewing an image in portrait. It adds a bottom info panel, a content
 * detail view, an up-next recommend list and a follow button. InternalInit sets up the recommend
 * list and registers it with PlaylistManager, hides the main UI, and hooks the info panel's open
 * and drag events so that they hide the main UI. ExpressAuto collapses the info panel, fills the
 * detail view, reopens the recommend list scrolled to the top, and then refreshes the buttons. It
 * runs on load and on OnPlayingBegin. Drag rotation bias needs both the share popup and the info
 * panel closed. A tap on empty space retracts the info panel when it can be retracted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ImagePortraitPanel : UI2DPanel
{
    [Header("Other")]

    [Header("Bottom Info")]

    [ObjectBinder("bind_InfoBar", bHardcode = false)]
    public InfoPanel BottomInfo;

    [ObjectBinderRoot()]
    [ObjectBinder("bind_ContentDetail", bHardcode = false)]
    public ContentDetailView ContentDetail;

    /// <summary>
    /// This field is optional. InitRecommandList and RefreshRecommandList both skip it when it is
    /// unassigned, using Unity's object-to-bool test.
    /// </summary>
    [ObjectBinder("bind_UpnextRecommendList", bHardcode = false)]
    public ScenePhotoListEnhanced UpnextRecommendList;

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
        // The list must be initialised and registered before ExpressRecommandList opens it during
        // InternalLoad.
        InitRecommandList();

        CheckCloseMainUI(bInstant : true);

        // These handlers are added only here, so each further InternalInit call would add another
        // pair. Opening or dragging the info panel hides the main UI.
        BottomInfo.OnOpenEvent += () => { CheckCloseMainUI(false,false); };
        BottomInfo.OnDragEvent += () => { CheckCloseMainUI(false,false); };
    }

    private void InitRecommandList()
    {
        if (UpnextRecommendList)
        {
            UpnextRecommendList.Init();
            // Registers the list with PlaylistManager. RefreshRecommandList later feeds it
            // PlaylistManager.RecommendPhotoList.
            PlaylistManager.Instance.RegisterRecommendPhotoList(UpnextRecommendList);
        }
        
    }
    

    // B) 2nd : 在主服務調用 Init之後 , 實作需要執行的服務 , (可能為code Open/Power Open , 初始Tween表現 )

    protected override void InternalLoad()
    {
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
        // ExpressFirst runs first so the info panel is reset and collapsed before ContentDetail is
        // filled with the new content.
        ExpressFirst();
        ExpressContentInfo();
        ExpressRecommandList();
        ExpressPrevNextBtn();
        ExpressLikeBtn();
        ExpressBookmarkBtn();
        ExpressFollow();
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
        if (true)
        {
            // Resets the panel and then closes it at once, so each new item starts with the info
            // panel collapsed. This also lets IsDragRotationBiasEnabled return true again.
            BottomInfo.Reset(false);
            BottomInfo.CloseInfoPanel(true);
        }
    }

    /// <summary>
    /// 顯示主要內容 等
    /// </summary>
    private void ExpressContentInfo()
    {
        // Passes the current content, which may be null, straight to the detail view.
        ContentDetail.Express(CurrentContentInfo);
    }

    /// <summary>
    /// 顯示 與更新推薦長條列表
    /// </summary>
    private void ExpressRecommandList()
    {
        RefreshRecommandList();
    }

    private void ExpressPrevNextBtn()
    {
        BtnPlayNext.interactable = PlayerListManager.Instance.HasNextContent();
        BtnPlayPrev.interactable = PlayerListManager.Instance.HasPrevContent();
    }

    private void ExpressLikeBtn()
    {
        if(LikeButton != null && CurrentContentInfo != null)
        {
            LikeButton.Express();
        }
    }

    private void ExpressBookmarkBtn()
    {
        if(BookmarkButton != null && CurrentContentInfo != null)
        {
            BookmarkButton.Express();
        }
    }

    private void ExpressFollow()
    {
        
        // Any exception is caught and ignored, including the NullReferenceException from a null
        // CurrentContentInfo, so ExpressContentEdit still runs after it.
        try
        {
            FollowButton.Express(CurrentContentInfo.User);
        }
        catch (Exception) { }
    }

    // 3) 其他 額外 實作 (Set 之類 的 API)

    protected override void InternalCache()
    {
        
    }


    // ======================== FRAMEWORK E ===========================

    public override void PanelUpdate()
    {
        base.PanelUpdate();

        OnUpdateExpressLoading();
    }


    private void OnUpdateExpressLoading()
    {
        LoadingIcon.gameObject.SetActive(PlayerManager.Instance.ImageCtrl.IsLoading);
    }

    public override void PanelLateUpdate()
    {

    }

    protected override bool IsDragRotationBiasEnabled()
    {
        if (false == base.IsDragRotationBiasEnabled())
        {
            return false;
        }

        // Bias needs the share popup closed and the info panel closed. For example, the popup
        // closed with the info panel opened gives false.
        if (false == SharePopup.bIsOpen && false == BottomInfo.IsOpened())
        {
            return true;
        }

        return false;
    }

    protected override void OnEndPressingRegardAsClickNothing()
    {
        base.OnEndPressingRegardAsClickNothing();

        // The info panel is retracted with animation (immediate: false) only when bCanRetract is
        // set. Otherwise the tap leaves it as it is.
        if (BottomInfo.bCanRetract)
        {
            BottomInfo.CloseInfoPanel(immediate: false);
        }
    }

    public override bool CanOpenMainUI()
    {
        if (true == SharePopup.bIsOpen)
        {
            return false;
        }

        return true;
    }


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
        SharePopup.Close(immediate: true);
        // Collapses the info panel at once as well, so the new item starts with it closed before
        // OnPlayingBegin re-expresses the widgets.
        BottomInfo.CloseInfoPanel(true);
    }

    public override void OnPlayingBegin()
    {
        ExpressAuto();
    }

    private void RefreshRecommandList()
    {
        if(UpnextRecommendList)
        {
            UpnextRecommendList.gameObject.SetActive(true);
            // Reopened on every ExpressAuto with the current PlaylistManager.RecommendPhotoList.
            UpnextRecommendList.Open(PlaylistManager.Instance.RecommendPhotoList);
            // A vertical normalized position of 1 is the top of a ScrollRect, so each refresh
            // shows the list from its first entry.
            UpnextRecommendList.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }
        
    }

    public override void OnBeforeBackToNative()
    {
    }

}
