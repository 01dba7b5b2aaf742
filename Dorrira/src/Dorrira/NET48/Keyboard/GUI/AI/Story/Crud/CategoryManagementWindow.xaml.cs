/*
 * Lets the user browse, edit, create and delete categories, following the same pattern as the book
 * window. Unlike that window, this one takes its own publisher from Setup.Instance.GetPublisher on
 * load and on reload, and keeps it in a private field. The model field holds the category on
 * screen, SetModel and GetModel copy it to and from the text boxes, and navigation steps by ID.
 * CheckModel enables Save only while model is set. Unload closes the stored publisher.
 */
using System.Linq;
using System.Windows;

using ZaldaRo.Dorrira;

using Dorrira.AI.EF.Models;

using Microsoft.EntityFrameworkCore;

using XZen.Core.Data;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud
{
    /// <summary>
    /// Interaction logic for CategoryManagementWindow.xaml
    /// </summary>
    public partial class CategoryManagementWindow : Window
    {
        /// <summary>
        /// Assigned only in Window_Loaded and btnReload_Click, so every other handler relies on the
        /// window having loaded first.
        /// </summary>
        private Dorrira.AI.Writer.BookWriterManager publisher;
        /// <summary>
        /// The category currently shown. Null keeps Save disabled.
        /// </summary>
        private Category model;
        public CategoryManagementWindow()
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
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            publisher = Setup.Instance.GetPublisher();
            model = publisher.Db.Categories.FirstOrDefault();
            SetModel(model);
            CheckModel();
        }

        /// <summary>
        /// The parameter shadows the field, so the text boxes are filled from the argument only.
        /// ParentID is displayed through ToString.
        /// </summary>
        public void SetModel(Category model)
        {
            if (model == null)
            {
                CheckModel();
            }
            else
            {
                txtItemID.Text = model.ID.ToString();
                txtItemName.Text = model.Name;
                txtItemCreatedTime.Text = model.CreatedTime.ToString();
                txtItemText.Text = model.Description;
                txtItemParentID.Text = model.ParentID.ToString();
                txtItemTags.Text = model.Tags;
                CheckModel();
            }
        }
        /// <summary>
        /// ParentID is parsed back from text with the ToLong extension. No CreatedTime is assigned
        /// here, even when create is true.
        /// </summary>
        public Category GetModel(bool create = false)
        {
            if (create)
            {
                model = new Category();
            }
            model.Name = txtItemName.Text;
            model.Description = txtItemText.Text;
            model.ParentID = txtItemParentID.Text.ToLong();
            model.Tags = txtItemTags.Text;
            model.UpdatedTime = System.DateTime.Now;
            return model;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;
            // Moves to the smallest ID above the current one. From 4 among 2, 4 and 6 it moves to
            // 6.
            var category = publisher.Db.Categories.Where(x => x.ID > model.ID).OrderBy(x => x.ID).FirstOrDefault();
            if (category == null) return;
            model = category;
            SetModel(model);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (model == null) return;
            // The largest ID below the current one is the last element of the ascending list. From
            // 4 it moves to 2.
            var category = publisher.Db.Categories.Where(x => x.ID < model.ID).OrderBy(x => x.ID).LastOrDefault();
            if (category == null) return;
            model = category;
            SetModel(model);
        }

        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            // Takes the first row returned, without ordering by ID.
            var category = publisher.Db.Categories.FirstOrDefault();
            if (category == null) return;
            model = category;
            SetModel(model);
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            var category = publisher.Db.Categories.OrderBy(x => x.ID).LastOrDefault();
            if (category == null) return;
            model = category;
            SetModel(model);
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the field disables Save, while a default Category fills the boxes for a new
            // entry through Create.
            model = null;
            Category category = new Category();
            SetModel(category);
            CheckModel();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var category = GetModel(false);
                // GetModel has already copied the form onto model, and marking it Modified makes
                // SaveChanges write the row.
                publisher.Db.Entry(model).State = EntityState.Modified;
                publisher.Db.SaveChanges();
                WriteLine("Model Updated.");
                model = category;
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
                // Once saved, the new category becomes model, so Save then targets it.
                var category = GetModel(true);
                publisher.Db.Categories.Add(category);
                publisher.Db.SaveChanges();
                WriteLine("Model Created.");
                model = category;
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
                // After removal, model still holds the deleted ID, and the following query moves
                // to the next higher one. Deleting 4 from 2, 4 and 6 shows 6. Deleting the highest
                // ID leaves model null and disables Save.
                publisher.Db.Categories.Remove(model);
                publisher.Db.SaveChanges();
                WriteLine("Model Removed.");
                var category = publisher.Db.Categories.Where(x => x.ID > model.ID).OrderBy(x => x.ID).FirstOrDefault();
                model = category;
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
            // Replaces the field with a publisher from Setup, then shows the first category it
            // returns.
            publisher = Setup.Instance.GetPublisher();
            model = publisher.Db.Categories.FirstOrDefault();
            SetModel(model);
            CheckModel();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closes the publisher held in the field, which is the one set during load or the last
            // reload.
            publisher.Close();
        }
    }
}
