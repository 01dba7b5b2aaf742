/*
 * Runs two fixed spelling checks against the word manager. For each candidate word, it shows
 * whether AkadamyWordDictionary holds it, both in the output box and on the diagnostic console.
 */
using ZaldaRo.Dorrira;
using ZaldaRo.ML.Data;
using System;
using System.Linq;
using System.Windows;
using XZen.Core;

using Diagnostic = XZen.Core.Diagnostic;
namespace Dorrira.NET48.Keyboard.GUI
{
    /// <summary>
    /// Interaction logic for TestWindow.xaml
    /// </summary>
    public partial class TestWindow : Window
    {
        public TestWindow()
        {
            InitializeComponent();
        }

        private void btnWordTest_Click(object sender, RoutedEventArgs e)
        {
            // The word is hard-coded; the txtWord box is not read.
            string spellWord = "বানলা";

            // The cast needs Setup.Instance.WordManager to be a WordManager, because that type
            // exposes GetSpellCombinationWords and AkadamyWordDictionary.
            var combinations = ((WordManager)Setup.Instance.WordManager).GetSpellCombinationWords(spellWord, 1);
            foreach (var item in combinations)
            {
                string expected = ((WordManager)Setup.Instance.WordManager).AkadamyWordDictionary.Keys.Contains(item.Key) ? "Correct" : "InCorrect";
                Diagnostic.Console.WriteLine(spellWord + " => " + item.Key + " ||  " + expected);
                // The output box is not cleared first, so repeated clicks keep adding lines.
                txtOutput.Text += Environment.NewLine + expected;
            }
        }

        private void btnWordTestSuggest_Click(object sender, RoutedEventArgs e)
        {
            // This handler clears the output box before listing suggestions, and each suggestion's
            // Rank goes only to the console.
            txtOutput.Text = "";
            string spellWord = "সিদুর";
            var combinations = ((WordManager)Setup.Instance.WordManager).GetSpellCombinationWords(spellWord, 1);

            var suggestions = ((WordManager)Setup.Instance.WordManager).GetSpellSuggestion(spellWord, 50, 6);
            foreach (var item in suggestions)
            {
                string expected = ((WordManager)Setup.Instance.WordManager).AkadamyWordDictionary.Keys.Contains(item.Word) ? "Correct" : "InCorrect";
                Diagnostic.Console.WriteLine($"{item.Word} => {item.Rank} ||  {expected}");
                txtOutput.Text += Environment.NewLine + expected;
            }
        }
    }
}
