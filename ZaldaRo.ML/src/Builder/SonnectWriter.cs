/*
 * Hands Write straight to the base loop, so it behaves like BasicPoetryWriter with its default
 * sonnet pattern.
 */
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Poetry;
using System.Threading.Tasks;

namespace ZaldaRo.ML.Builder
{
    public class SonnectWriter : BasicPoetryWriter
    {
        public SonnectWriter(PoetryBuildConfig _config, IWordManager manager) : base(_config, manager)
        {
        }

        public override Task<Poem> Write()
        {
            return base.Write();
        }
    }
}
