/*
 * Looks up rhyming words for a word and lets the user pick one. The caller passes the word to the
 * constructor and must set Manager. Rhyme All lists the manager's results whose rank reaches the
 * slider's minimum, one "word =>rank" per line. Clicking or typing in the list records the word at
 * the caret as SelectedWord. A double click then closes the window with DialogResult true, so the
 * caller can read that word.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZaldaRo.ML.Data;
using XZen.Core.Data;
using ZaldaRo.Word.Config;
using XZen.Core;
using Dorrira.NET48.Keyboard.Config.UIExtn;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for ContextWindow.xaml
    /// </summary>
    public partial class ContextWindow : Window
    {
        /// <summary>
        /// This field is null until the caller sets Manager; Rhyme All then fails into its catch
        /// and prints the error in the list.
        /// </summary>
        IWordManager wordManager = null;
        string selectedWord;
        public ContextWindow(string word)
        {
            InitializeComponent();
            this.GivenWord = word;
        }

        /// <summary>
        /// There is no backing field: the word lives in txtWord, so any edit the user makes there
        /// is what GivenWord returns.
        /// </summary>
        public string GivenWord
        {
            get
            {
                return this.txtWord.Text;
            }
            set
            {
                this.txtWord.Text = value;
            }
        }
        public string SelectedWord
        {
            get
            {
                return this.selectedWord;
            }
            set
            {
                this.selectedWord = value;
            }
        }

        public IWordManager Manager
        {
            get
            {
                return wordManager;
            }
            set
            {
                this.wordManager = value;
            }
        }

        private void btnRhymerAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.txtConsole.Document.Blocks.Clear();
                this.txtConsole.AppendTextThreadSafe("Started search rhyming words");
                int count = this.txtSize.Text.ToInt();
                int min_rank = (int)this.slideRank.Value;
                string word = this.txtWord.Text;
                bool isSpaceIncluded = this.chkSpaceIncluded.IsChecked.GetValueOrDefault();
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                // count comes from the Size box, which the markup sets to 20. With 20 results and
                // a minimum rank of 50, only words ranked 50 or more are printed.
                var results = this.Manager.GetRhymingWords(word, count);
                foreach (var x in results)
                {
                    if (x.Rank >= min_rank)
                        this.txtConsole.AppendTextThreadSafe(Environment.NewLine + x.Word + " =>" + x.Rank);
                }
            }
            catch (Exception ex)
            {
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Error in searching rhyming words:" + ex.Message);
            }
            finally
            {
                // This runs on success and on error, so the list always ends with the closing
                // line.
                this.txtConsole.AppendTextThreadSafe(Environment.NewLine);
                this.txtConsole.AppendTextThreadSafe("Ended search rhyming words");
            }
        }

        private void txtConsole_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            if (!string.IsNullOrEmpty(this.SelectedWord))
            {
                this.DialogResult = true;
                this.Hide();
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void txtConsole_KeyUp(object sender, KeyEventArgs e)
        {
            string word = this.txtConsole.GetCurrentWord();
            this.selectedWord = word;
        }

        private void txtConsole_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void txtConsole_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A double click also raises MouseUp. Skipping ClickCount 2 and above keeps the word
            // picked by the first click for the double-click handler.
            if (e.ClickCount < 2)
            {
                string word = this.txtConsole.GetCurrentWord();
                this.selectedWord = word;
            }
        }

        private void slideRank_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
    }
}
