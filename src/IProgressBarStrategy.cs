/// <summary>
/// Hooks a progress bar calls on pointer down, on each update and at drag end.
/// </summary>
public interface IProgressBarStrategy
{
    void ProgressBarOnPointerDown();
    void ProgressBarUpdate();
    void ProgressBarDragEnd();
}
