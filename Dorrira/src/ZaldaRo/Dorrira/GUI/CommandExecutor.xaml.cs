/*
 * Hosts a data-bound form over a ScanModel, with a notepad text box that can receive status lines
 * from any thread. It can also launch a Python app from the configured service folder.
 * StartWordServerIfNotStarted starts the process on a worker task, records whether the start
 * succeeded in serverStarted, and then reports the result to the notepad. UpdateNotePad routes
 * that report through UpdateModelView, so the text box is only touched on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ZaldaRo.Word.Config;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Threading;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for CommandExecutor.xaml
    /// </summary>
    public partial class CommandExecutor : Window
    {
        protected Process? process = null;
        public CommandExecutor()
        {
            InitializeComponent();
            model.Url = "todo";
            model.Owner = "self";
            // The model values are set before the DataContext is assigned, so bindings pick them
            // up on the first pass.
            this.DataContext = model;
            if (serverStarted)
            {
            }

        }
        bool serverStarted = false;
        ScanModel model = new ScanModel();
        CancellationTokenSource lastToken = new CancellationTokenSource();

        /// <summary>
        /// The configuration is read once when the type initialises and is shared by every
        /// instance.
        /// </summary>
        static ConfigOption config = ConfigOption.Read("");
        private void BtnGo_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }
        private void UpdateNotePad(string line)
        {
            // Each call appends a new line; the text box is never cleared here.
            UpdateModelView(() => txtNotepad.Text += Environment.NewLine + line);
        }
        private void UpdateModelView(Action code)
        {
            // Each call queues its dispatch from a separate pool task, so two calls in quick
            // succession may reach the dispatcher in either order.
            Task.Run(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, code);
            });
        }
        private void Window_Closing(object? sender, CancelEventArgs e)
        {
        }
        private void CloseScope()
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void StartWordServerIfNotStarted()
        {
            var doneLoading = Task.Run(() =>
            {
                var path = config.ZaldaRoServiceUrl;
                process = new System.Diagnostics.Process();
                // The script path is joined with a backslash and passed as the argument, and the
                // working directory is set to the same folder.
                process.StartInfo = new System.Diagnostics.ProcessStartInfo("python.exe", path + @"\app.py");
                process.StartInfo.WorkingDirectory = path;
                process.StartInfo.UseShellExecute = false;
                process.Start();
                Console.WriteLine("\n=======================\nEnter a key to start:");
            });
            doneLoading.ContinueWith(t =>
            {
                // A fault is any exception from building or starting the process; otherwise the
                // server counts as started.
                serverStarted = !t.IsFaulted;
                // The continuation runs off the UI thread, which is why the message goes through
                // UpdateNotePad rather than writing to the text box directly.
                UpdateNotePad(t.IsFaulted ? t.Exception.GetBaseException().Message : $"App is ready to take command");
            });
        }
    }
}
