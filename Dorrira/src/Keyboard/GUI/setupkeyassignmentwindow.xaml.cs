/*
 * Once the window has loaded, its native handle is passed to the shared setup registry's
 * AddToMyFamily. Maps and SelectedPressedKey are plain properties that this code never reads.
 */
using ZaldaRo.Dorrira;
using ZaldaRo.WindowsKeyMapper.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XZen.Core;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.MessageBox;

using Diagnostic = XZen.Core.Diagnostic;
namespace Keyboard.GUI
{
    using ZaldaRo.Dorrira.Models;
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SetupKeyAssignmentWindow.xaml
    /// </summary>
    public partial class SetupKeyAssignmentWindow : Window
    {
        public List<KeyMapsLayout> Maps { get; set; }
        public VirtualKeyArgs SelectedPressedKey { get; set; }
        public SetupKeyAssignmentWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The handle exists only after the window has been shown, so this runs in Loaded
                // rather than in the constructor.
                var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily((UInt32)hwnd);
            }
            catch (Exception ex)
            {
                // Failures are logged instead of rethrown, so the window still opens.
                Diagnostic.Console.WriteError(ex, true);
            }
        }
    }

}
