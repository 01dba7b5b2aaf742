/*
 * Tracks whether each key is pressed, in a static map shared by the whole process, along with the
 * background brushes a key button can use.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Converters;
using System.Windows.Media.TextFormatting;


namespace ZaldaRo.Dorrira.Models
{
    public class KeyPressState
    {
        public static ConcurrentDictionary<Keys, KeyPressState> PressedState { get; set; } = new ConcurrentDictionary<Keys, KeyPressState>();

        /// <summary>
        /// An unknown key is added as not pressed and false is returned, so querying a key also
        /// registers it.
        /// </summary>
        public static bool IsPressed(Keys key)
        {
            bool retval = PressedState.ContainsKey(key);
            if (!retval)
            {
                PressedState[key] = new KeyPressState()
                {
                    OnState = false
                };
                return false;
            }
            var state = PressedState[key];
            return state.OnState;
        }
        /// <summary>
        /// Adds the key if it is missing; otherwise it updates the existing entry in place, so that
        /// entry's brushes are kept.
        /// </summary>
        public static void SetPressed(Keys key, bool onOff)
        {
            bool retval = PressedState.ContainsKey(key);
            if (!retval)
            {
                PressedState[key] = new KeyPressState()
                {
                    OnState = onOff
                };
            }
            else
            {
                PressedState[key].OnState = onOff;
            }
        }
        public bool OnState { get; set; } = false;

        public Brush PreviousBackground { get; set; } = Brushes.Silver;
        public Brush CurrentBackground { get; set; } = Brushes.Silver;
    }
}
