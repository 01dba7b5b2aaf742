/*
 * Bit flags for modifier keys, so Control|Shift combines 2 and 4 into 6.
 */
namespace ZaldaRo.WindowsKeyMapper.Translator
{
    using System;

    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Alt = 1 << 0,
        Control = 1 << 1,
        Shift = 1 << 2,
        Win = 1 << 3
    }
}
