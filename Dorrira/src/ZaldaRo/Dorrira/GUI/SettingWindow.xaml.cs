/*
 * Dialog that, on Save, sets fixed hotkeys (F6 for the main window, F8 for the suggest window) and
 * closes with true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for SettingWindow.xaml
    /// </summary>
    public partial class SettingWindow : Window
    {
        /// <summary>
        /// Holds the default Keys value until Save is clicked.
        /// </summary>
        public System.Windows.Forms.Keys MainWindowHotKey { get; set; }
        public System.Windows.Forms.Keys SuggestWindowHotKey { get; set; }

        public SettingWindow()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
           MainWindowHotKey =  System.Windows.Forms.Keys.F6;
           SuggestWindowHotKey= System.Windows.Forms.Keys.F8;
            DialogResult = true;
            this.Hide();
        }
    }
}
