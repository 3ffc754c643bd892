/*
 * Sets a UI Text's font and size from a registered text style that is looked up by id.
 */
using UnityEngine;
using UnityEngine.UI;
using VeerRegister;

public class TextStyle : MonoBehaviour
{
    //文本样式注册Id
    public string FontStyleCode;

    public static void ApplyTextStyle(UnityEngine.UI.Text text, string textStyleId, bool warningOrError = true)
    {
        TextStyleInfo info = TextStyleRegister.GetInfo(textStyleId);
        if (info == null)
        {
            // The message reads the parent's name, so the text must have a parent transform; when
            // the style is missing, the text is left unchanged.
            string msg = "error text style id : " + textStyleId + " from " + text.transform.parent.gameObject.name + "/" + text.gameObject.name;

            if (warningOrError)
            {
                BelnoRex.LogWarning(msg);
            }
            else
            {
                BelnoRex.LogError(msg);
            }

            return;
        }
        ApplyTextStyle(text, info);
    }

    public static void ApplyTextStyle(UnityEngine.UI.Text text, TextStyleInfo textStyleInfo)
    {
        // Only font and size are applied; LineSpace is not used here.
        text.font = FontRegister.GetInfo(textStyleInfo.FontId).Font;
        text.fontSize = textStyleInfo.FontSize;
    }
}
