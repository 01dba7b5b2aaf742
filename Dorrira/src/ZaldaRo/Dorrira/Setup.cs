/*
 * Holds process-wide startup state behind the static Instance. It reads the configuration, sets up
 * logging, points the AI and translation clients at their service URLs, builds the word manager
 * and book publisher on first use, and raises OnStateChanged from a timer. LoadConfig is the entry
 * point and calls Initialization, which must run before anything that reads Config; only after
 * that does LoadWordManager have its corpus and workspace paths. LoadState goes from Started to
 * BackendLoaded, and CloseUp sets it to Stopped and disposes the timer. Every book path sits under
 * BookTemplateStartPath from the AI configuration.
 */
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Writer;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using ZaldaRo.ML.Data;
using ZaldaRo.Word.Config;
using ZaldaRo.WindowsKeyMapper.Controller;
using System;
using System.IO;
using System.Net;
using System.Timers;
using System.Windows;
using XZen.Core;
using XZen.Core.Data;

namespace ZaldaRo.Dorrira
{
    public class Setup
    {
        /// <summary>
        /// Created in Initialization and disposed in CloseUp; System.Timers raises Elapsed on a
        /// thread-pool thread, so OnStateChanged subscribers do not run on the UI thread.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Counts timer ticks, not seconds, and only while LoadState is BackendLoaded or
        /// WindowLoaded; it goes back to zero each time OnStateChanged is raised.
        /// </summary>
        private int secondCountUILoad = 0;
        /// <summary>
        /// OnStateChanged is raised only once the tick count exceeds this value.
        /// </summary>
        private int secondCountUIThreadHold = 10000;

        /// <summary>
        /// Shared instance; LoadConfig and the configuration helpers read Instance rather than
        /// this, so every Setup object works against the shared configuration.
        /// </summary>
        public static Setup Instance { get; set; } = new Setup();

        public IWordManager WordManager { get; set; } = null;

        public Setup()
        {
            // Turns off the Expect: 100-continue handshake for every HTTP request in the process,
            // so request bodies are sent without first waiting for an interim server reply.
            System.Net.ServicePointManager.Expect100Continue = false;
        }

        public ContextManager ContextWindowsRegistry { get; set; } = null;

        /// <summary>
        /// Raised from Timer_Elapsed with this Setup as the sender and the current LoadState as the
        /// argument.
        /// </summary>
        public event EventHandler<RunningState> OnStateChanged;

        public BookWriterManager Publisher { get; set; } = null;
        public string ReleaseVersion { get; set; } = "1.1";
        public string Environment { get; set; } = "Production";
        public RunningState LoadState { get; set; } = RunningState.None;

        public ApplicationState AppState { get; set; } = ApplicationState.Started;

        /// <summary>
        /// The ReleaseVersion entry is appended to the option string before parsing, so with no
        /// option the text read is ";ReleaseVersion=1.1". The timer is built, wired and started here with an
        /// interval of 30000 ms, which is one tick every 30 seconds.
        /// </summary>
        public ConfigOption Initialization(string option = "")
        {

            this.Config = ConfigOption.Read($"{option};ReleaseVersion={ReleaseVersion}");
            timer = new Timer();
            timer.Interval = 30000;
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
            LoadState = RunningState.Started;
            // The Ollama and translation clients take their base addresses from static settings,
            // so these values must be set before any AI or translation call is made; an unset
            // setting keeps the default address.
            if (Config.GetString("OllamaServiceUrl").Length > 0)
                global::Dorrira.AI.Auto.OllamaModel.Settings.OllamBaseAddress = Config.GetString("OllamaServiceUrl");
            if (Config.GetString("TranslateServiceUrl").Length > 0)
                global::Dorrira.AI.Auto.OllamaModel.Settings.TranslateBaseAddress = Config.GetString("TranslateServiceUrl");


            return this.Config;
        }

        /// <summary>
        /// A /Debug argument switches Environment to Development, which makes the configuration
        /// just read be written back out; logging is configured after that. Any exception is shown
        /// in a message box, logged and rethrown, so startup stops.
        /// </summary>
        public void LoadConfig(string[] Arguments)
        {
            try
            {
                App.WriteLog("Loading Dorrira ! ");
                // Arguments must not be null, and the match is exact and case-sensitive, so
                // "/debug" is ignored.
                for (int i = 0; i < Arguments.Length; i++)
                {
                    if (Arguments[i] == "/Debug")
                    {
                        Instance.Environment = "Development";
                    }
                }

                // Subscribed before Initialization creates the timer, so it is in place before the
                // event can fire; it logs only while AppState is at or before ConfigurationLoaded.
                Instance.OnStateChanged += (cfg, state) =>
                {
                    if (cfg is Setup c)
                    {
                        if (c.AppState <= ApplicationState.ConfigurationLoaded)
                        {
                            App.WriteLog("Started Dorrira to configure.");
                        }

                    }
                };
                var cfg = Instance.Initialization();
                // The configuration is written only in Development, which the /Debug argument
                // above turns on.
                if (Instance.Environment == "Development")
                {
                    ConfigOption.Write(cfg);
                }
                var url = cfg.GetSetting("masked_DefaultFileLink");
                var logfile = Instance.Config.GetSetting("FileLogPath");
                // When FileLogPath is set, file logging is turned on with a file name built from
                // that path; otherwise only Verbose is set.
                if (!string.IsNullOrEmpty(logfile))
                {
                    XZen.Core.Diagnostic.Console.Configure(new LogSetting()
                    {
                        Verbose = 1,
                        File = 1,
                        FullFileName = LogSetting.CreateFileName(logfile)
                    });
                }
                else
                {
                    XZen.Core.Diagnostic.Console.Configure(new LogSetting()
                    {
                        Verbose = 1,
                    });
                }
                App.WriteLog("Configured, now loading store.");

            }
            catch (Exception ex)
            {
                App.WriteLog("Error in configuring store.");
                MessageBox.Show("Error in loading configuration ! " + ex.Message);
                XZen.Core.Diagnostic.Console.WriteError(ex);

                // Rethrows after reporting, so callers still get the original exception and stack.
                throw;
            }
        }

        /// <summary>
        /// The check runs before the increment. Starting from zero, the event fires on the 10002nd
        /// tick (count 10001 &gt; 10000); the count then resets, and the next firing needs another
        /// 10001 ticks. In any other state the counter does not move.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            switch (LoadState)
            {
                case RunningState.BackendLoaded:
                case RunningState.WindowLoaded:
                    if (secondCountUILoad > secondCountUIThreadHold)
                    {
                        secondCountUILoad = 0;
                        if (OnStateChanged != null)
                        {
                            OnStateChanged.Invoke(this, LoadState);
                        }
                    }
                    secondCountUILoad++;

                    break;
                default:
                    System.Diagnostics.Debug.WriteLine(RunningState.BackendLoaded.ToString());
                    break;
            }
        }

        /// <summary>
        /// LoadState is set to Stopped first, so a tick already in flight falls into the default
        /// branch. A second call skips the dispose because timer is then null. The same Config
        /// object is returned.
        /// </summary>
        public ConfigOption CloseUp(string option = "")
        {
            LoadState = RunningState.Stopped;
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }

            return this.Config;
        }

        public ConfigOption Config { get; set; }

        /// <summary>
        /// Builds the word manager once from the CorpusLocation and Workspace settings and loads
        /// its speller. Only then is LoadState set to BackendLoaded, which lets the timer start
        /// counting. Config must already be loaded. If the factory call throws, the message is
        /// shown, WordManager stays null and the next call tries again.
        /// </summary>
        public IWordManager LoadWordManager()
        {
            if (this.WordManager == null)
            {
                try
                {
                    var SPATH = Instance.Config.GetSetting("CorpusLocation");
                    var WSPATH = Instance.Config.GetSetting("Workspace");
                    NativeFactoryManager mgr = new NativeFactoryManager();
                    this.WordManager = mgr.CreateWordManager(SPATH, WSPATH);
                    ((WordManager)WordManager).ReadSpeller();
                    LoadState = RunningState.BackendLoaded;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Loading error: " + ex.Message);
                }
            }
            return this.WordManager;
        }

        public bool IsAISupported()
        {
            var result = Instance.Config.GetBoolean(SettingConstant.Generative.AIEnabled);

            return result;
        }

        public bool IsTestEnabled()
        {
            var result = Instance.Config.GetBoolean(SettingConstant.Generative.TestEnabled);

            return result;
        }
        /// <summary>
        /// Reads the Environment key from the loaded configuration, not the Environment property
        /// that /Debug sets.
        /// </summary>
        public bool IsDevelopment()
        {
            var result = Instance.Config.GetString("Environment") == "Development";

            return result;
        }
        public string Register()
        {
            string retval = null;
            return retval;
        }
        public bool IsRegistered()
        {
            bool result = false;
            return result;
        }
        /// <summary>
        /// Keys are stored under an "appSettings." prefix, so key "X" becomes "appSettings.X", and
        /// the configuration is saved on every call; ReadAppConfiguration uses the same prefix.
        /// </summary>
        public void UpdateAppConfiguration(string key, string value)
        {
            Instance.Config.SetSetting($"appSettings.{key}", value);
            Instance.Config.Save();
        }
        public string ReadAppConfiguration(string key)
        {
            return Instance.Config.GetSetting($"appSettings.{key}");
        }

        /// <summary>
        /// Reads the configuration int.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="valueDefault">The value default.</param>
        /// <returns><see cref="int" />.</returns>
        public int ReadConfigurationInt(string key, int valueDefault = Ln.Zero)
        {
            var retval = ReadAppConfiguration(key);
            return string.IsNullOrEmpty(retval) ? valueDefault : retval.ToInt();
        }
        /// <summary>
        /// With randomize, the current tick count forms the name: ticks 123 give the start path
        /// followed by /Book-123.bkx. Without it, the same /Book.bkx path is returned every time.
        /// </summary>
        public string GetNextBookName(bool randomize = false)
        {
            if (randomize)
            {
                var today = DateTime.Now.Ticks.ToString();
                var nextBook = $"{(global::Dorrira.AI.Auto.Configuration.UtilityExtn.BookTemplateStartPath)}/Book-{today}.bkx";
                return nextBook;
            }
            else
            {
                var nextBook = $"{(global::Dorrira.AI.Auto.Configuration.UtilityExtn.BookTemplateStartPath)}/Book.bkx";
                return nextBook;
            }

        }
        /// <summary>
        /// The name is used as given, with no check for separators or an extension: "notes" gives
        /// the start path followed by /notes.bkx.
        /// </summary>
        public string GetBookName(string name)
        {
            var nextBook = $"{(global::Dorrira.AI.Auto.Configuration.UtilityExtn.BookTemplateStartPath)}/{name}.bkx";
            return nextBook;
        }

        public string GetTempBookName(string name = "temp")
        {
            var nextBook = $"{(global::Dorrira.AI.Auto.Configuration.UtilityExtn.BookTemplateStartPath)}/{name}.bkx";
            return nextBook;
        }
        /// <summary>
        /// Creates the publisher once for the fixed Book.bkx path and returns that same instance on
        /// later calls.
        /// </summary>
        public BookWriterManager GetPublisher()
        {
            if (Publisher == null)
            {
                var book = GetNextBookName();
                Publisher = new BookWriterManager(book);
            }
            return Publisher;
        }
    }
}
