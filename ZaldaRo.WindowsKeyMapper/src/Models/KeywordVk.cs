/*
 * Immutable pairing of a keyword string with a Windows Forms key code.
 */
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class KeywordVk
    {
        public readonly string Keyword;
        public readonly Keys VK;

        public KeywordVk(string keyword, Keys key)
        {
            Keyword = keyword;
            VK = key;
        }
    }
}
