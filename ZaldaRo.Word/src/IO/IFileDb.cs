/*
 * Contracts for file-based storage. IFileDb exposes a set of repositories, each an IFileRepository
 * rooted at a directory and built with CreateRepository, and sets up folders with InitDbFolder.
 * IFileRepository covers directory and file checks, text reads, writes and appends, and
 * serialization with optional gzip. It also covers writing lines, deleting files, compressing
 * strings to and from files, and Enqueue and Dequeue of IModel items listed by GetItems.
 */
using ZaldaRo.Word.Model;
using XZen.Blogger.Models;
using System.Collections.Generic;


namespace ZaldaRo.Word.IO
{
    public interface IFileDb
    {
        string RepoFolder { get; set; }
        string WordFile { get; set; }

        IFileRepository Repository { get; set; }
        IFileRepository RepoRepository { get; set; }
        IFileRepository DbRepository { get; set; }
        IFileRepository DocumentRepository { get; set; }
        IFileRepository AsisRepository { get; set; }
        IFileRepository PartRepository { get; set; }
        IFileRepository CrawlRepository { get; set; }

        IFileRepository CreateRepository(string root);
        void InitDbFolder(string path = "");
    }



    public interface IFileRepository
    {
        string RootDirectory { get; set; }
        string Provider { get; set; }

        bool DirectoryExists(string directory);

        List<System.IO.DirectoryInfo> GetFolders();
        List<System.IO.FileInfo> GetFiles();

        /// <summary>
        /// Returns a repository, so calls can be chained.
        /// </summary>
        IFileRepository EnsureDirectoryExist(string directory);
        string GetFullFileName(string fileName);
        bool FileExist(string fileName);

        string ReadContent(string fileName);
        string WriteContent(string fileName, string content, bool overWrite = true);
        string AppendContent(string fileName, string content);

        T Deserialize<T>(string fileName, bool gzip = false);
        int Serialize(string fileName, object obj,bool gzip = false);
        string WriteStream(string fileName, List<string> lines);

        string DeleteFile(string fileName);
        Dictionary<string, IModel> GetItems(bool delayed = false);
        void Enqueue(IModel item);
        void Dequeue(IModel item);

        void CompressStringToFile(string content, string CompressedFileName);
        string DecompressFileToString(string CompressedFileName);
       
    }
}
