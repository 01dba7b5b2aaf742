/*
 * Turns Windows key events into Bangla output strokes by sending each key of Translate to a
 * consonant, vowel or control handler. The handlers ask Keyboard for the mapped character, test
 * the inherited buffer for pending consonants or vowels, and try conjunct patterns through
 * GetJuktoByDefinedCombination. When a pattern matches, they first queue backspaces to erase what
 * was already typed, then the combined form. The Jukto and Matra continue and discontinue calls
 * after each stroke set the state that the next key's buffer checks read. Translate hands every
 * result to AddTranslation, so the delete counts of later keys are computed over OutboundKeys.
 */
using System;
using System.Linq;
using ZaldaRo.WindowsKeyMapper.Data;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Translator;
using XZen.Core;

namespace ZaldaRo.WindowsKeyMapper.Layout
{
    public class AvroKeyTranslator : KeyTranslator
    {
        /// <summary>
        /// Set by the constructor; every handler reads its character mappings, conjunct patterns
        /// and H-equivalents through this layout.
        /// </summary>
        public KeyboardLayout Keyboard { get; set; }

        /// <summary>
        /// Used in HandleConsonant to test the word being typed plus the new character; when
        /// StartsWith accepts it, the character is appended as is and no conjunct lookup is made.
        /// </summary>
        public IKeyPatternMatch MatchMaker { get; set; } = new StringKeyPatternMatch("abcdefghijklmnopqrstuvwxyz0987654321");

        /// <summary>
        /// WordInProgress reads the current line from this consumer.
        /// </summary>
        public StringBuilderConsumer LineConsumer { get; set; } = new StringBuilderConsumer();

        public AvroKeyTranslator(KeyboardLayout layout) : base()
        {
            Keyboard = layout;
        }

        /// <summary>
        /// Returns the text after the last space of the current line, or an empty string if the
        /// line is null; for example "ab cd" gives "cd" and "ab " gives "".
        /// </summary>
        public string WordInProgress()
        {
            string allText = LineConsumer.GetLine() ?? "";
            // Split always yields at least one element, so LastOrDefault does not return null
            // here.
            return allText.Split(' ').LastOrDefault();

        }

        /// <summary>
        /// Builds one TranslatedKey per key event and records it through AddTranslation, whatever
        /// branch was taken.
        /// </summary>
        public override TranslatedKey Translate(VirtualKeyArgs keyEvent)
        {
            TranslatedKey keyTranslation = new TranslatedKey(keyEvent);
            CharacterModel mappedKey = new CharacterModel();
            mappedKey.KeyCode = keyEvent.Key;
            switch (keyEvent.Key)
            {
                case System.Windows.Forms.Keys.Space:
                    mappedKey.Akshar = new Printable(" ");
                    keyTranslation.AddTranslatedWord(mappedKey);
                    // Space and Backspace end any pending conjunct after their own stroke, so the
                    // next consonant starts a new cluster.
                    JuktoDiscontinue(keyTranslation, false);
                    break;
                case System.Windows.Forms.Keys.Back:
                    keyTranslation.AddBack();
                    JuktoDiscontinue(keyTranslation, false);
                    break;
                case System.Windows.Forms.Keys.Escape:
                    JuktoDiscontinue(keyTranslation, false);
                    break;
                case System.Windows.Forms.Keys.D0:
                case System.Windows.Forms.Keys.D1:
                case System.Windows.Forms.Keys.D2:
                case System.Windows.Forms.Keys.D3:
                case System.Windows.Forms.Keys.D4:
                case System.Windows.Forms.Keys.D5:
                case System.Windows.Forms.Keys.D6:
                case System.Windows.Forms.Keys.D7:
                case System.Windows.Forms.Keys.D8:
                case System.Windows.Forms.Keys.D9:
                // Digits, semicolon and period are sent through the consonant path, so they can
                // take part in conjunct patterns.
                case System.Windows.Forms.Keys.OemSemicolon:
                case System.Windows.Forms.Keys.OemPeriod:
                    HandleConsonant(keyEvent, keyTranslation);
                    break;
                case System.Windows.Forms.Keys.A:
                case System.Windows.Forms.Keys.E:
                case System.Windows.Forms.Keys.I:
                case System.Windows.Forms.Keys.U:
                    // With a pending consonant or vowel the vowel may join it, and the conjunct
                    // state is closed afterwards; with an empty buffer it is emitted as a
                    // standalone vowel form.
                    if (HasConsonantInBuffer() || HasVowelInBuffer())
                    {
                        HandleVowel(keyEvent, keyTranslation);
                        JuktoDiscontinue(keyTranslation, false);
                    }
                    else
                    {
                        HandleVowelWhenBufferEmpty(keyEvent, keyTranslation);
                    }
                    break;
                // Capital O follows the same buffer test as the other vowels; lowercase O instead
                // ends the conjunct when something is pending and otherwise goes through
                // HandleVowel.
                case System.Windows.Forms.Keys.O:
                    if (keyEvent.IsCapital())
                    {
                        if (HasConsonantInBuffer() || HasVowelInBuffer())
                        {
                            HandleVowel(keyEvent, keyTranslation);
                        }
                        else
                        {
                            HandleVowelWhenBufferEmpty(keyEvent, keyTranslation);
                        }
                    }
                    else
                    {
                        if (HasConsonantInBuffer() || HasVowelInBuffer())
                        {
                            JuktoDiscontinue(keyTranslation, false);
                        }
                        else
                        {
                            HandleVowel(keyEvent, keyTranslation);
                        }
                    }
                    break;
                case System.Windows.Forms.Keys.W:
                    HandleConsonant(keyEvent, keyTranslation);
                    break;
                case System.Windows.Forms.Keys.Y:
                    // Y takes the Akshar form after a pending consonant and the Swar form
                    // otherwise, and keeps the conjunct open in both cases.
                    mappedKey = Keyboard.GetMappedKey(keyEvent, false);
                    if (keyEvent.IsCapital())
                    {
                        keyTranslation.AddTranslatedWord(HasConsonantInBuffer() ? mappedKey.Akshar.ToCharacter() : mappedKey.Swar.ToCharacter());
                        JuktoContinue(keyTranslation);
                    }
                    else
                    {
                        keyTranslation.AddTranslatedWord(HasConsonantInBuffer() ? mappedKey.Akshar.ToCharacter() : mappedKey.Swar.ToCharacter());
                        JuktoContinue(keyTranslation);
                    }
                    break;
                case System.Windows.Forms.Keys.B:
                case System.Windows.Forms.Keys.C:
                case System.Windows.Forms.Keys.D:
                case System.Windows.Forms.Keys.F:
                case System.Windows.Forms.Keys.G:
                case System.Windows.Forms.Keys.H:
                case System.Windows.Forms.Keys.J:
                case System.Windows.Forms.Keys.K:
                case System.Windows.Forms.Keys.L:
                case System.Windows.Forms.Keys.M:
                case System.Windows.Forms.Keys.N:
                case System.Windows.Forms.Keys.P:
                case System.Windows.Forms.Keys.Q:
                case System.Windows.Forms.Keys.R:
                case System.Windows.Forms.Keys.S:
                case System.Windows.Forms.Keys.T:
                case System.Windows.Forms.Keys.V:
                case System.Windows.Forms.Keys.X:
                case System.Windows.Forms.Keys.Z:
                    HandleConsonant(keyEvent, keyTranslation);
                    break;
                // Unhandled keys leave no translated strokes, though the empty result is still
                // passed to AddTranslation.
                default:
                    keyTranslation.TranslatedKeyStrokes.Clear();
                    break;
            }
            AddTranslation(keyTranslation);

            return keyTranslation;
        }

        /// <summary>
        /// Emits a consonant in one of four ways: a plain append when MatchMaker accepts the word,
        /// a defined conjunct after erasing earlier output, an H-based change of the last key, or a
        /// hasant join of two consonants.
        /// </summary>
        public TranslatedKey HandleConsonant(VirtualKeyArgs keyPressed, TranslatedKey keyTranslation)
        {
            CharacterModel keyEquivalent = Keyboard.GetMappedKey(keyPressed, false);
            // The raw mapping is recorded before any branch, so even the conjunct path keeps the
            // key as typed.
            keyTranslation.AsIsKeyStrokes.Add(keyEquivalent);
            if (HasConsonantInBuffer())
            {
                // The candidate word is the last space-separated segment of the line plus this
                // key's character.
                var lastWord = this.WordInProgress() + keyEquivalent.Akshar.ToCharacter();
                if (MatchMaker.StartsWith(lastWord))
                {
                    keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                    JuktoContinue(keyTranslation);
                    return keyTranslation;
                }
                else
                {
                    // The pattern is the buffered English key strings with this key appended; the
                    // layout looks up a conjunct for that whole sequence.
                    var sequence = GetSequenceAsEnglishCharacter();
                    sequence.Add(keyPressed.GetEnglishCharacterString());
                    var pattern = string.Join("", sequence);
                    XZen.Core.Diagnostic.Console.WriteLine($"has consonant :{keyEquivalent.Akshar} for key {keyPressed.Character} and pattern found: {sequence}");
                    var jukto = Keyboard.GetJuktoByDefinedCombination(sequence.ToArray());
                    if (jukto.IsSuccess())
                    {
                        // Erases everything the cluster has shown so far, so the conjunct replaces
                        // it instead of following it.
                        int backspaces = CalculateEffectiveDeletes();
                        XZen.Core.Diagnostic.Console.WriteLine($"has backspace in store :{backspaces} for pattern : {sequence}");
                        for (int i = 0; i < backspaces; i++)
                        {
                            keyTranslation.AddBack();
                        }
                        // The conjunct's own Continue flag decides whether later consonants may
                        // still join it.
                        keyTranslation.AddTranslatedWord(jukto);
                        if (jukto.Continue)
                        {
                            JuktoContinue(keyTranslation);
                        }
                        else
                        {
                            JuktoDiscontinue(keyTranslation, false);
                        }
                        keyTranslation.IsCombinedKey = true;
                        return keyTranslation;
                    }

                    // Used only when no conjunct matched, to check whether the last buffered
                    // character has an H-combined replacement.
                    var last = LastKeyInBuffer();
                    var hMapped = Keyboard.GetHEquivalent(last.Akshar.ToCharacter());
                    // Capital H always inserts a hasant, even when an H-equivalent exists for the
                    // last key.
                    if (keyPressed.Key == System.Windows.Forms.Keys.H && keyPressed.IsCapital())
                    {
                        keyTranslation.AddTranslatedWord(BanglaKeys.Instance.HASANT);
                        JuktoContinue(keyTranslation);
                    }
                    else if (keyPressed.Key == System.Windows.Forms.Keys.H && hMapped.IsSuccess())
                    {
                        // One backspace removes the last character, which the H-equivalent then
                        // replaces.
                        keyTranslation.AddBack();
                        keyTranslation.AddTranslatedWord(hMapped);
                        JuktoContinue(keyTranslation);
                    }
                    else if (keyEquivalent.IsConsonant() && last.IsConsonant())
                    {
                        // Two consonants in a row are joined by a hasant placed before the new
                        // character.
                        keyTranslation.AddTranslatedWord(BanglaKeys.Instance.HASANT);
                        keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                        JuktoContinue(keyTranslation);
                        keyTranslation.IsCombinedKey = true;
                    }
                    else
                    {
                        keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                        JuktoContinue(keyTranslation);
                    }
                }
            }
            else
            {
                // A new cluster: the conjunct patterns and their deletes count its keys alone.
                ClearOutput();
                keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                JuktoContinue(keyTranslation);
            }
            // Only the plain-append, hasant and H paths reach this point; the MatchMaker and
            // conjunct paths return before the matra state is cleared.
            ClearMatra();
            return keyTranslation;
        }
        /// <summary>
        /// Emits a vowel with no base to attach to, closing both the conjunct and matra state so
        /// the next key starts fresh.
        /// </summary>
        public TranslatedKey HandleVowelWhenBufferEmpty(VirtualKeyArgs keyEvent, TranslatedKey keyEquivalent)
        {
            bool iscapital = keyEvent.IsCapital();
            // Unlike the other handlers, this lookup passes the capital flag, so case can pick a
            // different vowel.
            CharacterModel mappedKey = Keyboard.GetMappedKey(keyEvent, iscapital);
            keyEquivalent.AddTranslatedWord(mappedKey.Swar.ToCharacter());
            JuktoDiscontinue(keyEquivalent, false);
            MatraDiscontinue(keyEquivalent);
            return keyEquivalent;
        }

        /// <summary>
        /// Counts the characters still visible across all recorded keys, minus backspaces; for
        /// example 4 characters and one Back give 3.
        /// </summary>
        public int CalculateEffectiveDeletes()
        {
            int charactersInVisisbleBuffer = 0; int backSpaceCount = 0;
            bool hasBracket = false;
            foreach (var keyStore in OutboundKeys)
            {
                foreach (var ch in keyStore.TranslatedKeyStrokes)
                {
                    if (ch.KeyCode == System.Windows.Forms.Keys.Back)
                    {
                        backSpaceCount++;
                    }
                    else
                    {
                        // A bracket-space stroke counts as a backspace and also sets hasBracket,
                        // which takes one more off the total; 4 characters plus one bracket space
                        // give 4 - (1 + 1) = 2.
                        if (ch.IsBrcketSpace())
                        {
                            backSpaceCount++;
                            hasBracket = true;
                        }
                        else
                        {
                            charactersInVisisbleBuffer += ch.Akshar.ToCharacter().Count();
                        }
                    }
                }
            }
            // The result can be zero or negative when deletions outnumber characters, and then the
            // caller's loop queues no backspaces.
            return charactersInVisisbleBuffer - ((hasBracket ? 1 : 0) + backSpaceCount);
        }

        /// <summary>
        /// Same count as CalculateEffectiveDeletes, but the first recorded key is skipped, so its
        /// output survives a vowel conjunct.
        /// </summary>
        public int CalculateHasantCount()
        {
            int charactersInVisisbleBuffer = 0; int backSpaceCount = 0;
            bool hasBracket = false;

            // With one recorded key, or none, nothing is counted and the result is 0.
            if (OutboundKeys.Count == 1)
            {
                return charactersInVisisbleBuffer;
            }

            for (int i = 1; i < OutboundKeys.Count; i++)
            {
                var keyStore = OutboundKeys[i];
                foreach (var ch in keyStore.TranslatedKeyStrokes)
                {
                    if (ch.KeyCode == System.Windows.Forms.Keys.Back)
                    {
                        backSpaceCount++;
                    }
                    else
                    {
                        if (ch.IsBrcketSpace())
                        {
                            backSpaceCount++;
                            hasBracket = true;
                        }
                        else
                        {
                            charactersInVisisbleBuffer += ch.Akshar.ToCharacter().Count();
                        }
                    }
                }
            }
            return charactersInVisisbleBuffer - ((hasBracket ? 1 : 0) + backSpaceCount);
        }

        /// <summary>
        /// Emits a vowel, first trying a vowel-to-vowel conjunct, then a consonant-plus-vowel
        /// conjunct, and otherwise appending the mapped character.
        /// </summary>
        public TranslatedKey HandleVowel(VirtualKeyArgs keyPressed, TranslatedKey keyTranslation)
        {
            CharacterModel keyEquivalent = Keyboard.GetMappedKey(keyPressed, false);
            keyTranslation.AsIsKeyStrokes.Add(keyEquivalent);
            if (HasVowelInBuffer())
            {
                // The pending vowel keys are split into single-character strings, and this key is
                // appended to form the lookup pattern.
                var sequence = VowelKeys.ToCharArray().Select(x => x.ToString()).ToList();
                sequence.Add(keyPressed.GetEnglishCharacterString());
                var pattern = string.Join("", sequence);

                var jukto = Keyboard.GetJuktoByDefinedCombination(sequence.ToArray());
                if (jukto.IsSuccess())
                {
                    // Queues min(Count - 1, 5) backspaces, one for each earlier key in the
                    // pattern; a three-entry sequence gives 2 and an eight-entry sequence gives 5.
                    for (int i = sequence.Count - 1, k = 0; k < i && k < 5; k++)
                    {
                        keyTranslation.AddBack();
                    }
                    keyTranslation.AddTranslatedWord(jukto);
                    MatraDiscontinue(keyTranslation);
                    keyTranslation.IsCombinedKey = true;
                    return keyTranslation;
                }
                else
                {
                    keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                    MatraDiscontinue(keyTranslation);
                    return keyTranslation;
                }
            }
            else if (HasConsonantInBuffer())
            {
                // The consonant path builds its pattern from the buffered English keys, as
                // HandleConsonant does.
                var sequence = GetSequenceAsEnglishCharacter();
                sequence.Add(keyPressed.GetEnglishCharacterString());
                var pattern = string.Join("", sequence);

                XZen.Core.Diagnostic.Console.WriteLine($"has consonant :{keyEquivalent.Akshar} for key {keyPressed.Character} and pattern found: {sequence}");
                var jukto = Keyboard.GetJuktoByDefinedCombination(sequence.ToArray());
                if (jukto.IsSuccess())
                {
                    // The first recorded key is excluded from the erase count, so only the output
                    // after it is replaced by the conjunct.
                    int backspaces = CalculateHasantCount();

                    XZen.Core.Diagnostic.Console.WriteLine($"has backspace in store :{backspaces} for pattern : {sequence}");
                    // The erase count is capped at five backspaces.
                    for (int i = 0; i < backspaces && i < 5; i++)
                    {
                        keyTranslation.AddBack();
                    }
                    keyTranslation.AddTranslatedWord(jukto);
                    MatraDiscontinue(keyTranslation);

                    return keyTranslation;
                }
                else
                {
                    // When no consonant-plus-vowel pattern matches, the mapped character is
                    // appended and the matra state is left unchanged.
                    keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                    return keyTranslation;
                }
            }
            else
            {
                // With nothing buffered, the character is appended and the matra state is kept
                // open for the next key.
                keyTranslation.AddTranslatedWord(keyEquivalent.Akshar.ToCharacter());
                MatraContinue(keyTranslation);
                return keyTranslation;
            }
        }
    }
}
