/*
 * Compares LikeWord entries by their Word text alone, so Distinct and hash-based sets treat two
 * entries with the same word as one, even when their other data differs.
 */
using System.Collections.Generic;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Data
{
    public class LikeWordComparer : IEqualityComparer<LikeWord>
    {
        public static LikeWordComparer ToInstance()
        {
            return new LikeWordComparer();
        }

        public bool Equals(LikeWord x, LikeWord y)
        {
            return x.Word == y.Word;
        }

        public int GetHashCode(LikeWord obj)
        {
            return obj.Word.GetHashCode();
        }
    }
}
