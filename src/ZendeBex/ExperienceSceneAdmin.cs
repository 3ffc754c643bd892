/*
 * Singleton that owns the current experience: its scenes keyed by uid, an optional persistent
 * scene, and the shared timeline. SetExperienceScript unloads the previous experience, parses the
 * "scenes" array, expresses the persistent scene, loads the first scene and then starts background
 * music. LoadScene fetches any assets the asset admin lacks over HTTP. GetAssetCallback or a
 * direct call then reaches ChangeScene, whose preload-complete callback sets Running, unloads the
 * old scene and expresses the new one. SceneManagerUpdate is meant to run once per frame, and it
 * advances the timeline according to TimelineControlMode, either from frame time or from the video
 * player's seek position.
 */
using UnityEngine;
using System.Collections.Generic;
using VeerAssets;
using System;
using VeerYeast;

namespace ZendeBex
{
    public class ExperienceSceneAdmin : Singleton<ExperienceSceneAdmin>
    {
        /// <summary>
        /// Rebuilt empty on every SetExperienceScript call before any parsing, so an experience
        /// without a "scenes" array leaves an empty dictionary rather than the old one.
        /// </summary>
        public Dictionary<string, ExperienceScene> SuidSceneDic { get; private set; }

        /// <summary>
        /// A non-null value marks that an experience is loaded. OnBeforeChangeExperience and
        /// OnStopPlayExperience unload scenes only in that case.
        /// </summary>
        private JSONObject _CurrentExperience;
        /// <summary>
        /// Holds the arguments of the last LoadScene call so that GetAssetCallback, which runs
        /// after the HTTP asset request finishes, can resume ChangeScene with them.
        /// </summary>
        private ExperienceScene _InScene;
        private bool _KeepCurAngle;
        private List<float> _Orientation;
        private static JSONObject _AssetJson;
        public ExperienceScene PersistentScene { get; private set; }

        public ExperienceScene PreviousScene { get; private set; }
        public bool IsJumpingScene { get; set; }
        public ExperienceScene CurrentScene { get; private set; }
        public ExperienceScene CurrentLoadingScene { get; private set; }
        
        public MediaPlayerCtrlBase ExperienceVideoMediaPlayer
        {
            get { return Singleton<ContentPlayerModule>.Instance.PlayerManager.VideoCtrl.MediaPlayerCtrl; }
        }

        /// <summary>
        /// When false, SetExperienceScript ignores new scripts entirely. It starts as true.
        /// </summary>
        private bool _bAllowSetNewExperience = true;
 
        private ExperienceSceneManagerState _CurrentState;

        public ExperienceSceneManagerState CurrentState
        {
            get { return _CurrentState; }
            // Logs and stores only on an actual change, so repeated assignments of the same state
            // are silent.
            private set
            {
                if (_CurrentState != value)
                {
                    BelnoRex.Log("Experience", string.Format(" experience state change from {0} to {1}", _CurrentState, value));
                    _CurrentState = value;
                }
            }
        }

        /// <summary>
        /// Shared with the events: ExperienceEventCondition registers itself here. Its time is
        /// advanced in SceneManagerUpdate and reset in UnloadCurrentScene.
        /// </summary>
        public ExperienceTimeline Timeline = new ExperienceTimeline();
        private ExperienceTimeLineControlMode _TimelineControlMode;

        public ExperienceTimeLineControlMode TimelineControlMode
        {
            get { return _TimelineControlMode; }
            // The new mode is stored before the message is posted. A listener that throws
            // therefore still leaves the mode changed, and the exception is only logged.
            set
            {
                try
                {
                    if (_TimelineControlMode != value)
                    {
                        BelnoRex.Log("Experience", string.Format(" experience timeline mode change from {0} to {1}",
                                              _TimelineControlMode, value));
                        _TimelineControlMode = value;
                        MessageHubModule.Post(this, "ExperienceMessage_OnExperienceSetTimelineMode");
                    }
                }
                catch (Exception e)
                {
                    BelnoRex.LogError("Set time line mode error: " + e.Message);
                } 
            }

        }

        /// <summary>
        /// Filled by outside code. ExperiencePause and ExperiencePlay notify every entry before
        /// changing the timeline's state.
        /// </summary>
        public List<IExperiencePausable> ExperiencePausableList = new List<IExperiencePausable>();

        /// <summary>
        /// Indexes into the current scene's ObjectList for objects that were already inactive when
        /// HandleCurrentSceneAllObjects hid everything.
        /// </summary>
        private List<int> ShouldBeHiddenObjIndexList = new List<int>();




        public void ExperiencePause()
        {
            foreach (IExperiencePausable _IExperiencePausable in ExperiencePausableList)
            {
                _IExperiencePausable.OnExperiencePause();
            }

            Timeline.SetStatePause();
        }

        public void ExperiencePlay()
        {
            foreach (IExperiencePausable _IExperiencePausable in ExperiencePausableList)
            {
                _IExperiencePausable.OnExperiencePlay();
            }

            Timeline.SetStatePlay();
        }

        /// <summary>
        /// The scene is updated before the timeline advances. Both the None and ExperienceAdmin
        /// modes step by Time.deltaTime, so this must be called exactly once per frame for the
        /// timeline to keep real time.
        /// </summary>
        public void SceneManagerUpdate()
        {
            if (CurrentScene != null)
            {
                CurrentScene.UpdateScene();
            }
            UpdateTimeline();
        }

        private void UpdateTimeline()
        {
            switch (TimelineControlMode)
            {
                case ExperienceTimeLineControlMode.None:
                    UpdateTimelineNoneMode();
                    break;

                case ExperienceTimeLineControlMode.ExperienceAdmin:
                    UpdateTimelineExperienceAdminMode();
                    break;

                case ExperienceTimeLineControlMode.ExperienceVideo:
                    UpdateTimelineExperienceVideoMode();
                    break;
            }

            string info = "Time : " + Timeline.CurrentTimeInMs;
            App.AddConsoleDebug("timeline", info);
        }


        /// <summary>
        /// Advances only while Running, so the timeline holds still during Loading. Time.deltaTime
        /// is in seconds, so a 0.016 s frame adds 16 ms.
        /// </summary>
        private void UpdateTimelineNoneMode()
        {
            if (CurrentState != ExperienceSceneManagerState.Running)
            {
                return;
            }

            Timeline.UpdateTimeline(Time.deltaTime * 1000f);
        }


        private void UpdateTimelineExperienceAdminMode()
        {
            if (CurrentState != ExperienceSceneManagerState.Running)
            {
                return;
            }

            Timeline.UpdateTimeline(Time.deltaTime * 1000f);
            
            // TowardsEnd makes this fire once. For a 10000 ms duration and a 2000 ms towards-end
            // duration, the events run on the first frame at or past 8000 ms.
            if (!Timeline.TowardsEnd && Timeline.CurrentTimeInMs >= Timeline.DurationTimeInMs - Timeline.GetTowardsEndDuration())
            {
                Timeline.TowardsEnd = true;
                Timeline.ExecuteOnTowardsEndEvents();
            }
        }

        /// <summary>
        /// Here the time is copied from the video player's seek position rather than accumulated,
        /// and CurrentState is not checked. The timeline therefore follows the video even while the
        /// player seeks backwards.
        /// </summary>
        private void UpdateTimelineExperienceVideoMode()
        {
            try
            {
                int MsCurTime = ExperienceVideoMediaPlayer.GetSeekPosition();
                Timeline.SetTimeInMs(MsCurTime);
                if (!Timeline.TowardsEnd && Timeline.CurrentTimeInMs >= Timeline.DurationTimeInMs - Timeline.GetTowardsEndDuration())
                {
                    Timeline.TowardsEnd = true;
                    Timeline.ExecuteOnTowardsEndEvents();
                }
                // The end is treated as 300 ms before the duration, so a 60000 ms video triggers
                // at 59700 ms. TimeTowardsEndOnceFlag keeps the end message, the progress bar
                // disabling and the end events to a single run.
                if (!Timeline.TimeTowardsEndOnceFlag && Timeline.CurrentTimeInMs >= Timeline.DurationTimeInMs - 300f)
                {
                    Timeline.TimeTowardsEndOnceFlag = true;
                    MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance,
                        "ContentPlayerModule_OnExperienceVideoEnd");
                    ExperiencePortraitPanel _portraitPanel = AppHierarchy.Instance.ExperiencePortraitPanel;
                    ExperienceLandscapePanel _landscapePanel = AppHierarchy.Instance.ExperienceLandscapePanel;
                    _portraitPanel.DisableProgressBar();
                    _landscapePanel.DisableProgressBar();
                    Timeline.ExecuteOnEndEvents();
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing player or panel, is only logged, and the same
                // steps are tried again on the next frame.
                BelnoRex.LogWarning("UpdateTimelineExperienceVideoMode failed : " + e.Message);
            }
        }

        /// <summary>
        /// The steps run in a fixed order: unload the old scenes, parse and load the new
        /// experience, then start its background music. An exception in any step skips the steps
        /// after it and is only logged.
        /// </summary>
        public void SetExperienceScript(JSONObject inExperienceScriptJson)
        {
            try
            {
                if (!_bAllowSetNewExperience)
                {
                    return;
                }

                OnBeforeChangeExperience();
                OnChangeExperience(inExperienceScriptJson);
                OnAfterChangeExperience();
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("Set Experience failed : " + e.Message);
            }
            
        }

        private void OnAfterChangeExperience()
        {
            // Only a warning: OnProcessBgm runs anyway and does its own null check.
            if (ExperienceCoreAdmin.CurrentExperienceScriptInfo == null)
            {
                BelnoRex.LogWarning("OnAfterChangeExperience current experience info is null ... ");
            }
            OnProcessBgm();
        }

        private void OnChangeExperience(JSONObject inExperienceJson)
        {
            _CurrentExperience = inExperienceJson;
            SuidSceneDic = new Dictionary<string, ExperienceScene>();
            if (!_CurrentExperience.HasField("scenes"))
            {
                return;
            }
            JSONObject _SceneJsonList = _CurrentExperience["scenes"];
            if (!_SceneJsonList.IsArray)
            {
                return;
            }
            int _SceneCount = _SceneJsonList.Count;
            ExperienceScene persistScene = null;
            ExperienceScene firstScene = null;
            for (int i = 0; i < _SceneCount; i++)
            {
                // Each scene is deserialized into an ExperienceScene. An element that throws,
                // returns null or has no SceneUid is skipped silently.
                JSONObject _SceneItemJson = _SceneJsonList[i];
                ExperienceScene _Scene = null;
                
                try
                {
                    _Scene = FastJson.DeserializeJson<ExperienceScene>(_SceneItemJson);
                }
                catch
                {
                }
                if (_Scene == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(_Scene.SceneUid))
                {
                    continue;
                }
                // Dictionary.Add throws on a duplicate SceneUid. That exception leaves this
                // method, so no scene is loaded and SetExperienceScript only logs it.
                SuidSceneDic.Add(_Scene.SceneUid, _Scene);
                _Scene.DeserializeExperienceObjects(_SceneItemJson["objects"]);
                _Scene.DeseriaizeSceneEvents(_SceneItemJson["triggers"]);
                _Scene.DeserializeSceneTransition(_SceneItemJson["transition"]);
                // If several scenes are marked persistent, the last one in the array wins.
                if (_Scene.bPersistent)
                {
                    persistScene = _Scene;
                }
                // Only array element 0 can become the first scene. If that element was skipped,
                // firstScene stays null and nothing is loaded.
                if (i == 0)
                {
                    firstScene = _Scene;
                }
            }
            // A top-level "objects" field is wrapped in a new ExperienceScene, which replaces any
            // scene marked persistent.
            if (_CurrentExperience.HasField("objects"))
            {
                JSONObject _PersistentSceneJson = _CurrentExperience["objects"];
                ExperienceScene cPersistentScene = new ExperienceScene();
                cPersistentScene.SceneUid = "converted_persistent_scene";
                cPersistentScene.SceneTitle = "converted_persistent_scene";
                cPersistentScene.DeserializeExperienceObjects(_PersistentSceneJson);
                persistScene = cPersistentScene;
            }
            if (!_SceneJsonList.IsArray)
            {
                return;
            }
            // The persistent scene is expressed right away, before the first scene's assets are
            // checked or loaded.
            if (persistScene != null)
            {
                PersistentScene = persistScene;
                persistScene.ExpressScene();
            }
            if (firstScene == null)
            {
                return;
            }
            // CurrentScene is assigned before loading starts, so it already names the first scene
            // while assets are still being fetched.
            PreviousScene = CurrentScene != null ? CurrentScene : null;
            CurrentScene = firstScene;
            LoadScene(firstScene);
        }

        /// <summary>
        /// The music object is looked up by uid in PersistentScene. With no persistent scene, the
        /// lookup throws and the exception is only logged. The two registrations pause the music
        /// while the video changes resolution and resume it afterwards.
        /// </summary>
        public void OnProcessBgm()
        {
            try
            {
                if (ExperienceCoreAdmin.CurrentExperienceScriptInfo != null)
                {
                    string bgmUid = ExperienceCoreAdmin.CurrentExperienceScriptInfo.BgmObjectUid;
                    
                    if (!string.IsNullOrEmpty(bgmUid))
                    {
                        AudioObject _BgmAudio = PersistentScene.GetObjectByOuid(bgmUid) as AudioObject;
                        if (_BgmAudio != null)
                        {
                            _BgmAudio.PlayAsBgm();
                            MessageHubModule.Register(Singleton<ContentPlayerModule>.Instance,
                            "ContentPlayerModule_OnVideoStartChangingResolution",
                            _BgmAudio.SetStatePause);
                            MessageHubModule.Register(Singleton<ContentPlayerModule>.Instance,
                            "ContentPlayerModule_OnVideoFinishChangingResolution",
                            _BgmAudio.SetStatePlaying);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("Experience Bgm catch exception: " + e.Message + e.StackTrace);
            }
            
        }

        /// <summary>
        /// Puts the world canvas back at the origin with the DevTemp uniform scale. It then unloads
        /// the current and persistent scenes and clears _CurrentExperience so that a later unload
        /// is skipped.
        /// </summary>
        internal void OnStopPlayExperience()
        {
            try
            {
                AppHierarchy.Instance.ExperienceWorldCanvasRoot.localPosition = Vector3.zero;
                AppHierarchy.Instance.ExperienceWorldCanvasRoot.localRotation = Quaternion.identity;
                AppHierarchy.Instance.ExperienceWorldCanvasRoot.localScale = new Vector3(DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale);
                AppHierarchy.Instance.CardAnnotationRoot.transform.localScale = new Vector3(DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale);
                if (_CurrentExperience != null)
                {
                    UnloadCurrentScene();
                    UnloadPersistentScene();
                    _CurrentExperience = null;
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogError("Stop Experience exception" + e.Message);
            }
        }

        private void OnBeforeChangeExperience()
        {
            if (_CurrentExperience != null)
            {
                UnloadCurrentScene();
                UnloadPersistentScene();
            }
        }

        /// <summary>
        /// The delay here is in seconds. DelayLoadScene passes in the converted value.
        /// </summary>
        System.Collections.IEnumerator DelayLoadSceneCoroutine(string inSceneId, bool keepCurAngle = false, List<float> orientation = null, float delay = 1f)
        {
            yield return new WaitForSeconds(delay);
            LoadScene(inSceneId, keepCurAngle, orientation);
        }

        /// <summary>
        /// The delay is given in milliseconds. A zero value becomes 700 ms, and the default of 1
        /// gives a 0.001 s wait. StopAllCoroutines cancels any pending delayed load on
        /// AppHierarchy, along with any other coroutine running on it.
        /// </summary>
        public void DelayLoadScene(string inSceneId, bool keepCurAngle = false, List<float> orientation = null, float delay = 1f)
        {
            AppHierarchy.Instance.StopAllCoroutines();
            if (delay > -Mathf.Epsilon && delay < Mathf.Epsilon)
            {
                delay = 700;
            }
            AppHierarchy.Instance.StartCoroutine(DelayLoadSceneCoroutine(inSceneId, keepCurAngle, orientation, delay / 1000f));
        }

        /// <summary>
        /// Requires SetExperienceScript to have built SuidSceneDic. An id that is not in it is
        /// ignored.
        /// </summary>
        public void LoadScene(string inSceneId, bool keepCurAngle = false, List<float> orientation = null)
        {
            if (SuidSceneDic.ContainsKey(inSceneId))
            {
                LoadScene(SuidSceneDic[inSceneId], keepCurAngle, orientation);
            }
        }

        /// <summary>
        /// Sets Loading, which pauses timeline advancement, and stores the arguments for the asset
        /// callback. It then asks the asset admin for every asset id in the scene. If every asset
        /// is already known, it changes scene at once. Otherwise it requests only the missing ones.
        /// </summary>
        private void LoadScene(ExperienceScene inScene, bool keepCurAngle = false, List<float> orientation = null)
        {
            if (inScene == null)
            {
                return;
            }

            MessageHubModule.Post(this, "ExperienceMessage_OnBeginLoadScene");
            
            CurrentState = ExperienceSceneManagerState.Loading;
            CurrentLoadingScene = inScene;
            App.AddConsoleDebug("Experience State", "Experience State: Loading...");
            
            _InScene = inScene;
            _KeepCurAngle = keepCurAngle;
            _Orientation = orientation;
            List<string> assetIdList = inScene.GetAllAssetID();
            List<string> assetIdNotContains = new List<string>();
            if (assetIdList != null && assetIdList.Count != 0)
            {
                for (int i = 0; i < assetIdList.Count; i++)
                {
                    if (MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.GetAsset(assetIdList[i]) == null)
                    {
                        assetIdNotContains.Add(assetIdList[i]);
                    }
                }
            }
            if (assetIdNotContains == null || assetIdNotContains.Count == 0)
            {
                ChangeScene(inScene, keepCurAngle, orientation);
                return;
            }
            string assetStrList = null;
            // Joins the missing ids with commas, so ["a","b","c"] becomes "a,b,c".
            for (int i = 0; i < assetIdNotContains.Count; i++)
            {
                if (i == 0)
                {
                    assetStrList = assetIdNotContains[i];
                }
                else if (i > 0)
                {
                    assetStrList = assetStrList + "," + assetIdNotContains[i];
                }
            }
            // The request's result is handled in GetAssetCallback. If starting the request throws,
            // the state stays Loading.
            try
            {
                ExperienceUtils.GetAssetsCallback getAssetsCallback = GetAssetCallback;
                BestHTTP.SimpleHttpReq req = ExperienceUtils.GetAssets(assetStrList, getAssetsCallback);
            }
            catch(Exception e)
            {
                BelnoRex.LogError("Get Asset failed " + e.Message);
            }
        }
        /// <summary>
        /// Resets the preloader, queues this scene's assets and marks the player as buffering. The
        /// actual scene switch happens only in the preload-complete callback.
        /// </summary>
        private void ChangeScene(ExperienceScene inScene, bool keepCurAngle = false, List<float> orientation = null)
        {
            MonoSingleton<ExperiencePreloadManager>.Instance.ResetPreloadAsset();
            inScene.SubmitPreloadAsset();
            Singleton<ContentPlayerModule>.Instance.PlayerManager.ExperienceCtrl.bIsBuffering = true;
            try
            {
                MonoSingleton<ExperiencePreloadManager>.Instance.StartLoadAllAsset(delegate() {
                    Singleton<ContentPlayerModule>.Instance.PlayerManager.ExperienceCtrl.bIsBuffering = false;
                    CurrentState = ExperienceSceneManagerState.Running;
                    // The environment is brightened again only when the new scene's pano is not a
                    // video and the environment is currently dimmed.
                    if (!(inScene.GetCurrentPanoComp() is VideoPanoComp)
                        && PlayerControllerExperience.Instance.bEnvitonmentDimmed)
                    {
                        PlayerControllerExperience.Instance.BrightEnvironment();
                    }

                    CurrentLoadingScene = null;
                    App.RemoveConsoleDebug("Experience State");
                    App.RemoveConsoleDebugEntityInfo("Experience State");

                    // The order matters: the old scene is unloaded and the current voice stopped,
                    // then the new scene is expressed, then the end-of-load message is posted.
                    OnBeforeChangeScene();
                    OnChangeScene(inScene, keepCurAngle, orientation);
                    OnAfterChangeScene();
                });
            }
            catch(Exception e)
            {
                BelnoRex.LogError("Load Asset failed: " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// whether it's current scene or not
        /// </summary>
        public bool IsCurrentScene(string sceneId)
        {
            if (CurrentScene != null && CurrentScene.SceneUid == sceneId)
            {
                return true;
            }

            return false;
        }
        private void OnAfterChangeScene()
        {
            MessageHubModule.Post(this, "ExperienceMessage_OnEndLoadScene");
        }

        /// <summary>
        /// Expresses the scene, keeping the current view angle or applying the given orientation
        /// list as requested, and shows its title and thumbnail in the debug console.
        /// </summary>
        private void OnChangeScene(ExperienceScene inScene, bool keepCurAngle = false, List<float> orientation = null)
        {
            CurrentScene = inScene;
            inScene.ExpressScene(keepCurAngle, orientation);
            
            App.AddConsoleDebug("title", "scene name : " + inScene.SceneTitle);
            App.AddConsoleDebug("thumbnail", "scene thumbnail : " + inScene.SceneThumbnailUrl);
            
        }


        private void OnBeforeChangeScene()
        {
            UnloadCurrentScene();
            EventActionPlayVoice.StopCurrent();
        }

        private void UnloadPersistentScene()
        {
            if (PersistentScene == null)
            {
                return;
            }
            PersistentScene.UnexpressScene();
            PersistentScene = null;
        }

 
        /// <summary>
        /// The old scene becomes PreviousScene. The timeline is reset and the mode set back to
        /// None, and the world canvas transform is restored. If UnexpressScene throws, the
        /// remaining steps are skipped and CurrentScene stays set.
        /// </summary>
        private void UnloadCurrentScene()
        {
            if (CurrentScene == null)
            {
                return;
            }

            try
            {
                MessageHubModule.Post(this, "ExperienceMessage_OnBeginUnloadScene");
                PreviousScene = CurrentScene;
                CurrentScene.UnexpressScene();
                CurrentScene = null;
                Timeline.ResetTimeline(1000);
                TimelineControlMode = ExperienceTimeLineControlMode.None;
                
                AppHierarchy.Instance.ExperienceWorldCanvasRoot.localPosition = Vector3.zero;
                AppHierarchy.Instance.ExperienceWorldCanvasRoot.localRotation = Quaternion.identity;
                AppHierarchy.Instance.ExperienceWorldCanvasRoot.localScale = new Vector3(DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale);
                AppHierarchy.Instance.CardAnnotationRoot.transform.localScale = new Vector3(DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale, DevTemp.Instance.bWorldCanvasScale);

                MessageHubModule.Post(this, "ExperienceMessage_OnEndUnloadScene");
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("Unload Current Scene unusual" + e.Message);
            }
        }

        /// <summary>
        /// Searches only the current scene, not the persistent one. Returns null when no scene is
        /// loaded.
        /// </summary>
        public ExperienceObject GetObjectByOuid(string inOuid)
        {
            if (CurrentScene == null)
            {
                return null;
            }
            return CurrentScene.GetObjectByOuid(inOuid);
        }

        /// <summary>
        /// Compares the exact runtime type, so a subclass of VideoPanoComp does not count. A null
        /// pano component throws, and the method logs it and returns false.
        /// </summary>
        public bool IsVideoPanoExperience()
        {
            if (CurrentScene == null)
            {
                return false;
            }

            try
            {
                if (CurrentScene.GetCurrentPanoComp().GetType() == typeof(VideoPanoComp))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("get Video Pano Comp extremely" + e.Message);
            }
            return false;
        }

        public bool IsPhotoPanoExperience()
        {
            if (CurrentScene == null)
            {
                return false;
            }
            try
            {
                if (CurrentScene.GetCurrentPanoComp().GetType() == typeof(PhotoPanoComp))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("get Photo Pano Comp extremely" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns null when the current scene is not a video pano. If the asset is not an
        /// immersive video, resolutionList stays null, the loop throws, and an empty list is
        /// returned.
        /// </summary>
        public List<int> SupportedPlayResolutionForVideoPano()
        {
            if (CurrentScene == null || !IsVideoPanoExperience())
            {
                return null;
            }
            List<int> results = new List<int>();
            try
            {
                VideoPanoComp _VideoComp = Singleton<ExperienceSceneAdmin>.Instance.CurrentScene.GetCurrentPanoComp() as VideoPanoComp;
                VeerAssetBase _Asset = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.GetAsset(_VideoComp.AssetUid);
                VeerAssetImmersiveVideo _VideoAsset = _Asset as VeerAssetImmersiveVideo;
                List<ImmersiveVideoAssetInfo> resolutionList = null;
                if (_Asset != null && _Asset is VeerAssetImmersiveVideo)
                {
                    resolutionList = (_Asset as VeerAssetImmersiveVideo).VideoUrlInfoList;
                }
                
                for (int i = 0; i < resolutionList.Count; i++)
                {
                    results.Add(resolutionList[i].resolution);
                }
                // Sorted ascending, so resolutions [1080, 720, 2160] are returned as [720, 1080,
                // 2160].
                results.Sort();
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("get support list failed" + e.Message);
            }

            return results;
        }

        /// <summary>
        /// Returns null when there is no video pano, or when the asset is missing or not an
        /// immersive video.
        /// </summary>
        public VeerAssetImmersiveVideo GetCurrentVideoPanoInfo()
        {
            if (CurrentScene == null || !IsVideoPanoExperience())
            {
                return null;
            }
            try
            {
                VideoPanoComp _VideoComp = CurrentScene.GetCurrentPanoComp() as VideoPanoComp;
                VeerAssetBase _Asset = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.GetAsset(_VideoComp.AssetUid);
                return _Asset as VeerAssetImmersiveVideo;
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("get video info failed" + e.Message);
            }


            return null;
        }


        /// <summary>
        /// Hiding records which objects were already inactive, so a later show turns on only the
        /// objects this method hid. For example, with objects 0 active, 1 inactive and 2 active,
        /// hiding stores {1}, and showing then activates 0 and 2. Calling hide twice in a row
        /// records every object as inactive, so the next show activates none.
        /// </summary>
        public void HandleCurrentSceneAllObjects(bool show)
        {
            try
            {
                ExperienceScene _Scene = CurrentScene;

                if (!show)
                {
                    ShouldBeHiddenObjIndexList.Clear();
                    for (int i = 0; i < _Scene.ObjectList.Count; i++)
                    {
                        if (!_Scene.ObjectList[i].ExpressedGameObject.activeSelf)
                        {
                            ShouldBeHiddenObjIndexList.Add(i);
                            continue;
                        }
                        _Scene.ObjectList[i].ExpressedGameObject.SetActive(false);
                    }
                }
                else
                {
                    for (int i = 0; i < _Scene.ObjectList.Count; i++)
                    {
                        if (!ShouldBeHiddenObjIndexList.Contains(i))
                        {
                            _Scene.ObjectList[i].ExpressedGameObject.SetActive(true);
                        } 
                    }
                    // Cleared after showing, so each hide pairs with exactly one show. The stored
                    // indexes assume ObjectList keeps its order between the two calls.
                    ShouldBeHiddenObjIndexList.Clear();
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("process all objects in scene failed" + e.Message);
            }
            
            

        }

        /// <summary>
        /// Matches either an object's own GameObject or the GameObject of any of its components.
        /// Any exception, such as there being no current scene, gives false.
        /// </summary>
        public bool IsComponentInCurrentScene(GameObject obj)
        {
            if (obj == null)
            {
                return false;
            }

            try
            {
                ExperienceScene _Scene = CurrentScene;
                for (int i = 0; i < _Scene.ObjectList.Count; i++)
                {
                    if (obj == _Scene.ObjectList[i].ExpressedGameObject)
                    {
                            return true;
                    }
                    for (int j = 0; j < _Scene.ObjectList[i].ComponentList.Count; j++)
                    {
                        GameObject componentGO = _Scene.ObjectList[i].ComponentList[j].GetComponentExpressGo();
                        if (componentGO == obj)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                
            }
            return false;
        }

        /// <summary>
        /// Posts the message that OnProcessBgm's handler listens for, pausing the background music.
        /// </summary>
        public void OnStartChangingResolution()
        {
            MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoStartChangingResolution");
        }

        /// <summary>
        /// Posts the message that resumes the background music through the handler registered in
        /// OnProcessBgm.
        /// </summary>
        public void OnFinishChangingResolution()
        {
            MessageHubModule.Post(Singleton<ContentPlayerModule>.Instance, "ContentPlayerModule_OnVideoFinishChangingResolution");
        }

        /// <summary>
        /// Only photo panos get a progress source. It reports the shared timeline through
        /// GetSeekProgressPercent.
        /// </summary>
        public void OnPlayExperience()
        {
            if (CurrentScene != null && IsPhotoPanoExperience())
            {
                PlayerControllerExperience.Instance.PhotoCtrl.GetProgressFunc = GetSeekProgressPercent;
                PlayerControllerExperience.Instance.PhotoCtrl.OnPlay();
            }
        }

        public void OnExitExperience()
        {
            PlayerControllerExperience.Instance.PhotoCtrl.Reset();
            PlayerControllerExperience.Instance.PhotoCtrl.GetProgressFunc = null;
            PlayerControllerExperience.Instance.IsChangingResolution = false;
        }

        public float GetSeekProgressPercent()
        {
            try
            {
                // A duration between 999.9 and 1000.1 ms is reported as NaN rather than as a
                // percentage. Errors also yield NaN.
                if (Timeline.DurationTimeInMs >= 999.9f && Timeline.DurationTimeInMs <= 1000.1f)
                {
                    return float.NaN;
                }
                return Timeline.GetCurrentProgressInPercentage();
            }
            catch(Exception e)
            {
                BelnoRex.LogWarning("get seek progress percent failed" + e.Message);
            }

            return float.NaN;
        }

        /// <summary>
        /// Stops on a failed request or a non-empty error, and the state then stays Loading. On
        /// success it adds the fetched assets and resumes the pending scene change with the stored
        /// arguments. It then runs the music setup again.
        /// </summary>
        public void GetAssetCallback(BestHTTP.SimpleHttpResult reqResult, string assetString, int reqId, string error)
        {
            if (reqResult != BestHTTP.SimpleHttpResult.Success)
            {
                BelnoRex.LogWarning(" GetAssetsCallback not Success ...");
                return;
            }

            if (!string.IsNullOrEmpty(error))
            {
                BelnoRex.LogWarning("error : " + error);
                return;
            }
            BelnoRex.Log("Experience", ("assetString : " + assetString));
            bool retValue = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.AddAssetAdditional(assetString, out _AssetJson);
            if (retValue == false)
            {
                BelnoRex.Log(" Experience asset parse failed...");
                return;
            }
            if (_InScene != null)
            {
                ChangeScene(_InScene, _KeepCurAngle, _Orientation);
                OnProcessBgm();
            }
        }

        public void HideAllMultiChoiceHotspots()
        {
            // Requires a current scene, because its list is read before the try block.
            List<ExperienceObject> _MCObjs = this.CurrentScene.ObjectList;

            try
            {
                for (int i = 0; i < _MCObjs.Count; i++)
                {
                    if (_MCObjs[i] is MultipleChoiceObject)
                    {
                        (_MCObjs[i] as MultipleChoiceObject).HideAllOptions();
                    }
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("hide multiple choice objects error: " + e.Message + e.StackTrace);
            }
        }

        public void ResetAllMultiChoiceHotspots()
        {
            // The countdown pause flag is cleared before each multiple-choice object is reset.
            SpecialUtils.PauseCountDown = false;
            List<ExperienceObject> _MCObjs = this.CurrentScene.ObjectList;

            try
            {
                for (int i = 0; i < _MCObjs.Count; i++)
                {
                    if (_MCObjs[i] is MultipleChoiceObject)
                    {
                        (_MCObjs[i] as MultipleChoiceObject).Reset();
                    }
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("hide multiple choice objects error: " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Counts every multiple-choice object and returns true if there is at least one. With no
        /// current scene, the exception is logged and the result is false.
        /// </summary>
        public bool CurrentSceneHasMultiCoiceObject()
        {
            int MCObjNum = 0;

            try
            {
                List<ExperienceObject> _MCObjs = this.CurrentScene.ObjectList;
                for (int i = 0; i < _MCObjs.Count; i++)
                {
                    if (_MCObjs[i] is MultipleChoiceObject)
                    {
                        MCObjNum++;
                    }
                }

                if (MCObjNum > 0)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning("hide multiple choice objects error: " + e.Message + e.StackTrace);
            }
            return false;
        }
    }
}
