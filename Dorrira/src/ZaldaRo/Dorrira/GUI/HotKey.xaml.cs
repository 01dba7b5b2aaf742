/*
 * Shows an empty window; its constructor only builds the controls declared in its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for HotKey.xaml
    /// </summary>
    public partial class HotKey : Window
    {
        public HotKey()
        {
            InitializeComponent();
        }
    }
}
