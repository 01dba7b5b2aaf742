/*
 * Lists the available releases and installs one by downloading its archive and extracting it into
 * the document repository of a DiskDb located by the CorpusLocation setting. The release list
 * comes from UpdateAvailable. It is fetched when the window loads and again on Get Updates, and it
 * is bound to the listUpdates grid. Pressing the left mouse button on a row takes that row's
 * ReleaseData, downloads the file at its UpdateLink to a local path and extracts every entry under
 * the repository root. Entries that resolve outside that root are refused. Errors during fetching
 * or installing are shown in a message box.
 */
using ZaldaRo.Dorrira.Config;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.ConstrainedExecution;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using ZaldaRo.Word.Config.Reader;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.IO;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using System.Net.Http.Headers;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for OnlineUpdate.xaml
    /// </summary>
    public partial class OnlineUpdate : Window
    {
        /// <summary>
        /// Created and initialized in the constructor, so the install target is fixed for the life
        /// of the window.
        /// </summary>
        DiskDb db = null;
        private ConfigOption _config = null;
        UpdateAvailable updater = new UpdateAvailable();
        public OnlineUpdate(ConfigOption option)
        {
            _config = option;
            this.InitializeComponent();
            this.db = new DiskDb(option.GetSetting("CorpusLocation"));
            this.db.InitDbFolder("");
        }


        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs before the row processes the mouse-down. The pattern match makes it act only when
        /// the sender is a DataGridRow.
        /// </summary>
        private async void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Get the item that was clicked
            try
            {
                if (sender is DataGridRow item)
                {
                    // This is a direct cast, so a row item that is not ReleaseData throws
                    // InvalidCastException, which the catch reports as a failure.
                    ReleaseData model = (ReleaseData)item.Item;
                    if (model != null)
                    {
                        string url = model.UpdateLink;
                        string filename = await updater.DownloadFileFromGoogleDrive(url);
    
                        // The downloaded file stays open until the using block ends, and that
                        // includes the time the success message is on screen.
                        using (System.IO.Stream io = File.OpenRead(filename))
                        {
                            ZipArchive archive = new ZipArchive(io);
                            ExtractArchive(archive, db.DocumentRepository.RootDirectory);
                            MessageBox.Show("Update success:");
                        }
                    }
                }
            }
            catch( Exception ex)
            {
                MessageBox.Show("Upload Failed." + ex.Message);
            }
        }



        /// <summary>
        /// Extracts every entry and overwrites existing files. The whole run stops with an
        /// IOException at the first entry whose resolved path lies outside destinationDirectory;
        /// entries written before that point remain on disk.
        /// </summary>
        private static void ExtractArchive(ZipArchive archive, string destinationDirectory)
        {
            string root = Path.GetFullPath(Directory.CreateDirectory(destinationDirectory).FullName);
            // The trailing separator is needed for the prefix test. Without it, a root of C:\data
            // would also accept C:\data2\x because the plain string starts with C:\data.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                root += Path.DirectorySeparatorChar;

            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                // GetFullPath resolves .. segments, so an entry named ../x.txt resolves to the
                // parent of root and fails the StartsWith check. The check ignores case, to suit
                // Windows paths.
                string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    throw new IOException("Archive entry lies outside the target directory: " + entry.FullName);

                // A name ending in a separator, such as docs/, marks a directory entry. Its file
                // name is empty, so only the folder is created.
                if (Path.GetFileName(target).Length == 0)
                {
                    Directory.CreateDirectory(target);
                    continue;
                }

                // Parent folders are created here because an archive can list files without
                // separate directory entries for them.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                entry.ExtractToFile(target, true);
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the nearest DataGridCell or column
        /// header. For a cell, it keeps going up to the DataGridRow and looks up that row's index.
        /// </summary>
        private void DataGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            /* 
             * EXAMINE WHERE THE RIGHT CLICK WAS PERFORMED
             */

            // Get the element where the mouse was right clicked
            DependencyObject source = (DependencyObject)e.OriginalSource;

            // DEPENDING ON WHERE YOU RIGHT CLICKED, DETERMINE THE CELL AND ROW.
            while (source != null && !(source is DataGridCell) && !(source is System.Windows.Controls.Primitives.DataGridColumnHeader))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            // A click outside any cell or header walks past the root, where GetParent returns
            // null, and the method returns.
            if (source == null) return;

            if (source is System.Windows.Controls.Primitives.DataGridColumnHeader)
            {
                // Get the column header
                var columnHeader = source as System.Windows.Controls.Primitives.DataGridColumnHeader;
            }
            if (source is DataGridCell)
            {
                // Get the column
                var columnHeader = source as DataGridCell;
            }

            if (source is DataGridCell)
            {
                // HERE YOU KNOW THAT THE SOURCE IS A DataGridCell 

                DataGridCell rightClickedCell = source as DataGridCell;

                // SEARCH UP THE VISUAL TREE UNTIL YOU GET TO THE Row

                while (source != null && !(source is DataGridRow))
                {
                    source = VisualTreeHelper.GetParent(source);
                }
                DataGridRow rightClickedRow = source as DataGridRow;

                int rowIndex = FindRowIndex(rightClickedRow);
            }
        }

        private int FindRowIndex(DataGridRow row)
        {
            DataGrid dataGrid = ItemsControl.ItemsControlFromItemContainer(row) as DataGrid;
            // The position of the row's item in the grid's items, or -1 when the row is not one of
            // that grid's containers.
            int index = dataGrid.ItemContainerGenerator.IndexFromContainer(row);
            return index;
        }

        /// <summary>
        /// Gets the value a bound column shows for a row. It takes the binding's path as a property
        /// name and reads that property from the row item through TypeDescriptor. Only a single
        /// property name resolves; a dotted path such as Info.Name matches no descriptor.
        /// </summary>
        private System.Object ExtractBoundValue(DataGridRow row, DataGridCell cell)
        {
            DataGridBoundColumn dataGridBoundColumn =
                cell.Column as DataGridBoundColumn;

            System.Windows.Data.Binding binding =
                dataGridBoundColumn.Binding as System.Windows.Data.Binding;

            string boundPropertyName = binding.Path.Path;

            object item = row.Item;

            PropertyDescriptorCollection propertyDescriptorCollection =
                TypeDescriptor.GetProperties(item);

            PropertyDescriptor propertyDescriptor =
                propertyDescriptorCollection[boundPropertyName];

            object value = propertyDescriptor.GetValue(item);

            return value;
        }

        private async void GetUpdates_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Assigning ItemsSource replaces the whole bound list; nothing is merged with the
                // previous results.
                this.listUpdates.ItemsSource = await updater.GetAvailableUpdatesList();
            }
            catch( Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Hiding keeps this instance and its DiskDb alive, so the same window can be shown
            // again.
            Hide();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.listUpdates.ItemsSource = await updater.GetAvailableUpdatesList();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
