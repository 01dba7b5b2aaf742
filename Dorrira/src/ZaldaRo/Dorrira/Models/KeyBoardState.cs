/*
 * Plain flags for the Caps, Shift, Alt, Control, Num and Scroll keys, all starting off, with no
 * logic of their own.
 */
using Dorrira.NET48.Keyboard.Config;

namespace ZaldaRo.Dorrira.Models
{
    public class KeyBoardState
    {
        public bool CapsLockOn { get; set; } = false;
        public bool ShiftKeyLockOn { get; set; } = false;
        public bool AltKeyLockOn { get; set; } = false;
        public bool ControlKeyLockOn { get; set; } = false;
        public bool NumLockOn { get; set; } = false;
        public bool ScrollLock { get; set; } = false;


    }
}
