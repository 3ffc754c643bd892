/// <summary>
/// Base of the screen-space player panels (portrait and landscape); the shared behaviour is in
/// UIRootPanel.
/// </summary>
public abstract class UI2DPanel : UIRootPanel
{
}
