namespace Modules2.Replay.WPF
{
	/// <summary>The replay program's clip, list of tags and playlist item are those some of its code names elsewhere.</summary>
	public partial class Clip : global::Framework.Data.Clip, global::Components.UI.Config.Clip
	{
	}

	public partial class Tags : global::Components.UI.Controls.Tags
	{
	}

	public partial class PlayListItem : global::Framework.Data.PlayListItem
	{
	}
}

namespace Framework.Data
{
	/// <summary>A clip as the window's code names it when it asks what the edited row holds.</summary>
	public interface Clip
	{
	}

	/// <summary>A playlist item as the window's code names it when it asks what the edited row holds.</summary>
	public interface PlayListItem
	{
	}
}

namespace Components.UI.Config
{
	/// <summary>A clip as the replay controller's using line names it (inside its namespace, the replay program's Clip).</summary>
	public interface Clip
	{
	}
}

namespace Model
{
	/// <summary>The clip's members under the name Model.Clip: the replay program's Clip.</summary>
	public static class Clip
	{
		public static int ms_max_inputs
		{
			get
			{
				return Modules2.Replay.WPF.Clip.ms_max_inputs;
			}
		}
	}
}
