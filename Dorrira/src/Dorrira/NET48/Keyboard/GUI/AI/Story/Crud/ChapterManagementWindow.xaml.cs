/*
 * Provides a form for browsing, editing, creating, deleting, rewriting and translating chapter
 * records held in the publisher's database. The displayed chapter lives in the model field:
 * SetModel copies it into the text boxes, and GetModel copies the text boxes back into it before
 * saving. The navigation buttons replace model with another chapter, ordered by ID and restricted
 * to the current book when OptionConfig.Book is set. The rewrite and translate handlers call
 * language-model services asynchronously and store the result through the publisher. The publisher
 * connection is closed when the window unloads.
 */
namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud

{
    using Dorrira.AI.Auto;
    using Dorrira.AI.Auto.Writer.Contract;
    using Dorrira.AI.Auto.Writer.Models;
    using Dorrira.AI.EF.Models;
    using Dorrira.AI.Writer;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using XZen.Core.Data;

    /// <summary>
    /// Interaction logic for ChapterManagementWindow.xaml
    /// </summary>
    public partial class ChapterManagementWindow : Window
    {
        /// <summary>
        /// Public toggle that nothing in this class reads.
        /// </summary>
        public bool NextPreviousEnabled { get; set; } = true;

        /// <summary>
        /// The chapter currently shown. Null means no stored chapter is selected, which disables
        /// Save and makes Next, Previous and Delete return early.
        /// </summary>
        private ChapterModel model;
        /// <summary>
        /// Book of the last chapter passed to SetModel. Navigation uses it as the filter only while
        /// OptionConfig.Book is non-null.
        /// </summary>
        private long bookId;

        public BookGenerationConfig OptionConfig { get; set; } = new BookGenerationConfig();

        public ChapterManagementWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The config is kept as given, and its Publisher supplies the database used by every
        /// handler. A chapter passed here is shown on load instead of the database's first row.
        /// </summary>
        public ChapterManagementWindow(BookGenerationConfig p_publisher, ChapterModel m_model = null)
        {
            this.OptionConfig = p_publisher;
            this.model = m_model;
            InitializeComponent();
        }

        /// <summary>
        /// Save only updates an existing tracked chapter, so it is enabled only while model is set.
        /// </summary>
        public void CheckModel()
        {
            if (model == null)
            {
                this.btnSave.IsEnabled = false;
            }
            else
            {
                this.btnSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// WriteLine, AddLog and AddConsoleLog all replace the single status line rather than
        /// appending, so only the latest message stays visible.
        /// </summary>
        public void WriteLine(string text)
        {
            txtStatus.Text = text;
        }

        public void AddLog(string line)
        {
            txtStatus.Text = line;
        }

        public void AddConsoleLog(string message)
        {
            AddLog(message);
        }

        /// <summary>
        ///     ShowProgress 
        /// </summary>
        public void ShowProgress()
        {
            this.progressLoad.IsIndeterminate = true;
        }

        /// <summary>
        ///     HideProgress
        /// </summary>
        public void HideProgress()
        {
            this.progressLoad.IsIndeterminate = false;
        }



        /// <summary>
        /// With no chapter supplied, the first row the query returns is shown. If the table is
        /// empty, SetModel receives null and Save stays disabled.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (model == null)
            {
                model = OptionConfig.Publisher.Db.Chapters.FirstOrDefault();

            }
            this.SetModel(model);
            this.CheckModel();
        }


        /// <summary>
        /// A null chapter leaves the text boxes as they were and only refreshes the Save button.
        /// Otherwise every field is copied to its box, and bookId is updated for later navigation.
        /// </summary>
        public void SetModel(ChapterModel chapter)
        {

            if (chapter == null) { CheckModel(); return; }

            bookId = chapter.BookID;
            txtItemID.Text = chapter.ID.ToString();
            txtItemName.Text = chapter.Name;
            txtItemBookID.Text = chapter.BookID.ToString();
            txtItemCreatedTime.Text = chapter.CreatedTime.ToString();
            txtItemLanguage.Text = chapter.Language;
            txtItemName.Text = chapter.Name;
            txtItemOrdinal.Text = chapter.Ordinal.ToString();
            txtItemPrompt.Text = chapter.PromptText;
            txtItemSummary.Text = chapter.Summary;
            txtItemText.Text = chapter.GeneratedText;
            txtItemTitle.Text = chapter.Title;
            txtItemUser.Text = chapter.User;
            txtItemCreatedTime.Text = chapter.CreatedTime.ToString();

            CheckModel();
        }

        /// <summary>
        /// Writes the editable boxes onto model, or onto a new ChapterModel when create is true. ID
        /// and CreatedTime are not read back from the form. UpdatedTime is stamped with the current
        /// local time on every call.
        /// </summary>
        public ChapterModel GetModel(bool create = false)
        {
            if (create) { model = new ChapterModel(); }

            model.Name = txtItemName.Text;
            model.PromptText = txtItemPrompt.Text;
            model.Summary = txtItemSummary.Text;
            // Ordinal and BookID are parsed from free text with XZen.Core.Data extension methods.
            model.Ordinal = this.txtItemOrdinal.Text.ToInt();
            model.GeneratedText = txtItemText.Text;
            model.BookID = this.txtItemBookID.Text.ToLong();
            model.Title = txtItemTitle.Text;
            model.Language = txtItemLanguage.Text;
            model.User = txtItemUser.Text;
            model.UpdatedTime = DateTime.Now;



            return model;
        }

        /// <summary>
        /// Moves to the chapter with the smallest ID greater than the current one. For example,
        /// with IDs 3, 7 and 9 and the current ID 7, this selects 9. At the end of the list nothing
        /// changes.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) { return; }
            var data = OptionConfig.Publisher.Db.Chapters.Where(x => x != null);
            if (OptionConfig.Book != null)
            {
                data = data.Where(x => x.BookID == bookId);
            }
            var chapter = data.Where(x => x.ID > model.ID)
                .OrderBy(x => x.ID)
                .FirstOrDefault();
            if (chapter == null) { return; }
            model = chapter;
            SetModel(model);
        }

        /// <summary>
        /// Mirror of Next: takes the largest ID below the current one by ordering ascending and
        /// taking the last match. With IDs 3, 7 and 9 and the current ID 7, this selects 3.
        /// </summary>
        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) { return; }
            var data = OptionConfig.Publisher.Db.Chapters.Where(x => x != null);
            if (OptionConfig.Book != null)
            {
                data = data.Where(x => x.BookID == bookId);
            }

            var chapter = data.Where(x => x.ID < model.ID)
                .OrderBy(x => x.ID)
                .LastOrDefault();
            if (chapter == null) { return; }
            model = chapter;
            SetModel(model);
        }

        /// <summary>
        /// Does not need a current chapter, but the book filter still uses bookId from whatever
        /// chapter was last shown.
        /// </summary>
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            var data = OptionConfig.Publisher.Db.Chapters.Where(x => x != null);
            if (OptionConfig.Book != null)
            {
                data = data.Where(x => x.BookID == bookId);
            }
            var chapter = data
                .OrderBy(x => x.ID)
                .FirstOrDefault();
            if (chapter == null) { return; }
            model = chapter;
            SetModel(model);
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            var data = OptionConfig.Publisher.Db.Chapters.Where(x => x != null);
            if (OptionConfig.Book != null)
            {
                data = data.Where(x => x.BookID == bookId);
            }
            var chapter = data
                .OrderBy(x => x.ID)
                .LastOrDefault();
            if (chapter == null) { return; }
            model = chapter;
            SetModel(model);
        }

        /// <summary>
        /// Shows an empty chapter while model stays null, so Save is disabled. The form can then
        /// only be stored through Create, which builds a fresh entity.
        /// </summary>
        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            model = null;
            var chapter = new ChapterModel();
            this.SetModel(chapter);
            this.CheckModel();
        }

        /// <summary>
        /// GetModel edits the tracked model in place. Marking the entity Modified makes SaveChanges
        /// write every column, not only the changed ones. Errors are shown in the status line
        /// instead of propagating.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var chapter = GetModel();
                OptionConfig.Publisher.Db.Entry(this.model).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                OptionConfig.Publisher.Db.SaveChanges();
                WriteLine("Model Updated.");
                model = chapter;
                CheckModel();
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds a new entity from the form and inserts it. On success it becomes the current
        /// chapter, which enables Save.
        /// </summary>
        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                var chapter = GetModel(true);
                OptionConfig.Publisher.Db.Chapters.Add(chapter);
                OptionConfig.Publisher.Db.SaveChanges();
                WriteLine("Model Created.");
                model = chapter;
                CheckModel();
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// After removal, Next searches for IDs above the deleted chapter's ID. If none exist, the
        /// deleted entity stays in model and its fields remain on screen.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) { return; }
            try
            {
                OptionConfig.Publisher.Db.Chapters.Remove(model);
                OptionConfig.Publisher.Db.SaveChanges();
                WriteLine("Model Removed.");
                btnNext_Click(sender, e);
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Reopens the publisher connection and jumps to the first chapter. The extra SetModel and
        /// CheckModel calls redisplay whatever model holds, including when btnFirst found nothing.
        /// </summary>
        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            OptionConfig.Publisher.Close();
            OptionConfig.Publisher.Open();
            btnFirst_Click(sender, e);
            SetModel(model);
            CheckModel();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            OptionConfig.Publisher?.Close();
        }

        /// <summary>
        /// Resolves the chapter's language through the publisher and passes Ordinal minus one as
        /// the chapter index. For example, ordinal 3 is sent as index 2. The progress bar is
        /// cleared in finally even if generation fails.
        /// </summary>
        private async void btnReWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();

                string language = OptionConfig.Publisher.GetLanguage(model.Language);
                OptionConfig.Language = language;

                model = await WriteChapterAsync(OptionConfig, model, model.Ordinal - 1); ;
                SetModel(model);
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }

            finally
            {
                HideProgress();
            }
        }

        /// <summary>
        /// Creates a writer client and streams its events into the form while the chapter is
        /// generated. The returned chapter is saved through the publisher and becomes the result.
        /// The status line then shows the index against the book's chapter count.
        /// </summary>
        public async Task<ChapterModel> WriteChapterAsync(BookGenerationConfig config, ChapterModel chapter, int chapterIndex = 0)
        {
            var client = TemplateConstant.Create(config, "");
            client.OnEvent += (s, e) =>
            {
                try
                {

                    // PromptGenerated and Done update both the chapter object and the matching
                    // text box, so the form tracks generation live. Other named events only go to
                    // the status line, and unknown ones are ignored.
                    switch (e.EventName)
                    {
                        case "PromptGenerated":
                            AddConsoleLog(e.Message);
                            txtItemPrompt.Text = e.Message;
                            chapter.PromptText = e.Message;
                            break;
                        case "LogAdded":
                        case "Started":
                        case "TextGenerated":
                            AddConsoleLog(e.Message);
                            break;
                        case "Done":
                            chapter.GeneratedText = e.Message;
                            txtItemText.Text = e.Message;
                            AddConsoleLog(e.Message);
                            break;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            };
            // The client's returned chapter replaces the local one, so any edits made by the event
            // handler are kept only if the client returns the same object or carries them over.
            var result = await client.WriteChapterAsync(config.Book, chapter, chapterIndex, 4000, 20); ;
            chapter = result;
            OptionConfig.Publisher.SaveChapterDetails(chapter);
            this.txtStatus.Text = $"Working on: {chapterIndex} / {config.Book.Chapters.Count}";
            return chapter;
        }

        /// <summary>
        /// Translates the generated text between Bengali and English using the configured LLM, then
        /// saves and redisplays the chapter. Exceptions are discarded without a status message.
        /// </summary>
        private async void btnTranslate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                var ollamaController = new OllamaTextController(this.OptionConfig.LLM);
                var languageSource = OptionConfig.Publisher.GetLanguage(model.Language);
                var languageTarget = OptionConfig.Publisher.GetLanguage(model.Language);
                // The target is chosen only from the source name. Bengali goes to English, and any
                // other language goes to Bengali.
                if (languageSource == "Bengali")
                {
                    languageTarget = "English";
                }
                else
                {
                    languageTarget = "Bengali";
                }
                var prompt = $"You are an author and translator. Please translate the following text from {languageSource} to {languageTarget} \n " + model.GeneratedText;

                var regeneratedText = await ollamaController.GenerateTextAsync(prompt, 5000);

                model.GeneratedText = regeneratedText;
                // Stores the language code of the target from the Languages table when a row
                // matches. Otherwise it stores the language name itself, so Language can end up
                // holding either form.
                model.Language = OptionConfig.Publisher.Db.Languages.Where(l => l.Language == languageTarget).Select(l => l.LanguageCode).FirstOrDefault() ?? languageTarget;
                OptionConfig.Publisher.SaveChapterDetails(this.model);
                this.SetModel(this.model);
            }
            catch (Exception)
            {
            }
            finally
            {
                HideProgress();
            }
        }
    }
}
