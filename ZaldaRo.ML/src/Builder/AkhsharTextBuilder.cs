/*
 * Builds lines to an akshar target by growing outward from a seed word one neighbour at a time.
 * BuildLine picks a start word, which is a rhyming one when rhyme is on, and passes it to the base
 * class's forward or backward growth. GrowlineToMinimum replaces the base step that adds words.
 * Each recursion adds a word and asks CanItTakeMore how many akshar are still missing. It then
 * draws the next word from up to twenty successors or predecessors whose akshar count fits the
 * previous word. A dead end marks the line and raises the shared loopCounter.
 */
using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;
using System.Diagnostics;
using ZaldaRo.ML.Data;

namespace ZaldaRo.ML.Builder
{
    public class AkhsharTextBuilder : TextBuilder
    {
        /// <summary>
        /// Assigned only here, so GrowlineToMinimum always takes the random akshar-matched pick
        /// rather than walking the options in order.
        /// </summary>
        private bool enableSkipOddEven = false;

        public AkhsharTextBuilder(IWordManager manager)
            : base(manager)
        {
        }

        public override PlainTextLine BuildLine(string lastLineContext, string lastWord, bool doIneed2Rhyme)
        {
            PlainTextLine builtLine = CreateLine(true);

            // Allows at most one start word per context entry. An empty context skips the loop and
            // returns the blank line from CreateLine.
            for (int i = 0; i < GivenContext.Count; i++)
            {
                string startWord = GetRandomContextWord(new int[] { 2, 4 });

                if (doIneed2Rhyme)
                {
                    for (int tries = 0; tries < 10; tries++)
                    {
                        // The akshar count of the previous line's last word decides which counts a
                        // candidate may have. The first guessed option wins; otherwise
                        // GetNextRhythimicWord supplies one.
                        int aksharCount = WordManager.GetAksharCount(lastWord);
                        int[] aksharCounts = GetPossibleAksharCountCombinations(aksharCount);
                        List<LikeWord> options = GuessRhythimicWord(lastWord, GivenContext, aksharCounts);
                        startWord = options.Any() ? options.FirstOrDefault().Word : GetNextRhythimicWord(lastWord);

                        if (!string.IsNullOrEmpty(startWord))
                        {
                            break;
                        }
                    }

                    // Grown backward so that the chosen rhyming word stays at the end of the line.
                    builtLine = GrowBackwardToMinimum(startWord);
                }
                else
                {
                    builtLine = GrowForwardToMinimum(startWord);
                }
                // Let's ensure the PlainTextLine contains minimum requried
                if (IsLineComplete(builtLine))
                {
                    // Returns the first complete line. If no attempt completes, the last attempt
                    // is returned as it stands.
                    return builtLine;
                }
            }

            return builtLine;
        }

        protected override PlainTextLine GrowlineToMinimum(string seedword, PlainTextLine givenline)
        {
            if (givenline == null)
            {
                givenline = this.CreateLine(true);
            }
            givenline.AddWord(seedword);

            // A positive result is the number of akshar still needed; zero or less stops growth.
            int minimumAksharRequired = CanItTakeMore(givenline);
            // The line is not complete yet. Try to grow the line out more.
            if (minimumAksharRequired > 0)
            {
                // The direction follows the line: a backward line is extended with words that
                // precede the seed.
                List<LikeWord> options = !givenline.IsBackWard ? WordManager.NextWord(seedword, 20) : WordManager.PreviousWord(seedword, 20);
                int[] aksharCountCombinations = GetPossibleAksharCountCombinations(givenline.PreviousWordAksharCount);
                var updatedGivenLine = givenline;
                var wordDepleted = 0;
                // Each pass recurses with one more word, so a single call may add many words. The
                // loop ends once nothing is missing or the options run out.
                for (int i = 0; i < options.Count && minimumAksharRequired > 0; i++)
                {
                    string nextword = "";
                    if (!enableSkipOddEven)
                    {
                        nextword = GetaRandomAkhsarWord(options, aksharCountCombinations);
                    }
                    else
                    {
                        nextword = options[i].Word;
                    }
                    wordDepleted++;
                    updatedGivenLine = GrowlineToMinimum(nextword, updatedGivenLine);

                    minimumAksharRequired = CanItTakeMore(updatedGivenLine);
                }
                // This count is zero only when no neighbour was returned, which means the seed
                // word leads nowhere.
                if (wordDepleted <= 0)
                {
                    Debug.WriteLine("Not found a word..need to feedback to try different word");
                    givenline.DeadEndForOddEven = true;
                    loopCounter++;
                }
                return updatedGivenLine;
            }

            return givenline;
        }
    }
}
