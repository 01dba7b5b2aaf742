/*
 * Lists ranking modes as integer codes; the values have gaps, so store and compare them by number.
 */
namespace ZaldaRo.ML.Contract
{
    public enum RankSystem
    {
        None = 0,
        HardCoded = 1,
        Static = 2,
        PreRanked = 3,
        AsWord = 4,
        AsPrefixed = 10,
        AsWordSoundex = 20,
        AsWordChandraSoundex = 21,
        AsMessagedSoundex = 30,
        AsMessagePrefixedFound = 40,
    }
}
