/*
 * Holds two process-wide script managers behind static properties. The static constructor fills
 * both with BengaliScriptManager instances, and the setters replace them for every caller.
 */
using ZaldaRo.Indian.Sorter;
using ZaldaRo.Indian.Text;

namespace ZaldaRo.Indian
{
    public class Speaker
    {
        static IndianScriptManager hindi;

        static IndianScriptManager bangla;
        public static IndianScriptManager Bengali
        {
            get { return bangla; }
            set { bangla = value; }
        }
        public static IndianScriptManager Hindi
        {
            get { return hindi; }
            set { hindi = value; }
        }
        static Speaker()
        {
            bangla = new BengaliScriptManager();
            hindi = new BengaliScriptManager();
        }
    }
}
