using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using HtmlAgilityPack;

namespace ZaldaRo.Word.Web.Html
{
    /// <summary>Downloads pages and picks nodes, links and text out of them.</summary>
    public static class Extractor
    {
        private static readonly HttpClient client = new HttpClient();

        public static string DownloadHtml(string url)
        {
            return client.GetStringAsync(url).GetAwaiter().GetResult();
        }

        public static HtmlDocument CreateDocumentFromHtml(string html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html ?? "");
            return document;
        }

        /// <summary>The nodes under start that carry every one of the given classes.</summary>
        public static IEnumerable<HtmlNode> GetElementsWithCss(HtmlNode start, string[] classes)
        {
            return start.Descendants().Where(n => classes.All(c => n.GetClasses().Contains(c))).ToList();
        }

        public static IEnumerable<HtmlNode> GetNodesbyTag(HtmlNode start, string tag)
        {
            return start.Descendants(tag).ToList();
        }

        public static IEnumerable<HtmlNode> GetNodesbyXPath(HtmlNode start, string xpath)
        {
            return (IEnumerable<HtmlNode>)start.SelectNodes(xpath) ?? new List<HtmlNode>();
        }

        public static IEnumerable<HtmlNode> GetNodesbyAttribute(HtmlNode start, string key, string value)
        {
            return start.Descendants().Where(n => n.GetAttributeValue(key, null) == value).ToList();
        }

        public static HtmlNode GetNodeById(HtmlDocument document, string id)
        {
            return document.GetElementbyId(id);
        }

        /// <summary>The absolute addresses of the links under node, resolved against baseurl.</summary>
        public static List<string> GetLinks(string baseurl, HtmlNode node)
        {
            Uri.TryCreate(baseurl, UriKind.Absolute, out Uri baseUri);
            var links = new List<string>();
            foreach (var anchor in node.Descendants("a"))
            {
                string href = anchor.GetAttributeValue("href", "");
                Uri uri = baseUri != null ? new Uri(baseUri, href) : (Uri.TryCreate(href, UriKind.Absolute, out Uri absolute) ? absolute : null);
                if (href.Length > 0 && uri != null && !links.Contains(uri.AbsoluteUri))
                    links.Add(uri.AbsoluteUri);
            }
            return links;
        }

        public static string GetText(HtmlNode node)
        {
            return HtmlEntity.DeEntitize(node.InnerText).Trim();
        }
    }
}
