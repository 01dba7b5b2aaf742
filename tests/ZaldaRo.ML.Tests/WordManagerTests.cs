using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Data.Utils;
using ZaldaRo.ML.Poetry;

namespace ZaldaRo.ML.Tests
{
    public class WordManagerTests
    {
        private static readonly IWordManager Manager = new NativeFactoryManager().CreateWordManager(Path.Combine(AppContext.BaseDirectory, "corpus"), "default");

        private static string[] Words(System.Collections.Generic.IEnumerable<XZen.Blogger.Models.LikeWord> words) => words.Select(w => w.Word).ToArray();

        [Fact]
        public void LoadsManagerAndSpeller()
        {
            Assert.True(Manager.GetAllWords().Count > 300);
            var manager = (WordManager)Manager;
            Assert.True(manager.ReadSpeller() > 100);
            Assert.Contains("আকাশ", manager.AkadamyWordDictionary.Keys);
            Assert.DoesNotContain("জমেছে", manager.AkadamyWordDictionary.Keys);
        }

        [Fact]
        public void FindsWordsAndSpellings()
        {
            Assert.Contains("আকাশ", Words(Manager.GetWordByPrefix("আকা")));
            Assert.All(Manager.GetWordBySuffix("ায়"), w => Assert.EndsWith("ায়", w.Word));
            Assert.Equal("নদী", Manager.GetWord("নদী").Word);
            Assert.Equal(new[] { "abc" }, Words(Manager.GetWordByPrefix("abc")));
            Assert.Contains("আকাশে", Words(Manager.GetWordSuggestion("আকা")));
            Assert.Contains("আকাশ", Words(Manager.GetSpellSuggestion("আকা")));
            Assert.Contains("সকাল", Words(Manager.GetSpellSuggestion("সকা")));

            var variants = ((WordManager)Manager).GetSpellCombinationWords("কাক").Keys;
            Assert.Contains("কাক", variants);
            Assert.DoesNotContain(variants, v => v.StartsWith("া"));

            var checker = new TweakedPeterNorvigSpellChecker(Language.Bengali);
            checker.trainFromWordListWordManager(Language.Bengali, ((WordManager)Manager).AkadamyWordDictionary.Keys.ToList());
            Assert.Equal("আকাশ", checker.correct("আকাষ", out bool correct).First());
            Assert.False(correct);
            checker.correct("আকাশ", out correct);
            Assert.True(correct);
        }

        [Fact]
        public async Task FollowsNextAndPreviousWords()
        {
            Assert.Contains("ধারে", Words(Manager.NextWord("নদীর")));
            Assert.Contains("নদীর", Words(Manager.PreviousWord("ধারে")));
            Assert.NotEmpty((await Manager.GetWordTree("নদীর")).NextWords);
            var tree = await Manager.GetWordTree("নদীর", 1, 5);
            Assert.Equal("নদীর", tree.Word.Word);
            Assert.NotEmpty(tree.NextWords);
            Assert.Null((await Manager.GetWordTree("জ্যামিতি")).Word);
        }

        [Fact]
        public void FindsRhymesAndCountsAkshars()
        {
            var rhymes = Manager.GetRhymingWords("যায়", 1, 2, 3);
            Assert.Contains("গায়", Words(rhymes));
            Assert.DoesNotContain("যায়", Words(rhymes));
            Assert.True(Manager.TestRhymingWords("যায়", "গায়") > 0);
            Assert.Equal(-1, Manager.TestRhymingWords("যায়", "নদী"));
            Assert.Equal(3, Manager.GetAksharCount("কবিতা"));
            Assert.Equal(new[] { "ক", "বি", "তা" }, Manager.GetSyllable("কবিতা"));
        }

        [Fact]
        public async Task SearchesByPrefixSuffixAndSize()
        {
            var plain = await Manager.SearchWordsByPrefixSuffixSize("", "আ", "", new[] { 2, 3 });
            Assert.NotEmpty(plain);
            Assert.All(plain, w => Assert.StartsWith("আ", w.Word));
            Assert.All(plain, w => Assert.Contains(Manager.GetAksharCount(w.Word), new[] { 2, 3 }));

            var rhyming = await Manager.SearchWordsByPrefixSuffixSizeRhyme("যায়", "", "ায়", new[] { 1, 2, 3 });
            Assert.Contains("গায়", Words(rhyming));
            Assert.All(rhyming, w => Assert.True(w.Rank >= 1));
            Assert.Equal(Manager.GetAllWords().Count, Manager.GetAllWords().Select(w => w.Word).Distinct().Count());
        }

        [Fact]
        public async Task WritesPoems()
        {
            var jaltano = new WordJaltano(Manager);
            Assert.NotEmpty((await jaltano.WriteSonnet("আকাশে মেঘ জমেছে")).Lines);

            var rhyming = PoetryBuildConfig.GetSonnectConfig();
            rhyming.RhymeSheme = RhymeScheme.Alternate.ToString();
            rhyming.LineCount = 4;
            rhyming.SeedText = "নদীর ধারে ছোট একটি গ্রাম আছে";
            Assert.True(rhyming.IsRhyming());
            Assert.NotEmpty((await jaltano.WritePoem(rhyming)).Lines);

            var prose = PoetryBuildConfig.GetSonnectConfig();
            prose.LineCount = 4;
            Assert.False(prose.IsRhyming());
            Assert.NotEmpty((await jaltano.WritePoem(prose)).Lines);
            Assert.Single((await jaltano.WriteNextSonnetLine(prose, "নদীর ধারে ছোট একটি গ্রাম আছে")).Lines);
            Assert.Single((await jaltano.WriteNextLine(prose, "নদীর ধারে ছোট একটি গ্রাম আছে")).Lines);
            Assert.Equal(2, (await jaltano.WriteTwoLiner()).Lines.Count);

            // A rubaiyat: six lines of nine four-akshar words.
            var rubaiyat = (await jaltano.WriteRubix()).Lines.Select(l => l.ToLine().Split(' ')).ToArray();
            Assert.Equal(6, rubaiyat.Length);
            Assert.All(rubaiyat, words => Assert.Equal(new[] { 4, 4, 4, 4, 4, 4, 4, 4, 4 }, words.Select(Manager.GetAksharCount)));
        }

        [Fact]
        public async Task WritesFromSeedOnFreshWriter()
        {
            var config = PoetryBuildConfig.GetSonnectConfig();
            config.LineCount = 2;
            Assert.NotEmpty((await new WordJaltano(Manager).WriteTextBySeed(config)).Lines);
        }

        [Fact]
        public void BuilderHelpersKeepWordsAndOrder()
        {
            var one = new System.Collections.Generic.List<string> { "ক" };
            var random = new SureRandom();
            Assert.Equal("ক", random.GetRandom(one));
            Assert.Equal("ক", random.GetRandom(one));
            var two = new System.Collections.Generic.List<string> { "ক", "খ" };
            random = new SureRandom();
            Assert.Equal(new[] { "ক", "খ" }, new[] { random.GetRandom(two), random.GetRandom(two) }.OrderBy(x => x));

            var builder = new TextBuilder(Manager);
            builder.BuildContext("নদীর ধারে");
            Assert.NotNull(builder.GetRandomContextWord(40));
            var line = builder.CreateLine(false);
            line.Parse("নদীর ধারে ধারে");
            Assert.Equal(line.ToLine(), line.Clone().ToLine());
            Assert.Equal(2, line.GetAllWordToDictionary().Count);
        }

        [Fact]
        public void HashedSizesReachLaterLists()
        {
            var manager = new WordManager(Path.Combine(AppContext.BaseDirectory, "corpus"));
            Assert.EndsWith("default", manager.WorkspaceRepository.RootDirectory);
            Assert.NotEmpty(manager.GetAllWords());
            manager.BuildHash();
            Assert.All(manager.GetAllWords(), w => Assert.True(w.Size > 0));
        }

        [Fact]
        public async Task WritesVillanelleWithRefrains()
        {
            var jaltano = new WordJaltano(Manager);
            Poem poem = await jaltano.WriteVillanelle("মেঘ");
            var lines = poem.Lines.Reverse().Select(l => l.ToLine()).ToArray();
            Assert.Equal(19, lines.Length);
            foreach (int refrain in new[] { 6, 12, 18 })
                Assert.Equal(lines[0], lines[refrain - 1]);
            foreach (int refrain in new[] { 9, 15, 19 })
                Assert.Equal(lines[2], lines[refrain - 1]);
        }
    }
}
