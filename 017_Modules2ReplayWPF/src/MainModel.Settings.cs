using FrameWork.Communication4.CLR;
using Framework.UI.Video;
using LauncherConfiguration = FrameWork.Data.Launcher.configuration;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// The engine settings the replay program reads and changes, each a view model over its state on the bus.
	/// </summary>
	public partial class MainModel
	{
		private readonly FaderData m_FaderToBlack = new FaderData();

		private readonly Framework.UI.Video.Launcher.DefinedConstant m_Constants = new Framework.UI.Video.Launcher.DefinedConstant();
		/// <summary>The launcher's configuration, which holds the product constants (#NUM_AUDIO_CHANNELS ...).</summary>
		public Framework.UI.Video.Launcher.DefinedConstant Constants { get { return m_Constants; } }

		private readonly StateData<LauncherConfiguration.Builder> m_LauncherFc4 = new StateData<LauncherConfiguration.Builder>("Launcher.configuration", LauncherConfiguration.CreateBuilder());
		/// <summary>The launcher's configuration as raw state: its directory pairs.</summary>
		public StateData<LauncherConfiguration.Builder> LauncherFc4 { get { return m_LauncherFc4; } }

		/// <summary>The fade to black.</summary>
		public FaderData FaderToBlack { get { return m_FaderToBlack; } }

		public CombInputSettings SwitcherInputSettings { get; private set; }
		public Framework.UI.Video.Switcher.PlaybackSettings.PlaybackSettings SwitcherPlaybackSettings { get; private set; }
		public Framework.UI.Video.Switcher.InputPriority.InputPriority SwitcherInputPriority { get; private set; }
		public Framework.UI.Video.AutoColor.Configuration AutoColorSettings { get; private set; }
		public Framework.UI.Video.Network.Output.Configuration NetworkOutputConfiguration { get; private set; }
		public Framework.UI.Video.WebServer.TimeCodeConfiguration TimeCodeSettings { get; private set; }
		public Framework.UI.Video.AudioMixer.VuMeters VuMeterSettings { get; private set; }

		/// <summary>Connects the settings when the controller is made, before the launcher's config is read; the owners fill their lists once the window opens.</summary>
		public void CreateSettings()
		{
			if (SwitcherInputSettings != null)
				return;
			SwitcherInputSettings = new CombInputSettings("Switcher.input_settings", "Switcher.input_settings.UI");
			SwitcherPlaybackSettings = new Framework.UI.Video.Switcher.PlaybackSettings.PlaybackSettings();
			SwitcherInputPriority = new Framework.UI.Video.Switcher.InputPriority.InputPriority("Switcher.input_priority");
			AutoColorSettings = new Framework.UI.Video.AutoColor.Configuration("AutoColor.configuration");
			NetworkOutputConfiguration = new Framework.UI.Video.Network.Output.Configuration("Network.Output.configuration");
			TimeCodeSettings = new Framework.UI.Video.WebServer.TimeCodeConfiguration("WebServer.TimeCode.configuration");
			VuMeterSettings = new Framework.UI.Video.AudioMixer.VuMeters("AudioMixer.vu_meters_raw");
		}
	}
}
