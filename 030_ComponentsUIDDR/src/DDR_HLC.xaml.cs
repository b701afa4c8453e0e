/*
 * Shows one playlist deck's clips in a WPF list and turns mouse, drag-and-drop, clipboard and
 * shortcut input into calls on a DDRModel. Setting DDRIndex fetches that model asynchronously
 * (only in the Playlist product) and assigns it to Model. Assigning Model names the presets and
 * registers every shortcut handler under the current ShortcutsPrefix. Most user actions are echoed
 * to the macro layer as prefix-named shortcuts through the shared Shortcuts instance, and incoming
 * shortcuts drive the same methods. Adds and removes set the preset's Loading flag and the items
 * panel's HoldOn, run inside a RootViewModel.ChangeBlock retry loop, then refresh selection,
 * layout and scrolling. Static cut state and the static drop flag are shared by all instances, so
 * a cut or drag started in one deck can be finished by a paste or drop in another.
 */
namespace Components.UI.DDR
{
	using System;
    using System.IO;
    using System.Xml.Linq;
	using System.Linq;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Collections.Specialized;
    using System.Collections.Generic;
	
	using ZennoNia;
	using ZennoNia.NativeInterop;
	
	using Framework.UI;
    using Framework.UI.Services;
	using Framework.UI.NonLinear;
	
	using Components.UI.VideoControls;
    using Components.UI.Switcher;
    using Components.UI.Switcher.Interfaces.Constants;
    using Components.UI.Controls;
    using Components.UI.Styles;
	using Components.UI.DDR.Models;
    using Components.UI.Presets;
    using Components.UI.FileBrowsers;
    using Components.UI.FileBrowsers.FileBrowserHelper;
    using static Components.UI.DDR.DDR;
    using Components.UI.Services.Wrappers;
    using Components.UI.Services.Wrappers.Interfaces;
    using Components.UI.Shortcuts;
    using Components.UI.Styling.Windows;
    using Components.UI.DDR.Interfaces;
    using Components.UI.Services.Interfaces;
    using Components.UI.Services.Interfaces.Constants;
    using Components.UI.Services.Interfaces.Abstractions;
    using Components.UI.Config;
    using FrameWork.Versions.Base.CLR;

    /// <summary>
    /// Interaction logic for DDR_HLC.xaml
    /// </summary>
    public partial class DDR_HLC : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, IHasDeck, IDDRSwitchedOnOffMain
    {
        #region Dependency Properties

        /// <summary>
        /// Lead time, in the units of ProjectTime, before the end of the playing preset at which
        /// NearEndOfPlaylist is raised. With the default 1.0 and a ProjectDuration of 30, the event
        /// fires once ProjectTime reaches 29.
        /// </summary>
        public static readonly DependencyProperty TransitionSpeedProperty = DependencyProperty.Register(
            "TransitionSpeed", typeof(double), typeof(DDR_HLC), new PropertyMetadata(1.0));
        /// <summary>
        /// Bound two-way in the constructor to PlayingPreset.CurrentTime on the DataContext. Its
        /// change callback drives both the progress bar of the playing clip and the near-end
        /// detection.
        /// </summary>
        public static readonly DependencyProperty ClipCurrentTimeProperty = DependencyProperty.Register(
            "ClipCurrentTime", typeof(double), typeof(DDR_HLC), new PropertyMetadata(DP_ClipCurrentTimeChanged));
        #endregion

        #region Members

        private int _ddrIndex;
        /// <summary>
        /// Cached "Elapsed_Time_bkg" element of the playing clip's panel, whose ActualWidth scales
        /// the progress bar. _bgPanelClip records which panel it came from so the lookup is redone
        /// when the playing panel changes.
        /// </summary>
        private FrameworkElement _bgPanel;
        private ClipPanel _bgPanelClip;
        /// <summary>
        /// Content types set before a model exists are kept here and applied when Model is
        /// assigned.
        /// </summary>
        private string _contentTypes;
        private string _shortcutsPrefix;
        /// <summary>
        /// A clip that was already selected when pressed with no modifier. Mouse-up then collapses
        /// the selection to just this clip, so pressing inside an existing multi-selection keeps it
        /// intact long enough for a drag to start.
        /// </summary>
        private ClipModel _selectingItemOnMouseUp;
        /// <summary>
        /// Anchor index into the current preset's Clips for shift-click range selection. Every
        /// non-shift click resets it to the clicked index, and MyListBox_SelectionChanged sets it
        /// to null.
        /// </summary>
        private int? _shiftSelectionStartIndex;
        /// <summary>
        /// One-shot suppression flag. The next SendSelectionToMacro call clears it and returns
        /// without sending anything.
        /// </summary>
        private bool _sendSelectionToMacroDisabled;
        private IEnumerable<ClipModel> _selectedItems;
        private bool _mouseDown;
        private Point _mouseDownPos;
        /// <summary>
        /// Panels of the clips being dragged, marked IsDragging for the duration of the drag. An
        /// entry is null when that clip's container was not realized.
        /// </summary>
        private ClipPanel[] _draggingItems;
        /// <summary>
        /// Insert position in the current preset's Clips computed by Canvas_DragOver. Drop passes
        /// it to AddFiles; null leaves the position to Model.AddFile.
        /// </summary>
        internal int? _dropIndex;
        /// <summary>
        /// Snapshot of the visible item panels and their bounds relative to MyListBox. It is built
        /// on drag enter and after each auto-scroll, and dropped by ClearBumpers.
        /// </summary>
        private KeyValuePair<ClipPanel, Rect>[] _itemsBounds;
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Throttles drag auto-scrolling to at most one step every 50 ms.
        /// </summary>
        private DateTime _lastAutoScrollTime;
        /// <summary>
        /// Set by Drop on whichever instance receives the drop. The instance that started the drag
        /// reads it after DoDragDrop returns to learn whether the drop landed on a deck.
        /// </summary>
        private static bool _dropOnDDR;

        /// <summary>
        /// Boxed int that serves as both a counter and the lock target. It counts clips added
        /// through the ClipDataObject path whose next thumbnail change should first borrow an
        /// existing thumbnail.
        /// </summary>
        object _lookForSimilarThumbnailReferenceCount = 0;
		ThumbnailGenerator _thg = ThumbnailGenerator.Instance;
        /// <summary>
        /// Clip snapshot used by the "_remove_currently_cached_clips" shortcut and by
        /// DDRModel_ClipsAdded to restore the selection. ClearCutItems resets it.
        /// </summary>
        ClipModel[] _cachedItems;
        /// <summary>
        /// Static cut state, so a paste in any deck can find the clips cut in the source deck and
        /// the instance that cut them.
        /// </summary>
        static ClipModel[] _itemsToCut;
        static DDR_HLC _ddrToCut;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised from DP_ClipCurrentTimeChanged when an auto-play preset nears its end.
        /// Model.IsAutoPlaying latches it to one raise until DDRSwitchedOffMain clears the flag.
        /// </summary>
        public event EventHandler NearEndOfPlaylist;

        #endregion


        #region Constructor
        public DDR_HLC()
        {
            InitializeComponent();
            // The binding has no Source, so it resolves against DataContext and only starts
            // delivering values once a DDRModel has been assigned.
            SetBinding(ClipCurrentTimeProperty, new Binding { Path = new PropertyPath("PlayingPreset.CurrentTime"), Mode = BindingMode.TwoWay });
        }
        #endregion

        #region Properties
        


        public DDRModel Model
        {
            // DataContext is the backing store, so any code that replaces DataContext with
            // something other than a DDRModel makes Model return null.
            get { return DataContext as DDRModel; }
            set
            {
                DataContext = value;
                if (value != null)
                {
                    // The prefix is read inside AttachHandlersToShortcuts at call time, so
                    // ShortcutsPrefix must already hold its final value when Model is assigned.
                    UpdatePresets();
                    AttachHandlersToShortcuts();

                    // Applies content types that were set before the model arrived. Stream decks
                    // get HasPlayback false.
                    if (_contentTypes != null)
                    {
                        Model.UpdateContentTypes(_contentTypes);
                        Model.HasPlayback = (Model.ContentTypes != DirectoryProperties.ShortcutType.Stream);
                    }
                }
            }
        }

        /// <summary>
        /// Fills in missing preset names with their 1-based position, offset by startIndex. For
        /// example, three unnamed items with startIndex 2 become "3", "4" and "5". When the loop
        /// meets the model's first preset and no preset is enabled, it sets Enabled on
        /// Model.Presets[i].
        /// </summary>
        private void UpdatePresets(IList<PresetModel> items = null, int startIndex = 0)
        {
            if (Model == null)
                return;

            if (items == null)
                items = Model.Presets;

            for (int i = 0; i < items.Count; ++i)
            {
                int index = i + startIndex;
                PresetModel preset = items[i];
                if (preset == Model.Presets[0])
                {
                    if (!(Model.Presets.Any(x => x.Enabled)))
                        Model.Presets[i].Enabled = true;
                }

                if (string.IsNullOrEmpty(preset.Name))
                    preset.Name = (index + 1).ToString();
            }
        }

        /// <summary>
        /// In design mode or any non-Playlist product, the setter returns without storing the index
        /// or loading a model.
        /// </summary>
        public int DDRIndex
        {
            get { return _ddrIndex; }
            set
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                //While we aren't running production as a PLAYLIST Product, do not create
                //the DDR viewmodel.
                ProductType currentProduct = FrameWork.Versions.CLR.Access.ProductType();
                if (currentProduct != ProductType.Playlist)
                    return;

                _ddrIndex = value;
                // The model arrives through a callback, so every UI change inside it is marshalled
                // with InvokeIfNecessary.
                AllDDRsModel.GetModelAsync(
                    value, 1, true,
                    ddrModel =>
                    {
                        // The switched-off request is acted on only while this deck's model is on
                        // output, matching the early return in DDRSwitchedOffMain.
                        ddrModel.DDRSwitchedOffMainRequested += (s, e) =>
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                if (ddrModel.IsCurrentlyOnOutput)
                                    DDRSwitchedOffMain();
                            });
                        };

                        //Not all the UI has an opportunity to initialize until after this get has returned. So, invoke on the
                        //UI thread to get then all initialized.
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            ddrModel.UpdateContentTypes(ContentTypes);
                            ddrModel.HasPlayback = (ddrModel.ContentTypes != DirectoryProperties.ShortcutType.Stream);

                            // Assigning Model here runs UpdatePresets and
                            // AttachHandlersToShortcuts before the name, index and prefix below
                            // are copied onto the model.
                            Model = ddrModel;
                            Model.Name = Tag as string;
                            Model.DDRIndex = value;
                            if (!String.IsNullOrEmpty(ShortcutsPrefix))
                                Model.ShortcutPrefix = ShortcutsPrefix;

                            // Uses a session attribute keyed by the model's prefix. On the first
                            // load of a deck in a session, auto-play is switched on for every
                            // preset, and the marker is written so later loads keep the user's
                            // settings.
                            if (string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("has_loaded_ddr_" + ddrModel.ShortcutPrefix)))
                            {
                                foreach (var preset in ddrModel.Presets)
                                    preset.AutoPlayEnabled = true;
                                SessionHandler.GetSessionHandler().SetAttribute("has_loaded_ddr_" + ddrModel.ShortcutPrefix, true.ToString(), false);
                            }
                            // These subscriptions are added each time a model is delivered to this
                            // setter.
                            Model.ThumbnailChanged += ClipThumbnailChanged;
                            Model.PlayingClipChanging += DDRModel_PlayingClipChanging;
                            Model.ClipsAddStarted += DDRModel_ClipsAddStarted;
                            Model.ClipsAdded += DDRModel_ClipsAdded;
                            ddrModel.UpdatePlaylist(ddrModel.PlayingPreset);
                            DataContext = ddrModel;
                        });
                    }
                );
            }
        }

        /// <summary>
        /// The value is stored even without a model so that the Model setter can apply it later.
        /// Otherwise it updates the model at once and recomputes HasPlayback.
        /// </summary>
        public string ContentTypes
        {
            get { return _contentTypes; }
            set
            {
                _contentTypes = value;
                if (Model != null)
                {
                    Model.UpdateContentTypes(value);
                    Model.HasPlayback = (Model.ContentTypes != DirectoryProperties.ShortcutType.Stream);
                }
            }
        }

        /// <summary>
        /// Ignored in design mode. This setter does not re-register shortcut handlers, which keep
        /// the prefix they were attached with.
        /// </summary>
        public string ShortcutsPrefix
        {
            get { return _shortcutsPrefix; }
            set
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;
                if (_shortcutsPrefix != value)
                {
                    _shortcutsPrefix = value;
                    if (Model != null)
                        Model.ShortcutPrefix = value;
                    NotifyPropertyChanged("ShortcutsPrefix");
                }
            }
        }
        public double TransitionSpeed
        {
            get { return (double)GetValue(TransitionSpeedProperty); }
            set { SetValue(TransitionSpeedProperty, value); }
        }
        /// <summary>
        /// Set by LayoutRoot_MouseRightButtonDown to the clip under the pointer, or null when the
        /// click was not on a clip.
        /// </summary>
        public ClipModel PlaylistItemRightClicked { get; set; }
        /// <summary>
        /// Compared by reference. MyListBox_SelectionChanged assigns a fresh lazy Cast over
        /// MyListBox.SelectedItems every time, so each selection change raises the notification.
        /// </summary>
        public IEnumerable<ClipModel> SelectedItems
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

        /// <summary>
        /// Explicit interface member that forwards to the element's own Tag.
        /// </summary>
        object IDDRSwitchedOnOffMain.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }
        #endregion

        #region Methods
        #region Private
        #region Transport
        public bool HasPlayback
        {
            get { return Model != null && Model.HasPlayback; }
        }

        /// <summary>
        /// Acts as a pause and return-to-start toggle. A clip that is not paused is paused. For a
        /// paused clip in the current preset, the first press goes to clip 0 unless single-clip
        /// mode is on or clip 0 is already the playing clip, and in those cases it seeks to the
        /// clip's ClipIn. Paused on clip 3 of 5 with index 0 not selected, a press only selects
        /// index 0; with index 0 already selected, it plays clip 0. When the paused playing preset
        /// is not the current one, it switches to the current preset and cues its selected clip.
        /// </summary>
        private void TransportStop()
        {
            if (Model == null)
                return;

            if (Model.PlayingPreset != null && Model.PlayingPreset.PlayingClip != null && Model.PlayingPreset.PlayingClip.IsPaused)
            {
                if (Model.CurrentPreset == Model.PlayingPreset)
                {
                    if (Model.PlayingPreset.SingleClipEnabled == false && Model.PlayingPreset.Clips[0] != Model.PlayingPreset.PlayingClip)
                    {
                        if (Model.PlayingPreset.SelectedClipIndex == 0)
                        {
                            Model.Play(Model.PlayingPreset.SelectedClip);
                        }
                        else
                        {
                            Model.PlayingPreset.SelectedClipIndex = 0;
                        }
                    }
                    else
                    {
                        UpdateTime(Model.PlayingPreset.PlayingClip.ClipIn);
                    }
                }
                else
                {
                    Model.PlayingPreset = Model.CurrentPreset;
                    if (Model.PlayingPreset != null)
                        Model.Play(Model.PlayingPreset.SelectedClip, true);
                }
            }
            else
            {
                Model.Pause();
            }
        }
        private void UpdateTime(double time)
        {
            Model.Seek(Model.PlayingPreset, time);
        }
        /// <summary>
        /// Returns null for a null clip. Otherwise the result depends on the list having generated
        /// a container for the clip, which typically fails for items that are not realized.
        /// </summary>
        internal ClipPanel GetRootPanelFromItem(ClipModel clip)
        {
            if (clip == null)
                return null;
            DependencyObject container = MyListBox.ItemContainerGenerator.ContainerFromItem(clip);
            return ControlsHelper.FindChild<ClipPanel>(container, "LayoutRoot");
        }

        /// <summary>
        /// Progress width is the background width times the elapsed fraction, clamped at zero. With
        /// width 120, ClipIn 2, time 7 and CalculatedDuration 10, the width is 120 × 5/10 = 60. A
        /// non-positive duration gives 0 rather than a division.
        /// </summary>
        private void UpdateTimeElipseUI(double time)
        {
            if (Model == null || Model.CurrentPreset != Model.PlayingPreset || Model.PlayingClip == null)
                return;

            ClipPanel root = GetRootPanelFromItem(Model.PlayingClip);
            if (root == null)
                return;
            // Looks up the background element again only when the playing clip's panel has changed
            // since the last call.
            if (_bgPanel == null || root != _bgPanelClip)
            {
                _bgPanel = root.FindName("Elapsed_Time_bkg") as FrameworkElement;
                _bgPanelClip = root;
            }

            if (_bgPanel == null)
                return;
            Model.PlayingClip.ProgressWidth = Model.PlayingClip.CalculatedDuration <= 0
                ? 0
                : _bgPanel.ActualWidth * (Math.Max(0d, time - Model.PlayingClip.ClipIn) / Model.PlayingClip.CalculatedDuration);
        }

        #endregion

        /// <summary>
        /// Accepts the sender itself or its nearest ClipPanel ancestor named "LayoutRoot". It
        /// returns that panel only when the panel is the template root of a ContentPresenter
        /// holding a ClipModel; any other case gives null.
        /// </summary>
        ClipPanel FindRootPanel(object sender)
        {
            if (!(sender is DependencyObject))
                return null;

            ClipPanel root = (sender is ClipPanel && (sender as ClipPanel).Name == "LayoutRoot") ? sender as ClipPanel : ControlsHelper.FindSpecificParent<ClipPanel>(
                (sender as DependencyObject),
                p => p.Name == "LayoutRoot");
            if (root == null)
                return null;
            if (!(root.TemplatedParent is ContentPresenter))
                return null;
            if (!((root.TemplatedParent as ContentPresenter).Content is ClipModel))
                return null;
            return root;
        }

        /// <summary>
        /// Maps any visual inside an item template back to the ClipModel it displays, or null.
        /// </summary>
        internal ClipModel FindItemFromVisual(object sender)
        {
            ClipPanel root = FindRootPanel(sender);
            if (root == null)
                return null;
            var content = root.TemplatedParent as ContentPresenter;
            return content != null ? content.Content as ClipModel : null;
        }

        /// <summary>
        /// Queues thumbnail generation when an item panel is initialised, but only for clips that
        /// point to an existing file and have no thumbnail already.
        /// </summary>
        private void ItemVisual_Initialized(object sender, EventArgs e)
        {
            ClipPanel root = sender as ClipPanel;
            if (root == null)
                return;
            ClipModel model = FindItemFromVisual(sender);
            if (model == null)
                return;
            // If the model has a thumbnail already, use that instead. Some models do not have a thumbnail, but they should get one anyway.
            if (root.HasThumbnail || model.IgnoreThumbnailOnLoad || string.IsNullOrEmpty(model.Path) || !model.FileExists)
                return;
            _thg.Add(root, model, true);
        }

        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }

        #region Move row end

        /// <summary>
        /// A double-click previews a bound transition or plays the clip; a single click updates
        /// selection state and prepares a possible drag.
        /// </summary>
        private void LayoutRoot_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClipPanel root = FindRootPanel(sender);
            ClipModel model = FindItemFromVisual(sender);
            if (model != null)
            {
                if (e.ClickCount > 1)
                {
                    if (Model != null && Model.SupportsTransiton && model.IsBoundTransition)
                    {
                        Model.PreviewTransition(model);
                    }
                    else if (Model != null && model.IsValid)
                    {
                        if (Model.PreviewingTransition)
                            Model.EndPreviewTransition();
                        bool skipping = false;
                        // When transitions are supported and another clip in this preset is
                        // playing, a target on the far side of an adjacent transition is reached
                        // with Skip so the transition plays. Example: playing clip at list index 4
                        // with DisplayIndex 2, Clips[5] is a transition, and the user
                        // double-clicks DisplayIndex 5, which gives Skip(3).
                        if (Model.SupportsTransiton && Model.PlayingPreset == Model.CurrentPreset && Model.IsPlaying && Model.PlayingClip != model)
                        {
                            int index = Model.PlayingPreset.Clips.IndexOf(Model.PlayingClip);
                            if ((model.DisplayIndex > Model.PlayingClip.DisplayIndex
                                && Model.PlayingPreset.Clips.Count > index + 1 && Model.PlayingPreset.Clips[index + 1].IsTransition)
                                || (model.DisplayIndex < Model.PlayingClip.DisplayIndex
                                && index > 0 && Model.PlayingPreset.Clips[index - 1].IsTransition))
                            {
                                Model.Skip(model.DisplayIndex - Model.PlayingClip.DisplayIndex);
                                skipping = true;
                            }
                        }
                        if (!skipping)
                        {
                            // Double-clicking the clip that is already playing restarts it from
                            // the beginning. Any other clip first makes the current preset the
                            // playing one.
                            if (Model.PlayingClip != null && Model.PlayingClip == model)
                                Model.Seek(Model.PlayingPreset, 0);
                            else
                                Model.PlayingPreset = Model.CurrentPreset;
                            Model.Play(model, false);
                        }
                        // Echoes the double-click as "_play_file" with the path and the clip's
                        // position among clips sharing that path, compared case-insensitively. For
                        // three clips with the same file where the second is clicked, index is 1,
                        // so the "_play_file" handler can pick the same duplicate.
                        if (!String.IsNullOrEmpty(model.Path) && model.FileExists)
                        {
                            var args = new ShortcutEventArgs { ShortcutName = ShortcutsPrefix + "_play_file" };
                            args.SetValue("path", model.Path);
                            string path = model.Path.ToLower();
                            args.SetValue("index", Model.CurrentPreset.Clips.Where(x => ((x.Path ?? "").ToLower() == path)).ToList().IndexOf(model));
                            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_play_file", args);
                        }

                    }

                    // A double-click never falls through to the selection or drag setup below.
                    return;
                }

                // A plain press on an already-selected clip only records it.
                // LayoutRoot_MouseLeftButtonUp narrows the selection, so a multi-selection stays
                // intact if a drag starts instead.
                if ((Keyboard.Modifiers == ModifierKeys.None))
                {
                    if (MyListBox.SelectedItems.Contains(model))
                        _selectingItemOnMouseUp = model;
                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // The anchor is the saved index or the current SelectedClipIndex clamped to 0,
                    // and the range is swapped into ascending order. Example: anchor 5, click on
                    // 2, so SelectedIndex becomes 2 and clips 2 through 5 are added.
                    int startShiftIndex = _shiftSelectionStartIndex.HasValue ? _shiftSelectionStartIndex.Value : Math.Max(0, Model.CurrentPreset.SelectedClipIndex);
                    _shiftSelectionStartIndex = startShiftIndex;
                    int currentIndex = Model.CurrentPreset.Clips.IndexOf(model);
                    int endIndex = currentIndex;
                    if(startShiftIndex > currentIndex)
                    {
                        currentIndex = startShiftIndex;
                        startShiftIndex = endIndex;
                    }
                    // Setting SelectedIndex and adding items raises SelectionChanged, which clears
                    // the anchor. It is saved here and restored afterwards so that the next
                    // shift-click extends from the same point.
                    int? selectionStartIndex = _shiftSelectionStartIndex;
                    
                    MyListBox.SelectedIndex = endIndex;
                    for (int i = startShiftIndex; i <= currentIndex; i++)
                        MyListBox.SelectedItems.Add(Model.CurrentPreset.Clips[i]);
                    _shiftSelectionStartIndex = selectionStartIndex;

                }

                // Every click without Shift makes the clicked clip the anchor for a later
                // shift-click.
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                    _shiftSelectionStartIndex = Model.CurrentPreset.Clips.IndexOf(model);
            }
            //Mouse properties

            _mouseDown = true;
            // The press position is kept so that MyListBox_MouseMove starts a drag only after a
            // 10-pixel move.
            _mouseDownPos = e.GetPosition(MyListBox);
            // Keyboard focus moves to the clicked item's container. ScrollToSelectedItem prefers
            // the focused selected item when it chooses where to scroll.
            if ((MyListBox.ItemContainerGenerator.ContainerFromItem(model) as ListViewItem) != null)
            FocusManager.SetFocusedElement(MyListBox, MyListBox.ItemContainerGenerator.ContainerFromItem(model) as ListViewItem);
        }

        private void LayoutRoot_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            PlaylistItemRightClicked = FindItemFromVisual(sender);
        }

        /// <summary>
        /// A release over the Add button of a bound transition's preset opens the transition file
        /// browser. The event is marked handled so that the press is not processed further as a
        /// click on that item.
        /// </summary>
        private void LayoutRoot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClipPanel root = FindRootPanel(sender);
            ClipModel model = FindItemFromVisual(sender);
            if (root != null && model != null && model.IsBoundTransition)
            {
                var preset = ControlsHelper.FindChild<Onyx_TransitionPreset>(root, "ThePresetItself");
                if (preset != null && preset.IsMouseOver)
                {
                    var button = ControlsHelper.FindChild<OnyxToggleButton>(preset, "Add_Button");
                    if (button != null && button.IsMouseOver)
                    {
                        e.Handled = true;
                        OpenTransitionFilebrowser(preset);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the deferred selection recorded on mouse-down, ends the press and reports the
        /// resulting selection to the macro layer.
        /// </summary>
        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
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
        /// Reports the selection as the clips' indices in the current preset, each followed by "|".
        /// Clips at 0 and 3 give "0|3|". The macro receives "-2" for an empty selection, while the
        /// stored state is the raw string, which is empty in that case. Nothing is sent when there
        /// is no model, no current preset or no clips, and that path also clears the one-shot flag.
        /// </summary>
        private void SendSelectionToMacro()
        {
            if (_sendSelectionToMacroDisabled || Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips.Count() == 0)
            {
                _sendSelectionToMacroDisabled = false;
                return;
            }
            IEnumerable<ClipModel> selectedClips = SelectedItems;
            string selection = (selectedClips == null || selectedClips.Count() < 1)
                                   ? string.Empty
                                   : SelectedItems.Select(x => Model.CurrentPreset.Clips.IndexOf(x)).Aggregate("", (ret, x) => ret += x + "|");
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_clips", string.IsNullOrEmpty(selection) ? "-2" : selection);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_select_clips", selection);
        }
        #endregion

        /// <summary>
        /// Starts a drag once the button is still down and the pointer has moved at least 10 pixels
        /// on either axis from the press.
        /// </summary>
        private void MyListBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_mouseDown)
                return;
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                _mouseDown = false;
                return;
            }
            Point pos = e.GetPosition(MyListBox);
            if ((Math.Abs(_mouseDownPos.X - pos.X) < 10) && (Math.Abs(_mouseDownPos.Y - pos.Y) < 10))
                return;


            // Marks the panel of each selected clip as dragging, keeping the array aligned with
            // SelectedItems even where a panel is missing.
            _draggingItems = new ClipPanel[MyListBox.SelectedItems.Count];
            int i = -1;
            foreach (var item in MyListBox.SelectedItems)
            {
                ++i;
                var panel = GetRootPanelFromItem(item as ClipModel);
                if (panel != null)
                    panel.IsDragging = true;
                _draggingItems[i] = panel;
            }
            _dropIndex = null;
            // Holding Ctrl offers only Copy, otherwise only Move. Drop relies on this single
            // offered effect to tell a move from a copy.
            bool copy = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control);

            // Before dragging, the selection is reported, a "_copy_selected" message with Value 1
            // is sent to the macro, and the selection is cached through the
            // "_cache_currently_selected_clips" shortcut so that it can be removed after a move.
            SendSelectionToMacro();
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = ShortcutsPrefix + "_copy_selected";
            args.Value = 1;
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);

            Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_cache_currently_selected_clips");
            _dropOnDDR = false;
            // DoDragDrop blocks until the drop completes. _dropOnDDR is reset first so that only a
            // drop on a deck during this drag sets it.
            var m = DragDrop.DoDragDrop(this, CreateObjectData(true),
            copy ? DragDropEffects.Copy : DragDropEffects.Move);
            _selectingItemOnMouseUp = null;
            _mouseDown = false;
            // A Move that landed on another deck returns Move, so the cached originals are removed
            // here. A move within the same deck is handled in Drop, which removes them itself and
            // returns Copy, so this branch skips a second removal and only clears the dragging
            // marks.
            if (_dropOnDDR && m == DragDropEffects.Move)
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_remove_currently_cached_clips",
                                                                                 new ShortcutEventArgs { ShortcutName = ShortcutsPrefix + "_remove_currently_cached_clips" },
                                                                                 ShortcutProcessing.Normal, true);
            }
            else
            {
                if (_draggingItems != null)
                {
                    foreach (var p in _draggingItems) if (p != null)
                            p.IsDragging = false;
                    _draggingItems = null;
                }
            }
        }

        /// <summary>
        /// Sorts the selection by DisplayIndex, putting a bound transition just after a clip
        /// sharing its display index. For example, a clip and a transition both at 3 sort as 3.0
        /// then 3.1.
        /// </summary>
        private DataObject CreateObjectData(bool automation = false)
        {
            return CreateObjectData((MyListBox.SelectedItems.Cast<ClipModel>()).OrderBy(x => x.DisplayIndex + (x.IsBoundTransition ? 0.1 : 0)), automation);
        }

        /// <summary>
        /// Packs the clips in the custom clip format, adds a file-drop list of every non-empty path
        /// so file-based targets can accept them, and stores the source DDRIndex that Drop compares
        /// against its own.
        /// </summary>
        private DataObject CreateObjectData(IEnumerable<ClipModel> clips, bool automation = false)
        {
            var obj = new DataObject();

            obj.SetData("ZennoNia.IxteZo.Clip",
                        clips.Select(clip => new ClipDataObject(clip, automation)).ToArray());

            string[] filePaths = clips.Where(clip => !string.IsNullOrEmpty(clip.Path)).Select(clip => clip.Path).ToArray();

            if (filePaths.Length > 0)
            {
                var list = new StringCollection();
                list.AddRange(filePaths);
                obj.SetFileDropList(list);
            }

            obj.SetData("DDRIndex", DDRIndex);
            return obj;
        }

        /// <summary>
        /// Clipboard payload for the "_copy_preset" and "_paste_preset" shortcuts, tagged with this
        /// deck's index.
        /// </summary>
        private DataObject CreatePresetObjectData(PresetModel preset)
        {
            var obj = new DataObject();

            obj.SetData("ZennoNia.IxteZo.Preset",
                        new PresetDataObject(preset));

            obj.SetData("DDRIndex", DDRIndex);
            return obj;
        }

        /// <summary>
        /// Shows the drop overlay grid. The item bounds snapshot is built only once per drag and is
        /// rebuilt later only by auto-scroll.
        /// </summary>
        private void MyListBox_DragEnter(object sender, DragEventArgs e)
        {
            dragGrid.Visibility = Visibility.Visible;
            if (_itemsBounds != null)
                return;

            CreateItemsBounds();
        }

        /// <summary>
        /// Probes the points (10, 0) through (10, 40) to find the first visible item. It then
        /// collects panel bounds from that item's index onwards, skipping unrealized containers,
        /// and stops after the first item whose top lies below the list. With nothing hit, the
        /// snapshot is left unchanged.
        /// </summary>
        private void CreateItemsBounds()
        {
            HitTestResult hit = null;
            for (int i = 0; i < 5; ++i)
            {
                if ((hit = VisualTreeHelper.HitTest(MyListBox, new Point(10, 10 * i))) != null)
                    break;
            }
            if (hit == null)
                return;

            ListViewItem itemAtPos = GetListViewItemFromEvent(null, hit.VisualHit);
            int startIndex = 0;
            if (itemAtPos != null)
            {
                var m = itemAtPos.Content as ClipModel;
                if (m != null)
                    startIndex = Model.CurrentPreset.Clips.IndexOf(m);
            }

            var itemsBounds = new List<KeyValuePair<ClipPanel, Rect>>();

            for (int i = startIndex; i < Model.CurrentPreset.Clips.Count; ++i)
            {
                ClipModel model = Model.CurrentPreset.Clips[i];
                ListViewItem container = MyListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                if (container == null)
                    continue;

                Rect rect = container.TransformToAncestor(MyListBox).TransformBounds(new Rect(0, 0, container.ActualWidth, container.ActualHeight));
                ClipPanel root = ControlsHelper.FindChild<ClipPanel>(container, "LayoutRoot");

                if (root != null)
                    itemsBounds.Add(new KeyValuePair<ClipPanel, Rect>(root, rect));

                if (rect.Top > MyListBox.ActualHeight)
                    break;
            }

            _itemsBounds = itemsBounds.ToArray();
        }

        /// <summary>
        /// Walks up the visual tree from the source to the nearest ListViewItem, stopping at
        /// MyListBox. The sender is not used.
        /// </summary>
        private ListViewItem GetListViewItemFromEvent(object sender, object originalSource)
        {
            DependencyObject itemDO = originalSource as DependencyObject;
            if (itemDO != null)
            {
                DependencyObject ic = itemDO;
                while ((ic != null) && (ic != MyListBox))
                {
                    if (ic is ListViewItem)
                    {
                        return ic as ListViewItem;
                    }
                    else
                        ic = VisualTreeHelper.GetParent(ic);
                }
            }
            return null;
        }

        /// <summary>
        /// Clicking the list gives it keyboard focus.
        /// </summary>
        private void MyListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(sender is ListView)
                (sender as ListView).Focus();
        }
		
		/// <summary>
		/// A double-click on empty list area, meaning the ScrollViewer or nothing under the
		/// pointer, calls AddClicked. Double-clicks on items are left to
		/// LayoutRoot_PreviewMouseLeftButtonDown.
		/// </summary>
		private void MyListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
            var item = e.MouseDevice.DirectlyOver as IInputElement;
            if (item != null && !(item is ScrollViewer))
                return;
			AddClicked(MyListBox, null);
		}

        /// <summary>
        /// Thin wrappers over Model.AddFile that return null instead of throwing when the model or
        /// current preset is missing.
        /// </summary>
        public ClipModel AddFile(PresetModel preset, string path, int? index)
        {
            if (Model == null)
                return null;
            return Model.AddFile(preset, path, index, true);
        }

        public ClipModel AddFile(string path, int? index)
        {
            if (Model == null || Model.CurrentPreset == null)
                return null;
            return AddFile(Model.CurrentPreset, path, index);
        }

        /// <summary>
        /// Inserts clips carried in the custom clip format, as from a drop or paste. It returns an
        /// empty array when there is no model, no current preset, no clips, or an add is already in
        /// progress, since Loading serves as the re-entry guard.
        /// </summary>
        public ClipModel[] AddFiles(int? index, bool spoofShortcut, bool fromMove, params ClipDataObject[] clips)
        {
            if (Model == null || Model.CurrentPreset == null  || clips == null)  
                return new ClipModel[0];
            if (Model.CurrentPreset.Loading)
                return new ClipModel[0];
            Model.CurrentPreset.Loading = true;
            DDRItemsPanel itemsPanel = GetWrapPanel();
            if (itemsPanel != null)
                itemsPanel.HoldOn = true;
            var rval = new List<ClipModel>();
            // The whole block, including adding the clips, reruns while ChangedAndSync reports
            // that the change block did not complete.
            using (RootViewModel.ChangeBlock cblock = new RootViewModel.ChangeBlock(Model.AllDDRs))
            {
                do
                {
                    foreach (var clip in clips)
                    {
                        // Each clip raises the counter that ClipThumbnailChanged consumes to
                        // borrow an existing thumbnail for a clip that has just been added.
                        lock (_lookForSimilarThumbnailReferenceCount)
                            _lookForSimilarThumbnailReferenceCount = (int)_lookForSimilarThumbnailReferenceCount + 1;
                        var model = AddFile(clip.Path, index);
                        if (model != null)
                        {
                            // Only a move keeps the source Id, which lets Drop find the copy of
                            // the playing clip by Id. Drop clears the Ids first for copies.
                            if (fromMove)
                            {
                                if (clip.Id.HasValue)
                                    model.Id = clip.Id.Value;
                            }
                            clip.SetToClip(model);
                            rval.Add(model);
                            // Consecutive clips get consecutive positions. Index 4 with three
                            // clips inserts at 4, 5 and 6.
                            if (index.HasValue)
                                index = index + 1;
                        }
                    }
                    if (spoofShortcut)
                        SendAddClipsToMacro(clips.Select(x => x.Path).ToArray());
                    // Suppresses the selection report that MultipleClipsAddDone would otherwise
                    // send right after the add.
                    _sendSelectionToMacroDisabled = true;
                    Model.CurrentPreset.Loading = false;
                    Model.UpdatePlaylist(Model.CurrentPreset);
                    MultipleClipsAddDone(rval, false);
                }
                while (!Model.AllDDRs.Owner.ChangedAndSync(cblock));
            }

            return rval.ToArray();
        }

        /// <summary>
        /// Copies the StringCollection into an array and defers to the string[] overload.
        /// </summary>
        public ClipModel[] AddFiles(int? index, bool spoofShortcut, bool autoClipForTransitions, StringCollection collection, Action loaded = null)
        {
            var paths = new string[collection.Count];
            collection.CopyTo(paths, 0);
            return AddFiles(index, spoofShortcut, autoClipForTransitions, paths, loaded);
        }

        /// <summary>
        /// Adds files by path and returns the new clips at once, while clip information loads
        /// asynchronously. Loading stays true until the LoadClipsInfo callback runs, and that
        /// callback applies selection and layout and invokes loaded. Files added to a preset that
        /// is already loading are rejected with an empty array.
        /// </summary>
        public ClipModel[] AddFiles(int? index, bool spoofShortcut, bool autoClipForTransitions, string[] files, Action loaded = null)
        {
            if (Model == null || Model.CurrentPreset == null || files == null || files.Length < 1)
                return new ClipModel[0];
            if (Model.CurrentPreset.Loading)
                return new ClipModel[0];
            Model.CurrentPreset.Loading = true;
            DDRItemsPanel itemsPanel = GetWrapPanel();
            if (itemsPanel != null)
                itemsPanel.HoldOn = true;
            var rval = new List<ClipModel>();
            using (RootViewModel.ChangeBlock cblock = new RootViewModel.ChangeBlock(Model.AllDDRs))
            {
                do
                {
                    foreach (var path in files)
                    {
                        var model = AddFile(path, index);
                        if (model != null)
                        {
                            rval.Add(model);
                            // JustAdded marks each new clip before its information has loaded.
                            model.JustAdded = true;

                            if (index.HasValue)
                                index = index + 1;
                        }
                    }
                }
                while (!Model.AllDDRs.Owner.ChangedAndSync(cblock));
            }
            _sendSelectionToMacroDisabled = true;
            Model.CurrentPreset.LoadClipsInfo(rval, (clips) =>
                                                  {
                                                      MultipleClipsAddDone(clips, autoClipForTransitions);
                                                      Model.CurrentPreset.Loading = false;
                                                      if (loaded != null)
                                                          loaded();
                                                  });

            // Macro clips get a duration of 100 straight away rather than waiting for loaded clip
            // information.
            foreach(ClipModel item in rval)
                if (item.Type == DirectoryProperties.ShortcutType.Macro)
                    item.Duration = 100;

            // When spoofShortcut is set, the added paths are echoed as "_add_clips" so that the
            // macro records the add.
            if (spoofShortcut)
                SendAddClipsToMacro(files);
            return rval.ToArray();
        }
        /// <summary>
        /// Depth-first search that returns the first visual of type T below the parent, or null.
        /// </summary>
        private static T GetVisualChild<T>(DependencyObject parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Returns the DDRItemsPanel hosting the items, or null before the list's template has
        /// produced an ItemsPresenter.
        /// </summary>
        private DDRItemsPanel GetWrapPanel()
        {
            var itemsPresenter = GetVisualChild<ItemsPresenter>(MyListBox);
            return itemsPresenter != null ? GetVisualChild<DDRItemsPanel>(itemsPresenter) : null;
        }

        /// <summary>
        /// Skipped while the current preset is loading, when nothing is selected, or when the
        /// selected item is taller than the list. A focused selected item wins over the index
        /// argument, which in turn wins over SelectedIndex.
        /// </summary>
        private void ScrollToSelectedItem(int? index = null)
        {

            if (Model != null && Model.CurrentPreset != null && Model.CurrentPreset.Loading)
                return;
            if (MyListBox.SelectedItem == null)
                return;
            ListViewItem container = MyListBox.ItemContainerGenerator.ContainerFromItem(MyListBox.SelectedItem) as ListViewItem;
            if (container != null && MyListBox.ActualHeight < container.ActualHeight)
                return;
            DDRItemsPanel wrapPanel = GetWrapPanel();
            if (wrapPanel == null)
                return;

            foreach (object selectedItem in MyListBox.SelectedItems)
            {
                if (selectedItem is ClipModel)
                {
                    ListViewItem item = MyListBox.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListViewItem;
                    if (item != null && item.IsFocused)
                    {
                        index = Model.CurrentPreset.Clips.IndexOf(selectedItem as ClipModel);
                        break;
                    }
                }
            }
            wrapPanel.ScrollToItemIndex(index.HasValue ? index.Value : MyListBox.SelectedIndex);
        }

        /// <summary>
        /// Resets the deferred-click and shift-anchor state. Only an empty selection is reported
        /// here; non-empty selections are reported by mouse-up and by the code that changed them.
        /// </summary>
        private void MyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _selectingItemOnMouseUp = null;
            _shiftSelectionStartIndex = null;
            SelectedItems = MyListBox.SelectedItems.Cast<ClipModel>();
            ScrollToSelectedItem();
            if (MyListBox.SelectedItems.Count < 1)
                SendSelectionToMacro();
        }

        private void MyListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ScrollToSelectedItem(); //causes list to scroll to the selected thumbnail on a resize
        }

        /// <summary>
        /// Near-end detection runs only when auto-play is on, looping is off, playback is running,
        /// and the latch is not already set. It then sets IsAutoPlaying and raises
        /// NearEndOfPlaylist once. The progress bar update receives the new time clamped to zero.
        /// </summary>
        private static void DP_ClipCurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ddr = d as DDR_HLC;
            if (ddr == null)
                return;
            if (ddr.Model == null || ddr.Model.CurrentPreset != ddr.Model.PlayingPreset || ddr.Model.PlayingClip == null)
                return;
            if (
                    !ddr.Model.PlayingPreset.LoopEnabled
                    && ddr.Model.PlayingPreset.AutoPlayEnabled
                    && !ddr.Model.IsAutoPlaying
                    && ddr.Model.IsPlaying
                    && ddr.Model.PlayingPreset.ProjectTime >= ddr.Model.PlayingPreset.ProjectDuration - ddr.TransitionSpeed
               )
            {
                ddr.Model.IsAutoPlaying = true;
                ddr.NearEndOfPlaylist(ddr, new EventArgs());
            }
            ddr.UpdateTimeElipseUI(Math.Max(0, Convert.ToDouble(e.NewValue)));
        }

        /// <summary>
        /// Joins the paths with a trailing "|", as in "a|b|", which the "_add_clips" handler splits
        /// with empty entries removed.
        /// </summary>
        private void SendAddClipsToMacro(params string[] files)
        {
            if (files == null)
                return;
            var args = files.Aggregate("", (ret, x) => ret += x + "|");
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_add_clips", args);
        }

        /// <summary>
        /// The last added clip becomes the primary selection and the rest join it. Realized clips
        /// re-notify all properties, display indices are renumbered, HoldOn is released, and the
        /// whole panel is re-arranged. When a caller set the one-shot flag, as both AddFiles
        /// overloads do, the final SendSelectionToMacro normally just consumes it.
        /// </summary>
        private void MultipleClipsAddDone(IEnumerable<ClipModel> clips, bool autoClipForTransitions)
        {
            MyListBox.SelectedItem = clips.LastOrDefault();
            foreach (ClipModel clip in clips)
            {
                if (MyListBox.ItemContainerGenerator.ContainerFromItem(clip) != null)
                    clip.NotifyAllProperties();
                MyListBox.SelectedItems.Add(clip);
            }
            Model.CurrentPreset.UpdateDisplayIndices(false);
            DDRItemsPanel wrapPanel = GetWrapPanel();
            if (wrapPanel != null)
                wrapPanel.HoldOn = false;
            UpdateItemsLayout(true);
            ScrollToSelectedItem();
            SendSelectionToMacro();
        }

        /// <summary>
        /// With all set, the whole panel is re-arranged; otherwise only its children are.
        /// </summary>
        private void UpdateItemsLayout(bool all = false)
        {
            ItemsPresenter itemsPresenter = GetVisualChild<ItemsPresenter>(MyListBox);
            if (itemsPresenter != null)
            {
                DDRItemsPanel wrapPanel = GetVisualChild<DDRItemsPanel>(itemsPresenter);
                if (wrapPanel != null)
                {
                    if (all)
                        wrapPanel.Arrange();
                    else
                        wrapPanel.ArrangeChildren();
                }
            }
        }

        #region Drag and drop

        /// <summary>
        /// Sets the effect, auto-scrolls, then recomputes the drop index from the bounds snapshot.
        /// Nothing past the effect runs without a snapshot.
        /// </summary>
        private void Canvas_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = CheckDragOver(e.Data, e.AllowedEffects);
            if (e.Effects == DragDropEffects.None)
                return;

            if (_itemsBounds == null)
                return;


            Point p = e.GetPosition(MyListBox);
            int deltaToScroll = 0;

            if (_scrollViewer == null)
                _scrollViewer = GetScrollviewer(MyListBox);

            // Within 80% of the bottom or 20% of the top, not already at the top, it scrolls by 10
            // at most every 50 ms. The bounds are then rebuilt because items moved.
            if ((DateTime.Now - _lastAutoScrollTime).TotalMilliseconds > 50)
            {
                if (p.Y > (MyListBox.ActualHeight * 0.8))
                    deltaToScroll = 10;
                else if (p.Y < (MyListBox.ActualHeight * 0.2) && _scrollViewer.VerticalOffset != 0)
                    deltaToScroll = -10;
            }

            if (deltaToScroll != 0)
            {
                _scrollViewer.ScrollToVerticalOffset(_scrollViewer.VerticalOffset + deltaToScroll);
                _lastAutoScrollTime = DateTime.Now;
                CreateItemsBounds();
            }


            // Each item is split into a left half and a right half widened by 5 pixels. Left
            // selects position i in the snapshot and right selects i + 1, and a neighbour's bumper
            // is lit so that the gap between two items highlights on both sides.
            _dropIndex = null;
            for (int i = 0; i < _itemsBounds.Length; ++i)
            {
                var bound = _itemsBounds[i];
                bool leftBumber = new Rect(bound.Value.Left, bound.Value.Top, bound.Value.Width / 2, bound.Value.Height).Contains(p);
                bool rightBumber = new Rect(bound.Value.Left + bound.Value.Width / 2, bound.Value.Top, bound.Value.Width / 2 + 5, bound.Value.Height).Contains(p);


                bound.Key.LeftBumber = leftBumber || (i > 0 && _itemsBounds[i - 1].Key.RightBumper);
                bound.Key.RightBumper = rightBumber;

                int? dropIndex = null;
                if (leftBumber)
                    dropIndex = i;
                else if (rightBumber)
                    dropIndex = i + 1;

                if ((i > 0) && leftBumber)
                    _itemsBounds[i - 1].Key.RightBumper = true;
                if ((i < (_itemsBounds.Length - 1)) && rightBumber)
                    _itemsBounds[i + 1].Key.LeftBumber = true;

                // The snapshot position is turned into a clip index through the panel there.
                // Example: a snapshot starting at clip 8 with the pointer on the right half of
                // entry 1 selects entry 2, and _dropIndex becomes that clip's index, 10. The right
                // half of the last entry is out of range and leaves _dropIndex null.
                if (dropIndex != null && Model != null && Model.CurrentPreset != null && dropIndex.Value < _itemsBounds.Length)
                {
                    ClipModel item = FindItemFromVisual(_itemsBounds[dropIndex.Value].Key);
                    _dropIndex = Model.CurrentPreset.Clips.IndexOf(item);

                    if (_dropIndex != null && _dropIndex.Value < 0)
                        _dropIndex = null;
                }

            }
        }

        private void dragGrid_DragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
            ClearBumpers();
        }

        private void dragGrid_Drop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = Drop(e.Data, e.AllowedEffects);
            ClearBumpers();
        }

        private void dragGrid_MouseDown(object sender, EventArgs e)
        {
            ClearBumpers();
        }

        /// <summary>
        /// Clips in the custom format accept any effect the source offers, plain file drops are
        /// copied, and anything else is refused.
        /// </summary>
        internal DragDropEffects CheckDragOver(IDataObject data, DragDropEffects allowedEffects)
        {
            if (data.GetDataPresent("ZennoNia.IxteZo.Clip"))
                return allowedEffects;
            if (data.GetDataPresent("FileDrop"))
                return DragDropEffects.Copy;
            return DragDropEffects.None;
        }

        /// <summary>
        /// Depth-first search for the first element whose type is exactly ScrollViewer; derived
        /// types do not match.
        /// </summary>
        ScrollViewer GetScrollviewer(FrameworkElement fe)
        {
            if (fe == null)
                return null;
            if (fe.GetType() == typeof(ScrollViewer))
                return (ScrollViewer)fe;

            ScrollViewer rval = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); ++i)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(fe, i) as FrameworkElement;
                rval = GetScrollviewer(child);
                if (rval != null)
                    break;
            }

            return rval;
        }

        /// <summary>
        /// Hides the overlay, turns off every bumper and discards the snapshot so that the next
        /// DragEnter builds a fresh one.
        /// </summary>
        void ClearBumpers()
        {
            dragGrid.Visibility = Visibility.Hidden;
            if (_itemsBounds == null)
                return;
            foreach (var item in _itemsBounds)
                item.Key.RightBumper = item.Key.LeftBumber = false;
            _itemsBounds = null;
        }

        /// <summary>
        /// For drags from MyListBox_MouseMove, the allowed effects contain just the one chosen
        /// effect. It is a move only when Move was offered and the source DDRIndex equals this
        /// deck's index.
        /// </summary>
        public DragDropEffects Drop(IDataObject data, DragDropEffects effects)
        {
            _dropOnDDR = true;
            DragDropEffects finalEffect = DragDropEffects.None;

            if (data.GetDataPresent("ZennoNia.IxteZo.Clip"))
            {
                ClipDataObject[] clips = data.GetData("ZennoNia.IxteZo.Clip") as ClipDataObject[];
                bool move = effects == DragDropEffects.Move && data.GetDataPresent("DDRIndex")
                                ? Convert.ToInt32(data.GetData("DDRIndex")) == DDRIndex
                                : false;
                // For copies and cross-deck moves, Ids are cleared so that AddFiles cannot reuse
                // them, even though a cross-deck Move passes true for fromMove.
                if (!move)
                {
                    foreach (ClipDataObject clip in clips)
                    {
                        if (clip != null)
                            clip.Id = null;
                    }
                }
                ClipModel playingClip = null;
                try
                {
                    // A same-deck move locks the model and remembers the playing clip. The copies
                    // are inserted with their old Ids, the cached originals are removed, and
                    // PlayingClip is pointed at the copy with the same Id.
                    if (move)
                    {
                        Model.LockNLE();
                        playingClip = Model.PlayingPreset != null ? Model.PlayingPreset.PlayingClip : null;
                    }
                    var remove = effects == DragDropEffects.Move;
                    AddFiles(_dropIndex, false, remove, clips);
                    if (move)
                    {
                        Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_remove_currently_cached_clips",
                                                                                         new ShortcutEventArgs { ShortcutName = ShortcutsPrefix + "_remove_currently_cached_clips" },
                                                                                         ShortcutProcessing.Normal, true);
                        if (Model.PlayingPreset != null && playingClip != null)
                            Model.PlayingPreset.PlayingClip = Model.PlayingPreset.Clips.FirstOrDefault(clip => clip.Id == playingClip.Id);
                    }
                    finalEffect = effects;
                }
                finally
                {
                    // The lock is released and the playlist rebuilt even if adding or removing
                    // throws.
                    if (move)
                    {
                        Model.UnlockNLE();
                        Model.UpdatePlaylist(Model.PlayingPreset);
                    }
                }
                // A same-deck move reports Copy so that the dragging code does not remove the
                // originals a second time.
                if (move)
                    finalEffect = DragDropEffects.Copy;
            }
            else if (data.GetDataPresent("FileDrop"))
            {
                AddFiles(_dropIndex, false, false, (string[])data.GetData("FileDrop"));
                finalEffect = DragDropEffects.Copy;
            }

            // Echoes a successful drop to the macro. Without a drop index the selection is cleared
            // with "-2" first, then "_paste_selected" carries the index or null.
            if (finalEffect != DragDropEffects.None)
            {
                if (!_dropIndex.HasValue)
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_clips", "-2");
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_paste_selected", _dropIndex.HasValue ? _dropIndex.Value : (int?)null);
            }
            return finalEffect;
        }

        #endregion

        #region Transitions

        /// <summary>
        /// Opens a file browser for a bound transition. When exactly one asset is chosen, its local
        /// path becomes the Path of the clip shown by that preset. Browser errors are posted as
        /// critical notifications.
        /// </summary>
        void OpenTransitionFilebrowser(Onyx_TransitionPreset preset)
        {
            var controller = new PlaylistTransitionFileBrowserController("", this);
            plugin_FileBrowser ipc = new plugin_FileBrowser();
            controller.BrowserChangedEvent += (s, ee) =>
            {
                if (!String.IsNullOrEmpty(ee.Error))
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Critical);

                if (ee.ListOfAssets.Count == 1)
                {
                    var file = ee.ListOfAssets[0].Uri.LocalPath;
                    ClipModel clip = FindItemFromVisual(preset);
                    if (clip != null)
                        clip.Path = ee.ListOfAssets[0].Uri.LocalPath;
                }
            };
            ipc.Browse(controller);
        }


        #endregion

        #region AddContext_MenuItem_Click

        /// <summary>
        /// Adds the chosen files after the last selected clip in display order, with transitions
        /// sorting half a step later. Selected clips at 2 and 4 give index 5, and a bound
        /// transition at Clips[5] moves it to 6. With no selection the index stays null. Any
        /// exception raised here is caught and dropped.
        /// </summary>
        private void AddFileBrowser_Changed(object browser, XDFileBrowserController.FileBrowserChangedEventArgs args)
        {
            try
            {
                if (!String.IsNullOrEmpty(args.Error))
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + args.Error, PriorityLevel.Critical);
                int? currentIndex = null;
                if (MyListBox.SelectedItems.Count > 0 && Model != null && Model.CurrentPreset != null)
                    currentIndex = Model.CurrentPreset.Clips.IndexOf(MyListBox.SelectedItems.Cast<ClipModel>().OrderBy(item => item.DisplayIndex + (item.IsTransition ? 0.5 : 0)).LastOrDefault()) + 1;

                string[] files = args.ListOfAssets.Select(asset => asset.Uri.LocalPath).ToArray();
                if (files.Length > 0)
                {
                    if (currentIndex.HasValue && (Model.CurrentPreset.Clips.Count > currentIndex) && Model.CurrentPreset.Clips[currentIndex.Value].IsBoundTransition)
                        currentIndex = currentIndex + 1;// Automatically switch to 2nd clip if first one is a transition
                    AddFiles(currentIndex, true, true, files);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Shortcuts
        /// <summary>
        /// Registers every prefix-named shortcut on the model using the prefix as it is at call
        /// time. For _stop, _add_clips and _select_preset, the extra arguments supply a state value
        /// and a predicate over it, which DDRModel.AttachToShortcut interprets.
        /// </summary>
        public void AttachHandlersToShortcuts()
        {
            Components.UI.Shortcuts.Shortcuts.GetShortcuts();
            var prefix = ShortcutsPrefix;

            Model.AttachToShortcut(prefix + "_play", TransportPlay, null, null);
            Model.AttachToShortcut(prefix + "_stop", TransportStop, c => !(c is ClipModel) || (c as ClipModel).IsPaused, () => Model.PlayingClip, 1000);
            Model.AttachToShortcut(prefix + "_back", TransportBackward);
            Model.AttachToShortcut(prefix + "_forward", TransportForward);
            Model.AttachToShortcut(prefix + "_remove_currently_selected_clips", (c, d) => OnDDRMenuDelete(null, null));
            Model.AttachToShortcut(prefix + "_play_toggle", (c, d) =>
            {
                if (Model == null)
                    return;
                if (Model.IsPlaying)
                    Model.Pause();
                else
                    Model.Play();
            });
            Model.AttachToShortcut(prefix + "_set_duration", (sender, e) => SetDurationHandler(e));

            // Accepts a "|"-separated path list, trims each entry, keeps only existing files, and
            // adds them with a null index. spoofShortcut is false here, so the command is not
            // echoed back to the macro.
            Model.AttachToShortcut(prefix + "_add_clips", (sender, e) =>
                                                          {
                                                              if (e.Value == null || !(e.Value is string))
                                                                  return;
                                                              AddFiles(null, false, false,
                                                                 e.Value.ToString().Split("|".ToCharArray(),
                                                                                          StringSplitOptions.
                                                                                              RemoveEmptyEntries).Select(
                                                                                                  filename =>
                                                                                                  filename.Trim()).Where(
                                                                                                      filename =>
                                                                                                      !String.IsNullOrEmpty(
                                                                                                          filename) &&
                                                                                                      File.Exists(
                                                                                                          filename)).ToArray());

                                                          }, (state) => state is PresetModel && !((PresetModel)state).Loading, () => Model.CurrentPreset);
            // Matches by tag when one is given, otherwise by path using ComparePaths. An index
            // then narrows the result: -1 picks the last match, an in-range index picks that
            // match, and any other index gives none. For example, three matches with index 1 give
            // the second, and index 5 gives an empty array.
            Func<ShortcutEventArgs, ClipModel[]> FindClips = (args) =>
            {
                String tag = args.HasValue("tag") ? args.GetValue("tag") as string : "";
                var path = args.HasValue("path") ? args.GetValue("path") as string : "";
                var index = args.HasValue("index") ? args.GetValue("index") as int? : null;
                ClipModel[] rval = null;
                if (!String.IsNullOrEmpty(tag))
                    rval = Model.CurrentPreset.Clips.Where(x => x.Tag == tag).ToArray();
                else
                    rval = Model.CurrentPreset.Clips.Where(x => x.Path.ComparePaths(path) == 0).ToArray();
                return rval != null && rval.Length > 0 ? (index.HasValue ? (index.Value == -1 ? new ClipModel[] { rval.Last() } :
                                                                           (index.Value >= 0 && rval.Length > index.Value ? new ClipModel[] { rval[index.Value] } : new ClipModel[0]))
                                                           : rval)
                            : rval;
            };
            // Plays the first clip that FindClips returns. When nothing matches and a path is
            // given, the file is added with the tag and flagged to be selected and played once
            // added.
            Model.AttachToShortcut(prefix + "_play_file", (sender, e) =>
                                                          {
                                                              if (Model == null || Model.PlayingPreset == null)
                                                                  return;
                                                              var path = e.HasValue("path") ? e.GetValue("path") as string : "";

                                                              var clips = FindClips(e) ?? new ClipModel[0];
                                                              if (clips.Length != 0)
                                                                  Model.Play(clips[0], false);
                                                              else if (!String.IsNullOrEmpty(path))
                                                              {
                                                                  var newItem = AddFile(path, null);
                                                                  if (newItem == null)
                                                                      return;
                                                                  newItem.Tag = e.HasValue("tag") ? e.GetValue("tag") as string : "";
                                                                  newItem.SelectOnAdd = true;
                                                                  newItem.PlayOnAdd = true;
                                                              }

                                                          });
            // Selects every clip that FindClips returns, adding the file as a tagged clip when
            // nothing matches, then reports the selection.
            Model.AttachToShortcut(prefix + "_select_file", (sender, e) =>
                                                            {
                                                                if (Model == null || Model.CurrentPreset == null)
                                                                    return;
                                                                ClipModel[] clips = FindClips(e) ?? new ClipModel[0];
                                                                var path = e.HasValue("path") ? e.GetValue("path") as string : "";
                                                                if (clips.Length < 1 && !String.IsNullOrEmpty(path))
                                                                {

                                                                    var newItem = AddFile(path, null);
                                                                    if (newItem == null)
                                                                        return;
                                                                    newItem.Tag = e.HasValue("tag") ? e.GetValue("tag") as string : "";
                                                                    clips = new ClipModel[] { newItem };
                                                                }

                                                                MyListBox.SelectedItems.Clear();
                                                                foreach (ClipModel item in clips)
                                                                    MyListBox.SelectedItems.Add(item);
                                                                SendSelectionToMacro();
                                                            });
            // Resolves "clip_index" as one index or a "|"-separated list. -1 stands for the
            // selected clip, and out-of-range or unparsable entries are skipped. With five clips,
            // "0|-1|7" gives clip 0 and the selected clip. Each resolved clip receives the value
            // stored under fieldName; without "clip_index" nothing changes.
            Action<ShortcutEventArgs, string, Action<ClipModel, object>> SetClipProperty = (args, fieldName, Set) =>
                                                                                            {
                                                                                                if( Model == null || Model.CurrentPreset == null || Set == null )
                                                                                                    return;
                                                                                                List<ClipModel> clips = new List<ClipModel>();
                                                                                                if( args.HasValue( "clip_index" ) )
                                                                                                {
                                                                                                    string clipIndices = args.GetValue( "clip_index" ) as string;
                                                                                                    if( !string.IsNullOrEmpty( clipIndices ) )
                                                                                                    {
                                                                                                        List<string> indices = new List<string>();
                                                                                                        if( clipIndices.Contains( '|' ) )
                                                                                                        {
                                                                                                            indices = clipIndices.Split( '|' ).ToList();
                                                                                                        }
				else
                                                                                                        {
                                                                                                            indices.Add( clipIndices );
                                                                                                        }

                                                                                                        foreach( string indexString in indices )
                                                                                                        {
                                                                                                            int index = -1;
                                                                                                            if (int.TryParse(indexString, out index))
                                                                                                            {
                                                                                                                if (index >= 0 && index < Model.CurrentPreset.Clips.Count)
                                                                                                                    clips.Add(Model.CurrentPreset.Clips[index]);
                                                                                                    else if (index == -1)
                                                                                                        clips.Add(Model.CurrentPreset.SelectedClip);
                                                                                                }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                var value = args.GetValue(fieldName);
                                                                                                foreach ( var item in clips )
                                                                                                    Set(item, value);
                                                                                            };
            Model.AttachToShortcut(prefix + "_set_clip_tag", (sender, e) => SetClipProperty(e, "clip_tag", (clip, value) => clip.Tag = value as string));
            Model.AttachToShortcut(prefix + "_set_clip_alias", (sender, e) => SetClipProperty(e, "alias", (clip, value) => clip.Alias = value as string));
            Model.AttachToShortcut(prefix + "_set_clip_comment", (sender, e) => SetClipProperty(e, "comment", (clip, value) => clip.Comment = value as string));

            // A negative int counts from the end when the preset has enough clips: with five
            // clips, -2 selects index 3. A non-negative in-range value then selects that index
            // directly.
            Model.AttachToShortcut(prefix + "_select_clip", (sender, e) =>
                                                            {
                                                                if (Model == null || Model.CurrentPreset == null)
                                                                    return;
                                                                if (e.Value is int && (int)e.Value < 0 && Model.CurrentPreset.Clips.Count >= Math.Abs((int)e.Value))
                                                                {
                                                                    Model.CurrentPreset.SelectedClipIndex = Model.CurrentPreset.Clips.Count + (int)e.Value;
                                                                }
                                                                int index = 0;
                                                                if (ShortcutEventArgs.GetValueAsInteger(e, out index))
                                                                    if (index >= 0 && index < Model.CurrentPreset.Clips.Count)
                                                                        Model.CurrentPreset.SelectedClipIndex = index;
                                                            });
            // "-1" selects all clips and "-2" clears the selection. Any other string is read as
            // "|"-separated indices, the format SendSelectionToMacro produces, and invalid entries
            // are dropped. The resulting selection is reported back afterwards.
            Model.AttachToShortcut(prefix + "_select_clips", (sender, e) =>
                                                             {
                                                                 if (Model == null || Model.CurrentPreset == null)
                                                                     return;
                                                                 var selection = new List<ClipModel>();
                                                                 if (e.Value is string && "-1".Equals(e.Value))
                                                                 {
                                                                     foreach (ClipModel model in Model.CurrentPreset.Clips)
                                                                         selection.Add(model);
                                                                 }
                                                                 else if (!(e.Value is string && Equals(e.Value, "-2")))
                                                                 {
                                                                     var indicies = new string[0];
                                                                     if (e.Value is string && !String.IsNullOrEmpty((string)e.Value))
                                                                         indicies = ((string)e.Value).Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                                                     MyListBox.SelectionMode = SelectionMode.Extended;
                                                                     foreach (string index in indicies)
                                                                     {
                                                                         int test = -1;
                                                                         int.TryParse(index, out test);
                                                                         if (test >= 0 && test < Model.CurrentPreset.Clips.Count)
                                                                             selection.Add(Model.CurrentPreset.Clips[test]);
                                                                     }
                                                                 }

                                                                 MyListBox.SelectedItems.Clear();
                                                                 foreach (ClipModel item in selection)
                                                                     MyListBox.SelectedItems.Add(item);
                                                                 SendSelectionToMacro();

                                                             });
            // Selects every clip whose Tag equals one of the "|"-separated tags. Empty tags are
            // skipped.
            Model.AttachToShortcut(prefix + "_select_clips_by_tag", (sender, e) =>
                                                                    {
                                                                        if (Model == null || Model.CurrentPreset == null)
                                                                            return;
                                                                        var selection = new List<ClipModel>();
                                                                        var tags = new string[0];
                                                                        if (e.Value is string && !String.IsNullOrEmpty((string)e.Value))
                                                                            tags = ((string)e.Value).Split("|".ToCharArray());
                                                                        MyListBox.SelectionMode = SelectionMode.Extended;
                                                                        foreach (string tag in tags)
                                                                        {
                                                                            if (String.IsNullOrEmpty(tag))
                                                                                continue;
                                                                            for (int i = 0; i < Model.CurrentPreset.Clips.Count; ++i)
                                                                                if (Model.CurrentPreset.Clips[i].Tag == tag)
                                                                                    selection.Add(Model.CurrentPreset.Clips[i]);
                                                                        }

                                                                        MyListBox.SelectedItems.Clear();
                                                                        foreach (ClipModel item in selection)
                                                                            MyListBox.SelectedItems.Add(item);
                                                                        SendSelectionToMacro();

                                                                    });
            // Selects a clip in the playing preset and plays it, with a negative index meaning the
            // last clip. Indices at or beyond the clip count are ignored.
            Model.AttachToShortcut(prefix + "_move_playhead_to_clip", (sender, e) =>
                                                                      {
                                                                          if (Model == null || Model.PlayingPreset == null)
                                                                              return;
                                                                          int index = 0;
                                                                          if (ShortcutEventArgs.GetValueAsInteger(e, out index) && index < Model.PlayingPreset.Clips.Count && Model.PlayingPreset.Clips.Count > 0)
                                                                          {
                                                                              if (index < 0)
                                                                                  index = Model.PlayingPreset.Clips.Count - 1;
                                                                              Model.PlayingPreset.SelectedClipIndex = index;
                                                                              Model.Play(Model.PlayingPreset.SelectedClip, null, false);
                                                                          }
                                                                      });
            // Bit 1 of an int value turns on the automation flag, and the drag code sends Value 1.
            // Errors while copying are caught and dropped.
            Model.AttachToShortcut(prefix + "_copy_selected", (c, d) =>
                                                              {
                                                                  try
                                                                  {
                                                                      CopyItems((d.Value is int) && (((int)d.Value & 1) == 1));
                                                                  }
                                                                  catch
                                                                  {
                                                                  }
                                                              });
            // Maps the macro's index before pasting. Null lets PasteItems choose the slot after
            // the selection, -2 means the end (the clip count, or 10000000 with no preset), -1
            // means the start, and any other value is used as given.
            Model.AttachToShortcut(prefix + "_paste_selected", (c, d) =>
                                                               {
                                                                   var index = d.Value as int?;
                                                                   PasteItems(!index.HasValue ? null : (int?)(index.Value == -2
                                                                                                                  ? (Model != null && Model.CurrentPreset != null ? Model.CurrentPreset.Clips.Count : 10000000)
                                                                                                                  : (index.Value == -1 ? 0 : index.Value)));
                                                               });
            // Shares each selected clip through the "share_add" shortcut. The out point is
            // ClipOut, or Duration when ClipOut is 0, and streams and graphics are sent as stills.
            Model.AttachToShortcut(prefix + "_publish_selected_clips", (c, d) =>
                                                                       {
                                                                           if (Model == null || Model.CurrentPreset == null)
                                                                               return;
                                                                           var shortcut = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
                                                                           var session = SessionHandler.GetSessionHandler().GetSessionName();
                                                                           foreach (ClipModel model in MyListBox.SelectedItems)
                                                                           {
                                                                               double duration = model.ClipOut;
                                                                               if (duration == 0.0)
                                                                                   duration = model.Duration;
                                                                               var share = new ShortcutEventArgs();
                                                                               share.SetValue("filename", model.Path);
                                                                               share.SetValue("inpoint", model.ClipIn);
                                                                               share.SetValue("outpoint", duration);
                                                                               share.SetValue("title", model.Alias);
                                                                               share.SetValue("comment", model.Comment);
                                                                               share.SetValue("asstill", false);
                                                                               if ((model.Type == DirectoryProperties.ShortcutType.Stream)
                                                                                   || (model.Type == DirectoryProperties.ShortcutType.Graphic))
                                                                                   share.SetValue("asstill", true);
                                                                               shortcut.TriggerShortcut("share_add", share, false);
                                                                           }
                                                                       });
            // Selects the preset at the int value of the argument when it is in range. Arguments
            // that carry an "index" entry are ignored.
            Model.AttachToShortcut(prefix + "_select_preset", (s, e) =>
                                                              {
                                                                  if (Model == null)
                                                                      return;
                                                                  if (e.HasValue("index"))
                                                                      return;
                                                                  var index = Convert.ToInt32(e.Value);
                                                                  if (index >= 0 && index < Model.Presets.Count)
                                                                      Model.CurrentPreset = Model.Presets[index];
                                                              }, (time) =>
                                                              {
                                                                  if (!Model.CurrentPreset.Loading && Model.CurrentPreset.ClipsInfoLoaded)
                                                                      return ((DateTime.Now - (DateTime)time).TotalMilliseconds >= 80);
                                                                  return false;
                                                              }, () => DateTime.Now);
            // A null value toggles auto-play on the current preset; otherwise the value is
            // converted to a bool and applied.
            Model.AttachToShortcut(prefix + "_autoplay_mode_toggle", (s, e) =>
                                                                     {
                                                                         if (Model == null || Model.CurrentPreset == null)
                                                                             return;
                                                                         var enable = Model.CurrentPreset.AutoPlayEnabled;
                                                                         if (e.Value == null)
                                                                             enable = !enable;
                                                                         else
                                                                             enable = Convert.ToBoolean(e.Value);
                                                                         Model.CurrentPreset.AutoPlayEnabled = enable;
                                                                     });
            // Copies the preset at the given index to the clipboard. A bad index or a clipboard
            // failure is caught and dropped.
            Model.AttachToShortcut(prefix + "_copy_preset", (s, e) =>
                                                            {
                                                                if (Model == null)
                                                                    return;
                                                                try
                                                                {
                                                                    var index = Convert.ToInt32(e.Value);
                                                                    Clipboard.SetDataObject(CreatePresetObjectData(Model.Presets[index]));
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            });
            // Applies a clipboard preset onto the preset at the given index, when the clipboard
            // holds one in the preset format.
            Model.AttachToShortcut(prefix + "_paste_preset", (s, e) =>
                                                             {
                                                                 if (Model == null)
                                                                     return;
                                                                 try
                                                                 {
                                                                     var index = Convert.ToInt32(e.Value);
                                                                     if (Clipboard.ContainsData("ZennoNia.IxteZo.Preset"))
                                                                     {
                                                                         PresetDataObject data = Clipboard.GetData("ZennoNia.IxteZo.Preset") as PresetDataObject;
                                                                         if (data != null)
                                                                             data.SetToPreset(Model.Presets[index]);
                                                                     }
                                                                 }
                                                                 catch
                                                                 {
                                                                 }
                                                             });
            // "playlists" lists preset indices separated by commas, "index" and "indices" are
            // merged into one comma list, and "current" true adds the current preset. Clips are
            // gathered before any removal, so indices refer to positions before removal. A
            // negative index means the last clip. Example: playlists "1", index -1 and indices
            // "0,2" remove the last, the first and the third clips of preset 1.
            Model.AttachToShortcut(prefix + "_remove_from_playlist", (s, e) =>
                                                                     {
                                                                         if (Model == null)
                                                                             return;
                                                                         try
                                                                         {
                                                                             var pls = e.HasValue("playlists") ? (((string)e.GetValue("playlists")).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)).Select(x => int.Parse(x)).ToArray()
                                                                                 : new int[0];
                                                                             var remove = (e.HasValue("index") ? ((e.GetValue("index") as object).ToString()) : string.Empty)
                                                                                          + (e.HasValue("indices") ? "," + e.GetValue("indices") : string.Empty);
                                                                             var lrr = remove.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                                                             if (e.HasValue("current") && e.GetValue("current") is bool && Model.Presets.IndexOf(Model.CurrentPreset) >= 0 && ((bool)e.GetValue("current")) && !pls.Contains(Model.Presets.IndexOf(Model.CurrentPreset)))
                                                                                 pls = pls.Union(new[] { Model.Presets.IndexOf(Model.CurrentPreset) }).ToArray();
                                                                             foreach (var pl in pls)
                                                                             {
                                                                                 List<ClipModel> items = new List<ClipModel>();
                                                                                 if (pl >= 0 && pl < Model.Presets.Count)
                                                                                 {
                                                                                     var preset = Model.Presets[pl];
                                                                                     foreach (string arg in lrr)
                                                                                     {
                                                                                         int index;
                                                                                         if (int.TryParse(arg, out index))
                                                                                         {
                                                                                             if (index < 0)
                                                                                                 index = preset.Clips.Count - 1;
                                                                                             if (index >= 0 && index < preset.Clips.Count)
                                                                                                 items.Add(preset.Clips[index]);
                                                                                         }
                                                                                     }
                                                                                     // The current preset goes through RemoveItems
                                                                                     // without cueing the playhead. Other presets remove
                                                                                     // each clip at its index found at that moment.
                                                                                     if (preset == Model.CurrentPreset)
                                                                                         RemoveItems(items.ToArray(), false);
				else
                                                                                     {
                                                                                         foreach (ClipModel item in items)
                                                                                         {
                                                                                             var i = preset.Clips.IndexOf(item);
                                                                                             if (i >= 0)
                                                                                                 preset.RemoveClip(i);
                                                                                         }

                                                                                     }
                                                                                 }
                                                                             }
                                                                         }
                                                                         catch
                                                                         {
                                                                         }
                                                                     });
            // This pair lets the drag and cut code snapshot the selection in this deck and later
            // remove exactly those clips, possibly triggered from another deck.
            Model.AttachToShortcut(prefix + "_cache_currently_selected_clips", (c, d) => _cachedItems = MyListBox.SelectedItems.Cast<ClipModel>().ToArray());
            Model.AttachToShortcut(prefix + "_remove_currently_cached_clips", (c, d) =>
            {
                if (_cachedItems == null || _cachedItems.Length < 1)
                    return;
                RemoveItems(_cachedItems);
                _cachedItems = null;
            });
        }
        #endregion

        #region IHasDeck

        /// <summary>
        /// Deck controls use the no-transition variants, unlike the UI handlers, which pass true.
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

        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Maximum, Minimum and FrameRate come straight from TheTimeCodeDisplay.
        /// </summary>
        public double Maximum
        {
            get
            {
                return TheTimeCodeDisplay.Maximum;
            }
        }
        public double Minimum
        {
            get
            {
                return TheTimeCodeDisplay.Minimum;
            }
        }
        public double FrameRate
        {
            get
            {
                return TheTimeCodeDisplay.FrameRate;
            }
        }

        public Brush WarningColor{get{return null;}}

        public TimeCodeDisplay MasterTimeCodeDisplay
        {
            get
            {
                return TheTimeCodeDisplay;
            }
        }

        /// <summary>
        /// Decks without playback, such as streams, expose no time code display.
        /// </summary>
        public TimeCodeDisplay GetTimeCodeDisplay()
        {
            if (Model != null && Model.HasPlayback)
                return TheTimeCodeDisplay;
            else
                return null;
        }

        /// <summary>
        /// Skips panels that are not realized, and skips reloading when the event says not to and a
        /// thumbnail exists. Otherwise it clears the flag, borrows a thumbnail when a recent add
        /// left the counter above zero, and always queues the clip for regeneration.
        /// </summary>
        private void ClipThumbnailChanged(object sender, DDRModel.ClipThumbnailEventArgs e)
        {
            NotifyPropertyChanged("Thumbnail");
            var root = GetRootPanelFromItem(e.Clip);
            if (root == null)
                return;
            if (e.NotReload && root.HasThumbnail)
                return;
            root.HasThumbnail = false;
            bool repeat = false;
            lock (_lookForSimilarThumbnailReferenceCount)//StackOverflowExceptions when one thumbnail replaces itself with another thumbnail (I think)
            {
                if ((int)_lookForSimilarThumbnailReferenceCount > 0)
                {
                    _lookForSimilarThumbnailReferenceCount = (int)_lookForSimilarThumbnailReferenceCount - 1;
                    repeat = true;
                }
            }
            // Another clip with the same thumbnail path wins and ends the search. Failing that,
            // the last clip with the same media path is used, so the panel shows an image until
            // regeneration finishes.
            if (repeat)
            {
                ClipModel reloadFrom = null;
                foreach (ClipModel model in MyListBox.Items.Cast<ClipModel>())
                {
                    if (model == e.Clip)
                        continue;
                    if (!String.IsNullOrEmpty(model.ThumbnailPath) && model.ThumbnailPath == e.Clip.ThumbnailPath)
                    {
                        reloadFrom = model;
                        break;
                    }

                    if (model.Path == e.Clip.Path)
                    {
                        reloadFrom = model;
                    }
                }
                if (reloadFrom != null)
                {
                    ClipPanel fromRoot = GetRootPanelFromItem(reloadFrom);
                    if (fromRoot != null)
                        root.Thumbnail = fromRoot.Thumbnail;
                }
            }
            _thg.Add(root, e.Clip, true);
        }

        /// <summary>
        /// Resets the progress bar to the playing clip's ClipIn and scrolls to that clip's index in
        /// the playing preset as it stands when the event fires.
        /// </summary>
        private void DDRModel_PlayingClipChanging(object sender, EventArgs e)
        {
            double currentTime = Model != null && Model.PlayingPreset != null && Model.PlayingPreset.PlayingClip != null
                                     ? Model.PlayingPreset.PlayingClip.ClipIn
                                     : 0;
            UpdateTimeElipseUI(currentTime);
            if (Model != null && Model.PlayingPreset != null)
                ScrollToIndex(Model.PlayingPreset.Clips.IndexOf(Model.PlayingPreset.PlayingClip));
            NotifyPropertyChanged("Thumbnail");
        }

        /// <summary>
        /// Does nothing while the pointer is over the list, for a negative index, for an empty
        /// list, or without a scroll viewer. An unmeasured item width is treated as 133. When not
        /// even one item fits across the viewer, as with a viewer 100 wide, it returns without
        /// scrolling.
        /// </summary>
        public void ScrollToIndex(int ind)
        {
            if (_scrollViewer == null)
                _scrollViewer = GetScrollviewer(MyListBox);
            if (MyListBox.IsMouseOver || ind < 0 || MyListBox.Items.Count == 0 || _scrollViewer == null)
                return;

            var firstItem = MyListBox.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
            if (firstItem == null)
                return;
            var height = firstItem.ActualHeight;
            var width = (int)firstItem.ActualWidth;
            if (width == 0)
                width = 133;
            if ((int)_scrollViewer.ActualWidth / width < 1)
                return;

            var wrapPanel = GetWrapPanel();
            if (wrapPanel != null)
                wrapPanel.ScrollToItemIndex(ind);
        }

        /// <summary>
        /// The playing clip's panel thumbnail, or null when there is no playing clip or its panel
        /// is not realized.
        /// </summary>
        public System.Windows.Media.ImageSource Thumbnail
        {
            get
            {
                if ((Model == null) || (Model.CurrentPreset == null) || (Model.CurrentPreset.Clips.Count <= 0) || (Model.PlayingClip == null))
                    return null;
                var cp = GetRootPanelFromItem(Model.PlayingClip);
                return cp == null ? null : cp.Thumbnail;
            }
        }

        /// <summary>
        /// Holds the panel layout while the model adds clips and, when asked, snapshots the current
        /// selection for DDRModel_ClipsAdded to restore.
        /// </summary>
        private void DDRModel_ClipsAddStarted(object sender, DDRModel.ClipsAddStartEventArgs e)
        {
            DDRItemsPanel itemsPanel = GetWrapPanel();
            if (itemsPanel != null)
                itemsPanel.HoldOn = true;
            if (e.CacheSelection)
                _cachedItems = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
        }

        /// <summary>
        /// Restores the snapshot by removing selected items that are not in it and adding those
        /// that are missing. Selection {A,B} with snapshot {B,C} removes A and adds C. The panel is
        /// then released and fully re-arranged.
        /// </summary>
        private void DDRModel_ClipsAdded(object sender, DDRModel.ClipsAddedEventArgs e)
        {
            if (Model == null || Model.CurrentPreset == null)
                return;
            DDRItemsPanel itemsPanel = GetWrapPanel();
            if (e.RetrieveSelection && _cachedItems != null)
            {
                ClipModel[] selectedItems = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
                var cachedItems = _cachedItems.ToList();
                foreach (ClipModel item in selectedItems)
                {
                    if (cachedItems.Contains(item))
                        cachedItems.Remove(item);
                    else
                        MyListBox.SelectedItems.Remove(item);
                }
                foreach (var item in cachedItems)
                    MyListBox.SelectedItems.Add(item);
                _cachedItems = null;
            }
            if (itemsPanel != null)
                itemsPanel.HoldOn = false;

            UpdateItemsLayout(true);
            ScrollToSelectedItem();
        }

        #region OnDDRMenu

        /// <summary>
        /// The event-handler overloads perform the action and then echo it to the macro under the
        /// matching prefix name.
        /// </summary>
        private void TransportPlay(object sender, EventArgs e)
        {
            TransportPlay();
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_play", null);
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
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_stop", null);
        }
        private void TransportBackward(object sender, EventArgs e)
        {
            TransportBackward(true);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_back", null);
        }
        /// <summary>
        /// These step one clip backwards or forwards through DoTransport, passing the transition
        /// flag on.
        /// </summary>
        private void TransportBackward(bool transition = false)
        {
            Model.DoTransport(-1, false, transition);
        }
        private void TransportForward(object sender, EventArgs e)
        {
            TransportForward(true);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_forward", null);
        }
        private void TransportForward(bool transition = false)
        {
            Model.DoTransport(+1, false, transition);
        }

        /// <summary>
        /// Removes every selected clip, then echoes the delete so that the macro records it.
        /// </summary>
        private void OnDDRMenuDelete(object sender, RoutedEventArgs e)
        {
            if (Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips == null)
                return;
            RemoveItems(MyListBox.SelectedItems.Cast<ClipModel>().ToArray());
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_remove_currently_selected_clips", null);
        }

        private void OnDDRMenuCut(object sender, RoutedEventArgs e)
        {
            if (MyListBox.SelectedItems.Count < 1)
                return;
            // The clipboard is filled here and filled again by CopyItems. The selected panels are
            // then dimmed by marking them as dragging until the cut is pasted or cancelled.
            Clipboard.SetDataObject(CreateObjectData());
            // CopyItems calls ClearCutItems, which clears _cachedItems. The cache and the cut state
            // are therefore set after the copy.
            OnDDRMenuCopy(sender, e);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_cache_currently_selected_clips");
            _itemsToCut = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
            _ddrToCut = this;
            foreach (var item in _itemsToCut)
            {
                var p = GetRootPanelFromItem(item);
                if (p != null)
                    p.IsDragging = true;
            }
        }

        private void OnDDRMenuCopy(object sender, RoutedEventArgs e)
        {
            CopyItems();
        }

        private void OnDDRMenuPaste(object sender, RoutedEventArgs e)
        {
            PasteItems(null);
        }
        #endregion

        /// <summary>
        /// Removes each clip from the preset that owns it, which may not be the current one.
        /// Loading and HoldOn are restored in finally even if a removal throws.
        /// </summary>
        private void RemoveItems(ClipModel[] clips, bool updatePlayhead = true)
        {
            if (Model == null || Model.CurrentPreset == null || clips == null)
                return;
            
            Model.CurrentPreset.Loading = true;
            DDRItemsPanel itemsPanel = GetWrapPanel();
            if (itemsPanel != null)
                itemsPanel.HoldOn = true;
            int? selIndex = null;
            ClipModel selectedClip = Model.CurrentPreset.SelectedClip;

            try
            {
                using (RootViewModel.ChangeBlock cblock = new RootViewModel.ChangeBlock(Model.AllDDRs))
                {
                    do
                    {
                        foreach (ClipModel item in clips)
                        {
                            var containingPreset = item.Preset;
                            if (containingPreset.Clips.Contains(item))
                            {
                                // Records the current preset's selected index only when the
                                // selected clip itself is being removed.
                                if (selIndex == null && containingPreset == Model.CurrentPreset && item == Model.CurrentPreset.SelectedClip)
                                    selIndex = Model.CurrentPreset.SelectedClipIndex;
                                var index = containingPreset.Clips.IndexOf(item);
                                containingPreset.RemoveClip(index);
                            }
                        }
                    }
                    while (!Model.AllDDRs.Owner.ChangedAndSync(cblock));
                }
            }
            finally
            {
                Model.CurrentPreset.Loading = false;
                if (itemsPanel != null)
                    itemsPanel.HoldOn = false;
            }

            Model.CurrentPreset.UpdateDisplayIndices(false);
            Model.UpdatePlaylist(Model.CurrentPreset);
            // The recorded index is clamped to the new range. For example, with six clips,
            // removing 4 and the selected 5 leaves four clips, and min(5, 3) selects 3. Otherwise
            // the previous selection object is restored.
            if (selIndex != null)
            {
                int index = Math.Min((int)selIndex, Model.CurrentPreset.Clips.Count - 1);
                if (index >= Model.CurrentPreset.Clips.Count)
                    --index;
                if (index < 0 && Model.CurrentPreset.Clips.Count > 0)
                    index = 0;
                Model.CurrentPreset.SelectedClipIndex = index;
            }
            else
                Model.CurrentPreset.SelectedClip = selectedClip;
            // When playback is stopped in the playing preset, the clip now selected is cued.
            if (updatePlayhead && !Model.IsPlaying && Model.CurrentPreset == Model.PlayingPreset)
                Model.Play(Model.CurrentPreset.SelectedClip, true);
        }

        /// <summary>
        /// Accepts a double, an int, or a string parsed with the invariant culture, such as "12.5".
        /// Only selected streams and graphics get the new Duration and ClipOut. The playlist is
        /// rebuilt only if a clip changed, but the shortcut is echoed to the macro in every case.
        /// </summary>
        private void SetDurationHandler(ShortcutEventArgs e)
        {
            bool anyClipChanged = false;
            double? duration = null;
            if (e.Value != null)
            {
                if (e.Value.GetType() == typeof(double) || e.Value.GetType() == typeof(int))
                    duration = Convert.ToDouble(e.Value);

                if (e.Value.GetType() == typeof(string))
                {
                    double parsedDuration;
                    if (double.TryParse((string)e.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedDuration))
                        duration = parsedDuration;
                }
            }
            if (duration != null)
                foreach (ClipModel clip in MyListBox.SelectedItems)
                    if (clip.Type == DirectoryProperties.ShortcutType.Stream
                        || clip.Type == DirectoryProperties.ShortcutType.Graphic)
                    {
                        clip.Duration = duration.Value;
                        clip.ClipOut = duration.Value;
                        anyClipChanged = true;
                    }
            if ((Model != null) && anyClipChanged)
            {
                Model.ResetRecordUpdateTimer();
                Model.UpdatePlaylist(Model.PlayingPreset);
            }
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_set_duration", e);
        }

        /// <summary>
        /// Cancels a pending cut by clearing the cache, undimming the cut panels and releasing the
        /// static cut state.
        /// </summary>
        private void ClearCutItems()
        {
            _cachedItems = null;
            if (_itemsToCut == null)
                return;
            foreach (var clip in _itemsToCut)
            {
                var p = GetRootPanelFromItem(clip);
                if (p != null)
                    p.IsDragging = false;
            }

            _itemsToCut = null;
            _ddrToCut = null;
        }

        /// <summary>
        /// Copying always cancels a pending cut before the clipboard is replaced and the copy is
        /// echoed to the macro.
        /// </summary>
        private void CopyItems(bool automation = false)
        {
            ClearCutItems();
            Clipboard.SetDataObject(CreateObjectData(automation));
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_copy_selected", null);
        }

        /// <summary>
        /// Without an index, the paste goes after the last selected clip in display order or after
        /// SelectedClipIndex, and stays null when neither exists. Clips in the custom format take
        /// precedence over a file list.
        /// </summary>
        private void PasteItems(int? index)
        {
            if (index == null && Model != null && Model.CurrentPreset != null)
            {
                if (SelectedItems != null && SelectedItems.Count() > 0)
                    index = Model.CurrentPreset.Clips.IndexOf(SelectedItems.OrderBy(x => x.DisplayIndex + (x.IsBoundTransition ? 0.1 : 0)).Last()) + 1;
                else if (Model.CurrentPreset.SelectedClip != null)
                    index = Model.CurrentPreset.SelectedClipIndex + 1;
            }
            if (Clipboard.ContainsData("ZennoNia.IxteZo.Clip"))
            {
                AddFiles(index, false, false, Clipboard.GetData("ZennoNia.IxteZo.Clip") as ClipDataObject[]);
            }
            else if (Clipboard.ContainsFileDropList())
            {
                AddFiles(index, false, false, Clipboard.GetFileDropList());
            }
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_paste_selected", index.HasValue
                                                                                                                          ? index.Value
                                                                                                                          : (int?)null);
            // Completes a pending cut. The source deck's prefix comes from the clipboard's
            // DDRIndex when that is a valid deck index, its cached clips are removed through the
            // shortcut, and the cutting instance clears its cut state.
            if (_itemsToCut != null && _ddrToCut != null)
            {
                var prefix = ShortcutsPrefix;
                if (Clipboard.ContainsData("DDRIndex"))
                {
                    var otherDdr = (int)Clipboard.GetData("DDRIndex");
                    if (Model != null && otherDdr >= 0 && otherDdr < Model.AllDDRs.DDRs.Count)
                        prefix = Model.AllDDRs.DDRs[otherDdr].ShortcutsPrefix;
                }
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(prefix + "_remove_currently_cached_clips",
                                                                                 new ShortcutEventArgs { ShortcutName = prefix + "_remove_currently_cached_clips" },
                                                                                 ShortcutProcessing.Normal, true);
                _ddrToCut.ClearCutItems();
            }
        }
        #region IDDRSwitchedOnOffMain

        /// <summary>
        /// Marks the deck as on output. Playback starts only when the playing preset has auto-play
        /// and auto-play is not already running.
        /// </summary>
        public void DDRSwitchedOnMain()
        {
            if (Model == null)
                return;
            Model.IsCurrentlyOnOutput = true;
            if ((Model.PlayingPreset == null) || !(Model.PlayingPreset.AutoPlayEnabled) || Model.IsAutoPlaying)
                return;

            // If the playlist was extendedy played, seek back to the beginning.
            if (Model.IsPerformingExtendedPlay && !Model.PlayingPreset.SingleClipEnabled)
            {
                Model.Seek(Model.PlayingPreset, 0);
                Model.IsPerformingExtendedPlay = false;
            }

            // If we might have a transition selected back the playlist up by one entry to I-frame the transition.
            if (Model.CurrentPreset != null && Model.CurrentPreset.SelectedClip != null)
	            if (Model.CurrentPreset.SelectedClip.IsBoundTransition)
		            if (Model.PlayingClip == null || Model.PlayingClip.IsPaused)
    		            Model.CurrentPreset.SelectedClipIndex--;

            TransportPlay();
        }

        /// <summary>
        /// Returns unless the deck is on output. It clears the on-output and auto-play flags,
        /// remembering whether auto-play had been activated. Presets without auto-play, and not
        /// activated, stop here.
        /// </summary>
        public void DDRSwitchedOffMain(bool extendPlay = false)
        {
            bool autoPlayInActivated = false;
            if (Model != null)
            {
                if (!Model.IsCurrentlyOnOutput)
                    return;

                var autoPlaying = Model.IsAutoPlaying;
                autoPlayInActivated = Model.AutoPlayInActivated;
                Model.IsCurrentlyOnOutput = false;
                Model.IsAutoPlaying = false;
                Model.AutoPlayInActivated = false;
            }
            if (Model == null || Model.PlayingPreset == null || !(Model.PlayingPreset.AutoPlayEnabled || autoPlayInActivated))
                return;

            // Extended play keeps a running clip going and marks it, so that DDRSwitchedOnMain
            // rewinds to the start next time. Otherwise TransportStop pauses the running clip.
            Model.IsPerformingExtendedPlay = extendPlay && Model.IsPlaying;
            if (!extendPlay)
                TransportStop();
            
            if (Model == null || Model.PlayingPreset == null || Model.PlayingClip == null)
                return;

            // When the clip has passed its safe out point after auto-play activation, single-clip
            // mode is on, or the preset has reached its end, it advances one clip and pauses. The
            // next switch onto output then starts from that clip.
            if (!Model.IsPerformingExtendedPlay)
            {
                if ((autoPlayInActivated && Model.PlayingPreset.CurrentTime >= Model.PlayingClip.SafeClipOut) ||
                    Model.PlayingPreset.SingleClipEnabled ||
                    Model.PlayingPreset.ProjectTime >= Model.PlayingPreset.ProjectDuration)
                {
                    if (autoPlayInActivated && !Model.PlayingPreset.SingleClipEnabled)
                        Model.UpdatePlaylist(Model.PlayingPreset);
                    Model.DoTransport(+1, true);
                    Model.Pause();
                }
            }
        }

        #endregion
    }
}
