/*
 * Declares output sinks: text for a window handle, sent directly or as a Task, plus translated
 * keys and single characters.
 */
namespace ZaldaRo.WindowsKeyMapper.Interfaces
{
    using ZaldaRo.WindowsKeyMapper.Models;
    using System.Threading.Tasks;

    public interface IVirtualKeyConsumer
    {
        bool ConsumeText(string englishWords, uint f6Window);
        Task<bool> ConsumeTextAsync(string englishWords, uint f6Window);
        bool ConsumeTranslatedKey(TranslatedKey buffer);
        /// <summary>
        /// buffer defaults to null, so a caller may pass a character on its own.
        /// </summary>
        bool ConsumeCharacter(CharacterModel character, TranslatedKey buffer = null);
    }
}
