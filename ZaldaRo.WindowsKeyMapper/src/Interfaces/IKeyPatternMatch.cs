/*
 * Declares pattern queries. StartsWith, EndsWith, Matches and Contains return booleans, while
 * NextWord, PreviousWord and GetSpellSuggestion return untyped object lists and take integer
 * arguments.
 */
namespace ZaldaRo.WindowsKeyMapper.Interfaces
{
    using System.Collections.Generic;

    public interface IKeyPatternMatch
    {
        bool StartsWith(string pattern);
        bool EndsWith(string pattern);
        bool Matches(string pattern);
        bool Contains(string pattern);
        List<object> NextWord(string previousWord, int mAX_NEXT_COUNT);
        List<object> PreviousWord(string previousWord, int mAX_NEXT_COUNT);
        List<object> GetSpellSuggestion(string wordInProgress, int v, int maxsizet);
    }
}
