/*
 * none is 1, so sonnet through rubics take the values 2 to 5.
 */
namespace ZaldaRo.ML
{
    public enum PoetryPattern
    {
        none =1,
        sonnet,
        akshar,
        villanelle,
        rubics
    }
}
