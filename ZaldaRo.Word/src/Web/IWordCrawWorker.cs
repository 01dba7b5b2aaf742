/*
 * Contract for looking up a word asynchronously and listing its synonyms.
 */
using XZen.Blogger.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZaldaRo.Word.Web
{
    public interface IWordCrawWorker
    {
        Task<WordExtractModel> WordSerachAsync(string word);
        List<WordModel> GetSynonyms(string word);
    }
}
