/*
 * Play error event; error_message starts empty and the caller fills it in.
 */
using UnityEngine;

public class VeerEventStreamingError : VeerEventStreamingBaseEx 
{
	public string error_message;

	public VeerEventStreamingError () : base ()
	{
		event_name = "streaming/play_error";
		error_message = string.Empty;
	}
}
