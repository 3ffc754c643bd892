/*
 * Base for streaming events. The constructor copies the shared VeerStreamingData fields when the
 * event is built, so an event reflects the state at creation rather than when it is sent. It also
 * writes to that shared state: an empty play_id gets a new Guid, and an empty play_mode is filled
 * from the VR viewer or set to non-vr. Subclasses set event_name.
 */
using System;
using UnityEngine;

public class VeerEventStreamingBase
{
	public string event_name;
	public int video_id;
	public int video_user_id;
	public string location;
	public int position;
	public int playlist_id;
	public string play_id;
	public string play_mode;
	public string url;
	public bool is_downloaded;
	public string mobile_orientation;

	public VeerEventStreamingBase ()
	{
		video_id = VeerStreamingData.video_id;
		video_user_id = VeerStreamingData.video_user_id;
		location = VeerStreamingData.location;
		position = VeerStreamingData.position;
		playlist_id = VeerStreamingData.playlist_id;
		if (VeerStreamingData.play_id == Guid.Empty) {
			VeerStreamingData.play_id = Guid.NewGuid();
		}
		play_id = VeerStreamingData.play_id.ToString ();
		if (String.IsNullOrEmpty (VeerStreamingData.play_mode)) {
			if (GvrViewer.Instance != null) {
				VeerStreamingData.play_mode = GvrViewer.Instance.VRModeEnabled ? "vr" : "non-vr";
			} else {
				VeerStreamingData.play_mode = "non-vr";
			}
		}
		play_mode = VeerStreamingData.play_mode;
		url = VeerStreamingData.url;
		is_downloaded = VeerStreamingData.is_downloaded;
		mobile_orientation = Input.deviceOrientation.ToString();
	}
}
