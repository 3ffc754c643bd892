/*
 * Declares the built-in button styles as static ButtonStyleInfo fields of a
 * VeerTypedRegister<ButtonStyleInfo>, each marked [VeerRegisterTag] like the class itself. Each
 * style is built from a positional argument list: an id, then four groups each led by a flag, then
 * a DOTween ease and a duration. The groups hold four color codes, three scale vectors, three
 * offset vectors, and four more color codes under the Icon comment. The color codes are ids
 * defined in ColorStyleRegister and are only resolved when ApplyButtonStyle runs, so a misspelt
 * code shows up as a log at styling time, not here.
 */
using System;
using VeerRegister;
using UnityEngine;
using DG.Tweening;

[VeerRegisterTag]
public class ButtonStyleRegister : VeerTypedRegister<ButtonStyleInfo>
{
    /// <summary>
    /// Reports ButtonStyleInfo as the element type this register holds.
    /// </summary>
    public static Type GetGenericType()
    {
        return typeof(ButtonStyleInfo);
    }

    /// <summary>
    /// Static initializers run in textual order, so these shared vectors must stay above the style
    /// fields. Moved below them, the styles would capture Vector3's default of (0, 0, 0). Vector3
    /// is a struct, so each style gets its own copy.
    /// </summary>
    static Vector3 _UnitScale = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Hover grows the button by 10 percent and press by 5 percent, against the unit scale.
    /// </summary>
    static Vector3 _HoverScale = new Vector3(1.1f, 1.1f, 1.1f);
    static Vector3 _PressScale = new Vector3(1.05f, 1.05f, 1.05f);
    static Vector3 _NormalOffset = Vector3.zero;
    /// <summary>
    /// Offsets are moves along local z: -20 for hover and -10 for press in the regular set. The
    /// Tiny pair halves these to -10 and -5 and is used by the like and page-arrow styles.
    /// </summary>
    static Vector3 _HoverOffset = new Vector3(0, 0, -20f);
    static Vector3 _PressOffset = new Vector3(0, 0, -10f);
    static Vector3 _HoverOffsetTiny = new Vector3(0, 0, -10f);
    static Vector3 _PressOffsetTiny = new Vector3(0, 0, -5f);

    /// <summary>
    /// The only style with a 0.1 duration; every other style uses 0.2. Its colors are white at
    /// rest, blue on hover, blue1 on press and white3 when disabled, with the scale transition on
    /// and position off.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo KEYBUTTON = new ButtonStyleInfo(
        "keybutton",
        true,
        "white",
        "blue",
        "blue1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.1f
        );

    /// <summary>
    /// The color flag is off, so the button keeps its own colors and only the scale transition
    /// animates.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo DOCKBUTTON = new ButtonStyleInfo(
        "dockbutton",
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
       Ease.InOutCubic,
       0.2f
        );

    /// <summary>
    /// Empty normal and disabled codes leave those states at the button's existing colors, so only
    /// hover and press are recolored. PAGENUMBERBUTTON below has identical values under its own id.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo TABBUTTON = new ButtonStyleInfo(
        "tabbutton",
        true,
        string.Empty,
        "blue",
        "blue1",
        string.Empty,
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    [VeerRegisterTag]
    public static ButtonStyleInfo PAGENUMBERBUTTON = new ButtonStyleInfo(
        "pagenumberbutton",
        true,
        string.Empty,
        "blue",
        "blue1",
        string.Empty,
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );
    /// <summary>
    /// Adds the position group. With _NormalOffset at zero the resting position is unchanged, and
    /// hover moves the button by -20 on local z.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo ICONBUTTON = new ButtonStyleInfo(
        "iconbutton",
        true,
        string.Empty,
        "blue",
        "blue1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    /// <summary>
    /// The scale flag is off, so the hover and press scales listed here are not applied.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo TEXTBUTTON = new ButtonStyleInfo(
        "textbutton",
        true,
        string.Empty,
        "blue",
        "blue1",
        "white3",
        false,
        _UnitScale,
        _HoverScale,
        _PressScale,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    /// <summary>
    /// The only style whose Icon group flag is set, with white for three states and alpha40 for the
    /// last. Both hover and press use gradienthighlight, which is plain white.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo GRADIENTBUTTON = new ButtonStyleInfo(
        "gradientbutton",
        true,
        "gradientdefault",
        "gradienthighlight",
        "gradienthighlight",
        "alpha40",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        true,
        "white",
        "white",
        "white",
        "alpha40",
        Ease.InOutCubic,
         0.2f
        );

    /// <summary>
    /// SECONDARYBUTTON, BLUESECONDARYBUTTON and REDSECONDARYBUTTON share every setting except their
    /// normal, hover and press colors.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo SECONDARYBUTTON = new ButtonStyleInfo(
        "secondarybutton",
        true,
        "white",
        "blue",
        "blue1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
       0.2f
        );

    [VeerRegisterTag]
    public static ButtonStyleInfo BLUESECONDARYBUTTON = new ButtonStyleInfo(
        "bluesecondarybutton",
        true,
        "blue",
        "blue1",
        "blue1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
       0.2f
        );

    [VeerRegisterTag]
    public static ButtonStyleInfo REDSECONDARYBUTTON = new ButtonStyleInfo(
        "redsecondarybutton",
        true,
        "red",
        "red1",
        "red1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
       0.2f
        );

    /// <summary>
    /// Same colors as TABBUTTON, but with the position transition on.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo USERBUTTON = new ButtonStyleInfo(
        "userbutton",
        true,
        string.Empty,
        "blue",
        "blue1",
        string.Empty,
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    /// <summary>
    /// Rests at white2, which is white1's grey at 0.8 alpha, and brightens to full white on hover.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo TERTIARYBUTTON = new ButtonStyleInfo(
        "tertiarybutton",
        true,
        "white2",
        "white",
        "white1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    /// <summary>
    /// Same values as TEXTBUTTON, except that the scale transition is on.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo TAGBUTTON = new ButtonStyleInfo(
        "tagbutton",
        true,
        string.Empty,
        "blue",
        "blue1",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    /// <summary>
    /// Only the position transition is on; colors and scale are left to the button.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo ITEMUSERICON = new ButtonStyleInfo(
        "itemusericon",
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        //position
        true,
        _NormalOffset,
        _HoverOffset,
        _PressOffset,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );


    /// <summary>
    /// LIKEBUTTON goes from white to red on press, while the delete variant below starts red and
    /// turns white on press. Both use the Tiny offsets.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo LIKEBUTTON = new ButtonStyleInfo(
        "likebutton",
        true,
        "white",
        "red1",
        "red",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        true,
        _NormalOffset,
        _HoverOffsetTiny,
        _PressOffsetTiny,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );

    [VeerRegisterTag]
    public static ButtonStyleInfo DELTELIKEBUTTON = new ButtonStyleInfo(
        "deltelikebutton",
        true,
        "red",
        "red1",
        "white",
        "white3",
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        true,
        _NormalOffset,
        _HoverOffsetTiny,
        _PressOffsetTiny,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
         0.2f
        );

    /// <summary>
    /// The position transition is on, but the hover and press offsets are zero. All three position
    /// targets therefore equal the resting localPosition, and only the scale visibly changes.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo HOTSPOTBUTTON = new ButtonStyleInfo(
        "hotspotbutton",
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        Vector3.zero,
        Vector3.zero,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
       0.2f
        );


    [VeerRegisterTag]
    public static ButtonStyleInfo MULTICHOICEBUTTON = new ButtonStyleInfo(
        "hotspotbutton",
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        true,
        _UnitScale,
        _HoverScale,
        _PressScale,
        //position
        true,
        _NormalOffset,
        Vector3.zero,
        Vector3.zero,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
           0.2f
        );


    /// <summary>
    /// Scale is off and position uses the Tiny offsets. The disabled state maps to alpha0, a white
    /// with zero alpha.
    /// </summary>
    [VeerRegisterTag]
    public static ButtonStyleInfo PAGEARROWBUTTON = new ButtonStyleInfo(
        "pagearrowbutton",
        true,
        "white4",
        "white",
        "blue1",
        "alpha0",
        false,
        _UnitScale,
        _UnitScale,
        _UnitScale,
        true,
        _NormalOffset,
        _HoverOffsetTiny,
        _PressOffsetTiny,
        //Icon
        false,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        Ease.InOutCubic,
        0.2f
        );
}
