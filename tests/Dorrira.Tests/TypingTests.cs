using System.Diagnostics;
using System.Windows.Forms;
using Dorrira.NET48.Keyboard.Models;
using Xunit;
using ZaldaRo.Dorrira;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Models;

namespace Dorrira.Tests
{
    public class TypingTests
    {
        private const uint Notes = 42, Other = 43;

        /// <summary>The registry as MainEntryWindow makes it, over the word manager that Setup builds from the shipped corpus; F6 turned on in Notes.</summary>
        private static ContextManager Registry()
        {
            if (Setup.Instance.Config == null)
                Setup.Instance.Initialization();
            var registry = new ContextManager { MatchMaker = new JaltanoPatternMatch() };
            Setup.Instance.ContextWindowsRegistry = registry;
            Setup.Instance.LoadWordManager();
            registry.RegisteredWindows.Add(new WindowContext { WindowHandle = Notes });
            registry.RegisteredWindows.Add(new WindowContext { WindowHandle = Other });
            registry.Activate(Notes, UnicodeInfo.Bangla);
            return registry;
        }

        private static VirtualKeyArgs Press(ContextManager registry, char c, uint window = Notes, bool ctl = false)
        {
            var key = new VirtualKeyArgs
            {
                Key = char.IsDigit(c) ? Keys.D0 + (c - '0') : c == '^' ? Keys.D6 : c == ':' ? Keys.OemSemicolon : c == ' ' ? Keys.Space
                    : c == '<' ? Keys.Back : c == '\n' ? Keys.Enter : (Keys)char.ToUpper(c),
                Shift = char.IsUpper(c) || c == '^' || c == ':',
                Ctl = ctl,
                WindowHandle = window
            };
            var hub = registry.CurrentContextWindow?.EventHub;
            string before = hub?.GetPreviousLine();
            registry.HandleHookedKeyEvent(key);
            // The hub's timer takes the key from its queue; a key that changes nothing is given 300 ms.
            var watch = Stopwatch.StartNew();
            while (hub != null && hub.GetPreviousLine() == before && watch.ElapsedMilliseconds < 300)
                Application.DoEvents();
            return key;
        }

        private static string Type(ContextManager registry, string latin)
        {
            foreach (char c in latin)
                Press(registry, c);
            return registry.CurrentContextWindow.EventHub.GetPreviousLine();
        }

        [Fact]
        public void TypesBengaliThroughTheAppsPath()
        {
            var registry = Registry();
            Assert.Equal("আমার সোনার বাংলা", Type(registry, "amar sOnar bangla"));
            // The real space is kept from the window: the hub sends its one space.
            Assert.True(Press(registry, ' ').Handled);
            Assert.Equal("আমার সোনার বাংলা বন্ধু পাখি পক্ষ জন্ম চাঁদ দুঃখ কৃষক উৎসব জ্ঞান ",
                Type(registry, "bondhu pakhi pokSh jonmo ca^d du:kh krriShok uTtsob jNGan "));
        }

        [Fact]
        public void BackspaceEnterToggleAndShortcutsStartAfreshOrPass()
        {
            var registry = Registry();
            Assert.Equal("ই কাম", Type(registry, "k<i kal<m"));
            Assert.Equal("হাত", Type(registry, "amar\nhat"));

            Type(registry, "kolom");
            registry.DeActivateAllKeyboard(Notes);
            Assert.False(Press(registry, ' ').Handled);
            registry.Activate(Notes, UnicodeInfo.Bangla);
            Assert.Equal("আমি", Type(registry, "ami"));

            Assert.False(Press(registry, 'c', ctl: true).Handled);
            Assert.False(Press(registry, 'k', Other).Handled);
            Assert.True(Press(registry, 'k').Handled);
            Assert.Equal("আমিক", registry.CurrentContextWindow.EventHub.GetPreviousLine());
        }

        [Fact]
        public void LastSuggestionIsInRange()
        {
            var list = new ZaldaRo.Dorrira.Models.SelectedWordList();
            list.OptionWords.Add(new ZaldaRo.Dorrira.Models.RankedWord("ক"));
            Assert.True(list.HasInRang(0));
        }

        [Fact]
        public void MissingSettingGivesItsDefault()
        {
            if (Setup.Instance.Config == null)
                Setup.Instance.Initialization();
            Assert.Equal(7, Setup.Instance.ReadConfigurationInt("NoSuchSetting", 7));
        }
    }
}
