using ZaldaRo.ML.Apply;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Data;
using System.Threading.Tasks;
using XZen.Blogger.Models;

namespace ZaldaRo.ML.Poetry
{
    public interface IJaltano
    {
        IWordManager Manager { get; set; }

        Task<Poem> WritePoem(PoetryBuildConfig config);

        /// <summary>
        /// Sonnet with configuration
        /// </summary>
        Task<Poem> WriteSonnet(PoetryBuildConfig config = null);

        /// <summary>
        /// Create sonnet with given seedtext
        /// </summary>
        Task<Poem> WriteSonnet(string seedtext);


        /// <summary>
        /// Create the next line
        /// </summary>
        Task<Poem> WriteNextLine(PoetryBuildConfig config, string lastline);

        /// <summary>
        /// Write next sonnet line based on last line
        /// </summary>
        Task<Poem> WriteNextSonnetLine(PoetryBuildConfig config, string lastline);

        /// <summary>
        /// Create a two liner ..ektuka mix.. of sonnet and villanelle..
        /// </summary>
        Task<Poem> WriteTwoLiner(PoetryBuildConfig config = null);


        /// <summary>
        /// Create villanelle
        /// </summary>
        /// <param name="givencontext">"music,moon,dark,push"</param>
        Task<Poem> WriteVillanelle(string givencontext);

        /// <summary>
        /// Create a villanelley with advanced settings
        /// </summary>
        Task<Poem> WriteVillanelle(PoetryBuildConfig config=null);


        Task<Poem> WriteRubix(PoetryBuildConfig config = null);

    }
}
