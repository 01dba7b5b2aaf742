/*
 * Modal text-entry dialog with a settable title, prefilled with the clipboard's text when it
 * loads. The caller reads InputText after ShowDialog returns true.
 */
using System.Windows;

using Dorrira.NET48.Keyboard.Config.UIExtn;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story
{
    /// <summary>
    /// Interaction logic for InputBoxWindow.xaml
    /// </summary>
    public partial class InputBoxWindow : Window
    {
        /// <summary>
        /// Reads and writes go through richNotepad's GetText and AddText rather than a stored
        /// field, so the value is whatever the editor currently holds.
        /// </summary>
        public string InputText
        {
            get { return richNotepad.GetText(); }
            set { richNotepad.AddText(value); }
        }

        public string DialogTitle
        {
            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        public InputBoxWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clipboard.GetText returns an empty string when the clipboard holds no text, so the
            // editor then starts empty.
            this.InputText = System.Windows.Clipboard.GetText();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog, so no explicit Close call is needed here or
            // on Cancel.
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false; 
        }
    }
}
