/*
 * Code behind a small About dialog that shows the assembly name and version and, once loaded,
 * registers its window handle with the shared context registry. OK and Cancel hide the dialog
 * instead of closing it, so the same instance can be shown again.
 */
using ZaldaRo.Word.Config;
using System;
using System.Windows;
using System.Windows.Interop;
using XZen.Core;

namespace ZaldaRo.Dorrira.GUI
{
	/// <summary>
	/// Interaction logic for AboutWindow.xaml
	/// </summary>
	public partial class AboutWindow : Window
	{
		private ConfigOption _config;
		public AboutWindow(ConfigOption option)
		{
			this._config = option;
			InitializeComponent();
		}

		private void UpdateButton_Click(object sender, RoutedEventArgs e)
		{

		}
		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			this.Hide();
		}
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Any failure here, such as ContextWindowsRegistry not yet being set, is logged and the
		/// dialog still opens.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				var assembly = this.GetType().Assembly.GetName().Name;
				var version = this.GetType().Assembly.GetName().Version.ToString();
				txtName.Text = $"{assembly}-{version}";
				uint _windowHandle = (uint)(IntPtr)new WindowInteropHelper(this).Handle;
				Setup.Instance.ContextWindowsRegistry.AddToMyFamily(_windowHandle);
			}
			catch (Exception ex)
			{
				XZen.Core.Diagnostic.Console.WriteError(ex);
			}

		}
	}
}
