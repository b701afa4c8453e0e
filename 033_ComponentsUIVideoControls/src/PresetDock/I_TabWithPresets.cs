using System.ComponentModel;

namespace Components.UI.VideoControls.PresetDock
{
	/// <summary>
	/// I_TabWithPresets is implemented in such a way as to be 
	/// specific to the controls that are being presetted -- 
	/// for example, an input tab will have a different set of presettable controls 
	/// to manipulate than an output tab.
	/// 
	/// Examples of controls to be presetted include slider controls, spinners, 
	/// combo boxes, checkboxes, etc.
	/// 
	/// Discriminators for controls to preset may include logic such as the 'action'-type specified on 
	/// a given control or the non-Null-ness of the actual parameter data that the control manipulates.
	/// </summary>
	public interface I_TabWithPresets
	{
        /// <summary>
        /// Snapshots a bitmap of the entire tab content of the preset
        /// and saves it to the preset's thumbnail.
        /// </summary>
        void GenerateThumbnailForPreset(Preset pli);
		
        /// <summary>
        /// Saves this tab's control data into the preset.
        /// </summary>
        void SaveToPreset(Preset pli);

        /// <summary>
        /// Interpets a Tee XML (via CmdDispatch) XML TDL, which may be 'whole-cloth',
        /// or fragmented to just pertain to this tab's control data.
        /// </summary>
        bool LoadFromPreset(Preset pli);

		/// <summary>
		/// Each tag [set-name] must correspond to a PresetableControl's ParameterTag.
		/// </summary>
		string[] AcceptableTags { get; }

		/// <summary>
		/// Read-only here; implementers decide what makes their content count as preset XML.
		/// </summary>
		bool IsPresetXml { get; }
    };

	/// <summary>
	/// Values are explicit and not in declaration order: Removed is 1 and Updated is 2, so the
	/// stored number must not be inferred from position.
	/// </summary>
	public enum MemPresetChangeType
	{
		/// <summary>
		/// Logged when a preset is saved to a new mempreset slot.
		/// </summary>
		[Description("new")]
		Added = 0,

		/// <summary>
		/// Logged when an existing preset is overwritten.
		/// </summary>
		[Description("updated")]
		Updated = 2,

		/// <summary>
		/// Logged when a preset is deleted.
		/// </summary>
		[Description("deleted")]
		Removed = 1,

		/// <summary>
		/// Logged when a preset's name is changed.
		/// </summary>
		[Description("renamed")]
		Renamed = 3,

		// The names the switcher uses: clearing a preset is logged as a removal.
		Deleted = Removed,
		MemPresetCleared = Removed,
		MemPresetAliasChanged = Renamed
	}
}
