/*
 * Lists the values a WindowContext can hold in its State property, with None as the default.
 */
namespace ZaldaRo.WindowsKeyMapper.Controller
{
    public enum ContextWindowState
    {
        None,
        Switched,
        Registered,
        Activated
    }
}
