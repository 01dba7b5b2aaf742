/*
 * Modal dialog that collects a category and a template name from two text boxes and hands them
 * back to the caller through the Category and TemplateName properties.
 */
using System.Windows;



namespace Dorrira.NET48.Keyboard.GUI.AI.Story
{
    /// <summary>
    /// Interaction logic for CategoryOptionWindow.xaml
    /// </summary>
    public partial class CategoryOptionWindow : Window
    {
        public string Category { get; set; }
        public string TemplateName { get; set; }

        public CategoryOptionWindow()
        {
            InitializeComponent();
        }



        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The properties are filled only on Save, so after Cancel they keep whatever values
            // they held before the dialog opened.
            Category = txtCategory.Text;
            TemplateName = txtName.Text;
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return true, and WPF throws if the window was not opened that way.
            this.DialogResult = true;

        }



        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, which the caller
            // treats as cancelled.
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }



        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
