/*
 * Describes one captured key press: modifier states, key code, target window and key type.
 * Character is derived from the key code unless one was set explicitly.
 */
using ZaldaRo.WindowsKeyMapper.Translator;
using System;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class VirtualKeyArgs
    {
        public bool? Shift { get; set; }
        public bool? Alt { get; set; }
        public bool? Caps { get; set; }
        public bool? Ctl { get; set; }
        public bool? Numlock { get; set; }

        public Keys Key { get; set; }
        public uint WindowHandle { get; set; }
        public string WindowTitle { get; set; }
        public string Name { get; set; }
        public string Display { get; set; }

        public KeyType KeyType { get; set; } = KeyType.Control;

        /// <summary>
        /// If a key pressed is handled by this application, or succesfuly proceed, true
        /// else false
        /// </summary>
        public bool Handled { get; set; } = false;

        private char? character;
        public char Character
        {
            get
            {
                // An explicitly assigned character, as set by the char constructor, takes priority
                // over the key code.
                if (character.HasValue) return character.Value;
                // Casts the key code's numeric value to a char. Example: Keys.A is 65, which gives
                // 'A', lowered to 'a' when neither Shift nor Caps is true. Digit keys are
                // unchanged by case.
                char letter = (char)Key;
                if (Shift == true || Caps == true)
                {
                    return char.ToUpper(letter);
                }
                else
                {
                    return char.ToLower(letter);
                }
            }
            set { character = value; }
        }

        /// <summary>
        /// True only for the digit row keys D0 to D9 and the period key.
        /// </summary>
        public bool IsSynchronous()
        {
            if ((Key >= Keys.D0 && Key <= Keys.D9) || Key == Keys.OemPeriod)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// new VirtualKeyArgs() resolves to this overload rather than the one with an optional
        /// parameter, so KeyType stays Control, not Function.
        /// </summary>
        public VirtualKeyArgs()
        {
        }

        public VirtualKeyArgs(KeyType type = KeyType.Function)
        {
            KeyType = type;
        }
        /// <summary>
        /// Marks the key as printed text, with the given character fixed regardless of Key, Shift
        /// or Caps.
        /// </summary>
        public VirtualKeyArgs(char letter)
        {
            Character = letter;
            KeyType = KeyType.Printed;
        }

        public WindowsHelper.GUITHREADINFO? ThreadInfo { get; set; }
        public char GetEnglishLetter()
        {
            return this.Character;
        }

        public string GetEnglishCharacterString()
        {
            return Character.ToString() ?? "";
        }

        /// <summary>
        /// Unlike VirtualKey.IsCapital, Caps alone also counts as capital here.
        /// </summary>
        public bool IsCapital()
        {
            if (Shift == true || Caps == true)
            {
                return true;
            }
            return false;
        }
    }
}
