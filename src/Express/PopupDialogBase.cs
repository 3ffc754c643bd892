using UnityEngine;

/// <summary>
/// Index of the button a dialog shows as the default one; it is also the result that button
/// reports.
/// </summary>
public enum PopupDialogDefaultButton
{
    BUTTON1 = 0,
    BUTTON2 = 1
}

/// <summary>
/// Base of the modal dialogs. A dialog reports the index of the pressed button to dialogCallback
/// and itself to dialogCloseCallback when it closes; each kind of dialog implements the Show it
/// supports.
/// </summary>
public abstract class PopupDialogBase : MonoBehaviour
{
    protected PopupCallback dialogCallback;
    protected PopupDialogCloseCallback dialogCloseCallback;

    public virtual void Show(string text, PopupCallback callback, PopupDialogCloseCallback closeCallback, params string[] buttons)
    {
        BelnoRex.LogError(GetType().Name + " does not show a text-only dialog");
    }

    public virtual void Show(string title, string text, PopupCallback callback, PopupDialogCloseCallback closeCallback, int defaultButton, params string[] buttons)
    {
        BelnoRex.LogError(GetType().Name + " does not show a titled dialog");
    }

    /// <summary>
    /// Closes without a result: only the close callback runs, then the dialog is destroyed.
    /// </summary>
    public virtual void Dismiss()
    {
        gameObject.SetActive(false);
        if (dialogCloseCallback != null)
        {
            dialogCloseCallback(this);
        }
        Destroy(gameObject);
    }
}
