/*
 * Edits stored PromptTemplate rows one at a time in a WPF form, using the database context of the
 * publisher fetched from Setup. The field model holds the record on screen. SetModel copies it
 * into the controls, GetModel copies the controls back into it or into a new object, and
 * CheckModel enables Save only while model is non-null. Navigation buttons replace model by
 * querying Templates by CreatedTime, and Create, Save and Delete write through the same context
 * and show the outcome or exception message in txtStatus.
 */
using ZaldaRo.Dorrira;
using Dorrira.AI.EF.Models;
using System.Windows;
using System.Windows.Controls;
using XZen.Core.Data;
using System.Linq;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud
{
    /// <summary>
    /// Interaction logic for TemplateManagementWindow.xaml
    /// </summary>
    public partial class TemplateManagementWindow : Window
    {
        /// <summary>
        /// Assigned in Window_Loaded and btnReload_Click and closed in Window_Unloaded; every
        /// button handler reads Db through it.
        /// </summary>
        private Dorrira.AI.Writer.BookWriterManager publisher = null;
        /// <summary>
        /// The record bound to the form; null after btnFresh_Click or when the table is empty,
        /// which disables Save.
        /// </summary>
        private PromptTemplate model = null;
        public TemplateManagementWindow()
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
        /// Categories are bound with ID as the selected value so SetModel can select the combo
        /// entry directly from CategoryID.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            publisher = ZaldaRo.Dorrira.Setup.Instance.GetPublisher();
            txtItemCategory.ItemsSource = publisher.Db.Categories.ToList();
            txtItemCategory.DisplayMemberPath = "Name";
            txtItemCategory.SelectedValuePath = "ID";
            model = publisher.Db.Templates.FirstOrDefault();
            SetModel(model);
            CheckModel();
        }

        /// <summary>
        /// The parameter shadows the field, so CheckModel still tests the field; on null the
        /// controls keep their previous contents.
        /// </summary>
        public void SetModel(PromptTemplate model)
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
                txtItemText.Text = model.TemplateText;
                txtItemUser.Text = model.User;
                txtItemLanguage.Text = model.LanguageCode;
                txtItemPurpose.Text = model.Description;
                txtItemCreatedTime.Text = model.CreatedTime.ToString();
                txtItemCategoryID.Text = model.CategoryID.ToString();
                txtItemCategory.SelectedValue = model.CategoryID;
                CheckModel();
            }
        }

        /// <summary>
        /// With create false this writes into and returns the field itself; with true it first
        /// replaces the field. ID and CreatedTime are never read from the form, and CategoryID
        /// comes from txtItemCategoryID, which the combo's SelectionChanged handler fills.
        /// </summary>
        public PromptTemplate GetModel(bool create = false)
        {
            if (create)
            {
                model = new PromptTemplate();
            }
            model.Name = txtItemName.Text;
            model.TemplateText = txtItemText.Text;
            model.User = txtItemUser.Text;
            model.LanguageCode = txtItemLanguage.Text;
            model.Description = txtItemPurpose.Text;
            model.CategoryID = txtItemCategoryID.Text.ToLong();
            model.UpdatedTime = System.DateTime.Now;
            return model;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;

            // Earliest record with a strictly later CreatedTime: with times 10, 10, 20, stepping
            // from either 10 lands on 20, so records sharing a timestamp are skipped.
            var item = publisher.Db.Templates.Where(x => x.CreatedTime > model.CreatedTime).OrderBy(x => x.CreatedTime).FirstOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;

            // The latest record with an earlier CreatedTime, found by ascending order followed by
            // LastOrDefault.
            var item = publisher.Db.Templates.Where(x => x.CreatedTime < model.CreatedTime).OrderBy(x => x.CreatedTime).LastOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            // No ordering is applied here, unlike btnLast_Click, so this is whichever row the
            // query yields first.
            var item = publisher.Db.Templates.FirstOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            var item = publisher.Db.Templates.OrderBy(x => x.CreatedTime).LastOrDefault();
            if (item == null) return;
            this.model = item;
            SetModel(model);
        }

        /// <summary>
        /// Clears model so Save is disabled and shows a new object's values; only Create can store
        /// what is typed next.
        /// </summary>
        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            model = null;
            PromptTemplate item = new PromptTemplate();
            SetModel(item);
            CheckModel();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PromptTemplate item = GetModel(false);

                // GetModel(false) already wrote the form into model, so item and model are the
                // same object; marking it Modified makes SaveChanges update it. A null model makes
                // GetModel throw, and the catch shows the message.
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
                PromptTemplate item = GetModel(true);

                publisher.Db.Templates.Add(item);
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
                publisher.Db.Templates.Remove(model);
                publisher.Db.SaveChanges();
                WriteLine("Model Removed.");
                // The removed object still holds its CreatedTime, which is used to move to the
                // following record; if none exists, model becomes null, Save is disabled and the
                // old text stays visible.
                var item = publisher.Db.Templates.Where(x => x.CreatedTime > model.CreatedTime).OrderBy(x => x.CreatedTime).FirstOrDefault();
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
            // Takes a new publisher and shows the first template again, dropping unsaved form
            // edits.
            publisher = ZaldaRo.Dorrira.Setup.Instance.GetPublisher();
            model = publisher.Db.Templates.FirstOrDefault();
            SetModel(model);
            CheckModel();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            publisher.Close();
        }

        private void txtItemCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the ID box in step with the combo; with no selection the box becomes empty
            // text.
            txtItemCategoryID.Text = txtItemCategory.SelectedValue?.ToString();
        }
    }
}
