/*
 * Initial load event with the load time, built on the base without progress fields.
 */
using UnityEngine;

public class VeerEventStreamingLoadComplete : VeerEventStreamingBase 
{
	public float load_time;
	public VeerEventStreamingLoadComplete (float loadtime) : base ()
	{
		event_name = "streaming/initial_load_complete";
		load_time = loadtime;
	}
}
