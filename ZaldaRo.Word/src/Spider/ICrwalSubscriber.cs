/*
 * Contract for a crawl listener. Each On* handler has the WriteLogger signature, an object plus
 * ExecutionStatusArgs, so it can be attached wherever that delegate is used. WriteLine receives
 * text output, and ParseModel turns HTML into a model.
 */
using ZaldaRo.Word.Model;
using XZen.Blogger.Models;
using System;

namespace ZaldaRo.Word.Spider
{
    public interface ICrwalSubscriber
    {
        Action<string> WriteLine { get; set; }
        string Name { get; set; }
        object ParseModel(string html);
        void OnWrite(object o, ExecutionStatusArgs args);
        void OnNewLink(object o, ExecutionStatusArgs args);
        void OnDownload(object o, ExecutionStatusArgs args);
        void OnError(object o, ExecutionStatusArgs args);
        void OnLinkProcessed(object o, ExecutionStatusArgs args);
        void OnJobQueue(object o, ExecutionStatusArgs args);

        void OnJobDequeue(object o, ExecutionStatusArgs args);
        void OnStart(object o, ExecutionStatusArgs args);

        void OnStop(object o, ExecutionStatusArgs args);
        void OnScanComplete(object o, ExecutionStatusArgs args);
        void OnBatchComplete(object o, ExecutionStatusArgs args);
    }
}
