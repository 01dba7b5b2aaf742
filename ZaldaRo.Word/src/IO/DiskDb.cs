using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using XZen.Blogger.Models;

namespace ZaldaRo.Word.IO
{
    /// <summary>
    /// The program's storage on disk: one folder a repository under a base folder (documents hold
    /// the workspaces and their corpus, repo the updates, crawl the crawled pages).
    /// </summary>
    public class DiskDb : IFileDb
    {
        public const string Given_ConfigFile = "config.json";
        public const string Given_DefaultWorkSpaceName = "default";
        public const string Given_CorpusDataFileBin = "corpus.json";

        public string RepoFolder { get; set; }
        public string WordFile { get; set; }

        public IFileRepository Repository { get; set; }
        public IFileRepository RepoRepository { get; set; }
        public IFileRepository DbRepository { get; set; }
        public IFileRepository DocumentRepository { get; set; }
        public IFileRepository AsisRepository { get; set; }
        public IFileRepository PartRepository { get; set; }
        public IFileRepository CrawlRepository { get; set; }

        public DiskDb(string baseFolder)
        {
            InitDbFolder(baseFolder);
        }

        public IFileRepository CreateRepository(string root)
        {
            return new FileRepository(root);
        }

        public void InitDbFolder(string path = "")
        {
            if (!string.IsNullOrEmpty(path))
                RepoFolder = Path.GetFullPath(path);
            Repository = CreateRepository(RepoFolder);
            RepoRepository = Repository.EnsureDirectoryExist("repo");
            DbRepository = Repository.EnsureDirectoryExist("db");
            DocumentRepository = Repository.EnsureDirectoryExist("documents");
            AsisRepository = Repository.EnsureDirectoryExist("asis");
            PartRepository = Repository.EnsureDirectoryExist("parts");
            CrawlRepository = Repository.EnsureDirectoryExist("crawl");
            WordFile = DbRepository.GetFullFileName("words.txt");
        }
    }

    /// <summary>Files of one folder: text, JSON (optionally gzipped) and a queue of models kept in memory.</summary>
    public class FileRepository : IFileRepository
    {
        private readonly Dictionary<string, IModel> items = new Dictionary<string, IModel>();

        public string RootDirectory { get; set; }
        public string Provider { get; set; } = "disk";

        public FileRepository(string root)
        {
            RootDirectory = root;
            Directory.CreateDirectory(root);
        }

        public bool DirectoryExists(string directory) => Directory.Exists(Path.Combine(RootDirectory, directory));

        public List<DirectoryInfo> GetFolders() => new DirectoryInfo(RootDirectory).GetDirectories().ToList();

        public List<FileInfo> GetFiles() => new DirectoryInfo(RootDirectory).GetFiles().ToList();

        public IFileRepository EnsureDirectoryExist(string directory) => new FileRepository(Path.Combine(RootDirectory, directory));

        public string GetFullFileName(string fileName) => Path.Combine(RootDirectory, fileName);

        public bool FileExist(string fileName) => File.Exists(GetFullFileName(fileName));

        public string ReadContent(string fileName) => File.ReadAllText(GetFullFileName(fileName));

        public string WriteContent(string fileName, string content, bool overWrite = true)
        {
            string file = GetFullFileName(fileName);
            if (overWrite || !File.Exists(file))
                File.WriteAllText(file, content);
            return file;
        }

        public string AppendContent(string fileName, string content)
        {
            string file = GetFullFileName(fileName);
            File.AppendAllText(file, content);
            return file;
        }

        public T Deserialize<T>(string fileName, bool gzip = false)
        {
            string text = gzip ? DecompressFileToString(fileName) : ReadContent(fileName);
            return JsonConvert.DeserializeObject<T>(text);
        }

        public int Serialize(string fileName, object obj, bool gzip = false)
        {
            string text = JsonConvert.SerializeObject(obj, Formatting.Indented);
            if (gzip)
                CompressStringToFile(text, fileName);
            else
                WriteContent(fileName, text);
            return text.Length;
        }

        public string WriteStream(string fileName, List<string> lines)
        {
            string file = GetFullFileName(fileName);
            File.WriteAllLines(file, lines);
            return file;
        }

        public string DeleteFile(string fileName)
        {
            string file = GetFullFileName(fileName);
            File.Delete(file);
            return file;
        }

        public Dictionary<string, IModel> GetItems(bool delayed = false) => new Dictionary<string, IModel>(items);

        public void Enqueue(IModel item) => items[item.FileName] = item;

        public void Dequeue(IModel item) => items.Remove(item.FileName);

        public void CompressStringToFile(string content, string CompressedFileName)
        {
            using (var file = File.Create(GetFullFileName(CompressedFileName)))
            using (var zip = new GZipStream(file, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(content);
                zip.Write(bytes, 0, bytes.Length);
            }
        }

        public string DecompressFileToString(string CompressedFileName)
        {
            using (var file = File.OpenRead(GetFullFileName(CompressedFileName)))
            using (var zip = new GZipStream(file, CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
