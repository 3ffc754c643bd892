/*
 * Makes a required sibling Button usable as a GazeActionUI: Action fires the button's onClick
 * listeners, gaze start and exit forward to optional delegates that other code assigns, and
 * isEnabled reports the button's interactable flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GazeActionUIButton : GazeActionUI
{
    Button button;
    public UnityEngine.Events.UnityAction onGazeStart;
    public UnityEngine.Events.UnityAction onGazeExit;
    public UnityEngine.Events.UnityAction<Vector3> onGazeStay;

    private void Awake()
    {
        // Action and isEnabled use this cached reference, so they rely on Awake having run first.
        button = GetComponent<Button>();
    }

    public override void Action()
    {
        if (button.onClick != null) { button.onClick.Invoke(); }
    }

    public override void OnGazeStart()
    {
        if (onGazeStart != null) { onGazeStart(); }
    }

    public override void OnGazeExit()
    {
        if (onGazeExit != null) { onGazeExit(); }
    }

    public override bool isEnabled()
    {
        return button.interactable;
    }
}
