/*
 * Declares the receiving side of key handling. Translated keys arrive as TranslatedKey and
 * unhandled ones as VirtualKeyArgs, each with their WindowContext, alongside selection, clearing,
 * hiding and closing.
 */
namespace ZaldaRo.WindowsKeyMapper.Interfaces
{
    using ZaldaRo.WindowsKeyMapper.Controller;
    using ZaldaRo.WindowsKeyMapper.Models;
    using ZaldaRo.WindowsKeyMapper.Models.UI;

    public interface IKeyConsumer
    {
        void HandleHandledKey(WindowContext activeWindow, TranslatedKey e);
            void HandleUnHandledKey(WindowContext activeWindow, VirtualKeyArgs e);
            void SendSelection(IRankedWord word);
        void Clear();
        void HideSuggestWindows();
        void Close();
    }
}
