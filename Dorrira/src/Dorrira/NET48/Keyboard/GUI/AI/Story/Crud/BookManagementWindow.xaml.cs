/*
 * Lets the user browse, edit, create and delete book records in the database context reached
 * through PublishConfig.Publisher.Db. Model holds the book on screen: SetModel copies its fields
 * into the text boxes, and GetModel copies the boxes back onto Model, or onto a new instance,
 * before a save or create. The navigation buttons query Books by ID to move to the first, last,
 * next or previous record, and each handler that changes the record calls SetModel so the form
 * follows Model. CheckModel enables Save only while Model is set. On load, a missing Model is
 * filled with the first book, and on unload the publisher is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using ZaldaRo;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.EF.Models;
using Dorrira.AI.Writer;
using XZen.Core.Data;

namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud
{
    /// <summary>
    /// Interaction logic for BookManagementWindow.xaml
    /// </summary>
    public partial class BookManagementWindow : Window
    {
        /// <summary>
        /// The book currently shown and edited. Null means nothing is loaded or a fresh entry is in
        /// progress, and that keeps Save disabled.
        /// </summary>
        public BookModel Model { get; set; } = null;
        /// <summary>
        /// Supplies the publisher whose Db serves every query and save here. Window_Loaded queries
        /// and shows nothing while its Publisher is null.
        /// </summary>
        public BookGenerationConfig PublishConfig { get; set; } = new BookGenerationConfig();
        public bool NextPreviousEnabled { get; set; } = true;

        
        public BookManagementWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both properties are set before the window loads, so Window_Loaded shows the book passed
        /// in rather than fetching the first one.
        /// </summary>
        public BookManagementWindow(BookGenerationConfig config,  BookModel m_model=null)
        {
            PublishConfig = config;
            Model = m_model;
            InitializeComponent();
        }

        /// <summary>
        /// Save marks Model itself as modified, so it is enabled only while Model is non-null.
        /// Create is not affected.
        /// </summary>
        public void CheckModel()
        {
            if (Model == null)
            {
                btnSave.IsEnabled = false;
            }
            else
            {
                btnSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// Replaces the status text rather than appending to it, so only the latest message or
        /// exception is visible.
        /// </summary>
        public void WriteLine(string text)
        {
            txtStatus.Text = text;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (PublishConfig.Publisher != null)
            {
                if(Model == null)
                {
                    Model = PublishConfig.Publisher.Db.Books.FirstOrDefault();
                }
                SetModel(Model);
                CheckModel();
            }
        }

        /// <summary>
        /// A null model leaves the text boxes holding whatever they showed before and only
        /// refreshes Save. ID and CreatedTime are shown here, but GetModel never reads them back.
        /// </summary>
        public void SetModel(BookModel model)
        {
            if (model == null)
            {
                CheckModel();
            }
            else
            {
                txtItemID.Text = model.ID.ToString();
                txtItemName.Text = model.Name;
                txtItemUser.Text = model.User;
                txtItemLanguage.Text = model.Language;
                txtItemDesciption.Text = model.Description;
                txtItemText.Text = model.Outline;
                txtItemSummary.Text = model.Summary;
                txtItemTitle.Text = model.Title;
                txtBookType.Text = model.BookType;
                txtItemPrompt.Text = model.PromptText;
                txtItemCreatedTime.Text = model.CreatedTime.ToString();
                CheckModel();
            }
        }
        /// <summary>
        /// With create true, a new BookModel replaces Model and receives CreatedTime. Otherwise the
        /// current Model is overwritten in place, so it must be non-null. UpdatedTime is stamped in
        /// both cases.
        /// </summary>
        public BookModel GetModel(bool create=false)
        {
            if (create)
            {
                Model = new BookModel();
            }
            Model.Name = txtItemName.Text;
            Model.User = txtItemUser.Text;
            Model.Language = txtItemLanguage.Text;
            Model.Description = txtItemDesciption.Text;
            Model.Summary = txtItemSummary.Text;
            Model.Title = txtItemTitle.Text;
            if (create) Model.CreatedTime = DateTime.Now;
            Model.Outline = txtItemText.Text;
            Model.BookType = txtBookType.Text;
            Model.PromptText = txtItemPrompt.Text;
            Model.UpdatedTime = DateTime.Now;
            return Model;
        }

        /// <summary>
        /// Picks the smallest ID greater than the current one. With IDs 3, 7 and 9 and the current
        /// book at 7, it moves to 9. At 9 the query is empty and nothing changes.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (Model == null) return;
            try
            {
                var book = PublishConfig.Publisher.Db.Books.Where(x => x.ID>Model.ID).OrderBy(x => x.ID).FirstOrDefault();
                if (book == null) return;
                Model = book;
                SetModel(Model);
            }
            catch(Exception ex)
            {
                WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Sorts the books below the current ID in ascending order and takes the last one, which is
        /// the largest smaller ID. From 7 among 3, 7 and 9 it moves to 3.
        /// </summary>
        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (Model == null) return;
            try
            {
                var book = PublishConfig.Publisher.Db.Books.Where(x => x.ID < Model.ID).OrderBy(x => x.ID).LastOrDefault();
                if (book == null) return;
                Model = book;
                SetModel(Model);
            }
            catch (Exception ex)
            {
                WriteLine(ex.ToString());
            }
        }

        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // No ordering is applied here, so the first book is whichever row the query
                // returns first.
                var book = PublishConfig.Publisher.Db.Books.FirstOrDefault();
                if (book == null) return;
                Model = book;
                SetModel(Model);
            }
            catch (Exception ex)
            {
                WriteLine(ex.ToString());
            }
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ascending order by ID makes the last element the book with the highest ID.
                var book = PublishConfig.Publisher.Db.Books.OrderBy(x => x.ID).LastOrDefault();
                if (book == null) return;
                Model = book;
                SetModel(Model);
            }
            catch (Exception ex)
            {
                WriteLine(ex.ToString());
            }
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing Model disables Save, so the blank form can only be stored through
                // Create. The new BookModel supplies the default values that fill the boxes.
                Model = null;
                BookModel book = new BookModel();
                SetModel(book);
                CheckModel();
            }
            catch (Exception ex)
            {
                WriteLine(ex.ToString());
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The form values are written onto the tracked Model, and the entry is then marked
                // Modified so SaveChanges updates the row. Failures show only the exception
                // message.
                var book = GetModel(false);
                PublishConfig.Publisher.Db.Entry(Model).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                PublishConfig.Publisher.Db.SaveChanges();
                WriteLine("Model Updated.");
                Model = book;
                CheckModel();
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds a new book from the form. After SaveChanges it becomes Model, so later
                // Save clicks update this record.
                var book = GetModel(true);
                PublishConfig.Publisher.Db.Books.Add(book);
                PublishConfig.Publisher.Db.SaveChanges();
                WriteLine("Model Created.");
                Model = book;
                CheckModel();
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (Model == null)
                return;
            try
            {
                // The chapters whose BookID matches are deleted and saved first. Only after that
                // is the book deleted in a second SaveChanges.
                List<ChapterModel> chapters = PublishConfig.Publisher.Db.Chapters.Where(x => x.BookID == Model.ID).ToList();
                foreach(var c in chapters)
                {
                    PublishConfig.Publisher.Db.Entry(c).State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
                }
                PublishConfig.Publisher.Db.SaveChanges();
                PublishConfig.Publisher.Db.Entry(Model).State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
                PublishConfig.Publisher.Db.SaveChanges();
                WriteLine("Model Removed.");
                // Moves to the book with the highest remaining ID. If no books remain, Model
                // becomes null, Save is disabled and the boxes keep the deleted book's values.
                var book = PublishConfig.Publisher.Db.Books.OrderBy(x => x.ID).LastOrDefault();
                Model = book;
                SetModel(Model);
                CheckModel();
            }
            catch (Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            // Closing and reopening the publisher before the query makes the form show the first
            // book from a new Open.
            PublishConfig.Publisher.Close();
            PublishConfig.Publisher.Open();
            Model = PublishConfig.Publisher.Db.Books.FirstOrDefault();
            SetModel(Model);
            CheckModel();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // The null-conditional covers a window whose config has no publisher.
            PublishConfig.Publisher?.Close();
        }
    }
}
