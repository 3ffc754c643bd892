/*
 * Buffer start event carrying only the inherited progress and base fields.
 */
using UnityEngine;

public class VeerEventStreamingBufferStart : VeerEventStreamingBaseEx 
{
	public VeerEventStreamingBufferStart () : base ()
	{
		event_name = "streaming/buffer_start";
	}
}
