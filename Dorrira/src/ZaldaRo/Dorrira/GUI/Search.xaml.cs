/*
 * Hosts a search dialog over an IWordManager: rhyming-word and prefix lookups write their results
 * line by line into the txtConsole rich text box, and the user then picks a word from that output.
 * Clicking or typing in the console copies the word at the caret into txtWith, which SelectedWord
 * reads. A double-click then ends the dialog with true. Manager has to be assigned before any
 * search button is used; if it is null, the resulting exception is caught and shown in the console
 * as an error line.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using XZen.Core.Data;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Data;
using XZen.Blogger.Models;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search : Window
    {         
        /// <summary>
        /// Shared by Manager and btnSearch_Click, so setting Manager also supplies the prefix
        /// search.
        /// </summary>
        private IWordManager wordManager; 
        public Search()
        {
            InitializeComponent();
          
        }

        /// <summary>
        /// Pre-fills the word box so the caller can open the dialog already pointed at a word.
        /// </summary>
        public Search(string word)
        {
            InitializeComponent();
            GivenWord = word;
        }

        public string GivenWord { set { txtWord.Text = value; } get { return txtWord.Text; } }      
        public string SelectedWord { get { return txtWith.Text; } }
        public IWordManager Manager { get => wordManager; set => wordManager = value; }

        /// <summary>
        /// Clears the console first, so each full rhyme search shows only its own output, unlike
        /// the other two buttons, which append.
        /// </summary>
        private void btnRhymerAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtConsole.Document.Blocks.Clear();  
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Started search rhyming words");

                int size = txtSize.Text.ToInt();
                int rank = txtRank.Text.ToInt();
                string word = txtWord.Text;
                string with = txtWith.Text;

                txtConsole.AppendTextThreadSafe(Environment.NewLine);

                // The manager supplies the candidates; this method only filters them by rank for
                // display.
                var result = Manager.GetRhymingWords(word, size);

                foreach (var item in result)
                {
                    // Keeps items whose rank reaches the threshold: with txtRank 3, items ranked 3
                    // or 5 are printed as "word =>3", and an item ranked 2 is dropped.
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
                // Runs after both success and failure, so every search ends with the same closing
                // line.
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Ended search rhyming words");

            }
        }
        /// <summary>
        /// Tests a single pair, the given word against txtWith, and appends the verdict without
        /// clearing earlier output.
        /// </summary>
        private void btnRhyme_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Started search rhyming words");

                int size = txtSize.Text.ToInt();
                int rank = txtRank.Text.ToInt();
                string word= txtWord.Text;
                string with = txtWith.Text;

                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                 
                    int result = Manager.TestRhymingWords(word, with);
                    // Only a positive score counts as a match; zero and negative scores both fall
                    // to the "not Found" branch, with the score still printed.
                    if (result > 0)
                    {
                        txtConsole.AppendTextThreadSafe(Environment.NewLine + " Match Found:" + word + " ranks [" + result.ToString() + "] with " +with);
                        txtConsole.AppendTextThreadSafe(Environment.NewLine);
                }
                    else
                    {
                    txtConsole.AppendTextThreadSafe(Environment.NewLine + " Match not Found:" + word + " ranks [" + result.ToString() + "] with " + with);
                    txtConsole.AppendTextThreadSafe(Environment.NewLine);
                }
            }
            catch (Exception exe)
            {
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Error in searching rhyming words:"+ exe.Message);
            }
            finally
            {
                txtConsole.AppendTextThreadSafe(Environment.NewLine);
                txtConsole.AppendTextThreadSafe("Ended search rhyming words");

            }
        }
        /// <summary>
        /// Only the "prefix" choice does anything; any other position prints just the start and end
        /// lines.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the rhyme handlers, no newline comes first, so this text continues the
                // last line already in the console.
                txtConsole.AppendTextThreadSafe("Started search prefix words");
                string position = cmbPosition.SelectionBoxItem.ToString();
                int size = txtSize.Text.ToInt();
                string text = txtWord.Text; 
                if (position=="prefix")
                {
                    // The result count is fixed at 100 here, not taken from the size box.
                    List<LikeWord> result = wordManager.GetWordByPrefix(text, 100);
                    foreach (var item in result)
                    {
                        txtConsole.AppendTextThreadSafe(Environment.NewLine + item.Word);
                    }
                }
            }
            catch (Exception exe)
            {
                txtConsole.AppendTextThreadSafe("Error in searching prefix words:"+ exe.Message);
            }
            finally
            {
                txtConsole.AppendTextThreadSafe(Environment.NewLine + "Ended search prefix words");

            }
        }

        /// <summary>
        /// Closes only when a word has been picked; with an empty txtWith the double-click does
        /// nothing.
        /// </summary>
        private void txtConsole_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(SelectedWord))
            {
                // Setting DialogResult ends a ShowDialog call with true, and the caller then reads
                // SelectedWord from txtWith.
                DialogResult = true;
                this.Hide();
            }
        } 

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Keyboard navigation in the console updates the picked word just as a single click does.
        /// </summary>
        private void txtConsole_KeyUp(object sender, KeyEventArgs e)
        {
            string word = txtConsole.GetCurrentWord();
            txtWith.Text = word;
        }

        private void txtConsole_SelectionChanged(object sender, RoutedEventArgs e)
        {
            
        }

        private void txtConsole_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A double-click also raises MouseUp; skipping ClickCount 2 keeps the word chosen by
            // the first click for the double-click handler.
            if (e.ClickCount < 2)
            {
                string word = txtConsole.GetCurrentWord();
                txtWith.Text = word;
            }
        }
    }
}
