/*
 * Defines the analytics payload classes for photo and video plays, plus the static env classes
 * they read from. PhotoEventEnv and VideoEventEnv hold the state of the current play, which the
 * event manager sets. Each event constructor copies those statics into public fields, and the
 * subclass then sets event_name. The Ex bases add running totals, so every event reflects the env
 * at the moment it is built. HeatmapDataPoint carries one head-direction sample and its custom
 * FastJson writer.
 */
using System;

/// <summary>
/// Static state of the current photo play. There is one set per process, so starting a new play
/// overwrites it for all later events.
/// </summary>
public class PhotoEventEnv
{
	public static Guid play_id;
	public static string safe_id;
	public static int photo_id;
	public static int photo_user_id;
	public static string location;
	public static int position;
	public static int playlist_id;
	public static string collection_content_safe_id;
															
	public static string play_mode;
	public static string url;
	public static bool is_downloaded;
	public static float total_time;
	public static float total_play_time;
	public static float total_buffer_time;
}

/// <summary>
/// Adds photo id, owner and play mode to VeerEvent; every photo streaming event builds on it.
/// </summary>
public class EventPhotoBase : VeerEvent
{
	public int photo_id;
	public int photo_user_id;
	public string play_mode;

	public EventPhotoBase() : base()
	{
		photo_id = PhotoEventEnv.photo_id;
		photo_user_id = PhotoEventEnv.photo_user_id;
		play_mode = PhotoEventEnv.play_mode;
	}
}

public class EventPhotoStreamingBase : EventPhotoBase
{
	public string location;
	public int position;
	public string collection_content_safe_id;
	public string play_id;
	public string url;
	public bool is_downloaded;

	public string mobile_orientation;

	/// <summary>
	/// Copies the photo env. An empty play_id is replaced by a new Guid written back to the env, so
	/// events sent outside a started play still share one id. An empty play_mode is filled from
	/// GvrViewer's VR flag, or "non-vr" when there is no viewer, and also written back.
	/// </summary>
	public EventPhotoStreamingBase() : base()
	{
		photo_id = PhotoEventEnv.photo_id;
		photo_user_id = PhotoEventEnv.photo_user_id;
		location = PhotoEventEnv.location;
		position = PhotoEventEnv.position;
		collection_content_safe_id = PhotoEventEnv.collection_content_safe_id;
		if (PhotoEventEnv.play_id == Guid.Empty)
		{
			PhotoEventEnv.play_id = Guid.NewGuid();
		}
		play_id = PhotoEventEnv.play_id.ToString();
		if (string.IsNullOrEmpty(PhotoEventEnv.play_mode))
		{
			if(GvrViewer.Instance != null)
			{
				PhotoEventEnv.play_mode = GvrViewer.Instance.VRModeEnabled ? "vr" : "non-vr";
			}
			else
			{
				PhotoEventEnv.play_mode = "non-vr";
			}
		}
		play_mode = PhotoEventEnv.play_mode;
		url = PhotoEventEnv.url;
		is_downloaded = PhotoEventEnv.is_downloaded;

		// Device orientation as its enum name, read when the event is built.
		mobile_orientation = UnityEngine.Input.deviceOrientation.ToString();
	}
}

public class EventPhotoStreamingPlayStart : EventPhotoStreamingBase
{
	public EventPhotoStreamingPlayStart() : base()
	{
		this.event_name = "photo_streaming/play_start";
	}
}

public class EventPhotoStreamingInitialLoadComplete : EventPhotoStreamingBase
{
	public float load_time;

	public EventPhotoStreamingInitialLoadComplete(float loadTime) : base()
	{
		this.event_name = "photo_streaming/initial_load_complete";
		load_time = loadTime;
	}
}

/// <summary>
/// Adds the photo totals, so subclasses report the time played and buffered up to construction.
/// </summary>
public class EventPhotoStreamingBaseEx : EventPhotoStreamingBase
{
	public float total_play_time;
	public float total_buffer_time;

	public EventPhotoStreamingBaseEx() : base()
	{
		total_play_time = PhotoEventEnv.total_play_time;
		total_buffer_time = PhotoEventEnv.total_buffer_time;
	}
}

public class EventPhotoStreamingPlayModeChange : EventPhotoStreamingBaseEx
{
	public EventPhotoStreamingPlayModeChange() : base()
	{
		this.event_name = "photo_streaming/play_mode_change";
	}
}

public class EventPhotoStreamingViewAngleScrubStart : EventPhotoStreamingBaseEx
{
	public EventPhotoStreamingViewAngleScrubStart() : base()
	{
		this.event_name = "photo_streaming/view_angle_scrub_start";
	}
}

public class EventPhotoStreamingViewAngleScrubEnd : EventPhotoStreamingBaseEx
{
	public EventPhotoStreamingViewAngleScrubEnd() : base()
	{
		this.event_name = "photo_streaming/view_angle_scrub_end";
	}
}

public class EventPhotoStreamingPlayEnd : EventPhotoStreamingBaseEx
{
	public EventPhotoStreamingPlayEnd() : base()
	{
		this.event_name = "photo_streaming/play_end";
	}
}

/// <summary>
/// Static state of the current video play, shared like PhotoEventEnv. The event manager refreshes
/// the progress and total fields on every update.
/// </summary>
public class VideoEventEnv
{
	public static Guid play_id;
	public static string safe_id;
	public static int video_id;
	public static int video_user_id;
	public static string location;
	public static int position;
	public static int playlist_id;
	public static string collection_content_safe_id;

	public static string play_mode;
	public static string url;
	public static bool is_downloaded;
	public static float progress;
	public static float progress_in_pct;
	public static float total_time;
	public static float total_play_time;
	public static float total_buffer_time;
}

/// <summary>
/// Video counterpart of EventPhotoBase, used by the more-videos events rather than the streaming
/// ones.
/// </summary>
public class EventVideoBase : VeerEvent
{
	public int video_id;
	public int video_user_id;
	public string play_mode;	

	public EventVideoBase() : base()
	{
		video_id = VideoEventEnv.video_id;
		video_user_id = VideoEventEnv.video_user_id;
		play_mode = VideoEventEnv.play_mode;
	}
}

public class EventMoreVideosShow : EventVideoBase
{
	public EventMoreVideosShow() : base()
	{
		event_name = "more_videos/show";
	}	
}

public class EventMoreVideosClick : EventVideoBase
{	
	public int position;

	public EventMoreVideosClick(int pos) : base()
	{
		event_name = "more_videos/click";
		position = pos;
	}	
}

/// <summary>
/// Root of the video streaming events. Unlike the photo side, it doesn't inherit VeerEvent and
/// declares event_name itself, which each subclass sets after this constructor runs.
/// </summary>
public class EventVideoStreamingBase
{
	public string event_name;
	public string play_id;
	public string safe_id;
	public int video_id;
	public int video_user_id;
	public string location;
	public int position;
	public int playlist_id;
	public string collection_content_safe_id;

	public string play_mode;
	public string url;
	public bool is_downloaded;

	public string mobile_orientation;

	public EventVideoStreamingBase()
	{
		// As on the photo side, a missing play id is generated and stored so later events reuse
		// it.
		if(VideoEventEnv.play_id == Guid.Empty)
		{
			VideoEventEnv.play_id = Guid.NewGuid();
		}
		play_id = VideoEventEnv.play_id.ToString();
		safe_id = VideoEventEnv.safe_id;						
		video_id = VideoEventEnv.video_id;
		video_user_id = VideoEventEnv.video_user_id;
		location = VideoEventEnv.location;
		position = VideoEventEnv.position;
		playlist_id = VideoEventEnv.playlist_id;
		collection_content_safe_id = VideoEventEnv.collection_content_safe_id;				

		play_mode = VideoEventEnv.play_mode;
		url = VideoEventEnv.url;		
		is_downloaded = VideoEventEnv.is_downloaded;

		mobile_orientation = UnityEngine.Input.deviceOrientation.ToString();
	}
}

public class EventVideoStreamingPlayStart : EventVideoStreamingBase
{
	public bool auto_play;

	public EventVideoStreamingPlayStart(bool autoplay) : base()
	{
		this.event_name = "streaming/play_start";
		auto_play = autoplay;
	}
}

public class EventVideoStreamingInitialLoadComplete : EventVideoStreamingBase
{
	public float load_time;

	public EventVideoStreamingInitialLoadComplete(float loadTime) : base()
	{
		this.event_name = "streaming/initial_load_complete";
		load_time = loadTime;
	}
}

/// <summary>
/// Adds progress and running totals copied from the env. Events that need other values, such as
/// scrub_end, overwrite them after construction.
/// </summary>
public class EventVideoStreamingBaseEx : EventVideoStreamingBase
{
	public float progress;
	public float progress_in_pct;
	public float total_play_time;
	public float total_buffer_time;

	public EventVideoStreamingBaseEx() : base()
	{
		progress = VideoEventEnv.progress;
		progress_in_pct = VideoEventEnv.progress_in_pct;
		total_play_time = VideoEventEnv.total_play_time;
		total_buffer_time = VideoEventEnv.total_buffer_time;
	}
}

public class EventVideoStreamingBufferStart : EventVideoStreamingBaseEx
{
	public EventVideoStreamingBufferStart() : base()
	{
		this.event_name = "streaming/buffer_start";
	}
}

public class EventVideoStreamingBufferEnd : EventVideoStreamingBaseEx
{
	/// <summary>
	/// Length of the finished stall in seconds, separate from the cumulative total_buffer_time.
	/// </summary>
	public float buffer_time;
	
	public EventVideoStreamingBufferEnd(float buffertime) : base()
	{
		this.event_name = "streaming/buffer_end";
		buffer_time = buffertime;
	}
}

public class EventVideoStreamingPause : EventVideoStreamingBaseEx
{
	public EventVideoStreamingPause() : base()
	{
		this.event_name = "streaming/pause";
	}
}

public class EventVideoStreamingPlayResume : EventVideoStreamingBaseEx
{
	public EventVideoStreamingPlayResume() : base()
	{
		this.event_name = "streaming/play_resume";
	}
}

public class EventVideoStreamingHeartbeat : EventVideoStreamingBaseEx
{
	public EventVideoStreamingHeartbeat() : base()
	{
		this.event_name = "streaming/heartbeat";
	}
}

public class EventVideoStreamingPlayModeChange : EventVideoStreamingBaseEx
{
	public EventVideoStreamingPlayModeChange() : base()
	{
		this.event_name = "streaming/play_mode_change";
	}
}

public class EventVideoStreamingViewAngleScrubStart : EventVideoStreamingBaseEx
{
	public EventVideoStreamingViewAngleScrubStart() : base()
	{
		this.event_name = "streaming/view_angle_scrub_start";
	}
}

public class EventVideoStreamingViewAngleScrubEnd : EventVideoStreamingBaseEx
{
	public EventVideoStreamingViewAngleScrubEnd() : base()
	{
		this.event_name = "streaming/view_angle_scrub_end";
	}
}

public class EventVideoStreamingScrubStart : EventVideoStreamingBaseEx
{
	public EventVideoStreamingScrubStart() : base()
	{
		this.event_name = "streaming/scrub_start";
	}
}

public class EventVideoStreamingScrubEnd : EventVideoStreamingBaseEx
{
	public EventVideoStreamingScrubEnd() : base()
	{
		this.event_name = "streaming/scrub_end";
	}
}

public class EventVideoStreamingPlayEnd : EventVideoStreamingBaseEx
{
	public EventVideoStreamingPlayEnd() : base()
	{
		this.event_name = "streaming/play_end";
	}
}

public class EventVideoStreamingPlayError : EventVideoStreamingBaseEx
{
	public string error_message;

	/// <summary>
	/// The message defaults to empty when none is passed.
	/// </summary>
	public EventVideoStreamingPlayError(string errorMsg = "") : base()
	{
		this.event_name = "streaming/play_error";
		this.error_message = errorMsg;
	}
}

/// <summary>
/// One heatmap sample: horizontal and vertical are rounded degrees after the event manager's shift,
/// and time is seconds of playback.
/// </summary>
public class HeatmapDataPoint
{
	public int horizontal;
	public int vertical;
	public float time;

	/// <summary>
	/// FastJson writer for a point, producing for example [180, 80, 12.5]. Invariant culture keeps
	/// '.' as the decimal mark whatever the device locale. Anything that isn't a point writes a
	/// zero triple instead of failing.
	/// </summary>
	public static void HeatmapDataSerializer(System.Text.StringBuilder sb, object obj)
	{
		if (obj is HeatmapDataPoint)
		{
			var dp = (HeatmapDataPoint)obj;
			sb.Append("[" + dp.horizontal.ToString()
				+ ", " + dp.vertical.ToString()
				+ ", " + dp.time.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]");
		}
		else
		{
			sb.Append("[0, 0, 0.0]");
		}
	}
}
