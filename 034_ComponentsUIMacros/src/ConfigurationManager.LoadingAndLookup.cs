/*
 * Loads the macro tree from XML configuration files, merges add-on macros and keyboard mappings
 * into it, and keeps a flat list of gestures that drives conflict marking and gesture triggering.
 * Loading runs from LoadConfiguration through the old- or new-format parser, then
 * UpdateControlsFromMappings for the system-command folder, then an optional session folder, and
 * finally gathers loose top-level macros into an uncategorized folder. Loaded macros have their
 * four gestures added to the shared Gestures list and favorites added to Favorites, and deletions
 * take them out again. Gestures must be sorted by SortGestures before UpdateConflicts or
 * TriggerFromGesture run, because both rely on equal values lying next to each other. Deletion and
 * drag completion change the observable collections in place and then save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.Macros.Input;
using Components.UI.Shortcuts;
using Components.UI.Styles;

namespace Components.UI.Macros {
    public sealed partial class ConfigurationManager {
        /// <summary>
        /// Moves the dragged macros out of the selected folder into the folder that received the
        /// drop. Only Folder and SessionFolder targets are handled; any other drop target leaves
        /// everything unchanged. The work is done on a copy, so the Reverse below does not reorder
        /// the caller's dragItems list.
        /// </summary>
        public static void CompleteDrag(FolderItemControl control, ref List<MacroController> dragItems) {
            if (control.Controller.Type == ElementType.Folder ||
                control.Controller.Type == ElementType.SessionFolder) {
                var items = new List<MacroController>(dragItems);
                var target = control.Controller;

                foreach (MacroController item in items) {
                    // Removal happens while SelectedFolder is still the source folder, before
                    // SelectFolder switches it.
                    SelectedFolder.Children.Remove(item);
                }

                SelectedFolder.SortChildren();

                // The adds below go through SelectedFolder, so this call has to sit between the
                // removal and the re-adding.
                SelectFolder(target, true);

                // Reversing means the first dragged item is the last one force-selected, so it
                // ends up as LastSelectedItem: dragging [A, B, C] selects C, then B, then A.
                items.Reverse();
                ClearSelections();

                foreach (MacroController item in items) {
                    ForceSelect(item);
                    LastSelectedItem = item;
                    SelectedFolder.Children.Add(item);
                }

                // The scroll index is read after this sort, so it points at where LastSelectedItem
                // actually lands in the sorted folder.
                SelectedFolder.SortChildren();
                Save();

                if (LastSelectedItem != null)
                    ScrollRequest?.Invoke((double)SelectedFolder.Children.IndexOf(LastSelectedItem), EventArgs.Empty);
            }
        }

        /// <summary>
        /// Empties a folder of its deletable children and, for a plain Folder that ends up empty,
        /// removes the folder itself; null and macros are ignored. Children are walked from the end
        /// so RemoveAt(i) does not shift entries not yet visited. Read-only children are skipped,
        /// so a folder holding any read-only child is never removed. Afterwards the conflict state
        /// is rebuilt over the reduced gesture list: flags cleared, list sorted, conflicts
        /// recomputed, in that order.
        /// </summary>
        private static void DeleteFolder(MacroController item) {
            if (item == null || item.Type == ElementType.Macro) {
                return;
            }

            for (int i = item.Children.Count - 1; i >= 0; i--) {
                MacroController innerItem = item.Children[i];
                // DeleteMacro unregisters gestures, favorites and selection state before the child
                // leaves the collection; it does nothing for read-only items, which the next line
                // then leaves in place.
                DeleteMacro(innerItem);

                if (innerItem.IsReadOnly) continue;

                item.Children.RemoveAt(i);
                innerItem.Delete();
            }

            ClearSelections();

            // SessionFolder and other folder types are only emptied here, never removed.
            if (item.Type == ElementType.Folder && item.Children.Count == 0) {
                // The new selection is the controller after the selected folder, stepped back to
                // the second-to-last when that runs past the end: with 4 controllers and
                // SelectedFolder at index 3, index 4 becomes 2. It is chosen before Remove, so the
                // indexes refer to the list that still holds item.
                int index = Controllers.IndexOf(SelectedFolder) + 1;

                if (index >= Controllers.Count)
                    index = Controllers.Count - 2;

                SelectFolder(Controllers[index], true);
                Controllers.Remove(item);
                item.Delete();
            }

            // Conflicts are cleared first and recomputed only after SortGestures, because
            // UpdateConflicts expects equal gesture values to be adjacent.
            ResetConflicts();
            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
            Save();
        }

        /// <summary>
        /// Unregisters a macro's four gestures and favorite entry, clears the interrupt reference
        /// and moves LastSelectedItem off the item; read-only items and null are left alone. It
        /// does not take the item out of its parent collection.
        /// </summary>
        private static void DeleteMacro(MacroController item) {
            if (item == null || item.IsReadOnly) {
                return;
            }

            Gestures.Remove(item.PrimaryGesture);
            Gestures.Remove(item.SecondaryGesture);
            Gestures.Remove(item.AlternateGesture);
            Gestures.Remove(item.SecondAlternateGesture);

            Favorites.Remove(item);

            if (InteruptMacro == item)
                InteruptMacro = null;

            if (LastSelectedItem == item) {
                // LastOrDefault yields null when nothing is selected.
                LastSelectedItem = SelectedItems.LastOrDefault();
            }
        }

        private static void SortControllerCollectionByName(ObservableCollection<MacroController> collection) {
            // Orders macros first, then session folders, then plain folders, then any other type;
            // within a group by Name and then TimeCreated. The three string keys combine per type:
            // Macro ("0",…), SessionFolder ("1","0","1"), Folder ("1","1","0"), others
            // ("1","1","1"). OrderBy is stable, so full ties keep their current order.
            List<MacroController> tanks = collection.OrderBy(controller => (controller.Type == ElementType.Macro
                ? "0"
                : "1")).ThenBy(controller => (controller.Type == ElementType.SessionFolder
                    ? "0"
                    : "1")).ThenBy(controller => (controller.Type == ElementType.Folder ? "0" : "1"))
                                                 .ThenBy(controller => controller.Name)
                                                 .ThenBy(controller => controller.TimeCreated)
                                                 .ToList();

            // Items are moved one by one rather than clearing and refilling the collection.
            // Because the sorted list is walked in order, positions 0 to k-1 are already final
            // when item k is placed, so each insert at newPosition is correct: with [F, M] sorted
            // to [M, F], F moves from 0 to 1 and M is then already at 0.
            foreach (MacroController tank in tanks) {
                int oldPosition = collection.IndexOf(tank);
                int newPosition = tanks.IndexOf(tank);
                if (oldPosition != newPosition) {
                    // The flag is set before RemoveAt because this removal is only half of a move;
                    // the same item is inserted again on the next line.
                    tank.IgnoreRemoveHandlers = true;
                    collection.RemoveAt(oldPosition);
                    collection.Insert(newPosition, tank);
                }
            }
        }

        /// <summary>
        /// Only macros go into SelectedItems, and never twice; folders still get Select() called.
        /// Null does nothing.
        /// </summary>
        private static void ForceSelect(MacroController controller, bool setAsLastSelected = false) {
            if (controller == null) {
                return;
            }

            if (controller.Type == ElementType.Macro && !SelectedItems.Contains(controller))
                SelectedItems.Add(controller);

            controller.Select();

            if (setAsLastSelected)
                LastSelectedItem = controller;
        }

        internal static void SortGestures() {
            // The list is copied, sorted and refilled, so Gestures keeps the same instance.
            // Array.Sort is not stable, so gestures with equal values may change their relative
            // order.
            var sortedGestures = Gestures.ToArray();

            // The sort is ordinal and case-insensitive, the same comparison the gesture search
            // uses.
            Array.Sort(sortedGestures, delegate(Gesture left, Gesture right) { return string.Compare(left.Value, right.Value, StringComparison.OrdinalIgnoreCase); });

            Gestures.Clear();
            Gestures.AddRange(sortedGestures);
        }

        /// <summary>
        /// One sift-down step of a max-heap over the first heapSize entries, comparing Value
        /// case-insensitively. The children of index i are 2i+1 and 2i+2, so index 0 has children 1
        /// and 2 and index 2 has children 5 and 6. The node is swapped with its larger child and
        /// the step repeats from that child until the node is no smaller than either child or has
        /// none inside heapSize.
        /// </summary>
        private static void HeapSortItems(List<Gesture> collection, int heapSize, int index) {
            int leftChildIndex = (index + 1) * 2 - 1;
            int rightChildIndex = (index + 1) * 2;

            int swapIndex = 0;

            if (leftChildIndex < heapSize && string.Compare(collection[leftChildIndex].Value, collection[index].Value, true) > 0)
                swapIndex = leftChildIndex;
            else
                swapIndex = index;

            if (rightChildIndex < heapSize && string.Compare(collection[rightChildIndex].Value, collection[swapIndex].Value, true) > 0)
                swapIndex = rightChildIndex;

            if (swapIndex != index) {
                Gesture temp = collection[index];
                collection[index] = collection[swapIndex];
                collection[swapIndex] = temp;

                HeapSortItems(collection, heapSize, swapIndex);
            }
        }

        /// <summary>
        /// Marks every run of enabled gestures with the same value (compared case-insensitively) as
        /// conflicted, relying on Gestures being sorted so equal values are contiguous. Trace with
        /// ["Ctrl+A", "ctrl+a", "Ctrl+B"], all enabled: x=1, previous "Ctrl+A"; "ctrl+a" matches
        /// and is grouped, x=2; "Ctrl+B" differs and breaks with x=3. The group of two goes into
        /// conflicts, and the loop ends because x reached Count. UpdateGestureListState runs
        /// afterwards.
        /// </summary>
        public static void UpdateConflicts() {
            ResetConflicts();

            var group = new List<Gesture>();
            var conflicts = new List<Gesture>();

            // x always points one past previous; with fewer than two gestures the loop never runs
            // and nothing is marked.
            int x = 1;
            while (x < Gestures.Count) {
                Gesture previous = Gestures[x - 1];
                Gesture current = null;

                group.Clear();

                // Disabled or empty gestures never start a group. The gesture that broke the
                // previous run becomes the next previous, because x was already moved past it.
                if (!previous.IsEnabled || string.IsNullOrEmpty(previous.Value)) {
                    x++;
                    continue;
                }

                group.Add(previous);

                do {
                    current = Gestures[x];

                    x++;

                    // Disabled gestures are passed over without ending the run, so two equal
                    // enabled gestures with a disabled one between them still conflict.
                    if (current.IsEnabled) {
                        if (string.Compare(previous.Value, current.Value, true) != 0)
                            break;

                        group.Add(current);
                    }
                } while (x < Gestures.Count);

                if (group.Count > 1)
                    conflicts.AddRange(group);
            }

            // Flags are set only after the whole scan has finished. ResetConflicts cleared every
            // flag at the start, so each assignment here turns false into true, and
            // ForceNotification is on only around that assignment.
            foreach (Gesture gesture in conflicts) {
                gesture.ForceNotification = true;
                gesture.IsConflicted = true;
                gesture.ForceNotification = false;
            }

            UpdateGestureListState();
        }

        private static void ResetConflicts() {
            for (int i = Gestures.Count - 1; i >= 0; i--) {
                Gestures[i].IsConflicted = false;
            }
        }

        /// <summary>
        /// Loads the main configuration file into Controllers, Gestures and Favorites. Only a root
        /// named Header (case-insensitive) has its content parsed; the uncategorized-folder step
        /// and the first selection run for any root that loaded. When the file yields no
        /// controllers, a read-only system-command folder is built from KeyboardConfiguration;
        /// otherwise a session folder is added if there is none yet.
        /// </summary>
        private static bool LoadConfiguration(string fileLocation) {
            XElement element = null;

            try {
                element = XElement.Load(fileLocation);
                // The session file path is resolved against the session handler's directory and is
                // used by both branches below.
                string sessionFile = Path.GetFullPath(Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), "./session.xdm"));

                if (string.Compare(element.Name.LocalName, "Header", StringComparison.OrdinalIgnoreCase) == 0) {
                    if (IsOldFileType(element)) {
                        LoadOldConfiguration(ref element);
                    } else {
                        LoadNewConfiguration(ref element);
                    }

                    // Find searches Controllers, so when nothing was parsed this call finds no
                    // system-command folder and does nothing; the call after the root is added
                    // does the sync instead.
                    UpdateControlsFromMappings();

                    if (Controllers.Count == 0) {
                        var root = new MacroController(MacroController.SystemCommandIdentifier, false) {
                                Name = "System Commands",
                                Type = ElementType.SystemFolder,
                                IsReadOnly = true
                        };

                        foreach (KeyMapping mapping in KeyboardConfiguration) {
                            MacroController controller = CreateItemFromMapping(mapping);

                            // Mappings with no alias that are hidden go to HiddenControllers, and
                            // their default gesture to NonbindableGestures; all others become
                            // visible children of the root. The four gestures are registered in
                            // both cases.
                            if (string.IsNullOrEmpty(mapping.Alias) && mapping.IsHidden) {
                                HiddenControllers.Add(controller);
                                NonbindableGestures.Add(controller.DefaultGesture);
                            } else {
                                root.Children.Add(controller);
                            }

                            Gestures.Add(controller.PrimaryGesture);
                            Gestures.Add(controller.SecondaryGesture);
                            Gestures.Add(controller.AlternateGesture);
                            Gestures.Add(controller.SecondAlternateGesture);
                        }

                        Controllers.Add(root);

                        // The root is now in Controllers, so this second call finds it and
                        // reconciles its children with the mappings.
                        UpdateControlsFromMappings();

                        if (AreSessionFoldersEnabled)
                            LoadSessionConfiguration(sessionFile);
                    } else if (SessionFolder == null) {
                        // The session folder goes at index 1, right after the first controller;
                        // with a single controller, appending gives the same position. The
                        // SessionName given here is replaced with a fixed name by
                        // LoadSessionConfiguration when session folders are enabled.
                        SessionFolder = new MacroController(MacroController.SessionFolderIdentifier, false) {
                                Name = SessionName,
                                Type = ElementType.SessionFolder,
                                IsReadOnly = false
                        };

                        if (Controllers.Count == 1)
                            Controllers.Add(SessionFolder);
                        else
                            Controllers.Insert(1, SessionFolder);

                        LoadSessionConfiguration(sessionFile);
                    }
                }

                // Macros lying directly in Controllers are moved into a new folder appended at the
                // end; the folder is added only if at least one macro moved. A copy of Controllers
                // is iterated because the loop removes from it.
                var macroFolder = new MacroController() {
                        Name = "Uncategorized Macros",
                        Type = ElementType.Folder,
                        IsReadOnly = false
                };

                foreach (MacroController controller in new List<MacroController>(Controllers)) {
                    if (controller.Type != ElementType.Macro) continue;

                    macroFolder.Children.Add(controller);
                    Controllers.Remove(controller);
                }

                if (macroFolder.Children.Count > 0)
                    Controllers.Add(macroFolder);

                // The first controller becomes the selected folder; with an empty list nothing is
                // selected.
                var selectedController = Controllers.FirstOrDefault();

                if (selectedController != null)
                    SelectFolder(selectedController, true);
            }
            catch {} // A fault after the file was read keeps what had loaded by then.

            // False only when the file itself could not be read, so the caller does not save over it.
            return element != null;
        }

        /// <summary>
        /// Reads every .xdm file directly inside the Addons directory and merges its top-level
        /// elements into the tree. Only new-format files with a Header root and Element children
        /// are used, and a file that fails to parse is skipped whole. Every controller read is
        /// collected in addons; afterwards any controller that was marked as an add-on before this
        /// run but has no matching identifier in addons is force-deleted.
        /// </summary>
        private static void LoadAddOnMacros() {
            string macroDir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.MACROS_PATH) + "/Macros/Addons";

            if (Directory.Exists(macroDir)) {
                // Previous add-ons are captured before anything is merged, so they reflect the
                // state from before this load.
                var previousAddons = GetPreviousAddons();
                var addons = new List<MacroController>();

                string[] files = Directory.GetFiles(macroDir, "*.xdm", SearchOption.TopDirectoryOnly);

                if (files.Length != 0) {
                    foreach (string file in files) {
                        try {
                            XElement element = XElement.Load(file);

                            if (string.Compare(element.Name.LocalName, "Header", StringComparison.OrdinalIgnoreCase) == 0 &&
                                !IsOldFileType(element) &&
                                element.HasElement("Element")) {
                                foreach (XElement child in element.Elements("Element")) {
                                    MacroController controller = MacroController.Parse(child, true);

                                    if (controller != null) {
                                        addons.Add(controller);

                                        // An existing controller with this identifier is kept and
                                        // marked as an add-on; the file's children it does not
                                        // already contain get their gestures registered and are
                                        // added to it, while ones found elsewhere in the tree are
                                        // only marked.
                                        if (Find(controller.Identifier) != null) {
                                            MacroController current = Find(controller.Identifier);
                                            current.IsAddOn = true;

                                            for (int x = 0; x < controller.Children.Count; x++) {
                                                MacroController child2 = controller.Children[x];
                                                addons.Add(child2);

                                                if (Find(child2.Identifier) == null) {
                                                    AddGestures(ref child2);

                                                    current.Children.Add(child2);
                                                    child2.IsAddOn = true;

                                                    if (child2.IsFavorite)
                                                        Favorites.Add(child2);
                                                } else {
                                                    Find(child2.Identifier).IsAddOn = true;
                                                }
                                            }
                                        } else {
                                            // A new controller is added at top level as an add-on;
                                            // for a macro its own gestures are registered.
                                            // Children already present elsewhere in the tree take
                                            // over the file's favorite flag and join Favorites if
                                            // needed, and new children get their gestures
                                            // registered.
                                            controller.IsAddOn = true;

                                            if (controller.Type == ElementType.Macro)
                                                AddGestures(ref controller);

                                            for (int x = 0; x < controller.Children.Count; x++) {
                                                MacroController child2 = controller.Children[x];
                                                addons.Add(child2);

                                                if (Find(child2.Identifier) != null) {
                                                    MacroController controllerChild = Find(child2.Identifier);

                                                    controllerChild.IsAddOn = true;
                                                    controllerChild.IsFavorite = child2.IsFavorite;

                                                    if (controllerChild.IsFavorite && !Favorites.Contains(controllerChild))
                                                        Favorites.Add(controllerChild);
                                                } else {
                                                    child2.IsAddOn = true;

                                                    AddGestures(ref child2);

                                                    if (child2.IsFavorite)
                                                        Favorites.Add(child2);
                                                }
                                            }

                                            Controllers.Add(controller);
                                        }
                                    }
                                }
                            }
                        }
                        catch {} // Do nothing, so we skip the file.
                    }
                }

                // For example, if an add-on folder from an earlier load is no longer in any file,
                // no addon shares its identifier and it is removed here. previousAddons is a
                // separate list, so deleting from the tree during this loop does not disturb the
                // enumeration.
                foreach (
                        var previousAddon in
                                previousAddons.Where(previousAddon => addons.Where(addon => addon.Identifier == previousAddon.Identifier).FirstOrDefault() == null)) {
                    ForceDelete(previousAddon);
                }
            }
        }

        /// <summary>
        /// Removes an item even when it is read-only, unlike DeleteMacro. A macro has its gestures,
        /// favorite entry and interrupt reference removed and is stopped if playing or recording; a
        /// folder has the gestures, favorite entries and interrupt reference of its direct children
        /// removed. The item is then deleted and taken out of its parent folder or, without one,
        /// out of Controllers.
        /// </summary>
        private static void ForceDelete(MacroController item) {
            // The parent is looked up before deletion. FindParent only searches the direct
            // children of top-level controllers; null means the item is treated as top-level.
            MacroController parent = FindParent(item);

            if (item.Type == ElementType.Macro) {
                Gestures.Remove(item.PrimaryGesture);
                Gestures.Remove(item.SecondaryGesture);
                Gestures.Remove(item.AlternateGesture);
                Gestures.Remove(item.SecondAlternateGesture);
                Favorites.Remove(item);

                if (InteruptMacro == item)
                    InteruptMacro = null;
                if (item.IsPlaying || item.IsRecording) {
                    item.Stop();
                }
            } else {
                foreach (MacroController child in item.Children) {
                    Gestures.Remove(child.PrimaryGesture);
                    Gestures.Remove(child.SecondaryGesture);
                    Gestures.Remove(child.AlternateGesture);
                    Gestures.Remove(child.SecondAlternateGesture);
                    Favorites.Remove(child);

                    if (InteruptMacro == child)
                        InteruptMacro = null;

                    if (child.IsPlaying || child.IsRecording) {
                        item.Stop();
                    }
                }
            }

            item.Delete();

            if (parent != null) {
                parent.Children.Remove(item);
            } else {
                Controllers.Remove(item);
            }
        }

        /// <summary>
        /// Collects controllers marked as add-ons at top level and one level below, keeping only
        /// the first one seen for each identifier.
        /// </summary>
        private static List<MacroController> GetPreviousAddons() {
            var previousAddons = new List<MacroController>();

            foreach (MacroController controller in Controllers) {
                if (previousAddons.Count == 0 && controller.IsAddOn)
                    previousAddons.Add(controller);
                else if (controller.IsAddOn && !ListContainsItem(controller.Identifier, ref previousAddons))
                    previousAddons.Add(controller);

                foreach (MacroController child in controller.Children) {
                    if (previousAddons.Count == 0 && child.IsAddOn)
                        previousAddons.Add(child);
                    else if (child.IsAddOn && !ListContainsItem(child.Identifier, ref previousAddons))
                        previousAddons.Add(child);
                }
            }

            return previousAddons;
        }

        /// <summary>
        /// True when any item in the list has the given identifier.
        /// </summary>
        private static bool ListContainsItem(Guid id, ref List<MacroController> list) {
            return list.Where(item => item.Identifier == id).FirstOrDefault() != null;
        }

        /// <summary>
        /// Registers the four gestures of a macro, or of each direct macro child of a folder;
        /// deeper levels are not visited. Favorites are added through AddToFavorites.
        /// </summary>
        private static void AddGestures(ref MacroController control) {
            if (control.Type == ElementType.Macro) {
                Gestures.Add(control.PrimaryGesture);
                Gestures.Add(control.SecondaryGesture);
                Gestures.Add(control.AlternateGesture);
                Gestures.Add(control.SecondAlternateGesture);

                if (control.IsFavorite)
                    AddToFavorites(control);
            } else {
                foreach (MacroController child in control.Children) {
                    if (child.Type == ElementType.Macro) {
                        Gestures.Add(child.PrimaryGesture);
                        Gestures.Add(child.SecondaryGesture);
                        Gestures.Add(child.AlternateGesture);
                        Gestures.Add(child.SecondAlternateGesture);

                        if (child.IsFavorite)
                            AddToFavorites(child);
                    }
                }
            }
        }

        /// <summary>
        /// Decides the format from the first Element whose Properties child holds a deciding
        /// marker: User means the old format, default or gesture means the new one. Elements
        /// without Properties or without any of these markers are skipped, and a header with no
        /// deciding element counts as new. For example, if the first Element has Properties with
        /// only gesture, the result is false even when a later one holds User.
        /// </summary>
        private static bool IsOldFileType(XElement header) {
            foreach (XElement child in header.Elements("Element")) {
                if (child.HasElement("Properties")) {
                    XElement props = child.Element("Properties");

                    if (props.HasElement("User")) {
                        return true;
                    } else if (props.HasElement("default") || props.HasElement("gesture")) {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Parses old-format elements that carry type, name and identifier attributes and have
        /// child elements, adds each to Controllers and registers gestures for macros at top level
        /// and one level down. There is no per-element try here, so an exception ends the whole
        /// load and is absorbed by LoadConfiguration's catch.
        /// </summary>
        private static void LoadOldConfiguration(ref XElement header) {
            IEnumerable<XElement> elements = header.Elements("Element");

            if (elements != null && elements.Count() > 0) {
                foreach (XElement element in elements) {
                    if (element.HasAttribute("type") && element.HasAttribute("name") && element.HasAttribute("identifier") && element.HasElements) {
                        MacroController controller = MacroController.OldParse(element);

                        if (controller != null) {
                            // The system-command folder always gets this fixed name, whatever name
                            // was stored.
                            if (controller.Identifier == MacroController.SystemCommandIdentifier)
                                controller.Name = "System Commands";

                            Controllers.Add(controller);

                            if (controller.Type == ElementType.Macro) {
                                Gestures.Add(controller.PrimaryGesture);
                                Gestures.Add(controller.SecondaryGesture);
                                Gestures.Add(controller.AlternateGesture);
                                Gestures.Add(controller.SecondAlternateGesture);

                                if (controller.IsFavorite)
                                    AddToFavorites(controller);
                            } else {
                                foreach (MacroController child in controller.Children) {
                                    if (child.Type == ElementType.Macro) {
                                        Gestures.Add(child.PrimaryGesture);
                                        Gestures.Add(child.SecondaryGesture);
                                        Gestures.Add(child.AlternateGesture);
                                        Gestures.Add(child.SecondAlternateGesture);

                                        if (child.IsFavorite)
                                            AddToFavorites(child);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses new-format elements the same way as the old loader, but each element has its own
        /// try, so an element that throws is skipped and the rest still load.
        /// </summary>
        private static void LoadNewConfiguration(ref XElement header) {
            IEnumerable<XElement> elements = header.Elements("Element");

            if (elements != null && elements.Count() > 0) {
                foreach (XElement element in elements) {
                    try {
                        MacroController controller = MacroController.Parse(element, false);

                        if (controller != null) {
                            Controllers.Add(controller);

                            if (controller.Type == ElementType.Macro) {
                                Gestures.Add(controller.PrimaryGesture);
                                Gestures.Add(controller.SecondaryGesture);
                                Gestures.Add(controller.AlternateGesture);
                                Gestures.Add(controller.SecondAlternateGesture);

                                if (controller.IsFavorite)
                                    AddToFavorites(controller);
                            } else {
                                foreach (MacroController child in controller.Children) {
                                    if (child.Type == ElementType.Macro) {
                                        Gestures.Add(child.PrimaryGesture);
                                        Gestures.Add(child.SecondaryGesture);
                                        Gestures.Add(child.AlternateGesture);
                                        Gestures.Add(child.SecondAlternateGesture);

                                        if (child.IsFavorite)
                                            AddToFavorites(child);
                                    }
                                }
                            }
                        }
                    }
                    catch {} // Do nothing.
                }
            }
        }

        /// <summary>
        /// Does nothing unless session folders are enabled. It makes sure a session folder exists
        /// at index 1, imports the session file when it exists, and adds each imported top-level
        /// controller to the session folder through LoadConfigurationItemRecursive.
        /// </summary>
        private static void LoadSessionConfiguration(string fileLocation) {
            if (AreSessionFoldersEnabled) {
                if (SessionFolder == null) {
                    SessionFolder = new MacroController(MacroController.SessionFolderIdentifier, false) {
                            Name = "Session Macros",
                            Type = ElementType.SessionFolder,
                            IsReadOnly = false
                    };

                    if (Controllers.Count == 1)
                        Controllers.Add(SessionFolder);
                    else
                        Controllers.Insert(1, SessionFolder);
                }

                if (File.Exists(fileLocation)) {
                    // Notifications are switched off only for the import and switched back on
                    // right after it.
                    _SendNotificationSystem = false;

                    var controllers = ImportConfiguration(fileLocation);

                    _SendNotificationSystem = true;

                    // A null result from the import adds nothing, but the folder is still renamed
                    // below.
                    if (controllers != null) {
                        foreach (MacroController controller in controllers)
                            LoadConfigurationItemRecursive(controller, SessionFolder.Children);
                    }
                }

                // The name is set even when the folder already existed, replacing the SessionName
                // given in LoadConfiguration.
                SessionFolder.Name = "Session Macros";
            }
        }

        /// <summary>
        /// Registers gestures and favorites for macros at every nesting depth, unlike the file
        /// loaders, which reach only one level down. Each controller is marked as parented with its
        /// parent enabled. Only the top-level call adds to a real collection; a null controller or
        /// collection does nothing.
        /// </summary>
        private static void LoadConfigurationItemRecursive(MacroController controller, ObservableCollection<MacroController> parentCollection) {
            if (controller == null || parentCollection == null)
                return;

            if (controller.Type == ElementType.Macro) {
                Gestures.Add(controller.PrimaryGesture);
                Gestures.Add(controller.SecondaryGesture);
                Gestures.Add(controller.AlternateGesture);
                Gestures.Add(controller.SecondAlternateGesture);

                if (controller.IsFavorite)
                    AddToFavorites(controller);
            }

            controller.IsParented = true;
            controller.IsParentDisabled = false;

            // Children are visited before the parent is added, so their gestures are registered
            // first. Each child stays where it is in its own Children collection.
            foreach (MacroController child in controller.Children)
                LoadConfigurationItemRecursive(child, new ObservableCollection<MacroController>());

            parentCollection.Add(controller);
        }

        /// <summary>
        /// Brings the system-command folder in line with KeyboardConfiguration and does nothing
        /// when the folder is not found. For each mapping, a hidden controller is created when
        /// needed, a matching child is updated or removed, and a visible mapping with no child gets
        /// a new one. Last, children whose identifier matches no mapping are removed along with
        /// their gestures.
        /// </summary>
        private static void UpdateControlsFromMappings() {
            MacroController systemCommands = Find(MacroController.SystemCommandIdentifier);

            if (systemCommands != null) {
                foreach (KeyMapping mapping in KeyboardConfiguration) {
                    bool found = false;

                    // Mappings with no alias or marked hidden get a hidden controller, unless one
                    // with the same identifier already exists; an empty identifier always creates
                    // a new one. For example, Alias "" and IsHidden false qualifies.
                    if ((string.IsNullOrEmpty(mapping.Alias) || mapping.IsHidden) &&
                        (mapping.Identifier == Guid.Empty || !HiddenControllers.Any(hidden => hidden.Identifier == mapping.Identifier))) {
                        var controller = new MacroController(mapping.Identifier, false) {Name = mapping.Alias, Type = ElementType.Macro, IsReadOnly = true};
                        controller.IsLooped = false;
                        controller.IsFavorite = false;
                        controller.IsHidden = false;
                        controller.IsParented = true;
                        controller.Playspeed = -1;
                        controller.Commands.Add(new ShortcutEntry() {Key = mapping.Shortcut, Value = mapping.Value, TimeCode = 0});
                        controller.DefaultGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());
                        controller.PrimaryGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());
                        HiddenControllers.Add(controller);
                        Gestures.Add(controller.PrimaryGesture);
                        Gestures.Add(controller.SecondaryGesture);
                        Gestures.Add(controller.AlternateGesture);
                        Gestures.Add(controller.SecondAlternateGesture);
                    }

                    // The scan runs from the end because a matching child may be removed with
                    // RemoveAt(i); it stops at the first match.
                    for (int i = systemCommands.Children.Count - 1; i >= 0; i--) {
                        var child = systemCommands.Children[i];

                        if (child.Identifier == mapping.Identifier) {
                            string gestureValue = mapping.GetKeyboardShortcut();

                            child.Name = mapping.Alias;
                            child.IsReadOnly = true;

                            // The command list is rebuilt only when it is empty or its first key
                            // no longer matches the mapping.
                            if (child.Commands.Count == 0 || child.Commands[0].Key != mapping.Shortcut) {
                                child.Commands.Clear();
                                child.Commands.Add(new ShortcutEntry() {Key = mapping.Shortcut, Value = mapping.Value, TimeCode = 0});
                            }

                            if (string.Compare(child.DefaultGesture.Value, gestureValue, true) != 0) {
                                string previousValue = child.DefaultGesture.Value;
                                child.DefaultGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());

                                // The primary gesture follows the default only while the user had
                                // left it equal to the old default. With default and primary both
                                // "Ctrl+S" and a new mapping of "Ctrl+Shift+S", both change; if
                                // primary had been set to "F5", only the default changes.
                                if (string.Compare(child.PrimaryGesture.Value, previousValue, true) == 0 && child.PrimaryGesture.Type == GestureType.Keyboard) {
                                    child.PrimaryGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());
                                }
                            }

                            // Children whose mapping has no alias or is hidden are taken out of
                            // the visible folder.
                            if (string.IsNullOrEmpty(mapping.Alias) || mapping.IsHidden)
                                systemCommands.Children.RemoveAt(i);

                            found = true;
                            break;
                        }
                    }

                    // Visible mappings with no matching child get a new read-only child with the
                    // mapping's command and keyboard gesture.
                    if (!found && !string.IsNullOrEmpty(mapping.Alias) && !mapping.IsHidden) {
                        var controller = new MacroController(mapping.Identifier, false) {Name = mapping.Alias, Type = ElementType.Macro, IsReadOnly = true};
                        controller.IsLooped = false;
                        controller.IsFavorite = false;
                        controller.IsHidden = false;
                        controller.IsParented = true;
                        controller.Playspeed = -1;
                        controller.Commands.Add(new ShortcutEntry() {Key = mapping.Shortcut, Value = mapping.Value, TimeCode = 0});
                        controller.DefaultGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());
                        controller.PrimaryGesture.SetGesture(GestureType.Keyboard, mapping.GetKeyboardShortcut());
                        systemCommands.Children.Add(controller);
                        Gestures.Add(controller.PrimaryGesture);
                        Gestures.Add(controller.SecondaryGesture);
                        Gestures.Add(controller.AlternateGesture);
                        Gestures.Add(controller.SecondAlternateGesture);
                    }
                }

                // Walked from the end so RemoveAt does not shift children not yet checked.
                for (int i = systemCommands.Children.Count - 1; i >= 0; i--) {
                    bool match = false;

                    foreach (KeyMapping mapping in KeyboardConfiguration) {
                        if (mapping.Identifier == systemCommands.Children[i].Identifier) {
                            match = true;
                            break;
                        }
                    }

                    if (!match) {
                        Gestures.Remove(systemCommands.Children[i].PrimaryGesture);
                        Gestures.Remove(systemCommands.Children[i].SecondaryGesture);
                        Gestures.Remove(systemCommands.Children[i].AlternateGesture);
                        Gestures.Remove(systemCommands.Children[i].SecondAlternateGesture);
                        systemCommands.Children.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts top-level Controllers by Type enum order and then by Name case-insensitively,
        /// moving items in place, and sorts each controller's own children through SortChildren.
        /// List.Sort is not stable, so equal keys may swap. collection keeps the original order.
        /// </summary>
        public static void SortControllersByName() {
            int typeCompare = 0;
            var collection = new List<MacroController>(Controllers);
            var sortedCollection = new List<MacroController>(Controllers);

            sortedCollection.Sort(delegate(MacroController left, MacroController right) {
                if (left == right)
                    return 0;

                typeCompare = left.Type.CompareTo(right.Type);

                if (typeCompare != 0)
                    return typeCompare;

                return string.Compare(left.Name, right.Name, true);
            });

            int newIndex = 0;

            foreach (MacroController controller in sortedCollection) {
                int oldIndex = collection.IndexOf(controller);
                // The snapshot index only decides whether to move; the live index is needed for
                // RemoveAt because earlier moves have shifted items in Controllers.
                int oldControllersIndex = Controllers.IndexOf(controller);
                newIndex = sortedCollection.IndexOf(controller);

                if (oldIndex != newIndex) {
                    controller.IgnoreRemoveHandlers = true;

                    Controllers.RemoveAt(oldControllersIndex);
                    Controllers.Insert(newIndex, controller);
                }

                controller.SortChildren();
            }
        }

        /// <summary>
        /// Transmits a proffered XML element to the indicated application.
        /// </summary>
        private static void SendMessage(XElement element, string destination) {
            // The element is sent as its XML text, and the using block disposes the messaging
            // object after Send returns.
            using (var communications = new FrameWork.Communication3.CLR.Xml(element.ToString())) {
                communications.Send(destination, 500);
            }
        }

        /// <summary>
        /// Triggers every registered gesture whose value matches the incoming one. It
        /// binary-searches the sorted Gestures list with the same ordinal, case-insensitive
        /// comparison used by SortGestures, then widens outward from the hit while
        /// UserFriendlyValue still matches. Each match takes over IsRepeat before being triggered.
        /// Afterwards, if any selected item is playing, UpdateTransportControls runs once. An empty
        /// value returns at once.
        /// </summary>
        private static void TriggerFromGesture(Gesture gesture) {
            if (string.IsNullOrEmpty(gesture.Value)) {
                return;
            }

            int left = 0;
            int right = Gestures.Count - 1;
            var matchedGestures = new List<Gesture>();

            while (left <= right) {
                // The midpoint rounds .5 upward: left 0 and right 3 give 1.5, which becomes index
                // 2.
                int index = (int)Math.Round((left + right) / 2.0, MidpointRounding.AwayFromZero);
                Gesture current = Gestures[index];
                int compareValue = string.Compare(gesture.Value, current.Value, StringComparison.OrdinalIgnoreCase);

                if (compareValue < 0) {
                    right = index - 1;
                } else if (compareValue > 0) {
                    left = index + 1;
                } else if (compareValue == 0) {
                    current.IsRepeat = gesture.IsRepeat;
                    matchedGestures.Add(current);

                    // Neighbors are scanned only inside the search window left..right that is
                    // still open. With a hit at 5, left 3 and right 7, indexes 4 and 3 are checked
                    // downward, then 6 and 7 upward, each stopping at the first mismatch.
                    for (var x = index - 1; x >= left; x--) {
                        current = Gestures[x];
                        compareValue = string.Compare(gesture.UserFriendlyValue, current.UserFriendlyValue, StringComparison.OrdinalIgnoreCase);

                        if (compareValue != 0) {
                            break;
                        }

                        current.IsRepeat = gesture.IsRepeat;
                        matchedGestures.Add(current);
                    }

                    for (var x = index + 1; x <= right; x++) {
                        current = Gestures[x];
                        compareValue = string.Compare(gesture.UserFriendlyValue, current.UserFriendlyValue, StringComparison.OrdinalIgnoreCase);

                        if (compareValue != 0) {
                            break;
                        }

                        current.IsRepeat = gesture.IsRepeat;
                        matchedGestures.Add(current);
                    }

                    break;
                }
            }

            if (matchedGestures.Count <= 0) return;

            foreach (Gesture matchedGesture in matchedGestures)
                matchedGesture.Trigger();

            if (SelectedItems.Count <= 0) return;

            // The loop with break acts as an "any playing" test, so the controls are updated at
            // most once.
            foreach (MacroController item in SelectedItems.Where(item => item.IsPlaying)) {
                UpdateTransportControls();
                break;
            }
        }

        /// <summary>
        /// Searches the visible tree first and falls back to HiddenControllers; names are compared
        /// case-insensitively with the current culture.
        /// </summary>
        public static MacroController FindByName(string name) {
            var result = FindByName(name, Controllers);

            return result ?? FindByName(name, HiddenControllers);
        }

        /// <summary>
        /// Depth-first: a controller is checked before its children, and the first match found
        /// wins; null when nothing matches.
        /// </summary>
        private static MacroController FindByName(string name, IEnumerable<MacroController> controllers) {
            MacroController result = null;

            foreach (MacroController child in controllers) {
                if (string.Compare(child.Name, name, true) == 0) {
                    return child;
                } else if (child.Children.Count > 0) {
                    result = FindByName(name, child.Children);

                    if (result != null)
                        return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Asks each top-level controller's Find in turn and returns the first non-null result.
        /// HiddenControllers are not searched.
        /// </summary>
        public static MacroController Find(Guid id) {
            MacroController result = null;

            foreach (MacroController controller in Controllers) {
                result = controller.Find(id);

                if (result != null) {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Looks only at direct children of top-level controllers and compares by Identifier, so an
        /// item nested deeper, or a top-level item, yields null.
        /// </summary>
        private static MacroController FindParent(MacroController controller) {
            if (controller == null) {
                return null;
            }

            foreach (MacroController folder in Controllers) {
                if (folder.Children.Count > 0) {
                    foreach (MacroController child in folder.Children) {
                        if (child.Identifier == controller.Identifier) {
                            return folder;
                        }
                    }
                }
            }

            return null;
        }

        private static void OnCommunicationsRecieved(object sender, FrameWork.Communication3.CLR.Experimental.CommunicationsMessageEventArgs e) {
            try {
                // Parsing happens on the receiving thread and a malformed message is swallowed by
                // the catch; processing runs in a background task, whose exceptions do not reach
                // that catch.
                XElement element = XElement.Parse(e.Message);

                // queue it on a background thread worker
                System.Threading.Tasks.Task.Factory.StartNew(delegate(object message) {
                             // The parsed element travels as the task's state object, and the type
                             // check guards the cast.
                             if (message is XElement) ProcessCommunications((XElement)message);
                         }, element, System.Threading.CancellationToken.None)
                        .ConfigureAwait(false);
            }
            catch {} // Suppress errors.
        }
    }
}
