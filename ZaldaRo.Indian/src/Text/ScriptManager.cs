/*
 * Loads a Bengali script model, derives character classes and equivalence groups from it, and uses
 * them to filter text, suggest interchangeable characters, rank words for sorting and write dates
 * in Bengali digits. A static cache maps a language string to a filled script model, and each
 * manager instance builds its own lookup lists from that model in InitCharachterSet. Most builders
 * read code points through the Model property rather than through their parameter, so the script
 * field has to be set before the lists are built. Most Is*, To* and suggestion methods also need
 * those lists to exist. Character classes come from reflecting over IWrittenScript property names
 * by prefix, so the property names decide which class a code point falls into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZaldaRo.Indian.Text
{
    /// <summary>
    /// Holds one script model plus the lists, groups and maps derived from it. Every list is
    /// rebuilt together by InitCharachterSet.
    /// </summary>
    public class ScriptManager : IScriptManager
    {
        /// <summary>
        /// Shared by all instances and keyed by the exact language string passed in. "bn" and "BN"
        /// therefore get separate cache entries, each with its own filled model.
        /// </summary>
        private static Dictionary<string, IWrittenScript> interpreters =  new Dictionary<string, IWrittenScript>();
        public string DefaultLanguage { get=> defaultLanguage; set=> defaultLanguage=value; }
        /// <summary>
        /// The getter builds lazily. When no script is set, it loads the default language and then
        /// builds the character sets. The setter only swaps the model and leaves every derived list
        /// as it was, so callers must run InitCharachterSet themselves after setting it.
        /// </summary>
        public IWrittenScript Model
        {
            get {
                if (script == null)
                {
                    script = GetInitializedScripts(DefaultLanguage);
                    InitCharachterSet(script);
                }
                return script;
            }
            set {
                this.script = value;
            }
        }
        /// <summary>
        /// Rhymers and Spellers are concatenations built in InitCharachterSet. A character found in
        /// several groups yields results from each group, in list order.
        /// </summary>
        public List<IEquivalentSet> Rhymers { get; set; }
        public List<IEquivalentSet> Spellers { get; set; }
        public List<IEquivalentSet> Ignores { get; set; }
        public List<IEquivalentSet> EqualBargas { get; set; }
        public List<IEquivalentSet> EqualSpellers { get; set; }
        public List<IEquivalentSet> EqualSigns { get; set; }
        public List<IEquivalentSet> EqualRhymers { get; set; }
        public List<Barga> Bargas { get; set; }
        /// <summary>
        /// Filled from the keys of AllMembers, which are the values of every public IWrittenScript
        /// property. It is the set of characters accepted by IsAllowedChar and the key set of both
        /// suggestion maps.
        /// </summary>
        public List<int> LimtedCharactersSet { get; set; }
        public List<int> AllConsonant { get; set; }
        public List<int> AllSemiVowel { get; set; }
        public List<int> AllVowel { get; set; }
        public List<int> AllSign { get; set; }
        public List<int> AllMatraKaar { get; set; }
        public List<int> AllDigit { get; set; }
        public List<int> AllBargaCharacters { get; set; }
        public List<int> NonSyllables { get; set; }
        public List<int> AllSpecial { get; set; }
        private Dictionary<int, string> AllMembers { get; set; }
        /// <summary>
        /// Maps a code point to its rank for ToSequence. Characters that are not listed rank 0.
        /// </summary>
        private Dictionary<int, int> SortOrders { get; set; }
        /// <summary>
        /// Built by SetSpellerEquivalentLevel. It maps each allowed character to its list of
        /// single-character candidate sets.
        /// </summary>
        public Dictionary<int, List<IEquivalentSet>> SuggestiveCharacterSet { get; set; }
        /// <summary>
        /// Built by SetEquivalentLevel(3), so it uses the barga-aware
        /// SuggestionCombinationMaxLevel.
        /// </summary>
        public Dictionary<int, List<IEquivalentSet>> RhymingCharacterSet { get; set; }
        private string defaultLanguage = "bn";
        IWrittenScript script = null;
        private ScriptManager() { }
        /// <summary>
        /// Loads or reuses the cached model for the language. For a new instance with a cached
        /// language, the lists are built because SortOrders is still null.
        /// </summary>
        public ScriptManager(string language)
        {
            this.script = GetInitializedScripts(language);
        }
        /// <summary>
        /// On a cache hit, the model is reused and the lists are built only if this instance has
        /// none yet. On a miss, every language string reaches the Bengali branch, because "bn" and
        /// default share it. The new model is filled, the lists are built, and the model is cached.
        /// The script field is assigned before InitCharachterSet runs because the builders read
        /// Model. The method returns Model, which by then is non-null and is simply returned.
        /// </summary>
        public virtual IWrittenScript GetInitializedScripts(string language)
        {
            if(interpreters.ContainsKey(language))
            {
                script = interpreters[language];
                if (SortOrders == null)
                {
                    InitCharachterSet(script);
                }
            }
            else
            {
                switch (language.ToLower())
                {
                    case "bn":
                    default:
                        script = new BengaliWrittenScript();
                        break;
                }
                script = FillScript(script);
                script = InitCharachterSet(script);
                interpreters[language] = script;
            }
            return this.Model;
        }
        /// <summary>
        /// The order of steps matters. Bargas must exist before AllBargaCharacters. Ignores,
        /// Rhymers and Spellers, together with LimtedCharactersSet from AllMembers, must exist
        /// before the two suggestion maps at the end, because those maps iterate over them. The
        /// model itself is only read, never changed, and is returned unchanged.
        /// </summary>
        public IWrittenScript InitCharachterSet(IWrittenScript model)
        {
            SortOrders = BuildSortOrder(model);
            AllVowel = GetAllVowel(model);
            AllConsonant = GetAllConsonant(model);
            AllSign = GetAllSign(model);
            AllDigit = GetAllDigit(model);
            AllMatraKaar = GetAllMatraKaar(model);
            NonSyllables = GetNonSyllables(model);
            Bargas = GetAllBarga(model);
            AllSpecial = GetAllEnglishSpecial (model);
            AllBargaCharacters = new List<int>();
            // Flattens the five groups into one list. A code point in two groups would appear
            // twice.
            Bargas.ForEach(x => AllBargaCharacters.AddRange(x.CharSet));
            Ignores = GetIgnoreSet(model);            
            // EqualSigns and EqualRhymers both come from BuildSpellerEquivalentCharacterSet as
            // separate new objects. Rhymers and Spellers therefore each hold the same seven groups
            // twice, so a match inside them returns its members twice.
            EqualBargas = BuildRhymerEquivalentBarga(model);
            EqualSigns = BuildRhymerEquivalentSign(model);
            EqualRhymers = BuildRhymerEquivalentCharacterSet(model);
            EqualSpellers = BuildSpellerEquivalentCharacterSet(model);
            Rhymers = new List<IEquivalentSet>();
            // Rhymers holds signs, rhymers and barga pairs, while Spellers below leaves out the
            // barga pairs.
            Rhymers.AddRange(EqualSigns);
            Rhymers.AddRange(EqualRhymers);
            Rhymers.AddRange(EqualBargas);
            Spellers = new List<IEquivalentSet>();
            Spellers.AddRange(EqualSigns);
            Spellers.AddRange(EqualRhymers);
            AllMembers = GetMembers(model);
            LimtedCharactersSet = AllMembers.Keys.ToList();
            SuggestiveCharacterSet = SetSpellerEquivalentLevel();
            RhymingCharacterSet = SetEquivalentLevel(3);
            return model;
        }

        /// <summary>
        /// A level of 3 or above uses the barga-aware suggestions, and levels 0 to 2 use the
        /// speller groups. A negative level matches neither branch and returns an empty dictionary.
        /// </summary>
        public Dictionary<int, List<IEquivalentSet>> SetEquivalentLevel(int level = 1)
        {
            Dictionary<int, List<IEquivalentSet>> suggestiveCharacterSet = new Dictionary<int, List<IEquivalentSet>>();
            if(level >= 3)
            {
                // The indexer assignment means a repeated character in LimtedCharactersSet just
                // overwrites its entry.
                LimtedCharactersSet.ForEach(ch => {
                    suggestiveCharacterSet[ch] = SuggestionCombinationMaxLevel(ch);
                });
            }
            else if(level >= 0 && level < 3)
            {
                LimtedCharactersSet.ForEach(ch => {
                    suggestiveCharacterSet[ch] = SuggestionCombinationVowelMatra(ch);
                });
            }
            return suggestiveCharacterSet;
        }

        /// <summary>
        /// Builds one entry per allowed character from SuggestionCombinationSpeller. It needs
        /// Ignores and Spellers to be set first.
        /// </summary>
        public Dictionary<int, List<IEquivalentSet>> SetSpellerEquivalentLevel()
        {
            Dictionary<int, List<IEquivalentSet>> suggestiveCharacterSet = new Dictionary<int, List<IEquivalentSet>>();
            LimtedCharactersSet.ForEach(ch => {
                suggestiveCharacterSet[ch] = SuggestionCombinationSpeller(ch);
            });
            return suggestiveCharacterSet;
        }

        /// <summary>
        /// The inclusive range is 0x980 to 0x9FF from FillScript, so 0x9FF passes and 0xA00 fails.
        /// Reading Model can trigger lazy loading.
        /// </summary>
        public bool IsValidChar(int ch)
        {
            return ch >= Model.StartRange && ch <= Model.EndRange;
        }

        public bool IsValidChar(char ch)
        {
            return ch >= Model.StartRange && ch <= Model.EndRange;
        }

        /// <summary>
        /// The char widens to int for the List&lt;int&gt; lookup. Membership is any IWrittenScript
        /// property value, so it can include values outside the Bengali range.
        /// </summary>
        public bool IsAllowedChar(char ch)
        {
            return LimtedCharactersSet.Contains(ch);
        }


        public bool IsSpecialChar(char ch)
        {
            return AllSpecial.Contains(ch);
        }


        /// <summary>
        /// Null or empty gives false. Surrounding whitespace is trimmed first, so a string of only
        /// spaces trims to empty and gives 0 == 0, which is true. Otherwise every remaining
        /// character must be allowed.
        /// </summary>
        public bool IsValidString(string word)
        {
            if (String.IsNullOrEmpty(word)) return false;
            word = word.Trim();
            int count = word.ToCharArray().Count(c => this.IsAllowedChar(c));
            return count == word.Length;
        }
        /// <summary>
        /// Counts vowels, consonants, vowel signs and the virama. The SEMI_ marks such as anusvara,
        /// candrabindu and visarga, the SIGN_ values and digits do not count.
        /// </summary>
        public bool IsAlpha(char ch)
        {
            return AllVowel.Contains(ch) || AllConsonant.Contains(ch) || AllMatraKaar.Contains(ch) || ch == Model.SEMI_VIRAMA;
        }

        public bool IsMatraKaar(char ch)
        {
            return AllMatraKaar.Contains(ch);
        }

        public bool IsAlphaNumeric(char ch)
        {
            return IsAlpha(ch) || AllDigit.Contains(ch);
        }

         public bool IsNonSyllable(int ch)
        {
            return NonSyllables.Contains(ch);
        }

        /// <summary>
        /// Trims the word, then keeps only alphanumerics and the characters in allowOnly. The
        /// default keeps commas, the danda, spaces, newlines and tabs. Latin letters, ASCII digits
        /// and other whitespace such as carriage returns are dropped. Null or empty comes back
        /// unchanged.
        /// </summary>
        public string ToSafeWord(string word, string allowOnly= ",,।। \n\t")
        {
            if(String.IsNullOrEmpty(word)) return word;
            word = word.Trim();
            char[] allowarray = allowOnly.ToArray();
            string newWord = new string(word.ToCharArray().Where(c => IsAlphaNumeric(c) || allowarray.Contains(c)).ToArray());
            return newWord;
        }
        /// <summary>
        /// Does not trim, but whitespace fails IsAlpha and is dropped anyway.
        /// </summary>
        public string ToAlphaString(string word)
        {
            if(String.IsNullOrEmpty(word)) return word;
            string newWord = new string(word.ToCharArray().Where(c => IsAlpha(c)).ToArray());
            return newWord;
        }
        public string ToAlphaNumericString(string word)
        {
            if (String.IsNullOrEmpty(word)) return word;
            string newWord = new string(word.ToCharArray().Where(c => IsAlphaNumeric(c)).ToArray());
            return newWord;
        }
        /// <summary>
        /// Removes the KEY_ characters left in AllSpecial, which excludes newline, space, tab,
        /// semicolon and full stop, so those survive. An exclamation mark is then stripped
        /// separately.
        /// </summary>
        public string RemoveSpecialCharacter(string word)
        {
            if (String.IsNullOrEmpty(word)) return word;
            word = word.Trim();
            string newWord = new string(word.ToCharArray().Where(c => !IsSpecialChar(c)).ToArray());
            newWord = newWord.Replace("!","");
            return newWord;
        }         

        public bool IsBarga(int ch)
        {
            Barga b = GetBarga(ch);
            return b != null;
        }
        /// <summary>
        /// Returns the first group whose CharSet contains the character, or null. Only the five
        /// groups from GetAllBarga are searched, so the CONSONANT_A characters give null.
        /// </summary>
        public Barga GetBarga(int ch)
        {
            Barga b = Bargas.Where(x => x.CharSet.Contains(ch)).FirstOrDefault();
            return b;
        }

        /// <summary>
        /// Rebuilds the digit list by reflection on every call instead of reading AllDigit like the
        /// other checks do.
        /// </summary>
        public bool IsDigit(int ch)
        {
            List<int> digits = GetAllDigit(Model);
            return digits.Any(x=>x == ch);
        }

        public bool IsVowel(int ch)
        {
            return AllVowel.Any(x => x == ch);
        }
        public bool IsConsonant(int ch)
        {
            return AllConsonant.Any(x => x == ch);
        }
        public bool IsSign(int ch)
        {
            return AllSign.Any(x => x == ch); ;
        }
        public bool IsJuktoViram(int ch)
        {
            return ch == Model.SEMI_VIRAMA;
        }

        /// <summary>
        /// True when any ignore set contains the character. With GetIgnoreSet as shown, those are
        /// visarga, candrabindu and anji.
        /// </summary>
        public bool IsIgnorable(int ch)
        {
             var list = Ignores.Where(x => x.CharSet.Contains(ch));
             return list.Any();
        }

        /// <summary>
        /// Writes the Unicode Bengali block code points onto the model, whatever language was
        /// requested. A subclass can override this to supply another block.
        /// </summary>
        public virtual IWrittenScript FillScript(IWrittenScript model)
        {
            // StartRange and SEMI_ANJI share 0x980. In GetMembers, only one of those names
            // survives for that value, whichever reflection lists later.
            model.StartRange = 0x980;
            model.EndRange = 0x9ff;            
            model.SEMI_ANJI = 0x980;
            model.SEMI_CANDRABINDU = 0x981;
            model.SEMI_ANUSVARA = 0x982;
            model.SEMI_VISARGA = 0x983;
            model.VOWEL_2436 = 0x984;
            model.VOWEL_A = 0x985;
            model.VOWEL_AA = 0x986;
            model.VOWEL_I = 0x987;
            model.VOWEL_II = 0x988;
            model.VOWEL_U = 0x989;
            model.VOWEL_UU = 0x98a;
            model.VOWEL_RI = 0x98b;
            model.VOWEL_LI = 0x98c;
            model.VOWEL_2445 = 0x98d;
            model.VOWEL_2446 = 0x98e;
            model.VOWEL_E = 0x98f;
            model.VOWEL_AI = 0x990;
            model.VOWEL_2449 = 0x991;
            model.VOWEL_2450 = 0x992;
            model.VOWEL_O = 0x993;
            model.VOWEL_OU = 0x994;
            model.CONSONANT_K_KA = 0x995;
            model.CONSONANT_K_KHA = 0x996;
            model.CONSONANT_K_GA = 0x997;
            model.CONSONANT_K_GHA = 0x998;
            model.CONSONANT_K_NG = 0x999;
            model.CONSONANT_C_CHA = 0x99A;
            model.CONSONANT_C_CHHA = 0x99B;
            model.CONSONANT_C_JA = 0x99C;
            model.CONSONANT_C_JHA = 0x99D;
            model.CONSONANT_C_NG = 0x99E;
            model.CONSONANT_D_TA = 0x99F;
            model.CONSONANT_D_THA = 0x9A0;
            model.CONSONANT_D_DA = 0x9A1;
            model.CONSONANT_D_DHA = 0x9A2;
            model.CONSONANT_D_NA = 0x9A3;
            model.CONSONANT_T_TA = 0x9A4;  
            model.CONSONANT_T_THA = 0x9A5;
            model.CONSONANT_T_DA = 0x9A6;
            model.CONSONANT_T_DHA = 0x9A7;
            model.CONSONANT_T_NA = 0x9A8;
            model.CONSONANT_2473 = 0x9A9;
            model.CONSONANT_P_PA = 0x9AA;
            model.CONSONANT_P_PHA = 0x9AB;
            model.CONSONANT_P_BA = 0x9AC;
            model.CONSONANT_P_BHA = 0x9AD;
            model.CONSONANT_P_MA = 0x9AE;
            model.CONSONANT_A_JA = 0x9AF;
            model.CONSONANT_A_RA = 0x9B0;
            model.CONSONANT_2481 = 0x9B1;
            model.CONSONANT_A_LA = 0x9B2;
            model.CONSONANT_2483 = 0x9B3;
            model.CONSONANT_2484 = 0x9B4;
            model.CONSONANT_2485 = 0x9B5;
            model.CONSONANT_A_SHA = 0x9B6;
            model.CONSONANT_A_SHHA = 0x9B7;
            model.CONSONANT_A_SA = 0x9B8;
            model.CONSONANT_A_HA = 0x9B9;
            model.SIGN_2490 = 0x9ba;
            model.SIGN_2491 = 0x9BB;
            model.SIGN_NUKTA = 0x9BC;
            model.SIGN_AVAGRAHA = 0x9BD;
            model.MATRA_AA = 0x9BE;
            model.MATRA_I = 0x9BF;
            model.MATRA_II = 0x9C0;
            model.MATRA_U = 0x9C1;
            model.MATRA_UU = 0x9C2;
            model.MATRA_RI = 0x9C3;
            model.SIGN_2500 = 0x9C4;
            model.SIGN_2501 = 0x9C5;
            model.SIGN_2502 = 0x9C6;
            model.MATRA_E = 0x9C7;
            model.MATRA_AI = 0x9C8;
            model.SIGN_2505 = 0x9C9;
            model.SIGN_2506 = 0x9CA;
            model.MATRA_O = 0x9CB;
            model.MATRA_OU = 0x9CC;
            model.SEMI_VIRAMA = 0x9CD;
            model.CONSONANT_A_TA = 0x9CE;
            model.SIGN_2511 = 0x9CF;
            model.SIGN_2512 = 0x9D0;
            model.SIGN_2513 = 0x9D1;
            model.SIGN_2514 = 0x9D2;
            model.SIGN_2515 = 0x9D3;
            model.SIGN_2516 = 0x9D4;
            model.SIGN_2517 = 0x9D5;
            model.SIGN_2518 = 0x9D6;
            model.SIGN_AU = 0x9D7;
            model.SIGN_2520 = 0x9D8;
            model.SIGN_2521 = 0x9D9;
            model.SIGN_2522 = 0x9DA;
            model.SIGN_2523 = 0x9DB;
            model.CONSONANT_A_RHA = 0x9DC;
            model.CONSONANT_A_RHHA = 0x9DD;
            model.SIGN_2526 = 0x9DE;
            model.CONSONANT_A_YA = 0x9DF;
            model.CONSONANT_A_RI = 0x9E0;
            model.CONSONANT_A_LI = 0x9E1;
            model.SIGN_LI = 0x9E2;
            model.SIGN_2531 = 0x9E3;
            model.SIGN_2532 = 0x9E4;
            model.SIGN_2533 = 0x9E5;
            model.DIGIT_ZERO = 0x9E6;
            model.DIGIT_ONE = 0x9E7;
            model.DIGIT_TWO = 0x9E8;
            model.DIGIT_THREE = 0x9E9;
            model.DIGIT_FOUR = 0x9EA;
            model.DIGIT_FIVE = 0x9EB;
            model.DIGIT_SIX = 0x9EC;
            model.DIGIT_SEVEN = 0x9ED;
            model.DIGIT_EIGHT = 0x9EE;
            model.DIGIT_NINE = 0x9EF;
            model.SIGN_MIDDLE_DIAGONAL = 0x9F0;
            model.SIGN_LOWER_DIAGONA = 0x9F1;
            model.SIGN_RUPEE_MARK = 0x9F2;
            model.SIGN_2547 = 0x9F3;
            model.SIGN_2548 = 0x9F4;
            model.SIGN_2549 = 0x9F5;
            model.SIGN_2550 = 0x9F6;
            model.SIGN_2551 = 0x9F7;
            model.SIGN_2552 = 0x9F8;
            model.SIGN_2553 = 0x9F9;
            model.SIGN_2554 = 0x9FA;
            model.SIGN_2555 = 0x9FB;
            model.SIGN_2556 = 0x9FC;
            model.SIGN_2557 = 0x9FD;
            model.SIGN_2558 = 0x9FE;
            return model;
        }
        /// <summary>
        /// The parameter is not read; every key comes from Model. Ranks leave gaps between groups,
        /// such as 26 then 31, and stay below 100 so each fits one base-100 digit in
        /// PositionalValue. Dictionary.Add throws on a repeated key, so every code point listed
        /// must be distinct.
        /// </summary>
        public Dictionary<int, int> BuildSortOrder(IWrittenScript script)
        {
            Dictionary<int, int> ch = new Dictionary<int, int>();
            // The virama ranks 0, the same as any unlisted character, so it adds nothing to a
            // word's sort value.
            ch.Add(Model.SEMI_VIRAMA,0);
            ch.Add(Model.VOWEL_A,6);
            ch.Add(Model.VOWEL_AA,7);
            ch.Add(Model.MATRA_AA,8);
            ch.Add(Model.VOWEL_I,9);
            ch.Add(Model.MATRA_I,10);
            ch.Add(Model.VOWEL_II,11);
            ch.Add(Model.MATRA_II,12);
            ch.Add(Model.VOWEL_U,13);
            ch.Add(Model.MATRA_U,14);
            ch.Add(Model.VOWEL_UU,15);
            ch.Add(Model.MATRA_UU,16);
            ch.Add(Model.VOWEL_RI,17);
            ch.Add(Model.MATRA_RI,18);
            ch.Add(Model.VOWEL_E,19);
            ch.Add(Model.MATRA_E,20);
            ch.Add(Model.VOWEL_AI,21);
            ch.Add(Model.MATRA_AI,22);
            ch.Add(Model.VOWEL_O,23);
            ch.Add(Model.MATRA_O,24);
            ch.Add(Model.VOWEL_OU,25);
            ch.Add(Model.MATRA_OU,26);
            ch.Add(Model.CONSONANT_K_KA,31);
            ch.Add(Model.CONSONANT_K_KHA,32);  
            ch.Add(Model.CONSONANT_K_GA,33);
            ch.Add(Model.CONSONANT_K_GHA,34);
            ch.Add(Model.CONSONANT_K_NG,35);
            ch.Add(Model.CONSONANT_C_CHA,41);
            ch.Add(Model.CONSONANT_C_CHHA,42);
            ch.Add(Model.CONSONANT_C_JA,43);
            ch.Add(Model.CONSONANT_C_JHA,44);
            ch.Add(Model.CONSONANT_C_NG,45);
            ch.Add(Model.CONSONANT_D_TA,51);
            ch.Add(Model.CONSONANT_D_THA,52);
            ch.Add(Model.CONSONANT_D_DA,53);
            // CONSONANT_A_RHA and CONSONANT_A_RHHA are slotted at 54 and 56, between the D-group
            // letters, rather than with the other CONSONANT_A letters.
            ch.Add(Model.CONSONANT_A_RHA,54);
            ch.Add(Model.CONSONANT_D_DHA,55);
            ch.Add(Model.CONSONANT_A_RHHA,56);
            ch.Add(Model.CONSONANT_D_NA,57);
            ch.Add(Model.CONSONANT_T_TA,61);
            ch.Add(Model.CONSONANT_T_THA,62);  
            ch.Add(Model.CONSONANT_T_DA,63);
            ch.Add(Model.CONSONANT_T_DHA,64);
            ch.Add(Model.CONSONANT_T_NA,65);
            ch.Add(Model.CONSONANT_P_PA,71);
            ch.Add(Model.CONSONANT_P_PHA,72);
            ch.Add(Model.CONSONANT_P_BA,73);
            ch.Add(Model.CONSONANT_P_BHA,74);
            ch.Add(Model.CONSONANT_P_MA,75);
            ch.Add(Model.CONSONANT_A_JA,80);
            ch.Add(Model.CONSONANT_A_RA,81);
            ch.Add(Model.CONSONANT_A_LA,82);
            ch.Add(Model.CONSONANT_A_SHA,83);
            ch.Add(Model.CONSONANT_A_SHHA,84);
            ch.Add(Model.CONSONANT_A_SA,85);
            ch.Add(Model.CONSONANT_A_HA,86);
            ch.Add(Model.CONSONANT_A_YA,87);
            ch.Add(Model.CONSONANT_A_LI,88);
            ch.Add(Model.SEMI_ANUSVARA,89);
            ch.Add(Model.SEMI_VISARGA,90);
            ch.Add(Model.SEMI_CANDRABINDU,91);

            return ch;
        }

        /// <summary>
        /// Maps several multi-character strings to a single representative code point, using values
        /// read from Model. Assigning through the indexer means a repeated key keeps the last
        /// value.
        /// </summary>
        public virtual Dictionary<string, int> GetEquivalenChar(IWrittenScript script)
        {
            Dictionary<string, int> ch = new Dictionary<string, int>();
            ch["ক্ষ"] = Model.CONSONANT_K_KHA;
            ch["জ্ঞ"] = Model.CONSONANT_K_GA;
            ch["ৎ"] = Model.CONSONANT_T_THA;
            ch["ওই"] = Model.VOWEL_AI;
            ch["য়ে"] = Model.VOWEL_E;
            ch["অউ"] = Model.VOWEL_OU;
            ch["ত্ব"] = Model.CONSONANT_T_TA;
            return ch;
        }
        /// <summary>
        /// Creates one group named IGNORE. Because the suggestion builders check it first, these
        /// three marks always map only to themselves, even though candrabindu is also in the
        /// speller "n" group.
        /// </summary>
        public virtual List<IEquivalentSet> GetIgnoreSet(IWrittenScript script)
        {
            List<IEquivalentSet> list = new List<IEquivalentSet>();
            IEquivalentSet conson = new ConsonantEquivalentSet();
            conson.Name = "IGNORE";
            conson.CharSet.Add(Model.SEMI_VISARGA);
            conson.CharSet.Add(Model.SEMI_CANDRABINDU);
            conson.CharSet.Add(Model.SEMI_ANJI);
            list.Add(conson);
            return list;
        }
        /// <summary>
        /// Reads every public instance property declared on IWrittenScript whose name starts with
        /// the prefix and casts its value to int. Matching is by prefix only, so "CONSONANT_A"
        /// picks up every CONSONANT_A_* name. The list follows the order in which reflection
        /// returns the properties, and the barga index logic depends on that order.
        /// </summary>
        public virtual List<int> GetAllCharacters(IWrittenScript script, String prefix)
        {
            List<int> list = new List<int>();
            var type = typeof(IWrittenScript);
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            list = properties.Where(p => p.Name.StartsWith(prefix)).Select(p => (int)p.GetValue(script)).ToList();
            return list;
        }

        /// <summary>
        /// Maps each property value to its name. When two properties share a value, the later one
        /// overwrites the earlier, so the key set is the distinct values. Every property must be an
        /// int, or the cast throws.
        /// </summary>
        public Dictionary<int, string> GetMembers(IWrittenScript script)
        {
            Dictionary<int, string> members = new Dictionary<int, string>();
            var type = typeof(IWrittenScript);
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            foreach (var pro in properties)
            {
                int val = (int)pro.GetValue(script);
                members[val] = pro.Name;
            }
            return members;
        }
        /// <summary>
        /// Returns one entry per distinct code in the sequence, with "KEY_NOTFOUND" for codes that
        /// no property holds. Repeated codes collapse into one key.
        /// </summary>
        public Dictionary<int, string> GetMembers(IWrittenScript script, List<int> charSecuence)
        {
            Dictionary<int, string> members = GetMembers(script);
            Dictionary<int, string> subMembers = new Dictionary<int, string>();
            foreach (var ch in charSecuence)
            {
                subMembers[ch] = members.ContainsKey(ch) ? members[ch] : "KEY_NOTFOUND";
            }
            return subMembers;
        }
        public virtual List<int> GetAllVowel(IWrittenScript script)
        {
            string prefix = "VOWEL";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetAllConsonant(IWrittenScript script)
        {
            string prefix = "CONSONANT";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        /// <summary>
        /// Collects the KEY_ values and then takes five whitespace and punctuation keys back out,
        /// so RemoveSpecialCharacter leaves them in text. List.Remove deletes only the first match
        /// and does nothing when the value is absent.
        /// </summary>
        public virtual List<int> GetAllEnglishSpecial(IWrittenScript script)
        {
            string prefix = "KEY";
            List<int> list = GetAllCharacters(script, prefix);
            list.Remove(Model.KEY_NEWLINE);
            list.Remove(Model.KEY_SPACE);
            list.Remove(Model.KEY_TAB);
            list.Remove(Model.KEY_SEMICOLON);
            list.Remove(Model.KEY_FULLSTOP);
            return list;
        }

        /// <summary>
        /// The same three marks as the ignore set, returned as plain code points for IsNonSyllable.
        /// </summary>
        public virtual List<int> GetNonSyllables(IWrittenScript script)
        {
            List<int> list = new List<int>();
            list.Add(Model.SEMI_ANJI);
            list.Add(Model.SEMI_VISARGA);
            list.Add(Model.SEMI_CANDRABINDU);         
            return list;
        }

        /// <summary>
        /// Collects MATRA_ values. The virama is a SEMI_ property, so removing it changes nothing
        /// unless some MATRA_ property holds the same value.
        /// </summary>
        public virtual List<int> GetAllMatraKaar(IWrittenScript script)
        {
            string prefix = "MATRA";
            List<int> list = GetAllCharacters(script, prefix);
            list.Remove(Model.SEMI_VIRAMA);
            return list;
        }
        public virtual List<int> GetAllSign(IWrittenScript script)
        {
            string prefix = "SIGN";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetAllDigit(IWrittenScript script)
        {
            string prefix = "DIGIT";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        /// <summary>
        /// With the properties FillScript sets, each CONSONANT_K, C, D, T and P prefix gives five
        /// consonants. The ordering rule of GetAllCharacters decides which index each one gets.
        /// </summary>
        public virtual List<int> GetBargaK(IWrittenScript script)
        {
            string prefix = "CONSONANT_K";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetBargaC(IWrittenScript script)
        {
            string prefix = "CONSONANT_C";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetBargaD(IWrittenScript script)
        {
            string prefix = "CONSONANT_D";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetBargaT(IWrittenScript script)
        {
            string prefix = "CONSONANT_T";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetBargaP(IWrittenScript script)
        {
            string prefix = "CONSONANT_P";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        public virtual List<int> GetBargaA(IWrittenScript script)
        {
            string prefix = "CONSONANT_A";
            List<int> list = GetAllCharacters(script, prefix);
            return list;
        }
        /// <summary>
        /// Holds only the five K, C, D, T and P groups. SuggestionCombinationMaxLevel indexes each
        /// group by position, so every group needs at least as many members as the largest index
        /// looked up.
        /// </summary>
        public List<Barga> GetAllBarga(IWrittenScript script)
        {
            List<Barga> list = new List<Barga>();
            list.Add(new Barga { CharSet = GetBargaK(script), Name ="KB" }); 
            list.Add(new Barga { CharSet = GetBargaC(script), Name ="CB" });
            list.Add(new Barga { CharSet = GetBargaD(script), Name ="DB" });
            list.Add(new Barga { CharSet = GetBargaT(script), Name ="TB" });
            list.Add(new Barga { CharSet = GetBargaP(script), Name ="PB" });
            return list;
        }
        /// <summary>
        /// Joins vowels, vowel signs, SIGN_ values and consonants in that order. Digits and the
        /// SEMI_ marks are left out.
        /// </summary>
        public List<int> GetPrintableCharacter()
        {
            List<int> list = new List<int>();
            list.AddRange(AllVowel);
            list.AddRange(AllMatraKaar);
            list.AddRange(AllSign);
            list.AddRange(AllConsonant);
            return list;
        }
        /// <summary>
        /// A character outside the script range, or an ignorable one, maps only to itself as an AT_
        /// set. For a barga consonant, index 0 or 2 pairs with the next member and index 1 or 3
        /// with the previous member. Any other index draws its members from Rhymers. Every group
        /// then adds its member at the same index as UP_ sets, including the character itself. If K
        /// follows FillScript order, K_GA sits at index 2 and gets {GA, GHA}, followed by GA, C_JA,
        /// D_DA, T_DA and P_BA.
        /// </summary>
        public List<IEquivalentSet> SuggestionCombinationMaxLevel(int ch)
        {
            List<IEquivalentSet> list = new List<IEquivalentSet>();
            if (!IsValidChar(ch))
            {
                IEquivalentSet charSet = new EquivalentSet();
                charSet.Name = "AT_" + ch;
                charSet.CharSet.Add(ch);
                list.Add(charSet);
            }
            else
            {
                bool isIgnorable = false;
                // Keeps scanning after a hit, so the result is simply whether any ignore set
                // contains the character.
                foreach (var ignore in Ignores)
                {
                    if (ignore.CharSet.Any(x => x == ch)) isIgnorable = true;
                }
                if (isIgnorable)
                {
                    IEquivalentSet charSetI = new EquivalentSet();
                    charSetI.Name = "AT_" + ch;
                    charSetI.CharSet.Add(ch);
                    list.Add(charSetI);
                }
                else
                {
                    var barga = GetBarga(ch);
                    if (barga != null)
                    {

                        int index = barga.CharSet.IndexOf(ch);
                        // Pairs follow the pattern used in BuildRhymerEquivalentBarga, where index
                        // 0 goes with 1 and index 2 goes with 3.
                        if (index == 0 || index == 2)
                        {
                            IEquivalentSet left = new EquivalentSet();
                            int right = index + 1;
                            left.Name = "BR_" + ch;
                            left.CharSet.Add(barga.CharSet[index]);
                            left.CharSet.Add(barga.CharSet[right]);
                            list.Add(left);
                        }
                        else if (index == 1 || index == 3)
                        {
                            IEquivalentSet right = new EquivalentSet();
                            int left = index - 1;
                            right.Name = "BR_" + ch;
                            right.CharSet.Add(barga.CharSet[index]);
                            right.CharSet.Add(barga.CharSet[left]);
                            list.Add(right);
                        }
                        else
                        {
                            // Reached for index 4 or higher. In FillScript order that is the
                            // nasal. K_NG is in the speller "n" group, which appears twice in
                            // Rhymers, so its members are added twice.
                            foreach (var set in Rhymers)
                            {
                                if (set.CharSet.Contains(ch))
                                {
                                    foreach (var item in set.CharSet)
                                    {
                                        IEquivalentSet rh = new EquivalentSet();
                                        rh.Name = "RH_" + ch;
                                        rh.CharSet.Add(item);
                                        list.Add(rh);
                                    }
                                }
                            }
                        }
                        // Runs for every barga index, including the paired cases above, so each
                        // result ends with one entry per group.
                        foreach (var brg in Bargas)
                        {
                            int up = brg.CharSet[index];
                            IEquivalentSet charSet = new EquivalentSet();
                            charSet.Name = "UP_" + ch;
                            charSet.CharSet.Add(up);
                            list.Add(charSet);
                        }
                    }
                    else
                    {
                        // A character found in no Rhymers group gets an empty list here. VOWEL_U,
                        // for example, gets U, UU, U, UU, because the "u" group is present twice.
                        foreach (var set in Rhymers)
                        {
                            if (set.CharSet.Contains(ch))
                            {
                                foreach (var item in set.CharSet)
                                {
                                    IEquivalentSet charSet = new EquivalentSet();
                                    charSet.Name = "RH_" + ch;
                                    charSet.CharSet.Add(item);
                                    list.Add(charSet);
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Uses the same steps as SuggestionCombinationSpeller: out-of-range and ignorable
        /// characters map to themselves, and other characters expand through Spellers, which has no
        /// barga pairs.
        /// </summary>
        public List<IEquivalentSet> SuggestionCombinationVowelMatra(int ch)
        {
            List<IEquivalentSet> list = new List<IEquivalentSet>();
            if (!IsValidChar(ch))
            {
                IEquivalentSet charSet = new EquivalentSet();
                charSet.Name = "AT_" + ch;
                charSet.CharSet.Add(ch);
                list.Add(charSet);
            }
            else
            {
                bool isIgnorable = false;
                foreach (var ignore in Ignores)
                {
                    if (ignore.CharSet.Any(x => x == ch)) isIgnorable = true;
                }
                if (isIgnorable)
                {
                    IEquivalentSet charSetI = new EquivalentSet();
                    charSetI.Name = "AT_" + ch;
                    charSetI.CharSet.Add(ch);
                    list.Add(charSetI);
                }
                else
                {
                    foreach (var set in Spellers)
                    {
                        if (set.CharSet.Contains(ch))
                        {
                            foreach (var item in set.CharSet)
                            {
                                IEquivalentSet rh = new EquivalentSet();
                                rh.Name = "RH_" + ch;
                                rh.CharSet.Add(item);
                                list.Add(rh);
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Each member of each matching Spellers group becomes its own single-element RH_ set.
        /// VOWEL_O matches both the "o" and "a" groups, in both copies, and so gives O, OU, A, O,
        /// A, AA twice, which is twelve sets.
        /// </summary>
        public List<IEquivalentSet> SuggestionCombinationSpeller(int ch)
        {
            List<IEquivalentSet> list = new List<IEquivalentSet>();
            if (!IsValidChar(ch))
            {
                IEquivalentSet charSet = new EquivalentSet();
                charSet.Name = "AT_" + ch;
                charSet.CharSet.Add(ch);
                list.Add(charSet);
            }
            else
            {
                bool isIgnorable = false;
                foreach (var ignore in Ignores)
                {
                    if (ignore.CharSet.Any(x => x == ch)) isIgnorable = true;
                }
                if (isIgnorable)
                {
                    IEquivalentSet charSetI = new EquivalentSet();
                    charSetI.Name = "AT_" + ch;
                    charSetI.CharSet.Add(ch);
                    list.Add(charSetI);
                }
                else
                {
                    foreach (var set in Spellers)
                    {
                        if (set.CharSet.Contains(ch))
                        {
                            foreach (var item in set.CharSet)
                            {
                                IEquivalentSet rh = new EquivalentSet();
                                rh.Name = "RH_" + ch;
                                rh.CharSet.Add(item);
                                list.Add(rh);
                            }
                        }
                    }
                }
            }
            return list;
        }

        public virtual List<IEquivalentSet> BuildConsonantCharacterSet(IWrittenScript script)
        {
            List<IEquivalentSet> list = BuildSpellerEquivalentCharacterSet(script);
            return list;
        }
        /// <summary>
        /// Builds seven groups: i, u, o, a, j, n and s. VOWEL_O and VOWEL_A are each in two groups.
        /// The n group mixes consonants with the candrabindu and anusvara marks. Each call creates
        /// new set objects.
        /// </summary>
        public virtual List<IEquivalentSet> BuildSpellerEquivalentCharacterSet(IWrittenScript script)
        {
            List<IEquivalentSet> list = new List<IEquivalentSet>();           
            IEquivalentSet i = new EquivalentSet();
            i.Name = "i";
            i.CharSet.Add(Model.VOWEL_I);
            i.CharSet.Add(Model.VOWEL_II);
            i.CharSet.Add(Model.VOWEL_RI);

            IEquivalentSet u = new EquivalentSet();
            u.Name = "u";
            u.CharSet.Add(Model.VOWEL_U);
            u.CharSet.Add(Model.VOWEL_UU);
            
            IEquivalentSet o = new EquivalentSet();
            o.Name = "o";
            o.CharSet.Add(Model.VOWEL_O);
            o.CharSet.Add(Model.VOWEL_OU);
            o.CharSet.Add(Model.VOWEL_A);

            IEquivalentSet a = new EquivalentSet();
            a.Name = "a";
            a.CharSet.Add(Model.VOWEL_O);
            a.CharSet.Add(Model.VOWEL_A);
            a.CharSet.Add(Model.VOWEL_AA);

            ConsonantEquivalentSet j = new ConsonantEquivalentSet();
            j.Name = "j";
            j.CharSet.Add(Model.CONSONANT_C_JA);
            j.CharSet.Add(Model.CONSONANT_A_JA);
            j.CharSet.Add(Model.CONSONANT_A_YA);

            ConsonantEquivalentSet n = new ConsonantEquivalentSet();
            n.Name = "n";
            n.CharSet.Add(Model.CONSONANT_D_NA);
            n.CharSet.Add(Model.CONSONANT_T_NA);
            n.CharSet.Add(Model.SEMI_CANDRABINDU);
            n.CharSet.Add(Model.CONSONANT_C_NG);
            n.CharSet.Add(Model.CONSONANT_K_NG);
            n.CharSet.Add(Model.SEMI_ANUSVARA);

            ConsonantEquivalentSet s = new ConsonantEquivalentSet();
            s.Name = "s";
            s.CharSet.Add(Model.CONSONANT_A_SA);
            s.CharSet.Add(Model.CONSONANT_A_SHA);
            s.CharSet.Add(Model.CONSONANT_A_SHHA);
            s.CharSet.Add(Model.CONSONANT_A_HA);

            list.Add(i);
            list.Add(u);
            list.Add(o);
            list.Add(a);
            list.Add(j);
            list.Add(n);            
            list.Add(s);
            return list;
        }

        public virtual List<IEquivalentSet> BuildRhymerEquivalentCharacterSet(IWrittenScript script)
        {
            return BuildSpellerEquivalentCharacterSet( script);
        }

        /// <summary>
        /// Takes a fresh copy of the groups and pairs indices 0 and 1 as "_12" and indices 2 and 3
        /// as "_34" for each group. Index 4 is never paired, so a group with fewer than four
        /// members would throw.
        /// </summary>
        public virtual List<IEquivalentSet> BuildRhymerEquivalentBarga(IWrittenScript script)
        {
            List<IEquivalentSet> list = new List<IEquivalentSet>();
            List<Barga> bargas = GetAllBarga(script);
            foreach (var barga in bargas)
            {
                ConsonantEquivalentSet l = new ConsonantEquivalentSet();
                l.Name = barga.Name +"_12";
                l.CharSet.Add(barga.CharSet[0]);
                l.CharSet.Add(barga.CharSet[1]);
                list.Add(l);
                
                ConsonantEquivalentSet r = new ConsonantEquivalentSet();
                r.Name = barga.Name +"_34";
                r.CharSet.Add(barga.CharSet[2]);
                r.CharSet.Add(barga.CharSet[3]);
                list.Add(r);
            }
            return list;
        }
        
        public virtual List<IEquivalentSet> BuildRhymerEquivalentSign(IWrittenScript script)
        {
            return BuildSpellerEquivalentCharacterSet(script);
        }

        /// <summary>
        /// Turns a word into a double, so that comparing the numbers orders the words by the ranks
        /// from BuildSortOrder.
        /// </summary>
        public double ToSortOrder(String word) {
            int[] sequence = ToSequence(word);
            double ord = PositionalValue(sequence);
            return ord;
        }

        /// <summary>
        /// Treats each rank as one base-100 digit after the point. The ranks [31, 8] give 0.31 +
        /// 0.0008 = 0.3108, so the word [31] at 0.31 sorts before it, as a prefix should. By about
        /// the eighth character the place value is near 1e-16, so differences that late fall below
        /// double precision. The loop adds the smallest terms first.
        /// </summary>
        public double PositionalValue(int[] sequence) {            
            double val = 0;
            for (int i = (sequence.Length - 1); i >= 0; i--) {
                double p = sequence[i] * Math.Pow(100, -(i + 1));
                val += p;
            }
            return val;
        }
        /// <summary>
        /// Needs SortOrders to be built. Characters without a rank, spaces included, become 0.
        /// </summary>
        public int[] ToSequence(String word) {
            List<int> position = new List<int>();
            word.ToCharArray().ToList().ForEach(ch => {
                if(SortOrders.ContainsKey(ch)) {
                    position.Add(SortOrders[ch]);
                } else {
                    position.Add(0);
                }
            });
            return position.ToArray();
        }

        /// <summary>
        /// Reads the culture's short month name and replaces it in the dd-MMM-yyyy text with the
        /// model's MonthToSafeString result. Remaining ASCII digits then become Bengali digits. It
        /// reads the script field directly rather than Model, so the script must already be set.
        /// </summary>
        public string ToSafeDateString(DateTime date)
        {
            string month = date.ToString("MMM");
            String repDateStr = date.ToString("dd-MMM-yyyy").Replace(month,script.MonthToSafeString(month));
            String sortDateString = TranslateToNumeric(repDateStr);
            return sortDateString;
        }

        public string TranslateToNumeric(string number)
        {
            List<char> list = new List<char>();
            foreach (var c in number)
            {
                list.Add(TranslateToNumeric(c));
            }
            return new string(list.ToArray());
        }

        /// <summary>
        /// ASCII digits map to the model's DIGIT_ code points, so '7' becomes 0x9ED. Every other
        /// character is returned unchanged through the default branch.
        /// </summary>
        public char TranslateToNumeric(char ch)
        {
            int charAt = Model.DIGIT_ZERO;
            switch (ch)
            {
                case '0':
                    charAt = Model.DIGIT_ZERO;
                    break;
                case '1':
                    charAt = Model.DIGIT_ONE;
                    break;
                case '2':
                    charAt = Model.DIGIT_TWO;
                    break;
                case '3':
                    charAt = Model.DIGIT_THREE;
                    break;
                case '4':
                    charAt = Model.DIGIT_FOUR;
                    break;
                case '5':
                    charAt = Model.DIGIT_FIVE;
                    break;
                case '6':
                    charAt = Model.DIGIT_SIX;
                    break;
                case '7':
                    charAt = Model.DIGIT_SEVEN;
                    break;
                case '8':
                    charAt = Model.DIGIT_EIGHT;
                    break;
                case '9':
                    charAt = Model.DIGIT_NINE;
                    break;
                default:
                    charAt = ch;
                    break;
            }
            return (char)charAt;
        }

    }
}
