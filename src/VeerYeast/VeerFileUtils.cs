using System.IO;

public static class VeerFileUtils
{
    /// <summary>
    /// Total size in bytes of every file under the directory, sub-folders included; 0 when the
    /// directory does not exist.
    /// </summary>
    public static long GetDirectoryLength(string path)
    {
        if (!Directory.Exists(path))
        {
            return 0;
        }

        long length = 0;
        foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
        {
            length += new FileInfo(file).Length;
        }
        return length;
    }
}
