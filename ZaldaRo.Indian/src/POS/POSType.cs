/*
 * Three enums for part of speech, pronoun person and number, and verb tense, each with Unknown as
 * 0. Tense values put the time in the tens digit (1 present, 2 past, 3 future) and the aspect in
 * the units digit, so PastContinuous is 22.
 */
namespace ZaldaRo.Indian.POS
{
    public enum POSType
    {
        Unknown=0,
        Noun = 1,
        Adjective = 2,
        Pronoun = 3,
        Adverb = 4,
        Verb = 5,
        Preposition = 16,
        Conjunction = 17,
        Exclaimation = 18,
    };
    public enum PronounType
    {
        Unknown=0,
        FirstSingular=11,
        FirstPlural=12,
        SecondSingular=13,
        SecondPlural=14,
        ThirdSingular=21,
        ThirdPlural=22,

    }
    public enum TenseType
    {
        Unknown=0,
        PresentIndefinit =11,
        PresentContinuous=12,
        PresentParfect=13,
        PresentParfectContinuous=14,
        PastIndefinit =21,
        PastContinuous=22,
        PastParfect=23,
        PastParfectContinuous=24,
        FutureIndefinit =31,
        FutureContinuous=32,
        FutureParfect=33,
        FutureParfectContinuous=34
    }

 
}
