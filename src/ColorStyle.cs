/*
 * Sets a Graphic's color from a registered ColorStyleInfo. The string overload looks the id up in
 * VeerTypedRegister<ColorStyleInfo> and, if it is missing, logs a warning (or an error when
 * warningOrError is false) and leaves the graphic unchanged; otherwise it assigns the stored
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

using VeerRegister;

public class ColorStyle : MonoBehaviour
{
    public string ColorCode;

    public static void ApplyColorStyle(Graphic graphic, string colorStyleId, bool warningOrError = true)
    {
        ColorStyleInfo info = VeerTypedRegister<ColorStyleInfo>.GetInfo(colorStyleId);
        if (info == null)
        {
            string errorinfo = "error color code : " + colorStyleId + " from " + graphic.transform.parent.gameObject.name + "/" + graphic.gameObject.name;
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
        ApplyColorStyle(graphic, info);
    }

    public static void ApplyColorStyle(Graphic graphic, ColorStyleInfo colorStyleInfo)
    {
        graphic.color = colorStyleInfo.Color;
    }
}
