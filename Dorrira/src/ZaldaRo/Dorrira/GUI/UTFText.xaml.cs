/*
 * Turns HTML character references in the source box, such as &amp;lt; or numeric entities, into
 * the plain characters they denote, shown in the target box.
 */
using System.Net;
using System.Windows;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for UTFText.xaml
    /// </summary>
    public partial class UTFText : Window
    {
        public UTFText()
        {
            InitializeComponent();
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            targetText.Text = WebUtility.HtmlDecode(sourceText.Text);
        }

    }
}
