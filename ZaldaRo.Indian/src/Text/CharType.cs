/*
 * Character categories, plus IEquivalentSet: a named, typed list of int character codes that can
 * be asked whether it contains a given code.
 */
using System.Collections.Generic;

namespace ZaldaRo.Indian.Text
{
    public enum CharType
    {
        sign = 0,
        vowel = 1,
        consonant = 2,
        signd = 3,
        voweld = 4,
        voweldd = 5,
        hasant = 6,
        vowelds = 7,
        consonantd = 8,
        consonantd2 = 9,
        sanskrit = 10,
        number = 100,
    };

    public interface IEquivalentSet
    {
        string Name { get; set; }
        List<int> CharSet { get; set; }
        bool Contain(int ch);

        CharType SetType { get; set; }

    }
}
