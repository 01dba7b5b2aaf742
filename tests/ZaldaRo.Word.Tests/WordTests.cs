using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using XZen.Blogger.Models;
using Xunit;
using ZaldaRo.Word;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.Config.Reader;
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Spider;
using ZaldaRo.Word.Web.HtmlScrape;

namespace ZaldaRo.Word.Tests
{
    public class WordTests
    {
        private static string TempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        private static string Post(string articleClass, string titleClass, string authorClass, string contentClass, string title, string author, string content) =>
            $"<div class=\"{articleClass}\"><h1 class=\"{titleClass}\">{title}</h1><span class=\"{authorClass}\">{author}</span><div class=\"{contentClass}\">{content}</div></div>";

        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
        }

        [Fact]
        public void ReadsChangesAndSavesSettings()
        {
            ConfigOption.AppRootPath = TempFolder();
            var config = ConfigOption.Read();
            Assert.Equal(@".\corpus", config.GetSetting("CorpusLocation"));
            Assert.Equal("20", config.GetSetting("NextWordCount"));
            Assert.Equal("<client-id>", config.GetSetting("ClientId"));
            Assert.Equal("", config.GetSetting("DefaultCodeLevelSecret"));
            Assert.Equal("", ConfigOption.defaultCodeLevelSecret);
            Assert.Equal("", config.GetSetting("NoSuchKey"));

            config.SetSetting("Workspace", "poems");
            config.Save();
            Assert.Equal("poems", ConfigOption.Read().GetSetting("Workspace"));
            Assert.Equal("2.0", ConfigOption.GetOptionValue("debug=1;ReleaseVersion=2.0", "releaseversion", "1.0"));
            Assert.Equal("1.0", ConfigOption.GetOptionValue("", "ReleaseVersion", "1.0"));
        }

        [Fact]
        public void ReadsReleaseList()
        {
            DataTable table = new ExcelReader(Path.Combine(AppContext.BaseDirectory, "Data", "releases.xlsx")).ReadDataSet().Tables[0];
            Assert.Equal(2, table.Rows.Count);
            var first = table.Rows[0];
            Assert.Equal("Corpus", first.Field<string>("LinkName"));
            Assert.Equal(new DateTime(2024, 1, 15), first.Field<DateTime?>("ReleaseDate"));
            Assert.Equal(1.2, first.Field<double?>("Version"));
        }

        [Theory]
        [InlineData("sample.wordpress.com", typeof(WordPressWeb), "post type-post", "entry-title", "tags-links", "entry-content")]
        [InlineData("sample.blogspot.com", typeof(BlogSpotWeb), "post", "post-title entry-title", "post-header", "post-body entry-content")]
        [InlineData("gan", typeof(GanPickWeb), "row body-content", "x", "author-name", "post-content noselect")]
        [InlineData("sample.example", typeof(PickWebScrap), "post type-post", "entry-title", "tags-links", "entry-content")]
        public void ScrapesBlogPage(string siteLike, Type pickerType, string article, string title, string author, string content)
        {
            string html = "<html><body>" + Post(article, title, author, content, "বর্ষা", "লেখক", "আকাশ ভরা মেঘ\nনদী ভরা জল")
                + "<a href=\"/next\">পরের</a><a href=\"http://other.example/x\">অন্য</a></body></html>";
            using var site = new LoopbackSite(new Dictionary<string, string> { ["/page"] = html });
            var picker = PickWebFactory.GetWebPicker(siteLike);
            Assert.IsType(pickerType, picker);

            picker.LoadUrl(site.Url + "/page");
            var post = Assert.Single(picker.GetPosts());
            Assert.Equal("লেখক", post.author);
            Assert.Contains("নদী ভরা জল", post.content);
            Assert.Contains(picker.GetLines(), line => line.EndsWith("আকাশ ভরা মেঘ"));
            Assert.Contains("মেঘ", picker.GetWords(null));
            Assert.Equal(new[] { site.Url + "/next", "http://other.example/x" }, picker.GetLinks(null));

            var scan = new ScanModel();
            scan.FillFromUrl(site.Url + "/page");
            Assert.Equal(site.Url, scan.DomainStartPrefix);
            Assert.Equal("127.0.0.1", scan.SiteLike);
        }

        [Fact]
        public void ScanKeepsItsSettingsAndSkipsExcludedText()
        {
            string html = "<html><body>" + Post("post type-post", "entry-title", "tags-links", "entry-content", "বর্ষা", "লেখক", "<p>নদী ভরা জল<span class=\"ad\">বিজ্ঞাপন</span></p>") + "</body></html>";
            using var site = new LoopbackSite(new Dictionary<string, string> { ["/page"] = html });
            var picker = PickWebFactory.GetWebPicker("sample.example");
            picker.Site.Excludes.Content = new Selector { Names = "ad", Type = "css" };
            picker.LoadUrl(site.Url + "/page");
            Assert.DoesNotContain("বিজ্ঞাপন", Assert.Single(picker.GetPosts()).content);

            var document = new CrawlDocument();
            document.Scans.Add(new ScanModel { Url = site.Url + "/page", Language = "en", DomainStartPrefix = site.Url + "/bn" });
            document.FillRelation();
            Assert.Equal("en", document.Scans[0].Language);
            Assert.Equal(site.Url + "/bn", document.Scans[0].DomainStartPrefix);
            Assert.Equal(site.Url + "/page", document.GuessScanPattern(new FetchModel(site.Url + "/page"), "none").Url);

            var watch = System.Diagnostics.Stopwatch.StartNew();
            new CrwalSubscriber().ReTry(() => throw new IOException(), 2);
            Assert.True(watch.ElapsedMilliseconds >= 900);
        }

        private static string Entry(string pos, string meaning) =>
            "<div class=\"post type-post\">\n<h1 class=\"entry-title\">" + pos + "</h1>\n<span class=\"tags-links\">অভিধান</span>\n<div class=\"entry-content\">" + meaning + "</div>\n</div>";

        [Fact]
        public void CrawlsDictionarySiteIntoWords()
        {
            using var site = new LoopbackSite(new Dictionary<string, string>
            {
                ["/bntobn/index/আকাশ"] = Entry("বিশেষ্য", "গগন নভ অম্বর শূন্য ব্যোম"),
                ["/bntobn/index/গগন"] = Entry("বিশেষ্য", "আকাশ নভ")
            });
            var document = new CrawlDocument { BaseDirectory = TempFolder() };
            document.Scans.Add(new ScanModel { Url = site.Url + "/bntobn/index/আকাশ", DomainStartPrefix = site.Url });
            var crawler = new DictionaryCrawler(document);

            Assert.Equal(2, crawler.Crawl());
            Assert.Equal("গগন নভ অম্বর শূন্য ব্যোম", crawler.Words["আকাশ"].Meaning);
            Assert.Equal("বিশেষ্য", crawler.Words["গগন"].POS);
            Assert.True(crawler.DiskDb.DocumentRepository.FileExist("_dictionaryWord.txt"));
            var found = new WordDictionaryCrawler(document.BaseDirectory, "default").WordSerachAsync("ব্যোম").Result;
            Assert.Equal("ব্যোম", Assert.Single(found.Words).Word);
        }

        [Fact]
        public void SavesCrawledBlogToDisk()
        {
            string page(string next) => "<html><body>" + Post("post type-post", "entry-title", "tags-links", "entry-content", "বর্ষা", "লেখক", "নদী ভরা জল") + next + "</body></html>";
            using var site = new LoopbackSite(new Dictionary<string, string> { ["/"] = page("<a href=\"/p2\">পরের</a>"), ["/p2"] = page("") });
            var document = new CrawlDocument { BaseDirectory = TempFolder() };
            document.Scans.Add(new ScanModel { Url = site.Url + "/", DomainStartPrefix = site.Url });
            var crawler = new SiteCrawler(document);
            crawler.EventBus.Subscribers.Add(new DiskCrwalSubscriber(crawler.DiskDb));
            crawler.EventBus.Subscribers.Add(new BlogDiskSubscriber(crawler.DiskDb));

            Assert.Equal(2, crawler.Crawl());
            var siteRepository = crawler.DiskDb.CrawlRepository.EnsureDirectoryExist("127.0.0.1");
            WaitFor(() => siteRepository.FileExist("p2") && crawler.DiskDb.DocumentRepository.FileExist("p2"));
            Assert.Equal("লেখক", siteRepository.Deserialize<Blog>("index").Posts.Single().author);
            Assert.True(siteRepository.EnsureDirectoryExist("pages").EnsureDirectoryExist("p2").FileExist("index.html"));
            Assert.Equal(site.Url + "/p2", crawler.DiskDb.DocumentRepository.Deserialize<Blog>("p2").Posts.Single().url);
        }

        [Fact]
        public void MergesPostsOfOneBlog()
        {
            var db = new DiskDb(TempFolder());
            var subscriber = new DiskCrwalSubscriber(db);
            foreach (var (page, title) in new[] { ("one", "প্রথম"), ("two", "দ্বিতীয়") })
            {
                var blog = new Blog { url = "http://blog.example/", Posts = { new Post { title = title } } };
                subscriber.OnLinkProcessed(null, new DownloadedStatusArgs { Model = new FetchModel("http://blog.example/" + page), Blog = blog, Html = "" });
                WaitFor(() => db.CrawlRepository.EnsureDirectoryExist("blog.example").FileExist(page));
            }
            var stored = db.CrawlRepository.EnsureDirectoryExist("blog.example").Deserialize<Blog>("two");
            Assert.Equal(new[] { "প্রথম", "দ্বিতীয়" }, stored.Posts.Select(p => p.title));
            Assert.Equal(0, new CrwalSubscriber().ReTry(() => throw new InvalidOperationException()));
        }

        [Fact]
        public void StoresAndReadsDocuments()
        {
            var db = new DiskDb(TempFolder());
            var workspace = db.DocumentRepository.EnsureDirectoryExist(DiskDb.Given_DefaultWorkSpaceName);
            workspace.Serialize("words.json", new Dictionary<string, int> { ["আকাশ"] = 3 });
            workspace.Serialize("words.gz", new List<string> { "নদী" }, gzip: true);
            workspace.WriteContent("note.txt", "প্রথম");
            workspace.WriteContent("note.txt", "দ্বিতীয়", overWrite: false);

            var reread = new DiskDb(db.RepoFolder).DocumentRepository.EnsureDirectoryExist("default");
            Assert.Equal(3, reread.Deserialize<Dictionary<string, int>>("words.json")["আকাশ"]);
            Assert.Equal("নদী", reread.Deserialize<List<string>>("words.gz", gzip: true).Single());
            Assert.Equal("প্রথম", reread.ReadContent("note.txt"));
            Assert.Equal(3, reread.GetFiles().Count);
            Assert.Contains(db.DocumentRepository.GetFolders(), f => f.Name == "default");
        }
    }
}
