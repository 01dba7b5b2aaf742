/*
 * Hosts a WPF window for writing text with a locally listed language model, starting from a prompt
 * box, a category and template tree, and a log. On load it fills the model list, loads or creates
 * the publisher database, builds the tree and puts the clipboard text into the prompt box. Each
 * menu or button action renders a template over the current prompt, sends it through
 * GenerateTextByPrompt and shows the result through the GeneratedText setter, which also copies it
 * to the clipboard. A right-click on a tree item stores that item as the context menu's placement
 * target, and menu clicks read its Tag back through GetTaggedObject.
 */
using Dorrira.AI.Auto;
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.Auto.Writer.Reader.HardCoded;
using Dorrira.AI.EF.Models;
using ZaldaRo.Dorrira;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using XZen.Core.Data;
using Path = System.IO.Path;
using ZaldaRo.WindowsKeyMapper.Controller;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using Dorrira.AI.Auto.Writer.Reader;
using Dorrira.NET48.Keyboard.GUI.AI.Story.Crud;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story
{
    /// <summary>
    /// Interaction logic for SingleWriterWindow.xaml
    /// </summary>
    public partial class SingleWriterWindow : Window
    {
        /// <summary>
        /// Set by the caller that opens the window; not read anywhere in this class.
        /// </summary>
        public uint ParentWindow { get; internal set; }
        /// <summary>
        /// Optional; when present, Load shows its handle and title in the header text boxes.
        /// </summary>
        public WindowContext ParentWindowContext { get; internal set; }
        /// <summary>
        /// When set, ShowProgress and HideProgress also drive the progress indicator on this
        /// window.
        /// </summary>
        public MainEntryWindow? MainEntryWindow { get; set; }
        /// <summary>
        /// Shared by every template reader built here, and Load replaces its Publisher.
        /// </summary>
        public BookGenerationConfig OptionConfig { get; set; } = new();
        /// <summary>
        /// Must match how the window was opened, since WPF allows DialogResult to be set only on a
        /// window shown with ShowDialog. If it does not match, the handlers throw, and their catch
        /// blocks log the error.
        /// </summary>
        public bool IsDialog { get; set; } = true;
        /// <summary>
        /// The item last highlighted by a right-click, so its background can be reset to white when
        /// another item is right-clicked.
        /// </summary>
        public TreeViewItem? lastClickedItem = null;
        public SingleWriterWindow() { InitializeComponent(); }
        /// <summary>
        /// The config is stored before InitializeComponent, so any handler raised while the XAML
        /// loads already sees it.
        /// </summary>
        public SingleWriterWindow(BookGenerationConfig config)
        {
            this.OptionConfig = config;
            InitializeComponent();
        }

        /// <summary>
        /// Async void is needed for the event signature, and any exception from Load is written to
        /// the log instead of escaping. The progress indicator is cleared in every case.
        /// </summary>
        async public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                await Load();
            }
            catch (Exception ex) { AddLog(ex.ToString()); }
            finally { HideProgress(); }

        }
        /// <summary>
        /// Fills the header fields, the model list and the tree, then pre-fills the prompt. It
        /// needs the XAML controls to exist, so it runs from Window_Loaded.
        /// </summary>
        async public Task Load()
        {

            if (ParentWindowContext != null)
            {
                txtWindowHandle.Text = ParentWindowContext.WindowHandle.ToString();
                txtWindowTitle.Text = ParentWindowContext.WindowTitle;
            }

            // The template reader is built here only to list the available models.
            TemplateReader client = TemplateConstant.Create(OptionConfig);
            // The model list is held in a static collection and fetched only when it is empty, so
            // later windows reuse the first list instead of asking the server again.
            if (!OllamaModel.SmallModels.Any())
            {
                OllamaModel.SmallModels = await client.ListModelsAsync();
            }

            foreach (string model in OllamaModel.SmallModels)
            {
                cmbModels.Items.Add(model);
            }
            // The last model in the list is selected by default. GetModel later reads that
            // selection.
            if (cmbModels.Items.Count > 0)
            {
                cmbModels.SelectedIndex = cmbModels.Items.Count - 1;
            }

            // Takes the publisher and its database from the shared setup instance.
            this.OptionConfig.Publisher = Setup.Instance.GetPublisher();
            if (this.OptionConfig.Publisher.Db.Categories.Any())
            {
                FillTree();
            }
            else
            {
                // With no categories stored, the database is initialised first. The publisher is
                // then fetched again so that FillTree reads the fresh data.
                LiteDbFactory mdbFrac = new LiteDbFactory();
                var model = mdbFrac.InitDatabase(this.OptionConfig.Publisher.Db);
                this.OptionConfig.Publisher = Setup.Instance.GetPublisher();
                FillTree();
            }

            // Assigning the prompt also switches the view to the prompt tab.
            GeneratedPrompt = Clipboard.GetText();
            // The left option panel gets a width only when the config asks for the menu to be
            // open.
            if (this.OptionConfig.OpenMenu)
            {
                panelLeftOption.Width = 300;
                this.panelGridOption.ColumnDefinitions[0].Width = new GridLength(200);
            }
        }


        /// <summary>
        /// Reads the output rich text box. The setter writes the text to that box, to the log, to
        /// an HTML preview and to the clipboard.
        /// </summary>
        public String GeneratedText
        {
            get
            {
                return this.richPoetryText.GetText();
            }
            set
            {
                var text = value;
                // When the keep-newlines box is unchecked, each "\n" becomes a space, so "a\nb" is
                // shown as "a b".
                if (this.chkUseEnter.IsChecked == false) { text = value.Replace("\n", " "); }

                this.richPoetryText.AddText(text);
                this.topTabControl.SelectedIndex = 1;
                AddLog("Executed model, check output: ");
                AddLog(text);
                // The text is HTML-encoded before it goes into the page, so markup in model output
                // is shown literally. The clipboard is set in finally, so the copy still happens
                // if the browser throws.
                try
                {
                    String htmTemplate = $"<htm><head><title>Output</title></head><body><div style='margin:10px; border=1px solid silver'><pre>{System.Net.WebUtility.HtmlEncode(text)}</pre></div></body></html>";
                    webBrowser.NavigateToString(htmTemplate);

                    webBrowser.Navigated += (s, e) => {
                    };
                }
                catch { }
                finally { Clipboard.SetText(text); }
            }
        }

        /// <summary>
        /// Reads the prompt rich text box. Setting it passes the value to that box and brings the
        /// prompt tab to the front.
        /// </summary>
        public String GeneratedPrompt
        {
            get
            {
                return this.richPromptText.GetText();
            }
            set
            {
                this.richPromptText.AddText(value);
                topTabControl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Counts the TreeViewItem ancestors of the control, starting from -1, and stops at the
        /// owning TreeView. The top "Categories" node has no such ancestors and gives -1. A root
        /// category under it gives 0, and a subcategory gives 1.
        /// </summary>
        public int FindTreeLevel(DependencyObject control)
        {
            int count = -1;
            if (control != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(control);
                while ((parent is not TreeView) && parent != null)
                {
                    if (parent is TreeViewItem) count++;
                    parent = VisualTreeHelper.GetParent(parent);
                }

            }
            return count;
        }


        /// <summary>
        /// Walks up the visual tree from the child's parent and returns the first FrameworkElement
        /// of type T, or null when none is found.
        /// </summary>
        public static T? FindParent<T>(DependencyObject child, string? parentName = null) where T : DependencyObject
        {
            if (child == null) return null;
            T? result = null;
            DependencyObject? parent = VisualTreeHelper.GetParent(child);
            do
            {
                var parentT = parent as FrameworkElement;
                if (parentT is T)
                {
                    result = (T)parent;
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            while (parent != null);
            return result;
        }


        /// <summary>
        /// Depth-first search that compares the node's header text, then each direct child, then
        /// recurses into each child. It returns the first match or null.
        /// </summary>
        public TreeViewItem? FindTreeNode(TreeViewItem node, string header)
        {
            if (node == null)
                return null;

            // Headers built by GetTreeViewItem are StackPanels, so this compares the panel's
            // ToString result, not the visible label.
            if (node.Header.ToString() == header)
            {
                return node;
            }

            // Check each of the children of the current node
            foreach (TreeViewItem childNode in node.Items)
            {
                if (childNode.Header == header)
                {
                    return childNode;
                }
            }

            // The direct children are checked before any recursion, so a shallow match wins over a
            // deeper one.
            foreach (TreeViewItem childNode in node.Items)
            {
                if (childNode != null)
                {
                    TreeViewItem? found = FindTreeNode(childNode, header);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            // Node not found
            return null;
        }

        /// <summary>
        /// Builds a tree item whose header is an icon plus a label and whose Tag holds the model
        /// object. Context menu handlers read that Tag back later.
        /// </summary>
        public TreeViewItem GetTreeViewItem(object model, string text, String imagePath)
        {
            TreeViewItem tvItem = new TreeViewItem();
            tvItem.IsExpanded = false;
            tvItem.Tag = model;

            StackPanel stack = new StackPanel();
            stack.Orientation = Orientation.Horizontal;

            Image tvImage = new Image();
            // Icons are loaded from content/_asis/_icons under the current working directory, so
            // the process must start from a folder that holds them.
            String iconPath = Path.Combine(Environment.CurrentDirectory, "content", "_asis", "_icons", imagePath);
            tvImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(iconPath, UriKind.Absolute));
            tvImage.Width = 18;
            tvImage.Height = 24;

            TextBlock tvText = new TextBlock();
            tvText.Margin = new Thickness(0, 3, 0, 0);
            tvText.Text = text;

            stack.Children.Add(tvImage);
            stack.Children.Add(tvText);

            tvItem.Header = stack;

            return tvItem;
        }

        /// <summary>
        /// Rebuilds the tree from scratch under one "Categories" node with a null Tag. Only two
        /// levels are shown: categories with ParentID 0, then their direct children.
        /// </summary>
        public void FillTree()
        {
            // Categories with ParentID 0 count as roots.
            var cats = OptionConfig.Publisher.Db.Categories.Where(x => x.ParentID == 0).ToList();
            treeViewObjects.Items.Clear();
            TreeViewItem root = GetTreeViewItem(null, "Categories", "books.png");
            treeViewObjects.Items.Add(root);

            foreach (var rootcat in cats)
            {
                TreeViewItem item = GetTreeViewItem(rootcat, rootcat.Name, "book.png");
                item.ToolTip = rootcat.ID;
                root.Items.Add(item);

                // Only direct children of each root are added. Their own children are not walked.
                var subcats = OptionConfig.Publisher.Db.Categories.Where(x => x.ParentID == rootcat.ID).ToList();
                foreach (var cat in subcats)
                {
                    TreeViewItem subitem = GetTreeViewItem(cat, cat.Name, "closechapter.png");
                    subitem.ToolTip = cat.ID;
                    item.Items.Add(subitem);
                    FillTemplates(subitem, cat);
                }
                // Templates of a root category are added after its subcategories, so they appear
                // below them.
                FillTemplates(item, rootcat);
            }
        }

        /// <summary>
        /// Adds the category's templates under a "Templates" group node, with each template's
        /// variables under it. Nothing is added when the category has no templates.
        /// </summary>
        public void FillTemplates(TreeViewItem catroot, Category cat)
        {
            var templates = OptionConfig.Publisher.Db.Templates.Where(x => x.CategoryID == cat.ID).ToList();
            if (templates.Count > 0)
            {
                // An existing group is reused when FindTreeNode finds one. Otherwise a new group
                // is created, with the string "Templates" as its Tag.
                TreeViewItem? item = FindTreeNode(catroot, "Templates");
                if (item == null)
                {
                    item = GetTreeViewItem("Templates", "Templates", "book.png");
                    catroot.Items.Add(item);
                }

                foreach (var template in templates)
                {
                    TreeViewItem subitem = GetTreeViewItem(template, template.Name, "chapter.png");
                    subitem.ToolTip = template.ID;
                    item.Items.Add(subitem);

                    // Each variable becomes a leaf under its template, and its ID is shown as a
                    // tooltip.
                    var variables = OptionConfig.Publisher.Db.TemplateVariables.Where(x => x.TemplateID == template.ID).ToList();
                    foreach (var variable in variables)
                    {
                        TreeViewItem subsubitem = GetTreeViewItem(variable, variable.Name, "066.png");
                        subsubitem.ToolTip = variable.ID;
                        subitem.Items.Add(subsubitem);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the selected model. This is empty when nothing is selected, which
        /// GenerateTextByPrompt treats as having no model.
        /// </summary>
        public String GetModel()
        {
            return cmbModels.SelectionBoxItem.ToString() ?? "";
        }
        public String GetLanguage()
        {
            return cmbLanguage.SelectionBoxItem.ToString() ?? "English";
        }
        /// <summary>
        /// Converts the chosen limit to a number, and uses 500 when the conversion gives 0.
        /// </summary>
        public int GetWordCount()
        {
            String modelName = cmbLimits.SelectionBoxItem.ToString() ?? "";
            int WORDCOUNT = modelName.ToInt();
            if (WORDCOUNT == 0) { WORDCOUNT = 500; }
            return WORDCOUNT;
        }

        /// <summary>
        /// Adds a new line to the log console, stamped with the local time.
        /// </summary>
        public void AddLog(string line)
        {
            this.richLogConsole.AppendText($"{Environment.NewLine}{DateTime.Now.ToString()} | {line}");
        }

        /// <summary>
        /// Also turns on the main window's indicator when one is attached. HideProgress undoes
        /// both.
        /// </summary>
        public void ShowProgress()
        {
            this.overallProgress.IsIndeterminate = true;
            if (this.MainEntryWindow != null)
            {
                this.MainEntryWindow.ShowProgress();
            }
        }

        public void HideProgress()
        {
            this.overallProgress.IsIndeterminate = false;
            if (this.MainEntryWindow != null)
            {
                this.MainEntryWindow.HideProgress();
            }
        }
        /// <summary>
        /// Hides the window rather than closing it, so the same instance can be shown again.
        /// </summary>
        public void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        public void btnClear_Click(object sender, RoutedEventArgs e)
        {
            GeneratedPrompt = "";
        }

        public void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try { }
            catch { }
            finally { }
        }


        public void treePrompt_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }

        /// <summary>
        /// Returns the generated text, or a fallback message instead of throwing: "No models
        /// found." when no model is selected, and "No text generated" when the call fails. The
        /// failure is logged.
        /// </summary>
        public async Task<string?> GenerateTextByPrompt(string prompt, int wordCount)
        {
            try
            {
                ShowProgress();
                AddLog("Executing model");
                String modelName = GetModel();
                if (String.IsNullOrEmpty(modelName)) { return "No models found."; }
                String language = GetLanguage();
                // For Bengali, an instruction to answer in Bengali script is added to the end of
                // the prompt.
                if (language == "Bengali") { prompt += "You must generate the text in Bengali scripts."; }
                OllamaTextController client = new OllamaTextController(modelName);
                // The final prompt, including any language instruction, is shown in the prompt box
                // before the call.
                this.GeneratedPrompt = prompt;
                String story = await client.GenerateTextAsync(prompt, wordCount);
                story = story.Trim();
                AddLog("Executed model, check output: ");
                AddLog(story);
                // The output is trimmed first. Its line breaks are then removed unless the
                // keep-newlines box is checked.
                if (this.chkUseEnter.IsChecked == false)
                {
                    story = story.RemoveNewLine();
                }

                // A credit line in the chosen language is added to the output only in development
                // mode.
                if (Setup.Instance.IsDevelopment())
                {
                    if (language == "Bengali") { story += "! সৌজন্যে: কীঃলিপিকা (keyboard-writer.example) !\n"; }
                    else
                    {
                        story += "! Courtesy: KeyDorrira (keyboard-writer.example) !\n";
                    }
                }
                return story;
            }
            catch (Exception) { AddLog("Failed to execute model"); }
            finally { HideProgress(); }
            // Reached only after the catch block, because the try block returns on every path that
            // completes.
            return "No text generated";
        }

        /// <summary>
        /// On a right-click, finds the clicked TreeViewItem, opens the "PromptModel" context menu
        /// on it, and highlights it.
        /// </summary>
        public void treeViewObjects_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                TreeViewItem? treeViewItem = FindParent<TreeViewItem>(e.Source as DependencyObject, "treeViewObjects");
                if (treeViewItem != null)
                {

                    // The previous highlight is cleared only when a different item is clicked.
                    if (lastClickedItem != null && !lastClickedItem.Equals(treeViewItem))
                    {
                        lastClickedItem.Background = System.Windows.Media.Brushes.White;
                    }

                    // The menu opens only below the top "Categories" node, which has level -1.
                    int levelIndex = FindTreeLevel(treeViewItem);
                    if (levelIndex >= 0)
                    {
                        // FindResource throws when the key cannot be found. The "as" cast covers a
                        // resource of another type.
                        ContextMenu? contextMenu = treeViewItem.FindResource("PromptModel") as ContextMenu;
                        if (contextMenu != null)
                        {
                            contextMenu.PlacementTarget = treeViewItem;
                            contextMenu.IsOpen = true;
                        }
                    }

                    // Highlight the TreeViewItem when right-clicked
                    treeViewItem.Background = System.Windows.Media.Brushes.MediumPurple;
                    lastClickedItem = treeViewItem;
                }

            }
        }


        /// <summary>
        /// Walks up from the clicked menu item to its ContextMenu and returns the Tag of the tree
        /// item that opened it, if it is a T. Otherwise it returns default(T). It relies on the
        /// PlacementTarget set by the right-click handler.
        /// </summary>
        public T? GetTaggedObject<T>(DependencyObject obj)
        {
            ContextMenu? contextMenu = FindParent<ContextMenu>(obj);
            if (contextMenu != null)
            {
                TreeViewItem? tse = contextMenu.PlacementTarget as TreeViewItem;
                if (tse != null && tse.Tag is T)
                {
                    T model = (T)tse.Tag;
                    if (model != null)
                    {
                        return model;
                    }
                }
            }
            return default(T);
        }
        /// <summary>
        /// Applies to template nodes only. It opens the variable dialog for the template and copies
        /// the prompt that dialog produced into the prompt box.
        /// </summary>
        public void cmnuWorkTemplate_Click(object sender, RoutedEventArgs e)
        {
            PromptTemplate? model = GetTaggedObject<PromptTemplate>(e.Source as DependencyObject);
            if (model != null)
            {
                VariableWindow form = new VariableWindow(model);
                form.Model = model;
                form.ShowDialog();
                this.GeneratedPrompt = form.GeneratedPrompt;
            }
        }
        /// <summary>
        /// Applies to category nodes. It opens the template finder for the category and shows the
        /// name of its Model after the dialog closes.
        /// </summary>
        public void cmnuEditPrompt_Click(object sender, RoutedEventArgs e)
        {

            Category? category = GetTaggedObject<Category>(e.Source as DependencyObject);
            if (category != null)
            {
                FindTemplateWindow window = new FindTemplateWindow();
                window.GivenCategory = category;
                window.ShowDialog();
                MessageBox.Show(window.Model.Name);
            }
        }

        /// <summary>
        /// Applies to category nodes, and only shows the category's name.
        /// </summary>
        public void cmnuRemovePrompt_Click(object sender, RoutedEventArgs e)
        {

            Category? category = GetTaggedObject<Category>(e.Source as DependencyObject);
            if (category != null)
            {
                MessageBox.Show(category.Name);
            }
        }
        /// <summary>
        /// The poetry template is rendered around the current prompt first. GenerateTextByPrompt
        /// then receives the rendered prompt, and the result becomes the output text.
        /// </summary>
        public async void mnuPoetryWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SimplePoetryTemplateReader templateReader = new SimplePoetryTemplateReader(OptionConfig);
                GeneratedPrompt = templateReader.RenderTemplate(GeneratedPrompt, GetWordCount());
                AddLog("Trying... " + GeneratedPrompt);
                string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
                GeneratedText = text;
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }
        }
        public async void mnuFacebookPost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FacebookPostTemplateReader templateReader = new FacebookPostTemplateReader(OptionConfig);
                GeneratedPrompt = templateReader.RenderTemplate(GeneratedPrompt, GetWordCount());
                AddLog("Trying... " + GeneratedPrompt);
                string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
                GeneratedText = text;
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }
        }
        /// <summary>
        /// Delegates to Comment, which asks for the comment subject. The dialog is then closed when
        /// shown modally.
        /// </summary>
        public async void mnuFacebookComment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await this.Comment();
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }

        }
        /// <summary>
        /// Sends the prompt as written, with no template. GenerateTextByPrompt already hides the
        /// progress in its own finally block, and this finally block does it again.
        /// </summary>
        public async void btnOkay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProgress();
                string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
                GeneratedText = text;
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Failed to execute model. Error: " + ex.Message);
            }
            finally { HideProgress(); }
        }
        public async void mnuGeneralWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GenericTemplateReader templateReader = new GenericTemplateReader(OptionConfig);
                GeneratedPrompt = templateReader.RenderTemplate(GeneratedPrompt, GetWordCount());
                AddLog("Trying... " + GeneratedPrompt);
                string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
                GeneratedText = text;
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }
        }
        /// <summary>
        /// Like the OK button, but DialogResult is never set, so the window stays open for further
        /// edits.
        /// </summary>
        public async void btnApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                overallProgress.IsIndeterminate = true;
                string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
                GeneratedText = text;
            }
            catch (Exception ex)
            {
                AddLog("Failed to execute model. Error: " + ex.Message);
            }
            finally { overallProgress.IsIndeterminate = false; }
        }
        public async void mnuSummarize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GeneratedText = await Summarize();
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }
        }
        public async void mnuTranslate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GeneratedText = await Translate();
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }
        }

        /// <summary>
        /// Looks only at the first non-blank character of the prompt. Code points 2432 to 2558
        /// (U+0980 to U+09FE, the Bengali block) give Bengali, and all else, including an empty
        /// prompt, gives English. For example, 'আ' is 2438, which gives Bengali.
        /// </summary>
        public String DetectLanguage()
        {
            var txt = this.GeneratedPrompt.Trim();
            if (String.IsNullOrEmpty(txt)) { return "English"; }
            char chr = this.GeneratedPrompt.Trim()[0];
            if (chr < 256) { return "English"; }
            else if (chr >= 2432 && chr <= 2558) { return "Bengali"; }
            else { return "English"; }

        }
        public async void mnuRewrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await ReWrite();
                if (IsDialog) DialogResult = true;
            }
            catch (Exception ex)
            {
                AddLog("Error in executing the task : " + ex.Message);
            }
        }

        /// <summary>
        /// Renders the rewrite template around the current prompt, generates, shows the result and
        /// returns it.
        /// </summary>
        async public Task<String> ReWrite()
        {
            RewriteTemplateReader templateReader = new RewriteTemplateReader(OptionConfig);
            GeneratedPrompt = templateReader.RenderTemplate(GeneratedPrompt, GetWordCount());
            AddLog("Trying... " + GeneratedPrompt);
            string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
            GeneratedText = text;
            return text;
        }

        /// <summary>
        /// The target language comes from the language box, and the source language is detected
        /// from the prompt.
        /// </summary>
        async public Task<String> Translate()
        {
            TranslateTemplateReader templateReader = new TranslateTemplateReader(OptionConfig);
            templateReader.TargetLanguage = GetLanguage();
            // This must run before RenderTemplate reassigns GeneratedPrompt, because
            // DetectLanguage reads the prompt as it is now.
            templateReader.SourceLanguage = DetectLanguage();

            GeneratedPrompt = templateReader.RenderTemplate(GeneratedPrompt, GetWordCount());
            AddLog("Trying... " + GeneratedPrompt);
            string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
            GeneratedText = text;
            return text;
        }

        async public Task<String> Summarize()
        {
            SummarizeTemplateReader templateReader = new SummarizeTemplateReader(OptionConfig);
            GeneratedPrompt = templateReader.RenderTemplate(GeneratedPrompt, GetWordCount());
            AddLog("Trying... " + GeneratedPrompt);
            string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
            GeneratedText = text;
            return text;
        }


        /// <summary>
        /// The current prompt is treated as the post being answered. The text typed into the input
        /// box becomes the template input, and the output has its newlines removed.
        /// </summary>
        async public Task<String> Comment()
        {
            // The post is captured before the prompt box is overwritten with the rendered comment
            // prompt.
            string actualPost = GeneratedPrompt;
            InputBoxWindow input = new InputBoxWindow();
            input.DialogTitle = "Enter the comment about";
            if (input.ShowDialog() == true)
            {
                FacebookCommentTemplateReader templateReader = new FacebookCommentTemplateReader(OptionConfig);
                templateReader.ActualPost = actualPost;

                GeneratedPrompt = templateReader.RenderTemplate(input.InputText, GetWordCount());
                AddLog("Trying... " + GeneratedPrompt);
                string? text = await GenerateTextByPrompt(GeneratedPrompt, GetWordCount());
                GeneratedText = text.RemoveNewLine();
            }
            else
            {
                // On cancel the empty string is passed to the output setter, which still logs it
                // and copies it to the clipboard.
                GeneratedText = "";
            }
            return GeneratedText;
        }
    }
}
