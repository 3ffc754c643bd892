/*
 * Collects playback analytics for the video player and sends each one as a named JSON event
 * through Manager.NativeVeeREvent. OnStartPlay fills the static VeerStreamingData and enables the
 * component. Until then, Start leaves it disabled, so LateUpdate and FixedUpdate do not run.
 * LateUpdate tracks player state, buffering edges, play time and VR mode. FixedUpdate sends a
 * heartbeat every five seconds of playing and samples head direction into a heatmap list.
 * OnEndPlay sends the end event once per playback, plus the encoded heatmap, and clears play_id so
 * the next event begins a new play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class VeerEventDataCollector : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last collector to wake is the one used.
	/// </summary>
	public static VeerEventDataCollector instance = null;
	/// <summary>
	/// Head-direction samples for the current playback; cleared in OnStartPlay and encoded in
	/// OnEndPlay.
	/// </summary>
	List<HeatmapDataPoint> heatmapList = new List<HeatmapDataPoint> ();
	/// <summary>
	/// Last seen player state, compared each LateUpdate so OnEndPlay fires on the change into END.
	/// </summary>
	MediaPlayerCtrl.MEDIAPLAYER_STATE state;
	/// <summary>
	/// Buffering flag from the previous LateUpdate, used to detect where buffering starts and ends.
	/// </summary>
	bool lastBuffering = false;
	/// <summary>
	/// VR mode seen in the previous LateUpdate; a change calls OnVRModeChange with the old value.
	/// </summary>
	bool vrmode = false;
	/// <summary>
	/// True while no playback is active; it starts true and blocks OnApplicationPause and a
	/// repeated OnEndPlay.
	/// </summary>
	bool playended = true;
	/// <summary>
	/// Seconds of the current buffering stall, reported by OnBufferEnd.
	/// </summary>
	float bufTime = 0;

	/// <summary>
	/// Fixed-time seconds of playing since the last heartbeat.
	/// </summary>
	float dt = 0;
	/// <summary>
	/// Fixed-time seconds since the last heatmap sample check.
	/// </summary>
	float dt2 = 0;

	/// <summary>
	/// Set by a user pause so that backgrounding the app does not send its own pause and resume
	/// events.
	/// </summary>
	bool userPaused = false;

	void Awake()
	{
		instance = this;
		// Registers HeatmapDataSerializer so FastJson writes each point as a three-element array.
		FastJson.RegisterSerializer (typeof(HeatmapDataPoint), HeatmapDataSerializer);
	}

	void HeatmapDataSerializer (StringBuilder sb, object obj)
	{
		if (obj is HeatmapDataPoint) {
			HeatmapDataPoint dp = (HeatmapDataPoint)obj;
			// Time uses the invariant culture so the decimal separator is a dot, e.g. [90, 100,
			// 12.5].
			sb.Append ("[" + dp.horizontal + ", " + dp.vertical + ", " + dp.time.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]");
		} else {
			// Any other object is written as a zero point so the array stays well-formed.
			sb.Append ("[0, 0, 0.0]");
		}
	}

	void Start()
	{
		// Stays off until OnStartPlay enables it, so the update methods do nothing before a video
		// starts.
		enabled = false;
		vrmode=Manager.NativeGetDefaultVRMode();
	}

	void LateUpdate()
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		MediaPlayerCtrl.MEDIAPLAYER_STATE s = PlayerUIController.instance.playerCtrl.GetCurrentState();
		// Reacts only when the state changes, so END triggers OnEndPlay once per transition.
		if (state != s) {
			if (s == MediaPlayerCtrl.MEDIAPLAYER_STATE.END) {
				OnEndPlay ();
			}
			state = s;
		}
		// Refreshes play_mode every frame; in non-VR a landscape screen gives non-vr-vertical and
		// anything else gives non-vr.
		VeerStreamingData.play_mode = GvrViewer.Instance.VRModeEnabled?"vr":"non-vr";
		if (!GvrViewer.Instance.VRModeEnabled) {
			if (Screen.orientation==ScreenOrientation.LandscapeLeft||Screen.orientation==ScreenOrientation.LandscapeRight) {
				VeerStreamingData.play_mode="non-vr-vertical";
			}
			else {
				VeerStreamingData.play_mode="non-vr";
			}
		}
		bool isChangingResolution = PlayerUIController.instance.IsChangingResolution();
		// Any seek percent other than 100 counts as buffering.
		bool isBuffering = (PlayerUIController.instance.playerCtrl.GetCurrentSeekPercent() != 100);
		// Progress and play time advance only while actually playing, not during buffering or a
		// resolution switch; progress is the seek position in ms divided by 1000.
		if (!isChangingResolution && !isBuffering) {
			if (s == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				VeerStreamingData.progress = PlayerUIController.instance.playerCtrl.GetSeekPosition () / 1000.0f;
				VeerStreamingData.progress_in_pct = PlayerUIController.instance.playerCtrl.GetSeekBarValue() * 100.0f;
				VeerStreamingData.total_play_time += Time.deltaTime;
			}
		}
		// Buffer time counts in PLAYING or PAUSED, both for the play total and for the current
		// stall.
		if (isBuffering) {
			if (s == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || s==MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
				VeerStreamingData.total_buffer_time += Time.deltaTime;
				bufTime += Time.deltaTime;
			}
		}
		// On entering buffering, the stall timer restarts and a buffer start event is sent.
		if (!lastBuffering && isBuffering) {
			if (s == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || s==MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
				bufTime = 0;
				OnBufferStart ();
			}
		}
		// On leaving buffering, the stall is reported, but only if some time was gathered.
		if (lastBuffering && !isBuffering) {
			if (s == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING || s==MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
				if (bufTime > 0) {
					OnBufferEnd (bufTime);
				}
			}
		}
		lastBuffering = isBuffering;
		
		// Passes the previous mode, so the event reports the mode being left.
		if (vrmode != GvrViewer.Instance.VRModeEnabled) {
			OnVRModeChange (vrmode);
		}
		vrmode = GvrViewer.Instance.VRModeEnabled;
	}

	void FixedUpdate()
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		// dt grows only while PLAYING, so with 0.02 s fixed steps a heartbeat goes out roughly
		// every 250 playing steps.
		if (PlayerUIController.instance.playerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
			dt += Time.fixedDeltaTime;
			if (dt >= 5.0) {
				VeerEventStreamingHeartbeat ev = new VeerEventStreamingHeartbeat();
				Manager.NativeVeeREvent(ev.event_name, FastJson.Serialize(ev));
				dt = 0;
			}
		}
		// dt2 grows only in the else branch, so a check happens once it reaches 0.1 and then
		// restarts at zero, about every sixth 0.02 s step. A sample is taken only when playing,
		// fully buffered, not switching resolution and not playing a downloaded file.
		if (dt2 >= 0.1) {
			if (PlayerUIController.instance.playerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING 
				&& PlayerUIController.instance.playerCtrl.GetCurrentSeekPercent () == 100 && !PlayerUIController.instance.IsChangingResolution() && !VeerStreamingData.is_downloaded) {
				Vector3 angle = GvrViewer.Controller.Head.transform.rotation.eulerAngles;
				// Pitch x is shifted by 90 and folded into 0 to 180, and yaw y is shifted by 180
				// into 0 to 360. For example, x=350 gives 440 and then 80, x=10 gives 100, and
				// y=270 gives 450 and then 90.
				angle.x += 90;
				angle.y += 180;
				if (angle.x > 360) {
					angle.x -= 360;
				}
				if (angle.x > 180) {
					angle.x -= 180;
				}
				if (angle.y > 360) {
					angle.y -= 360;
				}
				HeatmapDataPoint dp = new HeatmapDataPoint ();
				dp.horizontal = Mathf.RoundToInt (angle.y);
				dp.vertical = Mathf.RoundToInt (angle.x);
				// Sample time is the seek position in seconds.
				dp.time = PlayerUIController.instance.playerCtrl.GetSeekPosition () / 1000.0f;
				heatmapList.Add (dp);
			}
			dt2 = 0;
		}
		else {
			dt2 += Time.fixedDeltaTime;
		}
	}

	void OnApplicationPause(bool paused)
	{
		// Backgrounding outside a playback sends nothing.
		if (playended) {
			return;
		}
		if (paused) {
			// A user pause has already sent its event, so only automatic pauses and resumes are
			// reported here.
			if (!userPaused) {
				OnPause();
			}
		}
		else {
			if (!userPaused) {
				OnResume();
			}
		}
	}

	public void OnStartPlay(VideoInfo info, int residx, bool autoplay)
	{
		// A null info turns collection off entirely.
		if (info == null) {
			enabled = false;
			return;
		}
		enabled = true;
		playended = false;
		heatmapList.Clear ();
		// Reuses an existing play_id; OnEndPlay and OnStopVideo reset it so that a new playback
		// gets a new one.
		if (VeerStreamingData.play_id == Guid.Empty) {
			VeerStreamingData.play_id = Guid.NewGuid();
		}
		string loc = Manager.NativeGetVideoRefererLocation();
		if (string.IsNullOrEmpty (loc)) {
			// An empty referer location is reported as other.
			loc = "other";
		}
        Debug.Log("Referer Location:" + loc);
		VeerStreamingData.location = loc;

		VeerStreamingData.position = Manager.NativeGetVideoRefererPosition();
		VeerStreamingData.playlist_id = Manager.NativeGetVideoRefererPlaylistId(); 
		VeerStreamingData.play_mode = GvrViewer.Instance.VRModeEnabled?"vr":"non-vr";
		if (!GvrViewer.Instance.VRModeEnabled) {
			if (Screen.orientation==ScreenOrientation.LandscapeLeft||Screen.orientation==ScreenOrientation.LandscapeRight) {
				VeerStreamingData.play_mode="non-vr-vertical";
			}
		}
		// Progress and totals reset so that heartbeats count from this start.
		VeerStreamingData.progress = 0.0f;
		VeerStreamingData.progress_in_pct = 0.0f;
		VeerStreamingData.total_buffer_time = 0.0f;
		VeerStreamingData.total_play_time = 0.0f;
		VeerStreamingData.video_id = info.uid;
		// An index outside the media list is treated as a downloaded file with no url, which also
		// stops heatmap sampling and sending.
		if (residx < 0 || residx >= info.media.Count) {
			VeerStreamingData.url = string.Empty;
			VeerStreamingData.is_downloaded = true;
		} else {
			VeerStreamingData.url = info.media [residx].url;
			VeerStreamingData.is_downloaded = false;
		}

		if (info.user != null) {
			VeerStreamingData.video_user_id = info.user.uid;
		} else {
			VeerStreamingData.video_user_id = 0;
		}

		// Sent last, so the event captures every field set above.
		VeerEventStreamingPlayStart ev = new VeerEventStreamingPlayStart (autoplay);
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnChangeResolution(VideoInfo info, int residx)
	{
		// A negative index sends nothing.
		if (residx < 0) {
			return;
		}
		VeerStreamingData.url = info.media [residx].url;
		
		// A resolution change is reported as a non-auto play start carrying the new url.
		VeerEventStreamingPlayStart ev = new VeerEventStreamingPlayStart (false);
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnLoadComplete(float loadtime)
	{
		VeerEventStreamingLoadComplete ev = new VeerEventStreamingLoadComplete (loadtime);
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	void OnBufferStart()
	{
		VeerEventStreamingBufferStart ev = new VeerEventStreamingBufferStart ();
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	void OnBufferEnd(float bufTime)
	{
		VeerEventStreamingBufferEnd ev = new VeerEventStreamingBufferEnd (bufTime);
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnPause(bool user = false)
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		// Only a user pause sets userPaused; OnResume clears it whatever its argument.
		if (user) {
			userPaused = true;
		}
		VeerEventStreamingPause ev = new VeerEventStreamingPause ();
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnResume(bool user = false)
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		if (userPaused) {
			userPaused = false;
		}
		VeerEventStreamingPlayResume ev = new VeerEventStreamingPlayResume ();
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	void OnVRModeChange(bool lastVRMode)
	{
		VeerEventStreamingPlaymodeChange ev = new VeerEventStreamingPlaymodeChange ();
		// Overwrites the current mode, copied by the base constructor, with the previous mode.
		ev.play_mode = lastVRMode ? "vr" : "non-vr";
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnViewDragStart()
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		VeerEventStreamingViewAngleScrubStart ev = new VeerEventStreamingViewAngleScrubStart ();
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnViewDragEnd()
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		VeerEventStreamingViewAngleScrubEnd ev = new VeerEventStreamingViewAngleScrubEnd ();
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnProgressSliderDragStart()
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		// Scrubbing during playback is also reported as a pause.
		if (PlayerUIController.instance.playerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
			OnPause ();
		}
		VeerEventStreamingScrubStart ev = new VeerEventStreamingScrubStart ();
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	public void OnProgressSliderDragEnd(float totimesec)
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}

		VeerEventStreamingScrubEnd ev = new VeerEventStreamingScrubEnd ();
		ev.progress = totimesec;
		// Rounds the target to milliseconds and divides by GetDuration(); with a duration of
		// 120000, a 30 s target gives 25.
		ev.progress_in_pct = Mathf.Round(totimesec * 1000) / PlayerUIController.instance.playerCtrl.GetDuration() * 100;
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
		StartCoroutine(DoProgressSliderDragEndResume());

	}

	IEnumerator DoProgressSliderDragEndResume()
	{
		// Waits for two frames to end before checking state, and reports a resume only if the
		// player is then PLAYING.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (PlayerUIController.instance.playerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
			OnResume ();
		}
	}

	public void OnEndPlay()
	{
		if (!PlayerUIController.instance.enabled) {
			return;
		}
		// playended stops a second end event from being sent for the same playback.
		if (!playended) {
			playended = true;
			if (PlayerUIController.instance.GetCurrentVideoInfo () != null) {
				VeerEventStreamingPlayEnd ev = new VeerEventStreamingPlayEnd ();
				Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
			
				// The heatmap is sent only for streamed videos, and only when samples exist.
				if (!VeerStreamingData.is_downloaded) {
					VeerEventHeatmap evt = new VeerEventHeatmap ();
					evt.video_id = VeerStreamingData.video_id;
					evt.video_user_id = VeerStreamingData.video_user_id;
					evt.payload = EncodeHeatMap ();
					if (!string.IsNullOrEmpty (evt.payload)) {
						Manager.NativeVeeREvent ("heatmap", FastJson.Serialize (evt));
					}
				}
			}
			// Cleared so that the next event or OnStartPlay creates a new play id.
			VeerStreamingData.play_id = Guid.Empty;
		}
	}

	public void OnStopVideo()
	{
		// Ends tracking without sending any event.
		playended = true;
		VeerStreamingData.play_id = Guid.Empty;
	}

	/// <summary>
	/// Writes v as three base-64 digits offset from '0', highest first, covering 0 to 262143; e.g.
	/// 100 gives '0', '1' and '0'+36, which is 'T'.
	/// </summary>
	string b64(int v)
	{
		string b = string.Empty;
		b = b + ((char)(v / 64 / 64 + '0'));
		b = b + ((char)((v / 64) % 64 + '0'));
		b = b + ((char)(v % 64 + '0'));
		return b;
	}

	public void OnPlayerError(string errorData)
	{
		VeerEventStreamingError ev = new VeerEventStreamingError();
		ev.error_message = errorData;
		Manager.NativeVeeREvent (ev.event_name, FastJson.Serialize (ev));
	}

	/// <summary>
	/// Each sample becomes six characters: b64 of horizontal*180+vertical, then b64 of time in
	/// tenths of a second. Stops once time passes 26214.4 s, where time*10 reaches 64^3. An empty
	/// list gives an empty string, which OnEndPlay does not send.
	/// </summary>
	string EncodeHeatMap()
	{
		string ret = string.Empty;
		for (int i = 0; i < heatmapList.Count; i++) {
			if (heatmapList[i].time > 26214.4f) {
				break;
			}
			ret += b64(heatmapList[i].horizontal * 180 + heatmapList[i].vertical) + b64(Mathf.RoundToInt(heatmapList[i].time * 10));
		}
		return ret;
	}
}
