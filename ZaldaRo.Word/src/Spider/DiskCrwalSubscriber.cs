/*
 * Extends the base subscriber to save crawled blogs to disk and to always log start, stop, write,
 * new-link and link-processed events to Debug. When a processed link carries downloaded posts,
 * those posts are merged into an in-memory cache keyed by blog URL. On a background task, the blog
 * is then written once as a serialized object and once as raw HTML into a repository built from
 * the DiskDb crawl repository and the event's model. PostsToNotepad and Clean are text helpers
 * that flatten posts and filter characters.
 */
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Model;
using XZen.Blogger.Models;
using ZaldaRo.Word.Web.HtmlScrape;
using HtmlAgilityPack;
using ZaldaRo.Indian.Text;
using ZaldaRo.Indian;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;

namespace ZaldaRo.Word.Spider
{
    public class DiskCrwalSubscriber : CrwalSubscriber, ICrwalSubscriber
    {
        private DiskDb db;
        /// <summary>
        /// Hides the base Name, so code holding a CrwalSubscriber reference still reads "Crawl".
        /// </summary>
        public string Name { get; set; } = "Disk";
        public DiskDb Db { get => db; set => db = value; }
        string PostNameTemplate = "blog.json";
        string HtmlNameTemplate ="index.html";
        /// <summary>
        /// Holds merged blogs keyed by blog URL for the subscriber's lifetime; it is read and
        /// written from the background tasks started in OnLinkProcessed.
        /// </summary>
        Dictionary<string, Blog> blogs = new Dictionary<string, Blog>();

        public DiskCrwalSubscriber(DiskDb _db)
        {
            Db = _db;
        }
        /// <summary>
        /// Ignores events whose args are not DownloadedStatusArgs or that carry no posts. The write
        /// runs on a Task that is not awaited, so the handler returns before anything reaches disk,
        /// and any error there is only logged.
        /// </summary>
        public override void OnLinkProcessed(
            object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
            var downloaded = args as DownloadedStatusArgs;
            if (downloaded == null)
                return;
            if (downloaded.Blog.Posts.Count <= 0)
                return;
            Task.Run(() =>
            {
                try
                {
                    Blog blog= null;
                    // A repeated URL appends the new posts to the cached blog, so the stored
                    // object grows across pages of the same blog.
                    if (blogs.ContainsKey(downloaded.Blog.url))
                    {
                        blog = blogs[downloaded.Blog.url];
                        blog.Posts.AddRange(downloaded.Blog.Posts);
                        blogs[downloaded.Blog.url] = blog;
                    } else
                    {                        
                        blogs[downloaded.Blog.url] = downloaded.Blog;
                        blog = downloaded.Blog;
                    }

                    // The file name comes from the event's model, not the blog URL. An existing
                    // file is left untouched, so posts merged after the first write stay only in
                    // memory.
                    var blogName = args.Model.FileName;
                    var queryRepo = new TextRepositoryModel(Db.CrawlRepository, args.Model);
                    if (!queryRepo.DbRepository.FileExist(blogName))
                    {
                        queryRepo.DbRepository.Serialize(blogName, blog);
                    }
                    // Likewise, the page HTML is saved only once per query repository, as
                    // index.html.
                    if (!queryRepo.QueryRepository.FileExist(HtmlNameTemplate))
                    {
                        queryRepo.QueryRepository.WriteContent(HtmlNameTemplate, downloaded.Html, true);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error in break :" + ex.Message);
                    System.Diagnostics.Debug.WriteLine("Missing html");
                  
                }
            });
        }

        /// <summary>
        /// Emits three lines per post: title, then author, then content. An empty list gives an
        /// empty string.
        /// </summary>
        public string PostsToNotepad(List<Post> posts)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var post in posts)
            {
                sb.AppendLine(post.title);
                sb.AppendLine(post.author);
                sb.AppendLine(post.content);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Keeps only the characters that Speaker.Bengali.IsAllowedChar accepts and drops every
        /// other character.
        /// </summary>
        public string Clean(string line)
        {
            return new string(line.Where(x => Speaker.Bengali.IsAllowedChar(x)).ToArray());
        }

        /// <summary>
        /// Unlike the base versions, this override and the ones below always write the summary to
        /// Debug.
        /// </summary>
        public override void OnNewLink(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
        }

        public override void OnStart(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
        }

        public override void OnStop(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
        }

        public override void OnWrite(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
        }
    }
}
