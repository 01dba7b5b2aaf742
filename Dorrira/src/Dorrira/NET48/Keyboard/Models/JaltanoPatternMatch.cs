/*
 * Answers key-pattern queries by passing each one to the word manager of the shared setup
 * instance. The results come back either as yes/no answers or as untyped lists. Every call reads
 * Setup.Instance.WordManager again, so it always uses whichever manager is current.
 */
using ZaldaRo.Dorrira;
using ZaldaRo.ML.Data;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;

namespace Dorrira.NET48.Keyboard.Models
{
    public class JaltanoPatternMatch : IKeyPatternMatch
    {
        public IWordManager WordManager => Setup.Instance.WordManager;

        private string key = "hello";

        public JaltanoPatternMatch()
        {
        }

        public JaltanoPatternMatch(string key)
        {
            this.key = key;
        }

        public bool Contains(string pattern)
        {
            // A pattern counts as contained only when the manager finds that exact word: GetWord
            // always returns a LikeWord, whose Word is null when nothing matched.
            LikeWord word = this.WordManager.GetWord(pattern);
            return (word?.Word != null);
        }

        public bool EndsWith(string pattern)
        {
            // The suffix, prefix and suggestion checks all follow the same rule: they return true
            // as soon as the manager gives back at least one real word for the limits passed; the
            // input itself, handed back with Source "temp" when nothing matched, does not count.
            List<LikeWord> words = this.WordManager.GetWordBySuffix(pattern, 20);
            return words.Any(w => w.Source != "temp");
        }

        public bool Matches(string pattern)
        {
            List<LikeWord> words = this.WordManager.GetWordSuggestion(pattern, 20, 5);
            return words.Any(w => w.Source != "temp");
        }

        public bool StartsWith(string pattern)
        {
            List<LikeWord> words = this.WordManager.GetWordByPrefix(pattern, 20);
            return words.Any(w => w.Source != "temp");
        }

        public List<object> NextWord(string previousWord, int mAX_NEXT_COUNT)
        {
            // ToList<object> copies the results into a new list of object, which fits the
            // interface's untyped return.
            return this.WordManager.NextWord(previousWord, mAX_NEXT_COUNT).ToList<object>();
        }

        public List<object> PreviousWord(string previousWord, int mAX_NEXT_COUNT)
        {
            return this.WordManager.PreviousWord(previousWord, mAX_NEXT_COUNT).ToList<object>();
        }
        
        public List<object> GetSpellSuggestion(string wordInProgress, int v, int maxsizet)
        {
            return this.WordManager.GetSpellSuggestion(wordInProgress, v, maxsizet).ToList<object>();
        }

    }
}
