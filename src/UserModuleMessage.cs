/// <summary>
/// Message keys for auto-login finished, logout and login finished, each prefixed with the class
/// name.
/// </summary>
public static class UserModuleMessage 
{
    public const string OnAutoLoginFinished = "UserModuleMessage_OnAutoLoginFinished";
    public const string OnLogout = "UserModuleMessage_OnLogout";
    public const string OnLoginFinished = "UserModuleMessage_OnLoginFinished";

}
