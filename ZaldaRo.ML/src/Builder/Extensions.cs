/*
 * Shuffles by sorting on random keys. Ordering is deferred, so each enumeration of the result
 * gives a new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.ML.Builder
{
    public static class Extensions
    {
        public static IEnumerable<T> Randomize<T>(this IEnumerable<T> source)
        {
            var rnd = new Random();
            return source.OrderBy((item) => rnd.Next());
        }
    }
}
