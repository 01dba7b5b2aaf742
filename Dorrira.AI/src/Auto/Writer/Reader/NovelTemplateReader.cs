/*
 * Writes one chapter of a novel through the same template, chat and retry flow as the feature
 * reader. Here BOOKSUMMARY comes from book.Summary. The Bengali line is added before the system
 * message is built, and the user prompt holds only the chapter instructions. Events go through
 * RaiseEvent with the same names: "LogAdded", "PromptGenerated", "TextGenerated" and "Done".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.EF.Models;
using Microsoft.Extensions.AI;
using System.Collections.Specialized;

namespace Dorrira.AI.Auto.Writer.Reader
{
    public class NovelTemplateReader : TemplateReader
    {
        BookModel cbook;
        public NovelTemplateReader(BookGenerationConfig config) : base(TemplateConstant.Novel)
        {
            this.genaiConfiguration = config;
            this.TemplateFile = TemplateConstant.Novel;

        }
        private void NovelTemplateReader_OnEvent(object? sender, DataMessageArgument e)
        {

        }
        /// <summary>
        /// Up to three attempts: success sets trycount to 100 so the increment ends the loop, and a
        /// failure on the third attempt (trycount 2) rethrows. maxTokens fills WORDCOUNT and caps
        /// the reply's output tokens.
        /// </summary>
        public override async Task<ChapterModel> WriteChapterAsync(BookModel book, ChapterModel chapter, int chapterIndex = 0, int maxTokens = 4000, int para = 20)
        {
            string masterChapterFile = "Chapter_StartPrompt.txt";

            int trycount = 0;
            while (trycount < 3)
            {
                try
                {
                    var collection = new NameValueCollection();
                    collection.Add("BOOKTITLE", book.Title);
                    collection.Add("BOOKSUMMARY", book.Summary);
                    collection.Add("PROMPTTEXT", (chapter.Summary));
                    collection.Add("PARACOUNT", para.ToString());
                    collection.Add("WORDCOUNT", maxTokens.ToString());
                    string chapterMasterPrompt = ReadTemplate(collection, masterChapterFile);
                    // Added before the system message is created, so here the Bengali instruction
                    // goes to the model as part of the system message.
                    if (genaiConfiguration.Publisher.GetLanguage(chapter.Language) == "Bengali")
                    {
                        chapterMasterPrompt += $"\nWrite the chapter in Bengali Script.";
                    }

                    var history = new List<ChatMessage>()
                    {
                       new ChatMessage(ChatRole.System, chapterMasterPrompt)
                    };
                    RaiseEvent(this, new DataMessageArgument($"GenAI starting writing chapter: " + chapter.Title) { EventName = "LogAdded" });

                    chapter.PromptText = "Please write the content of chapter with chapter title is: " + chapter.Title + " \n\r Here is provided the outline of the chapter : \n\r " + chapter.Summary + " \n\r";
                    // The first-chapter check wins for a single-chapter book, and any index at or
                    // beyond Count − 1 is treated as the last chapter. Middle chapters quote the
                    // zero-based index; for example, index 1 says "chapter number 1".
                    if (chapterIndex == 0)
                    {
                        chapter.PromptText += $"This is the first chapter, so please include introduction to the topic. ";
                    }
                    else if (chapterIndex >= book.Chapters.Count - 1)
                    {
                        chapter.PromptText += $"This is the last chapter, so please include conclusions of the book to the topic. ";
                    }
                    else
                    {
                        chapter.PromptText += $"This is the chapter number {chapterIndex}, so please continue to write the content with relevance to the subject line. ";
                    }

                    RaiseEvent(chapter, new DataMessageArgument(chapter.PromptText) { EventName = "PromptGenerated", EventTarget = EventTargetType.Action });

                    // Unlike the feature reader, the filled template is not appended here; it
                    // reaches the model only as the system message.
                    var chapterPromptMessage = new ChatMessage(ChatRole.User, chapter.PromptText);

                    history.Add(chapterPromptMessage);


                    OllamaTextController ollamaController = new OllamaTextController(genaiConfiguration.LLM);

                    var response = await ollamaController.CompleteAsync(history, new ChatOptions() { MaxOutputTokens = maxTokens });

                    string textbody = response.Text;

                    chapter.GeneratedText = textbody;


                    RaiseEvent(chapter, new DataMessageArgument(textbody) { EventName = "TextGenerated", EventTarget = EventTargetType.Action });
                    chapter.UpdatedTime = DateTime.Now;

                    RaiseEvent(chapter, new DataMessageArgument(textbody) { EventName = "Done" });


                    trycount = 100;

                }
                catch (Exception)
                {
                    RaiseEvent(this, new DataMessageArgument($"GenAI retrying the task : {trycount}") { EventName = "LogAdded" });
                    if (trycount >= 2)
                        throw;
                }
                trycount++;
            }

            return chapter;
        }
    }
}
