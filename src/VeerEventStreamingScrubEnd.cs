/*
 * Scrub end event; the collector replaces progress with the scrub target.
 */
using UnityEngine;

public class VeerEventStreamingScrubEnd : VeerEventStreamingBaseEx 
{
	public VeerEventStreamingScrubEnd () : base ()
	{
		event_name = "streaming/scrub_end";
	}
}
