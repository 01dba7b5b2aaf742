/*
 * Single-prompt readers, each fixing which template (`Name`) and `Category` to load.
 * `RenderTemplate` gets its placeholder values from the virtual `GetHardCodedParameters`, which
 * subclasses extend with their own keys, and fills the template. `ExecuteAsync` then sends the
 * rendered prompt to Ollama as one chat exchange. These readers derive from
 * `PoetryTemplateReader`, so they also inherit its `TemplateFile` and chapter writer.
 */
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.EF.Models;
using Microsoft.Extensions.AI;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorrira.AI.Auto.Writer.Reader.HardCoded
{
    public class CodedTemplateReader : GenericTemplateReader
    {
        /// <summary>
        /// Sets the same template name and category as `FacebookPostTemplateReader`.
        /// </summary>
        public CodedTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Facebook_Post.txt";
            Category = "FacebookPost";
        }
    }
    public class FacebookPostTemplateReader : GenericTemplateReader
    {
        public FacebookPostTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Facebook_Post.txt";
            Category = "FacebookPost";
        }
    }
    public class FacebookCommentTemplateReader : GenericTemplateReader
    {
        /// <summary>
        /// Must be set before rendering. A null value makes `ToString` throw inside
        /// `GetHardCodedParameters`.
        /// </summary>
        public string ActualPost { get; set; }
        public FacebookCommentTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Facebook_Comment.txt";
            Category = "FacebookComment";
        }

        /// <summary>
        /// Adds "ACTUALPOST" to the base placeholders, so comment templates can quote the post
        /// being answered.
        /// </summary>
        protected override NameValueCollection GetHardCodedParameters(string promptText, int wordCount = 4000, int paraCount = 10)
        {
            var collection = base.GetHardCodedParameters(promptText, wordCount, paraCount);
            collection.Add("ACTUALPOST", ActualPost.ToString());
            return collection;
        }

    }
    public class SimplePoetryTemplateReader : GenericTemplateReader
    {
        public SimplePoetryTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Poetry_Simple.txt";
            Category = "Poetry";
        }
    }
    public class SummarizeTemplateReader : GenericTemplateReader
    {
        public SummarizeTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Summarize_Text.txt";
            Category = "Summary";
        }
    }
    public class RewriteTemplateReader : GenericTemplateReader
    {
        public RewriteTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Rewrite_Text.txt";
            // Shares the "Summary" category with `SummarizeTemplateReader` and differs only in the
            // template name.
            Category = "Summary";
        }
    }
    public class TranslateTemplateReader : GenericTemplateReader
    {
        /// <summary>
        /// Both default to "English", so callers must set at least one of them for a real
        /// translation.
        /// </summary>
        public string SourceLanguage { get; set; } = "English";
        public string TargetLanguage { get; set; } = "English";
        public TranslateTemplateReader(BookGenerationConfig config) : base(config)
        {
            Name = "Translate_Text.txt";
            Category = "Translate";
        }

        protected override NameValueCollection GetHardCodedParameters(string promptText, int wordCount = 4000, int paraCount = 10)
        {
            var collection = base.GetHardCodedParameters(promptText, wordCount, paraCount);
            collection.Add("SOURCE", SourceLanguage.ToString());
            collection.Add("TARGET", TargetLanguage.ToString());
            return collection;
        }

    }
    public class GenericTemplateReader : PoetryTemplateReader
    {
        public string Name { get; set; } = "News_Article.txt";
        public string Category { get; set; } = "Generic";
        public GenericTemplateReader(BookGenerationConfig config) : base(config)
        {
        }
        /// <summary>
        /// Numbers are passed as text. For example, the defaults give PARACOUNT "10" and WORDCOUNT
        /// "4000". Overrides call this first and then add their own keys.
        /// </summary>
        protected virtual NameValueCollection GetHardCodedParameters(string promptText, int wordCount = 4000, int paraCount = 10)
        {
            var collection = new NameValueCollection();
            collection.Add("PARACOUNT", paraCount.ToString());
            collection.Add("WORDCOUNT", wordCount.ToString());
            collection.Add("PROMPTTEXT", promptText);
            return collection;
        }
        /// <summary>
        /// Category only takes effect when `TemplateProvider` is not "db", because `FromTemplate`
        /// drops it in "db" mode.
        /// </summary>
        public virtual string RenderTemplate(string promptText, int wordCount = 4000, int paraCount = 10)
        {
            var collection = GetHardCodedParameters(promptText, wordCount, paraCount);
            var chapterMasterPrompt = ReadTemplate(collection, Name, Category);
            return chapterMasterPrompt;
        }

        /// <summary>
        /// The system message holds the prompt as passed in. Strings are immutable, so the Bengali
        /// line added afterwards appears only in the user message and the "PromptGenerated" event.
        /// The language check is an exact, case-sensitive comparison with "Bengali".
        /// </summary>
        public virtual async Task<string> ExecuteAsync(string chapterMasterPrompt, string language, int maxTokens = 4000)
        {

            try
            {
                List<ChatMessage> history = [
                        new ChatMessage(ChatRole.System, chapterMasterPrompt),
                    ];

                // Events go out in a fixed order: the start log, "PromptGenerated",
                // "TextGenerated" on success, then the "completed" log from `finally`.
                RaiseEvent(this, new DataMessageArgument("GenAI starting writing prompt: " + chapterMasterPrompt) { EventName = "LogAdded" });

                if (language == "Bengali")
                    chapterMasterPrompt += "\nWrite the poetry in Bengali Script.";

                RaiseEvent(this, new DataMessageArgument(chapterMasterPrompt) { EventName = "PromptGenerated", EventTarget = EventTargetType.Action });

                ChatMessage chapterPromptMessage = new ChatMessage(ChatRole.User, chapterMasterPrompt);
                history.Add(chapterPromptMessage);

                OllamaTextController ollamaController = new OllamaTextController(genaiConfiguration.LLM);
                var response = await ollamaController.CompleteAsync(history, new ChatOptions()
                { MaxOutputTokens = maxTokens }
                );


                string textbody = response.Text;

                RaiseEvent(this, new DataMessageArgument(textbody) { EventName = "TextGenerated", EventTarget = EventTargetType.Action });
                return textbody;

            }
            catch (Exception ex)
            {
                RaiseEvent(this, new DataMessageArgument("GenAI error in the task : " + ex.Message) { EventName = "LogAdded" });
            }
            finally
            {
                RaiseEvent(this, new DataMessageArgument("GenAI completed the task") { EventName = "LogAdded" });
            }
            return "";
        }

    }
}
