/*
 * Describes one conjunct entry of a layout: the resulting character, example strings, a pattern
 * string and a Continue flag.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Text.Json.Serialization;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class JuktoAkhsarTemplate
    {

        public string Language { get; set; } = "EN";
        public Printable Akshar { get; set; }
        public List<string> Examples { get; set; }
        public string Pattern { get; set; }
        public bool Continue { get; set; }
    }
}
