using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text width counted in half-width units, without a font: a Latin-1 or half-width form
/// character is 1, any other UTF-16 unit (CJK, full-width, ...) is 2.
/// </summary>
public static class TextLengthCalcHelper
{
    /// <summary>
    /// x is the advance of the longest line, y the number of lines; e.g. "ab中" gives (4, 1).
    /// </summary>
    public static Vector2 CalculateLengthAdvance(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }

        int lines = 1;
        int lineAdvance = 0;
        int maxAdvance = 0;
        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i] == '\n')
            {
                ++lines;
                lineAdvance = 0;
                continue;
            }
            lineAdvance += CharAdvance(text[i]);
            if (lineAdvance > maxAdvance)
            {
                maxAdvance = lineAdvance;
            }
        }
        return new Vector2(maxAdvance, lines);
    }

    /// <summary>
    /// Breaks lines so that none is wider than the Text's rect, taking a half-width character
    /// as half the font size wide. Existing line breaks are kept.
    /// </summary>
    public static string WrapText(string text, Text textComp)
    {
        if (string.IsNullOrEmpty(text) || textComp == null)
        {
            return text;
        }

        float halfWidth = textComp.fontSize * 0.5f;
        int maxAdvance = halfWidth > 0f ? Mathf.FloorToInt(textComp.rectTransform.rect.width / halfWidth) : 0;
        if (maxAdvance <= 0)
        {
            return text;
        }

        StringBuilder builder = new StringBuilder(text.Length + 8);
        int lineAdvance = 0;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (c == '\n')
            {
                lineAdvance = 0;
                builder.Append(c);
                continue;
            }

            int advance = CharAdvance(c);
            if (lineAdvance > 0 && lineAdvance + advance > maxAdvance)
            {
                builder.Append('\n');
                lineAdvance = 0;
            }
            builder.Append(c);
            lineAdvance += advance;
        }
        return builder.ToString();
    }

    private static int CharAdvance(char c)
    {
        // Half-width katakana and forms (U+FF61..U+FFDC) count as half-width too.
        if (c < 0x0100 || (c >= 0xFF61 && c <= 0xFFDC))
        {
            return 1;
        }
        return 2;
    }
}
