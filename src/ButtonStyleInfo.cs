/*
 * Holds a registered, named set of button transition settings. Each group (colors, a second color
 * set, scales and local offsets) carries its own enable flag, and the set also has a tween ease
 * and a duration. The constructor hands the id to VeerRegisteredTypeBase and copies each argument
 * into its field. The second color set, the ease and the duration are optional, defaulting to off
 * with empty strings, InOutCubic and 0.2.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using VeerRegister;
using VeerYeast;

public class ButtonStyleInfo : VeerRegisteredTypeBase
{
    public bool bEnableColorTransition;
    /// <summary>
    /// Colors are kept as strings and are not parsed here.
    /// </summary>
    public string NormalColor;
    public string HoverColor;
    public string PressColor;
    public string DisableColor;

    public bool bEnableMultiColorTransition;
    public string MultiNormalColor;
    public string MultiHoverColor;
    public string MultiPressColor;
    public string MultiDisableColor;

    public bool bEnableScaleTransition;
    public Vector3 NormalScale;
    public Vector3 HoverScale;
    public Vector3 PressScale;

    public bool bEnableLocalPositionTransition;
    public Vector3 NormalOffset;
    public Vector3 HoverOffset;
    /// <summary>
    /// Filled from the pp argument, the press-state offset.
    /// </summary>
    public Vector3 PresssOffset;

    public Ease TweenEase;
    public float Duration;

    public ButtonStyleInfo(
        string registerId,
        bool enableColor,
        string nc,
        string hc,
        string pc,
        string dc,
        bool est,
        Vector3 ns,
        Vector3 hs,
        Vector3 ps,
        bool ept,
        Vector3 np,
        Vector3 hp,
        Vector3 pp,
        bool enableMultiColor = false,
        string mnc = "",
        string mhc = "",
        string mpc = "",
        string mdc = "",
        Ease ease = Ease.InOutCubic,
        float duration = 0.2f) : base(registerId)
    {
        bEnableColorTransition = enableColor;
        NormalColor = nc;
        HoverColor = hc;
        PressColor = pc;
        DisableColor = dc;

        bEnableScaleTransition = est;
        NormalScale = ns;
        HoverScale = hs;
        PressScale = ps;

        bEnableLocalPositionTransition = ept;
        NormalOffset = np;
        HoverOffset = hp;
        PresssOffset = pp;

        TweenEase = ease;
        Duration = duration;

        // multicolor
        bEnableMultiColorTransition = enableMultiColor;
        MultiNormalColor = mnc;
        MultiHoverColor = mhc;
        MultiPressColor = mpc;
        MultiDisableColor = mdc;
    }
}
