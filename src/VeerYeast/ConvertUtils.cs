using System;

namespace VeerVV.VCommon
{
    public static class ConvertUtils
    {
        /// <summary>
        /// Each 4-byte group becomes one int (machine byte order), e.g. UTF-32 bytes to code points.
        /// Returns null, not an empty array, for null or empty input.
        /// </summary>
        public static int[] BytesToInts(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }

            int count = bytes.Length / 4;
            int[] ints = new int[count];
            for (int i = 0; i < count; ++i)
            {
                ints[i] = BitConverter.ToInt32(bytes, i * 4);
            }
            return ints;
        }
    }
}
