/*
 * Holds the Bengali layout tables and answers lookups against them. Fill runs once:
 * InitializeStaticMap builds the fixed vowel, kar, number and consonant tables, then
 * InitializeAvroKeyboard loads the key maps from a JSON file, chooses the currency sign on the
 * shared BanglaKeys instance and checks every single-key entry. The lookup methods map virtual
 * keys to CharacterModel, find conjuncts by longest matching suffix, map Bengali output back to an
 * English key, and classify strings. Every constructor call replaces the static Default, so the
 * newest instance is the shared one.
 */
using ZaldaRo.WindowsKeyMapper.IO;
using ZaldaRo.WindowsKeyMapper.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using XZen.Core;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
    public class KeyboardLayout
    {
        public static KeyboardLayout Default { get; set; }
        /// <summary>
        /// A relative path, resolved against the process's current working directory.
        /// </summary>
        public String AVRO_LAYOUT_FILE_1 = ".\\Data\\avro.json";
        public String AVRO_JUKTO_FILE_2 = ".\\Data\\Jukto.csv";

        public string Name { get; set; } = "QWERT";
        public String[] VOWEL_KARS;
        public String[] VOWELS;
        public String[] NUMBERS;
        public String[] CONSOTANTS;

        public Dictionary<String, String> H_CONSOTANTS;
        public Dictionary<String, String> MATRA_CONSOTANTS;
        public Dictionary<String, String> JUKTO_CONSOTANTS;

        public LayoutModel Keyboard { get; set; }
        private bool loaded = false;

        public KeyboardLayout()
        {
            KeyboardLayout.Default = this;
        }

        /// <summary>
        /// If loading throws, the error is logged and rethrown and loaded stays false, so a later
        /// call rebuilds both the static tables and the JSON map.
        /// </summary>
        public void Fill()
        {
            if (!loaded)
            {
                InitializeStaticMap();
                try
                {
                    InitializeAvroKeyboard();
                }
                catch (Exception exc)
                {
                    XZen.Core.Diagnostic.Console.WriteLine(exc.ToString());
                    throw;
                }
                this.loaded = true;
            }
        }

        public void InitializeStaticMap()
        {
            // Used by IsKarMatra; besides vowel signs it also holds the anusvara, visarga and
            // chandrabindu marks.
            VOWEL_KARS = new String[] {
            BanglaKeys.Instance.KA,
            BanglaKeys.Instance.KI,
            BanglaKeys.Instance.KII,
            BanglaKeys.Instance.KU,
            BanglaKeys.Instance.KUU,
            BanglaKeys.Instance.KE,
            BanglaKeys.Instance.KEI,
            BanglaKeys.Instance.KO,
            BanglaKeys.Instance.KOU,
            BanglaKeys.Instance.KRI,
            BanglaKeys.Instance.KNG,
            BanglaKeys.Instance.BISARGA,
            BanglaKeys.Instance.CHANDRABINDU
            };
            VOWELS = new String[] { "অ", "আ", "ই", "ঈ", "উ", "ঊ", "ঋ", "এ", "ঐ", "ও", "ঔ" };
            NUMBERS = new string[] { "১", "২", "৩", "৪", "৫", "৬", "৭", "৮", "৯", "০" };
            CONSOTANTS = new String[] { "ক", "খ", "গ", "ঘ", "ঙ", "চ", "ছ", "জ", "ঝ", "ঞ",
            "ট", "ঠ", "ড", "ঢ", "ণ", "ত", "থ", "দ", "ধ", "ন", "প", "ফ", "ব", "ভ", "ম",
            "য", "র", "ল", "শ", "ষ", "স", "হ", "য়", "ড়", "ঢ়" };

            // Maps an independent vowel to its dependent sign; অ has no entry.
            MATRA_CONSOTANTS = new Dictionary<String, String>();

            MATRA_CONSOTANTS["আ"] = BanglaKeys.Instance.KA;
            MATRA_CONSOTANTS["ই"] = BanglaKeys.Instance.KI;
            MATRA_CONSOTANTS["ঈ"] = BanglaKeys.Instance.KII;
            MATRA_CONSOTANTS["উ"] = BanglaKeys.Instance.KU;
            MATRA_CONSOTANTS["ঊ"] = BanglaKeys.Instance.KUU;
            MATRA_CONSOTANTS["ঋ"] = BanglaKeys.Instance.KRI;
            MATRA_CONSOTANTS["এ"] = BanglaKeys.Instance.KE;
            MATRA_CONSOTANTS["ঐ"] = BanglaKeys.Instance.KEI;
            MATRA_CONSOTANTS["ও"] = BanglaKeys.Instance.KO;
            MATRA_CONSOTANTS["ঔ"] = BanglaKeys.Instance.KOU;


            // Read by GetHEquivalent, so "ক" yields "খ".
            this.H_CONSOTANTS = new Dictionary<string, string>()
            {
                { "ক", "খ" },
                { "গ", "ঘ" },
                { "চ", "ছ" },
                { "জ", "ঝ" },
                { "ট", "ঠ" },
                { "ড", "ঢ" },
                { "ত", "থ" },
                { "থ", "দ" },
                { "দ", "ধ" },
                { "প", "ফ" },
                { "ব", "ভ" },
                { "র", "ড়" },
                { "ড়", "ঢ়" },
                { "শ", "ষ" },
                { "স", "শ" },
            };

              // Holds the same pairs as H_CONSOTANTS.
              this.JUKTO_CONSOTANTS = new Dictionary<string, string>()
            {
                { "ক", "খ" },
                { "গ", "ঘ" },
                { "চ", "ছ" },
                { "জ", "ঝ" },
                { "ট", "ঠ" },
                { "ড", "ঢ" },
                { "ত", "থ" },
                { "থ", "দ" },
                { "দ", "ধ" },
                { "প", "ফ" },
                { "ব", "ভ" },
                { "র", "ড়" },
                { "ড়", "ঢ়" },
                { "শ", "ষ" },
                { "স", "শ" },
           };
            
        }

        public LayoutModel InitializeAvroKeyboard()
        {
            // Keyboard is assigned before validation, so it stays set even if a later check
            // throws.
            Keyboard = ReaderExtn.ReadFromJsonFile<LayoutModel>(AVRO_LAYOUT_FILE_1);
            Keyboard.Fill();

            // An empty code, "inr" or any unknown code selects the rupee sign; only "ban" selects
            // taka.
            if (String.IsNullOrEmpty(Keyboard.Currency))
            {
                BanglaKeys.Instance.CURRENCY = BanglaKeys.Instance.RUPEE;
            }
            else if (Keyboard.Currency == "inr")
            {
                BanglaKeys.Instance.CURRENCY = BanglaKeys.Instance.RUPEE;
            }
            else if (Keyboard.Currency == "ban")
            {
                BanglaKeys.Instance.CURRENCY = BanglaKeys.Instance.TAKA;
            }
            else
                BanglaKeys.Instance.CURRENCY = BanglaKeys.Instance.RUPEE;

            // Rejects the whole layout when any single-key entry has an empty translation, and
            // puts that entry's JSON in the message.
            foreach (var x in this.Keyboard.SingleKeyMap)
            {
                if (String.IsNullOrEmpty(x.Translation.Akshar.ToCharacter()))
                {
                    throw new Exception("Layout is not in right composition. Key " + x.ToJson());
                }
            }

            return Keyboard;
        }

        public string GuessEnglish(String translated)
        {
            // The last entry with this translation wins. With no match the result is a single
            // space; a match with a null Character gives "".
            var template = Keyboard.SingleKeyMap.Where(x => x.Translation.Akshar.ToCharacter() == translated).LastOrDefault();
            if (template != null)
            {
                return template.Key.Character ?? "";
            }
            return " ";
        }

        public CharacterModel GetJuktoByDefinedCombination(String[] patterns)
        {
            var pattern = String.Join("", patterns);

            // Keeps the conjunct entries whose pattern ends the joined input. The stable OrderBy
            // makes the longest pattern win, and among equal lengths the last in the map. Example:
            // ["k","k","h"] becomes "kkh"; if "kh" and "kkh" both match, "kkh" is returned.
            List<JuktoAkhsarTemplate> matches = this.Keyboard.JuktoKeyMap.Where(x => pattern.EndsWith(x.Pattern)).ToList();
            var longest = matches.OrderBy(x => x.Pattern.Length).LastOrDefault();
            if (longest != null)
            {
                return new CharacterModel(longest.Akshar.ToCharacter()) { Letter=longest.Pattern,Continue= longest.Continue};
            }
            else return new CharacterModel();
        }

        public KeyLayoutTemplate2 GetConfiguredKey(VirtualKeyArgs key)
        {
            KeyLayoutTemplate2 template = null;
            // Picks the capital or non-capital entry to match the key; returns null when none
            // exists.
            if (key.IsCapital())
            {
                template = this.Keyboard.SingleKeyMap.Where(x => x.Key.Key == key.Key && x.Key.IsCapital()).FirstOrDefault();
            }
            else
            {
                template = this.Keyboard.SingleKeyMap.Where(x => x.Key.Key == key.Key && !x.Key.IsCapital()).FirstOrDefault();
            }

            return template;
        }

        public CharacterModel GetMappedKey(VirtualKeyArgs key, bool capitalize = false)
        {
            KeyLayoutTemplate2 template = null;
            // capitalize forces a lookup of the capital entry even when the key itself is not
            // capital.
            if (key.IsCapital() || capitalize)
            {
                template = this.Keyboard.SingleKeyMap.Where(x => x.Key.Key == key.Key && x.Key.IsCapital()).FirstOrDefault();
            }
            else
            {
                template = this.Keyboard.SingleKeyMap.Where(x => x.Key.Key == key.Key && !x.Key.IsCapital()).FirstOrDefault();
            }

            if (template != null)
            {
                return template.Translation;
            }
            else
            {
                return new CharacterModel();
            }
        }

        public CharacterModel GetMappedKey(Keys key, bool capital = false)
        {
            // Needs an exact match on the capital flag. A missing entry gives an empty
            // CharacterModel instead of null.
            var template = this.Keyboard.SingleKeyMap.Where(x => x.Key.Key == key && x.Key.IsCapital() == capital).FirstOrDefault();

            if (template != null)
            {
                return template.Translation;
            }
            else
            {
                return new CharacterModel();
            }
        }


        public string ToStringEquivalent(Keys key)
        {
            // A keyword K becomes "{K}"; keys missing from the table give "".
            var equ = HookedKeysTable.KeyStringEquivalents.Where(x => x.VK == key).FirstOrDefault();
            if (equ == null)
            {
                return "";
            }
            else
            {
                return "{" + equ.Keyword + "}";
            }
        }

        /// <summary>
        /// Tries the whole name, then its last character, keeping the whole name as Letter.
        /// Example: "সক" is not a key, its last character "ক" is, so the result is "খ" with Letter
        /// "সক". An empty name gives "\0", which matches nothing, so an empty model is returned.
        /// </summary>
        public CharacterModel GetHEquivalent(String name)
        {
            if (H_CONSOTANTS.ContainsKey(name))
            {
                return new CharacterModel(this.H_CONSOTANTS[name]) { Letter = name };
            }
            else
            {
                var lastchar = name.LastOrDefault().ToString() ?? "";
                if (this.H_CONSOTANTS.ContainsKey(lastchar))
                {
                    return new CharacterModel(this.H_CONSOTANTS[lastchar]) { Letter = name };
                }
                else
                {
                    return new CharacterModel();
                }
            }
        }

        public String GetKeyEquivalent(Keys key)
        {
            var equ = ToStringEquivalent(key);
            return equ;
        }

        public bool IsVowel(String word)
        {
            return VOWELS.Contains(word);
        }

        public bool IsKarMatra(String word)
        {
            return VOWEL_KARS.Contains(word);
        }

        public bool IsConsonant(String word)
        {
            // Longer strings must match a table entry exactly. A one-character string is checked
            // as itself, and an empty string becomes "\0", which gives false.
            if (word.Length > 1)
            {
                return CONSOTANTS.Contains(word);
            }
            else
            {
                return CONSOTANTS.Contains(word.LastOrDefault().ToString() ?? "");
            }
        }

    }




    /// <summary>
    /// Both Bangla entries hold the same text, so they cannot be told apart by value.
    /// </summary>
    public static class SupportedLanguage
    {
        public static String English = "English";
        public static String BanglaIndia = "বাংলা";
        public static String BanglaBangladesh = "বাংলা";
    }
}
