/*
 * Sits between the keyboard source and the consumers of translated text. ProduceMappedKey sorts
 * each incoming key: shortcuts and up/down arrows pass through, backspace is applied at once, and
 * spaces, Enter and configured layout keys are queued. A WinForms timer started by Start dequeues
 * one key per tick and hands it to ConsumeKey, which translates it with the Avro translator and
 * sends the result to every consumer. The consumers are the window consumer and a line buffer, and
 * the line buffer also supplies the current line and word. StartUp must run before any key
 * arrives, because it builds the queue, the consumers and the translator that every other method
 * uses.
 */
using ZaldaRo.WindowsKeyMapper.Data;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Layout;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using XZen.Core.Diagnostic;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
    public class KeysHub
    {
        /// <summary>
        /// Tick interval of the queue timer, in milliseconds. It is read once, when Start creates
        /// the timer.
        /// </summary>
        public static int MAX_MILLISECONDS_WAIT = 2;
        /// <summary>
        /// When false, Start creates no timer, so queued keys are not drained by this class.
        /// </summary>
        public static bool SYNC_WORK_ENABLED = true;

        public static int MAX_WORD_IN_LINE = 96;

        /// <summary>
        /// Window handle of the last key that was produced.
        /// </summary>
        public uint LastUsedWindowHandle { get; set; } = 0;

        /// <summary>
        /// Raised for each backspace, and for each accepted translation that ConsumeKey handles
        /// with sync false and that is not null.
        /// </summary>
        public event EventHandler<TranslatedKey> OnKeyTranslated;

        public string GetPreviousLine()
        {
            return _lineConsumer.GetLine();
        }

        public string WordInProgress()
        {
            var previousLine = GetPreviousLine() ?? "";
            // Last space-separated piece of the current line. After a trailing space the result is
            // an empty string.
            return previousLine.Split(' ').LastOrDefault();
        }

        public string GetLastFewWords(int numbersInLine)
        {
            // Blank pieces are dropped before the last numbersInLine words are taken, so runs of
            // spaces do not count as words.
            var words = _lineConsumer.GetLine().Split(' ').Where(x => x.Trim().Length > 0);
            return string.Join(" ", words.TakeLast(numbersInLine));
        }

        /// <summary>
        /// Provide space.
        /// </summary>
        /// <returns></returns>
        public string ConsumeSpace()
        {
            // Only the translator's word is reset; the space character itself is sent separately
            // by ConsumeKey.
            _translator.ConsumeSpace();
            return GetPreviousLine();
        }
        public List<string> ConsumeNewline()
        {
            return _lineConsumer.ConsumeNewline();
        }

        public string GetTranslatorInProgressWord()
        {
            return _translator.InProgressPhrase;
        }

        Queue<VirtualKeyArgs> _queueKeyPressedWaitingActions;
        private IKeyPatternMatch matchMaker = new StringKeyPatternMatch("abcdefghijklmnopqrstuvwxyz0987654321");
        public IKeyPatternMatch MatchMaker
        {
            get => matchMaker;
            // The setter also passes the new matcher to an existing translator, so both stay on
            // the same instance.
            set { matchMaker = value; if (_translator != null) _translator.MatchMaker = value; }
        }

        /// <summary>
        /// Consumers of the translated keys.
        /// </summary>
        private List<IVirtualKeyConsumer> Consumers { get; set; } = new List<IVirtualKeyConsumer>();

        AvroKeyTranslator _translator;
        KeyboardLayout layoutDefault;
        /// <summary>
        /// Set while ConsumeKey runs from a tick. It stops a later tick from dequeueing while an
        /// earlier key is still being handled.
        /// </summary>
        private bool QueueOperationInProgress = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public KeysHub()
        {
            // StartUp builds and fills a new layout again, so this first one is replaced straight
            // away.
            layoutDefault = new AvroKeyboardLayout();
            layoutDefault.Fill();
            StartUp();
        }

        /// <summary>
        /// Each call adds another window consumer and line consumer to Consumers without removing
        /// earlier ones, while the translator is rebuilt with only the newest line consumer.
        /// </summary>
        public void StartUp()
        {
            layoutDefault = new AvroKeyboardLayout();
            layoutDefault.Fill();
            _queueKeyPressedWaitingActions = new Queue<VirtualKeyArgs>();
            _lineConsumer = new StringBuilderConsumer();
            windowConsumer = new WindowConsumer();
            Consumers.Add(windowConsumer);
            Consumers.Add(_lineConsumer);
            _translator = new AvroKeyTranslator(layoutDefault)
            {
                LineConsumer = _lineConsumer,
                MatchMaker = this.MatchMaker
            };
        }

        bool started = false;
        public void Start()
        {
            // The started flag makes repeated Start calls create only one timer.
            if (!started)
            {
                started = true;
                if (SYNC_WORK_ENABLED)
                {
                    this.timer = new System.Windows.Forms.Timer();
                    this.timer.Interval = MAX_MILLISECONDS_WAIT;
                    this.timer.Tick += new EventHandler(Timer_Tick);

                    this.timer.Start();
                }
            }
        }

        public void Stop()
        {
            if (started)
            {
                started = false;
                if (SYNC_WORK_ENABLED)
                {
                    // A fresh delegate for the same method and target compares equal, so this
                    // removes the handler that Start added.
                    this.timer.Tick -= new EventHandler(Timer_Tick);
                    this.timer?.Dispose();
                    this.timer = null;
                    started = false;
                }
            }
        }

        public void CloseUp()
        {
            Stop();
            ClearQueue();
        }

        private void ClearQueue()
        {
            // Drops keys still waiting in the queue, so keys pressed just before closing are not
            // sent.
            _queueKeyPressedWaitingActions.Clear();
        }
        private bool QueueEmpty()
        {
            return this._queueKeyPressedWaitingActions.Count <= 0;
        }
        int breakCount = 0;
        int backspaceCount = 0;
        System.Windows.Forms.Timer timer;

        /// <summary>
        /// Handles at most one queued key per tick, so a burst of keys drains at one key every
        /// interval.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!QueueEmpty())
            {
                if (!QueueOperationInProgress)
                {
                    try
                    {
                        QueueOperationInProgress = true;
                        // The finally block clears the flag even if ConsumeKey throws.
                        ConsumeKey(_queueKeyPressedWaitingActions.Dequeue());
                    }
                    finally
                    {
                        QueueOperationInProgress = false;
                    }
                }
                else
                {
                    // Counts ticks that find the flag still set. After ten such ticks the flag is
                    // forced off so the queue cannot stall for good.
                    breakCount++;
                    if (breakCount >= 10)
                    {
                        breakCount = 0;
                        QueueOperationInProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Accept the mapped key.
        /// </summary>
        /// <param name="key"></param>
        public void ProduceMappedKey(VirtualKeyArgs key)
        {
            // Starts as not handled, so shortcut and arrow keys and unconfigured keys go on to the
            // window unchanged.
            key.Handled = false;

            LastUsedWindowHandle = key.WindowHandle;

            if (key.Ctl == true || key.Alt == true)
            {
                // Shortcuts pass to the window untouched
            }
            else if (key.Key == Keys.Up || key.Key == Keys.Down)
            {
                // Ignore off translation keys for arrow up and down
            }
            else if (key.Key == Keys.Space || key.Key == Keys.Enter)
            {
                // The hub sends the space after the letters queued before it; a new line passes
                _queueKeyPressedWaitingActions.Enqueue(key);
                // A space is marked handled, so the consumers type it later in queue order. Enter
                // is left unhandled and still reaches the window.
                key.Handled = key.Key == Keys.Space;
            }
            else if (key.Key == Keys.Back)
            {
                // Backspace; the next letter starts afresh
                ConsumeHandledBackspace();
                // Resetting the translator makes the next letter begin a fresh sequence instead of
                // joining with text before the deletion.
                this.Clear();
                var translated = new TranslatedKey(key);
                OnKeyTranslated?.Invoke(this, translated);
            }
            else if (IsConfiguredKey(key))
            {
                // Not a back space, space, or backspace
                _queueKeyPressedWaitingActions.Enqueue(key);
                // A configured key is held back from the window; its translated output is sent
                // when the queue reaches it.
                key.Handled = true;
            }


        }

        public bool ConsumeKey(VirtualKeyArgs ev, bool sync = false)
        {
            var handled = false;
            // Translation happens before the key is classified, so the Escape branch can pass the
            // result to JuktoDiscontinue.
            var translated = this.Translate(ev, ev.WindowHandle);
            if (ev.Key == Keys.Space)
            {
                ConsumeSpace();
                // The space goes to every consumer, including the line buffer, and then the whole
                // translator state is cleared; the method still reports false.
                ConsumeText(" ", ev.WindowHandle);
                this.Clear();
                handled = false;
            }
            else if (ev.Key == Keys.Enter)
            {
                ConsumeNewline();
                this.Clear();
            }
            else if (ev.Key == Keys.Escape)
            {
                this._translator.JuktoDiscontinue(translated);
                handled = false;
            }
            else
            {
                if (translated.IsTranslated())
                {
                    try
                    {
                        var consumeAccepted = ConsumeTranslation(translated);
                        if (consumeAccepted)
                        {
                            if (!sync)
                            {
                                if (!translated.IsNull())
                                {
                                    OnKeyTranslated?.Invoke(this, translated);
                                }
                            }
                            handled = true;
                        }
                        // A translator that marked the key Clear has finished its sequence, so
                        // recorded keys are dropped even when the translation was not accepted.
                        if (translated.Status == SentState.Clear)
                        {
                            this._translator.ClearOutput();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and not rethrown. handled keeps whatever value
                        // it had reached.
                        XZen.Core.Diagnostic.Console.Log(ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                else
                {
                    handled = false;
                }
            }
            return handled;
        }

        WindowConsumer windowConsumer;

        public bool ConsumeText(string wordOrSentence, uint targetWindowHandle = 0)
        {
            foreach (var consumer in Consumers)
            {
                // Consumers receive the text in list order: the window consumer first, then the
                // line buffer.
                consumer.ConsumeText(wordOrSentence, targetWindowHandle);
            }
            return true;
        }

        public bool ConsumeHandledBackspace()
        {
            backspaceCount++;
            this._lineConsumer.ConsumeBack();
            // Always returns false. The character is removed only from the line buffer, not from
            // the translator.
            return false;
        }

        public bool ConsumeTranslation(TranslatedKey buffer)
        {
            // Every keystroke goes to every consumer whatever its state; the branches differ only
            // in the diagnostic message for keystrokes that are neither successful nor direct.
            foreach (var c in buffer.TranslatedKeyStrokes)
            {
                if (c.IsSuccess())
                {
                    foreach (var consumer in Consumers)
                    {
                        consumer.ConsumeCharacter(c, buffer);
                    }
                }
                else
                {
                    if (c.IsDirectKey())
                    {
                        foreach (var consumer in Consumers)
                        {
                            consumer.ConsumeCharacter(c, buffer);
                        }
                    }
                    else
                    {
                        XZen.Core.Diagnostic.Console.WriteLine("Not sure about the condition.");
                        foreach (var consumer in Consumers)
                        {
                            consumer.ConsumeCharacter(c, buffer);
                        }
                    }
                }
            }
            // Rejected only when the first keystroke is a space. An empty keystroke list gives
            // null, which is not equal to Space, so it is accepted.
            var acceptTranslation = buffer.TranslatedKeyStrokes.FirstOrDefault()?.KeyCode != Keys.Space;
            return acceptTranslation;
        }

        public bool Clear()
        {
            backspaceCount = 0;
            // These three calls together empty the recorded keys, the phrase, and the consonant
            // and vowel strings.
            _translator.ClearOutput();
            _translator.ClearInput();
            _translator.ClearMatra();
            return true;
        }

        /// <summary>
        /// Sends text to the consumer. This can be a word or sentence or raw text. Will not be translated.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="window"></param>
        /// <returns></returns>

        public async Task<bool> ConsumeTextAsync(string text, uint window)
        {
            foreach (var consumer in Consumers)
            {
                await consumer.ConsumeTextAsync(text, window);
            }
            return true;
        }
        public bool IsConfiguredKey(VirtualKeyArgs key)
        {
            var response = _translator.Keyboard.GetConfiguredKey(key);
            // Configured means the layout has an entry for the key and its translation yields a
            // non-empty character.
            return response != null && response.Translation != null && !string.IsNullOrEmpty(response.Translation.Akshar.ToCharacter());
        }

        private VirtualKeyArgs ev;
        private TranslatedKey output;

        StringBuilderConsumer _lineConsumer;
        private TranslatedKey Translate(VirtualKeyArgs data, uint wnd)
        {
            // The latest arguments and result are also kept in fields, so they are replaced on
            // every translation.
            ev = data;
            output = _translator.Translate(data);
            // The window handle is stamped on the result so consumers know where it is headed.
            output.TargetWindow = wnd;
            return output;
        }

        public List<char> GetTranslatorEnglishSequences()
        {
            // Gives one source character per key the translator has recorded since its last clear.
            return _translator.OutboundKeys.Select(x => x.Source.Character).ToList();
        }

        public List<string> GetFamily(TranslatedKey translation)
        {
            if (translation == null)
            {
                return new List<string>();
            }

            // A null translation gives an empty list, not null. Otherwise the lookup is keyed by
            // the translation's combined character string in the default layout.
            return layoutDefault.Keyboard.GetFamily(translation.GetCombinedCharacterString());
        }
    }
}
