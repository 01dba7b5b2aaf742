/*
 * Orders strings by comparing, element by element, the int arrays that ScriptManager.ToSequence
 * gives for them.
 */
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
        /// <summary>
        /// Without an argument the comparer uses Speaker.Bengali.
        /// </summary>
        public ScriptComparer()
        {
            manager = Speaker.Bengali;
        }
        public int Compare(string x, string y)
        {
            int[] dx = manager.ToSequence(x);

            int[] dy = manager.ToSequence(y);

            // Letter by letter; a word that begins another comes first.
            for (int i = 0; i < dx.Length && i < dy.Length; i++)
                if (dx[i] != dy[i])
                    return dx[i] > dy[i] ? 1 : -1;
            return dx.Length.CompareTo(dy.Length);
        }
    }
}
