/*
 * Holds static tables of Windows Forms key values and answers questions about them: whether a key
 * is in the configured sets, whether it counts as a control key, and which braced keyword string
 * stands for it. A static constructor fills every table through KeyInitialize before any member is
 * used. IsConfigured and IsControl check membership in the key arrays. ToStringEquivalent searches
 * the ordered keyword list. All checks compare exact Keys values, so a key combined with a
 * modifier such as Shift is a different value from the bare key. Every table has a public setter,
 * and the methods read whatever value each property holds at the time of the call.
 */
namespace ZaldaRo.WindowsKeyMapper.Translator
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using Models;

    #endregion

    public class HookedKeysTable
    {
        #region Constructors and Destructors

        /// <summary>
        /// Runs once, before the first access to any static member, so the arrays and the list are
        /// already filled when the query methods first read them.
        /// </summary>
        static HookedKeysTable()
        {
            KeyInitialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// KeyInitialize does not assign this, so it keeps its default of null unless other code
        /// sets it.
        /// </summary>
        public static Keys[] TranslationMaps { get; set; }

        /// <summary>
        /// Holds the bare letter keys A to Z with no modifier bits. It is one of the sets that
        /// decide the results of IsConfigured and IsControl.
        /// </summary>
        public static Keys[] CharacterKeys { get; set; }

        /// <summary>
        /// Holds the top-row and numeric keypad digit keys plus a few other keys, each without
        /// modifier bits, and is matched by exact value.
        /// </summary>
        public static Keys[] NumericKeys { get; set; }

        /// <summary>
        /// Among the methods here, only IsConfigured reads this set.
        /// </summary>
        public static Keys[] ControlKeys { get; set; }
        /// <summary>
        /// Holds F6 and F8. None of the methods in this class read it.
        /// </summary>
        public static Keys[] HotKeys { get; set; }

        /// <summary>
        /// Is kept as an ordered list rather than a dictionary, because several strings can share
        /// one key. Lookups return the first match, so the order of the Add calls decides which
        /// string a key turns into.
        /// </summary>
        public static List<KeywordVk> KeyStringEquivalents { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns true when the key equals an entry of any of the three arrays, checking each one
        /// with a linear scan. Modifiers count as part of the value, so Keys.A gives true while
        /// Keys.Shift | Keys.A gives false, because the combined value is in no array.
        /// </summary>
        public static bool IsConfigured(Keys key)
        {
            var isKeyMapped = CharacterKeys.Contains(key) || NumericKeys.Contains(key)
                              || ControlKeys.Contains(key);

            return isKeyMapped;
        }

        /// <summary>
        /// Negates membership in the character and numeric arrays, so every other value counts as
        /// control. This includes keys that IsConfigured rejects. For example, Keys.F6 gives true
        /// even though it is in none of the configured arrays, and Keys.A gives false.
        /// </summary>
        public static bool IsControl(Keys key)
        {
            return (CharacterKeys.Contains(key) || NumericKeys.Contains(key)) == false;
        }

        /// <summary>
        /// Turns a key into its keyword wrapped in braces. For example, Keys.Escape gives "{ESC}",
        /// Keys.A gives "{a}" and Keys.Shift | Keys.A gives "{A}". A key with no entry, such as
        /// Keys.F17, gives an empty string without braces.
        /// </summary>
        public static string ToStringEquivalent(Keys key)
        {
            // Scans the list from the start on every call and keeps only the first entry whose key
            // value is exactly equal, so later aliases for the same key are never returned.
            var keyEquivalent = KeyStringEquivalents.Where(x => x.VK == key).FirstOrDefault();

            // An unmatched key returns an empty string, never null, so callers can append the
            // result without a null check.
            if (keyEquivalent == null) return string.Empty;

            return "{" + keyEquivalent.Keyword + "}";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates new arrays and a new list on every call and assigns them to the properties.
        /// Calling it again replaces any table that other code has set or changed through the
        /// public setters.
        /// </summary>
        public static void KeyInitialize()
        {
            CharacterKeys = new[] {
                       Keys.A,
                       Keys.B,
                       Keys.C,
                       Keys.D,
                       Keys.E,
                       Keys.F,
                       Keys.G,
                       Keys.H,
                       Keys.I,
                       Keys.J,
                       Keys.K,
                       Keys.L,
                       Keys.M,
                       Keys.N,
                       Keys.O,
                       Keys.P,
                       Keys.Q,
                       Keys.R,
                       Keys.S,
                       Keys.T,
                       Keys.U,
                       Keys.V,
                       Keys.W,
                       Keys.X,
                       Keys.Y,
                       Keys.Z,
                   };

            NumericKeys = new[] {
                       Keys.D1,
                       Keys.D2,
                       Keys.D3,
                       Keys.D4,
                       Keys.D5,
                       Keys.D6,
                       Keys.D7,
                       Keys.D8,
                       Keys.D9,
                       Keys.D0,
                       Keys.D,
                       Keys.NumPad0,
                       Keys.NumPad1,
                       Keys.NumPad2,
                       Keys.NumPad3,
                       Keys.NumPad4,
                       Keys.NumPad5,
                       Keys.NumPad6,
                       Keys.NumPad7,
                       Keys.NumPad8,
                       Keys.NumPad9,
                       Keys.Escape,
                       Keys.OemPeriod,
                       Keys.OemSemicolon,
                   };

            ControlKeys = new[] { Keys.Escape, Keys.OemPeriod, Keys.OemSemicolon };
            HotKeys = new[] { Keys.F6, Keys.F8 };

            // Creates a fresh list so that a repeat call rebuilds the table instead of appending a
            // second copy of every entry.
            KeyStringEquivalents = new List<KeywordVk>();

            // The list runs from named keys, to unshifted characters in keyboard row order, to
            // shifted characters. Entries placed earlier take priority in ToStringEquivalent.
            KeyStringEquivalents.Add(new KeywordVk("ENTER", Keys.Enter));
            KeyStringEquivalents.Add(new KeywordVk("TAB", Keys.Tab));
            // ESC comes before ESCAPE, so a reverse lookup of Keys.Escape yields "{ESC}".
            KeyStringEquivalents.Add(new KeywordVk("ESC", Keys.Escape));
            KeyStringEquivalents.Add(new KeywordVk("ESCAPE", Keys.Escape));
            KeyStringEquivalents.Add(new KeywordVk("HOME", Keys.Home));
            KeyStringEquivalents.Add(new KeywordVk("END", Keys.End));
            KeyStringEquivalents.Add(new KeywordVk("LEFT", Keys.Left));
            KeyStringEquivalents.Add(new KeywordVk("RIGHT", Keys.Right));
            KeyStringEquivalents.Add(new KeywordVk("UP", Keys.Up));
            KeyStringEquivalents.Add(new KeywordVk("DOWN", Keys.Down));
            KeyStringEquivalents.Add(new KeywordVk("PGUP", Keys.PageUp));
            KeyStringEquivalents.Add(new KeywordVk("PGDN", Keys.PageDown));
            KeyStringEquivalents.Add(new KeywordVk("NUMLOCK", Keys.NumLock));
            KeyStringEquivalents.Add(new KeywordVk("SCROLLLOCK", Keys.Scroll));
            KeyStringEquivalents.Add(new KeywordVk("PRTSC", Keys.PrintScreen));
            KeyStringEquivalents.Add(new KeywordVk("BREAK", Keys.Cancel));
            // Keys.Back has three aliases, and because BACKSPACE is added first, it is the one
            // returned.
            KeyStringEquivalents.Add(new KeywordVk("BACKSPACE", Keys.Back));
            KeyStringEquivalents.Add(new KeywordVk("BKSP", Keys.Back));
            KeyStringEquivalents.Add(new KeywordVk("BS", Keys.Back));
            KeyStringEquivalents.Add(new KeywordVk("CLEAR", Keys.Clear));
            KeyStringEquivalents.Add(new KeywordVk("CAPSLOCK", Keys.CapsLock));
            KeyStringEquivalents.Add(new KeywordVk("INS", Keys.Insert));
            KeyStringEquivalents.Add(new KeywordVk("INSERT", Keys.Insert));
            KeyStringEquivalents.Add(new KeywordVk("DEL", Keys.Delete));
            KeyStringEquivalents.Add(new KeywordVk("DELETE", Keys.Delete));
            KeyStringEquivalents.Add(new KeywordVk("HELP", Keys.Help));
            KeyStringEquivalents.Add(new KeywordVk("F1", Keys.F1));
            KeyStringEquivalents.Add(new KeywordVk("F2", Keys.F2));
            KeyStringEquivalents.Add(new KeywordVk("F3", Keys.F3));
            KeyStringEquivalents.Add(new KeywordVk("F4", Keys.F4));
            KeyStringEquivalents.Add(new KeywordVk("F5", Keys.F5));
            KeyStringEquivalents.Add(new KeywordVk("F6", Keys.F6));
            KeyStringEquivalents.Add(new KeywordVk("F7", Keys.F7));
            KeyStringEquivalents.Add(new KeywordVk("F8", Keys.F8));
            KeyStringEquivalents.Add(new KeywordVk("F9", Keys.F9));
            KeyStringEquivalents.Add(new KeywordVk("F10", Keys.F10));
            KeyStringEquivalents.Add(new KeywordVk("F11", Keys.F11));
            KeyStringEquivalents.Add(new KeywordVk("F12", Keys.F12));
            KeyStringEquivalents.Add(new KeywordVk("F13", Keys.F13));
            KeyStringEquivalents.Add(new KeywordVk("F14", Keys.F14));
            KeyStringEquivalents.Add(new KeywordVk("F15", Keys.F15));
            KeyStringEquivalents.Add(new KeywordVk("F16", Keys.F16));
            // The arithmetic entries use the numeric keypad operator keys, not the main-row symbol
            // keys.
            KeyStringEquivalents.Add(new KeywordVk("MULTIPLY", Keys.Multiply));
            KeyStringEquivalents.Add(new KeywordVk("ADD", Keys.Add));
            KeyStringEquivalents.Add(new KeywordVk("SUBTRACT", Keys.Subtract));
            KeyStringEquivalents.Add(new KeywordVk("DIVIDE", Keys.Divide));
            // The key here is Keys.Add, already paired with "ADD" above, so a lookup of Keys.Add
            // yields "{ADD}". The main-row plus sign gets its own entry further down, as Shift
            // with Oemplus.
            KeyStringEquivalents.Add(new KeywordVk("+", Keys.Add));
            // The same string and key pairs are added again in the shifted block. Because the
            // first match wins, the repeats do not change any result.
            KeyStringEquivalents.Add(new KeywordVk("%", Keys.Shift | Keys.D5));
            KeyStringEquivalents.Add(new KeywordVk("^", Keys.Shift | Keys.D6));
            KeyStringEquivalents.Add(new KeywordVk("`", Keys.Oemtilde));
            // Unshifted entries pair a character with the bare key that types it on the keyboard's
            // main rows.
            KeyStringEquivalents.Add(new KeywordVk("1", Keys.D1));
            KeyStringEquivalents.Add(new KeywordVk("2", Keys.D2));
            KeyStringEquivalents.Add(new KeywordVk("3", Keys.D3));
            KeyStringEquivalents.Add(new KeywordVk("4", Keys.D4));
            KeyStringEquivalents.Add(new KeywordVk("5", Keys.D5));
            KeyStringEquivalents.Add(new KeywordVk("6", Keys.D6));
            KeyStringEquivalents.Add(new KeywordVk("7", Keys.D7));
            KeyStringEquivalents.Add(new KeywordVk("8", Keys.D8));
            KeyStringEquivalents.Add(new KeywordVk("9", Keys.D9));
            KeyStringEquivalents.Add(new KeywordVk("0", Keys.D0));
            KeyStringEquivalents.Add(new KeywordVk("-", Keys.OemMinus));
            KeyStringEquivalents.Add(new KeywordVk("=", Keys.Oemplus));
            // Lowercase letters map to bare letter keys, so Keys.Q yields "{q}".
            KeyStringEquivalents.Add(new KeywordVk("q", Keys.Q));
            KeyStringEquivalents.Add(new KeywordVk("w", Keys.W));
            KeyStringEquivalents.Add(new KeywordVk("e", Keys.E));
            KeyStringEquivalents.Add(new KeywordVk("r", Keys.R));
            KeyStringEquivalents.Add(new KeywordVk("t", Keys.T));
            KeyStringEquivalents.Add(new KeywordVk("y", Keys.Y));
            KeyStringEquivalents.Add(new KeywordVk("u", Keys.U));
            KeyStringEquivalents.Add(new KeywordVk("i", Keys.I));
            KeyStringEquivalents.Add(new KeywordVk("o", Keys.O));
            KeyStringEquivalents.Add(new KeywordVk("p", Keys.P));
            KeyStringEquivalents.Add(new KeywordVk("[", Keys.OemOpenBrackets));
            KeyStringEquivalents.Add(new KeywordVk("]", Keys.OemCloseBrackets));
            KeyStringEquivalents.Add(new KeywordVk("a", Keys.A));
            KeyStringEquivalents.Add(new KeywordVk("s", Keys.S));
            KeyStringEquivalents.Add(new KeywordVk("d", Keys.D));
            KeyStringEquivalents.Add(new KeywordVk("f", Keys.F));
            KeyStringEquivalents.Add(new KeywordVk("g", Keys.G));
            KeyStringEquivalents.Add(new KeywordVk("h", Keys.H));
            KeyStringEquivalents.Add(new KeywordVk("j", Keys.J));
            KeyStringEquivalents.Add(new KeywordVk("k", Keys.K));
            KeyStringEquivalents.Add(new KeywordVk("l", Keys.L));
            KeyStringEquivalents.Add(new KeywordVk(";", Keys.OemSemicolon));
            KeyStringEquivalents.Add(new KeywordVk("'", Keys.OemQuotes));
            KeyStringEquivalents.Add(new KeywordVk("\\", Keys.OemBackslash));
            KeyStringEquivalents.Add(new KeywordVk("z", Keys.Z));
            KeyStringEquivalents.Add(new KeywordVk("x", Keys.X));
            KeyStringEquivalents.Add(new KeywordVk("c", Keys.C));
            KeyStringEquivalents.Add(new KeywordVk("v", Keys.V));
            KeyStringEquivalents.Add(new KeywordVk("b", Keys.B));
            KeyStringEquivalents.Add(new KeywordVk("n", Keys.N));
            KeyStringEquivalents.Add(new KeywordVk("m", Keys.M));
            KeyStringEquivalents.Add(new KeywordVk(",", Keys.Oemcomma));
            KeyStringEquivalents.Add(new KeywordVk(".", Keys.OemPeriod));
            KeyStringEquivalents.Add(new KeywordVk("/", Keys.OemQuestion));
            // Shifted entries store Keys.Shift OR'ed with the base key, which is a distinct value.
            // A lookup must pass that combined value to reach these entries rather than the
            // unshifted ones.
            KeyStringEquivalents.Add(new KeywordVk("~", Keys.Shift | Keys.Oemtilde));
            KeyStringEquivalents.Add(new KeywordVk("!", Keys.Shift | Keys.D1));
            KeyStringEquivalents.Add(new KeywordVk("@", Keys.Shift | Keys.D2));
            KeyStringEquivalents.Add(new KeywordVk("#", Keys.Shift | Keys.D3));
            KeyStringEquivalents.Add(new KeywordVk("$", Keys.Shift | Keys.D4));
            KeyStringEquivalents.Add(new KeywordVk("%", Keys.Shift | Keys.D5));
            KeyStringEquivalents.Add(new KeywordVk("^", Keys.Shift | Keys.D6));
            KeyStringEquivalents.Add(new KeywordVk("&", Keys.Shift | Keys.D7));
            KeyStringEquivalents.Add(new KeywordVk("*", Keys.Shift | Keys.D8));
            KeyStringEquivalents.Add(new KeywordVk("(", Keys.Shift | Keys.D9));
            KeyStringEquivalents.Add(new KeywordVk(")", Keys.Shift | Keys.D0));
            KeyStringEquivalents.Add(new KeywordVk("_", Keys.Shift | Keys.OemMinus));
            KeyStringEquivalents.Add(new KeywordVk("+", Keys.Shift | Keys.Oemplus));
            // Uppercase letters are Shift combined with the letter key, so Keys.Shift | Keys.Q
            // yields "{Q}" while Keys.Q alone yields "{q}".
            KeyStringEquivalents.Add(new KeywordVk("Q", Keys.Shift | Keys.Q));
            KeyStringEquivalents.Add(new KeywordVk("W", Keys.Shift | Keys.W));
            KeyStringEquivalents.Add(new KeywordVk("E", Keys.Shift | Keys.E));
            KeyStringEquivalents.Add(new KeywordVk("R", Keys.Shift | Keys.R));
            KeyStringEquivalents.Add(new KeywordVk("T", Keys.Shift | Keys.T));
            KeyStringEquivalents.Add(new KeywordVk("Y", Keys.Shift | Keys.Y));
            KeyStringEquivalents.Add(new KeywordVk("U", Keys.Shift | Keys.U));
            KeyStringEquivalents.Add(new KeywordVk("I", Keys.Shift | Keys.I));
            KeyStringEquivalents.Add(new KeywordVk("O", Keys.Shift | Keys.O));
            KeyStringEquivalents.Add(new KeywordVk("P", Keys.Shift | Keys.P));
            KeyStringEquivalents.Add(new KeywordVk("{", Keys.Shift | Keys.OemOpenBrackets));
            KeyStringEquivalents.Add(new KeywordVk("}", Keys.Shift | Keys.OemCloseBrackets));
            KeyStringEquivalents.Add(new KeywordVk("A", Keys.Shift | Keys.A));
            KeyStringEquivalents.Add(new KeywordVk("S", Keys.Shift | Keys.S));
            KeyStringEquivalents.Add(new KeywordVk("D", Keys.Shift | Keys.D));
            KeyStringEquivalents.Add(new KeywordVk("F", Keys.Shift | Keys.F));
            KeyStringEquivalents.Add(new KeywordVk("G", Keys.Shift | Keys.G));
            KeyStringEquivalents.Add(new KeywordVk("H", Keys.Shift | Keys.H));
            KeyStringEquivalents.Add(new KeywordVk("J", Keys.Shift | Keys.J));
            KeyStringEquivalents.Add(new KeywordVk("K", Keys.Shift | Keys.K));
            KeyStringEquivalents.Add(new KeywordVk("L", Keys.Shift | Keys.L));
            KeyStringEquivalents.Add(new KeywordVk(":", Keys.Shift | Keys.OemSemicolon));
            KeyStringEquivalents.Add(new KeywordVk("\"", Keys.Shift | Keys.OemQuotes));
            KeyStringEquivalents.Add(new KeywordVk("|", Keys.Shift | Keys.OemPipe));
            KeyStringEquivalents.Add(new KeywordVk("Z", Keys.Shift | Keys.Z));
            KeyStringEquivalents.Add(new KeywordVk("X", Keys.Shift | Keys.X));
            KeyStringEquivalents.Add(new KeywordVk("C", Keys.Shift | Keys.C));
            KeyStringEquivalents.Add(new KeywordVk("V", Keys.Shift | Keys.V));
            KeyStringEquivalents.Add(new KeywordVk("B", Keys.Shift | Keys.B));
            KeyStringEquivalents.Add(new KeywordVk("N", Keys.Shift | Keys.N));
            KeyStringEquivalents.Add(new KeywordVk("M", Keys.Shift | Keys.M));
            // The angle brackets and question mark reuse the comma, period and slash keys with
            // Shift, matching the unshifted entries above.
            KeyStringEquivalents.Add(new KeywordVk("<", Keys.Shift | Keys.Oemcomma));
            KeyStringEquivalents.Add(new KeywordVk(">", Keys.Shift | Keys.OemPeriod));
            KeyStringEquivalents.Add(new KeywordVk("?", Keys.Shift | Keys.OemQuestion));
        }

        #endregion
    }
}
