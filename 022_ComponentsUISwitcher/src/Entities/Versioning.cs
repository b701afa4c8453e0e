/*
 * Reads switcher feature flags and size limits from `Access.Setting` once, when the static class
 * is first used, and keeps them as read-only static values. A flag is true only when its setting
 * equals "true", ignoring case, so an empty or other value gives false. Integer sizes are clamped
 * into fixed ranges. The static constructor parses the frame buffer counts only when
 * `Supports_FrameBuffers` is on, and then derives their total.
 */
namespace Components.UI.Switcher.Entities
{
	using System;
	using Components.UI.Switcher.Interfaces;
	using Components.UI.Switcher.Interfaces.Constants;
	using FrameWork.Versions.CLR;
	public static class Versioning
	{
		public static readonly bool IsColorGroupEnabled = Access.Setting("/switcher/color_groups").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool ReEntrancy_Enabled = Access.Setting("/features/reentrancy").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool Supports_FrameBuffers = Access.Setting("/features/supports_framebuffers").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool IsDevOnly = Access.Setting("dev_only").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool InputTracker_Enabled= Access.Setting("/features/input_tracker").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool LiveMatteHotSpots_Enabled = Access.Setting("/features/livematte_hotspots").Equals("true", StringComparison.OrdinalIgnoreCase);
		/// <summary>
		/// An empty setting gives 1, otherwise the parsed value is clamped to 1..4: "0" gives 1,
		/// "3" gives 3, "7" gives 4. The setting is read up to four times to build the result.
		/// </summary>
		public static readonly int MainNumDSKs = string.IsNullOrEmpty(Access.Setting("/switcher/main_num_dsks")) ? 1 : Convert.ToInt32(Access.Setting("/switcher/main_num_dsks")) < 1 ? 1 : Convert.ToInt32(Access.Setting("/switcher/main_num_dsks")) > 4 ? 4 : Convert.ToInt32(Access.Setting("/switcher/main_num_dsks"));
		public static readonly int MENumDSKs = string.IsNullOrEmpty(Access.Setting("/switcher/me_num_dsks")) ? 1 : Convert.ToInt32(Access.Setting("/switcher/me_num_dsks")) < 1 ? 1 : Convert.ToInt32(Access.Setting("/switcher/me_num_dsks")) > 4 ? 4 : Convert.ToInt32(Access.Setting("/switcher/me_num_dsks"));
		/// <summary>
		/// Same clamping as the DSK counts but with a floor of 2: empty or "1" gives 2, "5" gives
		/// 4.
		/// </summary>
		public static readonly int MaxLivesetSources = string.IsNullOrEmpty(Access.Setting("/switcher/max_liveset_sources")) ? 2 : Convert.ToInt32(Access.Setting("/switcher/max_liveset_sources")) < 2 ? 2 : Convert.ToInt32(Access.Setting("/switcher/max_liveset_sources")) > 4 ? 4 : Convert.ToInt32(Access.Setting("/switcher/max_liveset_sources"));
		/// <summary>
		/// Assigned in the static constructor rather than inline. Field initializers run before the
		/// static constructor body, so `Supports_FrameBuffers` is already set when the constructor
		/// tests it.
		/// </summary>
		public static readonly int NumOfFrmBfrs;
		public static readonly int NumOfFrmBfrsSupportAnim;
		public static readonly int TotalFrmBfrs;
		public static readonly bool SwitcherUndo = Access.Setting("/features/switcher_undo").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool CompWithKeys = Access.Setting("/features/compositions_with_keys").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool SaveSourceAsInputName = Access.Setting("/features/save_source_as_input_name").Equals("true", StringComparison.OrdinalIgnoreCase);
		public static readonly bool SimpleUI = Access.Setting("/features/switcher_simple_ui").Equals("true", StringComparison.OrdinalIgnoreCase);

		static Versioning()
		{
			if (Supports_FrameBuffers == false)
			{
				NumOfFrmBfrs = 0;
				NumOfFrmBfrsSupportAnim = 0;
			}
			else
			{
				// An empty setting, or text that does not parse as an int, leaves the count at 0.
				// These counts are not clamped.
				if (string.IsNullOrEmpty(Access.Setting("/switcher/num_frm_bfr")))
				{
					NumOfFrmBfrs = 0;
				}
				else
				{
					if (int.TryParse(Access.Setting("/switcher/num_frm_bfr"), out NumOfFrmBfrs) == false)
					{
						NumOfFrmBfrs = 0;
					}
				}
				if (string.IsNullOrEmpty(Access.Setting("/switcher/num_frm_bfr_suprt_anim")))
				{
					NumOfFrmBfrsSupportAnim = 0;
				}
				else
				{
					if (int.TryParse(Access.Setting("/switcher/num_frm_bfr_suprt_anim"), out NumOfFrmBfrsSupportAnim) == false)
					{
						NumOfFrmBfrsSupportAnim = 0;
					}
				}
			}
			// The sum of both counts, e.g. 2 plain and 1 animated gives 3. It is 0 whenever frame
			// buffers are unsupported.
			TotalFrmBfrs = NumOfFrmBfrs + NumOfFrmBfrsSupportAnim;

		}
	}
}
