/*
 * Plays scene-based "experiences" on top of the base player and keeps the scene list, dimming and
 * controls in step. PlaySourceInternal clears earlier state and requests the experience by id. The
 * reply goes through GetExperienceCallback, which drops stale replies, into ProcessExperience: it
 * parses the script, starts playback, then asks for the scene thumbnails. Their reply fills the
 * static CurrentExperienceSimpleInfo, which GotoScene and GetCurrentSceneIndex read. Play, Pause,
 * Replay and GetCurrentIsPlaying dispatch on the timeline control mode, either to the scene
 * timeline or to the media player. DimEnvironment builds the shared tween that BrightEnvironment
 * later plays backwards, banning interaction in between.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using UnityEngine;
using VeerYeast;
using ZendeBex;

public class PlayerControllerExperience : PlayerControllerBase
{
    #region Members & Properties

    /// <summary>
    /// Assigned only by the first Init call, so a later instance never replaces it; the buffering
    /// messages use it as their sender.
    /// </summary>
    public static PlayerControllerExperience Instance;

    public MediaPlayerCtrlBase MediaPlayerCtrl { get { return Singleton<ContentPlayerModule>.Instance.PlayerManager.VideoCtrl.MediaPlayerCtrl; } }
    public PhotoPlayerCtrl PhotoCtrl { get { return MonoSingleton<PhotoPlayerCtrl>.Instance; } }

    public ContentPlayerPanel ContentPlayerPanel;

    private bool _bIsBuffering;

    /// <summary>
    /// Posts the start or finish message only on a real change, so false to true posts "start" once
    /// and a repeated true posts nothing.
    /// </summary>
    public bool bIsBuffering
    {
        get { return _bIsBuffering; }
        set
        {
            if (_bIsBuffering == value)
            {
                return;
            }
            _bIsBuffering = value;
            if (_bIsBuffering)
            {
                MessageHubModule.Post(Instance, "ContentPlayerModule_OnExperienceStartBuffering");
            }
            if (!_bIsBuffering)
            {
                MessageHubModule.Post(Instance, "ContentPlayerModule_OnExperienceFinishBuffering");
            }
        }
    }

    /// <summary>
    /// The request in flight; GetExperienceCallback compares its ReqId with the reply's id, so a
    /// reply to an earlier, replaced request is ignored.
    /// </summary>
    private SimpleHttpReq _GetExperienceReq;
    private string _GetExperienceScriptString;
    private string _GetExperienceAssetsString;

    /// <summary>
    /// Static and reset to null whenever a new source starts; rebuilt only after the thumbnail
    /// reply arrives, so scene lookups by index fail quietly until then.
    /// </summary>
    public static ExperienceSimpleInfo CurrentExperienceSimpleInfo;

    /// <summary>
    /// Index of the playing stream within the list sorted by ascending resolution, or -1 when it
    /// can't be determined.
    /// </summary>
    public int CurrentResolutionIndex
    {
        get { return GetCurrentResolutionIndex(); }
        set { }
    }
    private int _ChangeResolutionReseekPos;

    public VideoVRPanel VideoVRPanel { get { return MonoSingleton<AppHierarchy>.Instance.VideoVRPanel; } }
    public bool bEnvitonmentDimmed { get; private set; }


    public bool IsChangingResolution { get; set; }

    /// <summary>
    /// Becomes true after a script parses and starts playing; SetBtnInterativeInContentPlayerPanel
    /// also writes it together with the button states.
    /// </summary>
    public bool InteractBtnResolutionAndPlayPauseInContentPlayerPanel;

    /// <summary>
    /// Play state to restore later: OnMultiChoiceHotspotDisappear stores Playing here instead of
    /// playing while a card modal is open, and ResetPlayState applies it on the next play message.
    /// </summary>
    public ExperienceTimelineState ExperienceIsPlayingBeforeClickExpand;

    #endregion

    #region Initial

    /// <summary>
    /// Registers every message-hub handler this controller relies on; two handlers are bound to
    /// OnExperiencePlay, one lifting the countdown pause and one restoring the saved play state.
    /// </summary>
    public override void Init()
    {

        if (Instance == null)
        {
            Instance = this;
        }

        ExperienceCoreAdmin.ExperienceCoreInit();
        SetPhotoPlayerCtrl();

        // Resets the global content tint to opaque white.
        Singleton<PlayerEnvironmentController>.Instance.ContentGlobalColor = new Color(1, 1, 1);

        // The payload is cast with "as", so a payload of another type reaches ShowCountdownUI as
        // null.
        MessageHubModule.Register(this, "ExperienceMessage_OnShowMultiChoiceHotspotPause",
            delegate (object multiObj)
            {
                ShowCountdownUI(multiObj as MultipleChoiceObject);
            });
        // A scene-jump trigger reuses the disappear handler so the countdown and hotspots are
        // cleared before the jump.
        MessageHubModule.Register(this, "ExperienceMessage_OnGotoSceneActionTrigger", OnMultiChoiceHotspotDisappear);
        MessageHubModule.Register(this, "ExperienceMessage_OnMultiChoiceHotspotDisappear", OnMultiChoiceHotspotDisappear);
        MessageHubModule.Register(this, "ExperienceMessage_OnGotoSceneActionDelayTransition", (obj) => OnAddSpecialTimelineEvent(obj as ExperienceEventAction));

        MessageHubModule.Register(this, "ExperienceMessage_OnBeginUnloadScene", Singleton<ExperienceSceneAdmin>.Instance.ResetAllMultiChoiceHotspots);
        MessageHubModule.Register(this, "ExperienceMessage_OnEndUnloadScene", SpecialUtils.DestroyCountdownObj);
        MessageHubModule.Register(this, "ExperienceMessage_OnExperiencePause", () => { SpecialUtils.PauseCountDown = true; });
        MessageHubModule.Register(this, "ExperienceMessage_OnExperiencePlay", () => { SpecialUtils.PauseCountDown = false; });
        MessageHubModule.Register(this, "ExperienceMessage_OnExperiencePlay", ResetPlayState);
        // Scene objects are hidden while the video stream is being swapped and shown again once
        // the swap reports completion.
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoStartChangingResolution", () => { Singleton<ExperienceSceneAdmin>.Instance.HandleCurrentSceneAllObjects(false); });
        MessageHubModule.Register(this, "ContentPlayerModule_OnVideoFinishChangingResolution", () => { Singleton<ExperienceSceneAdmin>.Instance.HandleCurrentSceneAllObjects(true); });

    }

    private void HideAllMultiChoiceHotspots()
    {
        Singleton<ExperienceSceneAdmin>.Instance.HideAllMultiChoiceHotspots();
    }

    private void OnAddSpecialTimelineEvent(ExperienceEventAction delayAction)
    {
        Singleton<ExperienceSceneAdmin>.Instance.Timeline.OnAddSpecialEventCondition(delayAction);
    }

    /// <summary>
    /// Resumes playback only when the current scene holds at least one MultipleChoiceObject; with a
    /// card modal open it records Playing instead. Example: a scene with two such objects and no
    /// modal calls Play. The countdown and hotspots are cleared in every case.
    /// </summary>
    public void OnMultiChoiceHotspotDisappear()
    {
        List<ExperienceObject> list = Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.ObjectList;
        int multipleChoiceCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] is MultipleChoiceObject)
            {
                multipleChoiceCount++;
            }
        }
        // The else belongs to the modal check, so a scene without multiple-choice objects leaves
        // the play state untouched.
        if (multipleChoiceCount > 0)
            if (!CardObject.IsModalOpen)
                Play();
            else
                ExperienceIsPlayingBeforeClickExpand = ExperienceTimelineState.Playing;
        SpecialUtils.DestroyCountdownObj();
        HideAllMultiChoiceHotspots();
    }

    /// <summary>
    /// An exception at any step is caught and logged, so the steps after the failing one are not
    /// done.
    /// </summary>
    private void SetPhotoPlayerCtrl()
    {
        try
        {
            MessageHubModule.Register(this, "ExperienceMessage_OnEndExpressScene", Singleton<ExperienceSceneAdmin>.Instance.OnPlayExperience);
            MessageHubModule.Register(this, "ExperienceMessage_OnEndUnloadScene", Singleton<ExperienceSceneAdmin>.Instance.OnExitExperience);
            PhotoCtrl.OnEnd = OnPanoPhotoPlayEnd;
            PhotoCtrl.OnPhotoPlay = OnPanoPhotoPlay;
        }
        catch (Exception e)
        {
            BelnoRex.Log("PhotoCtrl miss..." + e.Message);
        }
    }

    #endregion

    #region ProcessExperience

    /// <summary>
    /// Per-experience fields are cleared first so no callback or scene lookup sees data from the
    /// previous content; the request is then made by contentInfo.SafeId.
    /// </summary>
    protected override void PlaySourceInternal(ContentInfo contentInfo)
    {
        ExperienceSceneListHud.RemoveExperienceSceneListHudHideReason("playnothing");
                
        bIsBuffering = false;
        _GetExperienceReq = null;
        _GetExperienceScriptString = null;
        _GetExperienceAssetsString = null;
        CurrentExperienceSimpleInfo = null;
        var flag = false;
        if (!flag)
        {
            if (_GetExperienceReq != null)
            {
                _GetExperienceReq.Abort();
                _GetExperienceReq = null;
            }
            BaseApiInstance baseApiInstance = new BaseApiInstance();
            baseApiInstance.ApiId = HttpApiConst.GET_EXPERIENCE.ApiId;
            baseApiInstance.ApiFormatList = new List<string>();
            baseApiInstance.ApiFormatList.Add(contentInfo.SafeId);
            // Keeping the returned request is what lets GetExperienceCallback match the reply by
            // ReqId.
            _GetExperienceReq = ExperienceUtils.GetExperience(contentInfo.SafeId, GetExperienceCallback);
        }
    }

    /// <summary>
    /// Three guards run in order: stale reply, failed result, non-empty error. The request field is
    /// cleared only when all pass, so after a failure it still holds the old request.
    /// </summary>
    private void GetExperienceCallback(BestHTTP.SimpleHttpResult reqResult, string scriptString, string assetString, int reqId, string error)
    {
        if (_GetExperienceReq == null || _GetExperienceReq.ReqId != reqId)
        {
            BelnoRex.LogWarning(" GetExperienceCallback but _GetExperienceReq's reqId is not equal to callback reqId ...");
            return;
        }
        if (reqResult != SimpleHttpResult.Success)
        {
            BelnoRex.LogWarning(" GetExperienceCallback not Success ...");
            return;
        }
        if (!string.IsNullOrEmpty(error))
        {
            BelnoRex.LogWarning("error : " + error);
            return;
        }
        _GetExperienceReq = null;
        _GetExperienceScriptString = scriptString;
        _GetExperienceAssetsString = assetString;
        BelnoRex.Log("Experience", "scriptString : " + scriptString);
        BelnoRex.Log("Experience", "assetString : " + assetString);
        ProcessExperience(_GetExperienceScriptString, _GetExperienceAssetsString);
    }

    /// <summary>
    /// The begin message is posted before parsing; on a parse failure neither the end message nor
    /// the button flag follows, and no thumbnails are requested.
    /// </summary>
    private void ProcessExperience(string script, string asset)
    {
        MessageHubModule.Post(this, "ExperienceMessage_OnBeginPlayExperience");
        bool flag = MonoSingleton<ExperienceCoreAdmin>.Instance.ParseExperienceScript(script);
        if (!flag)
        {
            BelnoRex.Log(" Experience script parse failed...");
            return;
        }

        // Assets are cleared only after a successful parse and before playback starts.
        MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.ClearAsset();
        
        MonoSingleton<ExperienceCoreAdmin>.Instance.StartPlayExperience();

        MessageHubModule.Post(this, "ExperienceMessage_OnEndPlayExperience");

        InteractBtnResolutionAndPlayPauseInContentPlayerPanel = true;

        GetAssetsThumbnail();
    }

    /// <summary>
    /// Joins the thumbnail asset id of every scene into one comma-separated string, e.g. three
    /// scenes with ids a, b, c give "a,b,c". An empty scene list sends no request. The request is
    /// not stored, so its reply is not matched by id.
    /// </summary>
    private void GetAssetsThumbnail()
    {
        var sceneList = GetSceneList();
        var assetIds = new List<string>();
        if (sceneList != null && sceneList.Length > 0)
        {
            string assetList = null;
            for (int i = 0; i < sceneList.Length; i++)
            {
                assetIds.Add(sceneList[i].GetAssetIDContainThumbnail());

                // The first id goes in without a leading comma, the rest are appended with one.
                if (i == 0)
                    assetList = assetIds[i];
                else if (i > 0)
                    assetList += "," + assetIds[i];
            }
            try
            {
                SimpleHttpReq req = ExperienceUtils.GetAssets(assetList, GetAssetsThumbnailCallback);
            }
            catch (Exception ex)
            {
                BelnoRex.LogError("Get Asset failed " + ex.Message + ex.StackTrace);
            }
        }
    }

    /// <summary>
    /// Merges the returned asset data into the asset admin and, on success, builds the scene
    /// summary that depends on those thumbnails.
    /// </summary>
    public void GetAssetsThumbnailCallback(SimpleHttpResult reqResult, string assetString, int reqId, string error)
    {

        if (reqResult != SimpleHttpResult.Success)
        {
            BelnoRex.LogWarning(" GetAssetsCallback not Success ...");
            return;
        }
        if (!string.IsNullOrEmpty(error))
        {
            BelnoRex.LogWarning("error : " + error);
            return;
        }
        JSONObject outJsonObj;
        bool flag = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.AddAssetAdditional(assetString,out outJsonObj);
        if (!flag)
        {
            BelnoRex.Log(" Experience asset thumbnails parse failed...");
            return;
        }
        ProcessCurrentExperienceSimpleInfo();
    }

    /// <summary>
    /// Replaces the static summary with a new object. Each hide flag is read in its own try, so a
    /// failure leaves that flag at its default without affecting the other. One entry is added per
    /// scene in GetSceneList order, and the loaded message is posted even when there are no scenes.
    /// </summary>
    private void ProcessCurrentExperienceSimpleInfo()
    {
        CurrentExperienceSimpleInfo = new ExperienceSimpleInfo();
        
        try
        {
            CurrentExperienceSimpleInfo.bHideSceneList = ExperienceCoreAdmin.CurrentExperienceScriptInfo.bHideSceneList;
        }
        catch {  }

        try
        {
            CurrentExperienceSimpleInfo.bHideTimeLine = ExperienceCoreAdmin.CurrentExperienceScriptInfo.bHideTimeline;
        }
        catch { }
        
        var sceneList = GetSceneList();
        if (sceneList != null && sceneList.Length > 0)
        {

            bool VideoOrImageFound = false;
            for (int i = 0; i < sceneList.Length; i++)
            {
                string thumbnailUrl = null;
                // Reset for each scene so a find in the previous scene does not end this scene's
                // search.
                VideoOrImageFound = false;
                EEntityType eType = EEntityType.Unknow;
                for (int j = 0; j < sceneList[i].ObjectList.Count; j++)
                {
                    for (int m = 0; m < sceneList[i].ObjectList[j].ComponentList.Count; m++)
                    {
                        // Exact type comparison, so subclasses of PhotoPanoComp or VideoPanoComp
                        // are not matched here.
                        if (sceneList[i].ObjectList[j].ComponentList[m].GetType() == typeof(PhotoPanoComp))
                        {
                            VideoOrImageFound = true;
                            eType = EEntityType.Image;
                            PhotoPanoComp pc = sceneList[i].ObjectList[j].ComponentList[m] as PhotoPanoComp;
                            VeerAssetBase assetBase = ExperienceCoreAdmin.Instance.AssetAdmin.GetAsset(pc.AssetUid);
                            if (assetBase != null && assetBase is VeerAssetImmersivePhoto)
                            {
                                thumbnailUrl = (assetBase as VeerAssetImmersivePhoto).ThumbnailUrl;
                            }
                            // This break ends the component scan; the one after the inner loop
                            // ends the object scan, so only the first media component of a scene
                            // counts.
                            break;
                        }
                        if (sceneList[i].ObjectList[j].ComponentList[m].GetType() == typeof(VideoPanoComp))
                        {
                            VideoOrImageFound = true;
                            eType = EEntityType.Video;
                            VideoPanoComp pc = sceneList[i].ObjectList[j].ComponentList[m] as VideoPanoComp;
                            VeerAssetBase assetBase = ExperienceCoreAdmin.Instance.AssetAdmin.GetAsset(pc.AssetUid);
                            if (assetBase != null && assetBase is VeerAssetImmersiveVideo)
                            {
                                thumbnailUrl = (assetBase as VeerAssetImmersiveVideo).ThumbnailUrl;
                            }
                            break;
                        }
                    }
                    if (VideoOrImageFound)
                        break;
                }
                // A failure here skips only this scene, so list positions can differ from scene
                // array positions afterwards.
                try
                {
                    ExperienceSceneInternalInfo info = new ExperienceSceneInternalInfo(eType, thumbnailUrl, sceneList[i].SceneUid, sceneList[i].SceneTitle);
                    CurrentExperienceSimpleInfo.SceneInternalInfoList.Add(info);
                }
                catch (Exception e)
                {
                    BelnoRex.LogError("Get scene internal info error: " + e.Message);
                }
            }
            

        }
        MessageHubModule.Post(this, "ExperienceMessage_OnExperienceSimpleInfoLoaded");
    }



    #endregion
    #region Environment Dim & Bright

    /// <summary>
    /// DimEnvironment treats its argument as milliseconds and divides it by 1000 for the tween.
    /// </summary>
    public const float _DIM_BRIGHT_DURATION = 1f;

    /// <summary>
    /// Shared between dimming and brightening: BrightEnvironment reverses whichever tween
    /// DimEnvironment built last.
    /// </summary>
    public Tweener _EnvDimBrightTween;

    /// <summary>
    /// Builds a paused tween from the current target intensity to 0 over one second, kept alive
    /// after completion so it can be replayed.
    /// </summary>
    private void InitEnvDimBrightTween()
    {
        if (VideoVRPanel != null)
        {
            _EnvDimBrightTween = DOTween.To(() => VideoVRPanel.TargetIntensity, value => VideoVRPanel.SetIntensity(value), 0.0f, 1f)
            .Pause()
            .SetAutoKill(false);
        }
    }

    /// <summary>
    /// A duration within Epsilon of zero becomes 700 ms. Example: 500 gives a 0.5 s fade from the
    /// current intensity to 0. The tween is paused and not auto-killed so BrightEnvironment can
    /// play it backwards, and interaction is banned before the fade starts.
    /// </summary>
    public void DimEnvironment(float duration = _DIM_BRIGHT_DURATION)
    {
        bEnvitonmentDimmed = true;
        _EnvDimBrightTween = null;
        if (VideoVRPanel != null)
        {
            if (duration > -Mathf.Epsilon && duration < Mathf.Epsilon)
                duration = 0.7f * 1000f;
            _EnvDimBrightTween = DOTween.To(() => VideoVRPanel.TargetIntensity, value => VideoVRPanel.SetIntensity(value), 0.0f, duration / 1000f)
            .Pause()
            .SetAutoKill(false)
            .ChangeStartValue(VideoVRPanel.TargetIntensity);
        }
        SetInteractiveBannings();
        _EnvDimBrightTween.PlayForward();
    }

    /// <summary>
    /// Must follow DimEnvironment, whose tween it reverses back to the starting intensity. Every
    /// coroutine on AppHierarchy is stopped first, which also cancels an earlier pending unban,
    /// before the new unban is scheduled for the tween's full duration.
    /// </summary>
    public void BrightEnvironment()
    {
        bEnvitonmentDimmed = false;

        MonoSingleton<AppHierarchy>.Instance.StopAllCoroutines();
        MonoSingleton<AppHierarchy>.Instance.StartCoroutine(DelayResetInteractiveBannings(_EnvDimBrightTween.Duration(true)));
        _EnvDimBrightTween.PlayBackwards();
    }

    /// <summary>
    /// The jumping flag and the click ban are set before the try, so they stay in force even if the
    /// panel calls throw.
    /// </summary>
    private void SetInteractiveBannings()
    {
        Singleton<ExperienceSceneAdmin>.Instance.IsJumpingScene = true;
        ExpressButton.IsBanningClick = true;
        ExperiencePortraitPanel expPanelP = MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel;
        ExperienceLandscapePanel expPanelL = MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel;
        try
        {
            expPanelP.DisableUIElements();
            expPanelL.DisableUIElements();
            expPanelP.SceneSelectionScrollView.OnHideScenesClick();
            expPanelL.SceneSelectionScrollView.OnHideScenesClick();
        }
        catch (Exception e)
        {
            BelnoRex.LogWarning("get canvas group error: " + e.Message + e.StackTrace);
        }
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so the unban waits as long as the tween runs.
    /// </summary>
    private IEnumerator DelayResetInteractiveBannings(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetInteractiveBannings();
    }

    /// <summary>
    /// Mirror of SetInteractiveBannings: clears both flags, then re-enables both panels and shows
    /// their scene lists.
    /// </summary>
    public void ResetInteractiveBannings()
    {
        Singleton<ExperienceSceneAdmin>.Instance.IsJumpingScene = false;
                
        ExpressButton.IsBanningClick = false;
        ExperiencePortraitPanel expPanelP = MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel;
        ExperienceLandscapePanel expPanelL = MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel;
        try
        {
            expPanelP.AvailableUIElements();
            expPanelL.AvailableUIElements();
            expPanelP.SceneSelectionScrollView.OnShowScenesClick();
            expPanelL.SceneSelectionScrollView.OnShowScenesClick();
        }
        catch (Exception e)
        {
            BelnoRex.LogWarning("get canvas group error: " + e.Message + e.StackTrace);
        }
    }

    #endregion

    #region Scene jump

    /// <summary>
    /// Returns a snapshot of the scene dictionary values; the thumbnail request and the scene
    /// summary both walk it, so their orders match.
    /// </summary>
    public static ExperienceScene[] GetSceneList()
    {
        return Singleton<ExperienceSceneAdmin>.Instance.SuidSceneDic.Values.ToArray();
    }

    /// <summary>
    /// Maps a position in the scene summary to a scene uid; it returns silently before the summary
    /// exists or when the index is past its end.
    /// </summary>
    public void GotoScene(int sceneIndex)
    {
        if (CurrentExperienceSimpleInfo == null)
        {
            return;
        }
        if (CurrentExperienceSimpleInfo.SceneInternalInfoList == null || sceneIndex >= CurrentExperienceSimpleInfo.SceneInternalInfoList.Count)
        {
            return;
        }
        string sceneUid = CurrentExperienceSimpleInfo.SceneInternalInfoList[sceneIndex].SceneUid;
        GotoScene(sceneUid);
    }

    /// <summary>
    /// Does nothing for the current scene. With "fade_to_black" the scene's transition duration in
    /// ms drives both the dim and the delayed load, so the load follows the fade. An empty
    /// transition loads at once; any other value does nothing. Exceptions are logged.
    /// </summary>
    public void GotoScene(string sceneUid)
    {
        if (Singleton<ExperienceSceneAdmin>.Instance.IsCurrentScene(sceneUid))
        {
            return;
        }
        try
        {
            if (Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.TransitionType == "fade_to_black")
            {
                DimEnvironment(Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.SceneDurationInTransition);
                Singleton<ExperienceSceneAdmin>.Instance.DelayLoadScene(sceneUid, false, null, Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.SceneDurationInTransition);
            }
            else if (string.IsNullOrEmpty(Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.TransitionType))
            {
                Singleton<ExperienceSceneAdmin>.Instance.LoadScene(sceneUid, false, null);
            }
        }
        catch (Exception e)
        {
            BelnoRex.LogError("Get transition type error: " + e.Message + " " + e.StackTrace);
        }

    }

    /// <summary>
    /// Linear search by scene uid; returns -1 when there's no match or when the summary or current
    /// scene is missing.
    /// </summary>
    public int GetCurrentSceneIndex()
    {
        try
        {
            List<ExperienceSceneInternalInfo> expSceneInfoList = CurrentExperienceSimpleInfo.SceneInternalInfoList;
            ExperienceScene expScene = Singleton<ExperienceSceneAdmin>.Instance.CurrentScene;
            for (int i = 0; i < expSceneInfoList.Count; i++)
            {
                if (expSceneInfoList[i].SceneUid == expScene.SceneUid)
                {
                    return i;
                }
            }
        }
        catch { }
        return -1;
    }
    #endregion

    #region Video & Photo Panorama Controller

    public override void OnBeforeBackToNative(bool external)
    {
        Stop();
    }

    public ExperienceTimeLineControlMode ExperienceCurrentTimelineMode
    {
        get
        {
            return Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode;
        }
    }

    /// <summary>
    /// Mode None does nothing. In video mode the player resumes only from Paused before the
    /// timeline plays. Both modes refresh the play/pause parts of both panels one frame later.
    /// </summary>
    public override void Play()
    {
        ExperiencePortraitPanel expPanelP = MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel;
        ExperienceLandscapePanel expPanelL = MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel;
        switch (ExperienceCurrentTimelineMode)
        {
            case ExperienceTimeLineControlMode.None:
                return;
            case ExperienceTimeLineControlMode.ExperienceAdmin:
                Singleton<ExperienceSceneAdmin>.Instance.ExperiencePlay();
                MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelP.PlayPauseReplayPart.Express));
                    MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelL.PlayPauseReplayPart.Express));

                break;
            case ExperienceTimeLineControlMode.ExperienceVideo:
                if (MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Paused)
                    MediaPlayerCtrl.Play();
                Singleton<ExperienceSceneAdmin>.Instance.ExperiencePlay();
                MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelP.PlayPauseReplayPart.Express));
                    MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelL.PlayPauseReplayPart.Express));
                break;
        }
    }

    /// <summary>
    /// In video mode the player and timeline pause, and OnVideoPause is posted, only when the
    /// player is Playing; the panels are refreshed either way.
    /// </summary>
    public override void Pause()
    {
        ExperiencePortraitPanel expPanelP = MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel;
        ExperienceLandscapePanel expPanelL = MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel;
        switch (ExperienceCurrentTimelineMode)
        {
            case ExperienceTimeLineControlMode.None:
                return;
            case ExperienceTimeLineControlMode.ExperienceAdmin:
                Singleton<ExperienceSceneAdmin>.Instance.ExperiencePause();
                MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelP.PlayPauseReplayPart.Express));
                    MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelL.PlayPauseReplayPart.Express));
                break;
            case ExperienceTimeLineControlMode.ExperienceVideo:
                if (MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Playing)
                {
                    MediaPlayerCtrl.Pause();
                    Singleton<ExperienceSceneAdmin>.Instance.ExperiencePause();

                    MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoPause");
                }
                MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelP.PlayPauseReplayPart.Express));
                    MonoSingleton<App>.Instance.StartCoroutine(
                    CoroutineUtils.WaitForFrame(1, expPanelL.PlayPauseReplayPart.Express));
                break;
        }
    }

    /// <summary>
    /// Timeline mode rewinds to 0 ms and restarts the photo; video mode reloads the current file
    /// from scratch. Neither branch refreshes the panels.
    /// </summary>
    public override void Replay()
    {
        switch (ExperienceCurrentTimelineMode)
        {
            case ExperienceTimeLineControlMode.None:
                return;
            case ExperienceTimeLineControlMode.ExperienceAdmin:
                Singleton<ExperienceSceneAdmin>.Instance.Timeline.SetTimeInMs(0);
                PhotoCtrl.Reset();
                PhotoCtrl.Play();
                Singleton<ExperienceSceneAdmin>.Instance.ExperiencePlay();
                break;
            case ExperienceTimeLineControlMode.ExperienceVideo:
                MediaPlayerCtrl.Stop();
                MediaPlayerCtrl.UnLoad();
                MediaPlayerCtrl.Load(MediaPlayerCtrl.m_strFileName, false);
                break;
        }
    }

    public override void Stop()
    {
        ExperienceCoreAdmin.Instance.StopPlayExperience();
    }

    /// <summary>
    /// Only Playing and Paused are mapped; every other state of the timeline or the player gives
    /// Unknow.
    /// </summary>
    public ExperienceTimelineState GetCurrentIsPlaying()
    {
        switch (ExperienceCurrentTimelineMode)
        {
            case ExperienceTimeLineControlMode.None:
                return ExperienceTimelineState.Unknow;
            case ExperienceTimeLineControlMode.ExperienceAdmin:
                if (Singleton<ExperienceSceneAdmin>.Instance.Timeline.State == ExperienceTimelineState.Playing)
                {
                    return ExperienceTimelineState.Playing;
                }
                else if (Singleton<ExperienceSceneAdmin>.Instance.Timeline.State == ExperienceTimelineState.Paused)
                {
                    return ExperienceTimelineState.Paused;
                }
                break;
            case ExperienceTimeLineControlMode.ExperienceVideo:
                if (MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Playing)
                {
                    return ExperienceTimelineState.Playing;
                }
                else if (MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Paused)
                {
                    return ExperienceTimelineState.Paused;
                }
                break;
        }
        return ExperienceTimelineState.Unknow;
    }

    /// <summary>
    /// The index refers to the stream list sorted by ascending resolution. Example: entries 1080,
    /// 720, 1440 sort to 720, 1080, 1440, so index 2 picks 1440. Requests for the current index, an
    /// out-of-range index, a resolution above the native maximum or an empty path are rejected
    /// before anything changes.
    /// </summary>
    public void ChangeResolution(int resolutionIndex)
    {
        BelnoRex.Log(" change resolution index from " + CurrentResolutionIndex + " to " + resolutionIndex);
        if (resolutionIndex == CurrentResolutionIndex)
        {
            return;
        }
        if (resolutionIndex < 0 || resolutionIndex >= Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().VideoUrlInfoList.Count)
        {
            return;
        }
        List<ImmersiveVideoAssetInfo> orderedVideoInfo = null;
        {
            List<ImmersiveVideoAssetInfo> t = Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().VideoUrlInfoList;
            // OrderBy is stable, so entries with equal resolution keep their original order.
            orderedVideoInfo = t.OrderBy(x => x.resolution).ToList();
        }

        if (orderedVideoInfo[resolutionIndex].resolution > App.PlatformServiceSDK.NativeGetHighestResolution())
        {
            BelnoRex.LogWarning(" target resolution is higher than supported highest resolution...");
            return;
        }
        string toUrl = orderedVideoInfo[resolutionIndex].path;
        if (string.IsNullOrEmpty(toUrl))
        {
            BelnoRex.LogWarning(" target VideoUrl's url has some error...");
            return;
        }
        // CHANGE RESOLUTION SUCCESS
        BelnoRex.Log(" change resolution success from " + CurrentResolutionIndex + " to " + resolutionIndex);

        CurrentResolutionIndex = resolutionIndex;

        // The current position is read before the switch; the new stream is loaded to resume
        // there, and its buffering end (VideoPanoComp) shows the scene's objects again.
        _ChangeResolutionReseekPos = MediaPlayerCtrl.GetSeekPosition();
        BelnoRex.Log(" Change Resolution Seek Position : " + _ChangeResolutionReseekPos);
        MediaPlayerCtrl.SeekTo(_ChangeResolutionReseekPos);

        IsChangingResolution = true;

        // SHOULD CALL THIS!!!!
        Singleton<ExperienceSceneAdmin>.Instance.OnStartChangingResolution();
        // The new stream is loaded only after the scene admin has been told a change has begun.
        MediaPlayerCtrl.Load(toUrl, true);

        MediaPlayerCtrl.m_bAutoPlay = true;
        Singleton<EventManager>.Instance.EventOnVideoChangeResolution(orderedVideoInfo[resolutionIndex], CurrentResolutionIndex);
        MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoResolutionChanged");
        // The preference is stored as the resolution value, not as the index.
        Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().SetPreferResolution(orderedVideoInfo[resolutionIndex].resolution);
    }

    /// <summary>
    /// Compares the stream returned by GetPlayVideoInfo("low") with each sorted entry; the loop
    /// doesn't break, so the last match wins. Example: sorted 720, 1080, 1080 with 1080 playing
    /// gives 2. Any exception leaves -1.
    /// </summary>
    private int GetCurrentResolutionIndex()
    {
        int index = -1;
        try
        {
            List<ImmersiveVideoAssetInfo> orderedVideoInfo = null;
            {
                List<ImmersiveVideoAssetInfo> t = Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().VideoUrlInfoList;
                orderedVideoInfo = t.OrderBy(x => x.resolution).ToList();
            }
            for (int i = 0; i < orderedVideoInfo.Count; i++)
            {
                if (Singleton<ExperienceSceneAdmin>.Instance.GetCurrentVideoPanoInfo().GetPlayVideoInfo("low").resolution == orderedVideoInfo[i].resolution)
                {
                    index = i;
                }

            }
        }
        catch { }
        return index;
    }

    #region Photo panorama callback
    /// <summary>
    /// Wired to PhotoCtrl in SetPhotoPlayerCtrl; both callbacks only forward the event as hub
    /// messages.
    /// </summary>
    public void OnPanoPhotoPlayEnd()
    {
        MessageHubModule.Post(this, "ContentPlayerModule_OnPhotoPanoPlayEnd");
    }
    public void OnPanoPhotoPlay()
    {
        MessageHubModule.Post(this, "ContentPlayerModule_OnPhotoPanoBeginPlay");
    }
    #endregion

    #region Others

    private void ShowCountdownUI(MultipleChoiceObject mobj)
    {
        SpecialUtils.CreateCountdownTool(mobj);
    }

    public void ShowCurrentSceneObjectsAfterBuffered()
    {
    }

    /// <summary>
    /// Applies one interactive state to the play, pause and resolution buttons of both panels and
    /// records it in the flag.
    /// </summary>
    public void SetBtnInterativeInContentPlayerPanel(bool interactive)
    {
        InteractBtnResolutionAndPlayPauseInContentPlayerPanel = interactive;
        ExperiencePortraitPanel expPanelP = MonoSingleton<AppHierarchy>.Instance.ExperiencePortraitPanel;
        ExperienceLandscapePanel expPanelL = MonoSingleton<AppHierarchy>.Instance.ExperienceLandscapePanel;
        expPanelP.BtnPlay.interactable = interactive;
        expPanelP.BtnPause.interactable = interactive;
        expPanelP.BtnResolutionSelect.interactable = interactive;
        expPanelL.BtnPlay.interactable = interactive;
        expPanelL.BtnPause.interactable = interactive;
        expPanelL.BtnResolutionSelect.interactable = interactive;
    }

    /// <summary>
    /// Runs on every ExperiencePlay message; it acts only when experience content is current and
    /// the stored state is Playing or Paused, and leaves anything else alone.
    /// </summary>
    public void ResetPlayState() {
        if (Singleton<ContentPlayerModule>.Instance.PlayerManager.CurrentContentEntityType == EEntityType.Experience)
        {
            if (ExperienceIsPlayingBeforeClickExpand == ExperienceTimelineState.Playing)
            {
                Singleton<ContentPlayerModule>.Instance.PlayerManager.PlayerTryPlay();
            }
            else if (ExperienceIsPlayingBeforeClickExpand == ExperienceTimelineState.Paused)
            {
                Singleton<ContentPlayerModule>.Instance.PlayerManager.PlayerTryPause();
            }
        }
    }
    #endregion
    #endregion
}
