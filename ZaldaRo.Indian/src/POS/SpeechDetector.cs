/*
 * Tags one word with a part of speech, a tense and a person by running it through a single ordered
 * if/else chain in DetectWord, and returns the result as a WordMetric. Whole-word pronoun forms
 * are compared with MatchWith. Noun, adjective and verb endings use either the built-in
 * string.EndsWith or the StringExtn overload, which compares only the last few characters of a
 * pattern. The first branch that matches decides the result, so branch order sets priority. A word
 * that nothing matches is tagged a noun.
 */
using ZaldaRo.Indian.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.Indian.POS
{
    public class SpeechDetetor
    {
        static Dictionary<string, POSType> pospattern;

        static Dictionary<string, TenseType> tensepattern;

        static SpeechDetetor()
        {
            pospattern = new Dictionary<string, POSType>();
            tensepattern = new Dictionary<string, TenseType>();
        }

        public bool IsVerb()
        {
            POSType posture = POSType.Verb;
            return posture == POSType.Verb;
        }

        /// <summary>
        /// Starts from a WordMetric with POS and Tense set to Unknown. A null word comes back with
        /// just those defaults. Gender keeps its default value unless a pronoun branch or a
        /// first-person verb branch sets it.
        /// </summary>
        public WordMetric DetectWord(string word)
        {

            WordMetric metric = new WordMetric { Word = word, POS = POSType.Unknown, Tense = TenseType.Unknown };
            if (word == null) return metric;
            // These endings are tested before every other branch, so a word ending in any of them
            // is a noun even if a later adjective or verb ending would also fit.
            if (word.EndsWith("টা") || word.EndsWith("টি") || word.EndsWith("খানা") || word.EndsWith("খানি"))
            {
                metric.POS = POSType.Noun;
            }
            else if (word.MatchWith("আমি") || word.MatchWith("আমকে") || word.MatchWith("আমায়") || word.MatchWith("আমার"))
            {
                metric.POS = POSType.Pronoun;
                metric.Gender = PronounType.FirstSingular;
            }
            // we
            else if (word.MatchWith("আমরা") || word.MatchWith("আমাদের") || word.MatchWith("আমাদেরকে"))
            {
                metric.POS = POSType.Pronoun;
                metric.Gender = PronounType.FirstPlural;
            }
            else if (word.MatchWith("তুমি") || word.MatchWith("তোমাকে") || word.MatchWith("তোমার") || word.MatchWith("তোকে") || word.MatchWith("তোর"))
            {
                metric.POS = POSType.Pronoun;
                metric.Gender = PronounType.SecondSingular;
            }
            else if (word.MatchWith("তোমরা") || word.MatchWith("তোরা") || word.MatchWith("তোমাদের") || word.MatchWith("তোমাদেরকে") || word.MatchWith("তোদের") || word.MatchWith("তোদেরকে"))
            {
                metric.POS = POSType.Pronoun;
                metric.Gender = PronounType.SecondPlural;
            }
            else if (word.MatchWith("সে") || word.MatchWith("তার") || word.MatchWith("তাকে"))
            {
                metric.POS = POSType.Pronoun;
                metric.Gender = PronounType.ThirdSingular;
            }
            else if (word.MatchWith("তারা") || word.MatchWith("তাদেরকে") || word.MatchWith("তাদের"))
            {
                metric.POS = POSType.Pronoun;
                metric.Gender = PronounType.ThirdPlural;
            }

            else if (word.EndsWith("তিক") || word.EndsWith("য়ক") || word.EndsWith("শিত") || word.EndsWith("ভঙ্গী"))
            {
                metric.POS = POSType.Adjective;
            }
            else if (word.EndsWith("করেছি", 3))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PresentParfect;
                metric.Gender = PronounType.FirstPlural;
            }
            else if (word.EndsWith("করেছে", 3) || (word.EndsWith("করিয়েছে", 5)))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PresentParfect;
            }
            else if (word.EndsWith("করছি", 2) || word.EndsWith("করছে", 2))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PresentContinuous;
                metric.Gender = PronounType.FirstPlural;
            }
            else if (word.EndsWith("করি", 1))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PresentIndefinit;
            }
            else if (word.EndsWith("করেছিলাম", 6) || word.EndsWith("করেছিল", 4) || word.EndsWith("করেছিলো", 5) || (word.EndsWith("করেছিলেন", 6)))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PastParfect;
            }
            else if (word.EndsWith("করছিলাম", 5) || word.EndsWith("করছিল", 3) || word.EndsWith("করছিলো", 4) || (word.EndsWith("করেছিলেন", 5) || word.EndsWith("ছিলেন", 5)))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PastContinuous;
            }
            else if (word.EndsWith("করলাম", 3) || (word.EndsWith("করলেন", 3) || word.EndsWith("করলেন", 2, 1)))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.PastIndefinit;
            }
            else if (word.EndsWith("করে থাকব", 6) || word.EndsWith("করে থাকবো", 7))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.FutureParfect;
            }
            else if (word.EndsWith("করতে থাকব", 7) || word.EndsWith("করতে থাকবো", 8))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.FutureContinuous;
            }
            else if (word.EndsWith("করব", 1) || word.EndsWith("করবো", 2))
            {
                metric.POS = POSType.Verb;
                metric.Tense = TenseType.FutureIndefinit;
            }
            else
            {
                metric.POS = POSType.Noun;
            }
            return metric;
        }
    }

    public static class StringExtn
    {

        /// <summary>
        /// Returns the last lastdigit characters by reversing the string, taking that many and
        /// reversing back, so ToSuffix("abcde", 3) gives "cde". A string no longer than lastdigit
        /// is returned whole and a null string becomes empty. A zero or negative count on a
        /// non-empty string gives an empty string.
        /// </summary>
        public static string ToSuffix(this string unicodestring, int lastdigit)
        {
            if (unicodestring == null) return "";
            if (unicodestring.Length > lastdigit)
            {
                char[] charSetRev = unicodestring.Reverse().ToArray();
                return new string(charSetRev.Take(lastdigit).Reverse().ToArray());
            }
            else
            {
                return unicodestring;
            }
        }

        /// <summary>
        /// Cuts the pattern down to its tail with ToSuffix and checks the word against that tail
        /// with the built-in EndsWith. A null word gives false.
        /// </summary>
        public static bool MatchSuffix(this string word, string abtractstring, int digit)
        {
            if (word == null) return false;
            string suffix = abtractstring.ToSuffix(digit);
            return word.EndsWith(suffix);
        }

        /// <summary>
        /// A positive digit hands off to MatchSuffix and ignores lastStart. Otherwise the pattern
        /// is compared character by character from the end of the word, after skipping the word's
        /// last lastStart characters.
        /// </summary>
        public static bool EndsWith(this string word, string abtractstring, int digit, int lastStart = 0)
        {
            if (word == null) return false;
            if (digit > 0)
            {
                return word.MatchSuffix(abtractstring, digit);
            }

            // Starts false, so an empty pattern, or a word too short for the loop to run, reports
            // no match.
            bool trueword = false;
            char[] charsrev = abtractstring.Reverse().ToArray();
            int len = word.Length - lastStart - 1;
            // For EndsWith("xabcz", "abc", 0, 1), len is 3 and positions 3, 2 and 1 hold c, b and
            // a, which match the reversed pattern, so the result is true. Any mismatch breaks out
            // with false.
            for (int j = 0, i = len; i > 0 && j < charsrev.Length; --i, ++j)
            {
                if (word[i] == charsrev[j])
                {
                    trueword = true;
                }
                else
                {
                    trueword = false;
                    break;
                }
            }
            return trueword;
        }

        /// <summary>
        /// Uses plain string equality, so the comparison is ordinal and case-sensitive, and a null
        /// word matches only a null pattern.
        /// </summary>
        public static bool MatchWith(this string word, string abtractstring)
        {
            return word == abtractstring;
        }
    }

    /// <summary>
    /// Result record filled in by DetectWord, where Gender carries the pronoun's person and number.
    /// DetectWord never sets AksharCount.
    /// </summary>
    public class WordMetric
    {
        public string Word { get; set; }
        public int AksharCount { get; set; }
        public POSType POS { get; set; }
        public TenseType Tense { get; set; }
        public PronounType Gender { get; set; }
    }
}
