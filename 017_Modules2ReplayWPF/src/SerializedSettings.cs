/*
 * Holds the replay application's saved view and timecode preferences and moves them between memory
 * and a session configuration store. Each value is looked up by an attribute name and a section
 * name. The constructor sizes the per-input and per-output collections and fills them with
 * defaults. It then overwrites every value for which the store returns a non-empty string, and
 * Save writes each value back under the same name and section. Booleans travel as the strings
 * "true"/"false", numbers through ToString, and time spans as tick counts. The constructor also
 * publishes itself as the static Instance, and two properties notify listeners when they change.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Components.UI.ClipDisplayLib;
using Framework.UI.Video;
using Modules2.Replay.WPF;
using Framework.UI.Graphics;
using Modules2.ListMedia.WPF;
using Framework.Data;
using Framework.UI.Undoable;
using Framework.UI.Undoable.Private;
using Framework.Win32Utilities;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Framework.Display;
using Components.UI.MultiviewSettings.WPF;
using Framework.UI.Graphics.DisplayPickers;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Only TallyOutputs and AirPlayAutoPlay raise PropertyChanged; the auto-properties do not
    /// notify when set. The collections are ObservableCollections, so replacing an item through the
    /// indexer, as the constructor's load loops do, raises their own CollectionChanged events
    /// instead.
    /// </summary>
    public class SerializedSettings: ObservableObject
    {
        /// <summary>
        /// Backing store for TallyOutputs; the shown code writes it only inside that property's
        /// setter, so every change goes through the notification check.
        /// </summary>
        private bool m_TallyOutputs;
        /// <summary>
        /// One HUD flag per output, defaulting to true; item i is loaded from and saved to the
        /// "HUDVisible" attribute of section "MainOutputPreview"+i.
        /// </summary>
        public ObservableCollection<bool> OutHUDEnabled {
            get { return m_OutHUDEnabled; }
        }
        /// <summary>
        /// Per-output labels. The default is the empty string, and an empty stored label is skipped
        /// on load, so it stays empty.
        /// </summary>
        public ObservableCollection<string> OutPreviewName {
            get { return m_OutPreviewName; }
        }
        /// <summary>
        /// Per-input labels, read from and written to the "Label" attribute of section
        /// "InputPreview"+i.
        /// </summary>
        public ObservableCollection<string> InPreviewName {
            get { return m_InPreviewName; }
        }
        /// <summary>
        /// This and the four per-input flag collections below each hold num_inputs items. The load
        /// and save loops index all five by the count of InPreviewName, so none of them may hold
        /// fewer items than it.
        /// </summary>
        public ObservableCollection<bool> InPreview43SafeAreaVisible {
            get { return m_InPreview43SafeAreaVisible; }
        }
        public ObservableCollection<bool> InPreviewCenterCrossVisible {
            get { return m_InPreviewCenterCrossVisible; }
        }
        public ObservableCollection<bool> InPreviewVuMetersVisible {
            get { return m_InPreviewVuMetersVisible; }
        }
        public ObservableCollection<bool> InPreviewTitleSafeVisible {
            get { return m_InPreviewTitleSafeVisible; }
        }
        public ObservableCollection<bool> InPreviewCheckerBoardVisible {
            get { return m_InPreviewCheckerBoardVisible; }
        }
        /// <summary>
        /// The per-output flag collections hold num_outputs items and are indexed by the count of
        /// OutPreviewName in both loops.
        /// </summary>
        public ObservableCollection<bool> OutPreview43SafeAreaVisible {
            get { return m_OutPreview43SafeAreaVisible; }
        }
        public ObservableCollection<bool> OutPreviewCenterCrossVisible {
            get { return m_OutPreviewCenterCrossVisible; }
        }
        public ObservableCollection<bool> OutPreviewVuMetersVisible {
            get { return m_OutPreviewVuMetersVisible; }
        }
        public ObservableCollection<bool> OutPreviewTitleSafeVisible {
            get { return m_OutPreviewTitleSafeVisible; }
        }
        public ObservableCollection<bool> OutPreviewCheckerBoardVisible {
            get { return m_OutPreviewCheckerBoardVisible; }
        }
        /// <summary>
        /// The DSK flag collections are sized by num_outputs and indexed with the output index, so
        /// DSK preview i is stored next to output i. They are saved under their own "DSKPreview..."
        /// section prefixes.
        /// </summary>
        public ObservableCollection<bool> DSKPreview43SafeAreaVisible {
            get { return m_DSKPreview43SafeAreaVisible; }
        }
        public ObservableCollection<bool> DSKPreviewCenterCrossVisible {
            get { return m_DSKPreviewCenterCrossVisible; }
        }
        public ObservableCollection<bool> DSKPreviewVuMetersVisible {
            get { return m_DSKPreviewVuMetersVisible; }
        }
        public ObservableCollection<bool> DSKPreviewTitleSafeVisible {
            get { return m_DSKPreviewTitleSafeVisible; }
        }
        public ObservableCollection<bool> DSKPreviewCheckerBoardVisible {
            get { return m_DSKPreviewCheckerBoardVisible; }
        }
        /// <summary>
        /// One selected layout per multiview display, at most three. Entry i is stored in the
        /// "Layout" attribute of section "MultiviewConfig"+i.
        /// </summary>
        public ObservableCollection<int> MultiViewSelectedLayouts {
            get { return m_MultiViewSelectedLayouts; }
        }
        /// <summary>
        /// HUD switches for the multiview, stored in the unsuffixed "MultiviewConfig" section. Both
        /// default to true.
        /// </summary>
        public bool MV_InHUDsEnabled {
            get;
            set;
        }
        public bool MV_OutHUDsEnabled {
            get;
            set;
        }
        /// <summary>
        /// Layout indexes that default to 0. They are parsed with Convert.ToInt32, so a stored
        /// value that is not an integer throws FormatException out of the constructor.
        /// </summary>
        public int Input_WS_SelectedLayout {
            get;
            set;
        }
        public int Case_Display_SelectedLayout {
            get;
            set;
        }
        /// <summary>
        /// Timecode source index, defaulting to 0 and parsed with Convert.ToInt32 like the layout
        /// indexes.
        /// </summary>
        public int TimecodeConfig_SourceIdx {
            get;
            set;
        }
        public double TimecodeConfig_LTCOffset {
            get;
            set;
        }
        public bool TimecodeConfig_IsOffset {
            get;
            set;
        }
        public bool TimecodeConfig_HasStart {
            get;
            set;
        }
        public bool TimecodeConfig_HasEnd {
            get;
            set;
        }
        /// <summary>
        /// Start and end are saved as TimeSpan.Ticks, which are 100-nanosecond units. A start of
        /// one hour is saved as "36000000000" and rebuilt with new TimeSpan(long).
        /// </summary>
        public TimeSpan TimecodeConfig_StartTime {
            get;
            set;
        }
        public TimeSpan TimecodeConfig_EndTime {
            get;
            set;
        }
        /// <summary>
        /// AnglePreviewVisible, DualModeOn and IsTagsExpanded get no explicit default in the
        /// constructor, so they start false. AutoAdvanceTags is set to true before loading.
        /// </summary>
        public bool AnglePreviewVisible {
            get;
            set;
        }
        public bool AutoAdvanceTags {
            get;
            set;
        }
        public bool DualModeOn {
            get;
            set;
        }
        public bool IsTagsExpanded {
            get;
            set;
        }
        /// <summary>
        /// Refers to the most recently constructed object. A second construction replaces it.
        /// </summary>
        public static SerializedSettings Instance {
            get;
            private set;
        }
        /// <summary>
        /// Backing store for AirPlayAutoPlay; it starts false and changes only through the property
        /// setter.
        /// </summary>
        private bool m_AirPlayAutoPlay;

        /// <summary>
        /// Every collection is created at field initialisation, so all of them are non-null and
        /// empty before the constructor's default loops run.
        /// </summary>
        private ObservableCollection<bool> m_OutHUDEnabled = new ObservableCollection<bool>();
        private ObservableCollection<string> m_OutPreviewName = new ObservableCollection<string>();
        private ObservableCollection<string> m_InPreviewName = new ObservableCollection<string>();
        private ObservableCollection<bool> m_InPreview43SafeAreaVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_InPreviewCenterCrossVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_InPreviewVuMetersVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_InPreviewTitleSafeVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_InPreviewCheckerBoardVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_OutPreview43SafeAreaVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_OutPreviewCenterCrossVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_OutPreviewVuMetersVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_OutPreviewTitleSafeVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_OutPreviewCheckerBoardVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_DSKPreview43SafeAreaVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_DSKPreviewCenterCrossVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_DSKPreviewVuMetersVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_DSKPreviewTitleSafeVisible = new ObservableCollection<bool>();
        private ObservableCollection<bool> m_DSKPreviewCheckerBoardVisible = new ObservableCollection<bool>();
        private ObservableCollection<int> m_MultiViewSelectedLayouts = new ObservableCollection<int>();

        /// <summary>
        /// num_inputs and num_outputs fix the collection lengths, and zero leaves the matching
        /// collections empty so their load loops do nothing. Defaults must be added first because
        /// the load loops only assign by index into slots that already exist.
        /// </summary>
        public SerializedSettings(int num_inputs, int num_outputs)
        {
            // Assigned before anything is loaded, so Instance already points at this object while
            // the rest of the constructor runs.
            SerializedSettings.Instance = this;

            // Create default values
            for (int i = 0; i < num_inputs; i++) {
                m_InPreviewName.Add("");
                m_InPreview43SafeAreaVisible.Add(false);
                m_InPreviewCenterCrossVisible.Add(false);
                m_InPreviewVuMetersVisible.Add(true);
                m_InPreviewTitleSafeVisible.Add(false);
                m_InPreviewCheckerBoardVisible.Add(false);
            }
            // The DSK flags are added in the same loop as the output flags, so both sets end up
            // with num_outputs items each.
            for (int i = 0; i < num_outputs; i++) {
                m_OutPreviewName.Add("");
                m_OutHUDEnabled.Add(true);
                m_OutPreview43SafeAreaVisible.Add(false);
                m_OutPreviewCenterCrossVisible.Add(false);
                m_OutPreviewVuMetersVisible.Add(true);
                m_OutPreviewTitleSafeVisible.Add(false);
                m_OutPreviewCheckerBoardVisible.Add(false);

                m_DSKPreview43SafeAreaVisible.Add(false);
                m_DSKPreviewCenterCrossVisible.Add(false);
                m_DSKPreviewCheckerBoardVisible.Add(false);
                m_DSKPreviewTitleSafeVisible.Add(false);
                m_DSKPreviewVuMetersVisible.Add(true);
            }
            // Chained assignment sets both multiview HUD flags to true and both layout indexes to
            // 0.
            MV_InHUDsEnabled = MV_OutHUDsEnabled = true;
            Input_WS_SelectedLayout = Case_Display_SelectedLayout = 0;
            // The display count is capped at three. With 5 multiview displays, 3 layout slots are
            // created; with 2, two slots; with none, the list stays empty and no multiview layout
            // is read or saved.
            int num_layouts = Math.Min(DisplayManager.MultiviewDisplays.Count, 3);
            for (int i = 0; i < num_layouts; i++) {
                m_MultiViewSelectedLayouts.Add(0);
            }
            TimecodeConfig_SourceIdx = 0;
            TimecodeConfig_IsOffset = TimecodeConfig_HasStart = TimecodeConfig_HasEnd = false;
            // TimeSpan.FromHours(0.0) is a zero span, so both times default to 00:00:00.
            TimecodeConfig_StartTime = TimecodeConfig_EndTime = TimeSpan.FromHours(0.0);

            AutoAdvanceTags = true;

            // Every lookup below keeps the default when the result is null or empty. For booleans
            // only the exact lowercase string "false" gives false; any other non-empty text, such
            // as "False" or "0", gives true.
            String attributeValue = SessionHandler.GetSessionHandler().GetAttribute(
                "TallyOutputs", "AppOptions");
            if (!string.IsNullOrEmpty(attributeValue))
                TallyOutputs = ("false" == attributeValue) ? false : true;

            attributeValue = SessionHandler.GetSessionHandler().GetAttribute(
                "AirPlayAutoPlay", "AppOptions");
            if (!string.IsNullOrEmpty(attributeValue))
                AirPlayAutoPlay = ("false" == attributeValue) ? false : true;

            // Convert strings from config to variables we use in the application
            // ---------------- Input Workspace Layout ----------------
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("InputLayout", "WorkspaceviewConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                Input_WS_SelectedLayout = Convert.ToInt32(attributeValue);
            // ---------------- Do we show HUDs in Mulitview?  ----------------
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("InputHUDsVisible", "MultiviewConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                MV_InHUDsEnabled = ("false" == attributeValue) ? false : true;
            // ---------------- Do we show HUDs in Mulitview?  ----------------
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("OutputHUDsVisible", "MultiviewConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                MV_OutHUDsEnabled = ("false" == attributeValue) ? false : true;
            // ---------------- Case Display Layout ----------------
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("CaseDisplayLayout", "CaseDisplayViewConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                Case_Display_SelectedLayout = Convert.ToInt32(attributeValue);
            // ---------------- Multiview Layout ----------------
            for (int i = 0; i < m_MultiViewSelectedLayouts.Count; i++) {
                string section = "MultiviewConfig" + i;
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Layout", section);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_MultiViewSelectedLayouts[i] = Convert.ToInt32(attributeValue);
            }

            // Output is where we store if HUD is visible.
            for (int i = 0; i < m_OutHUDEnabled.Count; i++) {
                string section = "MainOutputPreview" + i;
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("HUDVisible", section);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_OutHUDEnabled[i] = ("false" == attributeValue) ? false : true;
            }

            // Input is where we store this info
            for (int i = 0; i < m_InPreviewName.Count; i++) {
                string section = "InputPreview" + i;
                // Label
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Label", section);
                if (!String.IsNullOrEmpty(attributeValue))
                    m_InPreviewName[i] = attributeValue;
                // 43 Safe Area
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Is43SafeArea", "InputPreviewSafeArea" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_InPreview43SafeAreaVisible[i] = ("false" == attributeValue) ? false : true;
                // Center Cross
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsCenterCrossVisible", "InputPreviewCenterCross" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_InPreviewCenterCrossVisible[i] = ("false" == attributeValue) ? false : true;
                // VU Meters
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("AreVuMetersVisible", "InputPreviewVuMeters" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_InPreviewVuMetersVisible[i] = ("false" == attributeValue) ? false : true;
                // TitleSafe
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsTitleSafeVisible", "InputPreviewTitleSafe" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_InPreviewTitleSafeVisible[i] = ("false" == attributeValue) ? false : true;
                // Checkerboard
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsCheckerBoardVisible", "InputPreviewCheckerBoard" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_InPreviewCheckerBoardVisible[i] = ("false" == attributeValue) ? false : true;
            }
            // Output is where we store this info
            for (int i = 0; i < m_OutPreviewName.Count; i++) {
                string section = "OutputPreview" + i;
                // Label
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Label", section);
                if (!String.IsNullOrEmpty(attributeValue))
                    m_OutPreviewName[i] = attributeValue;
                // 43 Safe Area
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Is43SafeArea", "OutputPreviewSafeArea" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_OutPreview43SafeAreaVisible[i] = ("false" == attributeValue) ? false : true;
                // Center Cross
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsCenterCrossVisible", "OutputPreviewCenterCross" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_OutPreviewCenterCrossVisible[i] = ("false" == attributeValue) ? false : true;
                // VU Meters
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("AreVuMetersVisible", "OutputPreviewVuMeters" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_OutPreviewVuMetersVisible[i] = ("false" == attributeValue) ? false : true;
                // TitleSafe
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsTitleSafeVisible", "OutputPreviewTitleSafe" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_OutPreviewTitleSafeVisible[i] = ("false" == attributeValue) ? false : true;
                // Checkerboard
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsCheckerBoardVisible", "OutputPreviewCheckerBoard" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_OutPreviewCheckerBoardVisible[i] = ("false" == attributeValue) ? false : true;
                // DSK 43 Safe Area
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Is43SafeArea", "DSKPreviewSafeArea" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_DSKPreview43SafeAreaVisible[i] = ("false" == attributeValue) ? false : true;
                // DSK Center Cross
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsCenterCrossVisible", "DSKPreviewCenterCross" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_DSKPreviewCenterCrossVisible[i] = ("false" == attributeValue) ? false : true;
                // DSK VU Meters
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("AreVuMetersVisible", "DSKPreviewVuMeters" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_DSKPreviewVuMetersVisible[i] = ("false" == attributeValue) ? false : true;
                // DSK TitleSafe
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsTitleSafeVisible", "DSKPreviewTitleSafe" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_DSKPreviewTitleSafeVisible[i] = ("false" == attributeValue) ? false : true;
                // DSK Checkerboard
                attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsCheckerBoardVisible", "DSKPreviewCheckerBoard" + i);
                if (!string.IsNullOrEmpty(attributeValue))
                    m_DSKPreviewCheckerBoardVisible[i] = ("false" == attributeValue) ? false : true;
            }

            // All timecode values share the "TimecodeConfig" section and differ only by attribute
            // name.
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("SourceIdx", "TimecodeConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_SourceIdx = Convert.ToInt32(attributeValue);
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("LTCOffset", "TimecodeConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_LTCOffset = Convert.ToDouble(attributeValue);
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsOffset", "TimecodeConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_IsOffset = ("false" == attributeValue) ? false : true;
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("HasStart", "TimecodeConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_HasStart = ("false" == attributeValue) ? false : true;
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("HasEnd", "TimecodeConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_HasEnd = ("false" == attributeValue) ? false : true;
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("StartTime", "TimecodeConfig");
            // Parsed as a raw tick count, matching what Save writes. For example, "9000000000"
            // becomes 15 minutes.
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_StartTime = new TimeSpan(Convert.ToInt64(attributeValue));
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("EndTime", "TimecodeConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                TimecodeConfig_EndTime = new TimeSpan(Convert.ToInt64(attributeValue));

            // The remaining flags each use their own section: "TagsConfig", "AnglePreview",
            // "DualMode" and "TagsView".
            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("AutoAdvanceTags", "TagsConfig");
            if (!string.IsNullOrEmpty(attributeValue))
                AutoAdvanceTags = ("false" == attributeValue) ? false : true;

            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("Visible", "AnglePreview");
            if (!string.IsNullOrEmpty(attributeValue))
                AnglePreviewVisible = ("false" == attributeValue) ? false : true;

            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("IsSet", "DualMode");
            if (!string.IsNullOrEmpty(attributeValue))
                DualModeOn = ("false" == attributeValue) ? false : true;

            attributeValue = SessionHandler.GetSessionHandler().GetAttribute("HasExpanded", "TagsView");
            if (!string.IsNullOrEmpty(attributeValue))
                IsTagsExpanded = ("false" == attributeValue) ? false : true;
        }

        /// <summary>
        /// Writes every setting back with SetAttribute(name, value, section), the counterpart of
        /// the constructor's GetAttribute(name, section) calls. Each write uses the same name and
        /// section as its read, so a later construction restores the value. Booleans are written as
        /// lowercase "true"/"false", which the loader's exact "false" comparison reads back as
        /// written.
        /// </summary>
        public void Save()
        {
            // Convert variables to be stored in config file
            // ---------------- Input Workspace Layout ----------------
            SessionHandler.GetSessionHandler().SetAttribute("InputLayout",
                Input_WS_SelectedLayout.ToString(), "WorkspaceviewConfig");
            // ---------------- Do we show HUDs in Multiview ----------------
            SessionHandler.GetSessionHandler().SetAttribute("InputHUDsVisible",
                MV_InHUDsEnabled ? "true" : "false", "MultiviewConfig");
            SessionHandler.GetSessionHandler().SetAttribute("OutputHUDsVisible",
                MV_OutHUDsEnabled ? "true" : "false", "MultiviewConfig");
            // ---------------- Case Display Layout ----------------
            SessionHandler.GetSessionHandler().SetAttribute("CaseDisplayLayout",
                Case_Display_SelectedLayout.ToString(), "CaseDisplayViewConfig");
            // ---------------- Multiview Layout ----------------
            for (int i = 0; i < m_MultiViewSelectedLayouts.Count; i++) {
                string section = "MultiviewConfig" + i;
                SessionHandler.GetSessionHandler().SetAttribute("Layout",
                    m_MultiViewSelectedLayouts[i].ToString(), section);
            }

            // Output is where we store if HUD is visible.
            for (int i = 0; i < m_OutHUDEnabled.Count; i++) {
                string section = "MainOutputPreview" + i;
                SessionHandler.GetSessionHandler().SetAttribute("HUDVisible",
                                m_OutHUDEnabled[i ] ? "true" : "false", section);
            }

            // The loop count comes from InPreviewName. The collections are exposed to callers, so
            // if items were added or removed, each flag collection must still hold at least this
            // many items, or the indexer throws ArgumentOutOfRangeException.
            for (int i = 0; i < m_InPreviewName.Count; i++) {
                string section = "InputPreview" + i;
                // Label
                SessionHandler.GetSessionHandler().SetAttribute("Label", m_InPreviewName[i], section);
                // 43 Safe Area
                SessionHandler.GetSessionHandler().SetAttribute("Is43SafeArea",
                    m_InPreview43SafeAreaVisible[i] ? "true" : "false", "InputPreviewSafeArea" + i);
                // Center Cross
                SessionHandler.GetSessionHandler().SetAttribute("IsCenterCrossVisible",
                    m_InPreviewCenterCrossVisible[i ] ? "true" : "false", "InputPreviewCenterCross" + i);
                // VU Meters
                SessionHandler.GetSessionHandler().SetAttribute("AreVuMetersVisible",
                    m_InPreviewVuMetersVisible[i ] ? "true" : "false", "InputPreviewVuMeters" + i);
                // TitleSafe
                SessionHandler.GetSessionHandler().SetAttribute("IsTitleSafeVisible",
                    m_InPreviewTitleSafeVisible[i] ? "true" : "false", "InputPreviewTitleSafe" + i);
                // Checkerboard
                SessionHandler.GetSessionHandler().SetAttribute("IsCheckerBoardVisible",
                    m_InPreviewCheckerBoardVisible[i ] ? "true" : "false", "InputPreviewCheckerBoard" + i);
            }
            // The output flags and the DSK flags are both indexed by the count of OutPreviewName,
            // so the DSK collections must hold at least as many items as there are output labels.
            for (int i = 0; i < m_OutPreviewName.Count; i++) {
                string section = "OutputPreview" + i;
                // Label
                SessionHandler.GetSessionHandler().SetAttribute("Label", m_OutPreviewName[i], section);
                // 43 Safe Area
                SessionHandler.GetSessionHandler().SetAttribute("Is43SafeArea",
                    m_OutPreview43SafeAreaVisible[i] ? "true" : "false", "OutputPreviewSafeArea" + i);
                // Center Cross
                SessionHandler.GetSessionHandler().SetAttribute("IsCenterCrossVisible",
                    m_OutPreviewCenterCrossVisible[i ] ? "true" : "false", "OutputPreviewCenterCross" + i);
                // VU Meters
                SessionHandler.GetSessionHandler().SetAttribute("AreVuMetersVisible",
                    m_OutPreviewVuMetersVisible[i ] ? "true" : "false", "OutputPreviewVuMeters" + i);
                // TitleSafe
                SessionHandler.GetSessionHandler().SetAttribute("IsTitleSafeVisible",
                    m_OutPreviewTitleSafeVisible[i] ? "true" : "false", "OutputPreviewTitleSafe" + i);
                // Checkerboard
                SessionHandler.GetSessionHandler().SetAttribute("IsCheckerBoardVisible",
                    m_OutPreviewCheckerBoardVisible[i ] ? "true" : "false", "OutputPreviewCheckerBoard" + i);
                // DSK 43 Safe Area
                SessionHandler.GetSessionHandler().SetAttribute("Is43SafeArea",
                    m_DSKPreview43SafeAreaVisible[i] ? "true" : "false", "DSKPreviewSafeArea" + i);
                // DSK Center Cross
                SessionHandler.GetSessionHandler().SetAttribute("IsCenterCrossVisible",
                    m_DSKPreviewCenterCrossVisible[i ] ? "true" : "false", "DSKPreviewCenterCross" + i);
                // DSK VU Meters
                SessionHandler.GetSessionHandler().SetAttribute("AreVuMetersVisible",
                    m_DSKPreviewVuMetersVisible[i ] ? "true" : "false", "DSKPreviewVuMeters" + i);
                // DSK TitleSafe
                SessionHandler.GetSessionHandler().SetAttribute("IsTitleSafeVisible",
                    m_DSKPreviewTitleSafeVisible[i] ? "true" : "false", "DSKPreviewTitleSafe" + i);
                // DSK Checkerboard
                SessionHandler.GetSessionHandler().SetAttribute("IsCheckerBoardVisible",
                    m_DSKPreviewCheckerBoardVisible[i ] ? "true" : "false", "DSKPreviewCheckerBoard" + i);
            }

            // Integers are written with ToString, which Convert.ToInt32 parses back on the next
            // construction.
            SessionHandler.GetSessionHandler().SetAttribute("SourceIdx",
                TimecodeConfig_SourceIdx.ToString(), "TimecodeConfig");
            SessionHandler.GetSessionHandler().SetAttribute("LTCOffset",
                TimecodeConfig_LTCOffset.ToString(), "TimecodeConfig");
            SessionHandler.GetSessionHandler().SetAttribute("IsOffset",
                TimecodeConfig_IsOffset ? "true" : "false", "TimecodeConfig");
            SessionHandler.GetSessionHandler().SetAttribute("HasStart",
                TimecodeConfig_HasStart ? "true" : "false", "TimecodeConfig");
            SessionHandler.GetSessionHandler().SetAttribute("HasEnd",
                TimecodeConfig_HasEnd ? "true" : "false", "TimecodeConfig");
            // Saved as tick counts so that new TimeSpan(Convert.ToInt64(...)) in the constructor
            // rebuilds the exact same span.
            SessionHandler.GetSessionHandler().SetAttribute("StartTime",
                TimecodeConfig_StartTime.Ticks.ToString(), "TimecodeConfig");
            SessionHandler.GetSessionHandler().SetAttribute("EndTime",
                TimecodeConfig_EndTime.Ticks.ToString(), "TimecodeConfig");

            SessionHandler.GetSessionHandler().SetAttribute("AutoAdvanceTags",
                AutoAdvanceTags ? "true" : "false", "TagsConfig");

            SessionHandler.GetSessionHandler().SetAttribute("Visible",
                AnglePreviewVisible ? "true" : "false", "AnglePreview");

            SessionHandler.GetSessionHandler().SetAttribute("IsSet",
                DualModeOn ? "true" : "false", "DualMode");

            SessionHandler.GetSessionHandler().SetAttribute("HasExpanded",
                IsTagsExpanded ? "true" : "false", "TagsView");

            // These two share the "AppOptions" section. They are saved last here but read first in
            // the constructor; each has its own attribute name.
            SessionHandler.GetSessionHandler().SetAttribute("TallyOutputs",
                TallyOutputs ? "true" : "false", "AppOptions");

            SessionHandler.GetSessionHandler().SetAttribute("AirPlayAutoPlay",
                AirPlayAutoPlay ? "true" : "false", "AppOptions");
        }

        /// <summary>
        /// The setter compares before assigning, so writing the current value raises no
        /// PropertyChanged.
        /// </summary>
        public bool TallyOutputs {
            get { return m_TallyOutputs; }
            set {
                if (value != m_TallyOutputs) {
                    m_TallyOutputs = value;
                    OnPropertyChanged("TallyOutputs");
                }
            }
        }

        /// <summary>
        /// On a real change, the value is pushed to the "set_airsend_autoplay" shortcut state
        /// before listeners are notified, so PropertyChanged handlers see the shortcut already
        /// updated. Assigning the current value does neither.
        /// </summary>
        public bool AirPlayAutoPlay {
            get { return m_AirPlayAutoPlay; }
            set {
                if (value != m_AirPlayAutoPlay) {
                    m_AirPlayAutoPlay = value;
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState("set_airsend_autoplay", value);
                    OnPropertyChanged("AirPlayAutoPlay");
                }
            }
        }
    }

    /// <summary>
    /// [Serializable] lets runtime serializers that honour the attribute include its two public
    /// fields. Nothing initialises those fields, so both start null.
    /// </summary>
    [Serializable]
    public class SelectedClip
    {
        public Clip Clip;
        public List<int> Angles;
    }
}
