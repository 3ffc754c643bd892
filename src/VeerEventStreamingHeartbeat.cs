/*
 * Heartbeat event; the collector sends one for every five seconds of playing.
 */
using UnityEngine;

public class VeerEventStreamingHeartbeat : VeerEventStreamingBaseEx
{
	public VeerEventStreamingHeartbeat () : base ()
	{
		event_name = "streaming/heartbeat";
	}
}
