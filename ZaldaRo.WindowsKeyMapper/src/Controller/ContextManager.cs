/*
 * Tracks the windows the key mapper can target and routes hooked keystrokes to the single window
 * that is currently switched on. Activate registers a context for a handle if none exists, then
 * BringWindowToFront picks the most recently refreshed matching context as CurrentContextWindow,
 * attaches a KeysHub to it once and starts it. HandleHookedKeyEvent forwards a key only when its
 * handle equals that current context's handle. DeActivate, ClearAll, DeActivateAllKeyboard and
 * CloseAll null CurrentContextWindow, so later keys are dropped until the next activation.
 * LoadedWindows and LastActiveWindow keep a separate list ordered by refresh time, and the main
 * and family handles mark the application's own windows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZaldaRo.WindowsKeyMapper.Models;
using ZaldaRo.WindowsKeyMapper.Translator;
using ZaldaRo.WindowsKeyMapper.Interfaces;
using XZen.Core;
using ZaldaRo.WindowsKeyMapper.IO;
using System.Linq;

namespace ZaldaRo.WindowsKeyMapper.Controller
{
    public class ContextManager : IDisposable
    {
        /// <summary>
        /// Copied into each KeysHub when BringWindowToFront creates it, so reassigning this
        /// property later does not update hubs that already exist.
        /// </summary>
        public IKeyPatternMatch MatchMaker { get; set; }
        /// <summary>
        /// Null means nothing is switched on, and HandleHookedKeyEvent then ignores every key.
        /// </summary>
        public WindowContext CurrentContextWindow { get; set; }
        // Occurs when a window is switched.
        public event EventHandler<WindowContext> WindowActivated;

        // Occurs when a keyboard key changes.
        public event EventHandler<VirtualKeyArgs> OnKeyboardKeyChanged;

        // Occurs when a key has been translated.
        public event EventHandler<TranslatedKey> OnKeyTranslated;

        /// <summary>
        /// Filled by LoadRegister and read by LastActiveWindow; it is kept apart from
        /// RegisteredWindows, which Activate fills.
        /// </summary>
        public List<TopWindow> LoadedWindows { get; set; } = new List<TopWindow>();
        // Contains references to all open windows.
        public List<WindowContext> RegisteredWindows { get; set; } = new List<WindowContext>();

        // The handle to the main window.
        public uint MainWindowHandle { get; set; }
        private bool _disposed = false;
        /// <summary>
        /// Extra handles that IsMyOwnWindow counts as belonging to this application; AddToMyFamily
        /// keeps them free of duplicates.
        /// </summary>
        private List<uint> MyWindowsFamilyHandles { get; set; } = new List<uint>();


        public ContextManager()
        {

        }

        ~ContextManager()
        {
            if (_disposed)
            {
                return;
            }
        }

        public bool IsWindowsContextAvailable()
        {
            return CurrentContextWindow != null;
        }


        /// <summary>
        /// Returns false and adds nothing when the handle already counts as own, including the main
        /// window handle.
        /// </summary>
        public bool AddToMyFamily(uint family)
        {
            if (IsMyOwnWindow(family))
                return false;
            MyWindowsFamilyHandles.Add(family);
            return true;
        }

        public bool IsMyOwnWindow(uint handle)
        {
            // The non-zero check stops a zero handle from matching while MainWindowHandle is still
            // unset; a zero handle can still match the family list.
            if (handle == this.MainWindowHandle && handle != 0)
                return true;
            return MyWindowsFamilyHandles.Where(x => x == handle).Any();
        }

        public void HandleHookedKeyEvent(VirtualKeyArgs data)
        {
            // Only the window that the toggle key turned on types Bengali.
            if (CurrentContextWindow == null || data.WindowHandle != CurrentContextWindow.WindowHandle)
                return;
            // Listeners are notified before the hub produces the mapped output for the same key.
            OnKeyboardKeyChanged?.Invoke(this, data);
            CurrentContextWindow?.EventHub.ProduceMappedKey(data);
        }

        /// <summary>
        /// Reuses the TopWindow whose context has this handle and stamps it with the current time,
        /// or builds a new context. The Refreshed time decides which window LastActiveWindow
        /// returns.
        /// </summary>
        public TopWindow LoadRegister(uint handle)
        {
            TopWindow topWindow = this.LoadedWindows.Where(x =>   x.Context.WindowHandle==handle).FirstOrDefault();
            if (topWindow==null)
            {
                var context = CreateFromHandle(handle);
                context.Refreshed = DateTime.Now;

                topWindow = new TopWindow() { Context = context };
                this.LoadedWindows.Add(topWindow);
            }
            else
            {
                topWindow.Context.Loaded = DateTime.Now;
                topWindow.Context.Refreshed = DateTime.Now;
            }
            return topWindow;
        }

        /// <summary>
        /// Fills a context from live native queries. Id is the owning process id, Name starts as
        /// the title, and ParentWindowHandle is the root ancestor (GA_ROOT), so a child control
        /// points at its top-level window. State starts as Switched.
        /// </summary>
        public WindowContext CreateFromHandle(uint handle)
        {
            WindowContext context = new WindowContext();
            context.WindowHandle = handle;
            context.WindowTitle = WindowsHelper.GetActiveWindowTitle(new IntPtr(handle));
            context.Id = (int)WindowsHelper.GetWindowProcessID((int)handle);
            context.Name = context.WindowTitle;
            context.State = ContextWindowState.Switched;
            context.ThreadId = (uint)NativeMethods.GetWindowThreadProcessId(new IntPtr(handle), IntPtr.Zero);
            context.ParentWindowHandle = (uint)NativeMethods.GetAncestor(new IntPtr(handle), NativeMethods.GetAncestorFlags.GA_ROOT).ToInt32();
            context.Refreshed = DateTime.Now;
            return context;
        }

        /// <summary>
        /// Only bumps Refreshed, which makes this window the newest for LastActiveWindow.
        /// </summary>
        public TopWindow Switch(TopWindow last)
        {
            last.Context.Refreshed = DateTime.Now;
            return last;
        }

        public TopWindow LastActiveWindow()
        {
            // Excludes the main window and anything rooted at it. The ascending sort by Refreshed
            // makes LastOrDefault the most recent window, or null when none remain.
            var sortedWindows = this.LoadedWindows.Where(x => x.Context.ParentWindowHandle != this.MainWindowHandle && x.Context.WindowHandle != this.MainWindowHandle)
                   .OrderBy(x => x.Context.Refreshed);
            var active = sortedWindows.LastOrDefault();
            return active;
        }

        public String GetAllActiveWindow()
        {
            // Newest Loaded first. Because Name is copied from the title, contexts titled A
            // (loaded later) and B give "A=A,B=B".
            return String.Join(",", this.RegisteredWindows.OrderByDescending(x => x.Loaded)
                  .Select(x => x.Name + "=" + x.WindowTitle).ToList());
        }

        public bool IsLoaded(uint wnd)
        {
            // Matches on the handle or the root parent, and accepts any state whose numeric value
            // is above Switched.
            return this.RegisteredWindows.Where(x => (x.WindowHandle == wnd || x.ParentWindowHandle == wnd) && (int)x.State > (int)ContextWindowState.Switched).Any();
        }

        public bool IsRegisteredOrActivated(uint wnd)
        {
            return this.RegisteredWindows.Where(x => (x.WindowHandle == wnd || x.ParentWindowHandle == wnd) && (x.State == ContextWindowState.Registered || x.State == ContextWindowState.Activated)).Any();
        }

        public bool IsAlreadyActivated(uint handle)
        {
            // Matches the window's own handle only, not its root parent.
            return this.RegisteredWindows.Where(x => x.WindowHandle == handle && x.State == ContextWindowState.Activated).Any();
        }

        public WindowContext GetWindow(uint wnd)
        {
            var window = this.RegisteredWindows.Where(x => x.WindowHandle == wnd).FirstOrDefault();
            return window;
        }

        public WindowContext GetWindowOrParent(uint wnd)
        {
            // Returns the first match in list order, whether it matched on the handle or the
            // parent.
            var window = this.RegisteredWindows.Where(x => x.WindowHandle == wnd || x.ParentWindowHandle == wnd).FirstOrDefault();
            return window;
        }

        /// <summary>
        /// Asks the system for the live root ancestor instead of consulting the family list.
        /// </summary>
        public bool IsMyFamily(uint handle)
        {
            if (handle == this.MainWindowHandle) return true;
            var wnd = CreateFromHandle(handle);
            if (wnd.ParentWindowHandle == this.MainWindowHandle)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// An unknown handle is registered first, so BringWindowToFront always finds at least this
        /// context. A different context that shares the handle as its root parent can still win if
        /// it was refreshed more recently.
        /// </summary>
        public WindowContext Activate(uint handle, Language language)
        {

            WindowContext context = GetWindow(handle);
            if (context == null)
            {
                context = CreateFromHandle(handle);
                RegisteredWindows.Add(context);
            }
            context.WindowHandle = handle;
            context.Language = language;
            BringWindowToFront(handle, language);
            context.Refreshed = DateTime.Now;

            return context;
        }


        public WindowContext BringWindowToFront(uint handle, Language language)
        {

            // Newest first, so the most recently refreshed context wins when several contexts
            // share the handle or root parent. If nothing matches, the previous current window is
            // kept, and the exception below fires only when there is none.
            foreach (var x in this.RegisteredWindows.OrderByDescending(x => x.Refreshed))
            {
                if (x.WindowHandle == handle || x.ParentWindowHandle == handle)
                {
                    CurrentContextWindow = x;
                    break;
                }
            }

            if (CurrentContextWindow != null)
            {
                if (CurrentContextWindow.EventHub == null)
                {
                    // Created once per context. The relay reads this manager's OnKeyTranslated
                    // when a key is raised, so subscribers added later still receive keys.
                    KeysHub hub = new KeysHub();
                    hub.MatchMaker = this.MatchMaker;
                    hub.OnKeyTranslated += (sender, key) =>
                    {
                        if (this.OnKeyTranslated != null)
                        {
                            this.OnKeyTranslated(sender, key);
                        }
                    };

                    CurrentContextWindow.EventHub = hub;
                }
                else
                {
                    // Turned on again: the word and line in progress start afresh.
                    CurrentContextWindow.EventHub.Clear();
                    CurrentContextWindow.EventHub.ConsumeNewline();
                }

                XZen.Core.Diagnostic.Console.WriteLine("Activating..." + CurrentContextWindow.WindowTitle);
                CurrentContextWindow.Refreshed = DateTime.Now;
                CurrentContextWindow.IsRunning = true;
                CurrentContextWindow.State = ContextWindowState.Activated;
                CurrentContextWindow.Language = language;

                // Raised before the hub is started, while the state is already Activated.
                if (WindowActivated != null)
                {
                    WindowActivated(this, this.CurrentContextWindow);
                }
                CurrentContextWindow.EventHub.Start();
            }
            else
            {
                throw new InvalidOperationException("No windows selected");
            }

            return CurrentContextWindow;
        }

        public bool DeActivateAllKeyboard(uint handle)
        {
            // Deactivates every registered context and returns false in every case.
            foreach (var x in this.RegisteredWindows)
            {
                this.DeActivate(x);
                x.IsRunning = false;
            }
            CurrentContextWindow = null;
            return false;
        }

        public bool DeActivate(WindowContext window)
        {

            // Activated falls back to Registered and any other state to Switched. The language
            // resets to English, and the current window is cleared even if it was another window.
            if (window.State == ContextWindowState.Activated)
            {
                window.State = ContextWindowState.Registered;
            }
            else
            {
                window.State = ContextWindowState.Switched;
            }

            window.IsRunning = false;
            window.Refreshed = DateTime.Now;
            window.Language = UnicodeInfo.English;
            CurrentContextWindow = null;
            return false;
        }

        public bool ClearAll(uint handle)
        {
            // Stops only this context's running flag and leaves its State and hub untouched.
            var context = this.GetWindow(handle);
            if (context != null)
            {
                context.IsRunning = false;
            }
            CurrentContextWindow = null;
            return false;
        }

        public void CloseAll()
        {
            CurrentContextWindow = null;
        }

        public void Dispose()
        {
            // Stops each registered context's hub, closes it, then shuts the context down.
            this.RegisteredWindows.ForEach(x =>
            {
                x.EventHub.Stop();
                x.EventHub.CloseUp(); x.Shutdown();
            });
            _disposed = true;
        }
    }
}
