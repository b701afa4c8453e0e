/*
 * Turns joystick shortcut events from a control surface into switcher delta, shuttle, virtual-zoom
 * and PTZ shortcuts for one numbered joystick layer. DelegateShortcut receives each stick movement
 * and maps its 0–255 value onto −1..1. It then forwards the value at once (PTZ, shuttle, virtual
 * zoom) or stores it in joystickPosition. A background thread, woken by a 16 ms timer and by
 * position changes, reads the stored positions and keeps firing per-axis delta shortcuts between
 * begin/finish change shortcuts until every axis is back at zero. Layer selection comes from this
 * delegate, while ME and mode selection come from two helper delegates built in the constructor.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Shortcuts;

namespace Modules.UI
{ 
    /// <summary>
    /// Works as a shortcut delegate whose options are the layers a–d, dsk1–dsk4 and virtual zoom,
    /// paired with an ME delegate and a mode delegate that share its index.
    /// </summary>
    public sealed class GeminiJoystickDelegate : Components.UI.Shortcuts.Delegate, IDisposable
    {
        /// <summary>
        /// Supplies the selected modes; their prefixes replace the layer prefix in incoming
        /// shortcut names to find the matching Axis entry, and "shuttle" among them switches the
        /// stick to shuttle control.
        /// </summary>
        public GeminiJoystickModeDelegate ModeDelegate { get; private set; }
        /// <summary>
        /// Each index here lines up with AxisSpeeds and with the columns of joystickPosition, and
        /// consecutive groups of three (position, rotation, crop, crop alt, scale) are treated as
        /// one mode when other modes are zeroed.
        /// </summary>
        private static readonly string[] Axis = new string[] { 
            //Order is important, It need to be the same as PTZ_AXES otherwise
            // Some of the investigation is based on this order, if modified codes need to be modified too.
            "position_x", "position_y", "position_z",
            "rotation_x", "rotation_y", "rotation_z",
            "crop_x", "crop_y", "crop_z", "crop_x_alt", "crop_y_alt", "crop_z_alt", "scale_x", "scale_y"
        };
        /// <summary>
        /// Multiplier applied to the stored −1..1 position of the axis at the same index in Axis
        /// before it is sent as a delta; the negative entries reverse the direction of rotation x
        /// and y.
        /// </summary>
        private static readonly double[] AxisSpeeds = new double[] { 6, 6, 1.2, 
            -6, -6, 1.2, 6, 6, 
            1.2, 6, 6, 6, 
            1.2, 1.2 };
        /// <summary>
        /// Raw stick values run 0..255; with both middle bounds at 128, only exactly 128 counts as
        /// centered.
        /// </summary>
        private static readonly int MAX_JOYSTICK_VALUE = 255;
        private static readonly int MIDDLE_JOYSTICK_FROM = 128;
        private static readonly int MIDDLE_JOYSTICK_TO = 128;
        /// <summary>
        /// Period of the throttle timer, so the update thread sends at most one batch of deltas per
        /// 16 ms tick; also the time Dispose waits for that thread.
        /// </summary>
        private static readonly int MILLISECONDS_BETWEEN_UPDATES = 16;
        private const int NumJoystics = 1;
        public static readonly string SHUTTLE_PREFIX = "shuttle";
        public static readonly string MEDIA_PREFIX = "media";
        public static readonly string SHUTTLE_SUFFIX = "_shuttle";
        /// <summary>
        /// The shuttle position is scaled by this multiplier and then cut down to a multiple of
        /// SHUTTLE_TICK before it is sent.
        /// </summary>
        private static readonly int SHUTTLE_MULTIPLIER = 1000;
        private static readonly int SHUTTLE_TICK = 50;
        public static readonly string VIRTUAL_ZOOM_PREFIX = "virtual_zoom";
        public static readonly string SUFFIX_ZOOM_SHORTCUT = "_zoom_speed_value";
        private static readonly int VIRTUAL_ZOOM_MULTIPLIER = 1;
        /// <summary>
        /// Virtual zoom speeds are quantized in steps of this size, so small stick changes inside
        /// one step send nothing new.
        /// </summary>
        private static readonly double VIRTUAL_ZOOM_TICK = .1;
        public static readonly string SUFFIX_PANX_SHORTCUT = "_panx_speed_value";
        public static readonly string SUFFIX_PANY_SHORTCUT = "_pany_speed_value";
        /// <summary>
        /// Returned by ExcludeFromMultiSelect for the base delegate.
        /// </summary>
        private static readonly string[] JoystickExcludeFromMultiSelect = new string[]{
            VIRTUAL_ZOOM_PREFIX,
            SHUTTLE_PREFIX
        };
        /// <summary>
        /// Delta shortcuts whose final name contains one of these tags get their value negated in
        /// UpdateDeltas.
        /// </summary>
        private static readonly string[]
            FlippedShortcutTags =
                {
                    "up_delta", "right_delta"
                };
        /// <summary>
        /// Applied to the generated delta name; only the first matching row is replaced, which is
        /// why the "_alt" crop rows come before the plain crop rows that are substrings of them.
        /// Example: "main_a_crop_x_alt_delta_value" becomes "main_a_right_delta_value". The two
        /// rotation rows swap x and y.
        /// </summary>
        private static readonly string[][]
            ReplacementTable =
                {
                    new string[] {"crop_x_alt", "right"},
                    new string[] {"crop_y_alt", "down"},
                    new string[] {"crop_z_alt", "all"},
                    new string[] {"crop_x", "left"},
                    new string[] {"crop_y", "up"},
                    new string[] {"crop_z", "all"},
                    new string[] {"rotation_x", "rotation_y"},
                    new string[] {"rotation_y", "rotation_x"},
                    new string[] {"position_z", "scale"}
                };

            
        //=======================================================================================
        // Public Properties
        public override bool DisableDelegateState { get { return true; } }

        /// <summary>
        /// Makes Dispose idempotent.
        /// </summary>
        private bool _Disposed = false;
        /// <summary>
        /// Supplies the selected MEs (including "follow") and the PTZ mode flag that sends stick
        /// input to ptz shortcuts instead.
        /// </summary>
        private GeminiJoystickMeDelegate _MeDelegate = null;
        
        public const string BaseName = "geminijoysticklayer";
        private int _Index;
        /// <summary>
        /// The last shuttle and virtual-zoom speeds sent are kept so that a value already sent is
        /// not fired again; X, Y and Z zoom each have their own.
        /// </summary>
        private double m_LastShuttleSpeedSent = 0;
        private double m_LastVirtualSpeedSentX = 0;
        private double m_LastVirtualSpeedSentY = 0;
        private double m_LastVirtualSpeedSentZ = 0;
        /// <summary>
        /// Built once in the constructor from the index, e.g. "media_shuttle" for index 1 and
        /// "media2_shuttle" for index 2.
        /// </summary>
        private readonly string SHUTTLE_SHORTCUT;
        /// <summary>
        /// Also drives Prefix, so changing it after construction changes the names matched and
        /// generated but not the names passed to the base constructor.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// E.g. "geminijoysticklayer1"; incoming shortcut names start with it and have it replaced
        /// by "ptz" + Index or by a mode prefix.
        /// </summary>
        public string Prefix
        {
            get { return BaseName + Index; }
        }

        public string JoystickShortcutSelect
        {
            get { return Prefix + "_delegate"; }
        }

        /// <summary>
        /// A new array on every call; the first four entries are the layers that
        /// VerifyLayerSelection and UpdateDeltas single out for the "main" ME.
        /// </summary>
        public string[] GeminiJoystickOptions
        {
            get
            {
                return new string[] { "a", "b", "c", "d", "dsk1", "dsk2", "dsk3", "dsk4", VIRTUAL_ZOOM_PREFIX };
            }
        }

        /// <summary>
        /// Suffixes appended to Prefix by ClientShortcuts; "_fine" variants are rescaled toward the
        /// center in DelegateShortcut and then handled like the plain name.
        /// </summary>
        public string[] GeminiJoystickShortcuts
        {
            get
            {
                return new string[]{
                    "_x", "_x_fine",
                    "_y", "_y_fine",
                    "_z", "_z_fine",
                    "_x_alt", "_x_alt_fine",
                    "_y_alt", "_y_alt_fine",
                    "_z_alt", "_z_alt_fine",
                    "_reset",
                    "_reset_vectors"};
            }
        }

        /// <summary>
        /// The timer only sets _ThrottleResetEvent; the update thread waits on that and on
        /// _DeltaResetEvent, so deltas go out at most once per tick and only after some position
        /// has changed or is still non-zero.
        /// </summary>
        private System.Timers.Timer _ThrottleTimer = new System.Timers.Timer { Interval = MILLISECONDS_BETWEEN_UPDATES };
        private double[][] joystickPosition;
        private AutoResetEvent _ThrottleResetEvent = new AutoResetEvent(false);
        private AutoResetEvent _DeltaResetEvent = new AutoResetEvent(false);
        private Thread m_updateThread;
        private bool m_IsExiting = false;

        /// <summary>
        /// Must run after Init in the constructor; it sizes the position table to 14 axes for each
        /// joystick, hooks the exit and surface-disconnect handlers and then starts the update
        /// thread and the timer.
        /// </summary>
        private void InitalizeJoystickDelegate()
        {
            joystickPosition = new double[NumJoystics][];
            for (int index = 0; index  < NumJoystics; index++)
            {
                joystickPosition[index] = new double[14];
                for (int i = 0; i < 14; i++)
                    joystickPosition[index][i] = 0;
            }
            
            // The exit handler only sets m_IsExiting, which the update loop checks between passes.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;

            m_updateThread = new Thread(UpdateDeltasThreadProc);
            m_updateThread.Name = "UI.GeminiJoystickThread";
            m_updateThread.IsBackground = true;
            m_updateThread.Start();

            Shortcuts.GetShortcuts().AttachToShortcut("surface_disconnected", OnSurfaceDisconnected);

            _ThrottleTimer.Elapsed += ProcessTimer;
            _ThrottleTimer.Start();
        }

        //=======================================================================================
        // Constructor/Destructor
        public GeminiJoystickDelegate(int index)
            : base(BaseName + index, BaseName + index + "_delegate")
        {   
            // Index is set first because SHUTTLE_SHORTCUT and Prefix depend on it; both helper
            // delegates get the same index so their shortcut names line up with this one.
            Index = index;
            SHUTTLE_SHORTCUT = MEDIA_PREFIX + (Index == 1 ? string.Empty : Index.ToString()) + SHUTTLE_SUFFIX;
            _MeDelegate = new GeminiJoystickMeDelegate(index);
            ModeDelegate = new GeminiJoystickModeDelegate(index);
            // Both selection handlers lead to VerifyLayerSelection, so a layer or ME change
            // re-sends the selection flags.
            _MeDelegate.SelectionChanged += OnMeSelectionChanged;
            SelectionChanged += OnSelectionChanged;

            Init();

            this.InitalizeJoystickDelegate();
        }

        public override string[] Options
        {
            get
            {
                return GeminiJoystickOptions;
            }
        }
        
        /// <summary>
        /// E.g. with index 1: "geminijoysticklayer1_x", "geminijoysticklayer1_x_fine", …
        /// "geminijoysticklayer1_reset_vectors".
        /// </summary>
        public override string[] ClientShortcuts
        {
            get
            {
                return GeminiJoystickShortcuts.Select(suffix => Prefix + suffix).ToArray();
            }
        }

        public override string[] ExcludeFromMultiSelect
        {
            get { return JoystickExcludeFromMultiSelect; }
        }

        /// <summary>
        /// Virtual zoom is chosen as a layer option in this delegate, while shuttle is chosen as a
        /// mode in ModeDelegate.
        /// </summary>
        public bool IsVirtualZoomSelected
        {
            get { return SelectedPrefixes.Contains(VIRTUAL_ZOOM_PREFIX); }
        }

        public bool IsShuttleSelected
        {
            get { return ModeDelegate.SelectedPrefixes.Contains(SHUTTLE_PREFIX); }
        }


        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops the timer, detaches the disconnect handler, lets the update thread end and then
        /// releases the two wait handles.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // The disposing branch runs only from Dispose(); the finalizer path just marks the
            // object disposed.
            if (!_Disposed)
            {
                if (disposing)
                {
                    m_IsExiting = true;
                    _ThrottleTimer.Dispose();
                    Shortcuts.GetShortcuts().RemoveFromShortcut("surface_disconnected", OnSurfaceDisconnected);
                    // Both waits are released so the update thread sees the exit flag and ends
                    // before its handles go.
                    _ThrottleResetEvent.Set();
                    _DeltaResetEvent.Set();
                    // Waits at most one update period, so Dispose can go on to release the handles
                    // while the thread is still running.
                    m_updateThread.Join(MILLISECONDS_BETWEEN_UPDATES);
                    _ThrottleResetEvent.Dispose();
                    _DeltaResetEvent.Dispose();
                }
                _Disposed = true;
            }
        }

        ~GeminiJoystickDelegate()
        {
            Dispose(false);
        }
        #endregion


        /// <summary>
        /// Zeros every axis of the first joystick, so the next UpdateDeltas pass finds nothing
        /// non-zero, fires no deltas and stops re-arming the delta event.
        /// </summary>
        private void ResetVectors(string ShortcutName)
        {
            for (int i = 0; i < joystickPosition[0].Count(); i++)
                joystickPosition[0][i] = 0;
        }

        /// <summary>
        /// Dispatches one surface shortcut: PTZ mode sends it to the matching ptz shortcut, reset
        /// and reset_vectors are routed to their targets, shuttle mode feeds ProcessShuttle, and
        /// otherwise the stick value is stored as an axis position for the update thread.
        /// </summary>
        protected sealed override void DelegateShortcut(object sender, ShortcutEventArgs e)
        {
            e.Delegated = true;
            var firstDelegate = _MeDelegate.SelectedPrefixes.First();

            // Fine variants are pulled toward 128 by a factor of 10 and then handled as the plain
            // shortcut. Example: 28 gives 128 − (int)(100 / 10) = 118; 255 gives 128 + (int)12.7 =
            // 140.
            if (e.ShortcutName.EndsWith("_fine"))
            {
                e.ShortcutName = e.ShortcutName.Replace("_fine", "");
                try
                {
                    double fineControlValue = Convert.ToDouble(e.Value);
                    double lengthScalingFactor = 10;
                    if (fineControlValue < 128)
                        e.Value = 128 - (int)((128 - fineControlValue) / lengthScalingFactor);
                    else
                        e.Value = 128 + (int)((fineControlValue - 128) / lengthScalingFactor);
                }
                catch { }

                // E.g. "geminijoysticklayer1_x_alt" (after "_fine" was removed) becomes
                // "ptz1_x_alt_value", carrying the rescaled value as a double.
                if (_MeDelegate.InPtzMode)
                {
                    StringBuilder chatShortcut = new StringBuilder()
                        .Append(e.ShortcutName)
                        .Replace(Prefix, "ptz" + Index)
                        .Append("_value");
                    var newArgs = e.Clone();
                    newArgs.ShortcutName = chatShortcut.ToString();
                    newArgs.Value = Convert.ToDouble(e.Value);
                    newArgs.CreatedByDelegate = false;
                    ms_shortcuts.TriggerShortcut(chatShortcut.ToString(), newArgs, ShortcutProcessing.Unrestricted);

                    return;
                }
            }
            else
            {
                // Only the plain x, y, z and z_alt axes are sent to PTZ here; other names in PTZ
                // mode fall through to the code below.
                if (_MeDelegate.InPtzMode &&
                    (e.ShortcutName.EndsWith("_x")
                     || e.ShortcutName.EndsWith("_y")
                     || e.ShortcutName.EndsWith("_z")
                     || e.ShortcutName.EndsWith("_z_alt")))
                {
                    StringBuilder chatShortcut = new StringBuilder()
                                    .Append(e.ShortcutName)
                                    .Replace(Prefix, "ptz" + Index)
                                    .Append(e.ShortcutName.Contains("_alt_") ? "_alt_value" : "_value");
                    
                    var newArgs = e.Clone();
                    newArgs.ShortcutName = chatShortcut.ToString();
                    newArgs.Value = Convert.ToDouble(e.Value);
                    newArgs.CreatedByDelegate = false;
                    ms_shortcuts.TriggerShortcut(chatShortcut.ToString(), newArgs, ShortcutProcessing.Unrestricted);
                    return;
                }

                // A reset fires one target per selected layer × ME × mode: a zoom preset select
                // with 0 for virtual zoom, a scrub to the start of the media for shuttle, or
                // "{me}_{layer}_{mode}_reset", such as "main_a_position_reset", which also
                // triggers "main_a_scale_reset".
                if (e.ShortcutName.EndsWith("reset"))
                {
                    if (e.ShortcutName.StartsWithPrefix(m_delegatePrefix))
                    {
                        foreach (var selectedLayer in SelectedOptions)
                            foreach (var selectedMe in _MeDelegate.SelectedOptions)
                                foreach (var selectedMode in ModeDelegate.SelectedOptions)
                                {
                                    if (IsVirtualZoomSelected)
                                        {
                                            ms_shortcuts
                                                    .TriggerShortcut(
                                                        selectedMe.Prefix + "_select_zoom_preset",
                                                        new ShortcutEventArgs(selectedMe.Prefix + "_select_zoom_preset", 0),
                                                        ShortcutProcessing.Unrestricted);
                                        }
                                    else if (IsShuttleSelected)
                                        {
                                            string shortcutName = "media" + ((_Index > 1) ? _Index.ToString() : "") + "_scrub_to_time_from_beginning";
                                            ms_shortcuts.TriggerShortcut(shortcutName, new ShortcutEventArgs(shortcutName, null), ShortcutProcessing.Unrestricted);
                                        }
                                        else
                                        {
                                            var layer = selectedMe.Prefix;
                                            // "follow" resolves to the ME currently held in
                                            // strip2_delegate (index 1) or strip4_delegate (index
                                            // 2), so this path only works for those two indexes;
                                            // an empty strip state skips that combination.
                                            if (layer.Equals("follow"))
                                            {
                                                var strip = new[] { "strip2_delegate", "strip4_delegate" }
                                                    .ElementAt(Index - 1);
                                                var stripMode = Shortcuts.GetShortcuts().GetState(strip) as string;
                                                if (string.IsNullOrEmpty(stripMode))
                                                    continue;
                                                layer = stripMode;
                                            }
                                            var newShortcut = string.Format("{0}_{1}_{2}_reset",
                                                        layer, selectedLayer.Prefix, selectedMode.Prefix);
                                            
                                            var newArgs = e.Clone();
                                            newArgs.ShortcutName = newShortcut;
                                            newArgs.CreatedByDelegate = false;
                                                                 ms_shortcuts.TriggerShortcut(newShortcut, newArgs, ShortcutProcessing.Unrestricted);
                                            if (newShortcut.EndsWith("_position_reset", StringComparison.OrdinalIgnoreCase))
                                            {
                                                //Also reset scale
                                                var scaleShortcut = newShortcut.Replace("_position_reset", "_scale_reset");
                                                var scaleArgs = e.Clone();
                                                scaleArgs.ShortcutName = scaleShortcut;
                                                scaleArgs.CreatedByDelegate = true;
                                                e.Delegated = true;
                                                ms_shortcuts.TriggerShortcut(scaleShortcut, scaleArgs, ShortcutProcessing.Unrestricted);
                                            }
                                        }
                                }
                    }
                    return;
                }
            }

            // Reached by non-reset shortcuts, including fine ones outside PTZ mode.
            if (_MeDelegate.InPtzMode && e.ShortcutName.EndsWith("_reset_vectors"))
            {
                StringBuilder chatShortcut = new StringBuilder()
                  .Append("ptz")
                  .Append(Index)
                  .Append("_joystick_reset_vectors");
                var newArgs = e.Clone();
                newArgs.ShortcutName = chatShortcut.ToString();
                newArgs.CreatedByDelegate = false;
                ms_shortcuts.TriggerShortcut(chatShortcut.ToString(), newArgs, ShortcutProcessing.Unrestricted);
            }
            else if (e.ShortcutName.EndsWith("_reset_vectors"))
            {
                ResetVectors(e.ShortcutName);
            }
            else
            {
                // Values that are not int or double are ignored, so a missing or string value does
                // nothing.
                if (e.Value == null || (e.Value.GetType() != typeof(double) && e.Value.GetType() != typeof(int))) { return; }
                var travelValue = (int)Convert.ToDouble(e.Value);
                if (IsShuttleSelected)
                {
                    // Only the x stick drives the shuttle. The value maps onto −1..1 around 128:
                    // for example, 64 gives −64/128 = −0.5 and 191 gives 63/127 ≈ 0.496. Values
                    // outside 0..255 leave axisPosition null and nothing is sent.
                    if (!e.ShortcutName.EndsWith("_x") && !e.ShortcutName.EndsWith("_x_fine")) return;
                    double? axisPosition = null;
                    if (travelValue >= MIDDLE_JOYSTICK_FROM && travelValue <= MIDDLE_JOYSTICK_TO)
                        axisPosition = 0;
                    else if (travelValue >= 0 && travelValue < MIDDLE_JOYSTICK_FROM)
                        axisPosition = -1 * (double)(MIDDLE_JOYSTICK_FROM - travelValue) / MIDDLE_JOYSTICK_FROM;
                    else if (travelValue > MIDDLE_JOYSTICK_TO && travelValue <= MAX_JOYSTICK_VALUE)
                        axisPosition = (double)(travelValue - MIDDLE_JOYSTICK_TO) / (MAX_JOYSTICK_VALUE - MIDDLE_JOYSTICK_TO);
                    if (axisPosition.HasValue)
                    {
                        ProcessShuttle(axisPosition.Value);
                    }  
                }
                else
                {
                for (int index = 0; index < NumJoystics; index++)
                {
                    var found_mode = -1;

                    // Each selected mode prefix replaces the layer prefix, so
                    // "geminijoysticklayer1_x" under mode "position" becomes "position_x" and
                    // matches Axis index 0; found_mode ends as the last matching index.
                    var modeAxes = ModeDelegate.SelectedPrefixes.Select(selectedMode => e.ShortcutName.Replace(Prefix, selectedMode));
                    for (int i = 0; i < Axis.Count(); i++)
                    {
                        if (modeAxes.Contains(Axis[i]))
                        {
                            double? axisPosition = null;
                            if (travelValue >= MIDDLE_JOYSTICK_FROM && travelValue <= MIDDLE_JOYSTICK_TO)
                                axisPosition = 0;
                            else if (travelValue >= 0 && travelValue < MIDDLE_JOYSTICK_FROM)
                                axisPosition = -1 * (double)(MIDDLE_JOYSTICK_FROM - travelValue) / MIDDLE_JOYSTICK_FROM;
                            else if (travelValue > MIDDLE_JOYSTICK_TO && travelValue <= MAX_JOYSTICK_VALUE)
                                axisPosition = (double)(travelValue - MIDDLE_JOYSTICK_TO) / (MAX_JOYSTICK_VALUE - MIDDLE_JOYSTICK_TO);

                            if (axisPosition.HasValue)
                            {
                                joystickPosition[index][i] = axisPosition.Value;
                                // Wakes the update thread at its next throttle tick; the stored
                                // value stays until the stick returns to 128 or vectors are reset.
                                _DeltaResetEvent.Set();
                            }

                            found_mode = i;
                        }
                    }

                    ProcessShuttleVirtualZoomShortcut(found_mode, index, e, IsShuttleSelected, IsVirtualZoomSelected);
                }
            }
        }
        }
        
        /// <summary>
        /// Given the matched axis, zeros every axis outside its group of three, so moving a stick
        /// in one mode stops motion in the others. Then, for plain x/y/z names, it feeds the
        /// shuttle and the virtual-zoom pan and zoom speeds from the stored position.
        /// </summary>
        private void ProcessShuttleVirtualZoomShortcut(int found_mode, int ji, ShortcutEventArgs e, bool shuttleSelected, bool virtualZoomSelected)
        {
            if (found_mode > -1)
            {
                for (int i = 0; i < Axis.Count(); i++)
                {
                    // Example: found_mode 4 (rotation_y) is in group 1, so indexes 0–2 and 6–13
                    // are cleared and rotation x/y/z keep their values.
                    if (i / 3 != found_mode / 3)
                        joystickPosition[ji][i] = 0;
                }

                if (e.ShortcutName.EndsWith("_x") || e.ShortcutName.EndsWith("_y") || e.ShortcutName.EndsWith("_z"))
                {
                    if (e.ShortcutName.EndsWith("_x") && shuttleSelected)
                    {
                        ProcessShuttle(joystickPosition[ji][found_mode]);
                    }

                    if (virtualZoomSelected)
                    {
                        var selectedMe = new StringBuilder();
                        var destinationLayer = new StringBuilder();
                        bool anyFollow = false;
                        // Virtual zoom is sent to each selected ME; "follow" is replaced by the
                        // strip's current ME and is skipped when the strip state is empty.
                        foreach (var me in _MeDelegate.SelectedOptions)
                        {
                            anyFollow = me.Prefix.Equals("follow");
                            if (anyFollow)
                            {
                                var stripDelegate = new[] { "strip2_delegate", "strip4_delegate" }.ElementAt(Index - 1);
                                selectedMe.Length = 0;
                                selectedMe.Append(Shortcuts.GetShortcuts().GetState(stripDelegate) as string);
                                if (string.IsNullOrEmpty(selectedMe.ToString()))
                                    continue;
                            }
                            destinationLayer.Length = 0;
                            destinationLayer.Append(anyFollow ? selectedMe.ToString() : me.Prefix);
                            // X, Y and Z each keep their own last-sent speed, so a repeated x
                            // value is suppressed without blocking a new y or z value.
                            if (e.ShortcutName.EndsWith("_x"))
                                ProcessVirtualZoom(destinationLayer + SUFFIX_PANX_SHORTCUT, joystickPosition[ji][found_mode], ref m_LastVirtualSpeedSentX);
                            else if (e.ShortcutName.EndsWith("_y"))
                                ProcessVirtualZoom(destinationLayer + SUFFIX_PANY_SHORTCUT, joystickPosition[ji][found_mode], ref m_LastVirtualSpeedSentY);
                            else if (e.ShortcutName.EndsWith("_z"))
                                ProcessVirtualZoom(destinationLayer + SUFFIX_ZOOM_SHORTCUT, joystickPosition[ji][found_mode], ref m_LastVirtualSpeedSentZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The loop only tests m_IsExiting after UpdateDeltas returns, which first waits on both
        /// reset events.
        /// </summary>
        private void UpdateDeltasThreadProc()
        {
            while (!m_IsExiting)
            {
                // Exceptions are logged so that a single failed update does not end the thread.
                // The loop stops after the session raises SaveForExit or the delegate is disposed.
                ExceptionLogger.PerformActionAndLogExceptions(UpdateDeltas);
            }
        }

        /// <summary>
        /// Runs once per wake-up: it needs a timer tick and a delta signal, then fires a delta for
        /// each non-zero axis and re-sets the delta event itself. This keeps the loop going every
        /// 16 ms while any axis is off center.
        /// </summary>
        private void UpdateDeltas()
        {
            _ThrottleResetEvent.WaitOne();
            _DeltaResetEvent.WaitOne();
            for (int i = 0; i < NumJoystics; i++)
            {
                bool processing = false;
                for (int j = 0; j < Axis.Count(); j++)
                {
                    if (joystickPosition[i][j] != 0)
                    {
                        if (!processing)
                        {
                            // The begin and finish shortcuts wrap all the deltas of one pass, and
                            // are fired only when at least one axis is non-zero.
                            ms_shortcuts.TriggerShortcut(SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs());
                            _DeltaResetEvent.Set();
                            processing = true;
                        }

                        string axis = Axis[j];
                        double delta = AxisSpeeds[j];
                        var anyFollow = false;
                        var followingPrefix = string.Empty;

                        foreach (var selectedLayer in SelectedPrefixes)
                            foreach (var me in _MeDelegate.SelectedPrefixes)
                            {
                                // For "follow", the ME comes from the strip state, and an empty
                                // state leaves the ME loop. Otherwise, PTZ mode leaves the ME
                                // loop, so no deltas are generated while in PTZ mode.
                                anyFollow = me.Equals("follow");
                                if (anyFollow)
                                {
                                    var shortcut = new[] {"strip2_delegate", "strip4_delegate"}.ElementAt(Index - 1);
                                    followingPrefix = Shortcuts.GetShortcuts().GetState(shortcut) as string;
                                    if (String.IsNullOrEmpty(followingPrefix)) break;
                                }
                                else if (anyFollow = _MeDelegate.InPtzMode) break;

                                foreach (var selectedMode in ModeDelegate.SelectedPrefixes)
                                {
                                    // Shuttle and virtual zoom are handled directly in
                                    // DelegateShortcut and never produce deltas.
                                    if (selectedLayer == SHUTTLE_PREFIX
                                        || selectedLayer == VIRTUAL_ZOOM_PREFIX)
                                        continue;

                                    // With the "main" ME, layers a–d are skipped here, as those
                                    // are reached through the follow path instead.
                                    if (me.Equals("main")
                                      && Options // We don't want to exclude follow here, we only use these shortcuts for that one
                                            .Take(4)
                                            .Any(layer => selectedLayer.Equals(layer)))
                                        continue;

                                    // E.g. ME "main", layer "dsk1", axis "position_z" gives
                                    // "main_dsk1_position_z_delta_value", which the replacement
                                    // table turns into "main_dsk1_scale_delta_value".
                                    var joystickShortcutName = string.Format("{0}_{1}_{2}_delta_value",
                                          anyFollow ? followingPrefix : me, selectedLayer, Axis[j]);
                                    foreach (string[] replacement in ReplacementTable)
                                    {
                                        if (joystickShortcutName.Contains(replacement[0]))
                                        {
                                            joystickShortcutName = joystickShortcutName.Replace(replacement[0], replacement[1]);
                                            break;
                                        }
                                    }

                                    var deltaArgs = new ShortcutEventArgs();

                                    deltaArgs.SenderName = "Surface";
                                    deltaArgs.ShortcutName = joystickShortcutName;
                                    deltaArgs.CreatedByDelegate = false;
                                    // Position times axis speed: a stick at −0.5 on position_x
                                    // sends −3 each tick, and a rotation_x stick at 0.5 sends −3
                                    // because its speed is negative.
                                    deltaArgs.Value = joystickPosition[i][j] * delta;

                                    foreach (string tag in FlippedShortcutTags)
                                    {
                                        if (joystickShortcutName.Contains(tag))
                                        {
                                            deltaArgs.Value = -1 * joystickPosition[i][j] * delta;
                                            break;
                                        }
                                    }

                                    ms_shortcuts.TriggerShortcut(joystickShortcutName, deltaArgs);
                                }
                            }
                    }
                }
                if (processing)
                {
                    ms_shortcuts.TriggerShortcut(SWITCHER_FINISH_CHANGES, new ShortcutEventArgs());
                }
            }
        }

        void OnMeSelectionChanged(object sender, DelegateSelectionChangedArgs e)
        {
            VerifyLayerSelection();
        }

        //================================================================================
        // Event Processing
        void OnSelectionChanged(object sender, DelegateSelectionChangedArgs e)
        {
            VerifyLayerSelection();
        }

        /// <summary>
        /// Sends the dsk1 flag to "{JoystickShortcutSelect}_flags" when "main" is a selected ME and
        /// a layer from a–d is selected; dsk1 sits at index 4 in Options, so the flag is 2^4 = 16.
        /// </summary>
        private void VerifyLayerSelection()
        {
            var anyFollow = false;
            var followingPrefix = string.Empty;
            int dsk1Index = Options.ToList().IndexOf("dsk1");
            int flagValue = (int)Math.Pow(2, dsk1Index);
            foreach (var selectedLayer in SelectedPrefixes)
                foreach (var me in _MeDelegate.SelectedPrefixes)
                {
                    // This assigns and tests in one step; as in UpdateDeltas, an empty strip state
                    // or PTZ mode ends the ME loop for that layer.
                    if (anyFollow = me.Equals("follow"))
                    {
                        var shortcut = new[] {"strip2_delegate", "strip4_delegate"}.ElementAt(Index - 1);
                            followingPrefix = Shortcuts.GetShortcuts().GetState(shortcut) as string;
                            if (String.IsNullOrEmpty(followingPrefix)) break;
                        }
                    else if (anyFollow = _MeDelegate.InPtzMode) break;

                    foreach (var selectedMode in ModeDelegate.SelectedPrefixes)
                    {
                        if (selectedLayer == SHUTTLE_PREFIX || selectedLayer == VIRTUAL_ZOOM_PREFIX)
                            continue;

                       if (me.Equals("main")  
                         && Options       // We don't want to exclude follow here, we only use these shortcuts for that one
                           .Take(4)
                           .Any(layer => selectedLayer.Equals(layer)))
                            ms_shortcuts.TriggerShortcut(JoystickShortcutSelect + "_flags", flagValue);
                   }
                }
        }

        /// <summary>
        /// Scales −1..1 to −1000..1000 and truncates toward zero to a multiple of 50 (C# % keeps
        /// the sign). Example: 0.496 gives 496.06 − 46.06 = 450, and −0.33 gives −330 − (−30) =
        /// −300. An unchanged speed is not re-sent.
        /// </summary>
        private void ProcessShuttle(double amount)
        {
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = SHUTTLE_SHORTCUT;
            double unroundedSpeed = amount * SHUTTLE_MULTIPLIER;
            unroundedSpeed -= unroundedSpeed % SHUTTLE_TICK;
            if (unroundedSpeed == m_LastShuttleSpeedSent)
                return;
            args.Value = (int)Math.Round(unroundedSpeed);
            args.CreatedByDelegate = false;
            m_LastShuttleSpeedSent = unroundedSpeed;
            ms_shortcuts.TriggerShortcut(args.ShortcutName, args);
        }

        /// <summary>
        /// Quantizes to 0.1 steps with floating-point %, so 0.496 becomes about 0.4. The caller's
        /// last-sent value is updated through ref, so each axis tracks its own repeats.
        /// </summary>
        private void ProcessVirtualZoom(string virtualZoomShortcut, double amount, ref double lastSpeedSent)
        {
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = virtualZoomShortcut;
            double unroundedSpeed = amount * VIRTUAL_ZOOM_MULTIPLIER;
            unroundedSpeed -= unroundedSpeed % VIRTUAL_ZOOM_TICK;
            if (unroundedSpeed == lastSpeedSent)
                return;
            args.Value = unroundedSpeed;
            args.CreatedByDelegate = false;
            lastSpeedSent = unroundedSpeed;
            ms_shortcuts.TriggerShortcut(virtualZoomShortcut, args);
        }

         /// <summary>
         /// Runs on a timer thread and only releases the throttle wait of the update thread.
         /// </summary>
         private void ProcessTimer(object sender, ElapsedEventArgs e)
        {
            _ThrottleResetEvent.Set();
        }
         
         /// <summary>
         /// Only these two surface models clear the stored positions when disconnected, so a held
         /// axis from them stops sending deltas.
         /// </summary>
         private void OnSurfaceDisconnected(object sender, ShortcutEventArgs e)
         {
             if (e.Value as string == "LC-24" || e.Value as string == "CS-450")
                ResetVectors(null);
         }

         /// <summary>
         /// Raised by the session before exit; it lets the update loop end after its current pass
         /// without disposing anything.
         /// </summary>
         private void OnTCHDExit(object sender, EventArgs args)
         {
             m_IsExiting = true;
         }
    }
}
