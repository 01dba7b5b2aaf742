/*
 * Represents one target window: its handle, title, parent handle, thread, owning process, language
 * and state, plus references to a KeysHub and an IKeyPatternMatch. As an IKeyProducer, it forwards
 * handled and unhandled keys to an IKeyConsumer and passes itself as the active window. It also
 * builds VirtualKeyArgs snapshots of the current modifier and lock keys, tagged with its own
 * handle and title. StartUp and Shutdown only toggle a closed flag, which the finalizer checks.
 */
namespace ZaldaRo.WindowsKeyMapper.Controller
{
    using ZaldaRo.WindowsKeyMapper.Interfaces;
    using ZaldaRo.WindowsKeyMapper.Models;
    using ZaldaRo.WindowsKeyMapper.Translator;
    using System;
    using System.Diagnostics;

    public class WindowContext : WindowConsumer, IKeyProducer
    {
        public ContextWindowState State { get; set; } = ContextWindowState.None;

        public DateTime? Loaded { get; set; }
        public DateTime? Refreshed { get; set; }
        public bool IsRunning { get; set; } = false;
        public string WindowTitle { get; set; }
        public uint WindowHandle { get; set; }
        public Models.Language Language { get; set; }
        public int Id { get; set; }
        public uint ParentWindowHandle { get; set; }
        public uint ThreadId { get; set; }
        public string Name { get; set; }
        public Process UnderlyingProcess { get; set; }
        public KeysHub EventHub { get; set; }
        public IKeyPatternMatch MatchMaker { get; set; }

        public WindowContext()
        {
            // Every new context starts with UnicodeInfo.English as its language, and callers may
            // replace it after construction.
            this.Language = UnicodeInfo.English;
        }

        /// <summary>
        /// Stays false until Shutdown runs; StartUp sets it back to false, so a context can be shut
        /// down and started again.
        /// </summary>
        private bool _closed = false;

        /// <summary>
        /// Calls Shutdown only if the context is not already closed, so a context that was shut
        /// down explicitly skips the call here.
        /// </summary>
        ~WindowContext() // destructor
        {
            if (_closed) return;
            Shutdown();
        }

        public void StartUp()
        {
            _closed = false;
        }

        public void Shutdown()
        {
            _closed = true;
        }

        /// <summary>
        /// Passes this context as the active window, so the consumer receives the window the key
        /// belongs to.
        /// </summary>
        public void ConsumeUnhandledKey(IKeyConsumer consumer, VirtualKeyArgs e)
        {
            consumer.HandleUnHandledKey(this, e);
        }

        public void ConsumeHandledKey(IKeyConsumer consumer, TranslatedKey e)
        {
            consumer.HandleHandledKey(this, e);
        }

        public VirtualKeyArgs GetKeyboardStatus(System.Windows.Forms.Keys key,  KeySourceProvider source = KeySourceProvider.Keyboard)
        {
            // The pressed-state flags are read once here and then tested only for Caps Lock.
            var stateFlags = WindowsHelper.GetKeyPressedState();
            // Alt, Ctrl and Shift come from Control.ModifierKeys and Num Lock from
            // Control.IsKeyLocked, so the values reflect keyboard state at the moment of the call.
            var vk = new VirtualKeyArgs
            {
                Alt = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Alt),
                Caps = WindowsHelper.IsKeyPressed(stateFlags, System.Windows.Forms.Keys.Capital),
                Ctl = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Control),
                Numlock = System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.NumLock),
                Shift = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift),
                Key = key,
            };
            // Tagging the snapshot with this context's handle and title lets a consumer tie the
            // key to its window.
            vk.WindowHandle = WindowHandle;
            vk.WindowTitle = WindowTitle;
            return vk;
        }
    }
}
