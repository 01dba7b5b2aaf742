/*
 * Holds one WindowContext, which outside code can get or set, and adds no behaviour of its own.
 */
namespace ZaldaRo.WindowsKeyMapper.Controller
{
    public class TopWindow
    {
        public WindowContext Context { get; set; }
    }
}
