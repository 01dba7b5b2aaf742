using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;

namespace ZaldaRo.Word.Model
{
    /// <summary>A crawl's links kept in memory, keyed by their file name: new, in progress, done and dead.</summary>
    public class MemoryStateModel : IStateModel
    {
        private readonly Dictionary<ExecutionSatus, Dictionary<string, FetchModel>> links = new Dictionary<ExecutionSatus, Dictionary<string, FetchModel>>();
        private int doneCount;

        public MemoryStateModel()
        {
            InitDatabase();
        }

        private int Move(FetchModel model, ExecutionSatus from, ExecutionSatus to)
        {
            links[from].Remove(model.FileName);
            model.Status = to;
            links[to][model.FileName] = model;
            return 1;
        }

        public int AddNewLink(FetchModel model)
        {
            if (ExistsLink(model.FileName))
                return 0;
            model.Status = ExecutionSatus.New;
            links[ExecutionSatus.New][model.FileName] = model;
            return 1;
        }

        public int MoveFromNewToInprogress(FetchModel model) => Move(model, ExecutionSatus.New, ExecutionSatus.InProgress);
        public int UpdateLinkInProgress(FetchModel model) => Move(model, ExecutionSatus.InProgress, ExecutionSatus.InProgress);
        public int MoveFromInprogressToDead(FetchModel model) => Move(model, ExecutionSatus.InProgress, ExecutionSatus.Dead);
        public int MoveFromInprogressToDone(FetchModel model)
        {
            IncrementDone();
            return Move(model, ExecutionSatus.InProgress, ExecutionSatus.Done);
        }

        public bool ExistsLink(string key) => links.Values.Any(l => l.ContainsKey(key));
        public int RemoveNewLink(string key) => links[ExecutionSatus.New].Remove(key) ? 1 : 0;

        public int GetNewLinksCount() => links[ExecutionSatus.New].Count;
        public int GetLinksInProgressCount() => links[ExecutionSatus.InProgress].Count;
        public int GetLinkDoneCount() => doneCount;

        public FetchModel GetLink(string key, ExecutionSatus satus = ExecutionSatus.New)
        {
            return links.TryGetValue(satus, out var list) && list.TryGetValue(key, out var model) ? model : null;
        }

        public List<string> GetNewLinks(int take = 20) => links[ExecutionSatus.New].Keys.Take(take).ToList();
        public List<string> GetLinksInProgress(int take = 20) => links[ExecutionSatus.InProgress].Keys.Take(take).ToList();
        public List<string> GetLinksDone(int take = 20) => links[ExecutionSatus.Done].Keys.Take(take).ToList();

        public int IncrementDone() => ++doneCount;
        public int SyncUp() => links.Values.Sum(l => l.Count);

        public void InitDatabase()
        {
            foreach (var status in new[] { ExecutionSatus.New, ExecutionSatus.InProgress, ExecutionSatus.Done, ExecutionSatus.Dead })
                links[status] = new Dictionary<string, FetchModel>();
            doneCount = 0;
        }

        public void Open() { }
        public void Close() { }
    }
}
