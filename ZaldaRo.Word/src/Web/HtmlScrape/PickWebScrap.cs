/*
 * Scrapes blog posts from a page. HTML is downloaded or supplied and parsed into Document, and
 * then the selectors in Site pick the article nodes and, within each one, its title, author and
 * body. GetNodes is the single dispatcher that turns a Selector into nodes by CSS classes, tag,
 * XPath, attribute or element id; GetNode and ExcludeNode build on it. A page must be loaded with
 * LoadUrl or LoadHtml before calling GetPosts, GetBlog, GetLines or GetArticles, because they read
 * Document. GetPosts drops repeated articles, and GetLines and GetWords return character-filtered
 * text.
 */
using ZaldaRo.Indian.Text;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.Web.Html;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;
using ZaldaRo.Indian;

namespace ZaldaRo.Word.Web.HtmlScrape
{
    public class PickWebScrap : IPickWebScrap
    {
        public string Url { get; set; }
        public string Html { get; set; }
        public SitePattern Site { get; set; }
        private HtmlDocument document;
        public HtmlDocument Document { get => document; set => document = value; }

        /// <summary>
        /// The default includes find articles with the classes post and type-post, and read the
        /// title, author and body from entry-title, tags-links and entry-content, each taking the
        /// first match. The exclude selectors start bare, and GetBody applies the content exclusion
        /// only when its Type is non-empty.
        /// </summary>
        public PickWebScrap()
        {
            Site = new SitePattern();
            Site.Includes = new ExtractOption();
            Site.Includes.Articles = new Selector { Names = "post type-post", Type="css", NthChild=0 };
            Site.Includes.Title = new Selector { Names = "entry-title", Type="css", NthChild=0 };
            Site.Includes.Author = new Selector { Names = "tags-links", Type = "css", NthChild = 0 };
            Site.Includes.Content = new Selector { Names = "entry-content", Type="css", NthChild=0 };

            Site.Excludes = new ExtractOption();
            Site.Excludes.Articles= new Selector();
            Site.Excludes.Author = new Selector();
            Site.Excludes.Content = new Selector();
            Site.Excludes.Title = new Selector();
        }
        /// <summary>
        /// Dispatches on selector.Type. For "css", Names is split on spaces, so "post type-post"
        /// becomes the two class names post and type-post.
        /// </summary>
        public IEnumerable<HtmlNode> GetNodes(HtmlNode start, Selector selector)
        {
            if (selector.Type == "css")
            {
                var nodes = Extractor.GetElementsWithCss(start, selector.Names.Split(' '));
                return nodes;
            }
            else if (selector.Type == "tag")
            {
                var nodes = Extractor.GetNodesbyTag(start, selector.Names);
                return nodes;
            }
            else if (selector.Type == "xpath")
            {
                var nodes = Extractor.GetNodesbyXPath(start, selector.XPath);
                return nodes;

            } else if (selector.Type == "attr") {
                var nodes = Extractor.GetNodesbyAttribute(start, selector.Attribute.Key, selector.Attribute.Value);
                return nodes;
            }
            else
            {
                // Any other Type, including none, is treated as an element id. It is looked up in
                // the whole Document, ignoring start, and the result is wrapped in a one-element
                // array.
                var node = Extractor.GetNodeById(Document, selector.Names);
                return new HtmlNode[] { node };
            }
        }
        /// <summary>
        /// NthChild is a zero-based index into the matches. With NthChild 0, one match is enough;
        /// too few matches or a null list give null.
        /// </summary>
        public HtmlNode GetNode(HtmlNode start, Selector selector)
        {
            var nodes = GetNodes(start, selector);
            if(nodes!=null && nodes.Count() > selector.NthChild)
            {
                return nodes.ElementAt(selector.NthChild);
            }
            return null;
        }

        /// <summary>
        /// Once more than NthChild nodes match, every match is removed, not just the nth. The list
        /// is copied first so that removal does not disturb enumeration. This edits the loaded
        /// Document in place and returns the same start node.
        /// </summary>
        public HtmlNode ExcludeNode(HtmlNode start, Selector selector)
        {
            var nodes = GetNodes(start, selector);
            if (nodes != null && nodes.Count() > selector.NthChild)
            {
                foreach (var node in nodes.ToList())
                    node?.Remove();
            }
            return start;
        }

        public string FetchFromUrl(string url)
        {
            Url = url;
            Html = Extractor.DownloadHtml(Url);
            return Html;
        }
        /// <summary>
        /// Sets Url and Html through FetchFromUrl, then replaces Document.
        /// </summary>
        public HtmlDocument LoadUrl(string url)
        {
            var html = FetchFromUrl(url);
            Document = Extractor.CreateDocumentFromHtml(html);
            return Document;
        }
        /// <summary>
        /// Leaves Url unchanged, so GetBlog, and GetLinks called without a base URL, use whatever
        /// URL was loaded before.
        /// </summary>
        public HtmlDocument LoadHtml(string html)
        {
            Html =html;
            Document = Extractor.CreateDocumentFromHtml(html);
            return Document;
        }

        /// <summary>
        /// Returns an empty list until a document is loaded. An explicit baseurl is passed in place
        /// of Url.
        /// </summary>
        public List<string> GetLinks(string baseurl = null)
        {
            if (Document == null)
                return new List<string>();
            return Extractor.GetLinks(baseurl??Url, Document.DocumentNode);
        }
        
        public virtual string GetTitle(HtmlNode post)
        {
            var title = GetNode(post, Site.Includes.Title);
            if(title!=null)
            {
                return Extractor.GetText(title);
            }
            return "";
        }

        public virtual string GetAuthor(HtmlNode post)
        {
            var auth = GetNode(post, Site.Includes.Author);
            if(auth!=null)
            {
                return Extractor.GetText(auth);
            }
            return "";
        }
        /// <summary>
        /// Removes excluded nodes from the matched body before reading its text. Without a content
        /// match, the text of the whole article is returned.
        /// </summary>
        public virtual string GetBody(HtmlNode post)
        {
            var body = GetNode(post, Site.Includes.Content);
            if(body!=null)
            {
                if (!string.IsNullOrEmpty(Site.Excludes.Content?.Type))
                    body = ExcludeNode(body, Site.Excludes.Content);
                return Extractor.GetText(body);
            }
            return Extractor.GetText(post);
        }
        public virtual IEnumerable<HtmlNode> GetArticles()
        {
            var nodes = GetNodes(Document.DocumentNode, Site.Includes.Articles);
            return nodes;
        }

        /// <summary>
        /// Reads the document's full text, splits it on newlines and filters each line down to
        /// allowed characters. A line with none of those characters becomes an empty string that
        /// stays in the list.
        /// </summary>
        public List<string> GetLines( )
        {
            var lines = new List<string>();
            var words = this.document.DocumentNode.InnerText.Split('\n').ToList();
            words = words.Where(l => l != null).ToList();
            foreach (var sWord in words)
            {
                lines.Add(new string(sWord.Where(x => Speaker.Bengali.IsAllowedChar(x)).ToArray()));
            }
            return lines;
        }
        /// <summary>
        /// A null or empty input falls back to GetLines. Lines are split on space, newline and tab,
        /// and empty pieces are dropped, so "a  b" yields two words.
        /// </summary>
        public List<string> GetWords(List<string> lines)
        {
            List<string> words = new List<string>();
            if (lines == null || !lines.Any())
            {
                lines = GetLines();
            }
            lines.ForEach(line =>
            {
                words.AddRange(line.Split(" \n\t".ToCharArray()).Where(x => !string.IsNullOrEmpty(x)));
            });
            return words;
        }
        /// <summary>
        /// Throws through GetPosts when no document is loaded.
        /// </summary>
        public Blog GetBlog()
        {
            var blog = new Blog();
            blog.url = Url;
            blog.Posts = GetPosts();
            return blog;
        }
        /// <summary>
        /// The body is read before the title and author, so any exclusions that GetBody applies are
        /// already in the document when the other two are read.
        /// </summary>
        public virtual List<Post> GetPosts()
        {
            var posts = new List<Post>();
            var comparer = new Dictionary<string, string>();

            
            if(Document== null)
            {
                throw new Exception("No url, html, document found");
            }
            
            var nodes = GetArticles();
            if (nodes == null)
                return posts;

            foreach (var item in nodes)
            {
                var post = new Post();
                try
                {
                    post.content = GetBody(item);
                    post.title = GetTitle(item);
                    post.author = GetAuthor(item);

                    // Builds the duplicate key from the title, the author and the first ten body
                    // characters, joined by #. Title "A", author "B" and body "Hello world!" give
                    // "A#B#Hello worl"; a later article with the same key is skipped, and the
                    // first one is kept.
                    var ind = post.title + "#" + post.author + "#" + new string(post.content.Take(10).ToArray());
                    {
                        if (!comparer.ContainsKey(ind))
                        {
                            posts.Add(post);
                            comparer[ind] = post.content;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing article is logged and skipped, and the remaining articles are
                    // still processed.
                    System.Diagnostics.Debug.WriteLine("Error in break :" + ex.Message);

                }
                finally
                {

                }
            }

            return posts;
        }
    }
}
