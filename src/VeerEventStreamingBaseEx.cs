/*
 * Adds playback progress and accumulated play and buffer time to the base fields, copied from
 * VeerStreamingData when the event is created.
 */
using UnityEngine;

public class VeerEventStreamingBaseEx : VeerEventStreamingBase 
{
	public float progress;
	public float progress_in_pct;
	public float total_play_time;
	public float total_buffer_time;

	public VeerEventStreamingBaseEx () : base ()
	{
		progress = VeerStreamingData.progress;
		progress_in_pct = VeerStreamingData.progress_in_pct;
		total_play_time = VeerStreamingData.total_play_time;
		total_buffer_time = VeerStreamingData.total_buffer_time;
	}
}
