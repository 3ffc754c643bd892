/*
 * Defines ColorStyleInfo, a register entry holding one Unity Color under a string id, and
 * ColorStyleRegister, which declares the built-in palette as static tagged fields of
 * VeerTypedRegister<ColorStyleInfo>. Button and color styles refer to these entries by id string.
 * Renaming an id therefore breaks every lookup that uses the old string, and those lookups then
 * log and apply nothing.
 */
using System;
using VeerRegister;
using UnityEngine;

/// <summary>
/// Pairs an id, passed to VeerRegisteredTypeBase, with a Color. Color is a value type, so the field
/// holds its own copy of the constructor argument.
/// </summary>
public class ColorStyleInfo : VeerRegisteredTypeBase
{
    public Color Color;
    public ColorStyleInfo(string registerId, Color color)
        : base(registerId)
    {
        Color = color;
    }
}


[VeerRegisterTag]
public class ColorStyleRegister : VeerTypedRegister<ColorStyleInfo>
{
    /// <summary>
    /// Reports ColorStyleInfo as the element type this register holds.
    /// </summary>
    public static Type GetGenericType()
    {
        return typeof(ColorStyleInfo);
    }

    //Base Color
    [VeerRegisterTag]
    public static ColorStyleInfo WHITE = new ColorStyleInfo("white", Color.white);
    /// <summary>
    /// Channels are 8-bit values divided by 255 into Unity's 0 to 1 range, so 238/255 is about
    /// 0.933, a light grey. WHITE1 to WHITE4 share that grey and step alpha down from 1 to 0.8, 0.6
    /// and 0.2.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo WHITE1 = new ColorStyleInfo("white1", new Color(238.0f / 255, 238.0f / 255, 238.0f / 255, 1.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo WHITE2 = new ColorStyleInfo("white2", new Color(238.0f / 255, 238.0f / 255, 238.0f / 255, 0.8f));
    [VeerRegisterTag]
    public static ColorStyleInfo WHITE3 = new ColorStyleInfo("white3", new Color(238.0f / 255, 238.0f / 255, 238.0f / 255, 0.6f));
    [VeerRegisterTag]
    public static ColorStyleInfo WHITE4 = new ColorStyleInfo("white4", new Color(238.0f / 255, 238.0f / 255, 238.0f / 255, 0.2f));

    /// <summary>
    /// BLACK1 to BLACK4 are pure black at alpha 0.2, 0.4, 0.5 and 0.6.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK = new ColorStyleInfo("black", Color.black);
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK1 = new ColorStyleInfo("black1",new Color(0.0f, 0.0f, 0.0f, 0.2f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK2 = new ColorStyleInfo("black2", new Color(0.0f, 0.0f, 0.0f, 0.4f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK3 = new ColorStyleInfo("black3", new Color(0.0f, 0.0f, 0.0f, 0.5f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK4 = new ColorStyleInfo("black4", new Color(0.0f, 0.0f, 0.0f, 0.6f));

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, giving here (0, about 0.827, about
    /// 0.914). BLUE0 and BLUE1 hold the same darker value, 169 and 186 over 255.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE = new ColorStyleInfo("blue", new Color(0.0f, 211.0f / 255, 233.0f / 255));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE0 = new ColorStyleInfo("blue0", new Color(0.0f, 169.0f / 255, 186.0f / 255));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE1 = new ColorStyleInfo("blue1", new Color(0.0f, 169.0f / 255, 186.0f / 255));

    /// <summary>
    /// Dividing by 255.0f or by 255 gives the same float here because the numerator is already a
    /// float literal; an all-integer form such as 208 / 255 would give 0. GRADIENTHOVER,
    /// GRADIENTPRESS and GRADIENTDISABLE all share BLUE1's value.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENTDEFAULT = new ColorStyleInfo("gradientdefault", new Color(208.0f / 255.0f, 253.0f / 255.0f, 241.0f / 255.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENTHIGHLIGHT = new ColorStyleInfo("gradienthighlight", Color.white);
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENTHOVER = new ColorStyleInfo("gradienthover", new Color(0.0f, 169.0f / 255.0f, 186.0f / 255.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENTPRESS = new ColorStyleInfo("gradientpress", new Color(0.0f, 169.0f / 255.0f, 186.0f / 255.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENTDISABLE = new ColorStyleInfo("gradientdisable", new Color(0.0f, 169.0f / 255.0f, 186.0f / 255.0f));

    //Extend Colors
    [VeerRegisterTag]
    public static ColorStyleInfo RED = new ColorStyleInfo("red", new Color(251.0f / 255, 52.0f / 255, 73.0f / 255, 1.0f));
    /// <summary>
    /// RED1 omits alpha, so it is opaque like RED, which sets 1.0 explicitly.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo RED1 = new ColorStyleInfo("red1", new Color(236.0f / 255, 98.0f / 255, 107.0f / 255));
    [VeerRegisterTag]
    public static ColorStyleInfo YELLOW = new ColorStyleInfo("yellow", new Color(255.0f / 255, 218.0f / 255, 53.0f / 255, 1.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo PURPLE = new ColorStyleInfo("purple", new Color(123.0f / 255, 165.0f / 255, 251.0f / 255, 1.0f));

    /// <summary>
    /// White with reduced alpha: ALPHA40 keeps 40 percent opacity and ALPHA0 none. The gradient and
    /// page-arrow button styles refer to them.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo ALPHA40 = new ColorStyleInfo("alpha40", new Color(1.0f, 1.0f, 1.0f, 0.4f));
    [VeerRegisterTag]
    public static ColorStyleInfo ALPHA0 = new ColorStyleInfo("alpha0", new Color(1.0f, 1.0f, 1.0f, 0f));

    //------------------------------新的color
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENCE_DEFAULT_LEFT = new ColorStyleInfo("gradience_def_left", new Color(123.0f / 255, 165.0f / 255, 251.0f / 255, 1.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENCE_DEFAULT_RIGHT = new ColorStyleInfo("gradience_def_right", new Color(20.0f / 255, 255.0f / 255, 1.0625f, 1.0f));
    /// <summary>
    /// The pressed left end is a slightly darker form of the default left end: 115, 156, 229
    /// against 123, 165, 251.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENCE_PRESSED_LEFT = new ColorStyleInfo("gradience_pressed_left", new Color(115.0f / 255, 156.0f / 255, 229.0f / 255, 1.0f));
    [VeerRegisterTag]
    public static ColorStyleInfo GRADIENCE_PRESSED_RIGHT = new ColorStyleInfo("gradience_pressed_right", new Color(19.0f / 255, 229.0f / 255, 194.0f / 255, 1.0f));


    /// <summary>
    /// The numbered scales run from darkest at 900 to lightest at 100, each channel an 8-bit value
    /// over 255.0f. For example, black900 is (23, 44, 45)/255, about (0.090, 0.173, 0.176).
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_900 = new ColorStyleInfo("black900",new Color(23.0f / 255.0f, 44.0f / 255.0f, 45.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_800 = new ColorStyleInfo("black800", new Color(46.0f / 255.0f, 65.0f / 255.0f, 66.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_700 = new ColorStyleInfo("black700", new Color(88.0f / 255.0f, 103.0f / 255.0f, 103.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_600 = new ColorStyleInfo("black600", new Color(116.0f / 255.0f, 128.0f / 255.0f, 129.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_500 = new ColorStyleInfo("black500", new Color(162.0f / 255.0f, 171.0f / 255.0f, 171.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_400 = new ColorStyleInfo("black400", new Color(185.0f / 255.0f, 191.0f / 255.0f, 192.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_300 = new ColorStyleInfo("black300", new Color(213.0f / 255.0f, 217.0f / 255.0f, 217.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_200 = new ColorStyleInfo("black200", new Color(231.0f / 255.0f, 233.0f / 255.0f, 234.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLACK_100 = new ColorStyleInfo("black100", new Color(241.0f / 255.0f, 243.0f / 255.0f, 243.0f / 255.0f, 1f));

    /// <summary>
    /// The blue scale follows the same convention; blue600 equals BLUE1 and the gradient hover,
    /// press and disable colors.
    /// </summary>
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_800 = new ColorStyleInfo("blue800", new Color(0.0f, 84.0f / 255.0f, 93.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_700 = new ColorStyleInfo("blue700", new Color(0.0f, 127.0f / 255.0f, 140.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_600 = new ColorStyleInfo("blue600", new Color(0.0f, 169.0f / 255.0f, 186.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_500 = new ColorStyleInfo("blue500", new Color(26.0f / 255.0f, 202.0f / 255.0f, 224.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_400 = new ColorStyleInfo("blue400", new Color(51.0f / 255.0f, 220.0f / 255.0f, 237.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_300 = new ColorStyleInfo("blue300", new Color(102.0f / 255.0f, 229.0f / 255.0f, 242.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_200 = new ColorStyleInfo("blue200", new Color(153.0f / 255.0f, 237.0f / 255.0f, 246.0f / 255.0f, 1f));
    [VeerRegisterTag]
    public static ColorStyleInfo BLUE_100 = new ColorStyleInfo("blue100", new Color(204.0f / 255.0f, 246.0f / 255.0f, 251.0f / 255.0f, 1f));
    //遮罩层
    [VeerRegisterTag]
    public static ColorStyleInfo IMAGE_MASK = new ColorStyleInfo("imageMask", new Color(229 / 255.0f, 229 / 255.0f, 229 / 255.0f, 1f));

}
