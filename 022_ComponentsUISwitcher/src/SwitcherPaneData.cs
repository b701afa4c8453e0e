/*
 * Holds the state of one switcher pane as a bag of properties and fields that the switcher code
 * reads and writes. It covers simulated input data, source and DSK assignments, shortcut names,
 * row models, preset and composition state, and mode flags. It has no behavior of its own. Apart
 * from the constants and the ViewType enum, every member is a plain auto-property or field, except
 * MaxNumRows and StartedSaveOnVirtualIndex, which wrap private fields starting at -1.
 */
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Events;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using Components.UI.Controls;
using Components.UI.LiveSetControls;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls.Interfaces;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Switcher Pane data
    /// </summary>
    public class SwitcherPaneData
    {
        internal SimulatedInputData IncSimInpData { get; set; }
        public SimulatedInputData OutSimInpData { get; set; }
        internal SimulatedInputData MEFollow { get; set; }

        internal SwitcherConfigurationMode AllowedConfigurationModes { get; set; }

        internal eSwitcherPaneType SwitcherPaneType { get; set; }

        public eLayerPrefix SwitcherName { get; set; }

        public SwitcherConfigurationMode SwitcherPaneMode { get; set; }

        internal bool ConnectedToSwitcherView { get; set; }
        public int SourcesCount
        {
            get;
            set;
        }

        internal int ActualSourcesCount
        {
            get;
            set;
        }

        /// <summary>
        /// Name suffixes for the FTB, reverse-auto and live-set zoom shortcuts. Being internal
        /// const, their values are fixed at compile time and shared across the assembly.
        /// </summary>
        internal const string FTBSuffix = "_ftb";
        internal const string FTBAutoSuffix = "_ftb_auto";
        internal const string FTBTakeSuffix = "_ftb_take";
        internal const string ReverseAutoSuffix = "_reversed_auto";
        internal const string LIVESET_ZOOM_DURATION_Suffix = "_set_zoom_duration";

        internal Dictionary<int, List<Switcher.SwitBtnPage>> SwitBtnRowsActivePage { get; set; }

        internal int iBkgdIndex { get; set; }
        internal int iFTBIndex { get; set; }

        public int iSimulatedInputNumber { get; set; }

        public string BKGD_DSK_ShortCutName;

        internal String FTBShortcut { get; set; }
        internal String FTBAuto { get; set; }
        internal String FTBTake { get; set; }
        internal String FTBAutoReverse { get; set; }
        internal String LIVESET_ZOOM_DURATION { get; set; }

        internal eAllSwitcherSources eSourceA { get; set; }
        internal eAllSwitcherSources eSourceB { get; set; }
        internal eAllSwitcherSources eSourceC { get; set; }
        internal eAllSwitcherSources eSourceD { get; set; }

        internal eAllSwitcherSources eDSK1Source { get; set; }
        internal eAllSwitcherSources eDSK2Source { get; set; }
        internal eAllSwitcherSources eDSK3Source { get; set; }
        internal eAllSwitcherSources eDSK4Source { get; set; }

        internal eDSK eDSK_BGKD { get; set; }
        internal eDSK eDSK_DSK1 { get; set; }
        internal eDSK eDSK_DSK2 { get; set; }
        internal eDSK eDSK_DSK3 { get; set; }
        internal eDSK eDSK_DSK4 { get; set; }
        internal eDSK eDSK_FTB { get; set; }

        internal string DSK1_DSK_ShortCutName;
        internal string DSK2_DSK_ShortCutName;
        internal string DSK3_DSK_ShortCutName;
        internal string DSK4_DSK_ShortCutName;
        internal string FTB_DSK_ShortCutName;

        /// <summary>
        /// None of the collection properties is initialised here. LiveSet, DSKs, RowModels,
        /// SelectedDelegates, CompDataItems and SwitBtnRowsActivePage stay null until a caller
        /// assigns them.
        /// </summary>
        internal List<LiveSetModel> LiveSet { get; set; }

        public List<DskModel> DSKs { get; set; }

        public EffectMixTogglerModel FXMIXModel { get; set; }

        /// <summary>
        /// Because Switcher is the first member, a new instance reports CurrentViewType as Switcher
        /// until it is set.
        /// </summary>
        public enum ViewType {Switcher, Simple, HLC100 }

        internal List<RowOptionsModel> RowModels { get; set; }

        internal int RockerPresetIndex { get; set; }

        internal String RockerEffectName { get; set; }

        public Boolean IsExpressMode { get; set; }

        internal Boolean IsHCL100 { get; set; }
        internal Boolean IsNX1440 { get; set; }

        internal SwitcherRow SwitcherRowA { get; set; }
        internal SwitcherRow SwitcherRowB { get; set; }
        internal SwitcherRow SwitcherRowC { get; set; }
        internal SwitcherRow SwitcherRowD { get; set; }

        internal string PresetFileName { get; set; }

        internal Boolean IsLoadingPreset { get; set; }
        internal Boolean IsModeChanging { get; set; }
        internal Boolean IsImportingPreset { get; set; }
        internal Boolean IsExportingPreset { get; set; }
        internal Boolean IsUndoPreset { get; set; }

        /// <summary>
        /// Starts at -1 rather than 0, so an unset MaxNumRows can be told apart from a row count of
        /// zero.
        /// </summary>
        private int m_NumRows = -1;
        /// <summary>
        /// A plain field, not a property, that also starts at -1 before any value is assigned.
        /// </summary>
        internal int PrevizSentFrom = -1;

        internal int MaxNumRows
        {
            get { return m_NumRows; }
            set { m_NumRows = value; }
        }

        /// <summary>
        /// Nullable, so it has three states: null before anything is recorded, then true or false.
        /// </summary>
        internal Boolean? bBKGDTBarPosChanged { get; set; }

        internal List<String> SelectedDelegates { get; set; }


        /// <summary>
        /// Backing field for StartedSaveOnVirtualIndex; -1 until an index is stored.
        /// </summary>
        private int m_StartedSaveOnVirtualIndex = -1;

        internal int StartedSaveOnVirtualIndex
        {
            get { return m_StartedSaveOnVirtualIndex; }
            set { m_StartedSaveOnVirtualIndex = value; }
        }


        internal Boolean PreviewAutoMode { get; set; }

        internal String PresetNametag { get; set; }
        internal String PresetDockPresetNames { get; set; }

        /// <summary>
        /// Takes a Boolean and returns an XElement. It is null until assigned, and invoking it
        /// while null throws a NullReferenceException.
        /// </summary>
        internal Func<Boolean, XElement> SaveUIExtraInfo { get; set; }

        internal String SessionPath { get; set; }

        public ObservableCollection<CompDataItem> CompDataItems { get; set; }

        internal CompositionEventArgs.CompositionAction CompActStatus { get; set; }

        internal Compositions Composition { get; set; }

        /// <summary>
        /// Volatile, so a write on one thread is seen by reads on other threads without stale
        /// caching. It does not make a read followed by a write atomic.
        /// </summary>
        internal volatile bool bLoadingLiveSetFromPreset;

        public XElement SaveCurrentPresetStateWithNames { get; set; }

        public XElement SaveCurrentPresetState { get; set; }

        public Boolean IsPresetPasting { get; set; }
        public Boolean IsPreVizPasting { get; set; }

        public Controls.Pair<Column, Column> SourceASourceB { get; set; }
        /// <summary>
        /// Volatile for the same cross-thread visibility as bLoadingLiveSetFromPreset; it gives no
        /// atomicity either.
        /// </summary>
        internal volatile bool bDragModeEnabled;
        public bool bIs460AndAbove { get; set; }
        /// <summary>
        /// Generic Position_Value holding double values; it is null until assigned, like the other
        /// reference-typed properties here.
        /// </summary>
        public Position_Value<double> CompSpeed { get; set; }

        public SwitcherPaneData.ViewType CurrentViewType { get; set; }
    }
}
