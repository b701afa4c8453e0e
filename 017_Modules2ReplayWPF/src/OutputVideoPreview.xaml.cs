/*
 * Drives the heads-up display of one output's video preview. It watches a main model, an output
 * model and a HUD model, and turns their state into timecode text, transport labels, mode
 * indicators, progress bars and a tally value. Change events from the three models reach the
 * control through the nested holder; they set dirty flags and schedule at most one pending
 * UpdateView on the dispatcher. UpdateView then refreshes only the flagged sections, or all of
 * them when asked, and clears the flags. Assigning a model through the holder forces a full
 * refresh. PlaybackProgress is a separate lock-guarded record that parses playback attributes from
 * an XML element and hands a consistent copy to readers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;
using Framework.UI.Localization;
using Framework.UI;

namespace Modules2.Replay.WPF
{
    public partial class OutputVideoPreview : PreviewWindow
    {
        /// <summary>
        /// Holds the three models a preview shows and keeps one event subscription per model. Each
        /// setter detaches the old model, attaches the new one and asks the parent for a full
        /// refresh; the private handlers only forward events to the parent.
        /// </summary>
        public class OutputVideoPreviewModels
        {
            /// <summary>
            /// Read once in the constructor from the app settings. It is used for the
            /// remaining-time text, and as the live timecode rate when no HUD model is set.
            /// </summary>
            readonly private double m_ProjectFrameRate;

            private OutputVideoPreview m_Parent;
            private MainModel m_MainModel;
            private OutputModel m_OutputModel;
            private HeadsUpDisplayModel m_HudModel;

            public OutputVideoPreviewModels(OutputVideoPreview parent)
            {
                m_Parent = parent;

                App the_app = App.Current as App;
                if (the_app != null && the_app.Settings != null)
                {
                    m_ProjectFrameRate = the_app.Settings.FrameRate;
                }
                else
                {
                    // Fallback rate when there is no running App or it has no settings.
                    m_ProjectFrameRate = 29.97002997002997;
                }
            }

            /// <summary>
            /// Detaches from any models still attached when the holder is finalized.
            /// </summary>
            ~OutputVideoPreviewModels()
            {
                if (m_MainModel != null)
                {
                    m_MainModel.PropertyChanged -= OnMainModelPropertyChanged;
                }

                if (m_OutputModel != null)
                {
                    m_OutputModel.PropertyChanged -= OnOutputModelPropertyChanged;
                }

                if (m_HudModel != null)
                {
                    m_HudModel.UpdatedEvent -= OnHudModelPropertyChanged;
                }
            }

            public double ProjectFrameRate { get { return m_ProjectFrameRate; } }

            public MainModel Main
            {
                get { return m_MainModel; }
                set
                {
                    // Reassigning the same model returns early, so there is no duplicate
                    // subscription and no redundant refresh.
                    if (m_MainModel == value)
                        return;

                    if (m_MainModel != null)
                        m_MainModel.PropertyChanged -= OnMainModelPropertyChanged;

                    m_MainModel = value;

                    if (m_MainModel != null)
                    {
                        m_MainModel.PropertyChanged += OnMainModelPropertyChanged;
                        // Only a non-null model triggers a refresh; clearing Main leaves the last
                        // shown values on screen.
                        m_Parent.UpdateView(true);
                    }
                }
            }

            public OutputModel Output
            {
                get { return m_OutputModel; }
                set
                {
                    if (m_OutputModel == value)
                        return;

                    if (m_OutputModel != null)
                        m_OutputModel.PropertyChanged -= OnOutputModelPropertyChanged;

                    m_OutputModel = value;

                    if (m_OutputModel != null)
                    {
                        m_OutputModel.PropertyChanged += OnOutputModelPropertyChanged;
                        m_Parent.UpdateView(true);
                    }

                    // Runs after every actual change, including a change to null. UpdateTally
                    // ignores a null model, so clearing Output leaves the last tally value in
                    // place.
                    m_Parent.UpdateTally(value);
                }
            }

            public HeadsUpDisplayModel Hud
            {
                get { return m_HudModel; }
                set
                {
                    if (m_HudModel == value)
                        return;

                    if (m_HudModel != null)
                        m_HudModel.UpdatedEvent -= OnHudModelPropertyChanged;

                    m_HudModel = value;

                    if (m_HudModel != null)
                    {
                        // The HUD model raises a plain UpdatedEvent with no property name, so
                        // every HUD change marks all HUD-dependent sections dirty in the parent.
                        m_HudModel.UpdatedEvent += OnHudModelPropertyChanged;
                        m_Parent.UpdateView(true);
                    }
                }
            }

            private void OnMainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                m_Parent.OnMainModelPropertyChanged(sender, e);
            }

            private void OnOutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                m_Parent.OnOutputModelPropertyChanged(sender, e);
            }

            private void OnHudModelPropertyChanged(object sender, EventArgs e)
            {
                m_Parent.OnHudModelPropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Defaults to true until the first control update computes it from the main model.
        /// </summary>
        public static readonly DependencyProperty HasControlProperty = DependencyProperty.Register("HasControl", typeof(bool), typeof(OutputVideoPreview), new PropertyMetadata(true));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(OutputVideoPreview), new FrameworkPropertyMetadata(string.Empty));

        private OutputVideoPreviewModels m_Models;

        /// <summary>
        /// Dirty flags, one per section of UpdateView. The model handlers set them, and each is
        /// cleared when its section has been refreshed.
        /// </summary>
        private bool m_TimeCodeUpdate;
        private bool m_ControlUpdate;
        private bool m_SpeedUpdate;
        private bool m_TransportUpdate;
        /// <summary>
        /// True while a refresh requested by UpdateViewFromPropertyChange has not yet run; lets the
        /// handlers coalesce a burst of events into one UpdateView.
        /// </summary>
        private bool m_DispatcherCalled;

        private FrameworkElement m_PreviewArea;
        private FrameworkElement m_HudArea;
        private ToggleButton m_ConfigurationButton;
        private Storyboard m_MouseEnterStoryboard;
        private Storyboard m_MouseLeaveStoryboard;

        public OutputVideoPreview()
        {
            InitializeComponent();

            SerializedSettings settings = SerializedSettings.Instance;
            // Lets a change of the TallyOutputs option re-evaluate the tally without any model
            // event.
            if (settings != null)
                settings.PropertyChanged += OnAppOptionsChanged;

            m_PreviewArea = FindName("PreviewGrid") as FrameworkElement;
            // Falls back to the whole control, so PreviewArea is never null.
            if (m_PreviewArea == null)
                m_PreviewArea = this;

            m_HudArea = FindName("HudGrid") as FrameworkElement;
            m_ConfigurationButton = FindName("ConfigGearToggleButton") as ToggleButton;
            m_MouseEnterStoryboard = TryFindResource("MouseEnter_GearToggle") as Storyboard;
            m_MouseLeaveStoryboard = TryFindResource("MouseExit_GearToggle") as Storyboard;

            // The holder calls back into UpdateView and UpdateTally when models are assigned, and
            // those use the elements found above.
            m_Models = new OutputVideoPreviewModels(this);

            m_TimeCodeUpdate = false;
            m_ControlUpdate = false;
            m_SpeedUpdate = false;
            m_TransportUpdate = false;
            m_DispatcherCalled = false;

            // UpdateView only toggles ControlMode's visibility and never sets its text.
            ControlMode.Text = string.Empty;

            SetSubControlEvents();
        }

        /// <summary>
        /// Gives the base class the grid found in the constructor; HudArea, below, is null if
        /// HudGrid is absent.
        /// </summary>
        public override FrameworkElement PreviewArea
        {
            get { return m_PreviewArea; }
        }

        public override FrameworkElement HudArea
        {
            get { return m_HudArea; }
        }

        public override ToggleButton ConfigurationButton
        {
            get { return m_ConfigurationButton; }
        }

        public override Storyboard MouseEnterStoryboard
        {
            get { return m_MouseEnterStoryboard; }
        }

        public override Storyboard MouseLeaveStoryboard
        {
            get { return m_MouseLeaveStoryboard; }
        }

        /// <summary>
        /// Appends the names of the HUD text elements to the caller's list, keeping existing
        /// entries, and always reports that the list was filled.
        /// </summary>
        public override bool GetCollapsibleControls(List<string> names)
        {
            string[] hudControls = { "ControlMode", "DisplayNameControl", "DisplayNameControlText", "DelayedTimecode", "CurrentTimecode", "TransportMode", "OutputMemo", "OutputMode", "TbarSpeed" };
            names.AddRange(hudControls);
            return true;
        }

        public bool HasControl
        {
            get { return (bool)GetValue(HasControlProperty); }
            set { SetValue(HasControlProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public OutputVideoPreviewModels Models { get { return m_Models; } }

        /// <summary>
        /// Compared with the main model's ActiveOutput to decide whether this preview has control.
        /// </summary>
        public int OutputNumber { get; set; }

        /// <summary>
        /// Refreshes the HUD in up to three sections, each guarded by updateAll or its dirty flag.
        /// Resetting m_DispatcherCalled first means a model event arriving during or after this
        /// call schedules a new refresh instead of being dropped.
        /// </summary>
        protected override void UpdateView(bool updateAll)
        {
            m_DispatcherCalled = false;

            // Without the base preview model nothing can be shown; the dirty flags stay set for
            // the next call.
            if (Model == null)
                return;

            if (updateAll || m_TimeCodeUpdate)
            {
                // Like the delayed branch below, this one waits for Main; setting Main later runs a
                // full update.
                if (m_Models.Main != null && m_Models.Output != null && m_Models.Output.ActiveMode == OutputModel.Mode.eLive)
                {
                    // Live: the timecode is the total recorded time from the main model, and the
                    // delayed readout and T-bar speed are hidden.
                    DelayedTimecode.Visibility = Visibility.Hidden;
                    TbarSpeed.Visibility = Visibility.Hidden;

                    int startIndex;
                    double totalDuration;
                    double totalSeconds;
                    m_Models.Main.GetRecordingStatus(out startIndex, out totalDuration, out totalSeconds);

                    // Prefers the rate of the current HUD item and falls back to the project rate
                    // when no HUD model is assigned.
                    double frameRate = m_Models.Hud != null ? m_Models.Hud.CurrentItemFrameRate : m_Models.ProjectFrameRate;

                    CurrentTimecode.Text = TimeCodeUtilities.ConvertSecondsToString(totalSeconds, frameRate);

                    // Only made visible when the HUD is shown; no branch of this section hides
                    // CurrentTimecode.
                    if (Model.IsHudVisible)
                        CurrentTimecode.Visibility = Visibility.Visible;
                }
                else if (m_Models.Main != null && m_Models.Output != null && m_Models.Hud != null && m_Models.Output.ActiveMode == OutputModel.Mode.eDelayed)
                {
                    // Delayed: shows the current item's own timecode at the item's frame rate,
                    // which needs the HUD model as well.
                    CurrentTimecode.Text = TimeCodeUtilities.ConvertSecondsToString(m_Models.Hud.CurrentItemTimecode, m_Models.Hud.CurrentItemFrameRate);
                    DelayedTimecode.Visibility = Visibility.Hidden;

                    if (Model.IsHudVisible)
                    {
                        CurrentTimecode.Visibility = Visibility.Visible;
                        TbarSpeed.Visibility = Visibility.Visible;
                    }
                }
                else if (m_Models.Hud != null)
                {
                    // Any other case with a HUD model, such as clip or playlist playback, or a
                    // live or delayed output whose Main is not set yet. With an Output set, the
                    // delayed readout becomes a signed distance to the project end.
                    if (m_Models.Output != null)
                    {
                        if (Model.IsHudVisible)
                        {
                            TbarSpeed.Visibility = Visibility.Visible;
                        }
                        double curTime = m_Models.Hud.ProjectTime;
                        double endTime = m_Models.Hud.ProjectEnd;

                        // A negative project end hides the readout. For example, end 120 s and
                        // current 90 s gives the SymRemove resource followed by 30 s, with
                        // progress 0.75; current 130 s gives SymbAdd followed by 10 s, with
                        // progress about 1.08.
                        if (0 <= endTime)
                        {
                            if (curTime <= endTime)
                            {
                                double rvalue = endTime - curTime;
                                DelayedTimecode.Text = LocalizedString.GetStringResource("SymRemove") + TimeCodeUtilities.ConvertSecondsToString(rvalue, m_Models.ProjectFrameRate).Trim();
                            }
                            else
                            {
                                double rvalue = curTime - endTime;
                                DelayedTimecode.Text = LocalizedString.GetStringResource("SymbAdd") + TimeCodeUtilities.ConvertSecondsToString(rvalue, m_Models.ProjectFrameRate).Trim();
                            }

                            // Both bars get the same fraction, and an end of exactly 0 yields 0
                            // instead of dividing by zero. The fraction is not clamped, so
                            // overrunning the end gives values above 1.
                            Clip_Progress.Value = Playlist_Progress.Value = ((endTime != 0.0) ? curTime / endTime : 0.0);

                            if (Model.IsHudVisible)
                            {
                                DelayedTimecode.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            DelayedTimecode.Visibility = Visibility.Hidden;
                        }
                    }

                    CurrentTimecode.Text = TimeCodeUtilities.ConvertSecondsToString(m_Models.Hud.CurrentItemTimecode, m_Models.Hud.CurrentItemFrameRate);

                    if (Model.IsHudVisible)
                        CurrentTimecode.Visibility = Visibility.Visible;
                }

                // Cleared even when no branch matched, so that timecode change is only redrawn by
                // the next event or full update.
                m_TimeCodeUpdate = false;
            }

            if (updateAll || m_ControlUpdate)
            {
                if (m_Models.Main != null)
                {
                    // An output has control when outputs are synchronized or it is the active one.
                    // For example, OutputNumber 2 with ActiveOutput 1 and no sync gives false.
                    HasControl = m_Models.Main.SynchronizedOutputs || OutputNumber == m_Models.Main.ActiveOutput;

                    if (Model.IsHudVisible && HasControl)
                    {
                        ControlMode.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ControlMode.Visibility = Visibility.Hidden;
                    }

                    // The linked border marks only the active output of a synchronized group, and
                    // only while the HUD is shown.
                    if (m_Models.Main.SynchronizedOutputs && Model.IsHudVisible && OutputNumber == m_Models.Main.ActiveOutput)
                    {
                        Linked_Border.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Linked_Border.Visibility = Visibility.Hidden;
                    }

                    // Cleared only when Main exists, so a control change stays pending until Main
                    // is assigned.
                    m_ControlUpdate = false;
                }
            }

            // Speed and transport changes share one section. It first sets the mode labels and
            // indicators, then the transport text.
            if (updateAll || m_SpeedUpdate || m_TransportUpdate)
            {
                if (m_Models.Output != null)
                {
                    if (m_Models.Output.ActiveMode == OutputModel.Mode.eLive)
                    {
                        OutputMode.Visibility = Visibility.Hidden;
                        OutputMode.Text = string.Empty;

                        OutputMemo.Visibility = Visibility.Visible;
                        // In live mode the memo follows the live camera's input name through a
                        // binding rather than a one-off assignment.
                        UpdateOutputMemoTextBindingOnLive();
                    }
                    else if (m_Models.Output.ActiveMode == OutputModel.Mode.eDelayed)
                    {
                        OutputMode.Visibility = Visibility.Hidden;
                        OutputMode.Text = string.Empty;

                        OutputMemo.Visibility = Visibility.Hidden;
                        // Assigning Text directly replaces the one-way binding set in live mode,
                        // so that binding is rebuilt each time live mode is refreshed.
                        OutputMemo.Text = string.Empty;

                        Live_Indicator.Visibility = Visibility.Visible;
                        PlayList_Indicator.Visibility = Visibility.Hidden;
                        ClipList_Indicator.Visibility = Visibility.Hidden;
                        Playlist_Progress.Visibility = Visibility.Hidden;
                        Clip_Progress.Visibility = Visibility.Hidden;
                    }
                    else if (m_Models.Output.ActiveMode == OutputModel.Mode.eClips)
                    {
                        // Clips show the clip indicator and clip progress bar. The memo shows the
                        // HUD item label, or empty text when there is no HUD.
                        OutputMemo.Text = m_Models.Hud != null ? m_Models.Hud.CurrentItemLabel : "";
                        Live_Indicator.Visibility = Visibility.Hidden;
                        PlayList_Indicator.Visibility = Visibility.Hidden;
                        Playlist_Progress.Visibility = Visibility.Hidden;
                        ClipList_Indicator.Visibility = Visibility.Visible;
                        Clip_Progress.Visibility = Visibility.Visible;

                        if (Model.IsHudVisible)
                        {
                            OutputMode.Visibility = Visibility.Visible;
                            OutputMemo.Visibility = Visibility.Visible;
                        }

                    }
                    else if (m_Models.Output.ActiveMode == OutputModel.Mode.ePlaylist)
                    {
                        OutputMemo.Text = m_Models.Hud != null ? m_Models.Hud.CurrentItemLabel : "";
                        Live_Indicator.Visibility = Visibility.Hidden;
                        PlayList_Indicator.Visibility = Visibility.Visible;
                        Playlist_Progress.Visibility = Visibility.Visible;
                        ClipList_Indicator.Visibility = Visibility.Hidden;
                        Clip_Progress.Visibility = Visibility.Hidden;

                        if (Model.IsHudVisible)
                        {
                            OutputMode.Visibility = Visibility.Visible;
                            OutputMemo.Visibility = Visibility.Visible;
                        }
                    }
                }

                // Runs after the mode block, so in live mode these indicator settings and the
                // LiveAllCaps label override anything set above.
                if (m_Models.Output != null && m_Models.Output.ActiveMode == OutputModel.Mode.eLive)
                {
                    TransportMode.Text = LocalizedString.GetStringResource("LiveAllCaps");
                    Live_Indicator.Visibility = Visibility.Visible;
                    PlayList_Indicator.Visibility = Visibility.Hidden;
                    ClipList_Indicator.Visibility = Visibility.Hidden;
                    Playlist_Progress.Visibility = Visibility.Hidden;
                    Clip_Progress.Visibility = Visibility.Hidden;
                }
                else if (m_Models.Output != null && m_Models.Hud != null)
                {
                    // Speed as a whole percentage. Convert.ToInt32 rounds half to even, so 0.125
                    // gives 12 and 1.5 gives 150.
                    int vs_speed = Convert.ToInt32(m_Models.Hud.PlaybackSpeed * 100.0);
                    TbarSpeed.Text = string.Format("{0:D}%", vs_speed);

                    // A delayed output always shows the DelayedAllCaps resource. Otherwise the
                    // label is empty during play at nonzero speed, and a shuttle at speed -2.0
                    // reads SHUTTLE: -200%.
                    if (m_Models.Output.ActiveMode == OutputModel.Mode.eDelayed)
                    {
                        TransportMode.Text = LocalizedString.GetStringResource("DelayedAllCaps");
                    }
                    else if (m_Models.Hud.PlaybackState == HeadsUpDisplayModel.PBStateEnum.ePlay && vs_speed != 0)
                    {
                        TransportMode.Text = "";
                    }
                    else if (m_Models.Hud.PlaybackState == HeadsUpDisplayModel.PBStateEnum.eShuttle)
                    {
                        TransportMode.Text = string.Format("SHUTTLE: {0:D}%", vs_speed);
                    }
                    else
                    {
                        TransportMode.Text = "";
                    }
                }

                // Both flags are cleared even when Output is null, so those updates wait for the
                // next event or full update.
                m_TransportUpdate = false;
                m_SpeedUpdate = false;
            }

            // The base class refresh runs last, after this control's elements are current.
            base.UpdateView(updateAll);
        }

        /// <summary>
        /// Rebinds OutputMemo.Text to the name of the input preview feeding this output. For
        /// example, LiveCamera 2 gives the path InputPreviewModels[2].Name on the application's
        /// window. Without an App instance the previous text or binding stays as it is.
        /// </summary>
        private void UpdateOutputMemoTextBindingOnLive()
        {
            App theApp = App.Current as App;
            if (theApp != null)
            {
                int offset = m_Models.Output != null ? m_Models.Output.LiveCamera : 0;

                Binding b = new Binding("InputPreviewModels[" + offset + "].Name")
                {
                    Source = theApp.Window,
                    Mode = BindingMode.OneWay,
                    Converter = null
                };

                BindingOperations.SetBinding(OutputMemo, TextBlock.TextProperty, b);
            }
        }

        private void UpdateViewFromPropertyChange()
        {
            m_DispatcherCalled = true;
            // On the UI thread the refresh runs at once and resets the flag before returning. From
            // other threads it is queued at Render priority, and the flag stays set until the
            // queued call runs.
            if (Dispatcher.Thread == System.Threading.Thread.CurrentThread)
                UpdateView(false);
            else
                Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
                {
                    UpdateView(false);
                }));
        }

        private void OnMainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || m_Models.Main == null)
                return;

            bool callView = false;

            // Only two kinds of main-model change matter: output control (ActiveOutput,
            // SynchronizedOutputs) and, while live or delayed, the recorded-time counter.
            if (e.PropertyName == "ActiveOutput" || e.PropertyName == "SynchronizedOutputs")
            {
                m_ControlUpdate = true;
                callView = true;
            }
            else if (m_Models.Output != null && e.PropertyName == "TotalSecondsRecorded")
            {
                if (m_Models.Output.ActiveMode == OutputModel.Mode.eLive || m_Models.Output.ActiveMode == OutputModel.Mode.eDelayed)
                {
                    m_TimeCodeUpdate = true;
                    callView = true;
                }
            }

            // If a refresh is already queued, that call picks up the dirty flag set above.
            if (callView && !m_DispatcherCalled)
                UpdateViewFromPropertyChange();
        }

        private void OnOutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || m_Models.Output == null)
                return;

            bool callView = false;

            if (e.PropertyName == "ActiveMode" || e.PropertyName == "LiveCamera")
            {
                m_TimeCodeUpdate = true;
                m_TransportUpdate = true;
                callView = true;
            }
            else if (e.PropertyName == "TallyFlags")
            {
                // The tally is applied right away on the raising thread, without going through the
                // dispatcher or the dirty flags.
                UpdateTally(sender as OutputModel);
            }

            if (callView && !m_DispatcherCalled)
                UpdateViewFromPropertyChange();
        }

        private void OnAppOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-evaluates the tally for the current output when the global option changes.
            if (e.PropertyName == "TallyOutputs")
            {
                UpdateTally(m_Models.Output);
            }
        }

        /// <summary>
        /// Maps the output's preview and program state to Model.LiveOn: both gives 2, preview only
        /// gives 0, program only gives 1, and neither gives -1. With tallying turned off the value
        /// is -1; with no settings or no model it is left unchanged.
        /// </summary>
        public void UpdateTally(OutputModel outputModel)
        {
            SerializedSettings settings = SerializedSettings.Instance;
            if (settings != null && outputModel != null)
            {
                if (settings.TallyOutputs)
                {
                    if (outputModel.OnPreview)
                    {
                        Model.LiveOn = (outputModel.OnProgram) ? 2 : 0;
                    }
                    else if (outputModel.OnProgram)
                    {
                        Model.LiveOn = 1;
                    }
                    else
                    {
                        Model.LiveOn = -1;
                    }
                }
                else
                {
                    Model.LiveOn = -1;
                }
            }
        }

        public void UpdateCaseDisplayView()
        {
            // For a case display, the preview spans every row of the grid, covering the HUD rows,
            // and the HUD is hidden. Otherwise nothing changes, so an earlier case layout is not
            // undone here.
            if (IsCaseDisplay)
            {
                int nrows = OutputPreviewGrid.RowDefinitions.Count;
                Grid.SetRowSpan(m_PreviewArea, nrows);
                m_HudArea.Visibility = Visibility.Hidden;
            }
        }

        private void OnHudModelPropertyChanged(object sender, EventArgs e)
        {
            if (m_Models.Hud == null)
                return;

            // The HUD event carries no property name, so all three HUD-dependent sections are
            // marked dirty.
            m_TimeCodeUpdate = m_SpeedUpdate = m_TransportUpdate = true;
            if (!m_DispatcherCalled)
                UpdateViewFromPropertyChange();
        }
    }

    /// <summary>
    /// Snapshot of playback position and the current item. Update fills it from an XML element and
    /// CopyTo reads it; both hold the lock on the instance, so a reader never sees a half-written
    /// set.
    /// </summary>
    public class PlaybackProgress
    {
        /// <summary>
        /// Ids and times of -1 mean none or unknown, matching the defaults Update uses for missing
        /// attributes.
        /// </summary>
        public int m_project_id = -1;
        public double m_speed = 0.0;
        public long m_project_time = 0;
        public long m_project_length = 0;
        public int m_item_id = -1;
        public int m_item_camera_angle = 0;
        public int m_item_thumb_angle = -1;
        public double m_item_frame_rate = 29.97002997002997;
        public double m_item_time = -1.0;
        public bool m_b_localized = false;
        public bool m_b_media_missing = false;

        /// <summary>
        /// Parses every attribute first, using a default when one is missing, then assigns all
        /// fields in one locked step. A present attribute that is not a valid number makes the
        /// explicit XAttribute cast throw, leaving the fields as they were.
        /// </summary>
        public void Update(System.Xml.Linq.XElement a_tree, App the_app)
        {
            int speed_num = a_tree.Attribute("speed_num") != null ? (int)a_tree.Attribute("speed_num") : 0;
            int speed_den = a_tree.Attribute("speed_den") != null ? (int)a_tree.Attribute("speed_den") : 1;
            // Speed is a ratio; for example, speed_num -1 and speed_den 2 give -0.5.
            double speed = ((double)speed_num) / speed_den;

            int project_id = a_tree.Attribute("proj_id") != null ? (int)a_tree.Attribute("proj_id") : -1;
            long project_time = a_tree.Attribute("project_time") != null ? (long)a_tree.Attribute("project_time") : 0L;
            long project_len = a_tree.Attribute("project_len") != null ? (long)a_tree.Attribute("project_len") : 0L;

            int file_id = a_tree.Attribute("file_id") != null ? (int)a_tree.Attribute("file_id") : -1;
            int file_chan = a_tree.Attribute("stream_num") != null ? (int)a_tree.Attribute("stream_num") : 0;
            int thumb_chan = a_tree.Attribute("aux_stream_num") != null ? (int)a_tree.Attribute("aux_stream_num") : -1;

            double file_rate = ((the_app.Settings != null) ? the_app.Settings.FrameRate : 29.97002997002997);

            // The file rate replaces the project rate only when the numerator is above 1 and the
            // denominator is positive; for example, 25/1 gives 25. The defaults 1/0 keep the
            // project rate.
            int frame_rate_num = a_tree.Attribute("file_fr_num") != null ? (int)a_tree.Attribute("file_fr_num") : 1;
            int frame_rate_den = a_tree.Attribute("file_fr_den") != null ? (int)a_tree.Attribute("file_fr_den") : 0;
            if (1 < frame_rate_num && 0 < frame_rate_den)
                file_rate = frame_rate_num / (double)frame_rate_den;

            double file_time = -1.0;
            Int64 file_tc = a_tree.Attribute("file_tc") != null ? (Int64)a_tree.Attribute("file_tc") : -1L;
            // file_tc is read as DateTime ticks and only its time of day is kept; for example,
            // 10:02:03.500 becomes 36123.5 seconds. A missing or negative value leaves -1.
            if (0 <= file_tc && file_tc < DateTime.MaxValue.Ticks)
            {
                DateTime dt = new System.DateTime(file_tc, DateTimeKind.Local);
                file_time = dt.Second + dt.Minute * 60 + dt.Hour * 60 * 60;
                file_time += dt.Millisecond / 1000.0;
            }

            int localized = a_tree.Attribute("localized") != null ? (int)a_tree.Attribute("localized") : 0;
            // Only bit 0 of the localized and media_missing values is used.
            bool b_localized = (localized & 1) != 0;

            int media_missing = a_tree.Attribute("media_missing") != null ? (int)a_tree.Attribute("media_missing") : 0;
            bool b_media_missing = (media_missing & 1) != 0;

            lock (this)
            {
                m_speed = speed;
                m_project_id = project_id;
                m_project_time = project_time;
                m_project_length = project_len;
                m_item_id = file_id;
                m_item_camera_angle = file_chan;
                m_item_thumb_angle = thumb_chan;
                m_item_frame_rate = file_rate;
                m_item_time = file_time;
                m_b_localized = b_localized;
                m_b_media_missing = b_media_missing;
            }
        }

        /// <summary>
        /// Copies all fields into rhs under this instance's lock; the lock on rhs is not taken.
        /// </summary>
        public void CopyTo(PlaybackProgress rhs)
        {
            lock (this)
            {
                rhs.m_speed = m_speed;
                rhs.m_project_id = m_project_id;
                rhs.m_project_time = m_project_time;
                rhs.m_project_length = m_project_length;
                rhs.m_item_id = m_item_id;
                rhs.m_item_camera_angle = m_item_camera_angle;
                rhs.m_item_thumb_angle = m_item_thumb_angle;
                rhs.m_item_frame_rate = m_item_frame_rate;
                rhs.m_item_time = m_item_time;
                rhs.m_b_localized = m_b_localized;
                rhs.m_b_media_missing = m_b_media_missing;
            }
        }
    }
}
