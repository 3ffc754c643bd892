/*
 * Pause event carrying progress and totals as they stand when it is built.
 */
using UnityEngine;

public class VeerEventStreamingPause : VeerEventStreamingBaseEx
{
	public VeerEventStreamingPause () : base ()
	{
		event_name = "streaming/pause";
	}
}
