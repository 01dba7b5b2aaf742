/*
 * Contract for a page scraper over an HtmlAgilityPack document loaded from a URL or raw HTML,
 * yielding a blog, its posts, text lines, words and links for a base URL.
 */
using HtmlAgilityPack;
using XZen.Blogger.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZaldaRo.Word.Web.HtmlScrape
{
    public interface IPickWebScrap
    {
        string FetchFromUrl(string url);
        HtmlDocument Document { get; set; }
        HtmlDocument LoadUrl(string url);
        HtmlDocument LoadHtml(string html);
        Blog GetBlog();
        List<Post> GetPosts();
        List<string> GetLines();
        List<string> GetWords(List<string> lines = null);
        List<string> GetLinks(string baseurl);
    }

   
}
