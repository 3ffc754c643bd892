/*
 * Scrub start event with progress and totals from shared state.
 */
using UnityEngine;

public class VeerEventStreamingScrubStart : VeerEventStreamingBaseEx 
{
	public VeerEventStreamingScrubStart () : base ()
	{
		event_name = "streaming/scrub_start";
	}
}
