/*
 * Describes a Unicode character for display and defines static Language descriptors. Only Bangla
 * is given its own values; the other languages are plain Language objects with the English
 * defaults.
 */
namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class UnicodeInfo
    {
        public string Name { get; set; }
        public string Character { get; set; }
        /// <summary>
        /// The getter builds a hint that prefixes ক to the character. The setter overwrites
        /// Character, so assigning Tips replaces the character itself.
        /// </summary>
        public string Tips { get { return Character + "   ||Example: "+"ক" + Character+", click to insert."; } set { this.Character = value; } }
        public int IntValue { get; set; }
        public string HexaValue { get; set; }
        /// <summary>
        /// A null Character shows as an empty string; assigning Display also sets Character.
        /// </summary>
        public string Display { get { return Character ?? ""; } set { this.Character = value; } }


        public static Language English = new Language();
        /// <summary>
        /// Start 0x0980 to End 0x09FE lies within the Bengali Unicode block.
        /// </summary>
        public static Language Bangla = new Language() { Name = "Bengali",Code = "bn", Display = "বাংলা",FullCode="bn-IN", Start = 0x0980, End = 0x09FE };
        /// <summary>
        /// Hindi and the fields after it keep the default values: Name "English", code "en", range
        /// 0x0000 to 0x0100.
        /// </summary>
        public static Language Hindi = new Language();
        public static Language Gujrati = new Language();
        public static Language Punjabi = new Language();
        public static Language Tamil = new Language();
        public static Language Telegu = new Language();
        public static Language Malayalam = new Language();
    }
    public class Language
    {
        public string Name { get; set; } = "English";
        public string Code { get; set; } = "en";
        public string FullCode { get; set; } = "en-US";
        public int Start { get; set; }= 0x0000;
        public int End { get; set; }= 0x0100;
        public string Display { get; set; } = "English";
    }
}
