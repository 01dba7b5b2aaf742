/*
 * Shows a pickable list of every character in a fixed UTF-16 range and delivers the clicked one to
 * whichever other window is the current target. When the window loads, it records its own handle,
 * registers it with the context-window registry and takes the current context window as its first
 * target. Later context changes retarget it through OnWindowContextChanged, unless the change
 * names this window itself. A click always copies the character to the clipboard. It then either
 * sends the character as a translation to the target or, with no target, may close the picker.
 */
using ZaldaRo.Dorrira.Models;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Models;
using XZen.Core.Diagnostic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for BanglaUnicode.xaml
    /// </summary>
    public partial class BanglaUnicode : Window
    {
        /// <summary>
        /// Must be assigned before the window loads; ButtonKey_Click dereferences it without a null
        /// check, and any exception there is caught and logged.
        /// </summary>
        public ContextManager ContextManager { get; set; }
        public UnicodeInfo? SelectedKey { get; set; }
        public uint TargetWindowHandle { get; set; } = 0;
        /// <summary>
        /// Stays 0 until Window_Loaded reads the native handle, because WPF only creates the handle
        /// once the window is shown.
        /// </summary>
        public uint MyHandle { get; set; } = 0;

        public BanglaUnicode()
        {
            InitializeComponent();
        }
        ~BanglaUnicode()
        {
        }
        public void OnWindowContextChanged(object? sender, WindowContext context)
        {
            try
            {
                // Focus moving to this picker also raises a context change, so comparing against
                // MyHandle keeps the picker from targeting itself.
                if (context.WindowHandle != MyHandle)
                {
                    this.TargetWindowHandle = context.WindowHandle;
                }
            }
            catch (Exception e)
            {
                XZen.Core.Diagnostic.Console.WriteError(e, true);
            }
        }

        private void btnFill_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The console is cleared first because FillBangla appends its table, so repeated
                // fills would otherwise stack copies.
                richTextConsole.Document.Blocks.Clear();
                var chars = FillBangla();
                lstChar.ItemsSource = chars;
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex, true);
            }
        }

        private void ButtonKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!ContextManager.IsWindowsContextAvailable())
                {
                    // Only the title warns here; processing continues with the click.
                    this.Title = "Context Window not available.";
                }
                // Get the button that raised the event.
                if (e.Source is Button button)
                {
                    var data = (UnicodeInfo)button.DataContext;
                    this.SelectedKey = data;
                    // Put text that caused to clipboard
                    Clipboard.SetText(data.Character);

                    // A handle of 0 means no target window, so the clipboard copy is the only
                    // delivery.
                    if (TargetWindowHandle == 0)
                    {
                        if (chkCloseOnClick.IsChecked ?? false)
                        {
                            // Setting DialogResult is only valid on a window shown as a dialog, so
                            // it is guarded and Hide covers the modeless case.
                            if (this.IsModal())
                            {
                                this.DialogResult = true;
                            }
                            this.Hide();
                        }
                    }
                    else
                    {
                        // A Space key event serves as the carrier for the injected text.
                        VirtualKeyArgs args = new()
                        {
                            Key = System.Windows.Forms.Keys.Space,
                            WindowHandle = TargetWindowHandle
                        };
                        TranslatedKey translated = new TranslatedKey(args);
                        translated.TargetWindow = TargetWindowHandle;
                        // The selected character becomes the translated word, so the target
                        // receives that character.
                        translated.AddTranslatedWord(data.Character);
                        // If there is no current context window, the null-conditional skips the
                        // hand-off and the clipboard still holds the character.
                        ContextManager.CurrentContextWindow?.EventHub.ConsumeTranslation(translated);
                    }

                }
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex, true);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MyHandle = (uint)new WindowInteropHelper(this).Handle;
                // Registering the picker's handle lets the registry treat it as one of the
                // application's own windows.
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily(MyHandle);
                if (ContextManager is not null)
                {
                    if (ContextManager.CurrentContextWindow is not null)
                    {
                        this.TargetWindowHandle = ContextManager.CurrentContextWindow.WindowHandle;
                        this.Title = "Unicode type for window for : " + ContextManager.CurrentContextWindow.WindowTitle;
                    }
                    else
                    {
                        this.Title = "Unicode type for window for : None";
                    }
                }

                // Reuses the Fill handler so the list is populated as soon as the window opens.
                btnFill_Click(sender, e);
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex, true);
            }
        }
        private List<UnicodeInfo> FillBangla()
        {
            var lst = new List<UnicodeInfo>();

            // Define the range with explicit UTF-16 characters
            string firstCharMin = "ঀ";
            string firstCharMax = "৾";
            // Each bound literal is a single UTF-16 code unit, so its first char gives the numeric
            // end of the range.
            int startCode = (int)firstCharMin[0]; // First character in the range
            int endCode = (int)firstCharMax[0];   // Last character in the range
            // The upper bound is inclusive, so both literal characters appear in the list.
            for (int currentCode = startCode; currentCode <= endCode; currentCode++)
            {
                char current = (char)currentCode;
                string currentChar = current.ToString();

                // Create a UnicodeInfo object and add it to the list
                var unicodeInfo = new UnicodeInfo
                {
                    Character = currentChar,
                    Name = $"char_{current}",
                    IntValue = currentCode,
                    HexaValue = currentCode.ToString("X4") // 4-digit hex representation
                };
                lst.Add(unicodeInfo);
            }
            // The header and the rows use the same field order, giving a readable table in the
            // console.
            this.richTextConsole.AppendText(Environment.NewLine + $"Char        =>[Name],[IntValue],[HexaValue],[Character]");
            foreach (var item in lst)
            {
                this.richTextConsole.AppendText($"{Environment.NewLine}{item.Character}        " +
                   $"=>[{item.Name}],[{item.IntValue}],[{item.HexaValue}],[{item.Character}]");
            }
            return lst;
        }
    }
}
