/*
 * Runs the audio-source menu on the control surface. A config submenu picks one of ten audio
 * inputs. That choice rebuilds the gain submenu and the machine list, which comes from the
 * matching AudioSourceControllers entry. Picking a machine fills the source submenu, picking a
 * source fills the connection submenu, and picking a connection sets the input's format number.
 * The outer menu wires each nested submenu's event to its own setters in the constructor and keeps
 * the chosen index, machine, source and option lists as shared state, so each list is only valid
 * after the step before it has run. The gain submenu also sends volume-knob turns to a channel
 * gain, an input volume or the master volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Framework.UI.Video.External;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    public class AudioMenu : SurfaceMenu.Menu
    {
        /// <summary>
        /// Lists every entry of DisplayNames as an option whose value is its position. Presses are
        /// reported through SelectedIndexChanged, which the AudioMenu constructor turns into
        /// SelectedAudioIdx.
        /// </summary>
        public class ConfigMenu : SurfaceMenu.SubMenu
        {
            public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;

            public ConfigMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType, 
                                 params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
                // Ten display names give options 0 to 9, so an option index is also an index into
                // SourceIds and is the index AudioMenu later uses into AudioSourceControllers.
                for (int i = 0; i < DisplayNames.Count(); i++)
                    Options.Add(new SurfaceMenu.Option(i, DisplayNames[i]));
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, new SelectedIndexChangedEventArgs()
                    {
                        SelectedIndex = optionIndex
                    });

                // Returns true whether or not anything has subscribed.
                return true;
            }
        }

        /// <summary>
        /// Per-input submenu: slot 0 leads to source setup for camera inputs and slots 4 to 7 pick
        /// a gain channel. The volume-knob shortcut handler reads InputIdx and GainCh to decide
        /// where each turn goes.
        /// </summary>
        public class GainMenu : SurfaceMenu.SubMenu
        {
            /// <summary>
            /// -1 means no input is selected; any value outside 0..9 sends knob turns to the master
            /// volume.
            /// </summary>
            private int _InputIdx = -1;
            public override event EventHandler RequestRefresh;
            /// <summary>
            /// -1 means no channel; values 0 to 3 correspond to options 4 to 7.
            /// </summary>
            protected int _GainCh = -1;

            public GainMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                                    params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
                // The lambda reads InputIdx and _GainCh at each knob turn, so it follows later
                // menu changes without being reattached.
                Shortcuts.GetShortcuts().AttachToShortcut("surface_menu_volume_knob", (sender, args) =>
                {
                    if (InputIdx >= 0 && InputIdx < SourceIds.Count())
                    {
                        if (_GainCh >= 0 && _GainCh < 4)
                        {
                            // Example: InputIdx 2 and _GainCh 1 give "input3_gain_1"; a stored
                            // gain of 0.5 plus a knob delta of 0.1 is sent as 0.6.
                            string ccScName = SourceIds[InputIdx] + "_gain_" + _GainCh;
                            object currGain = Shortcuts.GetShortcuts().GetState(ccScName);
                            // Both the stored state and the knob value must be boxed doubles;
                            // otherwise the turn is dropped, not redirected.
                            if ((currGain is double) && (args.Value is double))
                            {
                                ShortcutEventArgs e = new ShortcutEventArgs(ccScName,
                                   (double)currGain + (double)args.Value);
                                e.Delegated = true;
                                Shortcuts.GetShortcuts().TriggerShortcut(e.ShortcutName, e);
                            }
                        }
                        else
                        {
                            // An input is selected but no gain channel is: the raw knob value goes
                            // to that input's volume shortcut, e.g. "talkback_adjust_volume" for
                            // index 8.
                            ShortcutEventArgs e = new ShortcutEventArgs(
                                SourceIds[InputIdx] + "_adjust_volume", args.Value);
                            e.Delegated = true;
                            Shortcuts.GetShortcuts().TriggerShortcut(e.ShortcutName, e);
                        }
                    }
                    else
                    {
                        ShortcutEventArgs e = new ShortcutEventArgs("master_adjust_volume", 
                                                                    args.Value);
                        e.Delegated = true;
                        Shortcuts.GetShortcuts().TriggerShortcut(e.ShortcutName, e);
                    }
                });
            }

            /// <summary>
            /// Setting the value rebuilds all eight options, even when the value is unchanged.
            /// </summary>
            public int InputIdx
            {
                get { return _InputIdx; }
                set
                {
                    _InputIdx = value;

                    Options.Clear();

                    // Only the first eight inputs (not TALK or CLIP) get the SET SRC label. The
                    // others keep a blank slot 0 so that options 4 to 7 stay on the gain labels.
                    if (InputIdx >= 0 && InputIdx < NumCameraInputs)
                        Options.Add(new SurfaceMenu.Option(0, "SET SRC"));
                    else
                        Options.Add(new SurfaceMenu.Option(0, ""));

                    Options.Add(new SurfaceMenu.Option(1, ""));
                    Options.Add(new SurfaceMenu.Option(2, ""));
                    Options.Add(new SurfaceMenu.Option(3, ""));
                    Options.Add(new SurfaceMenu.Option(4, "CH 1 GAIN"));
                    Options.Add(new SurfaceMenu.Option(5, "CH 2 GAIN"));
                    Options.Add(new SurfaceMenu.Option(6, "CH 3 GAIN"));
                    Options.Add(new SurfaceMenu.Option(7, "CH 4 GAIN"));
                }
            }

            public int GainCh
            {
                get { return _GainCh; }
                set
                {
                    // RequestRefresh is raised only on an actual change.
                    if (_GainCh == value)
                        return;

                    _GainCh = value;

                    if (RequestRefresh != null) RequestRefresh(this, EventArgs.Empty);
                }
            }

            public override void ExitSubMenu()
            {
                // Clearing the channel puts the knob back into input-volume mode when the submenu
                // is left.
                GainCh = -1;
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                // Option 4 gives channel 0 and option 7 gives channel 3. Returning false keeps
                // this submenu up while the knob edits that channel.
                if (optionIndex >= 4)
                {
                    GainCh = optionIndex - 4;
                    return false;
                }
                else if (optionIndex == 0 && InputIdx >= 0 && InputIdx < NumCameraInputs)
                {
                    // Only the SET SRC slot on a camera input returns true; blank slots return
                    // false.
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public override int GetSelectedOptionFlags()
            {
                // Sets bit GainCh+4 so the highlighted option matches the channel: GainCh 1 gives
                // 2^5 = 32, which is option 5, "CH 2 GAIN". No channel gives 0.
                return ((GainCh >= 0) && (GainCh <= 4))
                    ? (int)Math.Pow(2, GainCh + 4)
                    : 0;
            }
        }

        /// <summary>
        /// Options are filled by AudioMenu.SelectedAudioIdx. A press reports the option's display
        /// name, which AudioMenu passes to SetNewMachineName.
        /// </summary>
        public class MachineMenu : SurfaceMenu.SubMenu
        {
            public event EventHandler<MachineChangedEventArgs> MachineChanged;

            public MachineMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                               params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                if (MachineChanged != null)
                    MachineChanged(this, new MachineChangedEventArgs(Options[optionIndex].DisplayName));

                return true;
            }
        }

        /// <summary>
        /// A press passes the index to SourceIndexChanged and returns whatever Advance the handler
        /// leaves, or true if nothing has subscribed.
        /// </summary>
        public class SrcMenu : SurfaceMenu.SubMenu
        {
            public event EventHandler<IndexChangedEventArgs> SourceIndexChanged;

            public SrcMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                            params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                bool advance = true;

                if (SourceIndexChanged != null)
                {
                    var args = new IndexChangedEventArgs(optionIndex);
                    SourceIndexChanged(this, args);
                    advance = args.Advance;
                }

                return advance;
            }
        }

        /// <summary>
        /// Options list the current source's audio format names, and a press stores the pressed
        /// index as the format number. This relies on AudioMenu.SetNewSource having assigned Source
        /// before any press.
        /// </summary>
        public class ConnectionMenu : SurfaceMenu.SubMenu
        {
            public ExternalSourceModel Source { get; set; }

            public ConnectionMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                                  params object[] options)
                    : base(selectedIndexFlags, buttonType, options)
            {
            }

            public override bool HandleOptionPressed(int optionIndex)
            {
                // If the current audio input is not an AudioInput, the press changes nothing but
                // still returns true.
                var input = Source.CurrentAudioInput as AudioInput;
                if (input != null)
                    input.FormatNo = optionIndex;
                return true;
            }
        }

        public class SelectedIndexChangedEventArgs : EventArgs
        {
            public int SelectedIndex { get; set; }
        }

        public class MachineChangedEventArgs : EventArgs
        {
            public MachineChangedEventArgs(string machName, bool advance = true)
            {
                MachineName = machName;
                Advance = advance;
            }

            public string MachineName { get; set; }
            public bool Advance { get; set; }
        }

        public class SourceChangedEventArgs : EventArgs
        {
            public SourceChangedEventArgs(ExternalSourceModel source, bool advance = true)
            {
                Source = source;
                Advance = advance;
            }

            public ExternalSourceModel Source { get; set; }
            public bool Advance { get; set; }
        }

        /// <summary>
        /// Advance starts as true; the AudioMenu constructor handler overwrites it with
        /// SetNewSource's result, and SrcMenu returns it.
        /// </summary>
        public class IndexChangedEventArgs : EventArgs
        {
            public IndexChangedEventArgs(int index, bool advance = true)
            {
                Index = index;
                Advance = advance;
            }

            public int Index { get; set; }
            public bool Advance { get; set; }
        }

        /// <summary>
        /// DisplayNames and SourceIds are parallel arrays of ten entries: entry i is the label and
        /// shortcut prefix of the same input, e.g. "AUD 3" and "input3".
        /// </summary>
        public static readonly string[] DisplayNames = new string[] {"AUD 1", "AUD 2", "AUD 3", "AUD 4",
                                                                     "AUD 5", "AUD 6", "AUD 7", "AUD 8",
                                                                     "TALK", "CLIP"};
        public static readonly string[] SourceIds = new string[] {"input1", "input2", "input3", "input4",
                                                                  "input5", "input6", "input7", "input8",
                                                                  "talkback", "ddr1"};

        /// <summary>
        /// Entries 0 to 7 are camera inputs; entries 8 and 9 are talkback and clip.
        /// </summary>
        public const int NumCameraInputs = 8;

        private List<ExternalInputSourceController> _AudioSourceControllers;
        private ExternalSourceModel _Source = null;
        private string _MachineName = null;
        /// <summary>
        /// -1 means no input has been chosen yet.
        /// </summary>
        private int _SelectedAudioIdx = -1;
        private List<string> _AvailConnectionList = new List<string>();
        private List<string> _AvailMachineList = new List<string>();
        /// <summary>
        /// Positions in _AvailSrcList match the source submenu's option indices, because
        /// SetNewMachineName builds both together.
        /// </summary>
        private List<ExternalSourceModel> _AvailSrcList = new List<ExternalSourceModel>();

        public AudioMenu(SurfaceMenu.Mode mode, params object[] subMenus)
                : base(mode, subMenus)
        {
            // Wire-up delegates for config menu
            var configMenus = SubMenus.Where(sm => sm is ConfigMenu);
            foreach (ConfigMenu cm in configMenus)
                cm.SelectedIndexChanged += (sender, args) =>
                {
                    SelectedAudioIdx = args.SelectedIndex;
                };

            // Wire-up delegates for machine menus
            var machMenus = SubMenus.Where(sm => sm is MachineMenu);
            foreach (MachineMenu mm in machMenus)
                mm.MachineChanged += (sender, args) =>
                {
                    SetNewMachineName(args.MachineName);
                };

            // Wire-up delegates for source menus
            var srcMenus = SubMenus.Where(sm => sm is SrcMenu);
            foreach (SrcMenu sm in srcMenus)
                sm.SourceIndexChanged += (sender, args) =>
                {
                    // An index outside the current source list clears the source; SetNewSource
                    // then returns true because there is nothing to configure.
                    if (args.Index < 0 || args.Index >= _AvailSrcList.Count())
                        args.Advance = SetNewSource(null);
                    else
                        args.Advance = SetNewSource(_AvailSrcList[args.Index]);
                };
        }

        public List<ExternalInputSourceController> AudioSourceControllers
        {
            get { return _AudioSourceControllers; }
            set { _AudioSourceControllers = value; }
        }

        public ExternalSourceModel Source
        {
            get { return _Source; }
            private set { _Source = value; }
        }

        public string MachineName
        {
            get { return _MachineName; }
            private set { _MachineName = value; }
        }
                
        public int SelectedAudioIdx
        {
            get { return _SelectedAudioIdx; }
            set
            {
                // Notify gain menu of camera input selection
                var gainMenus = SubMenus.Where(sm => sm is GainMenu);
                // Gain menus get the index even when it is unchanged, so reselecting the same
                // input still rebuilds their options.
                foreach (GainMenu gm in gainMenus)
                    gm.InputIdx = value;
                
                // Handle reset scenario (i.e. when toggling the same camera OFF/ON)
                if (_SelectedAudioIdx != value)
                {
                    // A new input invalidates the earlier machine and source choice.
                    _SelectedAudioIdx = value;
                    MachineName = null;
                    Source = null;

                    // A negative index only clears the state.
                    if (_SelectedAudioIdx >= 0)
                    {
                        // Distribute the unique machine (and their CC device) names
                        var machMenus = SubMenus.Where(sm => sm is MachineMenu);
                        foreach (MachineMenu mm in machMenus)
                        {
                            HashSet<string> uniqueMachList = new HashSet<string>();
                            // AudioSourceControllers must hold an entry at this index before a
                            // non-negative index is set. Each ExternalSourceModel contributes its
                            // DisplayCategory, or its Name when it has no category; sources with
                            // neither are skipped. Example: categories "Rack A", "Rack A" and a
                            // bare name "Mic" give two machines.
                            foreach (var extSrc in AudioSourceControllers[_SelectedAudioIdx].IPSourceView.OfType<ExternalSourceModel>())
                            {
                                if (extSrc.DisplayCategory != null)
                                {
                                    if (!uniqueMachList.Contains(extSrc.DisplayCategory))
                                        uniqueMachList.Add(extSrc.DisplayCategory);
                                }
                                else if (extSrc.Name != null)
                                {
                                    if (!uniqueMachList.Contains(extSrc.Name))
                                        uniqueMachList.Add(extSrc.Name);
                                }
                            }

                            // Each machine menu gets the same list, recomputed once per menu.
                            _AvailMachineList = uniqueMachList.ToList();

                            mm.Options.Clear();

                            for (int i = 0; i < _AvailMachineList.Count; i++)
                                mm.Options.Add(new SurfaceMenu.Option(i, _AvailMachineList[i]));
                        }
                    }
                }
            }
        }

        public override void ExitMenu()
        {
            base.ExitMenu();

            var gainMenus = SubMenus.OfType<GainMenu>();
            // Resetting InputIdx to -1 blanks slot 0 and sends later knob turns to the master
            // volume; SelectedAudioIdx itself is kept.
            foreach (GainMenu gm in gainMenus)
                gm.InputIdx = -1;
        }

        /// <summary>
        /// Returns false only when a source is set for a valid input and its connection list comes
        /// out empty.
        /// </summary>
        public bool SetNewSource(ExternalSourceModel newSource)
        {
            Source = newSource;
            bool advance = true;

            // Connection menus receive the source even when it is null.
            var connMenus = SubMenus.Where(sm => sm is ConnectionMenu);
            foreach (ConnectionMenu cm in connMenus)
                cm.Source = newSource;

            if (Source != null && _SelectedAudioIdx >= 0 &&
                    _SelectedAudioIdx < AudioSourceControllers.Count())
            {
                // Makes the chosen source current on the selected input's controller.
                AudioSourceControllers[_SelectedAudioIdx].CurrentExternalSource = Source;

                foreach (ConnectionMenu cm in SubMenus.Where(cm => cm is ConnectionMenu))
                {
                    // A source whose current audio input is not an AudioInput yields an empty
                    // connection list.
                    var formatNames = Source.CurrentAudioInput as AudioInput;
                    _AvailConnectionList = (formatNames != null)
                        ? formatNames.FormatNamesList.ToList()
                        : new List<string>();

                    cm.Options.Clear();

                    for (int i = 0; i < _AvailConnectionList.Count; i++)
                        cm.Options.Add(new SurfaceMenu.Option(i, _AvailConnectionList[i]));

                    // With no connections to choose, the menu retreats twice and reports that it
                    // should not advance, so the source step does not complete.
                    if (cm.CheckIfEmptyMenu())
                    {
                        RetreatToPreviousSubMenu();
                        RetreatToPreviousSubMenu();
                        advance = false;
                    }
                }
            }

            return advance;
        }

        /// <summary>
        /// Sets the machine, clears the source and rebuilds each source menu's list for the
        /// selected input. If the list comes out empty, it advances past the source step.
        /// </summary>
        public void SetNewMachineName(string newMachineName)
        {
            MachineName = newMachineName;
            Source = null;

            if (_MachineName != null && _SelectedAudioIdx >= 0)
            {
                // Generate the list of sources available for the given CC device
                var srcMenus = SubMenus.Where(sm => sm is SrcMenu);
                foreach (SrcMenu sm in srcMenus)
                {
                    var extSrcs = new List<ExternalSourceModel>();
                    var optionNames = new List<string>();

                    // For uncategorised sources the name itself is the machine; for categorised
                    // ones the category must match. Both comparisons ignore case.
                    foreach (var extSrc in AudioSourceControllers[_SelectedAudioIdx].IPSourceView.OfType<ExternalSourceModel>())
                    {
                        if (extSrc.DisplayCategory == null)
                        {
                            if (string.Equals(extSrc.Name, _MachineName, StringComparison.OrdinalIgnoreCase))
                            {
                                extSrcs.Add(extSrc);
                                optionNames.Add(extSrc.Name);
                            }
                        }
                        else if (string.Equals(extSrc.DisplayCategory, _MachineName, StringComparison.OrdinalIgnoreCase))
                        {
                            extSrcs.Add(extSrc);
                            optionNames.Add(extSrc.Name.Replace(_MachineName, "")
                                                       .Replace("(", "").Replace(")", "").Trim());
                        }
                    }

                    // Option i of the source menu names _AvailSrcList[i], which the constructor
                    // handler uses to resolve a press.
                    _AvailSrcList = extSrcs;

                    sm.Options.Clear();

                    for (int i = 0; i < _AvailSrcList.Count; i++)
                        sm.Options.Add(new SurfaceMenu.Option(i, optionNames[i]));

                    // An empty source list advances past the source step.
                    if (sm.CheckIfEmptyMenu())
                        AdvanceToNextSubMenu();
                }
            }
        }
    }
}
