using System;
using System.Collections.Generic;
using System.Linq;
using ZaldaRo.WindowsKeyMapper.Interfaces;

namespace ZaldaRo.WindowsKeyMapper.Data
{
    /// <summary>Matches patterns against the words of one text (words split by spaces and commas).</summary>
    public class StringKeyPatternMatch : IKeyPatternMatch
    {
        private readonly List<string> words;

        public StringKeyPatternMatch(string text)
        {
            words = (text ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public bool StartsWith(string pattern) => words.Any(w => w.StartsWith(pattern));
        public bool EndsWith(string pattern) => words.Any(w => w.EndsWith(pattern));
        public bool Matches(string pattern) => words.Contains(pattern);
        public bool Contains(string pattern) => words.Any(w => w.Contains(pattern));

        /// <summary>The word after previousWord in the text.</summary>
        public List<object> NextWord(string previousWord, int mAX_NEXT_COUNT)
        {
            return words.Skip(1).Where((w, i) => words[i] == previousWord).Take(mAX_NEXT_COUNT).Cast<object>().ToList();
        }

        /// <summary>The word before previousWord in the text.</summary>
        public List<object> PreviousWord(string previousWord, int mAX_NEXT_COUNT)
        {
            return words.Take(words.Count - 1).Where((w, i) => words[i + 1] == previousWord).Take(mAX_NEXT_COUNT).Cast<object>().ToList();
        }

        public List<object> GetSpellSuggestion(string wordInProgress, int v, int maxsizet)
        {
            return words.Where(w => w.StartsWith(wordInProgress) && w.Length <= wordInProgress.Length + maxsizet).Take(v).Cast<object>().ToList();
        }
    }
}
