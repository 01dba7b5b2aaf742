/*
 * Edits a PoetryBuildConfig in a dialog. Set loads a model's values into the controls and keeps it
 * as the window's config. OK copies the control values back into that config and returns true.
 * Cancel returns false and writes nothing. Callers read Config afterwards.
 */
using ZaldaRo.ML.Builder;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using XZen.Core.Data;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for TextOption.xaml
    /// </summary>
    public partial class TextOption : Window
    {
        public PoetryBuildConfig Config { get => config; set => config = value; }

        private PoetryBuildConfig config = new PoetryBuildConfig();
         public TextOption()
        {
            InitializeComponent();
            // Items are the RhymeScheme names in lower case, so a scheme string only shows as
            // selected when it equals one of them.
            cmbRhymeScheme.ItemsSource = System.Enum.GetNames(typeof(RhymeScheme)).Select(name => name.ToLower()).ToList();
        }
         public void Set(PoetryBuildConfig model)
        {
            config = model;
            txtAksharCount.Text = model.AksharCount.ToString();
            txtLineCount.Text = model.LineCount.ToString();
            // Selects by string equality with the item list; a value with no matching lower-cased
            // name leaves the combo box unselected.
            cmbRhymeScheme.SelectedValue = model.RhymeSheme;
            txtSeedText.Text = model.SeedText;
            chkOddEven.IsChecked = model.OddEvenEnabled;
            txtBrittoScheme.Text = model.BrittoScheme;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            config.AksharCount =txtAksharCount.Text.ToInt();
            config.LineCount = txtLineCount.Text.ToInt();
            config.RhymeSheme =cmbRhymeScheme.SelectionBoxItem.ToString();
            config.SeedText = txtSeedText.Text;
            // An indeterminate checkbox state (null) is saved as false.
            config.OddEvenEnabled = chkOddEven.IsChecked.GetValueOrDefault();
            config.BrittoScheme = txtBrittoScheme.Text;

            DialogResult = true;
            this.Hide();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
         // An empty seed text on the config is replaced by whatever default a fresh
         // PoetryBuildConfig carries.
         if(string.IsNullOrEmpty(config.SeedText))
            {
                config.SeedText = new PoetryBuildConfig().SeedText;
            }
        }
    }
}
