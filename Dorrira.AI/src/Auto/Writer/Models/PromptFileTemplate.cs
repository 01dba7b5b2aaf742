/*
 * Names a prompt template and the file names used for the book and chapter prompts.
 */
using Dorrira.AI.Auto.Writer.Contract;

namespace Dorrira.AI.Auto.Writer.Models
{
    public class PromptFileTemplate
    {
        public string Name { get; set; } = "Poetry";
        /// <summary>
        /// These defaults are full paths under `StartFolder`, while the shared instances in
        /// `TemplateConstant` replace them with bare file names.
        /// </summary>
        public string BookFileName { get; set; } = $"{TemplateConstant.StartFolder}/Data/Templates/Poetry/Poems_StartPrompt.txt";
        public string ChapterFileName { get; set; } = $"{TemplateConstant.StartFolder}/Data/Templates/Poetry/Poetry_StartPrompt.txt";
    }
}
