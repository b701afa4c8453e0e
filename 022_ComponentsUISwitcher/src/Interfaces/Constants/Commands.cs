/*
 * String command names grouped by area: transitions and T-bar, speed, live set and zoom, effect
 * modes, positioning, crop, border and color groups. Each is a const, so its value is copied at
 * compile time into every assembly that reads it; changing a value takes effect there only after
 * those assemblies are rebuilt.
 */
namespace Components.UI.Switcher.Interfaces.Constants
{
    /// <summary>
    /// Holds only constants, so no instance is needed to read them.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Only these two values carry the "switcher_" prefix.
        /// </summary>
        public const string BeginChanges = "switcher_begin_changes";
        public const string EndChanges = "switcher_finish_and_send_changes";
        public const string Take = "take";
        public const string Auto = "auto";
        public const string Direction = "direction";
        public const string ReversedAuto = "reversed_auto";
        /// <summary>
        /// The names differ from the values: TBarToggleReserve holds "toggle_reverse" and
        /// TBarTogglePingPong holds "toggle_autoreverse".
        /// </summary>
        public const string TBarToggleReserve = "toggle_reverse";
        public const string TBarTogglePingPong = "toggle_autoreverse";
        public const string SourceSelect = "select";
        public const string SourceNameSelect = "select_named_input";
        public const string SourceSwitch = "switch_source";
        public const string TransitionFade = "select_fade";
        public const string TransitionNonFade = "select_saved_nonfade_transition";
        public const string TransitionSelectIndex = "select_index";
        public const string TransitionPrev = "select_prev";
        public const string TransitionNext = "select_next";
        public const string TransitionSwitch = "switch_transition";
        public const string TransitionSet = "set_transition";
        public const string ShowOnPreview = "show_on_preview";
        /// <summary>
        /// Speed presets appear twice: bare here (fast, medium, slow) and further down with a
        /// "background_" prefix.
        /// </summary>
        public const string SpeedFast = "fast";
        public const string SpeedMedium = "medium";
        public const string SpeedSlow = "slow";
        public const string SpeedAdjust = "adjust_speed";
        public const string SpeedSet = "speed";
        public const string SpeedCycle = "speed_next_preset";
        /// <summary>
        /// Among the zoom entries, LiveSetSetTBarSpeed holds "zoom_speed_value".
        /// </summary>
        public const string LiveSelectZoomPreset = "select_zoom_preset";
        public const string LiveSetSetSpeed = "set_zoom_duration";
        public const string LiveSetSelectNextSpeedPreset = "zoom_speed_next_preset";
        public const string LiveSetToggleSpeed = "toggle_animate_zoom";
        public const string LiveSetAdjustZoomSpeed = "adjust_zoom";
        public const string LiveSetAdjustSpeed = "background_adjust_speed";
        public const string LiveSetSpeed = "background_speed";
        public const string LiveSetSpeedFast = "background_fast";
        public const string LiveSetSpeedMedium = "background_medium";
        public const string LiveSetSpeedSlow = "background_slow";
        public const string LiveSetSetTBarSpeed = "zoom_speed_value";
        public const string LiveSetPanX = "panx_speed_value";
        public const string LiveSetPanY = "pany_speed_value";
        public const string LiveSetSet = "set_liveset";
        public const string LiveSetSetPosition = "set_position";
        public const string SelectBackgroundMode = "select_bkgd_mode";
        public const string SelectEffectMode = "select_effect_mode";
        public const string ToggleMixEffectMode = "toggle_mix_effect_mode";
        public const string MixEffectSetCompPresetIndex = "set_mix_effect_bin_index";
        public const string MixEffectSetCompPresetFile = "set_mix_effect_bin_file";
        public const string ResetAll = "positioning_reset_all";
        /// <summary>
        /// Positioning uses pairs of an absolute value, such as "position_x", and a delta, such as
        /// "position_x_delta_value"; every delta string ends in "_delta_value".
        /// </summary>
        public const string ZIndexSet = "zindex_set_value";
        public const string PosX = "position_x";
        public const string PosY = "position_y";
        public const string PosDeltaX = "position_x_delta_value";
        public const string PosDeltaY = "position_y_delta_value";
        public const string PosReset = "position_reset";
        public const string ScaleAll = "scale_all";
        public const string ScaleX = "scale_x";
        public const string ScaleY = "scale_y";
        public const string ScaleDeltaX = "scale_x_delta_value";
        public const string ScaleDeltaY = "scale_y_delta_value";
        public const string ScaleDelta = "scale_delta_value";
        public const string ScaleReset = "scale_reset";
        public const string RotationX = "rotation_x";
        public const string RotationY = "rotation_y";
        public const string RotationZ = "rotation_z";
        public const string RotationDeltaX = "rotation_x_delta_value";
        public const string RotationDeltaY = "rotation_y_delta_value";
        public const string RotationDeltaZ = "rotation_z_delta_value";
        public const string RotationReset = "rotation_reset";
        /// <summary>
        /// Crop names say Top and Bottom but the values say "up" and "down", e.g. CropTopValue is
        /// "crop_up_value"; the delta values and CropFeatherValue lack the "crop_" prefix.
        /// </summary>
        public const string CropDeltaLeft = "left_delta_value";
        public const string CropDeltaTop = "up_delta_value";
        public const string CropDeltaRight = "right_delta_value";
        public const string CropDeltaBottom = "down_delta_value";
        public const string CropDeltaFeather = "feather_delta_value";
        public const string CropLeftValue = "crop_left_value";
        public const string CropTopValue = "crop_up_value";
        public const string CropRightValue = "crop_right_value";
        public const string CropBottomValue = "crop_down_value";
        public const string CropFeatherValue = "feather_value";
        public const string CropDeltaAll = "all_delta_value";
        public const string CropReset = "crop_reset";
        public const string BorderSelectIndex = "border_select_index";
        public const string BorderSet = "border_set";
        public const string KeepAspectRatio = "keep_aspectratio";
        /// <summary>
        /// Separate enables for positioning, border and crop; PositioningAndCropEnable and
        /// PositioningAndCropReset name positioning and crop together.
        /// </summary>
        public const string PositioningEnbale = "positioning_enable";
        public const string BorderEnbale = "border_enable";
        public const string CropEnable = "crop_enable";
        public const string PositioningAndCropEnable = "positioning_and_crop_enable";
        public const string PositioningAndCropReset = "positioning_and_crop_reset";
        public const string LockToVirtualSet = "lock_to_virtualset";
        public const string ParallexDelta = "parallex_delta_value";
        public const string ApplyToComp = "apply_to_comp";
        //color modes
        public const string SwitchColorGroup = "switch_color_group";
        /// <summary>
        /// These and SwitchColorGroup above all end in "_color_group".
        /// </summary>
        public const string SelectColorGroup = "select_color_group";
        public const string ToggleColorGroup = "toggle_color_group";

        public const string ClearColorGroup = "clear_color_group";
    }
}
