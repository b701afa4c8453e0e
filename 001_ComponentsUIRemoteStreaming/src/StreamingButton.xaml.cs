/*
 * A WPF user control that starts and stops streaming on the two stream controllers held by
 * StreamingConfiguration, and shows their state through its IsStreaming, IsChecked and CanClick
 * properties. A click calls either StartStreaming or StopStreaming. StartStreaming copies the main
 * and aux preset choices into controllers 0 and 1 and switches them on in switcher or simulation
 * mode, and StreamingConfiguration events then feed streaming state and timecode back into the
 * control. Before it streams or opens the config window, IsStreamingInstalled looks for the plugin
 * files and may start a chain of dialogs: fetch a version list, download an installer into a temp
 * folder, then run that installer silently. A 50 ms timer builds a VU level from a shared switcher
 * Record and the audio mixer's lookup. Each IsStreaming change is also pushed to the
 * "streaming_toggle" shortcut state.
 */
namespace Components.UI.RemoteStreaming
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Components.UI.VideoControls;
    using Framework.UI.Localization;
    using Framework.UI.Video;
    using Framework.UI.Video.HardwareCodecs.Switcher;
    using FrameWork.Win32Utilities.CLR;
    using static Components.UI.Controls.ControlsHelper;
    using Components.UI.Controls;
    using Components.UI.Services.Interfaces.Entities;
    using Components.UI.Services.Interfaces;
    using Components.UI.Config;
    using Components.UI.VideoControls.Interfaces;
    using Components.UI.Shortcuts;
    using Components.UI.WindowedControls;
    using Framework.UI.Graphics;
    using DisplayUtilities = Framework.UI.Graphics.DisplayUtilities;
    using ViewModels;

    public partial class StreamingButton : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Plain-text version list fetched by ShowDownloadPluginDialog; VersionDownloadCompleted
        /// reads only its first three lines.
        /// </summary>
        private const string HlcPluginUrl = "https://plugins.example/HLC100StreamingPluginList";
        public static readonly DependencyProperty TextProperty;
        /// <summary>
        /// Backs IsSimulation; when true, StartStreaming and StopStreaming toggle the controllers
        /// with EncoderType.eSimulation instead of eSwitcher.
        /// </summary>
        public static readonly DependencyProperty SimProperty;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by relaying the config window's own RequestStreamSourceSetup event, with the
        /// original sender and arguments kept.
        /// </summary>
        public event EventHandler RequestStreamSourceSetup;
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public bool IsSimulation
        {
            get { return (bool)this.GetValue(SimProperty); }
            set { this.SetValue(SimProperty, value); }
        }

        /// <summary>
        /// Checked state of the toggle, written by the click handler, StartStreaming, StopStreaming
        /// and the state-change handler; PropertyChanged is raised only on a real change.
        /// </summary>
        private bool _IsChecked;
        public bool IsChecked
        {
            get{ return _IsChecked; }
            set
            {
                if (value == _IsChecked) return;
                _IsChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        private bool _IsStreaming;
        public bool IsStreaming
        {
            get { return _IsStreaming; }
            set
            {
                // The early return means Streaming_Toggle_State and the shortcuts are updated only
                // when the value really changes.
                if (value == _IsStreaming) return;

                // switching button state doesn't necessarily participate in
                // the notification thread so we need to dispatch it here
                // otherwise we get complaints our thread can't update the UI.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    _IsStreaming = value;
                    NotifyPropertyChanged("IsStreaming");
                }));

                // Bit 0 of Streaming_Toggle_State follows streaming, and bit 1 is cleared here
                // unless the whole value is exactly 3. Trace: 0 becoming streaming gives 0, then
                // 1; 1 becoming not streaming gives 1, then 0; 3 becoming not streaming keeps 3,
                // then gives 2.
                if (Streaming_Toggle_State != 3)
                    Streaming_Toggle_State &= ~2;

                // Invoke returns only after its delegate has run, so IsStreaming already reads the
                // new value here; the two masks set or clear bit 0 to match it.
                Streaming_Toggle_State |= IsStreaming ? 1 : 0;
                Streaming_Toggle_State &= IsStreaming ? ~0 : ~1;
                if(Streaming_Toggle_State == 3)
                {
                    // In state 3 the shortcut state is set to 1 first, and the next line then sets
                    // it to 3.
                    Shortcuts.GetShortcuts().SetState("streaming_toggle", 1);
                }
                Shortcuts.GetShortcuts().SetState("streaming_toggle", Streaming_Toggle_State);
                // The macro receives only the plain on/off value, not the combined bits.
                Shortcuts.GetShortcuts().SendShortcutToMacro("streaming_toggle", IsStreaming ? 1 : 0);
            }
        }

        private bool _CanClick = true;
        /// <summary>
        /// False while a start or a stop is in progress; OnStreamButtonClicked, its two-second
        /// timer and the state-change handler set it back to true.
        /// </summary>
        public bool CanClick
        {
            get { return _CanClick; }
            set
            {
                if (value == _CanClick) return;

                // setting can click doesn't necessarily participate in the notification
                // thread so we need to dispatch it here otherwise we get
                // complaints our thread can't update the UI.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    _CanClick = value;
                    NotifyPropertyChanged("CanClick");
                }));
            }
        }

        /// <summary>
        /// Created lazily by OnStreamGearClicked and then reused; its close button only hides it,
        /// and OnConfigClosed is the one place that clears this reference.
        /// </summary>
        private ConfigWindow configWindow;

        // VU VARIABLES
        private double _vulevel = 0.0;
        /// <summary>
        /// Value bound by the VU animation; Vutimer_Tick writes the larger of the main and aux
        /// values into it, or 0 when there is no record.
        /// </summary>
        public double VULevel
        {
            get { return _vulevel; }
            set
            {
                if (value == _vulevel) return;
                _vulevel = value;
                NotifyPropertyChanged("VULevel");
            }
        }

        /// <summary>
        /// This is used to capture a VU level if the mixer is available
        /// </summary>
        private IConfiguresAudioOutputs _audioMixer;
        /// <summary>
        /// While this is null, Vutimer_Tick does nothing and VULevel keeps its last value.
        /// </summary>
        public IConfiguresAudioOutputs AudioMixer
        {
            get { return _audioMixer; }
            set
            {
                _audioMixer = value;
            }
        }

        /// <summary>
        /// Started in the constructor and ticks every 50 ms.
        /// </summary>
        private DispatcherTimer _vutimer;
        /// <summary>
        /// Gives a two-second delay after a stop before the button can be clicked again; a new
        /// timer is made on every stop.
        /// </summary>
        private DispatcherTimer m_buttonTimer;
        /// <summary>
        /// Holds whichever download is running, first the version list and then the installer; each
        /// completion handler disposes it and sets it to null, and the progress dialog's cancel
        /// button cancels it.
        /// </summary>
        private WebClient _pluginDownloadClient;
        /// <summary>
        /// Progress dialog shown during download and install; it is set to null when cancelled or
        /// closed, which is why ShowPluginDownloadError tests it before closing it.
        /// </summary>
        private CancelDialog pluginDownloadCancelDialog;
        /// <summary>
        /// Full path of the downloaded installer, kept so that PluginDownloadCompleted can run it
        /// and then delete it.
        /// </summary>
        private string pluginSetupPath = string.Empty;
        /// <summary>
        /// Entry k is the key looked up in the mixer's VU table for audio output index k: entry 0
        /// is "master", and entries 1 onward are "aux1", "aux2" and so on.
        /// </summary>
        private List<string> audioOutNames = new List<string>();
        /// <summary>
        /// Paths relative to the entry assembly's folder; IsStreamingInstalled treats the plugin as
        /// missing if any one of them is absent.
        /// </summary>
        private static readonly ICollection<string> StreamingPluginFiles = new string[]
        {
            @"Utilities\ffmpegrtmp.x64.exe",
            @"Utilities\libeay32.dll",
            @"Utilities\librtmp-2.4.dll",
            @"Utilities\ssleay32.dll",

            "avcodec-ndi-57.dll",
            "avcodec-nt.x64.dll",
            "avdevice-ndi-57.dll",
            "avfilter-ndi-6.dll",
            "avformat-ndi-57.dll",
            "avformat-nt.x64.dll",
            "avutil-ndi-55.dll",
            "avutil-nt.x64.dll",
            "swresample-ndi-2.dll",
            "swscale-ndi-4.dll",
            "swscale-nt.x64.dll"
        };

        /// <summary>
        /// check and prompt the streaming plugin if necessary, only do this if product type is config
        /// </summary>
        private bool _checkPluginExe = FrameWork.Versions.CLR.Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.Config;
        /// <summary>
        /// The same instance lives for the whole life of the control; only its fields are changed,
        /// by the constructor, the timecode handler and StartStreaming.
        /// </summary>
        private StreamingTimecode _timecode = new StreamingTimecode();

        public StreamingTimecode Timecode
        {
            get
            {
                return _timecode;
            }
        }

        /// <summary>
        /// Bit field mirrored to the "streaming_toggle" shortcut; bit 0 follows IsStreaming, and
        /// the IsStreaming setter keeps the value 3 intact when it clears bit 1.
        /// </summary>
        public int Streaming_Toggle_State{get;set;}

        private static object _switcherRecordLock = new object();
        /// <summary>
        /// One Record shared by every StreamingButton; GetSwitcherRecord creates it the first time
        /// it is needed.
        /// </summary>
        private static Framework.UI.Video.HardwareCodecs.Switcher.Record _switcherRecord;

        static StreamingButton()
        {
            // The button text defaults to "STREAM" unless XAML or a binding sets it.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(StreamingButton), new PropertyMetadata("STREAM"));
            // This property is registered under the name "Simulation", so bindings and styles must
            // use that name and not IsSimulation.
            SimProperty = DependencyProperty.Register("Simulation", typeof(bool), typeof(StreamingButton), new PropertyMetadata(false));
            ServiceAddress.Register();
        }

        public StreamingButton()
        {
            this.InitializeComponent();
            Streaming_Toggle_State = 0;

            StreamingConfiguration.StreamingStatesChanged += this.OnStreamingConfigurationStreamingStatesChanged;
            StreamingConfiguration.TimecodeChanged += this.OnStreamingConfigurationTimecodeChanged;
            // The timecode starts at 30000/1001 frames per second (about 29.97) with zero counts,
            // until a timecode event supplies the real rate.
            this.Timecode.FramerateD = 1001;
            this.Timecode.FramerateN = 30000;
            this.Timecode.FrameCount = 0;
            this.Timecode.FrameCountOffset = 0;

            audioOutNames.Add("master");
            // With NumberOfAuxAudios = 2 the list becomes "master", "aux1", "aux2", which matches
            // output indexes 0 to 2.
            for (int i = 0; i < Constants.NumberOfAuxAudios; i++)
            {
                audioOutNames.Add("aux" + (i + 1));
            }

            // set up a listener to listen for volume updates
            _vutimer = new DispatcherTimer();
            // The timer is created without a priority argument, so it belongs to the dispatcher of
            // the thread that builds the control, and each tick runs there.
            _vutimer.Interval = TimeSpan.FromMilliseconds(50);
            _vutimer.Tick += new EventHandler(Vutimer_Tick);
            _vutimer.Start();            
        }

        /// <summary>
        /// Events are ignored while not streaming. While streaming, the rate is always copied, but
        /// the frame count only moves forward or resets to zero: with a current count of 500, an
        /// incoming 480 is dropped, while 520 or 0 is taken.
        /// </summary>
        private void OnStreamingConfigurationTimecodeChanged(StreamingTimecode timecode)
        {
            if (this.IsStreaming)
            {
                this.Timecode.FramerateD = timecode.FramerateD;
                this.Timecode.FramerateN = timecode.FramerateN;
                if (timecode.FrameCount > this.Timecode.FrameCount || timecode.FrameCount == 0)
                {
                    this.Timecode.FrameCount = timecode.FrameCount;
                }
            }
        }

        /// <summary>
        /// The window is opened only if IsStreamingInstalled passes; otherwise that check has
        /// already started the plugin download prompt.
        /// </summary>
        public void OnStreamGearClicked(object sender, RoutedEventArgs args)
        {
            if (!IsStreamingInstalled())
                return;

            if (configWindow == null)
            {
                Window mainApp = Application.Current.MainWindow;
                configWindow = new ConfigWindow();
                // The window edits controllers 0 and 1 directly, the same two that StartStreaming
                // and StopStreaming toggle.
                configWindow.MainStreamController = StreamingConfiguration.GetControllerFromIndex(0);
                configWindow.AuxStreamController = StreamingConfiguration.GetControllerFromIndex(1);
                // The close button hides the window instead of closing it, so the same instance
                // and its state come back on the next gear click.
                configWindow.Close_btn.Click += this.OnCloseButtonClicked;
                configWindow.RequestStreamSourceSetup += (s, e) =>
                {
                    if (this.RequestStreamSourceSetup != null)
                        this.RequestStreamSourceSetup(s, e);
                };

                DisplayUtilities.OpenWindowOnPrimaryMonitor(configWindow, mainApp);


                // The native owner is the switcher handle when the main window offers one, and the
                // main window's own handle otherwise; with no handle, no owner is set.
                IntPtr nativeWindow = IntPtr.Zero;
                if (Application.Current.MainWindow is IHasSwitcherHwnd)
                    nativeWindow = ((IHasSwitcherHwnd)Application.Current.MainWindow).GetSwitcherHandle();
                else
                    nativeWindow = new WindowInteropHelper(Application.Current.MainWindow).Handle;

                if (nativeWindow != System.IntPtr.Zero)
                {
                    WindowInteropHelper helper = new WindowInteropHelper(configWindow);
                    helper.Owner = nativeWindow;
                }   
            }
            else if (configWindow.Visibility == Visibility.Collapsed)
            {
                // A hidden window is shown again rather than rebuilt.
                configWindow.Visibility = Visibility.Visible;
            }
        }

        private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
        {
            configWindow.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Releases the window so the next gear click builds a new one.
        /// </summary>
        public void OnConfigClosed(object sender, EventArgs args)
        {
            configWindow.Closed -= this.OnConfigClosed;
            configWindow = null;
        }

        /// <summary>
        /// The toggle has already flipped IsChecked when this runs: true means the user asked to
        /// start, and false means the user asked to stop.
        /// </summary>
        public void OnStreamButtonClicked(object sender, RoutedEventArgs args)
        {
            // A click clears bit 1 of the toggle state before any start or stop changes bit 0.
            Streaming_Toggle_State &= ~2;
            // the toggle prematurely changes the state so uncheck it
            if (this.IsChecked)
            {
                this.CanClick = false;
                
                // OK.. kinda stupid that I have to do this but the state of the button is protected by the fact that it can be changed
                // in a background thread so you have to indirectly call the thread on the main thread. At the end of the operation
                // we need to reset the button state otherwise the background thread won't notice the state change because it's
                // already set to true
                this.IsStreaming = this.StartStreaming();
                // When the start fails, the toggle is unchecked so it matches the real state;
                // CanClick is restored either way.
                if (!this.IsStreaming)
                    this.IsChecked = false;
                this.CanClick = true;
            }
            else
            {
                // The button stays checked and locked while the controllers stop; the timer below
                // settles it afterwards.
                this.IsChecked = true;
                this.CanClick = false;

                this.StopStreaming();
                // A stop issued while an earlier delay is still running stops that earlier timer,
                // so only one delay is pending.
                if (m_buttonTimer != null && m_buttonTimer.IsEnabled)
                    m_buttonTimer.Stop();
                m_buttonTimer = new DispatcherTimer(DispatcherPriority.Background);
                m_buttonTimer.Interval = TimeSpan.FromSeconds(2);
                // After two seconds the button can be clicked again, and it is unchecked only if
                // streaming has really ended by then.
                m_buttonTimer.Tick += (object sndr, EventArgs ee) =>
                    {
                        CanClick = true;
                        if(!IsStreaming)
                            this.IsChecked = this.IsStreaming;
                        ((DispatcherTimer)sndr).Stop();
                    };
                m_buttonTimer.Start();
            }
        }

        /// <summary>
        /// Starts the plugin install chain. If the user agrees, the version list is downloaded,
        /// then VersionDownloadCompleted and PluginDownloadCompleted take over asynchronously, and
        /// this method returns while the progress dialog stays open.
        /// </summary>
        private void ShowDownloadPluginDialog()
        {
            // prompt user first
            CancelDialog Dialog = new CancelDialog();

            Dialog.Dialog_Title.Content = LocalizedString.GetStringResource("AStreamingPluginIsRequiredTitle");
            Dialog.Dialog_Title.FontSize = 14;
            Dialog.Dialog_Title.Foreground = Brushes.Orange;

            Dialog.Dialog_Message.TextWrapping = TextWrapping.NoWrap;
            Dialog.Dialog_Message.Text = LocalizedString.GetStringResource("AStreamingPluginIsRequiredBody");

            Dialog.CancelButton.Content = LocalizedString.GetStringResource("Cancel");
            Dialog.OKButton.Content = LocalizedString.GetStringResource("Download");


            // Note: _ownerHandle is a private class variable of Window, but we can set the owner this way
            // otherwise we can't type convert it to a Window type since it's original definition was derived
            // from ContainerVisual. 
            IntPtr editWindow = IntPtr.Zero;
            // With no switcher handle, editWindow stays zero and SetWindowOwner leaves the dialog
            // without an owner.
            if (Application.Current.MainWindow is IHasSwitcherHwnd)
                editWindow = ((IHasSwitcherHwnd)Application.Current.MainWindow).GetSwitcherHandle();

            SetWindowOwner(editWindow, Dialog);

            // Anything but an explicit OK, including closing the dialog, ends the flow here.
            if (Dialog.ShowDialog() != true)
                return;

            // prompt that we are downloading the plugin
            pluginDownloadCancelDialog = new CancelDialog();

            pluginDownloadCancelDialog.Dialog_Title.Content = LocalizedString.GetStringResource("InstallingStreamingPluginTitle");
            pluginDownloadCancelDialog.Dialog_Title.FontSize = 14;
            pluginDownloadCancelDialog.Dialog_Title.Foreground = Brushes.Orange;

            pluginDownloadCancelDialog.Dialog_Message.TextWrapping = TextWrapping.NoWrap;
            pluginDownloadCancelDialog.Dialog_Message.Text = LocalizedString.GetStringResource("InstallingStreamingPluginContent");

            pluginDownloadCancelDialog.CancelButton.Content = LocalizedString.GetStringResource("Cancel");
            // The OK button is hidden, so the only action the user has is Cancel.
            pluginDownloadCancelDialog.OKButton.Visibility = Visibility.Hidden;

            // Cancelling raises the completion handler with Cancelled set; that handler then skips
            // the next step, and the dialog is already gone.
            pluginDownloadCancelDialog.CancelButton.Click += (object o, RoutedEventArgs a) =>
            {
                if (_pluginDownloadClient != null)
                {
                    _pluginDownloadClient.CancelAsync();
                }
                pluginDownloadCancelDialog.Close();
                pluginDownloadCancelDialog = null;
            };

            try
            {
                // get the new plugin file from the web
                _pluginDownloadClient = new WebClient();
                _pluginDownloadClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(VersionDownloadCompleted);
                // Only the version list is fetched here; the installer itself is downloaded later
                // by StartPluginDownload.
                _pluginDownloadClient.DownloadStringAsync(new Uri(HlcPluginUrl));
            }
            catch
            {
                // If creating the client or starting the request throws, the client is released
                // and the error dialog is shown; the progress dialog is never shown.
                _pluginDownloadClient.Dispose();
                _pluginDownloadClient = null;
                ShowPluginDownloadError();
                return;
            }

            SetWindowOwner(editWindow, pluginDownloadCancelDialog);
            pluginDownloadCancelDialog.Show();
        }

        /// <summary>
        /// Sets the private _ownerHandle field of Window through reflection, so a raw native handle
        /// can own a WPF dialog; a zero handle leaves the window unowned.
        /// </summary>
        private void SetWindowOwner(IntPtr handle, Window window)
        {
            if (handle != IntPtr.Zero)
            {
                typeof(Window).InvokeMember("_ownerHandle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetField, null, window, new object[] { handle });
            }
        }

        /// <summary>
        /// Closes any progress dialog first, so the error never appears next to a stale progress
        /// window.
        /// </summary>
        private void ShowPluginDownloadError()
        {
            if (pluginDownloadCancelDialog != null)
            {
                pluginDownloadCancelDialog.Close();
                pluginDownloadCancelDialog = null;
            }

            IntPtr editWindow = IntPtr.Zero;
            if (Application.Current.MainWindow is IHasSwitcherHwnd)
                editWindow = ((IHasSwitcherHwnd)Application.Current.MainWindow).GetSwitcherHandle();

            OKDialog downloadFailedDialog = new OKDialog();
            downloadFailedDialog.Dialog_Title.Content = LocalizedString.GetStringResource("DownloadFailed");
            downloadFailedDialog.Dialog_Message.Text = LocalizedString.GetStringResource("PluginFailedToDownload");
            // CenterOwner only has an effect when SetWindowOwner was given a handle.
            downloadFailedDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            SetWindowOwner(editWindow, downloadFailedDialog);
            downloadFailedDialog.ShowDialog();
        }

        /// <summary>
        /// Stores the target path before the download starts, because PluginDownloadCompleted reads
        /// it from the field.
        /// </summary>
        private void StartPluginDownload(string SourceUrl, string destPath)
        {
            this.pluginSetupPath = destPath;
            try
            {
                _pluginDownloadClient = new WebClient();
                _pluginDownloadClient.DownloadFileCompleted += new AsyncCompletedEventHandler(PluginDownloadCompleted);
                _pluginDownloadClient.DownloadFileAsync(new Uri(SourceUrl), destPath);
            }
            catch
            {
                // On a failure to start, the progress dialog is closed by ShowPluginDownloadError
                // and no completion event follows.
                ShowPluginDownloadError();
            }
        }

        /// <summary>
        /// Parses the version list and, if it passes the checks, starts the installer download.
        /// When the request was cancelled, nothing happens beyond releasing the client.
        /// </summary>
        void VersionDownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            _pluginDownloadClient.Dispose();
            _pluginDownloadClient = null;

            if (!e.Cancelled)
            {
                int latestPluginVersion = 0;
                string pluginUrl = string.Empty;
                string pluginFile = string.Empty;
                try
                {
                    // Result throws when the request failed, so reading it inside the try turns a
                    // network error into the error dialog, and an empty body is treated the same
                    // way.
                    if (string.IsNullOrEmpty(e.Result))
                    {
                        ShowPluginDownloadError();
                        return;
                    }
                }
                catch
                {
                    ShowPluginDownloadError();
                    return;
                }

                using (System.IO.StringReader reader = new System.IO.StringReader(e.Result))
                {
                    string line = string.Empty;

                    // read first 3 lines
                    // line 1 - latest version
                    // line 2 - version url
                    // line 3 - version installer name
                    for (int i = 0; i < 3; i++)
                    {
                        line = reader.ReadLine();
                        if (string.IsNullOrEmpty(line))
                            break;
                        switch (i)
                        {
                            case 0:
                                // A version line that isn't a number leaves the value at 0, which
                                // the check below rejects.
                                int.TryParse(line, out latestPluginVersion);
                                break;
                            case 1:
                                pluginUrl = line;
                                break;
                            case 2:
                                pluginFile = line;
                                break;
                        }
                    }
                }

                if (latestPluginVersion < 1 ||
                    string.IsNullOrEmpty(pluginUrl) ||
                    !pluginUrl.StartsWith(Uri.UriSchemeHttps + "://", StringComparison.OrdinalIgnoreCase) ||
                    string.IsNullOrEmpty(pluginFile)
                    )
                {
                    ShowPluginDownloadError();
                    return;
                }

                // define the path to your dowload file here.
                string file = System.IO.Path.GetTempFileName();
                // GetTempFileName creates an empty file; that file is then deleted and a folder of
                // the same name is made in its place. For an installer name of setup.exe, the
                // target becomes that temp folder's path followed by \setup.exe.
                string downloadTarget = System.IO.Path.Combine(file, pluginFile);

                try
                {
                    if (System.IO.File.Exists(file))
                    {
                        System.IO.File.Delete(file);
                    }
                    System.IO.Directory.CreateDirectory(file);
                }
                catch
                {
                    ShowPluginDownloadError();
                    return;
                }

                // Any failure while making the folder shows the error, and no download starts.
                StartPluginDownload(pluginUrl, downloadTarget);
            }
        }

        /// <summary>
        /// Runs the downloaded installer and reopens the config window flow. The installer file is
        /// deleted whether the download completed or was cancelled.
        /// </summary>
        void PluginDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _pluginDownloadClient.Dispose();
            _pluginDownloadClient = null;

            // A real failure deletes the partial file and shows the error. A cancelled download
            // instead falls through to the deletion below.
            if (e.Error != null && !e.Cancelled)
            {
                System.IO.File.Delete(pluginSetupPath);
                ShowPluginDownloadError();
                return;
            }

            if (System.IO.File.Exists(pluginSetupPath))
            {
                if (!e.Cancelled)
                {
                    // lockout the cancel button until our installer finishes
                    pluginDownloadCancelDialog.CancelButton.IsEnabled = false;

                    // Runs the installer with silent, no-restart switches; WaitForExit blocks the
                    // thread that raised this completion until the installer exits.
                    ProcessStartInfo startInfo = new ProcessStartInfo(pluginSetupPath, string.Format("/VERYSILENT /NOCLOSEAPPLICATIONS /NOFORCECLOSEAPPLICATIONS /NORESTARTAPPLICATIONS /NORESTART"));
                    Process process = new Process();
                    process.StartInfo = startInfo;
                    // The completion dialog appears only if the process started; the progress
                    // dialog is closed in both cases.
                    if (process.Start() == true)
                    {
                        process.WaitForExit();
                        OKDialog completionDialog = new OKDialog();
                        completionDialog.Dialog_Title.Content = LocalizedString.GetStringResource("StreamingPluginInstalled");
                        completionDialog.Dialog_Message.Text = LocalizedString.GetStringResource("StreamingPluginNeedsRestart");
                        completionDialog.ShowDialog();
                    }

                    pluginDownloadCancelDialog.Close();
                    pluginDownloadCancelDialog = null;

                    // Re-enters the gear handler, which checks the plugin files again because
                    // _checkPluginExe is still set, and opens the config window only if they are
                    // now present.
                    this.OnStreamGearClicked(this, new RoutedEventArgs());
                }
                System.IO.File.Delete(pluginSetupPath);
            }
        }

        /// <summary>
        /// Returns true at once when the check is disabled. Otherwise, the first missing plugin
        /// file forces IsStreaming false, starts the download prompt and returns false.
        /// </summary>
        private bool IsStreamingInstalled()
        {
            if(!_checkPluginExe)
                return true;

            // The "dev_only" setting equal to "true" skips the file check entirely but still
            // clears the flag below.
            if (FrameWork.Versions.CLR.Access.Setting("dev_only") != "true")
            {
                // Files are looked up beside the entry executable, not in the current working
                // directory.
                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                foreach (string fileName in StreamingPluginFiles)
                {
                    string pluginExePath = Path.Combine(path, fileName);
                    if (!System.IO.File.Exists(pluginExePath))
                    {
                        this.IsStreaming = false;
                        ShowDownloadPluginDialog();
                        return false;
                    }
                }
            }
            // After one successful check the flag is cleared, so later calls return true without
            // touching the disk.
            _checkPluginExe = false;
            return true;
        }

        #region VU Stuff

        /// <summary>
        /// Runs every 50 ms. It reads the mixer's level for the audio output that each selected
        /// stream uses, and publishes the larger of the two levels.
        /// </summary>
        private void Vutimer_Tick(Object sender, EventArgs e)
        {
            try
            {
                if (this.AudioMixer != null)
                {
                    int audioOutIndex = 0;

                    bool IsMainStreaming = false;
                    bool IsAuxStreaming = false;
                    // The loop stops early once both a main and an aux selection are found.
                    foreach (StreamConnectionPreset preset in StreamingConfiguration.ConnectionPresetCollection)
                    {
                        if (preset.IsSelectedForMain)
                            IsMainStreaming = true;

                        if (preset.IsSelectedForAux)
                            IsAuxStreaming = true;

                        if (IsMainStreaming && IsAuxStreaming)
                            break;
                    }

                    double MainOutput = 0.0;
                    double AuxOutput = 0.0;

                    // The shared Record is fetched only when something is selected; with no
                    // selection, VULevel drops to 0.
                    Record record = null;
                    if (IsMainStreaming || IsAuxStreaming)
                    {
                        record = GetSwitcherRecord();
                    }

                    if (record == null)
                    {
                        this.VULevel = 0;
                        return;
                    }

                    if (IsMainStreaming)
                    {
                        // Main uses output 0 of the record and aux uses output 1; when that output
                        // is missing, the audio index keeps its previous value, which starts at 0
                        // for "master".
                        RecordOutput output = record.Outputs.Count > 0 ? record.Outputs[0] : null;

                        if (output != null)
                            audioOutIndex = output.AudioOutputIndex;

                        // An index beyond the end of audioOutNames throws, and the empty catch at
                        // the end turns that into a skipped tick.
                        if (AudioMixer.VuLookup.ContainsKey(audioOutNames[audioOutIndex]))
                        {
                            MainOutput = AudioUtilities.DBToRatio((double)AudioMixer.VuLookup[audioOutNames[audioOutIndex]]);


                            // The output's own level setting scales the meter only when the
                            // product type is not Config.
                            if (output != null && FrameWork.Versions.CLR.Access.ProductType() != FrameWork.Versions.Base.CLR.ProductType.Config) // only adjust volume for webpage, hlc and sbc streaming.
                            {
                                MainOutput *= (float)AudioUtilities.DBToRatio(output.AudioSettings.LevelDB);
                            }
                        }
                    }

                    if (IsAuxStreaming)
                    {
                        RecordOutput output = record.Outputs.Count > 1 ? record.Outputs[1] : null;

                        // audioOutIndex is shared with the main branch, so a missing output 1
                        // reuses whatever index the main branch left.
                        if (output != null)
                            audioOutIndex = output.AudioOutputIndex;

                        if (AudioMixer.VuLookup.ContainsKey(audioOutNames[audioOutIndex]))
                        {
                            AuxOutput = AudioUtilities.DBToRatio((double)AudioMixer.VuLookup[audioOutNames[audioOutIndex]]);

                            if (output != null && FrameWork.Versions.CLR.Access.ProductType() != FrameWork.Versions.Base.CLR.ProductType.Config) // only adjust volume for webpage, hlc and sbc streaming.
                            {
                                AuxOutput *= (float)AudioUtilities.DBToRatio(output.AudioSettings.LevelDB);
                            }
                        }
                    }

                    

                    // VU animation works on an exponential scale
                    // so the baseline for the animation needs to
                    // be the max value of the left and right and
                    // the ratio works off the results of that max
                    // So I need to get the baseline output level
                    this.VULevel = (MainOutput > AuxOutput ? MainOutput : AuxOutput);
                }
            }
            catch { };
        }

        #endregion

        /// <summary>
        /// Returns whether streaming started. On any failed check it unchecks the button and
        /// returns false before any controller is started.
        /// </summary>
        public bool StartStreaming()
        {
            if (!IsStreamingInstalled())
            {
                this.IsChecked = false;
                return false;
            }

            // Controllers 0 and 1 are main and aux, and both must exist.
            if (StreamingConfiguration.StreamControllerCollection.Count() < 2)
            {
                this.IsChecked = false;
                return false;
            }

            // unset whatever presets were selected
            for (int i = 0; i < 2; i++)
            {
                // Clears every earlier selection on both controllers, so only the presets chosen
                // now will stream.
                foreach (StreamConnectionPreset preset in StreamingConfiguration.StreamControllerCollection[i].ConnectionPresetCollection)
                {
                    preset.IsSelected = false;
                }
            }

            // now toggle the selected settings
            bool mainFound = false;
            bool auxFound = false;
            // The global preset list carries the main and aux choices; each chosen preset is
            // matched by Identifier in the controller's own preset list.
            foreach (StreamConnectionPreset preset in StreamingConfiguration.ConnectionPresetCollection)
            {
                // A preset selected for both main and aux must give two stream IDs: either one ID
                // containing "%i", or two IDs separated by ';'.
                if (preset.IsSelectedForMain && preset.IsSelectedForAux) // check for MBR stream
                {
                    string streamID = preset.StreamID;
                    if (streamID.Contains(';')) // check for dual stream
                    {
                        string[] streams = streamID.Split(';');
                        for (int i = 0; i < 2; i++)
                        {
                            // Only the first two parts are checked: "a;b" passes, while "a;" and
                            // ";b" fail and name the preset in an error notification.
                            if (string.IsNullOrEmpty(streams[i]))
                            {
                                string message = LocalizedString.GetStringResource("ThePreset_isSetForMBRPeriodTheFormatShouldBeQuoteStream1SemicolonStream2QuotePeriod");
                                message = string.Format(message, preset.Name);
                                NotificationSystem.Instance.AddMessage(message, PriorityLevel.Error);

                                this.IsChecked = false;
                                return false;
                            }
                        }
                    }
                    else if(!streamID.Contains("%i") && !streamID.Contains(';'))
                    {
                        // An ID such as "live" with neither "%i" nor ';' is rejected the same way.
                        string message = LocalizedString.GetStringResource("ThePreset_isSetForMBRPeriodTheStreaimIDMustContainPercentIOrAPairOfIDsSeparatedWithACommaPeriod");
                        message = string.Format(message, preset.Name);
                        NotificationSystem.Instance.AddMessage(message, PriorityLevel.Error);

                        this.IsChecked = false;
                        return false;
                    }
                }

                if (preset.IsSelectedForMain)
                {
                    // A preset with no matching Identifier on the controller is skipped silently
                    // and does not count as found.
                    StreamConnectionPreset mainPreset = StreamingConfiguration.StreamControllerCollection[0].ConnectionPresetCollection.Where(p => p.Identifier == preset.Identifier).FirstOrDefault();
                    if (mainPreset != null)
                    {
                        mainPreset.IsSelected = true;
                        mainFound = true;
                    }
                }

                if (preset.IsSelectedForAux)
                {
                    StreamConnectionPreset auxPreset = StreamingConfiguration.StreamControllerCollection[1].ConnectionPresetCollection.Where(p => p.Identifier == preset.Identifier).FirstOrDefault();
                    if (auxPreset != null)
                    {
                        auxPreset.IsSelected = true;
                        auxFound = true;
                    }
                }
            }

            // IsStreaming is set true before the controller starts; in simulation mode it is then
            // replaced by the controller's reported state.
            if (mainFound)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    this.IsStreaming = true;
                }));

                if (this.IsSimulation)
                {
                    StreamingConfiguration.StreamControllerCollection[0].IsStreaming = StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[0], true, EncoderType.eSimulation);
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                    {
                        this.IsStreaming = StreamingConfiguration.StreamControllerCollection[0].IsStreaming;
                    }));
                }
                else
                {
                    // In switcher mode the controller's result is stored, but IsStreaming is not
                    // adjusted here; the final return still reads it.
                    StreamingConfiguration.StreamControllerCollection[0].IsStreaming = StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[0], true, EncoderType.eSwitcher);
                }
            }

            if (auxFound)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    this.IsStreaming = true;
                }));

                if (this.IsSimulation)
                {
                    StreamingConfiguration.StreamControllerCollection[1].IsStreaming = StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[1], true, EncoderType.eSimulation);
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                    {
                        this.IsStreaming = StreamingConfiguration.StreamControllerCollection[0].IsStreaming;
                    }));
                }
                else
                {
                    StreamingConfiguration.StreamControllerCollection[1].IsStreaming = StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[1], true, EncoderType.eSwitcher);
                }
            }

            // The timecode counters reset only when at least one controller actually started.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
            {
                if (StreamingConfiguration.StreamControllerCollection[0].IsStreaming || StreamingConfiguration.StreamControllerCollection[1].IsStreaming)
                {
                    this.Timecode.FrameCount = 0;
                    this.Timecode.FrameCountOffset = 0;
                }

                // With nothing selected on either side, the button returns to the off state and
                // the user is told why.
                if (!mainFound && !auxFound)
                {
                    this.IsStreaming = false;
                    this.IsChecked = false;
                    string message = LocalizedString.GetStringResource("NothingToStreamPleaseCheckYourSelectedStreamSettings");
                    NotificationSystem.Instance.AddMessage(message, PriorityLevel.Error);
                }
            }));
            return this.IsStreaming;
        }

        /// <summary>
        /// Stops both controllers in the current mode and unchecks the button. IsStreaming is not
        /// changed here; the state-change handler and the button timer bring it in line.
        /// </summary>
        public void StopStreaming()
        {
            if (StreamingConfiguration.StreamControllerCollection.Count() < 2)
            {
                return;
            }

            if (this.IsSimulation)
            {
                StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[0], false, EncoderType.eSimulation);
                StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[1], false, EncoderType.eSimulation);
            }
            else
            {
                StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[0], false, EncoderType.eSwitcher);
                StreamingConfiguration.ToggleStreaming(StreamingConfiguration.StreamControllerCollection[1], false, EncoderType.eSwitcher);
            }
            this.IsChecked = false;
        }

        private void OnStreamingConfigurationStreamingStatesChanged(object sender, EventArgs e)
        {
            // The button counts as streaming when any controller in the collection is streaming,
            // not only controllers 0 and 1.
            bool isStreaming = StreamingConfiguration.StreamControllerCollection.Where(controller => controller.IsStreaming).Count() >= 1;
            if (isStreaming != this.IsStreaming)
            {
                this.IsStreaming = isStreaming;
                this.IsChecked = this.IsStreaming;
                // This sets the shortcut state directly to 0 or 1, after the IsStreaming setter
                // has already sent its bit-field value.
                Shortcuts.GetShortcuts().SetState("streaming_toggle", this.IsStreaming ? 1 : 0);
                // CanClick is restored only on a stop; on a start, the click handler restores it
                // itself.
                if (this.IsStreaming == false)
                    this.CanClick = true;
            }
        }

        protected void NotifyPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Creates the shared Record at most once, under the lock, so concurrent callers all get
        /// the same instance.
        /// </summary>
        private static Framework.UI.Video.HardwareCodecs.Switcher.Record GetSwitcherRecord()
        {
            lock (_switcherRecordLock)
            {
                if (_switcherRecord == null)
                    _switcherRecord = new Record();
                
            }

            return _switcherRecord;
        }

        #region IDisposable Members

        bool _Disposed = false;
        /// <summary>
        /// Only the pending download client is released; the _Disposed flag makes every repeated
        /// call do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    if (_pluginDownloadClient != null)
                    {
                        _pluginDownloadClient.Dispose();
                        _pluginDownloadClient = null;
                    }
                }

                _Disposed = true;
            }
        }

        #endregion
    }
}
