/*
 * Exposes a DiskDb and a WordBreaker as settable properties for implementers.
 */
using ZaldaRo.Word;
using ZaldaRo.Word.IO;

namespace ZaldaRo.ML.Data
{
    public interface IWordBreaker
    {
        DiskDb Disk
        {
            get;
            set;
        }

        WordBreaker Breaker
        {
            get;
            set;
        }
    }


}
