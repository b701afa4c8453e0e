/*
 * Holds the non-serialized state of one switcher simulated input (Main, a look-ahead preview,
 * Previz, WebFollow, DDR or a virtual input) and turns it into XML for outgoing messages. The
 * constructor classifies the input from its Column, where null means Main. It then builds the
 * DataChangeToESIDC table that maps dotted XML paths to change kinds, runs the matching Setup
 * routine and, for outgoing Main, ME or Previz inputs, hooks the delegate shortcuts. GetChanges
 * returns either the full simulated_input element or only its changed part, moving overlay
 * children under switcher_overlays when Main is given a head element name. A shared static timer,
 * created by PostIncSetup and restarted by CheckTBarsDirection, later marks T-bars resting between
 * 0 and 1 as held in the middle.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Shortcuts;
using Components.UI.Switcher.SimulatedInputNS;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Provides an internal state of a switcher simulated input (including previews).
    /// Used in Manual Panel mode.
    /// This class is a "Partial Class", this file contains code and data which is not serialized.
    /// </summary>
    public partial class SimulatedInputData
    {
        /// <summary>
        /// Cached full simulated_input element; for DDR and WEB_FOLLOW inputs GetChanges rebuilds
        /// it from DynSimInp on every Full request.
        /// </summary>
        XElement _simInpFullXml;
        /// <summary>
        /// Element holding only what changed; GetChanges returns it, or a reshaped copy of it, for
        /// PartialFull and Incremental requests.
        /// </summary>
        XElement _simInpChangedXml;
        SimulatedInputData _lookAheadPreview;
        /// <summary>
        /// Set once in the constructor to the simulated_input tag name.
        /// </summary>
        readonly string _defXml;
        SwitcherConfigurationMode _switcherPaneMode;
        SwitcherViewModel _switcherModel;
        ISimulatedInput dynSimInp;
        const double max_rotation = 1440;
        const double min_rotation = -1440;
        /// <summary>
        /// True for Previews columns other than PREVIZ and WEB_FOLLOW; such inputs are set up by
        /// SetupOtherSimInps rather than initialised to defaults.
        /// </summary>
        bool bIsLookAheadPreview;
        bool bIsDDR;
        /// <summary>
        /// Number of downstream keyers this input has; it sizes the overlay#N keys built in the
        /// constructor and gates the DSK3 and DSK4 checks in the T-bar timer.
        /// </summary>
        public int iDSKCount;
        public int iBkgdIndex;
        /// <summary>
        /// Set to iDSKCount + 1, so with two DSKs the fade-to-black index is 3.
        /// </summary>
        public int iFtbIndex;
        /// <summary>
        /// Shared by every instance; it is null until PostIncSetup creates it.
        /// </summary>
        static System.Timers.Timer TBarChangingTimer;
        bool BkgdDelegated;
        bool Dsk1Delegated;
        bool Dsk2Delegated;
        bool Dsk3Delegated;
        bool Dsk4Delegated;

        public event EventHandler<SimulatedInputDataChangedEventArgs> SimulatedInputDataChanged;
        private void OnSimulatedInputDataChanged(SimulatedInputDataChangedEventArgs e)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null reference.
            EventHandler<SimulatedInputDataChangedEventArgs> handler = SimulatedInputDataChanged;
            if (handler != null)
                handler(this, e);
        }
        #region Switcher Pane Mode
        /// <summary>
        /// Raised when SwitcherPaneMode is set.
        /// </summary>
        public event EventHandler<SwitcherPaneModeChangedEventArgs> SwitcherPaneModeChanged;
        private void OnSwitcherPaneModeChanged(SwitcherPaneModeChangedEventArgs e)
        {
            EventHandler<SwitcherPaneModeChangedEventArgs> handler = SwitcherPaneModeChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The setter raises SwitcherPaneModeChanged on every assignment, even when the new value
        /// equals the old one.
        /// </summary>
        public SwitcherConfigurationMode SwitcherPaneMode
        {
            get
            {
                return _switcherPaneMode;
            }
            set
            {
                _switcherPaneMode = value;
                OnSwitcherPaneModeChanged(new SwitcherPaneModeChangedEventArgs(_switcherPaneMode));
            }
        }
        #endregion Switcher Pane Mode
        public XElement SimInpFullXml
        {
            get
            {
                return _simInpFullXml;
            }
        }

        public XElement SimInpChangedXml
        {
            get
            {
                return _simInpChangedXml;
            }
        }

        /// <summary>
        /// for simulated_input tags from the controller, this
        /// indicates the type of simulated input this is
        /// </summary>
        public eSimInpDataType SimInpDataType { get; set; }

        /// <summary>
        /// The T-bar timer reads T-bar positions from the Twin of each outgoing instance, not from
        /// the outgoing instance itself.
        /// </summary>
        public SimulatedInputData Twin { get; set; }

        public SimulatedInputData LookAheadPreview
        {
            get
            {
                return _lookAheadPreview;
            }
            set
            {
                _lookAheadPreview = value;
            }
        }

        /// <summary>
        /// Stays null for Main, because the constructor only sets it when a column is passed.
        /// </summary>
        public Column TheeColumn { get; private set; }

        internal ISimulatedInput DynSimInp
        {
            get
            {
                return dynSimInp;
            }
            set
            {
                dynSimInp = value;
            }
        }

        #region TBar
        /// <summary>
        /// One direction entry per T-bar (BKGD, DSK1 to DSK4, FTB), each starting AT_TOP; it stays
        /// empty until SwitModel is assigned, so the timer check finds nothing to mark before that.
        /// </summary>
        public Dictionary<eDSK, Position_Value<TBarDirection>> TBarDirections = new Dictionary<eDSK, Position_Value<TBarDirection>>();

        public SwitcherViewModel SwitModel
        {
            get
            {
                return _switcherModel;
            }
            // Assign this only once per instance: a second assignment re-adds the same keys and
            // Dictionary.Add throws ArgumentException. The six eDSK_ values from the pane data
            // must also differ from each other for the same reason.
            internal set
            {
                _switcherModel = value;
                TBarDirections.Add(_switcherModel.TheSwitcherPaneData.eDSK_BGKD, new Position_Value<TBarDirection>(TBarDirection.AT_TOP));
                TBarDirections.Add(_switcherModel.TheSwitcherPaneData.eDSK_DSK1, new Position_Value<TBarDirection>(TBarDirection.AT_TOP));
                TBarDirections.Add(_switcherModel.TheSwitcherPaneData.eDSK_DSK2, new Position_Value<TBarDirection>(TBarDirection.AT_TOP));
                TBarDirections.Add(_switcherModel.TheSwitcherPaneData.eDSK_DSK3, new Position_Value<TBarDirection>(TBarDirection.AT_TOP));
                TBarDirections.Add(_switcherModel.TheSwitcherPaneData.eDSK_DSK4, new Position_Value<TBarDirection>(TBarDirection.AT_TOP));
                TBarDirections.Add(_switcherModel.TheSwitcherPaneData.eDSK_FTB, new Position_Value<TBarDirection>(TBarDirection.AT_TOP));
            }
        }

        /// <summary>
        /// Restarts the timer that checks whether any T-Bar is held in the middle.
        /// </summary>
        public static void CheckTBarsDirection()
        {
            try
            {
                TBarChangingTimer.Stop();
                TBarChangingTimer.Start();
            }
            catch
            {
                // The catch swallows any exception, including the one thrown when PostIncSetup has
                // not yet created the timer; the null check keeps Stop from being called on a
                // missing timer.
                if (TBarChangingTimer != null)
                {
                    TBarChangingTimer.Stop();
                }
            }
        }
        #endregion TBar

        #region Getting the change to the simulated input STB gets back
        /// <summary>
        /// Both concurrent dictionaries are keyed by the same eSimInpDataChanged values that
        /// DataChangeToESIDC maps XML paths to.
        /// </summary>
        ConcurrentDictionary<eSimInpDataChanged, IValueWrapper>
            DataChanged = new ConcurrentDictionary<eSimInpDataChanged, IValueWrapper>();
        ConcurrentDictionary<eSimInpDataChanged, IValueWrapper>
            PreviousData = new ConcurrentDictionary<eSimInpDataChanged, IValueWrapper>();
        /// <summary>
        /// Maps a dotted element path such as "simulated_input.overlay#0.source" to its change
        /// kind. Several paths share one value, for example every position field of overlay#0 maps
        /// to Dsk1Positioning.
        /// </summary>
        Dictionary<string, eSimInpDataChanged> DataChangeToESIDC = new Dictionary<string, eSimInpDataChanged>();

        System.Text.StringBuilder xmlChged = new System.Text.StringBuilder(70);
        ProcessSourceChanges.xml_direction XMLDirection = ProcessSourceChanges.xml_direction.Outgoing;

        /// <summary>
        /// Keeps its -1 start value for Main; a column input overwrites it with the column's
        /// ColumnIndex.
        /// </summary>
        int? iSwitcherColumnIndex = -1;
        public int? SimulatedInputColumnIndex
        {
            get { return iSwitcherColumnIndex; }
            set { iSwitcherColumnIndex = value; }
        }

        public int? SwitcherInputNumber
        {
            get;
            set;
        }
        public string SimulatedInputNumStr
        {
            get;
            set;
        }

        #endregion Getting the change to the simulated input STB gets back
        #region Type and VirtualIndex of the Simulated Input
        /// <summary>
        /// Returns the type of simulated input
        /// </summary>
        public SimulatedInputType SimInpType { get; private set; }
        /// <summary>
        /// The virtual input index. -1 if this isn't a virtual input.
        /// Will be 0 if this is a ME.
        /// </summary>
        public int? VirtualIndex { get; set; }
        #endregion Type and VirtualIndex of the Simulated Input

        Components.UI.Shortcuts.Shortcuts shortCuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
        string PrefixName = string.Empty;
        #region Constructor, Setup and DelegateSelectChangedShortcutData
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="col">
        /// The switcher column for which we're gathering the simulated input data.
        /// Can be null, meaning to get Main
        /// </param>
        /// <param name="dir">the direction: incoming or outgoing</param>
        public SimulatedInputData(Column col, ProcessSourceChanges.xml_direction dir)
        {
            // Classification order matters: a Previews column counts as a look-ahead preview only
            // when its DefaultName is neither PREVIZ nor WEB_FOLLOW. Those two names win over the
            // column type, and DDR is tested only after all three.
            _defXml = "simulated_input";

            if (col != null)
            {
                TheeColumn = col;
                iSwitcherColumnIndex = col.ColumnIndex;
                // Value throws InvalidOperationException when the column has no switcher input
                // number.
                SwitcherInputNumber = col.SwitcherInputNumber.Value;
                // col.Id must be the exact name of an eSimInpDataType member, or Enum.Parse throws
                // ArgumentException.
                SimInpDataType = (eSimInpDataType)Enum.Parse(typeof(eSimInpDataType), col.Id);
            }
            else
            {
                // A null column means Main, which has virtual index 0 and no TheeColumn.
                SimInpType = SimulatedInputType.Main;
                bIsMain = true;
                VirtualIndex = 0;
                SimInpDataType = eSimInpDataType.Main;
            }

            XMLDirection = dir;

            if (col != null)
            {
                if (col.Type == ColumnType.Previews &&
                    col.DefaultName != "PREVIZ" && col.DefaultName != "WEB_FOLLOW")
                {
                    SimInpType = SimulatedInputType.Preview;

                    // If this is from a LookAhead preview, don't init it to default
                    bIsLookAheadPreview = true;
                }
                else if (col.DefaultName == "PREVIZ")
                {
                    SimInpType = SimulatedInputType.Previz;
                }
                else if (col.DefaultName == "WEB_FOLLOW")
                {
                    SimInpType = SimulatedInputType.WebFollow;
                }
                //LSD19355 Time to handle DDR (Design Decision 033)
                else if (col.Type == ColumnType.DDR)
                {
                    SimInpType = SimulatedInputType.DDR;
                    bIsDDR = true;
                }
            }

            // Main exposes two sources, main_source and preview_source, mapped to the A and B
            // change kinds; every other input has four sources, source_a to source_d.
            if (bIsMain)
            {
                DataChangeToESIDC.Add("simulated_input.main_source", eSimInpDataChanged.SourceASource);
                DataChangeToESIDC.Add("simulated_input.preview_source", eSimInpDataChanged.SourceBSource);
            }
            else
            {
                DataChangeToESIDC.Add("simulated_input.source_a.source", eSimInpDataChanged.SourceASource);
                DataChangeToESIDC.Add("simulated_input.source_b.source", eSimInpDataChanged.SourceBSource);
                DataChangeToESIDC.Add("simulated_input.source_c.source", eSimInpDataChanged.SourceCSource);
                DataChangeToESIDC.Add("simulated_input.source_d.source", eSimInpDataChanged.SourceDSource);
            }

            DataChangeToESIDC.Add("simulated_input.effect", eSimInpDataChanged.BkgdEffect);
            DataChangeToESIDC.Add("simulated_input.tbar.position", eSimInpDataChanged.BkgdTBarPos);
            DataChangeToESIDC.Add("simulated_input.tbar.speed", eSimInpDataChanged.BkgdTBarSpd);

            // These lists are indexed by overlay number, so overlay#0 uses the DSK1 entries. The
            // two T-bar lists carry an extra last entry for fade to black.
            List<eSimInpDataChanged> tempSimInpDatas = new List<eSimInpDataChanged>()
            {
                eSimInpDataChanged.Dsk1Source, eSimInpDataChanged.Dsk2Source, eSimInpDataChanged.Dsk3Source,
                 eSimInpDataChanged.Dsk4Source
            };

            List<eSimInpDataChanged> tempSimInpDataEffects = new List<eSimInpDataChanged>()
            {
                eSimInpDataChanged.Dsk1Effect, eSimInpDataChanged.Dsk2Effect, eSimInpDataChanged.Dsk3Effect, eSimInpDataChanged.Dsk4Effect
            };
            List<eSimInpDataChanged> tempSimInpDatasTbarPos = new List<eSimInpDataChanged>()
            {
                eSimInpDataChanged.Dsk1TBarPos, eSimInpDataChanged.Dsk2TBarPos, eSimInpDataChanged.Dsk3TBarPos, eSimInpDataChanged.Dsk4TBarPos,
                eSimInpDataChanged.FtbTBarPos
            };
            List<eSimInpDataChanged> tempSimInpDatasTbarSpd = new List<eSimInpDataChanged>()
            {
                eSimInpDataChanged.Dsk1TBarSpd, eSimInpDataChanged.Dsk2TBarSpd, eSimInpDataChanged.Dsk3TBarSpd,
                eSimInpDataChanged.Dsk4TBarSpd, eSimInpDataChanged.FtbTBarSpd
            };

            List<eSimInpDataChanged> tempPositionOffsetX =
                new List<eSimInpDataChanged>() { eSimInpDataChanged.Dsk1Positioning, eSimInpDataChanged.Dsk2Positioning, eSimInpDataChanged.Dsk3Positioning, eSimInpDataChanged.Dsk4Positioning };

            List<eSimInpDataChanged> tempPositionTrackFrom =
               new List<eSimInpDataChanged>() { eSimInpDataChanged.Dsk1PositioningTrackFrom, eSimInpDataChanged.Dsk2PositioningTrackFrom, eSimInpDataChanged.Dsk3PositioningTrackFrom, eSimInpDataChanged.Dsk4PositioningTrackFrom };


            List<eSimInpDataChanged> tempLayerPriority =
               new List<eSimInpDataChanged>() { eSimInpDataChanged.Dsk1PositioningLayerPriority, eSimInpDataChanged.Dsk2PositioningLayerPriority, eSimInpDataChanged.Dsk3PositioningLayerPriority, eSimInpDataChanged.Dsk4PositioningLayerPriority };

            List<eSimInpDataChanged> tempBorders =
              new List<eSimInpDataChanged>() { eSimInpDataChanged.Dsk1PositioningBorder, eSimInpDataChanged.Dsk2PositioningBorder, eSimInpDataChanged.Dsk3PositioningBorder, eSimInpDataChanged.Dsk4PositioningBorder };






            // The || short-circuits for Main, so col.DefaultName is only read when a column
            // exists. Main and the PREVIEW column use the main DSK count; all other inputs use the
            // ME count.
            this.iDSKCount = bIsMain || (col.DefaultName == "PREVIEW") ? Switcher.iMain_num_dsks : Switcher.iME_num_dsks;
            this.iFtbIndex = iDSKCount + 1;

            // Range(0, iDSKCount + 1) yields 0 to iDSKCount. With iDSKCount = 2, overlays #0 and
            // #1 get full DSK1 and DSK2 keys, and overlay#2 gets only tbar keys mapped through
            // Last() to FtbTBarPos and FtbTBarSpd. iDSKCount must not exceed 4, or ElementAt runs
            // past the four-entry DSK lists.
            foreach (int i in Enumerable.Range(0, iDSKCount + 1))
            {
                if (i != iDSKCount)
                {
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.source", i), tempSimInpDatas.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.effect", i), tempSimInpDataEffects.ElementAt(i));

                    // offset, scale, rotation, crop and crop-smooth fields all map to one
                    // Positioning kind per overlay; only layer_priority, track_from and
                    // border_name get kinds of their own.
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.offset_x", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.offset_y", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.scale_x", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.scale_y", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.rotation_x", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.rotation_y", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.rotation_z", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.layer_priority", i), tempLayerPriority.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.track_from", i), tempPositionTrackFrom.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.crop_left", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.crop_right", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.crop_top", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.crop_bottom", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.border_name", i), tempBorders.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.crop_smooth_horizontal", i), tempPositionOffsetX.ElementAt(i));
                    DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.position.crop_smooth_vertical", i), tempPositionOffsetX.ElementAt(i));
                }

                // The index equal to iDSKCount is the fade-to-black overlay, so it takes the last
                // entry of the T-bar lists instead of a DSK entry.
                DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.tbar.position", i), i != iDSKCount ? tempSimInpDatasTbarPos.ElementAt(i) : tempSimInpDatasTbarPos.Last());
                DataChangeToESIDC.Add(string.Format("simulated_input.overlay#{0}.tbar.speed", i), i != iDSKCount ? tempSimInpDatasTbarSpd.ElementAt(i) : tempSimInpDatasTbarSpd.Last());
            }

            // Look-ahead previews and DDR take a separate setup path. Previz and WebFollow use the
            // ME setup with a computed virtual index, and Main uses its own. A column matching
            // none of these reaches DebuggerBreak.
            if (bIsLookAheadPreview || bIsDDR)
            {
                SetupOtherSimInps(col);
            }
            else
            {
                if (col != null && (col.DefaultName == "PREVIZ" || col.DefaultName == "WEB_FOLLOW"))
                {
                    VirtualIndex = -1; // default Previz and WebFollow VI to -1
                    if (col.DefaultName == "PREVIZ")
                    {
                        // Previz takes the slot after the last virtual input, so with three
                        // VirtualInput columns its index is 4; WebFollow keeps -1.
                        VirtualIndex = Switcher.TheColumnList.CountOfType(ColumnType.VirtualInput) + 1;
                    }
                    SetupMESimInp(col);
                }
                else if (bIsMain)
                {
                    SetupMainSimInp();
                }
                else if (col != null && col.Type == ColumnType.VirtualInput)
                {
                    VirtualIndex = col.Id.ExtractNumberAtEnd();
                    SetupMESimInp(col);
                }
                else
                    Switcher.DebuggerBreak();
            }


            // Main has no column, so it gets an empty module id string.
            SimulatedInputNumStr = col != null ? col.SwitcherModuleId : string.Empty;

            // The prefix names the shortcuts: Main attaches to "main_delegate" and
            // "main_delegate_flags". Previz always uses "previz", whatever its column Id, and
            // other inputs use their lowercased column Id.
            PrefixName = bIsMain ? "main" :
                (SimInpType == SimulatedInputType.Previz) ? "previz" :
                col.Id.ToLower();
            #region Shortcuts
            // Shortcuts are only hooked for outgoing data whose type is Main, ME or Previz;
            // incoming instances and preview, WebFollow and DDR types never receive
            // delegate-selection changes.
            if (this.XMLDirection == ProcessSourceChanges.xml_direction.Outgoing)
            {
                if (SimInpType == SimulatedInputType.Main || SimInpType == SimulatedInputType.ME ||
                    SimInpType == SimulatedInputType.Previz)
                {
                    shortCuts.AttachToShortcut(PrefixName + "_delegate", OnShortcutDelSelChanged);
                    shortCuts.AttachToShortcut(PrefixName + "_delegate_flags", OnShortcutDelSelChanged);
                }
            }
            #endregion Shortcuts
        }


        /// <summary>
        /// Perform setup before OutgoingMessages is called
        /// </summary>
        internal static void PostIncSetup()
        {
            // Each call creates a fresh timer and replaces the shared one. It must run before
            // CheckTBarsDirection, whose restart does nothing useful until a timer exists.
            TBarChangingTimer = new System.Timers.Timer();
            TBarChangingTimer.Enabled = false;
            // With AutoReset false, each Start produces exactly one Elapsed, which
            // System.Timers.Timer raises on a thread-pool thread.
            TBarChangingTimer.AutoReset = false;
            TBarChangingTimer.Interval = 200;
            TBarChangingTimer.Elapsed += (a, b) =>
            {
                // Walks every outgoing input's Twin and each of its T-bar entries, skipping keys
                // that have no entry in eDskToSVModel.
                Switcher.ListOfAllOutSimulatedInputData.Select(simInpData => simInpData.Twin)
                    .ForEach(
                        (simInpData) =>
                        {
                            simInpData.TBarDirections.ForEach(
                            (kv) =>
                            {
                                if (Switcher.eDskToSVModel.ContainsKey(kv.Key))
                                {
                                    eTBarType tbt = ProcessSourceChanges.dictEDSK2ETBARTYPE[kv.Key];
                                    switch (tbt)
                                    {
                                        case eTBarType.BKGD:
                                            // A T-bar counts as held in the middle when its
                                            // position is strictly between 0 and 1 and no auto
                                            // transition is running. For example, a BKGD T-bar at
                                            // 0.4 with no auto is marked HELD_IN_MIDDLE and the
                                            // page is refreshed.
                                            if (simInpData.BKGDTBarPositionDbl.Value != 0
                                                && simInpData.BKGDTBarPositionDbl.Value != 1 && !simInpData.IsBKGDAUTOing)
                                            {
                                                kv.Value.Value = TBarDirection.HELD_IN_MIDDLE;
                                                Switcher.UpdatePage();
                                                // This return only ends the callback for the current
                                                // T-bar entry; the remaining entries and inputs are
                                                // still checked.
                                                return;
                                            }
                                            break;
                                        case eTBarType.DSK1:
                                            if (simInpData.DSK1TBarPosition != 0
                                                && simInpData.DSK1TBarPosition != 1 && !simInpData.GetIfDskAutoingByIndex(1))
                                            {
                                                kv.Value.Value = TBarDirection.HELD_IN_MIDDLE;
                                                Switcher.UpdatePage();
                                                return;
                                            }
                                            break;
                                        case eTBarType.DSK2:
                                            if (simInpData.DSK2TBarPosition != 0
                                                && simInpData.DSK2TBarPosition != 1 && !simInpData.GetIfDskAutoingByIndex(2))
                                            {
                                                kv.Value.Value = TBarDirection.HELD_IN_MIDDLE;
                                                Switcher.UpdatePage();
                                                return;
                                            }
                                            break;
                                        case eTBarType.DSK3:
                                            // DSK3 is only checked when the input has more than
                                            // two DSKs, and DSK4 below only when it has more than
                                            // three.
                                            if (simInpData.iDSKCount > 2 && simInpData.DSK3TBarPosition != 0
                                                && simInpData.DSK3TBarPosition != 1 && !simInpData.GetIfDskAutoingByIndex(3))
                                            {
                                                kv.Value.Value = TBarDirection.HELD_IN_MIDDLE;
                                                Switcher.UpdatePage();
                                                return;
                                            }
                                            break;
                                        case eTBarType.DSK4:
                                            if (simInpData.iDSKCount > 3 && simInpData.DSK4TBarPosition != 0
                                                && simInpData.DSK4TBarPosition != 1 && !simInpData.GetIfDskAutoingByIndex(4))
                                            {
                                                kv.Value.Value = TBarDirection.HELD_IN_MIDDLE;
                                                Switcher.UpdatePage();
                                                return;
                                            }
                                            break;
                                        case eTBarType.FTB:
                                            // Fade to black has no auto check, so any position
                                            // strictly between 0 and 1 marks it held; unlike the
                                            // other cases, processing simply continues after the
                                            // refresh.
                                            if (simInpData.FTBTBarPosition != 0 && simInpData.FTBTBarPosition != 1)
                                            {
                                                kv.Value.Value = TBarDirection.HELD_IN_MIDDLE;
                                                Switcher.UpdatePage();

                                            }
                                            break;
                                    }
                                }
                            });
                        });
            };

        }



        /// <summary>
        /// Subscribes to the switcher's end of message processing.
        /// </summary>
        internal void Setup()
        {
            // Each call adds another subscription, so calling Setup twice makes
            // FinishedSourceChanges run twice per finished batch.
            Switcher.FinishedProcessingMsgs += FinishedSourceChanges;
        }
        #endregion Constructor, Setup and DelegateSelectChangedShortcutData
        #region Getting the modified Simulated Input Changed Xml
        /// <summary>
        /// Returns the whole simulated_input tag (for sending the file) or whatever
        /// has changed in this object (for an incremental change)
        /// </summary>
        public XElement GetChanges(XmlType xml, string HeadElementName = "")
        {
            // Only the Main input with a non-empty HeadElementName is reshaped: its overlay
            // children are moved under a switcher_overlays child of an element renamed to the head
            // name. All other inputs return their cached element as it is.
            switch (xml)
            {
                case XmlType.Full:

                    if (bIsMain && _simInpFullXml != null && !string.IsNullOrEmpty(HeadElementName))
                    {
                        var xeHead = new XElement(HeadElementName);

                        // The nodes already belong to _simInpFullXml, so XElement.Add attaches
                        // copies and the cached element keeps its attributes and children.
                        _simInpFullXml.Attributes().ForEach((xa) =>
                        {
                            xeHead.Add(xa);
                        });

                        // switcher_overlays is always added, even if there are no overlays, and it
                        // comes before the other copied children, which keep their original order.
                        xeHead.Add(new XElement("switcher_overlays"));

                        _simInpFullXml.Elements().ForEach((xe) =>
                        {
                            // Any switcher_overlays already in the source is skipped so the output
                            // holds only the freshly built one.
                            if (!xe.Name.LocalName.Equals("switcher_overlays"))
                            {
                                if (xe.Name.LocalName.Equals("overlay"))
                                {
                                    xeHead.Element("switcher_overlays").Add(xe);
                                }
                                else
                                {
                                    xeHead.Add(xe);
                                }
                            }
                        });

                        return xeHead;
                    }
                    else
                    {
                        if (bIsDDR)
                        {
                            // DDR and WEB_FOLLOW serialize DynSimInp on each request, so their
                            // full element always reflects the current dynamic object.
                            _simInpFullXml = ControlsHelper.ToXElement(DynSimInp);
                        }
                        else if (SimInpDataType == eSimInpDataType.WEB_FOLLOW)
                        {
                            _simInpFullXml = ControlsHelper.ToXElement(DynSimInp);
                        }
                        return _simInpFullXml;
                    }
                case XmlType.PartialFull:
                    if (bIsMain && !string.IsNullOrEmpty(HeadElementName))
                    {
                        XElement xeContent = null;

                        // An element with neither attributes nor children means nothing changed,
                        // and null is returned.
                        if (_simInpChangedXml.HasAttributes || _simInpChangedXml.HasElements)
                        {
                            if (_simInpChangedXml.Element("overlay") != null)
                            {
                                xeContent = new XElement(_simInpChangedXml);
                                // SetElementValue with a null value removes only the first overlay
                                // child, so the loop repeats until none remain in the copy.
                                while (xeContent.Element("overlay") != null)
                                {
                                    xeContent.SetElementValue("overlay", null);
                                }
                                xeContent.Add(new XElement("switcher_overlays"));
                                // Overlays are copied in reverse order: changes to overlay#0 and
                                // overlay#1 come out as overlay#1 then overlay#0 under
                                // switcher_overlays.
                                _simInpChangedXml.Elements("overlay").Reverse().ForEach((xeOverlay) =>
                                {
                                    xeContent.Element("switcher_overlays").Add(new XElement(xeOverlay));
                                });
                            }
                            else
                            {
                                xeContent = _simInpChangedXml;
                            }
                        }
                        else
                        {
                            return null;
                        }

                        // Renaming happens on a new copy, so _simInpChangedXml keeps its own name
                        // even when xeContent points at it.
                        return new XElement(xeContent) { Name = HeadElementName };
                    }
                    else
                    {
                        if (_simInpChangedXml == null || (!_simInpChangedXml.HasAttributes && !_simInpChangedXml.HasElements))
                        {
                            return null;
                        }

                        return _simInpChangedXml;
                    }
                case XmlType.Incremental:
                    // Unlike Full, switcher_overlays is created here only when the changes hold at
                    // least one overlay.
                    if (bIsMain && !string.IsNullOrEmpty(HeadElementName))
                    {
                        var xeHead = new XElement(HeadElementName);

                        _simInpChangedXml.Attributes().ForEach((xa) =>
                        {
                            xeHead.Add(xa);
                        });

                        _simInpChangedXml.Elements().ForEach((xe) =>
                        {
                            if (xe.Name.LocalName.Equals("overlay"))
                            {
                                if (xeHead.Element("switcher_overlays") == null)
                                {
                                    xeHead.Add(new XElement("switcher_overlays"));
                                }
                                xeHead.Element("switcher_overlays").Add(xe);
                            }
                            else
                            {
                                xeHead.Add(xe);
                            }
                        });

                        return xeHead;
                    }
                    else
                    {
                        // A non-Main change element is sent only when it differs from the default
                        // element and has at least one attribute or child; otherwise the method
                        // returns null.
                        if (_simInpChangedXml != null && !this.IsSimInpChangedXmlDefault())
                        {
                            if (_simInpChangedXml.HasAttributes || _simInpChangedXml.HasElements)
                            {
                                return _simInpChangedXml;
                            }
                        }
                    }
                    break;
            }
            return null;
        }
        /// <summary>
        /// This function will generate a default _simInpChangedXml
        /// and compare it to the current one. Returns true if the current
        /// one is the default one.
        /// </summary>
        private bool IsSimInpChangedXmlDefault()
        {
            // Builds the default element for DynSimInp and compares serialized text, so attribute
            // order and values must match exactly for the current element to count as default.
            var sim_full = SetDefaultSimInpChangedXml(DynSimInp);
            return _simInpChangedXml != null && sim_full != null &&
                _simInpChangedXml.ToString().FastEquals(sim_full.ToString());
        }
        #endregion Getting the modied Simulated Input Changed Xml
    }
}
