using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;
using Dorrira.AI.Auto.Writer.Models;
using Newtonsoft.Json.Linq;
using Dorrira.AI.EF.Models;

namespace Dorrira.AI.Auto.Writer.Contract
{
    /// <remarks>
    /// Contract for extracting outlines,chapter details and writing chapter wise data
    /// </remarks>
    public interface ITemplateReader
    {
        /// <summary>
        /// Get the book outline
        /// </summary>
        /// <param name="promptText">Prompt text</param>
        Task<OutlineModel> GetBookOutline(string promptText);

        /// <summary>
        /// Parse the chapters from the JSON embdedded text
        /// </summary>
        /// <param name="jsonEmbededText">JSON embded text</param>
        Task<BookModel> ParseChapters(string jsonEmbededText);

        /// <summary>
        /// Write the chapters as per the input book,chapter model
        /// </summary>
        /// <param name="book">Book</param>
        /// <param name="chapter">Chapter</param>
        /// <param name="chapterIndex">Chapter index</param>
        /// <param name="maxTokens">Maximum tokens</param>
        /// <param name="para">Paragraph</param>
        Task<ChapterModel> WriteChapterAsync(BookModel book, ChapterModel chapter, int chapterIndex = 0, int maxTokens = 4000, int para = 20);
    }
}
