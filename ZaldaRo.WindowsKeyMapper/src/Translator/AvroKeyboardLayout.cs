/*
 * Defines a keyboard layout subclass whose constructor sets its Name to "AVRO".
 */
namespace ZaldaRo.WindowsKeyMapper.Translator 
{

    public class AvroKeyboardLayout : KeyboardLayout
    {
        public AvroKeyboardLayout()
        {
            Name = "AVRO";
        }
    }
}
