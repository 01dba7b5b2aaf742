/*
 * Holds a keyboard layout loaded into public lists: single-key mappings, character families and
 * conjunct templates. Fill must run before GetFamily. It builds the private familyMembers list so
 * that every string named in any family list also gets its own entry, and GetFamily looks
 * characters up in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class LayoutModel
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string Currency { get; set; }
        public List<KeyLayoutTemplate2> SingleKeyMap { get; set; }

        public List<CharacterFamily> Family { get; set; }
        public List<JuktoAkhsarTemplate> JuktoKeyMap { get; set; }

        /// <summary>
        /// Stays null until Fill runs, so GetFamily called earlier fails with a
        /// NullReferenceException.
        /// </summary>
        private List<CharacterFamily> familyMembers { get; set; }

        public LayoutModel()
        {
            SingleKeyMap = new List<KeyLayoutTemplate2>();
            Family = new List<CharacterFamily>();
            JuktoKeyMap = new List<JuktoAkhsarTemplate>();
        }
        /// <summary>
        /// Requires each Family entry to have a non-null Character and FamilyMembers; a null in
        /// either throws here.
        /// </summary>
        public void Fill()
        {
            foreach (var item in Family)
            {
                // With Index and Size at 0, ToCharacter returns the whole template, so lookups
                // compare the full strings.
                item.Character = new Printable(item.Character.ToCharacter())
                {
                    Index = 0, Size = 0
                };
            }
            // This is a new list holding the same entry objects, so entries added below do not
            // grow Family.
            familyMembers = Family.ToList();

            foreach (var akshar in Family)
            {
                // This is never null, because akshar itself was copied in. It may be an earlier
                // entry with the same character, and in that case only that earlier entry's list
                // is expanded in this pass.
                var raw = familyMembers.Where(x=>x.Character.ToCharacter()== akshar.Character.ToCharacter()).FirstOrDefault();
                if (raw != null)
                    foreach (var item in raw.FamilyMembers)
                    {
                        var ch = familyMembers.Where(x => x.Character.ToCharacter() == item).FirstOrDefault();
                        if (ch == null)
                        {
                            // The new entry shares raw's FamilyMembers list object, not a copy.
                            // Example: if ক lists [ক, খ], then খ gets an entry whose list is that
                            // same [ক, খ].
                            ch = new CharacterFamily()
                            {
                                Character = new Printable(item),
                                FamilyMembers = raw.FamilyMembers,
                                Description = raw.Description,
                                Name = raw.Name + System.Guid.NewGuid().ToString().Substring(5)
                            };
                            familyMembers.Add(ch);
                        }
                    }
}
            // A second pass over a snapshot, since the list is modified inside the loop. It visits
            // every entry, so duplicate-character entries skipped above also get their members
            // added.
            foreach (var raw in familyMembers.ToList())
            {
                foreach (var item in raw.FamilyMembers)
                {
                    var ch = familyMembers.Where(x => x.Character.ToCharacter() == item).FirstOrDefault();
                    if (ch == null)
                    {
                        ch = new CharacterFamily()
                        {
                            Character = new Printable(item),
                            FamilyMembers = raw.FamilyMembers,
                            Description = raw.Description,
                            Name = raw.Name + System.Guid.NewGuid().ToString().Substring(5)
                        };
                        familyMembers.Add(ch);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the stored list itself, so a caller that changes it also changes every entry
        /// sharing that list. An unknown or empty character gets a fresh empty list.
        /// </summary>
        public List<String> GetFamily(string akshar)
        {
            if (string.IsNullOrEmpty(akshar))
                return new List<string>();
            var family = familyMembers.Where(x => x.Character.ToCharacter() == akshar).FirstOrDefault();
            if (family != null)
                return family.FamilyMembers;
            return new List<string>();
        }
    }
}
