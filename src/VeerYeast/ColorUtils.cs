using UnityEngine;

public static class ColorUtils
{
    public static readonly Color WhiteTransparent = new Color(1f, 1f, 1f, 0f);

    public static readonly Color BlackTransparent = new Color(0f, 0f, 0f, 0f);

    /// <summary>
    /// An HTML colour ("#RRGGBB", "#RRGGBBAA" or a colour name), or def when it does not parse.
    /// </summary>
    public static Color ConvertHtmlColor(string htmlColor, Color def)
    {
        Color color;
        if (ColorUtility.TryParseHtmlString(htmlColor, out color))
        {
            return color;
        }
        return def;
    }
}
