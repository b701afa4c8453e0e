/*
 * Names of the output configuration commands, such as setting video source, audio source, signal
 * type, analog connection and settings.
 */
namespace Modules.UI.OutputConfig
{
	internal class Commands
	{
		public const string SetOutputConfigVideoSource = "set_output_config_video_source";
		/// <summary>
		/// Unlike the others, this entry is a format template, so its {0} placeholder must be
		/// filled in with string formatting before it is used.
		/// </summary>
		public const string SetOutputMixerVideoSource = "mix{0}_output_source";
		public const string SetOutput2ConfigNamedVideoSource = "main_output2_select_named_input";
		public const string SetOutputConfigAudioSource = "set_output_config_audio_source";
		public const string SetOutputConfigSignalType = "set_output_config_signal_type";
		public const string SetOutputConfigAnalogConnection = "set_output_config_analog_connection";
		public const string SetOutputConfigSettings = "set_output_config_settings";
	}
}
