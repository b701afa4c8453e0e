using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Threading;

namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Starts an external controller process and adopts its main window as this host's child
    /// window.
    /// </summary>
    public class SkypeTXAppHost : HwndHost
    {
        private int m_hostHeight, m_hostWidth;

        private Process m_SkypeTXProcess;

        private HandleRef m_hwnd;

        private IntPtr m_mainWinHandle = IntPtr.Zero;


        /// <summary>
        /// Sizes are truncated to int, so 720.9 becomes 720.
        /// </summary>
        public SkypeTXAppHost(double height, double width)
        {
            m_hostHeight = (int)height;
            m_hostWidth = (int)width;

        }



        public Process SkypeTXProcess { get { return m_SkypeTXProcess; } }


        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            ProcessStartInfo pInfo = new ProcessStartInfo(@"C:\Program Files (x86)\Skype TX\Controller\SkypeTX.exe");
            pInfo.WindowStyle = ProcessWindowStyle.Minimized;
            m_SkypeTXProcess = Process.Start(pInfo);
            // Waits until the process can take input, then polls until it reports a main window
            // handle or exits, for 30 seconds at most; with no window the host is left without one,
            // as when the process exits.
            m_SkypeTXProcess.WaitForInputIdle();
            Stopwatch waited = Stopwatch.StartNew();
            while (m_SkypeTXProcess.MainWindowHandle == IntPtr.Zero && !m_SkypeTXProcess.HasExited && waited.ElapsedMilliseconds < 30000)
            {
                Thread.Sleep(1);
            }
            this.m_mainWinHandle = m_SkypeTXProcess.MainWindowHandle;

            int winstyle = NativeMethods.GetWindowLong(this.m_mainWinHandle, NativeMethods.GWL_STYLE);
            // Drops the caption and resizable border and adds the child style so the window can
            // sit inside the WPF layout.
            winstyle = winstyle & ~NativeMethods.WS_CAPTION & ~NativeMethods.WS_THICKFRAME;
            winstyle = winstyle | NativeMethods.WS_CHILD;
            NativeMethods.SetWindowLong(this.m_mainWinHandle, NativeMethods.GWL_STYLE, winstyle);

            //Remove the window's caption (title bar): WS_CAPTION 0xC00000l 
            //Remove the window's resizable border: WS_THICKFRAME 
            //Set the window's WS_CHILD style.

            NativeMethods.SetParent(this.m_mainWinHandle, hwndParent.Handle);

            InvalidateVisual();

            // The returned handle is the external process's window, so WPF sizes and destroys that
            // window.
            m_hwnd = new HandleRef(this, this.m_mainWinHandle);

            return m_hwnd;
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            // Destroys the adopted window handle, then stops and releases the started process.
            NativeMethods.DestroyWindow(hwnd.Handle);
            if (m_SkypeTXProcess != null)
            {
                if (!m_SkypeTXProcess.HasExited)
                {
                    m_SkypeTXProcess.Kill();
                }
                m_SkypeTXProcess.Dispose();
                m_SkypeTXProcess = null;
            }

        }
    }

}
