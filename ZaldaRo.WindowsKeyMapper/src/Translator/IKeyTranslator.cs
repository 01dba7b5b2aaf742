/*
 * Turns a VirtualKeyArgs event into a TranslatedKey and can clear its output, reporting a boolean.
 */
namespace ZaldaRo.WindowsKeyMapper.Translator
{
    using ZaldaRo.WindowsKeyMapper.Models;

    public interface IKeyTranslator
    {
        bool ClearOutput();
        TranslatedKey Translate(VirtualKeyArgs ev);
    }
}
