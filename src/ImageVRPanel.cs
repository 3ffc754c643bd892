using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// VR image panel with no 2D root canvas group; every hook only defers to the base or does nothing.
/// </summary>
public class ImageVRPanel : UIVRPanel
{
    public override CanvasGroup MainRootCanvasGroup
    {
        // Returns null, so base code must not rely on a canvas group to fade this panel.
        get { return null; }
    }


    // ======================== FRAMEWORK ===========================
    // 1) 從基類拆出來需要使用的 區塊 , 實作成虛擬方法

    protected override void InternalInit()
    {
    }

    // B) 2nd : 在主服務調用 Init之後 , 實作需要執行的服務 , (可能為code Open/Power Open , 初始Tween表現 )

    protected override void InternalLoad()
    {
        base.InternalLoad();
    }

    // 3) 其他 額外 實作 (Set 之類 的 API)

    protected override void InternalCache()
    {
        base.InternalCache();
    }

    // ======================== FRAMEWORK E ===========================

    public override void OnPlayingBegin()
    {

    }

    public override void OnPlayingBeforeBegin()
    {

    }

    public override void OnBeforeBackToNative()
    {

    }

    public override void PanelUpdate()
    {

    }

    public override void PanelLateUpdate()
    {

    }
}
