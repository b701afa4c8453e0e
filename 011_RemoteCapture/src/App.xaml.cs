/*
 * Starts and configures a WPF capture application on its own STA thread, sized from a launcher's
 * XML parameters and settings. The static launch method stores the parameter string, starts the UI
 * thread and blocks until that thread ends. OnStartup reads the input count from the parameters,
 * derives the switcher input count, and opens the main window once the launcher reports it is
 * configured. OpenWindow then runs a fixed sequence. It first builds the shared static
 * configuration objects, then applies launcher video, audio and directory settings. After that it
 * builds per-input grab and record paths and the external source controllers, and finally shows
 * the window. The shared state is the input counts and the static configuration fields, which
 * every later step indexes by input number.
 */
using System.Collections.Generic;
using System.Windows;
using System;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Threading;
using System.Xml.Linq;
using FrameWork.Data.Bindings;
using FrameWork.Data.Bindings.Controllers;
using FrameWork.Data.Launcher;
using Framework.UI.Graphics;
using Framework.UI.Video;
using System.IO;
using Framework.UI.Video.AutoColor;
using Framework.UI.Input;
using Framework.UI.Video.SourceProperties;
using System.Diagnostics;
using Components.UI.Ext;
using Components.UI.VideoControls;
using Components.UI.RemoteCapture.Control.Audio;
using Components.UI.RemoteCapture;
using Components.UI.Config;
using Framework.UI.Video.Launcher;
using FrameWork.Versions.Base.CLR;
using System.Security.Permissions;
using Components.UI.Shortcuts;

namespace RemoteCapture {
    public partial class App : RemoteCaptureApp
    {
        /// <summary>
        /// Blocks the calling thread until the UI thread finishes, polling every 500 ms. If
        /// creating or starting the thread throws, the error is swallowed and the wait loop is
        /// either skipped or ends at once, because the thread is not alive.
        /// </summary>
        [STAThread]
        public static void zennonia_launch(string param)
        {
            DisplayManager.Initialize (0);

            // Kept in a static field because OnStartup runs later on the new thread and parses
            // this string there.
            m_StartupParams = param;

            Thread thread = null;
            try
            {
                thread = new Thread(AppLaunch);

                // MTA-based threads should not use COM controls, so should be set to STA
                thread.SetApartmentState(ApartmentState.STA);
                
                // The UI runs on this dedicated thread, so the caller's apartment state does not
                // matter.
                thread.Name = "UI.MainThread";

                thread.Start();

            }
            catch
            {
            }

            if(thread != null)
                while(thread.IsAlive)
                    Thread.Sleep(500);
        }

        /// <summary>
        /// Entry point of the UI thread. SetLocale runs before InitializeComponent and Run, so the
        /// locale is applied before any UI is built. If ms_AbortingStartup is already set, Run is
        /// skipped and the thread simply returns, which also ends the wait loop in the launch
        /// method.
        /// </summary>
        public static void AppLaunch()
        {
            // With OnExplicitShutdown, closing the main window does not end Run; the application
            // keeps running until Shutdown is called.
            App app = new App ();

            // explictly set the shutdown mode
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            SetLocale ();

            app.InitializeComponent ();

            // Aborting Remote Capture startup ?
            if (!ms_AbortingStartup)
                app.Run ();
        }

        /// <summary>
        /// Application.Current already refers to this instance once the base constructor has run,
        /// so the dispatcher exception hook below is attached to this application.
        /// </summary>
        private App()
            : base ()
        {
            m_window = null;
            m_Controllers = new Controllers ();

            RegistrationKey = @"Software\ZennoNia\ZennoNiaInstallInfo\InstallInfo\qufhh01\";
            // CheckForKey comes from the base class and uses RegistrationKey, so the key must be
            // assigned first.
            CheckForKey();

            //
            // Registry check ...
            //
            Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistrationKey);

            // Routes exceptions left unhandled on this dispatcher to
            // AppDispatcherUnhandledException, which logs them and marks them handled.
            System.Windows.Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(AppDispatcherUnhandledException);
        }

        // Destructor
        ~App()
        {
        }

        /// <summary>
        /// Its signature matches the Application Startup event. HandleStartup is called first
        /// because it may set ms_AbortingStartup. In that case the launcher is told that
        /// configuration and closing happened, and nothing else is set up.
        /// </summary>
        private void OnStartup(object sender, StartupEventArgs e)
        {
            HandleStartup(true, ProductCategory.Switcher, ProductType.RemoteCapture);

            if (ms_AbortingStartup)
            {
                m_Controllers.Launcher.TriggerConfigured();
                m_Controllers.Launcher.Closing();
                return;
            }

            // Parse any start parameters
            XElement elem = null;

            // A missing or malformed parameter string makes Parse throw. The error is swallowed
            // and elem stays null, so the current values of m_no_inputs and svr_name_input_command
            // are kept.
            try
            {
                elem = XElement.Parse(m_StartupParams);
            }
            catch (Exception exp)
            {
            }

            // Only direct children of the root are examined. For example, a root element holding
            // settings with no_inputs="4" and input with type="command" name="srv" sets
            // m_no_inputs to 4 and svr_name_input_command to "srv". If several matching elements
            // appear, the last one wins.
            if (elem != null)
            {
                // Parse startup settings from Launcher
                foreach (XElement element in elem.Elements())
                {
                    if (element.Name.LocalName != null)
                    {
                        if (element.Name.LocalName.Equals("input"))
                        {
                            XAttribute attr = element.Attribute("type");
                            if (attr != null && attr.Value != null)
                            {
                                if (attr.Value.Equals("command"))
                                {
                                    // Server name sent for command based inputs
                                    XAttribute nameAttr = element.Attribute("name");
                                    if (nameAttr != null && nameAttr.Value != null)
                                    {
                                        svr_name_input_command = nameAttr.Value;
                                    }
                                }
                            }
                        }
                        else if (element.Name.LocalName.Equals("settings"))
                        {
                            XAttribute numInputsAttr = element.Attribute("no_inputs");
                            if (numInputsAttr != null && numInputsAttr.Value != null)
                            {
                                // Convert.ToInt32 runs outside the try block above, so a
                                // non-numeric no_inputs value throws from here.
                                m_no_inputs = Convert.ToInt32(numInputsAttr.Value);
                            }
                        }
                    }
                }
            }

            //
            //  set the no of switcher internal inputs from no of external inputs
            //  + 1 for license (NDI)
            //
            m_no_switcher_inputs = m_no_inputs + (HasPgmReturn ? 1 : 0);

            // Handlers are subscribed before IsConfigured is checked, so the window opens whether
            // the launcher became configured earlier or becomes configured later. OpenWindow
            // ignores any second call.
            m_TeeConfig = new TeeConfig();

            Controllers.Launcher.Configured += new EventHandler(OnLauncherConfigured);
            if (Controllers.Launcher.IsConfigured)
            {
                OpenWindow();
            }
        }

        /// <summary>
        /// Its signature matches the Application Exit event. Shortcuts are shut down first, then
        /// session and user data are asked to save. The session saves only if it was initialized,
        /// which happens in CreateSettings, so an exit before the window opened skips it.
        /// </summary>
        private void OnExiting(object sender, ExitEventArgs e)
        {
            Shortcuts shor = Shortcuts.GetShortcuts();
            if (shor != null)
            {
                shor.Shutdown();
            }

            SessionHandler session = SessionHandler.GetSessionHandler();
            if (session != null && session.IsInitialized() )
            {
                session.TriggerSaveForExit();
            }

            UserHandler user = UserHandler.GetUserHandler();
            if (user != null)
            {
                user.TriggerSaveForExit();
            }
        }

        /// <summary>
        /// Raised by the launcher controller once configuration completes. OpenWindow's null check
        /// makes repeated raises harmless.
        /// </summary>
        private void OnLauncherConfigured(object sender, EventArgs e)
        {
            OpenWindow();
        }

        /// <summary>
        /// When the registry key is absent, no locale is set at all. When the key exists but its
        /// locale value is missing or empty, "en-US" is used.
        /// </summary>
        private static void SetLocale()
        {
            string strRKey = "Software\\ZennoNia\\Version\\";
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strRKey);
            if (regKey != null)
            {
                string locale = regKey.GetValue("locale") as string;
                if (string.IsNullOrEmpty(locale))
                {
                    locale = "en-US";
                }
                Framework.UI.NetUtilities.SetApplicationLocale(locale);
            }
        } 

        /// <summary>
        /// The order matters. CreateStateData builds the configuration objects that every later
        /// step reads. CreateSettings initializes the session handler, which InitGrabPaths queries.
        /// InitExternalSourceControllers fills the video controller list that InitNDIRouting
        /// indexes.
        /// </summary>
        private void OpenWindow()
        {
            // already created ?
            if (m_window != null)
                return;

            // Creates or completes the static configuration objects, padding their per-input lists
            // to the current input counts.
            CreateStateData();
            CreateSettings();
            InitPlaybackControllers();

            // Needs the session handler from CreateSettings and the output ids and recorders
            // padded in CreateStateData.
            InitGrabPaths();

            m_timecodeController = new TimecodeController();

            Controllers.Launcher.TriggerConfigured();

            // Must precede InitNDIRouting, which reads m_ExtInputVideoSourceControllerList by
            // input index.
            InitExternalSourceControllers();
            InitNDIRouting();

            // Default Product Sync State
            m_IsoProductType = Components.UI.RemoteCapture.IsoProductType.ISO_MS2RC;

            // Create the remote capture main window
            m_window = new MainWindow(this);
            // m_window is assigned before Show, so any OpenWindow call made during or after
            // showing returns at the guard.
            m_window.Show();
        }

        /// <summary>
        /// Creates one routing object per external input, each paired with the video input
        /// controller at the same index. The extra switcher input at index m_no_inputs gets none.
        /// The list is appended to, not cleared.
        /// </summary>
        private void InitNDIRouting()
        {
            if (m_NDIRoutingList == null)
            {
                m_NDIRoutingList = new List<NDIRouting>();
            }

            for (int i = 0; i < m_no_inputs; i++)
            {
                m_NDIRoutingList.Add(new NDIRouting(i, m_ExtInputVideoSourceControllerList[i]));
            }
        }

        /// <summary>
        /// Fills four parallel lists, each holding one entry per external input, in the same index
        /// order. Each value comes from a session attribute keyed by input number, such as
        /// "GrabFileNameInput_0" or "RecordPathInput_0", with a default when that attribute is
        /// empty.
        /// </summary>
        private void InitGrabPaths()
        {
            if (m_GrabPathList == null)
            {
                m_GrabPathList = new List<string>();
                m_RecordPathList = new List<string>();
                m_GrabFileNameList = new List<string>();
                m_RecordFileNameList = new List<string>();
            }

            for (int input = 0; input < m_no_inputs; input++)
            {
                // Get the grab/snapshot file name
                string key = "GrabFileNameInput_" + input.ToString();
                string name = SessionHandler.GetSessionHandler().GetAttribute("Name", key);
                if (!string.IsNullOrEmpty(name))
                {
                    m_GrabFileNameList.Add(name);
                }
                else
                {
                    // The fallback is the output id, which CreateStateData guarantees is non-empty
                    // (for example "IN 1" for input 0).
                    m_GrabFileNameList.Add(m_NetworkOutputConfiguration.Outputs[input].Id);
                }

                // Get the record file name
                key = "RecordFileNameInput_" + input.ToString ();
                name = SessionHandler.GetSessionHandler().GetAttribute("Name", key);
                if ( !string.IsNullOrEmpty(name) )
                {
                    m_RecordFileNameList.Add(name);
                }
                else
                {
                    m_RecordFileNameList.Add(m_NetworkOutputConfiguration.Outputs[input].Id);
                }

                // Get the grab/snapshot path
                key = "GrabInput_" + input.ToString();
                string path = SessionHandler.GetSessionHandler().GetAttribute("Path", key);
                if (!string.IsNullOrEmpty(path))
                {
                    m_GrabPathList.Add(path);
                }
                else
                {
                    // Snapshots default to the user's Pictures folder.
                    m_GrabPathList.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
                }

                // Get the record path
                key = "RecordPathInput_" + input.ToString ();
                path = SessionHandler.GetSessionHandler().GetAttribute("Path", key);
                if ( !string.IsNullOrEmpty(path) )
                {
                    m_RecordPathList.Add(path);
                }
                else
                {
                    // Only this default branch sets the recorder's file path. When a stored record
                    // path exists, the list gets that path and the recorder's Path is left as it
                    // is.
                    string myVideos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                    m_RecordPathList.Add(myVideos);
                    // recorder path must be to an actual file (with a proper .ext - not just a directory)
                    string recordPath = System.IO.Path.Combine(myVideos, m_RecordFileNameList[input]);
                    // For example, a file name of "IN 1" has no extension, so the recorder path
                    // becomes the Videos folder combined with "IN 1.mov". A stored name such as
                    // "cam.mp4" is kept unchanged.
                    if (string.IsNullOrEmpty(System.IO.Path.GetExtension(recordPath)) )
                    {
                        recordPath += ".mov";
                    }

                    RecordConfiguration.Recorders[input].Path = recordPath;
                }
            }
        }

        /// <summary>
        /// Input lists get one controller per switcher input, and output lists get one per external
        /// input. For example, with m_no_inputs = 4 and HasPgmReturn true, the input lists get
        /// indices 0 to 4, the output lists get 0 to 3, and the timecode controller uses index 5.
        /// </summary>
        private void InitExternalSourceControllers()
        {
            // Lists are created only when both are missing, and the loops below always append.
            // Existing entries are never replaced.
            if (m_ExtInputVideoSourceControllerList == null
                && m_ExtInputAudioSourceControllerList == null)
            {
                m_ExtInputVideoSourceControllerList = new List<ExternalInputSourceController>();
                m_ExtInputAudioSourceControllerList = new List<ExternalInputSourceController>();
            }

            if (m_ExtOutputVideoSourceControllerList == null
                && m_ExtOutputAudioSourceControllerList == null)
            {
                m_ExtOutputVideoSourceControllerList = new List<ExternalOutputSourceController>();
                m_ExtOutputAudioSourceControllerList = new List<ExternalOutputSourceController>();
            }

            for (int input = 0; input < m_no_switcher_inputs; input++)
            {
                // LIC input at index m_no_inputs has no output, but keep it the same for indexing overall ext input controllers
                if (input == m_no_inputs && HasPgmReturn)
                {
                    // The extra input differs from the regular ones only in its third boolean
                    // argument, which is true here. It is created at index m_no_inputs, so its
                    // position in the list matches its index.
                    m_ExtInputVideoSourceControllerList.Add(new ExternalInputSourceController(this, m_no_inputs,
                                "Video",
                                ExternalInputSourceController.ExtInModelType.EXT_IN_VIDEO,
                                true, false, true, null));
                }
                else
                {
                    m_ExtInputVideoSourceControllerList.Add(new ExternalInputSourceController(this, input,
                                                            "Video",
                                                            ExternalInputSourceController.ExtInModelType.EXT_IN_VIDEO,
                                                            true, false, false, null));

                }
            }

            // Built the same way as the video list, so video and audio controllers at the same
            // list index refer to the same input.
            for (int input = 0; input < m_no_switcher_inputs; input++)
            {
                // LIC input at index m_no_inputs has no output, but keep it the same for indexing overall ext input controllers
                if (input == m_no_inputs && HasPgmReturn)
                {
                    m_ExtInputAudioSourceControllerList.Add(new ExternalInputSourceController(this, input,
                                                                "Audio",
                                                                ExternalInputSourceController.ExtInModelType.EXT_IN_AUDIO,
                                                                true, false, true, null));
                }
                else
                {
                    m_ExtInputAudioSourceControllerList.Add(new ExternalInputSourceController(this, input,
                                                                "Audio",
                                                                ExternalInputSourceController.ExtInModelType.EXT_IN_AUDIO,
                                                                true, false, false, null));

                }
            }

            // Outputs exist only for the external inputs, not for the extra switcher input.
            for (int output = 0; output < m_no_inputs; output++)
            {
                m_ExtOutputVideoSourceControllerList.Add(new ExternalOutputSourceController(this, output,
                                                            "Video",
                                                            ExternalOutputSourceController.ExtOutModelType.EXT_OUT_VIDEO,
                                                            true, true, true, ""));
            }

            for (int output = 0; output < m_no_inputs; output++)
            {
                m_ExtOutputAudioSourceControllerList.Add(new ExternalOutputSourceController(this, output,
                                                            "Audio",
                                                            ExternalOutputSourceController.ExtOutModelType.EXT_OUT_AUDIO,
                                                            true, true, true, ""));
            }
            m_ExternalOutputPhoneController = new ExternalOutputPhoneController(null);

            // timecode source uses the audio input type: EXT_IN_AUDIO
            if (m_ExternalInputAudioTimecodeController == null)
            {
                // Placed one index past the last switcher input so it cannot clash with any input
                // controller. Its first boolean argument is false, unlike every input controller
                // above.
                m_ExternalInputAudioTimecodeController = new ExternalInputSourceController(this, m_no_switcher_inputs,
                                                            "Audio",
                                                            ExternalInputSourceController.ExtInModelType.EXT_IN_AUDIO,
                                                            false, false, false, null);
            }
        }

        /// <summary>
        /// Copies launcher video and audio settings into the global switcher and audio properties.
        /// It also registers directories and initializes the session and user handlers that
        /// InitGrabPaths and OnExiting rely on later.
        /// </summary>
        private void CreateSettings ()
        {
            int n = RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.FrameRate.N;
            int d = RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.FrameRate.D;

            int xRes = RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.XRes;
            int yRes = RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.YRes;

            bool fielded = RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.Fielded;

            bool enableAlpha = false;
            bool bUseColorKeyYellowToPurple = false;
            bool bUseColorKeyBlueToYellow = false;

            int aspectNum;
            int aspectDen;
            /*
            From experiments, I can see that, if the aspect ratio is not 16x9 or 4x3, 
            then it means that the aspect ratio is a hand typed one. 
            We should set the denominator to be 100 because the original
            aspect ratio will be X/100. For example, say we want an aspect
            ratio of 1.34, then we will set the aspectNum to be 134 and aspectDen
            to be 100.
            If the original aspect ratio has more than 2 decimals, the following
            rounding will make it aspectNum = 134 and aspectDen = 100 for 
            an aspect ratio of 1.342.
            */
            if (Math.Abs(RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.AspectRatio - 16f / 9f) <= .001f)
            {
                // Ratios within 0.001 of 16/9 or 4/3 get exact small fractions. Any other ratio is
                // rounded to hundredths over 100; for example, 1.85 gives 185.5, which truncates
                // to 185, so the result is 185/100.
                aspectNum = 16;
                aspectDen = 9;
            }
            else if (Math.Abs(RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.AspectRatio - 4f / 3f) <= .001f)
            {
                aspectNum = 4;
                aspectDen = 3;
            }
            else
            {
                aspectNum = (int)(RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.AspectRatio * 100 + .5f);
                aspectDen = 100;
            }

            int sampleRate;
            int numChannels;

            // Color Coding
            FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding enumColorCoding = RemoteCaptureApp.m_LauncherConfiguration.VideoSettings.ColorCoding;
            // Color codings other than these two keep the false defaults set above: alpha off and
            // both color keys off.
            switch (enumColorCoding)
            {
                case FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding.CC_CSC_709:
                    {
                        enableAlpha = false;
                        bUseColorKeyYellowToPurple = true;
                        bUseColorKeyBlueToYellow = true;
                    }
                    break;

                case FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding.CC_CSC_HYBRID_LOG_GAMMA:
                    {
                        enableAlpha = true;
                        bUseColorKeyYellowToPurple = false;
                        bUseColorKeyBlueToYellow = false;
                    }
                    break;
            }

            sampleRate = RemoteCaptureApp.m_LauncherConfiguration.AudioSettings.SampleRate;
            // The channel count is also stored in m_no_channels for use elsewhere in the class.
            numChannels = m_no_channels = RemoteCaptureApp.m_LauncherConfiguration.AudioSettings.NumChannels;

            // Session name and tag are published through Application.Current.Properties so any
            // component can read them by key.
            Application.Current.Properties["Session"] = RemoteCaptureApp.m_LauncherConfiguration.SessionName;
            Application.Current.Properties["SessionTag"] = RemoteCaptureApp.m_LauncherConfiguration.SessionTag;

            foreach (DirectoryPair item in RemoteCaptureApp.m_LauncherConfiguration.Directories)
            {
                DirectoryProperties.ShortcutType tag = DirectoryProperties.GetShortcutType(item.Tag);
                // Directory entries whose tag maps to ShortcutType.Last are skipped; every path of
                // any other tag is registered.
                if ((DirectoryProperties.ShortcutType.Last != tag))
                {
                    foreach (string path in item.Paths)
                    {
                        DirectoryProperties.SetProperties(tag, path, "");
                    }
                }
            }

            DirectoryProperties.InvokeDirectoriesSet(this);

            // The session handler is rooted at the session directory registered above, so it must
            // come after the directory loop and InvokeDirectoriesSet.
            SessionHandler.GetSessionHandler ().InitSessionHandler (DirectoryProperties.GetDirectory (DirectoryProperties.ShortcutType.SessionDir));            

            UserHandler user = UserHandler.GetUserHandler();
            user.InitUserHandler();

            // Set Switcher properties
            SwitcherProperties.SetProperties(n, d, xRes, yRes, fielded, aspectNum, aspectDen, 
                                0, enableAlpha, bUseColorKeyYellowToPurple, bUseColorKeyBlueToYellow);

            AudioProperties.SetProperties(sampleRate, numChannels);

            // Remote Capture specific config files to be used
            InitConfigFiles();
        }

        /// <summary>
        /// Creates each shared static configuration object only if it does not exist yet. Each
        /// list-based configuration is then padded to the required count inside a ChangeBlock. The
        /// edits are repeated until the owner's ChangedAndSync returns true, so each loop body only
        /// pads and fills blanks and can run many times with the same result. Lists already longer
        /// than required are not trimmed.
        /// </summary>
        private void CreateStateData ()
        {
            // configuration settings hold extra state for remote control context

            if (RemoteCaptureApp.m_LauncherConfiguration == null)
                RemoteCaptureApp.m_LauncherConfiguration = new Framework.UI.Video.Launcher.Configuration ("Launcher.configuration");
 
            // Created with no adjustments, so it keeps whatever contents its constructor gives it.
            if (RemoteCaptureApp.m_SwitcherDisplaySettings == null)
                RemoteCaptureApp.m_SwitcherDisplaySettings = new Framework.UI.Video.Switcher.DisplaySettings.DisplaySettings ("Switcher.display_settings", "Switcher.display_settings.UI");

            if (RemoteCaptureApp.m_RemoteIdentifySources == null)
                RemoteCaptureApp.m_RemoteIdentifySources = new Framework.UI.Video.RemoteSource.IdentifySources ("RemoteSource.identify_sources");

            if (RemoteCaptureApp.m_NetworkOutputConfiguration == null)
            {
                RemoteCaptureApp.m_NetworkOutputConfiguration = new Framework.UI.Video.Network.Output.Configuration("Network.Output.configuration");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_NetworkOutputConfiguration))
                {
                    do
                    {
                        // Pads outputs to one per external input. Any empty id then gets a 1-based
                        // name, so index 0 becomes "IN 1" and index 2 becomes "IN 3"; ids already
                        // set are kept.
                        while (RemoteCaptureApp.m_NetworkOutputConfiguration.Outputs.Count < m_no_inputs)
                        {
                            RemoteCaptureApp.m_NetworkOutputConfiguration.AddDefaultItemToList("Outputs", null);
                        }

                        for (int input = 0; input < RemoteCaptureApp.m_NetworkOutputConfiguration.Outputs.Count; input++)
                        {
                            Framework.UI.Video.Network.Output.Output output = RemoteCaptureApp.m_NetworkOutputConfiguration.Outputs[input];
                            if (string.IsNullOrEmpty(output.Id))
                            {
                                output.Id = string.Format("IN {0}", input + 1);
                            }
                        }

                    } while (!RemoteCaptureApp.m_NetworkOutputConfiguration.Owner.ChangedAndSync(_));
                }
            }

            if ( RemoteCaptureApp.m_RecordConfiguration == null )
            {
                m_RecordConfiguration = new Framework.UI.Video.Network.Output.Record("Network.Output.Record.configuration");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_RecordConfiguration))
                {
                    do
                    {
                        // Every recorder, including any beyond m_no_inputs, is reset to not
                        // recording with zero frames written, so no recording state carries over
                        // into a new run.
                        while (RemoteCaptureApp.m_RecordConfiguration.Recorders.Count < m_no_inputs)
                        {
                            RemoteCaptureApp.m_RecordConfiguration.AddDefaultItemToList("Recorders", null);
                        }

                        for (int input = 0; input < RemoteCaptureApp.m_RecordConfiguration.Recorders.Count; input++)
                        {
                            Framework.UI.Video.Network.Output.Recorder recorder = RemoteCaptureApp.m_RecordConfiguration.Recorders[input];
                            recorder.IsRecording = false;
                            recorder.NumFramesWritten = 0;
                        }

                    } while (!RemoteCaptureApp.m_RecordConfiguration.Owner.ChangedAndSync (_));
                }
            }

            if (RemoteCaptureApp.m_VUMeterSettings == null)
            {
                RemoteCaptureApp.m_VUMeterSettings = new Framework.UI.Video.AudioMixer.VuMeters("AudioMixer.vu_meters_raw");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_VUMeterSettings))
                {
                    do
                    {
                        // VU meters cover all switcher inputs, including the extra one. Each
                        // input's level list is padded with zeros to the launcher channel count,
                        // or to 8 when no launcher configuration exists.
                        while (RemoteCaptureApp.m_VUMeterSettings.Input.Count < (m_no_switcher_inputs))
                        {
                            RemoteCaptureApp.m_VUMeterSettings.AddDefaultItemToList("Input", null);
                        }

                        foreach (Framework.UI.Video.AudioMixer.VuLevel item in RemoteCaptureApp.m_VUMeterSettings.Input)
                        {
                            while (item.Level.Count < (m_LauncherConfiguration != null ? m_LauncherConfiguration.AudioSettings.NumChannels : 8))
                            {
                                item.Level.Add(0f);
                            }
                        }

                    } while (!RemoteCaptureApp.m_VUMeterSettings.Owner.ChangedAndSync(_));
                }
            }

            if ( RemoteCaptureApp.m_AudioControlConfiguration == null )
            {
                RemoteCaptureApp.m_AudioControlConfiguration = new Framework.UI.Video.AudioControl.Configuration("AudioControl.configuration");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_AudioControlConfiguration))
                {
                    do
                    {
                        while (RemoteCaptureApp.m_AudioControlConfiguration.Input.Count < (m_no_switcher_inputs))
                        {
                            RemoteCaptureApp.m_AudioControlConfiguration.AddDefaultItemToList("Input", null);
                        }

                    } while (!RemoteCaptureApp.m_AudioControlConfiguration.Owner.ChangedAndSync (_));
                }
            }

            if(RemoteCaptureApp.m_CombineVideoConfiguration == null)
            {
                RemoteCaptureApp.m_CombineVideoConfiguration = new Framework.UI.Video.CombineVideo.Configuration("CombineVideo.configuration");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_CombineVideoConfiguration))
                {
                    do
                    {
                        // Combine video inputs are sized to the external inputs only.
                        while (RemoteCaptureApp.m_CombineVideoConfiguration.Inputs.Count < (m_no_inputs))
                        {
                            RemoteCaptureApp.m_CombineVideoConfiguration.AddDefaultItemToList("Inputs", null);
                        }

                    } while (!RemoteCaptureApp.m_CombineVideoConfiguration.Owner.ChangedAndSync (_));
                }
            }

            if ( RemoteCaptureApp.m_SwitcherInputSettings == null )
            {
                RemoteCaptureApp.m_SwitcherInputSettings = new Framework.UI.Video.CombInputSettings("Switcher.input_settings", "Switcher.input_settings.UI");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_SwitcherInputSettings))
                {
                    do
                    {
                        // Physical inputs are sized to all switcher inputs, and the color picker
                        // wiring below indexes into them.
                        while (RemoteCaptureApp.m_SwitcherInputSettings.PhysicalInputs.Count < (m_no_switcher_inputs))
                        {
                            SwitcherInputSettings.AddDefaultItemToList("PhysicalInputs", null);
                        }

                    } while (!RemoteCaptureApp.m_SwitcherInputSettings.Owner.ChangedAndSync (_));
                }
            }

            if ( RemoteCaptureApp.m_SwitcherInputPriority == null )
            {
                RemoteCaptureApp.m_SwitcherInputPriority = new Framework.UI.Video.Switcher.InputPriority.InputPriority("Switcher.input_priority");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_SwitcherInputPriority))
                {
                    do
                    {
                        while (RemoteCaptureApp.m_SwitcherInputPriority.Inputs.Count < (m_no_switcher_inputs))
                        {
                            RemoteCaptureApp.m_SwitcherInputPriority.AddDefaultItemToList("Inputs", null);
                        }

                    } while (!RemoteCaptureApp.m_SwitcherInputPriority.Owner.ChangedAndSync (_));
                }
            }

            if ( RemoteCaptureApp.m_NetworkSnapshotSettings == null )
            {
                RemoteCaptureApp.m_NetworkSnapshotSettings = new Framework.UI.Video.Network.SnapshotSettings();
            }

            if (RemoteCaptureApp.m_AutoColorSettings == null)
            {
                RemoteCaptureApp.m_AutoColorSettings = new Framework.UI.Video.AutoColor.Configuration("AutoColor.configuration");
                using (var _ = new RootViewModel.ChangeBlock(m_AutoColorSettings))
                {
                    do
                    {
                        // Only InputTypes is padded here. The wiring below also indexes
                        // InputConfigs, which must already hold at least m_no_inputs entries.
                        while (AutoColorSettings.InputTypes.Count < m_no_switcher_inputs)
                        {
                            AutoColorSettings.AddDefaultItemToList("InputTypes", null);
                        }
                    } while (!m_AutoColorSettings.Owner.ChangedAndSync(_));
                }
            }

            //
            // wire up color picker refs
            //
            for (int input = 0; input < m_no_inputs; input++)
            {
                // Links each external input's Procamp color picking flag with its auto color
                // configuration at the same index, so turning picking on either side updates the
                // other. These handlers are added on every call, so they are attached once per
                // CreateStateData run.
                SwitcherInputSettings.PhysicalInputs[input].Procamp.IsColorPickingChanged += OnProcampIsColorPickingChanged;
                AutoColorSettings.InputConfigs[input].IsColorPickingChanged += OnAutoColorIsColorPickingChanged;
            }

            if (RemoteCaptureApp.m_PlaybackSettings == null)
            {
                RemoteCaptureApp.m_PlaybackSettings = new Framework.UI.Video.Playback.Configuration("Playback.configuration");

                using (var _ = new Framework.UI.Video.RootViewModel.ChangeBlock(RemoteCaptureApp.m_PlaybackSettings))
                {
                    do
                    {
                        // Players are sized to the external inputs.
                        while (RemoteCaptureApp.m_PlaybackSettings.Players.Count < (m_no_inputs))
                        {
                            RemoteCaptureApp.m_PlaybackSettings.AddDefaultItemToList("Players", null);
                        }
                    } while (!RemoteCaptureApp.m_PlaybackSettings.Owner.ChangedAndSync (_));
                }
            }

            if (RemoteCaptureApp.m_ExtInputSettings == null)
            {
                RemoteCaptureApp.m_ExtInputSettings = new Framework.UI.Video.External.InputSettings ("ext.input");
            }
        }

        /// <summary>
        /// Finds the sender in InputConfigs by reference. It then copies its IsColorPicking into
        /// the Procamp of the physical input at the same index, if that index exists there.
        /// </summary>
        private void OnAutoColorIsColorPickingChanged (object sender, EventArgs e)
        {
            InputAutoColorConfig c = sender as InputAutoColorConfig;

            if (c != null)
            {
                foreach (InputAutoColorConfig cc in AutoColorSettings.InputConfigs)
                {
                    if (cc == c)
                    {
                        int configIndex = AutoColorSettings.InputConfigs.IndexOf(cc);

                        if (configIndex >= 0 && configIndex < SwitcherInputSettings.PhysicalInputs.Count)
                        {
                            SwitcherInputSettings.PhysicalInputs[configIndex].Procamp.IsColorPicking = cc.IsColorPicking;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the auto color handler. It finds the sender Procamp among the physical inputs
        /// and copies its IsColorPicking to the auto color configuration at the same index, if that
        /// index exists.
        /// </summary>
        private void OnProcampIsColorPickingChanged (object sender, EventArgs e)
        {
            Procamp p = sender as Procamp;

            if (p != null)
            {
                foreach (PhysicalInput pInput in SwitcherInputSettings.PhysicalInputs)
                {
                    if (pInput.Procamp == p)
                    {
                        int physIndex = SwitcherInputSettings.PhysicalInputs.IndexOf(pInput);

                        if (physIndex >= 0 && physIndex < AutoColorSettings.InputConfigs.Count)
                        {
                            AutoColorSettings.InputConfigs[physIndex].IsColorPicking = pInput.Procamp.IsColorPicking;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the exception text, stack trace, message and any inner exception message to the
        /// framework debug output.
        /// </summary>
        private void AppDispatcherUnhandledException (object sender, DispatcherUnhandledExceptionEventArgs e )
        {
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Unhandled Exception: " + e.Exception.ToString());
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Stack Trace: " + e.Exception.StackTrace);
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Message: " + e.Exception.Message);
            if (e.Exception.InnerException != null && e.Exception.InnerException.Message != null)
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Inner Exception Message: " + e.Exception.InnerException.Message);

            // Marking the exception handled stops the dispatcher from ending the application, so
            // the UI keeps running after the failure.
            e.Handled = true;
        }
    } // end class
} //end namespace
