/*
 * Converts between full-width and ASCII forms of capital letters and digits, one character at a
 * time. Every other character is left unchanged, and null input returns null.
 */
using System;
using System.Text;

namespace Utility
{
    public static class Util
    {
        public static string FullToHalf(string str)
        {
            if (str == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            int start = 0xFF21;
            int end = 0xFF3A;
            int start1 = 0xFF10;
            int end1 = 0xFF19;

            for (int i = 0; i < str.Length; ++i)
            {
                int t = str[i];
                // Full-width A to Z (U+FF21 to U+FF3A) shift by their offset: U+FF23 minus U+FF21
                // is 2, giving 'C'. Lowercase letters fall in neither range and pass through.
                if (str[i] >= start && str[i] <= end)
                {
                    t = str[i] - start + 'A';
                }
                if (str[i] >= start1 && str[i] <= end1)
                {
                    t = str[i] - start1 + '0';
                }

                sb.Append((Char)t);
            }

            return sb.ToString();
        }

        public static string HalfToFull(string str)
        {
            if (str == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            int start = 0xFF21;
            int end = 0xFF3A;
            int start1 = 0xFF10;
            int end1 = 0xFF19;
            for (int i = 0; i < str.Length; ++i)
            {
                int t = str[i];
                // This is the reverse shift: '5' is 5 past '0', so it becomes U+FF15, full-width
                // five.
                if (str[i] >= 'A' && str[i] <= 'Z')
                {
                    t = str[i] - 'A' + start;
                }
                if (str[i] >= '0' && str[i] <= '9')
                {
                    t = str[i] - '0' + start1;
                }

                sb.Append((Char)t);
            }

            return sb.ToString();
        }
    }
}
