/*
 * Holds a static, settable word-manager field and a string extension that treats null and empty
 * text alike.
 */
using ZaldaRo.ML.Data;
namespace ZaldaRo.ML
{
    public static class WordExtention
    {
        public static IWordManager WordManager;
        public static bool IsEmpty(this string word)
        {
            return string.IsNullOrEmpty(word);
        }
    }
}
