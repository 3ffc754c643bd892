/// <summary>
/// Heat map of a video play, sent by EventManager when the play ends. It is the current
/// pipeline's counterpart of VeerEventHeatmap: the streaming fields come from VideoEventEnv.
/// </summary>
public class EventVideoHeatmap : EventVideoStreamingBaseEx
{
    public string payload;

    public EventVideoHeatmap(string heatmapPayload) : base()
    {
        event_name = "heatmap";
        payload = heatmapPayload;
    }
}
