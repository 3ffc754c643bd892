/*
 * Event named more_videos/show, carrying only the inherited video fields.
 */
using UnityEngine;

public class VeerEventMoreVideosShow : VeerVideoEvent 
{
	public VeerEventMoreVideosShow () : base ()
	{
		event_name = "more_videos/show";
	}
}
