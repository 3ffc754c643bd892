/*
 * Turns the playback of one video or photo into a stream of analytics events, each passed to the
 * native platform through App.PlatformServiceSDK.NativeVeeREvent as an event name plus a FastJson
 * string. A play-start call resets the shared timers and fills the static VideoEventEnv or
 * PhotoEventEnv with the ids, referer, URL and mode of the new play. EventManagerUpdate then
 * advances counters in that env on each call, detects state, mode and buffering transitions, and
 * samples head direction into a heatmap list. Every event object copies the env fields when it is
 * built, so the env must be updated before an event is constructed. Play end is sent once per play
 * and flushes the encoded heatmap.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using VeerYeast;

public class EventManager : Singleton<EventManager>
{	
	/// <summary>
	/// Set by the first play-end call, so later end triggers (a state change to End or a direct
	/// call) send nothing until the next play start resets it. It also stops app pause and resume
	/// events after the end.
	/// </summary>
	private bool _bIsContentPlayEnd = false;
	/// <summary>
	/// True only after SendEventVideoPause(true). While it is set, app background and foreground
	/// send neither pause nor resume, so a user pause isn't answered with an automatic resume.
	/// </summary>
	private bool _bPausedByUser = false;
	/// <summary>
	/// Seconds of the current stall. Zero means not buffering, and the first buffering frame that
	/// finds it zero sends buffer_start.
	/// </summary>
	private float _SingleBufferingTimer = 0;
	/// <summary>
	/// Playing time since the last heartbeat. It isn't reset on pause, so 3 s played, a pause, then
	/// 2 s more sends one heartbeat.
	/// </summary>
	private float _HeartbeatTimer = 0f;
	private float _HeatmapIntervalTimer = 0f;
	private bool _bInited = false;
	/// <summary>
	/// Static, so the serializer is built once and reused by every Init call.
	/// </summary>
	private static FastJson.Serializer _HeatmapDataSerializer;

	/// <summary>
	/// Samples of the current play, cleared on each play start and encoded at play end.
	/// </summary>
	private List<HeatmapDataPoint> _HeatmapList = new List<HeatmapDataPoint>();
	/// <summary>
	/// Last media state seen by the update; it starts as Unknow, so the first real state counts as
	/// a change.
	/// </summary>
	private MediaPlayerState _CurrentMediaState = MediaPlayerState.Unknow;
	/// <summary>
	/// Read from PlayerManager on every access, so it follows the content currently loaded rather
	/// than the one present at play start.
	/// </summary>
	private EEntityType _CurrentContentEntityType
	{
		get
		{
			return PlayerManager.Instance.CurrentContentEntityType;
		}
	}

	#region Life
	/// <summary>
	/// Runs once; later calls return early. Registers a custom FastJson serializer for
	/// HeatmapDataPoint, which writes each point as a compact array.
	/// </summary>
	public void Init()
	{
		if (_bInited)
			return;

		_bInited = true;

		// setup data serializer
		var heatMapType = typeof(HeatmapDataPoint);
		if (_HeatmapDataSerializer == null)
		{
			_HeatmapDataSerializer = new FastJson.Serializer(HeatmapDataPoint.HeatmapDataSerializer);
		}
		FastJson.RegisterSerializer(heatMapType, _HeatmapDataSerializer);
		//end
	}

	/// <summary>
	/// Clears per-play state. Both play-start methods call it before refilling the env.
	/// </summary>
	private void ResetEventManager()
	{
		_HeatmapList.Clear();
		_bIsContentPlayEnd = false;
		_bPausedByUser = false;
		_CurrentMediaState = MediaPlayerState.Unknow;
		_SingleBufferingTimer = 0f;
		_HeartbeatTimer = 0f;
		_HeatmapIntervalTimer = 0f;
	}
	#endregion

	#region Evet Manager Main
	/// <summary>
	/// Dispatches on content type; other types get no tracking. Timers add Time.deltaTime on each
	/// call, so they measure real time only if this runs once per frame.
	/// </summary>
	public void EventManagerUpdate()
	{
		if (_CurrentContentEntityType == EEntityType.Video)
		{
			EventManagerUpdateForVideo();
		}
		else if (_CurrentContentEntityType == EEntityType.Image)
		{
			EventManagerUpdateForPhoto();
		}
	}

	private void EventManagerUpdateForVideo()
	{
		bool isChangingResolution = PlayerManager.Instance.VideoCtrl.IsChangingResolution();
		bool isBuffering = PlayerManager.Instance.VideoCtrl.GetIsBuffering();
		MediaPlayerState currentMediaState = PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState();

		// Comparing against the cached state handles each transition once, not on every frame.
		if(currentMediaState != _CurrentMediaState)
		{
			OnMediaStateChangeTo(currentMediaState);
		}			

		// The seek position is divided by 1000 to report seconds, and the seek bar value times 100
		// gives the percentage.
		VideoEventEnv.progress = PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetSeekPosition() / 1000f;
        VideoEventEnv.progress_in_pct = PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetSeekBarValue() * 100f;
        // total_time counts every frame since play start, including loading and pauses;
        // SendEventVideoInitialLoadComplete reports it as the load time.
        VideoEventEnv.total_time += Time.deltaTime;

		// check play mode
		var currentPlayMode = GetCurrentPlayMode();
		// The change event is sent before play_mode is overwritten, so it carries the previous
		// mode copied from the env.
		if (VideoEventEnv.play_mode != currentPlayMode)
		{
			SendEventVideoPlayModeChange();
		}
		VideoEventEnv.play_mode = currentPlayMode;
		//end

		// check buffering
		if (isBuffering)
		{
			// Buffering counts only while Playing or Paused, so loading before playback starts
			// raises no buffer events.
			if (currentMediaState == MediaPlayerState.Playing || currentMediaState == MediaPlayerState.Paused)
			{
				VideoEventEnv.total_buffer_time += Time.deltaTime;
				// A zero timer marks the first buffering frame of a stall, so buffer_start goes
				// out once per stall.
				if (_SingleBufferingTimer.EqualZero())
					SendEventVideoBufferStart();
				_SingleBufferingTimer += Time.deltaTime;
			}
		}

		if(!isBuffering)
		{
			if (currentMediaState == MediaPlayerState.Playing || currentMediaState == MediaPlayerState.Paused)
			{
				VideoEventEnv.total_play_time += Time.deltaTime;
				// End of a stall: report its length (for example 0.8 s over 48 frames), then zero
				// the timer so the next stall starts a new pair.
				if(_SingleBufferingTimer > 0)
				{
					SendEventVideoBufferEnd(_SingleBufferingTimer);
					_SingleBufferingTimer = 0f;
				}
			}
		}

		// check heartbeat
		if (currentMediaState == MediaPlayerState.Playing)
		{
			_HeartbeatTimer += Time.deltaTime;
			// Sends about every 5 s of playing; any time beyond 5 s is discarded on reset.
			if(_HeartbeatTimer >= 5f)
			{
				SendEventVideoHeartbeat();
				_HeartbeatTimer = 0f;
			}
		}

		// check heatmap
		_HeatmapIntervalTimer += Time.deltaTime;
		// Sampling tick about every 0.1 s. The timer resets even when no sample is taken, so
		// stalls leave gaps instead of a burst of catch-up samples.
		if (_HeatmapIntervalTimer >= 0.1f)
		{
			// Samples only during smooth streaming. Downloaded plays collect nothing, which
			// matches the heatmap being sent only for streamed plays at play end.
			if(currentMediaState == MediaPlayerState.Playing && !isBuffering && !isChangingResolution && !VideoEventEnv.is_downloaded)
			{
				var euler = GvrViewer.Controller.Head.transform.rotation.eulerAngles;
				// Shifts pitch and yaw into non-negative ranges. Pitch 350 becomes 440, minus 360,
				// giving 80; pitch 10 gives 100. Yaw 0 gives 180, and yaw 200 gives 380, minus
				// 360, giving 20.
				euler.x += 90;
				euler.y += 180;
				if (euler.x > 360) euler.x -= 360;
				if (euler.x > 180) euler.x -= 180;
				if (euler.y > 360) euler.y -= 360;
				HeatmapDataPoint heatmap = new HeatmapDataPoint();
				heatmap.horizontal = Mathf.RoundToInt(euler.y);
				heatmap.vertical = Mathf.RoundToInt(euler.x);
				// Sample time is the seek position in seconds; the encoder later stores it in
				// tenths.
				heatmap.time = PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetSeekPosition() / 1000f;
				_HeatmapList.Add(heatmap);
			}
			_HeatmapIntervalTimer = 0f;
		}
	}

	/// <summary>
	/// Records the new state. Only a change to End has a side effect: the once-per-play end event.
	/// </summary>
	private void OnMediaStateChangeTo(MediaPlayerState newState)
	{
		_CurrentMediaState = newState;
		if (newState == MediaPlayerState.End)
		{
			SendEventVideoPlayEnd();
		}
	}
	#endregion

	#region Video Event	
	/// <summary>
	/// Starts a new video play, returning without touching state if the content isn't a video.
	/// Location falls back from the referer, to the video's impression location, to "other". A
	/// resolution index outside media marks the play as downloaded with an empty URL, which later
	/// blocks pause and resume events and heatmap sampling.
	/// </summary>
	public void SendEventVideoPlayStart(ContentInfo contentInfo, int resolutionIndex, bool autoplay)
	{
		VideoInfo video = ContentUtils.EntityAsVideoInfo(contentInfo);
		if(video == null)
		{
			return;
		}
		ResetEventManager();

		VideoEventEnv.play_id = Guid.NewGuid();
		VideoEventEnv.safe_id = contentInfo.SafeId;
		VideoEventEnv.video_id = video.uid;
		if(contentInfo.User == null)
			VideoEventEnv.video_user_id = 0;
		else
			VideoEventEnv.video_user_id = contentInfo.User.uid;
		// set referer location if no content location
		string location = App.PlatformServiceSDK.NativeGetContentRefererLocation();
		if (string.IsNullOrEmpty(location))
		{
			location = video.impression_location;
		}
		if (string.IsNullOrEmpty(location))
		{
			location = "other";
		}
		VideoEventEnv.location = location;
		// end
		VideoEventEnv.position = App.PlatformServiceSDK.NativeGetContentRefererPosition();
		VideoEventEnv.collection_content_safe_id = App.PlatformServiceSDK.NativeGetContentRefererCollectionId();
		VideoEventEnv.playlist_id = -1;
		VideoEventEnv.play_mode = GetCurrentPlayMode();
		VideoEventEnv.progress = 0f;
		VideoEventEnv.progress_in_pct = 0f;
		VideoEventEnv.total_time = 0f;
		VideoEventEnv.total_play_time = 0f;
		VideoEventEnv.total_buffer_time = 0f;
		if(resolutionIndex < 0 || resolutionIndex >= video.media.Count)
		{
			VideoEventEnv.url = string.Empty;
			VideoEventEnv.is_downloaded = true;
		}
		else
		{
			VideoEventEnv.url = video.media[resolutionIndex].url;
			VideoEventEnv.is_downloaded = false;
		}
		// Built only after the env is filled, because the event constructor copies the env values.
		EventVideoStreamingPlayStart evt = new EventVideoStreamingPlayStart(autoplay);
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	/// <summary>
	/// total_time was zeroed at play start and grows each update, so this is the seconds of updates
	/// since the play began.
	/// </summary>
	public void SendEventVideoInitialLoadComplete()
	{
		float loadTime = VideoEventEnv.total_time;
		EventVideoStreamingInitialLoadComplete evt = new EventVideoStreamingInitialLoadComplete(loadTime);
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}
	
	void SendEventVideoBufferStart()
	{
		EventVideoStreamingBufferStart evt = new EventVideoStreamingBufferStart();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	void SendEventVideoBufferEnd(float bufferTime)
	{
		EventVideoStreamingBufferEnd evt = new EventVideoStreamingBufferEnd(bufferTime);
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	/// <summary>
	/// Skipped when there is no video controller or no streamed video is set up (id 0 or empty
	/// URL). The user flag is stored so app backgrounding can tell a user pause from an automatic
	/// one.
	/// </summary>
	public void SendEventVideoPause(bool user = false)
	{
		if (PlayerManager.Instance.VideoCtrl == null)
			return;
		if (VideoEventEnv.video_id == 0 || string.IsNullOrEmpty(VideoEventEnv.url))
			return;
		_bPausedByUser = user;
		EventVideoStreamingPause evt = new EventVideoStreamingPause();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	/// <summary>
	/// Uses the same guards as pause, and clears the user-pause flag so later app pauses send
	/// events again.
	/// </summary>
	public void SendEventVideoPlayResume()
	{
		if (PlayerManager.Instance.VideoCtrl == null)
			return;
		if (VideoEventEnv.video_id == 0 || string.IsNullOrEmpty(VideoEventEnv.url))
			return;
		_bPausedByUser = false;
		EventVideoStreamingPlayResume evt = new EventVideoStreamingPlayResume();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	void SendEventVideoHeartbeat()
	{
		EventVideoStreamingHeartbeat evt = new EventVideoStreamingHeartbeat();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}		

	void SendEventVideoPlayModeChange()
	{
		EventVideoStreamingPlayModeChange evt = new EventVideoStreamingPlayModeChange();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	/// <summary>
	/// Picks the video or photo variant by the current content type; other types send nothing.
	/// </summary>
	public void SendEventViewDragStart()
	{
		if(_CurrentContentEntityType == EEntityType.Video)
		{
			EventVideoStreamingViewAngleScrubStart evt = new EventVideoStreamingViewAngleScrubStart();
			App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
		}
		else if (_CurrentContentEntityType == EEntityType.Image)
		{
			EventPhotoStreamingViewAngleScrubStart evt = new EventPhotoStreamingViewAngleScrubStart();
			App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
		}
	}

	/// <summary>
	/// Mirror of the drag start, with the same type dispatch.
	/// </summary>
	public void SendEventViewDragEnd()
	{
		if (_CurrentContentEntityType == EEntityType.Video)
		{
			EventVideoStreamingViewAngleScrubEnd evt = new EventVideoStreamingViewAngleScrubEnd();
			App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
		}
		else if (_CurrentContentEntityType == EEntityType.Image)
		{
			EventPhotoStreamingViewAngleScrubEnd evt = new EventPhotoStreamingViewAngleScrubEnd();
			App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
		}
	}

	/// <summary>
	/// A scrub on a playing video is reported as a non-user pause first, then as scrub_start.
	/// </summary>
	public void SendEventVideoScrubStart()
	{
		if(_CurrentContentEntityType == EEntityType.Video)
		{
			if(PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetCurrentState() == MediaPlayerState.Playing)
			{
				SendEventVideoPause();
			}
			EventVideoStreamingScrubStart evt = new EventVideoStreamingScrubStart();
			App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
		}
	}

	/// <summary>
	/// Overwrites the progress fields the base copied from the env with the target. Example: a 30 s
	/// target and a duration of 120000 give round(30000) / 120000 * 100 = 25.
	/// </summary>
	public void SendEventVideoScrubEnd(float targetTimeSec)
	{
		EventVideoStreamingScrubEnd evt = new EventVideoStreamingScrubEnd();
		evt.progress = targetTimeSec;
		evt.progress_in_pct = Mathf.Round(targetTimeSec * 1000) / PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.GetDuration() * 100f;
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	/// <summary>
	/// Sends end once per play. The heatmap is sent only for streamed plays and only with a
	/// non-empty payload. Clearing play_id afterwards means any later streaming event gets a fresh
	/// id, because the event base regenerates an empty one.
	/// </summary>
	public void SendEventVideoPlayEnd()
	{
		if (_bIsContentPlayEnd)
			return;
		_bIsContentPlayEnd = true;
		EventVideoStreamingPlayEnd evt = new EventVideoStreamingPlayEnd();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));

		// Send Heatmap
		if (VideoEventEnv.is_downloaded == false)
		{
			EventVideoHeatmap evthm = new EventVideoHeatmap(EncodeHeatMap());
			if (!string.IsNullOrEmpty(evthm.payload))
			{
				App.PlatformServiceSDK.NativeVeeREvent(evthm.event_name, FastJson.Serialize(evthm));
			}
		}

		// clear video play id
		VideoEventEnv.play_id = Guid.Empty;
	}

	public void SendEventVideoPlayError(string errorData)
	{
		EventVideoStreamingPlayError evt = new EventVideoStreamingPlayError(errorData);
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

    /// <summary>
    /// Announces play_start again with autoplay false and the new URL, keeping the same play_id and
    /// counters. A negative index is ignored.
    /// </summary>
    public void EventOnVideoChangeResolution(VideoInfo info, int residx)
    {
        if (residx < 0)
            return;
        VideoEventEnv.url = info.media[residx].url;
        EventVideoStreamingPlayStart evt = new EventVideoStreamingPlayStart(false);
        App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
    }

    /// <summary>
    /// Overload for immersive assets: the URL is the asset path, and the index only gates the call
    /// by its sign.
    /// </summary>
    public void EventOnVideoChangeResolution(ImmersiveVideoAssetInfo info, int residx)
    {
        if (residx < 0)
            return;
        VideoEventEnv.url = info.path;
        EventVideoStreamingPlayStart evt = new EventVideoStreamingPlayStart(false);
        App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
    }

    /// <summary>
    /// Ignored after play end. Backgrounding sends pause and foregrounding sends resume, both only
    /// for video and only if the user hadn't paused. The automatic pause passes user as false, so
    /// the flag stays clear.
    /// </summary>
    public void EventOnApplicationPause(bool paused)
	{
		if (_bIsContentPlayEnd)
			return;
		if(paused)
		{
			// if app pause, send pause or not
			if(!_bPausedByUser)
			{
				if (_CurrentContentEntityType == EEntityType.Video)
					SendEventVideoPause();
			}
		}
		else
		{
			// if app resume, send resume or not
			if(!_bPausedByUser)
			{
				if (_CurrentContentEntityType == EEntityType.Video)
					SendEventVideoPlayResume();
			}
		}
	}
	#endregion

	#region Photo Evnet	
	/// <summary>
	/// Photo counterpart of the video update. Only totals and play mode are tracked, and the stall
	/// timer is reset without sending buffer events.
	/// </summary>
	private void EventManagerUpdateForPhoto()
	{
		bool isBuffering = PlayerManager.Instance.ImageCtrl.IsLoading;

		PhotoEventEnv.total_time += Time.deltaTime;

		// check play mode
		var currentPlayMode = GetCurrentPlayMode();
		if (PhotoEventEnv.play_mode != currentPlayMode)
		{
			SendEventPhotoPlayModeChange();
		}
		PhotoEventEnv.play_mode = currentPlayMode;
		//end

		// check buffering
		if (isBuffering)
		{
			PhotoEventEnv.total_buffer_time += Time.deltaTime;
			_SingleBufferingTimer += Time.deltaTime;				
		}
		if (!isBuffering)
		{
			PhotoEventEnv.total_play_time += Time.deltaTime;
			if (_SingleBufferingTimer > 0)
			{
				_SingleBufferingTimer = 0f;
			}
		}		
	}

	#region Photo Streaming
	/// <summary>
	/// photo_streaming/play_start
	/// </summary>
	public void SendEventPhotoPlayStart(ContentInfo contentInfo, int resolutionIndex, bool autoplay)
	{
		// Same sequence as the video start, except the location fallback skips any content-level
		// location and goes straight to "other".
		ImageInfo image = ContentUtils.EntityAsImageInfo(contentInfo);
		if (image == null)
		{
			return;
		}
		ResetEventManager();

		PhotoEventEnv.play_id = Guid.NewGuid();
		PhotoEventEnv.safe_id = contentInfo.SafeId;
		PhotoEventEnv.photo_id = image.uid;
		if (contentInfo.User == null)
			PhotoEventEnv.photo_user_id = 0;
		else
			PhotoEventEnv.photo_user_id = contentInfo.User.uid;
		// set referer location if no content location
		string location = App.PlatformServiceSDK.NativeGetContentRefererLocation();
		if (string.IsNullOrEmpty(location))
		{
			location = "other";
		}
		PhotoEventEnv.location = location;
		// end
		PhotoEventEnv.position = App.PlatformServiceSDK.NativeGetContentRefererPosition();
		PhotoEventEnv.collection_content_safe_id = App.PlatformServiceSDK.NativeGetContentRefererCollectionId();
		PhotoEventEnv.playlist_id = -1;
		PhotoEventEnv.play_mode = GetCurrentPlayMode();
		PhotoEventEnv.total_time = 0f;
		PhotoEventEnv.total_play_time = 0f;
		PhotoEventEnv.total_buffer_time = 0f;
		if (resolutionIndex < 0 || resolutionIndex >= image.media.Count)
		{
			PhotoEventEnv.url = string.Empty;
			PhotoEventEnv.is_downloaded = true;
		}
		else
		{
			PhotoEventEnv.url = image.media[resolutionIndex].url;
			PhotoEventEnv.is_downloaded = false;
		}
		EventPhotoStreamingPlayStart evt = new EventPhotoStreamingPlayStart();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}

	/// <summary>
	/// photo_streaming/initial_load_complete
	/// </summary>
	public void SendEventPhotoInitialLoadComplete()
	{
		// total_time counts from the photo play start, since both ResetEventManager and the start
		// zero it.
		float loadTime = PhotoEventEnv.total_time;
		EventPhotoStreamingInitialLoadComplete evt = new EventPhotoStreamingInitialLoadComplete(loadTime);
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}	

	/// <summary>
	/// photo_streaming/play_mode_change
	/// </summary>
	void SendEventPhotoPlayModeChange()
	{
		EventPhotoStreamingPlayModeChange evt = new EventPhotoStreamingPlayModeChange();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
	}	
	
	/// <summary>
	/// photo_streaming/play_end
	/// </summary>
	public void SendEventPhotoPlayEnd()
	{
		// Sent once per play like the video end; no heatmap is collected for photos.
		if (_bIsContentPlayEnd)
			return;
		_bIsContentPlayEnd = true;
		EventPhotoStreamingPlayEnd evt = new EventPhotoStreamingPlayEnd();
		App.PlatformServiceSDK.NativeVeeREvent(evt.event_name, FastJson.Serialize(evt));
		// clear photo play id
		PhotoEventEnv.play_id = Guid.Empty;
	}
	#endregion
	#endregion

	#region Heatmap
	/// <summary>
	/// Maps the view type to the play_mode string; unknown types count as "non-vr".
	/// </summary>
	string GetCurrentPlayMode()
	{
		string ret = null;
		switch(AppExpressModule.Instance.CurrentViewType)
		{
			case EViewType.Landscape:
				ret = "non-vr";
				break;
			case EViewType.Portrait:
				ret = "non-vr-vertical";
				break;
			case EViewType.VR:
				ret = "vr";
				break;
			default:
				ret = "non-vr";
				break;
		}
		return ret;
	}

	/// <summary>
	/// Packs each sample into six characters: three for the direction (horizontal * 180 + vertical,
	/// so 180 and 80 give 32480) and three for the time in tenths of a second. 26214.4 * 10 =
	/// 262144 = 64^3, the limit of three base-64 digits, so the first sample past that time ends
	/// the encoding, dropping it and every later one.
	/// </summary>
	string EncodeHeatMap()
	{
		string ret = string.Empty;
		for(int i = 0; i < _HeatmapList.Count; i++)
		{
			if (_HeatmapList[i].time > 26214.4f)
				break;
			ret += IntToB64(_HeatmapList[i].horizontal * 180 + _HeatmapList[i].vertical);
			ret += IntToB64(Mathf.RoundToInt(_HeatmapList[i].time * 10));
		}
		return ret;
	}

	/// <summary>
	/// Writes v as three base-64 digits, most significant first, each offset by 48 so that 0 maps
	/// to '0' and 63 to 'o'. Example: 32480 gives digits 7, 59 and 32, the characters "7kP". Values
	/// of 262144 or more push the first digit past 63.
	/// </summary>
	string IntToB64(int v)
	{
		string ret = string.Empty;
		ret += ((char)(v / 4096 + 48));
		ret += ((char)(v / 64 % 64 + 48));
		ret += ((char)(v % 64 + 48));
		return ret;
	}
	#endregion
}
