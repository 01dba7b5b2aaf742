/*
 * Splits a word into syllable strings with a single left-to-right scan. CountSyllable reads one
 * character at a time through the manager's tests and hands it to HandleAlpha, HandleViram or
 * HandleMatra, or queues it directly. Those handlers look at the next two characters and the
 * counters for the current syllable to decide whether to queue the character or end the syllable.
 * All of them share the instance fields word, charIndex, queue, syllables and the counters, so one
 * instance must not split two words at once. FlushBuffer is the only place a multi-character
 * syllable is emitted, and it always resets the queue and counters with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZaldaRo.Indian.Text;
using ZaldaRo.Indian.Contract;

namespace ZaldaRo.Indian.Sorter
{
    public class BrittoStyle : IStyle
    {
        #region private

        /// <summary>
        /// CountSyllable replaces this with a new list on each call, so a list it has returned is
        /// not changed by later calls.
        /// </summary>
        private List<string> syllables = new List<string>();
        private string styleName;
        private IScriptManager manager;
        /// <summary>
        /// Characters of the syllable being built; FlushBuffer joins them into one string.
        /// </summary>
        private Queue<char> queue = new Queue<char>();
        /// <summary>
        /// These counters describe the current queue only; the handlers read them to decide where a
        /// syllable ends, and ResetCounter sets them back to zero at each flush.
        /// </summary>
        private int viram_added = 0;
        private int vowel_added = 0;
        private int matra_added = 0;
        private int consonant_added = 0;
        private int loop = 0;
        /// <summary>
        /// The word being split and the index of the character under examination; the Get*Char
        /// helpers read relative to charIndex and each handler moves it forward.
        /// </summary>
        private string word;
        private int charIndex = 0;
        #endregion

        #region public
        public string Name
        {
            get
            {
                return styleName;
            }
            set
            {
                styleName = value;
            }
        }

        public virtual int SwarCount { get; set; }
        public virtual int EndSwarCount { get; set; }
        #endregion

        /// <summary>
        /// With no manager given, Speaker.Bengali supplies the character tests.
        /// </summary>
        public BrittoStyle(string name, IScriptManager smanager = null)
        {
            styleName = name;
            if (smanager == null)
            {
                manager = Speaker.Bengali;
            }
            else
            {
                manager = smanager;
            }
        }

        /// <summary>
        /// Leaves syllables and charIndex alone; CountSyllable manages those.
        /// </summary>
        public void ResetCounter()
        {
            queue.Clear();
            viram_added = 0;
            vowel_added = 0;
            matra_added = 0;
            consonant_added = 0;
            loop = 0;
        }
        /// <summary>
        /// An empty queue adds nothing, so two flushes in a row never produce an empty syllable.
        /// </summary>
        public void FlushBuffer()
        {
            if (queue.Count > 0)
            {
                syllables.Add(new string(queue.ToArray()));
            }

            // after flushing, counter must be reset
            ResetCounter();

        }
        /// <summary>
        /// Characters are tested in a fixed order: non-syllable marks, virama, letter, digit, vowel
        /// sign, then anything else. A character that passes two tests takes the first matching
        /// branch. The closing FlushBuffer emits the last syllable and clears state for the next
        /// call. A null word throws on Length.
        /// </summary>
        public List<string> CountSyllable(string word)
        {
            this.word = word;
            charIndex = 0;
            syllables = new List<string>();
            // The loop stops only when charIndex reaches the word length. Every branch moves
            // charIndex forward at least once, and HandleMatra can move it twice.
            for (; charIndex < word.Length; loop++)
            {
                char ch = GetChar(word);

                if (manager.IsNonSyllable(ch))
                {
                    queue.Enqueue(ch);
                    IncrementIndex();
                    continue;
                }

                if (manager.IsJuktoViram(ch))
                {
                    HandleViram(ch);
                    continue;

                }
                if (manager.IsConsonant(ch) || manager.IsVowel(ch))
                {
                    HandleAlpha(ch);
                    continue;
                }
                if (manager.IsDigit(ch))
                {
                    // A digit becomes a syllable of its own.
                    syllables.Add(ch.ToString());
                    IncrementIndex();
                    continue;
                }
                if (manager.IsMatraKaar(ch))
                {
                    HandleMatra(ch);
                    continue;
                }

                queue.Enqueue(ch);
                IncrementIndex();
                continue;
            }
            FlushBuffer();
            return syllables;
        }

        public int IncrementIndex()
        {
            return ++charIndex;
        }
        /// <summary>
        /// Queues a vowel sign and uses the next two characters to decide whether the syllable
        /// ends. Example with C, M, C2, virama, C3: M is followed by a letter and then a virama, so
        /// M and C2 are both queued and charIndex skips past C2. HandleViram then closes the
        /// syllable as C M C2 virama.
        /// </summary>
        public char HandleMatra(char ch)
        {
            // The lookahead is read before IncrementIndex, so next and next2 are the two
            // characters after this sign.
            char next = GetNextChar(word);
            char next2 = GetNext2Char(word);

            IncrementIndex();
            if (consonant_added > 0)
            {
                // A vowel letter counts the same as a consonant here.
                bool isNextConsonant = manager.IsConsonant(next) || manager.IsVowel(next);

                bool isNext1Matra = manager.IsMatraKaar(next2);
                bool isNext2Viram = manager.IsJuktoViram(next2);
                bool isNext2Consonant = manager.IsConsonant(next2) || manager.IsVowel(next2);
                if (isNextConsonant)
                {
                    if (isNext1Matra)
                    {
                        // current one is second matra and flush it
                        queue.Enqueue(ch);
                        matra_added++;
                        FlushBuffer();
                    }
                    else if (isNext2Viram)
                    {
                        queue.Enqueue(ch);
                        matra_added++;
                        queue.Enqueue(next);
                        IncrementIndex();
                    }
                    else if (isNext2Consonant)
                    {
                        // current one is second matra and flush it
                        queue.Enqueue(ch);
                        matra_added++;
                        FlushBuffer();
                    }
                    else
                    {
                        queue.Enqueue(ch);
                        matra_added++;
                    }

                }
                else
                {
                    queue.Enqueue(ch);
                    matra_added++;
                    System.Diagnostics.Debug.WriteLine("Do not know a case");
                }
            }
            else
            {
                // si bisorgo kar
                queue.Enqueue(ch);
                // A sign with no letter queued before it is flushed together with whatever marks
                // are already queued.
                matra_added++;
                System.Diagnostics.Debug.WriteLine("Not sure when it is being called.");
                FlushBuffer();
            }
            return ch;
        }

        /// <summary>
        /// Queues a virama and decides whether it ends the syllable. It does when there is at least
        /// one letter plus two or more vowel signs, or when there are two or more letters. When the
        /// virama is the last character of the word, the pending queue is flushed without it.
        /// </summary>
        public char HandleViram(char ch)
        {
            char next = GetNextChar(word);
            char next2 = GetNext2Char(word);

            IncrementIndex();

            viram_added++;
            if (next != '\0')
            {
                if (matra_added > 1 && consonant_added >= 1)
                {
                    queue.Enqueue(ch);
                    FlushBuffer();
                }
                else if (consonant_added >= 2)
                {
                    queue.Enqueue(ch);
                    FlushBuffer();
                }
                else
                {
                    // A lone consonant and its virama begin a conjunct: the syllable goes on.
                    bool lone = queue.Count == 1;
                    queue.Enqueue(ch);
                    if (!lone)
                        FlushBuffer();
                    viram_added++;
                }
            }
            else
            {
                FlushBuffer();
                viram_added++;
            }
            return ch;

        }
        /// <summary>
        /// Queues a consonant or vowel and chooses whether to flush from what follows it. Trace for
        /// C1 C2 M: C1 starts the syllable. At C2 the next character is a vowel sign and the queue
        /// ends in C1, not a virama, so C1 is flushed and C2 starts a new syllable. M is then
        /// queued, and the final flush gives C1 and C2M.
        /// </summary>
        public char HandleAlpha(char ch)
        {
            char next = GetNextChar(word);
            char next2 = GetNext2Char(word);

            IncrementIndex();
            if (next == '\0')
            {
                // At the end of string
                queue.Enqueue(ch);
                // No flush here; CountSyllable's final FlushBuffer emits this last syllable.
                consonant_added++;
            }
            else if (consonant_added == 0)
            {
                queue.Enqueue(ch);
                consonant_added++;
            }
            else
            {
                if (manager.IsConsonant(next))
                {
                    if (next2 == '\0')
                    {
                        // allow buname consonant but flush
                        queue.Enqueue(ch);
                        consonant_added++;
                        FlushBuffer();

                    }
                    else
                    {
                        // check vowels count before flushing
                        if (matra_added > 0)
                        {
                            queue.Enqueue(ch);
                            consonant_added++;
                            FlushBuffer();
                        }
                        else if (consonant_added >= 2)
                        {
                            queue.Enqueue(ch);
                            consonant_added++;
                            FlushBuffer();
                        }
                        else
                        {
                            queue.Enqueue(ch);
                            consonant_added++;

                        }

                    }
                }
                else if (manager.IsJuktoViram(next))
                {
                    //kakka = ke-o-kk-o-a
                    queue.Enqueue(ch);
                }
                else if (manager.IsMatraKaar(next))
                {
                    // first check if current one is consonant then flush, unless it closes a conjunct
                    if (queue.Count == 0 || !manager.IsJuktoViram(queue.Last()))
                        FlushBuffer();

                    // The vowel sign that follows is counted now, so matra_added is already 1 when
                    // HandleMatra handles it.
                    queue.Enqueue(ch);
                    consonant_added++;
                    matra_added++;
                }
                else
                {
                    queue.Enqueue(ch);
                    consonant_added++;
                }

            }
            return ch;
        }

        /// <summary>
        /// These helpers return '\0' past the end of the word, and the handlers read '\0' as the
        /// end of the word.
        /// </summary>
        public char GetChar(string word)
        {
            if (charIndex < word.Length)
            {

                return word[charIndex];
            }
            return '\0';
        }
        public char GetNextChar(string word)
        {

            if (charIndex + 1 < word.Length)
            {
                return word[charIndex + 1];
            }
            return '\0';
        }
        public char GetNext2Char(string word)
        {

            if (charIndex + 2 < word.Length)
            {
                return word[charIndex + 2];
            }
            return '\0';
        }

        public char GetNext3Char(string word)
        {

            if (charIndex + 3 < word.Length)
            {
                return word[charIndex + 3];
            }
            return '\0';
        }

        public virtual bool IsCloseVowel(string word)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsMuktoDal(string word)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsOpenVowel(string word)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsRuddhoDal(string word)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsVowelParticle(string word)
        {
            throw new NotImplementedException();
        }

    }
}
