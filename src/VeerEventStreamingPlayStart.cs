/*
 * Play start event with an auto_play flag, built without progress fields.
 */
using UnityEngine;

public class VeerEventStreamingPlayStart : VeerEventStreamingBase 
{
	public bool auto_play;
	public VeerEventStreamingPlayStart (bool autoplay) : base ()
	{
		event_name = "streaming/play_start";
		auto_play = autoplay;
	}
}
