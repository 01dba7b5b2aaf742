/*
 * IndianScriptManager subclass that adds a SetStyle method taking text.
 */
using ZaldaRo.Indian.POS;
using ZaldaRo.Indian.Text;

namespace ZaldaRo.Indian.Sorter
{
    public class BengaliScriptManager : IndianScriptManager
    {
        public void SetStyle(string text)
        {

        }
    }
}
