/*
 * Describes one character and the list of strings that count as its family; LayoutModel.Fill
 * expands these entries.
 */
using System.Collections.Generic;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class CharacterFamily
    {
        public string Name { get; set; }
        public Printable Character { get; set; }
        public string Description { get; set; }
        public List<string> FamilyMembers { get; set; }
    }
}
