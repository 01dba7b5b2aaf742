/*
 * Chooses a poem writer for each request, builds it from a config and the shared word manager, and
 * awaits its output. Every call stores the writer it built in one field, replacing the previous
 * one. Methods given no config fall back to the default sonnet config, and some then shrink it
 * to two lines of 22 akshar.
 */
using System;
using System.Threading.Tasks;

using ZaldaRo.ML.Data;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Apply;

namespace ZaldaRo.ML.Poetry
{
    public class WordJaltano : IJaltano
    {
        private IWordManager manager;
        private BasicPoetryWriter poet;
        /// <summary>
        /// Service of poem and word manager 
        /// </summary>
        public IWordManager Manager
        {
            get { return manager; }
            set { manager = value; }
        }

        public WordJaltano(IWordManager wmanager)
        {
            Manager = wmanager;
        }
        public async Task<Poem> WritePoem(PoetryBuildConfig config)
        {
            // Only the exact lowercase name of the prose scheme selects the prose writer; any
            // other value, including a capitalised one, falls through to the sonnet writer.
            if (config.RhymeSheme == RhymeScheme.Prose.ToString().ToLower())
            {
                poet = new ProseWriter(config, Manager);
            }
            else
            {
                poet = new SonnectWriter(config, Manager);
            }
            var poem = await poet.Write();
            return poem;
        }
        public async Task<Poem> WriteSonnet(PoetryBuildConfig config = null)
        {
            if (config == null)
            {
                config = PoetryBuildConfig.GetSonnectConfig();
            }
            poet = new SonnectWriter(config, Manager);
            var poem = await poet.Write();
            return poem;
        }

        public async Task<Poem> WriteSonnet(string seedtext)
        {
            var config = PoetryBuildConfig.GetSonnectConfig();
            config.SeedText = seedtext;
            poet = new SonnectWriter(config, Manager);
            var poem = await poet.Write();
            return poem;
        }
        public async Task<Poem> WriteNextLine(PoetryBuildConfig config, string lastline)
        {
            // Overwrites SeedText on the caller's config object, then asks the prose writer for
            // the next line with rhyming off.
            config.SeedText = lastline;
            poet = new ProseWriter(config, Manager);
            var poem = await poet.WriteNextLine(lastline, false);
            return poem;
        }
        public async Task<Poem> WriteNextSonnetLine(PoetryBuildConfig config, string lastline)
        {
            config.SeedText = lastline;
            poet = new SonnectWriter(config, Manager);
            var poem = await poet.WriteNextLine(lastline, config.IsRhyming());
            return poem;
        }
        public async Task<Poem> WriteTwoLiner(PoetryBuildConfig config = null)
        {
            if (config == null)
            {
                config = PoetryBuildConfig.GetSonnectConfig();
                config.AksharCount = 22;
                config.LineCount = 2;
            }
            poet= new SonnectWriter(config, Manager);
            // The akshar pattern is set on every call, whether or not the caller supplied a
            // config.
            poet.PoetryPattern = PoetryPattern.akshar;
            var poem= await poet.Write();
            return poem;
        }
        public async Task<Poem> WriteVillanelle(string givencontext)
        {
         var config = PoetryBuildConfig.GetSonnectConfig();
           config.SeedText = givencontext;
           // The config passed on is never null, so the 22-akshar, two-line defaults of the other
           // overload do not apply here.
           return await  WriteVillanelle(config);
        }
        public async Task<Poem> WriteVillanelle(PoetryBuildConfig config=null)
        {
            if (config == null)
            {
                config = PoetryBuildConfig.GetSonnectConfig();
                config.AksharCount = 22;
                config.LineCount = 2;
            }
            poet = new VillanelleWriter(config, Manager);
            var poem= await  poet.Write();
            return poem;        
        }
        public async Task<Poem> WriteRubix(PoetryBuildConfig config = null)
        {
            if (config == null)
            {
                config = PoetryBuildConfig.GetSonnectConfig();
                config.AksharCount = 22;
                config.LineCount = 2;
            }
            var player = new RubicsBuilder(Manager, config, null);
            var poem= await player.WriteRubicsAsync(config);
            return poem;
        }

        public  async Task<Poem> WriteTextBySeed(PoetryBuildConfig config)
        {
 
            // A plain writer over the given config's seed text.
            poet = new BasicPoetryWriter(config, Manager);
            var poem = await poet.Write();
            return poem;
        }
    }
}
