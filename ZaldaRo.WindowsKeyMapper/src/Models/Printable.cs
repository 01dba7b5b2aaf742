/*
 * A string template with an optional window; ToCharacter returns either the whole template or a
 * slice of it.
 */
using System;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class Printable
    {
        public string Template { get; set; } = "দ্ব";
        public int Index { get; set; } = 0;
        public int Size { get; set; } = 0;
        public Printable(string mcase)
        {
            Template = mcase;
        }
        public Printable()
        {
            Template = "";
        }
        public string ToCharacter()
        {
            // With a Size of zero or less, the whole template is returned, including null if a
            // null template was passed in.
            if (Size <= 0)
            {
                return Template;
            }
            int last = Index + Size;
            // Example: Template "দ্ব" with Index 0 and Size 1 gives "দ". If Index + Size runs past
            // the end, the whole template is returned instead.
            if (last <= Template.Length && Index < Template.Length)
            {
                return Template.Substring(Index, Size);
            }

            return Template;
        }
    }
}
