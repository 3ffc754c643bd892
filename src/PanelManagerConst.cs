/// <summary>
/// Names of the three root panels: left, middle and right.
/// </summary>
public static class PanelManagerConst 
{
    public const string RootLeftPanel = "RootLeft"; 
    public const string RootMiddlePanel = "RootMiddle"; 
    public const string RootRightPanel = "RootRight";
}

/// <summary>
/// Each message value starts with its class name, which keeps it distinct from other classes' keys.
/// </summary>
public static class PanelManagerMessage
{
    public const string GoHome = "PanelManagerMessage_GoHome"; 


}
