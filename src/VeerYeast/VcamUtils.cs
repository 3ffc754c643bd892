using System.Globalization;

public static class VcamUtils
{
    /// <summary>
    /// Counts for views, likes and comments: 999 stays "999", 1234 gives "1.2K", 2500000 gives
    /// "2.5M".
    /// </summary>
    public static string DisplayCount(long count)
    {
        if (count < 1000)
        {
            return count.ToString(CultureInfo.InvariantCulture);
        }
        if (count < 1000000)
        {
            return (count / 1000.0).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        }
        return (count / 1000000.0).ToString("0.#", CultureInfo.InvariantCulture) + "M";
    }
}
