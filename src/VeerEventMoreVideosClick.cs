/*
 * Event named more_videos/click that carries the clicked position along with the video fields.
 */
using UnityEngine;

public class VeerEventMoreVideosClick : VeerVideoEvent 
{
	public int position;
	public VeerEventMoreVideosClick (int pos) : base ()
	{
		event_name = "more_videos/click";
		position = pos;
	}
}
