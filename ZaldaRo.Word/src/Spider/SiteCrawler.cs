using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XZen.Blogger.Models;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Model;
using ZaldaRo.Word.Web.HtmlScrape;

namespace ZaldaRo.Word.Spider
{
    /// <summary>
    /// Crawls the scans of a crawl document: from each scan's address it downloads page after page,
    /// hands each page to the subscribers and queues the links that the page gives, until no new link
    /// is left or MaxPages pages are read.
    /// </summary>
    public class SiteCrawler
    {
        public CrawlDocument Document { get; set; }
        public IStateModel State { get; set; } = new MemoryStateModel();
        public DiskDb DiskDb { get; set; }
        public EventBus EventBus { get; } = new EventBus();
        public int MaxPages { get; set; } = 100;

        public SiteCrawler(CrawlDocument document)
        {
            Document = document;
            DiskDb = new DiskDb(document.BaseDirectory ?? Environment.CurrentDirectory);
        }

        public virtual int Crawl()
        {
            int pages = 0;
            foreach (var scan in Document.Scans)
            {
                var web = PickWebFactory.GetWebPicker(scan.SiteLike ?? scan.Url);
                if (scan.Site != null)
                    web.Site = scan.Site;
                var context = new CrawlContext { CurrentScanModel = scan, Web = web };
                var entry = scan.GetEntryPoint();
                EventBus.Emit(entry, "Scan started", ExecutionSatus.New);
                State.AddNewLink(entry);
                while (pages < MaxPages && State.GetNewLinksCount() > 0)
                {
                    foreach (var key in State.GetNewLinks())
                    {
                        if (pages++ >= MaxPages) break;
                        Process(context, State.GetLink(key));
                    }
                }
            }
            EventBus.Emit(null, $"Crawl done: {State.GetLinkDoneCount()} pages", ExecutionSatus.Done);
            return State.GetLinkDoneCount();
        }

        private void Process(CrawlContext context, FetchModel model)
        {
            State.MoveFromNewToInprogress(model);
            try
            {
                model = BeforeActionToExecute(context, model);
                context.Web.LoadUrl(model.Url);
                var args = new DownloadedStatusArgs
                {
                    Model = model,
                    Message = "Downloaded",
                    Html = context.Web.Html,
                    Context = context,
                    Blog = context.Web.GetBlog(),
                    Words = context.Web.GetWords(null)
                };
                context.Args = args;
                SaveLinksForFutureBatch(context, args);
                State.MoveFromInprogressToDone(model);
                EventBus.Emit(model, args.Message, ExecutionSatus.Processed, args);
            }
            catch (Exception ex)
            {
                State.MoveFromInprogressToDead(model);
                EventBus.Emit(model, ex.Message, ExecutionSatus.Error);
            }
        }

        protected virtual FetchModel BeforeActionToExecute(CrawlContext context, FetchModel model)
        {
            return model;
        }

        /// <summary>Queues the page's links on the scan's own site (any site when the scan allows it).</summary>
        protected virtual int SaveLinksForFutureBatch(CrawlContext context, DownloadedStatusArgs args)
        {
            int count = 0;
            foreach (var link in context.Web.GetLinks(args.Model.Url))
            {
                var model = Validate(context, new FetchModel(link));
                if (model != null && State.AddNewLink(model) > 0)
                {
                    EventBus.Emit(model, $"New link: {link}", ExecutionSatus.NewLink);
                    count++;
                }
            }
            return count;
        }

        public virtual FetchModel Validate(CrawlContext context, FetchModel model)
        {
            bool sameSite = model.GetDomain() == context.CurrentScanModel.DomainStartPrefix;
            return (sameSite || context.CurrentScanModel.CrossDomain) && !State.ExistsLink(model.FileName) ? model : null;
        }
    }

    public class CrawlContext
    {
        public ScanModel CurrentScanModel { get; set; }
        public DownloadedStatusArgs Args { get; set; }
        public PickWebScrap Web { get; set; }
    }

    /// <summary>A downloaded page: its html, the words on it and the crawl it belongs to.</summary>
    public class DownloadedStatusArgs : ExecutionStatusArgs
    {
        public string Html { get; set; }
        public CrawlContext Context { get; set; }
        public List<string> Words { get; set; } = new List<string>();
    }

    /// <summary>Hands a crawl's events to its subscribers.</summary>
    public class EventBus
    {
        public List<ICrwalSubscriber> Subscribers { get; } = new List<ICrwalSubscriber>();

        public void Emit(FetchModel model, string message, ExecutionSatus status, ExecutionStatusArgs args = null)
        {
            args = args ?? new ExecutionStatusArgs { Model = model, Message = message };
            foreach (var subscriber in Subscribers.ToList())
            {
                switch (status)
                {
                    case ExecutionSatus.New: subscriber.OnStart(model, args); break;
                    case ExecutionSatus.NewLink: subscriber.OnNewLink(model, args); break;
                    case ExecutionSatus.Processed: subscriber.OnLinkProcessed(model, args); break;
                    case ExecutionSatus.Error: subscriber.OnError(model, args); break;
                    case ExecutionSatus.Done: subscriber.OnScanComplete(model, args); break;
                    default: subscriber.OnWrite(model, args); break;
                }
            }
        }
    }

    /// <summary>Where a crawled page is stored: its site's folder, and a folder of the page's own.</summary>
    public class TextRepositoryModel
    {
        public IFileRepository DbRepository { get; set; }
        public IFileRepository QueryRepository { get; set; }

        public TextRepositoryModel(IFileRepository repository, FetchModel model)
        {
            DbRepository = repository.EnsureDirectoryExist(model.GetServerDns());
            QueryRepository = DbRepository.EnsureDirectoryExist("pages").EnsureDirectoryExist(model.FileName);
        }
    }
}
