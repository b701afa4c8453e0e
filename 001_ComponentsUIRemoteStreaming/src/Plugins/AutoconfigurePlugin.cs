/*
 * Autoconfigures a stream connection preset. Autoconfigure opens the plugin's web page on a
 * separate STA thread. AutoDownload takes a URL, a user agent and cookie data, and downloads a
 * profile XML file into the temp folder while a cancelable progress dialog is shown. Completed
 * reads the RTMP broadcast URL and stream key, plus metadata entries for username, password and
 * start/stop URLs. It then deletes the file and writes those values into the preset whose
 * identifier matches StreamingConfiguration.EditedPresetIdentifier. The webClient and
 * m_progressdialog fields are shared between AutoDownload and its two event handlers, and a
 * non-null dialog marks a download in progress.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Windows;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Threading;
using FrameWork.Win32Utilities;
using Microsoft.Win32;
using Components.UI.WindowedControls;
using Framework.UI.Localization;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

#endregion

namespace Components.UI.RemoteStreaming.Plugins
{
    /// <summary>
    /// Abstract base whose only abstract member declared here is AutoConfigURL, which each concrete
    /// subclass supplies.
    /// </summary>
    public abstract class AutoconfigurePlugin : Plugin
    {
        #region Type Definitions

        /// <summary>
        /// Holds the current download client; it is declared as object, cast to WebClient at each
        /// use, and replaced on every AutoDownload call.
        /// </summary>
        private object webClient;

        /// <summary>
        /// Non-null while a download is running; AutoDownload treats a non-null dialog as a
        /// duplicate request, and Completed sets it back to null.
        /// </summary>
        private ProgressDialog m_progressdialog;

        /// <summary>
        /// File name written into the download folder, shown in the dialog message, and then read
        /// and deleted by Completed.
        /// </summary>
        private const string m_defaultDownloadFilename = "ixtezo.xml";

        #endregion

        #region Public Properties

        public override string InfoText
        {
            get
            {
                // Fills the placeholder of the localized sign-up message with the plugin's Name.
                return string.Format(LocalizedString.GetStringResource("SP_Msg_Sign_Up"), Name);
            }
        }

        public override bool AllowMultiChannelSelections
        {
            get
            {
                return true;
            }
        }

        public override string UsernameLabel
        {
            get
            {
                return "Stream Username";
            }
        }

        public override string PasswordLabel
        {
            get
            {
                return "Stream Password";
            }
        }

        public override ObservableCollection<SelectableItem> SelectableItemCollection
        {
            // Created empty by the constructor; only this class and its subclasses can replace it.
            get; protected set;
        }

        /// <summary>
        /// Page that Autoconfigure opens on its browser thread.
        /// </summary>
        public abstract string AutoConfigURL
        {
            get;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Stored by Autoconfigure and invoked by Completed without a null check, so Autoconfigure
        /// has to run before a download finishes.
        /// </summary>
        public AuthenticationResultEvent AutoconfigCallback { get; set; }

        #endregion

        #region Constructors

        public AutoconfigurePlugin()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }

        #endregion

        #region Public Methods

        public override void Autoconfigure(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            // The callback is stored even when the guard below keeps the browser from opening.
            this.AutoconfigCallback = callback;

            // Nothing is launched when the calling thread's dispatcher has begun shutting down or
            // when no callback is given.
            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
            {
                var thread = new Thread(new ThreadStart(() =>
                {
                    this.LaunchOrShowBrowser(this.AutoConfigURL, false, eBrowser.InternetExplorer, true);
                }));
                // The thread is marked as background so it does not keep the process alive; its
                // apartment state is set before Start because it cannot be changed once the thread
                // runs.
                thread.IsBackground = true;
                thread.Name = "Autoconfig";
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
        }

        /// <summary>
        /// No post-start work is needed, so this simply reports success; PostStopAPIExec does the
        /// same.
        /// </summary>
        public override bool PostStartAPIExec(StreamConnectionPreset preset)
        {
            return true;
        }

        public override bool PostStopAPIExec(StreamConnectionPreset preset, bool StopResult)
        {
            return true;
        }

        public override void AutoDownload(String DownloadURL, String UserAgent, String Headers, String CookieData)
        {
            String downloadPath = GetDownloadPath();

            // An open dialog means an earlier download has not completed. Its handlers are
            // detached before CancelAsync so that its Completed cannot close the new dialog or
            // report a result.
            if (m_progressdialog != null)
            {
                Utilities.FrameworkDebugOutput("WebAPI: duplicate request. Canceling first request.", "AUTODL");

                if (webClient != null)
                {
                    ((WebClient)webClient).DownloadFileCompleted -= Completed;
                    ((WebClient)webClient).DownloadProgressChanged -= ProgressChanged;
                    ((WebClient)webClient).CancelAsync();
                }
                m_progressdialog.Close();
                m_progressdialog = null;
            }

            // Throws when DownloadURL is not an absolute URI, which happens before the new client
            // or dialog is created.
            Uri u = new Uri(DownloadURL);
            CookieContainer cookieContainer = null;
            // CookieData must not be null; an empty string selects a plain WebClient with no
            // cookies.
            if (CookieData.Length > 0)
            {
                // RFC6265 (https://tools.ietf.org/html/rfc6265) says
                // "Servers SHOULD NOT include more than one Set-Cookie header field in the same response".
                // JavaScript's Document.cookie API says "multiple cookies are separated by semicolons";
                // we need these to be comma-separated, and intermediate whitespace is ok, e.g.
                // "CookieA=CookieAValue, CookieB=CookieBValue"
                cookieContainer = new CookieContainer();
                string cookies = CookieData.ToString();
                cookieContainer.SetCookies(u, cookies.Replace(';', ','));
            }
            if (cookieContainer != null)
            {
                // The container, scoped to the download URI, is handed to CookieAwareWebClient so
                // the parsed cookies go with the request.
                webClient = new CookieAwareWebClient(cookieContainer);
            }
            else
            {
                webClient = new WebClient();
            }

            // Asynchronous downloading to prevent UI blocking.
            ((WebClient)webClient).DownloadFileCompleted += Completed;
            ((WebClient)webClient).DownloadProgressChanged += ProgressChanged;

            // Create a progress dialog to occupy the space during the download (it looks bad without one).
            m_progressdialog = new ProgressDialog();
            // Show rather than ShowDialog keeps this method from blocking, and Topmost keeps the
            // dialog above other windows.
            m_progressdialog.Width = 400;
            m_progressdialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            m_progressdialog.Title = LocalizedString.GetStringResource("Downloading");
            m_progressdialog.Message = LocalizedString.GetStringResource("Downloading") + " \"" + m_defaultDownloadFilename + "\"";
            m_progressdialog.ProgressVisibility = Visibility.Visible;
            m_progressdialog.Topmost = true;
            m_progressdialog.Show();

            // RFC7231 (https://tools.ietf.org/html/rfc7231) says client SHOULD include Accept header.
            ((WebClient)webClient).Headers.Add("Accept: text/html, application/xhtml+xml, */*");

            // Say what browser we are emulating
            if (!String.IsNullOrEmpty(UserAgent))
            {
                ((WebClient)webClient).Headers.Add("user-agent", UserAgent);
            }

            ((WebClient)webClient).DownloadFileAsync(new Uri(DownloadURL), downloadPath + "\\" + m_defaultDownloadFilename);
        }

        #endregion

        #region Private & Internal Methods

        /// <summary>
        /// Runs for each progress report. The percentage is pushed to the dialog through the
        /// application dispatcher, and the dialog's cancel flag is polled here, so a cancel takes
        /// effect only at the next progress event.
        /// </summary>
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Updates the progress in case the bar exists.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                if (m_progressdialog != null)
                {
                    m_progressdialog.Percent = e.ProgressPercentage;
                }
            }));

            // Cancel the download if the "cancel" button has been pressed.
            if (m_progressdialog != null && m_progressdialog.cancel)
            {
                ((WebClient)sender).CancelAsync();
            }
        }

        /// <summary>
        /// Handles every end of a download: success, failure or cancel. The handlers are detached
        /// first so this client raises nothing more into this instance.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            // Remove completion handlers
            ((WebClient)sender).DownloadFileCompleted -= Completed;
            ((WebClient)sender).DownloadProgressChanged -= ProgressChanged;

            // Close the progress dialog and free its resources.
            if (m_progressdialog != null)
            {
                // Waits half a second on the handler's thread before closing the dialog.
                System.Threading.Thread.Sleep(500);
                m_progressdialog.Close();
                m_progressdialog = null;
            }
            // A cancelled download stops here, with no parsing and no callback.
            if (e.Cancelled)
            {
                return;
            }

            Utilities.FrameworkDebugOutput("WebAPI: Download complete.", "AUTODL");

            // A transport error is recorded in errorMessage and isSuccessful, but the file is
            // still parsed afterwards.
            String errorMessage = e.Error != null ? e.Error.Message : String.Empty;
            String streamURL = String.Empty;
            String streamID = String.Empty;
            String username = String.Empty;
            String password = String.Empty;
            String streamStartURL = string.Empty;
            String streamStopURL = string.Empty;
            bool isSuccessful = e.Error == null;
            String downloadPath = GetDownloadPath();

            string targettedFile = downloadPath + "\\" + m_defaultDownloadFilename;
            try
            {
                // Throws when the file is missing or is not well-formed XML; the catch below
                // handles both cases.
                var document = XElement.Load(targettedFile);

                // Set only for a root named flashmedialiveencoder_profile, or for encoder_profile
                // whose source attribute equals "wowza_v1", both compared ignoring case. Any other
                // root's output section is ignored.
                bool bIsIxteZo = false;

                // Check for flashmedialiveencoder, or for those that specify the
                // source in encoder profile, verify that they are wowza 
                if (
                    string.Compare(document.Name.LocalName, "flashmedialiveencoder_profile", true) == 0
                   )
                {
                    bIsIxteZo = true;
                }
                else if 
                    (
                     string.Compare(document.Name.LocalName, "encoder_profile", true) == 0
                     && document.Attribute("source") != null
                    )
                {
                    if (string.Compare(document.Attribute("source")?.Value ?? "", "wowza_v1", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bIsIxteZo = true;
                    }
                }

                // Reads output/rtmp/url into streamURL and output/rtmp/stream into streamID; a
                // missing element leaves that value empty.
                if (bIsIxteZo && document.Element("output") != null)
                {
                    var outputElement = document.Element("output");
                    if (outputElement != null && outputElement.Element("rtmp") != null)
                    {
                        var rtmpElement = outputElement.Element("rtmp");
                        if (rtmpElement != null)
                        {
                            if (rtmpElement.Element("url") != null)
                            {
                                streamURL = rtmpElement.Element("url")?.Value ?? "";
                            }
                            if (rtmpElement.Element("stream") != null)
                            {
                                streamID = rtmpElement.Element("stream")?.Value ?? "";
                            }
                        }
                    }
                }

                // Metadata entries are read for every root type. Entries lacking a key or value
                // are skipped, keys match ignoring case, unknown keys are ignored, and a repeated
                // key keeps its last value.
                foreach (var entry in
                    from tags in document.Descendants("metadata").Descendants("entry")
                    select tags)
                {
                    if (entry.Element("key") != null && entry.Element("value") != null)
                    {
                        String key = (entry.Element("key")?.Value.ToLower() ?? "");

                        String value = (entry.Element("value")?.Value ?? "");

                        if (string.Compare(key, "ixtezo_user", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            username = value;
                        }
                        else if (string.Compare(key, "ixtezo_auth", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            password = value;
                        }
                        else if (string.Compare(key, "ixtezo_start_stream_url", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            streamStartURL = value;
                        }
                        else if (string.Compare(key, "ixtezo_stop_stream_url", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            streamStopURL = value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An earlier download error keeps its own message; for example, a failed download
                // whose file is also missing reports the download error, not the load exception.
                if (isSuccessful)
                {
                    errorMessage = ex.Message;
                }
                isSuccessful = false;
            }
            finally
            {
                // Delete the file afterwards for security when the connection successfully closes
                if (File.Exists(targettedFile))
                {
                    // The file is deleted whether parsing succeeded or not.
                    File.Delete(targettedFile);
                }
            }

            // The result is handed to the dispatcher of the thread running this handler, at
            // Background priority.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            Action<AuthenticationResultArgs> a = (AuthenticationResultArgs result) =>
            {
                // When no preset is being edited, nothing is updated and the callback is not
                // called.
                if (StreamingConfiguration.EditedPresetIdentifier != Guid.Empty)
                {                    
                    var preset = StreamingConfiguration.ConnectionPresetCollection.Where((StreamConnectionPreset item) =>
                    {
                        return item.Identifier == StreamingConfiguration.EditedPresetIdentifier;
                    }).FirstOrDefault();

                    // On success with a matching preset, all six parsed values overwrite the
                    // preset's fields, including empty strings for anything the file lacked.
                    if (result.IsSuccessful && preset != null)
                    {
                        preset.Username = username;
                        preset.Password = password;
                        preset.StreamID = streamID;
                        preset.BroadcastURL = streamURL;

                        preset.StartStreamURL = streamStartURL;
                        preset.StopStreamURL = streamStopURL;
                    }

                    // The callback runs whenever a preset is being edited, even on failure or when
                    // no preset matches.
                    this.AutoconfigCallback(this, result);
                }
            };
            dispatcher.Invoke(a, DispatcherPriority.Background, 
                new AuthenticationResultArgs(errorMessage, isSuccessful));
        }

        /// <summary>
        /// Uses the temp folder. Only when that path is empty does it fall back to the current
        /// user's download directory value in the registry, and it then ensures a trailing
        /// backslash.
        /// </summary>
        private String GetDownloadPath()
        {
            String downloadPath = String.Empty;
            try
            {
                // Determine which folder to download the file to
                // First check the temporary folders.
                downloadPath = Path.GetTempPath();
                if (String.IsNullOrEmpty(downloadPath))
                {
                    RegistryKey regKey = Registry.CurrentUser;
                    regKey = regKey.OpenSubKey(@"Software\Microsoft\Internet Explorer", true);

                    if (regKey != null)
                    {
                        downloadPath = (String)regKey.GetValue("Download Directory");
                    }
                }
                // For example, "C:\Temp" becomes "C:\Temp\", while a path already ending in a
                // backslash is left unchanged.
                if (!downloadPath.EndsWith("\\"))
                {
                    downloadPath += "\\";
                }
            }
            catch
            {
            }
            // Any exception is swallowed, so the caller gets whatever value had been reached,
            // which may be empty or null.
            return downloadPath;
        }

        #endregion
    }
}
