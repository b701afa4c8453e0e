/*
 * Abstract WPF application base for the remote capture UI. It holds input, output and channel
 * counts, controller objects and configuration objects, and exposes each through a read-only
 * property; the fields are protected so subclasses can set them. Feature switches are not cached:
 * each one reads Access.Setting again every time it is read. The static HandleStartup goes through
 * the EULAs, registration, subscription and driver checks and records any refusal in
 * ms_AbortingStartup. The instance helpers create the registry key, detect a second process
 * through a named kernel event, and build the timecode controller, the playback controllers and
 * the launcher-driven configuration. The init helpers assume the counts, settings and controllers
 * are already set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Windows;
using System.Reflection;
using Microsoft.Win32;
using FrameWork.Win32Utilities;
using FrameWork.Display;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Framework.UI.Video.Launcher;
using Framework.UI.Video.Playback;
using Framework.UI.Video.Tee;
using Components.UI.VideoControls;
using Components.UI.Ext;
using Components.UI.Record;
using Components.UI.Switcher;
using Components.UI.Config;
using Components.UI.FileBrowsers;
using Components.UI.WindowedControls;
using Components.UI.Controls;
using Framework.UI.Admin;
using Framework.UI.Video.Switcher.InputPriority;
using Framework.UI.Video.VirtualOutput;
using Framework.UI.Video.Switcher.TransitionedSources;
using Framework.UI.Video.Station;
using System.Windows.Interop;

using Framework.UI.Video.Network.Input;
using Framework.UI.Video.Network.Output;

using Framework.UI.Video.Record.Post;


namespace Components.UI.RemoteCapture
{
	using Utilities = FrameWork.Win32Utilities.Utilities;
	/// <summary>
	/// Instance state covers counts, lists and controllers, while product type, product config, the
	/// settings objects and the abort flag are static, so the static HandleStartup can set them and
	/// every instance shares them.
	/// </summary>
	abstract public class RemoteCaptureApp : Application, IExtApp
	{
		/// <summary>
		/// Static and shared by every instance; it starts empty and nothing in this class assigns
		/// it.
		/// </summary>
		static protected string m_StartupParams = string.Empty;

    protected RemoteCaptureApp()
    {
    }

		/// <summary>
		/// The counts start at zero and the Num properties return them unchanged, so they must be
		/// set before InitPlaybackControllers, which creates one controller for each input.
		/// </summary>
		protected int m_no_inputs = 0;
		protected int m_no_outputs = 0;
		protected int m_no_switcher_inputs = 0;
		protected int m_no_channels = 0;
		protected int m_no_overlay_inputs = 0;
		/// <summary>
		/// The two network-input offsets stay at zero unless InitConfigFiles parses the matching
		/// launcher strings.
		/// </summary>
		protected int m_no_NetInputOffsetIndex = 0;
		protected int m_no_NetInputMediaOffsetIndex = 0;

		/// <summary>
		/// Virtual so a subclass can count more than the inputs; the base returns only the input
		/// count.
		/// </summary>
		virtual public int GetNumTotalIOChannels()
		{
			return NumInputs;
		}

		protected string svr_name_input_command = string.Empty;

		/// <summary>
		/// Starts as Unknown; nothing in this class changes it.
		/// </summary>
		protected IsoProductType m_IsoProductType = IsoProductType.Unknown;

		protected RemoteCaptureWindow m_ParentWindow = null;

		/// <summary>
		/// SetLastError is set so that Marshal.GetLastWin32Error in CheckSingletonProcess sees the
		/// code left by this call, including ERROR_ALREADY_EXISTS when the named event already
		/// exists.
		/// </summary>
		[DllImportAttribute("kernel32.dll", EntryPoint = "CreateEvent", SetLastError = true)]
		protected static extern IntPtr CreateEvent(IntPtr lpSecurityAttributes, bool isManualReset, bool initialState, string name);

		protected  Controllers m_Controllers = null;

		protected TimecodeController m_timecodeController = null;

		protected Window m_window = null;

		/// <summary>
		/// Created with the object, so InputPreviewWindows never returns null, unlike the
		/// controller and source lists below, which stay null until assigned.
		/// </summary>
		protected List<PreviewWindow> m_InputPreviewWindows = new List<PreviewWindow>();

		protected ExternalInputSourceController m_ExternalInputAudioTimecodeController;

		protected TeeConfig m_TeeConfig = null;

		protected const int NUM_ALPHA_SOURCES = 4;

		/// <summary>
		/// These lists, and the folder and file-name lists further down, start as null, so their
		/// getters can hand callers a null reference.
		/// </summary>
		protected List<ExternalInputSourceController> m_ExtInputVideoSourceControllerList = null;
		protected List<ExternalInputSourceController> m_ExtInputAudioSourceControllerList = null;

		protected List<ExternalOutputSourceController> m_ExtOutputVideoSourceControllerList = null;
		protected List<ExternalOutputSourceController> m_ExtOutputAudioSourceControllerList = null;

		protected List<OverlayConfigViewModel> m_OverlayConfigViewModels = null;

		protected List<AlphaMatteSourceInput> m_AlphaMatteSourceInputList = null;

		/// <summary>
		/// Created with the object; InitPlaybackControllers adds to this list rather than replacing
		/// it.
		/// </summary>
		protected List<PlaybackController> m_PlaybackControllerList = new List<PlaybackController>();

		public int NumInputs
		{
			get { return m_no_inputs; }
		}

		public int NumOutputs
		{
			get { return m_no_outputs; }
		}

		public int NumSwitcherInputs
		{
			get { return m_no_switcher_inputs; }
		}

		public int NumOverlayInputs
		{
			get { return m_no_overlay_inputs; }
		}

		public int NumChannels
		{
			get { return m_no_channels; }
		}

		public int NumNetInOffsetIndex
		{
			get { return m_no_NetInputOffsetIndex; }
		}

		public int NumNetInputMediaOffsetIndex
		{
			get { return m_no_NetInputMediaOffsetIndex; }
		}

		public Window Window 
		{
			get { return m_window; }
		}

		/// <summary>
		/// Subkey path under HKEY_LOCAL_MACHINE that CheckForKey opens or creates, so it must be
		/// set before that call.
		/// </summary>
		public string RegistrationKey { get; set; }

		/// <summary>
		/// Starts as None; HandleStartup sets it from the registration object, once after the
		/// checks and again after the registration dialog.
		/// </summary>
		static protected ProductType m_ProductType = FrameWork.Versions.Base.CLR.ProductType.None;

		/// <summary>
		/// Only ever set to true in this class: a declined EULA, a failed registration dialog or a
		/// failed driver check raises it, and nothing here clears it.
		/// </summary>
		static protected bool ms_AbortingStartup = false;

		/// <summary>
		/// HandleStartup fills it from the product type passed in; null means that product is
		/// treated as unsupported.
		/// </summary>
		static protected ProductConfig m_ProductConfig = null;

		static protected Framework.UI.Video.Launcher.Configuration m_LauncherConfiguration = null;

		static protected Framework.UI.Video.Switcher.DisplaySettings.DisplaySettings m_SwitcherDisplaySettings = null;

		static protected Framework.UI.Video.Network.Output.Configuration m_NetworkOutputConfiguration = null;

		static protected Framework.UI.Video.Network.Output.Record m_RecordConfiguration = null;

		static protected Framework.UI.Video.AudioMixer.VuMeters m_VUMeterSettings = null;

		static protected Framework.UI.Video.AudioControl.Configuration m_AudioControlConfiguration = null;

		static protected Framework.UI.Video.CombineVideo.Configuration m_CombineVideoConfiguration = null;

		static protected Framework.UI.Video.CombInputSettings m_SwitcherInputSettings = null;

		static protected Framework.UI.Video.AutoColor.Configuration m_AutoColorSettings = null;

		static protected Framework.UI.Video.Switcher.InputPriority.InputPriority m_SwitcherInputPriority = null;

		static protected Framework.UI.Video.Network.SnapshotSettings m_NetworkSnapshotSettings = null;

		static protected Framework.UI.Video.RemoteSource.IdentifySources m_RemoteIdentifySources = null;

		static protected Framework.UI.Video.Playback.Configuration m_PlaybackSettings = null;

		static protected Framework.UI.Video.External.InputSettings m_ExtInputSettings = null;

		static protected Framework.UI.Video.External.OutputSettings m_ExtOutputSettings = null;

		public ProductType ProductType
		{
			get { return m_ProductType; }
		}

		public IsoProductType IsoProductType
		{
			get { return m_IsoProductType; }
		}

		public Framework.UI.Video.Launcher.Configuration LauncherConfiguration
		{
			get { return m_LauncherConfiguration; }
		}

		public Framework.UI.Video.Switcher.DisplaySettings.DisplaySettings SwitcherDisplaySettings
		{
			get { return m_SwitcherDisplaySettings; }
		}

		public Framework.UI.Video.Network.Output.Configuration NetworkOutputConfiguration
		{
			get { return m_NetworkOutputConfiguration; }
		}

		public Framework.UI.Video.Network.Output.Record RecordConfiguration
		{
			get { return m_RecordConfiguration; }
		}

		public Framework.UI.Video.AudioMixer.VuMeters VuMeterSettings
		{
			get { return m_VUMeterSettings; }
		}

		public Framework.UI.Video.AudioControl.Configuration AudioControlConfiguration
		{
			get { return m_AudioControlConfiguration; }
		}

		public Framework.UI.Video.CombineVideo.Configuration CombineVideoConfiguration
		{
			get { return m_CombineVideoConfiguration; }
		}

		public Framework.UI.Video.CombInputSettings SwitcherInputSettings
		{
			get { return m_SwitcherInputSettings; }
		}

		public Framework.UI.Video.AutoColor.Configuration AutoColorSettings
		{
			get { return m_AutoColorSettings; }
		}

		public Framework.UI.Video.Switcher.InputPriority.InputPriority SwitcherInputPriority
		{
			get { return m_SwitcherInputPriority; }
		}

		public Framework.UI.Video.Network.SnapshotSettings NetworkSnapshotSettings
		{
			get { return m_NetworkSnapshotSettings; }
		}

		public Framework.UI.Video.RemoteSource.IdentifySources RemoteIdentifySources
		{
			get { return m_RemoteIdentifySources; }
		}

		public Framework.UI.Video.Playback.Configuration PlaybackSettings
		{
			get { return m_PlaybackSettings; }
		}

		public Framework.UI.Video.External.InputSettings ExtInputSettings
		{
			get { return m_ExtInputSettings; }
		}

		public Framework.UI.Video.External.OutputSettings ExtOutputSettings
		{
			get { return m_ExtOutputSettings; }
		}

		public Controllers Controllers
		{
			get { return m_Controllers; }
		}

		public TeeConfig TeeConfig
		{
			get { return m_TeeConfig; }
		}

		public List<OverlayConfigViewModel> OverlayConfigViewModels
		{
			get { return m_OverlayConfigViewModels; }
		}

		public ExternalInputSourceController ExternalInputAudioTimecodeController
		{
			get { return m_ExternalInputAudioTimecodeController; }
		}

		public List<PlaybackController> PlaybackControllerList
		{
			get { return m_PlaybackControllerList; }
		}

		public List<ExternalInputSourceController> ExtInputVideoSourceControllerList
		{
			get { return m_ExtInputVideoSourceControllerList; }
		}

		public List<ExternalInputSourceController> ExtInputAudioSourceControllerList
		{
			get { return m_ExtInputAudioSourceControllerList; }
		}

		public List<ExternalOutputSourceController> ExtOutputVideoSourceControllerList
		{
			get { return m_ExtOutputVideoSourceControllerList; }
		}

		public List<ExternalOutputSourceController> ExtOutputAudioSourceControllerList
		{
			get { return m_ExtOutputAudioSourceControllerList; }
		}

		public List<AlphaMatteSourceInput> AlphaMatteSourceInputList
		{
			get { return m_AlphaMatteSourceInputList; }
		}

		#region Folders
		protected const string m_ConnectionInServer = "UI|hd_input|%s:response";
		protected const string m_ConnectionOutSever = "hd_input:command";
		#endregion Folders


		protected List<string> m_GrabPathList = null;

		protected List<string> m_RecordPathList = null;

		protected List<string> m_GrabFileNameList = null;

		protected List<string> m_RecordFileNameList = null;

		protected List<NDIRouting> m_NDIRoutingList = null;

		public List<string> GrabFolderList
		{
			get { return m_GrabPathList; }
		}

		public List<string> RecordFolderList
		{
			get { return m_RecordPathList; }
		}

		public List<string> GrabFileNameList
		{
			get { return m_GrabFileNameList; }
		}

		public List<string> RecordFileNameList
		{
			get { return m_RecordFileNameList; }
		}

		public List<PreviewWindow> InputPreviewWindows
		{
			get { return m_InputPreviewWindows; }
		}

		public TimecodeController TimecodeController
		{
			get { return m_timecodeController; }
		}

		public ExternalOutputPhoneController ExternalOutputPhoneController
		{
			get { return m_ExternalOutputPhoneController; }
		}

		public List<NDIRouting> NdiRoutingList
		{
			get { return m_NDIRoutingList; }
		}

		protected ExternalOutputPhoneController m_ExternalOutputPhoneController;

		/// <summary>
		/// Each feature property calls Access.Setting on every read and is true only when the value
		/// equals "true" under String.Compare, which is case-sensitive, so "True" or "1" counts as
		/// false.
		/// </summary>
		public bool SupportIsoRecording
		{
			get { return String.Compare(Access.Setting("/features/supports_iso_recording"), "true") == 0; }
		}

		public bool SupportStreaming
		{
			get { return String.Compare(Access.Setting("/features/supports_streaming"), "true") == 0; }
		}

		public bool SupportsMediaPlayback
		{
			get { return String.Compare(Access.Setting("/features/supports_media_playback"), "true") == 0; }
		}

		public bool SupportsIsoTalkback
		{
			get { return String.Compare(Access.Setting("/features/supports_iso_talkback"), "true") == 0; }
		}

		public bool SupportsShortcuts
		{
			get { return String.Compare(Access.Setting("/features/supports_shortcuts"), "true") == 0; }
		}

		public bool EnableSmartDriveMonitor
		{
			get { return String.Compare(Access.Setting("/features/enable_smart_drive_monitor"), "true") == 0; }
		}

		public bool EnableIpCameraSources
		{
			get { return String.Compare(Access.Setting("/features/enable_ip_camera_sources"), "true") == 0; }
		}

		public bool SupportsHWTallyOut
		{
			get { return String.Compare(Access.Setting("/features/supports_hardware_tally_out"), "true") == 0; }
		}

		public bool SupportsSmpte2110
		{
			get { return String.Compare(Access.Setting("/features/supports_smpte_2110"), "true") == 0; }
		}

		public bool HasMatroxLE4Card
		{
			get { return String.Compare(Access.Setting("/features/has_matrox_le4_card"), "true") == 0; }
		}

		public bool HasDeltacastCard
		{
			get { return String.Compare(Access.Setting("/features/has_deltacast_card"), "true") == 0; }
		}

		/// <summary>
		/// An iterator, so the settings are read each time the result is enumerated, not when the
		/// property is fetched; it yields zero, one or two actions, and with both features on it
		/// yields PlayPause first.
		/// </summary>
		public IEnumerable<ComboAction> SupportedComboActions
		{
			get
			{
				if (String.Compare(Access.Setting("/features/supports_media_playback"), "true") == 0)
					yield return ComboAction.PlayPause;

				if (String.Compare(Access.Setting("/features/enable_ip_camera_sources"), "true") == 0)
					yield return ComboAction.TitansPan;
			}
		}

		public bool SupportsKeyFill
		{
			get { return String.Compare(Access.Setting("/features/supports_key_fill"), "true") == 0; }
		}

		public bool SupportsGrab
		{
			get { return String.Compare(Access.Setting("/features/supports_grab"), "true") == 0; }
		}

		public bool SupportsColorBalance
		{
			get { return String.Compare(Access.Setting("/features/supports_color_balance"), "true") == 0; }
		}

		public bool HasPgmReturn
		{
			get { return String.Compare(Access.Setting("/features/has_program_return"), "true") == 0; }
		}

		public bool SupportsExternalSources
		{
			get { return String.Compare(Access.Setting("/features/supports_ext_sources"), "true") == 0; }
		}

		public bool SupportSecondaryMonitor
		{
			get { return String.Compare(Access.Setting("/features/supports_secondary_monitor"), "true") == 0; }	
		}

		public bool SupportsFullFramePreview
		{
			get { return String.Compare(Access.Setting("/features/supports_full_frame_preview"), "true") == 0;}
		}

		public bool SupportsVideoLatency
		{
			get { return String.Compare(Access.Setting("/features/supports_video_latency"), "true") == 0;}
		}

		public bool SupportsAudioLatency
		{
			get { return String.Compare(Access.Setting("/features/supports_audio_latency"), "true") == 0;}
		}

		public bool ShowVUOverlayOnly
		{
			get { return String.Compare(Access.Setting("/features/show_vu_overlay_only"), "true") == 0; }
		}

		public bool ShowEulaRegistration
		{
			get { return String.Compare(Access.Setting("/features/show_eula_registration"), "true") == 0; }
		}

		public bool IsProVersion
		{
			get { return String.Compare(Access.Setting("/features/isProVersion"), "true") == 0; }
		}

		public bool WantsVideoPIP
		{
			get { return String.Compare(Access.Setting("/features/wantsVideoPIP"), "true") == 0; }
		}

		public bool HasCheckerboardOverlay
		{
			get { return String.Compare(Access.Setting("/features/has_checkerboard_overlay"), "true") == 0; }
		}

		public bool EnableKvmSupport
		{
			get { return String.Compare(Access.Setting("/features/enable_kvm_support"), "true") == 0; }
		}

		/// <summary>
		/// Joins the version setting and the build number with a hyphen; for example, "5.2" and
		/// build 317 give "5.2-317".
		/// </summary>
		public string VersionID
		{
			get { return Access.Setting("/product/version_id") + "-" + BuildNumber.GetBuildNumber(); }
		}

		#region Application init
		/// <summary>
		/// Creates the HKLM registration key with the registry security from
		/// ZennoNiaRegistrySecurity when it is missing; any exception, such as lacking rights to
		/// write HKLM, is swallowed.
		/// </summary>
		protected void CheckForKey()
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistrationKey))
				{
					if (key == null)
					{
						// The empty using block disposes the new key at once, because only its
						// existence and its access rules matter; a null RegistrationKey makes
						// OpenSubKey throw, and the catch absorbs that too.
						using (Registry.LocalMachine.CreateSubKey(RegistrationKey, RegistryKeyPermissionCheck.ReadWriteSubTree, ZennoNiaRegistrySecurity.GetZennoNiaRegistrySecurity()))
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns false only when an event named after this executable already exists; any other
		/// CreateEvent outcome, failure included, returns true.
		/// </summary>
		protected bool CheckSingletonProcess()
		{
			// The name comes from the entry assembly's file name without its extension, so two
			// copies run under different file names do not detect each other.
			String processName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
			// Manual-reset and initially unsignaled; the handle is kept, so the named event stays
			// alive while this process runs and later starts of the same executable find it.
			IntPtr errorEventPtr = CreateEvent(IntPtr.Zero, true, false, processName);

			int CreateEvent_LastError = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
			// When the name already exists, CreateEvent still returns a handle but sets the last
			// error to 183, the only value treated as a second instance.
			if (CreateEvent_LastError == ERROR_ALREADY_EXISTS) { return false;}

			return true;
		}

		// https://msdn.microsoft.com/en-us/library/windows/desktop/ms681382(v=vs.85).aspx
		// ERROR_ALREADY_EXISTS = 183
		protected const Int32 ERROR_ALREADY_EXISTS = 183;
		#endregion Application init

		#region Registration
		/// <summary>
		/// True for four or more inputs, for example 8; it reads the raw count, so it stays false
		/// until m_no_inputs is set.
		/// </summary>
		public bool HasFourInputs
		{
			get { return m_no_inputs >= 4; }
		}
		/// <summary>
		/// Static startup gate that shows dialogs but throws for no declined step; every refusal
		/// instead sets ms_AbortingStartup, which callers read afterwards.
		/// </summary>
		static protected void HandleStartup(bool isProVersion, ProductCategory pCategory, ProductType pType)
		{
			var eulaList = new List<EulaType>();
			// Four listed product types get the ISO EULA whatever isProVersion says; any other
			// type gets the Pro or the Live EULA.
			if (pType == ProductType.AvidPluginAW || pType == ProductType.AvidPluginAWLite || pType == ProductType.AvidPluginMttmService || pType == ProductType.SlomoFX)
			{
				eulaList.Add(EulaType.ISOEULA);
			}
			else
				if (isProVersion)
				{
					eulaList.Add(EulaType.ProEULA);
				}
				else
				{
					eulaList.Add(EulaType.LiveEULA);
				}

			// This type also gets a second EULA, so eulaList holds one or two entries, shown in
			// the order they were added.
			if (pType == ProductType.AvidPluginMttmService)
			{
				eulaList.Add(EulaType.LrsEula);
			}

			foreach (var eulaType in eulaList)
			{
				var eula = new EULA(eulaType, null);
				eula.SetMaskEnabled(false);
				// For a non-pro build only the first list entry is checked before the method
				// returns, so the registration, subscription and driver steps below run only when
				// isProVersion is true.
				if (!isProVersion)
				{
					if (!eula.IsEULAAccepted())
					{
						if (!eula.ShowDialog().Value)
						{
							ms_AbortingStartup = true;
						}
					}

					return;
				}
			}

			bool isRegistered = false;
			var regModel = new RegistrationDialogModel(pCategory, false);

			// Registered means the registration object says so and a product config exists for the
			// registered product type.
			isRegistered = (regModel.RegistrationObject.IsRegistered() &&
							ProductConfigRetriever.GetProductConfig(regModel.RegistrationObject.ProductType()) != null);


		    ZennoNiaLrsError zennoNiaLrsError = default(ZennoNiaLrsError);
		    string errString = null;

            if (isRegistered)
			{
			    // Any exception from the subscription query, the timeout updates or the message
			    // boxes is swallowed, and startup goes on from the current registration state.
			    try
			    {
			        // An empty serial number is replaced by a fixed literal before the query,
			        // which also takes the hardware id and returns an error code and an error text
			        // through out parameters.
			        int daysLeft =
			            ZennoNiaSubscriptionCheck.GetDaysLeft((string.IsNullOrEmpty(regModel.RegistrationObject.SerialNumber()))
			                ? "DEADBEEF"
			                : regModel.RegistrationObject.SerialNumber(), regModel.RegistrationObject.HardwareId(),
			                out zennoNiaLrsError, out errString);

			        Utilities.FrameworkDebugOutput(string.Format("1) ZennoNia registration -  error_code: {0}, error_string: {1}",
			            zennoNiaLrsError.ToString(), errString));
			        // A revoked result removes the registration outright, so the recheck below
			        // finds it unregistered and the EULA and registration-dialog path runs.
			        if (zennoNiaLrsError == ZennoNiaLrsError.Revoked)
			        {
                        Utilities.FrameworkDebugOutput("2) ZennoNia registration nuked");
			            regModel.RegistrationObject.NukeRegistration();
			        }
			        else if (zennoNiaLrsError == ZennoNiaLrsError.CachExpired)
			        {
                        // An expired cache sets the remaining timeout to zero instead of removing
                        // the registration.
                        Utilities.FrameworkDebugOutput("3) ZennoNia registration timeout set to 0");
			            regModel.RegistrationObject.SetRegistrationTimeout(0);
			        }
			        else
			        {
			            Utilities.FrameworkDebugOutput("4) ZennoNia registration not nuked");
			            // The timeout can only grow here: 60 days returned against 480 hours (20
			            // days) left sets it to 60, while 10 days returned against 20 days left
			            // leaves it unchanged.
			            if (daysLeft > 0 &&
			                (daysLeft > (regModel.RegistrationObject.TimeLimitedHoursLeft()/24)))
			            {
			                regModel.RegistrationObject.SetRegistrationTimeout(daysLeft);
			            }
		
			            // Integer division turns hours into whole days, so 371 hours counts as 15
			            // days and gets the run-out notice, while 720 hours (30 days) gets the
			            // second notice, which reports 30 - 15 = 15 days.
			            if (regModel.RegistrationObject.TimeLimitedHoursLeft()/24 <= 15)
			            {
			                OpenMsgBox("Please Renew", "Your subscription has run out. Please renew your subscription at https://store.example/");
			            }
			            else if (regModel.RegistrationObject.TimeLimitedHoursLeft()/24 <= 45)
			            {
			                OpenMsgBox("Please Renew",
			                    string.Format("Your subscription only has {0} days left. Please renew your subscription at https://store.example/",
			                        (regModel.RegistrationObject.TimeLimitedHoursLeft()/24 -15)));
			            }
			        }
			    }
			    catch (Exception)
			    {
			    }
			}

            // Registration is evaluated again after this line because the revoked branch may just
            // have removed it.
            Utilities.FrameworkDebugOutput("5) ZennoNia isRegistered == " + isRegistered.ToString());
            
            //open the registration dialog if needed

            isRegistered = (regModel.RegistrationObject.IsRegistered() &&
                            Framework.UI.Admin.ProductConfigRetriever.GetProductConfig(regModel.RegistrationObject.ProductType()) != null);
            Utilities.FrameworkDebugOutput("6) ZennoNia isRegistered == " + isRegistered.ToString());

			m_ProductType = regModel.RegistrationObject.ProductType();
			// Looks up the pType argument rather than m_ProductType, so isSupported is about the
			// product this process was started for.
			m_ProductConfig = ProductConfigRetriever.GetProductConfig(pType);

			string platform = regModel.RegistrationObject.ComputerPlatform().ToString();
			string hwtype = regModel.RegistrationObject.ZennoNiaHardwareType().ToString();

			bool isSupported = null != m_ProductConfig;

			isRegistered = isRegistered && isSupported;

			bool isRegDialogOk = isRegistered;

			// If the product is not registered, not supported or has no type, every EULA is shown
			// and then the registration dialog; otherwise only EULAs not yet accepted are shown.
			if (!isRegistered || !isSupported || m_ProductType == ProductType.None )
			{
				bool eulaFailed = false;
				foreach (var eulaType in eulaList)
				{
					// Once one EULA is declined the rest are skipped, and because &&
					// short-circuits, the registration dialog never opens.
					if (!eulaFailed)
					{
						var eula = new EULA(eulaType, null);
						eula.SetMaskEnabled(false);
						if (!eula.ShowDialog().Value)
						{
							eulaFailed = true;
						}
					}

				}

				// The dialog's result decides isRegDialogOk, and the product type is read again
				// after the dialog closes.
				isRegDialogOk = 
                    !eulaFailed && (Framework.UI.DialogModel.OpenDialog(regModel, null) as RegistrationDialogModel).DialogResult.Value;
				m_ProductType = regModel.RegistrationObject.ProductType();
			}
			else
			{

				bool eulaFailed = false;
				foreach (var eulaType in eulaList)
				{
					EULA eula = new EULA(eulaType, null);

					// Accepted EULAs are skipped, and a decline skips the rest and aborts startup,
					// even though isRegDialogOk stays true from the registration check.
					if (!eula.IsEULAAccepted())
					{
						if (!eulaFailed)
						{
							eula.SetMaskEnabled(false);
							if (!eula.ShowDialog().Value)
							{
								eulaFailed = true;
							}
						}
					}
				}

				if (eulaFailed)
				{
					ms_AbortingStartup = true;
				}
			}

			// A failed or cancelled registration dialog aborts startup; only a successful one
			// reaches the user-info step for the one listed category.
			if (!isRegDialogOk)
			{
				ms_AbortingStartup = true;
			}
			else if (pCategory == ProductCategory.BrivavanMediaEncoder)
			{
				// The info dialog opens if either destination has not yet received the user info,
				// and it then sends the info to both.
				if (!UserInfoDialogModel.HasUserInfoBeenSentToBrivavan() || !UserInfoDialogModel.HasUserInfoBeenSentToZennoNia())
				{
					UserInfoDialogModel.OpenDialogAndSendUserInfo(regModel.RegistrationObject.SerialNumber(), regModel.RegistrationObject.HardwareId(), UserInfoDestination.Both, null); 
				}
			}

            // Two listed product types return here and skip the driver check.
            if (pType == ProductType.AvidPluginService || pType == ProductType.AvidPluginSdk)
            {
                return;
            }

            // The driver check is built with fixed numeric arguments; if CheckDrivers returns
            // false, startup is aborted.
            var driverCheck = new VideoDriverCheck(154835, 20171201, 135900, 20170101);
            if (!driverCheck.CheckDrivers(true))
            {
                ms_AbortingStartup = true;
            }

		}

		/// <summary>
		/// Shows a modal message box with the given title and text and blocks until it is closed;
		/// the result is ignored.
		/// </summary>
		static protected void OpenMsgBox(string title, string message)
		{
			var msgResult = MessageBox.Show(
				message,
				title);
		}
		#endregion Registration

		///////////////////////////////////////////////////////////////////////////
		#region Config File Reading
		protected void InitTimecodeController()
		{
		    // Created only once; later calls keep the existing controller and its response channel
		    // name.
		    if (m_timecodeController == null)
		    {
                m_timecodeController = new TimecodeController("UI|ds_input:response");
		    }
		}

		protected void InitPlaybackControllers()
		{
		    // The field initializer already creates the list, so this only matters if the field
		    // was set back to null.
		    if (m_PlaybackControllerList == null)
		    {
		        m_PlaybackControllerList = new List<PlaybackController>();
		    }

            // Requires m_PlaybackSettings to be set with at least m_no_inputs Players, since input
            // ii uses player ii; each call adds to the list, so four inputs initialized twice give
            // eight controllers.
            for (int ii = 0; ii < m_no_inputs; ++ii)
            {
                m_PlaybackControllerList.Add(new PlaybackController(ii, m_PlaybackSettings.Players[ii]));
            }
		}

		protected void InitConfigFiles()
		{
			// Reads everything from Controllers.Launcher, so m_Controllers must be set first;
			// shortcuts load only when the file name and the server name are both set and the
			// directory resolves.
			if (!string.IsNullOrEmpty(Controllers.Launcher.ShortcutFileName) && !string.IsNullOrEmpty(Controllers.Launcher.ShortcutServerName))
			{
				string shortcutLocation =
					DirectoryProperties.GetDirectory(Controllers.Launcher.ShortcutDirectoryType);

				if (!string.IsNullOrEmpty(shortcutLocation))
				{
					shortcutLocation = System.IO.Path.Combine(shortcutLocation, Controllers.Launcher.ShortcutFileName);

					Shortcuts.Shortcuts.GetShortcuts().InitShortcuts(Controllers.Launcher.ShortcutServerName, Controllers.Launcher.ShortcutOutputCommand, shortcutLocation);
				}
			}

			if (!string.IsNullOrEmpty(Controllers.Launcher.ExtensionsConfigFile))
			{
				// Directories are tried in the order returned: the first one containing the
				// extensions file is parsed and the search stops, and if none contains it, nothing
				// is parsed.
				foreach (var dir in DirectoryProperties.GetDirectories(Controllers.Launcher.ExtensionsConfigDirectoryType))
				{
					if (!string.IsNullOrEmpty(dir))
					{
						var extensionsLocation = System.IO.Path.Combine(dir, Controllers.Launcher.ExtensionsConfigFile);
						if (System.IO.File.Exists(extensionsLocation))
						{
							ExtensionHandler.GetExtensionHandler().ParseExtensionsXML(extensionsLocation);
							break;
						}
					}
				}
			}

			if (!string.IsNullOrEmpty(Controllers.Launcher.FileBrowserConfigFile))
			{
				// The file-browser config is resolved from a single directory, with no search
				// through several as for extensions.
				var dir =
					DirectoryProperties.GetDirectory(Controllers.Launcher.FileBowserConfigDirectoryType);

				if (!string.IsNullOrEmpty(dir))
				{
					var fileBrowserLocation = System.IO.Path.Combine(dir, Controllers.Launcher.FileBrowserConfigFile);
					FileBrowserHandler.GetFileBrowserHandler().ParseExtensionsXML(fileBrowserLocation);
				}
			}
			
			if (!string.IsNullOrEmpty(Controllers.Launcher.NetInputOffsetStr))
			{
				// int.Parse throws FormatException on text such as "2a", which ends this method
				// before the media offset is read; "8" sets the offset to 8.
				m_no_NetInputOffsetIndex = int.Parse(Controllers.Launcher.NetInputOffsetStr);
			}
			
			if (!string.IsNullOrEmpty(Controllers.Launcher.NetInMediaOffsetStr))
			{
				m_no_NetInputMediaOffsetIndex = int.Parse(Controllers.Launcher.NetInMediaOffsetStr);
			}
		}
		#endregion Config File Reading
		///////////////////////////////////////////////////////////////////////////
	}
}
