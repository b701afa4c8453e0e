/*
 * Loads per-row options from switcher XML into the pane's row models, and drives button color
 * groups and background takes through the shortcut service. LoadRowOptionsPositioningData and
 * LoadRowOptionsColorGroups walk the same list of row elements by position, matching element N to
 * row model N. Both skip a row when a composition auto-start is running and that row's
 * apply-to-comps flag is off. The color-group loader also reads simulated-input sources, calls
 * SyncColorGroupsAtStartUp and raises per-row "_select_color_group" shortcuts. Most ISwitcherPane
 * properties here pass straight through to TheSwitcherPaneData, so that object holds the shared
 * state. The trigger handlers change sources between SWITCHER_BEGIN_CHANGES and
 * SWITCHER_FINISH_CHANGES shortcuts, and choose a cut or an auto from the first DSK's preset
 * index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.CG.Interfaces;
using Components.UI.Config.Interfaces.Constants;
using Components.UI.Config.Interfaces.Varieties;
using Components.UI.FileBrowsers;
using Components.UI.Services.Entities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Shortcuts.Interfaces;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.CustomControls;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.VideoControls.Interfaces;
using Framework.Communication.Interfaces;
using Framework.Debug;
using Utilities.LiveSet.Compiler.Entities;
using Utilities.LiveSet.Compiler.Interfaces;
using Components.UI.Styles;
using Components.UI.LiveSetControls;
using Components.UI.Switcher;


namespace Components.UI.Switcher
{
    /// <summary>
    /// Switcher Component's View Model Class
    /// </summary>
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport,
        IShortcutProvider, ISwitcherPane

    {
        #region Member Variables

        #region Methods
        /// <summary>
        /// Copies positioning, crop, scale, rotation, layer and border settings from each child of
        /// a "rowopts" element into the row model at the same position. An element with any other
        /// name is ignored entirely, and only non-main panes take these values.
        /// </summary>
        internal void LoadRowOptionsPositioningData(XElement xeRowOpts)
        {
            if (xeRowOpts.Name.LocalName.Equals("rowopts"))
            {
                // Pairs each child element with its zero-based position, which is the only link
                // between XML rows and row models, so element order in the file decides which row
                // gets which settings.
                foreach (var rowOpt in xeRowOpts.Elements().Select((x, i) => new { Value = x, Index = i }))
                {
                    RowOptionsModel theRowModel = null;
                    // Row models past the list's count stay null and are skipped below, so XML
                    // with more rows than the pane has is tolerated.
                    if (rowOpt.Index < TheSwitcherPaneData.RowModels.Count())
                    {
                        theRowModel = TheSwitcherPaneData.RowModels.ElementAt(rowOpt.Index);
                    }
                    // A row is loaded unless a composition auto-start is in progress and that
                    // row's apply-to-comps flag is off. The compositions store numbers rows from
                    // 1, so XML row index 0 is queried as row 1.
                    if ((_compositions.CompositionActinStatus != CompositionEventArgs.CompositionAction.AutoStarted
                        || (_compositions.CompositionActinStatus == CompositionEventArgs.CompositionAction.AutoStarted && _compositions.GetRowApplyToComp(rowOpt.Index + 1))))
                    {
                        // Main switcher rows never receive positioning data from this method.
                        if (!this.IsMain)
                        {
                            if (theRowModel != null)
                            {
                                // Missing attributes fall back to the defaults given here: keep
                                // aspect ratio on, positioning off and crop off.
                                theRowModel.Positioning.KeepAspectRatio = rowOpt.Value.Attribute("KeepAspectRatio").GetXAttrValueOrDefault(true);
                                theRowModel.Positioning.IsPositioningEnabled = rowOpt.Value.Attribute("PositioningEnabled").GetXAttrValueOrDefault(false);
                                theRowModel.Positioning.IsCropEnabled = rowOpt.Value.Attribute("CropEnabled").GetXAttrValueOrDefault(false);
                                // During auto-start the stored composition flag wins over the XML.
                                // Otherwise the XML value (default true) is applied and written
                                // back to the compositions store, so both agree on the next
                                // auto-start.
                                if (_compositions.CompositionActinStatus == CompositionEventArgs.CompositionAction.AutoStarted)
                                {
                                    theRowModel.Positioning.IsApplyToCompsEnabled = _compositions.GetRowApplyToComp(rowOpt.Index + 1);
                                }
                                else
                                {
                                    theRowModel.Positioning.IsApplyToCompsEnabled = rowOpt.Value.Attribute("IsApplyToCompsEnabled").GetXAttrValueOrDefault(true);
                                    _compositions.SetRowApplyToComp(rowOpt.Index + 1, theRowModel.Positioning.IsApplyToCompsEnabled);
                                }

                                // The position child is read without a null check, so every row
                                // element reaching this point is expected to carry one.
                                XElement positionXElement = rowOpt.Value.Element("position");
                                theRowModel.Positioning.TrackingSource = positionXElement.Attribute("track_from").GetXAttrValueOrDefault(0);
                                theRowModel.Positioning.IsTrackingEnabled = rowOpt.Value.Attribute("TrackingEnabled").GetXAttrValueOrDefault(false);
                                // Offsets default to 0 when absent. The float casts run only after
                                // IsXAttributeExist confirms the attribute, because the explicit
                                // XAttribute-to-float conversion cannot take a missing attribute.
                                theRowModel.Positioning.Position = new System.Drawing.PointF(positionXElement.IsXAttributeExist("offset_x") ? (float)positionXElement.Attribute("offset_x") : 0, positionXElement.IsXAttributeExist("offset_y") ? (float)positionXElement.Attribute("offset_y") : 0);

                                theRowModel.Positioning.Scale = new Interfaces.Entities.Scale()
                                {
                                    Horizontoal = positionXElement.Attribute("scale_x").GetXAttrValueOrDefault(1d),
                                    Vertical = positionXElement.Attribute("scale_y").GetXAttrValueOrDefault(1d),
                                };

                                theRowModel.Positioning.Rotation = new Interfaces.Entities.Rotation()
                                {
                                    X = positionXElement.Attribute("rotation_x").GetXAttrValueOrDefault(0d),
                                    Y = positionXElement.Attribute("rotation_y").GetXAttrValueOrDefault(0d),
                                    Z = positionXElement.Attribute("rotation_z").GetXAttrValueOrDefault(0d),
                                };
                                // Crop edges from the XML are multiplied by 100, so crop_left 0.25
                                // becomes 25. Feather is taken from crop_smooth_horizontal without
                                // scaling.
                                theRowModel.Positioning.Crop = new Interfaces.Entities.Crop()
                                {
                                    Left = positionXElement.Attribute("crop_left").GetXAttrValueOrDefault(0d) * 100d,
                                    Top = positionXElement.Attribute("crop_top").GetXAttrValueOrDefault(0d) * 100d,
                                    Right = positionXElement.Attribute("crop_right").GetXAttrValueOrDefault(0d) * 100d,
                                    Bottom = positionXElement.Attribute("crop_bottom").GetXAttrValueOrDefault(0d) * 100d,
                                    Feather = positionXElement.Attribute("crop_smooth_horizontal").GetXAttrValueOrDefault(0d),
                                };
                                theRowModel.Positioning.ZIndex = positionXElement.Attribute("layer_priority").GetXAttrValueOrDefault(0);

                                XElement bordersXElement = positionXElement.Element("borders");
                                // Borders are applied only when both the borders element and the
                                // model's preset array exist.
                                if (bordersXElement != null && theRowModel.Positioning.BorderPresets != null)
                                {
                                    var itemsXElements = bordersXElement.Elements("border").ToArray();
                                    // Copies paths up to the shorter of the two lists. With 3
                                    // border elements and 5 presets, presets 0 to 2 get new paths
                                    // and presets 3 and 4 keep theirs. Each touched preset is
                                    // deselected, and a missing path attribute stores null.
                                    for (int i = 0; i < Math.Min(itemsXElements == null ? 0 : itemsXElements.Length, theRowModel.Positioning.BorderPresets.Length); i++)
                                    {
                                        theRowModel.Positioning.BorderPresets[i].Path = ((itemsXElements[i].Attribute("path") == null) ? null : itemsXElements[i].Attribute("path").Value);
                                        theRowModel.Positioning.BorderPresets[i].IsSelected = false;
                                    }
                                    // These explicit casts need both attributes present; a borders
                                    // element without enabled or selected_index makes the
                                    // conversion throw.
                                    theRowModel.Positioning.IsBorderEnabled = (bool)bordersXElement.Attribute("enabled");
                                    theRowModel.Positioning.BorderIndex = (int)bordersXElement.Attribute("selected_index");
                                }
                            }
                        }
                    }


                }
            }
        }
        /// <summary>
        /// Restores each row's selected color group and, when simulated input is given, the row's
        /// source color-group info, for at most four rows. Unlike the positioning loader it does
        /// not check the element name, and it runs for main panes too. xeSimulatedInput may be
        /// null; source lookup is then skipped but color groups are still applied.
        /// </summary>
        internal void LoadRowOptionsColorGroups(XElement xeRowOpts, XElement xeSimulatedInput)
        {

            foreach (var rowOpt in xeRowOpts.Elements().Select((x, i) => new { Value = x, Index = i }))
            {
                RowOptionsModel theRowModel = null;
                if (rowOpt.Index < TheSwitcherPaneData.RowModels.Count())
                {
                    theRowModel = TheSwitcherPaneData.RowModels.ElementAt(rowOpt.Index);
                }
                if (theRowModel != null)
                {
                    string strRowNameNumber;
                    // Only rows 0 to 3 get a suffix (_a to _d). A fifth or later row gets an empty
                    // string and is skipped by the check that follows.
                    switch (rowOpt.Index)
                    {
                        case 0: strRowNameNumber = "_a";
                            break;
                        case 1: strRowNameNumber = "_b";
                            break;
                        case 2:
                            strRowNameNumber = "_c";
                            break;
                        case 3:
                            strRowNameNumber = "_d";
                            break;
                        default:
                            strRowNameNumber = string.Empty;
                            break;
                    }
                    if (strRowNameNumber.IsNOTNullOrEmptyOrEmptySpace())
                    {
                        // Same auto-start gate as in LoadRowOptionsPositioningData, with rows
                        // numbered from 1 for the compositions store.
                        if (_compositions.CompositionActinStatus != CompositionEventArgs.CompositionAction.AutoStarted
                            || (_compositions.CompositionActinStatus == CompositionEventArgs.CompositionAction.AutoStarted && _compositions.GetRowApplyToComp(rowOpt.Index + 1)))
                        {
                            int iSelectedColorIndex = -1;
                            // Rows whose RowIndex is not below SourcesCount get no color-group
                            // handling at all, not even the reset to -1.
                            if (theRowModel.RowIndex < TheSwitcherPaneData.SourcesCount)
                            {

                                string sourceId = string.Empty;
                                // Without simulated input, sourceId stays empty and no button
                                // color-group info is updated.
                                if (xeSimulatedInput != null)
                                {
                                    // Main panes read sources from attributes, and only for rows 0
                                    // and 1 (main_source and preview_source); any other row keeps
                                    // an empty source id.
                                    if (IsMain)
                                    {
                                        if (rowOpt.Index == 0 && xeSimulatedInput.Attribute("main_source") != null)
                                        {
                                            sourceId = xeSimulatedInput.Attribute("main_source").Value;
                                        }
                                        if (rowOpt.Index == 1 && xeSimulatedInput.Attribute("preview_source") != null)
                                        {
                                            sourceId = xeSimulatedInput.Attribute("preview_source").Value;
                                        }
                                    }
                                    else
                                    {
                                        // Non-main panes read the source_a to source_d child that
                                        // matches the row. They accept its source attribute only
                                        // when it is non-blank.
                                        XElement sourceXElement = null;
                                        if (rowOpt.Index == 0 && xeSimulatedInput.Element("source_a") != null)
                                        {
                                            sourceXElement = xeSimulatedInput.Element("source_a");
                                        }
                                        if (rowOpt.Index == 1 && xeSimulatedInput.Element("source_b") != null)
                                        {
                                            sourceXElement = xeSimulatedInput.Element("source_b");
                                        }
                                        if (rowOpt.Index == 2 && xeSimulatedInput.Element("source_c") != null)
                                        {
                                            sourceXElement = xeSimulatedInput.Element("source_c");
                                        }
                                        if (rowOpt.Index == 3 && xeSimulatedInput.Element("source_d") != null)
                                        {
                                            sourceXElement = xeSimulatedInput.Element("source_d");
                                        }

                                        if (sourceXElement != null && sourceXElement.Attribute("source") != null && sourceXElement.Attribute("source").Value.IsNOTNullOrEmptyOrEmptySpace())
                                        {
                                            sourceId = sourceXElement.Attribute("source").Value;
                                        }

                                        // Automation smoothness and speed are reset on every load
                                        // except one caused by a tab change. The reset index is
                                        // RowIndex + 1, so row 0 passes 1.
                                        if (LoadSwitcherXmlStatus != LoadSwitcherXml.FromTabChange)
                                            TheSwitcherPaneData.OutSimInpData.ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(theRowModel.RowIndex + 1);
                                    }
                                    // Only a non-blank source id updates the color-group info for
                                    // the named input of the row at this position.
                                    if (sourceId.IsNOTNullOrEmptyOrEmptySpace())
                                    {
                                        this.UpdateSwitcherButtonColorGroupInfo(ListOfSwitcherRows.ElementAt(rowOpt.Index).RowNamedInput, sourceId);
                                    }
                                }

                                // A stored SelectedRowIndex is applied except on PreViz panes.
                                // When the attribute is absent, or the pane is PreViz, the else
                                // branch clears the row's color group with -1. If the attribute is
                                // present but not an integer, TryParse fails and nothing is
                                // triggered for this row.
                                if (rowOpt.Value.IsXAttributeExistAndNotNull("SelectedRowIndex") && this.SwitcherPaneType != eSwitcherPaneType.PreViz)
                                {
                                    if (Int32.TryParse(rowOpt.Value.Attribute("SelectedRowIndex").Value, out iSelectedColorIndex))
                                    {
                                        int iRowIndex = rowOpt.Index;
                                        // The parsed index goes both to SyncColorGroupsAtStartUp
                                        // and, through the shortcut below, to the handler of the
                                        // row's select-color-group command.
                                        SyncColorGroupsAtStartUp(iSelectedColorIndex, iRowIndex, this.VirtualInputIndex);

                                        // The shortcut name joins the switcher name, the row
                                        // suffix and a fixed tail, so row 1 gives
                                        // <SwitcherName>_b_select_color_group.
                                        string strRowColorSelect = this.SwitcherName + strRowNameNumber + "_select_color_group";
                                        this.shortCuts.TriggerShortcut(strRowColorSelect, new ShortcutEventArgs(strRowColorSelect, iSelectedColorIndex)
                                            , ShortcutProcessing.SynchronousSuppressive);

                                        // Looks up, by row position, the column currently set as
                                        // this row's outgoing source.
                                        Column objColumn = this._columnList.GetColumnByInternalSwitcherModuleId(TheSwitcherPaneData.OutSimInpData.GetSourceByIndex(iRowIndex));
                                        // When the row was saved as active and that column's
                                        // module id differs from the source id read above, the
                                        // row's named-input shortcut is raised again with the
                                        // column's Id. An empty sourceId passes this test unless
                                        // the column's SwitcherModuleId is also empty.
                                        if (objColumn != null &&
                                            rowOpt.Value.IsXAttributeExistAndNotNull("IsActive") &&
                                            (bool)rowOpt.Value.Attribute("IsActive") && !sourceId.Equals(objColumn.SwitcherModuleId))
                                        {
                                            this.shortCuts.TriggerShortcut(ListOfSwitcherRows.ElementAt(rowOpt.Index).RowNamedInput,
                                                    new ShortcutEventArgs(ListOfSwitcherRows.ElementAt(rowOpt.Index).RowNamedInput, objColumn.Id), ShortcutProcessing.SynchronousSuppressive);
                                        }

                                    }

                                }
                                else
                                {
                                    // -1 is the same no-selection value that
                                    // ResetColorGroupsToDefaults sends.
                                    string strRowColorSelect = this.SwitcherName + strRowNameNumber + "_select_color_group";
                                    this.shortCuts.TriggerShortcut(strRowColorSelect, new ShortcutEventArgs(strRowColorSelect, iSelectedColorIndex)
                                        , ShortcutProcessing.SynchronousSuppressive);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Color group for switcher buttons and cg measuring update
        /// </summary>
        /// <param name="iColorIndex"></param>
        /// <param name="RowIndex"></param>
        /// <param name="VIIndex"></param>
        public void SyncColorGroupsAtStartUp(int iColorIndex, int RowIndex, int VIIndex)
        {
            // Runs only before all switcher presets have finished loading, and only for a real
            // index; -1 means no color group and changes nothing.
            if (Switcher.bLoadedAllSwitcherPreset == false)
            {

                if (iColorIndex != -1)
                {
                    // Looks for rows already in the requested color group whose selected input
                    // maps to an existing column. The target row at RowIndex is updated only when
                    // both its selected input and its selected named input differ from that row's.
                    ListOfSwitcherRows.ForEach(switRow =>
                    {

                        if (switRow.ColorInputSource != null &&
                            switRow.ColorInputSource.Index == iColorIndex)
                        {
                            if (switRow.SelectedInput != null)
                            {
                                int? iSelectedInpIndex = switRow.SelectedInput;
                                if (_columnList.GetColumnByColumnIndex(iSelectedInpIndex.Value) != null)
                                {
                                    if (this.ListOfSwitcherRows.ElementAt(RowIndex).SelectedInput != iSelectedInpIndex
                                        && this.ListOfSwitcherRows.ElementAt(RowIndex).SelectedNameInput != switRow.SelectedNameInput)
                                    {
                                        // Each branch, chosen by RowIndex 0 to 3, assigns the
                                        // row's current outgoing source back to itself through its
                                        // property setter.
                                        if (RowIndex == 0)
                                            this.TheSwitcherPaneData.OutSimInpData.SourceASource = this.TheSwitcherPaneData.OutSimInpData.SourceASource;
                                        if (RowIndex == 1)
                                            this.TheSwitcherPaneData.OutSimInpData.SourceBSource = this.TheSwitcherPaneData.OutSimInpData.SourceBSource;
                                        if (RowIndex == 2)
                                            this.TheSwitcherPaneData.OutSimInpData.SourceCSource = this.TheSwitcherPaneData.OutSimInpData.SourceCSource;
                                        // UpdateSwitBtnStateAndColorGrp is a separate statement
                                        // after the RowIndex == 3 branch, so it runs for any
                                        // RowIndex that reaches this block.
                                        if (RowIndex == 3)
                                            this.TheSwitcherPaneData.OutSimInpData.SourceDSource = this.TheSwitcherPaneData.OutSimInpData.SourceDSource; this.UpdateSwitBtnStateAndColorGrp(RowIndex);

                                        // Saving to the preset is deferred; when the pane is not
                                        // connected to the switcher view it goes through
                                        // DeferSaveToPresetAction with 100 as its argument.
                                        if (_connectedToSwitcherView)
                                        {
                                            DeferSaveToPreset();
                                        }
                                        else
                                        {
                                            DeferSaveToPresetAction(100);
                                        }

                                    }
                                }
                            }
                        }
                        // This return only ends the current lambda call; the remaining rows are
                        // still visited.
                        return;
                    });

                    // After all rows are checked, the row model at RowIndex records the selection.
                    // The call is guarded against a null list and an index past its end.
                    if (this.TheSwitcherPaneData.RowModels != null && RowIndex < this.TheSwitcherPaneData.RowModels.Count)
                    {
                        TheSwitcherPaneData.RowModels.ElementAt(RowIndex).SelectColorGroup(iColorIndex);
                    }
                }
            }
        }
        /// <summary>
        /// Resets Color Group to default values for each Row
        /// Main switcher should not have _c, _d choices
        /// </summary>
        internal void ResetColorGroupsToDefaults()
        {
            // Two shortcuts are raised on main panes and four elsewhere, each named from the
            // switcher name and suffix and each carrying -1 to clear the selection.
            new List<string>() { "_a", "_b", "_c", "_d" }.Take(IsMain ? 2 : 4).ForEach(row =>
                {
                    string strRowColorSelect = SwitcherName + row + "_select_color_group";
                    this.shortCuts.TriggerShortcut(strRowColorSelect, new ShortcutEventArgs(strRowColorSelect, -1)
                        , ShortcutProcessing.SynchronousSuppressive);
                });
        }
        #endregion Methods

        #endregion Member Variables
        #region ISwitcherPane
        /// <summary>
        /// Readable by any caller but set only from inside the class.
        /// </summary>
        public int VirtualInputIndex
        {
            get
            {
                return _virtualInputIndex;
            }
            private set
            {
                _virtualInputIndex = value;
            }
        }
        /// <summary>
        /// Kept on TheSwitcherPaneData rather than in a field here, so the pane data and this view
        /// model read the same value.
        /// </summary>
        public eSwitcherPaneType SwitcherPaneType
        {
            get
            {
                return TheSwitcherPaneData.SwitcherPaneType;
            }
            private set
            {
                TheSwitcherPaneData.SwitcherPaneType = value;
            }
        }
        public SwitcherConfigurationMode SwitcherPaneMode
        {
            get
            {
                return TheSwitcherPaneData.SwitcherPaneMode;
            }
            // Setting the mode writes the same value to the pane data and to both simulated-input
            // data sets. It then picks the default BKGD effect: zoom for LiveSet mode, fade for
            // any other mode.
            internal set
            {
                SimulatedInputData incData = TheSwitcherPaneData.IncSimInpData;
                SimulatedInputData outData = TheSwitcherPaneData.OutSimInpData;

                incData.SwitcherPaneMode = outData.SwitcherPaneMode = TheSwitcherPaneData.IncSimInpData.SwitcherPaneMode = TheSwitcherPaneData.SwitcherPaneMode = value;
                TheSwitcherPaneData.OutSimInpData.BCKDDefaultEffect = (value == SwitcherConfigurationMode.LiveSet) ? "zoom" : "fade";
            }
        }
        public eLayerPrefix SwitcherName
        {
            get
            {
                return TheSwitcherPaneData.SwitcherName;
            }
            set
            {
                TheSwitcherPaneData.SwitcherName = value;
            }
        }
        /// <summary>
        /// eSourceA through eSourceD, the four DSK source properties and the eDSK properties that
        /// follow hold no state of their own; each reads and writes the same-named member of
        /// TheSwitcherPaneData.
        /// </summary>
        public eAllSwitcherSources eSourceA
        {
            get
            {
                return TheSwitcherPaneData.eSourceA;
            }
            set
            {
                TheSwitcherPaneData.eSourceA = value;
            }
        }
        public eAllSwitcherSources eSourceB
        {
            get
            {
                return TheSwitcherPaneData.eSourceB;
            }
            set
            {
                TheSwitcherPaneData.eSourceB = value;
            }
        }
        public eAllSwitcherSources eSourceC
        {
            get
            {
                return TheSwitcherPaneData.eSourceC;
            }
            set
            {
                TheSwitcherPaneData.eSourceC = value;
            }
        }
        public eAllSwitcherSources eSourceD
        {
            get
            {
                return TheSwitcherPaneData.eSourceD;
            }
            set
            {
                TheSwitcherPaneData.eSourceD = value;
            }
        }
        public eAllSwitcherSources eDSK1Source
        {
            get
            {
                return TheSwitcherPaneData.eDSK1Source;
            }
            set
            {
                TheSwitcherPaneData.eDSK1Source = value;
            }
        }
        public eAllSwitcherSources eDSK2Source
        {
            get
            {
                return TheSwitcherPaneData.eDSK2Source;
            }
            set
            {
                TheSwitcherPaneData.eDSK2Source = value;
            }
        }
        public eAllSwitcherSources eDSK3Source
        {
            get
            {
                return TheSwitcherPaneData.eDSK3Source;
            }
            set
            {
                TheSwitcherPaneData.eDSK3Source = value;
            }
        }
        public eAllSwitcherSources eDSK4Source
        {
            get
            {
                return TheSwitcherPaneData.eDSK4Source;
            }
            set
            {
                TheSwitcherPaneData.eDSK4Source = value;
            }
        }
        public eDSK eDSK_BGKD
        {
            get
            {
                return TheSwitcherPaneData.eDSK_BGKD;
            }
            set
            {
                TheSwitcherPaneData.eDSK_BGKD = value;
            }
        }
        public eDSK eDSK_DSK1
        {
            get
            {
                return TheSwitcherPaneData.eDSK_DSK1;
            }
            set
            {
                TheSwitcherPaneData.eDSK_DSK1 = value;
            }
        }
        public eDSK eDSK_DSK2
        {
            get
            {
                return TheSwitcherPaneData.eDSK_DSK2;
            }
            set
            {
                TheSwitcherPaneData.eDSK_DSK2 = value;
            }
        }
        public eDSK eDSK_DSK3
        {
            get
            {
                return TheSwitcherPaneData.eDSK_DSK3;
            }
            set
            {
                TheSwitcherPaneData.eDSK_DSK3 = value;
            }
        }
        public eDSK eDSK_DSK4
        {
            get
            {
                return TheSwitcherPaneData.eDSK_DSK4;
            }
            set
            {
                TheSwitcherPaneData.eDSK_DSK4 = value;
            }
        }
        public eDSK eDSK_FTB
        {
            get
            {
                return TheSwitcherPaneData.eDSK_FTB;
            }
            set
            {
                TheSwitcherPaneData.eDSK_FTB = value;
            }
        }

        /// <summary>
        /// Handling taking FTB while running auto
        /// </summary>
        private void ChangeFTBSpeedWhileAUTOing(double Speed)
        {
            //Handling taking FTB while running auto
            int numDSKs;

            if (this.IsMain)
                numDSKs = Switcher.iMain_num_dsks;
            else
                numDSKs = Switcher.iME_num_dsks;

            // Acts only while the incoming data reports the FTB T-bar as moving; a stopped T-bar
            // leaves the outgoing FTB values untouched.
            TBarDirection ftbTBarDir = TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_FTB].Value;
            if (ftbTBarDir == TBarDirection.GOING_UP || ftbTBarDir == TBarDirection.GOING_DOWN)
            {
                // BeginChanges and FinishChanges bracket the outgoing writes below as one set of
                // changes.
                SwitcherOutXmlMsg.BeginChanges();

                // An infinite or zero speed finishes the move at once. The T-bar is parked at the
                // end for its direction (0 when going up, 1 when going down) and its speed is set
                // to 0.
                if (Double.IsInfinity(Speed) || Speed == 0d)
                {
                    TheSwitcherPaneData.OutSimInpData.FTBTBarPosition = (ftbTBarDir == TBarDirection.GOING_UP) ? 0d : 1d;
                    TheSwitcherPaneData.OutSimInpData.FTBTBarSpeed = 0d;
                }
                else
                {
                    // Otherwise the outgoing speed is the reciprocal, made negative when going up:
                    // Speed 2 going down gives 0.5, and going up gives -0.5.
                    if (ftbTBarDir == TBarDirection.GOING_UP)
                        Speed *= -1d;
                    TheSwitcherPaneData.OutSimInpData.FTBTBarSpeed = 1d / Speed;
                }
                SwitcherOutXmlMsg.FinishChanges();
            }
        }
        #endregion ISwitcherPane

        #region Shortcut Provider
        public bool PreviewMode { get; set; }

        public IShortcutProvider ParentShortcutsProvider { get; set; }



        /// <summary>
        /// The prefix always comes from SwitcherName; assignments are ignored.
        /// </summary>
        public string ShortcutPrefix
        {
            get
            {
                return TheSwitcherPaneData.SwitcherName.ToString();
            }
            set
            {
                // no op (uses SwitcherName for this)
            }
        }

        public Components.UI.Services.Interfaces.Services.IShortcutsService ShortcutsService
        {
            get
            {
                return this.m_ShortcutsService;
            }
            set
            {
                this.m_ShortcutsService = value;
            }
        }

        /// <summary>
        /// Builds a new array on every read, in a fixed order. A non-main pane with a LiveSet adds
        /// its first entry, and then all DSKs, the FX mix model and the row models follow. First()
        /// needs a non-empty LiveSet whenever it is not null.
        /// </summary>
        public IShortcutProvider[] ShortcutProviderChildren
        {
            get
            {
                List<IShortcutProvider> SPChildren = new List<IShortcutProvider>();
                if (this.IsMain == false)
                {
                    if (TheSwitcherPaneData.LiveSet != null)
                        SPChildren.Add(TheSwitcherPaneData.LiveSet.Cast<IShortcutProvider>().First());
                }
                SPChildren.AddRange(TheSwitcherPaneData.DSKs.Cast<IShortcutProvider>().ToList());
                SPChildren.Add(TheSwitcherPaneData.FXMIXModel);
                SPChildren.AddRange(TheSwitcherPaneData.RowModels.Cast<IShortcutProvider>().ToList());
                return SPChildren.ToArray();
            }
        }

        /// <summary>
        /// Returns newly created Command objects on each read, binding the two mode-selection
        /// command names to their handlers.
        /// </summary>
        public ICommand[] Commands
        {
            get
            {
                return new ICommand[] {
                    new Command(this, "select_bkgd_mode", this.SelectBackgroundModeHandler, false),
                    new Command(this, "select_effect_mode", this.SelectEffectModeHandler, false)
                };
            }
        }

        public void ShortcutsRegisterBegin()
        {
        }

        public void ShortcutsRegisterEnd()
        {
        }
        #endregion Shortcut Provider

        #region Trigger Butotn Handlers

        /// <summary>
        /// Swaps program and preview by giving rows a and b each other's old column through their
        /// named-input shortcuts. If either current source has no matching column, nothing happens
        /// and IsSwapping keeps its value.
        /// </summary>
        internal void SwapProgPrevXML()
        {
            Column colOldA, colOldB;
            string oldSourceA = TheSwitcherPaneData.OutSimInpData.SourceASource;
            string oldSourceB = TheSwitcherPaneData.OutSimInpData.SourceBSource;
            colOldA = _columnList.GetColumnByInternalSwitcherModuleId(oldSourceA);
            colOldB = _columnList.GetColumnByInternalSwitcherModuleId(oldSourceB);
            if (colOldA != null && colOldB != null)
            {
                //Assuming that changes will be commited by switcher after swapping these rows 
                IsSwapping = true;
                ShortcutEventArgs eA, eB;
                eA = new ShortcutEventArgs(this.TheSwitcherPaneData.SwitcherName + "_a_row_named_input", colOldB.Id);
                eB = new ShortcutEventArgs(this.TheSwitcherPaneData.SwitcherName + "_b_row_named_input", colOldA.Id);

                // The two row changes sit between SWITCHER_BEGIN_CHANGES and
                // SWITCHER_FINISH_CHANGES, and row b is set before row a.
                this.shortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.SynchronousSuppressive, false);
                this.shortCuts.TriggerShortcut(this.TheSwitcherPaneData.SwitcherName + "_b_row_named_input", eB, ShortcutProcessing.SynchronousSuppressive, false);
                this.shortCuts.TriggerShortcut(this.TheSwitcherPaneData.SwitcherName + "_a_row_named_input", eA, ShortcutProcessing.SynchronousSuppressive, false);
                this.shortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.SynchronousSuppressive, false);
            }
        }

        /// <summary>
        /// Switcher Button B Row Trigger handling
        /// </summary>
        public void TriggerSwitcherButtonBRow(string bRow, bool IsBackgroundOnly = false)
        {
            // An empty id, or one with no matching column, does nothing.
            if (!string.IsNullOrEmpty(bRow))
            {
                var column = _columnList.GetColumnById(bRow);
                if (column != null)
                {
                    TriggerSwitcherButton(column, IsBackgroundOnly);
                }
            }

        }

        internal void TriggerSwitcherButton(Column colNewB, bool IsBackgroundOnly = false)
        {
            // Clears the stored source pair first; the auto branches of OnIsoBackgroundAuto and
            // OnShortcutCompactRow set it again.
            TheSwitcherPaneData.SourceASourceB.Update(null, null);
            // There are three cases. A running background auto is completed with the new column. A
            // background-only request outside express mode goes through OnIsoBackgroundAuto.
            // Anything else raises compact_row_named_input with the column's Id, the string-id
            // form that OnShortcutCompactRow reads.
            if (TheSwitcherPaneData.IncSimInpData.IsBKGDAUTOing)
            {
                CompleteAuto(colNewB);
            }
            else if (IsBackgroundOnly == true && TheSwitcherPaneData.IsExpressMode == false)
            {
                OnIsoBackgroundAuto(colNewB);
            }
            else
            {
                string compactRow = "compact_row_named_input";
                this.shortCuts.TriggerShortcut(compactRow, new ShortcutEventArgs() { ShortcutName = compactRow, Value = colNewB.Id }, ShortcutProcessing.SynchronousSuppressive);
            }
        }
        /// <summary>
        /// Puts the new column on source B, then cuts when the first DSK's preset index is 0 and
        /// otherwise runs a background auto. A null column does nothing.
        /// </summary>
        private void OnIsoBackgroundAuto(Column colNewB)
        {
            Column colOldA, colOldB;
            colOldA = TheSwitcherPaneData.OutSimInpData.SourceAColumn();
            colOldB = TheSwitcherPaneData.OutSimInpData.SourceBColumn();
            if (colNewB != null)
            {
                this.shortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.SynchronousSuppressive, false);
                TheSwitcherPaneData.OutSimInpData.SourceBSource = colNewB.SwitcherModuleId;
                if (TheSwitcherPaneData.DSKs[0].PresetIndex == 0)
                {
                    string strCutBkgd = TheSwitcherPaneData.SwitcherName + "_background_take";
                    this.shortCuts.TriggerShortcut(strCutBkgd, new ShortcutEventArgs() { ShortcutName = strCutBkgd }, ShortcutProcessing.SynchronousSuppressive);
                }
                else
                {
                    // First holds the incoming column and Second the outgoing A column, both set
                    // before the auto shortcut is raised.
                    TheSwitcherPaneData.SourceASourceB.First = colNewB;
                    TheSwitcherPaneData.SourceASourceB.Second = colOldA;
                    string strAutoBkgd = TheSwitcherPaneData.SwitcherName + "_background_auto";
                    this.shortCuts.TriggerShortcut(strAutoBkgd, new ShortcutEventArgs() { ShortcutName = strAutoBkgd }, ShortcutProcessing.SynchronousSuppressive);
                }
                this.shortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.SynchronousSuppressive, false);
            }
        }
        #endregion Trigger Buttons Handler

        /// <summary>
        /// The shortcut value must be a column id string; a non-string value or an unknown id does
        /// nothing. The flow matches OnIsoBackgroundAuto but calls TakeWithBackground or
        /// AutoWithBackground instead of the background-only shortcuts.
        /// </summary>
        private void OnShortcutCompactRow(object sender, ShortcutEventArgs e)
        {
            if (e.Value != null && e.Value is string)
            {
                var data = (string)e.Value;
                Column colNewB = _columnList.GetColumnById(data);
                Column colOldA, colOldB;
                colOldA = TheSwitcherPaneData.OutSimInpData.SourceAColumn();
                colOldB = TheSwitcherPaneData.OutSimInpData.SourceBColumn();
                if (colNewB != null)
                {
                    this.shortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.SynchronousSuppressive, false);
                    TheSwitcherPaneData.OutSimInpData.SourceBSource = colNewB.SwitcherModuleId;
                    if (TheSwitcherPaneData.DSKs[0].PresetIndex == 0)
                    {
                        TakeWithBackground();
                    }
                    else
                    {
                        TheSwitcherPaneData.SourceASourceB.First = colNewB;
                        TheSwitcherPaneData.SourceASourceB.Second = colOldA;
                        AutoWithBackground();
                    }
                    this.shortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.SynchronousSuppressive, false);
                }
            }
        }
        /// <summary>
        /// Raises the prefixed auto-with-background shortcut with SenderName set to ui.switcher.
        /// </summary>
        private void AutoWithBackground()
        {
            ShortcutEventArgs args = new ShortcutEventArgs() { SenderName = "ui.switcher" };
            this.shortCuts.TriggerShortcut(ShortcutPrefix + "_auto_with_background", args, ShortcutProcessing.SynchronousSuppressive);
        }
        private void TakeWithBackground()
        {
            // The BKGD T-bar position is reset to 0 before the take shortcut is raised, and
            // OnBkgdHasTakenChanged runs after it.
            TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl = 0;
            this.shortCuts.TriggerShortcut(ShortcutPrefix + "_take_with_background", new ShortcutEventArgs() { SenderName = "ui.switcher" }, ShortcutProcessing.SynchronousSuppressive);
            OnBkgdHasTakenChanged();
        }
    }
}
