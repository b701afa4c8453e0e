using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces.Constants;
using FrameWork.Win32Utilities;
using Framework.UI;
using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Output;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Components.UI.Switcher.Entities;
namespace Components.UI.Switcher
{
    /// <summary>
    /// Instances come only from Instance. The per-batch tables and AllTypeSourcesActiveState are
    /// ConcurrentDictionary objects touched by several event handlers. The static maps are plain
    /// Dictionary objects that Initialize fills and the rest of this class only reads.
    /// </summary>
    public class ProcessSourceChanges : IDisposable
    {
        /// <summary>
        /// Keyed by the boxed xml_direction value. receiving, NoDirection and normal_direction all
        /// equal Incoming, so they resolve to the same instance. A capacity of 2 is only the
        /// starting size; a third key such as BothServerAndClient still fits.
        /// </summary>
        private static volatile Hashtable instances = new Hashtable(2);
        /// <summary>
        /// Number of source-button rows per virtual input. Initialize moves to the next virtual
        /// input after every 8 rows and restarts the position within the group at 0.
        /// </summary>
        private const int VI_SOURCES_CONST = 8;
        /// <summary>
        /// Set once in Initialize. Where a check is written against Incoming, Incoming reads each
        /// SimulatedInputData's Twin and every other value reads the object itself. Where a check
        /// is written against Outgoing (CallProcessSrcChanges, ProcessDelegateChange4Dsks),
        /// BothServerAndClient also reads the Twin.
        /// </summary>
        private xml_direction XML_DIRECTION;
        /// <summary>
        /// Set at the end of each ProcessSourceChange that does not return early, even when the
        /// value names no known column. Cleared by FinishedProcessingSourceChanges, where it
        /// decides whether InputChanged is raised.
        /// </summary>
        private volatile bool bSourceChanged;
        /// <summary>
        /// Count of leading eAllSwitcherSources values skipped before rows are assigned to virtual
        /// inputs. Initialize sets it to 7 before it is used.
        /// </summary>
        private int iSkipToVirtualInputs = -1;
        private Components.UI.Shortcuts.Shortcuts shortcut = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
        /// <summary>
        /// Read once when the object is built, so this instance keeps the list object that
        /// Switcher.TheColumnList returned at that moment.
        /// </summary>
        private ColumnList m_ColumnList = Switcher.TheColumnList;
        /// <summary>
        /// Static map from an eDSK value to the ColumnIndex of the column named by the first two
        /// characters of that value's name. Only the Incoming instance fills it, and only for
        /// values in Switcher.ListOfAvaileDSKs whose column exists.
        /// </summary>
        internal static Dictionary<eDSK, int> dict_eDSK_Mapped2_VIIndex = new Dictionary<eDSK, int>();
        /// <summary>
        /// Static map from each row past the skipped ones to the SwitcherInputNumber of the
        /// virtual-input or PREVIZ column that owns it. A row's presence here is how ProcessTheData
        /// and ProcessSourceChange recognise a virtual-input row. The map stays empty when the
        /// column list has no such columns.
        /// </summary>
        public static Dictionary<eAllSwitcherSources, int>
            dict_eSourceButtonRows_Mapped2_VIIndex = new Dictionary<eAllSwitcherSources, int>();
        /// <summary>
        /// Static map from a row to its role on the switcher. Virtual-input rows get their
        /// position, 0 to 7, within their group of eight. The main bus adds Main, Preview and as
        /// many DSK rows as Switcher.iMain_num_dsks allows. Only rows in this map get a state
        /// entry.
        /// </summary>
        public static Dictionary<eAllSwitcherSources, eSwitcherSources>
            eAllSwitcherSrcsMapped2eSwitcherSrcs = new Dictionary<eAllSwitcherSources, eSwitcherSources>();
        /// <summary>
        /// Static map from each eDSK value except None to a T-bar type number that restarts at 0 on
        /// each value whose name ends in Bkgd. It is filled with Add whenever an Incoming instance
        /// initializes, and Instance allows that only once because it caches that instance.
        /// </summary>
        public static Dictionary<eDSK, eTBarType> dictEDSK2ETBARTYPE = new Dictionary<eDSK, eTBarType>();
        /// <summary>
        /// Snapshot built by the last ProcessSourceChange that got past all checks;
        /// FinishedProcessingSourceChanges consumes it. ClearOutData leaves it in place. A finish
        /// after a change that built no new snapshot therefore raises the previous snapshot again,
        /// or null if none was ever built.
        /// </summary>
        private InputChangedArgs SourceChangedArguments = null;
        private Dictionary<eAllSwitcherSources, SourceActive> AllSourcesState =
            new Dictionary<eAllSwitcherSources, SourceActive>();

        /// <summary>
        /// Raised by FinishedProcessingSourceChanges once for each batch that set bSourceChanged.
        /// </summary>
        public event EventHandler<InputChangedArgs> InputChanged;

        /// <summary>
        /// Disposed only on an explicit Dispose call; the finalizer path leaves it alone.
        /// </summary>
        private readonly System.Threading.ReaderWriterLockSlim rwl = new System.Threading.ReaderWriterLockSlim();

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false, so nothing is released here.
        /// </summary>
        ~ProcessSourceChanges()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns the cached instance for dir, creating and initializing it on first request. The
        /// instance is added to the table before Initialize runs. If Initialize throws, the entry
        /// stays and later calls return that partly initialized instance.
        /// </summary>
        public static ProcessSourceChanges Instance(xml_direction dir)
        {
            if (instances.Count == 0 || !instances.Contains(dir))
            {
                ProcessSourceChanges i;
                instances.Add(dir, i = new ProcessSourceChanges());
                i.Initialize(dir);
            }

            // The as cast gives null only if something other than a ProcessSourceChanges is stored
            // under dir, and Instance never stores anything else.
            return instances[dir] as ProcessSourceChanges;
        }

        /// <summary>
        /// Private, so every instance comes from Instance and goes through Initialize.
        /// </summary>
        private ProcessSourceChanges()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from calling Dispose(false) later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit path, with disposing true, releases rwl; with false nothing is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (rwl != null)
                {
                    rwl.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// Rows that stand for the twelve network outputs being on program. Position i matches
        /// position i in _myNetOutHwInputs and the physical input whose internal module id is i.
        /// ProcessNetOutput and ProcessSourceChange ignore outputs from the thirteenth onward.
        /// </summary>
        private List<eAllSwitcherSources> NetInpOutOnProgram = new List<eAllSwitcherSources>()
        {
            eAllSwitcherSources.NetInpOutOnPrg1, eAllSwitcherSources.NetInpOutOnPrg2, eAllSwitcherSources.NetInpOutOnPrg3,
            eAllSwitcherSources.NetInpOutOnPrg4, eAllSwitcherSources.NetInpOutOnPrg5, eAllSwitcherSources.NetInpOutOnPrg6,
            eAllSwitcherSources.NetInpOutOnPrg7, eAllSwitcherSources.NetInpOutOnPrg8, eAllSwitcherSources.NetInpOutOnPrg9,
            eAllSwitcherSources.NetInpOutOnPrg10, eAllSwitcherSources.NetInpOutOnPrg11, eAllSwitcherSources.NetInpOutOnPrg12
        };

        /// <summary>
        /// Maps the delegate names returned by IsAnyDskKeyDelegated to their rows.
        /// ProcessDelegateChange4Dsks also uses a key's position in Keys as the DSK index. That
        /// relies on the keys enumerating in the insertion order written here: main_background 0,
        /// main_dsk1 1, and so on up to main_dsk4 4.
        /// </summary>
        private Dictionary<string, eAllSwitcherSources> dumb = new Dictionary<string, eAllSwitcherSources>()
        {
            {"main_background", eAllSwitcherSources.Preview},
            {"main_dsk1", eAllSwitcherSources.Dsk1},
            {"main_dsk2", eAllSwitcherSources.Dsk2},
            {"main_dsk3", eAllSwitcherSources.Dsk3},
            {"main_dsk4", eAllSwitcherSources.Dsk4},
        };

        /// <summary>
        /// Several names share Incoming's value, so any test against Incoming also matches
        /// receiving, NoDirection and normal_direction, and Instance returns one shared instance
        /// for all four. BothServerAndClient has value 2 and fails every Incoming and Outgoing
        /// test.
        /// </summary>
        public enum xml_direction
        {
            Incoming = 0,
            Outgoing = 1,
            BothServerAndClient,
            // The main program's name for the receiving side.
            receiving = Incoming,
            // The side whose changes SimulatedInputData copies silently into its outgoing twin.
            NoDirection = Incoming,
            normal_direction = Incoming,
        }

        /// <summary>
        /// Current state of every mapped row: First is the selected column's ColumnIndex and Second
        /// its SourceActive state. InitAllTypeSourcesActiveState creates the entries once; they are
        /// then updated in place through the Pair and never removed. The indexer used throughout
        /// therefore throws KeyNotFoundException for any row absent from
        /// eAllSwitcherSrcsMapped2eSwitcherSrcs.
        /// </summary>
        private ConcurrentDictionary<eAllSwitcherSources, Pair<int, SourceActive>>
            AllTypeSourcesActiveState =
                new ConcurrentDictionary<eAllSwitcherSources, Pair<int, SourceActive>>();


        /// <summary>
        /// Rows touched in the current batch, each with its column index, including children of
        /// virtual inputs found by TraverseVirtualInputChildren2. ClearOutData empties it.
        /// </summary>
        private ConcurrentDictionary<eAllSwitcherSources, int> InputsChanged = new ConcurrentDictionary<eAllSwitcherSources, int>();
        /// <summary>
        /// Rows whose columns are on program, collected over the batch from network outputs and
        /// from walks of the main bus. ProcessTheData turns them into ActiveOnMain.
        /// </summary>
        private ConcurrentDictionary<eAllSwitcherSources, int> InputsOnOutput = new ConcurrentDictionary<eAllSwitcherSources, int>();
        /// <summary>
        /// Rows whose columns are on preview. It is cleared at the start of the preview step of
        /// each ProcessSourceChange and refilled from the delegated background and DSK keys.
        /// </summary>
        private ConcurrentDictionary<eAllSwitcherSources, int> InputsOnPreview = new ConcurrentDictionary<eAllSwitcherSources, int>();
        /// <summary>
        /// State per ColumnIndex. Every column is reset to NotActive before ProcessTheData applies
        /// the program and preview rows. Each snapshot and GetAllSourcesCurrentState take a copy.
        /// </summary>
        private ConcurrentDictionary<int, SourceActive> allInputsActiveState = new ConcurrentDictionary<int, SourceActive>();

        /// <summary>
        /// Resolves the video source notifier and returns it only for Incoming; every other
        /// direction gets null. Removing the handler before adding it keeps at most one
        /// subscription on the returned notifier, however often the getter runs. This matters
        /// because every snapshot that ProcessSourceChange builds reads the getter again.
        /// </summary>
        public ISourceNotifier IpNotifier
        {
            get
            {
                ISourceNotifier notifier = null;
                if (XML_DIRECTION == xml_direction.Incoming)
                {
                    var service = ServiceResolver.ResolveService<ISourceService>();
                    notifier = service == null ? null : service.GetNotifierForExternalInputViewModel("Video");
                    if (notifier != null)
                    {
                        notifier.SourceChanged -= IpsourceService_SourceChanged;
                        notifier.SourceChanged += IpsourceService_SourceChanged;
                    }
                }

                return notifier;
            }
        }

        /// <summary>
        /// Instance calls this once, right after construction. The static maps must be filled
        /// before InitAllTypeSourcesActiveState runs, because it creates state only for rows found
        /// in eAllSwitcherSrcsMapped2eSwitcherSrcs. Event subscriptions come last.
        /// </summary>
        private void Initialize(xml_direction XML_DIR)
        {
            XML_DIRECTION = XML_DIR;
            // Every instance ends its batch on this shared notification, whatever its direction.
            Switcher.FinishedProcessingMsgs += FinishedProcessingSourceChanges;

            iSkipToVirtualInputs = 7;
            var iVirtualInputCounter = 0;
            var iVISourceCounter = 0;
            var iCounter = 0;
            // These per-instance tables are created afresh here, replacing the ones made by the
            // field initializers.
            dictSourcesCameONoOFF = new Dictionary<int, bool>();
            SourcesOnOutputChanges = new Dictionary<int, bool>();
            dictPrevActiveColumnSources = new Dictionary<int, SourceActive>();

            // Seeds one entry per column whose type is not RawDdr or Count.
            // ProcessSourceOnOutputChanges reads dictSourcesCameONoOFF through the same filter, so
            // the two sets of keys have to match.
            m_ColumnList
                .Where(col => (col.Type != ColumnType.RawDdr) && (col.Type != ColumnType.Count))
                .ForEach(ddr =>
            {
                dictSourcesCameONoOFF.Add(ddr.ColumnIndex, false);
                dictPrevActiveColumnSources.Add(ddr.ColumnIndex, SourceActive.NotActive);
            });
            if (XML_DIRECTION == xml_direction.Incoming)
            {
                var intIdx = 0;
                // Walks eDSK values in the order Enum.GetValues returns them, numbering the T-bar
                // type from 0 after each Bkgd value. For example, a Bkgd value gets 0 and the two
                // values after it get 1 and 2, until the next Bkgd value restarts at 0.
                foreach (eDSK eD in Enum.GetValues(typeof(eDSK)))
                {
                    if (eD != eDSK.None)
                    {
                        if (eD.ToString().EndsWith("Bkgd"))
                        {
                            intIdx = 0;
                        }

                        dictEDSK2ETBARTYPE.Add(eD, (eTBarType)(0 + intIdx));
                        intIdx += 1;
                    }
                }
            }

            var listOfMEs = new List<int>();
            // SwitcherInputNumber of every virtual-input column and of the column whose Id is
            // PREVIZ, in column-list order. Value is read directly, so each of these columns must
            // have an input number.
            listOfMEs.AddRange(from s in m_ColumnList where (s.Type == ColumnType.VirtualInput) || (s.Id.Equals("PREVIZ")) select s.SwitcherInputNumber.Value);
            // The static maps are filled only while both are empty. The first instance to
            // initialize fills them, and later instances reuse them.
            if ((dict_eSourceButtonRows_Mapped2_VIIndex.Count() == 0) && (eAllSwitcherSrcsMapped2eSwitcherSrcs.Count() == 0))
            {

                // Assigns the rows after the first seven, in groups of eight, to successive
                // entries of listOfMEs. Suppose the two owners have input numbers 20 and 21. Rows
                // 1 to 8 then map to 20 with positions 0 to 7, and rows 9 to 16 map to 21 with
                // positions 0 to 7. Rows 17 onward stay on 21, because the counter never passes
                // the last owner, while positions keep restarting at 0.
                Enum.GetValues(typeof(eAllSwitcherSources)).Cast<eAllSwitcherSources>().Skip(iSkipToVirtualInputs).Where(enSBR => enSBR != eAllSwitcherSources.None)
                    .ForEach(eSBR =>
                        {
                            // With no virtual inputs, rows still get a position but no owner, so
                            // they are never treated as virtual-input rows.
                            if (listOfMEs.Count != 0)
                            {
                                dict_eSourceButtonRows_Mapped2_VIIndex.Add(eSBR,
                                    listOfMEs.ElementAt(iVirtualInputCounter));
                            }

                            eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eSBR, (eSwitcherSources) iVISourceCounter++);
                            // iCounter counts rows from 1, so the test is true after rows 8, 16
                            // and so on.
                            if ((++iCounter % VI_SOURCES_CONST) == 0)
                            {
                                if (iVirtualInputCounter + 1 < listOfMEs.Count)
                                {
                                    ++iVirtualInputCounter;
                                }

                                iVISourceCounter = 0;
                            }
                        });

                //main bus section
                eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eAllSwitcherSources.Main, eSwitcherSources.Main);
                eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eAllSwitcherSources.Preview, eSwitcherSources.Preview);
                // DSK rows exist only up to the configured number of main DSKs. With
                // iMain_num_dsks of 2, Dsk3 and Dsk4 stay unmapped and get no state entry.
                if (Switcher.iMain_num_dsks > 0)
                {
                    eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eAllSwitcherSources.Dsk1, eSwitcherSources.DSK1);
                }

                if (Switcher.iMain_num_dsks > 1)
                {
                    eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eAllSwitcherSources.Dsk2, eSwitcherSources.DSK2);
                }

                if (Switcher.iMain_num_dsks > 2)
                {
                    eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eAllSwitcherSources.Dsk3, eSwitcherSources.DSK3);
                }

                if (Switcher.iMain_num_dsks > 3)
                {
                    eAllSwitcherSrcsMapped2eSwitcherSrcs.Add(eAllSwitcherSources.Dsk4, eSwitcherSources.DSK4);
                }

                iVirtualInputCounter = 0;
                iCounter = 1;

                if (XML_DIRECTION == xml_direction.Incoming)
                {
                    // Skips the first seven eDSK values, then maps each remaining value other than
                    // the Bkgd ones and None to the column named by its first two characters. For
                    // example, a value whose name starts with V3 maps to the ColumnIndex of the
                    // column named V3, provided that DSK is available and the column exists.
                    Enum.GetValues(typeof (eDSK)).Cast<eDSK>().Skip(7).ForEach(eDsk =>
                    {
                        switch (eDsk)
                        {
                            case eDSK.V1_Bkgd:
                            case eDSK.V2_Bkgd:
                            case eDSK.V3_Bkgd:
                            case eDSK.V4_Bkgd:
                            case eDSK.V5_Bkgd:
                            case eDSK.V6_Bkgd:
                            case eDSK.V7_Bkgd:
                            case eDSK.V8_Bkgd:
                            case eDSK.None:
                                break;
                            default:
                                if ((Switcher.ListOfAvaileDSKs.Contains(eDsk))
                                    &&
                                    (m_ColumnList.GetColumnByName(eDsk.ToString().Substring(0, 2)) != null)
                                    )
                                {
                                    var columnIndex =
                                        m_ColumnList.GetColumnByName(eDsk.ToString().Substring(0, 2))
                                            .ColumnIndex;
                                    dict_eDSK_Mapped2_VIIndex.Add(eDsk, columnIndex);
                                }
                                break;
                        }
                    });
                }
            }

            // Needs the row maps above; it creates one state entry per mapped row.
            InitAllTypeSourcesActiveState();

            var TotalMainTBars = Switcher.iTotalMainTBars;
            var TotalMETBarsPerSwitcherPane = Switcher.iTotalMETBarsPerSwitcherPane;

            var iVirtualInputs = m_ColumnList.Count(col => col.Type == ColumnType.VirtualInput);
            var iTotalSources = TotalMainTBars + (iVirtualInputs*TotalMETBarsPerSwitcherPane);

            // The Incoming instance watches the Twin of each output-side SimulatedInputData with
            // the general handler. The other directions watch the objects themselves with it, and
            // also watch the Twins with SimulatedInputIncomingDataChanged, which only reacts to
            // T-bar speeds dropping to zero. DDR and ME_FOLLOW data are left out in both cases.
            if (XML_DIRECTION == xml_direction.Incoming)
            {
                var shortcut = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
                shortcut.AttachToStateChange("main_delegate", OnShortcutStateChanged);
                // Read for its side effect: the getter subscribes IpsourceService_SourceChanged to
                // the notifier.
                var notifier = IpNotifier;
                if (Switcher.ListOfAllOutSimulatedInputData != null)
                {
                    Switcher.ListOfAllOutSimulatedInputData.ForEach(simInpData =>
                        {
                            if ((simInpData.SimInpDataType != eSimInpDataType.DDR1)
                                && (simInpData.SimInpDataType != eSimInpDataType.DDR2)
                                && (simInpData.SimInpDataType != eSimInpDataType.DDR3)
                                && (simInpData.SimInpDataType != eSimInpDataType.DDR4)
                                && (simInpData.SimInpDataType != eSimInpDataType.ME_FOLLOW))
                            {
                                simInpData.Twin.SimulatedInputDataChanged +=
                                    SimulatedInputDataChanged;
                            }
                        });
                }
            }
            else
            {
                if (Switcher.ListOfAllOutSimulatedInputData != null)
                {
                    Switcher.ListOfAllOutSimulatedInputData.ForEach(simInpData =>
                        {
                            if ((simInpData.SimInpDataType != eSimInpDataType.DDR1)
                                && (simInpData.SimInpDataType != eSimInpDataType.DDR2)
                                && (simInpData.SimInpDataType != eSimInpDataType.DDR3)
                                && (simInpData.SimInpDataType != eSimInpDataType.DDR4)
                                && (simInpData.SimInpDataType != eSimInpDataType.ME_FOLLOW))
                            {
                                simInpData.SimulatedInputDataChanged +=
                                    SimulatedInputDataChanged;
                                simInpData.Twin.SimulatedInputDataChanged +=
                                    SimulatedInputIncomingDataChanged;
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Turns a preset source into the string stored for it. With any mode other than No, a
        /// non-empty preset is returned as given. With No, or an empty preset, the result is the
        /// matching column's SwitcherModuleId. Failing that, it is the index of a physical input
        /// whose internal name matches case-insensitively, and otherwise an empty string. For
        /// example, with No and a preset naming column DDR3, the result is that column's
        /// SwitcherModuleId.
        /// </summary>
        public static string SetSource(SimulatedInputData.SaveSourceAsInputName SaveAsInputName, string strSrc)
        {
            var strSrcA = (SaveAsInputName == SimulatedInputData.SaveSourceAsInputName.No) ? string.Empty : strSrc;
            if (strSrcA.Equals(string.Empty))
            {
                if (Switcher.TheColumnList.GetColumnByName(strSrc) != null)
                {
                    strSrcA = Switcher.TheColumnList.GetColumnByName(strSrc).SwitcherModuleId;
                }
                else if (SwitcherInputs.GetPhysicalInputs().Any(pis => pis.InternalName.ToLower().FastEquals(strSrc.ToLower())))
                {
                    strSrcA = SwitcherInputs.GetPhysicalInputIndexByName(strSrc).ToString();
                }
            }

            return strSrcA;
        }


        // keep track of the most recently active sources to update the output tile color
        public Dictionary<int, SourceActive> GetAllSourcesCurrentState()
        {
            // Returns a separate Dictionary that callers can keep or change without affecting this
            // instance. Before any column state exists, it returns a new empty one.
            if ((allInputsActiveState != null) && (allInputsActiveState.Count != 0))
            {
                return allInputsActiveState.ToDictionary(kv => kv.Key, kv => kv.Value);
            }

            return new Dictionary<int, SourceActive>();
        }

        /// <summary>
        /// Resolves the eight default sources, filling each empty result from a fallback chain. B
        /// falls back to DDR3 (FlashMV only), then A. C falls back to DDR2, then B. D falls back to
        /// DDR4 (FlashMV only), then GFX2, then C. Overlays 2 to 4 each fall back to the one
        /// before, while overlay 1 may stay empty. Fallbacks use SwitcherModuleId whatever the
        /// mode. For example, on another product with empty presets for B and C and no DDR2 column,
        /// both end up equal to A.
        /// </summary>
        public static void GetDefaultSources(SimulatedInputData.SaveSourceAsInputName SaveAsInputName,
            out string DefSourceASource, out string DefSourceBSource,
            out string DefSourceCSource, out string DefSourceDSource,
            out string DefOvr1Source, out string DefOvr2Source, out string DefOvr3Source, out string DefOvr4Source)
        {
            var productType = FrameWork.Versions.CLR.Access.ProductType();
            // On FlashMV, the presets for B and overlays 1 and 2 are overwritten on Switcher
            // itself before being read. Every later reader of those fields therefore sees DDR2,
            // DDR3 and DDR4.
            if (productType == ProductType.FlashMV)
            {
                Switcher.DefSourceBSource = "DDR2";
                Switcher.DefOvr1Source = "DDR3";
                Switcher.DefOvr2Source = "DDR4";
            }

            var strPresetSourceA = Switcher.DefSourceASource;
            DefSourceASource = SetSource(SaveAsInputName, strPresetSourceA);

            strPresetSourceA = Switcher.DefSourceBSource;
            DefSourceBSource = SetSource(SaveAsInputName, strPresetSourceA);
            if ((DefSourceBSource.Equals(string.Empty))
                && (productType == ProductType.FlashMV)
                && (Switcher.TheColumnList.GetColumnByName("DDR3") != null)
                )
            {
                DefSourceBSource = Switcher.TheColumnList.GetColumnByName("DDR3").SwitcherModuleId;
            }

            if (DefSourceBSource.Equals(string.Empty))
            {
                DefSourceBSource = DefSourceASource;
            }

            strPresetSourceA = Switcher.DefSourceCSource;
            DefSourceCSource = SetSource(SaveAsInputName, strPresetSourceA);
            if ((DefSourceCSource.Equals(string.Empty)) && (Switcher.TheColumnList.GetColumnByName("DDR2") != null))
            {
                DefSourceCSource = Switcher.TheColumnList.GetColumnByName("DDR2").SwitcherModuleId;
            }

            if (DefSourceCSource.Equals(string.Empty))
            {
                DefSourceCSource = DefSourceBSource;
            }

            strPresetSourceA = Switcher.DefSourceDSource;
            DefSourceDSource = SetSource(SaveAsInputName, strPresetSourceA);
            // The FlashMV branch wins when its column exists. Otherwise, including on FlashMV
            // without a DDR4 column, an empty D tries GFX2.
            if ((DefSourceDSource.Equals(string.Empty))
                && (productType == ProductType.FlashMV)
                && (Switcher.TheColumnList.GetColumnByName("DDR4") != null)
                )
            {
                DefSourceDSource = Switcher.TheColumnList.GetColumnByName("DDR4").SwitcherModuleId;
            }
            else if ((DefSourceDSource.Equals(string.Empty))
                     && (Switcher.TheColumnList.GetColumnByName("GFX2") != null)
                )
            {
                DefSourceDSource = Switcher.TheColumnList.GetColumnByName("GFX2").SwitcherModuleId;
            }

            if (DefSourceDSource.Equals(string.Empty))
            {
                DefSourceDSource = DefSourceCSource;
            }

            strPresetSourceA = Switcher.DefOvr1Source;
            DefOvr1Source = SetSource(SaveAsInputName, strPresetSourceA);

            strPresetSourceA = Switcher.DefOvr2Source;
            DefOvr2Source = SetSource(SaveAsInputName, strPresetSourceA);

            if (DefOvr2Source.Equals(string.Empty))
            {
                DefOvr2Source = DefOvr1Source;
            }

            strPresetSourceA = Switcher.DefOvr3Source;
            DefOvr3Source = SetSource(SaveAsInputName, strPresetSourceA);

            if (DefOvr3Source.Equals(string.Empty))
            {
                DefOvr3Source = DefOvr2Source;
            }

            strPresetSourceA = Switcher.DefOvr4Source;
            DefOvr4Source = SetSource(SaveAsInputName, strPresetSourceA);

            if (DefOvr4Source.Equals(string.Empty))
            {
                DefOvr4Source = DefOvr3Source;
            }
        }

        /// <summary>
        /// Handles the Twin side on instances other than Incoming. Each block fires only when the
        /// changed and previous data both carry the value and the speed has just dropped from
        /// nonzero to zero. A background drop also requires the first switcher view model to be in
        /// Dsk pane mode. The DSK and FTB drops re-send the current Main column through
        /// TriggerSourceChange. Every block that fires ends its batch at once instead of waiting
        /// for FinishedProcessingMsgs.
        /// </summary>
        private void SimulatedInputIncomingDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
            var changedInput = sender as SimulatedInputData;

            //this code handles the main TBar Speed=0 -ME1-M/E COLLISION CODE
            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> currentBkgdTBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd,
                    out ValueWrapper<string> prevBkgdTBarSpeedDouble))
            {
                var currentdBkgdTBarSpeedDouble = currentBkgdTBarSpeedDouble.Value;
                var prevdBkgdTBarSpeedDouble = prevBkgdTBarSpeedDouble.Value;
                if (Switcher.ListOfTheSwitcherViewModels.First().SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                {
                    // The background speed arrives as text. Only the part before the first comma
                    // is parsed, using the current culture, so "2,1" reads as 2.
                    var dcurrentdBkgdTBarSpeedDouble = Convert.ToDouble(currentdBkgdTBarSpeedDouble.Contains(",")
                        ? currentdBkgdTBarSpeedDouble.Split(',')[0]
                        : currentdBkgdTBarSpeedDouble);
                    var dprevdBkgdTBarSpeedDouble = Convert.ToDouble(prevdBkgdTBarSpeedDouble.Contains(",")
                        ? prevdBkgdTBarSpeedDouble.Split(',')[0]
                        : prevdBkgdTBarSpeedDouble);

                    if (dcurrentdBkgdTBarSpeedDouble == 0 && dprevdBkgdTBarSpeedDouble != 0)
                    {
                        // The Preview row is pointed at source B here because ProcessSourceChange
                        // only rewrites the Main row, and its delegated-background step reads the
                        // Preview row's column.
                        if (changedInput.bIsMain)
                        {
                            AllTypeSourcesActiveState[eAllSwitcherSources.Main].Update(
                                changedInput.SourceAColumn().ColumnIndex, SourceActive.ActiveOnMain);
                            AllTypeSourcesActiveState[eAllSwitcherSources.Preview].Update(
                                changedInput.SourceBColumn().ColumnIndex, SourceActive.ActiveOnPreview);
                        }

                        ProcessSourceChange(changedInput.SourceASource, eAllSwitcherSources.Main);
                        // Ends the batch immediately, raising InputChanged if the re-send flagged
                        // a change.
                        FinishedProcessingSourceChanges(null, EventArgs.Empty);
                    }
                }
            }

            // DSK and FTB speeds arrive as numbers, so these blocks compare them directly.
            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out ValueWrapper<double> Dsk1TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd,
                    out ValueWrapper<double> prevBkgd1TBarSpeedDouble))
            {
                var currentdBkg1dTBarSpeedDouble = Dsk1TBarSpeedDouble.Value;
                var prevdBkgd1TBarSpeedDouble = prevBkgd1TBarSpeedDouble.Value;

                if (currentdBkg1dTBarSpeedDouble == 0 && prevdBkgd1TBarSpeedDouble != 0)
                {
                    TriggerSourceChange();
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out ValueWrapper<double> Dsk2TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd,
                    out ValueWrapper<double> prevBkgd2TBarSpeedDouble))
            {
                var currentdBkg2dTBarSpeedDouble = Dsk2TBarSpeedDouble.Value;
                var prevdBkgd2TBarSpeedDouble = prevBkgd2TBarSpeedDouble.Value;

                if (currentdBkg2dTBarSpeedDouble == 0 && prevdBkgd2TBarSpeedDouble != 0)
                {
                    TriggerSourceChange();
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out ValueWrapper<double> Dsk3TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd,
                    out ValueWrapper<double> prevBkgd3TBarSpeedDouble))
            {
                var currentdBkg3dTBarSpeedDouble = Dsk3TBarSpeedDouble.Value;
                var prevdBkgd3TBarSpeedDouble = prevBkgd3TBarSpeedDouble.Value;

                if (currentdBkg3dTBarSpeedDouble == 0 && prevdBkgd3TBarSpeedDouble != 0)
                {
                    TriggerSourceChange();
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out ValueWrapper<double> Dsk4TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd,
                    out ValueWrapper<double> prevBkgd4TBarSpeedDouble))
            {
                var currentdBkg4dTBarSpeedDouble = Dsk4TBarSpeedDouble.Value;
                var prevdBkgd4TBarSpeedDouble = prevBkgd4TBarSpeedDouble.Value;

                if (currentdBkg4dTBarSpeedDouble == 0 && prevdBkgd4TBarSpeedDouble != 0)
                {
                    TriggerSourceChange();
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out ValueWrapper<double> FtbTBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd,
                    out ValueWrapper<double> prevFtbTBarSpeedDouble))
            {
                var currentdFtbTBarSpeedDouble = FtbTBarSpeedDouble.Value;
                var prevdFtbTBarSpeedDouble = prevFtbTBarSpeedDouble.Value;

                if (currentdFtbTBarSpeedDouble == 0 && prevdFtbTBarSpeedDouble != 0)
                {
                    TriggerSourceChange();
                }
            }
        }

        /// <summary>
        /// General handler for one SimulatedInputData, or its Twin on the Incoming instance. Source
        /// fields are handled in the fixed order A, B, C, D, then DSK1 to DSK4. Each is re-sent to
        /// ProcessSourceChange with the new value and the row that field belongs to on the sender.
        /// The T-bar blocks that follow react to a position or speed moving between zero and
        /// nonzero. None of these blocks ends the batch; that waits for
        /// FinishedProcessingSourceChanges.
        /// </summary>
        private void SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
        {
            var changedInput = sender as SimulatedInputData;

            eAllSwitcherSources eCurrentSrc = eAllSwitcherSources.None;


            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.SourceASource, out ValueWrapper<string> strSrcAPresetValue))
            {
                eCurrentSrc = changedInput.eSourceA;
                ProcessSourceChange(strSrcAPresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.SourceBSource, out ValueWrapper<string> strSrcBPresetValue))
            {
                eCurrentSrc = changedInput.eSourceB;
                ProcessSourceChange(strSrcBPresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.SourceCSource, out ValueWrapper<string> strSrcCPresetValue))
            {
                eCurrentSrc = changedInput.eSourceC;
                ProcessSourceChange(strSrcCPresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.SourceDSource, out ValueWrapper<string> strSrcDPresetValue))
            {
                eCurrentSrc = changedInput.eSourceD;
                ProcessSourceChange(strSrcDPresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk1Source, out ValueWrapper<string> strDSK1PresetValue))
            {
                eCurrentSrc = changedInput.eDSK1Source;
                ProcessSourceChange(strDSK1PresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk2Source, out ValueWrapper<string> strDSK2PresetValue))
            {
                eCurrentSrc = changedInput.eDSK2Source;
                ProcessSourceChange(strDSK2PresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk3Source, out ValueWrapper<string> strDSK3PresetValue))
            {
                eCurrentSrc = changedInput.eDSK3Source;
                ProcessSourceChange(strDSK3PresetValue.Value, eCurrentSrc);
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk4Source, out ValueWrapper<string> strDSK4PresetValue))
            {
                eCurrentSrc = changedInput.eDSK4Source;
                ProcessSourceChange(strDSK4PresetValue.Value, eCurrentSrc);
            }


            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos, out ValueWrapper<string> currentBkgdTBarPositionDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarPos,
                    out ValueWrapper<string> prevBkgdTBarPositionDouble))
            {
                var cBkgdTBarPos = currentBkgdTBarPositionDouble.Value;
                var pBkgdTBarPos = prevBkgdTBarPositionDouble.Value;
                if (changedInput.SwitModel != null)
                {
                    // Positions are parsed with the invariant culture, unlike the speeds below.
                    // Only the text before the first comma counts, so "0.5,1" reads as 0.5.
                    var currentTBarPosition = cBkgdTBarPos.Contains(',')
                    ? Convert.ToDouble(cBkgdTBarPos.Split(',')[0], CultureInfo.InvariantCulture)
                    : Convert.ToDouble(cBkgdTBarPos, CultureInfo.InvariantCulture);
                    var prevTBarPosition = pBkgdTBarPos.Contains(',')
                        ? Convert.ToDouble(pBkgdTBarPos.Split(',')[0], CultureInfo.InvariantCulture)
                        : Convert.ToDouble(pBkgdTBarPos, CultureInfo.InvariantCulture);


                    // TraverseVirtualInputChildren2 collects source B in Dsk mode only while the
                    // background T-bar is off zero. Crossing zero in either direction therefore
                    // re-sends it.
                    if (changedInput.SwitModel.TheSwitcherPaneData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk)
                    {
                        // MESwitcherPaneMode
                        var bAttemptUpdate = (prevTBarPosition == 0 && currentTBarPosition != 0) ||
                                             (prevTBarPosition != 0 && currentTBarPosition == 0);
                        if (bAttemptUpdate)
                        {
                            eCurrentSrc = changedInput.eSourceB;
                            ProcessSourceChange(changedInput.SourceBSource, eCurrentSrc);
                        }
                    }
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos, out ValueWrapper<double> currentDsk1TBarPositionDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarPos,
                    out ValueWrapper<double> prevDSK1TBarPositionDouble))
            {
                var currentdDsk1Position = currentDsk1TBarPositionDouble.Value;
                var dPrevDsk1Position = prevDSK1TBarPositionDouble.Value;

                // Both branches make the same call. Together they fire when exactly one of the
                // previous and current positions is zero: for example 0 to 0.3 or 0.3 to 0, but
                // not 0.3 to 0.6.
                if ((dPrevDsk1Position == 0 && currentdDsk1Position != 0))
                {
                    ProcessSourceChange(changedInput.DSK1Source, changedInput.eDSK1Source);
                }
                else if ((dPrevDsk1Position != 0 && currentdDsk1Position == 0))
                {
                    ProcessSourceChange(changedInput.DSK1Source, changedInput.eDSK1Source);
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos, out ValueWrapper<double> currentDsk2TBarPositionDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarPos,
                    out ValueWrapper<double> prevDSK2TBarPositionDouble))
            {
                var currentdDsk2Position = currentDsk2TBarPositionDouble.Value;
                var dPrevDsk2Position = prevDSK2TBarPositionDouble.Value;

                if (dPrevDsk2Position == 0 && currentdDsk2Position != 0)
                {
                    ProcessSourceChange(changedInput.DSK2Source, changedInput.eDSK2Source);
                }
                else if (dPrevDsk2Position != 0 && currentdDsk2Position == 0)
                {
                    ProcessSourceChange(changedInput.DSK2Source, changedInput.eDSK2Source);
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos, out ValueWrapper<double> currentDsk3TBarPositionDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarPos,
                    out ValueWrapper<double> prevDSK3TBarPositionDouble))
            {
                var currentdDsk3Position = currentDsk3TBarPositionDouble.Value;
                var dPrevDsk3Position = prevDSK3TBarPositionDouble.Value;

                if (dPrevDsk3Position == 0 && currentdDsk3Position != 0)
                {
                    ProcessSourceChange(changedInput.DSK3Source, changedInput.eDSK3Source);
                }
                else if (dPrevDsk3Position != 0 && currentdDsk3Position == 0)
                {
                    ProcessSourceChange(changedInput.DSK3Source, changedInput.eDSK3Source);
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos, out ValueWrapper<double> currentDsk4TBarPositionDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarPos,
                    out ValueWrapper<double> prevDSK4TBarPositionDouble))
            {
                var currentdDsk4Position = currentDsk4TBarPositionDouble.Value;
                var dPrevDsk4Position = prevDSK4TBarPositionDouble.Value;

                if (dPrevDsk4Position == 0 && currentdDsk4Position != 0)
                {
                    ProcessSourceChange(changedInput.DSK4Source, changedInput.eDSK4Source);
                }
                else if (dPrevDsk4Position != 0 && currentdDsk4Position == 0)
                {
                    ProcessSourceChange(changedInput.DSK4Source, changedInput.eDSK4Source);
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos, out ValueWrapper<double> currentFtbTBarPositionDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.FtbTBarPos,
                    out ValueWrapper<double> prevFtbTBarPositionDouble))
            {
                var currentdFtbTBarPositionDouble = currentFtbTBarPositionDouble.Value;
                var prevdFtbTBarPositionDouble = prevFtbTBarPositionDouble.Value;
                // Fires on every change that leaves the FTB position at exactly 1, whatever the
                // previous value, and re-sends source A.
                if (currentdFtbTBarPositionDouble == 1)
                {
                    //because we could have been 5-9,10-ftb+,11,12,13 so a single source should be on preview and main now
                    //Columns are merely 0->13 wether physical or virtual and we need to use them as indexes to the columncollection
                    //foreach column we need to reset the code back to src A
                    ProcessSourceChange(changedInput.SourceASource, changedInput.eSourceA);
                }
            }

            // BackGround TBar
            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd, out ValueWrapper<string> currentBkgdTBarSpeed)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.BkgdTBarSpd,
                    out ValueWrapper<string> prevBkgdTBarSpeed))
            {
                // Same zero-crossing rule as the background position block, applied to the speed
                // text, which is parsed with the current culture.
                var cBkgdTBarSpeed = currentBkgdTBarSpeed.Value;
                var pBkgdTBarSpeed = prevBkgdTBarSpeed.Value;
                if ((changedInput.SwitModel != null) &&
                    (changedInput.SwitModel.TheSwitcherPaneData.SwitcherPaneMode == SwitcherConfigurationMode.Dsk))
                {
                    // MESwitcherPaneMode
                    var currentTBarPosition = Convert.ToDouble(cBkgdTBarSpeed.Contains(",")
                        ? cBkgdTBarSpeed.Split(',')[0]
                        : cBkgdTBarSpeed);
                    var prevTBarPosition = Convert.ToDouble(pBkgdTBarSpeed.Contains(",")
                        ? pBkgdTBarSpeed.Split(',')[0]
                        : pBkgdTBarSpeed);

                    if ((currentTBarPosition == 0) && (prevTBarPosition != 0))
                    {
                        eCurrentSrc = changedInput.eSourceB;
                        ProcessSourceChange(changedInput.SourceBSource, eCurrentSrc);
                    }
                    else if ((currentTBarPosition != 0) && (prevTBarPosition == 0))
                    {
                        eCurrentSrc = changedInput.eSourceB;
                        ProcessSourceChange(changedInput.SourceBSource, eCurrentSrc);
                    }
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd, out ValueWrapper<double> Dsk1TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk1TBarSpd,
                    out ValueWrapper<double> prevDSK1TBarSpeedDouble))
            {
                var currentdDsk1TBarSpeedDouble = Dsk1TBarSpeedDouble.Value;
                var prevdDsk1TBarSpeedDouble = prevDSK1TBarSpeedDouble.Value;

                // A DSK or FTB speed starting or stopping re-sends Main's source A through
                // CallProcessSrcChanges, so the whole main-bus walk is redone.
                if ((currentdDsk1TBarSpeedDouble == 0) && (prevdDsk1TBarSpeedDouble != 0))
                {
                    CallProcessSrcChanges();
                }
                else if ((currentdDsk1TBarSpeedDouble != 0) && (prevdDsk1TBarSpeedDouble == 0))
                {
                    CallProcessSrcChanges();
                }
            }

            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd, out ValueWrapper<double> Dsk2TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk2TBarSpd,
                    out ValueWrapper<double> prevDSK2TBarSpeedDouble))
            {
                var currentdDsk2TBarSpeedDouble = Dsk2TBarSpeedDouble.Value;
                var prevdDsk2TBarSpeedDouble = prevDSK2TBarSpeedDouble.Value;

                if ((currentdDsk2TBarSpeedDouble == 0) && (prevdDsk2TBarSpeedDouble != 0))
                {
                    CallProcessSrcChanges();
                }
                else if ((currentdDsk2TBarSpeedDouble != 0) && (prevdDsk2TBarSpeedDouble == 0))
                {
                    CallProcessSrcChanges();
                }
            }


            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd, out ValueWrapper<double> Dsk3TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk3TBarSpd,
                    out ValueWrapper<double> prevDSK3TBarSpeedDouble))
            {
                var currentdDsk3TBarSpeedDouble = Dsk3TBarSpeedDouble.Value;
                var prevdDsk3TBarSpeedDouble = prevDSK3TBarSpeedDouble.Value;

                if ((currentdDsk3TBarSpeedDouble == 0) && (prevdDsk3TBarSpeedDouble != 0))
                {
                    CallProcessSrcChanges();
                }
                else if ((currentdDsk3TBarSpeedDouble != 0) && (prevdDsk3TBarSpeedDouble == 0))
                {
                    CallProcessSrcChanges();
                }
            }


            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd, out ValueWrapper<double> Dsk4TBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.Dsk4TBarSpd,
                    out ValueWrapper<double> prevDSK4TBarSpeedDouble))
            {
                var currentdDsk4TBarSpeedDouble = Dsk4TBarSpeedDouble.Value;
                var prevdDsk4TBarSpeedDouble = prevDSK4TBarSpeedDouble.Value;

                if ((currentdDsk4TBarSpeedDouble == 0) && (prevdDsk4TBarSpeedDouble != 0))
                {
                    CallProcessSrcChanges();
                }
                else if ((currentdDsk4TBarSpeedDouble != 0) && (prevdDsk4TBarSpeedDouble == 0))
                {
                    CallProcessSrcChanges();
                }
            }


            if (e.DataChanged.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd, out ValueWrapper<double> currentFtbTBarSpeedDouble)
                && e.PreviousData.TryGetWrappedValue(eSimInpDataChanged.FtbTBarSpd,
                    out ValueWrapper<double> prevFtbTBarSpeedDouble))
            {
                var currentdFtbTBarSpeedDouble = currentFtbTBarSpeedDouble.Value;
                var prevdFtbTBarSpeedDouble = prevFtbTBarSpeedDouble.Value;
                if ((currentdFtbTBarSpeedDouble == 0) && (prevdFtbTBarSpeedDouble != 0))
                {
                    CallProcessSrcChanges();
                }
                else if ((currentdFtbTBarSpeedDouble != 0) && (prevdFtbTBarSpeedDouble == 0))
                {
                    CallProcessSrcChanges();
                }
            }
        }

        /// <summary>
        /// Re-sends the main bus source A on the Main row. Outgoing reads the main
        /// SimulatedInputData itself, and every other direction reads its Twin. It does not end the
        /// batch.
        /// </summary>
        public void CallProcessSrcChanges()
        {
            var strSrcA = string.Empty;
            if (XML_DIRECTION == xml_direction.Outgoing)
            {
                strSrcA = Switcher.AllSimulatedInputData[eSimInpDataType.Main].SourceASource;
            }
            else
            {
                strSrcA = Switcher.AllSimulatedInputData[eSimInpDataType.Main].Twin.SourceASource;
            }

            ProcessSourceChange(strSrcA, eAllSwitcherSources.Main);
        }

        // NET OUTPUTS
        public void SetupHWOutputs(List<Framework.UI.Video.Network.Output.Output> MyNetOutHwInputs)
        {
            // Keeps the list so that position i can be matched to physical input i and to
            // NetInpOutOnProgram[i]. It then creates the deferred finish and subscribes to every
            // output's tally. Handlers are added with +=, so a second call with the same outputs
            // subscribes them again.
            _myNetOutHwInputs = MyNetOutHwInputs;
            var numberofinputs = Components.UI.Config.SwitcherProperties.NumberOfHardwareInputs;
            // Created before the subscriptions below, because the tally path calls Defer on it.
            _fishedProcessing = DeferredAction.Create(() => { FinishedProcessingSourceChanges(null, EventArgs.Empty); });
            Enumerable.Range(0, MyNetOutHwInputs.Count).ForEach(i =>
            {
                MyNetOutHwInputs[i].Tally.IsOnProgramChanged += Tally_IsOnProgramChanged;
            });
        }

        List<Framework.UI.Video.Network.Output.Output> _myNetOutHwInputs;
        DeferredAction _fishedProcessing;

        private void Tally_IsOnProgramChanged(object sender, EventArgs e)
        {
            // The output is found by reference to its Tally; every output sharing that object is
            // processed.
            var tally = (Tally)sender;
            foreach (var network in _myNetOutHwInputs)
            {
                if (network.Tally == tally)
                {
                    ProcessNetOutput(network, ProcessSourceChanges4NetOutInp);
                }
            }
        }

        /// <summary>
        /// Maps an output to its physical input. Its position in _myNetOutHwInputs serves both as
        /// the column's internal module id and as the index into NetInpOutOnProgram. Nothing
        /// happens unless that column exists, is a PhysicalInput, and the position is below 12. The
        /// action gets the column's SwitcherModuleId while the tally is on program, otherwise the
        /// ColumnIndex of the column named black as text. For example, output 2 on program calls
        /// action(module id of column "2", NetInpOutOnPrg3).
        /// </summary>
        void ProcessNetOutput(Framework.UI.Video.Network.Output.Output network, Action<string, eAllSwitcherSources> action)
        {
            if ((network != null) && (action != null) && _myNetOutHwInputs.Contains(network))
            {
                int HWInputNum = _myNetOutHwInputs.IndexOf(network);
                var colHW = m_ColumnList.GetColumnByInternalSwitcherModuleId(HWInputNum.ToString());
                if ((colHW != null) && (colHW.Type == ColumnType.PhysicalInput) &&
                    (HWInputNum < NetInpOutOnProgram.Count))
                {
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        var isCurrentlyOnProgram = network.Tally.IsOnProgram;
                        var strValue = colHW.SwitcherModuleId;
                        var NetInpOnPrg = NetInpOutOnProgram[HWInputNum];
                        var x = (isCurrentlyOnProgram)
                            ? strValue
                            : m_ColumnList.GetColumnByName("black").ColumnIndex.ToString();
                        action.Invoke(x, NetInpOnPrg);
                    });
                }
            }
        }

        #region Action

        /// <summary>
        /// Records the change, then schedules FinishedProcessingSourceChanges through the deferred
        /// action 100 ms later. Tally changes therefore end their batch without
        /// FinishedProcessingMsgs.
        /// </summary>
        private void ProcessSourceChanges4NetOutInp(string strValue, eAllSwitcherSources NetInpOutOnPrg)
        {
            ProcessSourceChange(strValue, NetInpOutOnPrg);
            _fishedProcessing.Defer(TimeSpan.FromMilliseconds(100));
        }

        /// <summary>
        /// Used while program state is rebuilt. It puts a network output's physical column back on
        /// its row, unless the value is black's column index.
        /// </summary>
        private void Add2InputOnOutput4NetOutInp(string strValue, eAllSwitcherSources NetInpOutOnPrg)
        {
            var colHW = m_ColumnList.GetColumnByInternalSwitcherModuleId(strValue);
            if ((colHW != null) && (colHW.Type == ColumnType.PhysicalInput))
            {
                if (strValue.NotEquals( m_ColumnList.GetColumnByName("black").ColumnIndex.ToString()))
                {
                    InputsOnOutput.AddOrUpdate(NetInpOutOnPrg, colHW.ColumnIndex);
                }
            }
        }

        #endregion

        /// <summary>
        /// Once presets are loaded, a local source change on a known column re-sends the current
        /// Main column and ends the batch at once. Null sources and remote sources are ignored.
        /// </summary>
        private void IpsourceService_SourceChanged(object sender, Services.Interfaces.Services.SourceChangedEventArgs e)
        {
            if (Switcher.bLoadedAllSwitcherPreset)
            {
                if ((e.Source != null) && !(e.Source is IRemoteSource) && (m_ColumnList.GetColumnByColumnIndex(e.SwitcherIndex) != null))
                {
                    var activeColumn = m_ColumnList.GetColumnByColumnIndex(AllTypeSourcesActiveState[eAllSwitcherSources.Main].First);
                    if (activeColumn != null)
                    {
                        ProcessSourceChange(activeColumn.SwitcherModuleId, eAllSwitcherSources.Main);
                    }

                    FinishedProcessingSourceChanges(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Re-sends the column a row currently points at, Main by default, and ends the batch. The
        /// row must have a state entry, or the indexer throws. If its column index matches no
        /// column, such as -2, only the finish runs.
        /// </summary>
        public void TriggerSourceChange(eAllSwitcherSources eASS = eAllSwitcherSources.Main)
        {
            var activeColumn = m_ColumnList.GetColumnByColumnIndex(AllTypeSourcesActiveState[eASS].First);
            if (activeColumn != null)
            {
                ProcessSourceChange(activeColumn.SwitcherModuleId, eASS);
            }

            FinishedProcessingSourceChanges(null, EventArgs.Empty);
        }

        /// <summary>
        /// Ends a batch. If a change was flagged, the snapshot gets the columns that came on or
        /// went off program, InputChanged is raised and the per-batch tables are cleared; otherwise
        /// nothing is raised.
        /// </summary>
        private void FinishedProcessingSourceChanges(object sender, EventArgs e)
        {
            if (bSourceChanged)
            {

                if (SourceChangedArguments != null)
                {
                    SourceChangedArguments.SourcesOnOutputChanged = ProcessSourceOnOutputChanges(SourceChangedArguments.ActiveColumnSources);
                }

                OnInputChanged(SourceChangedArguments);
                ClearOutData();
            }

            // this needs to get reset no matter if the Sources have been changed or not
            bSourceChanged = false;
        }

        /// <summary>
        /// Central update for one row receiving one value, which is looked up as an internal module
        /// id. Row None, or an unknown value, skips all state work, though an unknown value still
        /// flags the batch. Otherwise the row is repointed and its virtual-input children are
        /// collected. Program rows are rebuilt from network outputs and a walk of the main bus, and
        /// preview rows from delegated keys. ProcessTheData then recomputes every state and a
        /// snapshot is stored. A traversal returning false stops the method before the flag is set.
        /// </summary>
        private void ProcessSourceChange(string strValue, eAllSwitcherSources eSBR)
        {
            if (eSBR == eAllSwitcherSources.None)
            {
                return;
            }

            Column c = null;
            var index = (c = m_ColumnList.GetColumnByInternalSwitcherModuleId(strValue)) == null ? null : (int?)c.ColumnIndex;

            if (index != null)
            {
                // Main and Preview get their state directly here. Every other row is set NotActive
                // and gets its real state from ProcessTheData.
                AllTypeSourcesActiveState[eSBR].Update(index.Value, eSBR == eAllSwitcherSources.Main
                    ? SourceActive.ActiveOnMain
                    : eSBR == eAllSwitcherSources.Preview
                        ? SourceActive.ActiveOnPreview
                        : SourceActive.NotActive);

                InputsChanged.AddOrUpdate(eSBR, index.Value);

                // Always true here, because the Update above would already have thrown for a row
                // without an entry.
                if (AllTypeSourcesActiveState.TryGetValue(eSBR, out Pair<int, SourceActive> prevInputColumnIndex))
                {
                    var intPrevInputColumnIndex = prevInputColumnIndex.Second;
                    // For a virtual-input column this collects the rows of its sources into
                    // InputsChanged. For any other column it returns true at once.
                    if (!TraverseVirtualInputChildren2(InputsChanged, eSBR, c, null))
                    {
                        return;
                    }

                    #region Main Bus Processing

                    // first we update the global collection of inputs
                    if (NetInpOutOnProgram.Any(netInpOutOnPrg => netInpOutOnPrg == eSBR))
                    {
                        if (index.Value != m_ColumnList.GetColumnByName("black").ColumnIndex)
                        {
                            InputsOnOutput.AddOrUpdate(eSBR, index.Value);
                        }
                        else
                        {
                            InputsOnOutput.TryRemove(eSBR, out var removed);
                        }
                    }

                    // Outputs still on program under other rows are put back into InputsOnOutput,
                    // so a change on one output keeps the others on program.
                    if (_myNetOutHwInputs != null)
                    {
                        _myNetOutHwInputs.Select((x, i) => new {x, i}).ForEach(MyNetOutInp =>
                        {
                            if (MyNetOutInp.x.Tally.IsOnProgram)
                            {
                                if (MyNetOutInp.i < NetInpOutOnProgram.Count)
                                {
                                    if (NetInpOutOnProgram[MyNetOutInp.i] != eSBR)
                                    {
                                        ProcessNetOutput(MyNetOutInp.x, Add2InputOnOutput4NetOutInp);
                                    }
                                }
                            }
                        });
                    }

                    // Walks the main bus from its own SimulatedInputData (null column). Every
                    // on-air source, including nested virtual-input sources, goes into
                    // InputsOnOutput under its row. A false result drops the whole change, for
                    // example during an Outgoing swap while Main and Preview point at the same
                    // column.
                    if (!TraverseVirtualInputChildren2(InputsOnOutput, eAllSwitcherSources.Main, null, null))
                    {
                        return;
                    }

                    #endregion

                    // Preview is recomputed from scratch. Entries that were only on preview become
                    // NotActive, and any other state carrying the preview flag becomes
                    // ActiveOnMain.
                    InputsOnPreview.Clear();
                    AllTypeSourcesActiveState.Values.ForEach(pair =>
                    {
                        if (pair.Second == SourceActive.ActiveOnPreview)
                        {
                            pair.Update(pair.First, SourceActive.NotActive);
                        }
                        else if ((pair.Second & SourceActive.ActiveOnPreview) == SourceActive.ActiveOnPreview)
                        {
                            pair.Update(pair.First, SourceActive.ActiveOnMain);
                        }
                    });

                    #region Preview and Post-Key

                    // then we process the preview values
                    var eDelegated = string.Empty;

                    // Delegation is read from the main SimulatedInputData itself in every
                    // direction, never from its Twin.
                    var bDelegatedBkgd = Switcher.AllSimulatedInputData[eSimInpDataType.Main].IsBkgdDelegated();
                    var bDelegatedDsk = Switcher.AllSimulatedInputData[eSimInpDataType.Main]
                        .IsAnyDskKeyDelegated(out eDelegated);
                    // When the background is delegated, the Preview row's column goes on preview,
                    // together with its sources if it is a virtual input.
                    if (bDelegatedBkgd)
                    {
                        InputsOnPreview.AddOrUpdate(eAllSwitcherSources.Preview,
                            AllTypeSourcesActiveState[eAllSwitcherSources.Preview].First);
                        var columnIndex =
                            m_ColumnList.GetColumnByColumnIndex(AllTypeSourcesActiveState[eAllSwitcherSources.Preview].First);
                        if (IsIndexVirtualInput(columnIndex))
                        {
                            if (!TraverseVirtualInputChildren2(InputsOnPreview, eAllSwitcherSources.Preview,
                                columnIndex, null))
                            {
                                return;
                            }
                        }
                    }

                    // The delegated names come back joined by '|' and are handled one at a time.
                    if (bDelegatedDsk)
                    {
                        eDelegated.Split('|').ForEach(del =>
                        {
                            ProcessDelegateChange4Dsks(del);
                        });
                    }

                    // Must follow the program and preview collection above, because it reads
                    // InputsOnOutput and InputsOnPreview.
                    ProcessTheData();

                    #endregion

                    // A DSK row of a virtual input that is left in one of the not-active states
                    // takes its key state from the owning virtual input's DSK T-bar.
                    if (dict_eSourceButtonRows_Mapped2_VIIndex.TryGetValue(eSBR, out var iVI))
                    {
                        //check to see if there are delegates on
                        if ((AllTypeSourcesActiveState[eSBR].Second == SourceActive.NotActive) ||
                            (AllTypeSourcesActiveState[eSBR].Second == SourceActive.NotActiveKeyOFF) ||
                            (AllTypeSourcesActiveState[eSBR].Second == SourceActive.NotActiveKeyON))
                        {
                            if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eSBR] == eSwitcherSources.DSK1) ||
                                (eAllSwitcherSrcsMapped2eSwitcherSrcs[eSBR] == eSwitcherSources.DSK2) ||
                                (eAllSwitcherSrcsMapped2eSwitcherSrcs[eSBR] == eSwitcherSources.DSK3) ||
                                (eAllSwitcherSrcsMapped2eSwitcherSrcs[eSBR] == eSwitcherSources.DSK4))
                            {
                                AllTypeSourcesActiveState[eSBR].Second =
                                    IsDskKeyON(m_ColumnList.GetColumnBySwitcherInputNumber(iVI, SwitcherType.Simulated),
                                        eSBR)
                                        ? SourceActive.ActiveOnMainKeyON
                                        : SourceActive.ActiveOnMainKeyOFF;
                            }
                        }
                    }

                    // The snapshot gets copies, with new Pair objects, so later updates to the
                    // live tables do not show through in the arguments passed to InputChanged. A
                    // failure while building it is only logged, tagged with the direction, and the
                    // previous snapshot is kept.
                    try
                    {
                        var newInputsChanged =
                            InputsChanged.ToDictionary(kv => kv.Key, kv => kv.Value);
                        var newInputsActiveState =
                            allInputsActiveState.ToDictionary(kv => kv.Key, kv => kv.Value);
                        Dictionary<eAllSwitcherSources, Pair<int, SourceActive>> newAllTypeSourcesActive =
                            AllTypeSourcesActiveState.ToDictionary(kvp => kvp.Key,
                                kvp => new Pair<int, SourceActive>(kvp.Value.First, kvp.Value.Second));

                        SourceChangedArguments =
                            new InputChangedArgs(newInputsChanged, newInputsActiveState,
                                newAllTypeSourcesActive, new Dictionary<int, bool>(), IpNotifier);
                    }
                    catch (Exception ex)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.ToString(),
                            XML_DIRECTION.ToString() + "|ProcessSourceChanges");
                    }
                }
            }

            // Optional trace of the change, of the rows touched in this batch, and of every row
            // that is not NotActive.
            if (Switcher.bPringProcessSrcChanges)
            {
                Trace.WriteLine("%%%%%%%%%%" + XML_DIRECTION.ToString() + "%%%%%%%%%%");
                Trace.WriteLine("--------Changed--------");
                Trace.WriteLine(strValue, eSBR.ToString());
                Trace.WriteLine("--------InputsChanged--------");
                InputsChanged.ToDictionary(kv => kv.Key, kv => kv.Value).ForEach(kk =>
                {
                    Trace.WriteLine(kk.Value, kk.Key.ToString());
                });
                Trace.WriteLine("--------AllTypeSourcesActiveState--------");

                AllTypeSourcesActiveState.Where(KK => KK.Value.Second != SourceActive.NotActive).ForEach(kk =>
                {
                    Trace.WriteLine(kk.Value.First + "|" + kk.Value.Second.ToString(), kk.Key.ToString());
                });
                Trace.WriteLine("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%");
            }

            bSourceChanged = true;
        }

        /// <summary>
        /// The key is on when the row's DSK T-bar position or speed is nonzero on the owning
        /// column's data, or on its Twin for Incoming. A DSK number above Versioning.MENumDSKs
        /// leaves both values null and reports off; for example, a DSK3 row with MENumDSKs of 2 is
        /// always off. The row must be in eAllSwitcherSrcsMapped2eSwitcherSrcs.
        /// </summary>
        private bool IsDskKeyON(Column MEColumn, eAllSwitcherSources eass)
        {
            SimulatedInputData SimInpList = XML_DIRECTION == xml_direction.Incoming ? MEColumn.SimInpData.Twin : MEColumn.SimInpData;
            if (SimInpList != null)
            {
                double? TBarPosition = null;
                double? dTBarSpeed = null;
                if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK1) && (Versioning.MENumDSKs > 0))
                {
                    TBarPosition = SimInpList.DSK1TBarPosition;
                    dTBarSpeed = SimInpList.DSK1TBarSpeed;
                }
                else if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK2) && (Versioning.MENumDSKs > 1))
                {
                    TBarPosition = SimInpList.DSK2TBarPosition;
                    dTBarSpeed = SimInpList.DSK2TBarSpeed;
                }
                else if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK3) && (Versioning.MENumDSKs > 2))
                {
                    TBarPosition = SimInpList.DSK3TBarPosition;
                    dTBarSpeed = SimInpList.DSK3TBarSpeed;
                }
                else if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK4) && (Versioning.MENumDSKs > 3))
                {
                    TBarPosition = SimInpList.DSK4TBarPosition;
                    dTBarSpeed = SimInpList.DSK4TBarSpeed;
                }

                return (TBarPosition != null && TBarPosition.Value != 0) || (dTBarSpeed != null && dTBarSpeed.Value != 0);
            }

            return false;
        }

        /// <summary>
        /// True unless the FTB is fully on, which needs a position of exactly 1 and a speed that is
        /// not negative. Position 1 with speed 0 gives false. Position 1 with speed -0.5, or
        /// position 0.8, gives true.
        /// </summary>
        private bool FTBNotFoolyON(SimulatedInputData SimInpOutData)
        {
            return (Math.Sign(SimInpOutData.FTBTBarSpeed) == -1) || (SimInpOutData.FTBTBarPosition != 1);
        }

        private void OnShortcutStateChanged(object sender, FeedbackEventArgs e)
        {
        }

        /// <summary>
        /// Handles one delegated key by name; its position among dumb's keys picks the DSK index.
        /// The key goes on preview only if its T-bar is at rest (position and speed both zero) and
        /// it has a source. Its row then becomes ActiveOnPreview, and InputsOnPreview gets the
        /// column index, or -1 if no column matches. The name is looked up with dumb's indexer, so
        /// any name reaching that point must be one of its keys.
        /// </summary>
        private void ProcessDelegateChange4Dsks(string del)
        {
            SimulatedInputData SimInpOut = XML_DIRECTION == xml_direction.Outgoing
                ? Switcher.AllSimulatedInputData[eSimInpDataType.Main]
                : Switcher.AllSimulatedInputData[eSimInpDataType.Main].Twin;
            var dTBarVal = SimInpOut.GetDSKTBarPositionByIndex(dumb.Keys.ToList().IndexOf(del));
            var sSpeedVal = SimInpOut.GetDSKSpeedByIndex(dumb.Keys.ToList().IndexOf(del));
            if ((dTBarVal == 0) && (sSpeedVal == 0))
            {
                var cSrcVal = SimInpOut.GetDSKSourceByIndex(dumb.Keys.ToList().IndexOf(del));
                if (!string.IsNullOrEmpty(cSrcVal))
                {
                    var column = m_ColumnList.GetColumnByInternalSwitcherModuleId(cSrcVal);
                    int cIndex = column == null ? -1 : column.ColumnIndex;
                    var eass = dumb[del];
                    AllTypeSourcesActiveState[eass].Second = SourceActive.ActiveOnPreview;
                    InputsOnPreview.AddOrUpdate(eass, cIndex);
                    var newIndex = AllTypeSourcesActiveState[eass].First;
                    if (IsIndexVirtualInput(column))
                    {
                        // A virtual input on preview also puts its own sources on preview under
                        // their rows; the result is not checked here.
                        TraverseVirtualInputChildren2(InputsOnPreview, eass, column, null);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the starting state of every mapped row from the default sources, resolved as
        /// internal module ids. Main and None roles start on A, Preview and InputB on B, InputC on
        /// C, and InputD on D. DSK1 to DSK4 start on overlays 1 to 4 with ActiveOnMainKeyOFF. Any
        /// other role starts on column index -2. Each default must resolve to a column, because
        /// ColumnIndex is read without a check.
        /// </summary>
        private void InitAllTypeSourcesActiveState()
        {
            string DefSrcA, DefSrcB, DefSrcC, DefSrcD, Ovr1, Ovr2, Ovr3, Ovr4;
            GetDefaultSources(SimulatedInputData.SaveSourceAsInputName.No, out DefSrcA, out DefSrcB, out DefSrcC,
                out DefSrcD, out Ovr1, out Ovr2, out Ovr3, out Ovr4);
            var iDefSourceASource = m_ColumnList.GetColumnByInternalSwitcherModuleId(DefSrcA).ColumnIndex;
            var iDefSourceBSource = m_ColumnList.GetColumnByInternalSwitcherModuleId(DefSrcB).ColumnIndex;
            var iDefSourceCSource = m_ColumnList.GetColumnByInternalSwitcherModuleId(DefSrcC).ColumnIndex;
            var iDefSourceDSource = m_ColumnList.GetColumnByInternalSwitcherModuleId(DefSrcD).ColumnIndex;
            var iDefOvr1Source = m_ColumnList.GetColumnByInternalSwitcherModuleId(Ovr1).ColumnIndex;
            var iDefOvr2Source = m_ColumnList.GetColumnByInternalSwitcherModuleId(Ovr2).ColumnIndex;
            var iDefOvr3Source = m_ColumnList.GetColumnByInternalSwitcherModuleId(Ovr3).ColumnIndex;
            var iDefOvr4Source = m_ColumnList.GetColumnByInternalSwitcherModuleId(Ovr4).ColumnIndex;
            var iDefFtbSource = -2;
            var maxSrc = iDefFtbSource;
            var IsDskKey = false;

            ControlsHelper.EnumToList<eAllSwitcherSources>().ForEach(eass =>
            {
                if (eass != eAllSwitcherSources.None)
                {
                    if (eAllSwitcherSrcsMapped2eSwitcherSrcs.ContainsKey(eass))
                    {
                        IsDskKey = false;
                        if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.Main) ||
                            (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.None))
                        {
                            maxSrc = iDefSourceASource;
                        }
                        else if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] ==
                                  eSwitcherSources.Preview) ||
                                 (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.InputB))
                        {
                            maxSrc = iDefSourceBSource;
                        }
                        else if (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.InputC)
                        {
                            maxSrc = iDefSourceCSource;
                        }
                        else if (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.InputD)
                        {
                            maxSrc = iDefSourceDSource;
                        }
                        else if (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK1)
                        {
                            maxSrc = iDefOvr1Source;
                            IsDskKey = true;
                        }
                        else if (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK2)
                        {
                            maxSrc = iDefOvr2Source;
                            IsDskKey = true;
                        }
                        else if (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK3)
                        {
                            maxSrc = iDefOvr3Source;
                            IsDskKey = true;
                        }
                        else if (eAllSwitcherSrcsMapped2eSwitcherSrcs[eass] == eSwitcherSources.DSK4)
                        {
                            maxSrc = iDefOvr4Source;
                            IsDskKey = true;
                        }
                        else
                        {
                            maxSrc = iDefFtbSource;
                        }

                        // TryAdd keeps the first entry for a row. Parsing maxSrc's text gives back
                        // the same number.
                        AllTypeSourcesActiveState.TryAdd(eass,
                            new Pair<int, SourceActive>(maxSrc.ToString().ToInteger(),
                                IsDskKey ? SourceActive.ActiveOnMainKeyOFF : SourceActive.NotActive));
                    }
                }
            });
        }

        /// <summary>
        /// Recomputes all states from the collected rows in three passes. First every row is reset:
        /// DSK rows of virtual inputs get their key state and all others NotActive, and every
        /// column goes to NotActive. Next, program rows and columns are marked ActiveOnMain. Last,
        /// preview is added. For example, column 5 found on both program and preview ends as
        /// ActiveOnMain | ActiveOnPreview.
        /// </summary>
        private void ProcessTheData()
        {
            //take care of virtals on main bus/preview foreach item that is a virtual then do some stuff        
            int iVI;
            var IsVI = false;
            AllTypeSourcesActiveState.ForEach(kv =>
            {
                // A row belongs to a virtual input when it has an entry here; the entry also gives
                // the owner's input number.
                IsVI = dict_eSourceButtonRows_Mapped2_VIIndex.TryGetValue(kv.Key, out iVI);
                if (IsVI)
                {
                    if ((eAllSwitcherSrcsMapped2eSwitcherSrcs[kv.Key] == eSwitcherSources.DSK1) ||
                        (eAllSwitcherSrcsMapped2eSwitcherSrcs[kv.Key] == eSwitcherSources.DSK2) ||
                        (eAllSwitcherSrcsMapped2eSwitcherSrcs[kv.Key] == eSwitcherSources.DSK3) ||
                        (eAllSwitcherSrcsMapped2eSwitcherSrcs[kv.Key] == eSwitcherSources.DSK4)
                    )
                    {
                        kv.Value.Second =
                            IsDskKeyON(m_ColumnList.GetColumnBySwitcherInputNumber(iVI, SwitcherType.Simulated), kv.Key)
                                ? SourceActive.ActiveOnMainKeyON
                                : SourceActive.ActiveOnMainKeyOFF;
                        // Returning from the lambda only moves on to the next row.
                        return;
                    }
                }

                kv.Value.Second = SourceActive.NotActive;
            });
            ClearAndFillAllInputsActiveState();
            // Program rows are repointed at the collected column, so a row's First follows
            // whatever the last walk found.
            InputsOnOutput.ForEach(kv =>
            {
                if (kv.Key != eAllSwitcherSources.None)
                {
                    AllTypeSourcesActiveState[kv.Key].Update(kv.Value, SourceActive.ActiveOnMain);
                    allInputsActiveState.AddOrUpdate(kv.Value, SourceActive.ActiveOnMain);
                }
            });
            InputsOnPreview.ForEach(kv =>
            {
                if (kv.Key != eAllSwitcherSources.None)
                {
                    if (AllTypeSourcesActiveState[kv.Key].Second == SourceActive.NotActive)
                    {
                        AllTypeSourcesActiveState[kv.Key].Update(kv.Value, SourceActive.ActiveOnPreview);
                    }
                    else
                    {
                        // A row that already holds a state keeps it, with the preview flag added.
                        AllTypeSourcesActiveState[kv.Key].Update(kv.Value,
                            AllTypeSourcesActiveState[kv.Key].Second | SourceActive.ActiveOnPreview);
                    }

                    // allInputsActiveState was filled for every column just before. An index with
                    // no entry, such as -1 from a delegated key whose column is unknown, is skipped.
                    if (!allInputsActiveState.TryGetValue(kv.Value, out var currentInputState))
                    {
                        return;
                    }

                    // Column states other than NotActive and ActiveOnMain, such as a column
                    // already marked for preview, are left unchanged.
                    if (currentInputState == SourceActive.NotActive)
                    {
                        allInputsActiveState[kv.Value] = SourceActive.ActiveOnPreview;
                    }
                    else if (currentInputState == SourceActive.ActiveOnMain)
                    {
                        allInputsActiveState[kv.Value] = SourceActive.ActiveOnMain | SourceActive.ActiveOnPreview;
                    }
                }
            });
        }

        /// <summary>
        /// Column states from the first call with data, or from the last finish whose comparison
        /// found no change; this is the baseline for the next comparison.
        /// </summary>
        Dictionary<int, SourceActive> dictPrevActiveColumnSources = new Dictionary<int, SourceActive>();
        Dictionary<int, bool> SourcesOnOutputChanges = new Dictionary<int, bool>();
        /// <summary>
        /// Last reported on-program flag per column. New flags are compared with it to decide what
        /// to report.
        /// </summary>
        Dictionary<int, bool> dictSourcesCameONoOFF = new Dictionary<int, bool>();

        /// <summary>
        /// Returns the columns whose on-program flag changed. The first call with data only stores
        /// the baseline and returns nothing. Later calls pick the entries whose state differs from
        /// the baseline; if there are none, the baseline is replaced, otherwise kept. A changed
        /// column that is ActiveOnMain, alone or with preview, counts as on, and unchanged columns
        /// count as off. Only flags that differ from the last report are returned. Example:
        /// baseline {3 NotActive, 5 NotActive}, new {3 ActiveOnMain, 5 NotActive}, all last
        /// reported off, gives {3 true}.
        /// </summary>
        private Dictionary<int, bool> ProcessSourceOnOutputChanges(Dictionary<int, SourceActive> ActiveColumnSources)
        {
            if (ActiveColumnSources != null && ActiveColumnSources.Count != 0)
            {
                if ((dictPrevActiveColumnSources != null) && (dictPrevActiveColumnSources.Count != 0))
                {
                    var newDictActiveColumnSources = new Dictionary<int, SourceActive>(ActiveColumnSources);

                    var danet = dictPrevActiveColumnSources;

                    // Contains on the dictionary, used as a collection of pairs, matches key and
                    // value together. An entry counts as changed when its column is new or its
                    // state differs.
                    var diff = (from x in newDictActiveColumnSources
                        where !danet.Contains(x)
                        select x).ToDictionary(kv => kv.Key, kv => kv.Value);

                    if (diff.Count() != 0 )
                    {
                        var changedSourcesDict = new Dictionary<int, bool>();
                        foreach (var ddr in m_ColumnList.Where(
                            col => (col.Type != ColumnType.RawDdr) && (col.Type != ColumnType.Count)))
                        {
                            // A changed column in any other state, such as a keyed one, gets no
                            // entry in the new flags.
                            if (diff.TryGetValue(ddr.ColumnIndex, out SourceActive SA))
                            {
                                if (SA == SourceActive.ActiveOnMain)
                                {
                                    changedSourcesDict[ddr.ColumnIndex] = true;
                                }
                                else if ((SA == SourceActive.NotActive) || (SA == SourceActive.ActiveOnPreview))
                                {
                                    changedSourcesDict[ddr.ColumnIndex] = false;
                                }
                                else if (SA == (SourceActive.ActiveOnMain | SourceActive.ActiveOnPreview))
                                {
                                    changedSourcesDict[ddr.ColumnIndex] = true;
                                }
                            }
                            else
                            {
                                changedSourcesDict[ddr.ColumnIndex] = false;
                            }
                        }

                        var newColumnSources = new Dictionary<int, bool>();
                        changedSourcesDict.ForEach(ddr =>
                        {
                            // dictSourcesCameONoOFF is read with its indexer, so it must hold
                            // every column that changedSourcesDict lists.
                            if (dictSourcesCameONoOFF[ddr.Key] != ddr.Value)
                            {
                                newColumnSources.Add(ddr.Key, ddr.Value);
                            }
                        });

                        dictSourcesCameONoOFF = new Dictionary<int, bool>(changedSourcesDict);

                        return (newColumnSources);
                    }
                }
                dictPrevActiveColumnSources = new Dictionary<int, SourceActive>(ActiveColumnSources);
            }

            return (new Dictionary<int, bool>());
        }

        /// <summary>
        /// Ends a batch: the per-batch tables are emptied and every column returns to NotActive.
        /// AllTypeSourcesActiveState keeps each row's selection for the next batch.
        /// </summary>
        private void ClearOutData()
        {
            InputsChanged.Clear();
            InputsOnOutput.Clear();
            InputsOnPreview.Clear();
            SourcesOnOutputChanges.Clear();
            ClearAndFillAllInputsActiveState();
        }

        /// <summary>
        /// Covers every column of any type, so every ColumnIndex has an entry afterwards.
        /// </summary>
        private void ClearAndFillAllInputsActiveState()
        {
            m_ColumnList.ForEach(Col => { allInputsActiveState[Col.ColumnIndex] = SourceActive.NotActive; });
        }

        /// <summary>
        /// Collects the sources of a bus into ListOfInputs under that bus's own rows, recursing
        /// into virtual inputs. A null column means the main bus. A column that is not a virtual
        /// input returns true untouched; with IsFXViewAUTOing a Previews column is walked too.
        /// False is returned only when the data or its SwitModel is null, or during an Outgoing
        /// swap of the main row with Main and Preview on one column. Nested results are not
        /// checked, so only the top call can stop the caller.
        /// </summary>
        public bool TraverseVirtualInputChildren2(ConcurrentDictionary<eAllSwitcherSources, int> ListOfInputs, eAllSwitcherSources eASS, Column columnIndex, List<int> PreviousProcessedVIs, bool IsFXViewAUTOing = false)
        {
            if (PreviousProcessedVIs == null)
            {
                PreviousProcessedVIs = new List<int>();
            }

            if ((columnIndex == null) || (IsIndexVirtualInput(columnIndex, IsFXViewAUTOing)))
            {
                // Visited columns stop cycles between virtual inputs; the main bus is recorded as
                // 0.
                PreviousProcessedVIs.Add(columnIndex == null ? 0 : columnIndex.ColumnIndex);

                SimulatedInputData SimInpList = null;
                if (columnIndex != null)
                {
                    SimInpList = XML_DIRECTION == xml_direction.Incoming
                        ? columnIndex.SimInpData.Twin
                        : columnIndex.SimInpData;
                }
                else
                {
                    SimInpList = XML_DIRECTION == xml_direction.Incoming
                        ? Switcher.AllSimulatedInputData[eSimInpDataType.Main].Twin
                        : Switcher.AllSimulatedInputData[eSimInpDataType.Main];
                }

                if ((SimInpList != null) && (SimInpList.SwitModel != null))
                {
                    var bDskType = SimInpList.SwitcherPaneMode == SwitcherConfigurationMode.Dsk;
                    var bOnAir = ((SimInpList.BKGDTBarPositionDbl != null) &&
                                  (SimInpList.BKGDTBarPositionDbl.Value != 0)) ||
                                 ((SimInpList.BKGDTBarSpeedDbl != null) && (SimInpList.BKGDTBarSpeedDbl.Value != 0));
                    var sourcesCount = SimInpList.SwitModel.TheSwitcherPaneData.SourcesCount;


                    // If either the main bus or this bus has its FTB fully on, nothing is
                    // collected and the walk still counts as successful.
                    if (!(FTBNotFoolyON(Switcher.AllSimulatedInputData[eSimInpDataType.Main]) &&
                          FTBNotFoolyON(SimInpList)))
                    {
                        return true;
                    }

                    // we need to make sure the source A is not wating for a source selection 
                    if ((XML_DIRECTION == xml_direction.Outgoing) && (SimInpList.SwitModel.IsSwapping) &&
                        (eASS == eAllSwitcherSources.Main))
                    {
                        var actColumn = AllTypeSourcesActiveState[eAllSwitcherSources.Main].First;
                        var preColumn = AllTypeSourcesActiveState[eAllSwitcherSources.Preview].First;
                        if (actColumn == preColumn)
                            return false;
                    }

                    string strPhysicalInput = string.Empty;
                    Column strPColumn = null;
                    // Source A is always collected when its value names a column. ListOfInputs
                    // gets this bus's own eSourceA row, not eASS. For example, main source A on
                    // virtual column 9, whose own source A is column 2, gives the main A row 9 and
                    // the virtual input's A row 2.
                    strPhysicalInput = SimInpList.SourceASource;
                    if ((strPColumn = m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput)) != null)
                    {
                        ListOfInputs.AddOrUpdate(SimInpList.eSourceA, strPColumn.ColumnIndex);
                        // add to the list of columns
                        if ((strPColumn.Type == ColumnType.VirtualInput) || IsFXViewAUTOing)
                        {
                            if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eSourceA, strPColumn, PreviousProcessedVIs, IsFXViewAUTOing);
                        }
                    }

                    var bAdd = false;
                    strPhysicalInput = SimInpList.SourceBSource;
                    if ((strPColumn = m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput)) != null)
                    {
                        // In Dsk pane mode, source B counts only while the background T-bar
                        // position or speed is nonzero; in other modes it always counts.
                        if (!bDskType || (bDskType && bOnAir)) // process src B
                        {
                            ListOfInputs.AddOrUpdate(SimInpList.eSourceB, strPColumn.ColumnIndex);
                            // Under FX auto, a B column named PREVIEW or ME_PREVIEW is followed
                            // too, and the tracking flag is passed down in place of
                            // IsFXViewAUTOing.
                            bool bIsTracking = IsFXViewAUTOing && (
                                strPColumn.DefaultName.FastEquals("PREVIEW")
                                ||
                                strPColumn.DefaultName.FastEquals("ME_PREVIEW")
                                );
                            if ((strPColumn.Type == ColumnType.VirtualInput) | (bIsTracking))
                            {
                                if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                    TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eSourceB, strPColumn, PreviousProcessedVIs, bIsTracking);
                            }
                        }
                    }

                    strPhysicalInput = SimInpList.SourceCSource;
                    // Source C needs at least three sources and D more than three; neither counts
                    // in Dsk pane mode. With three sources in another mode, A, B and C are
                    // collected and D is skipped.
                    if (!bDskType && (sourcesCount >= 3))
                    {
                        if ((strPColumn = m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput)) != null)
                        {
                            ListOfInputs.AddOrUpdate(SimInpList.eSourceC, strPColumn.ColumnIndex);
                            if (strPColumn.Type == ColumnType.VirtualInput)
                            {
                                if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                    TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eSourceC, strPColumn,
                                        PreviousProcessedVIs);
                            }
                        }
                    }

                    strPhysicalInput = SimInpList.SourceDSource;
                    if (!bDskType && (sourcesCount > 3))
                    {
                        if ((strPColumn = m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput)) != null)
                        {
                            ListOfInputs.AddOrUpdate(SimInpList.eSourceD, strPColumn.ColumnIndex);
                            if (strPColumn.Type == ColumnType.VirtualInput)
                            {
                                if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                    TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eSourceD, strPColumn,
                                        PreviousProcessedVIs);
                            }
                        }
                    }

                    strPhysicalInput = SimInpList.DSK1Source;
                    // A DSK source counts while its T-bar position or speed is nonzero. When both
                    // are zero its row is removed; when it is on air but names no column, the row
                    // is left as it was.
                    bAdd = (SimInpList.DSK1TBarPosition != 0) || (SimInpList.DSK1TBarSpeed != 0);
                    if (((strPColumn = m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput)) != null) &&
                        bAdd)
                    {
                        ListOfInputs.AddOrUpdate(SimInpList.eDSK1Source, strPColumn.ColumnIndex);
                        if (strPColumn.Type == ColumnType.VirtualInput)
                        {
                            if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eDSK1Source, strPColumn,
                                    PreviousProcessedVIs);
                        }
                    }
                    else if (!bAdd)
                    {
                        ListOfInputs.Remove(SimInpList.eDSK1Source);
                    }

                    bAdd = (SimInpList.DSK2TBarPosition != 0) || (SimInpList.DSK2TBarSpeed != 0);
                    if (((strPColumn = m_ColumnList.GetColumnByInternalSwitcherModuleId(
                            strPhysicalInput = SimInpList.DSK2Source)) != null) &&
                        bAdd)
                    {
                        ListOfInputs.AddOrUpdate(SimInpList.eDSK2Source, strPColumn.ColumnIndex);
                        if (strPColumn.Type == ColumnType.VirtualInput)
                        {
                            if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eDSK2Source, strPColumn,
                                    PreviousProcessedVIs);
                        }
                    }
                    else if (!bAdd)
                    {
                        ListOfInputs.Remove(SimInpList.eDSK2Source);
                    }

                    // DSK3 is checked from three DSKs upward and DSK4 from four; DSK1 and DSK2 are
                    // checked whatever the count.
                    if (Versioning.MENumDSKs >= 3)
                    {
                        bAdd = (SimInpList.DSK3TBarPosition != 0) || (SimInpList.DSK3TBarSpeed != 0);
                        if (((strPColumn =
                                m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput = SimInpList.DSK3Source)) !=
                              null) &&
                            bAdd)
                        {
                            ListOfInputs.AddOrUpdate(SimInpList.eDSK3Source, strPColumn.ColumnIndex);
                            if (strPColumn.Type == ColumnType.VirtualInput)
                            {
                                if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                    TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eDSK3Source, strPColumn,
                                        PreviousProcessedVIs);
                            }
                        }
                        else if (!bAdd)
                        {
                            ListOfInputs.Remove(SimInpList.eDSK3Source);
                        }
                    }

                    if (Versioning.MENumDSKs > 3)
                    {
                        bAdd = (SimInpList.DSK4TBarPosition != 0) || (SimInpList.DSK4TBarSpeed != 0);
                        if (((strPColumn =
                                m_ColumnList.GetColumnByInternalSwitcherModuleId(strPhysicalInput = SimInpList.DSK4Source)) !=
                              null) &&
                            bAdd)
                        {
                            ListOfInputs.AddOrUpdate(SimInpList.eDSK4Source, strPColumn.ColumnIndex);
                            if (strPColumn.Type == ColumnType.VirtualInput)
                            {
                                if (!PreviousProcessedVIs.Contains(strPColumn.ColumnIndex))
                                    TraverseVirtualInputChildren2(ListOfInputs, SimInpList.eDSK4Source, strPColumn,
                                        PreviousProcessedVIs);
                            }
                        }
                        else if (!bAdd)
                        {
                            ListOfInputs.Remove(SimInpList.eDSK4Source);
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Null counts as not virtual. Previews columns count only when IncludePreview is set.
        /// </summary>
        private bool IsIndexVirtualInput(Column columnIndex, bool IncludePreview = false)
        {
            return (columnIndex != null) &&
                   ((columnIndex.Type == ColumnType.VirtualInput) ||
                    (IncludePreview && (columnIndex.Type == ColumnType.Previews)));
        }

        /// <summary>
        /// Raises the event with whatever snapshot is current, which is null if none was ever
        /// built.
        /// </summary>
        protected virtual void OnInputChanged(InputChangedArgs e)
        {
            if (InputChanged != null)
            {
                InputChanged(this, e);
            }
        }
    }
}
