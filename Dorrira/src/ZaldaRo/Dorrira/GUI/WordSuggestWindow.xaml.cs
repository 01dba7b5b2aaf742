/*
 * Shows a floating list of word suggestions for the text being typed and writes the chosen word
 * back into the active window through the keys hub. HandleHandledKey receives translated
 * keystrokes. It builds ranked candidates from the key's character family and from spell
 * suggestions for the last typed word, then shows the window. HandleUnHandledKey passes other keys
 * to ControlKeyPressed, where arrow and page keys turn on navigation and move through the current
 * listing. Return or Space send the selected word through SendSelection and ReplaceWords only
 * while navigation is on and the window is marked visible. The three listings, currentListView,
 * the navigation and visibility flags, the last translated key and the captured EventHub and
 * ContextWindowOpener are shared by these paths, and UI changes are made through
 * Dispatcher.Invoke.
 */
using ZaldaRo.Dorrira.Models;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Models.UI;
using ZaldaRo.WindowsKeyMapper.Translator;
using ZaldaRo.WindowsKeyMapper.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using XZen.Blogger.Models;
using XZen.Core.Diagnostic;
using Console = XZen.Core.Diagnostic.Console;
using Keys = System.Windows.Forms.Keys;
using ListBox = System.Windows.Controls.ListBox;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for WordSuggestWindow.xaml
    /// </summary>
    public partial class WordSuggestWindow : Window, IKeyConsumer
    {

        /// <summary>
        /// Last key seen by HandleHandledKey; SendSelection uses it to decide how much typed text
        /// to erase, and the Space path sets it to null so a later send inserts without
        /// backspacing.
        /// </summary>
        TranslatedKey _translatedKey;
        /// <summary>
        /// Started and stopped around each pattern-match query; FillComboBoxWord skips the spell
        /// lookup while it reports IsRunning.
        /// </summary>
        WaitWatch throttle;

        /// <summary>
        /// Loads the throttle period and both word limits from configuration, then builds three
        /// listings: keystroke suggestions on tabKeys, plus next and previous words, which share
        /// tabWords; the keystroke listing starts as current.
        /// </summary>
        public WordSuggestWindow()
        {
            InitializeComponent();

            UtilityExtn.HideMinimizeAndMaximizeButtons(this);
            throttle = new WaitWatch
            {
                RunOnEachMilliseconds = global::Dorrira.NET48.Keyboard.Config.UIExtn.ConfigurationExtension.Generative_GetKeyPressWaitMilli(Setup.Instance.Config),
                TotalCounter = 100
            };
            DataContext = this;
            // These assignments overwrite the static defaults of 15, so each new window resets the
            // shared limits from configuration.
            MAX_NEXT_COUNT = global::Dorrira.NET48.Keyboard.Config.UIExtn.ConfigurationExtension.Generative_GetNextWordCount(Setup.Instance.Config);
            MAX_TOTALDISPLAY_COUNT = global::Dorrira.NET48.Keyboard.Config.UIExtn.ConfigurationExtension.Generative_GetTotalWordsCount(Setup.Instance.Config);
            listings = new List<WordListing>();
            KeyStrokeWords = new WordListing
            {
                TabIndex = 0,
                Tab = tabKeys,
                View = keyStrokeListView,
                Words = new SelectedWordList(null)
            };
            NextWords = new WordListing
            {
                TabIndex = 1,
                Tab = tabWords,
                View = nextListView,
                Words = new SelectedWordList(null)
            };
            PreviousWords = new WordListing
            {
                TabIndex = 2,
                Tab = tabWords,
                View = previousListView,
                Words = new SelectedWordList(null)
            };
            listings.Add(KeyStrokeWords);
            listings.Add(NextWords);
            listings.Add(PreviousWords);
            currentListView = KeyStrokeWords;
        }
        public WordListing KeyStrokeWords { get; set; }
        public WordListing NextWords { get; set; }
        public WordListing PreviousWords { get; set; }
        public IKeyPatternMatch KeyPatternMatch { get; set; }
        public KeysHub EventHub { get; set; }
        public WindowContext ContextWindowOpener { get; set; }

        public List<WordListing> listings { get; set; }
        /// <summary>
        /// Set to true only by PageUp, PageDown and the arrow keys; Return and Space send a
        /// selection only while it is true.
        /// </summary>
        public bool IsNavigationActivated { get; set; } = false;
        /// <summary>
        /// Checked before every Show call, because a closed WPF window cannot be shown again.
        /// </summary>
        public bool IsClosed = false;
        public bool IsFormVisible = true;
        /// <summary>
        /// The listing whose selection the arrow keys move and Return or Space sends; Tab, the page
        /// keys and the fill paths switch it.
        /// </summary>
        private WordListing currentListView;
        int activatedPauseCount = 0;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The handle is narrowed through int to the uint the registry takes; a failure
                // here is only logged.
                var hwnd = (uint)(int)new WindowInteropHelper(this).Handle;
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily(hwnd);
            }
            catch (Exception ed)
            {
                Console.WriteError(ed, true);
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            IsClosed = true;
        }


        private bool displayWordsAtSpace = false;
        /// <summary>
        /// Always returns true, so HandleHandledKey fills and shows suggestions whenever the active
        /// window carries an EventHub.
        /// </summary>
        public bool IsAllConditionGoodForDisplayOptions()
        {
            return true;
        }
        public bool IsGoodToSendSelection()
        {
            return IsNavigationActivated && IsFormVisible;
        }
        #region Key Consumer

        /// <summary>
        /// Resets the navigation and visibility flags and forgets the target window, but does not
        /// hide the window itself; Clear does that, which is why callers pair the two.
        /// </summary>
        public void HideSuggestWindows()
        {
            IsNavigationActivated = false;
            ContextWindowOpener = null;
            IsFormVisible = false;
        }
        public void HandleHandledKey(WindowContext activeWindow, TranslatedKey keyAkshar)
        {
            try
            {
                // A key that produced no translated strokes leaves the window and its state
                // unchanged.
                if (keyAkshar.TranslatedKeyStrokes.Count <= 0)
                {
                    return;
                }
                _translatedKey = keyAkshar;
                ContextWindowOpener = activeWindow;
                var eventHub = activeWindow?.EventHub;
                // Without an EventHub nothing can be queried or sent, so the lists are emptied and
                // the window is hidden instead.
                if (eventHub != null) EventHub = eventHub;
                else
                {
                    Clear();
                    return;
                }
                try
                {
                    if (IsAllConditionGoodForDisplayOptions())
                    {
                        // FillComboBoxWord makes its own dispatcher calls for list and text
                        // updates, so only showing the window is marshalled here.
                        FillComboBoxWord(keyAkshar);
                        Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                if (!IsClosed)
                                {
                                    {
                                        currentListView.Reset();
                                    }
                                    Show();
                                    IsFormVisible = true;
                                    tabMain.SelectedIndex = 0;
                                    // Setting Topmost and then clearing it in finally raises the
                                    // window above others without leaving it pinned on top.
                                    Topmost = true;
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteError(e, true);
                            }
                            finally
                            {
                                Topmost = false;
                            }
                        });
                    }
                }
                catch (Exception es)
                {
                    Console.WriteError(es, true);
                }

            }
            catch (Exception es)
            {
                Console.WriteError(es, true);
            }


        }
        /// <summary>
        /// Records the active window and its hub, then hands the key to ControlKeyPressed; unlike
        /// the handled path, a window without a hub returns here without clearing.
        /// </summary>
        public void HandleUnHandledKey(WindowContext activeWindow, VirtualKeyArgs keyPressed)
        {
            try
            {
                ContextWindowOpener = activeWindow;
                var eventHub = activeWindow?.EventHub;
                if (eventHub != null) EventHub = eventHub;
                else return;
                try
                {
                    try
                    {
                        ControlKeyPressed(keyPressed);
                    }
                    catch (Exception es)
                    {
                        Console.WriteError(es, true);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteError(ex, true);
                }
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }

        }


        /// <summary>
        /// Suggests words likely to follow (rank 5) and to precede (rank 10) the last non-blank
        /// word of the previous line. Each list is replaced only when its query returns something,
        /// so an empty result leaves the old entries in place.
        /// </summary>
        public void FillNextPreviousByLastWord()
        {
            var suggestiveOptions = listings.Where(x => x.View == keyStrokeListView).FirstOrDefault();
            var nextList = listings.Where(x => x.View == nextListView).FirstOrDefault();
            var previousList = listings.Where(x => x.View == previousListView).FirstOrDefault();
            var lastTypedLine = EventHub?.GetPreviousLine();
            var direct = lastTypedLine.Split(' ');
            // Blank pieces from repeated spaces are dropped, so "ab  cd " gives "cd" as the last
            // word.
            var words = direct.Where(x => x.Trim().Length > 0).ToList();
            var lastWords = words.LastOrDefault();
            if (!string.IsNullOrEmpty(lastWords))
            {
                try
                {
                    throttle.Start();
                    // Asks the matcher for up to MAX_NEXT_COUNT matches, then keeps at most
                    // MAX_TOTALDISPLAY_COUNT of them.
                    var nextWords = KeyPatternMatch.NextWord(lastWords, MAX_NEXT_COUNT).Cast<LikeWord>().Take(MAX_TOTALDISPLAY_COUNT).Select(x =>
                    {
                        var word = new RankedWord(x.Word)
                        {
                            Rank = 5
                        };
                        return word;
                    }).ToList();
                    if (nextWords.Any())
                    {
                        nextListView.Dispatcher.Invoke(() =>
                        {
                            nextList.Words.OptionWords.Clear();
                            nextList.Words.OptionWords.InsertRange(nextWords);
                        });
                    }

                    var previousWords = KeyPatternMatch.PreviousWord(lastWords, MAX_NEXT_COUNT).Cast<LikeWord>().Take(MAX_TOTALDISPLAY_COUNT).Select(x =>
                    {
                        var word = new RankedWord(x.Word)
                        {
                            Rank = 10
                        };
                        return word;
                    }).ToList();
                    if (previousWords.Any())
                    {
                        previousListView.Dispatcher.Invoke(() =>
                        {
                            previousList.Words.OptionWords.Clear();
                            previousList.Words.OptionWords.InsertRange(previousWords);

                        });
                    }
                    // The preview line shows the last three words followed by the top next-word
                    // candidate.
                    var line = " :" + EventHub.GetLastFewWords(3) + " " + nextWords.FirstOrDefault()?.Word;
                    UpdateLineText(line);
                }
                catch (Exception)
                {
                }
                finally
                {
                    throttle.Stop();
                }

            }
        }
        /// <summary>
        /// Builds the keystroke list from the pressed key's character family, its combined and
        /// single character strings, and spell suggestions for the last word of the previous line.
        /// These are merged, de-duplicated, sorted, shown with one entry preselected, and the three
        /// text boxes are updated.
        /// </summary>
        public void FillComboBoxWord(TranslatedKey pressedKey)
        {
            var suggestiveOptions = listings.Where(x => x.View == keyStrokeListView).FirstOrDefault();
            var nextList = listings.Where(x => x.View == nextListView).FirstOrDefault();
            var previousList = listings.Where(x => x.View == previousListView).FirstOrDefault();
            var wordList = new List<RankedWord>();
            // Letters taken straight from the key all get rank 1, so they sort ahead of
            // higher-ranked spell suggestions.
            var directLetterList = EventHub.GetFamily(pressedKey).Distinct().Select(x => new RankedWord(x)
            {
                Rank = 1
            }).ToList();
            directLetterList.Add(new RankedWord(pressedKey.GetCombinedCharacterString())
            {
                Rank = 1
            });
            directLetterList.Add(new RankedWord(pressedKey.GetCharacterString())
            {
                Rank = 1
            });
            wordList.AddRange(directLetterList);
            var lastTypedLine = EventHub?.GetPreviousLine() ?? "";
            var direct = lastTypedLine.Split(' ');
            // Split keeps empty pieces, so a line ending in a space gives an empty last word and
            // the spell lookup below is skipped.
            var lastWords = direct.LastOrDefault();

            var englishSequence = string.Join("", EventHub.GetTranslatorEnglishSequences());
            // The keystroke tab becomes current, so arrows pressed after typing move through these
            // suggestions.
            tabMain.Dispatcher.Invoke(() =>
            {
                tabMain.SelectedItem = tabKeys;
                currentListView = suggestiveOptions;
            });
            if (!string.IsNullOrEmpty(lastWords))
            {
                if (pressedKey != null && lastWords.Length > 0)
                {
                    {
                        if (!throttle.IsRunning)
                        {
                            try
                            {
                                throttle.Start();
                                // The length argument grows with the word: "ab" gives 2 + 6 = 8,
                                // and "abcd" gives 4 + 24 = 28.
                                var len = lastWords.Length < 3 ? (lastWords.Length + 6) : (lastWords.Length + 24);
                                // Twice the usual counts are requested and kept, because
                                // duplicates are removed and direct letters are added before
                                // display.
                                var similar = KeyPatternMatch.GetSpellSuggestion(lastWords, MAX_NEXT_COUNT * 2, len).Cast<LikeWord>();
                                // Spell suggestions keep the Rank the matcher gave them, unlike
                                // the fixed ranks used for direct letters and for next or previous
                                // words.
                                var final = similar.OrderBy(x => x.Rank).Take(MAX_TOTALDISPLAY_COUNT * 2).
                                    Select(x =>
                                    {
                                        var word = new RankedWord(x.Word);
                                        word.Rank = x.Rank;
                                        return word;
                                    });
                                wordList.AddRange(final);
                            }
                            catch (Exception es)
                            {
                                // A lookup failure only goes to debug output, and the direct
                                // letters are still shown.
                                Debug.WriteLine(es);
                            }
                            finally
                            {
                                throttle.Stop();
                            }
                        }
                    }
                }
            }
            if (wordList.Any())
            {

                // A single space entry with rank 1 is placed in front of the candidates before
                // sorting.
                wordList = wordList.Prepend(new RankedWord(" ")
                {
                    Rank = 1
                }).ToList();
                // Distinct keeps the first of each group the comparer treats as equal; the rest
                // are sorted by rank, then shortest word first, and the stable sort keeps the
                // space ahead of equal-rank one-letter entries.
                wordList = wordList.Distinct(new RankWordComparer()).OrderBy(x => x.Rank).ThenBy(x => x.Word.Length).ToList();
                // The first rank-4 candidate, if there is one, becomes the preselection.
                var selected = wordList.Where(x => x.Rank == 4).FirstOrDefault();
                keyStrokeListView.Dispatcher.Invoke(() =>
                {
                    suggestiveOptions.Words.OptionWords.Clear();
                    suggestiveOptions.Words.OptionWords.InsertRange(wordList);
                    if (selected != null)
                    {
                        suggestiveOptions.Words.SelectedIndex = suggestiveOptions.Words.GetIndex(selected);
                    }
                    else
                    {
                        // Without a rank-4 entry, index 1 is chosen, which skips whatever sorted
                        // first; only this branch also copies the index to the ListView.
                        suggestiveOptions.Words.SelectedIndex = wordList.Count < 1 ? 0 : 1;
                        keyStrokeListView.SelectedIndex = suggestiveOptions.Words.SelectedIndex;
                    }
                });
            }

            UpdateLineText(lastTypedLine);
            // txtTranslatedKeys receives the last typed word, and SendSelection later backspaces
            // over its trimmed length.
            UpdateBanglaText(lastWords);
            UpdateEnglishText(englishSequence);
        }

        #endregion
        /// <summary>
        /// Dispatches a control key: Tab switches listings, Return and Space send or dismiss,
        /// Escape dismisses, the page keys turn on navigation and arrows move the selection;
        /// e.Handled records whether the key was consumed here.
        /// </summary>
        private void ControlKeyPressed(VirtualKeyArgs e)
        {
            try
            {
                Console.WriteLine($"HandleControlKeyPressed: {e.Key}");
                // in win32, VK_TAB = 0x09 (9), same as Tab
                if (e.Key == Keys.Tab)
                {
                    // Tab moves from the keystroke tab to previous words, from the words tab to
                    // next words, and otherwise to the lowest TabIndex, without changing the
                    // selected tab in tabMain.
                    if (tabMain.SelectedIndex == 0)
                    {
                        currentListView = listings.Where(x => x.View == previousListView).FirstOrDefault();
                    }
                    else if (tabMain.SelectedIndex == 1)
                    {
                        currentListView = listings.Where(x => x.View == nextListView).FirstOrDefault();
                    }
                    else currentListView = listings.OrderBy(x => x.TabIndex).FirstOrDefault();
                    currentListView.View.Dispatcher.Invoke(() =>
                    {
                        currentListView.Reset();
                        currentListView.View.Focus();
                    });
                    e.Handled = true;
                    // Turning navigation off means a Return or Space pressed right after Tab does
                    // not send until an arrow or page key is pressed.
                    IsNavigationActivated = false;
                }
                else if (e.Key == Keys.Return)
                {
                    // Return sends the selection and is swallowed only while navigating with the
                    // window visible; otherwise the newline is recorded by the hub and passed
                    // through.
                    if (IsGoodToSendSelection())
                    {
                        SendSelection(currentListView.Words.SelectedWord);
                        EventHub.ConsumeNewline();
                        Clear();
                        EventHub?.Clear();
                        e.Handled = true;
                    }
                    else
                    {
                        EventHub.ConsumeNewline();
                        e.Handled = false;
                        Clear();
                        EventHub?.Clear();
                    }

                    IsNavigationActivated = false;
                }
                else if (e.Key == Keys.Space)
                {
                    // Space sends only while navigating; otherwise it drops the last key, so a
                    // later send inserts without backspacing, and may start the next-word fill.
                    if (IsGoodToSendSelection())
                    {
                        SendSelection(currentListView.Words.SelectedWord);
                        IsNavigationActivated = false;
                        e.Handled = true;
                        HideSuggestWindows();
                        Clear();
                        EventHub?.Clear();

                    }
                    else
                    {

                        _translatedKey = null;
                        Clear();
                        EventHub?.Clear();
                        if (displayWordsAtSpace)
                        {
                            // The fill runs on a background task, while showing the window and
                            // switching to the words tab go through the dispatcher.
                            var task = Task.Factory.StartNew(() =>
                            {
                                FillNextPreviousByLastWord();
                                Dispatcher.Invoke(() =>
                                {
                                    try
                                    {
                                        currentListView = listings.Where(x => x.View == nextListView).FirstOrDefault();
                                        currentListView.Reset();
                                        if (!IsClosed)
                                        {
                                            Show();
                                            IsFormVisible = true;
                                            tabMain.Dispatcher.Invoke(() =>
                                            {
                                                tabMain.SelectedIndex = 1;
                                            });
                                            Topmost = true;
                                        }
                                    }
                                    catch (Exception es)
                                    {
                                        Console.WriteError(es, true);
                                    }
                                    finally
                                    {
                                        Topmost = false;
                                    }
                                });
                            });
                        }
                        activatedPauseCount++;
                        IsNavigationActivated = false;
                        // The space keystroke is marked handled in both branches.
                        e.Handled = true;
                    }

                }
                else if (e.Key == Keys.Escape)
                {
                    {
                        activatedPauseCount = 0;
                        Clear();
                        EventHub?.Clear();
                        e.Handled = true;
                        HideSuggestWindows();
                        IsNavigationActivated = false;
                    }
                }
                else if (e.Key == Keys.Prior)
                {
                    // When the window is marked hidden, the page keys only clear, and e.Handled is
                    // left as it arrived.
                    if (!IsFormVisible)
                    {
                        Clear();
                        return;
                    }
                    // PageUp and PageDown behave the same: each turns on navigation, picks the
                    // listing by tab as Tab does, and resets its selection to the first entry.
                    IsNavigationActivated = true;
                    if (tabMain.SelectedIndex == 0)
                    {
                        currentListView = listings.Where(x => x.View == previousListView).FirstOrDefault();
                    }
                    else if (tabMain.SelectedIndex == 1)
                    {
                        currentListView = listings.Where(x => x.View == nextListView).FirstOrDefault();
                    }
                    else
                        currentListView = listings.OrderBy(x => x.TabIndex).FirstOrDefault();
                    currentListView.Reset();

                }
                else if (e.Key == Keys.Next)
                {
                    if (!IsFormVisible)
                    {
                        Clear();
                        return;
                    }
                    IsNavigationActivated = true;
                    if (tabMain.SelectedIndex == 0)
                    {
                        currentListView = listings.Where(x => x.View == previousListView).FirstOrDefault();
                    }
                    else if (tabMain.SelectedIndex == 1)
                    {
                        currentListView = listings.Where(x => x.View == nextListView).FirstOrDefault();
                    }
                    else currentListView = listings.OrderBy(x => x.TabIndex).FirstOrDefault();
                    currentListView.Reset();

                }
                else if (e.Key == Keys.Up || e.Key == Keys.Right)
                {
                    if (!IsFormVisible)
                    {
                        Clear();
                        return;
                    }

                    IsNavigationActivated = true;
                    // Arrows act only on a non-empty list; once RightArrow runs, the key is always
                    // marked handled, even if the call throws.
                    if (currentListView.Words.OptionWords.Count() > 0)
                    {
                        try
                        {
                            RightArrow(e, currentListView);
                        }
                        finally
                        {
                            e.Handled = true;
                        }
                    }

                }
                else if (e.Key == Keys.Down || e.Key == Keys.Left)
                {

                    if (!IsFormVisible)
                    {
                        Clear();
                        return;
                    }

                    IsNavigationActivated = true;
                    if (currentListView.Words.OptionWords.Count() > 0)
                    {
                        try
                        {
                            LeftArrow(e, currentListView);
                        }
                        finally
                        {
                            e.Handled = true;
                        }
                    }
                }
                else
                {
                    e.Handled = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }

        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the object itself if it is a
        /// ScrollViewer, otherwise the first one found below it, or null if there is none.
        /// </summary>
        public static DependencyObject GetScrollViewer(DependencyObject o)
        {
            // Return the DependencyObject if it is a ScrollViewer
            if (o is ScrollViewer)
            { return o; }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);

                var result = GetScrollViewer(child);
                if (result == null)
                {
                    continue;
                }
                else
                {
                    return result;
                }
            }

            return null;
        }
        /// <summary>
        /// Shifts the list's viewer back by 3 offset units; nothing happens if the list has no
        /// ScrollViewer.
        /// </summary>
        private void OnScrollUp(ListView listView1)
        {
            var scrollViewer = GetScrollViewer(listView1) as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 3);
            }
        }

        private void OnScrollDown(ListView listView1)
        {
            var scrollViewer = GetScrollViewer(listView1) as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 3);
            }
        }

        /// <summary>
        /// Ties a word list to its ListView and tab; TabIndex orders the listings when Tab or the
        /// page keys fall back to the first one.
        /// </summary>
        public class WordListing
        {
            public int TabIndex { get; set; }
            public TabItem Tab { get; set; }
            public ListView View { get; set; }
            /// <summary>
            /// Selects index 0 of the word list, not of the ListView.
            /// </summary>
            public void Reset()
            {
                Words.SelectedIndex = 0;
            }
            public SelectedWordList Words { get; set; } = new SelectedWordList(null);
        }
        /// <summary>
        /// Types letter into the target window through the hub. A non-negative count first sends
        /// that many Back presses, while a negative count types that many spaces before the letter.
        /// Returns false without sending anything when no context window is available or no target
        /// is known.
        /// </summary>
        public bool ReplaceWords(string letter, int backspacesLength)
        {
            if (!Setup.Instance.ContextWindowsRegistry.IsWindowsContextAvailable()) return false;

            if (ContextWindowOpener == null) return false;
            var args = new VirtualKeyArgs()
            {
                Key = Keys.Back,
                WindowHandle = ContextWindowOpener.WindowHandle
            };
            var ttlKey = new TranslatedKey(args)
            {
                TargetWindow = ContextWindowOpener.WindowHandle
            };

            if (backspacesLength < 0)
            {
                // Counts down from 0, so -2 runs twice: two spaces, then the letter.
                for (int i = 0; i > backspacesLength; i--)
                {
                    EventHub?.ConsumeText(" ", ContextWindowOpener.WindowHandle);
                }
                EventHub?.ConsumeText(letter, ContextWindowOpener.WindowHandle);
            }
            else
            {
                // For a count of 3, AddBack runs three times, and that translation is sent before
                // the word is typed.
                for (int i = 0; i < backspacesLength; i++)
                {
                    ttlKey.AddBack();
                }
                EventHub?.ConsumeTranslation(ttlKey);
                EventHub?.ConsumeText(letter, ContextWindowOpener.WindowHandle);
            }
            return true;
        }

        /// <summary>
        /// Each text update is marshalled to the dispatcher of its own control.
        /// </summary>
        public void UpdateLineText(string text)
        {
            txtLine.Dispatcher.Invoke(() =>
            {
                txtLine.Text = text;
            });
        }
        public void UpdateEnglishText(string text)
        {
            txtEnglishKeys.Dispatcher.Invoke(() =>
            {
                txtEnglishKeys.Text = text;
            });
        }
        public void UpdateBanglaText(string text)
        {
            txtTranslatedKeys.Dispatcher.Invoke(() =>
            {
                txtTranslatedKeys.Text = text;
            });
        }
        /// <summary>
        /// Empties the hub input and every listing and hides the window, but leaves IsFormVisible
        /// unchanged; HideSuggestWindows clears that flag.
        /// </summary>
        public void Clear()
        {
            EventHub?.Clear();
            IsNavigationActivated = false;
            foreach (var item in listings)
            {
                item.View.Dispatcher.Invoke(() =>
                {
                    item.Words.OptionWords.Clear();
                });

            };
            Dispatcher.Invoke(() =>
            {
                Hide();
            });

        }
        /// <summary>
        /// Inserts the chosen word, choosing how much typed text to erase based on the last handled
        /// key, then clears everything; a null or empty word is ignored.
        /// </summary>
        public void SendSelection(IRankedWord suggestedWord)
        {
            if (suggestedWord == null) return;
            try
            {
                if (!string.IsNullOrEmpty(suggestedWord.Word))
                {
                    // After a Space, or when no key has been handled, only words ranked above 4
                    // are inserted, with no backspaces: next words (5), previous words (10) and
                    // higher-ranked spell suggestions.
                    if (_translatedKey == null || _translatedKey.Source.Key == Keys.Space)
                    {
                        if (suggestedWord.Rank > 4)
                        {
                            ReplaceWords(suggestedWord.Word.Trim(), 0);

                        }
                    }
                    else
                    {
                        // Otherwise the word held in txtTranslatedKeys is erased, so "ab" gives 2
                        // backspaces; a word ranked 4 or lower erases only the last key's combined
                        // characters instead.
                        var backSpaceLength = txtTranslatedKeys.Text.Trim();
                        if (suggestedWord.Rank <= 4)
                        {
                            backSpaceLength = _translatedKey.GetCombinedCharacterString();
                        }

                        ReplaceWords(suggestedWord.Word.Trim(), backSpaceLength.Length);
                    }
                    UpdateBanglaText("");

                    Clear();
                    EventHub?.Clear();
                }
            }
            catch (Exception ex)
            {
               Console.WriteError(ex, true);
            }
            finally
            {
                IsNavigationActivated = false;
            }
        }

        /// <summary>
        /// Moves the selection back one place while it is above 0 and within the list; at index 0
        /// the press dismisses the window instead of wrapping around.
        /// </summary>
        private void LeftArrow(VirtualKeyArgs e, WordListing listing)
        {
            listing.View.Dispatcher.Invoke(() =>
            {
                if (listing.Words.SelectedIndex > 0 && listing.Words.SelectedIndex < listing.Words.OptionWords.Count())
                {
                    listing.Words.Decrement();
                    var input = listing.Words.Select();
                    UpdateEnglishText(input?.Word);
                    // The preview line shows the last three words with the newly highlighted
                    // candidate.
                    var line = " :" + EventHub.GetLastFewWords(3) + " " + input?.Word;
                    UpdateLineText(line);

                    OnScrollUp(listing.View);
                }
                else
                {
                    Clear();
                    EventHub?.Clear();
                    e.Handled = true;
                    HideSuggestWindows();
                }
            });
        }
        /// <summary>
        /// Moves the selection forward while it is before the last entry, and pressing past the end
        /// dismisses the window: with 5 entries, index 3 moves to 4, and a press at index 4 closes.
        /// </summary>
        private void RightArrow(VirtualKeyArgs e, WordListing listing)
        {
            listing.View.Dispatcher.Invoke(() =>
            {
                if (listing.Words.SelectedIndex < listing.Words.OptionWords.Count - 1)
                {
                    listing.Words.Increment();
                    var input = listing.Words.Select();
                    UpdateEnglishText(input?.Word);
                    var line = " :" + EventHub.GetLastFewWords(3) + " " + input?.Word;
                    UpdateLineText(line);
                    OnScrollDown(listing.View);
                }
                else
                {
                    Clear();
                    EventHub?.Clear();
                    e.Handled = true;
                    HideSuggestWindows();
                    IsNavigationActivated = false;
                }
            });
        }

        /// <summary>
        /// Static, so every instance shares the limits loaded by the most recent constructor.
        /// </summary>
        public static int MAX_NEXT_COUNT = 15;
        public static int MAX_TOTALDISPLAY_COUNT = 15;


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// DragMove is called only for the left button, which it needs to be pressed.
        /// </summary>
        private void btnHandle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void cmbSuggestedWord_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                SendSelection(currentListView.Words.SelectedWord);
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        /// <summary>
        /// Any key released while the list has focus sends the current selection.
        /// </summary>
        private void cmbSuggestedWord_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                SendSelection(currentListView.Words.SelectedWord);
            }
            catch (Exception ex)
            {
                Console.WriteError(ex, true);
            }
        }

        /// <summary>
        /// Each item's TextBox carries its RankedWord as DataContext; anything else casts to null,
        /// which SendSelection ignores.
        /// </summary>
        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null)
            {
                var wrd = textbox.DataContext as RankedWord;
                SendSelection(wrd);
            }


        }
    }
}
