/*
 * Names where a key came from; Native and OnScreen share values with Keyboard and UI.
 */
namespace ZaldaRo.WindowsKeyMapper.Interfaces
{
    public enum KeySourceProvider
    {
        None,
        UI,
        Keyboard,
        Online,
        Native = Keyboard,
        OnScreen = UI
    }
}
