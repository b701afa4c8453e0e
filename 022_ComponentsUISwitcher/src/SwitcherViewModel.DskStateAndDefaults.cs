/*
 * Moves DSK, live-set and row-option state between the switcher's models and XML. GetDSKSource
 * turns a saved source reference into a combobox index, and GetDSKsSavedState writes each DSK's
 * saved state into a caller-supplied element, or the live set's state in its place. Static
 * builders produce default liveset, dsk and rowopts trees. GetDskPositioningData and
 * SetDskPositioningDataFromDSKControl translate between a DSK's camelCase positioning attributes
 * and an overlay's snake_case position attributes. GetSimInpXML2Serialize prunes the outgoing
 * simulated input for saving, and GenerateMacroXML assembles a Macro document of key/value
 * commands from the pane data and the DSK and row macro states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.VideoControls.Interfaces;
using System.Xml.Linq;
using Components.UI.Config.Entities;
using Components.UI.Services;
using Components.UI.FileBrowsers;
using Components.UI.LiveSetControls;
using Components.UI.Switcher.Models;
using Components.UI.WindowedControls;
using Framework.UI;
using Components.UI.Styles;
using Components.UI.Shortcuts;

namespace Components.UI.Switcher
{
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, Components.UI.Services.Interfaces.Entities.IPreviewModeSupport, Components.UI.Services.Interfaces.Entities.IShortcutProvider, Components.UI.Services.Interfaces.Entities.ISwitcherPane
    {
        #region DSK State restoration and initialization

        /// <summary>
        /// Resolves a saved source reference to a position in DskModel.SourceComboboxMapping. It
        /// tries a match on internal switcher module id first, then on column name, then on a
        /// column index converted with ControlsHelper.ToInteger. The incoming iSourceDSK1 value is
        /// overwritten on every path, so the result is never null.
        /// </summary>
        private int? GetDSKSource(string SourceDSK1, int? iSourceDSK1)
        {
            Column column = _columnList.GetColumnByInternalSwitcherModuleId(SourceDSK1);
            if (column != null)
            {
                // The column id is lowercased before the lookup, and List.IndexOf yields -1 when
                // that id is absent from the mapping, so a found column can still produce -1.
                iSourceDSK1 = DskModel.SourceComboboxMapping.ToList().IndexOf(column.Id.ToLower());
            }
            else if ((column = _columnList.GetColumnByName(SourceDSK1)) != null)
            {
                iSourceDSK1 = DskModel.SourceComboboxMapping.ToList().IndexOf(column.Id.ToLower());
            }
            else if ((column = _columnList.GetColumnByInternalSwitcherModuleId(SourceDSK1)) != null)
            {
                iSourceDSK1 = DskModel.SourceComboboxMapping.ToList().IndexOf(column.Id.ToLower());
            }
            else if ((column = _columnList.GetColumnByColumnIndex(ControlsHelper.ToInteger(SourceDSK1))) != null)
            {
                // Reached only when neither the id nor the name matched; the string is converted
                // to an integer and looked up as a column index.
                iSourceDSK1 = DskModel.SourceComboboxMapping.ToList().IndexOf(column.Id.ToLower());
            }
            else
            {
                // No lookup found a column, so the first combobox entry is chosen.
                iSourceDSK1 = 0;
            }

            return iSourceDSK1;
        }

        /// <summary>
        /// Copies a DSK positioning element onto the overlay child of xeSimInp whose
        /// z_order_position text equals DskIndex; for example, DskIndex 2 selects the overlay with
        /// z_order_position="2". Only direct overlay children are searched. When none matches, the
        /// null overlay makes the copy a no-op. The returned flag is false on every path.
        /// </summary>
        private bool SetDSKPosDataFromDskCntrl(XElement xePresetDsk, XElement xeSimInp, int DskIndex)
        {
            bool iscrop = false;
            SetDskPositioningDataFromDSKControl(xePresetDsk, xeSimInp.Elements("overlay").FirstOrDefault(elem => elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals(DskIndex.ToString())));

            return iscrop;
        }

        /// <summary>
        /// Appends one saved-state element per entry in TheSwitcherPaneData.DSKs to xeDSKs, in list
        /// order. Each save runs through NetUtilities.InvokeIfNecessary, so the model is read on
        /// whatever thread that call chooses.
        /// </summary>
        internal void GetDSKsSavedState(XElement xeDSKs, SwitcherViewModel.GetDSKStateFrom gdsf = SwitcherViewModel.GetDSKStateFrom.Switcher)
        {
            TheSwitcherPaneData.DSKs.ForEach(delegate (DskModel dsk)
            {
                Framework.UI.NetUtilities.InvokeIfNecessary(delegate
                {
                    // In LiveSet mode, a DSK using the LiveSet transition is represented by the
                    // first LiveSetModel's state instead of its own, and if several DSKs qualify,
                    // each appends that same state. LiveSet must hold at least one model here,
                    // since First throws on an empty sequence.
                    if (dsk.TransitionType == eTransitionTypes.LiveSet && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                    {
                        xeDSKs.Add(new XElement(this.TheSwitcherPaneData.LiveSet.First<LiveSetModel>().SaveState()));
                    }
                    else
                    {
                        xeDSKs.Add(new XElement(((IDsk)dsk).SaveState(false)));
                    }
                });
            });
        }
        #endregion

        /// <summary>
        /// Builds a blank liveset tree whose nine empty preset slots match the nine in
        /// CreateDefaultDSK.
        /// </summary>
        internal static XElement CreateDefaultLiveSet()
        {
            return new XElement("liveset",
                new XAttribute("speed", "10"),
                new XAttribute("last_speed", "10"),
                new XAttribute("last_preset", "0"),
                new XAttribute("effect_path", ""),

                new XElement("presets",
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset")
                    )
                );
        }

        /// <summary>
        /// Builds a blank dsk tree. iSource defaults to -1, the same value GetDSKSource yields when
        /// a column id is not in the mapping. The positioning child uses the camelCase names that
        /// GetDskPositioningData produces and SetDskPositioningDataFromDSKControl reads, but it has
        /// no smooth or speed attributes. When such a tree is written to an overlay, those two are
        /// passed as null attributes with a 0.0 default.
        /// </summary>
        internal static XElement CreateDefaultDSK(int iSource = -1, string SourceName = "")
        {
            return new XElement("dsk",
                new XAttribute("transition_speed", 1),

                new XAttribute("selected_source_index", iSource),
                new XAttribute("selected_source_name", SourceName),

                new XAttribute("selected_preset_index", 0),
                new XAttribute("pingpong", "false"),
                new XAttribute("reverse", "false"),

                new XAttribute("checkerboard", "false"),

                new XElement("positioning",
                    new XAttribute("offsetX", "0"),
                    new XAttribute("offsetY", "0"),
                    new XAttribute("rotationX", "0"),
                    new XAttribute("rotationY", "0"),
                    new XAttribute("rotationZ", "0"),
                    new XAttribute("scaleV", "1"),
                    new XAttribute("scaleH", "1"),
                    new XAttribute("keepAspectRatio", "true"),
                    new XAttribute("isPositioningEnabled", "false"),
                    new XAttribute("cropLeft", "0"),
                    new XAttribute("cropTop", "0"),
                    new XAttribute("cropRight", "0"),
                    new XAttribute("cropBottom", "0"),
                    new XAttribute("crop_smooth_horizontal", "0"),
                    new XAttribute("crop_smooth_vertical", "0"),
                    new XAttribute("isCropEnabled", "false"),
                    new XAttribute("isTrackingEnabled", "false"),
                    new XAttribute("trackingSource", "0")
                    ),


                new XElement("presets",
                    new XAttribute("count", 9),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset"),
                    new XElement("preset")
                    )
                );
        }

        /// <summary>
        /// Builds a rowopts element of four rowopt entries. Each entry comes from a separate
        /// funcRowOpt call, so every entry owns its own position child from
        /// CreateDefaultRowOptPositioningData. IsBorderEnabled is passed as a bool, which
        /// XAttribute writes as lowercase "false", matching the string-typed flags beside it.
        /// </summary>
        internal static XElement CreateDefaultRowOptions()
        {
            Func<XElement> funcRowOpt = delegate
            {
                return new XElement("rowopt",
                    new XAttribute("KeepAspectRatio", "true"),
                    new XAttribute("PositioningEnabled", "false"),
                    new XAttribute("CropEnabled", "false"),
                    new XAttribute("TrackingEnabled", "false"),
                    new XAttribute("SelectedRowIndex", "-1"),
                    new XAttribute("IsActive", "false"),
                    new XAttribute("IsBorderEnabled", false),
                    CreateDefaultRowOptPositioningData());
            };

            return new XElement("rowopts",
                    funcRowOpt(),
                    funcRowOpt(),
                    funcRowOpt(),
                    funcRowOpt()
                );
        }

        /// <summary>
        /// Default position block in the snake_case naming that GetDskPositioningData reads from
        /// overlays. Scales are 1.0, offsets, crops and rotations are 0.0, track_from is -1 and
        /// layer_priority is 0.
        /// </summary>
        private static XElement CreateDefaultRowOptPositioningData()
        {
            return new XElement("position",
                            new XAttribute("track_from", "-1"),
                            new XAttribute("scale_x", "1.0"),
                            new XAttribute("scale_y", "1.0"),
                            new XAttribute("offset_x", "0.0"),
                            new XAttribute("offset_y", "0.0"),
                            new XAttribute("crop_left", "0.0"),
                            new XAttribute("crop_right", "0.0"),
                            new XAttribute("crop_top", "0.0"),
                            new XAttribute("crop_smooth_horizontal", "0.0"),
                            new XAttribute("crop_smooth_vertical", "0.0"),
                            new XAttribute("crop_bottom", "0.0"),
                            new XAttribute("rotation_x", "0.0"),
                            new XAttribute("rotation_y", "0.0"),
                            new XAttribute("rotation_z", "0.0"),
                            new XAttribute("layer_priority", "0")
                );
        }

        /// <summary>
        /// Converts an overlay's position child into a DSK positioning element, renaming snake_case
        /// attributes to camelCase. It returns null when the overlay is null, has no position
        /// child, or the position has no attributes. scale_x is paired with scaleV and scale_y with
        /// scaleH, and SetDskPositioningDataFromDSKControl reverses that pairing, so a round trip
        /// puts each value back in its original attribute. Missing attributes are read with 0.0, or
        /// 1.0 for the scales, as the default passed to GetXAttrValueOrDefault. Unlike the
        /// CreateDefaultDSK positioning, the result carries smooth and speed and no enable flags.
        /// </summary>
        private XElement GetDskPositioningData(XElement xeOverlay)
        {
            XElement positioningData = null;

            if (xeOverlay != null && xeOverlay.Element("position") != null && xeOverlay.Element("position").HasAttributes)
            {
                XElement xeOvelayPosition = xeOverlay.Element("position");

                positioningData = new XElement("positioning",
                    new XAttribute("offsetX", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("offset_x"), 0.0)),
                    new XAttribute("offsetY", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("offset_y"), 0.0)),
                    new XAttribute("rotationX", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("rotation_x"), 0.0)),
                    new XAttribute("rotationY", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("rotation_y"), 0.0)),
                    new XAttribute("rotationZ", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("rotation_z"), 0.0)),
                    new XAttribute("scaleV", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("scale_x"), 1.0)),
                    new XAttribute("scaleH", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("scale_y"), 1.0)),
                    new XAttribute("cropLeft", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("crop_left"), 0.0)),
                    new XAttribute("cropTop", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("crop_top"), 0.0)),
                    new XAttribute("cropRight", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("crop_right"), 0.0)),
                    new XAttribute("cropBottom", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("crop_bottom"), 0.0)),
                    new XAttribute("crop_smooth_horizontal", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("crop_smooth_horizontal"), 0.0)),
                    new XAttribute("crop_smooth_vertical", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("crop_smooth_vertical"), 0.0)),
                    new XAttribute("smooth", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("smooth"), 0.0)),
                    new XAttribute("speed", ControlsHelper.GetXAttrValueOrDefault(xeOvelayPosition.Attribute("speed"), 0.0)));
            }

            return positioningData;
        }

        /// <summary>
        /// Writes a DSK positioning element back into the overlay's existing position child, the
        /// inverse of GetDskPositioningData. It does nothing unless xePositioning is named
        /// positioning and has attributes and the overlay has a position child. SetAttributeValue
        /// adds or replaces each attribute in place, so other position attributes such as
        /// track_from and layer_priority are left as they were.
        /// </summary>
        private void SetDskPositioningDataFromDSKControl(XElement xePositioning, XElement xeOverlay)
        {
            if (xePositioning != null && xePositioning.Name.LocalName.Equals("positioning") && xePositioning.HasAttributes &&
                    xeOverlay != null && xeOverlay.Element("position") != null)
            {
                xeOverlay.Element("position").SetAttributeValue("offset_x", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("offsetX"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("offset_y", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("offsetY"), 0.0));

                xeOverlay.Element("position").SetAttributeValue("rotation_x", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("rotationX"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("rotation_y", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("rotationY"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("rotation_z", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("rotationZ"), 0.0));

                // scaleV goes to scale_x and scaleH to scale_y, mirroring the pairing in
                // GetDskPositioningData.
                xeOverlay.Element("position").SetAttributeValue("scale_x", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("scaleV"), 1.0));
                xeOverlay.Element("position").SetAttributeValue("scale_y", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("scaleH"), 1.0));

                xeOverlay.Element("position").SetAttributeValue("crop_left", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("cropLeft"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("crop_top", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("cropTop"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("crop_right", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("cropRight"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("crop_bottom", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("cropBottom"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("crop_smooth_horizontal", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("crop_smooth_horizontal"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("crop_smooth_vertical", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("crop_smooth_vertical"), 0.0));

                xeOverlay.Element("position").SetAttributeValue("smooth", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("smooth"), 0.0));
                xeOverlay.Element("position").SetAttributeValue("speed", ControlsHelper.GetXAttrValueOrDefault(xePositioning.Attribute("speed"), 0.0));
            }
        }

        /// <summary>
        /// Fetches the outgoing simulated input and trims it for serialisation, editing the element
        /// returned by GetSimulatedInput. The first matte, crop and procamp children are dropped,
        /// preload is dropped during undo/redo or preset and shortcut saving, and the T-bar is
        /// adjusted. Returns null when OutSimInpData supplies no input.
        /// </summary>
        internal XElement GetSimInpXML2Serialize(SimulatedInputData.SaveSourceAsInputName SaveAsInputName = SimulatedInputData.SaveSourceAsInputName.No)
        {
            XElement xeSimInput = TheSwitcherPaneData.OutSimInpData.GetSimulatedInput(SaveAsInputName);

            if (xeSimInput == null)
            {
                return null;
            }

            //Delete not supported features of source for preset
            if (xeSimInput.Element("matte") != null)
            {
                xeSimInput.Element("matte").Remove();
            }
            if (xeSimInput.Element("crop") != null)
            {
                xeSimInput.Element("crop").Remove();
            }
            if (xeSimInput.Element("procamp") != null)
            {
                xeSimInput.Element("procamp").Remove();
            }

            // Preload
            if ((SwitcherViewModel.Undoing || SwitcherViewModel.Redoing || SwitcherViewModel.IsUndoRedoSavingAll || _isPresetChanged || _isShortCutSaving || SwitcherViewModel.IsPreparing4UndoRedoSave) && xeSimInput.Attribute("preload") != null)
            {
                // An ordinary save, with none of these flags set, keeps the preload attribute.
                xeSimInput.Attribute("preload").Remove();
            }

            if (IsMain)
            {
                // On the main pane, a background T-bar at exactly 1 is saved at 0. Any other
                // value, or no value, leaves the tbar position as GetSimulatedInput wrote it. The
                // tbar element must exist in that case.
                if (TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.HasValue && TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl.Value == 1)
                {
                    xeSimInput.Element("tbar").SetAttributeValue("position", 0);
                }

            }
            else
            {
                XElement xeTBar = xeSimInput.Element("tbar");

                //когда роутинг чек передает сохраненное значение на main, это вызывает barrier-conflict эффект, пока tbar не станет 0
                //решение: во время сохранение препрсетов, если tbar находится на определенной позиции (не на 0 и не на 1), то нужно устанавливать barrier в -1 и сохранять его. после сохранения, нужно барьер вернуть на место
                if (xeTBar != null && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                {
                    // Only non-main panes in LiveSet mode with a tbar element reach this, and
                    // swap_at_end is switched off in the saved state.
                    xeTBar.SetAttributeValue("swap_at_end", false);
                    Action<XElement> action = delegate (XElement xeTBar2Update)
                    {
                        xeTBar2Update.SetAttributeValue("position", TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionStr);
                    };
                    // All three branches write the incoming BKGDTBarPositionStr as position and
                    // "0,0,0,0" as smooth; they differ only in the barrier. The comma test reads
                    // the position before action replaces it. With no barrier and position "0.5",
                    // the middle branch runs and no barrier is added. With no barrier and position
                    // "0.5,0.5", the last branch adds barrier -1. A barrier of "0.3" takes the
                    // first branch and becomes -1.
                    if (ControlsHelper.IsXAttributeExistAndNotNull(xeTBar, "barrier") && !xeTBar.Attribute("barrier").Value.Equals("-1"))
                    {
                        action(xeTBar);
                        xeTBar.SetAttributeValue("barrier", "-1");
                        xeTBar.SetAttributeValue("smooth", "0,0,0,0");
                    }
                    else if (ControlsHelper.IsXAttributeExistAndNotNull(xeTBar, "position") && !xeTBar.Attribute("position").Value.Contains(','))
                    {
                        action(xeTBar);
                        xeTBar.SetAttributeValue("smooth", "0,0,0,0");
                    }
                    else
                    {
                        action(xeTBar);
                        xeTBar.SetAttributeValue("barrier", "-1");
                        xeTBar.SetAttributeValue("smooth", "0,0,0,0");
                    }
                }
            }

            return xeSimInput;
        }

        /// <summary>
        /// Builds a Macro document: a Header with one Element child, whose Properties set playspeed
        /// to snapshot and whose Commands child collects key/value command entries. Each call
        /// stamps a new Guid identifier, so repeated calls give different identifiers.
        /// </summary>
        private XElement GenerateMacroXML()
        {
            XElement xeMacroXML = new XElement("Header",
                                    new XAttribute("type", "text"),
                                    new XAttribute("ver", "1.1"));

            xeMacroXML.Add(new XElement("Element",
                            new XAttribute("type", "Macro"),
                            new XAttribute("name", SwitcherName.ToString()),
                            new XAttribute("identifier", Guid.NewGuid().ToString())));
            xeMacroXML.Elements().First().Add(new XElement("Properties", new XAttribute("playspeed", "snapshot")));

            xeMacroXML.Elements().First().Add(new XElement("Commands"));

            // Every command goes into the single Element's Commands child, and each key is
            // prefixed with TheSwitcherPaneData.SwitcherName.
            Action<string, object> addCommand = delegate (string name, object value)
            {
                XElement newCommand = new XElement("command", new XAttribute("key", name));
                if (value != null)
                {
                    newCommand.Add(new XAttribute("value", value));
                }
                xeMacroXML.Elements().First().Element("Commands").Add(newCommand);
            };

            // Commands are written in a fixed order: the four row inputs A to D, the piped
            // delegates, the background, dsk1 to dsk4, then ftb.
            addCommand(TheSwitcherPaneData.SwitcherName + "_a_row_named_input", TheSwitcherPaneData.OutSimInpData.SourceASwitcherID);
            addCommand(TheSwitcherPaneData.SwitcherName + "_b_row_named_input", TheSwitcherPaneData.OutSimInpData.SourceBSwitcherID);
            addCommand(TheSwitcherPaneData.SwitcherName + "_c_row_named_input", TheSwitcherPaneData.OutSimInpData.SourceCSwitcherID);
            addCommand(TheSwitcherPaneData.SwitcherName + "_d_row_named_input", TheSwitcherPaneData.OutSimInpData.SourceDSwitcherID);

            addCommand(TheSwitcherPaneData.SwitcherName + "_delegate", GetPipedSelectedDelegates());

            // When the incoming background T-bar position is not set, the command is written
            // with only its key attribute.
            addCommand(TheSwitcherPaneData.SwitcherName + "_background_value", TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl);

            addCommand(TheSwitcherPaneData.SwitcherName + "_dsk1_value", TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(1));
            addCommand(TheSwitcherPaneData.SwitcherName + "_dsk2_value", TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(2));
            addCommand(TheSwitcherPaneData.SwitcherName + "_dsk3_value", TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(3));
            addCommand(TheSwitcherPaneData.SwitcherName + "_dsk4_value", TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(4));
            // ftb uses iDSKCount as its index; with an iDSKCount of 5 it reads slot 5, the slot
            // after the one the dsk4 command reads.
            addCommand(TheSwitcherPaneData.SwitcherName + "_ftb_value", TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(TheSwitcherPaneData.IncSimInpData.iDSKCount));

            // Macro states are appended after the fixed commands, in DSK list order. In LiveSet
            // mode, the DSK with LayerIndex 1 adds the first LiveSetModel's MacroState in place of
            // its own, with no HasElements check. Every other DSK adds its state only when its
            // MacroState has child elements.
            TheSwitcherPaneData.DSKs.ForEach(delegate (DskModel dskModel)
            {
                if (dskModel.LayerIndex == 1 && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                {
                    xeMacroXML.Elements().First().Element("Commands").Add(this.TheSwitcherPaneData.LiveSet.First<LiveSetModel>().MacroState.Elements());
                }
                else if (dskModel.MacroState.HasElements)
                {
                    xeMacroXML.Elements().First().Element("Commands").Add(dskModel.MacroState.Elements());
                }
            });

            // Row option macro states are included only in LiveSet mode, after all DSK states.
            if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
            {
                TheSwitcherPaneData.RowModels.ForEach(delegate (RowOptionsModel rowModel)
                {
                    if (rowModel.MacroState.HasElements)
                    {
                        xeMacroXML.Elements().First().Element("Commands").Add(rowModel.MacroState.Elements());
                    }
                });
            }

            return xeMacroXML;
        }
    }
}
