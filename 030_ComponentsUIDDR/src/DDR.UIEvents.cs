/*
 * Handles the DDR control's mouse, scrub bar, list selection and thumbnail events, and reacts to
 * changes in its time dependency properties. Moving the mouse near one edge of the control opens
 * or clears the preset dock. The hit zone narrows after a move inside the control and widens again
 * when the mouse leaves. Clip time changes drive the scrub bar, the progress width of the playing
 * clip's panel and the near-end auto play logic. The scrub handlers share _movingScrubbar,
 * _moveScrubEnded and scrubButtonMouseDown with those callbacks so that a manual scrub is not
 * overwritten. Selection changes go to the model and are sent to macros as clip indices, and
 * thumbnail events can borrow another clip's image before queuing generation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Linq;
using Components.UI.DDR.Controls;
using Components.UI.DDR.Controls.ItemRenderers;
using Components.UI.DDR.Models;
using Components.UI.Macros;
using Components.UI.Services;
using Components.UI.Shortcuts;
using Components.UI.Styles.Controls;
using Components.UI.VideoControls;
using Framework.UI;
using Processing.FileReader;
using Components.UI.DDR.Interfaces;
using Components.UI.Controls;
using Components.UI.VideoControls.PresetDock;
using Components.UI.WindowedControls;
using CondorDataObjects;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Interfaces.Entities;
using Framework.Win32Utilities;
using Framework.Communication;
using Components.UI.MSCommunication;
using Framework.UI.Video;
using Components.UI.Config;
using Framework.Data;

namespace Components.UI.DDR
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    public partial class DDR : UserControl, IHasDeck, I_TabWithPresets, INotifyPropertyChanged, IDDRSwitchedOnOffMain
    {
        /// <summary>
        /// Decides what a mouse move means from the type name of the element directly under the
        /// mouse: list scrolling, a scroll bar drag, or entry into the preset dock edge zone.
        /// </summary>
        void DDRMouseMove(object sender, MouseEventArgs e)
        {
            // Hides the drag overlay on every move before any other check, so it stays hidden even
            // when the method returns early.
            dragGrid.Visibility = Visibility.Hidden;
            if (e.MouseDevice.DirectlyOver == null)
                return;

            string result = e.MouseDevice.DirectlyOver.GetType().Name;
            // While a scroll bar drag is in progress and the mouse is still on a Thumb or Border,
            // the dock is cleared and the drag flag is kept. Passing over the dock zone during the
            // drag therefore does not open it.
            if ((result == "Thumb" || result == "Border") && _userDraggingScrollbar)
            {
                Preset_Dock.ClearDockAnim();
                return;
            }
            // Any other element under the mouse ends the scroll bar drag state.
            _userDraggingScrollbar = false;

            // With the left button held over the list or its scroll parts, the dock is cleared. A
            // press on a Thumb starts the drag state that is checked above.
            if (e.LeftButton == MouseButtonState.Pressed && (result == "ScrollViewer" || result == "Playlist2" || result == "ListView" || result == "Thumb"))
            {
                Preset_Dock.ClearDockAnim();
                if (result == "Thumb")
                    _userDraggingScrollbar = true;
                return;
            }
            
            // The dock zone is the leftmost _presetDockHitWidth pixels when OnLeftSide is set, and
            // the rightmost otherwise. It is ignored while the cursor is overridden with
            // Cursors.None. Inside the zone, only the part above the add button and scrub bar
            // heights opens the dock. Example: with ActualHeight 600, Add_Button 40 and ScrubBar
            // 30, Y below 530 opens it and anything lower clears it.
            if (this.OnLeftSide)
            {
                if (e.GetPosition(this).X < _presetDockHitWidth && Mouse.OverrideCursor != Cursors.None)
                    if (e.GetPosition(this).Y < this.ActualHeight - Add_Button.ActualHeight - ScrubBar.ActualHeight)
                        Preset_Dock.MouseOverSpace(sender, e);
                    else
                        Preset_Dock.ClearDockAnim();
            }
            else if (e.GetPosition(this).X > this.ActualWidth - _presetDockHitWidth && Mouse.OverrideCursor != Cursors.None)
                if (e.GetPosition(this).Y < this.ActualHeight - Add_Button.ActualHeight - ScrubBar.ActualHeight)
                    Preset_Dock.MouseOverSpace(sender, e);
                else
                    Preset_Dock.ClearDockAnim();
            // The skinny width is set after the test, so the first move after entering is checked
            // with whatever width DDRMouseLeave left (the wide one). Every later move uses the
            // skinny width.
            _presetDockHitWidth = DDR.SkinnyPresetDockMouseHitWidth;
            Preset_Dock.TriggerOpenOnWideArea = false;
        }

        /// <summary>
        /// Clears the dock and restores the wide hit zone and wide-area trigger for the next entry
        /// into the control.
        /// </summary>
        private void DDRMouseLeave(object sender, MouseEventArgs e)
        {
            Preset_Dock.ClearDockAnim();

            _presetDockHitWidth = DDR.WidePresetDockMouseHitWidth;
            Preset_Dock.TriggerOpenOnWideArea = true;
        }

        private void Single_Checkbox_Changed(object sender, RoutedEventArgs e)
        {
            if (Model != null && Model.CurrentPreset != null && Model.PlayingPreset != null)
            {
                PresetModel p = Model.CurrentPreset;
                PresetModel pp = Model.PlayingPreset;
            }
        }

        /// <summary>
        /// Callback for ClipCurrentTimeProperty. Besides moving the scrub bar and the progress bar,
        /// it detects when the playing preset nears its end and then starts auto play out or the
        /// end-of-playlist handling.
        /// </summary>
        private static void DP_ClipCurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DDR control = d as DDR;
            if (control == null)
                return;

            if (!control._movingScrubbar)
            { //basically, if we're manually scrubbing, don't do anything to disturb it
                // The scrub bar follows the time only while playing, or once more than two seconds
                // have passed since a scrub began (_moveScrubEnded is set when scrubbing starts).
                // This keeps a paused seek the user just made from being pulled back by a late
                // time update.
                if ((control.Model != null && control.Model.IsPlaying) || (DateTime.Now - control._moveScrubEnded).TotalSeconds > 2.0)
                    control.ScrubBar.Value = (double)e.NewValue;
                // The auto play checks run only when the shown preset is the playing one, a clip
                // is playing, and neither auto play out nor an auto play in progress is active.
                if (control.Model != null && control.Model.CurrentPreset == control.Model.PlayingPreset && control.Model.PlayingClip!=null)
                {
                    if (!control.Model.AutoPlayOutActivated && !control.Model.IsAutoPlaying && control.Model.IsPlaying)
                    {
                        // True when the preset time is within one transition of the project end.
                        // The transition length is at least 0.1 s and is scaled by the preset and
                        // clip speed percentages. Example: auto play in active with
                        // ShowONTransitionSpeed 2, preset speed 100 and clip speed 50 give a 1 s
                        // window, so with ProjectDuration 30 the flag is true from 29 s on.
                        bool nearEndOfClip = control.Model.PlayingPreset.ProjectTime >= (control.Model.PlayingPreset.ProjectDuration - Math.Max(0.1, ((control.Model.AutoPlayInActivated) ? control.Model.ShowONTransitionSpeed : control.Model.TransitionSpeed)) * (control.Model.PlayingPreset.Speed / 100d) * (control.Model.PlayingClip.Speed / 100d));

                        PresetModel pm = (control.Model.PlayingPreset ?? control.Model.CurrentPreset);
                        // With a switcher row other than index 0 and auto play in active, auto
                        // play out starts inside the end window without checking
                        // IsCurrentlyOnOutput or _canAutoPlay.
                        if (pm.AutoPlaySwitcherIndex != 0 && control.Model.AutoPlayInActivated && control.Model.PlayingPreset != null)
                        { 
                            if (nearEndOfClip)
                            {
                                // _autoPlayClip records the clip that triggered auto play. It is
                                // cleared whenever the time moves back out of the end window.
                                control._autoPlayClip = control.Model.PlayingClip;
                                control.Model.IsAutoPlaying = true;
                                control.Model.AutoPlayOut(false);                                
                            }
                            else if (!nearEndOfClip)
                            {
                                lock (control) { control._autoPlayClip = null; }
                            }
                        }
                        else if (control.Model.IsCurrentlyOnOutput)
                        {
                            // When on output, _canAutoPlay gates the end-of-clip action. The
                            // branch below sets it back to true once the time is outside the end
                            // window.
                            if (nearEndOfClip && control._canAutoPlay)
                            {
                                if (control.Model.AutoPlayInActivated && control.Model.PlayingPreset != null)
                                { 
                                    control._autoPlayClip = control.Model.PlayingClip;
                                    control.Model.IsAutoPlaying = true;
                                    control.Model.AutoPlayOut(false);
                                }
                                else if (control.Model.PlayingPreset != null && control.Model.PlayingPreset.AutoPlayEnabled && !control.Model.PlayingPreset.LoopEnabled )
                                {
                                    control._autoPlayClip = null;
                                    control.Model.IsAutoPlaying = true;
                                    control.NearEndOfPlaylist(control, new EventArgs());
                                }
                            }
                            else if (!nearEndOfClip)
                            {
                                lock (control)
                                {
                                    control._autoPlayClip = null;
                                    control._canAutoPlay = true;
                                }
                            }
                        }
                    }
                }
            }
            // The progress bar is updated on every time change, even during a manual scrub.
            // Negative times are clamped to zero.
            control.UpdateTimeElipseUI(Math.Max(0d, Convert.ToDouble(e.NewValue)));
        }
        /// <summary>
        /// Mirrors the playlist time into the main timecode display, which OnUserTimeInput and the
        /// deck Maximum, Minimum and FrameRate members also read.
        /// </summary>
        private static void DP_PlaylistCurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DDR control = d as DDR;
            if (control == null)
                return;

            control.TheTimeCodeDisplay.Seconds = (double)e.NewValue;
        }
        /// <summary>
        /// Mirrors the embedded clip time into the second display, which Timecode2_OnUserTimeInput
        /// reads back.
        /// </summary>
        private static void DP_ClipCurrentEmbeddedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DDR control = d as DDR;
            if (control == null)
                return;

            control.TimeCodeDisplay2.Seconds = (double)e.NewValue;
        }
        /// <summary>
        /// A change to the clip in or out point changes the progress ratio, so the ratio is
        /// recomputed from the current clip time.
        /// </summary>
        private static void DP_ClipInOutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DDR control = d as DDR;
            if (control == null)
                return;

            control.UpdateTimeElipseUI((double)control.GetValue(ClipCurrentTimeProperty));
        }
        /// <summary>
        /// Sets the playing clip's ProgressWidth to the played share of its duration, in pixels of
        /// the panel's Elapsed_Time_bkg element. The element is looked up by name once per clip
        /// panel and cached in _bgPanel, with its panel in _bgPanelClip. Example: ActualWidth 200,
        /// ClipIn 5, time 8 and CalculatedDuration 12 give 200 * 3 / 12 = 50. Times before ClipIn
        /// give 0, and a duration of zero or less gives 0 rather than dividing.
        /// </summary>
        private void UpdateTimeElipseUI(double time)
        {
            if (this.Model != null && (this.Model.CurrentPreset == this.Model.PlayingPreset)&& this.Model.PlayingClip != null)
            {
                ClipPanel cp = this.GetRootPanelFromItem(this.Model.PlayingClip);
                if (cp != null)
                {
                    if (this._bgPanel == null || cp != this._bgPanelClip)
                    {
                        this._bgPanel = cp.FindName("Elapsed_Time_bkg") as FrameworkElement;
                        this._bgPanelClip = cp;
                    }
                    if (this._bgPanel != null)
                    {
                        this.Model.PlayingClip.ProgressWidth =
                        this.Model.PlayingClip.CalculatedDuration <= 0d ? 0d :
                        (this._bgPanel.ActualWidth * (Math.Max(0d, time - this.Model.PlayingClip.ClipIn) / this.Model.PlayingClip.CalculatedDuration));

                    }
                }
            }
        }

        /// <summary>
        /// Starts a scrub from the scrub bar's own event. Time callbacks stop moving the bar, the
        /// press time is kept for UpdateTime, and the handler records whether playback was running
        /// without auto play in so ScrubBar_MouseLeftButtonUp can resume it.
        /// </summary>
        private void ScrubBarStartedScrubbing(object sender, EventArgs e)
        {
            this.scrubButtonMouseDown = true;
            this.scrubButtonMouseDownTime = DateTime.Now;
            _movingScrubbar = true;
            _moveScrubEnded = DateTime.Now;
            _playingBeforeScrubbing = (this.Model != null && this.Model.IsPlaying && (!this.Model.AutoPlayInActivated));
        }
        /// <summary>
        /// Ends the scrub state. Playback is resumed only in ScrubBar_MouseLeftButtonUp.
        /// </summary>
        private void ScrubBarFinishedScrubbing(object sender, EventArgs e)
        {
            this.scrubButtonMouseDown = false;
            _movingScrubbar = false;
        
        }
        /// <summary>
        /// Sets the same state as ScrubBarStartedScrubbing for a direct mouse press. It also stops
        /// recording item updates until ScrubBar_PreviewMouseUp turns them back on.
        /// </summary>
        private void ScrubBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Model != null)
            {
                Model.UpdateRecordingItemsEnabled = false;
                this.Model.ResetRecordUpdateTimer();
            }
            this.scrubButtonMouseDown = true;
            this.scrubButtonMouseDownTime = DateTime.Now;
            _movingScrubbar = true;
            _moveScrubEnded = DateTime.Now;
            _playingBeforeScrubbing = (this.Model != null && this.Model.IsPlaying && (!this.Model.AutoPlayInActivated));
            this.Focus();
        }
        /// <summary>
        /// Turns recording item updates back on and clears the press flag. _movingScrubbar is
        /// cleared separately by ScrubBar_MouseLeftButtonUp or ScrubBarFinishedScrubbing.
        /// </summary>
        private void ScrubBar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Model != null)
            {
                Model.UpdateRecordingItemsEnabled = true;
                this.Model.ResetRecordUpdateTimer();
            }
            this.scrubButtonMouseDown = false;
            this.Focus();
        }

        private bool scrubButtonMouseDown = false;
        private DateTime scrubButtonMouseDownTime;
        /// <summary>
        /// Each value change seeks the playing preset and sends macros the time relative to the
        /// playing clip's in point. Example: value 12.5 with ClipIn 10 sends 2.5. Nothing is sent
        /// without a playing clip.
        /// </summary>
        private void ScrubBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // While the bar is pressed, each change restarts the record update timer.
            if (this.scrubButtonMouseDown && this.Model != null)
            {
                this.Model.ResetRecordUpdateTimer();
            }
            if (this.Model == null || this.Model.PlayingClip == null)
                return;
            UpdateTime(e.NewValue);
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_scrub_to_time_from_beginning", e.NewValue - this.Model.PlayingClip.ClipIn);
        }
        /// <summary>
        /// Resumes playback only if it was running before the scrub started.
        /// </summary>
        private void ScrubBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _movingScrubbar = false;
            if (this.Model != null && _playingBeforeScrubbing)
            {
                this.Model.Play();
            }
            this.Focus();
        }
        /// <summary>
        /// The third Seek argument is false only when Control is held during a mouse-pressed scrub
        /// that has lasted at least 0.5 s. Example: Control held 0.3 s after the press still passes
        /// true, while at 0.8 s it passes false.
        /// </summary>
        private void UpdateTime(double time)
        {
            this.Model.Seek(this.Model.PlayingPreset, time, ((Keyboard.Modifiers & ModifierKeys.Control) == 0) || !scrubButtonMouseDown || (DateTime.Now - scrubButtonMouseDownTime).TotalSeconds < 0.5);
        }

        #region button clicks that edit existing clips

        /// <summary>
        /// Marks the press as handled and clears _mouseDown, so the speaker button's press is not
        /// treated as a press on the item.
        /// </summary>
        public void MouseDownSpeaker(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            _mouseDown = false;
        }
        /// <summary>
        /// Opens AL_Popup next to the speaker button with the clip panel's data. If the clip is not
        /// already selected, the selection is replaced by it. If it is part of a multi-selection,
        /// that selection is kept.
        /// </summary>
        public void MouseUpSpeaker(object sender, RoutedEventArgs e)
        {

            e.Handled = true;
            _mouseDown = false;
            ClipPanel cp = FindRootPanel(sender);
            if (cp == null)
                return;
            ClipModel source = FindItemFromVisual(sender);
            if (!MyListBox.SelectedItems.Contains(source))
            {
                MyListBox.SelectedItems.Clear();
                MyListBox.SelectedItem = source;
            }
            AL_Popup.DataContext = cp.DataContext;
            AL_Popup.PlacementTarget = sender as UIElement;
            AL_Popup.IsOpen = true;
        }
        /// <summary>
        /// Activates the main window again after the popup closes.
        /// </summary>
        private void Al_popup_closed(object sender, EventArgs e)
        {
            if (Application.Current != null && Application.Current.MainWindow != null)
                Application.Current.MainWindow.Activate();
        }

        /// <summary>
        /// Marks clicks inside the popup as handled so they stop there.
        /// </summary>
        public void PopupHandleClicks(object sender, RoutedEventArgs e) { e.Handled = true; }

        #endregion

        #region Focus and Scroll
        public void SetFocus()
        {
            MyListBox.Focus();
        }
        /// <summary>
        /// Scrolls the wrap panel to an item index. Nothing happens while the mouse is over the
        /// list, for a negative index, for an empty list, or before the first item container
        /// exists. The scroll viewer is found once and cached in _scrollViewer.
        /// </summary>
        public void ScrollToIndex(int ind)
        {

            if (_scrollViewer == null)
                _scrollViewer = GetScrollviewer(MyListBox);

            if (!MyListBox.IsMouseOver && ind >= 0 && MyListBox.Items.Count > 0 && _scrollViewer != null)
            {
                // The first container's width is taken as every item's width.
                ListViewItem lvi = MyListBox.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                if (lvi == null)
                    return;

                int itemwidth = (int)lvi.ActualWidth;
                if (itemwidth <= 0)
                    return;
                // Stops if no whole item fits in a row, which also covers a viewer narrower than
                // one item. An item width of zero has already stopped above.
                int ItemsPerRow = (int)_scrollViewer.ActualWidth / itemwidth;
                if (ItemsPerRow < 1)
                    return;
                DDRItemsPanel wrapPanel = this.GetWrapPanel();
                if (wrapPanel != null)
                    wrapPanel.ScrollToItemIndex(ind);
            }

        }


        #endregion

        #region Deck Implementation
        /// <summary>
        /// The deck commands call the transport handlers with a null sender and null arguments.
        /// </summary>
        public void DeckPrevClip() { TransportBackward(null, null); }
        public void DeckNextClip() { TransportForward(null, null); }
        public void DeckStop() { TransportStop(null, null); }
        public void DeckPlay() { TransportPlay(null, null); }

        /// <summary>
        /// The deck range and frame rate come from the main timecode display.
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
        public Brush WarningColor { get { return null; } }
        public TimeCodeDisplay MasterTimeCodeDisplay
        {
            get { return TheTimeCodeDisplay; }
        }
        #endregion

        /// <summary>
        /// Returns the thumbnail of the playing clip's panel. It is null when no clip is playing,
        /// the current preset has no clips, or the panel has no container yet.
        /// </summary>
        public ImageSource Thumbnail
        {
            get
            {
                if (Model != null && Model.CurrentPreset != null && Model.CurrentPreset.Clips.Count > 0 && Model.PlayingClip != null)
                {
                    ClipPanel cp = GetRootPanelFromItem(Model.PlayingClip);
                    if (cp != null)
                        return cp.Thumbnail;
                }
                return null;
            }
        }

        #region Events

        public bool HasPlayback { get { return Model != null && Model.HasPlayback; } }
        #endregion

        /// <summary>
        /// Moves keyboard focus to the list when it is pressed.
        /// </summary>
        private void MyListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(sender is ListView)
            { 
                ((ListView)sender).Focus();
            }
        }
        /// <summary>
        /// A double click on empty list space (nothing, or the ScrollViewer itself directly under
        /// the mouse) acts like the add button. The call goes through a task that waits 10 ms and
        /// then invokes on the dispatcher, so it runs outside this mouse handler.
        /// </summary>
        private void MyListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            IInputElement elem = e.MouseDevice.DirectlyOver;
            if (elem == null || elem is ScrollViewer)
            {
                e.Handled = true;
                Task.Run(delegate
                {
                    Thread.Sleep(10);
                    Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        AddClicked(MyListBox, null);
                    });
                });
            }
        }

        /// <summary>
        /// Reacts to a clip's thumbnail change by marking its panel as having no thumbnail and
        /// queuing generation. A NotReload event is ignored when the panel already has a thumbnail.
        /// </summary>
        private void ClipThumbnailChanged(object sender, DDRModel.ClipThumbnailEventArgs e)
        {
            NotifyPropertyChanged("Thumbnail");
            ClipPanel cp = GetRootPanelFromItem(MyListBox, e.Clip);
            if (cp == null)
                return;
            if (e.NotReload && cp.HasThumbnail)
                return;
            cp.HasThumbnail = false;
            bool genThumb = false;
            // The counter limits how many upcoming changes may borrow another clip's image. Each
            // borrow decrements it under the lock.
            lock (_lookForSimilarThumbnailReferenceCount)
            {
                if ((int)_lookForSimilarThumbnailReferenceCount > 0)
                {
                    _lookForSimilarThumbnailReferenceCount = (int)_lookForSimilarThumbnailReferenceCount - 1;
                    genThumb = true;
                }
            }
            if (genThumb)
            {
                ClipModel similarThumbClip = null;
                // The first other clip with the same non-empty thumbnail path wins immediately.
                // Failing that, the last other clip with the same file path is used. Generation is
                // queued below in either case.
                foreach (ClipModel dim in MyListBox.Items.Cast<ClipModel>())
                {
                    if (dim != e.Clip)
                    {
                        if (!string.IsNullOrEmpty(dim.ThumbnailPath) && dim.ThumbnailPath == e.Clip.ThumbnailPath)
                        {
                            similarThumbClip = dim;
                            break;
                        }
                        else if (dim.Path == e.Clip.Path)
                            similarThumbClip = dim;
                    }
                }
                if (similarThumbClip != null)
                {
                    ClipPanel cp2 = GetRootPanelFromItem(similarThumbClip);
                    if (cp2 != null)
                        cp.Thumbnail = cp2.Thumbnail;
                }
            }
            ThumbnailGenerator.Instance.Add(cp, e.Clip, false);
            // Lets LayoutRoot_ThumbnailChanged set the preset bin thumbnail again.
            _canSetPresetBinThumbnail = true;
        }

        /// <summary>
        /// Selection saved by ClipsAddStarted and restored by ClipsAdded once the list has been
        /// repopulated.
        /// </summary>
        private ClipModel[] _cachedItems;
        /// <summary>
        /// Holds the wrap panel layout while clips are being added, and caches the selection when
        /// asked.
        /// </summary>
        private void DDRModel_ClipsAddStarted(object sender, DDRModel.ClipsAddStartEventArgs e)
        {
            DDRItemsPanel dp = GetWrapPanel();
            if (dp != null)
                dp.HoldOn = true;
            if (e.CacheSelection)
                _cachedItems = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
        }

        /// <summary>
        /// When asked, removes selected items that were not in the cached selection, reselects the
        /// cached ones and clears the cache. It then releases the panel hold, redoes the layout and
        /// scrolls to the selection.
        /// </summary>
        private void DDRModel_ClipsAdded(object sender, DDRModel.ClipsAddedEventArgs e)
        {
            if (Model == null || Model.CurrentPreset == null)
                return;
            DDRItemsPanel dp = GetWrapPanel();
            if (e.RetrieveSelection && _cachedItems != null)
            {
                var c = MyListBox.SelectedItems.Cast<ClipModel>().ToArray();
                var d = _cachedItems.ToList();
                foreach (ClipModel g in c)
                {
                    if (!d.Contains(g))
                        MyListBox.SelectedItems.Remove(g);
                }
                MyListBox.SelectItems(d);
                _cachedItems = null;
            }
            if (dp != null)
                dp.HoldOn = false;
            UpdateItemsLayout(true);
            ScrollToSelectedItem();
        }

        /// <summary>
        /// Instance handler for panel initialization; it passes this control's model.
        /// </summary>
        internal void ItemVisual_Initialized(object sender, EventArgs e) { ItemVisual_Initialized(this.Model, sender as ClipPanel, false); }
        /// <summary>
        /// Queues thumbnail generation for a newly initialized clip panel. It skips panels that
        /// already have a thumbnail, clips set to ignore thumbnails on load, empty paths and
        /// missing files. It is static so it can serve panels with any model, and fromPopup is
        /// passed through to the generator.
        /// </summary>
        internal static void ItemVisual_Initialized(DDRModel model, ClipPanel clipPanel, bool fromPopup)
        {

            if (model == null)
                return;
            ClipModel clip = FindItemFromVisual(clipPanel);
            if (clip == null)
                return;

            if (!(clipPanel.HasThumbnail || clip.IgnoreThumbnailOnLoad || string.IsNullOrEmpty(clip.Path) || !clip.FileExists))
            { 
                ThumbnailGenerator.Instance.Add(clipPanel, clip, fromPopup);
            }
        }

        /// <summary>
        /// Opens title editing for the clip behind the gear and marks the event handled.
        /// </summary>
        public void TitleGearMouseUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            ClipModel clip = FindItemFromVisual(sender);
            if (clip == null)
                return;
            Model.EditTitle(this.Model.CurrentPreset, clip);
        }
        /// <summary>
        /// Same title editing from the menu, for the selected clip of the current preset.
        /// </summary>
        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Model == null || MyListBox.SelectedItem == null)
                return;
            Model.EditTitle(this.Model.CurrentPreset, MyListBox.SelectedItem as ClipModel);
        }

        /// <summary>
        /// The first clip of the current preset provides the selected preset's bin thumbnail. It
        /// proceeds only when _canSetPresetBinThumbnail is set or the preset has no image yet, and
        /// it skips the default placeholder image. After generating, the flag stays false until
        /// ClipThumbnailChanged sets it again.
        /// </summary>
        private void LayoutRoot_ThumbnailChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Thumbnail");
            if (Preset_Dock.SelectedPreset == null || Model == null || Model.CurrentPreset == null || (!_canSetPresetBinThumbnail && Preset_Dock.SelectedPreset.ThumbnailImageSource != null))
                return;
            ClipModel clip = FindItemFromVisual(sender);
            if (clip == null || string.IsNullOrEmpty(clip.Path))
                return;
            ClipPanel cp = FindRootPanel(sender);
            if (clip != null && cp != null && cp.HasThumbnail && cp.Thumbnail != null)
            {
                if (Model.CurrentPreset.Clips.IndexOf(clip) == 0)
                {
                    if (ThumbnailGenerator.IsDefaultThumbnail(cp.Thumbnail))
                        return;
                    _canSetPresetBinThumbnail = false;
                    GenerateThumbnailForPreset(Preset_Dock.SelectedPreset);
                }
            }
        }

        /// <summary>
        /// Fires the mark in shortcut for the in button and mark out for any other sender.
        /// </summary>
        private void InOutButton_Clicked(object sender, RoutedEventArgs e)
        {
            Shortcuts.GetShortcuts().TriggerShortcut(ShortcutsPrefix + "_mark_" + (sender == IN_Point_button ? "in" : "out"));
        }

        /// <summary>
        /// A typed main timecode jumps by its difference from the current project time. Example:
        /// typing 40 at ProjectTime 25 jumps 15 s forward.
        /// </summary>
        private void OnUserTimeInput(object sender, EventArgs e)
        {
            if (Model == null || Model.PlayingPreset == null)
                return;
            Model.Jump(TheTimeCodeDisplay.Seconds - Model.PlayingPreset.ProjectTime, false);
        }

        /// <summary>
        /// A typed clip timecode becomes clip-relative by subtracting the clip's StartTime, with a
        /// floor of 0. Example: typing 70 with StartTime 60 seeks to 10.
        /// </summary>
        private void Timecode2_OnUserTimeInput(object sender, EventArgs e)
        {
            if (Model == null || Model.PlayingPreset == null || Model.PlayingClip == null || !(sender is TimeCodeDisplay))
                return;
            Model.Seek(Model.PlayingPreset, Math.Max(0.0, (((TimeCodeDisplay)sender).Seconds) - Model.PlayingClip.StartTime), true);
        }

        /// <summary>
        /// Depth-first search returning the first descendant of type T. Each child's subtree is
        /// searched before the next sibling, the parent itself is not tested, and null means no
        /// match.
        /// </summary>
        static T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            T child = null;
            int c = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < c; i++)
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

        /// <summary>
        /// Finds the list's items panel under its ItemsPresenter. It is null until the template has
        /// produced that presenter.
        /// </summary>
        private DDRItemsPanel GetWrapPanel()
        {
            ItemsPresenter ip = GetVisualChild<ItemsPresenter>(MyListBox);
            if (ip != null)
                return GetVisualChild<DDRItemsPanel>(ip);
            return null;
        }

        /// <summary>
        /// Scrolls to the focused selected item, or else to the given index, or else to
        /// SelectedIndex. It does nothing while the current preset is loading, with no selection,
        /// or when the list is shorter than the selected item's container.
        /// </summary>
        private void ScrollToSelectedItem(int? index = null)
        {
            if (Model != null && Model.CurrentPreset != null && Model.CurrentPreset.Loading)
                return;
            if (MyListBox.SelectedItem == null)
                return;
            ListViewItem lvi = MyListBox.ItemContainerGenerator.ContainerFromItem(MyListBox.SelectedItem) as ListViewItem;
            if (lvi != null && MyListBox.ActualHeight < lvi.ActualHeight)
                return;
            DDRItemsPanel r = GetWrapPanel();
            if (r == null)
                return;
            foreach (object o in MyListBox.SelectedItems)
            {
                if (o is ClipModel)
                {
                    ListViewItem lvi2 = MyListBox.ItemContainerGenerator.ContainerFromItem(o) as ListViewItem;
                    if (lvi2 != null && lvi2.IsFocused)
                    {
                        // A focused selected container overrides any index passed in.
                        index = Model.CurrentPreset.Clips.IndexOf(o as ClipModel);
                        break;
                    }
                }
            }
            r.ScrollToItemIndex(index.HasValue ? index.Value : MyListBox.SelectedIndex);

        }

        /// <summary>
        /// Clears the pending mouse-up selection, publishes SelectedItems, keeps the selection
        /// visible, informs macros and syncs the model with this control as the source.
        /// </summary>
        private void MyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _selectingItemOnMouseUp = null;
            SelectedItems = MyListBox.SelectedItems.Cast<ClipModel>();
            ScrollToSelectedItem();
            SendSelectionToMacro();
            Model.SyncSelection(this, SelectedItems);
        }

        /// <summary>
        /// Sends the selection to macros. An empty selection sends deselect, all of more than one
        /// clip sends select all, and otherwise the indices in Clips are joined with commas.
        /// Example: clips 0 and 3 send "0,3". _sendSelectionToMacroDisabled suppresses one call and
        /// is reset by it. The flag is also reset when there is no preset or no clip.
        /// </summary>
        private void SendSelectionToMacro()
        {
            if (_sendSelectionToMacroDisabled || Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips.Count() == 0)
            {
                _sendSelectionToMacroDisabled = false;
                return;
            }

            if (MyListBox.SelectedItems.Count < 1)
                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_deselect_clips", null);
            else if (MyListBox.Items.Count > 1 && MyListBox.SelectedItems.Count == MyListBox.Items.Count)
                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_selectall_clips", null);
            else
            {
                var c = SelectedItems;
                string selectionIndices = c == null || c.Count() < 1 ? string.Empty : SelectedItems.Select(x => Model.CurrentPreset.Clips.IndexOf(x)).Aggregate("", (string ret, int x) => ret += x + ",");
                selectionIndices = selectionIndices.TrimEnd(',');
                Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_clips", selectionIndices);
            }
            // The shortcut state is refreshed after any of the three messages, but not after the
            // early return.
            UpdateSelectionState();
        }

        /// <summary>
        /// Stores the selection as shortcut state with every index followed by a pipe. Example:
        /// clips 0 and 3 give "0|3|", and the trailing separator is kept, unlike in the macro
        /// message.
        /// </summary>
        private void UpdateSelectionState()
        {
            if (Model == null || Model.CurrentPreset == null || Model.CurrentPreset.Clips.Count() == 0)
                return;
            var c = SelectedItems;
            string selectionIndices = c == null || c.Count() < 1 ? string.Empty : SelectedItems.Select(x => Model.CurrentPreset.Clips.IndexOf(x)).Aggregate("", (string ret, int x) => ret += x + "|");
            Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_select_clips", selectionIndices);
        }

        /// <summary>
        /// Joins the file paths with a pipe after each one, so two files a and b give "a|b|". A
        /// null array sends nothing.
        /// </summary>
        private void SendAddClipsToMacro(params string[] files)
        {
            if (files == null)
                return;
            string filePaths = files.Aggregate("", (ret, x) => ret = ret + x + "|");
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_add_clips", filePaths);
        }

        /// <summary>
        /// Keeps the selection in view after a resize.
        /// </summary>
        private void MyListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ScrollToSelectedItem();
        }

        /// <summary>
        /// Refreshes the transition buttons for the newly chosen switcher row.
        /// </summary>
        private void ShowOnSwitcherPaneChanged(object sender, EventArgs e)
        {
            UpdateAutoPlayTransitions();
        }

        /// <summary>
        /// Binds ShowOnButton one-way to the model's AutoPlayInActivated before toggling. This
        /// replaces the check state the click set locally, so the button shows the model's state.
        /// It then toggles auto play and notifies macros.
        /// </summary>
        private void AutoPlayButtonClicked(object sender, EventArgs e)
        {
            if (e is RoutedEventArgs) (e as RoutedEventArgs).Handled = true;
            ShowOnButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("AutoPlayInActivated") { Source = Model, Mode = BindingMode.OneWay });
            if (Model == null)
                return;
            Model.ToggleAutoPlay();
            Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_show_on_switcher", null);
        }
        /// <summary>
        /// Refreshes the transition buttons and opens the popup to the left of the sender. The
        /// closed handler is removed before it is added, so repeated opens attach it only once.
        /// </summary>
        private void AutoPlaySettingsClicked(object sender, RoutedEventArgs e)
        {
            UpdateAutoPlayTransitions();
            AutoPlayPopup.Placement = PlacementMode.Left;
            AutoPlayPopup.PlacementTarget = sender as UIElement;
            AutoPlayPopup.IsOpen = true;
            AutoPlayPopup.Closed -= ActivateMainWindowOnPopupClosed;
            AutoPlayPopup.Closed += ActivateMainWindowOnPopupClosed;
        }

        /// <summary>
        /// Fills the auto play in and out panels from a switcher pane's transition presets. Pane 0
        /// is used when the playing preset auto plays on PGM, and otherwise the combobox row is
        /// used. An invalid index, a missing service or missing panels return null. Button 0 is the
        /// cut and button 1 the fade. Liveset presets are disabled, while empty paths and "fade"
        /// stay enabled. The selection follows the pane when resetSelection is set or no preset is
        /// playing, and otherwise follows the preset's own in or out index. The method returns the
        /// pane it used.
        /// </summary>
        private ISwitcherPane UpdateAutoPlayTransitions(bool resetSelection = false)
        {
            int i = Model != null && Model.PlayingPreset != null && Model.PlayingPreset.OnPGMAutoPlay ? 0 : AutoPlaySwitcherRowCombobox.SelectedIndex;
            ISwitcherPanesCollection col = ServiceResolver.ResolveService<ISwitcherPanesCollection>();
            if (i < 0 || col == null || col.Count <= i || AutoPlayInTransitionsPanel == null || AutoPlayOutTransitionsPanel == null)
                return null;
            ISwitcherPane p = col[i];
            if (p == null)
                return null;
            foreach (Panel panel in new[] { AutoPlayInTransitionsPanel, AutoPlayOutTransitionsPanel })
            {
                for (int j = 0; j < Math.Min(p.TransitionPresets.Length, AutoPlayInTransitionsPanel.Children.Count); j++)
                {
                    Onyx_TransitionPreset transBtn = panel.Children[j] as Onyx_TransitionPreset;
                    if (transBtn != null)
                    {
                        var path = p.TransitionPresets == null || j < 0 || j > p.TransitionPresets.Length ? string.Empty : p.TransitionPresets[j];
                        transBtn.Path = path;
                        bool enableButton = string.IsNullOrEmpty(path) || path.ToLower() == "fade" || path.GetFileExtension().ToLower() != ".liveset";
                        transBtn.IsCut = j == 0;
                        transBtn.IsFade = j == 1;

                        transBtn.IsEnabled = enableButton;
                        transBtn.IsSelected = j == (resetSelection || Model == null || Model.PlayingPreset == null ? p.SelectedTransitionIndex :
                                                        (panel == AutoPlayInTransitionsPanel) ? Model.PlayingPreset.AutoPlayInSelectedTransitionIndex : Model.PlayingPreset.AutoPlayOutSelectedTransitionIndex);
                    }
                }
            }
            return p;
        }
    }
}
