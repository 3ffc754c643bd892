using UnityEngine;

/// <summary>
/// The older UI's names for helpers that live in VcamUtils, ColorUtils and PathUtils.
/// </summary>
public static class Utility
{
    public static Color whiteTransparent
    {
        get { return ColorUtils.WhiteTransparent; }
    }

    public static string DisplayCount(long count)
    {
        return VcamUtils.DisplayCount(count);
    }

    /// <summary>
    /// A data folder path without trailing separator, so callers can append "/name".
    /// </summary>
    public static string ProcessPath(string path)
    {
        return PathUtils.TrimEndDirectorySeparator(path);
    }
}
