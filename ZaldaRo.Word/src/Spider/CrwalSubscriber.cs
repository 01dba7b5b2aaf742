/*
 * Provides a base crawl subscriber whose virtual event handlers each turn the sender and status
 * args into a one-line URL/Status/Message summary, plus two retry helpers. Every handler goes
 * through ToString, which takes the model from the sender, then from the args, then from a
 * placeholder. Subclasses such as the disk subscriber override individual events, and ParseModel
 * can be overridden to return a parsed model instead of the raw HTML. While nodebug stays true,
 * the base handlers build the message but write nothing.
 */
using ZaldaRo.Indian.Text;
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Model;
using XZen.Blogger.Models;
using HtmlAgilityPack;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using ZaldaRo.Word.Web;
using System.Threading.Tasks;
using ZaldaRo.Indian;

namespace ZaldaRo.Word.Spider
{
    public class CrwalSubscriber : ICrwalSubscriber
    {
        /// <summary>
        /// Gates output for every base handler. As set here it is true, so the base handlers
        /// produce no Debug output.
        /// </summary>
        bool nodebug = true;

        public string Name { get; set; } = "Crawl";
        /// <summary>
        /// Defaults to a no-op delegate, so callers can invoke it without a null check.
        /// </summary>
        public Action<string> WriteLine { get; set; } = (line) => { };
       

        /// <summary>
        /// Chooses the model in this order: the sender if it is a FetchModel, else args.Model, else
        /// a new FetchModel with Url "NOURL" set up by Init. That way the summary always has a
        /// model to read; for example, a string sender with a null args.Model yields a line
        /// starting "URL:NOURL".
        /// </summary>
        protected string ToString(object o, ExecutionStatusArgs args)
        {
            var model = o as FetchModel;
            if (model == null)
            {
                model = args.Model;
            }
            if (model == null)
            {
                model = new FetchModel();
                model.Url = "NOURL";
                model.Init();
            }
            return $"URL:{ model.Url} Status:{ model.Status} Message: {args.Message}";
        }

        /// <summary>
        /// Like the other base handlers below, this formats the event and writes it only when
        /// nodebug is false.
        /// </summary>
        public virtual void OnDownload(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if(!nodebug)
            Debug.WriteLine(msg);
        }

        public virtual void OnJobDequeue(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }
        public virtual void OnError(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnJobQueue(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnLinkProcessed(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnNewLink(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnStart(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnStop(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnWrite(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        /// <summary>
        /// Runs act up to max times and stops at the first call that does not throw. After a
        /// failure it waits 1000 ms times the attempts left, so with max = 3 the waits are 2 s, 1
        /// s, then 0 s. Exceptions are written to Debug and never rethrown. The result is 0
        /// whenever max starts at 1 or more, whether act succeeded or not; if max starts below 1,
        /// it is returned unchanged.
        /// </summary>
        public int ReTry(Action act, int max = 3)
        {
            while (max > 0)
            {
                max--;
                try
                {
                    act();
                    // Setting the counter to zero is what ends the loop on success.
                    max = 0;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Found error in rerty : " + ex.Message);
                    Task.Delay(1000 * max).Wait();
                }
            }
            return max;
        }

        /// <summary>
        /// Runs the same loop as ReTry on a thread-pool task. The returned task completes normally
        /// even when every attempt fails, because errors are only logged, and the blocking delays
        /// hold that pool thread.
        /// </summary>
        public Task ReTryAsync(Action act, int max = 3)
        {
            var task = Task.Run(() =>
            {
                while (max > 0)
                {
                    max--;
                    try
                    {
                        act();
                        max = 0;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("Error in retry :" + ex.Message);
                        Task.Delay(1000 * max).Wait();
                    }
                }
            });
            return task;
        }

        public virtual void OnScanComplete(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        public virtual void OnBatchComplete(object o, ExecutionStatusArgs args)
        {
            var msg = ToString(o, args);
            if (!nodebug)
                Debug.WriteLine(msg);
        }

        /// <summary>
        /// Passes the HTML back untouched; overriding subclasses return their own model.
        /// </summary>
        public virtual object ParseModel(string html)
        {
            return html;
        }
    }
}
