/*
 * Pairs one physical key, with its modifiers, to the character it produces in a layout.
 */
using System.Text.Json.Serialization;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class KeyLayoutTemplate2
    {
        public VirtualKey Key { get; set; }
        public CharacterModel Translation { get; set; }

    }
}
