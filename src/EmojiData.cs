/*
 * Loads emoji lookup tables from text assets and rewrites strings so that emoji sequences become
 * font markup. Awake turns every line of every asset into a key of up to four code points. Each
 * key maps to an item that holds the asset name as the font and a display character taken from the
 * line's position. ProcessEmojiString escapes backslashes and braces and walks the text as UTF-32
 * code points. Within certain code point ranges it asks GetEmoji for the longest known sequence
 * and emits either the code point itself or the markup for the match.
 */
using UnityEngine;
using VeerYeast;
using System.Collections.Generic;
using System;
using System.Text;
using VeerVV.VCommon;
/// <summary>
/// 表情术语：
/// UCS：Unicode码点（真实的表情内容）
/// indexChar：实际显示的字符，这是一个中文汉字
/// </summary>
public class EmojiDataItem
{
    /// <summary>
    /// 字符在原始ttf字体里的char编码
    /// </summary>
    public string ucsDataString;
    /// <summary>
    /// 字体名
    /// </summary>
    public string fontName;
    /// <summary>
    /// 实际显示的字符
    /// </summary>
    public char indexChar;
    /// <summary>
    /// 这个字符占用的UCS字符（及Unicode码点）数量，最多4个
    /// </summary>
    public int length;
}

/// <summary>
/// 表情数据管理
/// </summary>
public class EmojiData : MonoSingleton<EmojiData>
{
    public TextAsset[] rawData;
    Dictionary<UCSSeq, EmojiDataItem> data = new Dictionary<UCSSeq, EmojiDataItem>();
    private void Awake()
    {
        // Each non-empty line holds hexadecimal code points joined by '-'; a malformed hex value
        // or a key repeated across lines or assets makes Convert or Dictionary.Add throw and stops
        // loading.
        for (int rawIndex = 0; rawIndex < rawData.Length; rawIndex++)
        {
            var strs = rawData[rawIndex].text.Split('\n');
            if (strs != null && strs.Length > 0)
            {
                for (int strIndex = 0; strIndex < strs.Length; strIndex++)
                {
                    if (string.IsNullOrEmpty(strs[strIndex].Trim()))
                    {
                        //skip empty line
                        continue;
                    }
                    var entries = strs[strIndex].Split('-');
                    if (entries != null && entries.Length > 0)
                    {
                        UCSSeq key = new UCSSeq();
                        key.ucsSeq1 = System.Convert.ToInt32(entries[0], 16);
                        if (entries.Length > 1)
                        {
                            key.ucsSeq2 = System.Convert.ToInt32(entries[1], 16);
                        }
                        if (entries.Length > 2)
                        {
                            key.ucsSeq3 = System.Convert.ToInt32(entries[2], 16);
                        }
                        if (entries.Length > 3)
                        {
                            key.ucsSeq4 = System.Convert.ToInt32(entries[3], 16);
                        }
                        var item = new EmojiDataItem();
                        item.fontName = rawData[rawIndex].name;
                        item.indexChar = (char)(strIndex + 19968);
                        // This is how many code points a match consumes in ProcessEmojiString;
                        // entries after the fourth are left out of both the key and this count.
                        item.length = Mathf.Min(entries.Length, 4);
                        data.Add(key, item);
                    }
                }
            }
        }
        Debug.Log(data.Count + " emoji data loaded");

    }
    
    /// <summary>
    /// Keys compare on all four slots, so callers pass 0 for unused positions.
    /// </summary>
    public EmojiDataItem GetEmoji(int ucs1, int ucs2, int ucs3,int ucs4)
    {
        UCSSeq key = new UCSSeq();
        key.ucsSeq1 = ucs1;
        key.ucsSeq2 = ucs2;
        key.ucsSeq3 = ucs3;
        key.ucsSeq4 = ucs4;

        if (data.ContainsKey(key))
        {
            return data[key];
        }
        return null;
    }
    /// <summary>
    /// 把一段字符串中的emoji转换成字体标记
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string ProcessEmojiString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }
        //第一步	转义反斜杠
        var message = str.Replace("\\", "\\\\");
        //第二步 将花括号进行escape转义
        message = message.Replace("{", "\\{");
        message = message.Replace("}", "\\}");

        // UTF-32 gives one entry per code point, so a surrogate pair is handled as a single value.
        int[] messageChars = ConvertUtils.BytesToInts(System.Text.Encoding.UTF32.GetBytes(message));
        string codedMessage = string.Empty;
        int messageIndex = 0;
        while (messageIndex < messageChars.Length)
        {
            EmojiDataItem emojiTarget = null;
            // case 0:数字键帽字符占两个字符
            if (messageChars[messageIndex] >= 0x0030 && messageChars[messageIndex] <= 0x0039)
            {
                // A digit is looked up only together with a following code point 8419, as a
                // two-code-point key; any other digit is copied through.
                if (messageIndex >= messageChars.Length - 1 || (messageChars[messageIndex + 1] == 8419))
                {
                    if (messageIndex < messageChars.Length - 1)
                    {
                        emojiTarget = EmojiData.Instance.GetEmoji(messageChars[messageIndex], messageChars[messageIndex + 1], 0, 0);
                    }
                }
            }
            // case 1-2: 其他类型字符
            //[8252:12953) 可能为：1 emoji 第一部分；2：掺杂了其他字符，如CJK符号、日文字符
            else if (messageChars[messageIndex] >= 0x203C && messageChars[messageIndex] < 0x3299)
            {
                int[] ucsList = new int[] { 0, 0, 0 }; //最多3个码点
                // Tries the longest candidate first, up to three code points limited by what
                // remains, and stops at the first match; with two code points left it tries the
                // pair, then the single one.
                for (int i = Mathf.Min(3, messageChars.Length - messageIndex); i > 0 && emojiTarget == null; i--)
                {
                    ucsList[0] = 0;
                    ucsList[1] = 0;
                    ucsList[2] = 0;
                    for (int j = 0; j < i; j++)
                    {
                        if (messageIndex + j >= messageChars.Length)
                            ucsList[j] = 0;
                        else
                            ucsList[j] = messageChars[messageIndex + j];
                    }
                    emojiTarget = EmojiData.Instance.GetEmoji(ucsList[0], ucsList[1], ucsList[2], 0);
                }
            } // [0x1F1E6, ∞):可能为：emoji 第二部分
            else if (messageChars[messageIndex] >= 0x1F1E6)
            {
                int[] ucsList = new int[] { 0, 0, 0, 0 }; //最多4个码点
                // Same longest-first search with up to four code points; for 0x1F1E6, 0x1F1E8
                // followed by 'x' it tries all three, then the pair, then 0x1F1E6 alone.
                for (int i = Mathf.Min(4, messageChars.Length - messageIndex); i > 0 && emojiTarget == null; i--)
                {
                    ucsList[0] = 0;
                    ucsList[1] = 0;
                    ucsList[2] = 0;
                    ucsList[3] = 0;
                    for (int j = 0; j < i; j++)
                    {
                        if (messageIndex + j >= messageChars.Length)
                            ucsList[j] = 0;
                        else
                            ucsList[j] = messageChars[messageIndex + j];
                    }
                    emojiTarget = EmojiData.Instance.GetEmoji(ucsList[0], ucsList[1], ucsList[2], ucsList[3]);
                }
            }
            // Unmatched code points are copied out one at a time, so text outside the tables
            // passes through unchanged apart from the escaping above.
            if (emojiTarget == null)
            {
                codedMessage += char.ConvertFromUtf32(messageChars[messageIndex]);
                messageIndex += 1;
            }
            else
            {
                //格式：\字体名{字符}
                codedMessage += ("\\" + emojiTarget.fontName + "{" + emojiTarget.indexChar.ToString() + "}");
                // Skips every code point of the matched sequence so none of them is emitted again.
                messageIndex += emojiTarget.length;
            }
        }
        return codedMessage;
    }
}
