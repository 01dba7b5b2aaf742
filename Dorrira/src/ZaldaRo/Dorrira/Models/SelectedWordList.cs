/*
 * Keeps the suggested words shown to the user and which one is chosen. Setting SelectedIndex calls
 * Select, which clears IsSelected on every option, marks the option at the index and updates
 * SelectedWord, each raising PropertyChanged for binding. Increment and Decrement move only the
 * backing index, so callers follow them with Select to update the words. SimpleList comes from the
 * constructor and is kept apart from OptionWords.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using ZaldaRo.ML.Data;
using ZaldaRo.Word.Config;
using XZen.Core.Diagnostic;

namespace ZaldaRo.Dorrira.Models
{
	public class SelectedWordList : INotifyPropertyChanged
	{
		private RankedWord selectedWord;
		private int selectedIndex { get; set; }
		private RangeEnabledObservableCollection<RankedWord> options = new RangeEnabledObservableCollection<RankedWord>();
		private List<RankedWord> _simpleList = new List<RankedWord>();

		public SelectedWordList(List<RankedWord> simpleList = null)
		{
			if (simpleList == null)
				simpleList = new List<RankedWord>();

			_simpleList = simpleList;
		}

		/// <summary>
		/// Select runs only on a real change. Setting 0 on a fresh list, which is already at 0,
		/// leaves SelectedWord null, so call Select directly in that case.
		/// </summary>
		public int SelectedIndex
		{
			get => selectedIndex;
			set
			{
				if (selectedIndex != value)
				{
					selectedIndex = value;
					Select();
					OnPropertyChanged("SelectedIndex");
				}
			}
		}

		public RankedWord SelectedWord
		{
			get => selectedWord;
			set
			{
				if (selectedWord != value)
				{
					selectedWord = value;
					OnPropertyChanged("SelectedWord");
				}
			}
		}
		public RangeEnabledObservableCollection<RankedWord> OptionWords
		{
			get => options;
			set
			{
				if (options != value)
				{
					options = value;
					OnPropertyChanged("OptionWords");
				}
			}
		}
		/// <summary>
		/// Matches on either the same text or the same ID, and returns -1 for a null word or when
		/// nothing matches.
		/// </summary>
		public int GetIndex(RankedWord word)
		{
			if (word != null)
			{
				var index = OptionWords.ToList().FindIndex(x => x.Word == word.Word || x.ID == word.ID);
				return index;
			}
			else
				return -1;

		}

		public List<RankedWord> SimpleList { get => _simpleList; set => _simpleList = value; }

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// An index out of range, including any index on an empty list, returns null and leaves
		/// SelectedWord and the IsSelected flags unchanged.
		/// </summary>
		public RankedWord Select()
		{
			if (SelectedIndex >= 0 && SelectedIndex < options.Count)
			{
				foreach (var item in options)
				{
					item.IsSelected = false;
				}
				SelectedWord = options[SelectedIndex];
				SelectedWord.IsSelected = true;
				return SelectedWord;
			}

			return null;
		}
		public bool HasInRang(int index)
		{
			if (index >= 0 && index < OptionWords.Count())
				return true;
			else
				return false;
		}

		public int Increment()
		{
			if (selectedIndex < OptionWords.Count() - 1)
			{
				selectedIndex++;
			}

			return selectedIndex;
		}

		public int Decrement()
		{
			if (selectedIndex > 0)
			{
				selectedIndex--;
			}

			return selectedIndex;
		}
	}
}
