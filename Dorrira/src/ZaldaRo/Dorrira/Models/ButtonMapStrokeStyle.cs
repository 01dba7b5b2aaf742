/*
 * Pairs an on-screen key button with the virtual-key arguments of the press it shows; the
 * constructor sets both.
 */
using ZaldaRo.WindowsKeyMapper.Models;
using System.Windows.Controls;

namespace ZaldaRo.Dorrira.Models
{
    public class ButtonMapStrokeStyle
    {
        public ButtonMapStrokeStyle(Button btn, VirtualKeyArgs style)
        {
            PressedEvent = style;
            KeyButton = btn;
        }

        public VirtualKeyArgs PressedEvent { get; set; }
        public Button KeyButton { get; set; }
    }
}
