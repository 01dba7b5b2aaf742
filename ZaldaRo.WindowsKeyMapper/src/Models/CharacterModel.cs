/*
 * Wraps one keystroke or translated character. The printable text lives in Akshar, and KeyCode
 * keeps the raw key. The predicates classify the model for TranslatedKey, and the vowel and
 * consonant checks go through KeyboardLayout.Default.
 */
using ZaldaRo.WindowsKeyMapper.Translator;
using System;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class CharacterModel
    {
        public string Language { get; set; } = "EN";
        public string Letter { get; set; } = string.Empty;
        public Keys KeyCode { get; set; } = 0;
        public Printable Akshar { get; set; } = new Printable();
        public Printable Swar { get; set; }
        public bool Continue { get; set; }
        public CharacterModel()
        {
        }
        public CharacterModel(Keys key)
        {
            KeyCode = key;
        }
        /// <summary>
        /// For a null or empty string, Akshar stays the empty Printable created by the property
        /// initializer.
        /// </summary>
        public CharacterModel(string translatedCharacter)
        {
            if (!string.IsNullOrEmpty(translatedCharacter))
            {
                Akshar = new Printable(translatedCharacter);
            }
        }
        public string ToCharacter()
        {
            return Akshar.ToCharacter();
        }
        public bool IsSingle()
        {
            // Length counts UTF-16 code units, so a single sign such as "া" counts as single, and
            // a two-unit string does not.
            return !IsBrcketSpace() && IsPrintable() && Akshar.ToCharacter().Length == 1;
        }
        public bool IsNull()
        {
            // This is true only when both the text and the key code are empty. A model holding
            // just a key, such as Keys.Back, is not null.
            return string.IsNullOrEmpty(Akshar.ToCharacter()) && KeyCode == 0;
        }
        public bool IsBrcketSpace()
        {
            var backspace = "{BACKSPACE}";

            // The text check trims and lowercases both sides, so " {backspace} " also matches. The
            // key check also matches a model that has no text at all.
            return Akshar.ToCharacter().Trim().ToLower() == backspace.ToLower() || KeyCode == Keys.Back;
        }
        /// <summary>
        /// This is not a pure check: when KeyCode is set, it replaces Akshar with the layout's text
        /// for that key, so calling it changes what ToCharacter returns.
        /// </summary>
        public bool IsDirectKey()
        {
            var isDirect = KeyCode != 0;
            if (isDirect)
            {
                Akshar = new Printable(KeyboardLayout.Default.GetKeyEquivalent(KeyCode));
            }
            return isDirect;
        }
        public bool IsPrintable()
        {
            // IsNullOrWhiteSpace already rejects empty text. Backspace entries are excluded even
            // though their text may be non-blank.
            return !string.IsNullOrWhiteSpace(Akshar.ToCharacter()) && !string.IsNullOrEmpty(Akshar.ToCharacter()) && !IsBrcketSpace();
        }
        public bool IsSuccess()
        {
            return !string.IsNullOrWhiteSpace(Akshar.ToCharacter());
        }
        public bool IsVowel()
        {
            return KeyboardLayout.Default.IsVowel(Akshar.ToCharacter());

        }
        public bool IsConsonant()
        {
            return KeyboardLayout.Default.IsConsonant(Akshar.ToCharacter());
        }

        public bool IsKarmatra()
        {
            return KeyboardLayout.Default.IsKarMatra(Akshar.ToCharacter());
        }

    }
}
