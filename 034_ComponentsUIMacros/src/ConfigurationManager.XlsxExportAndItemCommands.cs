/*
 * These members of ConfigurationManager turn macro controllers into a JSON object or an .xlsx
 * workbook, and carry out the item commands of the macro tree: create, delete, select, play, stop
 * and shortcut reset. ExportXlsx writes one worksheet per macro. Each sheet holds a row per
 * command (timing, key, value, argument pairs), then a blank row, then setting rows and trigger
 * rows. The command methods act on shared static state: SelectedFolder, SelectedItems,
 * LastSelectedItem, Controllers and Gestures. After changing the tree they usually refresh gesture
 * sorting and conflicts, then transport controls, and finish with Save. The delete paths first
 * show a confirmation dialog that lists the managers using the affected macros, and change nothing
 * if it is cancelled.
 */
using Components.UI.Config;
using Components.UI.Macros.Controls;
using Components.UI.Shortcuts;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Components.UI.Macros
{
    public sealed partial class ConfigurationManager
    {
        #region Object Methods

        /// <summary>
        /// Builds {"macros":[{"name":..., "commands":[...]}, ...]} with one entry per controller,
        /// in list order, and each command serialised by its own GetJsonObject.
        /// </summary>
        public static JObject GetJsonData(List<MacroController> controllers)
        {
            // Declaring the JObject as dynamic lets plain property assignments such as
            // jsonData.macros create JSON properties.
            dynamic jsonData = new JObject();
            jsonData.macros = new JArray();

            foreach (MacroController masterController in controllers)
            {
                dynamic macro = new JObject();
                macro.name = masterController.Name;
                macro.commands = new JArray();

                // lastEntryTime starts at 0 for each macro and is passed by ref, so every
                // command's GetJsonObject can read and update it across that macro's commands
                // only.
                double lastEntryTime = 0;
                foreach (var controller in masterController.Commands)
                {
                    macro.commands.Add(controller.GetJsonObject(ref lastEntryTime));
                }

                jsonData.macros.Add(macro);
            }

            return jsonData;
        }

        /// <summary>
        /// SpreadsheetDocument.Create writes the workbook at filepath, with one sheet per entry of
        /// configList in list order. The package is written out when the using block disposes the
        /// document.
        /// </summary>
        public static void ExportXlsx(string filepath, List<MacroController> configList)
        {
            try
            {
                // Open the Document for write access and get a reference.
                using (SpreadsheetDocument document = SpreadsheetDocument.Create(filepath, SpreadsheetDocumentType.Workbook))
                {
                    var workbookPart = document.AddWorkbookPart();

                    var workbook = new Workbook();
                    // Declares the relationships namespace prefix "r", used by each Sheet's Id
                    // attribute.
                    workbook.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

                    var sheets = new Sheets();
                    workbook.Append(sheets);
                    workbookPart.Workbook = workbook;

                    var excelSheetNames = new List<string>();

                    // The same "rId{n}" string is the Sheet.Id and the id given to AddNewPart,
                    // which is how each sheet entry is linked to its worksheet part. For example,
                    // the third macro gets SheetId 3 and "rId3".
                    for (var i = 0; i < configList.Count; i++)
                    {
                        var sheetId = (uint)(i + 1);
                        var config = configList[i];

                        // SafeSheetName removes characters not allowed in sheet names and caps the
                        // length at 31.
                        string sheetName = SafeSheetName(config.Name);

                        // ensure that duplicate names still show up
                        string finalSheetName = sheetName;

                        var count = 2;
                        // Names are stored and compared in lower case because sheet names may not
                        // differ only by case. Two macros named "Test" and "test" become "Test"
                        // and "test 2".
                        while (excelSheetNames.Contains(finalSheetName.ToLower()))
                        {
                            // The base is cut to 29 characters before " {count}" is added, so a
                            // 31-character duplicate becomes 29 + " 2" = 31 characters. The cut is
                            // kept for later passes of the loop.
                            if (sheetName.Length > 29)
                            {
                                sheetName = sheetName.Remove(29);
                            }
                            finalSheetName = string.Format("{0} {1}", sheetName, count.ToString());
                            count++; // to ensure duplicate names still show up, the new name is no longer safe sheet name
                        }
                        
                        excelSheetNames.Add(finalSheetName.ToLower());

                        Sheet sheet = new Sheet()
                        {
                            Name = finalSheetName,
                            SheetId = sheetId,
                            Id = string.Format("rId{0}", sheetId)
                        };
                        sheets.Append(sheet);

                        var wsPart = workbookPart.AddNewPart<WorksheetPart>(string.Format("rId{0}", sheetId));
                        var ws = new Worksheet();

                        var sheetData = new SheetData();

                        // lastEntryTime is reset per sheet and moved only by commands that use the
                        // plain TimeCode branch.
                        var lastEntryTime = 0.0;
                        for (var j = 0; j < config.Commands.Count(); j++)
                        {
                            var data = new List<string>();
                            var command = config.Commands[j];
                            var stringValue = "";

                            // The first column's text depends on the command. An absolute time
                            // whose year equals DateTime.MinValue.Year is written as a time of day
                            // using the culture's long time pattern. Any other absolute time is
                            // written as a full general date and time in the current culture. A
                            // relative TimeSpan uses TimeSpan.ToString().
                            if (command.IsAbsTime)
                            {
                                var culture = CultureInfo.CurrentCulture;

                                if (command.AbsDateTime.Year == DateTime.MinValue.Year)
                                {
                                    stringValue = command.AbsDateTime.ToString(culture.DateTimeFormat.LongTimePattern);
                                }
                                else
                                {
                                    stringValue = command.AbsDateTime.ToString("G", culture);
                                }
                            }
                            else if (command.IsRelativeTimeSpan)
                            {
                                stringValue = command.RelativeTimeSpan.ToString();
                            }
                            else
                            {
                                // The delay is measured from the previous TimeCode and clamped at
                                // 0, then divided by 1000 and rounded to five places. Example:
                                // TimeCode 1500 after 250 gives 1250, written as "1.25". A gap of
                                // 2000 gives "2.0", because the format always keeps at least one
                                // decimal.
                                double timeElapsed = Math.Max(0, command.TimeCode - lastEntryTime);
                                // lastEntryTime moves even when the difference was clamped, so the
                                // next delay is measured from this command.
                                lastEntryTime = command.TimeCode;

                                stringValue = string.Format("{0:0.0####}", Math.Round(timeElapsed / 1000, 5));
                            }

                            // Row layout: column A is the timing, B the key, C the value, and from
                            // D onward the argument key/value pairs. Null keys and values become
                            // empty cells.
                            data.Add(stringValue);
                            data.Add(command.Key ?? "");
                            data.Add(command.Value ?? "");

                            foreach (ShortcutArg commandEntry in command.EntryCollection)
                            {
                                data.Add(commandEntry.Key ?? "");
                                data.Add(commandEntry.Value ?? "");
                            }

                            // Rows are numbered j + 1, so n commands fill rows 1 to n.
                            sheetData.Append(CreateContentRow(j + 1, data));
                        }

                        // Add an empty row between each command list
                        var rowIndex = sheetData.Count() + 1;
                        var emptyData = new List<string>();
                        emptyData.Add("");
                        sheetData.Append(CreateContentRow(rowIndex, emptyData));
                        rowIndex++;

                        // Save macro settings as last few lines of data
                        if (!double.IsNaN(config.Playspeed))
                        {
                            var data = new List<string>();
                            data.Add("playspeed");

                            if (config.Playspeed == -1)
                            {
                                data.Add("snapshot");
                            }
                            else
                            {
                                data.Add(string.Format("{0:0.#0}%", config.Playspeed));
                            }

                            sheetData.Append(CreateContentRow(rowIndex, data));
                            rowIndex++;
                        }

                        // Each setting row puts a label in column A and the lowercase text "true"
                        // or "false" in column B.
                        emptyData = new List<string>();
                        emptyData.Add("looped");
                        emptyData.Add(config.IsLooped ? "true" : "false");
                        sheetData.Append(CreateContentRow(rowIndex, emptyData));
                        rowIndex++;

                        emptyData = new List<string>();
                        emptyData.Add("disabled");
                        emptyData.Add(config.IsDisabled ? "true" : "false");
                        sheetData.Append(CreateContentRow(rowIndex, emptyData));
                        rowIndex++;

                        emptyData = new List<string>();
                        emptyData.Add("favorite");
                        emptyData.Add(config.IsFavorite ? "true" : "false");
                        sheetData.Append(CreateContentRow(rowIndex, emptyData));
                        rowIndex++;

                        // Only gestures with a non-empty value get a row: "trigger", the gesture's
                        // 1-based position in config.Gestures, its type and its value. Skipped
                        // gestures keep their numbering, so if only the second one is set its row
                        // says 2.
                        foreach (var gesture in config.Gestures)
                        {
                            if (!String.IsNullOrEmpty(gesture.Value))
                            {
                                var data = new List<string>();
                                data.Add("trigger");
                                var index = config.Gestures.IndexOf(gesture) + 1;
                                data.Add(index.ToString());
                                data.Add(gesture.Type.ToString());
                                data.Add(gesture.Value.ToString());
                                sheetData.Append(CreateContentRow(rowIndex, data));
                                rowIndex++;
                            }
                        }

                        // The row data must be added to the worksheet and the worksheet assigned
                        // to its part, or the sheet entry points at an empty part.
                        ws.Append(sheetData);
                        wsPart.Worksheet = ws;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the whole export, including any sheets not yet written. Only
                // this generic notification is shown and the exception details are dropped.
                NotificationSystem.Instance.AddMessage("Failed to export one or more macros to spreadsheet (.xlsx) file");
            }
        }

        /// <summary>
        /// Creates and returns new spreadsheet content row
        /// </summary>
        /// <param name="rowIndex">Index of new data row</param>
        /// <param name="data">Data to add to spreadhsheet</param>
        /// <returns></returns>
        private static Row CreateContentRow(int rowIndex, List<string> data)
        {
            // Writes exactly MAX_COLUMNS cells and pads any missing positions with empty strings.
            // Values past MAX_COLUMNS are not written. Every cell is an inline string, so no
            // shared string table is needed and numbers are stored as text.
            var newRow = new Row() { RowIndex = (uint)rowIndex };

            for (var index = 0; index < MAX_COLUMNS; index++)
            {
                var cellValue = string.Empty;

                if (index < data.Count)
                    cellValue = data[index];

                // The column letter is 'A' plus the index, which covers only A to Z, so this
                // relies on MAX_COLUMNS being at most 26. For example, index 3 on row 5 gives
                // "D5".
                char cellCharacter = Convert.ToChar(Convert.ToInt32('A') + index);
                var cellReference = cellCharacter.ToString() + rowIndex.ToString();

                var newCell = new Cell()
                {
                    CellReference = cellReference,
                    DataType = CellValues.InlineString,
                    InlineString = new InlineString()
                    {
                        Text = new Text() { Text = cellValue ?? "" }
                    }
                };

                newRow.Append(newCell);
            }

            return newRow;
        }

        /// <summary>
        /// Removes the seven characters that sheet names may not contain and caps the length at 31.
        /// Null, empty or whitespace input, or a name made only of removed characters (such as
        /// "[/]"), becomes "Untitled Macro".
        /// </summary>
        private static string SafeSheetName(string sheetName)
        {
            var badChars = new[] { '[', ']', '*', '?', ':', '/', '\\' };

            // if string is not empty/whitespace, remove bad chars
            if (!string.IsNullOrWhiteSpace(sheetName))
            {
                foreach (var c in badChars)
                {
                    var badChar = new string(c, 1);
                    if (sheetName.Contains(c))
                        sheetName = sheetName.Replace(badChar, "");
                }
            }

            // if string is empty/whitespace, give it a name
            if (string.IsNullOrWhiteSpace(sheetName))
                sheetName = "Untitled Macro";

            // truncate to 31 characters, if necessary
            if (sheetName.Length > 31)
                sheetName = sheetName.Remove(31);

            return sheetName;
        }

        /// <summary>
        /// Removes every character in Path.GetInvalidFileNameChars from the name. fileName must not
        /// be null, because Contains is called on it.
        /// </summary>
        private static string StripInvalidCharacters(string fileName)
        {
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                var badChar = new string(c, 1);
                if (fileName.Contains(c))
                    fileName = fileName.Replace(badChar, "");
            }

            return fileName;
        }

        /// <summary>
        /// Walks the tree depth-first in child order. Session and filesystem folders are only
        /// descended into. Every other element type is added to the list as is, without visiting
        /// its children.
        /// </summary>
        private static void GatherExportControllers(ref List<MacroController> controllerList, MacroController controller)
        {
            if (controller.Type == ElementType.SessionFolder || controller.Type == ElementType.FilesystemFolder)
            {
                foreach (var child in controller.Children)
                {
                    GatherExportControllers(ref controllerList, child);
                }
            }
            else
            {
                controllerList.Add(controller);
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Resets all four gestures of each macro directly inside the selected folder. Nested items
        /// and non-macro children are left alone. The sort, conflict, transport and save steps run
        /// even when no folder is selected.
        /// </summary>
        public static void ResetShortcuts()
        {
            if (SelectedFolder != null)
            {
                if (SelectedFolder.Children.Count > 0)
                {
                    foreach (MacroController macroController in SelectedFolder.Children)
                    {
                        if (macroController.Type == ElementType.Macro)
                        {
                            macroController.ResetPrimaryGesture();
                            macroController.ResetSecondaryGesture();
                            macroController.ResetAlternateGesture();
                            macroController.ResetSecondAlternateGesture();
                        }
                    }
                }
            }

            // Refresh conflicts since some of the shortcuts were removed
            SortGestures();
            UpdateConflicts();
            UpdateTransportControls();
            Save();
        }

        /// <summary>
        /// Does nothing when no folder is selected. The new macro starts at playspeed 100 and
        /// inherits the folder's disabled state through IsParentDisabled.
        /// </summary>
        public static void CreateNewMacro(string name = "Untitled Macro")
        {
            if (SelectedFolder != null)
            {
                var newController = new MacroController() { Name = name, Type = ElementType.Macro, Playspeed = 100.0, IsParented = true };
                newController.IsParentDisabled = SelectedFolder.IsDisabled;

                // The four gestures are registered in the shared Gestures collection so that later
                // sorting and conflict checks include the new macro.
                Gestures.Add(newController.PrimaryGesture);
                Gestures.Add(newController.SecondaryGesture);
                Gestures.Add(newController.AlternateGesture);
                Gestures.Add(newController.SecondAlternateGesture);

                SelectedFolder.Children.Add(newController);
                Select(newController, true);
                newController.SelectAndEdit();
                UpdateTransportControls();
                Save();
            }
        }

        /// <summary>
        /// Add new item into list and sort
        /// </summary>
        /// <param name="item">new child controller to append to collection</param>
        private static void AddToControllersAndSort(MacroController item)
        {
            // The collection is re-sorted after every add, so a new top-level item appears at its
            // position by name rather than at the end.
            Controllers.Add(item);
            SortControllerCollectionByName(Controllers);
        }

        /// <summary>
        /// Add new item into session folder and sort
        /// </summary>
        /// <param name="item">new child controller to append to collection</param>
        private static void AddItemToSessionFolder(MacroController item)
        {
            // The item takes over the session folder's disabled state. The folder is then expanded
            // if it is collapsed, so the new item is visible.
            SessionFolder.Children.Add(item);

            // Reparent the newly created folder
            item.IsParentDisabled = SessionFolder.IsDisabled;

            // Make sure the folder is expanded to display it
            if (!SessionFolder.IsExpanded)
            {
                SessionFolder.Expand();
            }
        }

        /// <summary>
        /// Every selected item except SelectedFolder is told to unselect, so the folder keeps its
        /// selected state. The list is cleared only after the loop, so it is not changed while
        /// being enumerated.
        /// </summary>
        public static void ClearSelections()
        {
            foreach (MacroController selectedItem in SelectedItems)
            {
                if (selectedItem != SelectedFolder)
                {
                    selectedItem.Unselect();
                }
            }

            SelectedItems.Clear();
        }

        /// <summary>
        /// Passing null entries makes the two-argument overload play without arguments.
        /// </summary>
        public static void PlayByID(Guid id)
        {
            PlayByID(id, null);
        }

        /// <summary>
        /// An id that Find cannot resolve is ignored silently. Non-null entries are passed to Play;
        /// otherwise the overload without arguments is used.
        /// </summary>
        public static void PlayByID(Guid id, List<ShortcutArg> entries, bool isLogged = false)
        {
            MacroController controller = Find(id);

            if (controller != null)
            {
                // Trigger command controller 
                if (entries != null)
                {
                    controller.Play("macros", entries, isLogged);
                }
                else
                {
                    controller.Play("macros", isLogged);
                }

                // If current controller is selected then update the UI
                if (controller.IsSelected)
                {
                    UpdateTransportControls();
                }
            }
        }

        /// <summary>
        /// Stops the controller with this id, or does nothing if none is found. Transport controls
        /// are refreshed only when that controller is selected.
        /// </summary>
        public static void StopByID(Guid id)
        {
            MacroController controller = Find(id);

            if (controller != null)
            {
                controller.Stop();

                if (controller.IsSelected)
                {
                    UpdateTransportControls();
                }
            }
        }

        /// <summary>
        /// Creates an editable top-level folder and adds it to Controllers in sorted position. It
        /// is then made the selected folder before editing starts and the tree is saved.
        /// </summary>
        public static void CreateNewFolder(string name = "Untitled Folder")
        {
            var newController = new MacroController() { Name = name, Type = ElementType.Folder, IsReadOnly = false };

            AddToControllersAndSort(newController);
            SelectFolder(newController, true);
            newController.SelectAndEdit();
            UpdateTransportControls();
            Save();
        }

        /// <summary>
        /// The checks run in this order. With no selected items, the selected folder itself is the
        /// target. With no selected folder, nothing happens. Items in a filesystem folder cannot be
        /// deleted here.
        /// </summary>
        public static void DeleteSelections(Window owner)
        {
            // If nothing is selected, this could be a folder instead
            if (SelectedItems.Count == 0)
            {
                DeleteSelectedFolder(owner);

                return;
            }
            else if (SelectedFolder == null)
            {
                return;
            }

            if (SelectedFolder.Type == ElementType.FilesystemFolder)
            {
                return;
            }

            string dialogTitle = "Delete Macro(s)";
            string dialogMessage = "Are you sure you want to delete the selected item ?";

            if (SelectedItems.Count > 1)
            {
                dialogMessage = "Are you sure you want to delete the selected items ?";
            }

            // The names of the managers that use any selected macro are added to the dialog
            // message, one per line.
            var managerWhichContainsController = GetManagerWhichContainController(new List<MacroController>(SelectedItems.ToList()));
            if (managerWhichContainsController.Count > 0)
            {
                dialogMessage += "\r\n\r\n";

                if (SelectedItems.Count > 1)
                {
                    dialogMessage += "Macros have been detected being used elsewhere in the system.\r\n\r\n";
                }
                else
                {
                    dialogMessage += "The Selected Macro has been detected being used elsewhere in the system.\r\n\r\n";
                }

                foreach (var manager in managerWhichContainsController)
                {
                    dialogMessage += manager + "\r\n";
                }
            }

            var confirmationBox = CreateDeleteDialog(dialogTitle, dialogMessage);
            confirmationBox.Owner = owner;
            {
                if (confirmationBox.ShowDialog() == true)
                {
                    // Conflicts are reset before anything is removed and recomputed by
                    // UpdateConflicts after the loop.
                    ResetConflicts();

                    // SelectedItems is walked from last to first. Every item goes through
                    // DeleteMacro, but read-only items are kept in the folder and are not deleted.
                    for (int index = SelectedItems.Count - 1; index >= 0; index--)
                    {
                        MacroController selectedItem = SelectedItems[index];
                        DeleteMacro(selectedItem);

                        if (!selectedItem.IsReadOnly)
                        {
                            SelectedFolder.Children.Remove(selectedItem);
                            selectedItem.Delete();
                        }
                    }

                    ClearSelections();
                    SortGestures();
                    UpdateConflicts();
                    UpdateTransportControls();
                    Save();
                }
                // ForceWindowFocus runs whether the dialog was confirmed or cancelled.
                ForceWindowFocus();
            }
        }

        /// <summary>
        /// A filesystem folder is refused. For a session folder, the dialog says only its macros
        /// will be deleted. A regular folder with children reports how many macros go with it. An
        /// empty regular folder gets the plain confirmation, with no manager list.
        /// </summary>
        public static void DeleteSelectedFolder(Window owner)
        {
            if (SelectedFolder != null)
            {
                if (SelectedFolder == null || SelectedFolder.Type == ElementType.FilesystemFolder)
                {
                    return;
                }

                string dialogTitle = "Delete Folder";
                string controllerName = SelectedFolder.Name;
                var childrenCount = SelectedFolder.Children.Count;
                string message = String.Format("Are you sure you want to delete \"{0}\" ?", SelectedFolder.Name);

                var managerWhichContainsController = GetManagerWhichContainController(new List<MacroController>(SelectedFolder.Children.ToList()));
                if (SelectedFolder.Type == ElementType.SessionFolder)
                {
                    dialogTitle = "Delete Macro(s)";
                    message = String.Format("Only the macro(s) contained within \"{0}\" can be deleted. Do you want to continue?", controllerName);

                    if (managerWhichContainsController.Count > 0)
                    {
                        message += "\r\n\r\n";

                        message += "Macros have been detected being used elsewhere in the system.\r\n\r\n";

                        foreach (var manager in managerWhichContainsController)
                        {
                            message += manager + "\r\n";
                        }
                    }
                }
                else if (childrenCount > 0)
                {
                    message = String.Format("Deleting \"{0}\" will also delete {1} macro(s). Do you want to continue?", controllerName, childrenCount);
                    if (managerWhichContainsController.Count > 0)
                    {
                        message += "\r\n\r\n";
                        if (childrenCount == 1)
                        {
                            message += "The Selected Macro has been detected being used elsewhere in the system.\r\n\r\n";
                        }
                        else
                        {
                            message += "Macros have been detected being used elsewhere in the system.\r\n\r\n";
                        }

                        foreach (var manager in managerWhichContainsController)
                        {
                            message += manager + "\r\n";
                        }
                    }
                }

                var confirmationBox = CreateDeleteDialog(dialogTitle, message);
                confirmationBox.Owner = owner;
                {
                    if (confirmationBox.ShowDialog() == true)
                    {
                        // DeleteFolder runs only on confirmation. Whatever the answer, focus is
                        // then returned to the window.
                        DeleteFolder(SelectedFolder);
                    }
                    ForceWindowFocus();
                }
            }
        }

        /// <summary>
        /// Replaces the current selection with every child of the selected folder. If the folder is
        /// empty or none is selected, the existing selection is left unchanged.
        /// </summary>
        public static void SelectAll()
        {
            if (Controllers.Count == 0)
            {
                return;
            }

            // Populate a list of all macro controllers in the add prospective selected objects
            if (SelectedFolder != null)
            {
                if (SelectedFolder.Children.Count > 0)
                {
                    ClearSelections();
                    foreach (MacroController macroController in SelectedFolder.Children)
                    {
                        macroController.Select();
                        SelectedItems.Add(macroController);
                    }

                    // The first child becomes LastSelectedItem, the anchor from which
                    // SelectNextItem continues.
                    LastSelectedItem = SelectedFolder.Children.First();

                    // ScrollRequest is raised with the index of the last child, boxed as a double,
                    // as its sender.
                    if (ScrollRequest != null)
                        ScrollRequest((double)(SelectedFolder.Children.Count() - 1), EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Ignored when there are no controllers or when Ctrl, Windows or Alt is held; Shift is not
        /// checked. Otherwise the first child of the selected folder is selected through Select
        /// with false.
        /// </summary>
        public static void SelectFirstItem()
        {
            if (Controllers.Count == 0 || Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) || Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                return;
            }

            if (SelectedFolder != null)
            {
                if (SelectedFolder.Children.Count > 0)
                {
                    Select(SelectedFolder.Children.First(), false);
                }
            }
        }

        /// <summary>
        /// Same guards as SelectFirstItem, but it selects the last child of the selected folder.
        /// </summary>
        public static void SelectLastItem()
        {
            if (Controllers.Count == 0 || Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) || Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                return;
            }

            if (SelectedFolder != null)
            {
                if (SelectedFolder.Children.Count > 0)
                {
                    Select(SelectedFolder.Children.Last(), false);
                }
            }
        }

        /// <summary>
        /// Moves the selection one place forward under the same modifier-key guards. The starting
        /// point is LastSelectedItem, unless the last entry in SelectedItems is a different item,
        /// in which case that entry is used.
        /// </summary>
        public static void SelectNextItem()
        {
            if (Controllers.Count == 0 || Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) || Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                return;
            }

            // Get the last selected controller
            var selectedController = LastSelectedItem;

            // Get the last selected macro if it exists
            if (SelectedItems.Count > 0 && SelectedItems.Last() != LastSelectedItem)
            {
                selectedController = SelectedItems.Last();
            }

            if (selectedController != null)
            {
                // GetItemAtIndex is asked for the position after the current one. Only a macro
                // found there is selected, so past the end, or on a non-macro item, nothing
                // changes.
                MacroController nextController = GetItemAtIndex(GetIndexOfItem(selectedController) + 1);

                if (nextController != null)
                {
                    if (nextController.Type == ElementType.Macro)
                    {
                        Select(nextController, false);
                    }
                }
            }
        }

        #endregion
    }
}
