/*
 * Dialog that gives the caller a book to work on, either by creating a new one from the form
 * fields or by opening a saved project chosen from a list. On load it reads the project list from
 * ProjectManager and binds it. Both routes set Publisher and Model and then DialogResult true, so
 * the caller should read those two properties only when ShowDialog returns true. A new book is
 * also registered with ProjectManager, so it appears in that list next time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.Writer;
using System.Windows.Input;
using Dorrira.AI.EF.Models;
using System.Windows.Controls;
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story
{
    /// <summary>
    /// Interaction logic for NewBookWindow.xaml
    /// </summary>
    public partial class NewBookWindow : Window
    {
        public BookWriterManager Publisher { get; set; }
        public BookModel Model { get; internal set; }


        /// <summary>
        /// Refers to the same list that Window_Loaded binds to the book-type combo box.
        /// </summary>
        public List<PromptFileTemplate> BookTypes = TemplateConstant.AvailableTemplates;
        
        public NewBookWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cmbBookType.ItemsSource = TemplateConstant.AvailableTemplates;
            // The project list must be read from disk before the next line binds Project.Projects,
            // or the list view would show stale or empty data.
            ProjectManager.Instance.Read(ProjectManager.LocationPath);
            lvTemplates.ItemsSource = ProjectManager.Instance.Project.Projects;

        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var model = this.GetModel();
                var location = this.txtLocation.Text;
                             
                // The book file is named from the model and the chosen folder with a "bkx"
                // extension.
                var mgr = new BookWriterManager(model.GetFileName(location, "bkx"));

                Model = mgr.CreateBook(model);
                var proj = ProjectManager.Instance.ToProject(Model, location);
                // The project records the manager's database path, which is the path the
                // double-click handler later passes to BookWriterManager to reopen this book.
                proj.ProjectFile = mgr.FileFullDbPath;
                ProjectManager.Instance.AddProject(proj);

                // Publisher is assigned only after the project has been registered, so a failure
                // in the earlier steps leaves it unchanged.
                Publisher = mgr;
                this.DialogResult = true;
                this.Hide();
            }
            catch (Exception ex)
            {
                // Any failure is shown as a message and the window stays open, so the user can
                // correct the fields and try again.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds an unsaved book from the form: ID 0, user "auto", no chapters, a placeholder
        /// outline, and the description text copied into Description, PromptText and Summary.
        /// </summary>
        public BookModel GetModel()
        {
            var plan = new BookModel();
            plan.User = "auto";
            plan.Chapters = new List<ChapterModel>();
            plan.ID = 0;
            plan.Outline = "//todo";
            plan.CreatedTime = DateTime.Now;
            plan.UpdatedTime = DateTime.Now;
            // Text holds the combo box's displayed text, so a book type the user types in is kept
            // even if it is not one of the listed templates.
            plan.BookType = cmbBookType.Text;
            plan.Description = this.txtBookDescription.Text;
            plan.Language = "English";
            plan.Name = this.txtProjectName.Text;
            plan.Title = this.txtProjectName.Text;
            plan.PromptText = this.txtBookDescription.Text;
            plan.Summary = this.txtBookDescription.Text;

            return plan;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            // The folder picker opens at the desktop, and txtLocation changes only when the user
            // confirms with OK.
            dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.txtLocation.Text = dlg.SelectedPath;
            }
        }




        private void lvTemplates_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks that do not land on a project selection do nothing.
            if (lvTemplates.SelectedItem is ProjectModel proj)
            {
                Publisher = new BookWriterManager(proj.ProjectFile);
                // The book is looked up by the project's name inside the file that the project
                // points to.
                Model = Publisher.GetBookWithDetailsByName(proj.Name);
                this.DialogResult = true;
                this.Hide();
            }
        }
    }
}
