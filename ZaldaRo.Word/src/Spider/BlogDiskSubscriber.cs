/*
 * Handles crawl events, and for downloaded pages does its disk work on a background task. That
 * task saves the page HTML once per crawled model, extracts a blog from the download's context and
 * keeps only posts that have an author. It gives every kept post the page's decoded URL and
 * serializes the blog under the model's file name when any posts remain. All other events are only
 * written to debug output.
 */
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Model;
using XZen.Blogger.Models;
using ZaldaRo.Word.Web.HtmlScrape;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;

namespace ZaldaRo.Word.Spider
{
    public class BlogDiskSubscriber : CrwalSubscriber, ICrwalSubscriber
    {
        private DiskDb db;
        public string Name { get; set; } = "Blog";
        public DiskDb Db { get => db; set => db = value; }
        string PostNameTemplate = "blog.json";
        string HtmlNameTemplate = "index.html";
        Dictionary<string, Blog> blogs = new Dictionary<string, Blog>();
        Dictionary<string, Post> posts = new Dictionary<string, Post>();

        public BlogDiskSubscriber(DiskDb _db):base()
        {
            Db = _db;
        }

        /// <summary>
        /// Only DownloadedStatusArgs get past the type check. The work is queued with Task.Run and
        /// not awaited, so the handler returns before any file is written. Exceptions inside the
        /// task are caught and only logged, so the caller never sees them.
        /// </summary>
        public override void OnLinkProcessed(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
            var downloaded = args as DownloadedStatusArgs;
            if (downloaded == null)
                return;
            
            Task.Run(() =>
            {
                try
                {
                    var blogName = args.Model.FileName;
                    var queryRepo = new TextRepositoryModel(Db.CrawlRepository, args.Model);
                    // The HTML is written only when the file is absent, so crawling the same model
                    // again keeps the first saved copy.
                    if (!queryRepo.QueryRepository.FileExist(HtmlNameTemplate))
                    {
                        queryRepo.QueryRepository.WriteContent(HtmlNameTemplate, downloaded.Html, true);
                    }
                    args.Blog = downloaded.Context.Web.GetBlog();
                    // Posts whose author is null or empty are dropped; for example, three
                    // extracted posts with one blank author leave two.
                    args.Blog.Posts = args.Blog.Posts.Where(x => !string.IsNullOrEmpty(x.author)).ToList();
                    args.Blog.Posts.ForEach(x => {
                        // Every post gets the same value, the page URL with escapes decoded, so
                        // "%20" becomes a space.
                        x.url = WebUtility.UrlDecode(args.Model.Url);
                    });
                    // If the author filter removed every post, nothing is serialized for this
                    // page.
                    if (args.Blog.Posts.Any())
                    {                       
                        db.DocumentRepository.Serialize(blogName, args.Blog);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error in break - BlogDiskSubscriber :" + ex.Message);
                    System.Diagnostics.Debug.WriteLine("Missing htmlprase : " + ex.Message);
                }
            });
        }
    }
}
