/*
 * Turns a PoetryBuildConfig into poem lines. It creates the TextBuilder that matches
 * PoetryPattern, loads the seed text as that builder's context and asks it for one line at a time.
 * Write alternates free and rhyming lines and feeds each accepted line back into the builder's
 * context. WriteNextLine builds a single line that continues a given one. Both do their work on a
 * thread-pool task and return a new Poem.
 */
using ZaldaRo.ML.Apply;
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Poetry;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ZaldaRo.ML.Builder
{
    public class BasicPoetryWriter
    {
        /// <summary>
        /// Selects which builder CreateTextBuilder returns. It starts as the sonnet pattern.
        /// </summary>
        public PoetryPattern PoetryPattern { get => poetrypattern; set => poetrypattern = value; }
        protected PoetryPattern poetrypattern = PoetryPattern.sonnet;

        protected PoetryBuildConfig config;
        protected IWordManager wordManager;
        /// <summary>
        /// Counts failed tries; a writer gives up once it passes MAX_TRY.
        /// </summary>
        protected int loopcounter = 0;
        public int MAX_TRY = 10;

        public BasicPoetryWriter(PoetryBuildConfig _config, IWordManager manager)
        {
            this.config = _config;
            this.wordManager = manager;
        }

        /// <summary>
        /// Any pattern without its own case falls through to the plain TextBuilder.
        /// </summary>
        protected TextBuilder CreateTextBuilder(PoetryPattern pattern)
        {
            TextBuilder builder = null;
            switch (pattern)
            {
                case PoetryPattern.sonnet:
                    builder = new SonnetTextBuilder(wordManager);
                    break;
                case PoetryPattern.akshar:
                    builder = new AkhsharTextBuilder(wordManager);
                    break;
                case PoetryPattern.villanelle:
                    builder = new VillanelleBuilder(wordManager);
                    break;
                case PoetryPattern.rubics:
                    builder = new RubicsBuilder(this.wordManager);
                    break;
                default:
                    builder = new TextBuilder(wordManager);
                    break;
            }

            return builder;
        }

        public virtual async Task<Poem> WriteNextLine(string lastline, bool rhyme = false)
        {
            // A new Poem is made per call, so the Contains check below runs against an empty poem
            // and the result holds at most one line.
            Poem poem = new Poem();
            await Task.Run(() => {
                string seedContent = config.SeedText;
                var textBuilder = CreateTextBuilder(this.PoetryPattern);
                textBuilder.BuildContext(seedContent);
                textBuilder.MilEnabled = rhyme;
                textBuilder.MaxAksharCount = config.AksharCount;

                textBuilder.EnableRhyme(rhyme);

                // ToWords drops tokens of two characters or fewer, so a short final word is passed
                // over in favour of the last longer one. An empty line gives null.
                var prevLineLastWord = lastline.ToWords().LastOrDefault();

                PlainTextLine textline = textBuilder.BuildLine(lastline, prevLineLastWord, rhyme);
                string newline = textline.ToLine();

                if (!textline.IsEmpty())
                {
                    if (!poem.Contains(newline))
                    {
                        poem.Lines.Push(textline);
                        textBuilder.AddLineToConext(textline);
                    }
                }
            });
            return poem;
        }

        public virtual async Task<Poem> Write()
        {
            Poem poem = new Poem();
            await Task.Run(() =>
            {
                string seedContent = config.SeedText;

                var textBuilder = CreateTextBuilder(this.PoetryPattern);

                textBuilder.BuildContext(seedContent);
                // Only the exact lower-case "prose" turns rhyme off; any other value, including an
                // empty one, keeps it on.
                textBuilder.MilEnabled = !(config.RhymeSheme == RhymeScheme.Prose.ToString().ToLower());
                textBuilder.MaxAksharCount = config.AksharCount;

                if (!string.IsNullOrEmpty(config.RhymeSheme))
                {
                    // The charan scheme comes from BrittoScheme, although the test is on
                    // RhymeSheme being non-empty.
                    textBuilder.EnableCharanScheme(config.BrittoScheme);
                }

                int lineIndex = 0;
                while (lineIndex < config.LineCount)
                {
                    // lineIndex is zero-based, so with rhyme on the 2nd, 4th, 6th and later even lines
                    // rhyme. For example, lineIndex = 1 is the second line and rhymes with the first.
                    var rhyme = lineIndex % 2 == 1 && textBuilder.MilEnabled;

                    textBuilder.EnableRhyme(rhyme);
                    var startword = textBuilder.GetRandomContextWord();
                    var lastline = textBuilder.GetLastOrRandomeLine(config);

                    if (rhyme)
                    {
                        // A rhyming line is seeded with the previous line's last word so the
                        // builder can look for a rhyme to it.
                        startword = textBuilder.GetLastWord(lastline);
                    }

                    PlainTextLine textline = textBuilder.BuildLine(lastline, startword, rhyme);
                    string newline = textline.ToLine();

                    if (!textline.IsEmpty())
                    {
                        // Only a non-empty line not already in the poem advances lineIndex. Otherwise the
                        // same index is built again, until MAX_TRY tries have failed.
                        if (!poem.Contains(newline))
                        {
                            lineIndex++;
                            poem.Lines.Push(textline);
                            textBuilder.AddLineToConext(textline);
                            continue;
                        }
                    }
                    if (++loopcounter > MAX_TRY)
                        break;
                }
            });
            return poem;
        }
    }
}
