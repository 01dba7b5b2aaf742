/*
 * Holds the three built-in prompt file templates (Poetry, Novel, Feature) and turns a book type
 * name into a matching template reader. `Create` compares the requested name with each template's
 * `Name`. It hands the generation config to the reader it builds, so the reader can reach the LLM
 * and publisher settings later.
 */
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.Auto.Writer.Reader;
using Dorrira.AI.EF.Models;
using System;
using System.Collections.Generic;

namespace Dorrira.AI.Auto.Writer.Contract
{
    public static class TemplateConstant
    {
        /// <summary>
        /// Read once, when the class is first used, so later changes to the working directory do
        /// not affect it.
        /// </summary>
        public static string StartFolder = Environment.CurrentDirectory;

        /// <summary>
        /// These public static instances are shared, so any caller that changes one of their
        /// properties changes it for every later user.
        /// </summary>
        public static PromptFileTemplate Poetry = new PromptFileTemplate()
        {
            Name = "Poetry",
            BookFileName = "Poems_StartPrompt.txt",
            ChapterFileName = "Poetry_StartPrompt.txt"
        };
        public static PromptFileTemplate Novel = new PromptFileTemplate()
        {
            Name = "Novel",
            BookFileName = "Novel_StartPrompt.txt",
            ChapterFileName = "Novel_StartPrompt.txt"
        };
        public static PromptFileTemplate FeatureBook = new PromptFileTemplate()
        {
            Name = "Feature",
            BookFileName = "Book_StartPrompt.txt",
            ChapterFileName = "Book_StartPrompt.txt"
        };

        /// <summary>
        /// Builds a new list on each read, but the list always holds the same three shared template
        /// instances.
        /// </summary>
        public static List<PromptFileTemplate> AvailableTemplates
        {
            get
            {
                var items = new List<PromptFileTemplate>();
                items.Add(Poetry);
                items.Add(Novel);
                items.Add(FeatureBook);
                return items;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive against `Name`. Any value other than "Poetry" or
        /// "Novel" gets a `FeatureTemplateReader`, including the empty default, "Feature", or a
        /// misspelling such as "poetry".
        /// </summary>
        public static TemplateReader Create(this BookGenerationConfig genaiConfiguration, string bookType = "")
        {
            if (bookType == Poetry.Name)
            {
                return new PoetryTemplateReader(genaiConfiguration);
            }
            else if (bookType == Novel.Name)
            {
                return new NovelTemplateReader(genaiConfiguration);
            }
            else
                return new FeatureTemplateReader(genaiConfiguration);
        }
    }
}
