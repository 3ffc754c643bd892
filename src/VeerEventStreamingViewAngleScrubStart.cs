/*
 * View angle scrub start event, carrying only inherited fields.
 */
using UnityEngine;

public class VeerEventStreamingViewAngleScrubStart : VeerEventStreamingBaseEx
{
	public VeerEventStreamingViewAngleScrubStart () : base ()
	{
		event_name = "streaming/view_angle_scrub_start";
	}
}
