using System;
using System.IO;

namespace VeerYeast
{
    /// <summary>
    /// Whole-file text reads and writes.
    /// </summary>
    public static class FileIOUtils
    {
        /// <summary>
        /// False, with text null, when the file is missing or cannot be read.
        /// </summary>
        public static bool LoadTextFile(string path, out string text)
        {
            text = null;
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                text = File.ReadAllText(path);
                return true;
            }
            catch (Exception e)
            {
                BelnoRex.LogWarning(" load text file failed : " + path + " , " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates the missing folders of the path first, e.g. "config/" under the data path.
        /// </summary>
        public static void SaveTextFile(string path, string text)
        {
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(path, text);
        }
    }
}
