/*
 * Base view model for a streaming provider plugin. Subclasses supply the name, identifier,
 * multi-channel flag and selectable items, and may override the many virtual properties and hooks,
 * whose defaults here return false, empty strings or a success result. When a callback is given
 * and the calling thread's dispatcher is not shutting down, the default Autoconfigure,
 * AuthenticatePreset and Refresh report an empty message and a true flag to it through that
 * dispatcher; Refresh does this from a worker thread. LaunchOrShowBrowser starts a browser or
 * brings one forward, tracks the process in m_browser_process and raises IsBrowserOpenChanged as
 * the process appears or exits. Signup and FireFoxPrompt both go through LaunchOrShowBrowser. A
 * nested WebClient keeps cookies across requests in one container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Media;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Components.UI.Controls;
using Components.UI.RemoteStreaming.Items;
using Components.UI.WindowedControls;
using FrameWork.Win32Utilities;
using Framework.UI.Admin;
using Framework.UI.Commands;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using System.Collections.ObjectModel;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public abstract class Plugin : DynamicBindableObject
    {
        /// <summary>
        /// Picks the executable name and top-level window class that LaunchOrShowBrowser uses.
        /// </summary>
        public enum eBrowser
        {
            InternetExplorer,
            Firefox
        };

        /// <summary>
        /// The static constructor runs ServiceAddress.Register once, before the first Plugin is
        /// created or a static member is used, so it precedes every ServiceAddress.For call in
        /// LaunchOrShowBrowser.
        /// </summary>
        static Plugin()
        {
            ServiceAddress.Register();
        }

        /// <summary>
        /// ToString returns this value, so it is the text shown wherever the plugin is converted to
        /// a string.
        /// </summary>
        public abstract string Name { get; }

        public abstract bool AllowMultiChannelSelections { get; }
        public abstract Guid Identifier { get; }

        public abstract ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        //browser plugin properties
        protected Process m_browser_process = null;

        #region window contorl callouts
        /// <summary>
        /// Win32 values for ShowWindow's show command and for SetWindowPos's insert-after handle
        /// and flags. They are used to bring an already running browser window to the front.
        /// </summary>
        const int SW_HIDE = 0;
        const int SW_SHOWNORMAL = 1;
        const int SW_NORMAL = 1;
        const int SW_SHOWMINIMIZED = 2;
        const int SW_SHOWMAXIMIZED = 3;
        const int SW_MAXIMIZE = 3;
        const int SW_SHOWNOACTIVATE = 4;
        const int SW_SHOW = 5;
        const int SW_MINIMIZE = 6;
        const int SW_SHOWMINNOACTIVE = 7;
        const int SW_SHOWNA = 8;
        const int SW_RESTORE = 9;
        const int SW_FORCEMINIMIZE = 11;
        const int HWND_TOP = 0;
        const int HWND_BOTTOM = 1;
        const int HWND_TOPMOST = -1;
        const int HWND_NOTOPMOST = -2;
        const UInt32 SWP_NOSIZE = 0x0001;
        const UInt32 SWP_NOMOVE = 0x0002;
        const UInt32 SWP_NOACTIVATE = 0x0010;
        /// <summary>
        /// Changes a window's show state; its return value is not checked here.
        /// </summary>
        [DllImport("User32.dll")]
        static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// With SWP_NOMOVE | SWP_NOSIZE the x, y, cx and cy arguments are ignored, so only the
        /// z-order changes.
        /// </summary>
        [DllImport("user32")]
        static extern int SetWindowPos(IntPtr hWnd, int hwndInsertAfter, int x, int y, int cx, int cy, uint wFlags);
        #endregion
        /// <summary>
        /// Raised with true when a browser process is started or adopted, and after a tracked
        /// process exits, with whether any process is still tracked. The exit case comes from
        /// Process.Exited, which runs on a thread-pool thread rather than the UI thread.
        /// </summary>
        public event EventHandler<BoolSelectionChangedEventArgs> IsBrowserOpenChanged;

        /// <summary>
        /// The virtual flags and texts below are the defaults for plugins that do not override
        /// them: false for flags, empty strings for texts and URLs, and plain labels for the
        /// credential fields.
        /// </summary>
        public virtual bool IsTCDefault
        {
            get
            {
                return false;
            }
        }
        public virtual bool MDSOnly 
        {
            get 
            {
                return false;
            }
        }

        public virtual bool IsRecorder
        {
            get 
            {
                return false;
            }
        }

        public virtual bool IsSDKPlugin
        {
            get
            {
                return false;
            }
        }

        public virtual string SelectableItemName
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string OptionName
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string UsernameLabel
        {
            get
            {
                return "Username";
            }
        }

        public virtual string PasswordLabel
        {
            get
            {
                return "Password";
            }
        }
        /// <summary>
        /// When true, Signup opens pages in Firefox, and if that leaves no suitable process it
        /// shows FireFoxPrompt.
        /// </summary>
        public virtual bool UsesFirefox
        {
            get 
            {
                return false;
            }
        }
        public virtual string SignUpUrl
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string ManageUrl
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string InfoText
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string InfoText2
        {
            get
            {
                return String.Empty;
            }
        }
        public virtual bool PrivacyEnabled { get; set; }

        public virtual bool BrowserPompt 
        {
            get 
            {
                return false;
            }
        }

        public virtual string Error { get; set; }

        /// <summary>
        /// A new DelegateCommand is built on each read; executing it calls CreateNewPreset on this
        /// plugin.
        /// </summary>
        public ICommand CreateNewCommand
        {
            get
            {
                return new DelegateCommand(CreateNewPreset);
            }
        }

        public virtual void Initialize()
        {
            //do any setup here that is necessary for the plugin. by default this is a no op
        }

        /// <summary>
        /// generates a stream connection preset, verifing that the preset is valid
        /// this will also generate a channel list returned can be empty for certian presets
        /// </summary>
        /// <param name="preset">the SKU to use</param>
        public virtual void InitializeConnection(StreamConnectionPreset preset)
        {
        }

        /// <summary>
        /// this method will launch a web broswer with the given url
        /// </summary>
        public virtual void WebPage(string url)
        {
            // Passes LaunchNew as false, so a browser that is already tracked is brought forward
            // instead of a second one being started.
            LaunchOrShowBrowser(url, false, eBrowser.InternetExplorer, false);
        }

        /// <summary>
        /// this method verifies the stream connection settings for the given preset
        /// </summary>
        /// <param name="preset"></param>
        /// <param name="callback"></param>
        public virtual void Autoconfigure(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            // Nothing is reported unless a callback was given and the current thread's dispatcher
            // has not begun shutting down.
            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
            {
                // The lambda adapts the two-argument callback to a one-argument delegate, so
                // Dispatcher.Invoke can hand it the result.
                Action<AuthenticationResultArgs> action = new Action<AuthenticationResultArgs>((result) =>
                    {
                        callback(this, result);
                    });

                // Invoke runs synchronously, so the callback receives an empty message and a true
                // flag before Autoconfigure returns.
                Dispatcher.CurrentDispatcher.Invoke(action, DispatcherPriority.Background, new AuthenticationResultArgs(String.Empty, true));
            }
        }

        /// <summary>
        /// is used to take the credentials of the preset and create an account
        /// </summary>
        /// <param name="preset">the sku we are using</param>
        /// <param name="callback">callback to invoke when we are done</param>
        public virtual void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
            {
                Action<AuthenticationResultArgs> action = new Action<AuthenticationResultArgs>((result) =>
                {
                    callback(this, result);
                });

                // Same default as Autoconfigure: the callback receives an empty message and a true
                // flag synchronously, through the calling thread's dispatcher.
                Dispatcher.CurrentDispatcher.Invoke(action, DispatcherPriority.Background, new AuthenticationResultArgs(String.Empty, true));
            }
        }

        /// <summary>
        /// is used to take the credentials of the preset and remove an account
        /// </summary>
        /// <param name="preset">the sku we are using</param>
        /// <param name="bOpenBrowser">whether a browser may be opened</param>
        public virtual bool DeleteAuthentication(StreamConnectionPreset preset, bool bOpenBrowser = true)
        {
            // The default removes nothing and returns false.
            return false;
        }

        /// <summary>
        /// do anything that is necessary while teh preset is in the waiting state
        /// </summary>
        public virtual void PostInitializeChanges(StreamConnectionPreset preset)
        {
        }

        /// <summary>
        /// refreshs the channel list of the connection and invokes the callback when done
        /// this does not typically check the authentication settings.
        /// </summary>
        /// <param name="preset">connection preset</param>
        /// <param name="callback">method to invoke when done</param>
        public virtual void Refresh(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
            {
                // The dispatcher is captured here, on the caller's thread. Reading
                // Dispatcher.CurrentDispatcher inside the new thread would give that thread's own
                // dispatcher, and the callback would then run on the worker instead of the
                // caller's thread.
                var dispatcher = Dispatcher.CurrentDispatcher;
                // Refresh returns right after starting this thread. The callback runs later, when
                // the caller's dispatcher processes the queued item.
                Thread refresh_task = new Thread( () =>
                {
                    Action<AuthenticationResultArgs> action = new Action<AuthenticationResultArgs>((result) =>
                    {
                        callback(this, result);
                    });

                    // Blocks the worker until the caller's dispatcher has run the callback at
                    // Background priority.
                    dispatcher.Invoke(action, DispatcherPriority.Background, new AuthenticationResultArgs(String.Empty, true));
                });
                // A background thread does not keep the process alive at exit, and the name
                // identifies it in a debugger.
                refresh_task.IsBackground = true;
                refresh_task.Name="DefaultPlugin:RefreshTask";
                refresh_task.SetApartmentState(ApartmentState.STA);
                refresh_task.Start();
            }
        }

        public virtual string GenerateConnectionString(StreamConnectionPreset preset)
        {
            return String.Empty;
        }

        /// <summary>
        /// generates the url we will use in the live to vod creation task
        /// </summary>
        public virtual string GenerateBroadcastUrl(StreamConnectionPreset preset)
        {
            return String.Empty;
        }

        /// <summary>
        /// Runs after the Start CNX api exec succeeds, Allowing the plugin to make and API call to start a stream in a non windchill way
        /// </summary>
        /// <param name="preset"></param>
        /// <returns>true if the exec was successful, otherwise false</returns>
        public virtual bool PostStartAPIExec(StreamConnectionPreset preset)
        {
            return true;
        }

        /// <summary>
        /// Runs after the Stop CNX api exec succeeds, Allowing the plugin to make and API call to stop a stream in a non windchill way
        /// </summary>
        /// <param name="preset"></param>
        /// <param name="StopResult"></param>
        /// <returns>true if everything is all good to go, otherwise false</returns>
        public virtual bool PostStopAPIExec(StreamConnectionPreset preset, bool StopResult)
        {
            return true;
        }

        /// <summary>
        /// used to generate the stream url
        /// </summary>
        /// <param name="preset"></param>
        /// <returns>the complete stream id argument</returns>
        public virtual string GenerateStreamIDArgs(StreamConnectionPreset preset, StreamingProfile encoderProfile)
        {
            return String.Empty;
        }

        /// <summary>
        /// this method will launch the creation process for a new preset of this plugin type
        /// </summary>
        public void CreateNewPreset()
        {
            StreamingConfiguration.CreateConnectionPreset(this);
        }

        public virtual void AutoDownload(string DownloadURL, string UserAgent, string Headers, string CookieData)
        {
            //place holder function for SDK or plugins that need to perform updates locally
        }

        public override string ToString()
        {
            // Shows the plugin by its Name, for example in lists bound to plugin objects.
            return this.Name;
        }
        /// <summary>
        /// Shows a modal Cancel/OK dialog, centred on the primary display, saying the provider
        /// needs Firefox. On OK it opens a Firefox download page in a new Internet Explorer
        /// process.
        /// </summary>
        public void FireFoxPrompt()
        {
            CustomizableDialog popup = new CustomizableDialog();
            popup.Focusable = true;
            popup.Dialog_Title.Content = LocalizedString.GetStringResource("FirefoxRequired");
            popup.Dialog_Message.TextWrapping = TextWrapping.Wrap;
            popup.Dialog_Message.Text = LocalizedString.GetStringResource("StreamingWithThisProviderIsNotSupportedWithInternetExplorer");
            popup.Button_1.Content = LocalizedString.GetStringResource("Cancel");
            popup.Button_2.Content = LocalizedString.GetStringResource("OK");
            // IsCancel lets Escape or Cancel close the dialog with a false result, and IsDefault
            // lets Enter press OK.
            popup.Button_1.IsCancel = true;
            popup.Button_2.IsDefault = true;
            // OK closes the dialog by setting DialogResult on the hosting Window, which is found
            // by walking up the parent chain from the button.
            popup.Button_2.Click += (zender, ee) =>
            {
                ((FrameworkElement)zender).FindSpecificParentOrTemplatedParentAndDoAction<Window>(window =>
                {
                    window.DialogResult = true;
                });
            };
            popup.Width = 375;
            popup.Height = 150;

            // Setting Owner can throw, and the failure is ignored, so the dialog is then shown
            // without an owner.
            try
            {
                popup.Owner = System.Windows.Application.Current.MainWindow;
            }
            catch (Exception)
            {
            }

            // Manual placement centres the dialog: on a 1920x1080 display at (0,0), Left = 0 + 960
            // - 187.5 = 772.5 and Top = 0 + 540 - 75 = 465.
            popup.WindowStartupLocation = WindowStartupLocation.Manual;
            Framework.UI.Graphics.DisplayMode displayInfo = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            popup.Left = displayInfo.Left + (displayInfo.Width / 2) - (popup.Width / 2);
            popup.Top = displayInfo.Top + (displayInfo.Height / 2) - (popup.Height / 2);
            SystemSounds.Beep.Play();

            // ShowDialog returns true only after OK sets DialogResult; Cancel or closing the
            // window gives false.
            if (popup.ShowDialog() == true)
            {
                LaunchOrShowBrowser("https://www.mozilla.org/en-US/firefox/new/", false, eBrowser.InternetExplorer, true);
            }
        }
        /// <summary>
        /// Opens the URL as a new launch, in Firefox when UsesFirefox is set and in Internet
        /// Explorer otherwise.
        /// </summary>
        public void Signup(string url)
        {
            if (UsesFirefox)
            {
                this.LaunchOrShowBrowser(url, false, eBrowser.Firefox, true);

                // If no browser process is tracked after the Firefox attempt, or the tracked
                // process is Internet Explorer, the user is told Firefox is required.
                if (m_browser_process == null || (m_browser_process.ProcessName != null && m_browser_process.ProcessName == "iexplore"))
                    FireFoxPrompt();
            }
            else
                this.LaunchOrShowBrowser(url, false, eBrowser.InternetExplorer, true);  
        }
        /// <summary>
        /// Either starts a browser at SiteURL, or, when LaunchNew is false and a process is already
        /// tracked, brings forward the windows of that browser that are already running. Exceptions
        /// while starting are swallowed, leaving m_browser_process as the code had set it up to
        /// that point.
        /// </summary>
        public void LaunchOrShowBrowser(string SiteURL,bool NoFrameMerge = false, eBrowser BrowserType = eBrowser.InternetExplorer, bool LaunchNew = true)
        {
            // The URL is mapped through ServiceAddress before it becomes the command-line
            // argument.
            SiteURL = ServiceAddress.For(SiteURL);
            String WindowTitle = String.Empty;

            ProcessStartInfo browser_start_info = new ProcessStartInfo();
            browser_start_info.WindowStyle = ProcessWindowStyle.Normal;
            // Example: "x" with NoFrameMerge becomes the argument string "x -noframemerging".
            browser_start_info.Arguments = SiteURL + (NoFrameMerge ? " -noframemerging" : "");
            
            // FileName also serves as the process name for GetProcessesByName. WindowTitle holds
            // the browser's top-level window class name, which is passed to
            // WindowEnumerater.GetWindowHandleList.
            switch (BrowserType)
            {
                case eBrowser.InternetExplorer:
                    browser_start_info.FileName = "IExplore";
                    WindowTitle = "IEFrame";
                    break;
                case eBrowser.Firefox:
                    browser_start_info.FileName = "firefox";          
                    WindowTitle = "MozillaWindowClass";
                    break;
            }

            // A new process starts when nothing is tracked yet or LaunchNew asks for one;
            // otherwise the else branch reuses existing windows.
            if (m_browser_process == null|| LaunchNew)
            {
                try
                {
                    // Process.Start can return null when no new process was created, and then
                    // nothing is tracked or raised.
                    m_browser_process = Process.Start(browser_start_info);

                    if (m_browser_process != null)
                    {
                        if (IsBrowserOpenChanged != null)
                        {
                            // This is always raised with true, because m_browser_process was just
                            // checked to be non-null.
                            IsBrowserOpenChanged(this, new BoolSelectionChangedEventArgs(m_browser_process != null));
                        }

                        DateTime start_time = m_browser_process.StartTime;
                        Utilities.FrameworkDebugOutput( "process " + m_browser_process.Id + " start time: " + start_time.ToString(), "BROWSERPROC");

                        // Waits up to one second to see whether the started process stays alive or
                        // exits early.
                        m_browser_process.WaitForExit(1000);

                        // Refresh discards cached process information before HasExited is read.
                        m_browser_process.Refresh();
                        Utilities.FrameworkDebugOutput("waited for 1 second.", "BROWSERPROC");
                        // Defaults to true, so if HasExited throws the process is treated as
                        // exited and a replacement is searched for.
                        bool process_exited = true;

                        try
                        {
                            process_exited = m_browser_process.HasExited;
                        }
                        catch
                        { 
                            //this can threw if the process has already exited...
                        }

                        // Example: the started process exits within the second. Every running
                        // process with the same name is then scanned, and the first one started
                        // within the last 10 seconds is adopted as m_browser_process.
                        if (process_exited)
                        {
                            Utilities.FrameworkDebugOutput("process " + m_browser_process.Id + " has exitted.", "BROWSERPROC");

                            m_browser_process = null;
                            Process[] existing_browsers = Process.GetProcessesByName(browser_start_info.FileName);

                            Utilities.FrameworkDebugOutput("found " + existing_browsers.Length + " ie process instances.", "BROWSERPROC");

                            if (existing_browsers.Length != 0)
                            {
                                // With this 10-second window, a process started 9 seconds ago is
                                // adopted and one started 11 seconds ago is not.
                                DateTime launch_window = DateTime.Now - TimeSpan.FromSeconds(10);
                                foreach (Process p in existing_browsers)
                                {
                                    //check if the browser thats open is the one we are expecting..
                                    List<IntPtr> handles = WindowEnumerater.GetWindowHandleList(p, false, WindowTitle);

                                    Utilities.FrameworkDebugOutput("number of ie window handles = " + handles.Count, "BROWSERPROC");
                                    Utilities.FrameworkDebugOutput("process " + p.Id + " start time " + p.StartTime.ToString() + " >= " + launch_window.ToString(), "BROWSERPROC");

                                    // Only StartTime decides adoption. The first process that
                                    // qualifies, in the order GetProcessesByName returns them, is
                                    // taken and the loop stops.
                                    if (p.StartTime >= launch_window)
                                    {
                                        Utilities.FrameworkDebugOutput("replacing process.", "BROWSERPROC");
                                        m_browser_process = p;

                                        break;
                                    }
                                }
                            }
                        }

                        // Whether it was started directly or adopted, the tracked process gets an
                        // Exited handler. EnableRaisingEvents must be set first, or Exited never
                        // fires.
                        if (m_browser_process != null)
                        {
                            m_browser_process.EnableRaisingEvents = true;
                            m_browser_process.Exited += (sender, Args) =>
                            {
                                Utilities.FrameworkDebugOutput( "Default exit event.", "BROWSERPROC");
                                Utilities.FrameworkDebugOutput("sender id: " + ((Process)sender).Id + " tracked id: " + (m_browser_process == null ? "[null]" : m_browser_process.Id.ToString()), "BROWSERPROC");

                                Process exited_process = (Process)sender;
                                // CompareExchange clears m_browser_process only if it still refers
                                // to the exiting process, so a process tracked by a later launch
                                // is not lost. The exiting process is disposed only in that case.
                                if (Interlocked.CompareExchange(ref m_browser_process, null, exited_process) == exited_process)
                                {
                                    exited_process.Dispose();
                                }

                                // Reports whether a process is still tracked. That is false after
                                // the exchange above unless another launch has already replaced
                                // it.
                                if (IsBrowserOpenChanged != null)
                                {
                                    IsBrowserOpenChanged(this, new BoolSelectionChangedEventArgs(m_browser_process != null));
                                }
                            };

                       
                        }
                    }
                }
                catch
                {
                    //user may have canceled the process.. 
                }
            }
            else
            {
                // Reuse path: the windows with this browser's window class in every same-named
                // process are brought forward, and nothing new starts if any such process exists.
                Process[] existing_browsers = Process.GetProcessesByName(browser_start_info.FileName);

                if (existing_browsers.Length != 0)
                {
                    foreach (Process p in existing_browsers)
                    {
                        //check if the browser thats open is the one we are expecting..
                        List<IntPtr> handles = WindowEnumerater.GetWindowHandleList(p, false, WindowTitle);

                        foreach (IntPtr h in handles)
                        {
                            // Minimising then restoring, then making the window topmost and
                            // clearing topmost about 16 ms later, raises it above other windows
                            // without leaving it always on top; SWP_NOMOVE | SWP_NOSIZE keeps its
                            // position and size.
                            Plugin.ShowWindow(h, SW_MINIMIZE);
                            Plugin.ShowWindow(h, SW_NORMAL);
                            Plugin.SetWindowPos(h, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
                            System.Threading.Thread.Sleep(16);
                            Plugin.SetWindowPos(h, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
                        }
                    }
                    // Returns even when none of the processes had a matching window.
                    return;
                }

                // A process was tracked but no browser of this kind is running, so a fresh one is
                // started, without the one-second exit check used above.
                try
                {
                    m_browser_process = Process.Start(browser_start_info);

                    if (m_browser_process != null)
                    {
                            m_browser_process.EnableRaisingEvents = true;
                            // Uses the same exit handling as above: the field is cleared and the
                            // process disposed only if it is still the one tracked.
                            m_browser_process.Exited += (sendeer, Args) =>
                            {
                                Process exited_process = (Process)sendeer;
                                if (Interlocked.CompareExchange(ref m_browser_process, null, exited_process) == exited_process)
                                {
                                    exited_process.Dispose();
                                }
                                if (IsBrowserOpenChanged != null)
                                    IsBrowserOpenChanged(this, new BoolSelectionChangedEventArgs(m_browser_process != null));
                            };

                            // Raised with true once the exit handler is attached.
                            if (IsBrowserOpenChanged != null)
                                IsBrowserOpenChanged(this, new BoolSelectionChangedEventArgs(m_browser_process != null));
                    }
                }
                catch
                {
                    //user may have canceled the process.. 
                }
            }
        }

        /// <summary>
        /// A WebClient that attaches one CookieContainer to every HTTP request and adds each HTTP
        /// response's cookies back into it, so a series of calls carries the same cookies.
        /// </summary>
        public class CookieAwareWebClient : WebClient
        {
            /// <summary>
            /// The constructor replaces this initial container with the caller's, so the caller can
            /// read the cookies afterwards. If null is passed, requests get no container and
            /// ReadCookies stores nothing.
            /// </summary>
            private readonly CookieContainer m_container = new CookieContainer();

            public CookieAwareWebClient(CookieContainer container)
            {
                m_container = container;
            }

            protected override WebRequest GetWebRequest(Uri address)
            {
                // Requests that are not HTTP pass through without a container.
                WebRequest request = base.GetWebRequest(address);
                HttpWebRequest webRequest = request as HttpWebRequest;
                if (webRequest != null)
                {
                    webRequest.CookieContainer = this.m_container;
                }
                return request;
            }

            /// <summary>
            /// Both the asynchronous and the synchronous response paths call ReadCookies, so
            /// cookies are captured however the download was started.
            /// </summary>
            protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
            {
                WebResponse response = base.GetWebResponse(request, result);
                ReadCookies(response);
                return response;
            }

            protected override WebResponse GetWebResponse(WebRequest request)
            {
                WebResponse response = base.GetWebResponse(request);
                ReadCookies(response);
                return response;
            }

            private void ReadCookies(WebResponse response)
            {
                var webResponse = response as HttpWebResponse;
                if (webResponse != null)
                {
                    try
                    {
                        if (m_container != null)
                        {
                            // HttpWebResponse.Cookies only fills when the request had a
                            // CookieContainer, which GetWebRequest supplies.
                            var cookies = webResponse.Cookies;
                            if (cookies.Count > 0)
                            {
                                m_container.Add(cookies);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors while adding cookies are caught here, so the response is still
                        // returned.
                        string mytemp = e.Message;
                    }
                }
            }
        }
    }
}
