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
using System.Text;

namespace ZaldaRo.Word.Spider
{
    public class DiskCrwalSubscriber : CrwalSubscriber, ICrwalSubscriber
    {
        private DiskDb db;
        public string Name { get; set; } = "Disk";
        public DiskDb Db { get => db; set => db = value; }
        string PostNameTemplate = "blog.json";
        string HtmlNameTemplate ="index.html";
        Dictionary<string, Blog> blogs = new Dictionary<string, Blog>();

        public DiskCrwalSubscriber(DiskDb _db)
        {
            Db = _db;
        }
        public override void OnLinkProcessed(
            object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            System.Diagnostics.Debug.WriteLine(msg);
            var sargs = args as DownloadedStatusArgs;
            if (sargs == null)
                return;
            if (sargs.Blog.Posts.Count <= 0)
                return;
            _Task.Run(() =>
            {
                try
                {
                    Blog blog= null;
                    if (blogs.ContainsKey(sargs.Blog.url))
                    {
                        blog = blogs[sargs.Blog.url];
                        blog.Posts.AddRange(sargs.Blog.Posts);
                        blogs[sargs.Blog.url] = blog;
                    } else
                    {                        
                        blogs[sargs.Blog.url] = sargs.Blog;
                        blog = sargs.Blog;
                    }

                    var blogName = args.Model.FileName;
                    var queryRepo = new TextRepositoryModel(Db.CrawlRepository, args.Model);
                    if (!queryRepo.DbRepository.FileExist(blogName))
                    {
                        queryRepo.DbRepository.Serialize(blogName, blog);
                    }
                    if (!queryRepo.QueryRepository.FileExist(HtmlNameTemplate))
                    {
                        queryRepo.QueryRepository.WriteContent(HtmlNameTemplate, sargs.Html, true);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error in break :" + ex.Message);
                    System.Diagnostics.Debug.WriteLine("Missing html");
                  
                }
            });
        }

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
        public string Clean(string line)
        {
            var chars = line.ToArray().Where(x => Speaker.Bengali.IsAllowedChar(x)).Select(x => x).ToArray();
            var tcWord = new string(chars);
            return tcWord;
        }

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
