using System.Threading.Tasks;
using System.Windows.Forms;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
    /// <summary>
    /// Puts translated keys into the window in front with Windows Forms SendKeys, whose notation the
    /// key table uses ("{BACKSPACE}" deletes the previous character).
    /// </summary>
    public class WindowConsumer : IVirtualKeyConsumer
    {
        /// <summary>Where the keys go; SendKeys by default.</summary>
        public System.Action<string> Send { get; set; } = keys => SendKeys.SendWait(keys);

        /// <summary>Plain text, with the characters that SendKeys treats as commands escaped.</summary>
        public bool ConsumeText(string englishWords, uint f6Window)
        {
            if (string.IsNullOrEmpty(englishWords)) return false;
            var escaped = new System.Text.StringBuilder();
            foreach (char c in englishWords)
                escaped.Append("+^%~(){}[]".IndexOf(c) >= 0 ? "{" + c + "}" : c.ToString());
            Send(escaped.ToString());
            return true;
        }

        public Task<bool> ConsumeTextAsync(string englishWords, uint f6Window)
        {
            return Task.FromResult(ConsumeText(englishWords, f6Window));
        }

        public bool ConsumeTranslatedKey(TranslatedKey buffer)
        {
            foreach (var key in buffer.TranslatedKeyStrokes)
                ConsumeCharacter(key, buffer);
            return true;
        }

        public bool ConsumeCharacter(CharacterModel character, TranslatedKey buffer = null)
        {
            if (character.IsBrcketSpace())
                Send("{BACKSPACE}");
            else if (character.IsPrintable())
                return ConsumeText(character.ToCharacter(), buffer?.TargetWindow ?? 0);
            else
                return false;
            return true;
        }
    }
}
