/*
 * Supplies Bengali month names and character groupings. A static table maps lowercase three-letter
 * English month abbreviations to Bengali names for MonthToSafeString. EquivalentSet and its sign
 * and consonant subclasses each hold a named list of code points tagged with a character type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.Indian.Text
{
    public class Barga
    {
        public List<int> CharSet { get; set; }
        public string Name { get; set; }
    }
    public class BengaliWrittenScript : WrittenScript
    {
        public static Dictionary<string, string> MonthTable = null;
        static BengaliWrittenScript()
        {
            // The two lists are paired by index, so they must keep the same order. A shorter
            // Bengali list would throw on bn[i].
            string enarray = "jan,feb,mar,apr,may,jun,jul,aug,sep,oct,nov,dec";
            string bnarray = "জানুয়ারী,ফেবরুয়ারী,মার্চ,এপ্রিল,মে,জুন,জুলাই,আগস্ট,সেপ্টেম্বর,অক্টোবার,নভেম্বর,ডিসেম্বর";
            string[] en = enarray.Split(',');
            string[] bn = bnarray.Split(',');
            MonthTable = new Dictionary<string, string>();
            for (int i = 0; i < en.Length; i++)
            {
                MonthTable[en[i]] = bn[i];
            }
        }
        /// <summary>
        /// Lowercases the input before the lookup, so "JAN" and "Jan" both give the first Bengali
        /// entry. Null, empty or unmatched input, such as a full month name, comes back unchanged.
        /// </summary>
        public override string MonthToSafeString(string month)
        {
            if (string.IsNullOrEmpty(month))
            {
                return month;
            }
            var key = month.ToLower();
            if (!MonthTable.ContainsKey(key))
            {
                return month;
            }
            return MonthTable[key];
        }
    }


    public class EquivalentSet : IEquivalentSet
    {
        public string Name { get; set; }
        public List<int> CharSet { get; set; }
        /// <summary>
        /// Scans CharSet linearly, and CharSet starts empty, so a new set contains nothing until
        /// codes are added.
        /// </summary>
        public bool Contain(int ch)
        {
            var already = CharSet.Any( x => x == ch);
            return already;
        }
        public CharType SetType { get; set; }
        /// <summary>
        /// Every set starts as a vowel set named VowelA. Subclass constructors run after this one
        /// and change only SetType, so their Name stays VowelA unless a caller sets it.
        /// </summary>
        public EquivalentSet()
        {
            CharSet = new List<int>();
            SetType = CharType.vowel;
            Name = "VowelA";
        }        
    }


    public class SignEquivalentSet: EquivalentSet
    {
        public SignEquivalentSet()
        {
            SetType = CharType.sign;
        }
    }
    public class ConsonantEquivalentSet : EquivalentSet
    {
        public ConsonantEquivalentSet()
        {
            SetType = CharType.consonant;
        } 
    }
}
