/// <summary>
/// Path and URL joining with '/' that never doubles the separator at the joint.
/// </summary>
public static class PathUtils
{
    private static readonly char[] _Separators = new char[] { '/', '\\' };

    /// <summary>
    /// A relative part to append to a base that already ends with '/': leading separators are
    /// dropped, e.g. "/videos" becomes "videos".
    /// </summary>
    public static string CombinePath(string path)
    {
        return path.TrimStart(_Separators);
    }

    /// <summary>
    /// Joins with exactly one '/', e.g. ("/data/files/", "/config/a.json") gives
    /// "/data/files/config/a.json". An empty first part gives the second as it is.
    /// </summary>
    public static string CombinePath(string path1, string path2)
    {
        if (string.IsNullOrEmpty(path1))
        {
            return path2;
        }
        return path1.TrimEnd(_Separators) + "/" + path2.TrimStart(_Separators);
    }

    /// <summary>
    /// Drops trailing separators, so callers can append "/name".
    /// </summary>
    public static string TrimEndDirectorySeparator(string path)
    {
        return path.TrimEnd(_Separators);
    }
}
