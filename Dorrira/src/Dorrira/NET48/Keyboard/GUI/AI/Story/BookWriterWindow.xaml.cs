using Dorrira.AI.Auto;
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto.Writer;
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.Auto.Writer.Reader;
using Dorrira.AI.EF.Models;
using ZaldaRo.Dorrira;
using ZaldaRo.Dorrira.GUI;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using Dorrira.NET48.Keyboard.GUI.AI.Story.Crud;
using Markdig;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ListBox = System.Windows.Controls.ListBox;

using UtilityExtn = Dorrira.AI.Auto.Configuration.UtilityExtn;
namespace Dorrira.NET48.Keyboard.GUI.AI.Story
{
    /// <summary>
    /// Interaction logic for BookWriterWindow.xaml
    /// </summary>
    public partial class BookWriterWindow : Window
    {
        private string currentBookDatabaseFullPath;

        private TreeViewItem root;
        private TreeViewItem bookNode;
        public BookGenerationConfig OptionConfig { get; set; }
        public BookModel BookModel
        {
            get { return cbook; }
            set { cbook = value; }
        }

        private static Dictionary<string, object> Cache = new Dictionary<string, object>();
        private BookModel cbook = new BookModel { Name = "NoName" };

        TemplateReader reader;

        public BookWriterWindow()
        {
            InitializeComponent();

            OptionConfig = new BookGenerationConfig();
            AutoWriterInit();
            this.txtModel.DataContext = cbook;
        }

        public BookWriterWindow(BookGenerationConfig config)
        {
            InitializeComponent();

            OptionConfig = config;
            AutoWriterInit();
            this.txtModel.DataContext = cbook;
        }

        public string GeneratedText => this.richPoetryText.GetText();

        public void SetPrompt(string prompt)
        {
            this.richDescriptionText.AppendText(prompt);
        }
        public void AutoWriterInit()
        {
            InitializeComponent();

            currentBookDatabaseFullPath = Setup.Instance.GetNextBookName(false);
            OptionConfig.Publisher = Setup.Instance.GetPublisher();
            new LiteDbFactory().InitDatabase(OptionConfig.Publisher.Db);
        }

        public string GetLLM()
        {
            var model = this.cmbSelectModels.SelectionBoxItem.ToString();
            return model;
        }

        public void AddLog(string line)
        {
            this.richLogConsole.AppendText($"{Environment.NewLine}{DateTime.Now.ToString()} | {line}");
        }

        public void AddConsoleLog(string message)
        {
            this.AddLog(message);
        }
        public void AddOutput(string message)
        {
            this.richLogConsole.AppendText($"Output: {message}");
        }

        public void ShowProgress()
        {
            progressLoad.IsIndeterminate = true;
            progressLoad2.IsIndeterminate = true;
        }

        public void HideProgress()
        {
            progressLoad.IsIndeterminate = false;
            progressLoad2.IsIndeterminate = false;
        }
        public void InitNewBook()
        {
            var books = OptionConfig.Publisher.GetBooks();
            if (!books.Any())
            {
                BookModel = OptionConfig.Publisher.GetBookWithDetailsByName("Book");
                if (BookModel == null)
                {
                    BookModel = new BookModel("Book", Environment.UserName, "feature");
                    BookModel = OptionConfig.Publisher.CreateBook(BookModel);
                }

                books.Add(BookModel);
            }

            FillTree();

            return;

        }

        private TreeViewItem FindTreeNode(TreeViewItem node, string header)
        {
            if (node == null) return null;
            if (node.Header.ToString() == header) { return node; }
            foreach (TreeViewItem item in node.Items)
                if (item.Header == header)
                    return item;

            // Recursion
            foreach (TreeViewItem item in node.Items)
            {
                var result = FindTreeNode(item, header);
                if (result != null)
                    return result;
            }

            return null;
        }

        private TreeViewItem GetTreeViewItem(object model, string text, string imagePath)
        {
            TreeViewItem root = new TreeViewItem();
            root.IsExpanded = false;
            root.Tag = model;

            // Create StackPanel to hold icon and text horizontally
            var header = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };

            // Add icon
            var icon = new System.Windows.Controls.Image();
            string logo = Path.Combine(Environment.CurrentDirectory, "content", "_asis", "_icons", imagePath);
            icon.Source = new BitmapImage(new Uri(logo, UriKind.Absolute));
            icon.Width = 18;  // Adjust size as needed
            icon.Height = 24;

            // Add text
            var textBlock = new TextBlock { Margin = new Thickness(0, 3, 0, 0), Text = text };

            header.Children.Add(icon);
            header.Children.Add(textBlock);

            root.Header = header;
            return root;
        }
        private void FillTree()
        {
            var books = OptionConfig.Publisher.GetBooks();

            treeViewObjects.Items.Clear();
            root = GetTreeViewItem(null, "Books", "books.png");
            treeViewObjects.Items.Add(root);

            foreach (var bk in books)
            {
                BookModel = bk;

                bookNode = GetTreeViewItem(BookModel, BookModel.GetLabel(), "book.png");
                bookNode.Tag = BookModel;
                bookNode.ToolTip = (BookModel.Name + BookModel.ID.ToString());

                root.Items.Add(bookNode);

                foreach (var chapter in BookModel.Chapters)
                {
                    var chapterNode = GetTreeViewItem(chapter, chapter.GetLabel(), "closechapter.png");
                    chapterNode.Tag = chapter;
                    chapterNode.ToolTip = (chapter.Name + chapter.ID.ToString());
                    bookNode.Items.Add(chapterNode);
                }
            }

            this.txtFilePath.Text = currentBookDatabaseFullPath;
        }

        public void AddChapter()
        {
            ChapterModel model = new ChapterModel(BookModel.ID, $"Chapter{BookModel.Chapters.Count.ToString()}{(1).ToString()}", BookModel.Chapters.Count + 1);
            BookModel.Chapters.Add(model);
            OptionConfig.Publisher.CreateChapter(model);

            var chapterNode = GetTreeViewItem(model, model.GetLabel(), "chapter.png");
            chapterNode.Tag = model;
            bookNode.Items.Add(chapterNode);
        }
        public async Task WriteBookAsync(TemplateReader reader, bool skipBody = false)
        {
            try
            {
                AddConsoleLog("Ollama started writing story.");
                ShowProgress();
                await Task.Delay(2);

                var skipCount = int.Parse(this.cmbLimits.SelectionBoxItem.ToString()); // skipping, out put stopping
                int chapterCount = 0;

                reader.OnEvent += (s, e) =>
                {
                    try
                    {
                        switch (e.EventName)
                        {
                            case "PromptGenerated":
                                this.richPromptText.AppendText(e.Message);
                                AddConsoleLog("Prompt generated, saving prompt");
                                break;
                            case "LogAdded":
                            case "Started":
                                AddConsoleLog(e.Message);
                                break;

                            case "TextGenerated":
                                this.richPoetryText.AppendText(e.Message);
                                break;

                            case "Done":
                                AddConsoleLog(e.Message);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        AddConsoleLog("Error in saving chapters: reason1 " + ex.Message);
                    }
                };

                while (chapterCount < BookModel.Chapters.Count)
                {
                    var chapter = BookModel.Chapters[chapterCount];
                    if (chapter.GeneratedText.Length > skipCount)
                    {
                        AddConsoleLog($"Skipping chapter {chapterCount}, name = {chapter.Title}  as word count: {chapter.GeneratedText.Length}, Skip count {skipCount} ");
                    }
                    else
                    {
                        // Await the AI response
                        chapter = await reader.WriteChapterAsync(BookModel, chapter, chapterCount, 4000, 20);
                        AddConsoleLog("Text generated, saving generated text.");
                        OptionConfig.Publisher.SaveChapterDetails(chapter);
                        this.countChapter.Text = $"Working on: {(chapterCount + 1).ToString()} / {BookModel.Chapters.Count}";
                    }
                    ++chapterCount;
                }
            }
            catch (Exception ex)
            {
                AddConsoleLog("Ollama error: " + ex.ToString());
            }
            finally
            {
                HideProgress();
            }
        }

        private async Task<string> StartFeatureTemplate(TemplateReader reader)
        {
            try
            {
                ShowProgress();
                var initialPrompt = this.richDescriptionText.GetText();
                OutlineModel output = await reader.GetBookOutline(initialPrompt);

                this.richPoetryText.AddText(output.GeneratedOutput);
                this.richPromptText.AddText(output.TransformedPrompt);
                AddConsoleLog("Added:" + output.GeneratedOutput);

                return output.GeneratedOutput;
            }
            catch (Exception)
            {

            }
            finally { HideProgress(); }

            return string.Empty;
        }
        private async Task<BookModel> ParseFeatureTemplate(TemplateReader reader)
        {
            try
            {
                ShowProgress();
                var generatedText = this.richPoetryText.GetText();
                BookModel templatedNewBook = await reader.ParseChapters(generatedText);

                if (templatedNewBook == null || string.IsNullOrEmpty(templatedNewBook.Name))
                {
                    AddConsoleLog("Failed to parse the content.");
                    return templatedNewBook;
                }

                templatedNewBook.Language = this.cmbLanguage.SelectionBoxItem.ToString();
                string jsonFormated = JsonConvert.SerializeObject(templatedNewBook, Formatting.Indented);
                this.richJSON.AppendText(jsonFormated);
                string debugfile = UtilityExtn.GetFileName(templatedNewBook, UtilityExtn.BookTemplateStartPath, "json");
                File.WriteAllText(debugfile, jsonFormated);

                // Save the template-> BookModel-> Chapters
                // if book defails are empty then fill it from here.

                if (!cbook.Chapters.Any())
                {
                    cbook.Title = templatedNewBook.Title;
                    cbook.Description = templatedNewBook.Description;
                    cbook.PromptText = templatedNewBook.PromptText;
                    cbook.Outline = templatedNewBook.Outline;
                    cbook.User = templatedNewBook.User;
                    cbook.Language = this.cmbLanguage.SelectionBoxItem.ToString();
                    cbook.UpdatedTime = DateTime.Now;
                    cbook.Outline = this.richPoetryText.GetText();
                    cbook.Description = this.richDescriptionText.GetText();
                    cbook.PromptText = this.richPromptText.GetText();

                    OptionConfig.Publisher.SaveBookDetails(cbook);
                }

                int chcount = 1;
                foreach (var chapter in templatedNewBook.Chapters)
                {
                    ChapterModel copy = chapter.Clone<ChapterModel>();
                    copy.BookID = cbook.ID;
                    copy.ID = 0;
                    copy.Language = cbook.Language;

                    OptionConfig.Publisher.CreateChapter(copy);
                    this.btnCount.Content = (chcount).ToString();
                    chcount++;
                }

                FillTree();
                return templatedNewBook;
            }
            catch (Exception ex)
            {
                AddLog($"Parse failed. Reaspn: {ex.Message}");
            }
            finally
            {
                HideProgress();
            }
            return null;
        }
        private async Task<BookModel> CreatePoetryTemplate(TemplateReader reader)
        {
            BookModel templatedNewBook = null;

            while (templatedNewBook == null)
            {
                try
                {
                    var initialPrompt = this.richDescriptionText.GetText();
                    OutlineModel output = await reader.GetBookOutline(initialPrompt);

                    AddConsoleLog(output.GeneratedOutput);
                    templatedNewBook = await reader.ParseChapters(output.GeneratedOutput);

                    templatedNewBook.Language = this.cmbLanguage.SelectionBoxItem.ToString();
                    string jsonFormated = JsonConvert.SerializeObject(templatedNewBook, Formatting.Indented);

                    this.richJSON.AppendText(jsonFormated);
                    string debugfile = UtilityExtn.GetFileName(templatedNewBook, UtilityExtn.BookTemplateStartPath, "json");
                    File.WriteAllText(debugfile, jsonFormated);
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }

            }
            // Save the template-> BookModel-> Chapters
            // if book defails are empty then fill it from here.

            if (!cbook.Chapters.Any())
            {
                cbook.Title = templatedNewBook.Title;
                cbook.Description = templatedNewBook.Description;
                cbook.PromptText = templatedNewBook.PromptText;
                cbook.Outline = templatedNewBook.Outline;
                cbook.User = templatedNewBook.User;
                cbook.Language = this.cmbLanguage.SelectionBoxItem.ToString();
                cbook.UpdatedTime = DateTime.Now;
                cbook.Outline = this.richPoetryText.GetText();
                cbook.Description = this.richDescriptionText.GetText();
                cbook.PromptText = this.richPromptText.GetText();
                
                OptionConfig.Publisher.SaveBookDetails(cbook);
            }

            int chcount = 1;
            foreach (var chapter in templatedNewBook.Chapters)
            {
                ChapterModel copy = chapter.Clone<ChapterModel>();
                copy.BookID = cbook.ID;
                copy.ID = 0;
                copy.Language = cbook.Language;
        
                OptionConfig.Publisher.CreateChapter(copy);
                this.btnCount.Content = (chcount).ToString();
                chcount++;
            }

            FillTree();

            return templatedNewBook;
        }

        private async Task<string> GeneratePoetry(string prompt, string modelname = "")
        {
            try
            {
                ShowProgress();
                AddLog("Executing model");

                string model = string.IsNullOrEmpty(modelname) ? GetLLM() : modelname;
                if (string.IsNullOrEmpty(model))
                {
                    return "No models found.";
                }

                var language = this.cmbLanguage.SelectionBoxItem as string;
                if (language == "bn")
                {
                    prompt += " Generate the text in Bengali Script";
                }

                OllamaTextController controller = new OllamaTextController(model);
                string text = await controller.GenerateTextAsync(prompt, 4000);

                this.richPoetryText.AppendText(text);

                AddLog("Executed model, check output.");
                return text;
            }
            catch (Exception)
            {
                AddLog("Failed to execute model");
            }
            finally
            {
                HideProgress();
            }

            return "No text generated";
        }

        private async void mnuFeatureTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OptionConfig.LLM = GetLLM();
                reader = new FeatureTemplateReader(OptionConfig);
                await StartFeatureTemplate(reader);
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.Message);
            }
        }

        private async void mnuNovelTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OptionConfig.LLM = GetLLM();
                reader = new NovelTemplateReader(OptionConfig);
                await StartFeatureTemplate(reader);
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.Message);
            }
        }


        private async void mnuPoetryTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AddConsoleLog("Started writing the templates.");
                ShowProgress();
                OptionConfig.LLM = GetLLM();
                PoetryTemplateReader reader = new PoetryTemplateReader(OptionConfig);
                await StartFeatureTemplate(reader);
            }
            catch (Exception)
            {
                AddConsoleLog("Error in writing the templates.");
            }
            finally
            {
                HideProgress();
                AddConsoleLog("Completed writing the templates.");
            }
        }

        private void toolStripButtonReload_Click(object sender, EventArgs e)
        {
            try
            {
                ShowProgress();
                FillTree();
            }
            finally
            {
                HideProgress();
            }
        }

        private void editOutlineTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = File.ReadAllText(TemplateConstant.Novel.BookFileName);
            NotePad np = new NotePad(new string[0]);
            np.SetContentText(text);
            np.Show();
        }

        private async void btnOK_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                ShowProgress();
                await GeneratePoetry(this.richDescriptionText.GetText(), GetLLM());
            }
            catch (Exception)
            {
                AddLog("Failed to execute model");
            }
            finally { HideProgress(); }
            return;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.richDescriptionText.Document.Blocks.Clear();
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    FillTree();
                }
                catch (Exception)
                {
                }
            }
            finally { HideProgress(); }
        }

        private void treePrompt_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.treeViewObjects.SelectedItem is TreeViewItem item)
            {
                if(item.Tag == null) return;

                if (item.Tag is BookModel) { BookModel = item.Tag as BookModel; }
            }
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (OptionConfig.OpenMenu)
            {
                this.panelLeftOption.Width = 300;
                this.panelGridOption.ColumnDefinitions[0].Width = new GridLength(200);
            }

            this.cmbLimits.SelectedIndex = 2;

            InitNewBook();

            var project = ProjectManager.Instance.ToProject(BookModel, new FileInfo(OptionConfig.Publisher.FileFullDbPath).Directory.FullName);
            project.ProjectFile = OptionConfig.Publisher.FileFullDbPath;
            ProjectManager.Instance.AddProject(project);
            this.txtFilePath.Text = currentBookDatabaseFullPath;
            TemplateReader client = TemplateConstant.Create(OptionConfig, "");

            OllamaModel.SmallModels = await client.ListModelsAsync();

            foreach (var model in OllamaModel.SmallModels)
            {
                this.cmbSelectModels.Items.Add(model);
            }

            if (OllamaModel.SmallModels.Count > 0)
            {
                this.cmbSelectModels.SelectedIndex = 0;
            }
        }

        private async void btnApply_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                ShowProgress();
                await GeneratePoetry(this.richDescriptionText.GetText(), GetLLM());
            }
            catch (Exception)
            {
                AddLog("Failed to execute model");
            }
            finally { HideProgress(); }

            this.DialogResult = true;
            Hide();
        }

        private void mnuWriteBook_Click(object sender, RoutedEventArgs e)
        {
        }

        private void mnuWriteText_Click(object sender, RoutedEventArgs e)
        {
        }
        private void mnuAddChapter_Click(object sender, RoutedEventArgs e)
        {
            this.AddChapter();
        }

        private void mnuBook_Click(object sender, RoutedEventArgs e)
        {
            NewBookWindow window = new NewBookWindow();
            if (window.ShowDialog() == true)
            {
                this.BookModel = window.Model;
                OptionConfig.Publisher = window.Publisher;
                new LiteDbFactory().InitDatabase(OptionConfig.Publisher.Db);
                currentBookDatabaseFullPath = OptionConfig.Publisher.FileFullDbPath;
                this.FillTree();
            }
        }

        private void mnuExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void mnuCloneBook_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "Book Files (*.bkx)|*.bkx|All Files(*.*)|*.*";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    OptionConfig.Publisher.Close();
                    File.Copy(currentBookDatabaseFullPath, sfd.FileName, true);
                    OptionConfig.Publisher.Open();
                    AddConsoleLog("Saved to: " + sfd.FileName);
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
        }
        private void mnuExportHtml_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.FileName = "book.html";
            sfd.DefaultExt = "*.html";
            sfd.Filter = "Html Files|*.html";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendLine($"<h5>{BookModel.BookType}</h5> <h1> {BookModel.Title} </h1>");
                builder.AppendLine("<br>");
                builder.AppendLine($"<h3>By:{BookModel.User}</h3>");
                builder.AppendLine("<br>");
                builder.AppendLine($"<h3>Description:</h3>" + $"<hr><h4>{BookModel.Description}</h4>");
                builder.AppendLine($"<h3>Created On:{BookModel.UpdatedTime}</h3>");
                builder.AppendLine("<hr>");
                builder.AppendLine("<br>");
                builder.AppendLine("<br>");

                foreach (var chapter in BookModel.Chapters)
                {
                    var content = chapter.GeneratedText.Replace("\n\r", "<br>").Replace("\n", "<br>");
                    builder.AppendLine("<br>");
                    builder.AppendLine($"<h2>" + chapter.Title + "</h2>");
                    builder.AppendLine("<br>");
                    builder.AppendLine("<br>");
                    builder.AppendLine($"<div style='color:blue; text-align:justify'>" + content + "</div>");
                    builder.AppendLine("<br>");
                    builder.AppendLine("<hr>");
                }

                // Write the HTML content to the file
                File.WriteAllText(sfd.FileName, builder.ToString());

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo = new System.Diagnostics.ProcessStartInfo(sfd.FileName)
                {
                    UseShellExecute = true
                };
                p.Start();
            }
        }

        private void treeViewObjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.treeViewObjects.SelectedItem is TreeViewItem item)
            {
                if (item.Tag == null) return;

                if (item.Tag is BookModel)
                {
                    BookManagementWindow bWindow = new BookManagementWindow(OptionConfig, item.Tag as BookModel);
                    bWindow.ShowDialog();
                    this.BookModel = bWindow.Model;
                    FillTree();
                    return;
                }

                if (item.Tag is ChapterModel)
                {
                    OptionConfig.Book = this.BookModel;
                    OptionConfig.LLM = this.GetLLM();

                    ChapterManagementWindow cWindow = new ChapterManagementWindow(OptionConfig, item.Tag as ChapterModel);
                    cWindow.ShowDialog();

                    return;
                }

                AddConsoleLog("No Actions: " + item.Header.ToString());
            }
        }

        private void mnuOpen_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "Book Files (*.bkx)|*.bkx|All Files(*.*)|*.*";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = System.IO.Path.GetFullPath(ofd.FileName);
                OptionConfig.Publisher = new Dorrira.AI.Writer.BookWriterManager(ofd.FileName);
                new LiteDbFactory().InitDatabase(OptionConfig.Publisher.Db);
                InitNewBook();
            }
        }

        private async void btnExecute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AddConsoleLog("Ollama thinking");
                ShowProgress();
                await Task.Delay(2);

                string prompt = this.richDescriptionText.GetText();

                TemplateReader client = TemplateConstant.Create(OptionConfig, "");
                string text = await client.GenerateTextByPromptAsync(prompt);

                this.AddOutput(text);
                AddConsoleLog("Ollama completed the task");
            }
            catch (Exception ex)
            {
                AddConsoleLog("Ollama error: " + ex.ToString());
            }
            finally
            {
                HideProgress();
            }
        }

        private void btnBuildTemplate_Click(object sender, RoutedEventArgs e)
        {
        }
        private void mnuAbout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    AboutWindow aw = new AboutWindow(Setup.Instance.Config);
                    aw.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private void mnuPromptManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    PromptManagementWindow pw = new PromptManagementWindow();
                    pw.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private void mnuTemplateManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    TemplateManagementWindow tw = new TemplateManagementWindow();
                    tw.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private void mnuVariableManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    VariableManagementWindow vw = new VariableManagementWindow();
                    vw.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private void mnuSessionManager_Click(object sender, RoutedEventArgs e)
        {
            new SessionManagementWindow().ShowDialog();
        }

        private void mnuBookManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    BookManagementWindow bw = new BookManagementWindow(OptionConfig, null);
                    bw.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private void mnuChapterManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    OptionConfig.Book = this.BookModel;
                    ChapterManagementWindow cw = new ChapterManagementWindow(OptionConfig, null);
                    cw.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private async void btnStepParse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                var model = await ParseFeatureTemplate(reader);
                if (model == null || string.IsNullOrEmpty(model.Name))
                {
                    AddConsoleLog("Not a good content, try again");
                }
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private async void mnuFeatureParse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                reader = new FeatureTemplateReader(OptionConfig);
                var model = await ParseFeatureTemplate(reader);
                if (model == null || string.IsNullOrEmpty(model.Name))
                {
                    AddConsoleLog("Not a good content, try again");
                }
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private async void mnuNovelParse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                reader = new NovelTemplateReader(OptionConfig);
                var model = await ParseFeatureTemplate(reader);
                if (model == null || string.IsNullOrEmpty(model.Name))
                {
                    AddConsoleLog("Not a good content, try again");
                }
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private async void mnuPoetryParse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                reader = new PoetryTemplateReader(OptionConfig);
                var model = await ParseFeatureTemplate(reader);
                if (model == null || string.IsNullOrEmpty(model.Name))
                {
                    AddConsoleLog("Not a good content, try again");
                }
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private async void mnuFeatureWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                OptionConfig.LLM = GetLLM();
                TemplateReader reader = new FeatureTemplateReader(OptionConfig);
                await WriteBookAsync(reader);
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private async void mnuNovelWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                OptionConfig.LLM = GetLLM();
                TemplateReader reader = new NovelTemplateReader(OptionConfig);
                await WriteBookAsync(reader);
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private async void mnuPoetryWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                OptionConfig.LLM = GetLLM();
                TemplateReader reader = new PoetryTemplateReader(OptionConfig);
                await WriteBookAsync(reader);
            }
            catch (Exception ex)
            {
                AddConsoleLog(ex.ToString());
            }
            finally { HideProgress(); }
        }

        private void cmbSelectModels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.txtStatus.Text = cmbSelectModels.SelectedItem.ToString().Trim();
        }

        private void mnuCategoryManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    ShowProgress();
                    CategoryManagementWindow w = new CategoryManagementWindow();
                    w.ShowDialog();
                }
                catch (Exception ex)
                {
                    AddConsoleLog(ex.Message);
                }
            }
            finally
            {
                HideProgress();
            }
        }

        private void mnuOrderChapter_Click(object sender, RoutedEventArgs e)
        {
            FillTree();
            int skip = 1;
            BookModel.Chapters.OrderBy(x => x.ID).ToList().ForEach(x => { x.Ordinal = skip++; OptionConfig.Publisher.SaveChapterDetails(x); });
        }
    }
}
