/*
 * Lists every prompt template in a grid, lets the user pick one, and saves edits or moves it into
 * the category supplied through GivenCategory. The publisher is fetched from the shared setup
 * instance on load, and Model starts as the first template. Selection changes overwrite the model
 * field, and Update, Update Category and Select all act on that field. Select confirms the dialog
 * and hides it, so a caller can read Model afterward.
 */
namespace Dorrira.NET48.Keyboard.GUI.AI.Story.Crud
{
    using Dorrira.AI.EF.Models;
    using Dorrira.AI.Writer;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for FindTemplateWindow.xaml
    /// </summary>
    public partial class FindTemplateWindow : Window
    {
        private BookWriterManager publisher;

        private PromptTemplate model = null;

        public PromptTemplate Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Category supplied by the caller. When it is set, the title names it and Update Category
        /// can assign templates to it.
        /// </summary>
        public Dorrira.AI.EF.Models.Category GivenCategory
        {
            get { return _givenCategory; }
            set { _givenCategory = value; }
        }

        private Dorrira.AI.EF.Models.Category _givenCategory = null;

        public FindTemplateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult tells a ShowDialog caller the choice was confirmed, and Model then
        /// holds the selected template.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Hide();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            var data = new ObservableCollection<PromptTemplate>();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.publisher = ZaldaRo.Dorrira.Setup.Instance.GetPublisher();
            Model = publisher.Db.Templates.FirstOrDefault();
            var data = new ObservableCollection<PromptTemplate>(publisher.Db.Templates.ToList());
            this.gridTemplate.ItemsSource = data;
            if (this.GivenCategory != null)
            {
                Title += " Editing for category: " + _givenCategory.Name + " ID= " + _givenCategory.ID;
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Yields rows only for items that currently have a generated container. Items whose rows
        /// are not realized by the grid are skipped.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as System.Collections.IEnumerable;
            if (null == itemsSource) yield return null;
            foreach (var item in itemsSource)
            {
                if (grid.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
                    yield return row;
            }
        }

        /// <summary>
        /// Scans every realized row, and the last selected one found replaces model. If no row is
        /// selected, the previous choice is kept.
        /// </summary>
        private void gridTemplate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var rows = GetDataGridRows(gridTemplate);
            foreach (var row in rows)
            {
                if (row.IsSelected)
                {
                    model = row.DataContext as PromptTemplate;
                }
            }
        }

        /// <summary>
        /// Marks the whole template Modified so edits made in the grid are written back. Failures
        /// are reported in the status line.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                publisher.Db.Entry(this.model).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                publisher.Db.SaveChanges();
                WriteLine("Model Updated.");
            }
            catch (System.Exception ex)
            {
                WriteLine(ex.Message);
            }
        }

        private void WriteLine(string v)
        {
            txtStatus.Text= v;
        }

        /// <summary>
        /// Does nothing without a given category. Otherwise it reassigns the current template's
        /// CategoryID and saves the entity.
        /// </summary>
        private void btnUpdateCategory_Click(object sender, RoutedEventArgs e)
        {
            if (this.GivenCategory != null)
            {
                this.Model.CategoryID = GivenCategory.ID;
                try
                {
                    publisher.Db.Entry(this.model).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                    publisher.Db.SaveChanges();
                    WriteLine("Model Updated.");
                }
                catch (System.Exception ex)
                {
                    WriteLine(ex.Message);
                }
            }
        }
    }
}
