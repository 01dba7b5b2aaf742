/*
 * String helpers that split a line into words of three or more characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.ML.Builder
{
    public static class StringDataExtn
    {
        public static bool IsNull(this string data)
        {
            return string.IsNullOrEmpty(data);
        }

        public static List<String> BreakWords(string line)
        {
            if (line == null) return new List<string>();

            // Splits on spaces only and drops short tokens before trimming. For example, "ab\n"
            // has length 3, so it survives and becomes "ab".
            List<String> words = line
                         .Split(new char[] { ' ' })
                         .Where(x => !string.IsNullOrEmpty(x) && x.Length > 2)
                         .Select(x => x.Trim())
                         .ToList();
            return words;
        }

        public static List<String> ToWords(this string data)
        {
            return BreakWords(data);
        }
    }
}
