/*
 * Converts the text typed into an input field into markup for a TEXDraw component, replacing
 * recognised emoji sequences with font-glyph commands as the user types. Each value change flows
 * from the input field's event through OnValueChanged into ProcessEmojiString. That method escapes
 * the text, splits it into Unicode code points with BytesToInts, then walks the code points. At
 * each position it asks the EmojiData lookup for a match, trying the longest sequence first.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

public class InputFieldTexDrawAdapter : MonoBehaviour
{
    InputFieldComment inputField;
    public TEXDraw texDraw;
    void Awake()
    {
        inputField = GetComponent<InputFieldComment>();
        // Subscribing in Awake re-renders the TEXDraw text after every edit, not just when editing
        // ends.
        inputField.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(string v)
    {
        // The TEXDraw reference is optional; an unassigned or destroyed one skips rendering.
        if (texDraw)
        {
            texDraw.text = ProcessEmojiString(v);
        }
    }

    string ProcessEmojiString(string str)
    {
        if (string.IsNullOrEmpty(str)) return string.Empty;
        // Backslashes are doubled before braces are escaped; reversing the order would double the
        // backslashes just added, so "a{b" must become "a\{b" and not "a\\{b". This keeps user
        // text from being read like the "\name{...}" commands emitted below.
        string escapedString = str.Replace("\\", "\\\\");
        escapedString = escapedString.Replace("{", "\\{");
        escapedString = escapedString.Replace("}", "\\}");
        // UTF-32 gives four bytes per code point, so each int is one whole code point with
        // surrogate pairs already combined.
        var intArray = this.BytesToInts(System.Text.Encoding.UTF32.GetBytes(escapedString));
        
        var temp = string.Empty;
        int index = 0;
        while(index < intArray.Length)
        {
            EmojiDataItem emoji = null;
            // An ASCII digit followed by U+20E3 (combining enclosing keycap) forms a keycap emoji
            // such as 1️⃣.
            if(intArray[index] >= 48 && intArray[index] <=57 && index < intArray.Length - 1 && intArray[index + 1] == 0x20E3)//emoji数字
            {
                if (index < intArray.Length - 1)
                {
                    emoji = EmojiData.Instance.GetEmoji(intArray[index], intArray[index + 1], 0, 0);
                }
                else
                {
                    emoji = EmojiData.Instance.GetEmoji(intArray[index], 0, 0, 0);
                }
            }
            else if(intArray[index] >= 0x203C && intArray[index] < 0x32A1 )//emoji
            {
                int[] t = new int[3];
                for (int i = Mathf.Min(3, intArray.Length - index); i > 0 && emoji == null; i--)
                {
                    t[0] = t[1] = t[2] = 0;
                    for (int j = 0; j < i; j++)
                    {
                        if (index + j >= intArray.Length)
                        {
                            t[j] = 0;
                        }
                        else
                        {
                            t[j] = intArray[index + j];
                        }
                    }
                    emoji = EmojiData.Instance.GetEmoji(t[0], t[1], t[2], 0);
                }
            }
            else if(intArray[index] >= 0x1F1E6)
            {
                int[] t = new int[4];
                for (int i = Mathf.Min(4, intArray.Length - index); i > 0 && emoji == null; i--)
                {
                    t[0] = t[1] = t[2] = t[3] = 0;
                    for (int j = 0; j < i; j++)
                    {
                        if (index + j >= intArray.Length)
                        {
                            t[j] = 0;
                        }
                        else
                        {
                            t[j] = intArray[index + j];
                        }
                    }
                    emoji = EmojiData.Instance.GetEmoji(t[0], t[1], t[2], t[3]);
                }
            }
            // Without a match the code point is copied back as UTF-16 and the scan advances one
            // position. A match emits "\fontName{indexChar}" and skips the item's length in code
            // points.
            if (emoji == null)
            {
                temp += char.ConvertFromUtf32(intArray[index]);
                index += 1;
            }
            else
            {
                temp += "\\" + emoji.fontName + "{" + emoji.indexChar + "}";
                index += emoji.length;
            }
        }
        return temp;
    }

    string PrintRawUCSInts(string utf16string)
    {
        if(string.IsNullOrEmpty(utf16string))return string.Empty;
        byte[] bytes = Encoding.UTF32.GetBytes(utf16string);
        var intArray = BytesToInts(bytes);
        string tempString = string.Empty;
        for (int i = 0; i < intArray.Length; i++)
        {
            tempString += "\\u" + intArray[i].ToString("x");
        }
        return tempString;
    }
    /// <summary>
    /// Reads each group of four bytes as one int. It returns null for null or empty input, and
    /// ignores any trailing bytes short of a full group.
    /// </summary>
    int[] BytesToInts(byte[] bytes)
    {
        if (bytes == null) return null;
        if (bytes.Length == 0) return null;
        int num = bytes.Length / 4;
        int[] array = new int[num];
        for (int i = 0; i < num; i++)
        {
            array[i] = BitConverter.ToInt32(bytes, i * 4);
        }
        return array;
    }
}
