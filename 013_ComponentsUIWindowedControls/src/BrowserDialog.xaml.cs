/*
 * Hosts a web browser in a window, watches each navigation request, and turns requests for chosen
 * files into a background download with a progress window. After the first page loads, the
 * Navigated handler gets the native IWebBrowser2 through the document's COM service provider and
 * caches it, so later cancellations can also call Stop on it. Each request with a URI is first
 * reported to NavigationEvent subscribers, then checked against FileToDownload and installer
 * extensions. A download runs through WebClient, and its completion handler closes the progress
 * window, records success in HaveDownload and closes this window.
 */
namespace Components.UI.WindowedControls
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Media;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Navigation;

    using Components.UI.Controls;
    using Framework.UI;
    using Framework.UI.Graphics;
    using Framework.UI.Localization;    
    using Microsoft.Win32;
    using SHDocVw;

    /// <summary>
    /// Carries the requested URL, as text, to NavigationEvent subscribers.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs()
        {            
        }

        public string UrlString { get; set; }
    }

    /// <summary>
    /// Interaction logic for BrowserDialog.xaml
    /// </summary>
    public partial class Browser_Dialog : Window
    {
        /// <summary>
        /// Native browser object, null until the first Navigated event that has a document; used
        /// only to call Stop when a navigation is cancelled.
        /// </summary>
        private IWebBrowser2 myWebBrowser2;

        #region Constructor
        public Browser_Dialog()
        {
            this.InitializeComponent();

            this.Closing += OnClosingHandler;

            this.HaveDownload = false;

            // Runs after each navigation but does its work once: the early return skips it once
            // the native browser is cached, or while there is no document yet.
            this.TheWebBrowser.Navigated += (s, args) =>
            {
                if (this.myWebBrowser2 != null || TheWebBrowser.Document == null)
                {
                    return;
                }

                // The document implements the COM IServiceProvider declared below; asking it for
                // the SID_SWebBrowserApp service with the IWebBrowser2 interface id returns the
                // hosting browser.
                IServiceProvider serviceProvider = (IServiceProvider)TheWebBrowser.Document;
                Guid serviceGuid = SID_SWebBrowserApp;
                Guid iid         = typeof(IWebBrowser2).GUID;

                this.myWebBrowser2        = (IWebBrowser2)serviceProvider.QueryService(ref serviceGuid, ref iid);
                // Silent mode stops the native browser from showing its own dialog boxes.
                this.myWebBrowser2.Silent = true;
            };
        }
        #endregion

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool InternetSetOption(int hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);

        /// <summary>
        /// Calls InternetSetOption with no handle, passing the address of a local int and its
        /// 4-byte size, and returns the API's success flag.
        /// </summary>
        public static unsafe bool ClearCookies()
        {
            int option = 3;
            int suppressBehaviorOption = 81;

            return InternetSetOption(0, suppressBehaviorOption, (IntPtr)(&option), 4);
        }

        [DllImport("urlmon.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int URLDownloadToFile([MarshalAs(UnmanagedType.IUnknown)] object callerPointer, [MarshalAs(UnmanagedType.LPWStr)] string url, [MarshalAs(UnmanagedType.LPWStr)] string filePathWithName, int reserved, IntPtr callBack);

        /// <summary>
        /// Name of the file to intercept and the name it is saved under; null or empty turns
        /// interception off.
        /// </summary>
        public string FileToDownload { get; set; }
        /// <summary>
        /// URL prefix that blocks navigation, checked only while NavigationEvent has subscribers.
        /// </summary>
        public string CancelURL { get; set; }
        /// <summary>
        /// True only after a download ends with no error and no cancellation; set to false when the
        /// user declines an unexpected installer.
        /// </summary>
        public bool HaveDownload { get; set; }

        private void QuitButton_Click(object sender, RoutedEventArgs e)
        {            
            this.Close();
        }

        public void SetBrowserSource(Uri source)
        {            
            this.TheWebBrowser.Source = source;
        }

        public void Navigate(string urlstring)
        {
            this.TheWebBrowser.Navigate(urlstring);
        }

        /// <summary>
        /// Disposes the browser control as the window begins to close.
        /// </summary>
        private void OnClosingHandler(object sender, CancelEventArgs e)
        {            
            TheWebBrowser.Dispose();            
        }

        /// <summary>
        /// Raised from the Navigating handler for each request with a URI, after any CancelURL
        /// cancellation, so subscribers also see URLs that were blocked.
        /// </summary>
        public event EventHandler<NavigationEventArgs> NavigationEvent;

        // The following is the way to wrap COM interface under .Net.  
        [ComImport, Guid("6d5140c1-7436-11ce-8034-00aa006009fa"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IServiceProvider
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            object QueryService(ref Guid guidService, ref Guid riid);
        }

        /// <summary>
        /// Service identifier passed to QueryService in the Navigated handler.
        /// </summary>
        static readonly Guid SID_SWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");

        /// <summary>
        /// Handles each navigation request in two stages: notify and optionally block by prefix,
        /// then intercept downloads. Either stage can cancel the same request.
        /// </summary>
        private void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // uri gets a leading space when present, so it is empty only when e.Uri is null; the
            // download checks below search this spaced string.
            var uri = e.Uri != null ? " " + e.Uri : "";

            if (!String.IsNullOrEmpty(uri))
            {
                if (this.NavigationEvent != null)
                {
                    NavigationEventArgs ea = new NavigationEventArgs();
                    ea.UrlString = e.Uri != null ? e.Uri.ToString() : "";

                    if (!String.IsNullOrEmpty(this.CancelURL))
                    {
                        if (!String.IsNullOrEmpty(ea.UrlString))
                        {
                            if (ea.UrlString.StartsWith(this.CancelURL))
                            {
                                e.Cancel = true;
                                if (myWebBrowser2 != null) myWebBrowser2.Stop();
                            }
                        }
                    }
                    this.NavigationEvent(this, ea);
                }
            }

            // Download interception is active only while FileToDownload is set.
            if (!String.IsNullOrEmpty(this.FileToDownload))
            {
                // The regex is unanchored, so any URL containing ".msi", ".exe", ".dmg" or ".zip"
                // anywhere matches, as does any URL containing FileToDownload.
                if (uri.Contains(this.FileToDownload) || Regex.IsMatch(uri, @".*\.(?:msi|exe|dmg|zip)"))
                {
                    e.Cancel = true;
                    if (myWebBrowser2 != null) myWebBrowser2.Stop();

                    DisplayMode displayMode = DisplayManager.PrimaryDisplay.CurrentDisplayMode;

                    // An installer that is not the expected file needs the user's consent first;
                    // accepting makes its name the new FileToDownload.
                    if (!uri.Contains(this.FileToDownload))
                    {
                        int lastslash        = uri.LastIndexOf("/");
                        string fileToDownload = Path.GetFileName(uri.Substring(lastslash > 0 ? lastslash + 1 : lastslash));

                        CustomizableDialog dlg = new CustomizableDialog();
                        dlg.Focusable = true;
                        dlg.Dialog_Title.Content = LocalizedString.GetStringResource("Download");
                        dlg.Dialog_Alert1.Text   = LocalizedString.GetStringResource("YouAreAttempingToDownloadAnInstallerThatIsNotFlashMediaLiveEncoder3Period2Period");
                        dlg.Dialog_Alert2.Text   = "";
                        dlg.Alert_Stack.Visibility = Visibility.Visible;
                        dlg.Dialog_Message.Text  = LocalizedString.GetStringResource("WouldYouLikeToContinueQmark");
                        dlg.Button_1.Content     = LocalizedString.GetStringResource("No001");
                        dlg.Button_2.Content     = LocalizedString.GetStringResource("Continue");
                        dlg.Button_1.IsCancel    = true;
                        dlg.Button_2.IsDefault   = true;

                        // Continue sets DialogResult on the enclosing window to true, which ends
                        // ShowDialog with true; No is the cancel button and ends it with false.
                        dlg.Button_2.Click += (zender, ee) =>
                        {
                            ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Window>((FrameworkElement)zender, (window) =>
                            {
                                window.DialogResult = true;
                            });
                        };

                        dlg.Width                = 315;
                        dlg.Height               = 190;
                        dlg.Width                = 315;
                        dlg.Height               = 190;

                        dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

                        // Centers on the primary display, e.g. Left 0 and Width 1920 give 960 -
                        // 157.5 = 802.5.
                        dlg.Left = displayMode.Left + displayMode.Width / 2 - dlg.Width / 2;
                        dlg.Top  = displayMode.Top + displayMode.Height / 2 - dlg.Height / 2;

                        SystemSounds.Beep.Play();
                        
                        // Declining leaves the request cancelled and downloads nothing.
                        if (dlg.ShowDialog() == false)
                        {
                            HaveDownload = false;
                            return;
                        }

                        this.FileToDownload = fileToDownload;
                    }

                    // The target folder is the current user's download directory value in the
                    // registry. If that value is absent, only the file name is used, a path
                    // relative to the process's current directory.
                    var downloaddir = (string)Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer", true).GetValue("Download Directory");

                    WebClient webClient = new WebClient();
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
                    // The download runs in the background; progress and completion come back
                    // through ProgressChanged and Completed.
                    webClient.DownloadFileAsync(new Uri(uri), Path.Combine(downloaddir ?? "", this.FileToDownload));

                    // Show returns at once, so the Navigating handler finishes while the download
                    // goes on. The window is owned by this one, and its cancel button is hidden,
                    // so the download cannot be stopped from it.
                    progressdialog                 = new ProgressDialog();
                    progressdialog.Width           = 400;
                    progressdialog.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

                    progressdialog.Left = displayMode.Left + displayMode.Width / 2 - progressdialog.Width / 2;
                    progressdialog.Top  = displayMode.Top + displayMode.Height / 2 - progressdialog.Height / 2;

                    progressdialog.Owner             = this;
                    progressdialog.Title             = LocalizedString.GetStringResource("Downloading");
                    progressdialog.Message           = LocalizedString.GetStringResource("Downloading") + " \"" + this.FileToDownload + "\"";                    
                    progressdialog.ProgressVisibility= System.Windows.Visibility.Visible;
                    progressdialog.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                    progressdialog.Topmost = true;

                    progressdialog.Show();                    
                }
            }            
        }
        /// <summary>
        /// Progress window of the running download; null when none is running, so Completed acts
        /// only once.
        /// </summary>
        private ProgressDialog progressdialog;

        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100.
            this.progressdialog.Percent = e.ProgressPercentage;
        }

        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (this.progressdialog != null)
            {                
                this.progressdialog.Close();
                this.progressdialog = null;
                // Success requires both no error and no cancellation.
                this.HaveDownload = e.Error == null && !e.Cancelled;
                if (this.HaveDownload)
                {
                    // Blocks the calling thread for 500 ms, then closes this window, leaving
                    // HaveDownload true for whoever reads it afterwards.
                    Thread.Sleep(500);
                    this.Close();
                }
            }
        }

    } // class Browser_Dialog
} // namespace Components.UI.WindowedControls
