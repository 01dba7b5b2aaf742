/*
 * A modal message window. The static Show creates an instance holding the message, writes the
 * message into the notepad control and then blocks in ShowDialog. The message has to be stored
 * before SetMessage runs, because SetMessage clears the document and appends whatever is stored;
 * the parameterless constructor leaves that stored message null. OK and Close only hide the
 * window. Loading registers the window's native handle with the shared context-window registry.
 */
using Dorrira.NET48.Keyboard.Config.UIExtn;
using System;
using System.Windows;
using System.Windows.Interop;

namespace ZaldaRo.Dorrira.GUI
{
	/// <summary>
	/// Interaction logic for DorriraMessageBox.xaml
	/// </summary>
    public partial class DorriraMessageBox : Window
    {
        private string _message;
		public DorriraMessageBox()
		{
			this.InitializeComponent();
		}

        public DorriraMessageBox(string message)
        {
            _message = message;
            this.InitializeComponent();
        }

        public void SetMessage()
        {
            // Clearing first means a second call replaces the shown text instead of adding to it.
            txtNotepad.Document.Blocks.Clear();
            // Appends the message stored by the constructor, which is null when the parameterless
            // constructor was used.
            txtNotepad.AppendTextThreadSafe(_message);
        }

        public static void Show(string message)
        {
            try
            {
                DorriraMessageBox form = new DorriraMessageBox(message);

                form.SetMessage();
                // Blocks until the dialog ends; an exception thrown while creating, filling or
                // showing the window is logged and not rethrown to the caller.
                form.ShowDialog();
            }
            catch (Exception exception)
            {
                XZen.Core.Diagnostic.Console.WriteError(exception);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var handle = new WindowInteropHelper(this).Handle;
                var hwnd = (uint)handle;
                // Add to contextfamily to input control by Current WPF Application 
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily(hwnd);

            }
            catch( Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex);
            }
        }
    }
}
