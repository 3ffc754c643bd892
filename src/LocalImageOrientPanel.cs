/*
 * Lets the user fix the starting view orientation for a local image. InternalLoad calls
 * RawInputModule to rotate to portrait and lock, and InternalCache allows auto-rotation again. The
 * save button handler stores a screenshot and passes its path to the native platform SDK. It then
 * sends the head's pitch and yaw, negated and in radians, and returns to the native UI. The main
 * UI may always open or close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LocalImageOrientPanel : UI2DPanel
{
    private LocalImageInfo _CurrentLocalImageInfo
    {
        get
        {
            if (CurrentContentInfo == null)
            {
                return null;
            }

            return ContentUtils.EntityAsLocalImageInfo(CurrentContentInfo);
        }
    }

    // ======================== FRAMEWORK ===========================
    // 1) 從基類拆出來需要使用的 區塊 , 實作成虛擬方法
    // A) 1st : 就是讓服務起來

    protected override void InternalInit()
    {
    }

    // B) 2nd : 在主服務調用 Init之後 , 實作需要執行的服務 , (可能為code Open/Power Open , 初始Tween表現 )

    protected override void InternalLoad()
    {
        // InternalCache undoes this lock with AllowAutoRotation when the panel is cached.
        RawInputModule.RotateToPortaritAndLock(false);
    }

    // 3) 其他 額外 實作 (Set 之類 的 API)

    protected override void InternalCache()
    {
        RawInputModule.AllowAutoRotation();
    }

    // ======================== FRAMEWORK E ===========================

    // ----- Panel Base

    public override void PanelUpdate()
    {
        base.PanelUpdate();

    }

    protected override void OnEndPressingRegardAsClickNothing()
    {
        base.OnEndPressingRegardAsClickNothing();
    }


    public override bool CanOpenMainUI()
    {
        return true;
    }


    public override bool CanCloseMainUI()
    {
        return true;
    }

    public override void OnPlayingBeforeBegin()
    {
    }

    public override void OnPlayingBegin()
    {

    }

    public override void OnBeforeBackToNative()
    {
    }

    public void StaBtn_SetImageOrient()
    {
        // On OnClick Save Current Screenshot
        string screenshotImagePath = ScreenshotUtils.ExecuteScreenshotSave(600, 600, "screenshot.jpg");

        // Set Snapshot ..
        if (!string.IsNullOrEmpty(screenshotImagePath))
        {
            // The path is passed on only when the save returned a non-empty path. The orientation
            // step below runs either way.
            App.PlatformServiceSDK.NativeSetImageUploadScreenshot(screenshotImagePath);
        }

        // The head is found by searching up from the main camera, so the camera must sit under a
        // GvrHead.
        GvrHead head = Camera.main.GetComponentInParent<GvrHead>();

        if (head != null)
        {
            Vector3 headEulerAngle = head.transform.localRotation.eulerAngles;
            // Pitch and yaw are negated, converted from degrees to radians, and sent with roll
            // fixed at 0. For example, a local x of 20° becomes -20°, which is about -0.349 rad.
            headEulerAngle.x = -headEulerAngle.x;
            headEulerAngle.y = -headEulerAngle.y;
            App.PlatformServiceSDK.NativeSetImageOrientation(headEulerAngle.x * Mathf.Deg2Rad, headEulerAngle.y * Mathf.Deg2Rad, 0);
        }
        else
        {
            // With no head found, no orientation is sent, but the screenshot may already have been
            // passed on and the return to the native UI still happens.
            BelnoRex.LogWarning(" error : StaBtn_SetImageOrient can't find GvrHead ... ");
        }
        // Runs on every path, so the button always leaves the panel.
        App.Instance.BackToNativeUI();

    }

}
