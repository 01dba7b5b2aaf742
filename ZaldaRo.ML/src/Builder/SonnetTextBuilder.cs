/*
 * Builds sonnet-style lines. BuildLine picks a random start word from the context. For a rhyming
 * line it may swap in a word from GetNextRhythimicWord for the previous line's last word. It then
 * grows the line forward or backward. When a charan scheme is set, BuildCharanByCharan assembles
 * the line segment by segment instead. seedusecount lasts for the builder's lifetime and limits
 * how often the same random pick is replaced by the rhyme word.
 */
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Poetry;
using System.Collections.Generic;
using System.Linq;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Builder
{
    public class SonnetTextBuilder : TextBuilder
    {
        /// <summary>
        /// Counts, for each randomly picked start word, how many rhyming attempts it has been drawn
        /// for.
        /// </summary>
        private readonly Dictionary<string, int> seedusecount = new Dictionary<string, int>();

        public SonnetTextBuilder(IWordManager manager) : base(manager)
        {
        }

        public override PlainTextLine BuildLine(string lastLineContext, string lastWord, bool doIneed2Rhyme)
        {
            PlainTextLine builtline = null;

            // Rhyming lines grow backward so the rhyme word ends the line; free lines grow
            // forward.
            var forward = !doIneed2Rhyme;

            for (int i = 0; i < GivenContext.Count; i++)
            {
                // A fresh shuffle on each attempt. The loop allows one attempt per context word.
                string startWord = GivenContext.Randomize().FirstOrDefault().Word;

                if (!forward)
                {
                    string prevWord = GetNextRhythimicWord(lastWord);
                    seedusecount[startWord] = seedusecount.ContainsKey(startWord) == false ? 1 : seedusecount[startWord] + 1;

                    // The rhyme word replaces the random pick only while that pick has been drawn
                    // fewer than five times. For example, on the fifth draw of the same word the
                    // count reaches 5, so the random word itself starts the line.
                    if (seedusecount[startWord] < 5)
                    {
                        startWord = prevWord;
                    }
                }

                // Without a charan scheme the line is grown as one piece to the builder's akshar
                // target.
                if (string.IsNullOrEmpty(this.charanScheme))
                {
                    if (forward)
                    {
                        builtline = GrowForwardToMinimum(startWord);
                    }
                    else
                    {
                        builtline = GrowBackwardToMinimum(startWord);
                    }
                }
                else
                {
                    builtline = BuildCharanByCharan(startWord, forward);
                }

                if (IsLineComplete(builtline))
                {
                    return builtline;
                }
            }

            // If no attempt gives a complete line, the last attempt is returned, or null when the
            // context is empty.
            return builtline;
        }

        /// <summary>
        /// Each charan is grown by a fresh TextBuilder whose MaxAksharCount is that charan's
        /// setting. cc advances only when a piece is complete, so a failed charan is retried. For
        /// example, with settings {8, 6}, an 8-akshar forward piece is added first. It is followed
        /// by a 6-akshar final piece that must also satisfy the charan scheme.
        /// </summary>
        public virtual PlainTextLine BuildCharanByCharan(string seedword, bool forward)
        {
            int cc = 0;
            PlainTextLine builtLine = CreateLine(true);
            while (cc < this.CharanSettings.Length)
            {
                if (cc == CharanSettings.Length - 1)
                {
                    if (forward)
                    {
                        string nextword = GetNextRandomWord();
                        var textBuilder = new TextBuilder(this.WordManager);
                        textBuilder.CharanSettings = CharanSettings;
                        textBuilder.MaxAksharCount = CharanSettings[cc];

                        var line = textBuilder.GrowForwardToMinimum(nextword);

                        if (line.IsCharanComplete(charanScheme))
                        {
                            cc++;
                            builtLine.AddWord(line);
                        }
                    }
                    else
                    {
                        // The options are tried in order, and the first backward-grown piece that
                        // meets the scheme closes the line. If none fits, the while loop fetches
                        // the options again.
                        List<LikeWord> options = GetNextRhythimicWords();

                        foreach (LikeWord option in options)
                        {
                            var nextword = option.Word;
                            var textBuilder = new TextBuilder(WordManager);
                            textBuilder.CharanSettings = CharanSettings;
                            textBuilder.MaxAksharCount = CharanSettings[cc];
                            var line = textBuilder.GrowBackwardToMinimum(nextword);

                            if (line.IsCharanComplete(charanScheme))
                            {
                                cc++;
                                builtLine.AddWord(line);
                                break;
                            }
                        }
                    }

                }
                else
                {
                    string nextword = GetNextRandomWord();
                    var textBuilder = new TextBuilder(WordManager);
                    textBuilder.CharanSettings = CharanSettings;
                    textBuilder.MaxAksharCount = CharanSettings[cc];

                    // Middle charans always grow forward from a random word, and each is checked
                    // only against its own akshar setting.
                    var line = textBuilder.GrowForwardToMinimum(nextword);

                    if (line.IsLineComplete(textBuilder.MaxAksharCount))
                    {
                        cc++;
                        builtLine.AddWord(line);
                    }
                }
            }
            return builtLine;
        }
    }
}
