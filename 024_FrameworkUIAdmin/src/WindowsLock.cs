using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Locks keys out of Windows with a low-level keyboard hook while the program runs.
    /// </summary>
    public static class WindowsLock
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int VK_ESCAPE = 0x1B;

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        // Held so that the collector keeps the delegate the hook calls.
        private static readonly LowLevelKeyboardProc s_proc = HookCallback;
        private static IntPtr s_hook = IntPtr.Zero;

        /// <summary>Whether a key is locked out of Windows.</summary>
        public static bool IsWindowsLocked()
        {
            return s_hook != IntPtr.Zero;
        }

        /// <summary>Swallows the Esc key (lockOut true) or gives it back (false).</summary>
        public static void LockOutEscOnly(bool lockOut)
        {
            if (lockOut && s_hook == IntPtr.Zero)
            {
                using (ProcessModule module = Process.GetCurrentProcess().MainModule)
                {
                    s_hook = SetWindowsHookEx(WH_KEYBOARD_LL, s_proc, GetModuleHandle(module.ModuleName), 0);
                }
            }
            else if (!lockOut && s_hook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(s_hook);
                s_hook = IntPtr.Zero;
            }
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && Marshal.ReadInt32(lParam) == VK_ESCAPE)
            {
                return (IntPtr)1;
            }
            return CallNextHookEx(s_hook, nCode, wParam, lParam);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
