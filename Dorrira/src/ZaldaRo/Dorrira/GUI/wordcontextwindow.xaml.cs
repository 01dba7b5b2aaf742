/*
 * Context-menu style word picker. It lists rhyming words from an IWordManager in txtConsole,
 * filtered by the rank set on a slider. The word under the caret is kept in a private field rather
 * than a text box. A double-click closes the dialog with true once a word is held. On load the
 * window registers its native handle with Setup.Instance.ContextWindowsRegistry. Failures in
 * loading and word picking are written to the XZen diagnostic console instead of being raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using XZen.Core.Data;
using ZaldaRo.ML.Data;
using XZen.Blogger.Models;
using XZen.Core.Diagnostic;
using Console = XZen.Core.Diagnostic.Console;

namespace ZaldaRo.Dorrira.GUI
{
    public partial class WordContextWindow : Window
    {
        private IWordManager wordManager;
        /// <summary>
        /// Set by clicks and key presses in the console. It is also writable through SelectedWord,
        /// so a caller can preset it.
        /// </summary>
        private string selectedWord;

        public WordContextWindow(string word)
        {
            InitializeComponent();
            GivenWord = word;
        }

        public string GivenWord { set { txtWord.Text = value; } get { return txtWord.Text; } }
        public string SelectedWord { get => selectedWord; set => selectedWord = value; }
        public IWordManager Manager { get => wordManager; set => wordManager = value; }

        private void btnRhymerAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtConsole.Document.Blocks.Clear();
                txtConsole.AppendTextThreadSafe("Started search rhyming words");

             
                int size = txtSize.Text.ToInt(); 
                // The slider's double value is truncated toward zero, so 2.9 becomes rank
                // threshold 2.
                int rank = (int)slideRank.Value; 
                string word = txtWord.Text;
                bool useSpace = chkSpaceIncluded.IsChecked ?? false;

                txtConsole.AppendTextThreadSafe(Environment.NewLine);

                var result = Manager.GetRhymingWords(word, size);

                foreach (var item in result)
                {
                    // With a threshold of 2, items ranked 2 or higher are listed as "word =>rank"
                    // and lower ones are omitted.
                    if (item.Rank >= rank)
                        txtConsole.AppendTextThreadSafe(Environment.NewLine + item.Word + " =>" + item.Rank.ToString());
                }

            }
            catch (Exception exe)
            {
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Error in searching rhyming words:" + exe.Message);
            }
            finally
            {
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Ended search rhyming words");

            }
        }
       
        private void txtConsole_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // An empty or null pick leaves the window open.
            if (!string.IsNullOrEmpty(SelectedWord))
            {
                DialogResult = true;
                Hide();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window's native handle only exists once it is loaded, which is why
                // registration happens here. It is narrowed to int and then to uint for the
                // registry call.
                uint myWindowHandle = (uint)(int)new System.Windows.Interop.WindowInteropHelper(this).Handle;
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily(myWindowHandle);
            }
            catch (Exception exe)
            {
                // A failed registration is logged, and the window still opens.
                Console.WriteError(exe, true);
            } 
        }

        private void txtConsole_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                var word = txtConsole.GetCurrentWord();
                selectedWord = word;
            }
            catch (Exception exe)
            {
                Console.WriteError(exe, true);
            }
        }

        private void txtConsole_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        private void txtConsole_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Ignores the mouse-up of a double-click's second press, so the word picked by the
                // first press is the one the double-click accepts.
                if (e.ClickCount < 2)
                {
                    string word = txtConsole.GetCurrentWord();
                    selectedWord = word;
                }
            }
            catch (Exception exe)
            {
                Console.WriteError(exe, true);
            }
        }

        private void slideRank_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
    }
}
