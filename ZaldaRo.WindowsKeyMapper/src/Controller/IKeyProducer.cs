/*
 * Declares the producing side of key handling. It builds a keyboard snapshot for a key, takes text
 * and translated keys, and passes unhandled and handled keys on to an IKeyConsumer.
 */
namespace ZaldaRo.WindowsKeyMapper.Controller
{
    using ZaldaRo.WindowsKeyMapper.Interfaces;
    using ZaldaRo.WindowsKeyMapper.Models;
    using System.Windows.Forms;

    public interface IKeyProducer
    {
        VirtualKeyArgs GetKeyboardStatus(Keys key, KeySourceProvider source);

        bool ConsumeText(string text, uint f6Window);
        bool ConsumeTranslatedKey(TranslatedKey buffer);
        void ConsumeUnhandledKey(IKeyConsumer consumer, VirtualKeyArgs e);
        void ConsumeHandledKey(IKeyConsumer consumer, TranslatedKey e);
    }
}
