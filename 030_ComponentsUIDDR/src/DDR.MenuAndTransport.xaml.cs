/*
 * Drives the DDR clip list's context menu and its transport buttons. When the menu opens,
 * OnContextMenuOpened sets each item's visibility from the types of the selected clips, fills the
 * angle submenu from data read by GetAngeles, and rebuilds the share and send-to items according
 * to feature settings. The submenu openers tick the entry that matches a value shared by every
 * selected clip. The duration, speed, rename and comment handlers write back into the selected
 * ClipModel objects or into the model's selected clip. Transport handlers clear _moveScrubEnded,
 * call into Model, and then forward the action to macros under ShortcutsPrefix.
 */
#region Using directives

using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Markup;
using System.Xml.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Threading;

using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.CG;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls;
using Components.UI.Macros;
using Components.UI.DDR.Interfaces;
using Components.UI.DDR.Models;
using Framework.Communication.CLR;
using Framework.UI;
using static Framework.UI.AlternateStreams;
using Framework.UI.Localization;
using Framework.UI.Models;
using Framework.UI.Models.Version2;
using Framework.UI.Behaviors;
using Components.UI.FileBrowsers;
using FrameWork.Versions.CLR;
using Components.UI.DDR.Playlist;
using Components.UI.WindowedControls;
using RenameDialog = Components.UI.DDR.Playlist.RenameDialog;
using Processing.FileReader.Main.CLR;
using Processing.FileReader.Plugins.CLR;

#endregion

namespace Components.UI.DDR
{
    public partial class DDR
    {
        #region OnContextMenuOpened

        /// <summary>
        /// Runs on every opening of the list's context menu, so each visibility decision reflects
        /// the selection at that moment rather than any cached state.
        /// </summary>
        private void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // selectedClip is the primary selection, while items covers every selected clip and is
            // re-enumerated lazily by each LINQ call below.
            var selectedClip = MyListBox.SelectedItem as ClipModel;
            var items = MyListBox.SelectedItems.Cast<ClipModel>();
            // True when at least one selected clip is a transition; it decides between the
            // transition duration submenu and the still duration submenu.
            var any = items.Any(c => c.Type == DirectoryProperties.ShortcutType.Transition);

            TransitionSetDurationMenuItem.Visibility = selectedClip != null && any
                ? Visibility.Visible
                : Visibility.Collapsed;

            // The still duration submenu needs no transitions and every selected clip to be Still
            // or Color; e.g. a Still plus a Color shows it, while a Still plus a ProRes clip hides
            // it.
            StillSetDurationMenuItem.Visibility = selectedClip != null && !any && items.All(x =>
                x.Type == DirectoryProperties.ShortcutType.Still ||
                x.Type == DirectoryProperties.ShortcutType.Color) ?
                    Visibility.Visible :
                    Visibility.Collapsed;

            // Speed, audio level, split, thumbnail and title editing are decided by the primary
            // clip's type alone, not by the rest of the selection.
            SetSpeedMenuItem.Visibility = selectedClip != null && (selectedClip.Type == DirectoryProperties.ShortcutType.HighResPreview ||
                selectedClip.Type == DirectoryProperties.ShortcutType.ProRes)
                ? Visibility.Visible
                : Visibility.Collapsed;

            audioLevelMenuItem.Visibility = selectedClip != null && (selectedClip.Type == DirectoryProperties.ShortcutType.HighResPreview ||
                selectedClip.Type == DirectoryProperties.ShortcutType.ProRes ||
                selectedClip.Type == DirectoryProperties.ShortcutType.Transition)
                ? Visibility.Visible
                : Visibility.Collapsed;

            SplitMenuItem.Visibility = selectedClip != null && (selectedClip.Type == DirectoryProperties.ShortcutType.HighResPreview ||
                selectedClip.Type == DirectoryProperties.ShortcutType.ProRes)
                ? Visibility.Visible
                : Visibility.Collapsed;

            ThumbnailMenuItem.Visibility = selectedClip != null && (selectedClip.Type == DirectoryProperties.ShortcutType.HighResPreview)
                ? Visibility.Visible
                : Visibility.Collapsed;

            editTitleMenuItem.Visibility = selectedClip != null && selectedClip.Type == DirectoryProperties.ShortcutType.Color
                ? Visibility.Visible
                : Visibility.Collapsed;

            // This visibility is worked out before the item is rebuilt below. It is applied to the
            // instance from the previous opening here, and again to the freshly created item.
            Visibility showAddToPublishMenu = MyListBox.SelectedItems.Count > 0 && MyListBox.SelectedItems.Cast<ClipModel>().Any(x => x.IsTransition == false) ? Visibility.Visible : Visibility.Collapsed;
            // These fields hold the items created on an earlier opening and stay null until a
            // feature setting has created them once.
            if (addToPublishMenuItem != null)
                addToPublishMenuItem.Visibility = showAddToPublishMenu;

            // Send-to appears only when exactly one clip is selected and it is a Still or Color
            // clip.
            if(addToBuffersMenuItem != null)
                addToBuffersMenuItem.Visibility = MyListBox.SelectedItems.Count == 1 && selectedClip != null && (selectedClip.Type == DirectoryProperties.ShortcutType.Still || selectedClip.Type == DirectoryProperties.ShortcutType.Color) ? Visibility.Visible : Visibility.Collapsed;


            // The angle submenu is hidden and emptied first so entries built for a previously
            // selected clip never carry over.
            SelectAngleMenuItem.Visibility = Visibility.Collapsed;
            SelectAngleMenuItem.Items.Clear();

            // SelectedItems here is the control's own collection, not MyListBox.SelectedItems;
            // when it is null, import is disabled and cancel transcode is hidden.
            if (SelectedItems == null)
            {
                importMenuItem.IsEnabled = false;
                CancelTranscodeMenuItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Import is enabled if any selected item still needs transcoding, and cancel is
                // shown while any of them is transcoding.
                importMenuItem.IsEnabled = SelectedItems.Any(x => x.ShouldTranscode == true);
                CancelTranscodeMenuItem.Visibility = SelectedItems.Any(x => x.IsTranscoding) ? Visibility.Visible : Visibility.Collapsed;
            }


            // With no primary clip, the method stops here: no angles are listed and the share and
            // send-to items are neither removed nor rebuilt.
            if (selectedClip == null)
                return;

            var angles = GetAngeles(selectedClip);
            var anglesCount = 0;
            // Each angle becomes a checkable entry; the one whose path equals the clip's path,
            // compared case-insensitively, is checked, and entries whose file is missing are
            // disabled.
            foreach (var angle in angles)
            {
                try
                {
                    System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem
                    {
                        Header = angle.Title,
                        IsCheckable = true,
                        IsChecked = string.Compare(selectedClip.Path, angle.Path, true) == 0,
                        IsEnabled = System.IO.File.Exists(angle.Path)
                    };

                    // A per-iteration copy, so each click handler captures its own index instead
                    // of the final value of anglesCount.
                    var local = anglesCount;

                    // A click selects the angle locally by its index and then sends the same index
                    // to macros.
                    item.Click += (c, d) =>
                    {
                        SelectAngleIndexHandler(this, new ShortcutEventArgs("", local));

                        // Send shortcut to macro
                        Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_select_angle_index", local);
                    };

                    SelectAngleMenuItem.Items.Add(item);
                    // The counter advances only after a successful add, so an angle whose entry
                    // throws is skipped without using up an index.
                    anglesCount++;
                }
                catch
                {
                }
            }
            // The submenu is shown when at least one angle was read, even if every entry ended up
            // disabled.
            if (angles.Count > 0)
            {
                SelectAngleMenuItem.Visibility = Visibility.Visible;
            }

            // The dynamically added items from the previous opening are removed before new ones
            // are appended, so repeated openings do not pile up copies.
            if (MyListBox.ContextMenu != null && MyListBox.ContextMenu.Items != null)
            {
                if (addToPublishMenuItem != null)
                    MyListBox.ContextMenu.Items.Remove(addToPublishMenuItem);
                if (addToBuffersMenuItem != null)
                    MyListBox.ContextMenu.Items.Remove(addToBuffersMenuItem);
            }

            // Share social media menu
            if (FrameWork.Versions.CLR.Access.Setting("/features/share_social_media").Equals("true"))
            {
                // The share item is recreated on each opening, wired to Share_Click, given the
                // visibility computed above, and appended at the end of the menu.
                if (MyListBox.ContextMenu != null)
                {
                    ContextMenu cm = MyListBox.ContextMenu;
                    addToPublishMenuItem = new System.Windows.Controls.MenuItem();
                    addToPublishMenuItem.Header = Framework.UI.Localization.LocalizedString.GetStringResource("AddToShareQueue");
                    addToPublishMenuItem.Click += new RoutedEventHandler(Share_Click);
                    addToPublishMenuItem.Tag = null;
                    addToPublishMenuItem.Visibility = showAddToPublishMenu;
                    cm.Items.Add(addToPublishMenuItem);
                }
            }

            // Frame buffers menu
            if (FrameWork.Versions.CLR.Access.Setting("/features/supports_framebuffers").Equals("true"))
            {
                // Create and add frame buffer menu items
                if (MyListBox.ContextMenu != null)
                {
                    // Collects each frame-buffer column's long name, in GetColumnList order, as
                    // the headers of the send-to sub-items.
                    ContextMenu cm = MyListBox.ContextMenu;
                    List<string> columnNames = new List<string>();
                    foreach (var framebuffer in ColumnList.GetColumnList(ColumnType.FrameBuffer))
                        columnNames.Add(framebuffer.CustomLongName);
                    if (columnNames.Count > 0)
                    {
                        addToBuffersMenuItem = new System.Windows.Controls.MenuItem();
                        addToBuffersMenuItem.Header = Framework.UI.Localization.LocalizedString.GetStringResource("SendTo");
                        addToBuffersMenuItem.Visibility = MyListBox.SelectedItems.Count == 1 && (selectedClip.Type == DirectoryProperties.ShortcutType.Still || selectedClip.Type == DirectoryProperties.ShortcutType.Color) ? Visibility.Visible : Visibility.Collapsed;
                        // Enabled only while the model's selected clip is not a transition,
                        // through a binding on IsTransition with an inverting converter.
                        addToBuffersMenuItem.SetBinding(UIElement.IsEnabledProperty, new System.Windows.Data.Binding("Model.CurrentPreset.SelectedClip.IsTransition") { Source = this, Converter = new BooleanInverterConverter() });
                        cm.Items.Add(addToBuffersMenuItem);
                        for (int i = 0; i < columnNames.Count; i++)
                        {
                            string columnName = columnNames[i];
                            var menuItem = new System.Windows.Controls.MenuItem();
                            menuItem.Header = columnName;
                            menuItem.Click += new RoutedEventHandler(OnDDRMenuSendToOverlay);
                            addToBuffersMenuItem.Items.Add(menuItem);
                            // Tag records the zero-based position of the column in the
                            // GetColumnList order.
                            menuItem.Tag = i; 
                        }
                    }
                }
            }
        }
        #endregion OnContextMenuOpened
        #region GetAngles
        /// <summary>
        /// Returns the clip's recorded angles, or an empty list for a null clip, an empty path, a
        /// missing file, or any failure while reading. The XML must have an "angles" root with
        /// "angle" children carrying index, title and filename attributes.
        /// </summary>
        private List<Angle> GetAngeles(ClipModel clip)
        {
            var angles = new List<Angle>();
            if (clip == null || String.IsNullOrEmpty(clip.Path) || !clip.FileExists)
                return angles;
            try
            {
                FileStream fs = null;
                try
                {
                    // Alternate data streams exist only on NTFS, so the recorded-angles stream is
                    // probed only there; any error in that probe is swallowed and the sidecar file
                    // is tried next.
                    if (IoPathUtilities.DriveIsNTFS(clip.Path, true))
                    {
                        if (FileStreamSearcher.GetStreams(clip.Path).Any(x => x.StartsWith(":WELLEDEX_RecordedAngles")))
                            fs = API.NativeMethods.CreateFileStream(clip.Path + ":WELLEDEX_RecordedAngles", FileAccess.Read, FileMode.Open, FileShare.Read);
                    }
                }
                catch
                {
                }
                // Fallback sidecar file named by appending ".Angles" to the full clip path, e.g.
                // clip.mov becomes clip.mov.Angles.
                if (fs == null)
                {
                    if (File.Exists(clip.Path + ".Angles"))
                        fs = API.NativeMethods.CreateFileStream(clip.Path + ".Angles", FileAccess.Read, FileMode.Open, FileShare.Read);
                }

                if (fs != null)
                {
                    using (fs)
                    {
                        // The whole stream is read into memory with one Read call and decoded as
                        // UTF-8 before parsing.
                        var buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        var xml = XElement.Parse(Encoding.UTF8.GetString(buffer));
                        // Any root element name other than "angles" yields an empty list.
                        if (xml.Name != "angles")
                            return angles;

                        // Angles are ordered by their index attribute, and a missing or
                        // non-integer index sorts as 1000, after typical indexed entries; e.g.
                        // indexes 2, none, 0 come out as 0, 2, none. OrderBy is stable, so ties
                        // keep document order.
                        foreach (var ang in xml.Elements("angle").OrderBy(ang =>
                        {
                            var index = 0;
                            return ControlsHelper.TryGetValueFromAttribute<int>(ang, "index", out index) ? index : 1000;
                        }))
                        {
                            try
                            {
                                // Missing attributes become empty strings; an angle without a
                                // filename gets an empty path, which File.Exists rejects, so its
                                // menu entry is disabled.
                                angles.Add(new Angle(
                                    ang.Attribute("title") != null ? ang.Attribute("title").Value : "",
                                    ang.Attribute("filename") != null ? ang.Attribute("filename").Value : ""));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
            }
            return angles;
        }
        #endregion

        #region OpenRenameDialog
        /// <summary>
        /// Open's a Rename dialog attached to a specific field.
        /// </summary>
        /// <param name="grid">Clip Grid context</param>
        /// <param name="propertyName">Rename field value name</param>
        private void OpenRenameDialog(ClipPanel grid, string propertyName)
        {
            // Without a panel to anchor the popup, no dialog is opened.
            if (grid == null)
                return;

            RenameDialog renameDialog = new RenameDialog();
            // A two-way binding to the named property of the model's selected clip lets dialog
            // edits write straight back to the clip, e.g. to Alias or Comment.
            renameDialog.SetBinding(RenameDialog.FieldValueProperty,
                new System.Windows.Data.Binding(propertyName)
                {
                    Source = this.Model.CurrentPreset.SelectedClip,
                    Mode = BindingMode.TwoWay
                });

            // The popup is centred over the clip panel and opens immediately; StaysOpen false
            // closes it when the user clicks elsewhere.
            Popup p = new Popup()
            {
                PlacementTarget = grid,
                Child = renameDialog,
                Placement = PlacementMode.Center,
                AllowsTransparency = false,
                PopupAnimation = PopupAnimation.Scroll,
                StaysOpen = false,
                IsOpen = true,
            };

            // Reactivates the main window once the popup closes, matching
            // ActivateMainWindowOnPopupClosed.
            p.Closed += (ss, ee) =>
            {
                if (Application.Current != null && Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Activate();
            };

        }
        #endregion OpenRenameDialog

        #region Rename
        /// <summary>
        /// Context menu item rename click event
        /// </summary>
        private void OnDDRMenuRename(object sender, RoutedEventArgs e)
        {
            // Rename and comment share one dialog and differ only in the bound property name.
            if (this.Model == null || this.Model.CurrentPreset == null || this.Model.CurrentPreset.SelectedClip == null)
                return;

            this.OpenRenameDialog(this.GetRootPanelFromItem(this.Model.CurrentPreset.SelectedClip), "Alias");
        }
        #endregion

        #region Comment
        private void OnDDRMenuComment(object sender, RoutedEventArgs e)
        {
            if (this.Model == null || this.Model.CurrentPreset == null || this.Model.CurrentPreset.SelectedClip == null)
                return;

            this.OpenRenameDialog(this.GetRootPanelFromItem(this.Model.CurrentPreset.SelectedClip), "Comment");
        }
        #endregion Comment

        #region OpenAudioLevelList
        private void OpenAudioLevelList(object sender, RoutedEventArgs e)
        {
            // The audio level submenu is found by its Name among the context menu's items and not
            // through a field; the method returns if the menu or item is absent.
            System.Windows.Controls.MenuItem contextMenuitem = this.MyListBox.ContextMenu == null || this.MyListBox.ContextMenu.Items == null ? null : this.MyListBox.ContextMenu.Items.Cast<Control>().FirstOrDefault(x => x.Name == "audioLevelMenuItem") as System.Windows.Controls.MenuItem;
            if (contextMenuitem == null)
                return;

            // Every child is cast to MenuItem and unchecked before the current level is ticked.
            foreach (var itm in contextMenuitem.Items)
                ((System.Windows.Controls.MenuItem)itm).IsChecked = false;

            // Only when all selected clips share one AudioLevel is an entry ticked; values are
            // compared as "#.00" strings, e.g. a level of 0.5 becomes ".50" and matches a Tag of
            // 0.5.
            var selectedAudio = this.MyListBox.SelectedItems.Cast<ClipModel>().GroupBy(x => x.AudioLevel);
            if (selectedAudio.Count() == 1)
            {
                string audioLevel = selectedAudio.First().Key.ToString("#.00");
                var menuItem = contextMenuitem.Items.Cast<System.Windows.Controls.MenuItem>().FirstOrDefault(x => Convert.ToDouble(x.Tag).ToString("#.00") == audioLevel);

                if (menuItem != null)
                    menuItem.IsChecked = true;
            }
        }
        /// <summary>
        /// Only entries with a Tag are unchecked; untagged entries keep their check state.
        /// </summary>
        private void OpenTransitionDurationMenu(object sender, RoutedEventArgs e)
        {
            foreach (var itm in TransitionSetDurationMenuItem.Items.OfType<System.Windows.Controls.MenuItem>())
                if (itm.Tag != null)
                    itm.IsChecked = false;

            var selectedDurations = this.MyListBox.SelectedItems.Cast<ClipModel>().GroupBy(x => x.Duration);
            if (selectedDurations.Count() == 1)
            {
                double duration = selectedDurations.First().Key;
                // Matches Tag to Duration with exact double equality; e.g. a duration of 2 ticks
                // an entry tagged 2, but 2.0001 ticks none.
                var menuItem = TransitionSetDurationMenuItem.Items.OfType<System.Windows.Controls.MenuItem>().FirstOrDefault(x => Convert.ToDouble(x.Tag) == duration);
                if (menuItem != null)
                    menuItem.IsChecked = true;
            }
        }
        /// <summary>
        /// Same tick logic as the transition menu, applied to the still duration submenu.
        /// </summary>
        private void OpenStillDurationMenu(object sender, RoutedEventArgs e)
        {
            foreach (var itm in StillSetDurationMenuItem.Items.OfType<System.Windows.Controls.MenuItem>())
                if (itm.Tag != null)
                    itm.IsChecked = false;

            var selectedDurations = this.MyListBox.SelectedItems.Cast<ClipModel>().GroupBy(x => x.Duration);
            if (selectedDurations.Count() == 1)
            {
                double duration = selectedDurations.First().Key;
                var menuItem = StillSetDurationMenuItem.Items.OfType<System.Windows.Controls.MenuItem>().FirstOrDefault(x => Convert.ToDouble(x.Tag) == duration);
                if (menuItem != null)
                    menuItem.IsChecked = true;
            }
        }
        #endregion OpenAudioLevelList

        #region OnDDRMenuSetDuration
        /// <summary>
        /// Opens an inline duration editor over the bottom of the clip's panel and applies the
        /// entered value to every selected clip when it is committed.
        /// </summary>
        private void OnDDRMenuSetDuration(object sender, RoutedEventArgs e)
        {
            if (!(this.MyListBox.SelectedItem is ClipModel))
                return;

            // The right-clicked item, when set, takes priority over the list selection as the
            // reference clip for frame rate, initial text and percentage mode.
            var pli = this.PlaylistItemRightClicked ?? (this.MyListBox.SelectedItem as ClipModel);

            // Default frame rate used when the reference clip reports a rate of zero or less.
            double fps = 29.97002997002997;
            if (pli.Framerate > 0)
                fps = pli.Framerate;

            var dialog = new SetDuration_Dialog();
            dialog.Focusable = true;
            dialog.Optional_Text_Entry.Visibility = System.Windows.Visibility.Visible;
            // Bound transitions are edited as a percentage, e.g. a Duration of 50 shows "50%";
            // other clips show CalculatedDuration as timecode at the chosen rate.
            dialog.Optional_Text_Entry.Text = pli.IsBoundTransition ? pli.Duration.ToString() + "%" : TimeCodeUtilities.ConvertSecondsToString(pli.CalculatedDuration, fps);

            var p = new Popup();

            var target = this.GetRootPanelFromItem(pli);
            dialog.KeyDown += (sender2, e2) =>
            {
                // Enter, Return and Tab commit and Escape cancels; both paths close the popup and
                // mark the key as handled.
                if (e2.Key == Key.Enter || e2.Key == Key.Return || e2.Key == Key.Tab)
                {
                    p.IsOpen = false;
                    e2.Handled = true;

                    double d = 0;
                    if (pli.IsBoundTransition)
                    {
                        // The percent sign is stripped before parsing, and a failed parse leaves d
                        // at 0.
                        double.TryParse(dialog.Optional_Text_Entry.Text.Replace("%", ""), out d);
                    }
                    else
                        d = TimeCodeUtilities.ConvertStringToSeconds(dialog.Optional_Text_Entry.Text, fps);

                    // The new value goes to every selected clip, but the percentage or timecode
                    // mode comes from the reference clip.
                    foreach (ClipModel i in this.MyListBox.SelectedItems)
                    {
                        if (pli.IsBoundTransition)
                        {
                            i.Duration = d;
                        }
                        else if (i.Type == DirectoryProperties.ShortcutType.HighResPreview)
                        {
                            // For HighResPreview clips the value trims the out-point without
                            // passing the media length; e.g. ClipIn 10, d 5, Duration 12 gives
                            // ClipOut min(12, 15) = 12.
                            i.ClipOut = Math.Min(i.Duration, i.ClipIn + d);
                        }
                        else
                        {
                            // Other clips get a duration of at least 1, and an out-point that sat
                            // at or beyond the old end follows the new end; e.g. prevDuration 5,
                            // ClipOut 5, d 8 gives ClipOut 8, while ClipOut 3 stays 3.
                            double prevDuration = i.Duration;
                            i.Duration = Math.Max(1, d);
                            if (i.ClipOut > 0 && i.ClipOut >= prevDuration)
                                i.ClipOut = i.Duration;
                        }
                    }
                }
                else if (e2.Key == Key.Escape)
                {
                    p.IsOpen = false;
                    e2.Handled = true;
                }
            };

            // The height is a quarter of the panel width with a floor of 20, e.g. width 200 gives
            // 50 and width 60 gives 20. The negative offset lifts the Bottom-placed popup back
            // over the panel's lower edge.
            double height = Math.Max(20.0, target.ActualWidth / 4);

            p.PlacementTarget = target;
            p.Placement = PlacementMode.Bottom;
            p.Width = target.ActualWidth;
            p.Height = height;
            p.VerticalOffset = -height;
            p.Child = dialog;

            dialog.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            p.IsOpen = true;
            // Detaching before attaching keeps the close handler subscribed only once.
            p.Closed -= ActivateMainWindowOnPopupClosed;
            p.Closed += ActivateMainWindowOnPopupClosed;
            p.StaysOpen = false;

            // Focusing the text box and selecting all of it makes typing replace the shown value.
            Keyboard.Focus(dialog.Optional_Text_Entry);
            dialog.Optional_Text_Entry.SelectAll();
        }

        /// <summary>
        /// Returns focus to the main window after a popup closes.
        /// </summary>
        private void ActivateMainWindowOnPopupClosed(object sender, EventArgs e)
        {
            if (Application.Current != null && Application.Current.MainWindow != null)
                Application.Current.MainWindow.Activate();
        }
        #endregion OnDDRMenuSetDuration

        #region OnDDRMenuSetSpeed
        /// <summary>
        /// The speed is parsed from the clicked item's Tag string, applied to the selected clips
        /// and then sent to macros.
        /// </summary>
        private void OnDDRMenuSetSpeed(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as System.Windows.Controls.MenuItem;
            if (menuItem == null)
                return;

            double speed = 1.0;
            Double.TryParse(menuItem.Tag as string, out speed);
            SetClipsSpeed(speed);

            // Send shortcut to macro
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_set_clip_speed", speed);
        }

        /// <summary>
        /// Writes the given speed onto every clip in the list selection.
        /// </summary>
        private void SetClipsSpeed(double speed)
        {
            var clips = this.MyListBox.SelectedItems.Cast<ClipModel>();
            if(clips.Count() < 0)
            {
                if (this.PlaylistItemRightClicked == null)
                    return;

                clips = new List<ClipModel> { this.PlaylistItemRightClicked };
            }
            foreach (ClipModel i in clips)
                i.Speed = speed;
        }
        #endregion OnDDRMenuSetSpeed

        #region OpenSpeedList
        /// <summary>
        /// Unchecks every speed entry, then ticks the one whose Tag equals the speed shared by all
        /// selected clips, if they share one.
        /// </summary>
        private void OpenSpeedList(object sender, RoutedEventArgs e)
        {
            var splitMenu = this.SetSpeedMenuItem;
            if (splitMenu == null)
                return;

            foreach (var itm in splitMenu.Items)
            {
                if (itm is System.Windows.Controls.MenuItem)
                {
                    (itm as System.Windows.Controls.MenuItem).IsChecked = false;
                }
            }

            var selectedSpeeds = this.MyListBox.SelectedItems.Cast<ClipModel>().GroupBy(x => x.Speed);
            if (selectedSpeeds.Count() == 1)
            {
                double speed = selectedSpeeds.First().Key;
                var menuItem = splitMenu.Items.Cast<Control>().FirstOrDefault(x => Convert.ToDouble(x.Tag) == speed);

                if (menuItem is System.Windows.Controls.MenuItem)
                {
                    (menuItem as System.Windows.Controls.MenuItem).IsChecked = true;
                }
            }
        }
        #endregion OpenSpeedList

        #region OnDDRMenuSetThumbnail
        /// <summary>
        /// Asks the model to set the clip thumbnail and then sets _canSetPresetBinThumbnail.
        /// </summary>
        private void OnDDRMenuSetThumbnail(object sender, RoutedEventArgs e)
        {
            if (this.Model == null)
                return;

            this.Model.SetThumbnailToClip();
            _canSetPresetBinThumbnail = true;
        }
        #endregion OnDDRMenuSetThumbnail

        #region AddClicked
        private void AddClicked(object sender, RoutedEventArgs e)
        {
            this.AddFromBrowser();
        }

        #region AddFromBrowser
        /// <summary>
        /// Forwards this control as the first argument to the two-argument overload, along with the
        /// optional callback.
        /// </summary>
        private void AddFromBrowser(Action callback = null)
        {
            this.AddFromBrowser(this, callback);
        }
        #endregion AddFromBrowser
        #endregion AddClicked

        private void OnAutoPlayMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        #region TransportBackward
        /// <summary>
        /// The event-handler overloads are UI entry points that also notify macros; the overloads
        /// taking a flag do the work without sending a shortcut.
        /// </summary>
        private void TransportBackward(object sender, EventArgs e)
        {
            this.TransportBackward(true);

            // Send shortcut to macro
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_back", null);
        }
        /// <summary>
        /// Clears _moveScrubEnded and steps the model back by one with the given transition flag.
        /// </summary>
        private void TransportBackward(bool transition = false)
        {
            this._moveScrubEnded = default(DateTime);
            this.Model.DoTransport(-1, false, transition);
        }
        #endregion TransportBackward

        #region TransportForward
        private void TransportForward(object sender, EventArgs e)
        {
            this.TransportForward(true);

            // Send shortcut to macro
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_forward", null);
        }
        /// <summary>
        /// Clears _moveScrubEnded and steps the model forward by one with the given transition
        /// flag.
        /// </summary>
        private void TransportForward(bool transition = false)
        {
            this._moveScrubEnded = default(DateTime); this.Model.DoTransport(1, false, transition);
        }
        #endregion TransportForward

        #region TransportPlay
        private void TransportPlay(object sender, EventArgs e)
        {
            this.TransportPlay();

            // Send shortcut to macro
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_play", null);
        }
        /// <summary>
        /// Does nothing without a model; otherwise clears _moveScrubEnded and starts playback
        /// through the model.
        /// </summary>
        private void TransportPlay()
        {
            if (this.Model == null)
                return;

            this._moveScrubEnded = default(DateTime);
            this.Model.TransportPlay();
        }
        #endregion TransportPlay

        #region TransportStop

        /// <summary>
        /// If stop is pushed, check if this clip/preset is not active.
        /// If so, make it active by clicking play.
        /// Else, check if currently playing... if so... stop it.
        /// Else, check if this clip is a paused clip... if so, stop it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransportStop(object sender, EventArgs e)
        {
            this.TransportStop();

            // Send shortcut to macro
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(ShortcutsPrefix + "_stop", null);
        }
        /// <summary>
        /// When nothing paused is playing, stop just pauses, so a first press pauses and a second
        /// press on the paused clip resets or retargets it as below.
        /// </summary>
        private void TransportStop()
        {
            if (this.Model == null)
                return;

            this._moveScrubEnded = default(DateTime);

            if (this.Model.PlayingPreset != null && this.Model.PlayingPreset.PlayingClip != null && this.Model.PlayingPreset.PlayingClip.IsPaused)
            {
                // Within the playing preset, multi-clip mode returns to the first clip, while
                // single-clip mode or an already first clip rewinds to the clip's in-point.
                if (this.Model.CurrentPreset == this.Model.PlayingPreset)
                {
                    // If we are in multi-clip mode...
                    if (this.Model.PlayingPreset.SingleClipEnabled == false && this.Model.PlayingPreset.Clips[0] != this.Model.PlayingPreset.PlayingClip)
                    {
                        // AND the playing clip is not the FIRST of the gang...
                        if (this.Model.PlayingPreset.SelectedClipIndex == 0)
                        {
                            // Make the playing clip the first of gang.
                            this.Model.Play(this.Model.PlayingPreset.SelectedClip);
                        }
                        else
                        {
                            // Just set the list to the first item.
                            this.Model.PlayingPreset.SelectedClipIndex = 0;
                        }
                    }
                    else
                    {
                        // Reset the playing clip to it's in-point.
                        UpdateTime(this.Model.PlayingPreset.PlayingClip.ClipIn);
                    }
                }
                else
                {
                    // Currently playing a different preset... make this current one source for play
                    this.Model.PlayingPreset = this.Model.CurrentPreset;
                    // CurrentPreset may be null, so playback starts only after the assignment
                    // yields a preset.
                    if (this.Model.PlayingPreset != null)
                        this.Model.Play(this.Model.PlayingPreset.SelectedClip, true);
                }
            }
            else
            {
                this.Model.Pause();
            }
        }
        #endregion TransportStop

        #region ShiftToRight
        /// <summary>
        /// Moves the preset dock to the right, mirrors the slide-out arrow with a horizontal scale
        /// of -1, and adjusts margins for the flipped layout.
        /// </summary>
        private void ShiftToRight()
        {
            Preset_Dock.SetOnRight(true);
            var layoutRoot = (DockPanel)this.FindName("LayoutRoot");
            PresetDock_Slideout.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            PresetDock_Slideout.Margin = new Thickness(0, 0, -13, 0);
            MyListBox.Margin = new Thickness(1, 0, 6, 0);
            ((ScaleTransform)PresetDock_Slideout.RenderTransform).ScaleX = -1;
            // The dock panel is only re-docked when the layout root has exactly two children and
            // the first is ThePresetDockGrid; otherwise only the margins and flip are applied.
            if (HasPresetDock && layoutRoot != null && layoutRoot.Children.Count == 2)
            {
                FrameworkElement firstChild = (FrameworkElement)layoutRoot.Children[0];
                FrameworkElement secondChild = (FrameworkElement)layoutRoot.Children[1];
                if (firstChild != null && secondChild != null && firstChild.Name == "ThePresetDockGrid")
                {
                    DockPanel.SetDock(firstChild, Dock.Right);
                    // The second child's negative right margin of -178 lets it extend under the
                    // right-docked preset panel.
                    secondChild.Margin = new Thickness(0, 0, -180 + 2, 0);
                    firstChild.Margin = new Thickness(0, 0, 132, 0);
                }
            }
            coverup1.Margin = new Thickness(100, 1, -105, 1);
           
            TcAndScrubbar.Margin = new Thickness(0, 0, 6, 0);
        }
        #endregion ShiftToRight
    }
}
