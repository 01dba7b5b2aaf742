using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Data;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Translator;

namespace ZaldaRo.WindowsKeyMapper.Tests
{
    public class KeyMapperTests
    {
        private static string Type(KeysHub hub, string latin)
        {
            foreach (char c in latin)
            {
                Keys key = char.IsDigit(c) ? Keys.D0 + (c - '0') : c == ' ' ? Keys.Space : c == '<' ? Keys.Back : (Keys)char.ToUpper(c);
                hub.ConsumeKey(new VirtualKeyArgs { Key = key, Shift = char.IsUpper(c) });
            }
            return hub.GetPreviousLine();
        }

        [Fact]
        public void HandledKeysAreReported()
        {
            var hub = new KeysHub();
            Assert.True(hub.ConsumeKey(new VirtualKeyArgs { Key = Keys.K }));
            Assert.False(hub.ConsumeKey(new VirtualKeyArgs { Key = Keys.Space }));
        }

        [Fact]
        public void ReadsLineWordsAndFamily()
        {
            var hub = new KeysHub();
            TranslatedKey last = null;
            hub.OnKeyTranslated += (s, e) => last = e;
            Type(hub, "ami tumi k");
            Assert.Equal("আমি তুমি ক", hub.GetPreviousLine());
            Assert.Equal("তুমি ক", hub.GetLastFewWords(2));
            Assert.Contains("কা", hub.GetFamily(last));
            Assert.Empty(hub.GetFamily(null));
            Assert.Equal("আমি তুমি ক", hub.ConsumeNewline().First());
            Assert.Equal("", hub.GetPreviousLine());
            hub.ConsumeText("কলম");
            Assert.Equal("কলম", hub.GetPreviousLine());
        }

        [Fact]
        public void ReadsLayoutAndKeyTable()
        {
            Assert.ThrowsAny<System.Exception>(() => new AvroKeyboardLayout { AVRO_LAYOUT_FILE_1 = "missing.json" }.Fill());
            var layout = new AvroKeyboardLayout();
            layout.Fill();
            Assert.Equal("ক", layout.GetConfiguredKey(new VirtualKeyArgs { Key = Keys.K }).Translation.ToCharacter());
            Assert.Equal("ট", layout.GetMappedKey(Keys.T, true).ToCharacter());
            Assert.Null(layout.GetConfiguredKey(new VirtualKeyArgs { Key = Keys.F1 }));
            Assert.Equal("ং", layout.GetJuktoByDefinedCombination(new[] { "n", "g" }).ToCharacter());
            Assert.False(layout.GetJuktoByDefinedCombination(new[] { "q" }).IsSuccess());
            Assert.Equal("খ", layout.GetHEquivalent("ক").ToCharacter());
            Assert.True(layout.IsVowel("আ"));
            Assert.True(layout.IsConsonant("ক"));
            Assert.True(layout.IsKarMatra("ি"));
            Assert.All(layout.Keyboard.SingleKeyMap, k => Assert.True(k.Key.Name.StartsWith("key") && k.Key.Alt == false));

            Assert.True(HookedKeysTable.IsConfigured(Keys.A));
            Assert.True(HookedKeysTable.IsConfigured(Keys.D5));
            Assert.True(HookedKeysTable.IsConfigured(Keys.Escape));
            Assert.False(HookedKeysTable.IsConfigured(Keys.F1));
            Assert.True(HookedKeysTable.IsControl(Keys.F6));
            Assert.False(HookedKeysTable.IsControl(Keys.A));
            Assert.Contains(Keys.F6, HookedKeysTable.HotKeys);
            Assert.Equal("{BACKSPACE}", HookedKeysTable.ToStringEquivalent(Keys.Back));
        }

        [Fact]
        public void RegistryKeepsWindowsAndHandsOnItsMatcher()
        {
            var registry = new ContextManager { MainWindowHandle = 1, MatchMaker = new StringKeyPatternMatch("কমল") };
            Assert.True(registry.IsMyOwnWindow(1));
            Assert.True(registry.AddToMyFamily(7));
            Assert.False(registry.AddToMyFamily(7));
            Assert.True(registry.IsMyOwnWindow(7));

            WindowContext activated = null;
            registry.WindowActivated += (s, e) => activated = e;
            registry.RegisteredWindows.Add(new WindowContext { WindowHandle = 42, WindowTitle = "notes" });
            var current = registry.BringWindowToFront(42, UnicodeInfo.Bangla);
            Assert.Same(current, activated);
            Assert.True(registry.IsAlreadyActivated(42));
            Assert.Equal("কম", Type(current.EventHub, "km"));

            registry.DeActivateAllKeyboard(42);
            Assert.False(registry.IsWindowsContextAvailable());
            Assert.False(registry.IsAlreadyActivated(42));
        }
    }
}
