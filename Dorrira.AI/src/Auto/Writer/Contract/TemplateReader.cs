/*
 * Base class for book writers. It loads a prompt template, fills in its placeholders, sends the
 * prompt to an Ollama-backed controller and turns the reply into book and chapter models. The
 * usual path is `GetBookOutline`, which renders the book template and gets raw text; then
 * `ParseChapters` pulls a JSON outline out of that text into a `BookModel`. Then a subclass's
 * `WriteChapterAsync` fills in each chapter. Progress is reported through `OnEvent` and debug
 * output, and failures in the outline and parse steps are logged rather than thrown.
 */
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.EF.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Dorrira.AI.Auto.Writer.Contract
{
    public abstract class TemplateReader : ITemplateReader
    {
        /// <summary>
        /// Static, so changing it switches the template source for every reader at once. "db" reads
        /// templates through the publisher's database; any other value reads them by name and
        /// category.
        /// </summary>
        public static string TemplateProvider = "db";
        public event EventHandler<DataMessageArgument> OnEvent;

        public BookGenerationConfig genaiConfiguration { get; set; } = new BookGenerationConfig();
        private string StartFolder;
        /// <summary>
        /// Defaults to the shared Poetry template. Subclasses replace it so that `GetBookOutline`
        /// and `ParseChapters` use their own file name and type name.
        /// </summary>
        public PromptFileTemplate TemplateFile = TemplateConstant.Poetry;
        /// <summary>
        /// Both constructors subscribe an empty handler. This keeps `OnEvent` non-null, so
        /// `RaiseEvent` can invoke it without a null check.
        /// </summary>
        public TemplateReader()
        {
            OnEvent += TemplateReader_OnEvent;
        }
        public TemplateReader(PromptFileTemplate template)
        {
            TemplateFile = template;
            OnEvent += TemplateReader_OnEvent;
        }

        private void TemplateReader_OnEvent(object sender, DataMessageArgument e)
        {
        }

        /// <summary>
        /// In "db" mode the category argument is dropped and an empty category is passed instead.
        /// Callers that depend on category only get it through the non-db path.
        /// </summary>
        public string FromTemplate(string promptName, string category = "")
        {

            if (TemplateProvider == "db")
            {
                return UtilityExtn.ReadFromTemplate(genaiConfiguration.Publisher.Db, promptName, "");
            }
            else
                return promptName.ReadFromTemplate(category);
        }

        /// <summary>
        /// Loads the raw template and replaces its placeholders with the values in `parameters`.
        /// For example, a "PROMPTTEXT" entry fills that placeholder in the template.
        /// </summary>
        public string ReadTemplate(NameValueCollection parameters, string promptName, string category = "")
        {
            var template = FromTemplate(promptName, category);
            return UtilityExtn.RenderTemplate(parameters, template);
        }


        /// <summary>
        /// Null or empty input raises a message event and returns "" without calling the model.
        /// Otherwise the output is capped at 100 tokens.
        /// </summary>
        public async Task<string> GenerateTextByPromptAsync(string prompt)
        {
            if (string.IsNullOrEmpty(prompt))
            {
                RaiseEvent(this, new DataMessageArgument("Prompt text cannot be empty. Submit again."));
                return "";
            }

            RaiseEvent(this, new DataMessageArgument("GenAI is thinking..."));

            var controller = new OllamaTextController(genaiConfiguration.LLM);
            return await controller.GenerateTextAsync(prompt, 100);
        }

        public async Task<List<string>> ListModelsAsync()
        {
            var tags = await OllamaModel.GetRequestApiModelsAsync();
            return tags;
        }

        public async Task<string> GetVersionAsync()
        {
            var version = await OllamaModel.GetRequestApiVersionAsync();
            return version;

        }

        /// <summary>
        /// Runs every subscriber synchronously. An exception from a handler reaches the caller,
        /// including calls made inside `try` blocks elsewhere.
        /// </summary>
        public void RaiseEvent(object sender, DataMessageArgument args)
        {
            OnEvent.Invoke(sender, args);
        }
        public void AddConsoleLog(string line)
        {
            Debug.WriteLine(line);
        }
        public void AddOutput(string? line)
        {
            Debug.WriteLine(line ?? "");
        }

        /// <summary>
        /// Writes the book as indented JSON under ./Data/Temp, relative to the working directory.
        /// `File.WriteAllText` throws if that folder does not exist.
        /// </summary>
        public void VerboseProgress(BookModel model)
        {
            string jsontext = JsonConvert.SerializeObject(model, Formatting.Indented);
            string path = UtilityExtn.GetFileName(model, "./Data/Temp", "json");
            File.WriteAllText(path, jsontext);
        }

        /// <summary>
        /// Renders the book template with the summary as "PROMPTTEXT" and asks for up to 6000
        /// tokens. If anything fails, the error is logged and the returned outline has only
        /// `PlainTextInput` set. `TransformingTemplate` is left unset either way.
        /// </summary>
        public async Task<OutlineModel> GetBookOutline(string plainTextSummary)
        {
            OutlineModel book = new OutlineModel();
            book.PlainTextInput = plainTextSummary;
            try
            {
                var ollama = new OllamaTextController(genaiConfiguration.LLM);
                var collection = new NameValueCollection();
                collection.Add("PROMPTTEXT", plainTextSummary);
                string finalPromptText = ReadTemplate(collection, TemplateFile.BookFileName);

                AddConsoleLog("GenAI thinking");
                AddConsoleLog("Prompt created : " + finalPromptText);

                string response = await ollama.GenerateTextAsync(finalPromptText, 6000);
                AddOutput(response + "  ");

                AddConsoleLog("Outline generated. Parsing it...");

                book.GeneratedOutput = response;
                book.TransformedPrompt = finalPromptText;
            }
            catch (Exception ex)
            {
                AddConsoleLog("GenAI error: " + ex.ToString());
            }
            return book;
        }

        /// <summary>
        /// Takes the text from the first "{" to the last "}". For example, "Sure: {...} Enjoy"
        /// becomes "{}" once every "..." is removed. With no "{", `Substring(-1, …)` throws. That
        /// error is caught, and the empty `BookModel` created first is returned.
        /// </summary>
        public virtual async Task<BookModel> ParseChapters(string jsonEmbededText)
        {

            BookModel newbook = new BookModel();
            try
            {
                string generatedText = jsonEmbededText.Replace("...", "");
                int start = generatedText.IndexOf("{");
                int end = generatedText.LastIndexOf("}") + 1;

                string json = generatedText.Substring(start, (end - start));

                JObject outline = JObject.Parse(json);

                string title = "Unknown Book";
                if (outline["book_title"] != null)
                {
                    title = outline["book_title"].ToString();
                }
                // The book is built before the chapters are read. If a later step throws, the
                // caller still gets the title and any chapters added so far.
                newbook = new BookModel(title,
                                        Environment.UserName,
                                        "feature")
                {
                    Description = generatedText,
                    PromptText = generatedText,
                    Summary = TemplateFile.Name,
                    Title = title,
                    ID = 1000000,
                };
                newbook.BookType = TemplateFile.Name;
                await Task.Delay(1);

                JToken chaptersegments = outline["chapters"];
                // If "chapters" is absent, `chaptersegments` is null and the loop throws into the
                // catch block. A chapter without "title" fails the same way at `ToString`.
                foreach (var chaptersegment in chaptersegments)
                {
                    string chapter_title = chaptersegment["title"].ToString();
                    // Only the text before the first colon goes to the constructor, while `Title`
                    // keeps the whole string. For example, "Chapter 2: Rain" passes "Chapter 2".
                    // The third argument numbers chapters from 1 in the order they are parsed.
                    string[] chapter_title_segments = chapter_title.Split(':');
                    JToken chapter_contents = chaptersegment["summary"];
                    ChapterModel chapter = new ChapterModel(newbook.ID, chapter_title_segments[0], newbook.Chapters.Count + 1)
                    {
                        Title = chapter_title
                    };

                    if (chapter_contents != null)
                    {
                        chapter.Summary = chapter_contents.ToString();
                    }

                    newbook.Chapters.Add(chapter);
                }
                AddConsoleLog("Parsing complete. Saving it");
                // Reached only when every chapter parsed, so a partly parsed book is never saved
                // to disk.
                VerboseProgress(newbook);
            }
            catch (Exception ex)
            {
                AddConsoleLog("Parse error: " + ex.ToString());
            }
            return newbook;
        }

        /// <summary>
        /// Base version writes nothing and returns null. Readers that produce chapter text override
        /// it.
        /// </summary>
        public virtual async Task<ChapterModel> WriteChapterAsync(BookModel book, ChapterModel chapter, int chapterIndex = 0, int maxTokens = 4000, int para = 20)
        {
            await Task.Delay(1);
            return null;
        }
    }
}
