using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Per-frame state of the screen press (primary mouse button or touch). Only a press that begins
/// on nothing counts: no UI object selected by it, or one marked with PressAsNothingTag. A release
/// whose summed movement (per axis) is no longer than Screen.width / 192 pixels is a click.
/// </summary>
public class PressInput
{
    public const float CLICK_MOVE_LIMIT_RATIO = 1f / 192f;

    /// <summary>
    /// A press that began on nothing is held.
    /// </summary>
    public bool bPressing { get; private set; }

    /// <summary>
    /// Pointer movement since last frame while pressing, in pixels.
    /// </summary>
    public Vector3 PressPositionDelta { get; private set; }

    /// <summary>
    /// Set for the frame in which a press on nothing ended as a click.
    /// </summary>
    public bool bClickedNothing { get; private set; }

    private Vector3 _LastPressPosition;
    private Vector2 _PressMoveSum;

    public void PressInputUpdate()
    {
        PressPositionDelta = Vector3.zero;
        bClickedNothing = false;

        if (Input.GetMouseButtonDown(0) && IsPressOnNothing())
        {
            bPressing = true;
            _LastPressPosition = Input.mousePosition;
            _PressMoveSum = Vector2.zero;
        }

        if (bPressing)
        {
            Vector3 position = Input.mousePosition;
            PressPositionDelta = position - _LastPressPosition;
            _PressMoveSum += new Vector2(Mathf.Abs(PressPositionDelta.x), Mathf.Abs(PressPositionDelta.y));
            _LastPressPosition = position;

            if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
            {
                bPressing = false;
                bClickedNothing = _PressMoveSum.magnitude <= Screen.width * CLICK_MOVE_LIMIT_RATIO;
            }
        }
    }

    private static bool IsPressOnNothing()
    {
        EventSystem eventSystem = EventSystem.current;
        if (eventSystem == null)
        {
            return true;
        }
        GameObject selected = eventSystem.currentSelectedGameObject;
        if (selected == null)
        {
            return !eventSystem.IsPointerOverGameObject();
        }
        return selected.GetComponentInParent<PressAsNothingTag>() != null;
    }
}
