/*
 * Contract for a worker that runs an extractor for a FetchModel and exposes the links, posts,
 * lines and words found.
 */
using XZen.Blogger.Models;
using ZaldaRo.Word.Web.HtmlScrape;
using System.Collections.Generic;

namespace ZaldaRo.Word.Web
{
    public interface ICrawWorker
    {
        IPickWebScrap ExecuteExtractor(FetchModel model);
        List<string> GetLinks();
        List<Post> GetPosts();
        List<string> GetLines();
        List<string> GetWords();
    }
}
