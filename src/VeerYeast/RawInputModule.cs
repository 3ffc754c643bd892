using UnityEngine;
using UnityEngine.EventSystems;
using VeerYeast;

/// <summary>
/// 原始输入模块: reads the raw device input once per frame (screen orientation, the Android back
/// key, taps on nothing) and posts the RawInputModuleMessage ids. Also locks or frees the screen
/// rotation and gives the head's horizontal look direction.
/// </summary>
public class RawInputModule : Singleton<RawInputModule>, IModule, IModuleUpdate
{
    /// <summary>
    /// The orientation seen at the latest UpdateModule (set first in LoadModule).
    /// </summary>
    public static ScreenOrientation CurrentFrameScreenOrientation { get; private set; }

    /// <summary>
    /// True for the frame in which CurrentFrameScreenOrientation changed.
    /// </summary>
    public static bool OrientationChangedInThisFrame { get; private set; }

    /// <summary>
    /// The head's yaw only (pitch and roll dropped), from the GVR head or else the main camera.
    /// </summary>
    public Quaternion HeadHorizontalLookRotation
    {
        get
        {
            Transform head = null;
            if (GvrViewer.Controller != null && GvrViewer.Controller.Head != null)
            {
                head = GvrViewer.Controller.Head.transform;
            }
            else if (Camera.main != null)
            {
                head = Camera.main.transform;
            }

            if (head == null)
            {
                return Quaternion.identity;
            }
            return Quaternion.Euler(0f, head.rotation.eulerAngles.y, 0f);
        }
    }

    public void LoadModule()
    {
        CurrentFrameScreenOrientation = ReadScreenOrientation(ScreenOrientation.Portrait);
        OrientationChangedInThisFrame = false;
    }

    public void UnloadModule()
    {
    }

    public void UpdateModule()
    {
        ScreenOrientation orientation = ReadScreenOrientation(CurrentFrameScreenOrientation);
        OrientationChangedInThisFrame = orientation != CurrentFrameScreenOrientation;
        CurrentFrameScreenOrientation = orientation;
        if (OrientationChangedInThisFrame)
        {
            MessageHubModule.Post(this, RawInputModuleMessage.ScreenOrientationChanged, orientation);
        }

        // The Android back key arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MessageHubModule.Post(this, RawInputModuleMessage.AndroidBackClick);
        }

        // A tap that ends on no UI object.
        if (Input.GetMouseButtonUp(0) && (EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject()))
        {
            MessageHubModule.Post(this, RawInputModuleMessage.OnClickNothing);
        }
    }

    /// <summary>
    /// Headset viewing: rotates to landscape (LandscapeRight when bReverse) and keeps it there.
    /// </summary>
    public static void RotateToLandscapeAndLock(bool bReverse)
    {
        Screen.orientation = bReverse ? ScreenOrientation.LandscapeRight : ScreenOrientation.LandscapeLeft;
        App.PlatformServiceSDK.NativeRotateToLandscape();
        App.PlatformServiceSDK.NativeLockOrientation();
    }

    /// <summary>
    /// Rotates to portrait (PortraitUpsideDown when bReverse) and keeps it there.
    /// </summary>
    public static void RotateToPortaritAndLock(bool bReverse)
    {
        Screen.orientation = bReverse ? ScreenOrientation.PortraitUpsideDown : ScreenOrientation.Portrait;
        App.PlatformServiceSDK.NativeRotateToPortrait();
        App.PlatformServiceSDK.NativeLockOrientation();
    }

    public static void AllowAutoRotation()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        App.PlatformServiceSDK.NativeUnlockOrientation();
    }

    /// <summary>
    /// The editor test orientation of DevTemp wins when enabled. Under auto rotation the screen
    /// follows the device, so a flat or unknown device keeps the last orientation.
    /// </summary>
    private static ScreenOrientation ReadScreenOrientation(ScreenOrientation last)
    {
        if (DevTemp.Instance.bEditorTestScreenOrientationEnable)
        {
            return DevTemp.Instance.EditorTestScreenOrientation;
        }

        ScreenOrientation orientation = Screen.orientation;
        if (orientation != ScreenOrientation.AutoRotation)
        {
            return orientation;
        }

        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.Portrait:
                return ScreenOrientation.Portrait;
            case DeviceOrientation.PortraitUpsideDown:
                return ScreenOrientation.PortraitUpsideDown;
            case DeviceOrientation.LandscapeLeft:
                return ScreenOrientation.LandscapeLeft;
            case DeviceOrientation.LandscapeRight:
                return ScreenOrientation.LandscapeRight;
            default:
                return last;
        }
    }
}
