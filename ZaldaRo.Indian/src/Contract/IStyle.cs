/*
 * Contract for a syllable style: a name, two swar counts, CountSyllable that splits a word into
 * syllable strings, and yes/no tests that classify a word.
 */
using System.Collections.Generic;

namespace ZaldaRo.Indian.Contract
{
    //think of it as a brittostyle... shoutto britto
    public interface IStyle
    {
        string Name { get; set; }
        int SwarCount { get; set; }
        int EndSwarCount { get; set; }
       
        List<string> CountSyllable(string word);
        bool IsOpenVowel(string word);
        bool IsVowelParticle(string word);
        bool IsCloseVowel(string word);
        bool IsMuktoDal(string word);
        bool IsRuddhoDal(string word);

    }
}
