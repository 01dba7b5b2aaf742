/*
 * BrittoStyle named "MatraBritto" that passes its manager to the base and also keeps it in its own
 * field.
 */
using ZaldaRo.Indian.Contract;
using ZaldaRo.Indian.Text;

namespace ZaldaRo.Indian.Sorter
{
    public class MatraBrittoStyle : BrittoStyle, IStyle
    {
        #region private
        private IScriptManager manager;
        #endregion

        public MatraBrittoStyle(IScriptManager wmanager)
            : base("MatraBritto", wmanager)
        {
            manager = wmanager;
        }


    }
}
