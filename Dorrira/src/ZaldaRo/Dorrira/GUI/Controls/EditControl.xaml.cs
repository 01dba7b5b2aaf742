/*
 * Wraps a notepad element declared in markup and exposes its text through GetText, which forwards
 * to txtNotepad.
 */
using System.Windows;
using System.Windows.Controls;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using ZaldaRo.Dorrira.Config;
using ZaldaRo.Dorrira.GUI.Controls;
using XZen.Blogger.Models;

namespace ZaldaRo.Dorrira.GUI.Controls
{
	/// <summary>
	/// Interaction logic for EditControl.xaml
	/// </summary>
	public partial class EditControl : UserControl
	{
		
		public EditControl()
		{
			InitializeComponent();
			
		}
		public string GetText()
		{
			return txtNotepad.GetText();
		}
		
	}
}
