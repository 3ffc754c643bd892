/*
 * Holds one scene of an experience. Its header fields come from JSON through the JsonTarget
 * attributes, while its objects, timed events and transition settings are filled by three separate
 * deserialize methods. Objects are created by type id through ExperienceObjectHelper and tied back
 * to this scene as owner, and events are sorted by execution time for the shared timeline.
 * ExpressScene resets the admin's timeline, then expresses the objects, the events and the view
 * rotation, between begin and end messages on the message hub. UnexpressScene tears this down, and
 * the query helpers walk the object and component lists to find pano components, asset ids or
 * objects by uid.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendeBex
{
    [JsonTargetAttribute]
    public class ExperienceScene
    {
		/// <summary>
		/// scene uid
		/// </summary>
        public const string SCENE_UID_KEY = "suid";
		[JsonTargetAttribute(SCENE_UID_KEY)]
        public string SceneUid;

		/// <summary>
		/// scene title
		/// </summary>
		public const string SCENE_TITLE_KEY = "title";
		[JsonTargetAttribute(SCENE_TITLE_KEY)]
		public string SceneTitle;

		/// <summary>
		/// scene thumnail url
		/// </summary>
		public const string SCENE_THUMBNAIL_URL_KEY = "thumbnail";
		[JsonTargetAttribute(SCENE_THUMBNAIL_URL_KEY)]
		public string SceneThumbnailUrl;

		/// <summary>
		/// persistent or not
		/// </summary>
		public const string PERSISTENT_KEY = "persistent";
		[JsonTargetAttribute(PERSISTENT_KEY)]
		public bool bPersistent;

		/// <summary>
		/// scene init orientation
		/// </summary>
		public const string INIT_ORIENTATION_KEY = "initOrientation";
		/// <summary>
		/// Turned into a quaternion by VeerRotationUtils.QuaternionFromList when the scene is
		/// expressed, and handed to the environment controller as its initial orientation.
		/// </summary>
		[JsonTargetAttribute(INIT_ORIENTATION_KEY)]
		public List<float> InitOrientation;

		/// <summary>
		/// scene duration
		/// </summary>
		public const string DURATION_KEY = "duration";
		/// <summary>
		/// A value of zero or less makes ExpressScene fall back to a 1000 ms timeline with no admin
		/// control.
		/// </summary>
		[JsonTargetAttribute("duration")]
		public float SceneDurationInMs;

		/// <summary>
		/// parent scene transition's duration
		/// </summary>
		public const string TRANSITION_DURATION_KEY = "duration";
		/// <summary>
		/// Has no JsonTarget attribute and is set only by DeserializeSceneTransition. That method
		/// reads the "duration" key from the transition JSON, not the scene JSON, so sharing the
		/// key string with the scene duration does not mix the two values.
		/// </summary>
		public float SceneDurationInTransition;

		/// <summary>
		/// transition type, for example fade - dissolve
		/// </summary>
		public const string TRANSITION_TYPE_KEY = "type";
		/// <summary>
		/// Also filled only from the transition JSON. The same "type" key string is used in
		/// DeseriaizeSceneEvents to pick each event's kind.
		/// </summary>
		public string TransitionType;
		
		/// <summary>
		/// scene object list
		/// </summary>
		public List<ExperienceObject> ObjectList = new List<ExperienceObject>();

		/// <summary>
		/// scene event list
		/// </summary>
		public List<ExperienceEventCondition> SceneEventList = new List<ExperienceEventCondition>();


		/// <summary>
		/// Deserialize the experience objects.
		/// </summary>
		/// <param name="inObjectsJson">In objects json.</param>
		public void DeserializeExperienceObjects(JSONObject inObjectsJson)
		{
			// The list is replaced before the input is checked, so an invalid input leaves the
			// scene with no objects rather than its previous ones.
			ObjectList = new List<ExperienceObject>();

			if (inObjectsJson == null || !inObjectsJson.IsArray)
			{
				BelnoRex.LogError("Experience", "scene deserilize objects' json is null or not array ...");
				return;
			}

			int _objectCount = inObjectsJson.Count;
			for (int _i = 0; _i < _objectCount; _i++)
			{
				JSONObject _objectJson = inObjectsJson[_i];

				// Objects are told apart by their "type" field. Entries without a type, or whose
				// type is empty, are dropped silently.
				if (!_objectJson.HasField(ExperienceObject.OBJECT_TYPE_KEY))
				{
					continue;
				}

				string objectType = (string) _objectJson[ExperienceObject.OBJECT_TYPE_KEY];
				if (string.IsNullOrEmpty(objectType))
				{
					continue;
				}

				ExperienceObject _xObject = null;
				// An entry is dropped both when the helper returns null (unknown id or failed
				// deserialize, which it logs) and when it throws.
				try
				{
					_xObject = ExperienceObjectHelper.DeserializeObject(objectType, _objectJson);
				}
				catch { }
				if (_xObject == null)
				{
					continue;
				}

				// Objects need a uid because GetObjectByOuid matches on it, so entries without one
				// are skipped.
				if (string.IsNullOrEmpty(_xObject.ObjectUid))
				{
					continue;
				}

				// belong to me
				_xObject.OwnerScene = this;
				// The owner is set first so that component deserialization runs with OwnerScene
				// already in place. The components come from the entry's "comps" field.
				_xObject.DeserilizeMyComponent(_objectJson["comps"]);
				ObjectList.Add(_xObject);
			}
		}

		/// <summary>
		/// Deseriaizes the scene events.
		/// </summary>
		/// <param name="inEventsJson">In events json.</param>
		public void DeseriaizeSceneEvents(JSONObject inEventsJson)
		{
			// Replaced up front, as with ObjectList, so a null or non-array input clears the
			// existing events.
			SceneEventList = new List<ExperienceEventCondition>();

			if (inEventsJson == null || !inEventsJson.IsArray)
			{
				BelnoRex.LogError("Experience", "scene deserilize events' json is null or not array ...");
				return;
			}

			int _eventCount = inEventsJson.Count;
			for (int _i = 0; _i < _eventCount; _i++)
			{
				JSONObject _eventJson = inEventsJson[_i];
				
				ExperienceEventCondition _xEvent = null;
				try
				{
					// Each event's kind is read from its "type" field and passed, with this scene,
					// to ExperienceEventHelper. A failed cast, an exception or a null result skips
					// the entry.
					_xEvent = ExperienceEventHelper.DeserializeEvent(this , (string)_eventJson[ExperienceScene.TRANSITION_TYPE_KEY] ,  _eventJson) as ExperienceEventCondition;
				}
				catch { }
				if (_xEvent == null)
				{
					continue;
				}

				_xEvent.Context = this;
				SceneEventList.Add(_xEvent);
			}

			// OrderBy is stable, so events with equal ExecuteTimeInMs keep their JSON order. For
			// example, times 500, 0, 500 become 0 followed by the two 500 entries in their
			// original order.
			SceneEventList = SceneEventList.OrderBy(e => e.ExecuteTimeInMs).ToList();
		}

		/// <summary>
		/// Deserialize the scene transition.
		/// </summary>
		/// <param name="inTransitionJson">In transition json.</param>
		public void DeserializeSceneTransition(JSONObject inTransitionJson)
		{
			// A null transition leaves the previous duration and type unchanged.
			if (inTransitionJson == null)
			{
				return;
			}
			SceneDurationInTransition = (float)inTransitionJson[ExperienceScene.TRANSITION_DURATION_KEY];
			TransitionType = (string) inTransitionJson[ExperienceScene.TRANSITION_TYPE_KEY];
		}

        /// <summary>
        /// Express the scene.
        /// </summary>
        public void ExpressScene(bool keepCurAngle = false, List<float> orientation = null)
        {
            // Reset scene's global timeline
			MessageHubModule.Post(this , "ExperienceMessage_OnBeginExpressScene");

            // A positive duration runs the timeline at that length under admin control. Otherwise,
            // for example with a duration of 0, the timeline is reset to 1000 ms with control mode
            // None.
            if (SceneDurationInMs > 0)
            {
                VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.ResetTimeline(SceneDurationInMs);
                VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode = ExperienceTimeLineControlMode.ExperienceAdmin;
            }
            else
            {
                VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.ResetTimeline(1000);
                VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode = ExperienceTimeLineControlMode.None;
            }

			VeerYeast.Singleton<PlayerEnvironmentController>.Instance.ResetShpereAsNoInfo ();

			Quaternion _initRotation = VeerRotationUtils.QuaternionFromList(InitOrientation);
			VeerYeast.Singleton<PlayerEnvironmentController>.Instance.initOrientation = _initRotation;

			// 开始激活各个物体（创建和关联Unity的GameObject）
			try
			{
				// One throwing object ends this loop, so later objects are not expressed, but the
				// event loop below still runs.
				foreach (ExperienceObject _xObj in ObjectList )
				{
					_xObj.ExpressObject();
				}
			}
			catch (Exception ex)
			{
				BelnoRex.LogError("Express object error: " + ex.Message);
			}
            
            // 开始激活 各个事件
			try
			{
				foreach (ExperienceEventCondition _xEvent in SceneEventList)
				{
					_xEvent.ExpressEvent();
				}
			}
			catch (Exception ex)
			{
				BelnoRex.LogError("Express event error: " + ex.Message);
			}

			// Runs after the event loop whether or not that loop threw.
			VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.OnExpressEventEndSortEvent();

            // With keepCurAngle the current view is left as it is. A null or empty orientation
            // centres the view on the head's horizontal look. Otherwise only the yaw is used,
            // added to the head's yaw: head 30° plus orientation 90° gives a view centre at 120°,
            // with pitch and roll zero.
            if (!keepCurAngle)
            {
				try
				{
					if (orientation != null)
					{
						if (orientation.Count == 0)
						{
							VeerYeast.MonoSingleton<AppExpressModule>.Instance.SetViewCenterRotationAsHeadHorizontal();
						}
						else
						{
							Quaternion _orientation = VeerRotationUtils.QuaternionFromList(orientation);
							Quaternion _viewRotation = Quaternion.Euler(0f, VeerYeast.Singleton<RawInputModule>.Instance.HeadHorizontalLookRotation.eulerAngles.y + _orientation.eulerAngles.y, 0f);
							VeerYeast.MonoSingleton<AppExpressModule>.Instance.SetViewCenterRotation(_viewRotation);
						}
					}
					else
					{
						VeerYeast.MonoSingleton<AppExpressModule>.Instance.SetViewCenterRotationAsHeadHorizontal();
					}
				}
				catch (Exception ex)
				{
					BelnoRex.LogError("Get orientation error: " + ex.Message + ex.StackTrace);
				}
            }

			MessageHubModule.Post(this , "ExperienceMessage_OnEndExpressScene");
        }

		/// <summary>
		/// Update the scene.
		/// </summary>
		public void UpdateScene()
		{
			foreach (ExperienceObject _xobj in this.ObjectList )
			{
				_xobj.UpdateObject();
			}
		}

		/// <summary>
		/// Unexpress the scene.
		/// </summary>
		public void UnexpressScene()
		{
			try
			{
				MessageHubModule.Post(this , "ExperienceMessage_OnBeginUnexpressScene");

				// 遍历并 遣散物体
				foreach (ExperienceObject _xObj in ObjectList)
				{
					// Each object is unexpressed before its GameObject is destroyed, and Unity
					// defers the destruction to the end of the frame.
					_xObj.UnexpressObject();

					Component.Destroy(_xObj.ExpressedGameObject);
				}

				//Events
				VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.SetEventList(null);
				
				// Clearing bExecutedByTimeLine lets each event fire again when the scene is
				// expressed anew.
				int _eventCount = this.SceneEventList.Count();
				for (int _index = 0; _index < _eventCount; _index++)
				{
					this.SceneEventList[ _index].bExecutedByTimeLine = false;
				}

				MessageHubModule.Post(this , "ExperienceMessage_OnEndUnexpressScene");
			}
			catch (Exception ex)
			{
				// Any exception stops the rest of the teardown, including the end message.
				BelnoRex.LogError("Unexpress Scene unusual" + ex.Message);
			}
		}

		/// <summary>
		/// Returns the ExperienceObject by specified Ouid
		/// </summary>
		/// <returns>The object by ouid.</returns>
		/// <param name="inOuid">In ouid.</param>
		internal ExperienceObject GetObjectByOuid(string inOuid)
		{
			// Scans linearly and returns the first object whose ObjectUid equals inOuid, or null
			// when none matches.
			int _objCount = this.ObjectList.Count();

			for (int _i = 0; _i < _objCount; _i++)
			{
				if (this.ObjectList[_i].ObjectUid == inOuid)
				{
					return this.ObjectList[ _i];
				}
			}

			return null;
		}

		/// <summary>
		/// Submit the preload asset.
		/// </summary>
        internal void SubmitPreloadAsset()
        {
            foreach (ExperienceObject _xObject in this.ObjectList)
            {
                _xObject.SubmitPreloadAsset();
            }
		}

        /// <summary>
        /// Returns the first PhotoPanoComp or VideoPanoComp found on any BackgroundObject, in list
        /// order. It returns null with a warning when there is none or when the search throws.
        /// </summary>
        public ExperienceComponent GetCurrentPanoComp()
        {
            try
            {
                foreach (ExperienceObject _xObj in this.ObjectList)
                {
                    if (_xObj is BackgroundObject)
                    {
						foreach(ExperienceComponent _comp in _xObj.ComponentList )
						{
							if(_comp is PhotoPanoComp || _comp is VideoPanoComp)
							{
								return _comp;
							}
						}
                    }
                }
            }
            catch (Exception ex)
            {
                BelnoRex.LogWarning(" error when try get current scene pano comp ...");
                BelnoRex.LogWarning(ex.Message + ex.StackTrace);
                return null;
            }

            BelnoRex.LogWarning(" strange for scene do not have a pano comp ...");
            return null;
        }

        /// <summary>
        /// Collects asset uids from the image, photo pano, sound and video pano components of every
        /// object. Duplicates among these are kept, while the background music asset is appended
        /// only if it is not already listed.
        /// </summary>
        public List<string> GetAllAssetID()
        {
            List<string> _assetID = new List<string>();
            try
            {
                foreach (ExperienceObject _xObj in this.ObjectList)
                {
                    foreach (ExperienceComponent _comp in _xObj.ComponentList)
                    {
						if(_comp is ImageComp)
							_assetID.Add(((ImageComp)_comp).AssetUid);
						else if(_comp is PhotoPanoComp)
							_assetID.Add((_comp as PhotoPanoComp).AssetUid);
						else if(_comp is SoundComp)
							_assetID.Add((_comp as SoundComp).AudioAssetUid);
						else if(_comp is VideoPanoComp)
							_assetID.Add((_comp as VideoPanoComp).AssetUid);
                    }
                }
                {
                    // The background music uid comes from the current script info and is looked up
                    // in the persistent scene, not this one. A missing or non-audio object adds
                    // nothing.
                    string bgmUid = ExperienceCoreAdmin.CurrentExperienceScriptInfo.BgmObjectUid;
                    if (!string.IsNullOrEmpty(bgmUid))
                    {
                        AudioObject bgmObj = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.PersistentScene.GetObjectByOuid(bgmUid) as AudioObject;
                        if (bgmObj != null)
                        {
                            string bgmAssetUid = bgmObj.SoundComponent.AudioAssetUid;
                            if (!_assetID.Contains(bgmAssetUid))
                            {
                                _assetID.Add(bgmAssetUid);
                            }
                        }
                    }
                }
                return _assetID;
            }
            catch (Exception ex)
            {
                BelnoRex.LogWarning(" error when try get current scene comp ...");
                BelnoRex.LogWarning(ex.Message + ex.StackTrace);
                // On any exception the partial list is discarded and null is returned.
                return null;
            }
        }

        /// <summary>
        /// Only components whose ComponentType is "VideoPano" or "Pano" are considered, and each
        /// match overwrites the last. The result is therefore the asset uid of the last such
        /// component, or null if there is none.
        /// </summary>
        public string GetAssetIDContainThumbnail()
        {
            string _assetID = null;
            try
            {
                foreach (ExperienceObject _xObj in this.ObjectList)
                {
                    foreach (ExperienceComponent _comp in _xObj.ComponentList)
                    {
                        if(_comp.ComponentType == "VideoPano" || _comp.ComponentType == "Pano")
                        {
                            if (_comp is ImageComp)
                                _assetID = ((ImageComp)_comp).AssetUid;
                            else if(_comp is PhotoPanoComp)
                                _assetID = (_comp as PhotoPanoComp).AssetUid;
                            else if(_comp is SoundComp)
                                _assetID = (_comp as SoundComp).AudioAssetUid;
							else if(_comp is VideoPanoComp)
								_assetID = (_comp as VideoPanoComp).AssetUid;
                        }
                    }
                }
                return _assetID;
            }
            catch (Exception ex)
            {
                BelnoRex.LogWarning(" error when try get current scene comp ...");
                BelnoRex.LogWarning(ex.Message + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Only events flagged to execute on begin, and only while the timeline reports a time of
        /// zero, show their add-addon and display actions with tweens. Other action kinds are
        /// ignored.
        /// </summary>
        public void ShowObjectsAfterBuffered()
        {
            try
            {
                foreach (ExperienceEventCondition _xEvent in SceneEventList)
                {
                    if (_xEvent.bExecuteOnBegin && VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.CurrentTimeInMs.EqualZero())
                    {
                        foreach( ExperienceEventAction action in _xEvent.EventActionList)
                        {
                            if(action is EventActionAddAddon)
                            {
                                (action as EventActionAddAddon).ShowObjectsWithTweens();
                            }
                            else if (action is EventActionDisplay)
                            {
                                (action as EventActionDisplay).ShowObjectsWithTweens();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BelnoRex.LogError("Get experience object error: " + ex.Message);
            }
        }
    }

}
