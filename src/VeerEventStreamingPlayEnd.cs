/*
 * Play end event carrying the final progress and totals from shared state.
 */
using UnityEngine;

public class VeerEventStreamingPlayEnd : VeerEventStreamingBaseEx
{
	public VeerEventStreamingPlayEnd () : base ()
	{
		event_name = "streaming/play_end";
	}
}
