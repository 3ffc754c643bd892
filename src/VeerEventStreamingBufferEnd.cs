/*
 * Buffer end event, with the stall length passed in as buffer_time.
 */
using UnityEngine;

public class VeerEventStreamingBufferEnd : VeerEventStreamingBaseEx 
{
	public float buffer_time;

	public VeerEventStreamingBufferEnd (float buffertime) : base ()
	{
		event_name = "streaming/buffer_end";
		buffer_time = buffertime;
	}
}
