/*
 * Runs the main editor window of a WPF writing tool. It is a rich-text notepad whose menus, keys
 * and list panels call the shared word manager behind Setup.Instance for next and previous words,
 * suggestions, rhymes and syllable or akshar counts, and a WordJaltano generator for several poem
 * forms. Results are pushed into the MainModel bound as the UI's DataContext, or written into the
 * document and the log console. Login is tried from the login menu, the first key press or the
 * first mouse entry, and after a login round the word dictionary is loaded on a worker thread
 * until backEndInitialized is set. Long tasks report through StartUIEvent and StopUIEvent, which
 * use the TimeProgress created in Window_Loaded, so they need the window to have loaded first.
 * Worker-thread results reach the UI through ThreadSafe or Dispatcher.Invoke, and the file menu
 * keeps currentFileName and the title in step.
 */
using ZaldaRo.ML;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Poetry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;

using XZen.Blogger.Models;
using Window = System.Windows.Window;
using MessageBox = System.Windows.MessageBox;
using Timers = System.Timers;
using System.Windows.Threading;
using System.Diagnostics;
using ZaldaRo.Dorrira.GUI;
using ZaldaRo.Dorrira.Config;
using ZaldaRo.Dorrira.GUI.Controls;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using System.Windows.Ink;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.Word.Config;
using ZaldaRo.Indian;
using ZaldaRo.Dorrira;
using Dorrira.AI.Configuration;
using Dorrira.AI.Auto;
using Dorrira.AI.Auto.Writer;
using Dorrira.AI.Auto.Writer.Models;
using Markdig;
using Dorrira.NET48.Keyboard.GUI.AI.Story;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using Dorrira.NET48.Keyboard.Config;

namespace ZaldaRo.Dorrira
{
    /// <summary>
    /// Interaction logic for Notepad.xaml
    /// </summary>
    public partial class NotePad : Window, INotifyPropertyChanged, IMyWindow
    {
        private delegate void UpdateTextCallback(string message);
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Becomes true only after LoadWordManager returns without throwing, and stays false when
        /// loading fails.
        /// </summary>
        public bool IsDictionaryLoaded { get; private set; } = false;
        /// <summary>
        /// Native handle of this window, read in Window_Loaded and 0 before that.
        /// OnWindowContextChanged compares incoming contexts against it so that this window is
        /// never chosen as SelectedContext.
        /// </summary>
        public uint MyHandle { get; set; } = 0;
        /// <summary>
        /// TextChanged sets this to true whenever an edit carries at least one change.
        /// </summary>
        private bool dirty = false;

        /// <summary>
        /// Mirrors chkDetectKeyUp. When true, selection changes start debounced suggestion and
        /// rhyme lookups. When false, they only refresh the current word and line.
        /// </summary>
        Boolean detectKeyUpAndFire = false;
        /// <summary>
        /// In-flight counters for lookups. They are raised when a lookup starts and lowered in its
        /// finally block, and a new request is refused with "Operation in progress" while the
        /// counter is above 1. ShowRhymers also raises and lowers ContextInQueue.
        /// </summary>
        int SuggestInQueue = 0;
        int ContextInQueue = 0;
        /// <summary>
        /// An empty value means the text has no file yet. In that case Save falls back to Save As,
        /// and GetFileTitle shows only the base title.
        /// </summary>
        string currentFileName = "";

        LoginByEmail? login = null;
        /// <summary>
        /// Window title taken from XAML right after InitializeComponent. It is the fixed prefix of
        /// every title GetFileTitle builds.
        /// </summary>
        private string givenTitle;
        /// <summary>
        /// A null value means not logged in. IsLoggedIn and the KeyDown and MouseEnter handlers
        /// test it, and LogOff clears it before prompting again. The setter writes the current
        /// ViewModel.UserName to debug output, so UserName should be assigned before this property.
        /// </summary>
        public DateTime? LoggedInAt { 
            get => loggedInAt;
            set {
                loggedInAt = value;
                Debug.WriteLine("Logging in, the username: " + ViewModel.UserName);
            }
        }
        private DateTime? loggedInAt = null;
        /// <summary>
        /// Non-null while the login dialog is running, so a re-entrant Login call returns -100
        /// instead of opening a second dialog. It is reset in Login's finally block.
        /// </summary>
        private DateTime? loginStarted = null;
        /// <summary>
        /// Time of the first dictionary load after a login attempt. While it is null, every login
        /// path (menu, log-off, key press, mouse entry) loads the dictionary.
        /// </summary>
        private DateTime? backEndInitialized = null;
        /// <summary>
        /// The setter raises PropertyChanged for "ViewModel". UI.DataContext is assigned the
        /// instance once in the constructor, so replacing ViewModel later does not by itself change
        /// that DataContext.
        /// </summary>
        public MainModel ViewModel
        {
            get { return model; }
            set
            {
                model = value;
                NotifyPropertyChanged("ViewModel");
            }
        }
        private MainModel model;
        /// <summary>
        /// keyUp is shared by the F4 key, the F3 key and the suggest-words menu, all with a 1000 ms
        /// interval, so these requests go through one debouncer. selectedChange serves selection
        /// changes.
        /// </summary>
        private DebounceDispatcher keyUp = new DebounceDispatcher();
        private DebounceDispatcher selectedChange = new DebounceDispatcher();
        private DebounceDispatcher hotkeyChange = new DebounceDispatcher();
        /// <summary>
        /// Created in Window_Loaded. StartUIEvent and StopUIEvent dereference it, so neither may
        /// run before the window has loaded.
        /// </summary>
        TimeProgress stopwatch;
        /// <summary>
        /// Last external window context reported to OnWindowContextChanged. ConsumeTextAsync
        /// forwards text to it, so it must be set before that call.
        /// </summary>
        public WindowContext? SelectedContext { get; set; } = null;

       
        /// <summary>
        /// Joins the base title and the file path. For example, base "Notes" with file "C:\a.txt"
        /// gives "Notes : C:\a.txt", and an empty file name gives just "Notes".
        /// </summary>
        public string GetFileTitle()
        {
            if (!string.IsNullOrEmpty(currentFileName))
                return givenTitle + " : " + currentFileName;
            else
                return givenTitle;
        }
        /// <summary>
        /// The null check is needed because the event field is null while nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String property)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        private PoetryBuildConfig buildconfig = null;

        /// <summary>
        /// The getter lazily creates a default PoetryBuildConfig, so reads never return null.
        /// Assigning null only makes the next read build a fresh default.
        /// </summary>
        public PoetryBuildConfig Buildconfig
        {
            get
            {
                if (buildconfig == null)
                    buildconfig = new PoetryBuildConfig();
                return buildconfig;
            }

            set
            {
                buildconfig = value;
            }
        }
        /// <summary>
        /// The order matters. InitializeComponent must run before Title is captured and before UI
        /// is touched, and Init runs before Status and Word are set. The initial Word shows the
        /// current date and time until a real word is read.
        /// </summary>
        public NotePad(string[] args)
        {
            InitializeComponent();            
            givenTitle = Title;
            ViewModel = new MainModel();
            ViewModel.Init();
            ViewModel.Status = "Initializing backend service...";
            ViewModel.Word = DateTime.Now.ToString();
            UI.DataContext = model;
        }

        /// <summary>
        /// Opens the RichTextBox's own context menu at the end of the selection rather than at the
        /// mouse point. Setting e.Handled stops WPF from also opening the menu at its default
        /// place. The method returns early when the sender is not a RichTextBox.
        /// </summary>
        private void TxtNotepad_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var richtext = sender as RichTextBox;
            if (null == richtext)
                return;

            ContextMenu contextMenu = richtext.ContextMenu;
            contextMenu.PlacementTarget = richtext;
            contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;

            TextPointer pointer = richtext.Selection.End;
            if (pointer == null)
                return;

            // The character rectangle is relative to the RichTextBox, which matches
            // PlacementTarget with RelativePoint. A rect at X=120, Y=40 opens the menu 120 right
            // and 40 down inside the box.
            Rect characterRect = pointer.GetCharacterRect(LogicalDirection.Forward);
            contextMenu.HorizontalOffset = characterRect.X;
            contextMenu.VerticalOffset = characterRect.Y;
            contextMenu.IsOpen = true;

            e.Handled = true;
        }

        /// <summary>
        /// The native handle exists only once the window has loaded, which is why MyHandle and the
        /// stopwatch are set up here rather than in the constructor. Any exception while loading
        /// shuts the application down, because later handlers depend on the stopwatch.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MyHandle = (uint)(int)new WindowInteropHelper(this).Handle;
                txtNotepad.ContextMenuOpening += TxtNotepad_ContextMenuOpening;
                stopwatch = new TimeProgress("Start");
                stopwatch.OnTimeProgress = (x) =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // Progress ticks are routed through Dispatcher.Invoke so that txtTimer is
                        // written on the UI thread whichever thread fires them. For example, 250
                        // ticks shows "250 Milli".
                        txtTimer.Text = $"{x.TickCount} Milli";
                    });
                };
                txtNotepad.InitWithText();
            }
            catch (Exception error) 
            {
                Debug.WriteLine("Application can not load :" + error.Message);
                System.Windows.Application.Current.Shutdown();
            }
        }
        private void Window_Afterloaded(object sender, EventArgs args)
        {
        }
        /// <summary>
        /// Returns -100 without showing anything when a login is already in progress. Otherwise it
        /// shows the modal LoginByEmail dialog. A result of 1 stores the user name and LoggedInAt,
        /// 10 and 0 only log when already logged in, and any other value closes this window.
        /// Exceptions are swallowed, so the caller gets whatever logresult held when the failure
        /// happened. The method completes synchronously, since Task.FromResult is already finished.
        /// </summary>
        private async Task<int> Login()
        {
            int logresult = -100;
            if (!loginStarted.HasValue) {
                try
                {
                    loginStarted = DateTime.Now;
                    login = new LoginByEmail(Setup.Instance.Config);
                    var closed = login.ShowDialog();
                    logresult = login.LoginResult;
                    if (logresult == 1)
                    {
                        // UserName is set before LoggedInAt so that the setter's debug line prints
                        // the new name.
                        ViewModel.UserName = login.UserName;
                        LoggedInAt = DateTime.Now;
                    }
                    else if (logresult == 10)
                    {
                        if (IsLoggedIn())
                            System.Diagnostics.Debug.WriteLine("Already login, dont do anything else.");
                    }
                    else if (logresult == 0)
                    {
                        if (IsLoggedIn())
                            System.Diagnostics.Debug.WriteLine("Already login, dont do anything else.");
                    }
                    else
                        this.Close();
                    
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Clearing loginStarted here, even after an exception, lets later calls show
                    // the dialog again.
                    loginStarted = null;
                }
            }


            return await Task.FromResult(logresult);
        }

        void Window_Exit(object sender, RoutedEventArgs e)
        {
            Close();
        }
        ~NotePad()
        {
        }


        /// <summary>
        /// Appends a new line of the form "timestamp: message" to richLogConsole. An empty message
        /// still produces a timestamped line, which WritePoem uses as a spacer.
        /// </summary>
        public void LogLine(string message)
        {
            richLogConsole.AppendTextThreadSafe($"{Environment.NewLine}{DateTime.Now}: {message}");
        }
        /// <summary>
        /// Appends to the editor itself, with a newline first, so each call starts a new line of
        /// document text. Generator output reaches the document this way.
        /// </summary>
        private void WriteLine(string line)
        {
            txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
        }
        /// <summary>
        /// StartUIEvent runs on the caller's thread and the load runs on the thread pool, which
        /// keeps the UI responsive. Because LoadWordDictionary catches its own exceptions,
        /// StopUIEvent still runs after a failed load.
        /// </summary>
        public async Task LoadDictionary()
        {
            StartUIEvent();
            await Task.Run(() =>
            {
                LoadWordDictionary();
            });
            StopUIEvent();
        }
        /// <summary>
        /// Loads the word manager synchronously. On failure it logs the error and shows a message
        /// box instead of rethrowing, and IsDictionaryLoaded stays false.
        /// </summary>
        public void LoadWordDictionary()
        {
            try
            {
                Setup.Instance.LoadWordManager();
                IsDictionaryLoaded = true;
            }
            catch (Exception e)
            {
                Debug.WriteLine("Error in break :" + e.Message);
                MessageBox.Show("Sorry, could not load workspace and repository. Please look for a _repo folder. Without a repository, application may not work correctly. If you still find some issue,  Please try to update the model from 'About=>update' menu.","Configuration Loading Error in the application !");
            }
        }

        /// <summary>
        /// Fire-and-forget marshalling. A pool task posts code to the Dispatcher at Background
        /// priority and returns at once, and the action runs later on the UI thread after any
        /// pending higher-priority work. Exceptions inside the action go only to debug output. Code
        /// that follows a ThreadSafe call can run before the action does.
        /// </summary>
        void ThreadSafe(System.Action code)
        {
            Task.Run(() =>
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => {
                    try
                    {
                        code.Invoke();
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine("Error in invoke." + e.Message);
                    }
                }));
            });

        }

        /// <summary>
        /// Starts the shared stopwatch, sets the status to "Working..", makes the progress bar
        /// indeterminate and resets the timer text. Each UI step goes through Dispatcher.Invoke, so
        /// this can be called from worker threads, as ShowContexualWords does. It returns the one
        /// shared stopwatch rather than a new one.
        /// </summary>
        private TimeProgress StartUIEvent()
        {
            stopwatch.Start();
            UpdateStatus("Working..");
            StartProgress();

            this.Dispatcher.Invoke(() =>
            {
                txtTimer.Text = "1 Milli";
            });

            return stopwatch;
        }
        /// <summary>
        /// Counterpart of StartUIEvent. It closes the stopwatch, sets the status to "Completed."
        /// and stops the indeterminate bar.
        /// </summary>
        private void StopUIEvent()
        {
            stopwatch.Close();

            UpdateStatus("Completed.");

            StopProgress();
        }
        /// <summary>
        /// The bar value stays 0 in both start and stop; only IsIndeterminate switches the
        /// animation.
        /// </summary>
        private void StartProgress()
        {
            this.Dispatcher.Invoke(() =>
            {
                overallProgress.Value = 0;
                overallProgress.IsIndeterminate = true;
            });

        }
        private void StopProgress()
        {
            this.Dispatcher.Invoke(() =>
            {
                overallProgress.Value = 0;
                overallProgress.IsIndeterminate = false;
            });

        }

        /// <summary>
        /// Dispatcher.Invoke blocks the calling worker thread until the UI thread has set Status.
        /// Called from the UI thread, it runs inline.
        /// </summary>
        private void UpdateStatus(string message)
        {
            this.Dispatcher.Invoke(() =>
            {
                ViewModel.Status = message;
            });
        }

        private bool IsLoggedIn()
        {
            return LoggedInAt.HasValue;
        }

        /// <summary>
        /// Runs later on the UI thread through ThreadSafe. It records the word at the caret, the
        /// caret position and a status line in the model, then hands a non-empty phrase to
        /// GetCurrentWordWithSuggested. A null or empty phrase only updates the status. The
        /// suggestion and rhyme lists call it on double-click or Enter.
        /// </summary>
        private void ReplaceText(string phrase)
        {
            ThreadSafe(() =>
            {
                ViewModel.Word = txtNotepad.GetCurrentWord();
                ViewModel.Position = txtNotepad.ToPosition();
                ViewModel.Status = "Replacing " + ViewModel.Word + " with " + phrase;
                if (!String.IsNullOrEmpty(phrase))
                {
                    txtNotepad.GetCurrentWordWithSuggested(phrase);
                }
            });
        }
        /// <summary>
        /// Same editor call as ReplaceText, but the model's word, position and status are left
        /// untouched.
        /// </summary>
        private void InsertALine(string phrase)
        {
            ThreadSafe(() =>
            {               
                if (!String.IsNullOrEmpty(phrase))
                {
                    txtNotepad.GetCurrentWordWithSuggested(phrase);
                }
            });
        }
        private void ReplaceTextAfter(string phrase)
        {
            ThreadSafe(() =>
            {
                ViewModel.Word = txtNotepad.GetCurrentWord();
                ViewModel.Position = txtNotepad.ToPosition();
                ViewModel.Status = "Replacing " + ViewModel.Word + " with " + phrase;
                if (!String.IsNullOrEmpty(phrase))
                {
                    txtNotepad.GetCurrentWordWithSuggested(phrase);
                }
            });
        }

        private void ReplaceTextBefore(string phrase)
        {
            ThreadSafe(() =>
            {
                ViewModel.Word = txtNotepad.GetCurrentWord();
                ViewModel.Position = txtNotepad.CaretPosition.GetOffsetToPosition(txtNotepad.CaretPosition).ToString();
                ViewModel.Status = "Replacing " + ViewModel.Word + " with " + phrase;
                if (!String.IsNullOrEmpty(phrase))
                {
                    txtNotepad.GetCurrentWordWithSuggested(phrase);
                }
            });
        }

        /// <summary>
        /// Always queues an update of ViewModel.Word with the word at the caret, which is read on
        /// the calling thread before any await. Only when loadcontext is true does it query 20 next
        /// words, 20 previous words, rhymes for levels 1 to 6 and suggestions for (20, 5), each
        /// capped at 20 and run on a pool thread.
        /// </summary>
        async Task ShowContexualWords(bool loadcontext = false)
        {
            var word = txtNotepad.GetCurrentWord();
            ThreadSafe(() =>
            {
                ViewModel.Word = word;
            });

            // Plain key presses call this without loadcontext, so ordinary typing only refreshes
            // the current word.
            if (!loadcontext) return;
            if (ContextInQueue > 1)
            {
                UpdateStatus("Operation in progress");
                return;
            }
            await Task.Run(() =>
            {
                try
                {
                    StartUIEvent();
                    // The counter goes up inside the task after StartUIEvent, and the finally
                    // block below lowers it again.
                    ContextInQueue++;
                    var listNextWords = Setup.Instance.WordManager.NextWord(ViewModel.Word, 20).Take(20).ToList();
                    var listPreviousWords = Setup.Instance.WordManager.PreviousWord(ViewModel.Word, 20).Take(20).ToList();

                    var listRhymes = Setup.Instance.WordManager.GetRhymingWords(ViewModel.Word, new int[] { 1, 2, 3, 4, 5, 6 });
                    var listSuggestion = Setup.Instance.WordManager.GetWordSuggestion(ViewModel.Word, 20, 5).Take(20).ToList();

                    // Rhymes of rank 1 or lower are dropped, the rest are sorted by highest rank
                    // and then by shortest word, and 20 are kept. For example, ("abc", 3), ("ab",
                    // 3), ("x", 1) becomes "ab", "abc".
                    listRhymes = listRhymes.Where(x => x.Rank > 1).OrderByDescending(x => x.Rank).ThenBy(x => x.Word.Length).Take(20).ToList();

                    // The four bound collections are cleared and refilled on the UI thread, so old
                    // and new results are never mixed in one list.
                    ThreadSafe(() =>
                    {
                        ViewModel.NextWords.Clear();
                        ViewModel.PreviousWords.Clear();
                        ViewModel.Suggestions.Clear();
                        ViewModel.Rhymers.Clear();

                        listNextWords.ForEach((x) =>
                        {
                            ViewModel.NextWords.Add(x);
                        });
                        listPreviousWords.ForEach((x) =>
                        {
                            ViewModel.PreviousWords.Add(x);
                        });
                        listRhymes.ForEach((x) =>
                        {
                            ViewModel.Rhymers.Add(x);
                        });

                        listSuggestion.ForEach((x) =>
                        {
                            ViewModel.Suggestions.Add(x);
                        });

                    });

                }
                catch (Exception e)
                {
                    Debug.WriteLine("Error in break :" + e.Message);
                }
                finally
                {
                    // Runs on success and failure alike, so the progress bar stops and the counter
                    // returns to its earlier value.
                    StopUIEvent();
                    ContextInQueue--;
                }

            });
        }

        /// <summary>
        /// The whole rhyme query runs on the UI thread inside ThreadSafe. ContextInQueue is raised
        /// and lowered here but not tested. The sort uses rank only, without the length tie-break
        /// used in ShowContexualWords. StopUIEvent is reached only when the query succeeds.
        /// </summary>
        private void ShowRhymers()
        {
            var word = txtNotepad.GetCurrentWord();
            ViewModel.Word = word;
            StartUIEvent();
            ThreadSafe(() =>
            {
                try
                {
                    ContextInQueue++;
                    var listRhymers = Setup.Instance.WordManager.GetRhymingWords(ViewModel.Word, new int[] { 1, 2, 3, 4, 5, 6 });
                    listRhymers = listRhymers.Where(x => x.Rank > 1).OrderByDescending(x => x.Rank).Take(20).ToList();
                    ViewModel.Rhymers.Clear();
                    listRhymers.ForEach((x) =>
                    {
                        ViewModel.Rhymers.Add(x);
                    });
                    StopUIEvent();
                }
                catch (Exception e)
                {
                    Debug.WriteLine("Error in break :" + e.Message);
                }
                finally
                {
                    ContextInQueue--;
                }

            });
        }
        /// <summary>
        /// Refuses when SuggestInQueue is above 1. Otherwise it queries next and previous words and
        /// suggestions on the UI thread through ThreadSafe and refills the three bound lists,
        /// leaving the rhymes untouched.
        /// </summary>
        private void ShowSuggestedWords()
        {
            var word = txtNotepad.GetCurrentWord();
            ViewModel.Word = word;
            StartUIEvent();
            if (SuggestInQueue > 1)
            {
                UpdateStatus("Operation in progress");
                return;
            }
            ThreadSafe(() =>
            {
                try
                {
                    SuggestInQueue++;
                    var listNextWords = Setup.Instance.WordManager.NextWord(ViewModel.Word, 20).Take(20).ToList();
                    var listPreviousWords = Setup.Instance.WordManager.PreviousWord(ViewModel.Word, 20).Take(20).ToList();
                    var listSuggestion = Setup.Instance.WordManager.GetWordSuggestion(ViewModel.Word, 20, 5).Take(20).ToList();
                    ViewModel.NextWords.Clear();
                    ViewModel.PreviousWords.Clear();
                    ViewModel.Suggestions.Clear();
                    listNextWords.ForEach((x) =>
                    {
                        ViewModel.NextWords.Add(x);
                    });
                    listPreviousWords.ForEach((x) =>
                    {
                        ViewModel.PreviousWords.Add(x);
                    });
                    listSuggestion.ForEach((x) =>
                    {
                        ViewModel.Suggestions.Add(x);
                    });
                    StopUIEvent();
                }
                catch (Exception e)
                {
                    Debug.WriteLine("Error in break :" + e.Message);
                }
                finally
                {
                    SuggestInQueue--;
                }

            });
        }
        /// <summary>
        /// Splits the whole text on single spaces, so two spaces in a row yield an empty entry that
        /// is counted too. For example, "ab  cd" gives "ab", "" and "cd". Each entry is logged as
        /// "The word X has N Akshar".
        /// </summary>
        private void CountWord()
        {
            var seed = txtNotepad.GetText();
            ThreadSafe(() =>
            {
                var lines = new List<string>();
                seed.Split(' ').ToList().ForEach((w) =>
                {
                    int count = Setup.Instance.WordManager.GetAksharCount(w);
                    string line = $"The word {w} has {count} Akshar";
                    lines.Add(line);
                });

                lines.ForEach((x) =>
                {
                    this.LogLine(x);
                });
            });
        }

        /// <summary>
        /// Waits for the login dialog, then loads the dictionary only if no earlier login path has
        /// loaded it. Any exception that reaches this handler shuts the application down.
        /// </summary>
        private async void Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var res = await Login();
                if (!backEndInitialized.HasValue)
                {
                    await LoadDictionary();
                    backEndInitialized = DateTime.Now;
                }
            }
            catch (Exception)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }
        /// <summary>
        /// LoggedInAt is cleared first, so the user is treated as logged out until the new dialog
        /// returns 1.
        /// </summary>
        private async void LogOff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoggedInAt = null;
                var res = await Login();
                if (!backEndInitialized.HasValue)
                {
                    await LoadDictionary();
                    backEndInitialized = DateTime.Now;
                }
            }
            catch (Exception)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }
        private void TxtNotepad_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.Changes.Count > 0)
            {
                dirty = true;
            }
        }
        private void ContextPanel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// F4 schedules the full word lookup through the keyUp debouncer, at 1000 ms and
        /// ApplicationIdle priority. F3 schedules the search dialog the same way, and F12 clears
        /// the document at once. Any other key appends the current line to txtCurrentLine and
        /// refreshes only the current word.
        /// </summary>
        private async void TxtNotepad_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F4)
            {                
                keyUp.Debounce(1000, async (p) =>
                {
                    await ShowContexualWords(true);
                }, null, DispatcherPriority.ApplicationIdle);
            }
            else if (e.Key == Key.F3)
            {
                keyUp.Debounce(1000, (p) =>
                {
                    mnuSearch_Click(sender, e);
                }, null, DispatcherPriority.ApplicationIdle);
            }
            else if (e.Key == Key.F12)
            {
                txtNotepad.Document.Blocks.Clear();
            }
            else
            {
                var line = txtNotepad.GetCurrentLine();
                txtCurrentLine.AppendTextThreadSafe(line);
                await ShowContexualWords();
            }
        }

        /// <summary>
        /// With the checkbox off, the word and line are refreshed immediately on every caret move.
        /// With it on, the lookups go through the selectedChange debouncer with a 1000 ms interval.
        /// </summary>
        private void TxtNotepad_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (!detectKeyUpAndFire)
            {
                var word = txtNotepad.GetCurrentWord();
                ViewModel.Word = word;
                var line = txtNotepad.GetCurrentLine();
                txtCurrentLine.AppendTextThreadSafe(line);
            }
            else
                selectedChange.Debounce(1000, (p) =>
                {
                    var word = txtNotepad.GetCurrentWord();
                    ViewModel.Word = word;
                    ShowSuggestedWords();
                    ShowRhymers();
                }, null, DispatcherPriority.ApplicationIdle);
        }
        /// <summary>
        /// Suggestions and rhymes replace the word at the caret through ReplaceText. The next-word
        /// and previous-word lists instead insert next to it, with the flag true for next and false
        /// for previous.
        /// </summary>
        private void ListSuggestion_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ReplaceText(ViewModel.SelectedSuggestion);

        }

        private void listNextWords_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedNextWord, true);
        }

        private void listPreviousWords_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedPreviousWord, false);
        }

        private void listRhymer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ReplaceText(ViewModel.SelectedRhyme);
        }

        private void ListSuggestion_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ReplaceText(ViewModel.SelectedSuggestion);
            }
        }

        private void listNextWords_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedNextWord, true);
            }
        }

        private void listPreviousWords_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedPreviousWord, false);
            }
        }

        private void listRhymer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ReplaceText(ViewModel.SelectedRhyme);
            }
        }

        /// <summary>
        /// GetProcessesByName matches the process name without the ".exe" extension, so every
        /// running process named Python is killed. An exception from Kill is not caught here.
        /// </summary>
        private void CleanPython_Click(object sender, RoutedEventArgs e)
        {
            var listPython = System.Diagnostics.Process.GetProcessesByName("Python");
            foreach (var p in listPython)
            {
                p.Kill();
            }
        }
        private void mnuClear_Click(object sender, RoutedEventArgs e)
        {
            txtNotepad.Document.Blocks.Clear();
        }

        /// <summary>
        /// Opens the search dialog for the word at the caret, sharing the loaded word manager. A
        /// true dialog result inserts the chosen word as a next word.
        /// </summary>
        private void mnuSearch_Click(object sender, RoutedEventArgs e)
        {
            Search search = new Search();
            ViewModel.Word = txtNotepad.GetCurrentWord();
            search.Manager = Setup.Instance.WordManager;
            search.Title = ViewModel.Word;
            search.GivenWord = ViewModel.Word;
            if (search.ShowDialog() == true)
            {
                txtNotepad.InsertNextWordWithSuggested(search.SelectedWord, true);
            }
        }

        private async void mnuWord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await ShowContexualWords(true);
            }
            catch (Exception z)
            {
                LogLine("Error happened in showing words :" + z.ToString());
            }
        }

        private void BanglaText_Click(object sender, RoutedEventArgs e)
        {

            UTFText txt = new UTFText();
            txt.ShowDialog();
        }

        private void HotKey_Click(object sender, RoutedEventArgs e)
        {
            HotKey txt = new HotKey();
            txt.ShowDialog();
        }

        private void WordCount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CountWord();
            }
            catch (Exception z)
            {
                LogLine("Error happened in word count : " + z.ToString());
            }
        }

        /// <summary>
        /// The options dialog is pre-filled from the current config. Only an explicit false result
        /// returns, before any progress starts. The accepted config replaces Buildconfig, so the
        /// next opening shows the same choices. The poem and StopUIEvent are queued together on the
        /// UI thread.
        /// </summary>
        private async void CustomPoetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TextOption? option = new TextOption();
                if (Buildconfig != null)
                {
                    option.Set(Buildconfig);
                }
                var closedByOK = option.ShowDialog();
                if (closedByOK == false)
                {
                    return;
                }
                Buildconfig = option.Config;
                StartUIEvent();
                WordJaltano _jaltano = new WordJaltano(Setup.Instance.WordManager);
                var poem = await _jaltano.WritePoem(Buildconfig);

                ThreadSafe(() =>
                {
                    WritePoem(poem.Lines.ToList());
                    StopUIEvent();
                });
            }
            catch (Exception z)
            {
                LogLine("Error happened on : Custom poetry: " + z.ToString());
            }
        }

        /// <summary>
        /// The whole document text is the seed. The finally block stops progress even when
        /// generation throws.
        /// </summary>
        private async void Sonnet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();

                var lastline = txtNotepad.GetText();
                WordJaltano _jaltano = new WordJaltano(Setup.Instance.WordManager);
                var poem = await _jaltano.WriteSonnet(lastline);
                WritePoem(poem.Lines.ToList());

            }
            catch (Exception z)
            {
                LogLine("Error happened on : Sonnet poetry:" + z.ToString());
            }
            finally
            {
                StopUIEvent();
            }
        }

        private async void Backend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception z)
            {
                LogLine("Error happened on loading dictionary:" + z.ToString());
            }
        }
        /// <summary>
        /// Writes the same poem twice: once to the log console, where each line is timestamped, and
        /// once into the document. The document copy gets a fixed Bengali header, a divider and a
        /// footer with today's date formatted by Speaker.Bengali.ToSafeDateString.
        /// </summary>
        public void WritePoem(List<PlainTextLine> lines)
        {
            LogLine("");
            LogLine("***********************************");
            LogLine("কবিতার-কঃ  মিতালী রায় ***");
            LogLine(Environment.NewLine);
            lines.ToList().ForEach((x) =>
            {
                LogLine(x.Representation);
            });
            LogLine(Environment.NewLine);

            WriteLine("");
            WriteLine("***********************************");
            WriteLine("কবিতার-কঃ  মিতালী রায় ");
            WriteLine("-----------------------------");
            WriteLine(Environment.NewLine);
            lines.ToList().ForEach((x) =>
            {
                WriteLine(x.Representation);
            });
            WriteLine("");
            WriteLine("তারিখঃ " + Speaker.Bengali.ToSafeDateString(DateTime.Now));
            WriteLine("**********************************");
        }

        private void btnShowHideRightPanel_Click(object sender, RoutedEventArgs e)
        {
            ToggleContextPanel();
        }
        /// <summary>
        /// Hidden keeps the panel's layout space, unlike Collapsed, so the editor does not resize
        /// when the panel toggles.
        /// </summary>
        private void ToggleContextPanel()
        {
            if (panelRightPanel.Visibility == Visibility.Visible)
                panelRightPanel.Visibility = Visibility.Hidden;
            else
                panelRightPanel.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Splits on single spaces as CountWord does and reports each word's syllable count to
        /// debug output, the console and the log console.
        /// </summary>
        private void mnuSyllables_Click(object sender, RoutedEventArgs e)
        {
            var text = txtNotepad.GetText();
            var words = text.Split(' ');
            foreach (var i in words)
            {
                var list = Setup.Instance.WordManager.GetSyllable(i);
                System.Diagnostics.Debug.WriteLine($"Word: {i} =>  Syllable Count: {list.Count}");
                System.Console.WriteLine($"Word: {i} => Syllable Count: {list.Count}");
                LogLine($"Word: {i} => Syllable Count: {list.Count}");
            }
        }

        /// <summary>
        /// Sets LineCount to 1 on the shared Buildconfig itself, so the custom poetry dialog later
        /// opens with that value. The current line is the seed, and each generated line is appended
        /// on the UI thread.
        /// </summary>
        private async void SonnetNewLine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                Buildconfig.LineCount = 1;
                var lastline = txtNotepad.GetCurrentLine();
                WordJaltano _jaltano = new WordJaltano(Setup.Instance.WordManager);
                var poem = await _jaltano.WriteNextLine(Buildconfig, lastline);
                ThreadSafe(() =>
                {
                    foreach (var line in poem.Lines)
                    {
                        txtNotepad.AppendLine(line.Representation);
                    }
                    StopUIEvent();
                });
            }
            catch (Exception z)
            {
                LogLine("Error happened on new line generation:" + z.ToString());
            }

        }


        /// <summary>
        /// A true result only means the options were saved. The message asks for a restart, since
        /// this window does not reload them.
        /// </summary>
        private void mnOption_Click(object sender, RoutedEventArgs e)
        {
            ConfigWindow window = new ConfigWindow();
            var result = window.ShowDialog();
            if(result.GetValueOrDefault())
            {
                DorriraMessageBox.Show("Configuration saved, please close and reload the app");
            }
        }

        /// <summary>
        /// Cancelling leaves currentFileName unchanged. On OK, the text is written with
        /// File.WriteAllText's default UTF-8 encoding, and the title is rebuilt to show the path.
        /// </summary>
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = "*.txt|*.txt";
            var result = dlg.ShowDialog();
            if (result == true)
            {
                currentFileName = dlg.FileName;
                File.WriteAllText(currentFileName, txtNotepad.GetText());
                Title = GetFileTitle();
            }

        }

        /// <summary>
        /// With no file name yet this becomes Save As. Otherwise it overwrites the current file
        /// without asking.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrEmpty(currentFileName))
            {
                SaveAs_Click(sender, e);
            }    
            else
            {
                File.WriteAllText(currentFileName, txtNotepad.GetText());
            }
        }

        /// <summary>
        /// Clears the document and forgets the file name, so the title drops back to the base
        /// title.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            currentFileName = "";
            txtNotepad.Document.Blocks.Clear();
            Title = GetFileTitle();
        }

        private void New_Click(object sender, RoutedEventArgs e)
        {
            currentFileName = "";
            txtNotepad.Document.Blocks.Clear();
            Title = GetFileTitle();
        }

        /// <summary>
        /// The file is read before the document is cleared, so a failed read leaves the existing
        /// text in place. The error message is then appended to that text instead of shown in a
        /// dialog.
        /// </summary>
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            var result = dlg.ShowDialog();
            if(result == true)
            {
                try
                {
                    var text = File.ReadAllText(dlg.FileName);
                    txtNotepad.Document.Blocks.Clear();
                    txtNotepad.AppendTextThreadSafe(text);
                    currentFileName = dlg.FileName;
                    Title = GetFileTitle();
                }
                catch(Exception error)
                {
                    txtNotepad.AppendTextThreadSafe(error.Message);
                }
            }
        }

        private void UpdateLocal_Click(object sender, RoutedEventArgs e)
        {
            LocalUpdate keyupdater = new LocalUpdate();
            keyupdater.Show();
        }

        private void UpdateOnline_Click(object sender, RoutedEventArgs e)
        {
            OnlineUpdate keyupdater = new OnlineUpdate(Setup.Instance.Config);
            keyupdater.ShowDialog();
        }

        /// <summary>
        /// Writes each entry of LineRhymeScheme in key order. A "#" line goes before the entries
        /// whose keys are 4, 7, 10, 13 or 16. All lines and StopUIEvent are queued together on the
        /// UI thread.
        /// </summary>
        private async void Villanelle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                WordJaltano _jaltano = new WordJaltano(Setup.Instance.WordManager);
                var poem = await _jaltano.WriteVillanelle(txtNotepad.GetText());
                ThreadSafe(() =>
                {
                    foreach (var item in poem.LineRhymeScheme)
                    {
                        if (item.Key == 4 || item.Key == 7 || item.Key == 10 || item.Key == 13 || item.Key == 16)
                        {
                            this.WriteLine("#");
                            WriteLine(item.Value.TextLine);
                        }
                        else
                        {
                            WriteLine(item.Value.TextLine);
                        }

                    }
                    StopUIEvent();
                });
            }
            catch (Exception z)
            {
                LogLine("Error happened on : Custom Villanelle:" + z.ToString());
            }

        }

        /// <summary>
        /// Works on a clone, so the shared Buildconfig is not changed. The clone gets 22 akshars, 2
        /// lines, odd-even on, an empty rhyme scheme, a minimum of 2 and the whole document as
        /// seed. The generated lines are appended in reverse order, so lines A then B come out as B
        /// then A, between header and footer lines written with WriteLine.
        /// </summary>
        private async void Sloka_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                PoetryBuildConfig slokconfig = Buildconfig.Clone();
                slokconfig.AksharCount = 22;
                slokconfig.LineCount = 2;
                slokconfig.OddEvenEnabled = true;
                slokconfig.RhymeSheme = "";
                slokconfig.MinimumAntomil = 2;
                slokconfig.SeedText = txtNotepad.GetText();
                WordJaltano _jaltano = new WordJaltano(Setup.Instance.WordManager);
                var poem = await _jaltano.WriteTwoLiner(slokconfig);

                ThreadSafe(() =>
                {
                    WriteLine("");
                    WriteLine("***********************************");
                    WriteLine("কবিতার-কঃ  মিতালী রায় ");
                    WriteLine("-----------------------------");
                    WriteLine(Environment.NewLine);
                    foreach (var line in poem.Lines.Reverse())
                    {
                        txtNotepad.AppendLine(line.Representation);
                    }
                    WriteLine("");
                    WriteLine("তারিখঃ " + Speaker.Bengali.ToSafeDateString(DateTime.Now));
                    WriteLine("**********************************");
                    StopUIEvent();


                });
            }
            catch (Exception z)
            {
                LogLine("Error happened on : Sloka poetry:" + z.ToString());
            }
        }

        private void mnAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow about = new AboutWindow(Setup.Instance.Config);
            about.Show();
        }

        /// <summary>
        /// Reloads the word manager synchronously on the UI thread.
        /// </summary>
        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadWordDictionary();
            }
            catch (Exception)
            {
                MessageBox.Show("Error in loading.", "Loading Error.");
            }
        }

        /// <summary>
        /// GetValueOrDefault turns an indeterminate checkbox into false.
        /// </summary>
        private void chkDetectKeyUp_Checked(object sender, RoutedEventArgs e)
        {
            detectKeyUpAndFire = chkDetectKeyUp.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// The first key press while logged out runs the same login-then-load sequence as the login
        /// menu. The loginStarted guard in Login stops a second dialog from opening if events
        /// arrive while one is already showing.
        /// </summary>
        private async void UI_KeyDown(object sender, KeyEventArgs e)
        {
            if (!LoggedInAt.HasValue)
            {
                await Login();
                if (!backEndInitialized.HasValue)
                {
                    await LoadDictionary();
                    backEndInitialized = DateTime.Now;
                }
            }

        }

        /// <summary>
        /// Same login-then-load sequence as UI_KeyDown, started when the mouse enters the window
        /// while logged out.
        /// </summary>
        private async void UI_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!LoggedInAt.HasValue)
            {
                await Login();
                if (!backEndInitialized.HasValue)
                {
                    await LoadDictionary();
                    backEndInitialized = DateTime.Now;
                }
            }

        }


        private void PreviewFeature_Click(object sender, RoutedEventArgs e)
        {
            PreviewFeature p = new PreviewFeature();
            p.ShowDialog();
        }

        /// <summary>
        /// The text range is captured before the dialog opens, so the replacement lands on the same
        /// range even if the caret moves. An empty SelectedWord leaves the text unchanged.
        /// </summary>
        private void mnuIntReplace_Click(object sender, RoutedEventArgs e)
        {
            var range = txtNotepad.GetCurrentTextRange();
            var word = range.Text;
            IntelligentReplace replace = new IntelligentReplace(Setup.Instance.WordManager, word);
            var result = replace.ShowDialog();
            var replacedWord = replace.SelectedWord;
            if (string.IsNullOrEmpty(replacedWord))
                return;
            txtNotepad.ReplaceWord(range, replacedWord);
        }
        /// <summary>
        /// Goes through the same keyUp debouncer and 1000 ms interval as the F4 key.
        /// </summary>
        private void mnuSuggestWords_Click(object sender, RoutedEventArgs e)
        {
                    keyUp.Debounce(1000, async (p) =>
                    {
                        await ShowContexualWords(true);
                    }, null, DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// btnValue's content is parsed as an integer, and int.Parse throws if it is not numeric.
        /// The size only steps down while above 1, so 2 becomes 1 and then stays at 1.
        /// </summary>
        private void btnDecrese_Click(object sender, RoutedEventArgs e)
        {
            int i = int.Parse(btnValue.Content.ToString());
            if( i > 1)
            {
                i--;
                btnValue.Content = i.ToString();
                this.FontSize = i;
            }            
        }

        /// <summary>
        /// The size only steps up while below 60, so 59 becomes 60 and then stays at 60.
        /// </summary>
        private void btnIncrease_Click(object sender, RoutedEventArgs e)
        {
            int i = int.Parse(btnValue.Content.ToString());
            if (i < 60)
            {
                i++;
                btnValue.Content = i.ToString();
                this.FontSize = i;
            }
        }

        /// <summary>
        /// Reapplies the shown size to the window only when it is below 60.
        /// </summary>
        private void btnValue_Click(object sender, RoutedEventArgs e)
        {
            int i = int.Parse(btnValue.Content.ToString());            
            if (i < 60)
            {
                this.FontSize = i;
            }
        }

        /// <summary>
        /// Generates without any config argument and without progress reporting, appending each
        /// line on the UI thread.
        /// </summary>
        private async void Rubics_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WordJaltano _jaltano = new WordJaltano(Setup.Instance.WordManager);
                var poem = await _jaltano.WriteRubix(null);
                ThreadSafe(() =>
                {
                    foreach (var line in poem.Lines)
                    {
                        txtNotepad.AppendLine(line.Representation);
                    }
                });
            }
            catch (Exception z)
            {
                LogLine("Error happened on : Rubuics cube:" + z.ToString());
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The word list is fetched before the dialog opens. The file is written as UTF-16
        /// (Encoding.Unicode) with a 200-character buffer. A five-column header line comes first,
        /// and each following row holds only the word.
        /// </summary>
        private void mnExport_Click(object sender, RoutedEventArgs e)
        {
            var wordlist = Setup.Instance.WordManager.GetAllWords();
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            if (dialog.ShowDialog() == true)
            {
                var file = dialog.FileName;
                using (StreamWriter writer = new StreamWriter(file, false, Encoding.Unicode, 200))
                {
                    var count = 0;
                    string line = string.Format("Word,Tense,POS,Akshar,Sadhu");
                    writer.WriteLine(line);
                    foreach (var i in wordlist)
                    {
                        count++;
                        line = string.Format($"{i.Word}");
                        writer.WriteLine(line);
                    }
                }
                DorriraMessageBox.Show("Done.");
            }



        }

        /// <summary>
        /// The current line is written into the document with a ":" prefix and two newlines before
        /// it is checked, so an empty line still writes ":" before returning. The finally block
        /// then stops progress. Generation uses a clone of Buildconfig.
        /// </summary>
        private async void RandomPoetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                var lastline = txtNotepad.GetCurrentLine();
                WriteLine(":" + lastline + "\n\n");

                if (string.IsNullOrEmpty(lastline))
                {
                    return;
                }

                PoetryBuildConfig slokconfig = Buildconfig.Clone();
                WordJaltano jaltano = new WordJaltano(Setup.Instance.WordManager);
                var todaysPoem = await jaltano.WritePoem(slokconfig);
                WriteLine(todaysPoem.GetText());
                
            }
            catch (Exception ex)
            {
                DorriraMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

       
        /// <summary>
        /// Generated text is added to the document only when the writer dialog returns true.
        /// </summary>
        private void WriteAny_Click(object sender, RoutedEventArgs e)
        {
            SingleWriterWindow writer = new SingleWriterWindow();

            var result = writer.ShowDialog();
            if (result == true)
            {
                WriteLine(writer.GeneratedText);
            }

        }

        /// <summary>
        /// Replaces the in-memory options with freshly initialized defaults and persists them
        /// through ConfigOption.Write.
        /// </summary>
        private void mnuReset_Click(object sender, RoutedEventArgs e)
        {
            Setup.Instance.Config = new ConfigOption();
            Setup.Instance.Config.Initialize();
            Word.Config.ConfigOption.Write(Setup.Instance.Config);
            ZaldaRo.Dorrira.GUI.DorriraMessageBox.Show("Options reset.");
        }
    
        /// <summary>
        /// Contexts whose handle equals this window's own handle are ignored, so SelectedContext
        /// keeps the last other window reported.
        /// </summary>
        public void OnWindowContextChanged(object sender, WindowContext context)
        {
            if (context.WindowHandle != MyHandle)
                SelectedContext = context;
        }

        /// <summary>
        /// Sends the text to the selected window's event hub with that window's handle and returns
        /// the character count. For example, "abc" returns 3. SelectedContext must be non-null
        /// here.
        /// </summary>
        public async Task<int> ConsumeTextAsync(string text)
        {
            await SelectedContext.EventHub.ConsumeTextAsync(text, SelectedContext.WindowHandle);
            return text.Length;
        }

        /// <summary>
        /// The progress bar stays indeterminate while the modal writer dialog is open. The finally
        /// block stops it whether the dialog is accepted, cancelled or throws, and exceptions are
        /// swallowed.
        /// </summary>
        private void UseAIGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartProgress();
                SingleWriterWindow writer = new SingleWriterWindow(new BookGenerationConfig { OpenMenu = true });

                var result = writer.ShowDialog();
                if (result == true)
                {
                    WriteLine(writer.GeneratedText);
                    return;

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                StopProgress();
            }
        }

        private void UseOllamaGen_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hands external text to the editor's AddText extension.
        /// </summary>
        public void SetContentText(string text)
        {
            txtNotepad.AddText(text);
        }
    }
}
