/*
 * Edits stored TemplateVariable rows one at a time, in the same way as the template window. The
 * field model is the record on screen. SetModel fills the text boxes from it, GetModel writes them
 * back, and CheckModel enables Save only when model is set. Navigation queries TemplateVariables
 * by CreatedTime, and Create, Save and Delete go through the publisher's Db and report the result
 * or exception text in txtStatus.
 */
using Dorrira.AI.EF.Models;
using ZaldaRo.Dorrira;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using XZen.Core.Data;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud
{
    /// <summary>
    /// Interaction logic for VariableManagementWindow.xaml
    /// </summary>
    public partial class VariableManagementWindow : Window
    {
        /// <summary>
        /// Fetched on load and on reload and closed on unload; all handlers reach the database
        /// through it.
        /// </summary>
        private Dorrira.AI.Writer.BookWriterManager publisher = null;
        /// <summary>
        /// Record bound to the form; null after btnFresh_Click or when the table is empty, keeping
        /// Save disabled.
        /// </summary>
        private TemplateVariable model = null;
        public VariableManagementWindow()
        {
            InitializeComponent();
        }
        public void CheckModel()
        {
            if (model == null)
            {
                btnSave.IsEnabled = false;
            }
            else
            {
                btnSave.IsEnabled = true;
            }
        }
        public void WriteLine(string text)
        {
            txtStatus.Text = text;
        }

        /// <summary>
        /// No lookup list is bound here; the owning template is entered as a number in
        /// txtItemTemplate.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            publisher = ZaldaRo.Dorrira.Setup.Instance.GetPublisher();
            model = publisher.Db.TemplateVariables.FirstOrDefault();
            SetModel(model);
            CheckModel();
        }

        /// <summary>
        /// CheckModel inspects the field, not this shadowing parameter; passing null leaves the
        /// text boxes unchanged.
        /// </summary>
        public void SetModel(TemplateVariable model)
        {
            if (model == null)
            {
                CheckModel();
                return;
            }
            else
            {
                txtItemID.Text = model.ID.ToString();
                txtItemName.Text = model.Name;
                txtItemCreatedTime.Text = model.CreatedTime.ToString();
                txtItemText.Text = model.Text;
                txtItemDataType.Text = model.DataType;
                txtItemTemplate.Text = model.TemplateID.ToString();
                CheckModel();
            }
        }

        /// <summary>
        /// TemplateID is parsed from txtItemTemplate with ToLong; ID and CreatedTime are left
        /// untouched and only UpdatedTime is stamped. With create false the returned object is the
        /// field itself.
        /// </summary>
        public TemplateVariable GetModel(bool create = false)
        {
            if (create)
            {
                model = new TemplateVariable();
            }
            model.Name = txtItemName.Text;
            model.Text = txtItemText.Text;
            model.DataType = txtItemDataType.Text;
            model.TemplateID = txtItemTemplate.Text.ToLong();
            model.UpdatedTime = System.DateTime.Now;


            return model;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;

            // Earliest variable with a strictly later CreatedTime, so variables sharing the
            // current timestamp are passed over.
            var item = publisher.Db.TemplateVariables.Where(x => x.CreatedTime > model.CreatedTime).OrderBy(x => x.CreatedTime).FirstOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;

            // Latest earlier variable, taken as the last row of the ascending order.
            var item = publisher.Db.TemplateVariables.Where(x => x.CreatedTime < model.CreatedTime).OrderBy(x => x.CreatedTime).LastOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            // Unordered, so this returns whichever row the query yields first rather than the
            // oldest by CreatedTime.
            var item = publisher.Db.TemplateVariables.FirstOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            var item = publisher.Db.TemplateVariables.OrderBy(x => x.CreatedTime).LastOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            // Shows a new variable's values with model cleared, so only Create can store the
            // entry.
            model = null;
            TemplateVariable item = new TemplateVariable();
            SetModel(item);
            CheckModel();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TemplateVariable item = GetModel(false);

                // item is the same object as model here, so marking model Modified saves the
                // form's values; a null model throws inside GetModel and the message is shown.
                publisher.Db.Entry(model).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                publisher.Db.SaveChanges();
                WriteLine("Model Updated.");
                model = item;
                CheckModel();
            }
            catch (System.Exception ex)
            {
                WriteLine(ex.Message);
            }

        }

        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TemplateVariable item = GetModel(true);

                publisher.Db.TemplateVariables.Add(item);
                publisher.Db.SaveChanges();
                WriteLine("Model Created.");
                model = item;
                CheckModel();
            }
            catch (System.Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;
            try
            {
                publisher.Db.TemplateVariables.Remove(model);
                publisher.Db.SaveChanges();
                WriteLine("Model Removed.");
                // Moves to the variable created after the removed one; with none, model is null
                // and Save is disabled.
                var item = publisher.Db.TemplateVariables.Where(x => x.CreatedTime > model.CreatedTime).OrderBy(x => x.CreatedTime).FirstOrDefault();
                this.model = item;
                SetModel(model);
                CheckModel();
            }
            catch (System.Exception ex)
            {
                WriteLine(ex.Message);
            }
        }
        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the publisher and returns to the first variable, discarding unsaved edits.
            publisher = ZaldaRo.Dorrira.Setup.Instance.GetPublisher();
            model = publisher.Db.TemplateVariables.FirstOrDefault();
            SetModel(model);
            CheckModel();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Releases the publisher held for the window's lifetime.
            publisher.Close();
        }

    }
}
