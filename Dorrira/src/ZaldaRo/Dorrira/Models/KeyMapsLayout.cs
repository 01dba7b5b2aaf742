/*
 * Describes one key for display: its Windows Forms key, its name, the pressed-key arguments, and
 * the labels shown with no modifier, with Shift and with Alt.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;

namespace ZaldaRo.Dorrira.Models
{
    public class KeyMapsLayout
    {
        public WindowsKeyMapper.Models.VirtualKeyArgs PressedKey { get; set; }
        public Keys Keys { get; set; }
        public string KeyName { get; set; }
        public string NoneDisplay { get; set; }
        public string ShiftDisplay { get; set; }
        public string AltDisplay { get; set; }


    }
}
