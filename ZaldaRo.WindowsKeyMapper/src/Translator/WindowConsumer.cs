using System.Threading.Tasks;
using System.Windows.Forms;
using ZaldaRo.WindowsKeyMapper.IO;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
    /// <summary>
    /// Puts translated keys into the target window with Windows Forms SendKeys, whose notation the
    /// key table uses ("{BACKSPACE}" deletes the previous character). SendKeys sends to the window
    /// in front, so the target window is brought there first (user32, on Windows only).
    /// </summary>
    public class WindowConsumer : IVirtualKeyConsumer
    {
        /// <summary>Where the keys go; SendKeys by default.</summary>
        public System.Action<string> Send { get; set; } = keys => SendKeys.SendWait(keys);

        /// <summary>Plain text, with the characters that SendKeys treats as commands escaped.</summary>
        public bool ConsumeText(string englishWords, uint f6Window)
        {
            if (string.IsNullOrEmpty(englishWords)) return false;
            BringToFront(f6Window);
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
            {
                BringToFront(buffer?.TargetWindow ?? 0);
                Send("{BACKSPACE}");
            }
            else if (character.IsPrintable())
                return ConsumeText(character.ToCharacter(), buffer?.TargetWindow ?? 0);
            else
                return false;
            return true;
        }

        private static void BringToFront(uint window)
        {
            var handle = new System.IntPtr(window);
            if (window != 0 && System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && NativeMethods.GetForegroundWindow() != handle)
                NativeMethods.SetForegroundWindow(handle);
        }
    }
}
