using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps at most one ButtonToggle of the group on; onSelectedChanged fires when the selected one
/// changes.
/// </summary>
public class ButtonToggleGroup : MonoBehaviour
{
    public UnityEvent onSelectedChanged = new UnityEvent();

    public ButtonToggle selected { get; private set; }

    public void OnToggleChanged(ButtonToggle toggle)
    {
        if (toggle.isOn)
        {
            ButtonToggle previous = selected;
            selected = toggle;
            if (previous != null && previous != toggle)
            {
                previous.isOn = false;
            }
            onSelectedChanged.Invoke();
        }
        else if (selected == toggle)
        {
            selected = null;
            onSelectedChanged.Invoke();
        }
    }
}
