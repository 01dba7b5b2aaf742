/*
 * Keeps the state of the word being typed and turns raw key presses into TranslatedKey objects
 * that carry a plain character. Translate maps a virtual key to a character string. AddTranslation
 * records each result in OutboundKeys and grows or trims InProgressPhrase as the keystrokes
 * arrive. Two more strings, ConsonantKeys and VowelKeys, are appended to by the Continue methods
 * and emptied by the Discontinue and Clear methods. GetString replays every recorded keystroke to
 * rebuild the output text, and ClearOutput resets the recorded keys, the phrase and the consonants
 * together but leaves the vowels to ClearMatra.
 */
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
    public class KeyTranslator : IKeyTranslator
    {
        /// <summary>
        /// Every translation passed to AddTranslation, in arrival order. ClearOutput replaces the
        /// list with a new one rather than emptying it, so a reference taken earlier keeps the old
        /// entries.
        /// </summary>
        public List<TranslatedKey> OutboundKeys = new List<TranslatedKey>();

        /// <summary>
        /// Text of the current word: printable keystrokes add a character, and backspace or
        /// bracket-space keystrokes remove the last one. Spaces and the Clear methods reset it to
        /// empty.
        /// </summary>
        public string InProgressPhrase { get; set; } = "";

        /// <summary>
        /// Consonant characters gathered by JuktoContinue. They are emptied by JuktoDiscontinue and
        /// ClearOutput.
        /// </summary>
        public string ConsonantKeys { get; set; } = "";

        /// <summary>
        /// Matra Placeholder
        /// </summary>
        public string VowelKeys { get; set; } = "";

        public KeyTranslator()
        {
        }
        /// <summary>
        /// A space ends the word, so only the phrase is reset; recorded keys and the consonant and
        /// vowel strings stay as they are.
        /// </summary>
        public void ConsumeSpace()
        {
            this.InProgressPhrase = "";
        }

        public bool ConsumeBack()
        {
            // Drops one character through the RemoveLast extension on strings. The method reports
            // true whatever that call does.
            InProgressPhrase = InProgressPhrase.RemoveLast();
            return true;
        }

        public void ConsumeHardBackspace()
        {
            // Same effect as ConsumeBack, but it goes through a character list and the list form
            // of RemoveLast, then joins the list back into a string.
            var arr = InProgressPhrase.ToCharArray().ToList();
            arr = arr.RemoveLast();
            this.InProgressPhrase = string.Join("", arr);
        }

        /// <summary>
        /// Adds translation to the output stream
        /// </summary>
        /// <param name="translation"></param>
        public void AddTranslation(TranslatedKey translation)
        {
            // The key is recorded before its keystrokes are examined, so GetString and
            // ShallContinue see it even if every keystroke is skipped.
            OutboundKeys.Add(translation);
            foreach (var key in translation.TranslatedKeyStrokes)
            {
                // Null entries in the keystroke list are skipped here.
                if (key == null) { continue; }
                if (key.IsSuccess())
                {
                    // A successful printable keystroke is appended even if it is also a backspace
                    // or bracket-space, because this check comes first.
                    if (key.IsPrintable())
                    {
                        InProgressPhrase += key.Akshar.ToCharacter();
                    }
                    else if (key.KeyCode == Keys.Back || key.IsBrcketSpace())
                    {
                        // Hit on back space
                        this.InProgressPhrase = this.InProgressPhrase.RemoveLast();
                    }
                }
                else
                {
                    // Failed keystrokes never add text, but a backspace or bracket-space still
                    // removes the last character. For example, "ka" followed by a failed Back
                    // leaves "k".
                    if (key.KeyCode == Keys.Back || key.IsBrcketSpace())
                    {
                        // Hit on back space
                        this.InProgressPhrase = this.InProgressPhrase.RemoveLast();
                    }
                }
            }
        }

        public string GetString()
        {
            // Keystrokes are pushed as characters and a bracket-space pops the latest one. A
            // bracket-space that arrives while the stack is empty is pushed as its own character.
            // For example, k, a, bracket-space gives stack [k] and the result "k".
            var keys = new Stack<string>();
            foreach (var item in this.OutboundKeys)
            {
                foreach (var k in item.TranslatedKeyStrokes)
                {
                    if (k.IsBrcketSpace() && keys.Count > 0)
                    {
                        keys.Pop();
                    }
                    else
                    {
                        keys.Push(k.Akshar.ToCharacter());
                    }
                }
            }
            // A stack enumerates from the top down, so Reverse restores typing order before
            // joining.
            return string.Join("", keys.Reverse().ToArray());
        }

        /// <summary>
        /// Indicates if there is any consonant present in the buffer or not.
        /// </summary>
        /// <returns></returns>
        protected bool HasConsonantInBuffer()
        {
            // True when the string is non-empty; any character counts.
            return ConsonantKeys.Any();
        }

        /// <summary>
        /// Indicates if there is any vowel present in the buffer or not.
        /// </summary>
        /// <returns></returns>
        protected bool HasVowelInBuffer()
        {
            return VowelKeys.Any();
        }

        /// <summary>
        /// Gets the last key updated in the buffer
        /// </summary>
        /// <returns></returns>
        protected CharacterModel LastKeyInBuffer()
        {
            // An empty phrase yields a blank CharacterModel, not null, so callers can always read
            // the result.
            if (string.IsNullOrEmpty(InProgressPhrase))
            {
                return new CharacterModel();
            }
            var response = new CharacterModel();
            // Only the final character of the phrase is wrapped, never a longer stretch.
            response.Akshar = new Printable(InProgressPhrase.LastOrDefault().ToString() ?? "");
            return response;
        }

        /// <summary>
        /// Discontinue the Matra after a space encountered.
        /// Example "ki " or "ko " will clear the Vowel buffer.
        /// </summary>
        /// <param name="translation"></param>
        public void MatraDiscontinue(TranslatedKey translation)
        {
            // ClearOutput does not touch VowelKeys, so it has to be cleared here on its own.
            VowelKeys = "";
            // This also drops the recorded keys, the phrase and the consonants, so the next key
            // starts a fresh sequence.
            this.ClearOutput();
            translation.Status = SentState.Clear;
        }

        /// <summary>
        /// Discontinue the Joko Kar after a space encountered.
        /// Example "ka " or "kha " will clear the Constant buffer.
        /// </summary>
        /// <param name="translation"></param>
        /// <param name="matra">When set, the source character is added to the vowel buffer.</param>
        public void JuktoDiscontinue(TranslatedKey translation, bool matra = false)
        {
            ConsonantKeys = "";
            this.ClearOutput();
            translation.Status = SentState.Clear;
            if (matra)
            {
                // The append runs after ClearOutput, which leaves VowelKeys alone, so the source
                // character survives and becomes the start of a new vowel run.
                this.VowelKeys = VowelKeys + translation.Source.Character.ToString();
            }
        }

        /// <summary>
        /// Determines if the source buffer shall continue as active buffer or not.
        /// </summary>
        /// <param name="translation"></param>
        /// <returns></returns>
        public bool ShallContinue(TranslatedKey translation)
        {
            // The argument is ignored; the answer depends only on the count of recorded keys. It
            // is true from the second key onward and false after any ClearOutput.
            return this.OutboundKeys.Count > 1;
        }

        /// <summary>
        /// Jukto Kar
        /// </summary>
        /// <param name="translation"></param>
        public void JuktoContinue(TranslatedKey translation)
        {
            // Enqueued marks the key as held for a later combination rather than finished.
            translation.Status = SentState.Enqueued;
            foreach (var key in translation.TranslatedKeyStrokes)
            {
                if (key.IsSuccess())
                {
                    // A successful consonant keystroke adds its output character, while a karmatra
                    // keystroke adds its Letter value. Failed keystrokes add nothing to either
                    // string.
                    if (key.IsConsonant())
                    {
                        ConsonantKeys = ConsonantKeys + key.Akshar.ToCharacter();
                    }
                    else if (key.IsConsonant() || key.IsKarmatra())
                    {
                        VowelKeys = VowelKeys + key.Letter;
                    }
                }
            }
        }
        /// <summary>
        /// Continues the Matra in the vowel buffer.
        /// </summary>
        /// <param name="translation"></param>
        public void MatraContinue(TranslatedKey translation)
        {
            translation.Status = SentState.Enqueued;
            {
                // The raw source character, not a translated one, is added to the vowel string.
                VowelKeys = VowelKeys + translation.Source.Character.ToString();
            }
        }

        public List<string> GetSequenceAsEnglishCharacter()
        {
            // Gives one string per recorded key, taken from the key that produced it, so the list
            // length equals OutboundKeys.Count.
            return OutboundKeys.Select(x => x.Source.GetEnglishCharacterString()).ToList();
        }

        public string GetSourceKeySequenceAsString()
        {
            return string.Join("", GetSequenceAsEnglishCharacter());
        }

        public virtual TranslatedKey Translate(VirtualKeyArgs kargument)
        {
            string cf;

            #region Identify case Arguments
            // Caps Lock and Shift are not combined: either one, or both together, gives upper
            // case. Digits keep their plain value under Shift, so Shift+1 yields "1".
            if (kargument.Caps == true || kargument.Shift == true)
            {
                switch (kargument.Key)
                {
                    case Keys.D1: cf = "1"; break;
                    case Keys.D2: cf = "2"; break;
                    case Keys.D3: cf = "3"; break;
                    case Keys.D4: cf = "4"; break;
                    case Keys.D5: cf = "5"; break;
                    case Keys.D6: cf = "6"; break;
                    case Keys.D7: cf = "7"; break;
                    case Keys.D8: cf = "8"; break;
                    case Keys.D9: cf = "9"; break;
                    case Keys.D0: cf = "0"; break;

                    case Keys.A: cf = "A"; break;
                    case Keys.B: cf = "B"; break;
                    case Keys.C: cf = "C"; break;
                    case Keys.D: cf = "D"; break;
                    case Keys.E: cf = "E"; break;
                    case Keys.F: cf = "F"; break;
                    case Keys.G: cf = "G"; break;
                    case Keys.H: cf = "H"; break;
                    case Keys.I: cf = "I"; break;
                    case Keys.J: cf = "J"; break;
                    case Keys.K: cf = "K"; break;
                    case Keys.L: cf = "L"; break;
                    case Keys.M: cf = "M"; break;
                    case Keys.N: cf = "N"; break;
                    case Keys.O: cf = "O"; break;
                    case Keys.P: cf = "P"; break;
                    case Keys.Q: cf = "Q"; break;
                    case Keys.R: cf = "R"; break;
                    case Keys.S: cf = "S"; break;
                    case Keys.T: cf = "T"; break;
                    case Keys.U: cf = "U"; break;
                    case Keys.V: cf = "V"; break;
                    case Keys.W: cf = "W"; break;
                    case Keys.X: cf = "X"; break;
                    case Keys.Y: cf = "Y"; break;
                    case Keys.Z: cf = "Z"; break;

                    case Keys.Tab: cf = "\t"; break;
                    case Keys.Space: cf = " "; break;

                    // With Caps or Shift active, a key outside this table maps to an empty string.
                    default: cf = ""; break;
                }
            }
            else
            {
                switch (kargument.Key)
                {
                    case Keys.D1: cf = "1"; break;
                    case Keys.D2: cf = "2"; break;
                    case Keys.D3: cf = "3"; break;
                    case Keys.D4: cf = "4"; break;
                    case Keys.D5: cf = "5"; break;
                    case Keys.D6: cf = "6"; break;
                    case Keys.D7: cf = "7"; break;
                    case Keys.D8: cf = "8"; break;
                    case Keys.D9: cf = "9"; break;
                    case Keys.D0: cf = "0"; break;

                    case Keys.A: cf = "a"; break;
                    case Keys.B: cf = "b"; break;
                    case Keys.C: cf = "c"; break;
                    case Keys.D: cf = "d"; break;
                    case Keys.E: cf = "e"; break;
                    case Keys.F: cf = "f"; break;
                    case Keys.G: cf = "g"; break;
                    case Keys.H: cf = "h"; break;
                    case Keys.I: cf = "i"; break;
                    case Keys.J: cf = "j"; break;
                    case Keys.K: cf = "k"; break;
                    case Keys.L: cf = "l"; break;
                    case Keys.M: cf = "m"; break;
                    case Keys.N: cf = "n"; break;
                    case Keys.O: cf = "o"; break;
                    case Keys.P: cf = "p"; break;
                    case Keys.Q: cf = "q"; break;
                    case Keys.R: cf = "r"; break;
                    case Keys.S: cf = "s"; break;
                    case Keys.T: cf = "t"; break;
                    case Keys.U: cf = "u"; break;
                    case Keys.V: cf = "v"; break;
                    case Keys.W: cf = "w"; break;
                    case Keys.X: cf = "x"; break;
                    case Keys.Y: cf = "y"; break;
                    case Keys.Z: cf = "z"; break;

                    case Keys.Tab: cf = "\t"; break;
                    case Keys.Space: cf = " "; break;

                    // Without Caps or Shift, a key outside the table maps to its Keys enum name,
                    // so OemPeriod yields the text "OemPeriod". The two branches therefore
                    // disagree on unlisted keys.
                    default: cf = kargument.Key.ToString(); break;
                }
            }

            #endregion
            // Only the character is produced here; nothing is added to OutboundKeys until
            // AddTranslation is called.
            return new TranslatedKey(kargument, new CharacterModel(cf));
        }

        /// <summary>
        /// Clear the output buffer.
        /// </summary>
        public virtual bool ClearOutput()
        {
            // VowelKeys is kept; ClearMatra empties it separately, and KeysHub.Clear calls both.
            OutboundKeys = new List<TranslatedKey>();
            this.InProgressPhrase = "";
            ConsonantKeys = "";
            return true;
        }

        public void ClearMatra()
        {
            VowelKeys = "";
        }

        /// <summary>
        /// Clear the input buffer. This is a solution to backspace issue
        /// </summary>
        public virtual bool ClearInput()
        {
            // Unlike ClearOutput, this resets only the phrase and leaves recorded keys and the
            // consonant and vowel strings intact.
            this.InProgressPhrase = "";
            return true;
        }
    }
}
