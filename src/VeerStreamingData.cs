/*
 * Static playback state shared by the collector, which writes it, and by every streaming event
 * constructor, which copies it, so only one playback is tracked at a time.
 */
using System;
using UnityEngine;

public class VeerStreamingData 
{
	public static Guid play_id;
	public static int video_id;
	public static int video_user_id;
	public static string location;
	public static int position;
	public static int playlist_id;
	public static string play_mode;
	public static string url;
	public static bool is_downloaded;
	public static float progress;
	public static float progress_in_pct;
	public static float total_play_time;
	public static float total_buffer_time;
}
