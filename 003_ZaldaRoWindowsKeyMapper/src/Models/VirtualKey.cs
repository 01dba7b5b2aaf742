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

        public VirtualKey FromVirtual(VirtualKeyArgs model)
        {
            var vv = new VirtualKey();
            vv.Shift = model.Shift == true || model.Caps == true ? true : false;
            vv.Alt = model.Alt;
            vv.Ctl = model.Ctl;
            vv.Key = model.Key;
            vv.Name = model.Name;
            vv.Display = model.Display;
            return vv;
        }
        public VirtualKeyArgs ToVirtual()
        {
            var vv = new VirtualKeyArgs();
            vv.Shift = this.Shift;
            vv.Alt = this.Alt;
            vv.Ctl = this.Ctl;
            vv.Key = this.Key;
            vv.Name = this.Name;
            vv.Display = this.Display;
            return vv;
        }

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
