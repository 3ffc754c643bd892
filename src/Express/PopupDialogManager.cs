using System;
using System.Collections.Generic;
using UnityEngine;
using VeerYeast;

/// <summary>
/// Opens the modal dialogs from the prefabs set in the scene, under DialogRoot (this object when
/// unset), and keeps track of the ones showing. The caller's callback gets the index of the
/// pressed button (0 for the first).
/// </summary>
public class PopupDialogManager : MonoSingleton<PopupDialogManager>
{
    public PopupInfoDialog InfoDialogPrefab;
    public PopupYesNoDialog YesNoDialogPrefab;
    public Transform DialogRoot;

    private readonly List<PopupDialogBase> _ShowingDialogs = new List<PopupDialogBase>();

    public bool IsShowingPopup()
    {
        return _ShowingDialogs.Count > 0;
    }

    public void ShowInfoDialog(string title, string message, string button, Action<int> callback)
    {
        PopupDialogBase dialog = CreateDialog(InfoDialogPrefab);
        if (dialog == null)
        {
            return;
        }
        dialog.Show(title, message, ToPopupCallback(callback), OnDialogClosed, 0, button);
    }

    public void ShowYesNoDialog(string title, string message, string ok, string cancel, int defaultButton, Action<int> callback)
    {
        PopupDialogBase dialog = CreateDialog(YesNoDialogPrefab);
        if (dialog == null)
        {
            return;
        }
        dialog.Show(title, message, ToPopupCallback(callback), OnDialogClosed, defaultButton, ok, cancel);
    }

    private PopupDialogBase CreateDialog(PopupDialogBase prefab)
    {
        if (prefab == null)
        {
            BelnoRex.LogError("PopupDialogManager has no dialog prefab set");
            return null;
        }
        PopupDialogBase dialog = Instantiate(prefab, DialogRoot != null ? DialogRoot : transform);
        _ShowingDialogs.Add(dialog);
        return dialog;
    }

    private void OnDialogClosed(PopupDialogBase dialog)
    {
        _ShowingDialogs.Remove(dialog);
    }

    private static PopupCallback ToPopupCallback(Action<int> callback)
    {
        if (callback == null)
        {
            return null;
        }
        return (int result) => { callback(result); };
    }
}
