/*
 * A slider that records whether the pointer is pressed on it or hovering over it, and raises
 * optional actions on enter, exit, down and up. The two combined actions let callers notice when
 * an interaction ends. A release outside the slider raises OnPointerUpAndNotHoveredAction, and
 * leaving it while not pressed raises OnHoverEndAndNotPressedAction.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class ExpressSlider : Slider
{
    /// <summary>
    /// 滑动条按钮被按下时为true, 否则为false
    /// </summary>
    public bool bIsPressed;

    /// <summary>
    /// UI可交互并且鼠标悬浮在滑动条上时为true, 否则为false
    /// </summary>
    public bool bIsHovered;

    public Action OnHoverBeginAction;
    public Action OnHoverEndAction;
    public Action OnPointerUpAction;
    public Action OnPointerDownAction;
    public Action OnPointerUpAndNotHoveredAction;
    public Action OnHoverEndAndNotPressedAction;

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // Each flag is set after the base handler and before the actions run, so the actions
        // already see the new value.
        bIsHovered = true;

        if (OnHoverBeginAction != null)
        {
            OnHoverBeginAction();
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        bIsHovered = false;

        if (OnHoverEndAction != null)
        {
            OnHoverEndAction();
        }

        // Leaving during a drag does not fire this; the later release outside fires
        // OnPointerUpAndNotHoveredAction instead.
        if (OnHoverEndAndNotPressedAction != null)
        {
            if (!bIsPressed)
            {
                OnHoverEndAndNotPressedAction();
            }
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        bIsPressed = false;

        if (OnPointerUpAction != null)
        {
            OnPointerUpAction();
        }

        if (OnPointerUpAndNotHoveredAction != null)
        {
            if (!bIsHovered)
            {
                OnPointerUpAndNotHoveredAction();
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        bIsPressed = true;

        if (OnPointerDownAction != null)
        {
            OnPointerDownAction();
        }
    }
}
