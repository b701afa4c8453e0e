/*
 * Code-behind for a window hosting a WebBrowser control. Outside the designer, initialization ends
 * the WinINet browser session through ClearCookies and defers hooking LoadCompleted until the
 * window is loaded. After each page load the window title is taken from the document, first
 * through script eval and then through reflection on the document's "title" property.
 * LoadCompletedEvent is then raised with the browser's own sender and arguments.
 */
using FrameWork.Win32Utilities;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Components.UI.RemoteStreaming.Controls
{
    /// <summary>
    /// Interaction logic for WebBrowserWindow.xaml
    /// </summary>
    public partial class WebBrowserWindow : Window
    {
        #region Constructors

        public WebBrowserWindow()
        {
            this.InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The session is ended before any navigation; the bool result of ClearCookies is
                // ignored here.
                WebBrowserWindow.ClearCookies();
                this.Loaded += this.OnLoaded;
            }
            base.OnInitialized(e);
        }
#endregion Constructors

#region Public Properties and Members

        public event NavigatedEventHandler NavigationEvent
        {
            add
            {

            }
            remove
            {

            }
        }

        /// <summary>
        /// Raised at the end of OnBrowserDocLoaded, after the title has been set, whether or not
        /// title extraction succeeded.
        /// </summary>
        public event LoadCompletedEventHandler LoadCompletedEvent;

        [DllImport("urlmon.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int URLDownloadToFile(
            [MarshalAs(UnmanagedType.IUnknown)] object callerPointer,
            [MarshalAs(UnmanagedType.LPWStr)] string url,
            [MarshalAs(UnmanagedType.LPWStr)] string filePathWithName,
            Int32 reserved,
            IntPtr callBack);

        public void NavigateToUri(string uri)
        {
            this.Browser.Navigate(uri);
        }

        /// <summary>
        /// Calls InternetSetOption with option 81, named END_BROWSER_SESSION by the constant. It
        /// passes a pointer to a local int and its 4-byte size, and returns the native call's
        /// success flag. The unsafe block requires the assembly to allow unsafe code.
        /// </summary>
        public static bool ClearCookies()
        {
            int valu = 3;
            const int INTERNET_OPTION_END_BROWSER_SESSION = 81;
            unsafe
            {
                return InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, new IntPtr(&valu), sizeof(int));
            }
        }
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);
#endregion Public Properties and Members

#region Private Events
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // LoadCompleted is subscribed only once the window has loaded, so a navigation
            // finished before then triggers no title update or event.
            this.Browser.LoadCompleted += this.OnBrowserDocLoaded;
        }

        private void OnBrowserDocLoaded(object sender, NavigationEventArgs e)
        {
            // The title is cleared first, so it stays empty when no document is loaded or both
            // extraction attempts fail.
            this.Title = string.Empty;

            if (this.Browser != null && this.Browser.Document != null)
            {
                try
                {
                    // Attempt to pull the title from eval
                    this.Title = (string) this.Browser.InvokeScript("eval", "document.title.toString()");
                }
                catch (Exception ex)
                {
                    Utilities.FrameworkDebugOutput("BroswerWindow - excption: " + ex.Message, "youtube");
                }

                try
                {
                    // The reflection fallback runs only when eval gave an empty or null title.
                    // Failures are logged and the title is left empty.
                    if (string.IsNullOrEmpty(this.Title))
                    {
                        // if we could not invoke this remote script attempt a reflection based invoke
                        var elementType = this.Browser.Document.GetType();
                        elementType.GetProperties();
                        var prop = elementType.GetProperty("title");

                        if (prop != null)
                        {
                            this.Title = (string) prop.GetValue(this.Browser.Document);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Utilities.FrameworkDebugOutput("BroswerWindow - excption: " + ex.Message, "youtube");
                }
            }

            if (this.LoadCompletedEvent != null)
            {
                // The browser's sender and NavigationEventArgs are forwarded unchanged to
                // subscribers.
                this.LoadCompletedEvent(sender, e);
            }
        }
#endregion Private Events
    }
}
