/*
 * Defines the word service the poem builders depend on. It covers akshar and syllable counts,
 * prefix, suffix and neighbour-word lookups, rhyme tests and searches, random words, paging over
 * the word list, and workspace and config setup. The builders call GetAksharCount for every length
 * check and NextWordFromContext to find candidate next words. The search members return tasks, and
 * most list members take a limit, defaulting to 20 for lookups and 10000 for searches.
 */
using ZaldaRo.Word;
using ZaldaRo.Word.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Data
{
    public interface IWordManager
    {
        bool EnableRandomize();

        bool DisableRandomize();

        string Workspace
        {
            get;
            set;
        }



        bool IsWorkSpaceInitialized(string wspace);

        /// <summary>
        /// Read all the config from json string
        /// </summary>
        void ReadFromConfig(string configJson);

        bool Authenticate(string congigJson);



        /// <summary>
        /// Every akshar total in PlainTextLine and every fixed-size check in the builders goes
        /// through this method, so its counting rule defines line length.
        /// </summary>
        int GetAksharCount(string word);

        int GetSyllableCount(string word);

        List<string> GetSyllable(string word);

        List<LikeWord> GetAllWordsPageByPrefix(string prefix);

        //rhymetools
        List<LikeWord> GetWordByPrefix(string prefix, int take = 20);
        List<LikeWord> GetWordBySuffix(string suffix, int take = 20);
        LikeWord GetWord(string suffix);
        List<LikeWord> GetWordSuggestion(string suffix, int take = 20, int maxAkshar = 5);
        List<LikeWord> GetSpellSuggestion(string word, int take = 20, int maxAkshar = 5);
        List<LikeWord> NextWord(string word, int take = 20);
        List<LikeWord> PreviousWord(string word, int take = 20);


        /// <summary>
        /// Retrieve the all the words
        /// </summary>
        List<LikeWord> GetAllWords();

        /// <summary>
        /// get the words in pagination..
        /// </summary>
        List<LikeWord> GetPageAllWords(int index, int size);


        /// <summary>
        /// Returns a random word
        /// </summary>
        LikeWord GetRandomWord();


        int TestRhymingWords(string word, string withWord);

        LikeWord GetRhymingRankBySuffix(string word);


        /// <summary>
        /// sizes is a params array, so callers may pass any number of sizes or none.
        /// </summary>
        List<LikeWord> GetRhymingWords(string word, params int[] sizes);

        List<LikeWord> GetRhymingWordsFromContext(List<LikeWord> context, string word, params int[] sizes);

        List<LikeWord> GetRhymingWordsWithAccuracy(string word, int[] sizes, int[] accuracy);

        /// <summary>
        /// RubicsBuilder passes its GivenContext and the current word here with take 20 to obtain
        /// candidate following words.
        /// </summary>
        List<LikeWord> NextWordFromContext(List<LikeWord> context, string word, int take = 20);



        /// <summary>
        /// searches the words starting with provided prefix and ending with provided suffix
        /// </summary>
        System.Threading.Tasks.Task<List<LikeWord>> SearchWordsByPrefixSuffix(string word, string prefix, string suffix, int take = 10000);

        System.Threading.Tasks.Task<List<LikeWord>> SearchRandomWordsByPrefixSuffixSize(string prefix, string suffix, int[] sizes, int take = 10000);

        System.Threading.Tasks.Task<List<LikeWord>> SearchWordsByPrefixSuffixSizeRhyme(string word, string prefix, string suffix, int[] sizes, int take = 10000);


        System.Threading.Tasks.Task<WordTree> GetWordTree(string word, int level = 0, int take = 20);





        /// <summary>
        /// searches the words with provided prefix, suffix and sizes
        /// </summary>
        System.Threading.Tasks.Task<List<LikeWord>> SearchWordsByPrefixSuffixSize(string word, string prefix, string suffix, int[] sizes, int take = 10000);
    }
}
