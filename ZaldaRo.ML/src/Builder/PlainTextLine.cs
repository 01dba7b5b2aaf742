/*
 * Holds a line of words being built as a stack, with the newest word on top. Running totals are
 * updated on every push and pop: character length, akshar total, and the last word with its akshar
 * count. The direction flag only changes presentation: a backward line reads from the newest word,
 * a forward line from the oldest, and ToLine, GetAllWords and GetLastWord all follow it. Akshar
 * counts come from the owning builder's WordManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.ML.Builder
{
    public class PlainTextLine
    {
        private Stack<string> line;
        private int totalTextSize = 0;
        private string previousWord = "";
        private int previousWordAksharCount = 0;
        /// <summary>
        /// Per-word akshar counts, pushed and popped in step with the word stack.
        /// </summary>
        Stack<int> aksharCounts = new Stack<int>();
        private bool isBackWard = false;
        private int totalAksharCount = 0;
        private int charanCount;
        private bool deadEndForOddEven = false;
        private TextBuilder builder;
        private string representation = "";

        public bool IsBackWard
        {
            get { return isBackWard; }
            set { isBackWard = value; }
        }

        public int PreviousWordAksharCount
        {
            get { return previousWordAksharCount; }
            set { previousWordAksharCount = value; }
        }

        public bool DeadEndForOddEven
        {
            get { return deadEndForOddEven; }
            set { deadEndForOddEven = value; }
        }

        public string Representation
        {
            get { return representation; }
            set { representation = value; }
        }

        public int CharanCount
        {
            get { return charanCount; }
            set { charanCount = value; }
        }

        public int TotalAksharCount
        {
            get { return totalAksharCount; }
            set { totalAksharCount = value; }
        }

        /// <summary>
        /// Protected, so only derived types such as ForwardTextLine and BackwardTextLine, or this
        /// class's Clone, can call it.
        /// </summary>
        protected PlainTextLine(TextBuilder textbuilder, bool backword = false)
        {
            isBackWard = backword;
            line = new Stack<string>();
            builder = textbuilder;
        }

        public int Length
        {
            get { return line.Count; }
        }

        public PlainTextLine Parse(string linetexts)
        {
            // Appends to the existing words rather than replacing them; empty pieces from repeated
            // spaces are dropped by AddWord's trim check.
            var words = linetexts.Split(new char[] { ' ' });
            foreach (var item in words)
            {
                this.AddWord(item);
            }
            return this;
        }

        /// <summary>
        /// Clone this text line to another object
        /// </summary>
        public PlainTextLine Clone()
        {
            // Only the words and the direction carry over; totals are rebuilt by AddWord, while
            // CharanCount and DeadEndForOddEven start at their defaults.
            PlainTextLine newline = new PlainTextLine(this.builder, this.isBackWard);
            // Pushed bottom first, so the clone's stack matches this one in either direction.
            newline.Parse(string.Join(" ", this.line.Reverse()));
            return newline;
        }

        /// <summary>
        /// Clear the data
        /// </summary>
        public PlainTextLine Clear()
        {
            // aksharCounts, CharanCount and DeadEndForOddEven keep their values.
            this.line.Clear();
            this.previousWord = "";
            this.totalTextSize = 0;
            this.previousWordAksharCount = 0;
            this.TotalAksharCount = 0;
            this.representation = "";
            return this;
        }

        public bool IsEmpty()
        {
            return !this.line.Any();
        }

        /// <summary>
        /// Check if the word is present in current text line
        /// </summary>
        public bool HasKey(string word)
        {
            return this.line.Any(x => x == word);
        }

        public bool IsCharanComplete(string scheme)
        {
            // Example: with scheme "8,8,12" and CharanCount 2, the line is complete only at
            // exactly 12 akshars; a non-numeric entry or a CharanCount past the last entry throws.
            var charanSettings = this.PredictCharanSize(scheme);
            return TotalAksharCount == charanSettings;
        }

        public bool IsLineComplete(int size)
        {
            return TotalAksharCount == size;
        }

        /// <summary>
        /// Pushes the next word and adjust it's lengths
        /// </summary>
        public string AddWord(string word)
        {
            word = word.Trim();
            // A blank word changes nothing and returns previousWord, not the representation.
            if (string.IsNullOrEmpty(word)) return this.previousWord;
            this.line.Push(word);
            this.previousWord = word;
            this.totalTextSize += word.Length;
            this.previousWordAksharCount = this.builder.WordManager.GetAksharCount(word);
            aksharCounts.Push(this.previousWordAksharCount);
            // The total splits the word on CountAksharsInLine's separators, while
            // previousWordAksharCount counts it whole, so the two can differ.
            this.TotalAksharCount += this.CountAksharsInLine(word);
            representation = this.ToLine();
            return representation;
        }

        /// <summary>
        /// Remove the last  added word and furnish data
        /// </summary>
        public string SubstractWord(string word)
        {
            word = word.Trim();
            if (string.IsNullOrEmpty(word)) return this.previousWord;
            // Pop removes the top word whatever it is, and throws on an empty line; totals are
            // reduced only when that top word equals word.
            if (this.line.Pop() == word)
            {
                // A stack's first element is its top, so this is the word added before the removed
                // one, or null once the line is empty.
                this.previousWord = this.line.FirstOrDefault();
                this.totalTextSize -= word.Length;
                this.previousWordAksharCount = this.builder.WordManager.GetAksharCount(this.previousWord);
                aksharCounts.Pop();
                this.TotalAksharCount -= this.CountAksharsInLine(word);
            }
            representation = this.ToLine();
            return representation;

        }

        /// <summary>
        /// Merge two textlines into one
        /// </summary>
        public string AddWord(PlainTextLine gline)
        {
            // Words are taken in gline's display order, so a backward source is appended newest
            // word first.
            var newline = gline.ToLine();
            var words = newline.Split(new char[] { ' ' });

            foreach (var item in words)
            {
                this.AddWord(item);
            }

            representation = this.ToLine();
            return representation;
        }


        /// <summary>
        /// Returns the total character length of the added words
        /// </summary>
        public int GetPlainTextLenght()
        {
            // Sum of word lengths only, without spaces: for "ab cde" this is 5.
            return totalTextSize;
        }

        public int CountAkshar()
        {
            return this.CountAksharsInLine(this.ToLine());
        }


        /// <summary>
        /// Based on current Charan position deduce based on comma seperated scheme
        /// </summary>
        public int PredictCharanSize(string csvScheme)
        {
            var schemes = csvScheme.Split(new char[] { ',' }).ToList().Select(x => int.Parse(x)).ToList();
            return schemes[CharanCount];
        }

        public string ToLine()
        {
            if (IsBackWard)
            {
                // Stack enumeration runs top to bottom, so a backward line reads newest word
                // first; the forward branch reverses it to get insertion order.
                return string.Join(" ", line.ToArray());
            }
            else
            {
                var reversedLine = line.Reverse().ToArray();
                return string.Join(" ", reversedLine);
            }
        }

        public string[] GetAllWords()
        {
            if (IsBackWard)
            {
                return this.line.ToArray();
            }
            else
            {
                return line.Reverse().ToArray();
            }
        }

        public Dictionary<string, string> GetAllWordToDictionary()
        {
            // Distinct avoids the duplicate-key exception ToDictionary would throw for a repeated
            // word.
            return GetAllWords().Distinct().ToDictionary(x => x, y => y);
        }

        /// <summary>
        /// Get current text line
        /// </summary>
        public string Line
        {
            get { return ToLine(); }
        }

        public string GetLastWord()
        {
            //depending on if its backward or forward the last word is the first letter in the flow..
            if (this.IsBackWard)
            {
                // Both branches return the word ending the displayed line: the stack bottom when
                // backward, the top when forward; null when empty.
                return line.LastOrDefault();
            }
            else
            {
                return this.line.FirstOrDefault();
            }
        }

        public int CountAksharsInLine(string line)
        {
            // Splits on space, comma, semicolon, period and the danda, then sums the akshar counts
            // of the pieces.
            var words = line.Split(" ,;.।".ToCharArray());
            return words.Sum(x => this.builder.WordManager.GetAksharCount(x));
        }
    }
}
