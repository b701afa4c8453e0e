/*
 * Boots the replay user interface on its own STA thread, sizes the data model from registry values
 * and optional startup XML, and opens the main window once the controller is ready. The launcher
 * thread blocks in zennonia_launch until the UI thread ends. OnStartup builds MainModel and
 * MainController, then either waits for the controller's EventConfigured event or, without startup
 * XML, calls OpenWindow right after Init. OpenWindow turns the application Properties into session
 * settings, groups record paths into show drive pairs, loads or creates the show and shows
 * MainWindow. Session values read in CreateSettings are written back by App_SaveForExit, and
 * unhandled exceptions end in a process kill or a critical notification depending on their thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.Publishing.Data;
using FrameWork.Win32Utilities;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Graphics;
using Framework.UI.Video;
using Framework.UI.Video.Macros;
using Microsoft.Win32;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App: System.Windows.Application
	{
        /// <summary>
        /// Routes unhandled exceptions: the constructor reads Application.Current, so it must run
        /// once an Application instance exists, as it does from the App constructor.
        /// </summary>
        public class ExceptionHandler
        {
            private UnhandledExceptionHandler m_cpp_exception_handler;
            public ExceptionHandler()
            {
                 m_cpp_exception_handler = new UnhandledExceptionHandler();
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleWorkerExceptions);
                /*the following assumes that the app dies after an exception; which helps the log is appropriately */
                System.Windows.Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(HandleUIExceptions);
            }
            /// <summary>
            /// The process is killed whether or not the message could be logged, so nothing runs
            /// after an unhandled exception on a non-UI thread.
            /// </summary>
            private void HandleWorkerExceptions(object sender, UnhandledExceptionEventArgs args)
            {
                Exception e = (Exception)args.ExceptionObject;
                if (e != null)
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Bad exception caught : " + e.Message + "\nStack Trace: " + e.StackTrace, "ReUI");
                }
                Process.GetCurrentProcess().Kill();
            }

            /// <summary>
            /// Marking the exception handled keeps the dispatcher running; the user sees the full
            /// ToString text, stack trace included, as a Critical message.
            /// </summary>
            private void HandleUIExceptions(object sender, DispatcherUnhandledExceptionEventArgs e)
            {
                NotificationSystem.Instance.AddMessage(e.Exception.ToString(), PriorityLevel.Critical);
                e.Handled = true;
            }

        } /* end Exception handler */

		/// <summary>
		/// Defaults to three inputs and is replaced by the no_inputs attribute of the startup XML;
		/// the value sizes both MainModel and MainWindow.
		/// </summary>
		private int m_no_inputs = 3;
		private string m_svr_name_output_proxy = "UI|proxy:command";
		private string m_svr_name_file_importer = "playback|import:command";

		private ExceptionHandler m_exception_handler;

		/* member variables */
		private static string m_StartupParams=string.Empty; //set from entrypoint in c++
		#region session management variables
		private SessionSettings m_settings;
		#endregion
		private MainModel m_model;
		private MainController m_controller;
        private Components.UI.Config.Config2.Show      m_show;
		private MainWindow m_window;
		private HWOutputConfig m_hw_out_config;
		#region Param Keys and Defaults
		/// <summary>
		/// MaxNumClipsLists starts at DefaultNumCollections and is raised in OnStartup when the
		/// registry NCL value is larger.
		/// </summary>
		public static int OldDefaultNumCollections = 16;
		public static int DefaultNumCollections = 10;
		public static int MaxNumClipsLists = DefaultNumCollections;
		#endregion
		/// <summary>
		/// Filled by ConfigureLauncherXmlRecordPaths and read by OpenWindow to create or
		/// reconfigure the show; it is appended to, never cleared.
		/// </summary>
		private List<Components.UI.Config.Config2.ShowDrive> m_showDrives = new List<Components.UI.Config.Config2.ShowDrive>();


		/// <summary>
		/// Stores the startup string for OnStartup, starts AppLaunch on an STA thread named
		/// UI.MainThread and then blocks the caller, polling every 500 ms until that thread ends.
		/// If creating or starting the thread throws, the error is discarded and the loop stops as
		/// soon as the thread is not alive.
		/// </summary>
		[STAThread()]
		public static void zennonia_launch( string param )
		{
			DisplayManager.Initialize(0);
            m_StartupParams = param;
			Thread appThread = null;
			try
			{
				appThread = new Thread(new ThreadStart(AppLaunch));
				appThread.SetApartmentState(ApartmentState.STA);
				appThread.Name = "UI.MainThread";
				appThread.Start();
			}
			catch {}
			while (appThread != null && appThread.IsAlive)
			{
				Thread.Sleep(500);
			}
		}

		/// <summary>
		/// OnExplicitShutdown means closing windows does not end Run, so this thread, and the
		/// waiting launcher, stay alive until Shutdown is called explicitly.
		/// </summary>
		public static void AppLaunch() {

			App app = new App();
			app.ShutdownMode= ShutdownMode.OnExplicitShutdown;
            SetLocale();

			// Loads the XAML-declared resources before Run, so FormatResourceStrings can later
			// find and rewrite its entries.
			app.InitializeComponent();
			app.Run();
		}

        /// <summary>
        /// Private, so only AppLaunch creates the instance; the exception handler is hooked first
        /// so failures during later setup are already caught, and every other member stays null
        /// until OnStartup and OpenWindow fill it.
        /// </summary>
        private App()
		{
			m_exception_handler = new ExceptionHandler();
			m_settings = null;
			m_model = null;
			m_controller = null;
            m_show = null;
			m_window = null;
			m_hw_out_config = null;
		}

		/// <summary>
		/// Null until CreateSettings runs inside OpenWindow.
		/// </summary>
		public SessionSettings Settings
		{
			get
			{
				return m_settings;
			}
		}

		public MainModel Model
		{
			get
			{
				return m_model;
			}
		}

		public MainController Controller
		{
			get
			{
				return m_controller;
			}
		}
        public Components.UI.Config.Config2.Show Show
		{
			get
			{
				return m_show;
			}
		}

		public MainWindow Window
		{
			get
			{
				return m_window;
			}
		}

		public String ProxyServerName
		{
			get
			{
				return m_svr_name_output_proxy;
			}
		}

		public String FileImporterServerName
		{
			get
			{
				return m_svr_name_file_importer;
			}
		}

		/// <summary>
		/// Leaves the locale unchanged when the registry key is missing or its locale value is
		/// absent or not a string.
		/// </summary>
		private static void SetLocale()
		{
			// if we're running from external launch we don't have access to the app folder
			// hack to allow localized strings in the exception handler and assert windows
			string regkey = @"Software\ZennoNia\Version\";
			RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regkey);
			if (key != null)
			{
				string locale = key.GetValue("locale") as string;
				if (locale != null)
				{
					NetUtilities.SetApplicationLocale(locale);
				}
			}
		}

		/// <summary>
		/// Starts from two outputs and DefaultNumCollections columns and select lists, lets the
		/// registry and startup XML adjust them, then builds model and controller.
		/// </summary>
		private void OnStartup(object sender, StartupEventArgs e)
		{
            System.Threading.Thread.Sleep(2500);

            DisplayManager.Initialize(0);

            //datum_no_cols means how many clips are there to use 
			int datum_num_rotators = 2;
			int datum_no_cols = DefaultNumCollections;
			int datum_no_selectlists = DefaultNumCollections;

			string svr_name_input = "playback:command";
            string svr_name_local_api = "UI|local:command";

			{
				try
				{
					RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"Software\ZennoNia\3Play\");
					if (regkey != null)
					{
						// NCL can only raise the column count: NCL 8 keeps 10, NCL 16 gives 16 and
						// sets MaxNumClipsLists to 16. A value that is not an int makes the cast
						// throw, which is swallowed and keeps 10; select lists stay at the default
						// either way.
						datum_no_cols = Math.Max(datum_no_cols, (int)regkey.GetValue("NCL", DefaultNumCollections));
						MaxNumClipsLists = datum_no_cols;
					}
				}
				catch 
				{}
			}

			XElement startupXml = null;
			try
			{
				// An empty or malformed startup string makes Parse throw; the exception is dropped
				// and startupXml stays null, which selects the branch without XML below.
				startupXml = XElement.Parse(m_StartupParams);				
			}
			catch (Exception) {}
			if (startupXml != null)
			{
				// Only direct child elements are read, and a later element of the same kind
				// overrides an earlier one. A non-numeric no_outputs or no_inputs makes
				// Convert.ToInt32 throw out of OnStartup.
				foreach (XElement e1 in startupXml.Elements())
				{
					if( e1.Name.LocalName != null)
					{
						if (e1.Name.LocalName.Equals("input"))
						{
							XAttribute t = null;
							t = e1.Attribute("type");
							if (t != null && t.Value != null && t.Value.Equals("command")) 
							{
								XAttribute n = null;
								n = e1.Attribute("name");
								if (n != null && n.Value != null) {
									svr_name_local_api = n.Value;
								}
							}
						} 
						else if (e1.Name.LocalName.Equals("settings")) 
                        {
                            XAttribute v = null;
                            v = e1.Attribute("no_outputs");
							if (v != null && v.Value != null) {
								datum_num_rotators = Convert.ToInt32(v.Value);
							}
							XAttribute x = null;
							x = e1.Attribute("no_inputs");
							if (x != null && x.Value != null) {
								m_no_inputs = Convert.ToInt32(x.Value);
							}
						}
					}	//if (e1.Name.LocalName != null) ...
				}	//end foreach loop
        		// The handler is subscribed before Init, so an EventConfigured raised while Init
        		// runs still reaches it and opens the window.
        		m_model = new MainModel(m_no_inputs, datum_num_rotators, datum_no_cols, datum_no_selectlists);
				m_controller = new MainController(this, m_model, m_svr_name_output_proxy, svr_name_input, startupXml);
				m_controller.EventConfigured += new EventHandler(Event_ControllerMainConfigured);
				m_controller.Init(svr_name_local_api);
			} else {
				// Without startup XML nothing waits for configuration; the controller gets null
				// XML and the window opens straight after Init.
				m_model = new MainModel(m_no_inputs, datum_num_rotators, datum_no_cols, datum_no_selectlists);
				m_controller = new MainController(this, m_model, m_svr_name_output_proxy, svr_name_input, null);
				m_controller.Init(svr_name_local_api);
                OpenWindow();
			}
		}



		private void Event_ControllerMainConfigured(object sender, EventArgs e)
		{
			/* the controller is now fully initialized with presets/
			switchers and everything; we can now do anything we want */

			OpenWindow();
		}

		/// <summary>
		/// The null check makes repeated calls do nothing. Order matters: resource strings and all
		/// settings come first, show drives are derived before the show is loaded, and the switcher
		/// refresh runs only after the window exists.
		/// </summary>
		private void OpenWindow()
		{
			if (m_window == null)
			{
				FormatResourceStrings();
				CreateSettings();
				m_model.CreateSettings();
				SwitcherConfig sw_config = m_controller.GetSwitcherConfig();
				if (sw_config != null)
				{
					sw_config.CreateSettings();
				}
				m_controller.InitExternalSourceControllers();
				AudioMixer audio_mixer = m_controller.GetAudioMixer();
				if (audio_mixer != null)
				{
					audio_mixer.CreateSettings();
				}

				// Assumes session_dir and session_name were stored in Properties; a missing key
				// yields a null string here.
				ConfigureLauncherXmlRecordPaths((string)Properties["session_dir"], (string)Properties["session_name"], m_model.RecordPaths);

                // When no saved show loads, a new one is created only if drive pairs were found;
                // otherwise m_show stays null and MainWindow receives null. A loaded show marked
                // IsDebug gets the current drive pairs applied again.
                m_show = Components.UI.Config.Config2.Show.Load((string)Properties["session_dir"], (string)Properties["session_name"] );                 

                if (m_show == null)
                {
                    if (m_showDrives.Count > 0)
                    {
                        m_show = Components.UI.Config.Config2.Show.New((string)Properties["session_dir"], (string)Properties["session_name"], m_showDrives, m_model.Constants.GetConstantValue("#DEDICATED_THUMB_VOLUME"), m_show == null);
                    }
                }
                else if (m_show.IsDebug)
                {
                    if (m_showDrives.Count > 0)
                    {
                        m_show.ReconfigureShowDrives(m_showDrives, m_model.Constants.GetConstantValue("#DEDICATED_THUMB_VOLUME"));
                    }
                }

                MacrosWebInterface.Initialize();

				InitializePublishing();

                m_window = new MainWindow(m_no_inputs, m_show);
				m_window.Show();
				m_hw_out_config = new HWOutputConfig(m_model, "UI|hw_output:response");

				sw_config = m_controller.GetSwitcherConfig();
				if (sw_config != null)
				{
					sw_config.Refresh();
				}

				ShareEffectsFolder_ForAnimationStoreCreator();

				// Set last, after the window, hardware output config and switcher refresh are all
				// in place.
				m_controller.IsInitialized = true;
			}
		}

		/// <summary>
		/// Publishing starts only when the feature setting equals exactly "true"; ShortcutManager
		/// is initialized at most once, before PublishingServices.
		/// </summary>
		private void InitializePublishing()
		{
			if (FrameWork.Versions.CLR.Access.Setting("/features/share_social_media").Equals("true") == false)
				return;

			if (ShortcutManager.IsInitialized == false)
				ShortcutManager.Initialize();

			PublishingServices.Initialize();
		}

		/// <summary>
		/// Runs once per App. The encoding_system, aspect_ratio and interlaced entries must be
		/// present, because methods are called on them directly and a missing one throws.
		/// </summary>
		private void CreateSettings()
		{
			if (m_settings == null)
			{
				// get current settings
				string fps_n_str = Properties["frame_rate_numerator"] as string;
				string fps_d_str = Properties["frame_rate_denominator"] as string;
				string xres_str = Properties["xres"] as string;
				string yres_str = Properties["yres"] as string;
				string aspect_ratio_str = Properties["aspect_ratio"] as string;
				string interlaced_str = Properties["interlaced"] as string;
				string encoding_system = (Properties["encoding_system"] as string).ToLower();
				string timecode_offset = Properties["timecode_offset"] as string;
                string start_time = Properties["start_time"] as string;
                string end_time = Properties["end_time"] as string;

				TimeSpan max_time = TimeSpan.FromDays(1);
                // An empty start or end time is recorded as TimeSpan.MinValue rather than zero.
                System.TimeSpan startingtime = string.IsNullOrEmpty(start_time) ? TimeSpan.MinValue : Framework.UI.TimeUtilities.ConvertStringToTimeSpan(start_time);
                System.TimeSpan endingtime =   string.IsNullOrEmpty(end_time)   ?      TimeSpan.MinValue : Framework.UI.TimeUtilities.ConvertStringToTimeSpan(end_time);

				int fps_n = Convert.ToInt32(fps_n_str);
				int fps_d = Convert.ToInt32(fps_d_str);
				// For example, numerator 30000 and denominator 1001 give about 29.97 frames per
				// second.
				double fps = (double)fps_n / (double)fps_d;
				int xres = Convert.ToInt32(xres_str);
				int yres = Convert.ToInt32(yres_str);
				// 16:9 unless the string is exactly "4:3", giving aspect_ratio 1.777… or 1.333….
				int aspect_x = 16, aspect_y = 9;
				if (aspect_ratio_str.Equals("4:3"))
				{
					aspect_x = 4;
					aspect_y = 3;
				}
				double aspect_ratio = (double)aspect_x / (double)aspect_y;
				// Case-sensitive: only "true" enables interlacing, so "True" reads as progressive.
				bool interlaced = interlaced_str.Equals("true") ? true : false;
				string sample_rate = Properties["sample_rate"] as string;
				string no_channels = Properties["no_channels"] as string;
				int sampleRate = Convert.ToInt32(sample_rate);
				int noChannels = Convert.ToInt32(no_channels);
                int requestedTimecodeOffset = string.IsNullOrEmpty(timecode_offset) ? 0 : Convert.ToInt32(timecode_offset);

				// ntsc sets clamping and frame dropping; the NTSC-J spellings keep clamping
				// without frame dropping; pal sets PAL with neither. Any other value keeps these
				// initial values, which match ntsc.
				bool encodesPAL = false;
				bool framedropping = true;
				bool clamping = true;
				if (encoding_system == "ntsc")
				{
					encodesPAL = false;
					clamping = true;
					framedropping = true;
				}
				if (encoding_system == "ntscj" || encoding_system == "ntsc-j" || encoding_system == "ntsc_j")
				{
					encodesPAL = false;
					clamping = true;
					framedropping = false;
				}
				if (encoding_system == "pal")
				{
					encodesPAL = true;
					clamping = false;
					framedropping = false;
				}


				string stills_length = Properties["stills.duration"] as string;
				string transitions_length = Properties["transitions.duration"] as string;
				double length_stills = FixedConvert.ToDouble(stills_length);
				double length_transitions = FixedConvert.ToDouble(transitions_length);

				// The session handler must be initialized with the session directory before the
				// GetAttribute calls below, as UserHandler must be before its own reads.
				SessionHandler.GetSessionHandler().InitSessionHandler(Properties["session_dir"] as string);

				AudioProperties.SetProperties(sampleRate, noChannels);
				SwitcherProperties.SetProperties(fps_n, fps_d, xres, yres, interlaced, aspect_x, aspect_y,  requestedTimecodeOffset, encodesPAL, framedropping, clamping);

                UserHandler.GetUserHandler().InitUserHandler();

				MasterTimecode master_timecode = MasterTimecode.CurrentMasterTimecode;
				master_timecode.Framerate = fps;
				master_timecode.StartTime = startingtime;
                master_timecode.EndTime   = endingtime;

				//retrieve session settings

				SessionHandler.GetSessionHandler().SaveForExit += new EventHandler(App_SaveForExit);

				// Saved session values override the Properties defaults: stills.duration "5" with
				// a saved ReplayApp_StillsLength of "3" gives 3. App_SaveForExit writes the same
				// keys, so the values carry over between sessions.
				string attr_value = SessionHandler.GetSessionHandler().GetAttribute("ReplayApp_TransitionLength");
				if (!String.IsNullOrEmpty(attr_value))
					length_transitions = FixedConvert.ToDouble(attr_value);

				attr_value = SessionHandler.GetSessionHandler().GetAttribute("ReplayApp_StillsLength");
				if (!String.IsNullOrEmpty(attr_value))
					length_stills = FixedConvert.ToDouble(attr_value);

				attr_value = SessionHandler.GetSessionHandler().GetAttribute("ReplayApp_MarkOutPreroll");
				if (!String.IsNullOrEmpty(attr_value))
				{
					m_controller.MarkOutPreroll = FixedConvert.ToDouble(attr_value);
				}

				attr_value = UserHandler.GetUserHandler().GetAttribute("ReplayApp_OutPointPaddingEnabled");
				if (!String.IsNullOrEmpty(attr_value))
					m_model.OutPointPaddingEnabled = Convert.ToBoolean(attr_value);

				attr_value = UserHandler.GetUserHandler().GetAttribute("ReplayApp_OutPointPadding");
				if (!String.IsNullOrEmpty(attr_value))
					m_model.OutPointPadding = FixedConvert.ToDouble(attr_value);

				// Built only after the overrides above, so it holds the saved lengths rather than
				// the raw Properties values.
				m_settings = new SessionSettings(fps_n, fps_d, xres, yres, aspect_ratio, interlaced, sampleRate, noChannels, length_stills, length_transitions);

                ConfigurationManager.Load();     
			}
		}



		/// <summary>
		/// Runs off the UI thread, so the unbounded wait in UnshareShareName cannot block the
		/// window; any existing share of that name is removed before it is shared again.
		/// </summary>
		private void ShareEffectsFolder_ForAnimationStoreCreator()
		{
			Task.Run(() =>
			{
				// Share effects folder (Inferno folder) for 3D Engine use
                string shareName = "Animation Stores";
                UnshareShareName(shareName);

                SharePath(Components.UI.Config.DirectoryProperties.GetDirectory(Components.UI.Config.DirectoryProperties.ShortcutType.All_Formats_16), shareName);
			});
		}

		/// <summary>
		/// Returns without action on an empty path or share name, and logs and returns when the
		/// folder cannot be created. Trailing separators are trimmed, so "D:\Stores\" is shared as
		/// "D:\Stores". It waits up to one second for net share, then starts icacls without
		/// waiting; (OI)(CI)M gives Everyone modify rights inherited by new files and subfolders,
		/// and /C continues past errors.
		/// </summary>
		public static void SharePath(String Path, String shareName)
		{
			if (string.IsNullOrEmpty(Path)
				|| string.IsNullOrEmpty(shareName))
			{
				return;
			}

			try
			{
				if (!Directory.Exists(Path))
					Directory.CreateDirectory(Path);
			}
			catch (System.Exception exception)
			{
				FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("Failed to share {0} at {1} due to exception: {2}", shareName, Path, exception.Message), "SHARE");
				return;
			}

			Process shareProcess = new Process();
			// command line to launch
			shareProcess.StartInfo.FileName = "net.exe";
			shareProcess.StartInfo.Arguments = string.Format("share \"{0}\"=\"{1}\" /Grant:Everyone,Change /unlimited", shareName, Path.TrimEnd('\\', '/'));
			shareProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			shareProcess.Start();
			shareProcess.WaitForExit(1000);
			
			// We execute this command so new folders and files created in the effects folder by the Designer
			// are given the correct permission for 3D Engine to access/read/write
			Process GrantPermissionProcess = new Process();
			// command line to launch
			GrantPermissionProcess.StartInfo.FileName = "Icacls.exe";
			GrantPermissionProcess.StartInfo.Arguments = string.Format("\"{0}\" /grant Everyone:(OI)(CI)M /inheritance:e /C", Path.TrimEnd('\\', '/'));
			GrantPermissionProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			GrantPermissionProcess.Start();
		}

		/// <summary>
		/// /y answers the confirmation prompt so the hidden process cannot stall, and the call
		/// waits with no timeout for it to finish.
		/// </summary>
		public static void UnshareShareName(String shareName)
		{
			Process shareProcess = new Process();
			// command line to launch
			shareProcess.StartInfo.FileName = "net.exe";
			shareProcess.StartInfo.Arguments = string.Format("share \"{0}\" /d /y", shareName);
			shareProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			shareProcess.Start();
			shareProcess.WaitForExit();
		}

		/// <summary>
		/// Creates a junction at destPath pointing to sourcePath through cmd /C mklink /J, then
		/// grants Everyone read and execute on the parent folder of sourcePath. Neither process is
		/// waited on; an exception while starting them becomes a notification.
		/// </summary>
		public static void CreateLink(String sourcePath, String destPath)
		{
			try
			{
				String cmd = "mklink /J \"" + destPath + "\" \"" + sourcePath + "\"";
				System.Diagnostics.ProcessStartInfo procStartInfo =
					new System.Diagnostics.ProcessStartInfo();
				procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				procStartInfo.RedirectStandardOutput = true;
				procStartInfo.UseShellExecute = false;
				procStartInfo.CreateNoWindow = true;
				procStartInfo.Arguments = " /C " + cmd;
				procStartInfo.FileName = "cmd.exe";
				procStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
				System.Diagnostics.Process.Start(procStartInfo);

				// We execute this command so new folders and files created in the volume folder
				// by a Designer or Scene Creator app can be read by the other programs
				Process GrantPermissionProcess = new Process();
				// command line to launch
				GrantPermissionProcess.StartInfo.FileName = "Icacls.exe";
				GrantPermissionProcess.StartInfo.Arguments = string.Format("\"{0}\" /grant Everyone:(OI)(CI)RX /inheritance:e /C", System.IO.Path.GetDirectoryName(sourcePath));
				GrantPermissionProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				GrantPermissionProcess.Start();
			}
			catch
			{
				NotificationSystem.Instance.AddMessage( "Could not Create Clips Directory Links" );
			}
		}

		/// <summary>
		/// Writes back the keys read in CreateSettings; booleans are stored as "True" or "False",
		/// which Convert.ToBoolean reads back unchanged.
		/// </summary>
		private void App_SaveForExit(object sender, EventArgs e)
		{
			SessionHandler.GetSessionHandler().SetAttribute("ReplayApp_TransitionLength", FixedConvert.ToString(m_settings.DefaultLengthTransitions), false);
			SessionHandler.GetSessionHandler().SetAttribute("ReplayApp_StillsLength", FixedConvert.ToString(m_settings.DefaultLengthStills), false);
			SessionHandler.GetSessionHandler().SetAttribute("ReplayApp_MarkOutPreroll", FixedConvert.ToString(m_controller.MarkOutPreroll), false);
			UserHandler.GetUserHandler().SetAttribute("ReplayApp_OutPointPaddingEnabled", m_model.OutPointPaddingEnabled.ToString(), false);
			UserHandler.GetUserHandler().SetAttribute("ReplayApp_OutPointPadding", FixedConvert.ToString(m_model.OutPointPadding), false);
		}

		/* replace placeholders in resource strings; this will
		 * localize the resource strings */
		public void FormatResourceStrings()
		{
			// Fills the {0} placeholder with the one-based input number, so TimeCodeInputNum 0
			// shows as 1. The resource is overwritten, so a second call would find no placeholder
			// left.
			string str = Resources["txt_Timecode_LTC_Line"] as string;
			if (str != null)
			{
				str = String.Format(str, m_model.TimeCodeInputNum + 1);
				Resources["txt_Timecode_LTC_Line"] = str;
			}
			str = Resources["txt_Timecode_LTC_Mic"] as string;
			if (str != null)
			{
				str = String.Format(str, m_model.TimeCodeInputNum + 1);
				Resources["txt_Timecode_LTC_Mic"] = str;
			}
		}

		/// <summary>
		/// Only one token is handled: %AppDir% wins if both appear. Slashes become backslashes and
		/// doubled ones collapse, so "%AppDir%/data" with base "C:\App\" becomes "C:\App\data";
		/// directories get a trailing backslash. The %ProgramData% branch also changes the process
		/// current directory and maps into a fixed subfolder.
		/// </summary>
		public static
			/* returns : resolved file path */
			string ReplacePathVars(string /* in: path */ path, bool isDirectory = false)
		{
			if (path == null)
			{
				return null;
			}
			if (path.Contains(@"%AppDir%"))
			{
				path = path.Replace(@"%AppDir%", System.IO.Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory))
					.Replace(@"/", @"\").Replace(@"\\", @"\");
				if (isDirectory && !path.EndsWith(@"\"))
				{
					path = path + @"\";
				}
			}
			else if (path.Contains(@"%ProgramData%"))
			{
				string programdata = Environment.GetEnvironmentVariable("ProgramData");
				System.Environment.CurrentDirectory = programdata;
				string newtekpath = programdata;
				newtekpath = System.IO.Path.Combine(newtekpath, "ZennoNia");
				if (!String.IsNullOrEmpty(newtekpath))
				{
					path = path.Replace(@"%ProgramData%", newtekpath)
						.Replace(@"/", @"\").Replace(@"\\", @"\");
					if (isDirectory && !path.EndsWith(@"\"))
					{
						path = path + @"\";
					}
				}
			}
			return path;
		}

		/// <summary>
		/// Flattens every per-column record path into a (path, column) pair and groups them by the
		/// path's first character, the drive letter, in order of first appearance. Any exception,
		/// such as an empty path, is swallowed and keeps the pairs already added.
		/// </summary>
		private void ConfigureLauncherXmlRecordPaths(string sessions_path, string session_name, List<List<string>> record_paths)
		{
			// configure shows from launcher.xml
			try
			{
				// Group all the per-input record path folders that were specificed in launcher.xml and are located
				// on the same volume into specified show drive pairs (for NxN we need to break this into special cases though)
				List<object[]> input_path_to_volume = new List<object[]>();
				for (int column_index = 0; column_index < record_paths.Count; ++column_index)
				{
					input_path_to_volume.AddRange(record_paths[column_index].Select(x => new object[] { x, column_index }));
				}
				var volume_to_camera_input_column = input_path_to_volume.GroupBy(x => ((string)x[0])[0].ToString(), y => (int)y[1]); // group by the drive letter
				var volume_to_camera_input_column_array = volume_to_camera_input_column.ToArray();
				if (volume_to_camera_input_column_array != null)
				{
					foreach (var drive in volume_to_camera_input_column_array)
					{
						int[] sorted_input_column = drive.ToArray();
						// Pairs consecutive columns on one drive, rounding up: columns 0, 1 and 2
						// on D give cameras 1 and 2 on "d:\", then camera 3 alone with no second
						// camera.
						for (int i = 0; i < (sorted_input_column.Length + 1)/2; ++i)
						{
							Components.UI.Config.Config2.ShowDrive drive_pair = new Components.UI.Config.Config2.ShowDrive(); // creates a new camera group
							drive_pair.m_camA = sorted_input_column[i * 2] + 1;
							if (i * 2 + 1 < sorted_input_column.Length)
								drive_pair.m_camB = sorted_input_column[i * 2 + 1] + 1;
							drive_pair.m_drive_name = drive.Key.ToLower() + ":\\";
							m_showDrives.Add(drive_pair);
						}
					}
				}
			}
			catch 
			{
			}
		}
	}
}
