/*
 * Produces unrhymed prose in which each line continues the one before it, using BuildLineProse in
 * place of BuildLine. Write chains the lines: the text produced in each pass becomes the previous
 * line for the next pass. Empty or repeated results increase the shared loopcounter. Once that
 * counter exceeds MAX_TRY, the run stops early and returns whatever lines it has.
 */
using ZaldaRo.ML.Apply;
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Poetry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZaldaRo.ML.Builder
{
    public class ProseWriter : BasicPoetryWriter
    {
        public ProseWriter(PoetryBuildConfig _config, IWordManager manager) : base(_config, manager)
        {
        }

        public override async Task<Poem> WriteNextLine(string lastline, bool rhyme = false)
        {
            Poem poem = new Poem();
            await Task.Run(() =>
            {
                string seedContent = config.SeedText;
                // Always a plain TextBuilder here, whatever PoetryPattern holds.
                var textBuilder = new TextBuilder(wordManager);
                textBuilder.BuildContext(seedContent);
                textBuilder.MilEnabled = rhyme;
                textBuilder.MaxAksharCount = config.AksharCount;

                textBuilder.EnableRhyme(rhyme);

                var prevLineLastWord = lastline.ToWords().LastOrDefault();

                PlainTextLine textline = textBuilder.BuildLineProse(lastline, prevLineLastWord, rhyme);
                string newline = textline.ToLine();

                if (!textline.IsEmpty())
                {
                    if (!poem.Contains(newline))
                    {
                        poem.Lines.Push(textline);
                        textBuilder.AddLineToConext(textline);
                    }
                    else
                    {
                        // loopcounter is an instance field and is not reset in this class, so
                        // failures add up across calls on the same writer.
                        loopcounter++;
                    }
                }
                else
                {
                    loopcounter++;
                }

                if (loopcounter > MAX_TRY)
                {
                    return poem;
                }

                return poem;
            });
            return poem;
        }

        public override async Task<Poem> Write()
        {
            Poem poem = new Poem();
            await Task.Run(() =>
            {
                string seedContent = config.SeedText;

                var textBuilder = CreateTextBuilder(this.PoetryPattern);

                textBuilder.BuildContext(seedContent);
                // Only the lower-case "prose" value disables rhyme. BuildLineProse below is passed
                // false in any case.
                textBuilder.MilEnabled = !(config.RhymeSheme == RhymeScheme.Prose.ToString().ToLower());
                textBuilder.MaxAksharCount = config.AksharCount;

                if (!string.IsNullOrEmpty(config.RhymeSheme))
                {
                    textBuilder.EnableCharanScheme(config.BrittoScheme);
                }

                // The chain starts from the built-in seed text, not from config.SeedText;
                // config.SeedText only fills the builder's context.
                string lastline = PoetryBuildConfig.GetSeedText();

                var aksareSettings = new int[] { 1, 2, 3, 4, 5, 6 };

                // ToWords splits on spaces only, so words on either side of a line break in the
                // seed stay one token.
                List<string> seedLines = lastline.ToWords();
                string prevLineLastWord = textBuilder.GetRandomContextWordSeedOrPreviousLine(seedLines, aksareSettings);

                int lineIndex = 0;
                while (lineIndex < config.LineCount)
                {
                    seedLines = lastline.ToWords();
                    prevLineLastWord = lastline.ToWords().LastOrDefault();

                    // Rhyme is off for every line. prevLineLastWord is the last token longer than
                    // two characters, or null when there is none.
                    PlainTextLine textline = textBuilder.BuildLineProse(lastline, prevLineLastWord, false);
                    string newline = textline.ToLine();

                    if (!textline.IsEmpty())
                    {
                        if (!poem.Contains(newline))
                        {
                            lineIndex++;
                            poem.Lines.Push(textline);
                            textBuilder.AddLineToConext(textline);
                        }
                        else
                        {
                            loopcounter++;
                        }
                    }
                    else
                    {
                        loopcounter++;
                    }

                    // With MAX_TRY at 10, the eleventh failure ends the run, even if fewer than
                    // LineCount lines have been written.
                    if (loopcounter > MAX_TRY)
                    {
                        return poem;
                    }
                    // This also runs after a rejected or empty result, so that text becomes the
                    // context for the next attempt.
                    lastline = newline;
                }

                return poem;
            });
            return poem;
        }
    }
}
