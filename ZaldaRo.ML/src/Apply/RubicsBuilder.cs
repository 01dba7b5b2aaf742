/*
 * Builds six-line poems in which every word has the same fixed akshar count, on top of the sonnet
 * builder. WriteRubicsAsync forces the config to 36 akshars over six lines, builds a context from
 * the seed text, then asks BuildLine for lines until six non-empty ones are stored. BuildLine
 * retries GrowForwardToMinimumFixedLength, which recursively appends context-following words of
 * exactly four akshars and backs a word out when CanItTakeMore reports a value beyond overshoot.
 * The shared _poem both collects the lines and feeds the repeat filter.
 */
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Poetry;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ZaldaRo.ML.Apply
{
    public class RubicsBuilder : SonnetTextBuilder
    {
        /// <summary>
        /// Required akshar count of every word placed in a line; with the 36-akshar target set in
        /// WriteRubicsAsync, a full line takes nine words.
        /// </summary>
        const int WORD_SIZE_FIXED = 4;
        IWordManager _manager;
        PoetryBuildConfig _config;
        Poem _poem;
        Dictionary<string, string> uniqueWords = new Dictionary<string, string>();

        public RubicsBuilder(IWordManager manager) : base(manager)
        {
            _manager = manager;
            // WordExtention.WordManager is set through the type name, so it is shared by every
            // builder, and the last one constructed wins.
            WordExtention.WordManager = this._manager;
            _poem = new Poem();
        }

        public RubicsBuilder(IWordManager manager, PoetryBuildConfig config, Poem poem = null) : base(manager)
        {
            WordExtention.WordManager = manager;
            _manager = manager;
            _config = config;
            // A null poem is replaced so _poem is never null; a poem passed in is used as is, and
            // its words are later excluded from new lines.
            if (poem == null)
            {
                poem = new Poem();
            }

            _poem = poem;
        }

        public override PlainTextLine BuildCharanByCharan(string seedword, bool forward)
        {
            return base.BuildCharanByCharan(seedword, forward);
        }

        public override PlainTextLine BuildLine(string lastLineContext, string lastWord,bool doIneed2Rhyme)
        {
            var seed_text = this.GetNextRandomWord(WORD_SIZE_FIXED);
            string newseed = new string(seed_text.ToCharArray());

            //based on seed text find possible line..
            PlainTextLine line = null;
            // Makes up to GivenContext.Count attempts with the same seed. The last attempt's line
            // is returned even if incomplete, and null is returned when the context is empty
            // because the loop never runs.
            for (int i = 0; i < this.GivenContext.Count; i++)
            {
                this.loopCounter = 0;
                line = this.GrowForwardToMinimumFixedLength(newseed, WORD_SIZE_FIXED);
                if (this.IsLineComplete(line))
                {
                    return line;
                }
            }

            return line;
        }

        /// <summary>
        /// Grow the textline with fixed lentgth words
        /// </summary>
        public virtual PlainTextLine GrowForwardToMinimumFixedLength(string seedword, int wordSize, PlainTextLine givenline = null)
        {
            if (givenline == null)
            {
                givenline = this.CreateLine(true);
                // The seed opens the line only if its akshar count matches exactly; otherwise the
                // line starts empty, but the seed is still used below to look up following words.
                if (this._manager.GetAksharCount(seedword) == wordSize)
                {
                    givenline.AddWord(seedword);
                }
            }
            else
            {
                if (this._manager.GetAksharCount(seedword) == wordSize)
                {
                    givenline.AddWord(seedword);
                }
            }

            if (this.IsLineCompleteOrOvershoot(givenline))
            {
                return givenline;
            }

            //context has all previous line words..so adding poem which are alredy written
            //so that we dont need to recheck..
            var previousWords = this._poem.GetAllWordToDictionary();
            var givenlinewords = givenline.GetAllWordToDictionary();
            foreach (var item in givenlinewords)
            {
                previousWords[item.Key] = item.Value;
            }
            //pull all similar following words that begins the given seed and is of fixedlength
            var givenwords = WordManager.NextWordFromContext(GivenContext, seedword, 20).Where(x => x.Word.Length > wordSize).Take(100).ToList().Randomize().ToList();
            var sumsyllableCount = this.GetPossibleAksharCountCombinations(givenline.PreviousWordAksharCount);
            int noofpossibilityCount = 0;
            for (int i = 0; i < givenwords.Count; i++)
            {
                string word = "";

                word = givenwords[i].Word;
                int thisword = WordManager.GetAksharCount(word);
                if (previousWords.ContainsKey(word) || thisword != wordSize)
                {
                    //it contains of different size..
                    continue;
                }

                // Counts every word that passed the filters, even one that is backed out later, so
                // the dead-end flag below is set only when no candidate qualified at all.
                noofpossibilityCount++;

                // The recursion appends to the same givenline instance and keeps growing from it,
                // so on return the line may hold several new words.
                givenline = this.GrowForwardToMinimumFixedLength(word, wordSize, givenline);

                var canItTakeMoreAkshar = this.CanItTakeMore(givenline);
                // Only the magnitude matters: with overshoot 2, a result of 3 or -3 backs the word
                // out and the next candidate is tried, while anything from -2 to 2 returns the
                // line.
                if (Math.Abs(canItTakeMoreAkshar) > this.overshoot)
                {
                    //Akshar count would be a huge overflow later..better to backread..
                    givenline.SubstractWord(word);
                }
                else
                {
                    return givenline;
                }
            }

            if (noofpossibilityCount <= 0)
            {
                Debug.WriteLine("Not found a word..need to feedback to try different word");
                givenline.DeadEndForOddEven = true;
                loopCounter++;
            }

            return givenline;
        }

        public async Task<Poem> WriteRubicsAsync(PoetryBuildConfig config)
        {
            string debugLine = "";
            await Task.Run(() =>
            {
                _config = config;
                Dictionary<string, PlainTextLine> allLines = new Dictionary<string, PlainTextLine>();
                var seedtext = config.SeedText;
                // These settings overwrite the caller's config object: 36 akshars per line,
                // tolerance 2, exactly six lines.
                this.MaxAksharCount = 36;
                this.overshoot = 2;
                config.BrittoScheme = "";
                config.AksharCount = 36;
                config.AksharOverShootRange =42;
                config.LineCount = 6;
                if (string.IsNullOrEmpty(seedtext))
                {
                    seedtext = PoetryBuildConfig.GetSeedText();
                }
                //provide the seed texst to the builder
                this.BuildContext(seedtext);
                int linecounter = 1;
                while (linecounter <= config.LineCount)
                {
                    var coreached = false;
                    PlainTextLine line = this.CreateLine();
                    //candidate lines are the following lines..we need to be carefull with overshooting
                    string this_line_context = GetLastOrRandomeLine(config);
                    //get the last word of last line
                    var lastword = GetLastWord(this_line_context);
                    line = BuildLine(this_line_context, lastword,false);
                    coreached = true;
                    debugLine += Environment.NewLine + line.Representation;
                    var newline = line.ToLine();
                    // An empty line is discarded without advancing linecounter, so BuildLine is
                    // called again until six non-empty lines exist.
                    if (!line.IsEmpty() && coreached)
                    {
                        allLines[newline] = line;
                        linecounter++;
                        this._poem.Lines.Push(line);
                        System.Diagnostics.Debug.WriteLine(newline);
                        this.AddLineToConext(line);
                    }
                }

                return this._poem;
            });
            // _poem is never reset, so repeated calls keep pushing onto one poem and widen its
            // exclusion set.
            return _poem;
        }


    }
}
