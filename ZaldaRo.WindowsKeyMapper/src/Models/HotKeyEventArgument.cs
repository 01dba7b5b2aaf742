/*
 * Carries the data of one keyboard hook callback: key, code, raw message parameters, and a Handled
 * flag.
 */
using System;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class HotKeyEventArgument : EventArgs
    {
        public Keys Key { get; set; }
        public int NCode { get; set; }

        public IntPtr WParam { get; set; }

        public IntPtr LParam { get; set; }

        public int VkCode { get; set; }

        public bool Handled { get; set; } = false;

        public string Hash { get; set; } = "1";

        /// <summary>
        /// Built from a hook's lParam; it starts unhandled.
        /// </summary>
        public HotKeyEventArgument(IntPtr lParam)
        {
            LParam = lParam;
            Handled = false;
        }

        /// <summary>
        /// The parameterless form starts as already handled, which is the opposite of the lParam
        /// constructor.
        /// </summary>
        public HotKeyEventArgument()
        {
            Handled = true;
        }

        public VirtualKeyArgs KeyArgument { get; set; }

        public uint WindowHandle { get; set; }

    }
}
