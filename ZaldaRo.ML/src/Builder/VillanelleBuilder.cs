/*
 * Builds villanelle lines from a shared context. BuildLine picks a seed from the context, or a
 * rhyming word when a rhyme is required. It then grows a whole line or, when a charan scheme is
 * set, assembles the line charan by charan, using a fresh TextBuilder per charan sized to that
 * charan's akshar count. RhymeReplace.GetRhypeScheme maps each of nineteen line numbers to the
 * line it must rhyme with or repeat.
 */
using ZaldaRo.ML.Contract;
using ZaldaRo.ML.Data;
using System;
using System.Linq;

namespace ZaldaRo.ML.Builder
{
    public class VillanelleBuilder : TextBuilder
    {
        public VillanelleBuilder(IWordManager manager) : base(manager)
        {

        }

        public override PlainTextLine BuildLine(string lastLineContext, string lastWord,bool doIneed2Rhyme)
        {
            PlainTextLine line = null;
            // isbackword is true exactly when no rhyme is needed; it is passed as
            // BuildCharanByCharan's forward argument, so the non-rhyming case takes the forward
            // branch there.
            bool isbackword = !doIneed2Rhyme;
            for (int i = 0; i < GivenContext.Count; i++)
            {
                //pick a word from the seed text
                var seed_text = GivenContext.Randomize().FirstOrDefault().Word;
                if (!isbackword)
                {
                    seed_text = this.GetNextRhythimicWord(lastWord);
                }
                //CharanBasedCalc
                if (string.IsNullOrEmpty(this.charanScheme))
                {
                    if (isbackword)
                    {
                        line = this.GrowForwardToMinimum(seed_text);
                    }
                    else
                    {
                        line = this.GrowBackwardToMinimum(seed_text);
                    }
                }
                else
                {
                    //Building line Charan by Charan..
                    line = this.BuildCharanByCharan(seed_text, isbackword);
                }

                if (this.IsLineApproximatelyComplete(line))
                {
                    return line;
                }
            }
            // The last attempt's line is returned even if incomplete, and null is returned when
            // GivenContext is empty.
            return line;
        }

        protected override bool IsLineComplete(PlainTextLine givenline)
        {
            var totalOverShootLimit = (this.MaxAksharCount + overshoot);//base count + overshot
            // Example: with MaxAksharCount 36 and overshoot 2, a total of 35 returns false, while
            // 36, 38 and 40 return true.
            if (givenline.TotalAksharCount >= this.MaxAksharCount || totalOverShootLimit <= givenline.TotalAksharCount)
            {
                return true;
            }

            return false;
        }

        //with charan only..
        public PlainTextLine BuildCharanByCharan(string seedword, bool forward)
        {
            int charanIndex = 0;
            PlainTextLine line = this.CreateLine();
            // charanIndex advances only after a charan is accepted, so a failed attempt repeats
            // the same charan with a new seed.
            while (charanIndex < this.CharanSettings.Length)
            {
                var charanSetting = this.CharanSettings[charanIndex];
                //grow to maxaksharcount of the charan..
                //as this is villanelle the backward needs to be reslved with rythimic words 
                //charan by charan..
                if (charanIndex == this.CharanSettings.Length - 1)
                {
                    if (forward)
                    {
                        var charanSeed = this.GetNextRandomWord();
                        var forwardbuilder = new TextBuilder(this.WordManager);
                        forwardbuilder.CharanSettings = this.CharanSettings;
                        forwardbuilder.MaxAksharCount = this.CharanSettings[charanIndex];
                        var validforwardline = forwardbuilder.GrowForwardToMinimum(charanSeed);
                        if (validforwardline.IsCharanComplete(this.charanScheme))
                        {
                            charanIndex++;
                            line.AddWord(validforwardline);
                        }
                    }
                    else
                    {
                        var seednextwords = this.GetNextRhythimicWords();
                        // Rhyming candidates are tried in order, and the first whose sub-line
                        // completes the charan is appended; if none does, the while loop retries
                        // the final charan.
                        foreach (var option in seednextwords)
                        {
                            var seednextword = option.Word;
                            var nextbuilder = new TextBuilder(this.WordManager);
                            nextbuilder.CharanSettings = this.CharanSettings;
                            nextbuilder.MaxAksharCount = this.CharanSettings[charanIndex];
                            var validline = nextbuilder.GrowBackwardToMinimum(seednextword);
                            if (validline.IsCharanComplete(this.charanScheme))
                            {
                                charanIndex++;
                                line.AddWord(validline);
                                break;
                            }

                        }
                    }
                }
                else
                {
                    var charanSeed = this.GetNextRandomWord();
                    var messyBuilder = new TextBuilder(this.WordManager);
                    messyBuilder.CharanSettings = this.CharanSettings;
                    messyBuilder.MaxAksharCount = this.CharanSettings[charanIndex];
                    var messyline = messyBuilder.GrowForwardToMinimum(charanSeed);
                    // Middle charans must hit their size exactly; the final charan is checked with
                    // IsCharanComplete against charanScheme instead.
                    if (messyline.IsLineComplete(messyBuilder.MaxAksharCount))
                    {
                        charanIndex++;
                        line.AddWord(messyline);
                    }
                }
            }
            return line;
        }


    }

    public class RhymeReplace
    {
        public int LineNumber { get; set; }
        public Boolean ToRhymeLine { get; set; }

        public int RhymeLine { get; set; }

        public int ReplaceLine { get; set; }

        public string TextLine { get; set; }

        public RhymeReplace(int lineno)
        {
            this.ToRhymeLine = false;
            this.LineNumber = lineno;
        }

        /// <summary>
        /// Rhyme and refrain scheme of the nineteen lines
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, RhymeReplace> GetRhypeScheme()
        {
            var subpattern = new System.Collections.Generic.Dictionary<int, RhymeReplace>();
            subpattern.Add(1, new RhymeReplace(1)); //sto string.. 
            subpattern.Add(2, new RhymeReplace(2));
            subpattern.Add(3, new RhymeReplace(3) { ToRhymeLine = true, RhymeLine = 1 });
            subpattern.Add(4, new RhymeReplace(4) { ToRhymeLine = true, RhymeLine = 1 });
            subpattern.Add(5, new RhymeReplace(5) { ToRhymeLine = true, RhymeLine = 2 });
            subpattern.Add(6, new RhymeReplace(6) { ToRhymeLine = false, ReplaceLine = 1 });
            subpattern.Add(7, new RhymeReplace(7) { ToRhymeLine = true, RhymeLine = 1 });
            subpattern.Add(8, new RhymeReplace(8) { ToRhymeLine = true, RhymeLine = 2 });
            subpattern.Add(9, new RhymeReplace(9) { ToRhymeLine = false, ReplaceLine = 3 }); //mukhra
            subpattern.Add(10, new RhymeReplace(10) { ToRhymeLine = true, RhymeLine = 1 });
            subpattern.Add(11, new RhymeReplace(11) { ToRhymeLine = true, RhymeLine = 2 });
            subpattern.Add(12, new RhymeReplace(12) { ToRhymeLine = false, ReplaceLine = 1 });
            subpattern.Add(13, new RhymeReplace(13) { ToRhymeLine = true, RhymeLine = 1 });
            subpattern.Add(14, new RhymeReplace(14) { ToRhymeLine = true, RhymeLine = 2 });
            subpattern.Add(15, new RhymeReplace(15) { ToRhymeLine = false, ReplaceLine = 3 }); //mukhra
            subpattern.Add(16, new RhymeReplace(16) { ToRhymeLine = true, RhymeLine = 1 });
            subpattern.Add(17, new RhymeReplace(17) { ToRhymeLine = true, RhymeLine = 2 });
            subpattern.Add(18, new RhymeReplace(18) { ToRhymeLine = false, ReplaceLine = 1 });
            subpattern.Add(19, new RhymeReplace(19) { ToRhymeLine = false, ReplaceLine = 3 });// no string.. only resting
            return subpattern;
        }
    }

    /// <summary>
    /// Values other than None are distinct powers of two, so they can be combined bitwise.
    /// </summary>
    public enum RhymeScheme
    {
        None = 0,
        Prose = 1,
        Poyar = 2,
        Alternate = 4,
        ByEight = 8,
    }
}
