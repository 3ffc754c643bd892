/*
 * Resume event carrying progress and totals from shared state.
 */
using UnityEngine;

public class VeerEventStreamingPlayResume : VeerEventStreamingBaseEx
{
	public VeerEventStreamingPlayResume () : base ()
	{
		event_name = "streaming/play_resume";
	}
}
