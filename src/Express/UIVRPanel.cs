/// <summary>
/// Base of the VR player panels. The head pose turns the view, so drags do not.
/// </summary>
public abstract class UIVRPanel : UIRootPanel
{
    protected override bool IsDragRotationBiasEnabled()
    {
        return false;
    }
}
