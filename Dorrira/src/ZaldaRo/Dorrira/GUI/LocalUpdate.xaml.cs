/*
 * Copies a folder the user picks into the repository folder of a DiskDb rooted at the process's
 * current directory. The source path is kept in txtSourceFolder. It starts as the Desktop and
 * changes only when the user confirms the folder browser. Update first initializes the database
 * folder and then copies. Any exception is written only to debug output, so a failed update shows
 * the user no message.
 */
using Dorrira.NET48.Keyboard.Config.UIExtn;
using ZaldaRo.Word.IO;
using System;
using System.Diagnostics;
using System.Windows;

namespace ZaldaRo.Dorrira.GUI
{
    public partial class LocalUpdate : Window
    {
        public LocalUpdate()
        {
            this.InitializeComponent();
            txtSourceFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        private void browseSource_Click(object sender, RoutedEventArgs e)
        {
                    // Create a folder browser dialog to select the source folder.
            using (var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // RootFolder sets the top of the browser tree, so only folders under the user's
                // profile can be picked.
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.UserProfile;
                var result = folderBrowserDialog.ShowDialog();

                // If the user selects a folder, update the text box with the selected path.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    txtSourceFolder.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.UpdateRepoFolder();
                // Reached only when UpdateRepoFolder returns without throwing; the text is fixed
                // and does not depend on what was copied.
                MessageBox.Show("Folder initiated, have not found any data file.");
            }
            catch( Exception ex)
            {
                Debug.WriteLine("Error in update :" + ex.Message);
            }
        }

        private void WriteLine(string line)
        {
            // Invoke the update safely on the UI thread using a delegate
            this.Dispatcher.Invoke(() =>
            {
                txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
            });

        }
        public void UpdateRepoFolder()
        {
            // The database location comes from the current directory rather than the executable's
            // folder, so it depends on how the process was started.
            var db = new DiskDb(Environment.CurrentDirectory);
            // The folder is initialized before RepoRepository.RootDirectory is read as the copy
            // target.
            db.InitDbFolder("");

            XZen.Core.Security.FXCOPY.COPY(txtSourceFolder.Text, db.RepoRepository.RootDirectory);
        }
    }
}
