/// <summary>
/// Message keys for orientation changes, clicks on nothing, the Android back button and Daydream
/// app clicks, each value prefixed with RawInputModule.
/// </summary>
public static class RawInputModuleMessage
{
    public const string ScreenOrientationChanged = "RawInputModule_ScreenOrientationChanged";

    public const string OnClickNothing = "RawInputModule_OnClickNothing";

    public const string AndroidBackClick = "RawInputModule_AndroidBackClick";

    public const string DayDreamAppClick = "RawInputModule_DayDreamAppClick";
}
