using System;
using System.Collections.Generic;
using Xunit;
using ZaldaRo.Indian;
using ZaldaRo.Indian.POS;
using ZaldaRo.Indian.Sorter;

namespace ZaldaRo.Indian.Tests
{
    public class SpeakerTests
    {
        [Fact]
        public void CountsAksharsAndSyllables()
        {
            Assert.Equal(3, Speaker.Bengali.GetAksharCount("কলম"));
            Assert.Equal(3, Speaker.Bengali.GetSyllableCount("কবিতা"));
            Assert.Equal(0, Speaker.Bengali.GetAksharCount(" "));
        }

        [Theory]
        [InlineData("কলম", "কল|ম")]
        [InlineData("ক", "ক")]
        [InlineData("আকাশ", "আ|কাশ")]
        [InlineData("বাংলা", "বাং|লা")]
        [InlineData("কবিতা", "ক|বি|তা")]
        [InlineData("উঁচু", "উঁ|চু")]
        [InlineData("প্রতিদিন", "প্র|তি|দিন")]
        [InlineData("সন্ধ্যা", "সন্|ধ্যা")]
        public void SplitsWordIntoSyllables(string word, string expected)
        {
            Assert.Equal(expected, string.Join("|", Speaker.Bengali.GetSyllable(word)));
        }

        [Fact]
        public void RanksRhymes()
        {
            Assert.True(Speaker.Bengali.GetRhymingRank("কলম", "বলম") > 0);
            Assert.Equal(-1, Speaker.Bengali.GetRhymingRank("কলম", "আকাশ"));
            Assert.Equal(-1, Speaker.Bengali.GetRhymingRank("কলম", ""));
            Assert.Equal(0, Speaker.Bengali.GetRhymingRank("ক", "ক"));
            Assert.Equal(2, Speaker.Bengali.GetRhymingRank("কলম", "কলম"));
        }

        [Fact]
        public void StyleSplitsEachWordAfresh()
        {
            var style = new MatraBrittoStyle(Speaker.Bengali);
            style.CountSyllable("কলম");
            Assert.Equal("ক|বি|তা", string.Join("|", style.CountSyllable("কবিতা")));
        }

        [Fact]
        public void ReadsLastLetterAndDropsSpecialCharacters()
        {
            Assert.Equal('ম', Speaker.Bengali.NextChar("কলম", 2));
            Assert.Equal("কলম", Speaker.Bengali.RemoveSpecialCharacter("কলম, "));
        }

        [Fact]
        public void WritesDateInBengali()
        {
            Assert.Equal("০৫-মার্চ-২০২৪", Speaker.Bengali.ToSafeDateString(new DateTime(2024, 3, 5)));
        }

        [Fact]
        public void SortsLetterByLetter()
        {
            var words = new List<string> { "অ", "ক", "খ", "বিশ্ববিদ্যালয়ে", "অআ", "কলম", "আমার", "বিশ্ববিদ্যালয়" };
            words.Sort(new ScriptComparer());
            Assert.Equal(new[] { "অ", "অআ", "আমার", "ক", "কলম", "খ", "বিশ্ববিদ্যালয়", "বিশ্ববিদ্যালয়ে" }, words);
        }

        [Theory]
        [InlineData("আমি", POSType.Pronoun, TenseType.Unknown)]
        [InlineData("বইটা", POSType.Noun, TenseType.Unknown)]
        [InlineData("করছি", POSType.Verb, TenseType.PresentContinuous)]
        [InlineData("করলাম", POSType.Verb, TenseType.PastIndefinit)]
        [InlineData("করব", POSType.Verb, TenseType.FutureIndefinit)]
        public void DetectsPartOfSpeechAndTense(string word, POSType pos, TenseType tense)
        {
            var metric = new SpeechDetetor().DetectWord(word);
            Assert.Equal(pos, metric.POS);
            Assert.Equal(tense, metric.Tense);
        }
    }
}
