/// <summary>
/// Popup message keys, each value prefixed with its class name.
/// </summary>
public static class PopupManagerMessage
{
    public const string PopupUpNext = "PopupManagerMessage_PopupUpNext";

    public const string PopupStartPlayContent = "PopupManagerMessage_PopupStartPlayContent";

}
