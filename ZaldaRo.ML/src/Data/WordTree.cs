using System.Collections.Generic;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Data
{
    /// <summary>A word and the words that follow it, each with the words that follow them.</summary>
    public class WordTree
    {
        public LikeWord Word { get; set; }
        public List<WordTree> NextWords { get; set; } = new List<WordTree>();
    }
}
