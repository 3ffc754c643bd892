/*
 * Applies a registered button style to an ExpressButton. The string overload looks the style id up
 * in VeerTypedRegister<ButtonStyleInfo>, logs and stops if the id is unknown, and otherwise passes
 * the found info to the second overload. That overload resolves each non-empty color code through
 * VeerTypedRegister<ColorStyleInfo> and fills copies of the button's color blocks, then writes
 * them back. It then sets the scale and position transition targets and the shared tween ease and
 * duration. The ButtonStyleCode field is only stored on the component; neither static method reads
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using VeerRegister;
using DG.Tweening;

public class ButtonStyle : MonoBehaviour
{
    public string ButtonStyleCode = string.Empty;

    /// <summary>
    /// warningOrError sets the log level for an unknown id: true, the default, logs a warning and
    /// false logs an error. In both cases the button is left unchanged.
    /// </summary>
    public static void ApplyButtonStyle(ExpressButton button, string buttonStyleId, bool warningOrError = true)
    {
        ButtonStyleInfo info = VeerTypedRegister<ButtonStyleInfo>.GetInfo(buttonStyleId);
        if (info == null)
        {
            // The message reads button.transform.parent, so the button must have a parent
            // transform for this path to log. The text names the parent and the button, as in
            // Panel/OkButton.
            string errorinfo = "error text style id : " + buttonStyleId + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name;
            if (warningOrError)
            {
                BelnoRex.LogWarning(errorinfo);
            }
            else
            {
                BelnoRex.LogError(errorinfo);
            }
            return;
        }
        ApplyButtonStyle(button, info);
    }

    /// <summary>
    /// Expects a non-null info. A color code that is set but not registered logs an error and
    /// returns at once. That happens before button.colors, GraphicsColorBlock, scale, position or
    /// tween settings are written, so one bad code leaves the button exactly as it was.
    /// </summary>
    public static void ApplyButtonStyle(ExpressButton button, ButtonStyleInfo buttonStyleInfo)
    {
        if (buttonStyleInfo.bEnableColorTransition)
        {
            // ColorBlock is a struct, so these three locals are copies, and edits reach the button
            // only through the assignments at the end.
            ColorBlock normalColorBlock = button.colors;
            ColorBlock normalGraphicsColorBlock = button.GraphicsColorBlock;
            // Both graphics locals start from the same GraphicsColorBlock. The normal one receives
            // the Normal, Hover, Press and Disable colors alongside button.colors, the multi one
            // only the Multi colors, and only one of them is written back.
            ColorBlock multiGraphicsColorBlock = button.GraphicsColorBlock;

            // Chained assignment gives all three blocks the style's Duration as their fade time,
            // the same value later used as TweenDuration.
            multiGraphicsColorBlock.fadeDuration = normalGraphicsColorBlock.fadeDuration = normalColorBlock.fadeDuration = buttonStyleInfo.Duration;
            multiGraphicsColorBlock.colorMultiplier = normalGraphicsColorBlock.colorMultiplier = normalColorBlock.colorMultiplier = 1.0f;

            //Normal
            if (!string.IsNullOrEmpty(buttonStyleInfo.NormalColor))
            {
                // An empty code skips this state, so both blocks keep the color the button already
                // had for it; hover, pressed and disabled follow the same pattern.
                ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.NormalColor);
                if (colorStyleInfo == null)
                {
                    BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.NormalColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                    return;
                }
                Color normalColor = colorStyleInfo.Color;
                normalGraphicsColorBlock.normalColor = normalColor;
                normalColorBlock.normalColor = normalColor;
            }
            //Highlight
            if (!string.IsNullOrEmpty(buttonStyleInfo.HoverColor))
            {
                ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.HoverColor);
                if (colorStyleInfo == null)
                {
                    BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.HoverColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                    return;
                }
                Color highlightColor = colorStyleInfo.Color;
                normalGraphicsColorBlock.highlightedColor = highlightColor;
                normalColorBlock.highlightedColor = highlightColor;
            }
            //Pressed
            if (!string.IsNullOrEmpty(buttonStyleInfo.PressColor))
            {
                ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.PressColor);
                if (colorStyleInfo == null)
                {
                    BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.PressColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                    return;
                }
                Color pressColor = colorStyleInfo.Color;
                normalGraphicsColorBlock.pressedColor = pressColor;
                normalColorBlock.pressedColor = pressColor;
            }
            //Disable
            if (!string.IsNullOrEmpty(buttonStyleInfo.DisableColor))
            {
                ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.DisableColor);
                if (colorStyleInfo == null)
                {
                    BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.DisableColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                    return;
                }
                Color disableColor = colorStyleInfo.Color;
                normalGraphicsColorBlock.disabledColor = disableColor;
                normalColorBlock.disabledColor = disableColor;
            }
            // Multi colors go only into the graphics block, while button.colors still gets the
            // normal colors set above. An empty Multi code leaves that state at the value copied
            // from the button's existing GraphicsColorBlock, not at the normal color resolved
            // above.
            if (buttonStyleInfo.bEnableMultiColorTransition)
            {
                //Normal
                if (!string.IsNullOrEmpty(buttonStyleInfo.MultiNormalColor))
                {
                    ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.MultiNormalColor);
                    if (colorStyleInfo == null)
                    {
                        BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.MultiNormalColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                        return;
                    }
                    Color normalColor = colorStyleInfo.Color;
                    multiGraphicsColorBlock.normalColor = normalColor;
                }
                //Highlight
                if (!string.IsNullOrEmpty(buttonStyleInfo.MultiHoverColor))
                {
                    ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.MultiHoverColor);
                    if (colorStyleInfo == null)
                    {
                        BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.MultiHoverColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                        return;
                    }
                    Color highlightColor = colorStyleInfo.Color;
                    multiGraphicsColorBlock.highlightedColor = highlightColor;
                }
                //Pressed
                if (!string.IsNullOrEmpty(buttonStyleInfo.MultiPressColor))
                {
                    ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.MultiPressColor);
                    if (colorStyleInfo == null)
                    {
                        BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.MultiPressColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                        return;
                    }
                    Color pressColor = colorStyleInfo.Color;
                    multiGraphicsColorBlock.pressedColor = pressColor;
                }
                //Disable
                if (!string.IsNullOrEmpty(buttonStyleInfo.MultiDisableColor))
                {
                    ColorStyleInfo colorStyleInfo = VeerTypedRegister<ColorStyleInfo>.GetInfo(buttonStyleInfo.MultiDisableColor);
                    if (colorStyleInfo == null)
                    {
                        BelnoRex.LogError(" warning not ColorCode " + buttonStyleInfo.MultiDisableColor + " from " + button.transform.parent.gameObject.name + "/" + button.gameObject.name);
                        return;
                    }
                    Color disableColor = colorStyleInfo.Color;
                    multiGraphicsColorBlock.disabledColor = disableColor;
                }
            }

            button.colors = normalColorBlock;
            // With multi transitions on, the graphics block carries the Multi colors while the
            // button's own colors keep the normal set. Otherwise both carry the same normal
            // colors.
            button.GraphicsColorBlock = buttonStyleInfo.bEnableMultiColorTransition ? multiGraphicsColorBlock : normalGraphicsColorBlock;
        }
        // Scale targets are copied as given, not multiplied by the current scale. Turning the flag
        // off only disables the transition and leaves the previously stored scales in place.
        if (buttonStyleInfo.bEnableScaleTransition)
        {
            button.EnableScaleTransition = true;
            button.NormalScale = buttonStyleInfo.NormalScale;
            button.HoverScale = buttonStyleInfo.HoverScale;
            button.PressScale = buttonStyleInfo.PressScale;
        }
        else
        {
            button.EnableScaleTransition = false;
        }
        if (buttonStyleInfo.bEnableLocalPositionTransition)
        {
            button.EnablePositionTransition = true;
            // Offsets are added to the transform's localPosition at call time, so the button
            // should be at its resting position when styled. For example, at (5, 0, 0) with a
            // hover offset of (0, 0, -20), the hover target becomes (5, 0, -20).
            button.NormalLocalPosition = button.transform.localPosition + buttonStyleInfo.NormalOffset;
            button.HoverLocalPosition = button.transform.localPosition + buttonStyleInfo.HoverOffset;
            button.PressLocalPosition = button.transform.localPosition + buttonStyleInfo.PresssOffset;
        }
        else
        {
            button.EnablePositionTransition = false;
        }
        // Ease and duration are set whatever the flags are, and whether or not the color section
        // ran.
        button.TweenEase = buttonStyleInfo.TweenEase;
        button.TweenDuration = buttonStyleInfo.Duration; ;
    }
}
