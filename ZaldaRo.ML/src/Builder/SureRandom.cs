/*
 * Draws integers from a range without repeats, remembering every returned value in
 * alreadyConsumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.ML.Builder
{
    public class SureRandom
    {
        Random rander;
        int _start = 0;
        int _end = int.MaxValue;
        HashSet<int> alreadyConsumed = new HashSet<int>();
        int range = 0;

        public SureRandom(int start = 0, int end = 100)
        {
            Init(start, end);
        }

        void Init(int start, int end)
        {
            _start = start;
            _end = end;
            range = end - start;

            rander = new Random();
        }

        public int? Next()
        {
            // Null is returned once the range's worth of values has been handed out, or after 1000
            // draws in a row hit used values.
            if (alreadyConsumed.Count < range)
            {
                for (int i = 0; i < 1000; i++)
                {
                    int candidate = rander.Next(_start, _end);
                    if (!alreadyConsumed.Contains(candidate))
                    {
                        alreadyConsumed.Add(candidate);
                        return candidate;
                    }
                }
            }

            return null;
        }

        public T GetRandom<T>(List<T> ts, bool unique = true)
        {
            // Init resets the range and the generator but not alreadyConsumed, so values used in
            // earlier calls stay excluded.
            Init(0, ts.Count);
            var rand = this.Next();

            if (unique)
            {
                // Once every index is used, a repeat is drawn rather than none.
                return ts.Skip(rand ?? rander.Next(_start, _end)).Take(1).FirstOrDefault();
            }
            else
            {
                // This branch still uses up one value through Next, then picks its offset
                // directly, so repeats are possible.
                int offset = rander.Next(_start, _end);
                return ts.Skip(offset).Take(1).FirstOrDefault();
            }
        }
    }
}
