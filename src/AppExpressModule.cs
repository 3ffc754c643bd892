/*
 * Coordinates the player's view. It keeps one UI root panel for each pair of content entity type
 * and view type, and it picks the active panel from the VR or normal mode and the screen
 * orientation. It forwards per-frame update and late-update calls to that panel. LoadModule must
 * run first: it builds the panel table, sets the camera field of view and subscribes to head
 * updates and message-hub events. After that, content begin-play and orientation-change messages
 * drive RefreshPanel. Drag input accumulates in the static AppExpressSession as a rotation bias,
 * which the head-update callback applies and ExpressRecenter clears.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using VeerRegister;
using VeerYeast;

public class AppExpressModule : VeerYeast.MonoSingleton<AppExpressModule>, IModule, IModuleUpdate, IModuleLateUpdate, IModuleFixedUpdate
{
    /// <summary>
    /// Two-level map from entity type to view type to the scene panel found for it. A slot holds
    /// null when the registered type is null or no instance of it exists in the scene. It is filled
    /// once by InitPlayerViewDic.
    /// </summary>
    private Dictionary<EEntityType, Dictionary<EViewType, UIRootPanel>> _PlayerPanelDic;
    private EViewType _BeforeVRModeViewType = EViewType.Landscape;

    /// <summary>
    /// Camera.main is looked up on every access rather than cached, so it follows whichever camera
    /// is tagged MainCamera at that moment.
    /// </summary>
    private Camera _MainCam { get { return Camera.main; } }
    private GvrHead _Head;

    // public region
    public EViewMode CurrentPlayerViewMode { get; private set; }
    public EViewType CurrentViewType { get; private set; }
    public UIRootPanel CurrentPanel { get; private set; }
    /// <summary>
    /// Polled once per frame by UpdatePressInput; AppExpressSession.ProcessDragBias reads its
    /// position delta to build the drag bias.
    /// </summary>
    PressInput m_PressInput = new PressInput();
    public PressInput _PressInput { get { return m_PressInput; } }
    public bool IsUIOpened { get; private set; }

    // game object
    public GvrHead Head
    {
        get
        {
            // Lazily searched for on the main camera and its parents. If nothing is found it stays
            // null, and the search repeats on the next access.
            if (_Head == null)
            {
                _Head = _MainCam.GetComponentInParent<GvrHead>();
            }

            return _Head;
        }
    }

    public Transform WorldObjectRoot
    {
        get
        {
            return AppHierarchy.Instance.WorldObjectRoot;
        }
    }

    // life circle
    public void LoadModule()
    {
        // init VR Mode 2D Panel
        AppHierarchy.Instance.VRMode2DPanelInst.Init();

        InitPlayerViewDic();

        InitMainCamFOV();

        // Subscribing needs Head to resolve at load time; if no GvrHead sits on or above the main
        // camera, this line throws.
        Head.OnHeadUpdated += HeadRotationBiasFunc;

        // These registrations are how content lifecycle and orientation events reach the handlers
        // below. Apart from the view-mode methods, they are the only triggers for RefreshPanel.
        MessageHubModule.Register(this, "ContentPlayerModule_OnBeforeContentBeginPlay", HandleOnBeforeContentBeginPlayMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnContentBeginPlay", HandleOnContentBeginPlayMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoEnd", HandleOnVideoEndMessage);
        MessageHubModule.Register(this, "RawInputModule_ScreenOrientationChanged", HandleScreenOrientationChangedMessage);
    }

    /// <summary>
    /// Rotates the world object root to the head's horizontal look rotation, so the content's
    /// center lines up with where the user currently faces.
    /// </summary>
    public void SetViewCenterRotationAsHeadHorizontal()
    {
        SetViewCenterRotation(Singleton<RawInputModule>.Instance.HeadHorizontalLookRotation);
    }

    public void SetViewCenterRotation(Quaternion q)
    {
        WorldObjectRoot.transform.localRotation = q;
    }

    public void UnloadModule()
    {
    }

    public void UpdateModule()
    {
        // Input is polled before the panel update, so anything reading _PressInput during
        // PanelUpdate sees this frame's values.
        UpdatePressInput();
        UpdateScreenshotOnBoarding();

        // panel update
        if (CurrentPanel != null)
        {
            CurrentPanel.PanelUpdate();
        }
    }

    public void LateUpdateModule()
    {
        if (CurrentPanel != null)
        {
            CurrentPanel.PanelLateUpdate();
        }

        // Only touches the field of view in a frame where RawInputModule reports an orientation
        // change.
        OnLateUpdateSetMainCamFOV();
    }

    public void FixedUpdateModule()
    { }

    // process Head belong drag
    private void HeadRotationBiasFunc(GameObject head)
    {
        if (Head == null)
        {
            return;
        }
        
        // Adds the bias to whatever rotation the head already has; ExpressRecenter zeroes the
        // bias. Without rotation tracking nothing resets the head, so its rotation is the bias alone.
        Quaternion headRotation = Head.trackRotation ? Head.transform.localRotation : Quaternion.identity;
        Head.transform.localRotation = headRotation.AddEularAngle(AppExpressSession.RotationDragBias);
    }

    private void UpdatePressInput() { _PressInput.PressInputUpdate(); }

    #region Processing events
    private void HandleOnBeforeContentBeginPlayMessage()
    {
        // The panel is chosen first, so OnPlayingBeforeBegin reaches the panel that matches the
        // new content's entity type.
        RefreshPanel();

        if (CurrentPanel != null)
        {
            CurrentPanel.OnPlayingBeforeBegin();
        }
    }

    private void HandleOnContentBeginPlayMessage()
    {
        // force the express recenter
        ExpressRecenter();

        if (CurrentPanel != null)
        {
            CurrentPanel.OnPlayingBegin();
        }
    }

    private void HandleOnVideoEndMessage()
    {
        AppExpressSession.bCancelAutoUpnext = false;
    }

    private void HandleScreenOrientationChangedMessage()
    {
        RefreshPanel();
    }
    #endregion

    // 决定 ViewType
    private EViewType GetViewType()
    {
        // Precedence runs as follows: the editor test override wins, then VR mode, then screen
        // orientation. For example, in VR mode with the device in Portrait the result is VR.
        // AutoRotation counts as Landscape, and any unlisted orientation falls through to
        // Portrait.
        if (DevTemp.Instance.bEditorTestViewTypeEnable)
        {
            return DevTemp.Instance.EditorTestViewType;
        }

        if (CurrentPlayerViewMode == EViewMode.VR)
        {
            return EViewType.VR;
        }

        switch (RawInputModule.CurrentFrameScreenOrientation)
        {
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
            case ScreenOrientation.AutoRotation:
                return EViewType.Landscape;
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                return EViewType.Portrait;
        }

        return EViewType.Portrait;
    }
       
    private void InitPlayerViewDic()
    {
        // init panel dic
        _PlayerPanelDic = new Dictionary<EEntityType, Dictionary<EViewType, UIRootPanel>>();
        // Each registered panel Type is resolved to a scene instance with FindObjectOfType. A null
        // Type or a missing instance stores null, so later lookups succeed but yield no panel.
        foreach (var entityPanelDic in UIRegister.UIRootDic)
        {
            var panelDic = new Dictionary<EViewType, UIRootPanel>();
            _PlayerPanelDic.Add(entityPanelDic.Key, panelDic);

            foreach (var pair in entityPanelDic.Value)
            {
                UIRootPanel playerView = null;

                if (pair.Value != null)
                {
                    playerView = UnityEngine.Object.FindObjectOfType(pair.Value) as UIRootPanel;
                }

                panelDic.Add(pair.Key, playerView);
            }
        }

        // Init Panel Dic
        foreach (var pair in _PlayerPanelDic)
        {
            foreach (var innerPair in pair.Value)
            {
                var panel = innerPair.Value;
                if (panel != null && !panel.bInited)
                {
                    panel.Init();
                }
            }
        }
    }

    /// <summary>
    /// Swaps the active panel: the old panel gets OnCache and the new one gets OnLoad, then
    /// onboarding is closed and re-checked with a gyro or no-gyro key. If the resolved panel equals
    /// the current one, nothing happens, not even the onboarding reset. An Unknow entity or view
    /// type resolves to null, which caches the current panel and leaves none active.
    /// </summary>
    private void RefreshPanel()
    {
        var entityType = Singleton<PlayerManager>.Instance.CurrentContentEntityType;

        CurrentViewType = GetViewType();
        UIRootPanel panel = null;

        if (entityType == EEntityType.Unknow || CurrentViewType == EViewType.Unknow)
        {
            BelnoRex.LogWarning("refresh panel is strange ... currentEntityType : " + entityType + " viewType : " + CurrentViewType);
        }
        else
        {
            // Throws KeyNotFoundException if this pair was not in UIRegister.UIRootDic when the
            // table was built.
            panel = _PlayerPanelDic[entityType][CurrentViewType];
        }

        if (panel == this.CurrentPanel)
        {
            return;
        }

        Singleton<OnboardingManagerNew>.Instance.CloseAll();

        if (CurrentPanel != null)
        {
            CurrentPanel.OnCache();
        }

        this.CurrentPanel = panel;

        if (CurrentPanel != null)
        {
            CurrentPanel.OnLoad();
        }

        if (App.PlatformServiceSDK.NativeHasGyroscope())
        {
            Singleton<OnboardingManagerNew>.Instance.CheckShow("has_gyro");
        }
        else
        {
            Singleton<OnboardingManagerNew>.Instance.CheckShow("no_gyro");
        }
    }

    /// <summary>
    /// Calls OnCache on every non-null panel, current or not, but leaves CurrentPanel pointing at
    /// its old value.
    /// </summary>
    private void CloseAllPanel()
    {
        foreach (var pair in _PlayerPanelDic)
        {
            foreach (var innerPair in pair.Value)
            {
                if (innerPair.Value != null)
                {
                    innerPair.Value.OnCache();
                }
            }
        }
    }

    private void InitMainCamFOV()
    {
        var orientation = RawInputModule.CurrentFrameScreenOrientation;
        SetMainCamFOVAsOrientation(orientation);
    }

    private void OnLateUpdateSetMainCamFOV()
    {
        if (RawInputModule.OrientationChangedInThisFrame)
        {
            var orientation = RawInputModule.CurrentFrameScreenOrientation;
            SetMainCamFOVAsOrientation(orientation);
        }
    }

    /// <summary>
    /// AutoRotation and any other orientation leave the field of view unchanged, even though
    /// GetViewType treats AutoRotation as Landscape.
    /// </summary>
    private void SetMainCamFOVAsOrientation(ScreenOrientation orientation)
    {
        if (orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight)
        {
            _MainCam.fieldOfView = AppExpressSession.MAIN_CAMERA_LANDSCAPE_FOV;
        }
        else if (orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown)
        {
            _MainCam.fieldOfView = AppExpressSession.MAIN_CAMERA_PORTRAIT_FOV;
        }
    }

    /// <summary>
    /// The native layer decides the mode. The setters return early when already in that mode, but
    /// RefreshPanel still runs so the panel matches the current orientation.
    /// </summary>
    public void ResetViewModeAsNativeDefault()
    {
        if (App.PlatformServiceSDK.NativeGetDefaultVRMode())
        {
            SetViewModeVR();
        }
        else
        {
            SetViewModeNormal();
        }

        RefreshPanel();
    }

    /// <summary>
    /// Toggles between the two modes, then refreshes the panel because GetViewType returns VR
    /// whenever the mode is VR.
    /// </summary>
    public void SwitchViewMode()
    {
        if (CurrentPlayerViewMode == EViewMode.Normal)
        {
            SetViewModeVR();
        }
        else
        {
            SetViewModeNormal();
        }

        RefreshPanel();
    }

    /// <summary>
    /// The early return means repeated calls post no duplicate messages. The specific message is
    /// posted before the general OnViewModeChange.
    /// </summary>
    private void SetViewModeVR()
    {
        if (CurrentPlayerViewMode == EViewMode.VR)
        {
            return;
        }

        CurrentPlayerViewMode = EViewMode.VR;
        GvrViewer.Instance.VRModeEnabled = true;

        // onboarding process
        if (OnBoardingManager.Instance.bEffective)
        {
            OnBoardingManager.Instance.ProcessEvent("entervrmode", false);

            if (OnBoardingManager.Instance.IsItemActive("vrtips"))
            {
                OnBoardingManager.Instance.ProcessEvent("vrtipsfinish", false);
            }
        }

        RawInputModule.RotateToLandscapeAndLock(false);

        MessageHubModule.Post(this, "AppExpressModule_OnViewModeSetAsVR");
        MessageHubModule.Post(this, "AppExpressModule_OnViewModeChange");
    }

    private void SetViewModeNormal()
    {
        if (CurrentPlayerViewMode == EViewMode.Normal)
        {
            return;
        }

        CurrentPlayerViewMode = EViewMode.Normal;
        GvrViewer.Instance.VRModeEnabled = false;
        // Counterpart to the landscape lock applied when entering VR.
        RawInputModule.AllowAutoRotation();

        MessageHubModule.Post(this, "AppExpressModule_OnViewModeSetAsNormal");
        MessageHubModule.Post(this, "AppExpressModule_OnViewModeChange");
    }

    public void OnBeforeBackToNative()
    {
        // Uses UnityEngine.Object's bool conversion, so a destroyed panel counts as absent too.
        if(CurrentPanel)
        {
            CurrentPanel.OnBeforeBackToNative();
        }
    }

    /// <summary>
    /// Runs every frame but only acts during video. With a seek bar value of 0.6 the test sees 60
    /// &gt; 50 and fires, while exactly 0.5 gives 50 and does not.
    /// </summary>
    private void UpdateScreenshotOnBoarding()
    {
        if(Singleton<PlayerManager>.Instance.CurrentContentEntityType != EEntityType.Video)
        {
            return;
        }
        
        var seekBarValue = Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerCtrl.GetSeekBarValue();

        var state = Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState();

        if (state == MediaPlayerState.Playing && seekBarValue * 100f > 50 &&
            OnBoardingManager.Instance.bEffective && !OnBoardingManager.Instance.IsItemActive("screenshot"))
        {
            OnBoardingManager.Instance.ProcessEvent("screenshot", false);
        }
    }

    /// <summary>
    /// Recenters the viewer and zeroes the drag bias, so the next head update adds no drag offset.
    /// </summary>
    public void ExpressRecenter()
    {
        GvrViewer.Instance.Recenter();
        AppExpressSession.RotationDragBias = Vector3.zero;

        if (OnBoardingManager.Instance.bEffective)
        {
            OnBoardingManager.Instance.ProcessEvent("recenterfinish", false);
        }
    }
}

/// <summary>
/// Static state shared between drag handling, the head-update callback and the video-end handler.
/// </summary>
public static class AppExpressSession
{
    public const float STANDARD_FOV = 60f;

    public const float MAIN_CAMERA_PORTRAIT_FOV = 106.666664f;

    public const float MAIN_CAMERA_LANDSCAPE_FOV = STANDARD_FOV;

    /// <summary>
    /// Accumulated drag offset added to the head rotation on every head update. ProcessDragBias
    /// keeps z at zero, so dragging never rolls the view.
    /// </summary>
    public static Vector3 RotationDragBias = Vector3.zero;
    public static bool bCancelAutoUpnext { get; set; }

    /// <summary>
    /// Each call adds a tenth of the press delta: horizontal drag changes y with its sign inverted,
    /// and vertical drag changes x. For example, a delta of (20, -10) adds -2 to y and -1 to x.
    /// </summary>
    public static void ProcessDragBias(PressInput pressInput)
    {
        RotationDragBias.y += -pressInput.PressPositionDelta.x / 10;
        RotationDragBias.x += pressInput.PressPositionDelta.y / 10;
        RotationDragBias.z = 0f;
    }
}

public class ExpressViewAttribute : System.Attribute
{
    /// <summary>
    /// A type that does not derive from ExpressView is only logged as an error; ViewType is still
    /// stored.
    /// </summary>
    public ExpressViewAttribute(System.Type viewType)
    {
        if (!viewType.IsSubclassOf(typeof(ExpressUI.ExpressView)))
        {
            BelnoRex.LogError(" PanelNameAttribute's ctor parameter : " + viewType.Name + " is not the subclass of ExpressView");
        }
        this.ViewType = viewType;
    }

    public System.Type ViewType { get; set; }
}
