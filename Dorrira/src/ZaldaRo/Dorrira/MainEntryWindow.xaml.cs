/*
 * The main window. It creates what the rest of the program runs on: the window registry with its
 * word matcher, the word manager, the suggestion window, the global keyboard hook and the tray
 * icon, and it opens the other windows. The toggle key from the settings (F6 by default) turns
 * Bengali typing on and off for the window in front; the hook hands that window's other keys to
 * the registry, and a key that the hub takes is kept from the window.
 */
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.NET48.Keyboard.GUI;
using Dorrira.NET48.Keyboard.GUI.AI.Story;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using Dorrira.NET48.Keyboard.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using ZaldaRo.Dorrira.GUI;
using ZaldaRo.WindowsKeyMapper;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;

namespace ZaldaRo.Dorrira
{
    /// <summary>
    /// Interaction logic for MainEntryWindow.xaml
    /// </summary>
    public partial class MainEntryWindow : Window
    {
        private readonly string[] args;
        private readonly ContextManager registry;
        private readonly WordSuggestWindow suggestWindow;
        private NotificationMenu notifyMenu;
        private KeyboardWindow keyboard;

        public MainEntryWindow(string[] args)
        {
            InitializeComponent();
            this.args = args;
            registry = new ContextManager { MatchMaker = new JaltanoPatternMatch() };
            Setup.Instance.ContextWindowsRegistry = registry;
            Setup.Instance.LoadWordManager();

            suggestWindow = new WordSuggestWindow { KeyPatternMatch = registry.MatchMaker };
            registry.OnKeyTranslated += (s, key) => registry.CurrentContextWindow?.ConsumeHandledKey(suggestWindow, key);
            registry.WindowActivated += Registry_WindowActivated;

            btnGenAI.IsEnabled = Setup.Instance.IsAISupported();
            btnRegister.IsEnabled = !Setup.Instance.IsRegistered();
            btnTest.IsEnabled = Setup.Instance.IsTestEnabled();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            registry.MainWindowHandle = (uint)new WindowInteropHelper(this).Handle;
            notifyMenu = this.AddNotifyIcon(new System.Windows.Forms.ContextMenuStrip());
            notifyMenu.notifyIcon.Visible = true;
            WindowsHelper.InstallKeyboardHook(OnHookedKey);
            Setup.Instance.LoadState = RunningState.WindowLoaded;
        }

        /// <summary>The toggle key switches typing for the window in front; other keys go to its hub.</summary>
        private void OnHookedKey(HotKeyEventArgument hooked)
        {
            object[] toggle = Setup.Instance.Config.Keyboard_GetToggleKeyArray();
            var modifiers = System.Windows.Forms.Control.ModifierKeys;
            if ((int)hooked.Key == (int)toggle[0] && (bool)toggle[1] == modifiers.HasFlag(System.Windows.Forms.Keys.Control)
                && (bool)toggle[2] == modifiers.HasFlag(System.Windows.Forms.Keys.Alt))
            {
                if (registry.IsAlreadyActivated(hooked.WindowHandle))
                    registry.DeActivateAllKeyboard(hooked.WindowHandle);
                else if (!registry.IsMyOwnWindow(hooked.WindowHandle))
                    registry.Activate(hooked.WindowHandle, UnicodeInfo.Bangla);
                hooked.Handled = true;
                return;
            }
            var current = registry.CurrentContextWindow;
            if (current == null || current.WindowHandle != hooked.WindowHandle)
                return;
            hooked.KeyArgument = current.GetKeyboardStatus(hooked.Key, KeySourceProvider.Native);
            registry.HandleHookedKeyEvent(hooked.KeyArgument);
            if (hooked.KeyArgument.Handled)
                hooked.Handled = true;
            else
                current.ConsumeUnhandledKey(suggestWindow, hooked.KeyArgument);
        }

        private void Registry_WindowActivated(object sender, WindowContext context)
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window is KeyboardWindow keyboard) keyboard.OnWindowContextChanged(sender, context);
                else if (window is BanglaUnicode unicode) unicode.OnWindowContextChanged(sender, context);
                else if (window is IMyWindow mine) mine.OnWindowContextChanged(sender, context);
            }
        }

        public void ShowProgress()
        {
            progressLoad.IsIndeterminate = true;
        }

        public void HideProgress()
        {
            progressLoad.IsIndeterminate = false;
        }

        public void OpenMenuItem_Click(object sender, EventArgs e)
        {
            (keyboard ??= new KeyboardWindow { ContextManager = registry }).Show();
        }

        public void OpenNotepadIconMenuItem_Click(object sender, EventArgs e)
        {
            new NotePad(args).Show();
        }

        public void OpenGenAIIconMenuItem_Click(object sender, EventArgs e)
        {
            if (Setup.Instance.IsAISupported())
                new BookWriterWindow(new BookGenerationConfig { OpenMenu = true }).Show();
        }

        public void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void btnContext_Click(object sender, RoutedEventArgs e) => new ContextWindow("") { Manager = Setup.Instance.WordManager }.ShowDialog();
        private void btnWordContext_Click(object sender, RoutedEventArgs e) => new WordContextWindow("") { Manager = Setup.Instance.WordManager }.ShowDialog();
        private void btnInputBox_Click(object sender, RoutedEventArgs e) => new DorriraInputBox().ShowDialog();
        private void btnSettings_Click(object sender, RoutedEventArgs e) => new SettingWindow().ShowDialog();
        private void btnCommand_Click(object sender, RoutedEventArgs e) => new CommandExecutor().Show();
        private void btnCategoryOption_Click(object sender, RoutedEventArgs e) => new CategoryOptionWindow().ShowDialog();

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (!Setup.Instance.IsRegistered())
                new RegisterWindow().ShowDialog();
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            if (Setup.Instance.IsTestEnabled())
                new TestWindow().Show();
        }

        /// <summary>Releases the hook, the registry, the setup and the tray icon.</summary>
        public void CloseUp()
        {
            WindowsHelper.UninstallKeyboardHook();
            try
            {
                registry.Dispose();
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex);
            }
            Setup.Instance.CloseUp();
            if (notifyMenu != null)
                this.UnSetupMenu(notifyMenu);
            suggestWindow.Close();
        }
    }
}
