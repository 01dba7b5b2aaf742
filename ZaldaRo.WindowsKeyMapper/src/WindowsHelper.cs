using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZaldaRo.WindowsKeyMapper.IO;
using ZaldaRo.WindowsKeyMapper.Models;

namespace ZaldaRo.WindowsKeyMapper
{
    /// <summary>
    /// The Windows side of the keyboard: window titles and processes, key states and window
    /// styles through user32, and the global low-level keyboard hook. Runs on Windows only.
    /// </summary>
    public static class WindowsHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GUITHREADINFO
        {
            public int cbSize;
            public int flags;
            public IntPtr hwndActive;
            public IntPtr hwndFocus;
            public IntPtr hwndCapture;
            public IntPtr hwndMenuOwner;
            public IntPtr hwndMoveSize;
            public IntPtr hwndCaret;
            public RECT rcCaret;
        }

        public static string GetActiveWindowTitle(IntPtr handle)
        {
            var title = new StringBuilder(256);
            return NativeMethods.GetWindowText(handle, title, title.Capacity) > 0 ? title.ToString() : "";
        }

        public static uint GetWindowProcessID(int handle)
        {
            NativeMethods.GetWindowThreadProcessId(new IntPtr(handle), out uint processId);
            return processId;
        }

        public static byte[] GetKeyPressedState()
        {
            var state = new byte[256];
            NativeMethods.GetKeyboardState(state);
            return state;
        }

        public static bool IsKeyPressed(byte[] state, Keys key)
        {
            return (state[(int)key & 0xFF] & 0x01) != 0;
        }

        public static int GetWindowLong(uint handle, int index) => NativeMethods.GetWindowLong(new IntPtr(handle), index);

        public static int SetWindowLong(uint handle, int index, int value) => NativeMethods.SetWindowLong(new IntPtr(handle), index, value);

        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private static IntPtr hookHandle = IntPtr.Zero;
        private static NativeMethods.LowLevelKeyboardProc hookProc;

        /// <summary>
        /// Installs the global keyboard hook: each key typed in any window is handed to onKey,
        /// and swallowed when onKey sets Handled.
        /// </summary>
        public static void InstallKeyboardHook(Action<HotKeyEventArgument> onKey)
        {
            if (hookHandle != IntPtr.Zero) return;
            hookProc = (nCode, wParam, lParam) =>
            {
                // Keys that SendKeys injects (flag LLKHF_INJECTED) are the program's own output and pass by.
                bool injected = nCode >= 0 && (Marshal.ReadInt32(lParam, 8) & 0x10) != 0;
                if (nCode >= 0 && !injected && (wParam == (IntPtr)WM_KEYDOWN || wParam == (IntPtr)WM_SYSKEYDOWN))
                {
                    int vkCode = Marshal.ReadInt32(lParam);
                    var argument = new HotKeyEventArgument(lParam)
                    {
                        NCode = nCode,
                        WParam = wParam,
                        VkCode = vkCode,
                        Key = (Keys)vkCode,
                        WindowHandle = (uint)NativeMethods.GetForegroundWindow().ToInt32()
                    };
                    onKey(argument);
                    if (argument.Handled)
                        return (IntPtr)1;
                }
                return NativeMethods.CallNextHookEx(hookHandle, nCode, wParam, lParam);
            };
            using (var module = Process.GetCurrentProcess().MainModule)
                hookHandle = NativeMethods.SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, NativeMethods.GetModuleHandle(module.ModuleName), 0);
        }

        public static void UninstallKeyboardHook()
        {
            if (hookHandle == IntPtr.Zero) return;
            NativeMethods.UnhookWindowsHookEx(hookHandle);
            hookHandle = IntPtr.Zero;
        }
    }
}
