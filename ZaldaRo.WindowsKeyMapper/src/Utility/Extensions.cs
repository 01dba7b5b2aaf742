using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.WindowsKeyMapper.Utility
{
    public static class Extensions
    {
        public static string RemoveLast(this string text)
        {
            return string.IsNullOrEmpty(text) ? "" : text.Substring(0, text.Length - 1);
        }

        public static List<char> RemoveLast(this List<char> characters)
        {
            return characters.Take(characters.Count - 1).ToList();
        }

        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int count)
        {
            var list = source.ToList();
            return list.Skip(System.Math.Max(0, list.Count - count));
        }
    }
}
