/*
 * Shows the clips of a DDR model's current preset in a list box laid out by a custom wrapping
 * items panel. It passes user actions to the DDRModel, its MainDDR and the shortcut/macro system:
 * selection, double-click play, drag and drop, cut/copy/paste, transcoding, audio level and
 * transport buttons. Setting Model swaps the DataContext and moves five event subscriptions to the
 * new model. Those model events come back to update list selection, layout, scroll position,
 * thumbnails and the elapsed-time bar. Mouse down, move and up share state: _mouseDown and
 * _mouseDownPos arm a drag, _selectingItemOnMouseUp defers single selection to button release, and
 * _shiftSelectionStartIndex anchors shift-range selection. Many actions also send a shortcut named
 * with the model's ShortcutPrefix to the macro system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Specialized;
using Components.UI.Styles;
using Components.UI.Controls;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using System.Windows.Markup;
using RangeAnimator = Components.UI.Controls.RangeAnimator;
using System.Windows.Data;
using Framework.UI;
using Components.UI.Config;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.DDR.Models;
// The content types a DDR plays (DDRModel.ContentTypes).
using ClipContentType = Components.UI.Config.DirectoryProperties.ShortcutType;

namespace Components.UI.DDR
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;

    /// <summary>
    /// Interaction logic for DDR_Floating.xaml
    /// </summary>
    public partial class DDR_Floating : UserControl, INotifyPropertyChanged, IHasDeck
    {
        /// <summary>
        /// Cached elapsed-time background element of the playing clip's panel, paired with
        /// _bgPanelClip. The FindName lookup is redone when the playing clip's panel changes or
        /// when the previous lookup found nothing.
        /// </summary>
        private FrameworkElement _bgPanel;
        private ClipPanel _bgPanelClip;
        /// <summary>
        /// A clip that was pressed with no modifier keys while already selected. On left mouse-up
        /// the selection collapses to this clip, unless a drag start or a list selection change has
        /// cleared it first.
        /// </summary>
        private Components.UI.DDR.Models.ClipModel _selectingItemOnMouseUp;
        /// <summary>
        /// Anchor index for shift-click range selection. MyListBox_SelectionChanged resets it to
        /// null, so the shift handler saves it and restores it around its own selection changes.
        /// </summary>
        private int? _shiftSelectionStartIndex = null;
        /// <summary>
        /// One-shot suppression flag: while true, SendSelectionToMacro returns early and resets it
        /// to false.
        /// </summary>
        private bool _sendSelectionToMacroDisabled = false;

        /// <summary>
        /// Bound two-way to PlayingPreset.CurrentTime in the constructor. Each change goes through
        /// DP_ClipCurrentTimeChanged to resize the elapsed-time bar.
        /// </summary>
        public static readonly DependencyProperty ClipCurrentTimeProperty =
            DependencyProperty.Register("ClipCurrentTime", typeof(double), typeof(DDR_Floating), new PropertyMetadata(DP_ClipCurrentTimeChanged));

        /// <summary>
        /// When true, a left click on a clip toggles that clip in or out of the selection and skips
        /// the normal click handling.
        /// </summary>
        public static readonly DependencyProperty MultiSelectProperty =
            DependencyProperty.Register("MultiSelect", typeof(bool), typeof(DDR_Floating));

        public event PropertyChangedEventHandler PropertyChanged;

        public DDR_Floating()
        {
            // DataContext is cleared before InitializeComponent. Because Model reads DataContext,
            // the control starts with no model until one is assigned.
            DataContext = null;
            InitializeComponent();

            // The binding path resolves against DataContext, so it takes effect once Model is set
            // to a DDRModel that has a PlayingPreset.
            SetBinding(ClipCurrentTimeProperty, new Binding("PlayingPreset.CurrentTime") { Mode = BindingMode.TwoWay });

            // Modify items-panel
            FrameworkElementFactory factory =
                        new FrameworkElementFactory(typeof(Components.UI.DDR.DDRItemsPanel));
            // The items panel is built in code: a DDRItemsPanel marked as the items host, with
            // fixed 130 by 118 item cells and a right margin of 10. Without IsItemsHost, the
            // ListView would not place its item containers into this panel.
            factory.SetValue(Panel.IsItemsHostProperty, true);
            factory.SetValue(VirtualizingWrapPanel.ItemWidthProperty, 130.0);
            factory.SetValue(VirtualizingWrapPanel.ItemHeightProperty, 118.0);
            factory.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 10, 0));

            ItemsPanelTemplate template = new ItemsPanelTemplate();
            template.VisualTree = factory;

            MyListBox.ItemsPanel = template;
        }

        /// <summary>
        /// Model is the DataContext cast to DDRModel; any other DataContext reads as null. The
        /// setter detaches the old model's five handlers before the swap, so a replaced model no
        /// longer calls into this control. It then attaches the same handlers to the new model.
        /// </summary>
        public DDRModel Model
        {
            get { return DataContext as DDRModel; }
            set
            {
                if (Model != null)
                {
                    Model.ThumbnailChanged -= ClipThumbnailChanged;
                    Model.SelectionChanged -= Model_SelectionChanged;
                    Model.PlayingClipChanging -= DDRModel_PlayingClipChanging;
                    Model.ClipsAddStarted -= DDRModel_ClipsAddStarted;
                    Model.ClipsAdded -= DDRModel_ClipsAdded;
                }

                DataContext = value;

                var mod = value;

                if (mod != null)
                {
                    mod.ThumbnailChanged += ClipThumbnailChanged;
                    mod.SelectionChanged += Model_SelectionChanged;
                    mod.PlayingClipChanging += DDRModel_PlayingClipChanging;
                    mod.ClipsAddStarted += DDRModel_ClipsAddStarted;
                    mod.ClipsAdded += DDRModel_ClipsAdded;
                }
                // Both values are derived from Model, so bindings are told to read them again
                // after the swap.
                NotifyPropertyChanged("SupportsAutoPlayFeature");
                NotifyPropertyChanged("ShowEmbeddedTimecode");
            }
        }

        public bool ShowEmbeddedTimecode
        {
            // Flag test on the ContentTypes bit set, so it stays true when EmbeddedTimecode is
            // combined with other content types.
            get { return Model != null && ((Model.ContentTypes & ClipContentType.EmbeddedTimecode) == ClipContentType.EmbeddedTimecode); }
        }

        private void Model_SelectionChanged(object sender, DDRModel.SelectionChangedEventArgs e)
        {
            // Selection changes that this control itself reported through SyncSelection come back
            // with this as Caller. They are ignored to avoid echoing them into the list box again;
            // changes from other callers are mirrored.
            if (e.Caller == this)
                return;

            MyListBox.SelectItems(e.Clips);
        }

        /// <summary>
        /// Returns -1 when no model is set. This value is what the drag data carries as the source
        /// DDRIndex.
        /// </summary>
        public int DDRIndex { get { return Model != null ? Model.DDRIndex : -1; } }

        /// <summary>
        /// Set by the right-button handler from the clicked visual. It is null when the click did
        /// not land on a clip.
        /// </summary>
        public Models.ClipModel PlaylistItemRightClicked { get; set; }

        #region SelectedItems DP

        private IEnumerable<Components.UI.DDR.Models.ClipModel> _selectedItems;

        /// <summary>
        /// The setter skips notification when the same reference is assigned again. The list box
        /// assigns a lazy Cast sequence, so enumerating this property reads the list box's current
        /// selection at that moment.
        /// </summary>
        public IEnumerable<Components.UI.DDR.Models.ClipModel> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (_selectedItems == value)
                    return;

                _selectedItems = value;
                NotifyPropertyChanged("SelectedItems");
            }
        }

        #endregion

        public string ShortcutsPrefix
        {
            get
            {
                // With no model the prefix is empty, so the shortcut names sent from this control
                // then begin with an underscore.
                return Model != null ? Model.ShortcutPrefix : string.Empty;
            }
        }

        public bool HasPlayback
        {
            get { return Model != null && Model.HasPlayback; }
        }

        /// <summary>
        /// The Stop action pauses while a clip plays; pressing it again on a paused clip rewinds.
        /// For the shown preset it goes back to the first clip, unless single-clip mode is on or
        /// the first clip is already the one playing. In those cases it seeks to the clip's in
        /// point instead. If another preset is shown, that preset becomes the playing one and its
        /// selected clip plays.
        /// </summary>
        private void TransportStop()
        {
            if (Model == null)
                return;

            if (Model.PlayingPreset != null && Model.PlayingPreset.PlayingClip != null && Model.PlayingPreset.PlayingClip.IsPaused)
            {
                if (Model.CurrentPreset == Model.PlayingPreset)
                {
                    if (!Model.PlayingPreset.SingleClipEnabled && Model.PlayingPreset.Clips[0] != Model.PlayingPreset.PlayingClip)
                    {
                        // When index 0 is already selected, the selected clip is played directly;
                        // otherwise only SelectedClipIndex is moved to 0.
                        if (Model.PlayingPreset.SelectedClipIndex == 0)
                            Model.Play(Model.PlayingPreset.SelectedClip);
                        else
                            Model.PlayingPreset.SelectedClipIndex = 0;
                    }
                    else
                        UpdateTime(Model.PlayingPreset.PlayingClip.ClipIn);
                }
                else
                {
                    Model.PlayingPreset = Model.CurrentPreset;
                    if (Model.PlayingPreset != null)
                        Model.Play(Model.PlayingPreset.SelectedClip, true);
                }
            }
            else
                Model.Pause();
        }

        /// <summary>
        /// Seeks within the playing preset. Callers must make sure that Model is set.
        /// </summary>
        private void UpdateTime(double time)
        {
            Model.Seek(Model.PlayingPreset, time);
        }

        /// <summary>
        /// Maps a clip to its ClipPanel inside this list box through the shared DDR helper. Callers
        /// check for a null result.
        /// </summary>
        private ClipPanel GetRootPanelFromItem(Components.UI.DDR.Models.ClipModel clip)
        {
            return DDR.GetRootPanelFromItem(MyListBox, clip);
        }

        /// <summary>
        /// Sets the elapsed-time bar width as background width × max(0, time − ClipIn) /
        /// CalculatedDuration. For example, a width of 120, ClipIn 2, duration 10 and time 7 give
        /// 120 × 5/10 = 60.
        /// </summary>
        private void UpdateTimeElipseUI(double time)
        {
            // The playing clip's panel belongs to this list only when the shown preset is also the
            // playing preset.
            if (Model == null || Model.CurrentPreset != Model.PlayingPreset || Model.PlayingClip == null)
                return;

            var panel = GetRootPanelFromItem(Model.PlayingClip);

            if (panel == null)
                return;

            if (_bgPanel == null || panel != _bgPanelClip)
            {
                _bgPanel = panel.FindName("Elapsed_Time_bkg") as FrameworkElement;
                _bgPanelClip = panel;
            }

            if (_bgPanel == null)
                return;

            // A zero or negative duration gives a width of 0 instead of dividing by it.
            Model.PlayingClip.ProgressWidth = Model.PlayingClip.CalculatedDuration <= 0 ? 0 : (_bgPanel.ActualWidth * (Math.Max(0, time - Model.PlayingClip.ClipIn) / Model.PlayingClip.CalculatedDuration));
        }

        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #region Drop and Drag

        private bool _mouseDown;
        private Point _mouseDownPos;
        /// <summary>
        /// Panels of the clips being dragged, marked IsDragging while the drag runs. Entries are
        /// null for clips whose container was not realized.
        /// </summary>
        private ClipPanel[] _draggingItems;
        /// <summary>
        /// Index in the current preset's Clips where a drop would insert, computed by
        /// Canvas_DragOver. It is null when the pointer is over no item half.
        /// </summary>
        internal int? _dropIndex = null;
        /// <summary>
        /// Realized item panels and their rectangles relative to MyListBox, starting from the first
        /// visible item. It is built on drag enter, rebuilt after each auto-scroll step, and
        /// cleared by ClearBumpers.
        /// </summary>
        private KeyValuePair<ClipPanel, Rect>[] _itemsBounds;
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Time of the last drag auto-scroll step, used to allow at most one 10-pixel step every 50
        /// ms.
        /// </summary>
        private DateTime _lastAutoScrollTime;
        /// <summary>
        /// Static, so all instances share it. It is reset to false when a drag starts here and read
        /// after the drop to decide whether the moved clips are removed.
        /// </summary>
        private static bool _dropOnDDR;
        private Components.UI.DDR.Models.ClipModel[] _cachedItems;
        /// <summary>
        /// Static cut state shared by all instances: the clips marked by OnDDRMenuCut and, next
        /// field, the control they were cut from. ClearCutItems resets both.
        /// </summary>
        private static Components.UI.DDR.Models.ClipModel[] _itemsToCut;
        private static DDR_Floating _ddrToCut;

        /// <summary>
        /// Popup that hosts this control, if any. It is kept open while a mouse button is down, and
        /// the reference is dropped on release.
        /// </summary>
        private Popup _popup;

        /// <summary>
        /// Only one search runs per press: repeated calls return while _popup is set, and mouse-up
        /// clears it again.
        /// </summary>
        private void SetPopupStayOpen()
        {
            // If there's already a cached popup then exit.
            if (_popup != null)
                return;
            // Check for popup's parent.
            _popup = ControlsHelper.FindSpecificParent<Popup>(this);
            // If parent's popup then set property.
            if (_popup != null)
                _popup.StaysOpen = true;
        }

        private void LayoutRoot_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SetPopupStayOpen();
        }

        private void LayoutRoot_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {   // Don't attempt to modify on null reference.
            if (_popup == null)
                return;
            // Reset stays open back to false.
            _popup.StaysOpen = false;
            // Reset popup back to null.
            _popup = null;
        }

        private void LayoutRoot_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetPopupStayOpen();

            // Both lookups walk from the sender's visual; either may be null when the press was
            // not on a clip.
            var r = DDR.FindRootPanel(sender) as ClipPanel;
            var playListItem = DDR.FindItemFromVisual(sender);

            if (playListItem != null && MultiSelect)
            {
                // HoldOn on the items panel is raised around the selection change and lowered
                // right after. The same bracketing is used while clips are being added.
                var panel = GetWrapPanel();
                if (panel != null)
                    panel.HoldOn = true;

                if (MyListBox.SelectedItems.Contains(playListItem))
                    MyListBox.SelectedItems.Remove(playListItem);
                else
                    MyListBox.SelectedItems.Add(playListItem);

                if (panel != null)
                    panel.HoldOn = false;

                // In multi-select mode each toggle is reported to the macro at once, and the event
                // is marked handled so the list box does not apply its own selection.
                SendSelectionToMacro();

                e.Handled = true;
            }
            else
            {
                var root = r;

                if (root != null)
                {
                    var model = playListItem as ClipModel;

                    // For a bound transition, a press on the transition preset's Add_Button is
                    // swallowed here. The matching preview mouse-up handler opens the transition
                    // file browser.
                    if (model != null && model.IsBoundTransition)
                    {
                        var transitionPreset = ControlsHelper.FindChild<Onyx_TransitionPreset>(root, "ThePresetItself");
                        if (transitionPreset != null && transitionPreset.IsMouseOver)
                        {
                            var button = ControlsHelper.FindChild<OnyxToggleButton>(transitionPreset, "Add_Button");
                            if (button != null && button.IsMouseOver)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }

                if (playListItem != null)
                {
                    // On a double-click, a bound transition is previewed when the model supports
                    // transitions. Otherwise a valid clip starts playing, ending any running
                    // transition preview first.
                    if (e.ClickCount > 1)
                    {
                        e.Handled = true;

                        if (Model != null && Model.SupportsTransiton && playListItem.IsBoundTransition)
                            Model.PreviewTransition(playListItem);
                        else if (Model != null && playListItem.IsValid)
                        {
                            if (Model.PreviewingTransition)
                                Model.EndPreviewTransition();

                            bool changed = false;

                            // While another clip in the shown preset plays, a target reached
                            // across a neighbouring transition is played with Skip by the
                            // display-index difference. For example, with clip 3 playing, a
                            // transition next in Clips and a double-click on clip 5, the call is
                            // Skip(2).
                            if (Model.SupportsTransiton && Model.CurrentPreset == Model.PlayingPreset && Model.IsPlaying && Model.PlayingClip != playListItem)
                            {
                                int index = Model.PlayingPreset.Clips.IndexOf(Model.PlayingClip);
                                if ((playListItem.DisplayIndex > Model.PlayingClip.DisplayIndex &&
                                (Model.PlayingPreset.Clips.Count > index + 1 && Model.PlayingPreset.Clips[index + 1].IsTransition)) ||
                                (playListItem.DisplayIndex < Model.PlayingClip.DisplayIndex &&
                                (index > 0 && Model.PlayingPreset.Clips[index - 1].IsTransition)))
                                {
                                    Model.Skip(playListItem.DisplayIndex - Model.PlayingClip.DisplayIndex);
                                    changed = true;
                                }
                            }

                            if (!changed)
                            {
                                // Otherwise: a double-click on the playing clip seeks it to 0; for
                                // any other clip the shown preset first becomes the playing
                                // preset. Then the clip plays.
                                if (Model.PlayingClip != null && Model.PlayingClip == playListItem)
                                    Model.Seek(Model.PlayingPreset, 0);
                                else
                                    Model.PlayingPreset = Model.CurrentPreset;

                                Model.Play(playListItem, false);
                            }

                            // The index sent is the clip's position among the clips whose path
                            // matches, compared lowercased, so copies of one file are told apart.
                            // For three clips of the same file, clicking the second sends index 1;
                            // clips with a null path count as an empty path.
                            if (!string.IsNullOrEmpty(playListItem.Path) && playListItem.FileExists)
                            {
                                var playArgs = new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_play_file" };
                                playArgs.SetValue("path", playListItem.Path);
                                string path = playListItem.Path.ToLower();
                                playArgs.SetValue("index", Model.CurrentPreset.Clips.Where(x => (x.Path ?? "").ToLower() == path).ToList().IndexOf(playListItem));
                                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_play_file", playArgs);
                            }
                        }

                        return;
                    }
                    else
                    {
                        // A press with no modifiers on a clip that is already selected keeps the
                        // current selection, so the whole selection can still be dragged. Mouse-up
                        // then collapses the selection to this clip. A press over the transcode
                        // progress indicator is also passed to the transcode click handler.
                        if (Keyboard.Modifiers == 0)
                        {// selecting one item
                            if (MyListBox.SelectedItems.Contains(playListItem))
                            {
                                _selectingItemOnMouseUp = playListItem;
                                
                                var bg = GetRootPanelFromItem(playListItem);
                                if (bg != null)
                                {
                                    var threeDotsForTests = bg.FindName("Transcode_Progress_Indicator_grid") as FrameworkElement;
                                    if (threeDotsForTests != null)
                                    {
                                        if (threeDotsForTests.IsMouseOver)
                                            TranscodeClickIcon(threeDotsForTests, null);
                                    }
                                }
                                e.Handled = true;
                            }

                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift)
                        {
                            // The anchor is the stored one, or else the preset's SelectedClipIndex
                            // clamped to 0. The range between the anchor and the clicked index is
                            // added, with the ends swapped when the click is above the anchor. For
                            // example, anchor 5 and a click on 2 select clips 2 to 5, and
                            // SelectedIndex becomes 2.
                            int half_start = _shiftSelectionStartIndex ?? Math.Max(0, Model.CurrentPreset.SelectedClipIndex);
                            _shiftSelectionStartIndex = half_start;//used exclusively for shift selecting

                            int half_end = Model.CurrentPreset.Clips.IndexOf(playListItem);
                            int iCurrent = half_end;

                            if (half_start > half_end)
                            {
                                half_end = half_start;
                                half_start = iCurrent;
                            }

                            // Setting SelectedIndex runs MyListBox_SelectionChanged, which clears
                            // the anchor. It is saved and put back, so further shift-clicks extend
                            // from the same anchor.
                            int? s = _shiftSelectionStartIndex;
                            MyListBox.SelectedIndex = iCurrent;

                            for (int i = half_start; i <= half_end; i++)
                                MyListBox.SelectedItems.Add(Model.CurrentPreset.Clips[i]);

                            _shiftSelectionStartIndex = s;
                            e.Handled = true;
                        }
                        // Any click without Shift moves the anchor to the clicked clip.
                        if (Keyboard.Modifiers != ModifierKeys.Shift)
                            _shiftSelectionStartIndex = Model.CurrentPreset.Clips.IndexOf(playListItem);
                    }
                }

                // Arms a possible drag; MyListBox_MouseMove measures the pointer's distance from
                // this position.
                _mouseDown = true;
                _mouseDownPos = e.GetPosition(MyListBox);

                var container = MyListBox.ItemContainerGenerator.ContainerFromItem(playListItem) as ListViewItem;

                if (container == null)
                    return;

                // Focusing the clip's container lets ScrollToSelectedItem prefer it among several
                // selected items.
                FocusManager.SetFocusedElement(MyListBox, container);
            }
        }

        private void TranscodeClickIcon(object sender, MouseEventArgs e)
        {
            DDR.TranscodeClickIcon(sender);
        }

        private void LayoutRoot_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetPopupStayOpen();
            // Remembers which clip the context menu was opened on; it is null when the click was
            // on empty space.
            PlaylistItemRightClicked = DDR.FindItemFromVisual(sender);
        }

        /// <summary>
        /// Completes the Add_Button handling whose press was swallowed in the left-button-down
        /// handler: it opens the transition file browser for that transition preset.
        /// </summary>
        private void LayoutRoot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var r = DDR.FindRootPanel(sender);

            if (r != null)
            {
                var root = r;
                var model = DDR.FindItemFromVisual(sender);

                if (model != null && model.IsBoundTransition)
                {
                    var transitionPreset = ControlsHelper.FindChild<Onyx_TransitionPreset>(root, "ThePresetItself");
                    if (transitionPreset != null && transitionPreset.IsMouseOver)
                    {
                        var button = ControlsHelper.FindChild<OnyxToggleButton>(transitionPreset, "Add_Button");
                        if (button != null && button.IsMouseOver)
                        {
                            e.Handled = true;

                            OpenTransitionFilebrowser(transitionPreset);
                        }
                    }
                }
            }
        }

        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Finishes a deferred single selection: the selection is cleared and set to the
            // remembered clip, then reported to the macro.
            if (_selectingItemOnMouseUp != null)
            {
                var item = _selectingItemOnMouseUp;

                MyListBox.SelectedItems.Clear();
                MyListBox.SelectedItem = item;
            }

            _selectingItemOnMouseUp = null;
            _mouseDown = false;

            SendSelectionToMacro();
        }

        /// <summary>
        /// Sends the selected clips' indices in the current preset as a pipe-terminated string. For
        /// example, clips at 0 and 3 give "0|3|". An empty selection is sent as "-2" but stored as
        /// an empty state. Nothing is sent when there is no preset or it holds no clips.
        /// </summary>
        private void SendSelectionToMacro()
        {
            if (_sendSelectionToMacroDisabled || Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips.Count() == 0)
            {
                _sendSelectionToMacroDisabled = false;
                return;
            }


            var selection = SelectedItems;
            string indices = selection == null || selection.Count() < 1 ? string.Empty : SelectedItems.Select(x => Model.CurrentPreset.Clips.IndexOf(x)).Aggregate("", (ret, x) => ret += x + "|");

            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_clips", string.IsNullOrEmpty(indices) ? "-2" : indices);
            Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_select_clips", indices);
        }

        /// <summary>
        /// Starts a drag once the pointer has moved 10 pixels or more on either axis with the left
        /// button still held. For example, moving 12 pixels right and 2 pixels down starts it.
        /// Releasing the button first disarms the drag.
        /// </summary>
        private void MyListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_mouseDown || DDR._isDragging)
                return;

            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                _mouseDown = false;
                return;
            }

            var mouse_point = e.GetPosition(MyListBox);

            if (Math.Abs(_mouseDownPos.X - mouse_point.X) < 10 && Math.Abs(_mouseDownPos.Y - mouse_point.Y) < 10)
                return;

            _draggingItems = new ClipPanel[MyListBox.SelectedItems.Count];

            int i = -1;

            foreach (var dr in MyListBox.SelectedItems)
            {
                i++;
                var panel = GetRootPanelFromItem(dr as Components.UI.DDR.Models.ClipModel);
                if (panel != null)
                    panel.IsDragging = true;

                _draggingItems[i] = panel;
            }

            _dropIndex = null;

            // Holding Ctrl requests a copy; without it the drag requests a move.
            bool ctrl = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;

            // The selection, copy and cache-selection shortcuts are sent before DoDragDrop, which
            // blocks until the drop ends.
            SendSelectionToMacro();
            ShortcutEventArgs e2 = new ShortcutEventArgs();
            e2.ShortcutName = ShortcutsPrefix + "_copy_selected";
            e2.Value = 1;
            Shortcuts.GetShortcuts().SendShortcutToMacro(e2.ShortcutName, e2);
            Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_cache_currently_selected_clips", new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_cache_currently_selected_clips" }, ShortcutProcessing.Streaming, true);

            _dropOnDDR = false;
            // The shared DDR._isDragging flag is set around the blocking call, so MouseMove in any
            // instance ignores movement while a drag runs.
            DDR._isDragging = true;
            DragDropEffects e3 = DragDrop.DoDragDrop(this, CreateObjectData(true), ctrl ? DragDropEffects.Copy : DragDropEffects.Move);
            DDR._isDragging = false;
            _selectingItemOnMouseUp = null;
            _mouseDown = false;

            // A move that landed on a DDR triggers removal of the cached clips. Otherwise the
            // panels' drag marking is undone and the array is released.
            if (_dropOnDDR && e3 == DragDropEffects.Move)
                Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_remove_currently_cached_clips", new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_remove_currently_cached_clips" }, ShortcutProcessing.Streaming, true);
            else if (_draggingItems != null)
            {
                foreach (ClipPanel panel in _draggingItems)
                {
                    if (panel != null)
                        panel.IsDragging = false;
                }

                _draggingItems = null;
            }
        }

        private DataObject CreateObjectData(bool automation = false)
        {
            // The selection is sorted by DisplayIndex, with bound transitions given +0.1. A
            // transition that shares a display index with its clip therefore follows it: clip 4
            // sorts as 4.0 and its transition as 4.1.
            return CreateObjectData(MyListBox.SelectedItems.Cast<ClipModel>().OrderBy(x => x.DisplayIndex + (x.IsBoundTransition ? 0.1 : 0)), automation);
        }

        private DataObject CreateObjectData(IEnumerable<Components.UI.DDR.Models.ClipModel> clips, bool automation = false)
        {
            DataObject data = new DataObject();

            // The data object holds clip descriptors under a custom format. Clips that have a path
            // are also added as a standard file drop list, and the source DDRIndex is included.
            data.SetData("ZennoNia.IxteZo.Clip", clips.Select(clip => new DDR.ClipDataObject(clip, automation)).ToArray());

            var files = clips.Where(clip => !string.IsNullOrEmpty(clip.Path)).Select(clip => clip.Path).ToArray();

            if (files.Length > 0)
            {
                StringCollection fileCollection = new StringCollection();
                fileCollection.AddRange(files);
                data.SetFileDropList(fileCollection);
            }

            data.SetData("DDRIndex", DDRIndex);
            return data;
        }

        private DataObject CreatePresetObjectData(PresetModel preset)
        {
            DataObject data = new DataObject();

            data.SetData("ZennoNia.IxteZo.Preset", new DDR.PresetDataObject(preset));
            data.SetData("DDRIndex", DDRIndex);

            return data;
        }

        private void MyListBox_DragEnter(object sender, DragEventArgs e)
        {
            // Shows the drag overlay grid. The item bounds are built once per drag and reused
            // until ClearBumpers.
            dragGrid.Visibility = Visibility.Visible;

            if (_itemsBounds == null)
                CreateItemsBounds();
        }

        /// <summary>
        /// Probes the points (10,0) through (10,40) to find the first visible item, then records
        /// the bounds of realized containers from that index on. It stops after the first container
        /// whose top is below the list height, and that container is still included. With no hit on
        /// any probe, nothing is built.
        /// </summary>
        private void CreateItemsBounds()
        {
            HitTestResult hitResult = null;

            for (int i = 0; i < 5; i++)
            {
                if ((hitResult = VisualTreeHelper.HitTest(MyListBox, new Point(10, 10 * i))) != null)
                    break;
            }

            if (hitResult == null)
                return;

            var item = GetListViewItemFromEvent(null, hitResult.VisualHit);

            int start = 0;

            // If the hit is not inside an item container, the scan starts from index 0.
            if (item != null)
            {
                var model = item.Content as Components.UI.DDR.Models.ClipModel;
                if (model != null)
                    start = Model.CurrentPreset.Clips.IndexOf(model);
            }

            List<KeyValuePair<ClipPanel, Rect>> bounds = new List<KeyValuePair<ClipPanel, Rect>>();

            for (int i = start; i < Model.CurrentPreset.Clips.Count; i++)
            {
                var dr = Model.CurrentPreset.Clips[i];
                var container = MyListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;

                if (container != null)
                {
                    Rect bound = container.TransformToAncestor(MyListBox).TransformBounds(new Rect(0, 0, (double)container.ActualWidth, container.ActualHeight));

                    var panel = ControlsHelper.FindChild<ClipPanel>(container, "LayoutRoot");

                    if (panel != null)
                        bounds.Add(new KeyValuePair<ClipPanel, Rect>(panel, bound));

                    if (bound.Top > MyListBox.ActualHeight)
                        break;
                }
            }

            _itemsBounds = bounds.ToArray();
        }

        /// <summary>
        /// Walks up visual parents from the source until it reaches MyListBox and returns the first
        /// ListViewItem found, or null.
        /// </summary>
        private ListViewItem GetListViewItemFromEvent(object sender, object originalSource)
        {
            DependencyObject originalSource1 = originalSource as DependencyObject;

            if (originalSource1 != null)
            {
                DependencyObject dependencyObject = originalSource1;
                while (dependencyObject != null && dependencyObject != this.MyListBox)
                {
                    ListViewItem listViewItem = dependencyObject as ListViewItem;

                    if (listViewItem != null)
                        return listViewItem;

                    dependencyObject = System.Windows.Media.VisualTreeHelper.GetParent(dependencyObject);
                }
            }

            return null;
        }

        private void MyListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListView)
                (sender as ListView).Focus();
        }

        private void MyListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click on empty list space opens the add-from-browser action: the
            // element directly under the pointer must be null or the ScrollViewer. Clicks on item
            // content return early.
            var handled = e.MouseDevice.DirectlyOver;

            if (handled != null && !(handled is ScrollViewer))
                return;
            AddClicked(null, null);
        }

        private void AddClicked(object sender, EventArgs e)
        {
            if (Model == null || Model.MainDDR == null)
                return;

            // After the browser adds clips, the callback rearranges the whole items panel.
            Model.MainDDR.AddFromBrowser(this, () =>
            {
                var panel = GetWrapPanel();
                if (panel != null)
                    panel.Arrange();
            });
        }

        /// <summary>
        /// Depth-first search that returns the first T in pre-order, checking each child before
        /// descending into it.
        /// </summary>
        private static T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            T child = default(T);

            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);

                child = v as T;

                if (child == null)
                    child = GetVisualChild<T>(v);

                if (child != null)
                    break;
            }

            return child;
        }

        private DDRItemsPanel GetWrapPanel()
        {
            var pres = GetVisualChild<ItemsPresenter>(MyListBox);
            if (pres != null)
                return GetVisualChild<DDRItemsPanel>(pres);

            return null;
        }

        private void ScrollToSelectedItem(int? index = null)
        {
            // Operator precedence groups this as (a model preset is Loading) || nothing is
            // selected. Either case skips scrolling.
            if (Model != null && Model.CurrentPreset != null && Model.CurrentPreset.Loading || MyListBox.SelectedItem == null)
                return;

            var container = MyListBox.ItemContainerGenerator.ContainerFromItem(MyListBox.SelectedItem) as ListViewItem;
            // No scroll happens when a selected item's container is taller than the list itself.
            if (container != null && MyListBox.ActualHeight < container.ActualHeight)
                return;

            DDRItemsPanel panel = GetWrapPanel();

            if (panel == null)
                return;

            // The focused selected item's index wins over the passed index; SelectedIndex is the
            // last fallback.
            foreach (var item in MyListBox.SelectedItems)
            {
                if (item is Components.UI.DDR.Models.ClipModel)
                {
                    var selContainer = MyListBox.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;

                    if (selContainer != null && selContainer.IsFocused)
                    {
                        index = Model.CurrentPreset.Clips.IndexOf(item as Components.UI.DDR.Models.ClipModel);
                        break;
                    }
                }
            }

            panel.ScrollToItemIndex(index != null ? index.Value : MyListBox.SelectedIndex);
        }

        private void MyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection change cancels the deferred single selection and the shift anchor. The
            // shift handler restores the anchor after its own changes.
            _selectingItemOnMouseUp = null;
            _shiftSelectionStartIndex = null;

            SelectedItems = MyListBox.SelectedItems.Cast<ClipModel>();

            ScrollToSelectedItem();
            // An empty selection is reported to the macro here; non-empty selections are reported
            // by the mouse handlers.
            if (MyListBox.SelectedItems.Count < 1)
            {
                SendSelectionToMacro();
            }

            // Passes this control as caller, so Model_SelectionChanged ignores the echo.
            Model.SyncSelection(this, SelectedItems);
            NotifyPropertyChanged("SelectedItem");
        }

        private void MyListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ScrollToSelectedItem();
        }

        /// <summary>
        /// Static change callback for ClipCurrentTime. It updates the bar only when the shown
        /// preset is playing, and negative times are clamped to 0.
        /// </summary>
        private static void DP_ClipCurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var con = d as DDR_Floating;

            if (con == null)
                return;

            if (con.Model != null && con.Model.CurrentPreset == con.Model.PlayingPreset && con.Model.PlayingClip != null)
                con.UpdateTimeElipseUI(Math.Max(0, Convert.ToDouble(e.NewValue)));
        }

        private void SendAddClipsToMacro(params string[] files)
        {
            if (files == null)
                return;

            // Joins the file paths with a trailing pipe after each one, in the same form as the
            // selection indices.
            var addFiles = files.Aggregate("", (ret, x) => ret += x + "|");
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_add_clips", addFiles);
        }

        /// <summary>
        /// Selects the added clips, with the last one set as SelectedItem first. It refreshes the
        /// properties of clips whose containers exist and renumbers display indices. Then it lowers
        /// HoldOn, does a full arrange, scrolls and reports the selection.
        /// </summary>
        private void MultipleClipsAddDone(IEnumerable<Components.UI.DDR.Models.ClipModel> clips, bool autoClipForTransitions)
        {
            MyListBox.SelectedItem = clips.LastOrDefault();

            foreach (var item in clips)
            {
                if (MyListBox.ItemContainerGenerator.ContainerFromItem(item) != null)
                    item.NotifyAllProperties();
                MyListBox.SelectedItems.Add(item);
            }

            Model.CurrentPreset.UpdateDisplayIndices(false);

            var panel = GetWrapPanel();
            if (panel != null)
                panel.HoldOn = false;

            UpdateItemsLayout(true);
            ScrollToSelectedItem();

            SendSelectionToMacro();
        }

        private void UpdateItemsLayout(bool all = false)
        {
            var pres = GetVisualChild<ItemsPresenter>(MyListBox);
            if (pres != null)
            {
                var panel = GetVisualChild<DDRItemsPanel>(pres);
                if (panel != null)
                {
                    // With all set, the whole panel is arranged; otherwise only its children are
                    // rearranged.
                    if (all)
                        panel.Arrange();
                    else
                        panel.ArrangeChildren();
                }
            }
        }

        #endregion

        #region XDragDrop Implementation

        private void Canvas_DragOver(object sender, DragEventArgs e)
        {
            // Clip data keeps the offered effects, file drops become Copy, and anything else is
            // refused before any hit testing.
            e.Handled = true;

            e.Effects = CheckDragOver(e.Data, e.AllowedEffects);

            if (e.Effects == DragDropEffects.None)
                return;

            if (_itemsBounds == null)
                return;

            Point mouse_point = e.GetPosition(MyListBox);
            int scrollInc = 0;

            if (_scrollViewer == null)
                _scrollViewer = GetScrollviewer(MyListBox);

            if ((DateTime.Now - _lastAutoScrollTime).TotalMilliseconds > 50)
            {
                // Auto-scroll moves 10 pixels down when the pointer is in the bottom 20% of the
                // list. It moves 10 pixels up in the top 20% unless the list is already at the
                // top. After a step the bounds are rebuilt to match the new offsets.
                if (mouse_point.Y > MyListBox.ActualHeight * 0.8)
                    scrollInc = 10;
                else
                    if (mouse_point.Y < MyListBox.ActualHeight * 0.2 && _scrollViewer.VerticalOffset != 0)
                    scrollInc = -10;
            }

            if (scrollInc != 0)
            {
                _scrollViewer.ScrollToVerticalOffset(_scrollViewer.VerticalOffset + scrollInc);
                _lastAutoScrollTime = DateTime.Now;

                CreateItemsBounds();
            }

            _dropIndex = null;

            // The preset drop index is also cleared on each drag-over.
            XDPresetItem.dropIndex = null;

            for (int i = 0; i < _itemsBounds.Length; i++)
            {
                var pair = _itemsBounds[i];

                // Each item is split into a left half, meaning insert before it, and a right half
                // widened by 5 pixels, meaning insert after it. For example, the pointer in item
                // 2's right half gives s = 3 and lights item 2's right bumper and item 3's left
                // one, so the gap shows on both sides.
                bool left = new Rect(pair.Value.Left, pair.Value.Top, (pair.Value.Width / 2), pair.Value.Height).Contains(mouse_point);
                bool right = new Rect(pair.Value.Left + (pair.Value.Width / 2), pair.Value.Top, (pair.Value.Width / 2) + 5, pair.Value.Height).Contains(mouse_point);

                pair.Key.LeftBumber = left || (i > 0 && _itemsBounds[i - 1].Key.RightBumper);
                pair.Key.RightBumper = right;

                int? s = null;

                if (left)
                    s = i;
                else if (right)
                    s = i + 1;

                if (i > 0 & left)
                    _itemsBounds[i - 1].Key.RightBumper = true;

                if (i < _itemsBounds.Length - 1 & right)
                    _itemsBounds[i + 1].Key.LeftBumber = true;

                // s indexes the bounds array, which may start past the first clip, so the clip
                // under it is mapped back to a preset index. The right half of the last recorded
                // item gives s equal to the array length and leaves no drop index.
                if (s != null && Model != null && Model.CurrentPreset != null && s < _itemsBounds.Length)
                {
                    var dr = DDR.FindItemFromVisual(_itemsBounds[s.Value].Key);
                    _dropIndex = Model.CurrentPreset.Clips.IndexOf(dr);

                    if (_dropIndex < 0)
                        _dropIndex = null;
                }
            }
        }

        private void dragGrid_DragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;

            // Leaving the overlay hides it and clears all bumpers, so the next drag enter builds
            // fresh bounds.
            ClearBumpers();
        }

        private void dragGrid_Drop(object sender, DragEventArgs e)
        {
            e.Handled = true;

            if (Model == null || Model.MainDDR == null)
                return;

            // The drop is handled by MainDDR, and its resulting effects are reported back to the
            // drag source before the bumpers are cleared.
            e.Effects = Model.MainDDR.Drop(e.Data, e.AllowedEffects);
            ClearBumpers();
        }


        private void dragGrid_MouseDown(object sender, RoutedEventArgs e)
        {
            ClearBumpers();
        }

        internal DragDropEffects CheckDragOver(IDataObject data, DragDropEffects allowedEffects)
        {
            // Clip data returns the offered effects unchanged, so a Ctrl copy or a plain move is
            // kept.
            if (data.GetDataPresent("ZennoNia.IxteZo.Clip"))
                return allowedEffects;
            if (data.GetDataPresent(DataFormats.FileDrop))
                return DragDropEffects.Copy;

            return DragDropEffects.None;
        }

        private ScrollViewer GetScrollviewer(FrameworkElement fe)
        {
            if (fe == null)
                return null;

            // Exact type comparison, so subclasses of ScrollViewer are not matched while searching
            // depth-first.
            if (fe.GetType() == typeof(ScrollViewer))
                return (ScrollViewer)fe;

            ScrollViewer sv = null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++)
            {
                var child = VisualTreeHelper.GetChild(fe, i) as FrameworkElement;

                sv = GetScrollviewer(child);

                if (sv != null)
                    break;
            }

            return sv;
        }

        /// <summary>
        /// Hides the overlay, resets both bumpers on every recorded panel, and drops the bounds so
        /// the next drag enter rebuilds them.
        /// </summary>
        private void ClearBumpers()
        {
            dragGrid.Visibility = System.Windows.Visibility.Collapsed;

            if (_itemsBounds == null)
                return;

            foreach (var pair in _itemsBounds)
                pair.Key.RightBumper = pair.Key.LeftBumber = false;

            _itemsBounds = null;
        }

        #endregion

        public TimeCodeDisplay GetTimeCodeDisplay()
        {
            // Returns null when the model has no playback.
            return (Model != null && Model.HasPlayback) ? TheTimeCodeDisplay : null;
        }

        private void DDRModel_PlayingClipChanging(object sender, EventArgs e)
        {
            // Passing the clip's ClipIn makes the elapsed time zero, so the playing clip's bar is
            // reset to width 0. The list is then scrolled to the playing clip.
            var cur_time = Model != null && Model.PlayingPreset != null && Model.PlayingPreset.PlayingClip != null ? Model.PlayingPreset.PlayingClip.ClipIn : 0;
            UpdateTimeElipseUI(cur_time);
            if (Model != null && Model.PlayingPreset != null)
                ScrollToIndex(Model.PlayingPreset.Clips.IndexOf(Model.PlayingPreset.PlayingClip));
            NotifyPropertyChanged("Thumbnail");
        }

        public void ScrollToIndex(int ind)
        {
            if (_scrollViewer == null)
                _scrollViewer = GetScrollviewer(MyListBox);

            // No scrolling while the mouse is over the list, for negative indices, for an empty
            // list, or without a scroll viewer.
            if (MyListBox.IsMouseOver || ind < 0 || MyListBox.Items.Count == 0 || _scrollViewer == null)
                return;

            var container = MyListBox.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;

            if (container == null)
                return;

            var height = container.ActualHeight;
            var width = (int)container.ActualWidth;
            // Falls back to 133 pixels when the first container has no measured width. If the
            // viewer cannot fit one item, for example 100 / 130 = 0, it returns.
            if (width == 0)
                width = 133;

            if ((int)_scrollViewer.ActualWidth / width < 1)
                return;

            var pan = GetWrapPanel();
            if (pan != null)
                pan.ScrollToItemIndex(ind);
        }

        /// <summary>
        /// HoldOn is raised for the duration of the add, and ClipsAdded lowers it. The current
        /// selection is snapshotted when the event asks for it.
        /// </summary>
        private void DDRModel_ClipsAddStarted(object sender, DDRModel.ClipsAddStartEventArgs e)
        {
            var panel = GetWrapPanel();
            if (panel != null)
                panel.HoldOn = true;

            if (e.CacheSelection)
                _cachedItems = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
        }

        private void DDRModel_ClipsAdded(object sender, DDRModel.ClipsAddedEventArgs e)
        {
            if (Model == null || Model.CurrentPreset == null)
                return;

            var panel = GetWrapPanel();
            // Restores the snapshot: selected clips not in it are deselected, and snapshot clips
            // still missing are added. For example, snapshot {A,B} and current {B,C} give remove
            // C, add A, which leaves {A,B}.
            if (e.RetrieveSelection && _cachedItems != null)
            {
                var items = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
                var cache = _cachedItems.ToList();

                foreach (var item in items)
                {
                    if (cache.Contains(item))
                        cache.Remove(item);
                    else
                        MyListBox.SelectedItems.Remove(item);
                }

                foreach (var item in cache)
                {
                    MyListBox.SelectedItems.Add(item);
                }

                _cachedItems = null;
            }

            if (panel != null)
                panel.HoldOn = false;

            UpdateItemsLayout(true);
            ScrollToSelectedItem();
        }


        private void ClipThumbnailChanged(object sender, DDRModel.ClipThumbnailEventArgs e)
        {
            NotifyPropertyChanged("Thumbnail");

            var panel = DDR.GetRootPanelFromItem(MyListBox, e.Clip);

            if (panel == null)
                return;

            // A thumbnail that is already present is kept when NotReload is set. Otherwise the
            // flag is cleared and the panel is queued for regeneration.
            if (e.NotReload && panel.HasThumbnail)
                return;
            panel.HasThumbnail = false;
            ThumbnailGenerator.Instance.Add(panel, e.Clip, true);
        }

        /// <summary>
        /// Button handlers run the action and then echo a shortcut to the macro. Their backward and
        /// forward versions pass transition = true, while the deck methods pass false.
        /// </summary>
        private void TransportPlay(object sender, EventArgs e)
        {
            TransportPlay();
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_play");
        }

        private void TransportPlay()
        {
            if (Model == null)
                return;

            Model.TransportPlay();

        }

        private void TransportStop(object sender, EventArgs e)
        {
            TransportStop();
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_stop");
        }

        private void TransportBackward(object sender, EventArgs e)
        {
            TransportBackward(true);
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_back");
        }

        private void TransportBackward(bool transition = false)
        {
            Model.DoTransport(-1, false, transition);
        }

        private void TransportForward(object sender, EventArgs e)
        {
            TransportForward(true);
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_forward");
        }

        private void TransportForward(bool transition = false)
        {
            Model.DoTransport(1, false, transition);
        }

        private void InOutButton_Clicked(object sender, RoutedEventArgs e)
        {
            // The IN button marks the in point; any other sender marks the out point.
            Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_mark_" + (sender == IN_Point_button ? "in" : "out"));
        }

        private void OnDDRMenuDelete(object sender, RoutedEventArgs e)
        {
            if (Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips == null || Model.MainDDR == null)
                return;

            // Removes the selected clips through MainDDR, then tells the macro to remove its
            // selected clips as well.
            Model.MainDDR.RemoveItems(MyListBox.SelectedItems.Cast<ClipModel>().ToArray(), true);

            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_remove_currently_selected_clips");
        }

        /// <summary>
        /// Puts the selection on the clipboard, triggers the cache shortcut and copies through
        /// MainDDR. It then records the clips and this control in the static cut fields and marks
        /// their panels IsDragging, which ClearCutItems later undoes.
        /// </summary>
        private void OnDDRMenuCut(object sender, RoutedEventArgs e)
        {
            if (MyListBox.SelectedItems.Count < 1)
                return;

            Clipboard.SetDataObject(CreateObjectData());
            Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_cache_currently_selected_clips");
            OnDDRMenuCopy(sender, e);

            _itemsToCut = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
            _ddrToCut = this;

            foreach (var item in _itemsToCut)
            {
                var panel = GetRootPanelFromItem(item);
                if (panel != null)
                    panel.IsDragging = true;
            }
        }

        private void OnDDRMenuCopy(object sender, RoutedEventArgs e)
        {
            if (Model == null || Model.MainDDR == null)
                return;

            Model.MainDDR.CopyItems();
        }

        private void OnDDRMenuPaste(object sender, RoutedEventArgs e)
        {
            if (Model == null || Model.MainDDR == null)
                return;

            Model.MainDDR.PasteItems(null);
        }

        private void SetDurationHandler(ShortcutEventArgs e)
        {
            bool changed = false;

            // Accepts a double or int value, or a string parsed with invariant culture, so "2.5"
            // means 2.5 in any locale. Other value types leave the duration unset.
            double? duration = null;
            if (e.Value != null)
            {
                if (e.Value.GetType() == typeof(double) || e.Value.GetType() == typeof(int))
                    duration = Convert.ToDouble(e.Value);

                if (e.Value.GetType() == typeof(string))
                    duration = FixedConvert.ToDouble(Convert.ToDouble(e.Value, CultureInfo.InvariantCulture));
            }

            if (duration != null)
            {
                foreach (Models.ClipModel item in MyListBox.SelectedItems)
                {
                    // Only image and animated-image clips take the duration, written to both
                    // Duration and ClipOut; other clip types are left alone.
                    if (item.Type == DirectoryProperties.ShortcutType.Image || item.Type == DirectoryProperties.ShortcutType.AnimatedImage)
                    {
                        item.Duration = duration.Value;
                        item.ClipOut = duration.Value;
                        changed = true;
                    }
                }
            }
            // When any clip changed, the record update timer is reset and the playing preset's
            // playlist is updated. The shortcut is echoed to the macro in every case.
            if (Model != null && changed)
            {
                Model.ResetRecordUpdateTimer();
                Model.UpdatePlaylist(Model.PlayingPreset);
            }

            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_set_duration", e);
        }

        private void ClearCutItems()
        {
            // Also discards any cached selection. Panels are found through this instance's list
            // box.
            _cachedItems = null;
            if (_itemsToCut == null)
                return;

            foreach (var item in _itemsToCut)
            {
                var panel = GetRootPanelFromItem(item);
                if (panel != null)
                    panel.IsDragging = false;
            }

            _itemsToCut = null;
            _ddrToCut = null;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model == null || MyListBox.SelectedItem == null)
                return;

            // Syncs the selection to the model before opening the title editor for the selected
            // clip.
            Model.SyncSelection(this, SelectedItems);
            Model.EditTitle(Model.CurrentPreset, MyListBox.SelectedItem as Components.UI.DDR.Models.ClipModel);
        }

        private void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // With no selection, import is disabled and cancel-transcode is hidden. Otherwise
            // import is enabled when any selected clip should be transcoded, and cancel is shown
            // when any is transcoding.
            if (SelectedItems == null)
            {
                importMenuItem.IsEnabled = false;
                CancelTranscodeMenuItem.Visibility = Visibility.Collapsed;
                return;
            }

            importMenuItem.IsEnabled = SelectedItems.Any(x => x.ShouldTranscode);
            CancelTranscodeMenuItem.Visibility = SelectedItems.Any(x => x.IsTranscoding) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void TranscodeClick(object sender, EventArgs e)
        {
            if (Model == null || SelectedItems == null)
                return;

            // Groups the selection into distinct paths; grouping compares paths with case. Every
            // clip in the preset whose path matches case-insensitively is then queued, including
            // unselected copies of the same file.
            var paths = SelectedItems.GroupBy(x => x.Path).Select(x => x.Key).ToArray();

            for (int i = 0; i < paths.Length; i++)
            {
                var path = paths[i];

                foreach (var dr in Model.CurrentPreset.Clips.Where(x => string.Compare(x.Path, path, true) == 0))
                {
                    Transcoder.Instance.Add(dr);
                }
            }

            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_transcode_selected");
        }

        private void CancelTranscodeClick(object sender, EventArgs e)
        {
            if (Model == null || SelectedItems == null)
                return;

            var paths = SelectedItems.GroupBy(x => x.Path).Select(x => x.Key).ToArray();

            // Cancels transcoding by path for each distinct path in the selection.
            for (int i = 0; i < paths.Length; i++)
            {
                Transcoder.Instance.Cancel(paths[i]);
            }
        }

        #region Audio Level Handlers

        public void MouseDownSpeaker(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Clears _mouseDown, so pressing the speaker icon cannot arm a drag.
            _mouseDown = false;
        }

        public void MouseUpSpeaker(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            _mouseDown = false;

            var r = DDR.FindRootPanel(sender);

            if (r == null)
                return;

            var root = r;

            var playListItem = DDR.FindItemFromVisual(sender);
            // Collapses the selection to the clicked clip unless it is already selected. The audio
            // popup then binds to the clip panel's DataContext and opens at the icon.
            if (!MyListBox.SelectedItems.Contains(playListItem))
            {
                MyListBox.SelectedItems.Clear();
                MyListBox.SelectedItem = playListItem;
            }

            AL_Popup.DataContext = root.DataContext;

            AL_Popup.PlacementTarget = sender as UIElement;
            AL_Popup.IsOpen = true;
            AL_Slider.CaptureMouse();
            AL_Slider.ReleaseMouseCapture();
        }

        public void TitleGearMouseUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            var item = DDR.FindItemFromVisual(sender);

            if (item == null)
                return;

            // Opens the title editor for the clip whose gear was clicked, without changing the
            // selection.
            Model.EditTitle(Model.CurrentPreset, item);
        }

        private void ItemVisual_Initialized(object sender, EventArgs e)
        {
            DDR.ItemVisual_Initialized(Model, sender as ClipPanel, true);
        }

        /// <summary>
        /// Writes the same audio level to every selected clip.
        /// </summary>
        private void AdjustAudioOnSelected(double level)
        {
            foreach (var item in MyListBox.SelectedItems)
            {
                ((ClipModel)item).AudioLevel = level;
            }
        }

        private void AudioLevelSliderFinished(object sender, EventArgs e)
        {
            var slider = sender as RangeAnimator;

            if (slider == null)
                return;
            // The slider works in decibels; the value is converted to a ratio before it is
            // applied.
            double ratio = AudioUtilities.DBToRatio(slider.Value);
            AdjustAudioOnSelected(ratio);
        }

        #endregion

        #region IHasDeck

        /// <summary>
        /// Deck commands step without the transition flag that the on-screen buttons pass.
        /// </summary>
        public void DeckPrevClip()
        {
            TransportBackward(false);
        }

        public void DeckNextClip()
        {
            TransportForward(false);
        }

        public void DeckStop()
        {
            TransportStop();
        }

        public void DeckPlay()
        {
            TransportPlay();
        }

        /// <summary>
        /// Deck range and frame rate are read straight from this control's timecode display.
        /// </summary>
        public double Maximum
        {
            get { return TheTimeCodeDisplay.Maximum; }
        }

        public double Minimum
        {
            get { return TheTimeCodeDisplay.Minimum; }
        }

        public double FrameRate
        {
            get { return TheTimeCodeDisplay.FrameRate; }
        }

        public Brush WarningColor
        {
            // Always returns null.
            get { return null; }
        }

        public TimeCodeDisplay MasterTimeCodeDisplay
        {
            get { return TheTimeCodeDisplay; }
        }

        #region Thumbnail DP

        public ImageSource Thumbnail
        {
            get
            {
                // Returns the playing clip's panel thumbnail, or null when there is no clip or the
                // panel is not realized.
                if (Model != null && Model.CurrentPreset != null && Model.CurrentPreset.Clips.Count > 0 && Model.PlayingClip != null)
                {
                    var r = GetRootPanelFromItem(Model.PlayingClip);
                    if (r != null)
                        return r.Thumbnail;
                }

                return null;
            }
        }

        #endregion

        #region SelectedItem

        public Components.UI.DDR.Models.ClipModel SelectedItem
        {
            get
            {
                // Returns the list box's primary selected item, or null when it is not a
                // ClipModel.
                return MyListBox.SelectedItem as Components.UI.DDR.Models.ClipModel;
            }
        }

        #endregion

        /// <summary>
        /// Wrapper for MultiSelectProperty, read on each left-button press.
        /// </summary>
        public bool MultiSelect
        {
            get { return (bool)GetValue(MultiSelectProperty); }
            set { SetValue(MultiSelectProperty, value); }
        }

        #endregion
    }
}
