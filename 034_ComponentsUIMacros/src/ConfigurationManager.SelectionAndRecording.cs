/*
 * Selection, navigation, playback, recording and property edits for macro controllers all work on
 * static state shared across ConfigurationManager: Controllers, SelectedFolder, SelectedItems,
 * LastSelectedItem, Favorites and TransportController. Most actions change the selection or the
 * selected items and then call UpdateTransportControls, which merges the whole selection into the
 * transport panel's flags, gesture texts and playspeed text. The setters guard against re-entry
 * with Ignore*Changes flags that are raised before items are touched and cleared afterwards, and
 * most of them then call Save. Select routes folders to SelectFolder and turns keyboard modifiers
 * into replace, toggle or range selection. Gesture capture takes two calls: a Record*Gesture call
 * locks the panel and raises one recording flag, and a CancelOrReset* call unlocks it and clears
 * all four flags.
 */
using Components.UI.Shortcuts;
using FrameWork;
using FrameWork.Configuration;
using FrameWork.Net;
using Framework.UI;
using Framework.UI.Conflicts;
using Framework.UI.ContentManagement;
using Framework.UI.Localization;
using Framework.UI.NetworkManagement;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Components.UI.Macros
{
    public sealed partial class ConfigurationManager
    {
        /// <summary>
        /// Moves the selection one row up from the current anchor. It returns when there are no
        /// controllers or when Ctrl, Windows or Alt is held. Shift is not filtered out, so a held
        /// Shift reaches Select and extends a range.
        /// </summary>
        public static void SelectPreviousItem()
        {
            if (Controllers.Count == 0 ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                return;
            }

            // The anchor is the last entry of SelectedItems when that differs from
            // LastSelectedItem, and LastSelectedItem otherwise. This lets repeated presses
            // continue from the end the user last reached.
            var temp = LastSelectedItem;
            if (SelectedItems.Count > 0 && SelectedItems.Last() != LastSelectedItem)
            {
                temp = SelectedItems.Last();
            }

            if (temp != null)
            {
                // Only a macro row is selected, so stepping onto a folder row or getting null back
                // leaves the selection unchanged.
                var ctl = GetItemAtIndex(GetIndexOfItem(temp) - 1);
                if (ctl != null && ctl.Type == ElementType.Macro)
                {
                    ConfigurationManager.Select(ctl);
                }
            }
        }

        /// <summary>
        /// Makes a folder the selected folder, or clears the selected folder when passed null. It
        /// returns early for macros and for the folder that is already selected, so no event is
        /// raised and nothing is refreshed in those cases.
        /// </summary>
        public static void SelectFolder(MacroController controller, bool clearSelections = true)
        {
            if ((controller != null && controller.Type == ElementType.Macro) ||
                (controller != null && SelectedFolder == controller))
            {
                return;
            }

            // The previous folder is saved before the new one is force-selected, so it can be
            // unselected afterwards.
            var unfocus = SelectedFolder;

            if (clearSelections)
            {
                // With the default clearSelections = true, the item selection from the previous
                // folder is dropped.
                ClearSelections();
            }

            if (controller != null)
            {
                ConfigurationManager.ForceSelect(controller, false);
                SelectedFolder = controller;

                if (unfocus != null)
                {
                    unfocus.Unselect();
                }

                // The event is raised with a null sender and empty args in both branches.
                if (SelectedFolderChanged != null)
                {
                    SelectedFolderChanged(null, EventArgs.Empty);
                }

                // The first child is chosen with forceSingleSelection = true, so held modifiers
                // cannot turn this into a toggle or a range. If that child is not a macro, Select
                // passes it back to SelectFolder.
                if (clearSelections && SelectedFolder.Children.Count > 0)
                {
                    ConfigurationManager.Select(SelectedFolder.Children.First(), true);
                }
            }
            else
            {
                SelectedFolder = null;

                if (SelectedFolderChanged != null)
                {
                    SelectedFolderChanged(null, EventArgs.Empty);
                }
            }

            // Both branches end here, so conflicts and the transport panel always reflect the new
            // folder.
            UpdateConflicts();
            UpdateTransportControls();
        }

        /// <summary>
        /// Picks a child one page up. Offsets and indexes are child positions within
        /// SelectedFolder.Children. Example: offset 10, pageSize 8, selection at index 10 gives 10
        /// - 8 = 2, so child 2 is selected. If the selection is elsewhere, for example at 14, the
        /// child at the current offset 10 is selected instead.
        /// </summary>
        public static void SelectPreviousPage(double currentOffset, double pageSize)
        {
            if (Controllers.Count == 0 || SelectedFolder == null)
            {
                return;
            }

            double newOffset = currentOffset;
            // IndexOf returns -1 when the last selected item is not a child of the selected
            // folder.
            var selIndex = (SelectedItems.Count > 0) ? SelectedFolder.Children.IndexOf(SelectedItems.Last()) : 0;

            // With no anchor, or an anchor outside the folder, newOffset keeps the current offset,
            // so the top row of the view is selected.
            if (LastSelectedItem == null || selIndex == -1)
            {
                selIndex = 0;
            }
            else if (newOffset == selIndex)
            {
                newOffset -= pageSize;
            }

            // Example: offset 3 and pageSize 8 give -5, which is clamped to 0, the first child.
            if (newOffset < 0)
            {
                newOffset = 0;
            }

            if (SelectedFolder.Children.Count == 0)
            {
                return;
            }

            // The cast truncates a fractional offset. For example, 3.7 selects child 3.
            ConfigurationManager.Select(SelectedFolder.Children.ElementAt((int)newOffset));
        }

        /// <summary>
        /// Picks a child one page down. Example: offset 0, pageSize 8, selection at 8 gives
        /// newOffset 8, which equals selIndex, so a further page is added to reach 16. With 20
        /// children, child 16 is selected. With 12 children, the clamp below selects child 11.
        /// </summary>
        public static void SelectNextPage(double currentOffset, double pageSize)
        {
            if (Controllers.Count == 0 || SelectedFolder == null)
            {
                return;
            }

            double newOffset = currentOffset + pageSize;
            var selIndex = (SelectedItems.Count > 0) ? SelectedFolder.Children.IndexOf(SelectedItems.Last()) : 0;

            // With no anchor, or an anchor outside the folder, the jump goes to the first child
            // instead.
            if (LastSelectedItem == null || selIndex == -1)
            {
                newOffset = 0;
            }
            else if (newOffset == selIndex)
            {
                newOffset += pageSize;
            }

            // Clamps to the last child. An empty folder has no child to select.
            if (newOffset >= SelectedFolder.Children.Count)
            {
                newOffset = SelectedFolder.Children.Count - 1;
            }

            // Only an empty folder reaches this point, because the clamp set the offset to -1.
            if (newOffset < 0)
            {
                return;
            }

            ConfigurationManager.Select(SelectedFolder.Children.ElementAt((int)newOffset));
        }

        /// <summary>
        /// Plays with no shortcut arguments by delegating to the two-argument overload.
        /// </summary>
        public static void PlayByName(string name)
        {
            PlayByName(name, null);
        }

        /// <summary>
        /// Finds an element by exact, case-sensitive name and plays it. Visible Controllers are
        /// searched before HiddenControllers. Each top-level element is checked before its direct
        /// children, and deeper levels are not searched. The first match wins. A null or empty name
        /// does nothing.
        /// </summary>
        public static void PlayByName(string name, List<ShortcutArg> entries)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            MacroController itemToPlay = null;

            foreach (var controller in Controllers)
            {
                // A matching top-level element is taken without looking at its children. Otherwise
                // the first matching child is taken, and the outer loop stops as soon as anything
                // is found.
                if (controller.Name == name)
                {
                    itemToPlay = controller;
                }
                else
                {
                    foreach (var child in controller.Children)
                    {
                        if (child.Name == name)
                        {
                            itemToPlay = child;
                            break;
                        }
                    }
                }

                if (itemToPlay != null)
                {
                    break;
                }
            }

            // Hidden controllers are searched the same way, but only when no visible element
            // matched.
            if (itemToPlay == null)
            {
                foreach (var controller in HiddenControllers)
                {
                    if (controller.Name == name)
                    {
                        itemToPlay = controller;
                    }
                    else
                    {
                        foreach (var child in controller.Children)
                        {
                            if (child.Name == name)
                            {
                                itemToPlay = child;
                                break;
                            }
                        }
                    }

                    if (itemToPlay != null)
                    {
                        break;
                    }
                }
            }

            if (itemToPlay != null)
            {
                // A non-null entries list selects the Play overload that also receives the
                // shortcut arguments.
                if (entries != null)
                {
                    itemToPlay.Play("macros", entries, true);
                }
                else
                {
                    itemToPlay.Play("macros", true);
                }

                // The panel shows only the selection, so it is refreshed only when the played item
                // is part of it.
                if (itemToPlay.IsSelected)
                {
                    UpdateTransportControls();
                }
            }
        }

        /// <summary>
        /// Sets looping on every selected macro that is writable and has a playspeed above -1. This
        /// excludes snapshots (-1) and NaN speeds, because a comparison with NaN is false.
        /// </summary>
        public static void SetLooped(bool islooped)
        {
            if (IgnoreLoopChanges)
            {
                return;
            }

            // While the flag is set, a nested SetLooped call returns at once. The flag stays
            // raised through the panel refresh so the panel's IsLooped update cannot re-enter this
            // method.
            IgnoreLoopChanges = true;

            foreach (var item in ConfigurationManager.SelectedItems)
            {
                if (item.Type == ElementType.Macro && !item.IsReadOnly &&
                    item.Playspeed > -1)
                {
                    item.IsLooped = islooped;
                }
            }

            UpdateTransportControls();
            IgnoreLoopChanges = false;
            Save();
        }

        /// <summary>
        /// Rebuilds the transport panel from the current selection. The first item seeds every
        /// value. Each can* flag becomes true if any item allows the action. Each bool? becomes
        /// null once items disagree. Each gesture text becomes the "None" sentinel and each gesture
        /// type becomes None on a mismatch. The playspeed text becomes null on a mismatch.
        /// IsUpdating makes nested calls return at once.
        /// </summary>
        public static void UpdateTransportControls()
        {
            if (IsUpdating)
            {
                return;
            }

            IsUpdating = true;
            List<MacroController> itemsCopy = null;
            // The selection is copied under SyncObject so the loops below work on a stable list.
            lock (SyncObject)
            {
                itemsCopy = new List<MacroController>(SelectedItems);
            }

            // The panel is reset first. With an empty selection and no recording in progress, it
            // stays in this reset state.
            TransportController.Reset();

            if (itemsCopy.Count > 0)
            {
                string playspeed = string.Empty,
                primaryGestureString = string.Empty,
                secondaryGestureString = string.Empty,
                alternateGestureString = string.Empty,
                secondAlternateGestureString = string.Empty;

                GestureType primaryGestureType = GestureType.None, secondaryGestureType = GestureType.None,
                    alternateGestureType = GestureType.None, secondAlternateGestureType = GestureType.None;

                bool? isLooped = false,
                    isPlaying = false,
                    isRecording = false,
                    isPrimaryConflicted = false,
                    isSecondaryConflicted = false,
                    isAlternateConflicted = false,
                    isSecondAlternateConflicted = false;

                bool canPlay = false,
                    canRecord = false,
                    canLoop = false,
                    canSetPlayspeed = false,
                    canSetPrimaryGesture = false,
                    canSetSecondaryGesture = false,
                    canSetAlternateGesture = false,
                    canSetSecondAlternateGesture = false;

                var first = itemsCopy[0];
                primaryGestureString = first.PrimaryGesture.UserFriendlyValue;
                secondaryGestureString = first.SecondaryGesture.UserFriendlyValue;
                alternateGestureString = first.AlternateGesture.UserFriendlyValue;
                secondAlternateGestureString = first.SecondAlternateGesture.UserFriendlyValue;
                primaryGestureType = first.PrimaryGesture.Type;
                secondaryGestureType = first.SecondaryGesture.Type;
                alternateGestureType = first.AlternateGesture.Type;
                secondAlternateGestureType = first.SecondAlternateGesture.Type;
                isLooped = first.IsLooped;
                isPlaying = first.IsPlaying;

                // Record stays enabled during a recording so it can be stopped. Otherwise it is
                // enabled only when exactly one item is selected and that item can record.
                canRecord = IsRecording || (first.CanRecord && SelectedItems.Count == 1);

                isRecording = IsRecording;
                isPrimaryConflicted = first.IsPrimaryConflicted;
                isSecondaryConflicted = first.IsSecondaryConflicted;
                isAlternateConflicted = first.IsAlternateConflicted;
                isSecondAlternateConflicted = first.IsSecondAlternateConflicted;

                canPlay = first.CanPlay;
                // Looping is offered for the first item only if it is a macro with a positive
                // speed. This excludes snapshots (-1), zero and NaN.
                canLoop = first.Type == ElementType.Macro && first.Playspeed > 0;
                canSetPlayspeed = !first.IsReadOnly;
                canSetPrimaryGesture = first.Type == ElementType.Macro;
                canSetSecondaryGesture = first.Type == ElementType.Macro;
                canSetAlternateGesture = first.Type == ElementType.Macro;
                canSetSecondAlternateGesture = first.Type == ElementType.Macro;

                // Playspeed text: NaN gives null, -1 gives the localized snapshot text, and any
                // other value is truncated to a whole percent, for example 150.7 becomes "150%".
                if (double.IsNaN(first.Playspeed))
                {
                    playspeed = null;
                }
                else if (first.Playspeed == -1)
                {
                    playspeed = Strings.Snapshot;
                }
                else
                {
                    playspeed = string.Format("{0}%", (int)first.Playspeed);
                }

                foreach (var controller in itemsCopy)
                {
                    // The first item already seeded every value, so it is skipped here.
                    if (controller != first)
                    {
                        string _playspeed = string.Empty;

                        if (!canPlay && controller.CanPlay)
                        {
                            canPlay = true;
                        }

                        if (!canLoop && !double.IsNaN(controller.Playspeed) && controller.Playspeed > 0)
                        {
                            canLoop = true;
                        }

                        if (!canSetPlayspeed && !controller.IsReadOnly)
                        {
                            canSetPlayspeed = true;
                        }

                        if (!canSetPrimaryGesture && controller.Type == ElementType.Macro)
                        {
                            canSetPrimaryGesture = true;
                        }

                        if (!canSetSecondaryGesture && controller.Type == ElementType.Macro)
                        {
                            canSetSecondaryGesture = true;
                        }

                        if (!canSetAlternateGesture && controller.Type == ElementType.Macro)
                        {
                            canSetAlternateGesture = true;
                        }

                        if (!canSetSecondAlternateGesture && controller.Type == ElementType.Macro)
                        {
                            canSetSecondAlternateGesture = true;
                        }

                        // Once a tri-state value is null it stays null because of the HasValue
                        // check. Example: looped true followed by false gives null, and the panel
                        // then shows looped because null != false.
                        if (isLooped.HasValue && controller.IsLooped != isLooped)
                        {
                            isLooped = null;
                        }

                        if (isPlaying.HasValue && controller.IsPlaying != isPlaying)
                        {
                            isPlaying = null;
                        }

                        // Later items are compared through their gesture objects' IsConflicted,
                        // while the first item was seeded from the controller's own
                        // IsPrimaryConflicted.
                        if (isPrimaryConflicted.HasValue && controller.PrimaryGesture.IsConflicted != isPrimaryConflicted)
                        {
                            isPrimaryConflicted = null;
                        }

                        if (isSecondaryConflicted.HasValue && controller.SecondaryGesture.IsConflicted != isSecondaryConflicted)
                        {
                            isSecondaryConflicted = null;
                        }

                        if (isAlternateConflicted.HasValue && controller.AlternateGesture.IsConflicted != isAlternateConflicted)
                        {
                            isAlternateConflicted = null;
                        }

                        if (isSecondAlternateConflicted.HasValue && controller.SecondAlternateGesture.IsConflicted != isSecondAlternateConflicted)
                        {
                            isSecondAlternateConflicted = null;
                        }

                        if (double.IsNaN(controller.Playspeed))
                        {
                            _playspeed = null;
                        }
                        else if (controller.Playspeed == -1)
                        {
                            _playspeed = Strings.Snapshot;
                        }
                        else
                        {
                            _playspeed = string.Format("{0}%", (int)controller.Playspeed);
                        }

                        if (playspeed != null && _playspeed != playspeed)
                        {
                            playspeed = null;
                        }

                        if (primaryGestureString != "None")
                        {
                            if (controller.PrimaryGesture.UserFriendlyValue != primaryGestureString)
                            {
                                primaryGestureString = "None";
                            }
                        }
                        if (primaryGestureType != GestureType.None)
                        {
                            if (controller.PrimaryGesture.Type != primaryGestureType)
                            {
                                primaryGestureType = GestureType.None;
                            }
                        }

                        if (secondaryGestureString != "None")
                        {
                            if (controller.SecondaryGesture.UserFriendlyValue != secondaryGestureString)
                            {
                                secondaryGestureString = "None";
                            }
                        }
                        if (secondaryGestureType != GestureType.None)
                        {
                            if (controller.SecondaryGesture.Type != secondaryGestureType)
                            {
                                secondaryGestureType = GestureType.None;
                            }
                        }

                        if (alternateGestureString != "None")
                        {
                            if (controller.AlternateGesture.UserFriendlyValue != alternateGestureString)
                            {
                                alternateGestureString = "None";
                            }
                        }
                        if (alternateGestureType != GestureType.None)
                        {
                            if (controller.AlternateGesture.Type != alternateGestureType)
                            {
                                alternateGestureType = GestureType.None;
                            }
                        }

                        if (secondAlternateGestureString != "None")
                        {
                            if (controller.SecondAlternateGesture.UserFriendlyValue != secondAlternateGestureString)
                            {
                                secondAlternateGestureString = "None";
                            }
                        }
                        if (secondAlternateGestureType != GestureType.None)
                        {
                            if (controller.SecondAlternateGesture.Type != secondAlternateGestureType)
                            {
                                secondAlternateGestureType = GestureType.None;
                            }
                        }
                    }
                }

                // Learn-error flags are cleared on every refresh.
                TransportController.HasPrimaryLearnError = false;
                TransportController.HasSecondaryLearnError = false;
                TransportController.HasAlternateLearnError = false;
                TransportController.HasSecondAlternateLearnError = false;

                // A mixed selection (null) counts as on for looping and playing.
                TransportController.IsLooped = isLooped != false;
                TransportController.IsPaused = false;
                TransportController.IsPlaying = isPlaying != false;

                // A conflict is shown only when all items share the gesture text and no item is
                // known to be free of conflicts.
                TransportController.IsPrimaryConflicted = primaryGestureString != "None" && isPrimaryConflicted != false;
                TransportController.IsSecondaryConflicted = secondaryGestureString != "None" && isSecondaryConflicted != false;
                TransportController.IsAlternateConflicted = alternateGestureString != "None" && isAlternateConflicted != false;
                TransportController.IsSecondAlternateConflicted = secondAlternateGestureString != "None" && isSecondAlternateConflicted != false;

                // isRecording is copied from the global IsRecording and never merged, so it is not
                // null here.
                TransportController.IsRecording = isRecording != null && (bool)isRecording;
                TransportController.IsStopped = false;

                // Speed can be changed only if some item is writable and all items share one
                // displayable speed.
                TransportController.CanChangePlayspeed = canSetPlayspeed && !string.IsNullOrEmpty(playspeed);
                TransportController.CanCreateNewFolder = true;
                // New macros can only be created in a selected folder that is not a session
                // folder.
                TransportController.CanCreateNewMacro = (SelectedFolder != null && SelectedFolder.Type != ElementType.SessionFolder);
                // Editing needs exactly one item, and that item must be a writable macro that is
                // not playing.
                TransportController.CanEdit = itemsCopy.Count == 1 && !itemsCopy[0].IsReadOnly &&
                    itemsCopy[0].Type == ElementType.Macro && !itemsCopy[0].IsPlaying;

                TransportController.CanLoop = canLoop;
                TransportController.CanPaste = false;
                TransportController.CanPlay = canPlay;
                TransportController.CanRecord = canRecord;
                TransportController.CanSetGesture = canSetPrimaryGesture;
                TransportController.CanSetSecondaryGesture = canSetSecondaryGesture;
                TransportController.CanSetAlternateGesture = canSetAlternateGesture;
                TransportController.CanSetSecondAlternateGesture = canSetSecondAlternateGesture;

                // Stop is offered when any item may be playing (true or mixed) or a recording is
                // running.
                TransportController.CanStop = isPlaying != false || isRecording != false;
                TransportController.GestureText = primaryGestureString == "None" ? string.Empty : primaryGestureString;
                TransportController.SecondaryGestureText = secondaryGestureString == "None" ? string.Empty : secondaryGestureString;
                TransportController.AlternateGestureText = alternateGestureString == "None" ? string.Empty : alternateGestureString;
                TransportController.SecondAlternateGestureText = secondAlternateGestureString == "None" ? string.Empty : secondAlternateGestureString;
                TransportController.GestureType = primaryGestureType;
                TransportController.SecondaryGestureType = secondaryGestureType;
                TransportController.AlternateGestureType = alternateGestureType;
                TransportController.SecondAlternateGestureType = secondAlternateGestureType;
                TransportController.Playspeed = playspeed;
            }
            else if (IsRecording)
            {
                TransportController.IsRecording = IsRecording;
                TransportController.CanRecord = IsRecording;
            }

            IsUpdating = false;
        }

        /// <summary>
        /// Sets IsFavorite on every selected item. Favorites membership is kept only for items that
        /// are enabled and whose parent is enabled. Any other item is removed from Favorites but
        /// keeps IsFavorite, so re-enabling it through SetDisabled can add it back.
        /// </summary>
        public static void SetFavorite(bool isFavorite)
        {
            if (IgnoreFavoriteChanges)
            {
                return;
            }

            // While the flag is set, re-entrant calls return at once. It is cleared before Save.
            IgnoreFavoriteChanges = true;
            foreach (var item in SelectedItems)
            {
                item.IsFavorite = isFavorite;

                if (isFavorite && !item.IsDisabled && !item.IsParentDisabled)
                {
                    if (!Favorites.Contains(item))
                    {
                        Favorites.Add(item);
                    }
                }
                else
                {
                    Favorites.Remove(item);
                }
            }

            IgnoreFavoriteChanges = false;
            Save();
        }

        /// <summary>
        /// Has two modes. If controller is the selected folder, only that folder's IsDisabled
        /// changes, and each child's IsParentDisabled and favorites membership follow it.
        /// Otherwise, every selected item gets the new value. In that mode the controller argument
        /// is only used for the comparison.
        /// </summary>
        public static void SetDisabled(MacroController controller, bool isDisabled)
        {
            if (IgnoreIsDisabledChanges)
            {
                return;
            }

            IgnoreIsDisabledChanges = true;

            if (controller == SelectedFolder)
            {
                controller.IsDisabled = isDisabled;

                foreach (var child in controller.Children)
                {
                    // A child's favorites membership is recomputed from both its own flag and its
                    // parent's flag. The same rule is used in the else branch for selected items.
                    child.IsParentDisabled = controller.IsDisabled;
                    if (child.IsFavorite)
                    {
                        if (child.IsDisabled || child.IsParentDisabled)
                        {
                            RemoveFromFavorites(child);
                        }
                        else
                        {
                            AddToFavorites(child);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in SelectedItems)
                {
                    item.IsDisabled = isDisabled;
                    if (item.IsFavorite)
                    {
                        if (item.IsDisabled || item.IsParentDisabled)
                        {
                            RemoveFromFavorites(item);
                        }
                        else
                        {
                            AddToFavorites(item);
                        }
                    }
                }
            }

            // After saving, gestures are re-sorted and conflicts recomputed, because disabling can
            // change both. The guard is cleared only after the refresh, so changes raised during
            // it are ignored.
            Save();
            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();

            IgnoreIsDisabledChanges = false;
        }

        /// <summary>
        /// Renames every selected child of the selected folder that is enabled and writable. Later
        /// matches get a numbered suffix. Example: "Copy" on three such items gives "Copy", "Copy
        /// (1)" and "Copy (2)", because offset starts at -1 and ++offset yields 0, 1, 2.
        /// </summary>
        public static void SetName(string name)
        {
            if (IgnoreNameChanges)
            {
                return;
            }

            IgnoreNameChanges = true;

            int offset = -1;
            if (SelectedFolder != null)
            {
                int scrollIndex = -1;
                MacroController selectedItem = null;
                foreach (var item in SelectedFolder.Children)
                {
                    if (!item.IsDisabled && !item.IsReadOnly && item.IsSelected)
                    {
                        if (++offset < 1)
                        {
                            item.Name = name;
                        }
                        else
                        {
                            item.Name = string.Format("{0} ({1})", name, offset);
                        }

                        selectedItem = item;
                    }
                }

                // Sorting can move the renamed items, so the scroll index is read only after the
                // sort and save.
                SelectedFolder.SortChildren();
                Save();

                if (selectedItem != null)
                {
                    scrollIndex = SelectedFolder.Children.IndexOf(selectedItem);
                    if (ScrollRequest != null)
                    {
                        // The sender carries the new index of the last renamed item as a double.
                        // Other calls to ScrollRequest pass indexes or scaled offsets the same
                        // way.
                        ScrollRequest((double)scrollIndex, EventArgs.Empty);
                    }
                }
            }

            IgnoreNameChanges = false;
        }

        /// <summary>
        /// Renames one element found by id, but only when more than one item is selected. Read-only
        /// elements and session folders are skipped. A real name change re-sorts the parent's
        /// children, or the top-level Controllers when there is no parent. Save runs whether or not
        /// anything changed.
        /// </summary>
        public static void SetName(string name, Guid id)
        {
            if (IgnoreNameChanges || SelectedItems.Count <= 1)
            {
                return;
            }

            var item = Find(id);
            if (item != null && !item.IsReadOnly && item.Type != ElementType.SessionFolder)
            {
                var parent = FindParent(item);
                if (item.Name != name)
                {
                    item.Name = name;
                    if (parent != null)
                    {
                        parent.SortChildren();
                    }
                    else
                    {
                        SortControllerCollectionByName(Controllers);
                    }
                }
            }

            Save();
            IgnoreNameChanges = false;
        }

        /// <summary>
        /// Applies a speed to every selected macro that is enabled, has an enabled parent and is
        /// writable. The snapshot text maps to -1. Any other text has "%" removed and is parsed, so
        /// "150%" becomes 150. double.Parse uses the current culture and throws FormatException for
        /// text that is not a number.
        /// </summary>
        public static void SetPlayspeed(string playspeed)
        {
            if (IgnorePlayspeedChanges || string.IsNullOrEmpty(playspeed))
            {
                return;
            }

            IgnorePlayspeedChanges = true;
            foreach (var item in SelectedItems)
            {
                if (!item.IsDisabled && !item.IsParentDisabled &&
                    item.Type == ElementType.Macro && !item.IsReadOnly)
                {
                    if (playspeed == Strings.Snapshot)
                    {
                        item.Playspeed = -1;
                    }
                    else
                    {
                        item.Playspeed = double.Parse(playspeed.Replace("%", ""));
                    }
                }
            }

            // The panel is refreshed while the guard is still raised, so its Playspeed update
            // cannot re-enter this method.
            UpdateTransportControls();
            IgnorePlayspeedChanges = false;
            Save();
        }

        /// <summary>
        /// Same favorites rule as the selection-wide overload, applied to one element by id. It has
        /// no re-entry guard, and it saves even when the id is not found.
        /// </summary>
        public static void SetFavorite(bool isFavorite, Guid id)
        {
            var item = Find(id);
            if (item != null)
            {
                item.IsFavorite = isFavorite;

                if (isFavorite && !item.IsDisabled && !item.IsParentDisabled)
                {
                    if (!Favorites.Contains(item))
                    {
                        Favorites.Add(item);
                    }
                }
                else
                {
                    Favorites.Remove(item);
                }
            }

            Save();
        }

        /// <summary>
        /// Selects a macro according to the keyboard modifiers: none replaces the selection, Ctrl
        /// toggles the item, Shift selects a range. Any other element type is handed to
        /// SelectFolder. The switch matches exact values, so a combination such as Ctrl+Shift
        /// selects nothing, yet scrolling and the panel refresh still run.
        /// </summary>
        public static void Select(MacroController controller, bool forceSingleSelection = false)
        {
            if (controller.Type != ElementType.Macro)
            {
                SelectFolder(controller);
                return;
            }

            var modifierKeys = ModifierKeys.None;
            // Keyboard.Modifiers is read inside the delegate passed to
            // NetUtilities.InvokeIfNecessary, which writes the captured local.
            NetUtilities.InvokeIfNecessary(() => { modifierKeys = Keyboard.Modifiers; });

            if (forceSingleSelection)
            {
                modifierKeys = ModifierKeys.None;
            }

            // Only a plain click clears the existing selection before the switch. Ctrl and Shift
            // keep it, and Shift clears it inside its own case.
            if (modifierKeys == ModifierKeys.None)
            {
                ClearSelections();
            }

            if (ScrollRequest != null)
            {
                if (SelectedFolder != null)
                {
                    var count = SelectedFolder.Children.Count;
                    if (SelectedFolder.Children.Count > 0)
                    {
                        var index = count;
                        var i = SelectedFolder.Children.IndexOf(controller);
                        // For the last child, the child count is sent instead of its index.
                        // Example: with 5 children, the last one at index 4 sends 5. An item
                        // outside the folder sends -1.
                        if (i == index - 1)
                        {
                            ScrollRequest((double)index, EventArgs.Empty);
                        }
                        else
                        {
                            ScrollRequest((double)i, EventArgs.Empty);
                        }
                    }
                }
            }

            switch (modifierKeys)
            {
                /*
                 * Deselect all selected items and make this the last item in the selection.
                 */
                case ModifierKeys.None:
                    {
                        ForceSelect(controller);
                        LastSelectedItem = controller;
                    }
                    break;
                /*
                 * Make this item the last item in the selection, and if this item is already selected,
                 * remove it from the selection. Otherwise, leave the rest of the selection as is and select this item.
                 */
                case ModifierKeys.Control:
                    {
                        // The anchor moves to the clicked item. If that click deselects it, the
                        // anchor falls back to the last remaining selected item, or null when none
                        // remain.
                        LastSelectedItem = controller;

                        if (controller.IsSelected)
                        {
                            controller.Unselect();
                            SelectedItems.Remove(controller);

                            LastSelectedItem = SelectedItems.LastOrDefault();
                        }
                        else
                        {
                            ForceSelect(controller);
                        }
                    }
                    break;
                /*
                 * Select all the items between this and the previous selection.
                 */
                case ModifierKeys.Shift:
                    {
                        // The range is rebuilt from scratch each time, and the anchor itself is
                        // not moved. Repeated Shift-clicks therefore always extend from the same
                        // anchor.
                        if (SelectedItems.Count != 0)
                        {
                            ClearSelections();

                            if (LastSelectedItem != null)
                            {
                                if (SelectedFolder != null &&
                                    SelectedFolder.Children.Count > 0 &&
                                    !SelectedFolder.Children.Contains(LastSelectedItem))
                                {
                                    LastSelectedItem = null;
                                }
                            }

                            if (LastSelectedItem != null)
                            {
                                if (SelectedFolder != null && SelectedFolder.Children.Count > 0)
                                {
                                    var items = SelectedFolder.Children;
                                    var last = items.IndexOf(LastSelectedItem);
                                    var _this = items.IndexOf(controller);
                                    // The range is inclusive in either direction. Example: anchor
                                    // 6 and click 2 select 6, 5, 4, 3, 2 in that order. The bounds
                                    // checks skip indexes outside the list.
                                    if (last > _this)
                                    {
                                        for (int i = last; i >= _this; i--)
                                        {
                                            if (i >= 0 && items.Count > i)
                                            {
                                                ForceSelect(items[i]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int i = last; i <= _this; i++)
                                        {
                                            if (items.Count > i)
                                            {
                                                ForceSelect(items[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // With nothing previously selected, or no usable anchor, Shift behaves
                        // like a plain click and sets the anchor.
                        if (SelectedItems.Count == 0 || LastSelectedItem == null)
                        {
                            ForceSelect(controller);
                            LastSelectedItem = controller;
                        }
                    }
                    break;
            }

            // IgnoreSaveRequests is raised only for the duration of the panel refresh.
            IgnoreSaveRequests = true;
            ConfigurationManager.UpdateTransportControls();
            IgnoreSaveRequests = false;
        }

        /// <summary>
        /// Toggles recording. During a recording, the recording item is stopped, revealed in its
        /// expanded parent, added to the selection as the new anchor and scrolled to (its
        /// positional index times 22). Otherwise, recording starts only when exactly one item is
        /// selected.
        /// </summary>
        public static void Record(bool append = false)
        {
            if (IsRecording)
            {
                if (RecordingItem != null)
                {
                    RecordingItem.Stop();

                    var parent = FindParent(RecordingItem);
                    if (parent != null)
                    {
                        if (!parent.IsExpanded)
                        {
                            parent.Expand();
                        }
                    }

                    // ForceSelect is used without clearing the selection, so items that were
                    // already selected stay selected.
                    ForceSelect(RecordingItem);
                    LastSelectedItem = RecordingItem;

                    int index = GetPositionalOffsetIndex(RecordingItem);
                    if (ScrollRequest != null)
                    {
                        ScrollRequest(index * 22d, EventArgs.Empty);
                    }

                    // Clearing RecordingItem ends this method's tracking of the item. The panel
                    // refresh below then reads the recording state again.
                    RecordingItem = null;
                }
            }
            else
            {
                if (SelectedItems.Count == 1)
                {
                    RecordingItem = SelectedItems[0];
                    RecordingItem.Record(append);
                }
            }

            UpdateTransportControls();
        }

        /// <summary>
        /// With no modifiers, creates a macro at 100% speed and starts recording it. With Shift
        /// alone, it toggles recording of the single selected item through Record. Any other
        /// modifier combination does nothing.
        /// </summary>
        public static void RecordNewMacro(string name = "Untitled Macro")
        {
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                var newItem = new MacroController()
                {
                    Name = name,
                    Type = ElementType.Macro,
                    Playspeed = 100,
                    IsParented = true
                };

                // All four gesture slots of the new macro are registered in Gestures right away.
                Gestures.Add(newItem.PrimaryGesture);
                Gestures.Add(newItem.SecondaryGesture);
                Gestures.Add(newItem.AlternateGesture);
                Gestures.Add(newItem.SecondAlternateGesture);

                // Placement follows the anchor. An anchor macro puts the new item in that macro's
                // writable parent. A writable anchor folder takes the item directly. In every
                // other case, including no anchor, a read-only target or a parentless macro, the
                // item goes to the session folder.
                if (LastSelectedItem != null)
                {
                    if (LastSelectedItem.Type == ElementType.Macro)
                    {
                        var parent = FindParent(LastSelectedItem);
                        if (parent != null)
                        {
                            if (!parent.IsReadOnly)
                            {
                                parent.Children.Add(newItem);
                                // The new item inherits the folder's disabled state as
                                // IsParentDisabled.
                                newItem.IsParentDisabled = parent.IsDisabled;
                                if (!parent.IsExpanded)
                                {
                                    parent.Expand();
                                }
                            }
                            else
                            {
                                AddItemToSessionFolder(newItem);
                            }
                        }
                        else
                        {
                            AddItemToSessionFolder(newItem);
                        }
                    }
                    else
                    {
                        if (!LastSelectedItem.IsReadOnly)
                        {
                            newItem.IsParentDisabled = LastSelectedItem.IsDisabled;
                            LastSelectedItem.Children.Add(newItem);
                            if (!LastSelectedItem.IsExpanded)
                            {
                                LastSelectedItem.Expand();
                            }
                        }
                        else
                        {
                            AddItemToSessionFolder(newItem);
                        }
                    }
                }
                else
                {
                    AddItemToSessionFolder(newItem);
                }

                // The new macro becomes the only selection and the anchor. It is selected directly
                // rather than through Select, so modifier keys play no part.
                ClearSelections();

                if (ScrollRequest != null)
                {
                    int index = GetPositionalOffsetIndex(newItem);
                    // The scroll offset is the item's positional index times 21.
                    ScrollRequest(index * 21d, EventArgs.Empty);
                }

                newItem.Select();
                LastSelectedItem = newItem;
                SelectedItems.Add(newItem);
                // append = false records fresh content, and the panel is refreshed afterwards so
                // it reflects the recording.
                newItem.Record(false);
                UpdateTransportControls();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                Record(false);
            }
        }

        /// <summary>
        /// Starts capturing the primary gesture. The preparation step clears all four capture
        /// flags, so only this one is raised afterwards. The three methods below work the same way
        /// for their own slot.
        /// </summary>
        public static void RecordPrimaryGesture()
        {
            PrepareForGestureRecording();
            TransportController.IsRecordingPrimaryGesture = true;
        }

        public static void RecordSecondaryGesture()
        {
            PrepareForGestureRecording();
            TransportController.IsRecordingSecondaryGesture = true;
        }

        public static void RecordAlternateGesture()
        {
            PrepareForGestureRecording();
            TransportController.IsRecordingAlternateGesture = true;
        }

        public static void RecordSecondAlternateGesture()
        {
            PrepareForGestureRecording();
            TransportController.IsRecordingSecondAlternateGesture = true;
        }

        /// <summary>
        /// Ends inline editing on the selected items, stops the panel from receiving input and
        /// disables every action, so nothing else changes the selection while a gesture is being
        /// captured. CancelOrReset* and UpdateTransportControls restore the panel.
        /// </summary>
        private static void PrepareForGestureRecording()
        {
            foreach (var item in SelectedItems)
            {
                item.IsEditing = false;
            }

            TransportController.IsHitTestVisible = false;
            TransportController.IsRecordingPrimaryGesture = false;
            TransportController.IsRecordingSecondaryGesture = false;
            TransportController.IsRecordingAlternateGesture = false;
            TransportController.IsRecordingSecondAlternateGesture = false;
            TransportController.CanLoop = false;
            TransportController.CanPlay = false;
            TransportController.CanRecord = false;
            TransportController.CanChangePlayspeed = false;
            TransportController.CanSetGesture = false;
            TransportController.CanSetSecondaryGesture = false;
            TransportController.CanSetAlternateGesture = false;
            TransportController.CanSetSecondAlternateGesture = false;
        }

        /// <summary>
        /// Restores panel input. If no primary capture was in progress, the selected items' primary
        /// gestures are cleared to an empty keyboard gesture (reset). If a capture was in progress,
        /// the call only cancels it and the gestures stay. All four capture flags are then cleared,
        /// gestures re-sorted, conflicts recomputed and the panel refreshed. The three methods
        /// below follow the same order for their own slot.
        /// </summary>
        public static void CancelOrResetPrimaryGesture()
        {
            TransportController.IsHitTestVisible = true;

            // This check must come before the flags are cleared below, because it decides between
            // reset and cancel.
            if (!TransportController.IsRecordingPrimaryGesture)
            {
                foreach (var item in SelectedItems)
                {
                    item.SetPrimaryGesture(new Gesture(GestureType.Keyboard, string.Empty));
                }
            }

            TransportController.IsRecordingPrimaryGesture = false;
            TransportController.IsRecordingSecondaryGesture = false;
            TransportController.IsRecordingAlternateGesture = false;
            TransportController.IsRecordingSecondAlternateGesture = false;

            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
        }

        public static void CancelOrResetSecondaryGesture()
        {
            TransportController.IsHitTestVisible = true;
            if (!TransportController.IsRecordingSecondaryGesture)
            {
                foreach (var item in SelectedItems)
                {
                    item.SetSecondaryGesture(new Gesture(GestureType.Keyboard, string.Empty));
                }
            }

            TransportController.IsRecordingPrimaryGesture = false;
            TransportController.IsRecordingSecondaryGesture = false;
            TransportController.IsRecordingAlternateGesture = false;
            TransportController.IsRecordingSecondAlternateGesture = false;

            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
        }

        public static void CancelOrResetAlternateGesture()
        {
            TransportController.IsHitTestVisible = true;
            if (!TransportController.IsRecordingAlternateGesture)
            {
                foreach (var item in SelectedItems)
                {
                    item.SetAlternateGesture(new Gesture(GestureType.Keyboard, string.Empty));
                }
            }

            TransportController.IsRecordingPrimaryGesture = false;
            TransportController.IsRecordingSecondaryGesture = false;
            TransportController.IsRecordingAlternateGesture = false;
            TransportController.IsRecordingSecondAlternateGesture = false;

            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
        }

        public static void CancelOrResetSecondAlternateGesture()
        {
            TransportController.IsHitTestVisible = true;
            if (!TransportController.IsRecordingSecondAlternateGesture)
            {
                foreach (var item in SelectedItems)
                {
                    item.SetSecondAlternateGesture(new Gesture(GestureType.Keyboard, string.Empty));
                }
            }

            TransportController.IsRecordingPrimaryGesture = false;
            TransportController.IsRecordingSecondaryGesture = false;
            TransportController.IsRecordingAlternateGesture = false;
            TransportController.IsRecordingSecondAlternateGesture = false;

            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
        }

        /// <summary>
        /// The primary gesture is rebuilt from a copy of each item's DefaultGesture type and value,
        /// and the other three slots are cleared. Any capture in progress is abandoned, and the
        /// usual sort, conflict update and refresh follow.
        /// </summary>
        public static void ResetToDefaultGestures()
        {
            foreach (var item in SelectedItems)
            {
                item.SetPrimaryGesture(new Gesture(item.DefaultGesture.Type, item.DefaultGesture.Value));
                item.SetSecondaryGesture(new Gesture(GestureType.Keyboard, string.Empty));
                item.SetAlternateGesture(new Gesture(GestureType.Keyboard, string.Empty));
                item.SetSecondAlternateGesture(new Gesture(GestureType.Keyboard, string.Empty));
            }

            TransportController.IsRecordingPrimaryGesture = false;
            TransportController.IsRecordingSecondaryGesture = false;
            TransportController.IsRecordingAlternateGesture = false;
            TransportController.IsRecordingSecondAlternateGesture = false;

            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
        }

        /// <summary>
        /// Disabled items, and items whose parent is disabled, are never added. An item already
        /// present is not added twice.
        /// </summary>
        public static void AddToFavorites(MacroController item)
        {
            if (item.IsParentDisabled || item.IsDisabled)
            {
                return;
            }

            if (!Favorites.Contains(item))
            {
                Favorites.Add(item);
            }
        }

        /// <summary>
        /// Removes the item only while IsFavorite is still true. SetDisabled calls this only for
        /// items flagged as favorites.
        /// </summary>
        public static void RemoveFromFavorites(MacroController item)
        {
            if (item.IsFavorite && Favorites.Contains(item))
            {
                Favorites.Remove(item);
            }
        }

        /// <summary>
        /// Only re-sorts gestures.
        /// </summary>
        public static void MoveToNextConflict(MacroController sender)
        {
            SortGestures();
        }

        public static bool HasItemsToPaste()
        {
            return ClipboardItems.Count > 0;
        }

        /// <summary>
        /// Starts a drag of the current selection. Top-level folders and session folders other than
        /// the selected folder accept drops. Every other element rejects drops, including all
        /// children, the selected folder and top-level macros. An empty selection does nothing.
        /// </summary>
        public static void ConfigureDrag(MacroItemControl control)
        {
            // The selection is copied so the drag payload does not change if the selection changes
            // while dragging.
            var items = new List<MacroController>(SelectedItems);
            if (items.Count > 0)
            {
                foreach (var controller in Controllers)
                {
                    if (controller != SelectedFolder)
                    {
                        if (controller.Type == ElementType.Folder || controller.Type == ElementType.SessionFolder)
                        {
                            controller.AllowDrops = true;
                            foreach (var child in controller.Children)
                            {
                                child.AllowDrops = false;
                            }
                            continue;
                        }
                    }

                    controller.AllowDrops = false;
                    foreach (var child in controller.Children)
                    {
                        child.AllowDrops = false;
                    }
                }

                // Drop targets read the payload under the "Macros" format. WPF's DoDragDrop blocks
                // until the drop completes or is cancelled.
                DataObject obj = new DataObject("Macros", items);

                System.Windows.DragDrop.DoDragDrop(control, obj, DragDropEffects.Copy |
                    DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
            }
        }
    }
}
