/*
 * Wires named shortcuts to this switcher's handlers, builds the switcher rows, and turns T-bar
 * input into writes on the outgoing simulated input data. InitializeShortCuts derives every name
 * from ShortcutPrefix, IsMain and SwitcherName, so it must run before SetTBar, whose key matching
 * relies on the *_ShortCutName values it stores. Both T-bar paths wrap their writes in
 * SwitcherOutXmlMsg.BeginChanges and FinishChanges, then call DeferSaveToPreset. SetTBar also
 * passes each value to CheckIfCSManHandlingTBar, which switches drag mode on when the bar sits
 * between its ends and schedules a follow-up check 75 ms later.
 */
using Components.UI.AppStoreControls;
using Components.UI.FileBrowsers;
using Components.UI.Messages;
using Components.UI.Messages.Parts;
using Components.UI.Messages.Video;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using eSPortLib;
using Framework.UI;
using Components.UI.Switcher.VMV4;
using System.Collections.Concurrent;
using Components.UI.Switcher.Palettes;
using System.Windows;
using Components.UI.LiveSetControls;

namespace Components.UI.Switcher
{
    /// <summary>
    /// This class should only be replaced if it cant support some configuration we want for the main and PIP switchers or any other
    /// switchers.
    /// All switcher functionality should be contained EVERYWHERE but the relative switcher module!
    /// meaning all switcher business logic should be contained in the switcher which can be swapped/replaced with any other version.
    /// </summary>
    public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
    {
        #region Members

        /// <summary>
        /// Registers all handlers for this pane. Names come from two bases: undo, redo, save and
        /// delegate use ShortcutPrefix, while rows, T-bar, FTB and comp-bin names use
        /// TheSwitcherPaneData.SwitcherName. ListOfSwitcherRows is appended to and never cleared
        /// here, so a second call adds the rows again.
        /// </summary>
        public void InitializeShortCuts()
        {
            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_undo", this.OnShortcutUndo);
            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_redo", this.OnShortcutRedo);

            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_save", this.OnShortcutSave);

            // The "_delegate" and "_delegate_flags" triggers share OnShortcutDelSelChanged, and
            // "_delegate" also gets a state-change handler. "virtualinputs_delegate" is a fixed
            // name with no prefix, so every switcher instance listens to it.
            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_delegate", this.OnShortcutDelSelChanged);
            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_delegate_flags", this.OnShortcutDelSelChanged);
            this.shortCuts.AttachToStateChange(this.ShortcutPrefix + "_delegate", this.OnShortcutStateChanged);
            this.shortCuts.AttachToStateChange("virtualinputs_delegate", this.OnShortcutStateChanged);
            // Builds the four fixed names strip1_delegate through strip4_delegate and routes each
            // state change to OnGeminiStripDelegateStateChanged.
            var listOfOutputStrips = new List<string>() { "strip1", "strip2", "strip3", "strip4" };

            listOfOutputStrips.ForEach(strip => this.shortCuts.AttachToStateChange(strip + "_delegate", this.OnGeminiStripDelegateStateChanged));

            // Stores the names that SetTBar compares its keys against. The main switcher always
            // uses "main", and others use the lower-cased SwitcherName text. A non-main switcher
            // whose name renders as "Pip" gets "pip_background", "pip_dsk1" and so on.
            this.TheSwitcherPaneData.BKGD_DSK_ShortCutName = (IsMain ? "main" : SwitcherName.ToString().ToLower()) + "_background";
            this.TheSwitcherPaneData.DSK1_DSK_ShortCutName = (IsMain ? "main" : SwitcherName.ToString().ToLower()) + "_dsk1";
            this.TheSwitcherPaneData.DSK2_DSK_ShortCutName = (IsMain ? "main" : SwitcherName.ToString().ToLower()) + "_dsk2";
            this.TheSwitcherPaneData.DSK3_DSK_ShortCutName = (IsMain ? "main" : SwitcherName.ToString().ToLower()) + "_dsk3";
            this.TheSwitcherPaneData.DSK4_DSK_ShortCutName = (IsMain ? "main" : SwitcherName.ToString().ToLower()) + "_dsk4";
            this.TheSwitcherPaneData.FTB_DSK_ShortCutName = (IsMain ? "main" : SwitcherName.ToString().ToLower()) + "_ftb";

            // Rows A and B exist on every switcher, with RowIndex 0 and 1 matching their position
            // in ListOfSwitcherRows. Each row carries two shortcut names built from SwitcherName.
            this.TheSwitcherPaneData.SwitcherRowA = new SwitcherRow()
            {
                RowNamedInput = this.TheSwitcherPaneData.SwitcherName + "_a_row_named_input",
                RowInput = this.TheSwitcherPaneData.SwitcherName + "_a_row",
                RowIndex = 0
            };
            this.ListOfSwitcherRows.Add(this.TheSwitcherPaneData.SwitcherRowA);
            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_a_select_color_group", (Object o, ShortcutEventArgs e) =>
            {
            });

            this.TheSwitcherPaneData.SwitcherRowB = new SwitcherRow()
            {
                RowNamedInput = this.TheSwitcherPaneData.SwitcherName + "_b_row_named_input",
                RowInput = this.TheSwitcherPaneData.SwitcherName + "_b_row",
                RowIndex = 1
            };
            this.ListOfSwitcherRows.Add(this.TheSwitcherPaneData.SwitcherRowB);
            this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_b_select_color_group", (Object o, ShortcutEventArgs e) =>
            {
            });

            // Only non-main switchers get rows C and D, with RowIndex 2 and 3, so the main
            // switcher ends with two rows and others with four.
            if (!this.IsMain)
            {
                this.TheSwitcherPaneData.SwitcherRowC = new SwitcherRow()
                {
                    RowNamedInput = this.TheSwitcherPaneData.SwitcherName + "_c_row_named_input",
                    RowInput = this.TheSwitcherPaneData.SwitcherName + "_c_row",
                    RowIndex = 2
                };
                this.ListOfSwitcherRows.Add(this.TheSwitcherPaneData.SwitcherRowC);
                this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_c_select_color_group", (Object o, ShortcutEventArgs e) =>
                {
                });

                this.TheSwitcherPaneData.SwitcherRowD = new SwitcherRow()
                {
                    RowNamedInput = this.TheSwitcherPaneData.SwitcherName + "_d_row_named_input",
                    RowInput = this.TheSwitcherPaneData.SwitcherName + "_d_row",
                    RowIndex = 3
                };
                this.ListOfSwitcherRows.Add(this.TheSwitcherPaneData.SwitcherRowD);
                this.shortCuts.AttachToShortcut(this.ShortcutPrefix + "_d_select_color_group", (Object o, ShortcutEventArgs e) =>
                {
                });


            }
            // Runs once every row for this switcher is already in ListOfSwitcherRows.
            this.SetupSwtBtnShrtCt2SrcNameMappings();

            #region Switcher Row Buttons

            // Both the named-input and plain row shortcuts of each row go to one handler, which
            // has to tell them apart by shortcut name. The null check skips any null entry in the
            // list.
            this.ListOfSwitcherRows.ForEach((SwitcherRow switcherRow) =>
                {
                    if (switcherRow != null)
                    {
                        shortCuts.AttachToShortcut(switcherRow.RowNamedInput, this.OnShortcutButtonTriggerChanged);
                        shortCuts.AttachToShortcut(switcherRow.RowInput, this.OnShortcutButtonTriggerChanged);
                    }
                });
            #endregion Switcher Row Buttons

            // Every value, goto_top and goto_bottom name below goes to OnShortcutTBarValueChanged,
            // which chooses its branch by comparing e.ShortcutName against these same strings. Any
            // name added here needs a matching branch there. The background top name is
            // "_goto_top", without "background", and there is no background goto_bottom.
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_background_value", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk1_value", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk2_value", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk3_value", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk4_value", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_ftb_value", this.OnShortcutTBarValueChanged);

            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_goto_top", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk1_goto_top", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk2_goto_top", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk3_goto_top", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk4_goto_top", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_ftb_goto_top", this.OnShortcutTBarValueChanged);

            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk1_goto_bottom", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk2_goto_bottom", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk3_goto_bottom", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk4_goto_bottom", this.OnShortcutTBarValueChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_ftb_goto_bottom", this.OnShortcutTBarValueChanged);

            // Speed shortcuts cover background and DSK1 to DSK4 only; FTB has none.
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_background_tbar_speed", this.OnShortcutSetTBarSpeedChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk1_tbar_speed", this.OnShortcutSetTBarSpeedChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk2_tbar_speed", this.OnShortcutSetTBarSpeedChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk3_tbar_speed", this.OnShortcutSetTBarSpeedChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_dsk4_tbar_speed", this.OnShortcutSetTBarSpeedChanged);

            // All four row-button names are attached even on the main switcher, which builds only
            // rows A and B.
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_a_row_button", this.OnShortcutRowButton);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_b_row_button", this.OnShortcutRowButton);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_c_row_button", this.OnShortcutRowButton);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_d_row_button", this.OnShortcutRowButton);

            // FTBAuto, FTBTake and FTBAutoReverse are names read from the pane data, not built
            // here, and all three share OnShortcutFTBChanged.
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.FTBAuto, this.OnShortcutFTBChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.FTBTake, this.OnShortcutFTBChanged);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.FTBAutoReverse, this.OnShortcutFTBChanged);

            // The main switcher gets a fixed "compact_row_named_input" name, while other switchers
            // send their LIVESET_ZOOM_DURATION name to the FTB handler.
            if (this.IsMain)
            {
                this.shortCuts.AttachToShortcut("compact_row_named_input", this.OnShortcutCompactRow);
            }
            else
            {
                this.shortCuts.AttachToShortcut(TheSwitcherPaneData.LIVESET_ZOOM_DURATION, this.OnShortcutFTBChanged);
            }

            // Comp-bin actions each get their own handler, named from SwitcherName.
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_load_compbin", this.OnShortCutLoadCompBin);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_save_compbin", this.OnShortCutSaveToCompBin);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_delete_compbin", this.OnShortCutDeleteCompBin);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_rename_compbin", this.OnShortCutRenameCompBin);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_open_compbin", this.OnShortCutOpenCompBin);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_close_compbin", this.OnShortCutCloseCompBin);
            this.shortCuts.AttachToShortcut(this.TheSwitcherPaneData.SwitcherName + "_comp_speed", this.OnShortcutCompSpeed);
            // CopyToPreViz and LoadFromPreViz are names held on this view model.
            this.shortCuts.AttachToShortcut(this.CopyToPreViz, this.OnShortCutCopyToPreViz);
            this.shortCuts.AttachToShortcut(this.LoadFromPreViz, this.OnShortCutLoadFromPreViz);
        }

        /// <summary>
        /// Gets the Switcher Row A Selection (index number)
        /// </summary>
        public int RowASelection()
        {
            var blackColumn = this._columnList.GetColumnByName("Black").ColumnIndex;
            // Maps the outgoing data's SourceASource to a column through its internal switcher
            // module id and returns that column's ColumnIndex. The result follows OutSimInpData,
            // not the incoming data.
            var columnRowA = this._columnList.GetColumnByInternalSwitcherModuleId(this.TheSwitcherPaneData.OutSimInpData.SourceASource).ColumnIndex;
            return columnRowA;
        }

        /// <summary>
        /// Holds the pane data that every handler in this file reads and writes.
        /// </summary>
        public SwitcherPaneData TheSwitcherPaneData
        {
            get
            {
                return _switcherPaneData;
            }
            set
            {
                _switcherPaneData = value;
                // The notification uses a literal name, so renaming the property means changing
                // this string too. The setter has no equality check, so assigning the same object
                // still raises the event.
                NotifyPropertyChanged("TheSwitcherPaneData");
            }
        }

        /// <summary>
        /// Returns without writing or saving until Switcher.bFinishedLoading is set. Once loading
        /// is done, it applies the pairs and schedules a preset save.
        /// </summary>
        public void SetTBar(bool holdAtBottom, params KeyValuePair<string, double>[] plist)
        {
            if (!Switcher.bFinishedLoading)
            {
                return;
            }
            SetTBar(plist);
            DeferSaveToPreset();
        }

        /// <summary>
        /// Applies each key/value pair to the T-bar that the key names and ignores keys that match
        /// none of the six stored names. This overload skips the loading check and does not save,
        /// so callers that go straight here must handle both. All writes sit between BeginChanges
        /// and FinishChanges; new writes must stay inside that pair.
        /// </summary>
        internal void SetTBar(KeyValuePair<string, double>[] plist)
        {
            SwitcherOutXmlMsg.BeginChanges();

            foreach (var PList in plist)
            {
                if (PList.Key.Equals(this.TheSwitcherPaneData.BKGD_DSK_ShortCutName))
                {
                    // In LiveSet mode only the first LiveSet model's TransitionPosition is set,
                    // and the simulated input data is left alone. First() throws
                    // InvalidOperationException if the LiveSet collection is empty.
                    if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                    {
                        var liveSetModel = this.TheSwitcherPaneData.LiveSet.First();
                        liveSetModel.TransitionPosition = PList.Value;
                    }
                    else
                    {
                        // The new value is compared against the incoming background position, not
                        // the outgoing one. If incoming is 0.5 and the value is 0.5, nothing is
                        // written. A null incoming position never equals a value, so the write
                        // goes ahead.
                        double? bkgdPosAsDouble = this.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl;
                        if (bkgdPosAsDouble != PList.Value)
                        {
                            this.TheSwitcherPaneData.OutSimInpData.BKGDTBarPositionDbl = PList.Value;
                            this.TheSwitcherPaneData.OutSimInpData.BKGDTBarSpeedDbl = 0.0;
                            // Barrier and smooth are written as strings here ("-1.0" and "0"),
                            // while OnShortcutTBarValueChanged writes "-1" and "0.0" or "2,2,2,2".
                            this.TheSwitcherPaneData.OutSimInpData.BKGDTBarBarrierStr = "-1.0";
                            this.TheSwitcherPaneData.OutSimInpData.BKGDTBarSmoothStr = "0";
                            //DSK mode, setting to 1 is the same as auto-transition
                            if (SwitcherPaneMode == SwitcherConfigurationMode.Dsk && PList.Value == 1.0)
                            {
                                // Only in Dsk mode, and only at exactly 1.0, does this path call
                                // CheckIfBKGDTBarAtBottom. In other modes, reaching the bottom
                                // here triggers nothing extra.
                                this.CheckIfBKGDTBarAtBottom(PList.Value);
                            }
                        }
                    }
                    // Runs for every background key, in every mode and whether or not the value
                    // changed, so drag-mode tracking always sees the latest position.
                    CheckIfCSManHandlingTBar(PList.Value);
                }
                else if (PList.Key.Equals(this.TheSwitcherPaneData.DSK1_DSK_ShortCutName))
                {
                    // The lambda is called at once, so it acts like inline statements. Unlike the
                    // background branch, the DSK branches write without checking whether the
                    // position changed.
                    new Action(() =>
                    {
                        this.TheSwitcherPaneData.OutSimInpData.DSK1TBarPosition = PList.Value;
                        this.TheSwitcherPaneData.OutSimInpData.DSK1TBarSpeed = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK1TBarBarrier = -1.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK1TBarSmooth = 0.0;
                        // Besides the bar fields, the DSK animation smoothness for index 1 is set
                        // to -1.0 and its speed to 1000.0, through the index-based setters. The
                        // same pattern repeats for indexes 2 to 4 below.
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(1, -1.0);
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(1, 1000.0);
                    })();
                    CheckIfCSManHandlingTBar(PList.Value);
                }
                else if (PList.Key.Equals(this.TheSwitcherPaneData.DSK2_DSK_ShortCutName))
                {
                    // Same writes as DSK1, aimed at the DSK2 fields and animation index 2.
                    new Action(() =>
                    {
                        this.TheSwitcherPaneData.OutSimInpData.DSK2TBarPosition = PList.Value;
                        this.TheSwitcherPaneData.OutSimInpData.DSK2TBarSpeed = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK2TBarBarrier = -1.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK2TBarSmooth = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(2, -1.0);
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(2, 1000.0);
                    })();
                    CheckIfCSManHandlingTBar(PList.Value);
                }
                else if (PList.Key.Equals(this.TheSwitcherPaneData.DSK3_DSK_ShortCutName))
                {
                    // Same writes as DSK1, aimed at the DSK3 fields and animation index 3.
                    new Action(() =>
                    {
                        this.TheSwitcherPaneData.OutSimInpData.DSK3TBarPosition = PList.Value;
                        this.TheSwitcherPaneData.OutSimInpData.DSK3TBarSpeed = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK3TBarBarrier = -1.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK3TBarSmooth = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(3, -1.0);
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(3, 1000.0);
                    })();
                    CheckIfCSManHandlingTBar(PList.Value);
                }
                else if (PList.Key.Equals(this.TheSwitcherPaneData.DSK4_DSK_ShortCutName))
                {
                    // Same writes as DSK1, aimed at the DSK4 fields and animation index 4.
                    new Action(() =>
                    {
                        this.TheSwitcherPaneData.OutSimInpData.DSK4TBarPosition = PList.Value;
                        this.TheSwitcherPaneData.OutSimInpData.DSK4TBarSpeed = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK4TBarBarrier = -1.0;
                        this.TheSwitcherPaneData.OutSimInpData.DSK4TBarSmooth = 0.0;
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSmoothnessByIndex(4, -1.0);
                        this.TheSwitcherPaneData.OutSimInpData.SetDSKAnimPosSpeedByIndex(4, 1000.0);
                    })();
                    CheckIfCSManHandlingTBar(PList.Value);
                }
                else if (PList.Key.Equals(this.TheSwitcherPaneData.FTB_DSK_ShortCutName))
                {
                    // FTB sets only position and speed, with no barrier, smooth or animation
                    // values.
                    new Action(() =>
                    {
                        this.TheSwitcherPaneData.OutSimInpData.FTBTBarPosition = PList.Value;
                        this.TheSwitcherPaneData.OutSimInpData.FTBTBarSpeed = 0.0;
                    })();
                    CheckIfCSManHandlingTBar(PList.Value);
                }
            }

            SwitcherOutXmlMsg.FinishChanges();
        }

        /// <summary>
        /// Handles the value, goto_top and goto_bottom shortcuts that InitializeShortCuts attached.
        /// The work runs inside Framework.UI.NetUtilities.InvokeIfNecessary, with e.ShortcutName
        /// and e.Value passed in as arguments. Value is unboxed with (Double), so a Value that is
        /// not a boxed double throws InvalidCastException. Unlike SetTBar, this handler neither
        /// checks bFinishedLoading nor calls CheckIfCSManHandlingTBar.
        /// </summary>
        private void OnShortcutTBarValueChanged(object sender, ShortcutEventArgs e)
        {
            Framework.UI.NetUtilities.InvokeIfNecessary(delegate (String ShortcutName, Object Value)
            {
                // A null, empty or whitespace name does nothing at all: no change set is opened
                // and no save is scheduled.
                if (Components.UI.Controls.ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(ShortcutName))
                {
                    SwitcherOutXmlMsg.BeginChanges();

                    SimulatedInputData inpData_ = null;
                    Boolean changed = false;

                    // Every branch writes to the outgoing data only; incoming data is never read
                    // here.
                    inpData_ = this.TheSwitcherPaneData.OutSimInpData;

                    if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_background_value"))
                    {
                        // In Dsk mode a value of exactly 1.0 is not stored as the background
                        // position, though speed, barrier and smooth are still written. For
                        // example, Dsk mode with 1.0 leaves the position as it was, while Dsk mode
                        // with 0.4 stores 0.4.
                        if (SwitcherPaneMode != SwitcherConfigurationMode.Dsk || (Double)Value != 1.0)
                        {
                            inpData_.BKGDTBarPositionDbl = (Double)Value;
                        }

                        inpData_.BKGDTBarSpeedDbl = 0.0;
                        changed = true;
                        // LiveSet mode writes smooth as "2,2,2,2" and every other mode writes
                        // "0.0". Barrier is "-1" in both.
                        if (SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                        {
                            inpData_.BKGDTBarBarrierStr = "-1";//Should be static from bootstrap file
                            inpData_.BKGDTBarSmoothStr = "2,2,2,2";//Should be static from bootstrap file
                        }
                        else
                        {
                            inpData_.BKGDTBarSmoothStr = "0.0";//Should be static from bootstrap file
                            inpData_.BKGDTBarBarrierStr = "-1";//Should be static from bootstrap file
                        }

                        // The bottom check runs only while drag mode is off, so mid-drag values do
                        // not reach CheckIfBKGDTBarAtBottom.
                        if (!(this.TheSwitcherPaneData.bDragModeEnabled))
                        {
                            this.CheckIfBKGDTBarAtBottom((Double)Value);
                        }
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk1_value") && inpData_.DSK1TBarPosition != (Double)Value)
                    {
                        inpData_.DSK1TBarPosition = (Double)Value;
                        inpData_.DSK1TBarSpeed = 0.0;
                        inpData_.DSK1TBarBarrier = -1.0;
                        inpData_.DSK1TBarSmooth = 0.0;

                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk2_value") && inpData_.DSK2TBarPosition != (Double)Value)
                    {
                        inpData_.DSK2TBarPosition = (Double)Value;
                        inpData_.DSK2TBarSpeed = 0.0;
                        inpData_.DSK2TBarBarrier = -1.0;
                        inpData_.DSK2TBarSmooth = 0.0;

                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk3_value") && inpData_.DSK3TBarPosition != (Double)Value)
                    {
                        inpData_.DSK3TBarPosition = (Double)Value;
                        inpData_.DSK3TBarSpeed = 0.0;
                        inpData_.DSK3TBarBarrier = -1.0;
                        inpData_.DSK3TBarSmooth = 0.0;

                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk4_value") && inpData_.DSK4TBarPosition != (Double)Value)
                    {
                        inpData_.DSK4TBarPosition = (Double)Value;
                        inpData_.DSK4TBarSpeed = 0.0;
                        inpData_.DSK4TBarBarrier = -1.0;
                        inpData_.DSK4TBarSmooth = 0.0;

                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_ftb_value") && inpData_.FTBTBarPosition != (Double)Value)
                    {
                        inpData_.FTBTBarPosition = (Double)Value;
                        inpData_.FTBTBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_goto_top") && inpData_.BKGDTBarPositionDbl != 0.0)
                    {
                        inpData_.BKGDTBarPositionDbl = 0;
                        inpData_.BKGDTBarSpeedDbl = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk1_goto_top") && inpData_.DSK1TBarPosition != 0.0)
                    {
                        inpData_.DSK1TBarPosition = 0;
                        inpData_.DSK1TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk2_goto_top") && inpData_.DSK2TBarPosition != 0.0)
                    {
                        inpData_.DSK2TBarPosition = 0;
                        inpData_.DSK2TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk3_goto_top") && inpData_.DSK3TBarPosition != 0.0)
                    {
                        inpData_.DSK3TBarPosition = 0;
                        inpData_.DSK3TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk4_goto_top") && inpData_.DSK4TBarPosition != 0.0)
                    {
                        inpData_.DSK4TBarPosition = 0;
                        inpData_.DSK4TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_ftb_goto_top") && inpData_.FTBTBarPosition != 0.0)
                    {
                        inpData_.FTBTBarPosition = 0;
                        inpData_.FTBTBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk1_goto_bottom") && inpData_.DSK1TBarPosition != 1.0)
                    {
                        inpData_.DSK1TBarPosition = 1.0;
                        inpData_.DSK1TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk2_goto_bottom") && inpData_.DSK2TBarPosition != 1.0)
                    {
                        inpData_.DSK2TBarPosition = 1.0;
                        inpData_.DSK2TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk3_goto_bottom") && inpData_.DSK3TBarPosition != 1.0)
                    {
                        inpData_.DSK3TBarPosition = 1.0;
                        inpData_.DSK3TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_dsk4_goto_bottom") && inpData_.DSK4TBarPosition != 1.0)
                    {
                        inpData_.DSK4TBarPosition = 1.0;
                        inpData_.DSK4TBarSpeed = 0.0;
                        changed = true;
                    }
                    else if (ShortcutName.Equals(this.TheSwitcherPaneData.SwitcherName + "_ftb_goto_bottom") && inpData_.FTBTBarPosition != 1.0)
                    {
                        inpData_.FTBTBarPosition = 1.0;
                        inpData_.FTBTBarSpeed = 0.0;
                        changed = true;
                    }

                    // The change set is closed and a preset save is scheduled for every non-empty
                    // name, even when no branch matched.
                    SwitcherOutXmlMsg.FinishChanges();

                    this.DeferSaveToPreset();
                }
            }, e.ShortcutName, e.Value);
        }

        /// <summary>
        /// Keeps bDragModeEnabled in step with the bar position, but only after loading has
        /// finished. Any value other than exactly 0.0 or 1.0 counts as the middle, including values
        /// outside that range and NaN. Starting with drag mode off, 0.3 turns it on and schedules
        /// the deferred check, and a later 1.0 turns it off without scheduling anything. Repeated
        /// middle values such as 0.3 and then 0.6 change nothing and schedule nothing new.
        /// </summary>
        private void CheckIfCSManHandlingTBar(double dTBarValue)
        {
            if (Components.UI.Switcher.Switcher.bFinishedLoading)
            {
                bool isTBarMiddle = ((dTBarValue != 0.0) && (dTBarValue != 1.0));
                if (TheSwitcherPaneData.bDragModeEnabled != isTBarMiddle)
                {
                    TheSwitcherPaneData.bDragModeEnabled = isTBarMiddle;
                    if (isTBarMiddle == true)
                    {
                        DeferCheckIfCSKBManHandlingTBarDone();
                    }
                }
            }
        }

        /// <summary>
        /// Schedules work on the shared _deferCheckingDragModeEnabled object with a 75 ms delay.
        /// What runs then is whatever that object was set up with.
        /// </summary>
        private void DeferCheckIfCSKBManHandlingTBarDone()
        {
            _deferCheckingDragModeEnabled.Defer(TimeSpan.FromMilliseconds(75));
        }

        #endregion //Members
    }
}
