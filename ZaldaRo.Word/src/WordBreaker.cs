using ZaldaRo.Word.IO;

namespace ZaldaRo.Word
{
    /// <summary>The word manager's store of words on disk.</summary>
    public class WordBreaker
    {
        public DiskDb Disk { get; set; }

        public WordBreaker(DiskDb disk)
        {
            Disk = disk;
        }
    }
}
