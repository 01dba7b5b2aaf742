using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorrira.AI.Auto;
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.Auto.Writer.Reader.HardCoded;
using Dorrira.AI.EF;
using Dorrira.AI.Writer;
using Xunit;

namespace Dorrira.AI.Tests
{
    public class AIWriterTests : IClassFixture<AIServiceFixture>
    {
        private static string NewBookFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Book.bkx");

        private static BookGenerationConfig NewConfig()
        {
            var config = new BookGenerationConfig { LLM = "phi3.5", Publisher = new BookWriterManager(NewBookFile()) };
            new LiteDbFactory().InitDatabase(config.Publisher.Db);
            return config;
        }

        [Fact]
        public async Task ListsModelsAndVersion()
        {
            Assert.Equal(new[] { "phi3.5", "llama3.2" }, await OllamaModel.GetRequestApiModelsAsync());
            Assert.NotEqual("0.0", await OllamaModel.GetRequestApiVersionAsync());
        }

        [Fact]
        public async Task GeneratesTextForPrompt()
        {
            string text = await new OllamaTextController("phi3.5").GenerateTextAsync("Rivers of Bengal", 20);
            Assert.Contains("Rivers", text);
        }

        [Theory]
        [InlineData("Feature", "Plan a book on")]
        [InlineData("Novel", "Plan a novel")]
        [InlineData("Poetry", "Plan a book of poems")]
        public async Task WritesBookFromDescription(string bookType, string outlinePrompt)
        {
            var config = NewConfig();
            TemplateReader reader = config.Create(bookType);
            string prompt = null;
            reader.OnEvent += (s, e) => { if (e.EventName == "PromptGenerated") prompt = e.Message; };

            OutlineModel outline = await reader.GetBookOutline("Monsoon rivers villages boats fishermen");
            Assert.StartsWith(outlinePrompt, outline.TransformedPrompt);
            var parsed = await reader.ParseChapters(outline.GeneratedOutput);
            Assert.Equal(3, parsed.Chapters.Count);
            Assert.Equal(bookType, parsed.BookType);

            var book = config.Publisher.CreateBook(new Dorrira.AI.EF.Models.BookModel(parsed.Name, "tester", bookType) { Title = parsed.Title });
            foreach (var parsedChapter in parsed.Chapters)
            {
                var chapter = parsedChapter.Clone();
                chapter.BookID = book.ID;
                config.Publisher.CreateChapter(chapter);
            }
            var first = book.Chapters[0];
            first = await reader.WriteChapterAsync(book, first, 0, 50, 2);
            config.Publisher.SaveChapterDetails(first);
            Assert.NotNull(prompt);
            Assert.Contains("first chapter", first.PromptText);
            Assert.False(string.IsNullOrEmpty(first.GeneratedText));

            var reread = new BookWriterManager(config.Publisher.FileFullDbPath).GetBookWithDetailsByName(parsed.Name);
            Assert.Equal(3, reread.Chapters.Count);
            Assert.Equal(first.GeneratedText, reread.Chapters.Single(c => c.ID == first.ID).GeneratedText);
        }

        [Fact]
        public async Task WritesChapterInTheBookLanguage()
        {
            var config = NewConfig();
            var book = config.Publisher.CreateBook(new Dorrira.AI.EF.Models.BookModel("Rivers", "tester", "Feature"));
            var chapter = config.Publisher.CreateChapter(new Dorrira.AI.EF.Models.ChapterModel(book.ID, "Padma", 1) { Language = "bn", Summary = "The river Padma" });
            Assert.Equal("Bengali", config.Publisher.GetLanguage("bn"));
            await config.Create("Feature").WriteChapterAsync(book, chapter, 0, 50, 2);
            Assert.Contains("Bengali Script", chapter.PromptText);

            // A chapter that fails on every try is reported, not returned unwritten.
            await Assert.ThrowsAnyAsync<Exception>(() => new BookGenerationConfig { LLM = "phi3.5" }.Create("Poetry").WriteChapterAsync(book, chapter, 0, 50, 2));
        }

        [Fact]
        public void SeedsTemplatesAndFillsPlaceholders()
        {
            string file = NewBookFile();
            new LiteDbFactory().InitDatabase(new BookDbContext(file));
            new LiteDbFactory().InitDatabase(new BookDbContext(file));
            string seedFile = NewBookFile();
            new LiteDbFactory { DbFileName = seedFile }.InitDatabase();
            new LiteDbFactory { DbFileName = seedFile }.InitDatabase();
            var db = new BookDbContext(file);
            Assert.Equal(1, db.Templates.Count(t => t.Name == "Translate_Text.txt"));
            Assert.Equal(2, db.Languages.Count());
            // A category or template saved before it is named, as the category windows save it.
            db.Categories.Add(new Dorrira.AI.EF.Models.Category());
            db.Templates.Add(new Dorrira.AI.EF.Models.PromptTemplate());
            Assert.Equal(2, db.SaveChanges());

            string template = db.ReadFromTemplate("Facebook_Comment.txt", "FacebookComment");
            Assert.Equal(template, "Facebook_Comment.txt".ReadFromTemplate("FacebookComment"));
            Assert.Throws<Exception>(() => db.ReadFromTemplate("Facebook_Comment.txt", "Poetry"));
            var placeholders = template.ParseTemplate();
            Assert.Equal(new[] { "ACTUALPOST", "WORDCOUNT", "PROMPTTEXT" }, placeholders.AllKeys);
            var values = new NameValueCollection { { "ACTUALPOST", "post" }, { "WORDCOUNT", "9" }, { "PROMPTTEXT", "praise" } };
            Assert.DoesNotContain("{{", values.RenderTemplate(template));
            Assert.Throws<Exception>(() => db.ReadFromTemplate("Missing.txt"));

            var config = new BookGenerationConfig { Publisher = new BookWriterManager(file) };
            var translate = new TranslateTemplateReader(config) { SourceLanguage = "English", TargetLanguage = "Bengali" };
            Assert.Equal("Translate this text from English to Bengali. Answer with the translation only: Good morning\n",
                translate.RenderTemplate("Good morning"));
        }

        [Fact]
        public async Task TranslatesAndFindsRunningServices()
        {
            var controller = new OllamaTextController("phi3.5");
            Assert.True(await controller.HealthCheckAsync());
            Assert.Contains("We are fine", (await controller.TranslateAsync("We are fine", "en", "bn")).translated);
            Assert.Null(await controller.LoadOllmaAsync());
            Assert.Null(await controller.LoadTranslationAsync());
            Assert.Empty(OllamaModel.Factory);
        }

        [Fact]
        public async Task RunsProgramsAndReadsTheirOutput()
        {
            string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sh");
            File.WriteAllText(script, "#!/bin/sh\nhead -c 200000 /dev/zero | tr '\\0' x >&2\necho done\n");
            Process.Start("chmod", "+x " + script).WaitForExit();

            var invoker = new ProcessInvoker(script) { LaunchThread = false };
            invoker.RunAsync();
            Assert.True(invoker.CurrentProcess.WaitForExit(20000));
            invoker.CurrentProcess.WaitForExit();
            Assert.Contains("done", invoker.GetLog());

            var capture = Task.Run(() => new ProcessInvoker(script).CaptureConsoleAsync(new System.Collections.Generic.Dictionary<string, string>()));
            Assert.Same(capture, await Task.WhenAny(capture, Task.Delay(20000)));
            Assert.Equal("done\n", await capture);
        }

        [Fact]
        public void KeepsRecentProjects()
        {
            var manager = ProjectManager.Instance;
            var book = new Dorrira.AI.EF.Models.BookModel("Rain Songs", "tester", "Poetry");
            var project = manager.ToProject(book, "books");
            Assert.Equal(Path.Combine("books", "RainSongs.bkx"), project.ProjectFile);
            manager.AddProject(project);
            var reread = manager.Read(ProjectManager.LocationPath);
            Assert.Contains(reread.Projects, p => p.Name == "Rain Songs");
        }
    }
}
