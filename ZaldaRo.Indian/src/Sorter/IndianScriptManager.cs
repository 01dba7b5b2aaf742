/*
 * Adds counting, rhyme ranking and syllable splitting on top of ScriptManager's character tests.
 * GetAksharCount and GetSyllableCount count units with a small state machine over consonants,
 * vowels and the virama. GetRhymingRank compares two words from their last character backwards
 * after mapping equivalent characters to one form. SanitizeToLevel1 applies the Rhymers sets and
 * SanitizeToLevel2 applies the EqualSpellers sets. GetSyllable hands the actual split to a fresh
 * MatraBrittoStyle built on this manager. GetSyllableOld is a self-contained single-pass splitter
 * that uses NextSequence for lookahead.
 */
using ZaldaRo.Indian.POS;
using ZaldaRo.Indian.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaRo.Indian.Sorter
{
    public class IndianScriptManager : ScriptManager
    {
        /// <summary>
        /// Always passes "bn" to the ScriptManager base.
        /// </summary>
        public IndianScriptManager() : base("bn") { }

        /// <summary>
        /// Counts units in the word after ToSafeWord is given commas, danda marks, space, newline
        /// and tab. Examples: consonant, vowel sign, consonant gives 2. Consonant, virama,
        /// consonant, vowel sign gives 1, because the conjunct counts once.
        /// </summary>
        public int GetAksharCount(string word)
        {

            // barna can be treated as Bengali word, use this rule
            string testword = ToSafeWord(word, ",,।। \n\t");
            // A null word, or one that is empty after cleaning, counts as 0.
            if (string.IsNullOrEmpty(testword))
            {
                return 0;
            }

            // consonants is 1 while a consonant is pending and not yet counted; virfound is set
            // once a virama follows it.
            int result = 0, consonants = 0;
            bool virfound = false;
            for (int i = 0; i < testword.Length; i++)
            {
                char thischar = testword[i];

                if (IsConsonant(thischar))
                {
                    if (consonants == 0)
                    {
                        consonants++;

                    }
                    else
                    {
                        // A second consonant with no virama before it ends the pending one as a
                        // unit of its own.
                        if (virfound == false) result++;
                    }

                    // A consonant right after a virama completes a conjunct: it is counted once,
                    // and the pending state is cleared.
                    if (virfound)
                    {
                        result++;
                        consonants = 0;
                        virfound = false;
                    }
                }
                else if (i == 0 && IsVowel(thischar))
                {
                    result++;
                }
                else if (IsVowel(thischar))
                {
                    result++;
                    virfound = false;
                }
                else if (thischar == Model.SEMI_VIRAMA)
                {
                    virfound = true;
                    if (consonants > 1)
                    {
                        result++;
                        consonants = 1;
                    }
                }
                else
                {
                    // Any other character, such as a vowel sign, closes a pending consonant and
                    // counts it.
                    if (consonants > 0)
                    {
                        result++;
                        consonants = 0;

                    }
                }


            }

            // A consonant still pending at the end of the word counts as one more unit.
            if (consonants > 0)
            {
                result++;
            }

            return result;

        }
        /// <summary>
        /// Runs exactly the same steps as GetAksharCount, so both return the same number for every
        /// input.
        /// </summary>
        public int GetSyllableCount(string word)
        {

            // barna can be treated as Bengali word, use this rule
            string testword = ToSafeWord(word, ",,।। \n\t");
            if (string.IsNullOrEmpty(testword))
            {
                return 0;
            }

            int result = 0, consonants = 0;
            bool virfound = false;
            for (int i = 0; i < testword.Length; i++)
            {
                char thischar = testword[i];

                if (IsConsonant(thischar))
                {
                    if (consonants == 0)
                    {
                        consonants++;
                    }
                    else
                    {
                        if (virfound == false) result++;
                    }

                    if (virfound)
                    {
                        result++;
                        consonants = 0;
                        virfound = false;
                    }
                }
                else if (i == 0 && IsVowel(thischar))
                {
                    result++;
                }
                else if (IsVowel(thischar))
                {
                    result++;
                    virfound = false;
                }
                else if (thischar == Model.SEMI_VIRAMA)
                {
                    virfound = true;
                    if (consonants > 1)
                    {
                        result++;
                        consonants = 1;
                    }
                }
                else
                {
                    if (consonants > 0)
                    {
                        result++;
                        consonants = 0;

                    }
                }


            }

            if (consonants > 0)
            {
                result++;
            }

            return result;

        }

        /// <summary>
        /// Returns one less than the number of characters the two words share at their ends, or -1
        /// if either word is null or empty or their last characters differ. Example: "xab" against
        /// "yab" matches b at i=0 and a at i=1, then stops at x against y, returning 1.
        /// </summary>
        public int GetRhymingRank(string word, string test)
        {
            int result = -1;
            if (string.IsNullOrEmpty(word) || string.IsNullOrEmpty(test)) return result;
            string word0 = SanitizeToLevel1(word);
            string test0 = SanitizeToLevel1(test);

            // If a word has no alphabetic characters its length minus one is -1, the loop does not
            // run and -1 is returned.
            int w1len = word0.Length - 1;
            int w2len = test0.Length - 1;

            int lastpnt = w1len > w2len ? w2len : w1len;


            bool isSignFound = false, isCharFound = false;
            string w1 = word0;
            string w2 = test0;

            for (int i = 0; i <= lastpnt; i++)
            {
                // i counts back from each word's last character, and lastpnt keeps both indexes
                // within range.
                if (w1len >= i && w2len >= i && w1[w1len - i] == w2[w2len - i])
                {
                    result = i;
                    isCharFound = true;
                }
                else
                {
                    isCharFound = false;

                }

                if (IsSign(w1[w1len - i])) isSignFound = true;
                else isSignFound = false;

                // Once at least two end characters match and the first word's current character is
                // a sign, later comparisons use the level-2 forms. Level 2 replaces characters in
                // place, so lengths and end-relative indexes stay valid.
                if (result > 0 && isSignFound)
                {
                    //Sanitize deeper
                    w1 = SanitizeToLevel2(word0);
                    w2 = SanitizeToLevel2(test0);
                }
                else
                {
                    w1 = word0;
                    w2 = test0;
                }

                if (isCharFound == false)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Removes spaces and line breaks, then keeps only characters that IsAlpha accepts; null or
        /// empty input is returned as is.
        /// </summary>
        public string RhymeSafeString(string word)
        {
            if (string.IsNullOrEmpty(word))
                return word;

            word = word.Replace(" ", "");
            word = word.Replace("\r\n", "");
            word = word.Replace("\n", "");

            return new string(word.Where(c => IsAlpha(c)).ToArray());
        }
        /// <summary>
        /// Replaces each character with the first entry of a Rhymers set that contains it, so
        /// characters in one set compare equal. Non-alphabetic characters are dropped first by
        /// RhymeSafeString.
        /// </summary>
        public string SanitizeToLevel1(string givenword)
        {
            string thisword = RhymeSafeString(givenword);
            //hojaboi => hojObi
            char[] letters = thisword.ToCharArray();

            //mama - sanitize first level
            for (int i = 0; i < letters.Length; i++)
            {
                int ch = letters[i];

                // Each set is checked against the original character, so when several sets contain
                // it the last one in Rhymers decides.
                Rhymers.ForEach(r =>
                {
                    bool has = r.CharSet.Contains(ch);
                    if (has)
                    {
                        int fcharval = r.CharSet.FirstOrDefault();
                        letters[i] = (char)fcharval;
                    }
                });
            }
            thisword = new string(letters);
            return thisword;
        }

        /// <summary>
        /// Same in-place mapping as level 1 but with the EqualSpellers sets and without filtering,
        /// so the output has the input's length. The input must not be null.
        /// </summary>
        public string SanitizeToLevel2(string givenword)
        {
            char[] letters = givenword.ToCharArray();
            //deeper sanitization
            for (int i = 0; i < letters.Length; i++)
            {
                int ch = letters[i];
                EqualSpellers.ForEach(r =>
                {
                    bool has = r.CharSet.Contains(ch);
                    if (has)
                    {
                        int fcharval = r.CharSet.FirstOrDefault();
                        letters[i] = (char)fcharval;
                    }
                });
            }

            string thisword = new string(letters);


            return thisword;
        }

        /// <summary>
        /// Returns the first non-ignorable character at or after position, recursing once per
        /// ignorable character it skips, or '\0' if there is none.
        /// </summary>
        public char NextChar(string word, int position)
        {
            if (position >= word.Length)
            {
                return '\0';
            }
            char ch = word[position++];
            if (IsIgnorable(ch))
            {
                ch = NextChar(word, position);
            }
            return ch;
        }
        /// <summary>
        /// Returns the character at position only if it is ignorable, otherwise '\0'; it never
        /// skips ahead.
        /// </summary>
        public char NextIgnorableChar(string word, int position)
        {
            if (position >= word.Length)
            {
                return '\0';
            }
            char ch = word[position++];
            if (IsIgnorable(ch))
            {
                return ch;
            }
            return '\0';
        }
        /// <summary>
        /// Builds a string of up to two characters from NextChar, leaving out '\0' results. The
        /// second lookup starts one index after position, not after the character the first lookup
        /// returned.
        /// </summary>
        public string NextSequence(string word, int position)
        {
            var str1 = NextChar(word, position++);
            List<char> result = new List<char>();
            if (str1 != '\0')
            {
                result.Add(str1);
            }
            str1 = NextChar(word, position++);
            if (str1 != '\0')
            {
                result.Add(str1);
            }
            return string.Join("", result);
        }

        /// <summary>
        /// A new style object per call keeps the splitting state of different words apart.
        /// </summary>
        public List<string> GetSyllable(string word)
        {
            MatraBrittoStyle style = new MatraBrittoStyle(this);
            List<string> result = style.CountSyllable(word);
            return result;
        }
        /// <summary>
        /// Splits a word in one pass using a character buffer, a container of finished syllables
        /// and flags that control when the buffer is emptied.
        /// </summary>
        public List<string> GetSyllableOld(string word)
        {
            var len = word.Length;
            List<char> buffer = new List<char>();
            List<string> container = new List<string>();
            bool isNextVowelFound = true, isVowelFound = false;
            int foundType = 0;
            bool isLastCharConsonant = false;
            for (int i = 0; i < len; i++)
            {
                char ch = word[i];
                if (isNextVowelFound)
                {
                    isVowelFound = IsVowel(ch);
                }

                if (IsIgnorable(ch))
                {
                    // An ignorable character is appended to the most recent syllable; if no
                    // syllable exists yet, it is dropped.
                    var lastItem = container.LastOrDefault();
                    if (lastItem != null)
                    {
                        container.Remove(lastItem);
                        lastItem += ch.ToString();
                        container.Add(lastItem);
                    }
                    continue;
                }

                if (IsVowel(ch))
                {
                    buffer.Add(ch);
                    if (isVowelFound)
                    {
                        // now there may be three cases
                        // 1. it may be a case like ou
                        // 2. it may be a case in which vowel is definite
                        // 3. it may be a case in which vowel is the next syllable

                        string seq = NextSequence(word, i + 1);
                        // When the second character ahead is a virama, this vowel and the two
                        // characters after it form one syllable, and i skips those two.
                        if (seq.Length == 2 && IsJuktoViram(seq[1]))
                        {
                            // eo, AO, IU
                            buffer.AddRange(seq);
                            container.Add(string.Join("", buffer));
                            isNextVowelFound = true;
                            isLastCharConsonant = false;

                            // move forward by two letters
                            i += 2;
                        }
                        else
                        {
                            isVowelFound = false;
                            container.Add(string.Join("", buffer));
                            isLastCharConsonant = false;
                            isNextVowelFound = true;

                        }

                    }
                    else
                    {

                        System.Diagnostics.Debug.WriteLine("Unexpected vowels at at:" + i);
                    }
                }
                else if (IsAlpha(ch))
                {
                    buffer.Add(ch);
                    foundType = 0;

                    isLastCharConsonant = true;

                    string seq = NextSequence(word, i + 1);
                    if (seq.Length > 1 && IsJuktoViram(seq[1]))
                    {


                        // eo, AO, IU
                        buffer.AddRange(seq);
                        container.Add(string.Join("", buffer));
                        isNextVowelFound = true;
                        isLastCharConsonant = false;

                        // move forward by two letters
                        i += 2;

                    }
                    else if (seq.Length == 1)
                    {
                        // means - au like oulongkar
                        container.Add(string.Join("", buffer));

                        isLastCharConsonant = false;
                        isNextVowelFound = true;

                    }
                    else
                    {
                        container.Add(string.Join("", buffer));
                        isLastCharConsonant = true;
                        isNextVowelFound = true;

                    }
                }
                else
                {
                    isVowelFound = false;

                    if (foundType == 0)
                    {
                        // balabari
                        // hoijboi
                        buffer.Add(ch);
                        foundType = 1;
                        isNextVowelFound = false;
                        isLastCharConsonant = false;
                    }
                    else if (foundType == 1)
                    {
                        // next is consonant - flush
                        string seq = NextSequence(word, i);
                        // When the two characters from here end in a consonant, the buffer and
                        // that pair are emitted as separate syllables.
                        if (seq.Any() && seq.Length == 2 && IsConsonant(seq[1]))
                        {
                            container.Add(string.Join("", buffer));
                            buffer.Clear();
                            buffer.AddRange(seq);
                            container.Add(string.Join("", buffer));
                            isNextVowelFound = true;
                            isLastCharConsonant = false;
                            // move forward by two letters
                            i += 2;
                        }
                        else
                        {

                            // next is vowel, continue collecting
                            buffer.Add(ch);
                            container.Add(string.Join("", buffer));
                            isNextVowelFound = true;
                            isLastCharConsonant = false;

                            //flush
                            buffer.Clear();
                            buffer.Add(ch);
                            foundType = 1;

                        }


                    }
                    else
                    {
                        buffer.Add(ch);
                        isNextVowelFound = true;
                        isLastCharConsonant = false;
                        isVowelFound = false;
                        foundType = 0;
                    }

                }

                // Whenever a syllable has been completed in this step the buffer starts empty for
                // the next character.
                if (isNextVowelFound) buffer.Clear();

            }
            // Leftover buffer content is kept only if a non-letter state or a trailing consonant
            // is pending.
            if (foundType > 0 || isLastCharConsonant)
            {
                // flush any remaining thing
                if (buffer.Any())
                {
                    string test = string.Join("", buffer);
                    container.Add(test);
                }
            }

            return container;
        }



    }




}
