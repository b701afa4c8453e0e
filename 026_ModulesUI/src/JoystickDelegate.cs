/*
 * Turns raw joystick shortcut values into normalized axis positions and repeatedly forwards them
 * as delta shortcuts to whichever delegate options are selected. DelegateShortcut runs when a
 * shortcut arrives. It maps each value from 0..255 onto -1..1, stores it in joystickPosition and
 * signals the update thread. A 16 ms timer releases that thread once per tick, and it then sends a
 * value for each off-center axis and each selected prefix. Shuttle, virtual zoom, PTZ positions
 * and reset shortcuts bypass that loop and are sent at once. Modifier shortcuts, surface
 * disconnects and reset-vector shortcuts zero every axis, which stops the repeated deltas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Timers;
using FrameWork.Versions.CLR;
using Components.UI.Controls;
using Components.UI.Config;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    /// <summary>
    /// Owns one background update thread and one timer per instance, so each instance needs Dispose
    /// or the session exit event to stop them.
    /// </summary>
    public class JoystickDelegate : Components.UI.Shortcuts.Delegate, IDisposable
    {
        /// <summary>
        /// Number of columns allocated per joystick in joystickPosition; it must equal the length
        /// of Axis, since the axis loops run to Axis.Count().
        /// </summary>
        protected static int AxisCount = 20;

        /// <summary>
        /// Only the length of this array is read. Axis index i is the column in joystickPosition
        /// and lines up with JoystickShortcuts[i] and AxisSpeeds[i].
        /// </summary>
        protected static readonly string[] Axis = new string[] { "position_x", "position_y", "position_z", "rotation_x", "rotation_y", "rotation_z", "crop_x", "crop_y", "crop_z", "position_x_alt", "position_y_alt", "position_z_alt", "rotation_x_alt", "rotation_y_alt", "rotation_z_alt", "crop_x_alt", "crop_y_alt", "crop_z_alt", "scale_x", "scale_y" };
        /// <summary>
        /// Multiplier applied to a normalized position in UpdateDeltas; negative entries reverse
        /// direction, so rotation_x held at 0.5 sends 0.5 * -6.0 = -3.0 per tick.
        /// </summary>
        protected static readonly double[] AxisSpeeds = new double[] { 6.0, 6.0, 1.2, -6.0, -6.0, 1.2, 6.0, 6.0, 1.2, 6.0, 6.0, 1.2, -6.0, -6.0, 1.2, 6.0, 6.0, 6.0, 1.2, 1.2 };

        /// <summary>
        /// Together with the two middle bounds these map a raw value onto -1..1: 0 gives -1.0, 64
        /// gives -0.5, 128 gives 0, 191 gives 63/127 (about 0.496) and 255 gives 1.0.
        /// </summary>
        private static readonly int MAX_JOYSTICK_VALUE = 255;
        /// <summary>
        /// The dead zone runs from MIDDLE_JOYSTICK_FROM to MIDDLE_JOYSTICK_TO inclusive; with both
        /// at 128 only the exact value 128 reads as centered.
        /// </summary>
        private static readonly int MIDDLE_JOYSTICK_FROM = 128;
        private static readonly int MIDDLE_JOYSTICK_TO = 128;
        /// <summary>
        /// Interval of the throttle timer, so the update thread runs at most one pass per 16 ms
        /// tick.
        /// </summary>
        protected static readonly int MILLISECONDS_BETWEEN_UPDATES = 16; //60 Hz
        //- Constructor -----------------------------------------------------

        public JoystickDelegate(string delegatePrefix, string delegateShortcut) : base(delegatePrefix, delegateShortcut)
        {
            // InitalizeJoystickDelegate starts the update thread and the timer, so it runs after
            // Init and before the instance can receive shortcuts through its handlers.
            Init();
            InitalizeJoystickDelegate();
        }

        /// <summary>
        /// Uses the "joystick" prefix and the "joystick_delegate" selector shortcut.
        /// </summary>
        public JoystickDelegate() : base(Prefix, JoystickShortcutSelect)
        {
            Init();
            InitalizeJoystickDelegate();
        }

        public override bool DisableDelegateState
        {
            get 
            {
                return true; 
            }
        }

        /// <summary>
        /// The setting lists the enabled options separated by '|'; every entry of JoystickOptions
        /// not in that list is disabled. With "ptzs|shuttle" the other 15 options are disabled.
        /// With a missing or empty setting nothing is disabled.
        /// </summary>
        public override string[] DisabledOptions
        {
            get
            {
                // The result is cached on first read, so later changes to the setting are not seen
                // by this instance.
                if (_DisabledOptions != null)
                    return _DisabledOptions;

                var opts = new List<string>();
                var enabledOptionsStr = FrameWork.Versions.CLR.Access.Setting(@"/joystick/joystick_delegate_options");
                if (!string.IsNullOrEmpty(enabledOptionsStr))
                {
                    foreach (var opt in JoystickOptions)
                    {
						// Exact, case-sensitive match against each split token.
						if(!enabledOptionsStr.Split('|').Contains(opt))
							opts.Add(opt);
                    }
                }

                // An empty array is cached too, so the setting is read at most once per instance.
                _DisabledOptions = opts.ToArray();
                return _DisabledOptions;
            }
        }

        public override string[] Options
        {
            get { return JoystickOptions; }
        }

        public override string[] ExcludeFromMultiSelect
        {
            get { return JoystickExcludeFromMultiSelect; }
        }

        public override string[] ClientShortcuts
        {
            get
            {
                return JoystickShortcuts;
            }
        }

        /// <summary>
        /// Row count used by the loops in DelegateShortcut and UpdateDeltas; joystickPosition is
        /// allocated with _NumJoystics rows, so an override must not return more than that.
        /// </summary>
        protected virtual int GetNoJoysticks()
        {
            return _NumJoystics;
        }

        #region Private Data Members
        protected string[] _DisabledOptions = null;
        protected const int _NumJoystics = 1;

        /// <summary>
        /// Normalized positions in -1..1, indexed [joystick][axis]. DelegateShortcut writes them on
        /// the shortcut caller's thread, UpdateDeltas reads them on the update thread, and
        /// ResetVectors and Process_Shuttle_VirtualZoom_Shortcut zero them.
        /// </summary>
        protected double[][] joystickPosition;
        /// <summary>
        /// Background thread running UpdateDeltasThreadProc; Dispose joins it briefly after
        /// releasing its waits.
        /// </summary>
        protected Thread m_updateThread;

        private static readonly string JoystickShortcutSelect = "joystick_delegate";
        
        protected static readonly string Prefix = "joystick";
        public static readonly string SHUTTLE_PREFIX = "shuttle";
        public static readonly string PTZ_PREFIX = "ptzs";
        private static readonly string SHUTTLE_SHORTCUT = @"media_shuttle";
        private static readonly int SHUTTLE_MULTIPLIER = 1000;
        private static readonly int SHUTTLE_TICK = 50;
        public static readonly string VIRTUAL_ZOOM_PREFIX = @"virtual_zoom";
        public static readonly string VIRTUAL_ZOOM_SHORTCUT = @"virtualinputs_zoom_speed_value";
        private static readonly int VIRTUAL_ZOOM_MULTIPLIER = 1;
        private static readonly double VIRTUAL_ZOOM_TICK = 0.1;
        public static readonly string PANX_SHORTCUT = @"virtualinputs_panx_speed_value";
        public static readonly string PANY_SHORTCUT = @"virtualinputs_pany_speed_value";

        /// <summary>
        /// Order matters: SetupVIModeACBD uses an option's index as its bit in a flags value, so
        /// virtualinputs_a is bit 1 (value 2), virtualinputs_c bit 7 (128) and
        /// virtualinputs_mode_a_c bit 15 (32768).
        /// </summary>
        private static readonly string[] JoystickOptions =
            new []
                {
                    VIRTUAL_ZOOM_PREFIX,
                    "virtualinputs_a",
                    "virtualinputs_b",
                    "main_dsk1",
                    "main_dsk2",
                    PTZ_PREFIX,
                    SHUTTLE_PREFIX,
                    "virtualinputs_c",
                    "virtualinputs_d",
                    "virtualinputs_dsk1",
                    "virtualinputs_dsk2",
                    "main_dsk3",
                    "main_dsk4",
                    "virtualinputs_dsk3",
                    "virtualinputs_dsk4",
                    "virtualinputs_mode_a_c",
                    "virtualinputs_mode_b_d",
                };

        /// <summary>
        /// Options that may not be combined with others in a multi-selection.
        /// </summary>
        private static readonly string[] JoystickExcludeFromMultiSelect =
            new[] { VIRTUAL_ZOOM_PREFIX, SHUTTLE_PREFIX, PTZ_PREFIX };

        /// <summary>
        /// The first 20 names line up with Axis by index and serve as templates in UpdateDeltas.
        /// The five reset names come after index 19, so the axis loops never reach them.
        /// </summary>
        private static readonly string[] JoystickShortcuts =
            new[]
                {
                    "joystick_position_x",
                    "joystick_position_y",
                    "joystick_position_z",
                    "joystick_rotation_x",
                    "joystick_rotation_y",
                    "joystick_rotation_z",
                    "joystick_crop_x",
                    "joystick_crop_y",
                    "joystick_crop_z",
                    "joystick_position_x_alt",
                    "joystick_position_y_alt",
                    "joystick_position_z_alt",
                    "joystick_rotation_x_alt",
                    "joystick_rotation_y_alt",
                    "joystick_rotation_z_alt",
                    "joystick_crop_x_alt",
                    "joystick_crop_y_alt",
                    "joystick_crop_z_alt",
                    "joystick_scale_x",
                    "joystick_scale_y",
                    "joystick_rotation_reset",
                    "joystick_position_reset",
                    "joystick_scale_reset",
                    "joystick_crop_reset",
                    "joystick_reset_vectors"
                };

        /// <summary>
        /// Applied to an outgoing delta name, and only the first entry found is used. That is why
        /// "crop_x_alt" precedes "crop_x", which it contains. "main_dsk1_crop_x_alt_delta_value"
        /// becomes "main_dsk1_right_delta_value". The rotation_x/rotation_y pair swaps axes without
        /// undoing itself, because the search stops after one replacement.
        /// </summary>
        protected static readonly string[][] ReplacementTable =
            new[]
                {
                    new[] {"crop_x_alt", "right"},
                    new[] {"crop_y_alt", "down"},
                    new[] {"crop_z_alt", "all"},
                    new[] {"crop_x", "left"},
                    new[] {"crop_y", "up"},
                    new[] {"crop_z", "all"},
                    new[] {"rotation_x", "rotation_y"},
                    new[] {"rotation_y", "rotation_x"},
                    new[] {"position_z", "scale"}
                };

        /// <summary>
        /// Outgoing names containing either tag have their value negated, so the up and right crop
        /// deltas move opposite to left and down.
        /// </summary>
        protected static readonly string[] FlippedShortcutTags = new[] { "up_delta", "right_delta" };

        private bool _Disposed = false;
        /// <summary>
        /// Last quantized shuttle speed sent; ProcessShuttle sends nothing when the new speed
        /// equals it.
        /// </summary>
        private double m_LastShuttleSpeedSent = 0.0;
        /// <summary>
        /// Each virtual zoom shortcut keeps its own last-sent speed, passed by ref to
        /// ProcessVirtualZoom.
        /// </summary>
        protected double m_LastVirtualSpeedSentX = 0.0;
        protected double m_LastVirtualSpeedSentY = 0.0;
        protected double m_LastVirtualSpeedSentZ = 0.0;
        /// <summary>
        /// Ends the update loop; set by Dispose and by the session's save-for-exit event.
        /// </summary>
        protected bool m_IsExiting = false;
        /// <summary>
        /// Its Elapsed handler sets _ThrottleResetEvent once per interval.
        /// </summary>
        private System.Timers.Timer _ThrottleTimer = new System.Timers.Timer { Interval = MILLISECONDS_BETWEEN_UPDATES };
        /// <summary>
        /// Released by the timer and waited on first in UpdateDeltas, so a pass cannot run more
        /// often than once per tick.
        /// </summary>
        private AutoResetEvent _ThrottleResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Released when an axis value arrives or when a pass finds a non-zero axis. The thread
        /// therefore keeps sending while the stick is held and sleeps once all axes are zero.
        /// </summary>
        private AutoResetEvent _DeltaResetEvent = new AutoResetEvent(false);

        #endregion

        #region Public Interface
        /// <summary>
        /// Standard dispose pattern: releases managed resources and skips the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Stops the timer, detaches the shortcut handlers, lets the update thread end and then
        /// releases the two wait handles. Calling it again does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    // Set before the waits are released so the loop ends after the pass that the
                    // release lets through.
                    m_IsExiting = true;
                    // Stops further Elapsed calls, which would otherwise set a handle that is
                    // disposed below.
                    _ThrottleTimer.Dispose();
                    // The names detached here must match the attach list in
                    // InitalizeJoystickDelegate, or a handler would stay attached to a disposed
                    // instance.
                    Shortcuts.GetShortcuts().RemoveFromShortcut("surface_disconnected", OnSurfaceDisconnected);
                    foreach (var shortcut in new[] { "cs_macro_changed", "cs_shift_changed", "cs_ctrl_changed", "cs_alt_changed", "cs_ptz_sel_changed", "cs_ptz_str_changed", "cs_ptz_cal_changed", "cs_ptz_auto_focus_changed", "cs_ptz_auto_iris_changed", "cs_mem_changed", "cs_comp_changed", "cs_frmbfr_sel_changed", "cs_frmbfr_sel_anim_prst_changed", "cs_frmbfr_sel_data_prst_changed", "joystick_reset_vectors" })
                        Shortcuts.GetShortcuts().RemoveFromShortcut(shortcut, OnCsModifierShortcut);
                    // Both waits are released so the update thread sees the exit flag and ends
                    // before its handles go.
                    _ThrottleResetEvent.Set();
                    // With both events set, UpdateDeltas gets past its two waits and returns, so
                    // the loop can test m_IsExiting.
                    _DeltaResetEvent.Set();
                    // Waits at most one update interval for the thread before the handles are
                    // disposed.
                    m_updateThread.Join(MILLISECONDS_BETWEEN_UPDATES);
                    _ThrottleResetEvent.Dispose();
                    _DeltaResetEvent.Dispose();
                }
                _Disposed = true;
            }
        }

        ~JoystickDelegate()
        {
            // Called from the finalizer with disposing false, so only the disposed flag is set.
            Dispose(false);
        }
        #endregion
        
        #region Initialisation
        /// <summary>
        /// Maps the end of an axis shortcut name to the end of a PTZ shortcut name, e.g.
        /// "ptzs_position_x" becomes "ptzs_x_value". "_position_z_alt" never collides with
        /// "_position_z", because the test is EndsWith.
        /// </summary>
        private Dictionary<string, string> _ptz_suffix_mappings;
        private const string _virtualinputs_mode_a_c = "virtualinputs_mode_a_c";
        private const string _virtualinputs_mode_b_d = "virtualinputs_mode_b_d";
        private const string _virtualinputs_select_rowtoggle_acbd_delegate_flags = "virtualinputs_select_rowtoggle_acbd_delegate_flags";
        private const string _virtualinputs_a = "virtualinputs_a";
        private const string _virtualinputs_c = "virtualinputs_c";
        private const string _virtualinputs_b = "virtualinputs_b";
        private const string _virtualinputs_d = "virtualinputs_d";
        /// <summary>
        /// Key is the prefix of a row-toggle option plus '_'. Value pairs the part of the name to
        /// replace with its substitutes for flag 1 and flag 2. The reset branch of DelegateShortcut
        /// uses it.
        /// </summary>
        private Dictionary<string, KeyValuePair<string, Pair<string, string>>> _mapping_AC_BD;
        
        private void InitalizeJoystickDelegate()
        {
            // One row per joystick with AxisCount columns, all starting centered at 0.
            joystickPosition = new double[_NumJoystics][];
            for (int i = 0; i < _NumJoystics; ++i)
            {
                joystickPosition[i] = new double[AxisCount];
                for (int j = 0; j < AxisCount; ++j)
                    joystickPosition[i][j] = 0.0;
            }

            _ptz_suffix_mappings = new Dictionary<string, string>
                {
                    {"_position_x", "_x_value"},
                    {"_position_y", "_y_value"},
                    {"_position_z", "_z_value"},
                    {"_position_z_alt", "_z_alt_value"}
                };
        
            // The handler only sets m_IsExiting; the thread notices on its next loop test.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;

            // The thread starts before the timer; until the timer runs, the thread waits on
            // _ThrottleResetEvent.
            m_updateThread = new Thread(new ThreadStart(UpdateDeltasThreadProc));
            m_updateThread.Name = @"UI.JoystickThread";
            m_updateThread.IsBackground = true;
            m_updateThread.Start();
            // Handled by OnSurfaceDisconnected, which zeroes all axes for two specific surface
            // names.
            Shortcuts.GetShortcuts().AttachToShortcut("surface_disconnected", OnSurfaceDisconnected);

            _mapping_AC_BD = new Dictionary<string, KeyValuePair<string, Pair<string, string>>>
            {
                {_virtualinputs_mode_a_c + "_", new KeyValuePair<string, Pair<string, string>>("mode_a_c_", new Pair<string, string>("a_", "c_"))},
                {_virtualinputs_mode_b_d + "_", new KeyValuePair<string, Pair<string, string>>("mode_b_d_", new Pair<string, string>("b_", "d_"))},
            };

            //Timer thread
            _ThrottleTimer.Elapsed += ProcessTimer;
            // Started after the Elapsed handler is attached, so no tick is lost.
            _ThrottleTimer.Start();
            // Each of these shortcuts zeroes all axes through OnCsModifierShortcut, so a modifier
            // or selection change stops any motion still being repeated.
            Shortcuts.GetShortcuts().AttachToShortcut("cs_macro_changed", OnCsModifierShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("cs_shift_changed", OnCsModifierShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("cs_ctrl_changed", OnCsModifierShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("cs_alt_changed", OnCsModifierShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("cs_ptz_sel_changed", OnCsModifierShortcut);
            Shortcuts.GetShortcuts().AttachToShortcut("cs_ptz_str_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_ptz_cal_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_ptz_auto_focus_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_ptz_auto_iris_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_mem_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_comp_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_frmbfr_sel_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_frmbfr_sel_anim_prst_changed", OnCsModifierShortcut);            
            Shortcuts.GetShortcuts().AttachToShortcut("cs_frmbfr_sel_data_prst_changed", OnCsModifierShortcut);  
            Shortcuts.GetShortcuts().AttachToShortcut("joystick_reset_vectors", OnCsModifierShortcut);
        }

        #endregion

        #region Delegation

        /// <summary>
        /// Returns the incoming shortcut name that axis index maps to; the base ignores the
        /// joystick index and the selection flags, which overrides may use.
        /// </summary>
        protected virtual string GetShortCutName(int index, int JoystickIndex, bool shuttleSelected, bool virtualZoomSelected)
        {
            return JoystickShortcuts[index];
        }

        /// <summary>
        /// Only ever sets the flags to true, so callers must pass them in as false. The base does
        /// not read e, and ResetVectors passes null.
        /// </summary>
        protected virtual void Get_Shuttle_VirtualZoom_state(ref bool shuttleSelected, ref bool virtualZoomSelected, ShortcutEventArgs e)
        {
            foreach (DelegateOption o in SelectedOptions)
            {
                if (o.Prefix == SHUTTLE_PREFIX)
                {
                    shuttleSelected = true;
                }
                if (o.Prefix == VIRTUAL_ZOOM_PREFIX)
                {
                    virtualZoomSelected = true;
                }
            }        
        }

        /// <summary>
        /// Keeps only the group of three axes that received the value. found_mode 4 (rotation_y)
        /// leaves axes 3..5 and zeroes the rest, and scale_x/scale_y (18, 19) form the last group.
        /// found_mode -1 means no axis matched, and nothing happens.
        /// </summary>
        protected virtual void Process_Shuttle_VirtualZoom_Shortcut(int found_mode, int ji, ShortcutEventArgs e, bool shuttleSelected, bool virtualZoomSelected)
        {
            if (found_mode > -1)
            {
                for (int i = 0; i < Axis.Count(); ++i)
                {
                    if ((i / 3) != (found_mode / 3))
                        joystickPosition[ji][i] = 0;
                }

                // The suffix test holds for every group, so joystick_rotation_x or joystick_crop_x
                // drive the shuttle as well as joystick_position_x; the "_alt" names end otherwise
                // and never do.
                if (e.ShortcutName.EndsWith(@"_x"))
                {
                    if (shuttleSelected)
                    {
                        ProcessShuttle(joystickPosition[ji][found_mode]);
                    }
                    if (virtualZoomSelected)
                    {
                        ProcessVirtualZoom(PANX_SHORTCUT, joystickPosition[ji][found_mode], ref m_LastVirtualSpeedSentX);
                    }
                }
                if (e.ShortcutName.EndsWith(@"_y"))
                {
                    if (virtualZoomSelected)
                    {
                        ProcessVirtualZoom(PANY_SHORTCUT, joystickPosition[ji][found_mode], ref m_LastVirtualSpeedSentY);
                    }
                }
                if (e.ShortcutName.EndsWith(@"_z"))
                {
                    if (virtualZoomSelected)
                    {
                        ProcessVirtualZoom(VIRTUAL_ZOOM_SHORTCUT, joystickPosition[ji][found_mode], ref m_LastVirtualSpeedSentZ);
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes row 0 only and, for each selected shuttle or virtual zoom option, sends speed 0.
        /// Because repeats are suppressed, a zero speed is only sent if a non-zero speed was sent
        /// last. The base ignores ShortcutName.
        /// </summary>
        protected virtual void ResetVectors(string ShortcutName)
        {
            for (int i = 0; i < joystickPosition[0].Count(); ++i)
                joystickPosition[0][i] = 0.0;

            bool shuttleSelected = false, virtualZoomSelected = false;
            // Fresh false flags, since Get_Shuttle_VirtualZoom_state only sets them to true.
            Get_Shuttle_VirtualZoom_state(ref shuttleSelected, ref virtualZoomSelected, null);

            if (shuttleSelected)
            {
                ProcessShuttle(0.0);
            }
            if (virtualZoomSelected)
            {
                ProcessVirtualZoom(PANX_SHORTCUT, 0, ref m_LastVirtualSpeedSentX);
                ProcessVirtualZoom(PANY_SHORTCUT, 0, ref m_LastVirtualSpeedSentY);
                ProcessVirtualZoom(VIRTUAL_ZOOM_SHORTCUT, 0, ref m_LastVirtualSpeedSentZ);
            }
        }

        /// <summary>
        /// Shared handler for all the modifier and selection shortcuts attached at start.
        /// </summary>
        protected void OnCsModifierShortcut(object sender, ShortcutEventArgs e)
        {
            ResetVectors(e.ShortcutName);
        }

        /// <summary>
        /// Event called when current delegated shortcut event occurs.
        /// </summary>
        /// 
        protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            // Marked as handled before any branch, including values that no branch uses.
            e.Delegated = true;

            // "joystick_reset_vectors" ends with "vectors", not "reset", so this branch only takes
            // the four plain reset shortcuts.
            if (e.ShortcutName.EndsWith(@"reset"))
            {
                if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
                {
                    // Declared outside the loop because TryGetValue refills it for each option
                    // whose name contains a row-toggle key.
                    KeyValuePair<string, Pair<string, string>> kvpAcBd2 = default(KeyValuePair<string, Pair<string, string>>);
                    foreach (DelegateOption option in SelectedOptions)
                    {
                        string replacePrefix = option.Prefix;
                        string ReplacementShortCutName = e.ShortcutName.ReplaceFirst(m_delegatePrefix, replacePrefix);
                        // Checks both row-toggle keys in turn. For prefix
                        // "virtualinputs_mode_a_c", "joystick_position_reset" becomes
                        // "virtualinputs_mode_a_c_position_reset", which contains the first key.
                        var acBdManipulateShortcut = ReplacementShortCutName.Contains(_mapping_AC_BD.First().Key) && _mapping_AC_BD.TryGetValue(_mapping_AC_BD.First().Key, out kvpAcBd2);
                        if (!acBdManipulateShortcut)
                        {
                            acBdManipulateShortcut = ReplacementShortCutName.Contains(_mapping_AC_BD.Last().Key) && _mapping_AC_BD.TryGetValue(_mapping_AC_BD.Last().Key, out kvpAcBd2);
                        }
                        // With no flags state the name stays unchanged.
                        if (acBdManipulateShortcut)
                        {
                            var delegatedFlags = ms_shortcuts.GetState(_virtualinputs_select_rowtoggle_acbd_delegate_flags) as int?;
                            if (delegatedFlags != null)
                            {
                                // Flag 1 gives "virtualinputs_a_position_reset" and flag 2
                                // "virtualinputs_c_position_reset". Any other value removes
                                // "mode_a_c_", leaving "virtualinputs_position_reset".
                                ReplacementShortCutName = ReplacementShortCutName.Replace(kvpAcBd2.Key, delegatedFlags.Value == 1 ? kvpAcBd2.Value.First : delegatedFlags.Value == 2 ? kvpAcBd2.Value.Second : string.Empty);
                            }
                        }

                        // Each option gets its own copy, so renaming one does not affect the
                        // others or the original event.
                        var newEventArgsForDelegate = e.Clone();
                        newEventArgsForDelegate.ShortcutName = ReplacementShortCutName;
                        newEventArgsForDelegate.CreatedByDelegate = false;

                        // Virtual zoom has no reset to forward; its speeds go back to zero through
                        // ResetVectors instead.
                        if (ReplacementShortCutName.StartsWithPrefix(VIRTUAL_ZOOM_PREFIX))
                            continue;

                        // A shuttle reset scrubs to the start of the media rather than forwarding
                        // the reset name.
                        if (ReplacementShortCutName.StartsWithPrefix(SHUTTLE_PREFIX))
                            ms_shortcuts.TriggerShortcut("media_scrub_to_time_from_beginning", new ShortcutEventArgs("media_scrub_to_time_from_beginning", null));
                        else
                            ms_shortcuts.TriggerShortcut(ReplacementShortCutName, newEventArgsForDelegate);
                    }
                }
            }
            else if (e.ShortcutName.EndsWith(@"_reset_vectors"))
            {
                // Zeroes the axes, then flips the raw button state: missing or false becomes true,
                // and true becomes false.
                ResetVectors(e.ShortcutName);
                var dirty = ms_shortcuts.GetState("joystickraw_button") as bool?;
                var toggleValue = dirty == null || !(bool)dirty;

                ms_shortcuts.SetState("joystickraw_button", toggleValue);
            }
            else if (_ptz_suffix_mappings.Any(kv => e.ShortcutName.EndsWith(kv.Key)) && SelectedPrefixes.Count() == 1 && SelectedPrefixes.FirstOrDefault().Equals(PTZ_PREFIX))
            {
                // Taken only when ptzs is the single selected prefix and the name ends with a
                // position suffix. The raw value goes straight to the PTZ shortcut, without the
                // timed delta loop. "joystick_position_z" becomes "ptzs_position_z" and then
                // "ptzs_z_value".
                var mappedShortcut = new ShortcutEventArgs
                {
                    ShortcutName = e.ShortcutName.Replace(Prefix, PTZ_PREFIX)
                };

                // Only the first matching suffix is replaced.
                foreach (var kvp in _ptz_suffix_mappings)
                {
                    if (mappedShortcut.ShortcutName.EndsWith(kvp.Key))
                    {
                        mappedShortcut.ShortcutName = mappedShortcut.ShortcutName.Replace(kvp.Key, kvp.Value);
                        break;
                    }
                }

                // The value is passed through unnormalized, so a raw 200 is sent as 200.0.
                mappedShortcut.Value = Convert.ToDouble(e.Value);
                ms_shortcuts.TriggerShortcut(mappedShortcut.ShortcutName, mappedShortcut);
                Trace.WriteLine(mappedShortcut.Value, mappedShortcut.ShortcutName);
            }
            else if (e.Value.GetType() == typeof(double) || e.Value.GetType() == typeof(Int32))
            {
                // Only double or Int32 values reach this branch; a double is truncated, so 127.9
                // becomes 127.
                int realVal = (int)Convert.ToDouble(e.Value);

                bool shuttleSelected = false, virtualZoomSelected = false;
                // Read once per event and shared by every joystick row below.
                Get_Shuttle_VirtualZoom_state(ref shuttleSelected, ref virtualZoomSelected, e);

                // Each row compares the incoming name against every axis shortcut; in the base,
                // each row maps to the same names.
                for (int JoystickIndex = 0; JoystickIndex < GetNoJoysticks(); ++JoystickIndex)
                {
                    int found_mode = -1;
                    for (int i = 0; i < Axis.Count(); ++i)
                    {
                        // found_mode keeps the index of the last axis whose name matches.
                        string ShortCutName = GetShortCutName(i, JoystickIndex, shuttleSelected, virtualZoomSelected);
                        if (ShortCutName.Equals(e.ShortcutName))
                        {                           
                            double? newValue = null;
                            // Values outside 0..255 leave newValue null, so the stored position
                            // stays as it was.
                            if (realVal >= MIDDLE_JOYSTICK_FROM && realVal <= MIDDLE_JOYSTICK_TO) newValue = 0.0;
                            else if (realVal >= 0 && realVal < MIDDLE_JOYSTICK_FROM) newValue = 0.0 - ((MIDDLE_JOYSTICK_FROM - (double)realVal) / MIDDLE_JOYSTICK_FROM); 
                            else if (realVal > MIDDLE_JOYSTICK_TO && realVal <= MAX_JOYSTICK_VALUE) newValue = ((double)realVal - MIDDLE_JOYSTICK_TO) / (MAX_JOYSTICK_VALUE - MIDDLE_JOYSTICK_TO);
                            if (newValue != null)
                            {
                                joystickPosition[JoystickIndex][i] = newValue.Value;
                                // Wakes the second wait in UpdateDeltas; the pass still waits for
                                // the next timer tick.
                                _DeltaResetEvent.Set();

                                // The letter is chosen by i % 3: axis 4 (rotation_y) writes
                                // "joystickraw_y" and axis 18 (scale_x) writes "joystickraw_x".
                                // Only row 0 updates these states.
                                if (JoystickIndex == 0)
                                    ms_shortcuts.SetState("joystickraw_" + ((char)((int)'x' + i % 3)).ToString(), newValue.Value);
                            }

                            // Recorded even when the value was out of range, so the zeroing of
                            // other groups and the shuttle and zoom handling still run.
                            found_mode = i;

                        }
                    }

                    // Runs after the position is stored, so the shuttle and zoom speeds use the
                    // new value.
                    Process_Shuttle_VirtualZoom_Shortcut(found_mode, JoystickIndex, e, shuttleSelected, virtualZoomSelected);
                }
            }
        }

        /// <summary>
        /// Prefixes that UpdateDeltas sends each axis to; the base ignores the joystick index.
        /// </summary>
        protected virtual IEnumerable<string> GetPrefixList(int JoystickIndex)
        {
            return SelectedPrefixes;
        }

        /// <summary>
        /// The setting names an option prefix, matched case-sensitively against the option list.
        /// When nothing matches, the base default is selected.
        /// </summary>
        protected override void SelectDefaultOption()
        {
            var defaultOptionStr = FrameWork.Versions.CLR.Access.Setting(@"/joystick/joystick_delegate_default");
            if (!string.IsNullOrEmpty(defaultOptionStr))
            {
                var defaultDelegateOption = (from opt in m_optionList where string.Equals(defaultOptionStr, opt.Prefix) select opt).FirstOrDefault();
                if (defaultDelegateOption != null)
                {
                    SelectDelegate(defaultDelegateOption.Prefix);
                    return; //Skip default
                }
            }

            //Default Option
            base.SelectDefaultOption();
        }
        #endregion


	    /// <summary>
	    /// Runs until the session's save-for-exit event or Dispose sets m_IsExiting. Exceptions
	    /// from a pass are logged and the loop carries on, so one failing shortcut cannot stop the
	    /// joystick stream.
	    /// </summary>
	    private void UpdateDeltasThreadProc()
        {
            while (!m_IsExiting)
            {
                // UpdateDeltas blocks on its waits, so the loop does not spin while the joystick
                // is idle.
                ExceptionLogger.PerformActionAndLogExceptions(UpdateDeltas);
            }
        }

        /// <summary>
        /// Each pass waits for a timer tick and then for a delta signal. While any axis is
        /// off-center the pass sets the delta signal again, so a held stick sends a delta every
        /// tick without new input. Position_x held at 255 sends 1.0 * 6.0 = 6.0 about every 16 ms.
        /// </summary>
        private void UpdateDeltas()
        {
            // The throttle wait comes first, so a burst of new values still yields at most one
            // pass per tick.
            _ThrottleResetEvent.WaitOne();
            _DeltaResetEvent.WaitOne();

            // Each joystick row gets its own begin/finish bracket, and only when it has a non-zero
            // axis.
            for (int JoystickIndex = 0; JoystickIndex < GetNoJoysticks(); ++JoystickIndex)
            {
                bool buffering = false;
                for (int i = 0; i < Axis.Count(); ++i)
                {
                    // Centered axes send nothing.
                    if (joystickPosition[JoystickIndex][i] == 0)
                        continue;

                    // The first non-zero axis opens the bracket and sets the delta event again, so
                    // the next tick runs another pass.
                    if (!buffering)
                    {
                        ms_shortcuts.TriggerShortcut(SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), true);
                        _DeltaResetEvent.Set();
                        buffering = true;
                    }

                    // JoystickShortcuts[i] holds the joystick-prefixed template for axis i.
                    string ShortCutName = JoystickShortcuts[i];
                    double AxisSpeed = AxisSpeeds[i];

                    // Sends every non-zero axis to every selected prefix.
                    foreach (var _Prefix in GetPrefixList(JoystickIndex))
                    {
                        // These two options are driven directly from DelegateShortcut.
                        if (_Prefix == SHUTTLE_PREFIX || _Prefix == VIRTUAL_ZOOM_PREFIX)
                            continue;

						// The builder is reused across iterations and only used on the update
						// thread.
						_sbPrefix.Clear();
						_sbPrefix.Append(ProcessVIModeACorBD(_Prefix));
						// Axis 7 with prefix "virtualinputs_mode_a_c" and flag 2 gives
						// "virtualinputs_c_crop_y_delta_value". The table then turns it into
						// "virtualinputs_c_up_delta_value", which is negated: -0.5 * 6.0 = -3.0 is
						// sent as 3.0.
						string ReplacementShortCutName = ShortCutName.ReplaceFirst(Prefix, _sbPrefix.ToString()) + @"_delta_value";
          
                        // Only the first matching entry is applied, as the table order requires.
                        foreach (string[] dupe in ReplacementTable)
                        {
                            if (ReplacementShortCutName.Contains(dupe[0]))
                            {
                                ReplacementShortCutName = ReplacementShortCutName.Replace(dupe[0], dupe[1]);
                                break;
                            }
                        }

                        var newEventArgsForDelegate = new ShortcutEventArgs()
                        {
                            SenderName = "Surface",
                            ShortcutName = ReplacementShortCutName,
                            CreatedByDelegate = false,
                            Value = joystickPosition[JoystickIndex][i] * AxisSpeed 
                        };

                        // Multiply delta by -1 to reverse the shortcut
                        foreach (string flipped_tag in FlippedShortcutTags)
                        {
                            // The value is rebuilt from the position rather than negating the
                            // value already set; the result is the same.
                            if (ReplacementShortCutName.Contains(flipped_tag))
                            {
                                newEventArgsForDelegate.Value = -1.0 * (joystickPosition[JoystickIndex][i] * AxisSpeed);
                                break;
                            }
                        }

                        // Names with no registered handler for this prefix are skipped.
                        if (ms_shortcuts.FindShortcutHandlerPair(ReplacementShortCutName, true) != null)
                        {
                            ms_shortcuts.TriggerShortcut(ReplacementShortCutName, newEventArgsForDelegate, true);
                        }
                    }                    
                }

                // Closes the bracket opened for this row.
                if (buffering)
                {
                    ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), true);
                }
            }
        }

        /// <summary>
        /// Scratch buffer for the outgoing prefix, reused on each pass to build names.
        /// </summary>
        private readonly StringBuilder _sbPrefix = new StringBuilder();
        /// <summary>
        /// Turns a row-toggle option into a concrete prefix: flag 1 selects A or B and flag 2
        /// selects C or D. Any other prefix, a missing flag or another flag value returns the
        /// prefix unchanged.
        /// </summary>
        private string ProcessVIModeACorBD(string _Prefix)
        {
            if (_Prefix.Equals(_virtualinputs_mode_a_c))
            {
                var delegatedFlags = (int?)ms_shortcuts.GetState(_virtualinputs_select_rowtoggle_acbd_delegate_flags);
                if (delegatedFlags != null)
                {
                    if (delegatedFlags.Value == 1)
                    {
                        _Prefix = _virtualinputs_a;
                    }
                    else if (delegatedFlags.Value == 2)
                    {
                        _Prefix = _virtualinputs_c;
                    }
                }
            }
            else if (_Prefix.Equals(_virtualinputs_mode_b_d))
            {
                var delegatedFlags = (int?)ms_shortcuts.GetState(_virtualinputs_select_rowtoggle_acbd_delegate_flags);
                if (delegatedFlags != null)
                {
                    if (delegatedFlags.Value == 1)
                    {
                        _Prefix = _virtualinputs_b;
                    }
                    else if (delegatedFlags.Value == 2)
                    {
                        _Prefix = _virtualinputs_d;
                    }
                }
            }
            return _Prefix;
        }


        /// <summary>
        /// Scales -1..1 to -1000..1000 and sends the speed as an int, e.g. 0.496 becomes 496 and is
        /// sent as 450.
        /// </summary>
        private void ProcessShuttle(double amount)
        {
            ShortcutEventArgs newEventArgsForDelegate = new ShortcutEventArgs();
            newEventArgsForDelegate.ShortcutName = SHUTTLE_SHORTCUT;
            double newSpeed = (double)(amount * SHUTTLE_MULTIPLIER);
            // Drops the remainder of 50 toward zero, because C# % keeps the dividend's sign: -123
            // minus -23 gives -100.
            newSpeed -= (newSpeed % SHUTTLE_TICK);
            // Small moves inside the same step of 50 do not resend the shuttle speed.
            if (newSpeed != m_LastShuttleSpeedSent)
            {
                newEventArgsForDelegate.Value = (int)Math.Round(newSpeed);
                newEventArgsForDelegate.CreatedByDelegate = false;
                m_LastShuttleSpeedSent = newSpeed;

                ms_shortcuts.TriggerShortcut(SHUTTLE_SHORTCUT, newEventArgsForDelegate, true);
            }
        }

        /// <summary>
        /// Same quantizing as ProcessShuttle with a step of 0.1 and a multiplier of 1.
        /// lastSpeedSent is passed by ref so pan X, pan Y and zoom each suppress their own repeats.
        /// </summary>
        protected void ProcessVirtualZoom(string virtualZoomShortcut, double amount, ref double lastSpeedSent)
        {
            ShortcutEventArgs newEventArgsForDelegate = new ShortcutEventArgs();
            newEventArgsForDelegate.ShortcutName = virtualZoomShortcut;
            double newSpeed = (double)(amount * VIRTUAL_ZOOM_MULTIPLIER);
            // Cuts toward zero, so 0.37 becomes about 0.3.
            newSpeed -= (newSpeed % VIRTUAL_ZOOM_TICK);
            if (newSpeed != lastSpeedSent)
            {
                newEventArgsForDelegate.Value = newSpeed;
                newEventArgsForDelegate.CreatedByDelegate = false;
                lastSpeedSent = newSpeed;

                ms_shortcuts.TriggerShortcut(virtualZoomShortcut, newEventArgsForDelegate, true);
            }
        }

        /// <summary>
        /// Runs on a timer thread; AutoResetEvent holds at most one pending signal, so missed ticks
        /// do not queue up.
        /// </summary>
        private void ProcessTimer(object sender, ElapsedEventArgs e)
        {
            _ThrottleResetEvent.Set();
        }

        /// <summary>
        /// Only the two surface names tested here zero the axes and clear the raw button state;
        /// other disconnects are ignored.
        /// </summary>
        private void OnSurfaceDisconnected(object sender, ShortcutEventArgs e)
        {
            if ((e.Value as string) == "LC-24" || (e.Value as string) == "CS-450") 
            {
                ResetVectors(null);
                ms_shortcuts.SetState("joystickraw_button", false);
            }
        }

        /// <summary>
        /// The update thread sees the flag only after its current UpdateDeltas call returns.
        /// </summary>
        private void OnTCHDExit(object sender, EventArgs args)
        {
            m_IsExiting = true;
        }

        /// <summary>
        /// When the row-toggle option's bit is set in FlagsValue, the bit of its A/B or C/D option
        /// is added according to the flags state. Bits are only added, never cleared.
        /// </summary>
        private static int SetupVIModeACBD(int FlagsValue, string virtualinputs_mode_ac_or_bd, string virtualinputs_a_or_b, string virtualinputs_c_or_d)
        {
            int CurrentIndex = JoystickOptions.ToList().IndexOf(virtualinputs_mode_ac_or_bd);
            // The option's index in JoystickOptions is its bit: virtualinputs_mode_a_c at index 15
            // gives 32768.
            int pow = (int)Math.Pow(2, CurrentIndex);
            // Example: FlagsValue 32768 with flag 1 adds virtualinputs_a's bit 2, giving 32770; a
            // second call leaves 32770.
            if ((FlagsValue & pow) == pow)
            {
                // With no flags state, FlagsValue is returned unchanged.
                var delegatedFlags = (int?)ms_shortcuts.GetState(_virtualinputs_select_rowtoggle_acbd_delegate_flags);
                if (delegatedFlags != null)
                {
                    if (delegatedFlags.Value == 1)
                    {
                        int indexOfA_B = JoystickOptions.ToList().IndexOf(virtualinputs_a_or_b);
                        int powA_B = (int)Math.Pow(2, indexOfA_B);

                        if ((FlagsValue & powA_B) != powA_B)
                            FlagsValue += powA_B;
                    }
                    else if (delegatedFlags.Value == 2)
                    {
                        int indexOfC_D = JoystickOptions.ToList().IndexOf(virtualinputs_c_or_d);
                        int powC_D = (int)Math.Pow(2, indexOfC_D);

                        if ((FlagsValue & powC_D) != powC_D)
                            FlagsValue += powC_D;
                    }
                }
            }
            return FlagsValue;
        }

        /// <summary>
        /// True when any option with the ptzs prefix is currently selected.
        /// </summary>
        public bool PTZDelegated
        {
            get
            {
                return SelectedOptions.Any( x => x.Prefix == PTZ_PREFIX && x.IsSelected );
            }
        }
    }
}
