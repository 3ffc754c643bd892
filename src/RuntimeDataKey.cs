/// <summary>
/// Runtime data key for a login coming from the content player.
/// </summary>
public static class RuntimeDataKey
{
    public const string LoginFromContentPlayer = "login_from_content_player";
}
