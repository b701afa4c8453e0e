/*
 * Keeps old source names working by mapping each one onto its numbered replacement for a fixed set
 * of shortcut suffixes. For example, "ddr_play" maps to "ddr1_play" and "stills_mute" maps to
 * "gfx1_mute". All the work happens in the constructor. It forwards each shortcut fired under an
 * old name to the new name, and it copies each state change under a new name back to the old one.
 * Commands therefore flow from old to new, and feedback flows from new to old. No state is kept
 * after construction other than the attached handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Services;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    public class LegacySourceNameFilter
    {
        /// <summary>
        /// Four old-to-new source name pairs; each pair is combined with every suffix below, giving
        /// one forwarding handler and one state handler per suffix and pair.
        /// </summary>
        private List<NamePair> _LegacyNamePairs = new List<NamePair>
        {
            new NamePair { OldName = "ddr", NewName = "ddr1" },
            new NamePair { OldName = "net", NewName = "net1" },
            new NamePair { OldName = "stills", NewName = "gfx1" },
            new NamePair { OldName = "titles", NewName = "gfx2" }
        };

        /// <summary>
        /// Suffixes appended to a source name; some, such as "_mono" and "_solo", are listed more
        /// than once, and the constructor removes the repeats with Distinct.
        /// </summary>
        private List<string> _Shortcuts = new List<string>
        {
            "_playspeed",                           "_play",                                "_play_toggle",                 
            "_stop",                                "_back",                                "_forward",
            "_add_clips",                           "_play_file",                           "_select_file",
            "_move_playhead_to_clip",               "_select_clip",                         "_select_clips",
            "_select_clips_by_tag",     			"_select_preset",						"_copy_preset",
            "_paste_preset",       					"_delete_preset",						"_remove_currently_selected_clips",
            "_cache_currently_selected_clips",		"_remove_currently_cached_clips",		"_relative_time",
            "_relative_frame",						"_relative_frame_full",					"_single_mode_toggle",
            "_playlist_mode_toggle",				"_loop_mode_toggle",					"_autoplay_mode_toggle",
            "_next_preset",							"_previous_preset",						"_shuttle",
            "_scrub_to_time_from_beginning",		"_scrub_to_time_from_end",				"_set_duration",
            "_mark_in",								"_mark_out",							"_split",
            "_mark_in_reset",						"_mark_out_reset",						"_mark_in_out_clear",
            "_copy_selected",						"_paste_selected",						"_set_audio_level",
            "_set_audio_level_db",					"_send_to_framebuffer",					"_set_clip_tag",
            "_set_clip_alias",						"_set_clip_comment",					"_set_currentframe_as_thumbnail",
            "_add_to_playlist",						"_remove_from_playlist",				"_add_to_playlist_updated",
            "_add_to_playlist_finished",			"_publish_selected_clips",				"_select_angle_index",
            "_select_angle_index_delta",			"_show_on_switcher",					"_set_show_on_switcher_index",
            "_set_show_on_switcher_in_transition_type",								"_set_show_on_switcher_in_transition_index",
            "_set_show_on_switcher_out_transition_type",							"_set_show_on_switcher_out_transition_index",
            "_title_begin_edit",					"_title_end_edit",						"_title_set_line_property",
            "_title_set_image_property",			"_title_set_layer_enabled",				"_title_line_restore_defaults",
            "_title_image_restore_defaults",		"_title_save_png",						"_volume",
            "_volume2",								"_pan",									"_adjust_pan",
            "_adjust_volume",						"_adjust_volume2",						"_mute",
            "_mono",								"_solo",								"_enable_noisegate",
            "_noisegate_level",						"_enable_equalizer",					"_enable_compressor",
            "_reset_equalizer",						"_reset_compressor",					"_eq_slider_0",
            "_eq_slider_1",							"_eq_slider_2",							"_eq_slider_3",
            "_eq_slider_4",							"_eq_slider_5",							"_eq_slider_6",
            "_cl_knob_0",							"_cl_knob_1",							"_cl_knob_2",
            "_cl_knob_3",							"_cl_knob_4",							"_balance",
            "_mic1_balance",						"_mic2_balance",						"_mic1_adjust_balance",
            "_mic2_adjust_balance",					"_mono",								"_mic1_adjust_volume",
            "_mic2_adjust_volume",					"_mic1_volume",							"_mic2_volume",
            "_mic1_adjust_trim",					"_mic2_adjust_trim",					"_mic1_trim",
            "_mic2_trim",							"_audio_latency",						"_input_type",
            "_follow",								"_follow_sources",						"_mono",
            "_solo",								"_talk",								"_color_group",
            "_name",								"_name2",								"_long_name",
            "_short_name",							"_audio_name",							"_comment",
            "_toggle_livematte",					"_toggle_procamp"
        };

        public LegacySourceNameFilter()
        {
            // Distinct keeps a repeated suffix from attaching a second forwarding handler to the
            // same old name.
            foreach (string shortcut in _Shortcuts.Distinct())
            {
                foreach (NamePair pair in _LegacyNamePairs)
                {
                    // Each lambda captures its own pair and suffix because C# foreach variables
                    // are fresh on each iteration, so "titles_volume" forwards to "gfx2_volume"
                    // and not to the last pair's name.
                    Shortcuts.GetShortcuts().AttachToShortcut(pair.OldName + shortcut, new EventHandler<ShortcutEventArgs>(
                        (object sender, ShortcutEventArgs e) =>
                        {
                            // The clone carries the new name and is marked as created by a
                            // delegate, while the original is marked as delegated; the original's
                            // logging flag is passed on unchanged with Delegation processing.
                            ShortcutEventArgs ev = e.Clone();
                            ev.ShortcutName = pair.NewName + shortcut;
                            ev.CreatedByDelegate = true;
                            e.Delegated = true;
                            Shortcuts.GetShortcuts().TriggerShortcut(ev.ShortcutName, ev, ShortcutProcessing.Delegation, e.IsLogged);
                        }
                    ));
                }
            }
            // The reverse direction: each state set under a new name is copied to the old name, so
            // a reader of the legacy state sees, for example, ddr1_mute's value under ddr_mute.
            foreach (string shortcut in _Shortcuts.Distinct())
            {
                foreach (NamePair pair in _LegacyNamePairs)
                {
                    Shortcuts.GetShortcuts().AttachToStateChange(pair.NewName + shortcut, new EventHandler<FeedbackEventArgs>(
                        (object sender, FeedbackEventArgs e) =>
                        {
                            Shortcuts.GetShortcuts().SetState(pair.OldName + shortcut, e.Value);
                        }));
                }
            }
        }
    }

    /// <summary>
    /// An old source name paired with the name that replaces it; used only to build the handler
    /// names above.
    /// </summary>
    public struct NamePair
    {
        public string OldName { get; set; }
        public string NewName { get; set; }
    }
}
