// Stand-in for the maker's XZen.Blogger.Models (not served): the crawl models this program uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace XZen.Blogger.Models
{
    public enum ExecutionSatus
    {
        New,
        NewLink,
        InProgress,
        Processed,
        Done,
        Dead,
        Error
    }

    public interface IModel
    {
        string FileName { get; }
    }

    /// <summary>A link to fetch: its url, the file name it is stored under and its crawl status.</summary>
    public class FetchModel : IModel
    {
        public string Url { get; set; }
        public string FileName { get; set; }
        public ExecutionSatus Status { get; set; }

        public FetchModel() { }

        public FetchModel(string url)
        {
            Url = url;
            Init();
        }

        /// <summary>The file name is the last segment of the url's path ("index" for the root), or the text itself when it is no url.</summary>
        public void Init()
        {
            Status = ExecutionSatus.New;
            if (Uri.TryCreate(Url, UriKind.Absolute, out Uri uri))
            {
                string last = Uri.UnescapeDataString(uri.Segments.Last()).Trim('/');
                FileName = last.Length > 0 ? last : "index";
            }
            else
            {
                FileName = Url;
            }
        }

        public string GetDomain()
        {
            return Uri.TryCreate(Url, UriKind.Absolute, out Uri uri) ? uri.GetLeftPart(UriPartial.Authority) : "";
        }

        public string GetServerDns()
        {
            return Uri.TryCreate(Url, UriKind.Absolute, out Uri uri) ? uri.Host : "";
        }
    }

    public class ExecutionStatusArgs : EventArgs
    {
        public FetchModel Model { get; set; }
        public string Message { get; set; }
        public Blog Blog { get; set; }
    }

    public class Blog
    {
        public string url { get; set; }
        public List<Post> Posts { get; set; } = new List<Post>();
    }

    public class Post
    {
        public string title { get; set; }
        public string author { get; set; }
        public string content { get; set; }
        public string url { get; set; }
    }

    public class WordModel
    {
        public string Word { get; set; }
        public string Meaning { get; set; }
        public string POS { get; set; }

        public WordModel(string word)
        {
            Word = word;
        }
    }

    public class WordExtractModel
    {
        public string Word { get; set; }
        public List<WordModel> Words { get; set; } = new List<WordModel>();
    }

    /// <summary>A word with its rank, size (akshar count), part of speech and source.</summary>
    public class LikeWord
    {
        public int ID { get; set; }
        public string Word { get; set; }
        public int Rank { get; set; }
        public int Size { get; set; }
        public DateTime On { get; set; } = DateTime.Now;
        public string POS { get; set; }
        public string Source { get; set; }

        public LikeWord(string word)
        {
            Word = word;
        }
    }
}
