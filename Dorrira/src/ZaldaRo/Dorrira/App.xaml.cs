using System;
using System.IO;
using System.Linq;
using System.Windows;
using Dorrira.NET48.Keyboard.Config;
using System.Windows.Threading;

namespace ZaldaRo.Dorrira
{
    /// <summary>
    /// Interaction logic for App.xaml , also check startup attribute if you want explicit startup window: 
    /// === Project >> Application Properties >> fill "Startup Object" with ZaldaroDorrira.App
    /// </summary>
    public partial class App : Application
    {
        public static App MyApp;
        public StartupEventArgs StartedUpArgument = null;
        /// <summary>
        /// Main Window Of The App.
        /// </summary>
        public MainEntryWindow MainEntryWindow = null;
        /// <summary>
        /// Is Disposed The App.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Main Entry point of the application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Application is running
            // Process command line args
            try
            {
                MyApp = this;
                StartedUpArgument = e;
                var isMinimized = false;
                for (int a = 0; a != e.Args.Length; ++a)
                {
                    if (e.Args[a] == "/StartMinimized")
                    {
                        isMinimized = true;
                    }
                }
                var _ = e.Args.Append("/Debug");
                IsDisposed = false;
                Setup.Instance.LoadConfig(e.Args);
                MainEntryWindow = new MainEntryWindow(e.Args);
                if (isMinimized)
                {
                    MainEntryWindow.WindowState = WindowState.Minimized;
                }
                MainEntryWindow.Show();
            }
            catch (Exception ex)
            {
                WriteLog("You might be missing license file: lic.b6t file in the root folder , or some loading issue. Detailed Error: " + ex.ToString());
                Shutdown();
            }
        }

        private void Stop()
        {
            try
            {
                if (MainEntryWindow != null)
                {
                    MainEntryWindow.CloseUp();
                    MainEntryWindow.Close();
                    MainEntryWindow = null;
                }
                IsDisposed = true;
                WriteLog("Thank you for using Dorrira");
            }
            catch (Exception ex)
            {
                WriteLog(ex.ToString());
            }
        }
        /// <summary>
        /// Entry Exit Protocol
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            Stop();
            Environment.Exit(0);
        }
        public static void WriteLog(string message)
        {
            try
            {
                var line = $"{Environment.NewLine}{DateTime.Now.ToString()} {message}";
                File.AppendAllText(@".\DorriraStartedLog.txt", line);
            }
            catch
            {
            }
        }
    }
}
