/// <summary>
/// Popup callbacks: one receives an int result code, the other the closing dialog.
/// </summary>
public delegate void PopupCallback(int result);

public delegate void PopupDialogCloseCallback(PopupDialogBase dialog);
