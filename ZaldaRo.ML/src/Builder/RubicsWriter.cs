/*
 * Writes a fixed nineteen-line poem. Its repeated and rhyming lines follow the table from
 * RhymeReplace.GetRhypeScheme, which is keyed by line numbers 1 to 19. The first two lines are
 * built freely. Each later line either copies the stored text of the line named by ReplaceLine, or
 * is built to rhyme with the last word of the line named by RhymeLine. Each accepted line's text
 * is written back into its table entry so that later lines can refer to it.
 */
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Apply;
using ZaldaRo.ML.Poetry;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System;

namespace ZaldaRo.ML.Builder
{
    public class RubicsWriter : BasicPoetryWriter
    {
        public RubicsWriter(PoetryBuildConfig _config, IWordManager manager) : base(_config, manager)
        {
        }

        public override async Task<Poem> Write()
        {
            Poem poem = new Poem();
            string debugLine = "";
            await Task.Run(() =>
            {
                var linecollections = new Dictionary<string, PlainTextLine>();

                string seedContent = config.SeedText;
                // These assignments change the config object shared with the caller, overriding
                // its line count, akshar target and scheme for this form.
                config.BrittoScheme = "";
                config.AksharCount = 16;
                config.AksharOverShootRange = 18;
                config.LineCount = 19;
                this.PoetryPattern = PoetryPattern.rubics;

                var textBuilder = CreateTextBuilder(this.PoetryPattern);
                textBuilder.BuildContext(seedContent);

                poem.LineRhymeScheme = RhymeReplace.GetRhypeScheme();
                int currentline = 1;

                while (currentline <= config.LineCount)
                {
                    // The table needs an entry for every key from 1 through LineCount. A
                    // referenced line must already have been written for its TextLine to be set.
                    var lineRhyme = poem.LineRhymeScheme[currentline];

                    bool enableRhyme = currentline > 2;
                    bool enteredAsLine = false;

                    PlainTextLine tempTextline = textBuilder.CreateLine(true);

                    if (!enableRhyme)
                    {
                        string lastline = textBuilder.GetLastOrRandomeLine(config);
                        tempTextline = textBuilder.BuildLine(lastline, textBuilder.GetLastWord(lastline), false);
                        enteredAsLine = true;
                        debugLine = debugLine + Environment.NewLine + tempTextline.Representation;
                    }
                    else if (!lineRhyme.ToRhymeLine)
                    {
                        // For a refrain line, the earlier line's stored text is parsed back into a
                        // line, so it repeats word for word.
                        tempTextline = tempTextline.Parse(poem.LineRhymeScheme[lineRhyme.ReplaceLine].TextLine);
                        enteredAsLine = true;
                        debugLine = debugLine + Environment.NewLine + tempTextline.Representation;
                    }
                    else
                    {
                        RhymeReplace rootRhymeline = poem.LineRhymeScheme[lineRhyme.RhymeLine];
                        string lastline = textBuilder.GetLastOrRandomeLine(config);
                        // The rhyme target is the last word of the root line's stored text, not of
                        // the line just written.
                        string rhymingword = textBuilder.GetLastWord(rootRhymeline.TextLine);
                        tempTextline = textBuilder.BuildLine(lastline, rhymingword, enableRhyme);
                        debugLine = debugLine + Environment.NewLine + tempTextline.Representation;

                        if (linecollections.ContainsKey(tempTextline.ToLine()))
                        {
                            enteredAsLine = false;
                            Debug.WriteLine("Duplicate line.. should not be added. Loop it through");
                            if (++loopcounter > MAX_TRY)
                                break;
                            // A repeat of any earlier line is dropped and the same line number is
                            // tried again. Refrain copies skip this check.
                            continue;
                        }

                        enteredAsLine = true;
                    }

                    var newline = tempTextline.ToLine();

                    if (tempTextline.IsEmpty() == false && enteredAsLine)
                    {
                        // Recording the text here lets later duplicate checks reject the same
                        // line.
                        linecollections[newline] = tempTextline;
                        lineRhyme.TextLine = tempTextline.ToLine();
                        currentline++;
                        poem.Lines.Push(tempTextline);
                        Debug.WriteLine(newline);
                        textBuilder.AddLineToConext(tempTextline);
                    }
                    else if (++loopcounter > MAX_TRY)
                        break;
                }
            });

            return poem;
        }
    }
}
