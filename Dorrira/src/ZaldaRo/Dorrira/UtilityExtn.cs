/*
 * Extension helpers for windows and the tray. They clear a window's minimize and maximize buttons
 * through its Win32 style, tell whether a window is showing as a dialog, and build or remove the
 * main window's tray icon and menu. NotificationMenu owns the four menu items; SetupMenu wires
 * them to the main window's handlers and adds them to the given context menu, and UnSetupMenu
 * unhooks and disposes them. A collection type adds a bulk insert that raises a single reset.
 */
using ZaldaRo.Dorrira.Properties;
using ZaldaRo.WindowsKeyMapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace ZaldaRo.Dorrira
{
    public static class UtilityExtn
    {
        private const int GWL_STYLE = -16;           // hex constant for style changing
        private const int WS_MAXIMIZEBOX = 0x10000;  // hex constant for maximizebox
        private const int WS_MINIMIZEBOX = 0x20000;  // hex constant for minimizebox

        /// <summary>
        /// The handle exists only after the window has been created, and WindowInteropHelper
        /// returns a zero handle before that, so call this from SourceInitialized or later. The
        /// current style is masked so only the two button bits are cleared and the rest is written
        /// back unchanged.
        /// </summary>
        public static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            uint wndHandle = (uint)(IntPtr)new WindowInteropHelper(window).Handle;           // Get handle of current window
            int currentStyle = WindowsHelper.GetWindowLong(wndHandle, GWL_STYLE);     // Read required information for current window (changing it)
            WindowsHelper.SetWindowLong(wndHandle, GWL_STYLE, currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }

        /// <summary>
        /// Reads a private field of the WPF Window class through reflection, so it depends on that
        /// framework internal.
        /// </summary>
        public static bool IsModal(this Window window)
        {
            return (bool)typeof(Window).GetField("_showingAsDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                         .GetValue(window);
        }

        /// <summary>
        /// The tray icon is not made visible here; the caller sets Visible when it should appear.
        /// </summary>
        public static NotificationMenu AddNotifyIcon(this MainEntryWindow window, ContextMenuStrip menu)
        {
            var notify = new NotificationMenu();
            window.SetupMenu(notify, menu);
            return notify;
        }

        public static void SetupMenu(this MainEntryWindow window, NotificationMenu menu, ContextMenuStrip contextMenu)
        {

            menu.notifyIcon = new NotifyIcon();
            menu.notifyIcon.BalloonTipText = "The app Dorrira 1.0 has been minimised. Click the tray icon to show.";
            menu.notifyIcon.BalloonTipTitle = "Dorrira 1.0";
            menu.notifyIcon.Text = "Dorrira 1.0";
            // The relative icon path is resolved against the current working directory, so the
            // process must start in the application folder or loading the icon throws.
            menu.notifyIcon.Icon = new System.Drawing.Icon("content/_asis/_icons/lipikalogo.ico");
            // Add menu items for commands to the tray menu with the appropriate event handlers.
            menu.openNotifyIconMenuItem.Click += window.OpenMenuItem_Click;
            menu.exitNotifyIconMenuItem.Click += window.ExitMenuItem_Click;
            menu.openNotepadIconMenuItem.Click += window.OpenNotepadIconMenuItem_Click;
            menu.openGenAIIconMenuItem.Click += window.OpenGenAIIconMenuItem_Click;
            // The menu order is open, notepad, generative AI, a separator, then exit last.
            contextMenu.Items.Add(menu.openNotifyIconMenuItem);
            contextMenu.Items.Add(menu.openNotepadIconMenuItem);
            contextMenu.Items.Add(menu.openGenAIIconMenuItem);


            // Add a separator.
            contextMenu.Items.Add(new ToolStripSeparator());

            contextMenu.Items.Add(menu.exitNotifyIconMenuItem);


            menu.notifyIcon.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// notifyIcon is set to null after disposal, so the null-conditional calls skip it on a
        /// repeated call.
        /// </summary>
        public static void UnSetupMenu(this MainEntryWindow window, NotificationMenu menu)
        {
            menu.openNotifyIconMenuItem.Click -= window.OpenMenuItem_Click;
            menu.exitNotifyIconMenuItem.Click -= window.ExitMenuItem_Click;
            menu.openNotepadIconMenuItem.Click -= window.OpenNotepadIconMenuItem_Click;

            menu.exitNotifyIconMenuItem.Dispose();
            menu.notifyIcon?.Icon?.Dispose();
            menu.notifyIcon?.Dispose();
            menu.notifyIcon = null;
        }
    }

    public class NotificationMenu
    {
        public NotifyIcon notifyIcon { get; set; }
        public ToolStripMenuItem openNotifyIconMenuItem { get; set; } = new ToolStripMenuItem() { Text = "Open Key!Dorrira" };
        public ToolStripMenuItem openNotepadIconMenuItem { get; set; } = new ToolStripMenuItem() { Text = "Open PadDorrira" };
        public ToolStripMenuItem openGenAIIconMenuItem { get; set; } = new ToolStripMenuItem() { Text = "Open GenDorrira" };
        public ToolStripMenuItem exitNotifyIconMenuItem { get; set; } = new ToolStripMenuItem() { Text = "Exit" };

    }

    public class RangeEnabledObservableCollection<T> : ObservableCollection<T>
	{
		// This method allows us to avoid multiple
		// calls to property change notifications.
		// As a consequence only one notification is used
		// via an OnCollectionChanged event with action type "Reset".
		public void InsertRange(IEnumerable<T> items)
		{
			// CheckReentrancy throws if a CollectionChanged handler changes the collection while
			// other listeners are attached. Items are added to Items directly, bypassing
			// InsertItem, so no Count or indexer PropertyChanged is raised, and an empty sequence
			// still raises Reset.
			this.CheckReentrancy();
			foreach (var item in items) this.Items.Add(item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
