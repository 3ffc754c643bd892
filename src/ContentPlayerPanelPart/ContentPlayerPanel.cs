/*
 * Drives the content player's on-screen controls. When ContentPlayerPanel is loaded with a
 * ContentPlayerPanelLoadInfo that carries processed content, it stores that content and its entity
 * type. It then redraws the title, the play/pause/replay buttons, the progress bar and the voice
 * buttons. Player messages registered in Init redraw parts of the panel as playback buffers, ends
 * or finishes loading a scene. ViewUpdate polls the progress bar and the hover timers that open
 * the volume and resolution popups after a short hover. PlayPauseReplayPart shows at most one of
 * its three buttons, chosen from the player manager's state, and passes clicks on to the player
 * manager.
 */
using DG.Tweening;
using ExpressUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendeBex;
using VeerYeast;


/// <summary>
/// Loaded content is kept in CurrentProcessedContent and CurrentEntityType, which the express and
/// hover methods read, so those methods only show meaningful values after a load with processed
/// content.
/// </summary>
public class ContentPlayerPanel : ExpressPanel, IExpressViewUpdate
{
    [Header("Area Root")]
    public RectTransform MiddleRoot;
    public RectTransform UpNextRoot;
    public RectTransform LoadingAnimRoot;
    public RectTransform SceneListRoot;

    [Header("Top")]
    public Text          ContentTitle;
    #region middle area
    [Header("Middle Area")]
    //Nav Content
    public Button BtnNextContent;
    public Button BtnPreContent;
    public Button BtnRecenter;
    public Button BtnVoice;
    public Button BtnOpenVoice;
    public Button BtnCloseVoice;
    public Button BtnResolution;
    public ExpressSlider VoiceValueBar;
    public RectTransform VoiceValueBarRoot;
    public RectTransform ResolutionAreaRoot;
    public Text         ResolutionText;

    private List<int> _SupportedResolutionList;
    public ContentPlayerPanelPart.PlayPauseReplayPart PlayPauseReplayPart;
    public ExpressButton BtnPlay;
    public ExpressButton BtnPause;
    public ExpressButton BtnRePlay;

    public ContentPlayerPanelPart.ProgressBarPart ProgressBarPart;
    public ProgressBarEnhanced ContentProgressBar;
    public Text CurrentTimeText;
    public Text DurationTimeText;
    public RectTransform SceneListOpenListButtonRoot;
    public RectTransform SceneListAreaRoot;

    /// <summary>
    /// Paused, reusable tween that moves MiddleRoot from its anchored position to (0, -232) over
    /// 0.3 seconds; it is created in InitTween and rewound on each content load.
    /// </summary>
    private Tween _MainAreaOnExperienceSceneListOpenTween;
    #endregion middle area

    #region upnext area
    [Header("UpNext Area")]
    public RectTransform HasNextRoot;
    public RectTransform HasNoNextRoot;
    public Image         ContentPlaceHolderImage;
    public RawImage      ContentThumbnailImage;
    public Text          UpNextContentTitle;
    public GameObject    UpNextPlayHoverEffectRoot;
    public ExpressButton BtnCancelUpNext;
    public Image         UpnextProgressImage;
    public ExpressButton BtnLike;
    public ExpressButton BtnDeleteLike;
    #endregion upnext area
    
    #region voice area
    /// <summary>
    /// Volume popup hover state: HoverBegin arms _bVoiceHovered, UpdateVoiceHovered adds to
    /// _VoiceHoveredTimer while it stays armed, and once the timer reaches VOICE_HOVER_TRIGGER_TIME
    /// the popup opens and _bVoiceAreaOpened stays true until HoverEnd or ResetVoiceArea.
    /// </summary>
    private bool _bVoiceHovered;
    private bool _bVoiceAreaOpened;
    private const float VOICE_HOVER_TRIGGER_TIME = 0.1f;
    private float _VoiceHoveredTimer;

    /// <summary>
    /// Same hover-to-open scheme for the resolution popup, but the timer only runs while
    /// CurrentEntityType is Video.
    /// </summary>
    private bool _bResolutionHovered;
    private bool _bResolutionAreaOpened;
    private const float RESOLUTION_HOVER_TRIGGER_TIME = 0.1f;
    private float _ResolutionHoveredTimer;
    #endregion voice area

    protected override void Init(ExpressViewInitInfo initInfo)
    {
        //bind listener reference
        InitProgressBar();
        InitPlayPauseReplay();
        InitVoiceValueBar();
        InitPreNextContentItem();
        InitUpNext();
        // InitTween must run before any load, because ResetExpressByProcessedContent restarts and
        // pauses the tween it creates.
        InitTween();
        
        // Each registration ties a message name to a handler on this panel, so these handlers run
        // when the player module posts the matching message.
        MessageHubModule.Register(this, "ContentPlayerModule_OnContentBeginPlay"         , HandleOnContentBeginPlayMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoStartBuffering"      , HandleOnVideoStartBufferingMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishBuffering"     , HandleOnVideoFinishBufferingMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoEnd"                 , HandleOnVideoEndMessage);
        MessageHubModule.Register(this, "ContentPlayerModule_OnExperienceVideoEnd"       , HandleOnExperienceVideoEndMessage);
        MessageHubModule.Register(this, "ExperienceMessage_OnEndLoadScene"               , HandleOnEndLoadSceneMessage);
    }
    private void InitProgressBar()
    {
    }
    private void InitPlayPauseReplay()
    {
    }
    private void InitTween()
    {
        // SetAutoKill(false) keeps the tween alive after it completes so later loads can restart
        // it, and Pause stops it from playing right after creation.
        _MainAreaOnExperienceSceneListOpenTween =
            DOTween.To(
                () => { return MiddleRoot.anchoredPosition; },
                (Vector2 pos) => { MiddleRoot.anchoredPosition = pos; },
                new Vector2(0, -232),
                0.3f)
            .SetAutoKill(false)
            .Pause();
    }
    private void InitVoiceValueBar()
    {
        //Initialize volume by saved valume
        float curveVolume = this.PlayerMgr.MediaVolume;
        // The slider is set from the saved volume before the listener is added, so this first
        // assignment does not write back or save the config.
        VoiceValueBar.value = curveVolume;
        // Every later slider change becomes the media volume and is saved at once.
        VoiceValueBar.onValueChanged.AddListener(delegate(float f) {
            this.PlayerMgr.MediaVolume = f;
            this.PlayerMgr.SaveVolumeConfig();
        });
    }
    private void InitPreNextContentItem()
    {

    }
    #region function
    /// <summary>
    /// Per-update poll; the hover timers count Time.deltaTime, so how soon the popups open depends
    /// on this being called on each frame.
    /// </summary>
    public void ViewUpdate()
    {
        ProgressBarPart.UpdateProgressBar();
        UpdateVoiceHovered();
        UpdateResolutionHovered();
        UpdateUpnextProgress();
    }
    public override void OnBeginCache()
    {

    }
    protected override void OnLoad(ExpressViewLoadInfo loadInfo)
    {
        // Each load starts from the same layout: middle controls visible, up-next and loading
        // animation hidden; the activeSelf checks skip SetActive calls that would change nothing.
        if (!MiddleRoot.gameObject.activeSelf) { MiddleRoot.gameObject.SetActive(true); }
        if (UpNextRoot.gameObject.activeSelf) { UpNextRoot.gameObject.SetActive(false); }
        if (LoadingAnimRoot.gameObject.activeSelf) { LoadingAnimRoot.gameObject.SetActive(false); }
        ProcessedContentInfo processedContent = null;
        // Any other kind of load info, or one without processed content, falls through to
        // ResetExpressAuto.
        if (loadInfo is ContentPlayerPanelLoadInfo)
        {
            var contentPlayerEntityLoadInfo = loadInfo as ContentPlayerPanelLoadInfo;
            processedContent = contentPlayerEntityLoadInfo.ProcessedContent;
        }
        if (processedContent != null)
        {
            ResetExpressByProcessedContent(processedContent);
        }
        else
        {
            ResetExpressAuto();
        }
    }
    protected override void OnCache()
    {
    }
    protected override void OnOpen()
    {
        base.OnOpen();
    }
    #endregion function

    #region view update
    public ProcessedContentInfo CurrentProcessedContent { get; private set; }

    public EEntityType CurrentEntityType { get; private set; }

    /// <summary>
    /// Looked up through the ContentPlayerModule singleton on every access rather than cached.
    /// </summary>
    public PlayerManager PlayerMgr => VeerYeast.Singleton<ContentPlayerModule>.Instance.PlayerManager;


    private void ResetExpressAuto()
    {
    }
    private void ResetExpressByProcessedContent(ProcessedContentInfo processedContent)
    {
        // A null argument is logged and ignored, leaving the previous content and view as they
        // were.
        if (processedContent == null)
        {
            BelnoRex.Log(" try to load ResetExpressByProcessedContent but in processedContent is null or not processedContent ...");
            return;
        }
        // Both properties must be set before the express calls below, since ExpressContentTitle
        // and ExpressVoiceButton read CurrentProcessedContent and the resolution hover logic reads
        // CurrentEntityType.
        this.CurrentProcessedContent = processedContent;
        this.CurrentEntityType = ContentUtils.GetEntityType(processedContent.Content);
        ExpressContentTitle();
        PlayPauseReplayPart.Express();
        ExpressPreNextRelated();
        ProgressBarPart.Express();
        ExpressResolution();
        ExpressVoiceButton();
        // The middle area is put back at its resting position and the tween is rewound and left
        // paused, so a new load never starts with the area shifted by 232 units.
        MiddleRoot.anchoredPosition = Vector2.zero;
        _MainAreaOnExperienceSceneListOpenTween.Restart(true);
        _MainAreaOnExperienceSceneListOpenTween.Pause();
        // The scene list is shown only while the player manager is playing an experience.
        if (PlayerMgr.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayExperience)
        {
            SceneListRoot.gameObject.SetActive(true);
        }
        else
        {
            SceneListRoot.gameObject.SetActive(false);
        }
    }
    private void ExpressContentTitle()
    {
        ContentTitle.text = CurrentProcessedContent.Content.Name;
    }

    private void ExpressPreNextRelated()
    {

    }
    private void ExpressResolution()
    {
    }

    /// <summary>
    /// For Video, Image and Experience content, the button shown is the one that flips the current
    /// setting: sound off shows BtnOpenVoice and sound on shows BtnCloseVoice. Other entity types
    /// leave both buttons as they were, though the volume popup is still closed.
    /// </summary>
    private void ExpressVoiceButton()
    {
        ResetVoiceArea();
        var type = ContentUtils.GetEntityType(CurrentProcessedContent.Content);
        switch (type)
        {
            case EEntityType.Video:
            case EEntityType.Image:
            case EEntityType.Experience:
            {
                var isOff = PlayerMgr.MediaSoundOff;
                BtnOpenVoice.gameObject.SetActive(isOff);
                BtnCloseVoice.gameObject.SetActive(!isOff);
            } break;
        }
    }
    #endregion view update
    #region upnext
    private void InitUpNext()
    {
        ContentPlaceHolderImage.sprite = StaticResourceModule.GetStaticResource<Sprite>("UI/DevPlaceholder/img_placeholder_1");
    }
    private void UpdateUpnextProgress()
    {
    }
    private void ShowUpNext()
    {
    }
    private void ExpressLikeRelated()
    {
        // Exactly one of the two like buttons is visible: the like button when the content is not
        // yet liked, the delete-like button when it is.
        BtnLike.gameObject.SetActive(!CurrentProcessedContent.Content.bHaveILiked);
        BtnDeleteLike.gameObject.SetActive(CurrentProcessedContent.Content.bHaveILiked);
    }

    private void StaBtn_PlayUpNext_HoverBegin()
    {
        UpNextPlayHoverEffectRoot.SetActive(true);
    }
    private void StaBtn_PlayUpNext_HoverEnd()
    {
        UpNextPlayHoverEffectRoot.SetActive(false);
    }
    #endregion upnext

    #region message handler
    private void HandleOnContentBeginPlayMessage()
    {
        // Ignored until the panel reports bStableShow.
        if (!bStableShow) { return; }
        this.ResetExpressAuto();
    }
    private void HandleOnVideoStartBufferingMessage()
    {
        // The loading animation stays hidden while the up-next area is showing.
        if (!UpNextRoot.gameObject.activeSelf) { LoadingAnimRoot.gameObject.SetActive(true); }
    }
    private void HandleOnVideoFinishBufferingMessage()
    {
        LoadingAnimRoot.gameObject.SetActive(false);
        // Progress is redrawn only for video or experience playback; in other states the handler
        // only hides the loading animation.
        PlayerManager.EPlayerManagerState state = this.PlayerMgr.CurrentPlayerManagerState;
        if (state == PlayerManager.EPlayerManagerState.PlayVideo || state == PlayerManager.EPlayerManagerState.PlayExperience)
        {
            ProgressBarPart.Express();
        }
    }
    private void HandleOnVideoEndMessage()
    {
        // At the end of a video the replay button replaces the others before up-next is shown.
        PlayPauseReplayPart.SetAsReplay();
        ShowUpNext();
    }
    private void HandleOnExperienceVideoEndMessage()
    {
        this.PlayPauseReplayPart.Express();
    }
    private void HandleOnInternalLikeContentMessage()
    {
        ExpressLikeRelated();
    }
    private void HandleOnLikeApiCallbackMessage()
    {
        ExpressLikeRelated();
    }
    private void HandleOnEndLoadSceneMessage()
    {
        this.ProgressBarPart.Express();
        this.PlayPauseReplayPart.Express();
    }
    #endregion message handler

    #region static button callback
    private void StaBtn_NextContent_HoverBegin() { BtnNextContent.gameObject.SetActive(true); }
    private void StaBtn_PreContent_HoverBegin() { BtnPreContent.gameObject.SetActive(true); }

    #endregion static button callback

    #region static button callback
    private void StaBtn_Play() { PlayPauseReplayPart.OnClickBtnPlay(); }
    private void StaBtn_Pause() { PlayPauseReplayPart.OnClickBtnPause(); }
    private void StaBtn_Replay() { PlayPauseReplayPart.OnClickBtnReplay(); }
    #endregion static button callback

    #region static button callback
    /// <summary>
    /// Returns the volume popup to closed: clears the hover flag and timer, hides the bar, and
    /// un-culls the voice button graphic that OpenVoiceArea culls.
    /// </summary>
    private void ResetVoiceArea()
    {
        _bVoiceHovered = false;
        _VoiceHoveredTimer = 0f;
        _bVoiceAreaOpened = false;
        VoiceValueBarRoot.gameObject.SetActive(false);
        BtnVoice.targetGraphic.canvasRenderer.cull = false;
    }
    private void StaBtn_Voice_HoverBegin()
    {
        // Hovering again while the popup is open does not restart the timer.
        if (!_bVoiceAreaOpened)
        {
            _bVoiceHovered = true;
            _VoiceHoveredTimer = 0f;
        }
    }
    private void StaBtn_Voice_HoverEnd()
    {
        // Leaving closes an open popup at once with no delay; a hover that has not yet opened the
        // popup is just disarmed.
        _bVoiceHovered = false;
        if (_bVoiceAreaOpened)
        {
            _bVoiceAreaOpened = false;
            VoiceValueBarRoot.gameObject.SetActive(false);
            BtnVoice.targetGraphic.canvasRenderer.cull = false;
        }
    }
    /// <summary>
    /// With frames of 0.03 s the timer reads 0.03, 0.06, 0.09, 0.12, so the popup opens on the
    /// fourth update after the hover begins; nothing happens while the popup is already open.
    /// </summary>
    private void UpdateVoiceHovered()//hover with time
    {
        if (!_bVoiceAreaOpened)
        {
            if (_bVoiceHovered)
            {
                _VoiceHoveredTimer += Time.deltaTime;
                if (_VoiceHoveredTimer >= VOICE_HOVER_TRIGGER_TIME)
                {
                    OpenVoiceArea();
                }
            }
        }
    }
    private void OpenVoiceArea()
    {
        _bVoiceHovered = false;
        _VoiceHoveredTimer = 0f;
        _bVoiceAreaOpened = true;
        VoiceValueBarRoot.gameObject.SetActive(true);
        // Culling the canvas renderer hides the voice button's graphic for as long as the volume
        // bar is shown.
        BtnVoice.targetGraphic.canvasRenderer.cull = true;
    }

    /// <summary>
    /// Mutes and saves the setting, then swaps to BtnOpenVoice so the next click unmutes; the
    /// slider's volume value is left unchanged.
    /// </summary>
    private void StaBtn_CloseVoice()
    {
        PlayerMgr.MediaSoundOff = true;
        PlayerMgr.SaveVolumeConfig();
        BtnCloseVoice.gameObject.SetActive(false);
        BtnOpenVoice.gameObject.SetActive(true);
    }
    private void StaBtn_OpenVoice()
    {
        PlayerMgr.MediaSoundOff = false;
        PlayerMgr.SaveVolumeConfig();
        BtnCloseVoice.gameObject.SetActive(true);
        BtnOpenVoice.gameObject.SetActive(false);
    }
    #endregion static button callback

    #region static button callback
    private void ResetResolutionArea()
    {
        _bResolutionHovered = false;
        _ResolutionHoveredTimer = 0f;
        _bResolutionAreaOpened = false;
        ResolutionAreaRoot.gameObject.SetActive(false);
        BtnResolution.targetGraphic.canvasRenderer.cull = false;
    }
    private void StaBtn_Resolution_HoverBegin()
    {
        if (!_bResolutionAreaOpened)
        {
            _bResolutionHovered = true;
            _ResolutionHoveredTimer = 0f;
        }
    }
    private void StaBtn_Resolution_HoverEnd()
    {
        _bResolutionHovered = false;
        if (_bResolutionAreaOpened)
        {
            CloseResolutionArea();
        }
    }
    private void UpdateResolutionHovered()//hover with time
    {
        // The resolution popup only opens for Video entities; for other types the hover flag can
        // stay set but the timer does not advance.
        if (CurrentEntityType == EEntityType.Video)
        {
            if (!_bResolutionAreaOpened)
            {
                if (_bResolutionHovered)
                {
                    _ResolutionHoveredTimer += Time.deltaTime;
                    if (_ResolutionHoveredTimer >= RESOLUTION_HOVER_TRIGGER_TIME)
                    {
                        OpenResolutionArea();
                    }
                }
            }
        }
    }
    private void OpenResolutionArea()
    {
        if (CurrentEntityType == EEntityType.Video)
        {
            _bResolutionHovered = false;
            _ResolutionHoveredTimer = 0f;
            _bResolutionAreaOpened = true;
            ResolutionAreaRoot.gameObject.SetActive(true);
            BtnResolution.targetGraphic.canvasRenderer.cull = true;
        }
    }
    private void CloseResolutionArea()
    {
        if (CurrentEntityType == EEntityType.Video)
        {
            _bResolutionAreaOpened = false;
            ResolutionAreaRoot.gameObject.SetActive(false);
            BtnResolution.targetGraphic.canvasRenderer.cull = false;
        }
    }
    #endregion static button callback
}
namespace ContentPlayerPanelPart
{
    /// <summary>
    /// Plain class rather than a MonoBehaviour, holding the three buttons it toggles; its delayed
    /// refresh after a click therefore runs on the App singleton's coroutine runner.
    /// </summary>
    public class PlayPauseReplayPart
    {
        public PlayPauseReplayPart(
            UIRootPanel panel,
            ExpressButton btnPlay,
            ExpressButton btnPause,
            ExpressButton btnRePlay)
        {
            BindReference(
                panel,
                btnPlay,
                btnPause,
                btnRePlay);
        }
        private void BindReference(
            UIRootPanel panel,
            ExpressButton btnPlay,
            ExpressButton btnPause,
            ExpressButton btnRePlay)
        {
            this.UIRootPanel = panel;
            this.BtnPlay = btnPlay;
            this.BtnPause = btnPause;
            this.BtnRePlay = btnRePlay;
        }
        //variable
        public UIRootPanel UIRootPanel { get; private set; }
        public ExpressButton BtnPlay { get; private set; }
        public ExpressButton BtnPause { get; private set; }
        public ExpressButton BtnRePlay { get; private set; }

        //decoration
        private PlayerManager.EPlayerManagerState CurrentPlayerManagerState => VeerYeast.Singleton<PlayerManager>.Instance.CurrentPlayerManagerState;

        //express
        internal void Express()
        {
            // States other than PlayVideo and PlayExperience hide all three buttons.
            if (this.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayVideo)
            {
                ExpressForVideoEntity();
            }
            else if (this.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayExperience)
            {
                ExpressForExperienceEntity();
            }
            else
            {
                SetAsDisable();
            }
        }
        private void ExpressForVideoEntity()
        {
            // Paused shows Play, End shows Replay, and any other media state shows Pause.
            if (VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerState == MediaPlayerState.Paused)
            {
                this.SetAsPlay();
            }
            else if (VeerYeast.Singleton<PlayerManager>.Instance.VideoCtrl.MediaPlayerState == MediaPlayerState.End)
            {
                this.SetAsReplay();
            }
            else
            {
                this.SetAsPause();
            }
        }
        public void ExpressForExperienceEntity()
        {
            ExperiencePortraitPanel panelPo = VeerYeast.MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel;
            ExperienceLandscapePanel panelLa = VeerYeast.MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel;
            // Both orientation panels get their progress bars enabled first; the End branches
            // below disable them again, so a finished experience has no usable progress bar.
            panelPo.AvailableProgressBar();
            panelLa.AvailableProgressBar();
            ZendeBex.ExperienceTimeLineControlMode mode = VeerYeast.Singleton<ZendeBex.ExperienceSceneAdmin>.Instance.TimelineControlMode;
            // In ExperienceAdmin mode the timeline state decides; a state other than Playing,
            // Paused or End leaves the buttons as they were.
            if (mode ==ZendeBex.ExperienceTimeLineControlMode.ExperienceAdmin)
            {
                ZendeBex.ExperienceTimelineState state = VeerYeast.Singleton<ZendeBex.ExperienceSceneAdmin>.Instance.Timeline.State;
                if (state == ZendeBex.ExperienceTimelineState.Playing)
                {
                    this.SetAsPause();
                }
                else if (state == ZendeBex.ExperienceTimelineState.Paused)
                {
                    this.SetAsPlay();
                }
                else if ((state == ZendeBex.ExperienceTimelineState.End))
                {
                    panelPo.DisableProgressBar();
                    panelLa.DisableProgressBar();
                    this.SetAsReplay();
                }
            }
            else if (mode == ZendeBex.ExperienceTimeLineControlMode.ExperienceVideo)
            {
                if (PlayerControllerExperience.Instance.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Paused)
                {
                    this.SetAsPlay();
                }
                else if (PlayerControllerExperience.Instance.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.End)
                {
                    panelPo.DisableProgressBar();
                    panelLa.DisableProgressBar();
                    this.SetAsReplay();
                }
                else
                {
                    this.SetAsPause();
                }
            }
            else
            {
                // Any other control mode hides all three buttons.
                this.SetAsDisable();
            }
        }
        //activity
        internal void SetAsDisable()
        {
            // Each SetAs method leaves exactly one button visible, except SetAsDisable, which
            // hides all three.
            BtnPlay.gameObject.SetActive(false);
            BtnPause.gameObject.SetActive(false);
            BtnRePlay.gameObject.SetActive(false);
        }
        internal void SetAsPlay()
        {
            BtnPlay.gameObject.SetActive(true);
            BtnPause.gameObject.SetActive(false);
            BtnRePlay.gameObject.SetActive(false);
        }
        internal void SetAsPause()
        {
            BtnPlay.gameObject.SetActive(false);
            BtnPause.gameObject.SetActive(true);
            BtnRePlay.gameObject.SetActive(false);
        }
        internal void SetAsReplay()
        {
            BtnPlay.gameObject.SetActive(false);
            BtnPause.gameObject.SetActive(false);
            BtnRePlay.gameObject.SetActive(true);
        }
        internal void OnClickBtnPlay()//video[ADDED]experience
        {
            // The button set is recomputed one frame later through Express, giving the player a
            // frame to change state before that state is read.
            VeerYeast.Singleton<PlayerManager>.Instance.PlayerTryPlay();
            VeerYeast.MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForFrame(1, Express));
        }
        internal void OnClickBtnPause()//video[ADDED]experience
        {
            VeerYeast.Singleton<PlayerManager>.Instance.PlayerTryPause();
            VeerYeast.MonoSingleton<App>.Instance.StartCoroutine(CoroutineUtils.WaitForFrame(1, Express));
        }
        internal void OnClickBtnReplay()//video[ADDED]experience
        {
            VeerYeast.Singleton<PlayerManager>.Instance.PlayerTryReplay();
            // Replay shows Pause right away instead of reading the player state a frame later.
            SetAsPause();

            #region Reset Multichoice UI
            // Multi-choice hotspots in the current scene are reset only if that scene has any.
            if (VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.CurrentSceneHasMultiCoiceObject())
            {
                VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.ResetAllMultiChoiceHotspots();//replay can not reset multichoice hotspots
            }
            #endregion Reset Multichoice UI
        }
    }
}
