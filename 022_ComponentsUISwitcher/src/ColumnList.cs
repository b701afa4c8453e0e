/*
 * Builds and serves the program-wide list of switcher columns: one column per configured input,
 * plus a final Black column. Each column stays tied to its entry in the shared input settings and
 * auto color configuration. GetColumnList creates the single instance on first use through
 * ConstructColumnList, which waits for the input configuration, walks the merged physical and
 * simulated inputs, grows those settings lists to fit each input number, wires color-picking sync
 * and shortcuts, trims surplus settings entries and sorts the columns by column index. The static
 * MyColumns list and the two static settings objects are shared by every instance, and several
 * lookups go through the singleton rather than the instance they are called on.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.AutoColor;
using System.Windows.Data;

using Google.ProtocolBuffers;

using Components.UI.VideoControls.Entities;

using Components.UI.WindowedControls.F_Settings;

using Components.UI.Shortcuts;


using Components.UI.Service.Automation;
using Components.UI.Switcher.Interfaces.Constants;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.ShorctutService;

using Components.UI.Config.LiveSetConfig;
using Components.UI.FileBrowsers.OpenFileBrowserItems;
using Training.InputOutput.InputOutputModule;
using Training.InputOutput.OutputsInput;
using Training.Input.DirectSource;
using Components.UI.Config.PresetConfig;
using Components.UI.Controls;
using Framework.UI.Localization;

namespace Components.UI.Switcher
{
    /// <summary>
    /// An observable collection of Column objects. The instance returned by GetColumnList holds
    /// every column. GetColumnList(type) and the public constructor make separate lists that hold
    /// only the columns given to them.
    /// </summary>
    public class ColumnList : ObservableCollection<Column>
    {
        /// <summary>
        /// Raised with a null sender and empty arguments each time an auto color shortcut handler
        /// wired in ConstructColumnList writes a bool into the auto color configuration. It is
        /// static, so one subscription covers every instance.
        /// </summary>
        public static event EventHandler AutoColorUpdated;



        public static List<Column> XD300_Columns;
        /// <summary>
        /// Columns built by the last ConstructColumnList run, sorted by column index with Black
        /// last. The name lookups read it directly to find the audio column, whatever instance they
        /// are called on.
        /// </summary>
        static List<Column> MyColumns;
        /// <summary>
        /// Set by ConstructColumnList to the column count including Black, and incremented once per
        /// match by GetColumnList(type). Instances made by the public constructor leave it at zero.
        /// </summary>
        public int NumColumns;
        /// <summary>
        /// Array of the constructed columns in the same order as the items. It stays null for lists
        /// made by GetColumnList(type) or the public constructor.
        /// </summary>
        public Column[] Columns = null;

        public static string GetStringResource(string key)
        {
            return LocalizedString.GetStringResource(key);
        }

        /// <summary>
        /// Input settings shared by every column. ConstructColumnList grows and trims its
        /// PhysicalInputs and SimulatedInputs lists so that each input number indexes an existing
        /// entry, and hands those entries to the columns as their Input.
        /// </summary>
        private static CombInputSettings m_InputSettings =
            new CombInputSettings("Switcher.input_settings",
                "Switcher.input_settings.UI");
        /// <summary>
        /// Auto color configuration whose InputConfigs list is indexed by physical input number.
        /// Both the color-picking sync and the auto color shortcut handlers write into it.
        /// </summary>
        private static Configuration m_AutoColorConfig = new Configuration("AutoColor.configuration");



        // Button Pages Stuff;
        private Dictionary<int, List<Column>> SwitcherBtnPages = new Dictionary<int, List<Column>>();



        /// <summary>
        /// Used by ConstructColumnList and GetColumnList(type) to create an empty list that they
        /// then fill themselves.
        /// </summary>
        private ColumnList()
        { } // private constructor

        /// <summary>
        /// A list of the given columns beside the program's own list (GetColumnList); with none, an empty list that
        /// its owner fills or replaces.
        /// </summary>
        public ColumnList(params Column[] columns) : base(columns)
        { }

        static ColumnList m_ColumnListSingleton = null;
        static object ColumnListLockObject = new object();


        /// <summary>
        /// Lookup by column Id, compared case-insensitively through GetColumnById. Null or empty
        /// ids give null.
        /// </summary>
        public object this[string columnId]
        {
            get
            {
                // get the Column By Ids
                return GetColumnById(columnId);
            }

            set
            {
            }
        }


        /// <summary>
        /// Builds the full column list and is called from GetColumnList when the singleton is first
        /// created. Every column it makes is also linked to its settings entry, so the settings
        /// lists change as a side effect.
        /// </summary>
        static ColumnList ConstructColumnList()
        {
            // On the UI thread with the main window in design mode, the method returns null before
            // any settings are touched.
            if (Application.Current != null && Application.Current.Dispatcher.CheckAccess() &&
                Application.Current.MainWindow != null &&
                System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                // in the designer we skip this step as the column list isn't relevant since the previews isn't accessible
                return null;
            }
            // Blocks the calling thread, polling every 10 ms until the input configuration is set
            // up. totalWait adds up the time spent waiting.
            int totalWait = 0;
            int waitStep = 10;

            while (!InputConfiguration.HasSetupInputConfig)
            {
                System.Threading.Thread.Sleep(waitStep);
                totalWait += waitStep;
            }


            ColumnList newList = null;

            // MyColumns is replaced here, so the lookups that read it see the new columns from the
            // start of this build.
            newList = new ColumnList();
            MyColumns = new List<Column>();

            // Counts the RawDdr columns already taken as DDR sources. Each DDR column advances it
            // by two.
            int ddr_col_count = 0; // used to count how many ddr columns have been added
            // These two sizes hold the last handled physical or simulated input number plus one,
            // not a running maximum. They later decide how many settings entries survive the trim
            // after the loop. Example: if the last physical column handled has number 5,
            // PhysicalInputs is cut back to 6 entries.
            int physicalInputSize = 0;
            int simulatedInputSize = 0;

            // maps the input type text to the column type
            Dictionary<string, Constants.ColumnType> ListOfInputTextToInputTypeSWIB2 = new Dictionary<string, Constants.ColumnType>()
            {
                { "hardware_input", Constants.ColumnType.HardwareInput},
                { "ddr_raw", Constants.ColumnType.RawDdr},
                { "ddr_simulatedinput", Constants.ColumnType.DDR},
                { "ddr_physical", Constants.ColumnType.PhysicalDdr},
                { "net_input", Constants.ColumnType.Network},
                { "virtualinput", Constants.ColumnType.VirtualInput},
                { "framebuffer", Constants.ColumnType.FrameBuffer},
                { "previews", Constants.ColumnType.Previews},
                { "audio", Constants.ColumnType.Audio}
            };

            // wr.x is the input and wr.i its position in the merged list, which is passed as the
            // column's switcherIndex. Each input's Type text must be one of the nine keys in the
            // map above, or the dictionary lookup throws KeyNotFoundException.
            foreach (var wr in SwitcherInputs.GetMergedPhyAndSimInputsList().Select((x, i) => new { x, i = i }))
            {
                Column physicalDDR = null;

                // Physical inputs become HardwareInput, Network, PhysicalDdr, RawDdr or
                // FrameBuffer columns. Other mapped types fall to the default case and add
                // nothing.
                if (wr.x is PhysicalInputSwitcher)
                {
                    PhysicalInputSwitcher phyInp = (wr.x as PhysicalInputSwitcher);

                    // If blank skip
                    if (!phyInp.InternalName.IsNOTNullOrEmptyOrEmptySpace())
                    {
                        // Inputs whose internal name is null, empty or whitespace produce no
                        // column and no settings entry.
                        continue;
                    }

                    int switcherIndex = wr.i;
                    // The input's position among physical inputs, used to index the auto color
                    // configuration inside the handlers below. The lambdas capture this
                    // per-iteration local, so each handler keeps its own input's number.
                    int switcherInputId = SwitcherInputs.GetPhysicalInputIndex(phyInp);
                    string switcherInputIdStr = SwitcherInputs.GetPhysicalInputIndex(phyInp).ToString();

                    // The switch uses the same map lookup as the column type passed to each
                    // constructor below, so a column's Type always equals the case it was built
                    // in.
                    switch (ListOfInputTextToInputTypeSWIB2[phyInp.Type])
                    {
                        case ColumnType.HardwareInput:

                            // create column in Column list
                            Column phyCol = new Column(
                                phyInp.InternalName.ToUpper(),
                                phyInp.DefaultLongName,
                                phyInp.DefaultShortName,
                                ListOfInputTextToInputTypeSWIB2[phyInp.Type],
                                switcherIndex,
                                switcherInputIdStr,
                                phyInp.ResponseName,
                                phyInp.CommandName,
                                new string[] {phyInp.Alias},
                                phyInp.IsIPSource
                                );

                            // The column answers to every audio input index listed for this input.
                            // GetColumnByAudioNum searches these numbers.
                            phyCol.AudioNums.AddRange(phyInp.ListOfAudioInputs.Select(
                                audInp => audInp.index));


                            // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                            while (m_InputSettings.PhysicalInputs.Count <= phyCol.SwitcherInputNumber)
                            {
                                // Appends default entries until PhysicalInputs has an entry at
                                // this column's switcher input number, so the indexing below stays
                                // in range. Example: with 3 entries and number 4, two entries are
                                // added, at positions 3 and 4.
                                m_InputSettings.AddDefaultItemToList("PhysicalInputs");
                            }
                            physicalInputSize = phyCol.SwitcherInputNumber.Value + 1;

                            // now we have the Correct Physical Input Available
                            phyCol.Input = m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)];
                            // The settings entry takes the lower-cased column Id as its shortcut
                            // prefix.
                            m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)].ShortcutsPrefix =
                                phyCol.Id.ToLower();


                            MyColumns.Add(phyCol);


                            // The auto color list is grown the same way, so the entry at this
                            // input's number exists before the handlers below index it.
                            while (m_AutoColorConfig.InputConfigs.Count <= phyCol.SwitcherInputNumber)
                            {
                                m_AutoColorConfig.AddDefaultItemToList("InputTypes");
                            }

                            // Two-way sync. A change of color picking on the input's procamp is
                            // copied into the auto color entry, and a change in that entry is
                            // copied back to the procamp.
                            phyCol.Input.Procamp.IsColorPickingChanged += (s, e) =>
                            {
                                m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPicking =
                                    phyCol.Input.Procamp.IsColorPicking;
                            };
                            m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPickingChanged += (s, e) =>
                            {
                                phyCol.Input.Procamp.IsColorPicking =
                                    m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPicking;

                            };
                            // Three shortcuts, named by the column Id plus a suffix, set
                            // IsEnabled, Multicam and IsListenOnly of this input's auto color
                            // entry. Non-bool shortcut values are ignored and raise nothing.
                            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(phyCol.Id + "_autocolor_is_enabled", (sender, args) =>
                            {
                                if (args.Value is bool)
                                {
                                    m_AutoColorConfig.InputConfigs[switcherInputId].IsEnabled = (bool)args.Value;

                                    if (AutoColorUpdated != null)
                                    {
                                        // ReSharper disable once PossibleNullReferenceException
                                        AutoColorUpdated.Invoke(null, EventArgs.Empty);
                                    }
                                }
                            });
                            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(phyCol.Id + "_autocolor_multicam_is_enabled", (sender, args) =>
                            {
                                if (args.Value is bool)
                                {
                                    m_AutoColorConfig.InputConfigs[switcherInputId].Multicam = (bool)args.Value;

                                    if (AutoColorUpdated != null)
                                    {
                                        // ReSharper disable once PossibleNullReferenceException
                                        AutoColorUpdated.Invoke(null, EventArgs.Empty);
                                    }
                                }
                            });
                            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(phyCol.Id + "_autocolor_listen_only_is_enabled", (sender, args) =>
                            {
                                if (args.Value is bool)
                                {
                                    m_AutoColorConfig.InputConfigs[switcherInputId].IsListenOnly = (bool)args.Value;

                                    if (AutoColorUpdated != null)
                                    {
                                        // ReSharper disable once PossibleNullReferenceException
                                        AutoColorUpdated.Invoke(null, EventArgs.Empty);
                                    }
                                }
                            });

                            // Gives the input's settings entry default hot spots when it has fewer
                            // than eight. It runs after the entry was created above.
                            SetupHWInputHotSpot(phyCol);
                            break;
                        // Network columns get audio numbers, a settings entry and a shortcut
                        // prefix. They get no color-picking sync, auto color shortcuts or hot
                        // spots, and are never IP sources.
                        case ColumnType.Network:

                            Column netCol = new Column(
                                phyInp.InternalName.ToUpper(),
                                phyInp.DefaultLongName,
                                phyInp.DefaultShortName,
                                ListOfInputTextToInputTypeSWIB2[phyInp.Type],
                                switcherIndex: wr.i,
                                switcherInputIdStr: SwitcherInputs.GetPhysicalInputIndex(phyInp).ToString(),
                                switcherResponseName: phyInp.ResponseName,
                                switcherCommandName: phyInp.CommandName,
                                switcherAliases: new string[] {phyInp.Alias},
                                isIpSource: false);

                            netCol.AudioNums.AddRange(phyInp.ListOfAudioInputs.Select(
                                audInp => audInp.index));


                            // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                            while (m_InputSettings.PhysicalInputs.Count <= netCol.SwitcherInputNumber)
                            {
                                m_InputSettings.AddDefaultItemToList("PhysicalInputs");
                            }
                            physicalInputSize = netCol.SwitcherInputNumber.Value + 1;

                            // now we have the Correct Physical Input Available
                            netCol.Input = m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)];
                            m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)].ShortcutsPrefix =
                                netCol.Id.ToLower();


                            MyColumns.Add(netCol);

                            // Appends one auto color entry per network input, whatever the list's
                            // current length.
                            m_AutoColorConfig.AddDefaultItemToList("InputTypes");
                            break;
                        // PhysicalDdr columns carry empty response and command names, sync color
                        // picking and get hot spots, but have no auto color shortcuts of their
                        // own.
                        case ColumnType.PhysicalDdr:

                            physicalDDR = new Column(
                                phyInp.InternalName.ToUpper(),
                                phyInp.DefaultLongName,
                                phyInp.DefaultShortName,
                                ListOfInputTextToInputTypeSWIB2[phyInp.Type],
                                switcherIndex: wr.i,
                                switcherInputIdStr: SwitcherInputs.GetPhysicalInputIndex(phyInp).ToString(),
                                switcherResponseName: "",
                                switcherCommandName: "",
                                switcherAliases: new string[] {phyInp.Alias},
                                isIpSource: false);

                            physicalDDR.AudioNums.AddRange(phyInp.ListOfAudioInputs.Select(
                                audInp => audInp.index));


                            // Added to MyColumns before its settings entry is assigned. The entry
                            // is created and linked just below in the same pass.
                            MyColumns.Add(physicalDDR);

                            // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                            while (m_InputSettings.PhysicalInputs.Count <= physicalDDR.SwitcherInputNumber)
                            {
                                m_InputSettings.AddDefaultItemToList("PhysicalInputs");
                            }
                            physicalInputSize = physicalDDR.SwitcherInputNumber.Value + 1;
                            // now we have the Correct Physical Input Available
                            physicalDDR.Input = m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)];
                            m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)].ShortcutsPrefix =
                                physicalDDR.Id.ToLower();



                            // As for hardware inputs, the auto color list must reach this number
                            // before the sync handlers index it.
                            while (m_AutoColorConfig.InputConfigs.Count <= physicalDDR.SwitcherInputNumber)
                            {
                                m_AutoColorConfig.AddDefaultItemToList("InputTypes");
                            }

                            physicalDDR.Input.Procamp.IsColorPickingChanged += (s, e) =>
                            {
                                m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPicking =
                                    physicalDDR.Input.Procamp.IsColorPicking;
                            };
                            m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPickingChanged += (s, e) =>
                            {
                                physicalDDR.Input.Procamp.IsColorPicking =
                                    m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPicking;
                            };

                            SetupHWInputHotSpot(physicalDDR);

                            break;

                        // RawDdr columns get no audio numbers and no shortcut prefix on their
                        // settings entry. They are the sources that later DDR columns take two at
                        // a time.
                        case ColumnType.RawDdr:

                            Column colDdrRaw = new Column(
                                phyInp.InternalName.ToUpper(),
                                phyInp.DefaultLongName,
                                phyInp.DefaultShortName,
                                ListOfInputTextToInputTypeSWIB2[phyInp.Type],
                                switcherIndex: wr.i,
                                switcherInputIdStr: SwitcherInputs.GetPhysicalInputIndex(phyInp).ToString(),
                                switcherResponseName: "",
                                switcherCommandName: "",
                                switcherAliases: new string[] {phyInp.Alias},
                                isIpSource: false);

                            MyColumns.Add(colDdrRaw);

                            // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                            while (m_InputSettings.PhysicalInputs.Count <= colDdrRaw.SwitcherInputNumber)
                            {
                                m_InputSettings.AddDefaultItemToList("PhysicalInputs");
                            }
                            physicalInputSize = colDdrRaw.SwitcherInputNumber.Value + 1;
                            // now we have the Correct Physical Input Available
                            colDdrRaw.Input = m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)];


                            // RawDdr columns still sync color picking and get hot spots, so their
                            // sources' auto color entries exist when a DDR column's shortcuts
                            // write to them.
                            while (m_AutoColorConfig.InputConfigs.Count <= colDdrRaw.SwitcherInputNumber)
                            {
                                m_AutoColorConfig.AddDefaultItemToList("InputTypes");
                            }

                            colDdrRaw.Input.Procamp.IsColorPickingChanged += (s, e) =>
                            {
                                m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPicking =
                                    colDdrRaw.Input.Procamp.IsColorPicking;
                            };
                            m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPickingChanged += (s, e) =>
                            {
                                colDdrRaw.Input.Procamp.IsColorPicking =
                                    m_AutoColorConfig.InputConfigs[switcherInputId].IsColorPicking;
                            };

                            SetupHWInputHotSpot(colDdrRaw);

                            break;

                        // FrameBuffer columns get audio numbers, a settings entry and a prefix.
                        // They get no color-picking sync, auto color shortcuts or hot spots.
                        case ColumnType.FrameBuffer:
                            Column fbInputCol = new Column(
                                phyInp.InternalName.ToUpper(),
                                phyInp.DefaultLongName,
                                phyInp.DefaultShortName,
                                ListOfInputTextToInputTypeSWIB2[phyInp.Type],
                                switcherIndex: wr.i,
                                switcherInputIdStr: SwitcherInputs.GetPhysicalInputIndex(phyInp).ToString(),
                                switcherResponseName: "",
                                switcherCommandName: "",
                                switcherAliases: new string[] {phyInp.Alias},
                                isIpSource: false);

                            fbInputCol.AudioNums.AddRange(phyInp.ListOfAudioInputs.Select(audInp => audInp.index));

                            // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                            while (m_InputSettings.PhysicalInputs.Count <= fbInputCol.SwitcherInputNumber)
                            {
                                m_InputSettings.AddDefaultItemToList("PhysicalInputs");
                            }
                            physicalInputSize = fbInputCol.SwitcherInputNumber.Value + 1;

                            // now we have the Correct Physical Input Available
                            fbInputCol.Input = m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)];
                            m_InputSettings.PhysicalInputs[SwitcherInputs.GetPhysicalInputIndex(phyInp)].ShortcutsPrefix =
                                fbInputCol.Id.ToLower();

                            // ADD TO THE LIST
                            MyColumns.Add(fbInputCol);
                            break;
                        default:
                            break;
                    }
                    // Skips the simulated and audio checks, which apply only to other input kinds.
                    continue;
                }



               #region Process Simulated Inputs
                // Simulated inputs become VirtualInput, Previews or DDR columns. Blank internal
                // names are skipped, as they are for physical inputs.
                if (wr.x is SimulatedInputSwitcher)
                {

                    SimulatedInputSwitcher simInput = (wr.x as SimulatedInputSwitcher);

                    // If blank skip
                    if (simInput.InternalName.IsNOTNullOrEmptyOrEmptySpace())
                    {
                        int swInpIndex = wr.i;
                        // The input's position among simulated inputs, which indexes
                        // SimulatedInputs in the settings.
                        int simInpIdSwitcher = SwitcherInputs.GetSimulatedInputIndex(simInput);
                        string simInpIdSwitcherStr = SwitcherInputs.GetSimulatedInputIndex(simInput).ToString();

                        switch (ListOfInputTextToInputTypeSWIB2[simInput.Type])
                        {
                            // Virtual inputs get a SimulatedInputs entry grown to fit their number
                            // and a shortcut prefix, but no audio numbers.
                            case ColumnType.VirtualInput:

                                Column col = new Column(
                                    simInput.InternalName.ToUpper(),
                                    simInput.DefaultLongName,
                                    simInput.DefaultShortName,
                                    ListOfInputTextToInputTypeSWIB2[simInput.Type],
                                    switcherIndex: swInpIndex,
                                    switcherInputIdStr: simInpIdSwitcherStr,
                                    switcherResponseName: "",
                                    switcherCommandName: "",
                                    switcherAliases: new string[] {simInput.Alias},
                                    isIpSource: false);

                                // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                                while (m_InputSettings.SimulatedInputs.Count <= col.SwitcherInputNumber)
                                {
                                    m_InputSettings.AddDefaultItemToList("SimulatedInputs");
                                }
                                simulatedInputSize = col.SwitcherInputNumber.Value + 1;
                                // now we have the Correct Simulated Input Available
                                col.Input = m_InputSettings.SimulatedInputs[simInpIdSwitcher];
                                m_InputSettings.SimulatedInputs[simInpIdSwitcher].ShortcutsPrefix = col.Id.ToLower();


                                // ADD TO THE LIST


                                MyColumns.Add(col);
                                break;
                            // Preview columns get no settings entry and no Input. Empty default
                            // names fall back to the upper-cased internal name: internal name
                            // "prv1" with no long name gives the long name "PRV1".
                            case ColumnType.Previews:
                                string previewLongName = String.IsNullOrEmpty(simInput.DefaultLongName)
                                    ? simInput.InternalName.ToUpper()
                                    : simInput.DefaultLongName;
                                string previewShortName = String.IsNullOrEmpty(simInput.DefaultShortName)
                                    ? simInput.InternalName.ToUpper()
                                    : simInput.DefaultShortName;


                                Column preview = new Column(
                                    simInput.InternalName.ToUpper(),
                                    previewLongName,
                                    previewShortName,
                                    ColumnType.Previews,
                                    switcherIndex: swInpIndex,
                                    switcherInputIdStr: simInpIdSwitcherStr,
                                    switcherResponseName: null,
                                    switcherCommandName: null,
                                    switcherAliases: null,
                                    isIpSource: false);


                                // ADD TO THE LIST


                                MyColumns.Add(preview);
                                break;
                            default:
                                break;
                        }


                        // DDR is handled after the switch, whose default case lets it through.
                        // Each DDR column needs two RawDdr columns added before it in the merged
                        // list. The first DDR takes RawDdr columns 0 and 1, the second takes 2 and
                        // 3, and so on; with too few, the list indexing throws.
                        if (ListOfInputTextToInputTypeSWIB2[simInput.Type] == ColumnType.DDR)
                        {
                            // BEWARE NOT USING MyColumns.Count BECAUSE IT IS CONSTANTLY INCREASING; AND BECAUSE WE ARE ADDING ONLY ONE PHYSICAL SOURCE FOR THIS STEP [VirtualInput] THIS WILL INCREASE BY ONE FOR EVERY SWITCHER INPUT SO WE USE PROGRESSIVE LIST COUNT INCREASE TO IDENTIFIE WHICH INPUTS ARE SOURCE A AND SOURCE B
                            List<Column> pysIpSource = MyColumns.Where(col => col.Type == Constants.ColumnType.RawDdr).ToList();


                            // The aliases are null in this constructor call, and the single alias
                            // is added afterwards through the Aliases list.
                            Column colDDR = new Column(
                                simInput.InternalName.ToUpper(),
                                simInput.DefaultLongName,
                                simInput.DefaultShortName,
                                ColumnType.DDR,
                                switcherIndex: swInpIndex,
                                switcherInputIdStr: simInpIdSwitcherStr,
                                switcherResponseName: null,
                                switcherCommandName: null,
                                switcherAliases: null,
                                isIpSource: false);
                            colDDR.Aliases.Add(simInput.Alias);

                            colDDR.AudioNums.AddRange(simInput.ListOfAudioInputs.Select(audInp => audInp.index));

                            // NOW THAT INPUT INDEX IS SET UP CHANGE FUNCTIONALITY TO BE COMPATIBLE TO DYNAMIC INPUTS
                            while (m_InputSettings.SimulatedInputs.Count <= colDDR.SwitcherInputNumber)
                            {
                                // Missing entries are created as DdrSimulatedInput, so new slots
                                // already have the DDR settings type.
                                m_InputSettings.AddDefaultItemToList("SimulatedInputs", typeof(DdrSimulatedInput));
                            }
                            simulatedInputSize = colDDR.SwitcherInputNumber.Value + 1;

                            // Must run before Input is assigned. SetupColumnForDDR may replace the
                            // entry at this number with a DdrSimulatedInput, and the cast below
                            // needs Input to be that replacement.
                            SetupColumnForDDR(colDDR);
                            colDDR.Input = m_InputSettings.SimulatedInputs[simInpIdSwitcher];



                            // The sources are the switcher input numbers of the next two RawDdr
                            // columns. They index PhysicalInputs and the auto color entries below.
                            colDDR._DdrSourceA = pysIpSource[ddr_col_count++].SwitcherInputNumber; // ddr 1
                            colDDR._DdrSourceB = pysIpSource[ddr_col_count++].SwitcherInputNumber; // ddr 2


                            MyColumns.Add(colDDR);


                            // Filling the DDR's Physical inputs
                            DdrSimulatedInput inputSimulated = (colDDR.Input as DdrSimulatedInput);

                            // The DDR settings entry is linked to the physical settings entries of
                            // its two sources.
                            PhysicalInput inputSourceA = m_InputSettings.PhysicalInputs[colDDR._DdrSourceA.Value]; // ddr 1
                            PhysicalInput inputSourceB = m_InputSettings.PhysicalInputs[colDDR._DdrSourceB.Value]; // ddr 2

                            inputSimulated.SourceA = inputSourceA;
                            inputSimulated.SourceB = inputSourceB;

                            // AFTER FINISHING FILLING ALL PROCAMPS TO DDR SIMULATED UPDATE AUTOCOLOR

                            // AUTOCOLOR 
                            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(colDDR.Id + "_autocolor_is_enabled",
                                delegate(object sender, ShortcutEventArgs args)
                                {
                                    if (args.Value is bool)
                                    {
                                        // Each DDR auto color shortcut writes the same bool to
                                        // both source entries, so both sources receive the flag
                                        // from one shortcut.
                                        m_AutoColorConfig.InputConfigs[colDDR.DdrSourceA.Value].IsEnabled = (bool) args.Value;
                                        m_AutoColorConfig.InputConfigs[colDDR.DdrSourceB.Value].IsEnabled = (bool) args.Value;

                                        if (AutoColorUpdated != null)
                                        {
                                            AutoColorUpdated.Invoke(null, EventArgs.Empty);
                                        }
                                    }
                                });
                            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(colDDR.Id + "_autocolor_multicam_is_enabled",
                                delegate(object sender, ShortcutEventArgs args)
                                {
                                    if (args.Value is bool)
                                    {
                                        m_AutoColorConfig.InputConfigs[colDDR.DdrSourceA.Value].Multicam = (bool) args.Value;
                                        m_AutoColorConfig.InputConfigs[colDDR.DdrSourceB.Value].Multicam = (bool) args.Value;

                                        if (AutoColorUpdated != null)
                                        {
                                            AutoColorUpdated.Invoke(null, EventArgs.Empty);
                                        }
                                    }
                                });
                            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(colDDR.Id + "_autocolor_listen_only_is_enabled",
                                delegate(object sender, ShortcutEventArgs args)
                                {
                                    if (args.Value is bool)
                                    {
                                        m_AutoColorConfig.InputConfigs[colDDR.DdrSourceA.Value].IsListenOnly = (bool) args.Value;
                                        m_AutoColorConfig.InputConfigs[colDDR.DdrSourceB.Value].IsListenOnly = (bool) args.Value;

                                        if (AutoColorUpdated != null)
                                        {
                                            AutoColorUpdated.Invoke(null, EventArgs.Empty);
                                        }
                                    }
                                });
                        }
                    }
                }
                #endregion

                #region Process Audio Inputs
                else if (wr.x is AudioInput)
                {
                    // Audio inputs with a non-blank name and the type "audio" become one column
                    // each.
                    AudioInput audioInput = (wr.x as AudioInput);
                    if (audioInput.InternalName.IsNOTNullOrEmptyOrEmptySpace())
                    {
                        if (ListOfInputTextToInputTypeSWIB2[audioInput.Type] == ColumnType.Audio)
                        {
                            // Audio columns use the internal name as Id without upper-casing, the
                            // localized SoundAllCaps text for both names, and -2 as switcher index
                            // and id string.
                            var audCol = new Column(
                                audioInput.InternalName, GetStringResource("SoundAllCaps"), GetStringResource("SoundAllCaps"), ListOfInputTextToInputTypeSWIB2[audioInput.Type], -2, "-2", null, null, null, false);

                            audCol.AudioNums.AddRange(audioInput.ListOfAudioInputs.Select(
                                audInput => audInput.index));

                            MyColumns.Add(audCol);
                        }
                    }
                }
                #endregion
            }
            // Removes settings entries beyond the sizes recorded in the loop, last first. With no
            // physical inputs handled, the size stays 0 and PhysicalInputs is emptied; the same
            // holds for SimulatedInputs.
            while (m_InputSettings.PhysicalInputs.Count > physicalInputSize)
            {
                m_InputSettings.RemoveFromList(m_InputSettings.PhysicalInputs.Count - 1, "PhysicalInputs");
            }
            while (m_InputSettings.SimulatedInputs.Count > simulatedInputSize)
            {
                m_InputSettings.RemoveFromList(m_InputSettings.SimulatedInputs.Count - 1, "SimulatedInputs");
            }


            // Sorts by column index; OrderBy keeps insertion order among equal indexes. Black is
            // added after the sort, so it always ends last.
            MyColumns = MyColumns.OrderBy(col => col.ColumnIndex)
                .ToList();


            foreach (Column col in MyColumns)
            {
                if (col.ListensToShortcuts)
                {
                    // Each column that listens to shortcuts gets a reset shortcut that restores
                    // its procamp defaults, and does nothing when the procamp is null. The
                    // delegate uses the column of its own iteration.
                    Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(col.Id + "_reset_procamp",
                        delegate(object sender, ShortcutEventArgs args)
                        {
                            if (col.Input.Procamp != null)
                            {
                                col.Input.Procamp.RestoreDefaults(false);
                            }

                        });
                }
            }
            // add Black
            Column blackInput = new Column("Black",
                Strings.Black,
                Strings.Black,
                Constants.ColumnType.Other,
                switcherIndex: -1,
                switcherInputIdStr: "-1",
                switcherResponseName: null,
                switcherCommandName: null,
                switcherAliases: null,
                isIpSource: false);
            // Black uses switcher index -1 and type Other. It is the one column not taken from the
            // input configuration.
            MyColumns.Add(blackInput);

            foreach (Column col in MyColumns)
            {
                // Every column, Black included, reports property changes to
                // OnColumnPropertyChanged.
                col.PropertyChanged += OnColumnPropertyChanged;
            }

            // NumColumns, Columns and the collection items are all filled from the same final
            // MyColumns order.
            newList.NumColumns = MyColumns.Count();
            newList.Columns = MyColumns.ToArray();
            foreach (Column col in newList.Columns)
            {
                newList.Add(col);
            }
            return newList;

        }

        /// <summary>
        /// Fills the hot spots of the column's physical settings entry up to eight. Only the newly
        /// added ones are placed on a unit circle; existing hot spots keep their positions. The
        /// entry at the column's switcher input number must already exist.
        /// </summary>
        private static void SetupHWInputHotSpot(Column phyCol)
        {
            if (m_InputSettings.PhysicalInputs[phyCol.SwitcherInputNumber.Value] != null)
            {
                var hwInput = m_InputSettings.PhysicalInputs[phyCol.SwitcherInputNumber.Value];

                if (hwInput.HotSpots != null)
                {
                    while (hwInput.HotSpots.Count < 8)
                    {
                        hwInput.AddHotSpot();
                        // The angle is 240 degrees minus 300/7 degrees per earlier hot spot,
                        // running from 240 for the first to -60 for the eighth. Example: the first
                        // gets 240 degrees, giving X = -0.5 and Y = -sin 240 = 0.866. The eighth
                        // gets -60 degrees, giving X = 0.5 and Y = 0.866.
                        double angleInDegree = 240d - (hwInput.HotSpots.Count - 1) * 42.857142857142854;
                        hwInput.HotSpots.Last().X = (float)Math.Cos(angleInDegree * Math.PI / 180);
                        hwInput.HotSpots.Last().Y = -(float) Math.Sin(angleInDegree * Math.PI / 180);
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure the simulated settings entry at the column's number is a DdrSimulatedInput,
        /// converting it while keeping its data. It then sets the entry's shortcut prefix and turns
        /// on GenerateAlpha.
        /// </summary>
        private static void SetupColumnForDDR(Column simCol)
        {
            if (!(m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value] is DdrSimulatedInput))
            {
                // Takes the old entry's data before it is removed, so it can be replayed into the
                // new DDR entry.
                List<IBuilderLite> oData = m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value].GetData();

                // Removing and inserting at the same index keeps every other entry at its
                // position.
                m_InputSettings.RemoveFromList(simCol.SwitcherInputNumber.Value, "SimulatedInputs");
                m_InputSettings.InsertDefaultItemToList(simCol.SwitcherInputNumber.Value, "SimulatedInputs",
                    typeof(DdrSimulatedInput));

                // Replays each saved data item into the new entry inside a change block and stamps
                // its view model class with the new entry's type name. The whole replay repeats
                // until the owner reports the change block as synced.
                using (var cb = new RootViewModel.ChangeBlock(m_InputSettings))
                {
                    do
                    {
                        foreach (IBuilderLite builderLite in oData)
                        {
                            m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value].SetNewData(
                                null, builderLite, true);
                            m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value].ViewModelClass =
                                m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value].GetType()
                                    .AssemblyQualifiedName;
                        }
                    } while (!m_InputSettings.Owner.ChangedAndSync(cb));
                }
            }

            // These run whether or not a conversion happened, so an entry that was already a
            // DdrSimulatedInput also gets the prefix and alpha setting.
            m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value].ShortcutsPrefix = simCol.Id.ToLower();
            m_InputSettings.SimulatedInputs[simCol.SwitcherInputNumber.Value].GenerateAlpha = true;
        }

        /// <summary>
        /// Looks the index up in the singleton, not in this instance. When nothing matches and the
        /// index equals Black's column index, Black is returned; otherwise the result is null.
        /// </summary>
        public Column GetColumn(int index)
        {
            Column colByIndex = GetColumnList().GetColumnByColumnIndex(index);
            if (colByIndex != null) return colByIndex;

            if (index == GetColumnList().GetColumnByName("Black").ColumnIndex)
                return GetColumnList().GetColumnByName("Black");

            return null;
        }

        /// <summary>
        /// Returns -1 when no column has this column index.
        /// </summary>
        public int GetSwitcherInputNumber(int columnNumber)
        {
            Column column = GetColumn(columnNumber);
            if (column != null)
                return column.SwitcherInputNumber.Value;
            else
                return -1;
        }


        /// <summary>
        /// Returns the column's AudioNum, or -1 when no column has this column index.
        /// </summary>
        public int GetAudioNum(int columnNumber)
        {
            Column column = GetColumn(columnNumber);
            if (column != null)
                return column.AudioNum;
            else
                return -1;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a column matches when its number and switcher
        /// type both equal the arguments. When a physical number is asked for, a simulated DDR
        /// column also matches if it uses that number as source A or B. Example: physical number 4
        /// finds a DDR column with DdrSourceB = 4 unless an earlier item matches first.
        /// </summary>
        public Column GetColumnBySwitcherInputNumber(int switcherIndex, SwitcherType switType)
        {
            return this.Items.FirstOrDefault(col => col.SwitcherInputNumber == switcherIndex && 
                                                    col.SwitcherType == switType ||
                                                    switType == SwitcherType.Physical &&
                                                    col.SwitcherType == SwitcherType.Simulated &&
                                                    col.Type == ColumnType.DDR &&
                                                    (col.DdrSourceA == switcherIndex || col.DdrSourceB == switcherIndex));


        }
        /// <summary>
        /// Like GetColumnBySwitcherInputNumber with a physical type. The DDR branch drops the
        /// switcher type condition, since the caller's type is fixed to physical here.
        /// </summary>
        public Column GetColumnByPhysicalIndex(int switcherIndex)
        {
            return this.Items.FirstOrDefault(col => col.SwitcherInputNumber == switcherIndex &&
                                                    col.SwitcherType == SwitcherType.Physical ||
                                                    col.SwitcherType == SwitcherType.Simulated &&
                                                    col.Type == ColumnType.DDR &&
                                                    (col.DdrSourceA == switcherIndex || col.DdrSourceB == switcherIndex));
        }

        /// <summary>
        /// The first column whose audio number list contains the index, or null.
        /// </summary>
        public Column GetColumnByAudioNum(int index)
        {
            return this.Items.Where(c => c.AudioNums.Contains(index)).FirstOrDefault();
        }

        /// <summary>
        /// Raises a Reset notification for the whole collection when the index is in range. No item
        /// changes; bound views just re-read all items. Out-of-range indexes do nothing.
        /// </summary>
        public void UpdateColumn(int index)
        {
            if (index >= 0 && index < this.Count)
            {
                var notifyCollectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);

                this.OnCollectionChanged(notifyCollectionChangedEventArgs);
            }
        }


        /// <summary>
        /// Positions at or beyond Count are ignored.
        /// </summary>
        public void CreateColumnShortName(int index, string newName)
        {
            // !!! THIS using the indexing in the list not the Column Index !!!
            if (index < this.Count)
            {
                this.Items[index].CustomShortName = newName;
            }
        }

        public void CreateColumnLongName(int index, string newName)
        {
            // !!! THIS using the indexing in the list not the Column Index !!!
            if (index < this.Count)
            {
                this.Items[index].CustomLongName = newName;
            }
        }


        /// <summary>
        /// Counts this instance's items of the given type.
        /// </summary>
        public int CountOfType(Constants.ColumnType ct)
        {
            int retVal = 0;
            foreach (Column col in this.Items)
            {
                if (col.Type == ct) retVal++;
            }
            return retVal;
        }
        /// <summary>
        /// The column's position among same-typed columns of the singleton, in item order, or -1 if
        /// absent. Example: if the singleton holds CAM1, DDR1, CAM2 in that order, CAM2's position
        /// among its type is 1.
        /// </summary>
        public int GetIndexOfFromType(Column Col)
        {
            List<Column> ColumnListPerType = GetColumnList().Where(x => x.Type == Col.Type).ToList();
            return ColumnListPerType.IndexOf(Col);
        }

        /// <summary>
        /// Returns -1 for a null column instead of throwing.
        /// </summary>
        public int GetColumnNumber(Column col)
        {
            if (col == null)
            {
                return -1;
            }

            return col.ColumnIndex;
        }

        /// <summary>
        /// Returns -1 when no column answers to the name.
        /// </summary>
        public int GetColumnNumber(string columnName)
        {
            Column col = GetColumnByName(columnName);
            if (col == null) return -1;

            return col.ColumnIndex;
        }

        /// <summary>
        /// Uses the enum member's name as the column name.
        /// </summary>
        public int GetColumnNumber(Constants.SwitcherColumn column)
        {
            return GetColumnNumber(column.ToString());
        }

        /// <summary>
        /// The type Count acts as a wildcard, so any column that answers to the name matches.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public Column GetColumnByName(string columnName)
        {
            return GetColumnByName(columnName, Constants.ColumnType.Count);
        }

        public Column GetColumnByName(string columnName, Constants.ColumnType type)
        {
            // "Sound", in any letter case, returns the first audio column from MyColumns, or null
            // when there is none, without searching the items.
            if (!string.IsNullOrEmpty(columnName) && columnName.Equals("Sound", StringComparison.OrdinalIgnoreCase))
                return MyColumns.FirstOrDefault(col => col.Type == Constants.ColumnType.Audio);

            // A null name gives null. Otherwise the result is the first item that answers to the
            // name, with any type when Count is passed or with exactly the given type.
            Column retVal = columnName == null ? null : this.Items.FirstOrDefault(col => 
                (type == Constants.ColumnType.Count && col.AnswersToName(columnName)) ||
                (type == col.Type && col.AnswersToName(columnName)));


            // "black", in any letter case, falls back to the singleton's Black column when this
            // instance has no match, as in lists from GetColumnList(type).
            if (retVal == null && !string.IsNullOrEmpty(columnName) && columnName.Equals("black", StringComparison.OrdinalIgnoreCase))
                retVal = GetColumnList().GetColumnByName("Black");

            return retVal;
        }

        /// <summary>
        /// Case-insensitive match on CustomLongName. Null or empty names give null.
        /// </summary>
        public Column GetColumnByCustomLongName(string columnName)
        {
            if (String.IsNullOrEmpty(columnName))
                return null;

            // When no audio column exists, this check does not match and the search goes on.
            if (columnName.Equals(MyColumns.Where(col => col.Type == Constants.ColumnType.Audio).Select(col => col.CustomLongName).FirstOrDefault(), StringComparison.OrdinalIgnoreCase))
                return MyColumns.FirstOrDefault(col => col.Type == Constants.ColumnType.Audio);

            // Compared by lower-casing both sides.
            var retVal = this.Items.FirstOrDefault(col => col.CustomLongName.ToLower().Equals(columnName.ToLower()));

            return retVal;
        }

        /// <summary>
        /// Same as the long-name lookup, but on CustomShortName.
        /// </summary>
        public Column GetColumnByCustomShortName(string columnName)
        {
            if (String.IsNullOrEmpty(columnName))
                return null;

            // The same audio-first check applies as in the long-name lookup. It does not match if
            // there is no audio column.
            if (columnName.Equals(MyColumns.Where(col => col.Type == Constants.ColumnType.Audio).Select(col => col.CustomShortName).FirstOrDefault(), StringComparison.OrdinalIgnoreCase))
                return MyColumns.FirstOrDefault(col => col.Type == Constants.ColumnType.Audio);


            var retVal = this.Items.FirstOrDefault(col => col.CustomShortName.ToLower().Equals(columnName.ToLower()));

            return retVal;
        }

        /// <summary>
        /// Case-insensitive match on SwitcherModuleId. Null or empty names give null.
        /// </summary>
        public Column GetColumnByInternalSwitcherModuleId(string int_swit_mod_name)
        {
            // The audio column is checked first. This does not match if there is none.
            if (!string.IsNullOrEmpty(int_swit_mod_name) && int_swit_mod_name.Equals(MyColumns.Where(col => col.Type == Constants.ColumnType.Audio).Select(col => col.SwitcherModuleId).FirstOrDefault(), StringComparison.OrdinalIgnoreCase))
                return MyColumns.FirstOrDefault(col => col.Type == Constants.ColumnType.Audio);

            if (!string.IsNullOrEmpty(int_swit_mod_name))
                return this.Items.FirstOrDefault(col => col.SwitcherModuleId.ToLower().Equals(int_swit_mod_name.ToLower()));
            else
                return null;
        }

        /// <summary>
        /// Case-insensitive match on Id.
        /// </summary>
        public Column GetColumnById(string id)
        {
            if (String.IsNullOrEmpty(id))
                return null;

            return this.Items.FirstOrDefault(col => col.Id.ToLower().Equals(id.ToLower()));
        }

        /// <summary>
        /// The first item with this column index, or null.
        /// </summary>
        public Column GetColumnByColumnIndex(int index)
        {
            return this.Items.FirstOrDefault(col => col.ColumnIndex.Equals(index));
        }

        /// <summary>
        /// A module-id lookup limited to RawDdr columns, compared case-insensitively.
        /// </summary>
        public Column GetColumnDDRTransitionType(string int_swit_mod_name)
        {
            return this.Items.Where(Col => Col.Type == ColumnType.RawDdr).FirstOrDefault(col => col.SwitcherModuleId.ToLower().Equals(int_swit_mod_name.ToLower()));

        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it without touching the
        /// collection.
        /// </summary>
        public List<Column> GetColumnByType(Constants.ColumnType Type)
        {

            return this.Items.Where(col => col.Type == Type).ToList();
        }

        /// <summary>
        /// Exposes the shared settings that ConstructColumnList sizes and links to the columns.
        /// </summary>
        public static CombInputSettings InputSettings
        {
            get { return m_InputSettings; }
        }

        /// <summary>
        /// Exposes the shared auto color configuration that the sync handlers and shortcuts write
        /// into.
        /// </summary>
        public static Configuration AutoColorConfig
        {
            get { return m_AutoColorConfig; }
        }


        /// <summary>
        /// Creates the singleton on the first call and returns the same instance on every later
        /// call. EnableCollectionSynchronization lets WPF bindings reach the collection from other
        /// threads by locking ColumnListLockObject.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static ColumnList GetColumnList()
        {

            if (m_ColumnListSingleton == null)
                // make sure this don't get created whilst another thread is currently trying to access this singleton
                NetUtilities.InvokeIfNecessary(
                    (Action)(() =>
                    {
                        // AND make sure this don't get created whilst another thread has locked the above resource
                        if (m_ColumnListSingleton == null)
                        {
                            // The null check repeats inside the delegate, so a list built by a
                            // call that got there first is not replaced.
                            m_ColumnListSingleton = ConstructColumnList();
                            BindingOperations.EnableCollectionSynchronization(m_ColumnListSingleton, ColumnListLockObject);
                        }
                    }));
            return m_ColumnListSingleton;
        }
        /// <summary>
        /// Builds a new filtered ColumnList on each call, holding the singleton's columns of one
        /// type in singleton order. NumColumns counts them while Columns stays null.
        /// </summary>
        public static ColumnList GetColumnList(Constants.ColumnType ctype)
        {


            ColumnList colList = GetColumnList();
            ColumnList ColTypeList = new ColumnList();
            foreach (var Col in colList)
            {
                if (Col.Type == ctype)
                {
                    ColTypeList.Add(Col);
                    ColTypeList.NumColumns++;
                }
            }
            return ColTypeList;
        }


        /// <summary>
        /// Only makes sure the singleton exists. Calling it raises no notification.
        /// </summary>
        public static void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GetColumnList();
        }


        /// <summary>
        /// Maps a column index to a tee source. The column type decides the tee source type, and
        /// the position among same-typed columns gives its index. Example: if the third
        /// HardwareInput column in item order has this column index, the result is a HardWareInput
        /// source with index 2. Unknown indexes and other column types give null.
        /// </summary>
        public static TeeSource GetTeeSourceBySwitcherNumber(int switcherNumber)
        {

            ColumnList columns = GetColumnList();
            var column = columns.FirstOrDefault(x => x.ColumnIndex == switcherNumber);
            if (column == null)
                return null;

            var columnsOfType = columns.Where(x => x.Type == column.Type).ToList();
            if (!columnsOfType.Contains(column))
                return null;

            int index = columnsOfType.IndexOf(column);

            TeeSourceType teeSourceType = TeeSourceType.None;
            switch (column.Type)
            {
                case ColumnType.HardwareInput:
                    teeSourceType = TeeSourceType.HardWareInput;
                    break;
                case ColumnType.DDR:
                    teeSourceType = TeeSourceType.DDR;
                    break;
                case ColumnType.Network:
                    teeSourceType = TeeSourceType.NetworkInput;
                    break;
                case ColumnType.FrameBuffer:
                    teeSourceType = TeeSourceType.FrameBuffer;
                    break;
            }
            // there was not compatible tee source type available
            if (teeSourceType == TeeSourceType.None)
                return null;

            return new TeeSource(teeSourceType, index);
        }

        /// <summary>
        /// Builds the button pages once per instance from the ordered names in SwitcherInputs,
        /// matching each name to a singleton column by case-insensitive Id. Names with no matching
        /// column become null entries. The cache is rebuilt on each call while it is empty.
        /// </summary>
        public Dictionary<int, List<Column>> GetSwitcherBtnColumnListPages()
        {
            if (SwitcherBtnPages.Count == 0)
            {
                SwitcherBtnPages = SwitcherInputs.ListOfInputSwitcherBtnOrder.ToDictionary(
                    kp => kp.Key,
                    kp => kp.Value.Select(name => GetColumnList().FirstOrDefault(Col => name.ToLower().Equals(Col.Id.ToLower()))).ToList()
                    );
            }
            return SwitcherBtnPages;
        }

        /// <summary>
        /// All pages' columns concatenated in dictionary order. The result can hold null entries
        /// and can hold one column more than once when it sits on several pages.
        /// </summary>
        public List<Column> GetFlattenSwitcherBtnColumnListPages()
        {
            return GetSwitcherBtnColumnListPages().SelectMany(x => x.Value).ToList();
        }

        /// <summary>
        /// Page numbers at or beyond the page count give an empty list. Otherwise the cached list
        /// itself is returned, so changes to it show up in later calls. The page keys are taken to
        /// run from 0 to Count - 1.
        /// </summary>
        public List<Column> GetSwitcherBtnColumnListForPage(Switcher.SwitBtnPage pg, bool IsSimpleUI = false)
        {
            var dictSwiBtnPg = GetSwitcherBtnColumnListPages();

            if (dictSwiBtnPg == null || (int)pg >= dictSwiBtnPg.Count)
            {
                return new List<Column>();
            }
            return dictSwiBtnPg[(int)pg];
        }

        /// <summary>
        /// Every page whose list contains the column, in dictionary order; the list is empty when
        /// there are none.
        /// </summary>
        public List<Switcher.SwitBtnPage> GetSwitBtnPagesWhereColumnExist(Column col)
        {
            List<Switcher.SwitBtnPage> pages = new List<Switcher.SwitBtnPage>();

            foreach (var entry in GetSwitcherBtnColumnListPages())
            {
                if (entry.Value.Contains(col))
                    pages.Add((Switcher.SwitBtnPage)entry.Key);
            }

            return pages;
        }

        /// <summary>
        /// The column's position on the page, or -1 when the page number is out of range or the
        /// column is not on it.
        /// </summary>
        public int GetIndexOfColumnFromPage(Switcher.SwitBtnPage pg, Column col)
        {
            var dictSwiBtnPg = GetSwitcherBtnColumnListPages();

            int p = (int)pg;

            if (p < dictSwiBtnPg.Count)
            {
                return dictSwiBtnPg[p].IndexOf(col);
            }

            return -1;
        }
    }
}
