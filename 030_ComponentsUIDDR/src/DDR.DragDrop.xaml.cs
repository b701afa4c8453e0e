/*
 * Handles the DDR control's mouse and drag-and-drop work on its clip list, along with the
 * auto-play transition popup, the event-trigger popup and the transcode commands. A left press on
 * a clip records `_mouseDown`, `_mouseDownPos` and sometimes a pending `_selectingItemOnMouseUp`.
 * A later mouse move beyond 10 pixels starts a blocking DoDragDrop of the selected clips. On the
 * receiving side, DragEnter snapshots the visible item rectangles into `_itemsBounds`. DragOver
 * uses that snapshot to auto-scroll, light the bumpers and compute `_dropIndex`, and Drop inserts
 * the clips through AddFiles before ClearBumpers discards the snapshot. Most user actions are also
 * sent to the macro system as shortcuts named with ShortcutsPrefix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Xml.Serialization;
using Components.UI.Controls;
using Components.UI.CG;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.Models;
using Components.UI.Macros;
using Components.UI.Services;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.WindowedControls;
using Framework.Communication;
using Framework.UI;
using Framework.Versions;
using FrameWork.Communication;
using FrameWork.Data;
using FrameWork.UI;
using FrameWork.Versions;
using Framework.Video;
using System.Windows.Threading;
using Components.UI.Config;
using FrameWork.IO.FileMetadata;
using FrameWork.UI.PopUps;
using Components.UI.Services.LicenceChecks;
using FrameWork.Utilities;
using FrameWork.Time;

namespace Components.UI.DDR {
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    public partial class DDR : UserControl, IHasDeck, I_TabWithPresets, INotifyPropertyChanged, Interfaces.IDDRSwitchedOnOffMain {
        #region events

        /// <summary>
        /// Makes the transition presets in one WrapPanel behave like radio buttons. It clears every
        /// preset in the sender's panel, selects the sender, and stores the sender's Tag as the
        /// selected index on the playing preset. The Tag must hold integer text, because int.Parse
        /// throws otherwise. Comparing the panel with AutoPlayInTransitionsPanel decides whether
        /// the In or the Out index is written.
        /// </summary>
        private void AutoPlayTransitionSelected(object sender, RoutedEventArgs e) {
            if (!(sender is Onyx_TransitionPreset)) return;

            WrapPanel panel = Components.UI.Controls.ControlsHelper.FindSpecificParent<WrapPanel>(sender as Onyx_TransitionPreset);
            // The whole panel is cleared first, so after the next line exactly one preset in this
            // panel is selected.
            if (panel != null) Components.UI.Controls.ControlsHelper.FindAllCntrlsOfTypeTAndDoAction(panel, (Onyx_TransitionPreset transP) => transP.IsSelected = false);
            (sender as Onyx_TransitionPreset).IsSelected = true;

            if (Model == null) {
                return;
            }

            // Without a playing preset the visual selection still changes, but no index is stored.
            if (Model.PlayingPreset != null) {
                int i = int.Parse((sender as Onyx_TransitionPreset).Tag.ToString());
                if (panel == AutoPlayInTransitionsPanel) Model.PlayingPreset.AutoPlayInSelectedTransitionIndex = i;
                else Model.PlayingPreset.AutoPlayOutSelectedTransitionIndex = i;
            }
        }

        private void AutoPlayPopupCloseButtonClicked(object sender, RoutedEventArgs e) {
            AutoPlayPopup.IsOpen = false;
        }

        /// <summary>
        /// Seeds the event-trigger popup from the right-clicked clip and then opens it. Null, empty
        /// or "[none]" macro names are all shown as "[none]".
        /// </summary>
        private void EventTriggers_Click(object sender, EventArgs e) {
            if (MyListBox.SelectedItem == null)
                return;

            // The handler is detached while the popup is seeded. Otherwise setting SelectedOnEvent
            // and SelectedOffEvent here would raise PropertyChanged and copy these values onto
            // every selected clip before the user picks anything.
            EventTriggers_Popup.PropertyChanged -= OnEventTriggerPropertyChanged;
            if (PlaylistItemRightClicked != null) {
                if (string.IsNullOrEmpty(PlaylistItemRightClicked.StartMacroName) || PlaylistItemRightClicked.StartMacroName == "[none]") {
                    EventTriggers_Popup.SelectedOnEvent = "[none]";
                }
                else {
                    EventTriggers_Popup.SelectedOnEvent = PlaylistItemRightClicked.StartMacroName;
                }


                if (string.IsNullOrEmpty(PlaylistItemRightClicked.StopMacroName) || PlaylistItemRightClicked.StopMacroName == "[none]") {
                    EventTriggers_Popup.SelectedOffEvent = "[none]";
                }
                else {
                    EventTriggers_Popup.SelectedOffEvent = PlaylistItemRightClicked.StopMacroName;
                }

            }
            EventTriggers_Popup.PropertyChanged += OnEventTriggerPropertyChanged;
            EventTriggers_Popup.Open();
        }

        /// <summary>
        /// Writes the popup's choice onto every currently selected clip, not only onto the
        /// right-clicked one. Only the two named properties are handled; any other property change
        /// is ignored.
        /// </summary>
        private void OnEventTriggerPropertyChanged(object sender, PropertyChangedEventArgs e) {
            IEnumerable<ClipModel> selitems = SelectedItems;
            if (selitems == null) {
                return;
            }
            if (e.PropertyName == "SelectedOnEvent") {
                foreach (ClipModel clip in selitems) {
                    clip.StartMacroName = EventTriggers_Popup.SelectedOnEvent;
                }
            }
            else if (e.PropertyName == "SelectedOffEvent") {
                foreach (ClipModel clip in selitems) {
                    clip.StopMacroName = EventTriggers_Popup.SelectedOffEvent;
                }
            }
        }


        #region config
        private void OnSelectedItemChanged(object sender, EventArgs e) {

        }

        private void ConfigContinue(object sender, EventArgs e) {

        }

        /// <summary>
        /// Reacts only when the property becomes true; setting it back to false restores nothing.
        /// It resizes the popup and both panel grids to fixed sizes and collapses the ninth child
        /// (index 8) of each transitions panel. Each panel must therefore hold at least nine
        /// children.
        /// </summary>
        private static void DP_TransitionsLayoutChanged(object sender, DependencyPropertyChangedEventArgs e) {
            DDR control = sender as DDR;
            if (control == null || !((bool)e.NewValue)) {
                return;
            }

            control.AutoPlayPopup.Width = 513;
            control.AutoPlayPopup.Height = 135;
            control.AutoPlayInTransitionsPanelGrid.Width = 245;
            control.AutoPlayInTransitionsPanelGrid.Height = 72;
            control.AutoPlayInTransitionsPanel.Children[8].Visibility = Visibility.Collapsed;

            control.AutoPlayOutTransitionsPanelGrid.Width = 245;
            control.AutoPlayOutTransitionsPanelGrid.Height = 72;
            control.AutoPlayOutTransitionsPanel.Children[8].Visibility = Visibility.Collapsed;
        }
        #endregion config

        #region drag & drop
        /// <summary>
        /// Starts a drag only after a recorded left press, and only when no drag is already
        /// running. The threshold is 10 pixels on either axis. For example, a press at (100,50) and
        /// a move to (108,55) does nothing, while a move to (112,55) starts the drag because the X
        /// distance is 12.
        /// </summary>
        private void MyListBox_MouseMove(object sender, MouseEventArgs e) {
            if (!_mouseDown || _isDragging) {
                return;
            }
            // The button can be released without this control seeing the mouse up. Clearing
            // `_mouseDown` here stops a stale press from starting a drag later.
            if (Mouse.LeftButton != MouseButtonState.Pressed) {
                _mouseDown = false;
                return;
            }
            Point mouseDownPos = e.GetPosition(MyListBox);
            if (Math.Abs(_mouseDownPos.X - mouseDownPos.X) < 10 && Math.Abs(_mouseDownPos.Y - mouseDownPos.Y) < 10)
                return;
            // Get the dragged ListViewItem
            _draggingItems = new ClipPanel[MyListBox.SelectedItems.Count];

            int index = -1;
            foreach (object item in MyListBox.SelectedItems) {
                index++;
                ClipPanel panel = GetRootPanelFromItem(item as ClipModel);
                if (panel != null) {
                    panel.IsDragging = true;
                }
                _draggingItems[index] = panel;
            }
            _dropIndex = null;
            // Holding Ctrl at the moment the drag starts makes it a copy; otherwise the drag is
            // offered as a move.
            bool isCopy = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;

            // Before dragging, the selection is sent to the macros, a copy of it is announced, and
            // the selected clips are cached. The remove shortcut below, and the one in Drop, act
            // on that cache.
            SendSelectionToMacro();
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = ShortcutsPrefix + "_copy_selected";
            args.Value = 1;
            Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);

            Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_cache_currently_selected_clips", new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_cache_currently_selected_clips" }, ShortcutProcessing.GroupSequential, true);
         
            _dropOnDDR = false;
            _isDragging = true;
            // DoDragDrop blocks until the drop finishes or is cancelled. While it runs, Drop can
            // run and set `_dropOnDDR`. The flags are reset afterwards so the next press starts
            // clean.
            DragDropEffects effect = DragDrop.DoDragDrop(this, CreateObjectData(true), isCopy ? DragDropEffects.Copy : DragDropEffects.Move);
            _isDragging = false;
            _selectingItemOnMouseUp = null;
            _mouseDown = false;
            //result of D&D
            if (_dropOnDDR && effect == DragDropEffects.Move) {
                Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_remove_currently_cached_clips", new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_remove_currently_cached_clips" }, ShortcutProcessing.GroupSequential, true);
                return;
            }
            //clear dragging items
            if (_draggingItems != null) {
                foreach (ClipPanel item in _draggingItems) {
                    if (item != null) {
                        item.IsDragging = false;
                    }
                }
                _draggingItems = null;
            }
        }

        /// <summary>
        /// Accepts the custom clip format with whatever effects the source allows, and accepts
        /// dropped files only as Copy. Any other data is refused with None.
        /// </summary>
        internal DragDropEffects CheckDragOver(IDataObject data, DragDropEffects allowedEffects) {
            if (data.GetDataPresent("ZennoNia.IxteZo.Clip"))
                return allowedEffects;
            if (data.GetDataPresent(DataFormats.FileDrop))
                return DragDropEffects.Copy;
            return DragDropEffects.None;
        }

        /// <summary>
        /// Walks up the visual tree from the hit element and returns the first ListViewItem found.
        /// The walk stops at MyListBox, so elements outside the list give null. The sender argument
        /// is not used.
        /// </summary>
        private ListViewItem GetListViewItemFromEvent(object sender, object originalSource) {
            DependencyObject source = originalSource as DependencyObject;
            if (source != null) {
                for (DependencyObject dep = source; dep != null && dep != MyListBox; dep = VisualTreeHelper.GetParent(dep)) {
                    ListViewItem lvi = dep as ListViewItem;
                    if (lvi != null) {
                        return lvi;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches depth-first for the first element whose type is exactly ScrollViewer. A
        /// subclass of ScrollViewer would not match. Returns null when none is found.
        /// </summary>
        private ScrollViewer GetScrollviewer(FrameworkElement fe) {
            if (fe == null) {
                return null;
            }
            if (fe.GetType() == typeof(ScrollViewer)) {
                return (ScrollViewer)fe;
            }
            ScrollViewer res = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++) {
                FrameworkElement elem = VisualTreeHelper.GetChild(fe, i) as FrameworkElement;
                res = GetScrollviewer(elem);
                if (res != null) {
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Builds `_itemsBounds`, a snapshot of the visible clip panels and their rectangles
        /// relative to MyListBox. It probes the points (10,0), (10,10) and so on up to (10,40) to
        /// find the topmost visible item, then walks the clips from that item's index. Containers
        /// that are not realized are skipped. If no probe hits anything, the existing snapshot is
        /// left untouched.
        /// </summary>
        private void CreateItemsBounds() {
            HitTestResult res = null;
            for (int i = 0; i < 5; i++) {
                if ((res = VisualTreeHelper.HitTest(MyListBox, new Point(10, 10 * i))) != null) break;
            }
            if (res == null) {
                return;
            }
            //now get the item
            ListViewItem firstItem = GetListViewItemFromEvent(null, res.VisualHit);
            // Falls back to the first clip when the hit is not inside a ListViewItem holding a
            // ClipModel.
            int firstIndex = 0;
            if (firstItem != null) {
                ClipModel clip = firstItem.Content as ClipModel;
                if (clip != null) {
                    firstIndex = Model.CurrentPreset.Clips.IndexOf(clip);
                }
            }
            //and go through the list of all visible items
            List<KeyValuePair<ClipPanel, Rect>> bounds = new List<KeyValuePair<ClipPanel, Rect>>();
            // Position i in the resulting array is the position in the visible snapshot, not the
            // clip's index in the preset. Canvas_DragOver maps it back to a clip index.
            for (int index = firstIndex; index < Model.CurrentPreset.Clips.Count; index++) {
                ClipModel clip = Model.CurrentPreset.Clips[index];
                ListViewItem item = MyListBox.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
                if (item != null) {
                    Rect bound = item.TransformToAncestor(MyListBox).TransformBounds(new Rect(0, 0, item.ActualWidth, item.ActualHeight));
                    ClipPanel panel = item.FindChild<ClipPanel>("LayoutRoot");
                    if (panel != null) {
                        bounds.Add(new KeyValuePair<ClipPanel, Rect>(panel, bound));
                    }                    
                    //check if we are out of the listview
                    if (bound.Top > MyListBox.ActualHeight) {
                        break;
                    }
                }

            }
            _itemsBounds = bounds.ToArray();
        }

        /// <summary>
        /// Shows the drop overlay and builds the bounds only once per drag. ClearBumpers sets
        /// `_itemsBounds` to null, so the next drag rebuilds it.
        /// </summary>
        private void MyListBox_DragEnter(object sender, DragEventArgs e) {
            dragGrid.Visibility = System.Windows.Visibility.Visible;
            if (_itemsBounds != null) {
                return;
            }
            //look for the first item in the list now
            CreateItemsBounds();
        }

        /// <summary>
        /// Completes a selection that was deferred at mouse down so that pressing an already
        /// selected clip could still start a drag. In multi-select mode the click toggles that clip
        /// off. In single-select mode it collapses the selection to that clip. The press state is
        /// cleared in every case.
        /// </summary>
        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (_selectingItemOnMouseUp != null) {
                if (MultiSelect) {
                    if (MyListBox.SelectedItems.Contains(_selectingItemOnMouseUp)) {
                        MyListBox.SelectedItems.Remove(_selectingItemOnMouseUp);
                    }
                }
                else {
                    ClipModel clip = _selectingItemOnMouseUp;
                    MyListBox.SelectedItems.Clear();
                    MyListBox.SelectedItem = clip;
                }
                SendSelectionToMacro();
            }
            _selectingItemOnMouseUp = null;
            _mouseDown = false;
        }

        /// <summary>
        /// In single-select mode, a release over the Add_Button inside a bound transition's
        /// ThePresetItself control opens the transition file browser. The event is handled so the
        /// normal click behaviour does not also run.
        /// </summary>
        private void LayoutRoot_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            ClipPanel panel = FindRootPanel(sender);
            ClipModel clip = FindItemFromVisual(sender);
            //process statuses button
            if ((panel != null) && !MultiSelect && clip != null && clip.IsBoundTransition) {
                // First Check we are on the botton of the the clip and not over it.
                Onyx_TransitionPreset onyx_TransitionPreset = panel.FindChild<Onyx_TransitionPreset>("ThePresetItself");
                //If there is no transtion control then don't do shit
                if (onyx_TransitionPreset != null && onyx_TransitionPreset.IsMouseOver) {
                    OnyxToggleButton addButton = onyx_TransitionPreset.FindChild<OnyxToggleButton>("Add_Button");

                    if (addButton != null && addButton.IsMouseOver) {
                        // we over ride default behaviour.
                        e.Handled = true;
                        OpenTransitionFilebrowser(onyx_TransitionPreset);
                    }
                }
            }
        }

        /// <summary>
        /// Remembers the clip under a right click; EventTriggers_Click later seeds the popup from
        /// it.
        /// </summary>
        private void LayoutRoot_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
                PlaylistItemRightClicked = FindItemFromVisual(sender) as ClipModel;
        }

        /// <summary>
        /// Handles a left press on a clip in several cases: multi-select toggling, swallowing
        /// presses on a transition's add button, double-click playback, and deferring selection on
        /// an already selected clip. Every path that does not return early records the press for
        /// drag detection and focuses the clip's container.
        /// </summary>
        private void LayoutRoot_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            ClipPanel panel = FindRootPanel(sender);
            ClipModel clip = FindItemFromVisual(sender);
            // In multi-select mode a single click adds an unselected clip at once. The panel's
            // HoldOn flag is set for just the duration of that add. A click on an already selected
            // clip is instead left to mouse up, so it can still become a drag.
            if (clip != null && MultiSelect && e.ClickCount == 1) {
                if (!MyListBox.SelectedItems.Contains(clip)) {
                    DDRItemsPanel wrapPanel = GetWrapPanel();
                    if (wrapPanel != null) {
                        wrapPanel.HoldOn = true;
                    }
                    MyListBox.SelectedItems.Add(clip);
                    if (wrapPanel != null) {
                        wrapPanel.HoldOn = false;
                    }
                    SendSelectionToMacro();
                }
                else {
                    _mouseDown = true;
                    _mouseDownPos = e.GetPosition(MyListBox);
                    _selectingItemOnMouseUp = clip;
                }
                e.Handled = true;
                return;
            }
            //process statuses button
            if ((panel != null) && clip != null && clip.IsBoundTransition) {
                // First Check we are on the botton of the the clip and not over it.
                Onyx_TransitionPreset onyx_TransitionPreset = panel.FindChild<Onyx_TransitionPreset>("ThePresetItself");
                //If there is no transtion control then don't do shit
                if (onyx_TransitionPreset != null && onyx_TransitionPreset.IsMouseOver) {
                    OnyxToggleButton addButton = onyx_TransitionPreset.FindChild<OnyxToggleButton>("Add_Button");

                    if (addButton != null && addButton.IsMouseOver) {
                        // we over ride default behaviour.
                        e.Handled = true;
                        return;
                    }
                }
            }
            if (clip != null) {
                if (e.ClickCount > 1) {
                    e.Handled = true;
                    // A double-click on a bound transition previews it when the model supports
                    // transitions. Otherwise a valid clip ends any transition preview and is
                    // played.
                    if (Model != null && Model.SupportsTransiton && clip.IsBoundTransition) {
                        Model.PreviewTransition(clip);
                    }
                    else
                        if (Model != null && clip.IsValid) {
                        if (Model.PreviewingTransition) {
                            Model.EndPreviewTransition();
                        }
                        bool shouldPlay = true;
                        // When another clip of the visible preset is playing, and the entry next
                        // to it in the direction of the target is a transition, playback skips
                        // rather than restarts. For example, if DisplayIndex 3 is playing, 5 is
                        // double-clicked and the entry after the playing clip is a transition,
                        // then Skip(2) runs and Play is not called.
                        if (Model.SupportsTransiton && Model.PlayingPreset == Model.CurrentPreset && Model.IsPlaying && Model.PlayingClip != clip) {
                            int index = Model.PlayingPreset.Clips.IndexOf(Model.PlayingClip);
                            if (clip.DisplayIndex > Model.PlayingClip.DisplayIndex && Model.PlayingPreset.Clips.Count > index + 1 && Model.PlayingPreset.Clips[index + 1].IsTransition
                                || clip.DisplayIndex < Model.PlayingClip.DisplayIndex && index > 0 && Model.PlayingPreset.Clips[index - 1].IsTransition) {
                                Model.Skip(clip.DisplayIndex - Model.PlayingClip.DisplayIndex);
                                shouldPlay = false;
                            }
                        }
                        if (shouldPlay) {
                            // Double-clicking the clip that is already playing seeks its preset
                            // back to 0. Any other clip makes the current preset the playing one
                            // before Play.
                            if (Model.PlayingClip != null && Model.PlayingClip == clip) {
                                Model.Seek(Model.PlayingPreset, 0, true);
                            }
                            else {
                                Model.PlayingPreset = Model.CurrentPreset;
                            }
                            Model.Play(clip, shouldResetCrop: false);
                        }

                        // The macro notification below is sent only for clips whose file exists.
                        if (string.IsNullOrEmpty(clip.Path) || !clip.FileExists) return;

                        ShortcutEventArgs shortcut = new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_play_file" };
                        shortcut.SetValue("path", clip.Path);
                        var path = clip.Path.ToLower();
                        // The index is the clip's position among clips sharing the same path,
                        // compared case-insensitively. For example, with three clips pointing at
                        // one file, double-clicking the second one sends index 1.
                        shortcut.SetValue("index", Model.CurrentPreset.Clips.Where(x => (x.Path ?? "").ToLower() == path).ToList().IndexOf(clip));

                        Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_play_file", shortcut);

                    }
                    return;
                }
                else if ((Keyboard.Modifiers == ModifierKeys.None) && MyListBox.SelectedItems.Contains(clip)) {
                    //let's wait for a mouse up
                    _selectingItemOnMouseUp = clip;
                    //still check for Transcode indicator
                    var rootPanel = GetRootPanelFromItem(clip);
                    if (rootPanel != null) {
                        var indicator = rootPanel.FindName("Transcode_Progress_Indicator_grid") as FrameworkElement;
                        if (indicator != null && indicator.IsMouseOver) {
                            // that ensures that it's a programmatic call of the function with a sender
                            TranscodeClickIcon(indicator, null);

                        }
                    }


                    e.Handled = true;
                }

            }
            // Every path that reaches this point records the press, so MyListBox_MouseMove can
            // measure the drag threshold from here.
            _mouseDown = true;
            _mouseDownPos = e.GetPosition(MyListBox);
            //check items focus
            ListViewItem item = MyListBox.ItemContainerGenerator.ContainerFromItem(clip) as ListViewItem;
            if (item == null) {
                return;
            }
            FocusManager.SetFocusedElement(MyListBox, item);
        }
        #endregion drag & drop
        #endregion events

        #region overrides
        /// <summary>
        /// Marks as playing the Preset_Dock control named "Preset" plus the index of the model's
        /// playing preset, and clears the mark on the others. At most MaxNumPresets controls are
        /// visited. The loop stops at the first name that FindName cannot resolve.
        /// </summary>
        private void DDRModel_PlayingPresetChanged(object sender, EventArgs e) {
            if (Model == null) {
                return;
            }
            PresetModel playingPreset = Model.PlayingPreset;
            for (int i = 0; i < Math.Min(Model.Presets.Count, PresetDock.MaxNumPresets); i++) {
                string name = "Preset" + i.ToString();
                Preset preset = (Preset)Preset_Dock.FindName(name);
                if (preset == null) {
                    return;
                }
                preset.IsPlaying = (playingPreset == Model.Presets[i]);
            }
        }

        /// <summary>
        /// Resets the time display and the scrub bar to the ClipIn of the new playing clip, or to 0
        /// when there is none. It then scrolls the list to that clip and raises Thumbnail.
        /// </summary>
        private void DDRModel_PlayingClipChanging(object sender, EventArgs e) {
            double position = Model != null && Model.PlayingPreset != null && Model.PlayingPreset.PlayingClip != null ? Model.PlayingPreset.PlayingClip.ClipIn : 0;
            UpdateTimeElipseUI(position);
            ScrubBar.Value = position;
            // Need to update the clip when we advance to the next clip
            if (Model != null && Model.PlayingPreset != null) {
                ScrollToIndex(Model.PlayingPreset.Clips.IndexOf(Model.PlayingPreset.PlayingClip));
            }
            NotifyPropertyChanged("Thumbnail");
        }
        #endregion overrides

        #region drag&drop
        /// <summary>
        /// Inserts dragged clips or dropped files at `_dropIndex`. It sets `_dropOnDDR` so a drag
        /// started from this control knows the drop landed here. A drop counts as an internal move
        /// only when the effect is Move and the data carries a DDRIndex equal to this control's
        /// DDRIndex.
        /// </summary>
        public DragDropEffects Drop(IDataObject data, DragDropEffects effects) {
            _dropOnDDR = true;
            DragDropEffects res = DragDropEffects.None;
            if (data.GetDataPresent("ZennoNia.IxteZo.Clip")) {
                ClipDataObject[] items = data.GetData("ZennoNia.IxteZo.Clip") as ClipDataObject[];
                bool internalMove = effects == DragDropEffects.Move && data.GetDataPresent("DDRIndex") && Convert.ToInt32(data.GetData("DDRIndex")) == DDRIndex;
                if (!internalMove) {
                    foreach (ClipDataObject item in items) {
                        if (item != null) {
                            item.Id = null; // get a new id for safety
                        }
                    }
                }

                ClipModel currentPlayingClip = null;
                try {
                    // For an internal move, the NLE is locked and the playing clip is remembered.
                    // The clip Ids are kept in this case, so after the cached originals are
                    // removed, PlayingClip can be re-pointed by Id to the re-inserted copy.
                    if (internalMove) {
                        Model.LockNLE();
                        currentPlayingClip = Model.PlayingPreset != null ? Model.PlayingPreset.PlayingClip : null;
                    }
                    bool cache = effects == DragDropEffects.Move;
                    AddFiles(_dropIndex, false, cache, items);
                    if (internalMove) {
                        Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_remove_currently_cached_clips", new ShortcutEventArgs() { ShortcutName = ShortcutsPrefix + "_remove_currently_cached_clips" }, ShortcutProcessing.GroupSequential, true);

                        if (Model.PlayingPreset != null && currentPlayingClip != null) {
                            Model.PlayingPreset.PlayingClip = Model.PlayingPreset.Clips.FirstOrDefault(clip => clip.Id == currentPlayingClip.Id);
                        }
                    }
                }
                finally {
                    if (internalMove) {
                        Model.UnlockNLE();
                        Model.UpdatePlaylist(Model.PlayingPreset);
                    }
                }
                res = effects;
                // Override the behaviour here, since we're doing this manually
                if (internalMove)
                    res = DragDropEffects.Copy;
            }
            else if (data.GetDataPresent(DataFormats.FileDrop)) {
                // Dropped files are always added as a copy at the computed index.
                AddFiles(_dropIndex, files: (string[])data.GetData(DataFormats.FileDrop));
                res = DragDropEffects.Copy;
            }
            // After a successful drop, a drop at index 0 refreshes the selected preset's thumbnail
            // from the new first clip on the UI thread. A drop with no index sends "-2" to the
            // select-clips macro. Either way, the paste is announced with the index, or with null.
            if (res != DragDropEffects.None) {
                if (_dropIndex != null) {
                    if (_dropIndex == 0) {
                        NetUtilities.InvokeIfNecessary(() => {
                            //for the presets thumbnail, temporarily capture the first thumbnail (clip[0])
                            var firstClip = FindRootPanel(Model.CurrentPreset.Clips[0]);
                            Preset_Dock.SelectedPreset.ThumbnailImageSource = Model.CurrentPreset.Clips.Count < 1 || firstClip == null ? null : firstClip.Thumbnail;
                            //generate thumbnail capture for the preset
                            GenerateThumbnailForPreset(Preset_Dock.SelectedPreset);
                        });
                    }
                }
                else {
                    Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_clips", "-2");
                }
                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_paste_selected", _dropIndex != null ? _dropIndex.Value : (int?)null);
            }

            return res;
        }

        /// <summary>
        /// Computes the effect and the drop position while a drag moves over the list. Auto-scroll
        /// runs at most once per 50 ms. For example, with a list height of 500 and a pointer at Y
        /// 420, which is above 400, the list scrolls down 10 pixels. Near the top it scrolls up
        /// unless the offset is already 0. After a scroll the bounds snapshot is rebuilt.
        /// </summary>
        private void Canvas_DragOver(object sender, DragEventArgs e) {
            e.Handled = true;
            e.Effects = CheckDragOver(e.Data, e.AllowedEffects);
            if (e.Effects == DragDropEffects.None) {
                return;
            }
            if (_itemsBounds == null) {
                return;
            }
            Point p = e.GetPosition(MyListBox);
            int delta = 0;
            if (_scrollViewer == null) {
                _scrollViewer = GetScrollviewer(MyListBox);
            }
            if ((DateTime.Now - _lastAutoScrollTime).TotalMilliseconds > 50) {
                if (p.Y > MyListBox.ActualHeight * 0.8) {
                    delta = 10;
                }
                else if (p.Y < MyListBox.ActualHeight * 0.2 && _scrollViewer.VerticalOffset != 0) {
                    delta = -10;
                }
            }
            if (delta != 0) {
                _scrollViewer.ScrollToVerticalOffset(_scrollViewer.VerticalOffset + delta);
                _lastAutoScrollTime = DateTime.Now;
                CreateItemsBounds();
            }
            _dropIndex = null;
            // Each snapshot rectangle is split into a left half, which means insert before item i,
            // and a right half widened by 5 pixels, which means insert after it (i+1). For
            // example, if the pointer is in the right half of snapshot item 1, index 2 is chosen,
            // and `_dropIndex` becomes the preset index of snapshot item 2's clip, say 7 when that
            // clip is the eighth in the preset.
            for (int i = 0; i < _itemsBounds.Length; i++) {
                KeyValuePair<ClipPanel, Rect> item = _itemsBounds[i];
                bool left = new Rect(item.Value.Left, item.Value.Top, item.Value.Width / 2, item.Value.Height).Contains(p);
                bool right = new Rect(item.Value.Left + item.Value.Width / 2, item.Value.Top, item.Value.Width / 2 + 5, item.Value.Height).Contains(p);
                // A left bumper also stays on when the previous item's right bumper is lit, so the
                // gap between two items shows both sides.
                item.Key.LeftBumber = left || (i > 0 && _itemsBounds[i - 1].Key.RightBumper);
                item.Key.RightBumper = right;
                int? index = null;
                if (left) index = i;
                else if (right) index = i + 1;
                //the bumper on current item shows the index, that is shown to left of the current item
                //so let's show right bumper on the previous item
                if ((i > 0) & left) {
                    _itemsBounds[i - 1].Key.RightBumper = true;
                }
                //the same for left bumper to show that it's right of the current item
                if ((i < _itemsBounds.Length - 1) & right) {
                    _itemsBounds[i + 1].Key.LeftBumber = true;
                }
                // An index equal to the snapshot length, from the right half of the last snapshot
                // item, has no clip to map to, so `_dropIndex` stays null. Clips not found in the
                // preset also leave it null.
                if (index != null && Model != null && !(Model.CurrentPreset == null || index.Value >= _itemsBounds.Length)) {
                    ClipModel clip = FindItemFromVisual(_itemsBounds[index.Value].Key);
                    _dropIndex = Model.CurrentPreset.Clips.IndexOf(clip);
                    if (_dropIndex != null && _dropIndex < 0) {
                        _dropIndex = null;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the drop overlay, switches off every bumper in the snapshot, and discards the
        /// snapshot so the next DragEnter rebuilds it.
        /// </summary>
        private void ClearBumpers() {
            dragGrid.Visibility = System.Windows.Visibility.Collapsed;
            if (_itemsBounds == null) {
                return;
            }
            foreach (KeyValuePair<ClipPanel, Rect> item in _itemsBounds) {
                item.Key.RightBumper = item.Key.LeftBumber = false;
            }
            _itemsBounds = null;
        }

        private void dragGrid_DragLeave(object sender, DragEventArgs e) {
            e.Handled = true;
            ClearBumpers();
        }

        /// <summary>
        /// Runs the shared Drop logic with the event's data and allowed effects. It reports the
        /// resulting effect back to the drag source and then clears the drop visuals.
        /// </summary>
        private void dragGrid_Drop(object sender, DragEventArgs e) {
            e.Handled = true;
            e.Effects = Drop(e.Data, e.AllowedEffects);
            ClearBumpers();
        }

        private void dragGrid_MouseDown(object sender, EventArgs e) {
            ClearBumpers();
        }

        #endregion drag&drop

        /// <summary>
        /// Takes the distinct paths of the selected clips, grouped by exact string. It then queues
        /// every clip in the current preset whose path matches one of them case-insensitively, so
        /// duplicates of a file that are not selected are queued too. The transcode is then
        /// announced to the macros.
        /// </summary>
        private void TranscodeClick(object sender, EventArgs e) {
            if (Model == null || SelectedItems == null) {
                return;
            }
            string[] paths = SelectedItems.GroupBy(x => x.Path).Select(x => x.Key).ToArray();
            for (int i = 0; i < paths.Length; i++) {
                string path = paths[i];
                var clipsWithPath = Model.CurrentPreset.Clips.Where(x => String.Compare(x.Path, path, true) == 0);
                foreach (ClipModel clip in clipsWithPath) {
                    Transcoder.Instance.Add(clip);
                }
            }

            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_transcode_selected", null);

        }

        private void TranscodeClickIcon(object sender, MouseEventArgs e) {
            TranscodeClickIcon(sender);
        }

        /// <summary>
        /// Queues the panel's clip unless no panel or clip is found, the clip is already
        /// transcoding, or ShouldTranscode is false.
        /// </summary>
        internal static void TranscodeClickIcon(object sender) {
            ClipPanel panel = FindRootPanel(sender);

            if (panel == null || panel.Clip == null || panel.Clip.IsTranscoding) return;
            if (!panel.Clip.ShouldTranscode) {
                return;
            }
            Transcoder.Instance.Add(panel.Clip);
        }

        /// <summary>
        /// Cancels transcoding once for each distinct path among the selected clips.
        /// </summary>
        private void CancelTranscodeClick(object sender, EventArgs e) {
            if (Model == null || SelectedItems == null) {
                return;
            }
            string[] paths = SelectedItems.GroupBy(x => x.Path).Select(x => x.Key).ToArray();
            foreach (string path in paths) {
                Transcoder.Instance.Cancel(path);
            }
        }

        private void CancelAllTranscodingClicked(object sender, EventArgs e) {
            Transcoder.Instance.CancelAll();
        }
    }
}
