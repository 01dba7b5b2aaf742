using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ZaldaRo.Data.Tree
{
    /// <summary>Where a word of the corpus comes from.</summary>
    public enum SourcePattern
    {
        Corpus,
        Northindian
    }

    /// <summary>
    /// The corpus as a word tree, read from and written to one JSON file: each word with its
    /// frequency and the words seen after (N) and before (B) it, and an index of the words with
    /// their source (the spelling dictionary's words are marked Northindian).
    /// </summary>
    public class TreeDocument
    {
        public Dictionary<string, TreeNode> Root { get; set; } = new Dictionary<string, TreeNode>();
        public Dictionary<string, WordEntry> WordIndex { get; set; } = new Dictionary<string, WordEntry>();

        public static TreeDocument Read(string file)
        {
            return JsonConvert.DeserializeObject<TreeDocument>(File.ReadAllText(file));
        }

        public static void Write(TreeDocument document, string file)
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(document));
        }

        public List<TreeWord> GetNextWord(string word) => Neighbours(word, node => node.N);

        public List<TreeWord> GetPreviousWord(string word) => Neighbours(word, node => node.B);

        private List<TreeWord> Neighbours(string word, System.Func<TreeNode, Dictionary<string, int>> side)
        {
            if (word == null || !Root.TryGetValue(word, out var node))
                return new List<TreeWord>();
            return side(node).Select(x => new TreeWord { Word = x.Key, Frequency = x.Value }).ToList();
        }
    }

    public class TreeNode
    {
        public int F { get; set; }
        public Dictionary<string, int> N { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, int> B { get; set; } = new Dictionary<string, int>();
    }

    public class WordEntry
    {
        public string K { get; set; }
        public string P { get; set; }
    }

    public class TreeWord
    {
        public string Word { get; set; }
        public int Frequency { get; set; }
    }
}
