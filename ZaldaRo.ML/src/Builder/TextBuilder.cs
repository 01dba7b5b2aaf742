using ZaldaRo.ML.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Builder
{
    /// <summary>
    /// A general concept is that we fix the line length(max count) and volume ratio(letter divided by lines).
    /// So the algorithm needs to attempt to create lines(having words in it or not, as word is part of letters).
    /// Using words is a mechanism to make lines, but the
    /// lines are supposed to be bounded by volume and not by the words, hence a simple mechanism to grow from word level is not that simple,
    /// We may have minimum word boundary, and then grow from there, which is just a fancy term.
    /// </summary>
    public class TextBuilder
    {
        protected int maxAksharCount = 14;
        protected int overshoot = 1;
        protected Random rander = new Random();
        protected List<LikeWord> givenContext;
        protected float buildupfactor = 1.5f;
        protected bool milEnabled = true;
        protected bool SkipOddEven = true;
        protected SureRandom randomizer = new SureRandom(0, 10);
        protected Queue<PlainTextLine> workedContextQueue = new Queue<PlainTextLine>();
        protected int loopCounter = 0;
        protected List<string> givenSeedWords = new List<string>();
        protected bool doIneed2Rhyme;
        protected string charanScheme;

        public int MaxAksharCount
        {
            get { return maxAksharCount; }
            set { maxAksharCount = value; }
        }

        public bool MilEnabled
        {
            get { return milEnabled; }
            set { milEnabled = value; }
        }

        public int[] CharanSettings
        {
            get { return charansettings; }
            set { charansettings = value; }
        }

        private IWordManager _manager;

        public IWordManager WordManager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public List<LikeWord> GivenContext
        {
            get { return givenContext; }
            set { givenContext = value; }
        }

        private Dictionary<string, int> wordFrequency = new Dictionary<string, int>();

        public const int MAX_FREQUENCY = 2;
        public const int MAX_LOOP_FREQUENCY = 10;
        protected int frequencyLoopCounter = -1;
        protected int[] charansettings = new int[] { };

        //We are anticipating that each line is structured around count of letters,
        //so the line should have more or less equal count of letter.
        public TextBuilder(IWordManager manager)
        {
            WordManager = manager;
        }

        /// <summary>
        /// Adding line to the context for future reference
        /// So that we should be able to use it or to rhyme or to be as referenced as content for suggestions.
        /// </summary>
        /// <param name="line"></param>
        public void AddLineToConext(PlainTextLine line)
        {
            workedContextQueue.Enqueue(line);
        }

        /// <summary>
        /// Get the last line, for requirement such as rhythm and rhyme.
        /// This one either forward or backward.
        /// </summary>
        /// <returns></returns>
        public PlainTextLine GetLastLine()
        {
            return workedContextQueue.LastOrDefault();
        }

        public PlainTextLine CreateLine(bool forward = true)
        {
            PlainTextLine line;
            if (forward)
                line = new ForwardTextLine(this);
            else
                line = new BackwardTextLine(this);
            return line;
        }


        /// <summary>
        /// If no line is available, creates an empty one
        /// </summary>
        /// <returns></returns>
        public PlainTextLine GetLastOrNewLine1(bool forward = true)
        {
            PlainTextLine lline = workedContextQueue.LastOrDefault();
            if (lline == null)
            {
                if (forward)
                    lline = new ForwardTextLine(this);
                else
                    lline = new BackwardTextLine(this);
            }

            return lline;
        }


        /// <summary>
        /// If we have many lines worked before in our context,
        /// We can impose some of those as context for the current line.
        /// </summary>
        /// <returns></returns>
        public List<string> GetWordsFromLastDownLines(int latest = 1)
        {
            List<string> words = new List<string>();
            List<PlainTextLine> lines = workedContextQueue.ToList();
            lines.Reverse();
            lines
            .Take(latest)
            .ToList()
            .ForEach(x =>
            {
                words.AddRange(x.GetAllWords());
            });

            return words;
        }

        /// <summary>
        /// The context is nothing but the base for the poetry.
        ///As we have a scheme and from the given words, uses the main word to build the context
        ///This is through API. This is also flexible enough to deal with noisy information.
        /// </summary>
        /// <param name="seedText"></param>
        public void BuildContext(string seedText)
        {
            seedText = PoetryBuildConfig.EnsureSeed(seedText);
            List<LikeWord> contexts = new List<LikeWord>();
            seedText.Split(' ').ToList()
                .ForEach(w =>
                {
                    List<LikeWord> found = WordManager.NextWord(w, 20);
                    if (found != null && found.Any())
                    {
                        contexts.AddRange(found);
                    }
                });
            this.GivenContext = contexts;
            givenSeedWords = seedText
                .Split("\r\n".ToCharArray())
                .Where(x => !string.IsNullOrEmpty(x.Trim()))
                .ToList();
        }


        public string GetLastOrRandomeLine(PoetryBuildConfig config)
        {
            string line = string.Empty;
            var rline = GetLastLine();
            if (rline == null)
            {
                List<string> lines = config.GetLines().Randomize().ToList();
                line = lines.LastOrDefault();
            }
            else
            {
                line = rline.Representation;
            }
            return line;
        }


        /// <summary>
        /// Get the next word suggestions from the context, avoid last word as it is being already used.
        /// </summary>
        /// <param name="lastlineWords"></param>
        /// <param name="sizes"></param>
        /// <returns></returns>
        public virtual string GetRandomContextWordSeedOrPreviousLine(List<string> lastlineWords, int[] sizes)
        {
            this.frequencyLoopCounter = this.frequencyLoopCounter < 0 ? 0 : this.frequencyLoopCounter + 1;
            if (this.frequencyLoopCounter > MAX_LOOP_FREQUENCY)
                return GetRandomContextWord(sizes);

            List<string> allwords = new List<string>();
            allwords.AddRange(lastlineWords);
            allwords.AddRange(givenSeedWords);
            var result = allwords
                .Where(x => sizes.Contains(_manager.GetAksharCount(x)))
                .Randomize()
                .FirstOrDefault();

            if (result == null)
            {
                result = GetRandomContextWord(sizes);
            }
            else
            {
                if (wordFrequency.ContainsKey(result))
                {
                    int counter = wordFrequency[result];
                    if (counter < MAX_FREQUENCY)
                        wordFrequency[result] = counter + 1;
                    else
                        result = GetRandomContextWord(sizes);
                }
                else
                {
                    wordFrequency[result] = 1;
                }
            }

            return result;
        }


        public virtual string GetRandomContextWord(params int[] sizes)
        {
            if (sizes.Length == 0)
            {
                var found = this.GivenContext.Randomize().FirstOrDefault();
                return found.Word;
            }
            var sized = this.GivenContext
                .Where(x => sizes.Contains(_manager.GetAksharCount(x.Word)))
                .Randomize().FirstOrDefault();
            return sized?.Word ?? GetRandomContextWord();
        }

        public virtual string GetLastWord(string last, int size = 2)
        {
            if (string.IsNullOrEmpty(last))
            {
                var firstRandomeWord = this.GivenContext.Randomize().FirstOrDefault();
                return firstRandomeWord.Word;
            }
            var lastWord = last.Split(' ').ToList().LastOrDefault();
            return lastWord;
        }

        public virtual string GetLastWord(string lastline)
        {
            if (string.IsNullOrEmpty(lastline))
                return WordManager.GetRandomWord().Word;
            List<string> lines = lastline.Split(' ').ToList();

            return lines.LastOrDefault();

        }

        public void EnableCharanScheme(string csvScheme)
        {
            charanScheme = csvScheme;

            if (!string.IsNullOrEmpty(charanScheme))
            {
                charansettings = charanScheme.Split(',').ToList().Select(x => int.Parse(x)).ToArray();
            }
        }


        /// <summary>
        /// Make the building process rhythimic.
        /// </summary>
        /// <param name="needRhyme"></param>
        public void EnableRhyme(bool needRhyme)
        {
            this.doIneed2Rhyme = needRhyme == true && this.MilEnabled == true;
            if (loopCounter > 0)
            {
            }
        }

        /// <summary>
        /// This is the main logic to build the line.
        /// 1. 0 means perfect, -ve means needed more one or two letter on either by size of one or both words.
        /// +ve means overshot by one or two
        /// </summary>
        /// <param name="lastLineContext"></param>
        /// <param name="lastWord"></param>
        /// <param name="need2Rhyme"></param>
        /// <returns></returns>
        public virtual PlainTextLine BuildLine(string lastLineContext, string lastWord, bool need2Rhyme = false)
        {
            string word = GetNextRandomWord(null);

            PlainTextLine line = CreateLine(true);
            for (int i = 0; i < GivenContext.Count; i++)
            {
                loopCounter = 0;
                PlainTextLine workingLine = GrowForwardToMinimum(word, null);
                if (workingLine.Line == line.Line)
                {
                    break;
                }
                else
                    line = workingLine;
                if (IsLineComplete(line))
                {
                    return line;
                }
            }
            return line;
        }

        /// <summary>
        /// This is the main logic to build the line, not controled by aksharacount but by seedtext.
        /// 1. 0 means perfect, -ve means needed more one or two letter on either by size of one or both words.
        /// +ve means overshot by one or two
        /// </summary>
        /// <param name="lastLineContext"></param>
        /// <param name="lastWord"></param>
        /// <param name="need2Rhyme"></param>
        /// <returns></returns>
        public virtual PlainTextLine BuildLineProse(string lastLineContext, string lastWord, bool need2Rhyme = false)
        {
            if (string.IsNullOrEmpty(lastLineContext))
                lastLineContext = PoetryBuildConfig.GetSeedText();

            //using the last word.
            if (string.IsNullOrEmpty(lastWord))
                lastWord = lastLineContext.ToWords().Randomize().LastOrDefault().Trim();


            string word = lastWord;
            PlainTextLine line = CreateLine(true);
            for (int i = 0; i < GivenContext.Count; i++)
            {
                loopCounter = 0;
                PlainTextLine workingLine = GrowForwardNoCountMatch(word, null);
                if (line.Line == workingLine.Line)
                {
                    break;
                }
                else
                    line = workingLine;
                if (IsLineCompleteForProse(line))
                {
                    return line;
                }
            }
            return line;
        }

        #region " Worker Methods "


        protected virtual PlainTextLine GrowlineToMinimum(string seedword, PlainTextLine givenline = null)
        {
            if (givenline == null)
                givenline = CreateLine(true);

            givenline.AddWord(seedword);
            int left = CanItTakeMore(givenline);
            if (left <= 0) return givenline;

            //Predict the next words based on last word and based on the context.
            List<LikeWord> nextpossiblewords = givenline.IsBackWard ? WordManager.PreviousWord(seedword, 20) : WordManager.NextWord(seedword, 20);

            List<LikeWord> nextpossiblewordsInContext = nextpossiblewords.Join(this.GivenContext, p => p.Word, c => c.Word, (p, c) => p).ToList();

            bool found = false;
            //Loop and grow.
            for (int i = 0; i < nextpossiblewordsInContext.Count && left > 0; i++)
            {
                LikeWord nextpossiblewordInContext = nextpossiblewordsInContext[i];

                if (givenline.HasKey(nextpossiblewordInContext.Word)) continue;

                int aksharCount = WordManager.GetAksharCount(nextpossiblewordInContext.Word);
                if (aksharCount > left) continue;
                PlainTextLine grown = GrowlineToMinimum(nextpossiblewordInContext.Word, givenline);
                if (givenline.Line == grown.Line) break;
                givenline = grown;
                left = CanItTakeMore(givenline);
                found = true;
            }
            //Smaller words, if didnt succeed in above loops.
            if (!found)
            {
                for (int i = 0; i < nextpossiblewords.Count && left > 0; i++)
                {
                    int j = rander.Next(0, nextpossiblewords.Count - 1);
                    LikeWord nextpossibleword = nextpossiblewords[j];

                    if (givenline.HasKey(nextpossibleword.Word)) continue;

                    int aksharCount = WordManager.GetAksharCount(nextpossibleword.Word);
                    if (aksharCount > left) continue;
                    PlainTextLine grown = GrowlineToMinimum(nextpossibleword.Word, givenline);
                    if (givenline.Line == grown.Line) break;
                    givenline = grown;
                    left = CanItTakeMore(givenline);
                }
            }
            return givenline;
        }



        protected virtual int CanItTakeMore(PlainTextLine givenline)
        {
            if (givenline == null) return MaxAksharCount;
            int left = this.MaxAksharCount - givenline.TotalAksharCount;
            return left;
        }

        protected virtual bool IsLineComplete(PlainTextLine givenline)
        {
            int left = CanItTakeMore(givenline);
            return left == 0;
        }

        protected virtual bool IsLineCompleteForProse(PlainTextLine givenline)
        {
            if (givenline == null) return false;
            int left = Math.Abs(this.MaxAksharCount - givenline.TotalAksharCount);

            return left < 5;
        }

        protected virtual bool IsLineCompleteOrOvershoot(PlainTextLine givenline)
        {
            int left = CanItTakeMore(givenline);
            return left <= 0;
        }

        protected virtual bool IsLineApproximatelyComplete(PlainTextLine givenline)
        {
            int left = CanItTakeMore(givenline);

            if (left == 0 || (left > 0 && left <= this.overshoot))
                return true;
            if (left < 0 && left >= (-this.overshoot))
                return true;

            return false;
        }


        /// <summary>
        /// Get the last word predominently.
        /// </summary>
        /// <returns></returns>
        /// 
        protected virtual string GetNextRandomWord(int? size = null)
        {
            string seedword = "";
            PlainTextLine givenline = GetLastLine();
            if (givenline != null)
            {
                seedword = givenline.GetLastWord();
            }
            if (string.IsNullOrEmpty(seedword))
            {
                if (size == null)
                {
                    var picked = this.GivenContext.Randomize().FirstOrDefault();
                    seedword = picked.Word;
                }
                else
                {
                    int lsize = size.Value;
                    var picked = this.GivenContext.Randomize().Where(x => WordManager.GetAksharCount(x.Word) == lsize).FirstOrDefault();
                    seedword = picked?.Word;
                }
                return seedword;
            }
            else
            {
                List<LikeWord> nextwords = WordManager.NextWord(seedword, 20);
                if (nextwords.Any() == false)
                    nextwords = WordManager.PreviousWord(seedword, 20);

                if (size == null)
                {
                    seedword = nextwords.Randomize().FirstOrDefault().Word;
                    return seedword;
                }
                else
                {
                    int lsize = size.Value;
                    Task.Run(async () =>
                    {
                        var picked = await _manager.SearchRandomWordsByPrefixSuffixSize("", "", new int[] { lsize }, MAX_LOOP_FREQUENCY);
                        seedword = picked.Randomize().FirstOrDefault().Word;
                    }).Wait();
                }
            }
            return seedword;
        }

        protected string GetNextRhythimicWord(string rhymingword, params int[] sizes)
        {
            List<LikeWord> nextwords = GetNextRhythimicWords(rhymingword);
            if (sizes.Length > 0)
                return nextwords.Where(x => sizes.Contains(WordManager.GetAksharCount(x.Word))).FirstOrDefault().Word;
            else
                return nextwords.FirstOrDefault().Word;
        }

        /// <summary>
        /// Get the words using the rhythimic relationship.
        /// </summary>
        /// <returns></returns>
        protected virtual List<LikeWord> GetNextRhythimicWords(string rhymingword)
        {
            int maxrank = 0;
            List<LikeWord> preliminaryWords = new List<LikeWord>();
            if (GivenContext == null)
            {
                preliminaryWords = WordManager.GetRhymingWords(rhymingword, 1, 2, 3, 4, 5, 6, 7, 8);
            }
            else
            {
                preliminaryWords = WordManager.GetRhymingWordsFromContext(GivenContext, rhymingword, 1, 2, 3, 4, 5, 6, 7, 8);
            }
            if (preliminaryWords.Any() == false)
            {
                return WordManager.NextWord(rhymingword, 20);
            }

            maxrank = preliminaryWords.GroupBy(x => x.Rank).Max(x => x.Key);
            preliminaryWords = preliminaryWords.Where(x => x.Word != rhymingword && x.Rank == maxrank).OrderByDescending(x => x.Rank).ToList();

            return preliminaryWords.Randomize().ToList();
        }
        /// <summary>
        /// Get the words using the rhythimic relationship.
        /// </summary>
        /// <returns></returns>
        protected virtual List<LikeWord> GetNextRhythimicWords()
        {
            var seedword = "";
            PlainTextLine givenline = GetLastLine();
            if (givenline == null)
            {
                Debug.WriteLine("There is not word selected.");
                seedword = this.GivenContext.Randomize().FirstOrDefault().Word;
            }
            else
            {
                seedword = givenline.GetLastWord();
                if (string.IsNullOrEmpty(seedword))
                {
                    seedword = this.GivenContext.Randomize().FirstOrDefault().Word;
                }
            }
            List<LikeWord> preliminaryWords = new List<LikeWord>();
            if (GivenContext == null)
                preliminaryWords = WordManager.GetRhymingWords(seedword, 1, 2, 3, 4);
            else
                preliminaryWords = WordManager.GetRhymingWordsFromContext(GivenContext, seedword, 1, 2, 3, 4);

            preliminaryWords = preliminaryWords.Where(x => x.Word != seedword).ToList();

            List<LikeWord> nextpossiblewords = new List<LikeWord>();
            int rank = 3;
            for (int i = 0; i < 3; i++)
            {
                List<LikeWord> found = preliminaryWords.Where(x => x.Rank == rank).OrderByDescending(x => x.Rank).ToList();
                rank--;
                if (nextpossiblewords.Count > 50)
                {
                    nextpossiblewords.AddRange(found);
                    break;
                }
                else
                    nextpossiblewords.AddRange(found);
            }
            return nextpossiblewords.Randomize().ToList();
        }

        protected virtual List<LikeWord> GuessRhythimicWord(string seedword, List<LikeWord> context = null)
        {
            List<LikeWord> preliminaryWords = new List<LikeWord>();
            if (context == null)
                preliminaryWords = WordManager.GetRhymingWords(seedword, 1, 2, 3, 4);
            else
                preliminaryWords = WordManager.GetRhymingWordsFromContext(context, seedword, 1, 2, 3, 4);

            List<LikeWord> nextpossiblewords = preliminaryWords.OrderByDescending(x => x.Rank).ToList();

            return nextpossiblewords;
        }

        protected virtual List<LikeWord> GuessRhythimicWord(string seedword, List<LikeWord> context = null, params int[] sizes)
        {
            List<LikeWord> preliminaryWords = new List<LikeWord>();
            if (context == null)
                preliminaryWords = WordManager.GetRhymingWords(seedword, sizes);
            else
                preliminaryWords = WordManager.GetRhymingWordsFromContext(context, seedword, sizes);

            List<LikeWord> nextpossiblewords = preliminaryWords.OrderByDescending(x => x.Rank).ToList();

            return nextpossiblewords;
        }

        protected List<LikeWord> GuessNextContextWord(string word, int level)
        {
            return GuessNextContextWord(word, 3, 0);
        }

        protected List<LikeWord> GuessNextContextWord(string word, int level, int counter)
        {

            List<LikeWord> current = WordManager.NextWord(word, 100);
            counter++;
            if (counter == level)
                return current;
            {
                List<LikeWord> nexts = current.Select(x => new LikeWord(x.Word) { Rank = x.Rank }).ToList();
                foreach (var next in nexts)
                {
                    current.AddRange(GuessNextContextWord(next.Word, level, counter));
                }
            }
            return current;
        }

        protected virtual string GuessRandomOrRhythimicWord2(bool doIneed2Rhyme, PlainTextLine lastline)
        {
            string result = GetNextRandomWord();
            if (doIneed2Rhyme)
            {
                string lastword = lastline.GetLastWord();
                for (int i = 0; i < MAX_LOOP_FREQUENCY; i++)
                {
                    var nextrhyme = WordManager.GetRhymingRankBySuffix(lastword);
                    try
                    {
                        result = nextrhyme.Word;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("Found error in rhymes: " + ex.Message);
                        lastword = lastline.GetLastWord();
                        lastword = lastword.Substring(0, lastword.Length - 1);
                    }
                    if (nextrhyme != null)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Have a certain akshar count for a word.
        /// </summary>
        /// <param name="likes"></param>
        /// <param name="aksharcounts"></param>
        /// <returns></returns>

        protected virtual string GetaRandomAkhsarWord(List<LikeWord> likes, int[] aksharcounts)
        {
            SureRandom randomizer = new SureRandom(0, likes.Count - 1);
            string retword = "";
            for (int i = 0; i < MAX_LOOP_FREQUENCY; i++)
            {
                int? index = randomizer.Next();
                if (index == null) break;
                var word = likes.Skip(index.Value).Take(1).FirstOrDefault();
                if (word != null)
                {
                    int aksharCount = WordManager.GetAksharCount(word.Word);
                    if (aksharcounts.Contains(aksharCount))
                    {
                        retword = word.Word;
                    }
                }
            }
            return retword;
        }

        /// <summary>
        /// If current given size is bigger then the next words 
        /// should be even, hence we need to search for all even words preferrablly.
        /// and if smaller the opposite. We also consider -1 and +1 based on buffer to overshoot.
        /// return the int so that we can search the ones which are equal to this combinatinos.
        /// </summary>
        /// <param name="givenSize"></param>
        /// <returns></returns>
        protected virtual int[] GetPossibleAksharCountCombinations(int givenSize)
        {
            int[] even = new int[] { 2, 4, 6, 8, 10, 12 };
            int[] odd = new int[] { 1, 3, 5, 7, 9, 11, 13 };
            bool isEven = givenSize % 2 == 0;

            if (isEven)
            {
                return even;
            }
            return odd;
        }


        public virtual PlainTextLine GrowForwardNoCountMatch(string seedword, PlainTextLine givenline = null)
        {
            if (givenline == null)
            {
                givenline = CreateLine(true); //The last mile where lines are been worked upon.
                givenline.AddWord(seedword);
            }
            else
            {
                givenline.AddWord(seedword);
            }
            if (IsLineCompleteOrOvershoot(givenline))
                return givenline;

            //Predict the next words based on last word and based on the context.
            List<LikeWord> nextpossiblewords = WordManager.NextWord(seedword, 20).Take(100).Randomize().ToList();

            int[] wordSizeToMatch = GetPossibleAksharCountCombinations(givenline.PreviousWordAksharCount);

            //Loop and grow.
            int tried = 0;
            foreach (LikeWord nextpossibleword in nextpossiblewords)
            {
                if (nextpossibleword.Word == seedword) break;
                tried++;
                givenline = GrowForwardNoCountMatch(nextpossibleword.Word, givenline);
                if (IsLineCompleteOrOvershoot(givenline)) break;
                return givenline;
            }
            if (tried <= 0)
            {
                Debug.WriteLine("Not found a word..need to feedback to try different word");
                givenline.DeadEndForOddEven = true;
                loopCounter++;
            }
            return givenline;
        }

        /// <summary>
        /// make the line just with the nextpossible words combined to make a line.
        /// This doesnt count akshar count match strictly. It try to do incrementally.
        /// It returns when the given line has more akshars than the total line allowed, 
        /// Otherwise it recurses with the possible or broad akshar within the even odd boundary.
        /// We have not broked down the big word to small word so the boundary is as is possible nextwords.
        /// especially the length boundary.
        /// </summary>
        /// <param name="seedword"></param>
        /// <param name="givenline"></param>
        public virtual PlainTextLine GrowForwardToMinimum(string seedword, PlainTextLine givenline = null)
        {
            if (givenline == null)
            {
                givenline = CreateLine(true); //The last mile where lines are been worked upon.
                givenline.AddWord(seedword);
            }
            else
            {
                givenline.AddWord(seedword);
            }
            if (IsLineCompleteOrOvershoot(givenline))
                return givenline;

            //Predict the next words based on last word and based on the context.
            List<LikeWord> nextpossiblewords = WordManager.NextWord(seedword, 20).Take(100).Randomize().ToList();

            int[] wordSizeToMatch = GetPossibleAksharCountCombinations(givenline.PreviousWordAksharCount);

            //Loop and grow.
            int tried = 0;
            for (int i = 0; i < nextpossiblewords.Count; i++)
            {
                string next = "";
                if (SkipOddEven)
                    next = nextpossiblewords[i].Word;
                else
                    next = GetaRandomAkhsarWord(nextpossiblewords, wordSizeToMatch);

                if (next == seedword) break;
                tried++;
                givenline = GrowForwardToMinimum(next, givenline);
                int left = CanItTakeMore(givenline);
                if (Math.Abs(left) > this.overshoot)
                {
                    givenline.SubstractWord(next);
                    continue;
                }
                else
                {
                    return givenline;
                }
            }
            if (tried <= 0)
            {
                Debug.WriteLine("Not found a word..need to feedback to try different word");
                givenline.DeadEndForOddEven = true;
                loopCounter++;
            }
            return givenline;
        }


        public virtual PlainTextLine GrowBackwardToMinimum(string seedword, PlainTextLine givenline = null)
        {
            if (givenline == null)
            {
                givenline = CreateLine(false); //The last mile where lines are been worked upon.
                givenline.AddWord(seedword);
            }
            else
            {
                givenline.AddWord(seedword);
            }
            if (IsLineCompleteOrOvershoot(givenline))
            {
                Debug.WriteLine("Returning Here :" + givenline.Representation);
                return givenline;
            }
            //Predict the next words based on last word and based on the context.
            List<LikeWord> nextpossiblewords = WordManager.PreviousWord(seedword, 20).Take(100).Randomize().ToList();

            int[] wordSizeToMatch = GetPossibleAksharCountCombinations(givenline.PreviousWordAksharCount);

            //Loop and grow.
            int tried = 0;
            for (int i = 0; i < nextpossiblewords.Count; i++)
            {
                string next = "";
                if (!SkipOddEven)
                    next = GetaRandomAkhsarWord(nextpossiblewords, wordSizeToMatch);
                else
                    next = nextpossiblewords[i].Word;

                if (next == seedword) break;
                tried++;
                givenline = GrowBackwardToMinimum(next, givenline);
                int left = CanItTakeMore(givenline);
                if (Math.Abs(left) > this.overshoot)
                {
                    givenline.SubstractWord(next);
                    continue;
                }
                else
                {
                    return givenline;
                }
            }
            if (tried <= 0)
            {
                Debug.WriteLine("Not found a word..need to feedback to try different word:" + givenline.Representation);
                givenline.DeadEndForOddEven = true;
                loopCounter++;
            }
            return givenline;
        }
        #endregion
    }
}
