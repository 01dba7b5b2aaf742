/*
 * A serializable key description used as the key side of a layout mapping. It converts to and from
 * the VirtualKeyArgs that come from the keyboard hook.
 */
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class VirtualKey
    {
        public bool? Shift { get; set; }
        public bool? Alt { get; set; }
        public bool? Ctl { get; set; }
        public Keys Key { get; set; }
        public string Name { get; set; }
        public string Display { get; set; }
        public string Character { get; set; }

        /// <summary>
        /// This ignores the current instance and returns a new one. Character is not copied.
        /// </summary>
        public VirtualKey FromVirtual(VirtualKeyArgs model)
        {
            var key = new VirtualKey();
            // Caps is folded into Shift, so the result is always true or false, never null.
            key.Shift = model.Shift == true || model.Caps == true;
            key.Alt = model.Alt;
            key.Ctl = model.Ctl;
            key.Key = model.Key;
            key.Name = model.Name;
            key.Display = model.Display;
            return key;
        }
        /// <summary>
        /// No Caps value is set, so after a round trip an original Caps press survives only as
        /// Shift = true.
        /// </summary>
        public VirtualKeyArgs ToVirtual()
        {
            var key = new VirtualKeyArgs();
            key.Shift = this.Shift;
            key.Alt = this.Alt;
            key.Ctl = this.Ctl;
            key.Key = this.Key;
            key.Name = this.Name;
            key.Display = this.Display;
            return key;
        }

        /// <summary>
        /// A null Shift counts as not capital.
        /// </summary>
        public bool IsCapital()
        {
            if (Shift == true)
            {
                return true;
            }
            return false;
        }
    }
}
