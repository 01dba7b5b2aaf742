/*
 * Corrects a misspelt word by generating every string one or two single-letter edits away, keeping
 * those present in a word-count table, and returning the one with the highest count. Good fills
 * the table from a word list and must run before any lookup, since the table starts null. The
 * edits use the letters of the trained words, so that any script can be corrected.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System;
using ZaldaRo.ML.Data.Utils;

namespace ZaldaRo.ML.Data
{
    /// <summary>
    /// Finding the distance  between words will fasten the similarity match to find words
    /// </summary>
    public class TweakedPeterNorvigSpellChecker
    {

        private static Dictionary<string, int> WORDS;
        private static string Letters = "abcdefghijklmnopqrstuvwxyz";

        public Language CurrentLang { get; set; }

        public TweakedPeterNorvigSpellChecker(Language language)
        {
            CurrentLang = language;
        }

        public void trainFromWordListWordManager(Language language, List<string> wordList)
        {
            CurrentLang = language;
            Letters = new string(wordList.SelectMany(word => word).Distinct().ToArray());
            Train(wordList);
        }

        /// <summary>The word itself when it is known, else the known words one or two edits away, most frequent first.</summary>
        public List<string> correct(string word, out bool isCorrect)
        {
            isCorrect = WORDS.ContainsKey(word);
            return isCorrect ? new List<string> { word } : Known(Edits1(word).Union(Edits2(word))).OrderByDescending(P).ToList();
        }

        public static string wordListToString(List<string> words)
        {
            return string.Join(", ", words);
        }
        private static void Train(List<string> wordList)
        {
            // Repeated entries become counts: a list holding the word the three times gives the an
            // entry of 3.
            WORDS = wordList.GroupBy(word => word).ToDictionary(g => g.Key, g => g.Count());
            Console.WriteLine(Correction("speling"));
        }

        static IEnumerable<string> Words(string text)
        {
            return Regex.Matches(text, @"\w+").Cast<Match>().Select(m => m.Value);
        }

        static double P(string word)
        {
            double N = WORDS.Values.Sum();
            return WORDS.ContainsKey(word) ? WORDS[word] / N : 0.0;
        }

        static string Correction(string word)
        {
            // All known candidates compete on frequency alone, so the input itself wins only if no
            // edit has a higher count; ties go to the earlier candidate because the sort is
            // stable.
            return Candidates(word).OrderByDescending(P).First();
        }

        static IEnumerable<string> Candidates(string word)
        {
            // When no candidate is in the table, the input is returned unchanged.
            return Known(new List<string>() { word })
                .Union(Known(Edits1(word)))
                .Union(Known(Edits2(word)))
                .DefaultIfEmpty(word);
        }

        static IEnumerable<string> Known(IEnumerable<string> words)
        {
            return words.Where(word => WORDS.ContainsKey(word));
        }

        /// <summary>
        /// For a word of length n and an alphabet of L letters this yields n deletes, n-1
        /// transposes, Ln replaces and L(n+1) inserts before duplicates are removed. The alphabet is
        /// the trained words' letters, the 26 lowercase ASCII letters before training; with those,
        /// ab gives 2, 1, 52 and 78.
        /// </summary>
        static IEnumerable<string> Edits1(string word)
        {

            var letters = Letters;

            var splits = from i in Enumerable.Range(0, word.Length + 1)
                         select new { L = word.Substring(0, i), R = word.Substring(i) };

            var deletes = from s in splits
                          where s.R.Length > 0
                          select s.L + s.R.Substring(1);

            var transposes = from s in splits
                             where s.R.Length > 1
                             select s.L + s.R[1] + s.R[0] + s.R.Substring(2);

            var replaces = from s in splits
                           where s.R.Length > 0
                           from c in letters
                           select s.L + c + s.R.Substring(1);

            var inserts = from s in splits
                          from c in letters
                          select s.L + c + s.R;

            return deletes.Union(transposes).Union(replaces).Union(inserts);
        }

        static IEnumerable<string> Edits2(string word)
        {
            return from e1 in Edits1(word)
                   from e2 in Edits1(e1)
                   select e2;
        }

    }
}

namespace ZaldaRo.ML.Data.Utils
{
    public enum Language
    {
        English,
        Bengali,
        Hindi
    }
}
