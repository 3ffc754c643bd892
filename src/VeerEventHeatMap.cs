/*
 * Heatmap event carrying the encoded samples as payload, plus progress and totals.
 */
using UnityEngine;

public class VeerEventHeatmap : VeerEventStreamingBaseEx
{
	public string payload;

	public VeerEventHeatmap () : base ()
	{
		event_name = "heatmap";
	}
}
