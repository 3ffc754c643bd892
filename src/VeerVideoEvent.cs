/*
 * Video event base that copies the video id, video user id and play mode from VeerStreamingData
 * when constructed.
 */
using UnityEngine;

public class VeerVideoEvent : VeerEvent 
{
	public int video_id;
	public int video_user_id;
	public string play_mode;
	public VeerVideoEvent () : base ()
	{
		video_id = VeerStreamingData.video_id;
		video_user_id = VeerStreamingData.video_user_id;
		play_mode = VeerStreamingData.play_mode;
	}
}
