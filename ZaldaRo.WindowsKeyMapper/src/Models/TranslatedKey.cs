/*
 * Collects what one source keystroke became. TranslatedKeyStrokes holds the translated output and
 * AsIsKeyStrokes the raw input, both as CharacterModel entries that may include backspaces. Each
 * Add call stamps TranslatedTime, and IsTranslated reads that stamp. The two string builders
 * replay a list, letting each backspace entry remove the entry before it.
 */
using ZaldaRo.WindowsKeyMapper.Translator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class TranslatedKey
    {
        public uint TargetWindow { get; set; }
        public bool IsCombinedKey { get; set; } = false;
        public SentState Status { get; set; } = SentState.None;
        public VirtualKeyArgs Source { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _translatedTime = default(DateTime?);
        /// <summary>
        /// The timestamp is set only by the Add methods, so a key built through a constructor with
        /// words still reports IsTranslated false until something is added.
        /// </summary>
        public DateTime? TranslatedTime { get => _translatedTime; set => _translatedTime = value; }
        public List<CharacterModel> TranslatedKeyStrokes { get; set; } = new List<CharacterModel>();
        public List<CharacterModel> AsIsKeyStrokes { get; set; } = new List<CharacterModel>();
        /// <summary>
        /// The constructors add words unchecked; unlike AddTranslatedWord, an empty word is kept.
        /// </summary>
        public TranslatedKey(VirtualKeyArgs key, CharacterModel word)
        {
            Source = key;
            TranslatedKeyStrokes.Add(word);
        }

        public TranslatedKey(VirtualKeyArgs key)
        {
            Source = key;
        }

        public TranslatedKey(VirtualKeyArgs key, CharacterModel[] words)
        {
            Source = key;
            TranslatedKeyStrokes.AddRange(words);
        }

        /// <summary>
        /// Words with empty text are dropped without a timestamp. Either way, the current count is
        /// returned.
        /// </summary>
        public int AddTranslatedWord(CharacterModel word)
        {
            if (word.Akshar.ToCharacter().Length > 0)
            {
                TranslatedKeyStrokes.Add(word);
                TranslatedTime = DateTime.Now;
            }
            return TranslatedKeyStrokes.Count;
        }
        /// <summary>
        /// Always appends a backspace entry, even to an empty list. Its text comes from the
        /// layout's equivalent for Keys.Back.
        /// </summary>
        public int AddBack()
        {
            var word = new CharacterModel()
            {
                KeyCode = Keys.Back,
                Akshar = new Printable(KeyboardLayout.Default.GetKeyEquivalent(Keys.Back))
            };
            TranslatedTime = DateTime.Now;
            TranslatedKeyStrokes.Add(word);
            return TranslatedKeyStrokes.Count;
        }
        public int AddTranslatedWord(string word)
        {
            if (!string.IsNullOrEmpty(word))
            {
                var wordd = new CharacterModel(word)
                {
                    KeyCode = 0
                };
                TranslatedTime = DateTime.Now;
                TranslatedKeyStrokes.Add(wordd);
            }
            return TranslatedKeyStrokes.Count;
        }


        /// <summary>
        /// True once any Add call has stored something.
        /// </summary>
        public bool IsTranslated()
        {
            return TranslatedTime.HasValue;
        }

        /// <summary>
        /// Backspace entries count as content when their text is non-empty.
        /// </summary>
        public bool IsNull()
        {
            return string.Join("", TranslatedKeyStrokes.Select(x => x.Akshar.ToCharacter())).Length <= 0;
        }

        /// <summary>
        /// Replays the strokes: a backspace pops the whole previous entry, which may be several
        /// characters, and extra backspaces on an empty stack are ignored. Example: ক, া,
        /// backspace, ি gives "কি".
        /// </summary>
        public string GetCombinedCharacterString()
        {
            Stack<string> word = new Stack<string>();

            for (int i = 0; i < TranslatedKeyStrokes.Count; i++)
            {
                if (TranslatedKeyStrokes[i].IsBrcketSpace())
                {
                    if (word.Count > 0)
                        word.Pop();
                }
                else
                    word.Push(TranslatedKeyStrokes[i].Akshar.ToCharacter());

            }

            // A Stack enumerates from top to bottom, so Reverse restores typing order.
            var akshar = string.Join("", word.Reverse());
            return akshar;
        }

        /// <summary>
        /// Same replay as GetCombinedCharacterString, but over the raw as-is strokes.
        /// </summary>
        public string GetCharacterString()
        {
            Stack<string> word = new Stack<string>();

            for (int i = 0; i < AsIsKeyStrokes.Count; i++)
            {
                if (AsIsKeyStrokes[i].IsBrcketSpace())
                {
                    if (word.Count > 0)
                        word.Pop();
                }
                else
                    word.Push(AsIsKeyStrokes[i].Akshar.ToCharacter());

            }

            var akshar = string.Join("", word.Reverse());
            return akshar;
        }
    }
}
