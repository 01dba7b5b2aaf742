/*
 * A dialog that searches replacement words through IWordManager. On load it fills the word and
 * size fields from the input word's akshar count; the search button then fills LikeWordList.
 * Clicking a result button stores its text in SelectedWord and closes the window, and SelectedWord
 * stays null if the window closes another way.
 */
using ZaldaRo.ML.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XZen.Blogger.Models;

namespace ZaldaRo.Dorrira.GUI.Controls
{
	/// <summary>
	/// Interaction logic for IntelligentReplace.xaml
	/// </summary>
	public partial class IntelligentReplace : Window
	{
		IWordManager _manager;
		public ObservableCollection<LikeWord> LikeWordList = [];
		public IntelligentReplace(IWordManager manager, string searchWord)
		{
			// InputWord is set before InitializeComponent, and Window_Loaded reads it later.
			InputWord=searchWord;
			this._manager = manager;
			
			InitializeComponent();
		}
		public string InputWord { get; set; }
		public string SelectedWord { get; set; }
		private async void btnSearch_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				LikeWordList.Clear();
				var accurates = new List<int>() { 1, 2, 3, 4 };
				var sizes = new List<int>() { 2, 3, 4, 5, 6, 7, 8 };
				var word = txtWord.Text;
				var prefix = txtPrefix.Text;
				var suffix = txtSuffix.Text;
				var sizeText = txtSize.Text;
				var givensize=txtWordSize.Text;
				var toRhyme=chkRhyming.IsChecked;
				if (!string.IsNullOrEmpty(sizeText))
					sizes = sizeText.Split(",; ".ToArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();

				// Only an explicit false skips rhyming, so an unset (null) check state takes the
				// rhyme branch. Both branches ask for at most 100 results.
				if (toRhyme==false)
				{
					var list = await _manager.SearchWordsByPrefixSuffixSize("", prefix, suffix,sizes.ToArray(),100);
					list.ForEach(x => LikeWordList.Add(x));
				}
				else
				{
					var list = await _manager.SearchWordsByPrefixSuffixSizeRhyme(word, prefix, suffix,sizes.ToArray(),100);
					list.ForEach(x => LikeWordList.Add(x));
				}
				lstWords.ItemsSource = LikeWordList;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			var btn = sender as Button;
			SelectedWord = btn.Content as string;
			this.Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The akshar count fills both the count field and the size filter, so the first search
			// matches words of the same size.
			txtWordSize.Text = _manager.GetAksharCount(InputWord).ToString();
			txtWord.Text = InputWord;
			txtSize.Text = txtWordSize.Text;
		}

		private void DeepWord_Click(object sender, RoutedEventArgs e)
		{
			var btn = sender as Button;
			SelectedWord = btn.Content as string;
			this.Close();
		}
	}
	
}
