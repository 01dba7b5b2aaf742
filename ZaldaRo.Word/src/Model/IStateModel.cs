/*
 * Contract for tracking crawl links by key through new, in-progress, done and dead sets. It
 * provides counts, paged key listings that take 20 by default, and Open and Close around use.
 */
using XZen.Blogger.Models;
using System.Collections.Generic;

namespace ZaldaRo.Word.Model
{
    public interface IStateModel
    {
        int AddNewLink(FetchModel model);
        int MoveFromNewToInprogress(FetchModel model);
        int UpdateLinkInProgress(FetchModel model);
        int MoveFromInprogressToDead(FetchModel model);
        int MoveFromInprogressToDone(FetchModel model);
        bool ExistsLink(string key);
        int RemoveNewLink(string key);

        int GetNewLinksCount();
        int GetLinksInProgressCount();
        int GetLinkDoneCount();
        FetchModel GetLink(string key, ExecutionSatus satus = ExecutionSatus.New);
        List<string> GetNewLinks(int take = 20);
        List<string> GetLinksInProgress(int take = 20);
        List<string> GetLinksDone(int take = 20);

        int IncrementDone();
        int SyncUp();

        void InitDatabase();

        void Open();
        void Close();
    }

}
