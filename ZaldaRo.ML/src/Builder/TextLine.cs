/*
 * These types fix PlainTextLine's direction flag: forward lines display in insertion order,
 * backward lines display newest word first.
 */
namespace ZaldaRo.ML.Builder
{
    public class ForwardTextLine : PlainTextLine
    {

        public ForwardTextLine(TextBuilder parent) : base(parent, false)
        {

        }
    }

    public class BackwardTextLine : PlainTextLine
    {
        public BackwardTextLine(TextBuilder parent) : base(parent, true)
        {
        }
    }
}
