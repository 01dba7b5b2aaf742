using System.Collections.Generic;

using ZaldaRo.Indian.POS;
using ZaldaRo.Indian.Text;
namespace ZaldaRo.Indian.Sorter
{
    public class ScriptComparer : IComparer<string>
    {
        ScriptManager manager;
        public ScriptComparer(ScriptManager scriptManager)
        {
            manager = scriptManager;
        }
        public ScriptComparer()
        {
            manager = Speaker.Bengali;
        }
        public int Compare(string x, string y)
        {
            int[] dx = manager.ToSequence(x);

            double dpx = manager.PositionalValue(dx);

            int[] dy = manager.ToSequence(y);

            double dpy = manager.PositionalValue(dy);

            return dpx == dpy ? 0 : (dpx > dpy ? 1 : -1);
        }
    }
}
