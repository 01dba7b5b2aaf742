using ZaldaRo.ML.Data;
using ZaldaRo.ML.Apply;
using ZaldaRo.ML.Poetry;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System;

namespace ZaldaRo.ML.Builder
{
    public class VillanelleWriter : BasicPoetryWriter
    {
        public VillanelleWriter(PoetryBuildConfig _config, IWordManager manager) : base(_config, manager)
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
                // Writes into the config passed to the constructor, replacing its scheme, akshar
                // settings and line count with the fixed values of this form.
                config.BrittoScheme = "";
                config.AksharCount = 16;
                config.AksharOverShootRange = 18;
                config.LineCount = 19;
                this.PoetryPattern = PoetryPattern.villanelle;

                var textBuilder = CreateTextBuilder(this.PoetryPattern);
                textBuilder.BuildContext(seedContent);

                poem.LineRhymeScheme = RhymeReplace.GetRhypeScheme();
                int currentline = 1;

                while (currentline <= config.LineCount)
                {
                    // Every key from 1 through LineCount must be present in the table. Entries
                    // pointed to must come earlier, so their TextLine has been filled.
                    var lineRhyme = poem.LineRhymeScheme[currentline];

                    bool enableRhyme = currentline > 2;
                    bool enteredAsLine = false;

                    PlainTextLine tempTextline = textBuilder.CreateLine(true);

                    if (!enableRhyme)
                    {
                        string lastline = textBuilder.GetLastOrRandomeLine(config);
                        tempTextline = textBuilder.BuildLine(lastline, textBuilder.GetLastWord(lastline), false);
                        enteredAsLine = true;
                        debugLine = debugLine + System.Environment.NewLine + tempTextline.Representation;
                    }
                    else if (!lineRhyme.ToRhymeLine)
                    {
                        // The refrain is rebuilt from the stored text of the earlier line, giving
                        // an identical line.
                        tempTextline = tempTextline.Parse(poem.LineRhymeScheme[lineRhyme.ReplaceLine].TextLine);
                        enteredAsLine = true;
                        debugLine = debugLine + System.Environment.NewLine + tempTextline.Representation;
                    }
                    else
                    {
                        RhymeReplace rootRhymeline = poem.LineRhymeScheme[lineRhyme.RhymeLine];
                        string lastline = textBuilder.GetLastOrRandomeLine(config);
                        // The rhyme is taken from the final word of the root entry's saved text.
                        string rhymingword = textBuilder.GetLastWord(rootRhymeline.TextLine);
                        tempTextline = textBuilder.BuildLine(lastline, rhymingword, enableRhyme);
                        debugLine = debugLine + System.Environment.NewLine + tempTextline.Representation;

                        if (linecollections.ContainsKey(tempTextline.ToLine()))
                        {
                            enteredAsLine = false;
                            Debug.WriteLine("Duplicate line.. should not be added. Loop it through");
                            if (++loopcounter > MAX_TRY)
                                break;
                            // A duplicate is discarded and the loop retries without advancing
                            // currentline; copied refrains are never checked this way.
                            continue;
                        }

                        enteredAsLine = true;
                    }

                    var newline = tempTextline.ToLine();

                    if (tempTextline.IsEmpty() == false && enteredAsLine)
                    {
                        // Adding the text to linecollections is what lets later attempts detect it
                        // as a duplicate.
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
