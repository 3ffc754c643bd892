/*
 * View angle scrub end event, carrying only inherited fields.
 */
using UnityEngine;

public class VeerEventStreamingViewAngleScrubEnd : VeerEventStreamingBaseEx
{
	public VeerEventStreamingViewAngleScrubEnd () : base ()
	{
		event_name = "streaming/view_angle_scrub_end";
	}
}
