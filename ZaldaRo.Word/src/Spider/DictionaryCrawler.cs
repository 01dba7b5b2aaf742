/*
 * Crawls a dictionary site word by word and builds a map from each word to a WordModel. For each
 * downloaded page, SaveLinksForFutureBatch adds the page's words to the map, saves it from time to
 * time and stores the page's blog posts as the entry for the page's file name. It then queues
 * every word that State does not yet hold as a new fetch. Fetch URLs are always built as the
 * domain prefix plus "/bntobn/index/" plus the file name, and Crawl saves the map once more when
 * the base crawl ends.
 */
using ZaldaRo.Word.Web;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Model;
using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;

namespace ZaldaRo.Word.Spider
{
    public class DictionaryCrawler : SiteCrawler
    {
        Dictionary<string, WordModel> words = new Dictionary<string, WordModel>();

        public DictionaryCrawler(CrawlDocument document) : base(document)
        {
        }

        public Dictionary<string, WordModel> Words { get => words; set => words = value; }

        /// <summary>
        /// The final save keeps words added since the last periodic save; the returned count is the
        /// base crawl's own.
        /// </summary>
        public override int Crawl()
        {
            int done = base.Crawl();
            DiskDb.DocumentRepository.Serialize(WordDictionaryCrawler.DictionaryFile, Words);
            return done;
        }

        /// <summary>
        /// With prefix P and file name "abc", the URL becomes P/bntobn/index/abc.
        /// </summary>
        protected override FetchModel BeforeActionToExecute(CrawlContext context, FetchModel model)
        {
            model.Url = context.CurrentScanModel.DomainStartPrefix + "/bntobn/index/" + model.FileName;
            return model;
        }

        protected override int SaveLinksForFutureBatch(CrawlContext context, DownloadedStatusArgs args)
        {
            try
            {
                foreach (var word in args.Words)
                {
                    // Existing keys are left alone, so a meaning already filled in for a word is
                    // not reset.
                    if (!Words.ContainsKey(word))
                    {
                        Words[word] = new WordModel(word);
                    }
                }
                
                // A save happens only when the count lands exactly on a multiple of ten. A jump
                // from 9 to 12 skips it, while a call that adds nothing at 20 saves again.
                if (Words.Count % 10 == 0)
                {
                    DiskDb.DocumentRepository.Serialize(WordDictionaryCrawler.DictionaryFile, Words);
                }
                // Each pass overwrites the same model, so only the last post's content and title
                // remain, with the title stored as POS. The entry replaces any earlier one for
                // this file name.
                if (context.Args.Blog.Posts.Any())
                {
                    var fileName = context.Args.Model.FileName;
                    var model = new WordModel(fileName);
                    foreach (var post in context.Args.Blog.Posts)
                    {
                        model.Meaning = post.content;
                        model.POS = post.title;
                        Words[fileName] = model;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure here is reported as an Error event, and the link queuing below still
                // runs.
                EventBus.Emit(context.Args.Model, ex.Message, ExecutionSatus.Error);
            }

            int added = 0;
            foreach (var word in context.Args.Words)
            {
                var newModel = new FetchModel(word);
                newModel = Validate(context, newModel);
                if (newModel != null)
                {
                    newModel.Url = context.CurrentScanModel.DomainStartPrefix + "/bntobn/index/" + newModel.FileName;
                    // Only links for which AddNewLink returns a positive code are counted; the
                    // method returns how many were queued.
                    var code = State.AddNewLink(newModel);
                    if (code > 0)
                    {
                        EventBus.Emit(newModel, $"New word :{word}", ExecutionSatus.NewLink);
                        added++;
                    }
                }
            }

            return added;
        }

        /// <summary>
        /// Returns null for names State already holds, so callers treat null as "already known".
        /// </summary>
        public override FetchModel Validate(CrawlContext context, FetchModel model)
        {
            if (!State.ExistsLink(model.FileName))
                return model;
            return null;
        }

    }
}
