/*
 * Classifies keys into kinds; Command is an alias that shares Control's value.
 */
namespace ZaldaRo.WindowsKeyMapper.Translator
{
 

    public enum KeyType
    {
        None,
        Control,
        Alpha,
        Function,
        Symbol,
        Printed,
        Numeric,
        Command = Control
    }
}
