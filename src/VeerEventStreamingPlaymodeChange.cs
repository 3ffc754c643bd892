/*
 * Play mode change event; the collector overwrites play_mode with the previous mode.
 */
using UnityEngine;

public class VeerEventStreamingPlaymodeChange : VeerEventStreamingBaseEx
{
	public VeerEventStreamingPlaymodeChange () : base ()
	{
		event_name = "streaming/play_mode_change";
	}
}
