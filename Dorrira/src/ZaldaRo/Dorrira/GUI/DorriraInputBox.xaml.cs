/*
 * A modal dialog that collects text and a language choice. OK copies the notepad control's text
 * into InputString, sets DialogResult to true and hides the window. Close sets DialogResult to
 * false and hides it. When the window loads, it registers its native handle with the shared
 * context-window registry. After ShowDialog returns, callers read SelectedText, which mirrors
 * InputString, and SelectedLanguage.
 */
using Dorrira.NET48.Keyboard.Config.UIExtn;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for DorriraInputBox.xaml
    /// </summary>
    public partial class DorriraInputBox : Window
    {
        public string InputString { get; set; }
        public string SelectedText => InputString;
        /// <summary>
        /// Read from the combo box on each access and lower-cased, so it reflects whatever the
        /// combo shows at the moment it is read, not when OK was pressed.
        /// </summary>
        public string SelectedLanguage => cmbLanguage.Text.ToLower();

        public DorriraInputBox()
        {
            InitializeComponent();

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If GetText throws, the catch logs the error and the dialog stays open with
                // DialogResult unchanged.
                InputString = this.txtNotepad.GetText();
                // DialogResult can only be set on a window opened with ShowDialog; otherwise WPF
                // throws, and the catch logs the error.
                this.DialogResult = true;
                Hide();
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The native handle exists once Loaded fires, and it is narrowed to uint before
                // being registered.
                var handle = new WindowInteropHelper(this).Handle;
                var hwnd = (uint)handle;
                // Add to contextfamily to input control by Current WPF Application 
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily(hwnd);
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex);
            }
        }
    }
}
