/*
 * Describes a word that IKeyConsumer.SendSelection accepts, with its id, text, size, rank,
 * timestamp and selected flag.
 */
namespace ZaldaRo.WindowsKeyMapper.Models.UI
{
    using System;

    public interface IRankedWord
    {
        Boolean IsSelected { get; set; }
        Int64 ID { get; set; }
        String Word { get; set; }
        Int32 Size { get; set; }
        Int32 Rank { get; set; }
        DateTime On { get; set; }
    }
}
