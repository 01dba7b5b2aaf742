/*
 * Holds the settings a writer reads: line count, akshar target, rhyme and charan schemes and seed
 * text. The constructor sets their defaults. Static helpers supply a built-in Bengali seed text,
 * split text into words and fall back to the built-in seed when a given one is too short. Clone
 * makes an independent copy through a JSON round-trip.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.Linq;

namespace ZaldaRo.ML.Builder
{
    public class PoetryBuildConfig
    {
        public string Token      { get; set; }
        public string EditorKey  { get; set; }
        public string Workspace  { get; set; }
        public int LineCount     { get; set; }
        public int AksharCount   { get; set; }
        public int MinimumAntomil  { get; set; }

        /// <summary>
        /// The nineteen-line writers set this to 18, alongside an akshar target of 16.
        /// </summary>
        public int AksharOverShootRange { get; set; }
        /// <summary>
        /// Compared as text. BasicPoetryWriter treats only the lower-case "prose" as unrhymed.
        /// </summary>
        public string RhymeSheme        { get; set; }

        public string SeedText { get; set; }
        public bool OddEvenEnabled { get; set; }
        
        /// <summary>
        /// Passed to EnableCharanScheme. The nineteen-line writers clear it.
        /// </summary>
        public string BrittoScheme { get; set; }
        
        public List<String> GetLines()
        {
            if (string.IsNullOrEmpty(this.SeedText))
            {
                return new List<string>();
            }

            // Splits on each of the two characters separately, so a "\r\n" pair yields an empty
            // entry between two lines. Empty entries are kept.
            return this.SeedText.Split("\r\n".ToCharArray()).ToList();
        }

        public PoetryBuildConfig()
        {
            MinimumAntomil = 1;
            LineCount = 14;
            OddEvenEnabled = false;
            RhymeSheme = "";
            SeedText = "";
            BrittoScheme = "";
            AksharOverShootRange = 1;
            AksharCount = 22;
        }

        public PoetryBuildConfig Clone()
        {
            // Only public read-write properties survive the round trip, and the new object shares
            // no references with this one.
            string serializeObject = JsonConvert.SerializeObject(this);
            var config = JsonConvert.DeserializeObject<PoetryBuildConfig>(serializeObject);

            return config;
        }        

        public bool IsRhyming()
        {
            // The comparison ignores case, so the stored "prose" is prose too. An empty value also
            // counts as not rhyming.
            if (String.Equals(RhymeSheme, RhymeScheme.None.ToString(), StringComparison.OrdinalIgnoreCase) || String.Equals(RhymeSheme, RhymeScheme.Prose.ToString(), StringComparison.OrdinalIgnoreCase) || String.IsNullOrEmpty(RhymeSheme))
            {
                return false;
            }

            return true;
        }

        public static PoetryBuildConfig GetSonnectConfig()
        {
            // The lower-case "prose" scheme makes Write switch rhyme off for this config.
            PoetryBuildConfig config = new PoetryBuildConfig()
            {
                AksharCount = 14,
                BrittoScheme = "",
                LineCount = 14,
                OddEvenEnabled = false,
                RhymeSheme = RhymeScheme.Prose.ToString().ToLower(),
                SeedText = GetSeedText()
            };

            return config;
        }

        public static List<string> GetSeedWords()
        {
            List<String> seedWords = BreakWords(GetSeedText());
            return seedWords;
        }

        public static List<string> BreakWords(string line)
        {
            if (line == null) return new List<string>();

            // Splits on spaces, drops tokens of two characters or fewer, then trims, following the
            // same rule as StringDataExtn.BreakWords.
            List<String> words = line
                         .Split(new char[] { ' ' })
                         .Where(x => !String.IsNullOrEmpty(x) && x.Length > 2)
                         .Select(x => x.Trim())
                         .ToList();
            return words;
        }

        public static string GetSeedText()
        {
            // Every line ends in "\n", and the leading spaces on some lines are kept in the text.
            string longtext =
                "যে বানিয়ে দিলো, সে কী তেপান্তর\n";
            longtext += "তেমন কিছু নয়\n";
            longtext += "হলে ঘসা কাচের গম্ভিরে কেন হাসবে\n";
            longtext += "       যেন চা, সঙ্গে  নোনতা জরুল\n";
            longtext += "উদয় গায়ে গায়ে আর কি\n";
            longtext += "        নেশা ছাড়া\n";
            longtext += "আকাশের কাৎ থেকে\n";
            longtext += "উঁচু পাহাড় থেকে\n";
            longtext += "নীচু মন থেকে\n";
            longtext += "আর কি ভাবে যেন নেশাও টপ্পা\n";
            longtext += "সে যে কী তেপান্তর\n";
            longtext += "কী ভাবে যেন আকাশের গায়ে\n";
            longtext += "            টাঙিয়ে দিয়েছে\n";

            return longtext;
        }

        public static string EnsureSeed(string baseSeed)
        {
            // Any seed that is null, empty or shorter than 100 characters is replaced by the whole
            // built-in seed.
            if (string.IsNullOrEmpty(baseSeed) || baseSeed.Length < 100)
            {
                return PoetryBuildConfig.GetSeedText();
            }
            else
                return baseSeed;
        }
    }
}
