/*
 * Models one suggested word that raises change notification on every property so bound views
 * refresh, plus a comparer that treats words as equal by text alone. A new word gets its creation
 * time as both On and ID, rank 1, and its text length as Size. ForeColor turns the rank into a
 * display brush, and SetRank returns the same object so calls can be chained.
 */
using ZaldaRo.WindowsKeyMapper.Models.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using XZen.Core.Data;

namespace ZaldaRo.Dorrira.Models
{
    public class RankedWord : IRankedWord, INotifyPropertyChanged
    {
        private long _ID { get; set; }
        private int _Rank { get; set; }
        private int _Size { get; set; }
        private string _Word { get; set; }
        private DateTime _On { get; set; }
        private bool _IsSelected { get; set; }
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        public long ID
        {
            get => _ID;
            set
            {
                if (_ID != value)
                {
                    _ID = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        public string Word
        {
            get => _Word;
            set
            {
                if (_Word != value)
                {
                    _Word = value;
                    OnPropertyChanged("Word");
                }
            }
        }
        public int Size
        {
            get => _Size;
            set
            {
                if (_Size != value)
                {
                    _Size = value;
                    OnPropertyChanged("Size");
                }
            }
        }
        public int Rank
        {
            get => _Rank;
            set
            {
                if (_Rank != value)
                {
                    _Rank = value;
                    OnPropertyChanged("Rank");
                }
            }
        }
        public DateTime On
        {
            get => _On;
            set
            {
                if (_On != value)
                {
                    _On = value;
                    OnPropertyChanged("On");
                }
            }
        }
        /// <summary>
        /// word must not be null, because its Length is read. ID comes from the creation tick
        /// count, so two words made in the same tick share an ID, and GetIndex in SelectedWordList
        /// matches on ID as well as text.
        /// </summary>
        public RankedWord(string word)
        {
            this.Word = word;
            On = System.DateTime.Now;
            ID = On.Ticks;
            Rank = 1;
            Size = this.Word.Length;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }
        public RankedWord SetRank(int rank)
        {
            Rank = rank;
            return this;
        }

        public void SetSyllableCount(int count)
        {
            Size = this.Word.Length;
        }

        /// <summary>
        /// Picks a colour by rank bucket: the Ln.Zero and Ln.One cases give red, Ln.Two green,
        /// Ln.Three blue and Ln.Four magenta. Ln.Five through Ln.Nine give dark violet, Ln.Ten
        /// through Ln.Fifteen dark cyan, Ln.Sixteen through Ln.Twenty deep pink, and any other rank
        /// black. The setter does nothing, so the brush changes only through Rank.
        /// </summary>
        public Brush ForeColor
        {
            get
            {
                switch(Rank)
                {
                    case Ln.Zero:
                    case Ln.One:
                        return Brushes.Red;
                    case Ln.Two:
                        return Brushes.Green;
                    case Ln.Three:
                        return Brushes.Blue;
                    case Ln.Four:
                        return Brushes.Magenta;
                    case Ln.Five:
                    case Ln.Six:
                    case Ln.Seven:
                    case Ln.Eight:
                    case Ln.Nine:
                        return Brushes.DarkViolet;
                    case Ln.Ten:
                    case Ln.Eleven:
                    case Ln.Twelve:
                    case Ln.Thirteen:
                    case Ln.Fourteen:
                    case Ln.Fifteen:
                        return Brushes.DarkCyan;
                    case Ln.Sixteen:
                    case Ln.Seventeen:
                    case Ln.Eighteen:
                    case Ln.Nineteen:
                    case Ln.Twenty:
                        return Brushes.DeepPink;
                    default:
                        return Brushes.Black;
                }
            }
            set { }
        }
    }

	/// <summary>
	/// Equality uses only Word, so Distinct with this comparer keeps one entry per text whatever
	/// the ID or rank. A null argument throws, and so does a null Word in GetHashCode.
	/// </summary>
	public class RankWordComparer : IEqualityComparer<RankedWord>
	{
		public static RankWordComparer ToInstance()
		{
			return new RankWordComparer();
		}
		public bool Equals(RankedWord x, RankedWord y)
		{
			return x.Word == y.Word;
		}

		public int GetHashCode(RankedWord obj)
		{
			return obj.Word.GetHashCode();
		}
	}
}
