using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    /// <summary>
    /// Attaches shortcut delegation to the LC-11's 2 joysticks.
    /// The control wheel and shuttle wheel are extraneous to delegation.
    /// </summary>
    public class JoystickDelegateLC11 : JoystickDelegate
    {
        /// <summary>
        /// Get the number of joysticks.
        /// </summary>
        /// <returns>The number of joysticks.</returns>
        protected override int GetNoJoysticks()
        {
            return 2;
        }

        public JoystickDelegateLC11()
            : base(PrefixLC11, JoystickLC11ShortcutSelect)
        {
            Init();
        }

        public override string[] ClientShortcuts
        {
            get { return Joysticklc11_Shortcuts; }
        }

        /// <summary>
        /// Returns the shortcut name provided by a given index.
        /// </summary>
        /// <param name="index">The variable index within the joystick.</param>
        /// <param name="JoystickIndex">The joystick index.</param>
        /// <param name="shuttleSelected">Whether shuttle is selected or not.</param>
        /// <param name="virtualZoomSelected">Whether virtual zoom is selected or not.</param>
        /// <returns>The processed shortcut name.</returns>
        protected override string GetShortCutName(int index, int JoystickIndex, bool shuttleSelected, bool virtualZoomSelected)
        {
            string ShortcutName;
            // Joystick 1's names start at index 14 of the table, so joystick 0 uses entries 0 to
            // 13 and joystick 1 uses entries 14 to 27; for example index 3 on joystick 1 gives
            // entry 17, "joysticklc11_rotation_1_x".
            int OffsetFactor = (JoystickIndex == 0 ? 0 : 14);
            ShortcutName = Joysticklc11_Shortcuts[index + OffsetFactor];
            // In virtual zoom mode, joystick 0's second axis is renamed to the zoom shortcut and
            // joystick 1's first two axes become pan X and pan Y; every other axis keeps its table
            // name.
            if (virtualZoomSelected)
                {
                if (JoystickIndex == 0 && index == 1)
                    ShortcutName = "joysticklc11_0_virtual_zoom";
                else if (JoystickIndex == 1 && index == 0) 
                    ShortcutName = "joysticklc11_1_panx";
                else if (JoystickIndex == 1 && index == 1)
                    ShortcutName = "joysticklc11_1_pany"; 
                }
            return ShortcutName; 
        }

        /// <summary>
        /// Reset shortcut vectors corresponding to x, y and z to 0.
        /// </summary>
        /// <param name="ShortCutName">The processed shortcut name.</param>
        protected override void ResetVectors(string ShortCutName)
        {
            if (ShortCutName == "joysticklc11_0_reset_vectors")
                {
                // Only the position row of the joystick named in the shortcut is cleared; the
                // other joystick keeps its values.
                for (int i = 0; i < joystickPosition[0].Count(); i++) joystickPosition[0][i] = 0;
                }
            else if (ShortCutName == "joysticklc11_1_reset_vectors")
                {
                for (int i = 0; i < joystickPosition[1].Count(); i++) joystickPosition[1][i] = 0;
                }
        }

        /// <summary>
        /// This updates the boolean virtualZoomSelected and shuttleSelected to false or true depending
        /// on whether other mode shortcuts are on/off.
        /// </summary>
        /// <param name="shuttleSelected">Shuttle selected flag.</param>
        /// <param name="virtualZoomSelected">Virtual Zoom selected flag.</param>
        /// <param name="e">Passed arguments.</param>
        protected override void Get_Shuttle_VirtualZoom_state(ref bool shuttleSelected, ref bool virtualZoomSelected, ShortcutEventArgs e)
            {
            // This only ever sets the zoom flag to true and never clears it or touches the shuttle
            // flag, so the caller must reset it before each event.
            if (e.ShortcutName.EndsWith(VIRTUAL_ZOOM_PREFIX) || e.ShortcutName.EndsWith("panx") || e.ShortcutName.EndsWith("pany"))
                {
                virtualZoomSelected = true;
                }
            }

        /// <summary>
        /// Process the virtual zoom/shuttle shortcut based on whether it has been selected.
        /// </summary>
        /// <param name="found_mode">Index of mode.</param>
        /// <param name="ji">The joystick index.</param>
        /// <param name="e">Passed arguments.</param>
        /// <param name="shuttleSelected">Shuttle selected flag.</param>
        /// <param name="virtualZoomSelected">Virtual Zoom selected flag.</param>
        protected override void Process_Shuttle_VirtualZoom_Shortcut(int found_mode, int ji, ShortcutEventArgs e, bool shuttleSelected, bool virtualZoomSelected)
            {
            // A negative mode index means the axis was not found, and then the positions are left
            // as they are.
            if (found_mode > -1)
                {
                if (e.ShortcutName.EndsWith(VIRTUAL_ZOOM_PREFIX) || e.ShortcutName.EndsWith("panx") || e.ShortcutName.EndsWith("pany"))
                    {
                    if (virtualZoomSelected)
                        {
                        // The value is read before the loop below clears the axes of other
                        // triples, because that loop may zero other entries of this row.
                        double zoomVector = joystickPosition[ji][found_mode];
                        for (int j = 0; j < Axis.Count(); j++)
                            {
                            // Axes are grouped in threes (x, y, z); integer division picks the
                            // group, so only the axes in the moved axis's group survive.
                            if (j / 3 != found_mode / 3) joystickPosition[ji][j] = 0;
                            }
                        // On joystick 0 every zoom-style shortcut drives zoom; on joystick 1 the
                        // name suffix chooses pan X or pan Y.
                        if (ji == 0) // The normal joystick drives the VirtualZoom
                            {
                            ProcessVirtualZoom(VIRTUAL_ZOOM_SHORTCUT, zoomVector, ref m_LastVirtualSpeedSentZ);
                            } 
                        else if (e.ShortcutName.EndsWith("_panx")) 
                            {
                            ProcessVirtualZoom(PANX_SHORTCUT, zoomVector, ref m_LastVirtualSpeedSentX);
                            }
                        else if (e.ShortcutName.EndsWith("_pany")) 
                            {
                            ProcessVirtualZoom(PANY_SHORTCUT, zoomVector, ref m_LastVirtualSpeedSentY);
                            }
                        }
                    }

                // Outside zoom mode only the other groups are cleared, so the moved group keeps
                // accumulating; in zoom mode the whole row is cleared after each event.
                if (!virtualZoomSelected)
                    {
                    for (int j = 0; j < Axis.Count(); j++)
                        {
                        if (j / 3 != found_mode / 3) joystickPosition[ji][j] = 0;
                        }
                    }
                else
                    {
                    for (int j = 0; j < Axis.Count(); j++)
                        {
                        joystickPosition[ji][j] = 0;
                        }
                    }
                }
            }

        /// <summary>
        /// Get the prefix list for each joystick.
        /// </summary>
        /// <param name="JoystickIndex">The index of the joystick.</param>
        /// <returns>The list of prefixes.</returns>
        protected override IEnumerable<string> GetPrefixList(int JoystickIndex)
            {
            // Each joystick has exactly one target prefix, so the index must be 0 or 1 to stay
            // inside the two-entry table.
            yield return SelectedOptionPrefix[JoystickIndex];
            }

        // Provides a full list of shortcut names provided by the LC-11.
        private static readonly String[] Joysticklc11_Shortcuts = new[] {
			"joysticklc11_position_0_x",
			"joysticklc11_position_0_y",
			"joysticklc11_position_0_z",
			"joysticklc11_rotation_0_x",
			"joysticklc11_rotation_0_y",
			"joysticklc11_rotation_0_z",
			"joysticklc11_crop_0_x",
			"joysticklc11_crop_0_y",
			"joysticklc11_crop_0_z", 
			"joysticklc11_crop_0_x_alt",
			"joysticklc11_crop_0_y_alt",
			"joysticklc11_crop_0_z_alt",
			"joysticklc11_scale_0_x",
			"joysticklc11_scale_0_y",            
			"joysticklc11_position_1_x",
			"joysticklc11_position_1_y",
			"joysticklc11_position_1_z",
			"joysticklc11_rotation_1_x",
			"joysticklc11_rotation_1_y",
			"joysticklc11_rotation_1_z",
			"joysticklc11_crop_1_x",
			"joysticklc11_crop_1_y",
			"joysticklc11_crop_1_z",
			"joysticklc11_crop_1_x_alt",
			"joysticklc11_crop_1_y_alt",
			"joysticklc11_crop_1_z_alt",
			"joysticklc11_scale_1_x",
			"joysticklc11_scale_1_y",

            "joysticklc11_0_virtual_zoom",
            "joysticklc11_1_panx",
            "joysticklc11_0_reset_vectors",
            "joysticklc11_1_pany",
            "joysticklc11_1_reset_vectors"
		};
        // The prefix selected by the main 'toggle' checkbox for each joystick.
        private static readonly String[] SelectedOptionPrefix = new[] {
            "main_dsk1",
            "main_dsk2" 
        };
        // Prefixes used in curly brackets
        // Unfortunately you can't match in curly brackets in XAML.
        private static readonly String JoystickLC11ShortcutSelect = "joysticklc11_delegate";
        /// <summary>
        /// This is the shortcut prefix handed to the base class; the select name above is the
        /// delegate-select shortcut.
        /// </summary>
        private static readonly String PrefixLC11 = "joysticklc11";
    }
}
