// Stand-in for the maker's XZen.Core.Data (not served): number names and the text conversions this
// program calls.
using System;
using System.Collections.Generic;

namespace XZen.Core.Data
{
    public static class Ln
    {
        public const int Zero = 0, One = 1, Two = 2, Three = 3, Four = 4, Five = 5, Six = 6, Seven = 7, Eight = 8, Nine = 9, Ten = 10,
            Eleven = 11, Twelve = 12, Thirteen = 13, Fourteen = 14, Fifteen = 15, Sixteen = 16, Seventeen = 17, Eighteen = 18, Nineteen = 19, Twenty = 20;
    }

    public static class ConvertExtn
    {
        /// <summary>The number in the text, or 0 when it holds none.</summary>
        public static int ToInt(this string text) => int.TryParse(text?.Trim(), out int value) ? value : 0;

        public static long ToLong(this string text) => long.TryParse(text?.Trim(), out long value) ? value : 0;

        /// <summary>True for "true" (any case) and for a number other than 0.</summary>
        public static bool ToBool(this string text) => bool.TryParse(text?.Trim(), out bool value) ? value : text.ToInt() != 0;

        /// <summary>An enum's values by number, with their names.</summary>
        public static Dictionary<int, string> ToDictionary<T>(this T enumValue)
        {
            var values = new Dictionary<int, string>();
            foreach (var value in Enum.GetValues(enumValue.GetType()))
                values[Convert.ToInt32(value)] = value.ToString();
            return values;
        }
    }
}
