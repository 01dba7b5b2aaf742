using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XZen.Blogger.Models;
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Web;

namespace ZaldaRo.Word
{
    /// <summary>Looks words up in the dictionary that the dictionary crawler saved (_dictionaryWord.txt).</summary>
    public class WordDictionaryCrawler : IWordCrawWorker
    {
        public const string DictionaryFile = "_dictionaryWord.txt";

        public DiskDb Db { get; }
        public string Workspace { get; }

        public WordDictionaryCrawler(string dbPath, string workspace)
        {
            Db = new DiskDb(dbPath);
            Workspace = workspace;
        }

        private Dictionary<string, WordModel> ReadDictionary()
        {
            return Db.DocumentRepository.FileExist(DictionaryFile)
                ? Db.DocumentRepository.Deserialize<Dictionary<string, WordModel>>(DictionaryFile)
                : new Dictionary<string, WordModel>();
        }

        public Task<WordExtractModel> WordSerachAsync(string word)
        {
            var result = new WordExtractModel { Word = word };
            if (ReadDictionary().TryGetValue(word, out var model))
                result.Words.Add(model);
            return Task.FromResult(result);
        }

        /// <summary>The dictionary's words that the word's meaning names.</summary>
        public List<WordModel> GetSynonyms(string word)
        {
            var dictionary = ReadDictionary();
            if (!dictionary.TryGetValue(word, out var model) || string.IsNullOrEmpty(model.Meaning))
                return new List<WordModel>();
            return model.Meaning.Split(" ,;।\n\t".ToCharArray())
                .Where(w => w != word && dictionary.ContainsKey(w))
                .Distinct().Select(w => dictionary[w]).ToList();
        }
    }
}
