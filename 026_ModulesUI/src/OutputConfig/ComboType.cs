/*
 * Kinds of combo box in output configuration: video source, audio source, signal type, connection
 * type, or none.
 */
namespace Modules.UI.OutputConfig
{
	public enum ComboType
	{
		None,
		VideoSource,
		AudioSource,
		SignalType,
		ConnectionType,
	}
}
