/// <summary>
/// Base of the analytics events sent to the native host. FastJson writes every public field of
/// the event, event_name included.
/// </summary>
public class VeerEvent
{
    public string event_name;

    public VeerEvent()
    {
    }

    public VeerEvent(string eventName)
    {
        event_name = eventName;
    }

    public string ToJson()
    {
        return FastJson.Serialize(this);
    }
}
