/*
 * Declares the contract for a script service that tests code points of one written script,
 * converts and filters strings, and builds lookup tables, sort values and equivalence sets from an
 * IWrittenScript model. The builders receive the model as an argument, while the character tests
 * receive only the character, so an implementation has to answer those tests from script data it
 * already holds.
 */
using System;
using System.Collections.Generic;

namespace ZaldaRo.Indian.Text
{
    public interface IScriptManager
    {
        /// <summary>
        /// Settable, so callers can replace the model the manager holds after construction.
        /// </summary>
        IWrittenScript Model { get; set; }
        /// <summary>
        /// Initialize specific langue scripts and build caracter to map with sorting oder
        /// For Example- English, bengali, Hindi, Urdu, Arobic, 
        /// </summary>
        IWrittenScript GetInitializedScripts(string language);
        IWrittenScript InitCharachterSet(IWrittenScript model);

        // word character validation
        bool IsValidChar(int ch);
        /// <summary>
        /// Char overload of the int test above; the int forms can also receive values beyond the
        /// char range.
        /// </summary>
        bool IsValidChar(char ch);
        bool IsAllowedChar(char ch);
        bool IsSpecialChar(char ch);
        bool IsValidString(string word);
        bool IsAlpha(char ch);
        bool IsMatraKaar(char ch);
        bool IsAlphaNumeric(char ch);
        bool IsNonSyllable(int ch);
        // string validation , operator and builder
        string ToSafeWord(string word, string allow);
        string ToAlphaString(string word);
        string ToAlphaNumericString(string word);
        string RemoveSpecialCharacter(string word);

        bool IsBarga(int ch);
        Barga GetBarga(int ch);

        bool IsDigit(int ch);
        bool IsVowel(int ch);
        bool IsConsonant(int ch);
        bool IsSign(int ch);
        bool IsJuktoViram(int ch);

        bool IsIgnorable(int ch);

        IWrittenScript FillScript(IWrittenScript model);

        /// <summary>
        /// Both keys and values of the returned map are ints, not chars.
        /// </summary>
        Dictionary<int, int> BuildSortOrder(IWrittenScript script);

        Dictionary<string, int> GetEquivalenChar(IWrittenScript script);
        List<IEquivalentSet> GetIgnoreSet(IWrittenScript script);

        List<int> GetAllCharacters(IWrittenScript script, string prefix);
        Dictionary<int, string> GetMembers(IWrittenScript script);

        Dictionary<int, string> GetMembers(IWrittenScript script, List<int> charSecuence);

        List<int> GetAllVowel(IWrittenScript script);
        List<int> GetAllConsonant(IWrittenScript script);
        List<int> GetAllEnglishSpecial(IWrittenScript script);

        List<int> GetNonSyllables(IWrittenScript script);
        List<int> GetAllMatraKaar(IWrittenScript script);
        List<int> GetAllSign(IWrittenScript script);
        List<int> GetAllDigit(IWrittenScript script);
        List<int> GetBargaK(IWrittenScript script);

        List<int> GetBargaC(IWrittenScript script);

        List<int> GetBargaD(IWrittenScript script);
        List<int> GetBargaT(IWrittenScript script);
        List<int> GetBargaP(IWrittenScript script);
        List<int> GetBargaA(IWrittenScript script);
        List<Barga> GetAllBarga(IWrittenScript script);


        List<IEquivalentSet> SuggestionCombinationMaxLevel(int ch);

        List<IEquivalentSet> BuildConsonantCharacterSet(IWrittenScript script);

        List<IEquivalentSet> BuildRhymerEquivalentCharacterSet(IWrittenScript script);

        List<IEquivalentSet> BuildRhymerEquivalentBarga(IWrittenScript script);

        List<IEquivalentSet> BuildRhymerEquivalentSign(IWrittenScript script);

        /// <summary>
        /// Reduces a word to a single double.
        /// </summary>
        double ToSortOrder(string word);
        /// <summary>
        /// Takes an int array, the same type ToSequence returns, so its result can be passed
        /// straight in.
        /// </summary>
        double PositionalValue(int[] sequence);

        int[] ToSequence(string word);

        string ToSafeDateString(DateTime date);

        string TranslateToNumeric(string number);

        /// <summary>
        /// Char overload of the string conversion above, working on a single character.
        /// </summary>
        char TranslateToNumeric(char ch);
    }


}
