/*
 * Edits the variables of one stored prompt template. On load it shows the template's saved
 * variables, or, when none are saved, variables parsed from the template text. Save inserts or
 * updates these rows, OK fills the template from the grid values and closes the dialog, and Delete
 * removes the template together with its variables. All handlers share one database context and
 * report through WriteLine.
 */
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.EF;
using Dorrira.AI.EF.Models;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using ZaldaRo.Dorrira;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dorrira.NET48.Keyboard.GUI.AI
{
    /// <summary>
    /// Interaction logic for VariableWindow.xaml
    /// </summary>
    public partial class VariableWindow : Window
    {
        public PromptTemplate? Model { get; set; }
        public event EventHandler<MessageArgs>? VariableChanged;
        /// <summary>
        /// This collection is replaced on load, and the grid is bound to whichever instance was
        /// current at that moment.
        /// </summary>
        public ObservableCollection<TemplateVariable> VariableModels { get; set; } = [];
        /// <summary>
        /// The value is backed by the rich text box rather than a field, so reading it returns
        /// whatever the box currently holds.
        /// </summary>
        public string GeneratedPrompt
        {
            get => richTemplate.GetText();
            set { richTemplate.AddText(value); }
        }

        public string Command { get; set; } = "view";

        /// <summary>
        /// Every handler shares this one context from the publisher, so the entities it tracks live
        /// as long as the window.
        /// </summary>
        private readonly BookDbContext db = Setup.Instance.GetPublisher().Db;

        public VariableWindow(PromptTemplate? model = null)
        {
            Model = model;
            InitializeComponent();
        }
        public void WriteLine(string? line)
        {
            txtStatus.Text = line ?? "";
            // Listeners receive the window title as the name and the raw line, which may be null.
            VariableChanged?.Invoke(this, new MessageArgs { Name = this.Title, Message = line });
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            NameValueCollection nameValues = new();
            // NameValueCollection joins duplicate names, so two rows named x with texts a and b
            // give x the value a,b.
            VariableModels.ToList().ForEach(m => nameValues.Add(m.Name, m.Text));
            string prompt = nameValues.RenderTemplate(Model?.TemplateText ?? "");
            GeneratedPrompt = prompt;
            // Setting DialogResult closes a window opened with ShowDialog.
            this.DialogResult = true;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (Model == null) return;
            var existings = db.TemplateVariables.Where(x => x.TemplateID == this.Model.ID).ToList<TemplateVariable>();
            foreach (var item in existings)
            {
                // The variables are marked first and the template last, and a single SaveChanges
                // then applies all the deletions together.
                db.Entry(item).State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
            }

            var existing = db.Templates.Where(x => x.ID == this.Model.ID).FirstOrDefault();
            if (existing != null)
                db.Entry(existing).State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
            db.SaveChanges();
            WriteLine("The templated options is deleted.");
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var model in VariableModels)
                {
                    // Rows are matched on TemplateID and Name, so a renamed variable is inserted
                    // as a new row instead of updating its old one.
                    var existing = db.TemplateVariables.Where(x => x.TemplateID == model.TemplateID && x.Name == model.Name).FirstOrDefault();
                    if (existing == default)
                    {
                        db.TemplateVariables.Add(model);
                        // Saving after each row means that rows before a failing one stay saved;
                        // the catch below only reports the error.
                        db.SaveChanges();
                    }
                    else
                    {
                        existing.Text = model.Text;
                        existing.TemplateID = model.TemplateID;
                        existing.UpdatedTime = DateTime.Now;

                        db.TemplateVariables.Update(existing);
                        db.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLine("Error in creating the templates. " + ex.Message);
            }
        }

        private void lvTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Model != null && Model.ID != 0)
            {
                // Only a template with a nonzero ID is loaded; a null or new model leaves the grid
                // empty.
                var variables = db.TemplateVariables.Where(x => x.TemplateID == Model.ID).ToList();
                if (variables.Count > 0)
                {
                    this.VariableModels = new ObservableCollection<TemplateVariable>(variables);
                    lvTemplates.ItemsSource = this.VariableModels;
                }
                else
                {
                    // Parsed rows are built in memory with DataType string and reach the database
                    // only when Save is clicked.
                    NameValueCollection collections = Model.TemplateText.ParseTemplate();
                    variables = [];
                    foreach (var item in collections.AllKeys)
                    {
                        variables.Add(new TemplateVariable { TemplateID = Model.ID, DataType = "string", Name = item, Text = collections[item] });
                    }
                    this.VariableModels = new ObservableCollection<TemplateVariable>(variables);
                    lvTemplates.ItemsSource = this.VariableModels;
                }
                this.richTemplate.AppendText(Model.TemplateText);
                this.txtCategory.Text = Model.Description;
                this.txtName.Text = Model.Name;
                this.txtUser.Text = Model.User;
                this.txtModelTemplate.Text = Model.TemplateText;
                this.txtCategory.Text = Model.Description;

            }
        }
    }
}
