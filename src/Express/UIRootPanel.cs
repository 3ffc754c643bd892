using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

/// <summary>
/// Base of every player panel. AppExpressModule initialises each panel once (Init), then loads the
/// one matching the content and view type (OnLoad), caches the one it leaves (OnCache) and drives
/// the loaded one every frame (PanelUpdate, PanelLateUpdate).
/// The panel binds its [ObjectBinder] fields and its buttons (bind_Btn_X to StaBtn_X) on Init and
/// builds the play/pause/replay and progress bar parts from them. The main UI (MainRootCanvasGroup)
/// is shown and hidden with a fade; a click on nothing toggles it, and it hides itself after
/// AUTO_CLOSE_MAIN_UI_TIME seconds without a click. A drag on nothing turns the view while IsDragRotationBiasEnabled.
/// </summary>
public abstract class UIRootPanel : MonoBehaviour
{
    public const float AUTO_CLOSE_MAIN_UI_TIME = 3f;
    public const float MAIN_UI_FADE_DURATION = 0.2f;

    [Header("Main UI")]
    [ObjectBinder("bind_MainRoot", Required = false)]
    public CanvasGroup MainRoot;
    [ObjectBinder("bind_CurrentTitleText", Required = false)]
    public Text CurrentTitle;
    [ObjectBinder("bind_TopBarActionBtnRoot", Required = false)]
    public GameObject TopBarActionBtnRoot;
    [ObjectBinder("bind_LoadingIcon", Required = false)]
    public GameObject LoadingIcon;

    [Header("Buttons")]
    [ObjectBinder("bind_Btn_Play", Required = false)]
    public ExpressButton BtnPlay;
    [ObjectBinder("bind_Btn_Pause", Required = false)]
    public ExpressButton BtnPause;
    [ObjectBinder("bind_Btn_Replay", Required = false)]
    public ExpressButton BtnReplay;
    [ObjectBinder("bind_Btn_PlayNext", Required = false)]
    public ExpressButton BtnPlayNext;
    [ObjectBinder("bind_Btn_PlayPrev", Required = false)]
    public ExpressButton BtnPlayPrev;
    [ObjectBinder("bind_Btn_Recenter", Required = false)]
    public ExpressButton BtnRecenter;
    [ObjectBinder("bind_Btn_ViewMode", Required = false)]
    public ExpressButton BtnViewMode;
    [ObjectBinder("bind_Btn_SelectResolution", Required = false)]
    public ExpressButton BtnResolutionSelect;
    [ObjectBinder("bind_Btn_Share", Required = false)]
    public ExpressButton BtnShare;
    [ObjectBinder("bind_Btn_ContentMore", Required = false)]
    public ExpressButton BtnContentMore;

    [Header("Progress")]
    [ObjectBinder("bind_ContentProgressBar", Required = false)]
    public ProgressBarEnhanced ContentProgressBar;
    [ObjectBinder("bind_CurrentTimeText", Required = false)]
    public Text CurrentTimeText;
    [ObjectBinder("bind_DurationTimeText", Required = false)]
    public Text DurationTimeText;

    [Header("Popups")]
    [ObjectBinder("bind_ResolutionSelectPanel", Required = false)]
    public PlayerResolutionSelection2D ResolutionSelectPanel;
    [ObjectBinder("bind_SharePopup", Required = false)]
    public PlayerSharePanel SharePopup;

    [Header("Content Actions")]
    [ObjectBinderRoot]
    [ObjectBinder("bind_LikeButton", Required = false)]
    public LikeContentButton LikeButton;
    [ObjectBinderRoot]
    [ObjectBinder("bind_BookmarkButton", Required = false)]
    public BookmarkContentButton BookmarkButton;
    [ObjectBinderRoot]
    [ObjectBinder("bind_FollowButton", Required = false)]
    public FollowButton FollowButton;
    [ObjectBinderRoot]
    [ObjectBinder("bind_AddCollectionButton", Required = false)]
    public AddToCollectionButton AddCollectionButton;

    public bool bInited { get; private set; }

    /// <summary>
    /// Whether the main UI is shown (or fading in).
    /// </summary>
    public bool bMainUIOpened { get; private set; }

    /// <summary>
    /// Set by a popup of the panel while it is open; the main UI then does not hide by itself and
    /// drags do not turn the view.
    /// </summary>
    public bool bHasPopupPanel { get; set; }

    /// <summary>
    /// Seconds since the main UI was opened or last clicked; reset it to keep the UI up longer.
    /// </summary>
    protected float _AutoCloseMainUITimer;

    /// <summary>
    /// Built on Init when the play, pause and replay buttons are bound.
    /// </summary>
    public ContentPlayerPanelPart.PlayPauseReplayPart PlayPauseReplayPart { get; private set; }

    /// <summary>
    /// Built on Init when the progress bar is bound.
    /// </summary>
    public ContentPlayerPanelPart.ProgressBarPart ProgressBarPart { get; private set; }

    public EEntityType CurrentEntityType
    {
        get { return Singleton<PlayerManager>.Instance.CurrentContentEntityType; }
    }

    public ContentInfo CurrentContentInfo
    {
        get { return Singleton<PlayerManager>.Instance.CurrentContentInfo; }
    }

    /// <summary>
    /// The group faded to show and hide the main UI; null when the panel has none.
    /// </summary>
    public virtual CanvasGroup MainRootCanvasGroup
    {
        get { return MainRoot; }
    }

    /// <summary>
    /// Opacity of the whole panel, through a CanvasGroup on the panel object.
    /// </summary>
    public float Alpha
    {
        get
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            return group != null ? group.alpha : 1f;
        }
        set
        {
            this.GetAddComponent<CanvasGroup>().alpha = value;
        }
    }

    #region Life cycle
    /// <summary>
    /// Runs once: binds the marked fields, the buttons, the localised texts and the onboarding
    /// hints, builds the parts, runs InternalInit and leaves the panel inactive until it is loaded.
    /// </summary>
    public void Init()
    {
        if (bInited)
        {
            return;
        }
        bInited = true;

        ObjectBinderUtils.BindObjects(this, transform);

        // Handlers of the panel's class and of this base (hence not declared only), then the
        // parts under the panel that handle their own buttons.
        ExpressUIUtils.MonoBehaviourBtnsBindFunction(this, false);
        foreach (InfoPanel info in GetComponentsInChildren<InfoPanel>(true))
        {
            ExpressUIUtils.MonoBehaviourBtnsBindFunction(info, true);
        }
        foreach (ExperienceSceneListHud sceneList in GetComponentsInChildren<ExperienceSceneListHud>(true))
        {
            ExpressUIUtils.MonoBehaviourBtnsBindFunction(sceneList, true);
        }
        ExpressUIUtils.MonoBehaviourTextLocalization(this);
        OnboardingManagerNew.MonoBehaviourRegisterOnboarding(this);

        if (ContentProgressBar != null)
        {
            ProgressBarPart = new ContentPlayerPanelPart.ProgressBarPart(this, ContentProgressBar, CurrentTimeText, DurationTimeText);
        }
        if (BtnPlay != null && BtnPause != null && BtnReplay != null)
        {
            PlayPauseReplayPart = new ContentPlayerPanelPart.PlayPauseReplayPart(this, BtnPlay, BtnPause, BtnReplay);
        }

        InternalInit();

        gameObject.SetActive(false);
    }

    public void OnLoad()
    {
        gameObject.SetActive(true);
        _AutoCloseMainUITimer = 0f;
        InternalLoad();
    }

    public void OnCache()
    {
        InternalCache();
        gameObject.SetActive(false);
    }

    protected virtual void InternalInit()
    {
    }

    protected virtual void InternalLoad()
    {
    }

    protected virtual void InternalCache()
    {
    }

    /// <summary>
    /// Turns the view with a drag on nothing, toggles the main UI with a click on nothing and runs
    /// the auto-close timer. Subclasses call it first.
    /// </summary>
    public virtual void PanelUpdate()
    {
        PressInput press = MonoSingleton<AppExpressModule>.Instance._PressInput;
        if (press.bPressing && IsDragRotationBiasEnabled())
        {
            AppExpressSession.ProcessDragBias(press);
        }
        if (press.bClickedNothing)
        {
            _AutoCloseMainUITimer = 0f;
            OnEndPressingRegardAsClickNothing();
        }
        UpdateAutoCloseMainUI();
    }

    public virtual void PanelLateUpdate()
    {
    }

    /// <summary>
    /// New content is about to start (the panel is already the current one).
    /// </summary>
    public virtual void OnPlayingBeforeBegin()
    {
    }

    public virtual void OnPlayingBegin()
    {
    }

    public virtual void OnBeforeBackToNative()
    {
    }
    #endregion

    #region Buttons
    protected void StaBtn_Play()
    {
        PlayPauseReplayPart.OnClickBtnPlay();
    }

    protected void StaBtn_Pause()
    {
        PlayPauseReplayPart.OnClickBtnPause();
    }

    protected void StaBtn_Replay()
    {
        PlayPauseReplayPart.OnClickBtnReplay();
    }

    protected void StaBtn_ViewMode()
    {
        MonoSingleton<AppExpressModule>.Instance.SwitchViewMode();
    }

    protected void StaBtn_PlayNext()
    {
        MonoSingleton<PlayerListManager>.Instance.PlayNextContent(true);
    }

    protected void StaBtn_PlayPrev()
    {
        MonoSingleton<PlayerListManager>.Instance.PlayPrevContent(true);
    }

    protected void StaBtn_Recenter()
    {
        MonoSingleton<AppExpressModule>.Instance.ExpressRecenter();
    }

    protected void StaBtn_Share()
    {
        SharePopup.ShowSharePanel();
    }
    #endregion

    #region Main UI
    public virtual bool CanOpenMainUI()
    {
        return true;
    }

    public virtual bool CanCloseMainUI()
    {
        return true;
    }

    /// <summary>
    /// Shows the main UI, at once or with a fade; unless bForce it does nothing while CanOpenMainUI
    /// refuses. Input reaches it when it is fully shown.
    /// </summary>
    public void CheckOpenMainUI(bool bInstant, bool bForce = false)
    {
        if (!bForce && !CanOpenMainUI())
        {
            return;
        }
        bMainUIOpened = true;
        _AutoCloseMainUITimer = 0f;

        CanvasGroup group = MainRootCanvasGroup;
        if (group == null)
        {
            return;
        }
        if (bInstant)
        {
            StopMainRootFade(group);
            group.alpha = 1f;
            group.blocksRaycasts = true;
        }
        else
        {
            TweenCGAlpha.Tween(group.gameObject, MAIN_UI_FADE_DURATION, 1f, () => { group.blocksRaycasts = true; });
        }
    }

    /// <summary>
    /// Hides the main UI, at once or with a fade; unless bForce it does nothing while
    /// CanCloseMainUI refuses. Input stops reaching it at once.
    /// </summary>
    public void CheckCloseMainUI(bool bInstant, bool bForce = false)
    {
        if (!bForce && !CanCloseMainUI())
        {
            return;
        }
        bMainUIOpened = false;

        CanvasGroup group = MainRootCanvasGroup;
        if (group == null)
        {
            return;
        }
        group.blocksRaycasts = false;
        if (bInstant)
        {
            StopMainRootFade(group);
            group.alpha = 0f;
        }
        else
        {
            TweenCGAlpha.Tween(group.gameObject, MAIN_UI_FADE_DURATION, 0f);
        }
    }

    /// <summary>
    /// Returning true swallows the click on nothing before it toggles the main UI (the subclass
    /// closes something of its own instead).
    /// </summary>
    protected virtual bool ClickNothingCloseMainUIBlocker()
    {
        return false;
    }

    /// <summary>
    /// A click that landed on nothing: toggles the main UI.
    /// </summary>
    protected virtual void OnEndPressingRegardAsClickNothing()
    {
        if (ClickNothingCloseMainUIBlocker())
        {
            return;
        }
        if (bMainUIOpened)
        {
            CheckCloseMainUI(false);
        }
        else
        {
            CheckOpenMainUI(false);
        }
    }

    protected virtual bool IsDragRotationBiasEnabled()
    {
        return !bHasPopupPanel;
    }

    private void UpdateAutoCloseMainUI()
    {
        // The timer pauses while the screen is held, so the UI stays up during a drag.
        if (!bMainUIOpened || bHasPopupPanel || Input.GetMouseButton(0))
        {
            return;
        }
        _AutoCloseMainUITimer += Time.deltaTime;
        if (_AutoCloseMainUITimer >= AUTO_CLOSE_MAIN_UI_TIME)
        {
            _AutoCloseMainUITimer = 0f;
            CheckCloseMainUI(false);
        }
    }

    private static void StopMainRootFade(CanvasGroup group)
    {
        TweenCGAlpha fade = group.GetComponent<TweenCGAlpha>();
        if (fade != null)
        {
            fade.enabled = false;
        }
    }
    #endregion
}
