#region Using directives

using Components.UI.Config;
using Components.UI.Shortcuts;
using Framework.Communication;
using Framework.UI.Localization;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;

#endregion Using directives

namespace Components.UI.Macros
{
    /// <summary>
    /// Provides all the configuration and persistence services for the command editor
    /// </summary>
    public sealed partial class ConfigurationManager
    {
        #region Public interface methods

        /// <summary>
        /// Imports the commands to a folder
        /// </summary>
        public static void ImportConfiguration()
        {
            // Import needs a writable destination folder; ImportItem checks the same thing again
            // for each macro.
            if (SelectedFolder == null)
                return;
            if (SelectedFolder.IsReadOnly)
                return;

            System.Windows.Forms.OpenFileDialog ofdImport = new System.Windows.Forms.OpenFileDialog()
            {
                CheckPathExists = true,
                Filter = "XD Macros (.xdm)|*.xdm",
                Title = "Import... ",
                Multiselect = false
            };

            // Restore last used directory
            string lastDir = null;

            // Determine supported file types (xlsx only supported on modern OSes, e.g. Windows 8.x or higher)
            if (_supportsExcel)
            {
                // The filter order fixes the FilterIndex values used below: 1 = xdm, 2 = xlsx.
                ofdImport.Filter = "XD Macros (.xdm)|*.xdm" +
                                   "| Spreadsheet (*.xlsx)|*.xlsx";

                // Retrieve last import format, default to Excel
                string lastFormat = SessionHandler.GetSessionHandler().GetAttribute("LastImportFormat", "CommandEditor_Settings");
                // With no stored format, the dialog opens on the spreadsheet filter.
                if (string.IsNullOrEmpty(lastFormat))
                    lastFormat = "xlsx";

                // Set filter accordingly
                if (string.Compare(lastFormat, "xdm", true) == 0)
                {
                    ofdImport.FilterIndex = 1;
                }
                else if (string.Compare(lastFormat, "xlsx", true) == 0)
                {
                    // If the stored format is neither value, the method returns before any dialog
                    // is shown, and the focus-restore block at the end does not run.
                    ofdImport.FilterIndex = 2;
                }
                else
                {
                    // Unknown/unsupported format, bail out
                    return;
                }
            }
            else
            {
                ofdImport.Filter = "XD Macros (.xdm)|*.xdm";
                ofdImport.DefaultExt = "xdm";
            }

            lastDir = SessionHandler.GetSessionHandler().GetAttribute("LastImportDir", "CommandEditor_Settings");

            if (string.IsNullOrEmpty(lastDir))
                lastDir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.LocalGeneric) + "Macros";

            ofdImport.InitialDirectory = lastDir;
            if (ofdImport.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Update last used format
                if (_supportsExcel)
                {
                    // FilterIndex is 1-based, matching the filter order above. The format is
                    // stored without the persist flag, unlike the directory.
                    switch (ofdImport.FilterIndex)
                    {
                        case 1:
                            SessionHandler.GetSessionHandler().SetAttribute("LastImportFormat", "xdm", "CommandEditor_Settings", false);
                            break;
                        case 2:
                            SessionHandler.GetSessionHandler().SetAttribute("LastImportFormat", "xlsx", "CommandEditor_Settings", false);
                            break;
                    }
                }

                // Update last used directory
                string dir = Path.GetDirectoryName(ofdImport.FileName);
                SessionHandler.GetSessionHandler().SetAttribute("LastImportDir", dir, "CommandEditor_Settings", true);

                // Selections are cleared first so that LastSelectedItem afterwards refers to an
                // imported item.
                ClearSelections();

                // Check if excel file, in which case we expect the sheets in the workbook to be folders and the rows in the spreadsheet to be macros
                if (Path.GetExtension(ofdImport.FileName.ToLower()).Contains("xlsx") && _supportsExcel)
                {
                    // Spreadsheet import compares macros by name, because its rows carry no stable
                    // identifier. Macro-file import passes false and compares by identifier
                    // instead.
                    List<MacroController> xmlCtrls = ImportXlsx(ofdImport.FileName);

                    foreach (MacroController importController in xmlCtrls)
                    {
                        if (importController.Type == ElementType.Macro)
                        {
                            ImportItem(importController, true);
                        }
                        else if (importController.Type == ElementType.Folder && importController.Children.Count > 0)
                        {
                            // Check if folder with the same name as the sheet already exists, if so, overwrite, otherwise create folder in Controllers
                            MacroController folderController = null;

                            foreach (MacroController controller in ConfigurationManager.Controllers)
                            {
                                // The match is an exact, case-sensitive ordinal comparison, so
                                // "Tools" and "tools" count as different folders.
                                if (controller.Type == ElementType.Folder && string.Compare(controller.Name, importController.Name) == 0)
                                {
                                    folderController = controller;
                                    break;
                                }
                            }

                            if (folderController == null)
                            {
                                // A sheet with no matching folder becomes a new top-level folder,
                                // and its own controller is reused as the destination.
                                ConfigurationManager.AddToControllersAndSort(importController);
                                folderController = importController;
                            }

                            // Select destination folder and then process the list of macros to be imported into the folder
                            ConfigurationManager.SelectFolder(folderController, true);
                            folderController.Select();

                            foreach (MacroController subController in importController.Children)
                            {
                                ImportItem(subController, true);
                            }
                        }
                    }
                }
                else // Otherwise we have an XDM import file
                {
                    // Everything in a macro file, including macros inside folders, is flattened
                    // into the currently selected folder.
                    List<MacroController> xmlCtrls = ImportConfiguration(ofdImport.FileName);

                    foreach (MacroController importController in xmlCtrls)
                    {
                        if (importController.Type == ElementType.Macro)
                        {
                            ImportItem(importController, false);
                        }
                        else if (importController.Type == ElementType.Folder && importController.Children.Count > 0)
                        {
                            // Process all children into User folder
                            foreach (MacroController subController in importController.Children)
                            {
                                ImportItem(subController, false);
                            }
                        }
                    }
                }

                // These refresh steps run after all items are added, so sorting and conflict
                // detection see the final set. Save follows so that the merged result is stored.
                SelectedFolder.SortChildren();
                SortGestures();
                UpdateConflicts();
                UpdateTransportControls();

                Save();

                // Navigate to "most recent" (alphabetically last) item of the ones that were imported:
                if (LastSelectedItem != null)
                    ScrollRequest?.Invoke((double)SelectedFolder.Children.IndexOf(LastSelectedItem), EventArgs.Empty);
            }

            // Restore focus:
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Briefly making the focused element non-focusable lets Keyboard.Focus move to the
                // main window instead of staying on that element after the modal dialog closes.
                var currentFocus = Keyboard.FocusedElement;
                if (currentFocus != null)
                    currentFocus.Focusable = false;
                Keyboard.Focus(Application.Current.MainWindow);
                if (currentFocus != null)
                    currentFocus.Focusable = true;
                Application.Current?.MainWindow?.Activate();
            });
        }

        /// <summary>
        /// Turns one time cell into either an absolute time or a delay relative to the previous
        /// command, and returns the running relative time for the next row. A leading '@' means an
        /// absolute time, and the running time then stays unchanged. Otherwise the text is a delay
        /// in seconds, so lastTime 1500 with "2.5" gives 1500 + 2500 = 4000 ms. Text that does not
        /// parse counts as a zero delay. An '@' value that does not parse leaves IsAbsTime true
        /// with AbsDateTime at MinValue.
        /// </summary>
        private static double SetTimeFromString(double lastTime, string timeString, ref ShortcutEntry command)
        {
            double setTime = lastTime;
            // A null timeString throws here; callers must pass a string.
            timeString = timeString.Trim();

            // Set relative time code
            command.TimeCode = 0;

            // Set absolute time code
            command.AbsDateTime = DateTime.MinValue;
            command.IsAbsTime = false;
            if (timeString.StartsWith("@"))
            {
                timeString = timeString.TrimStart('@');
                DateTime startTime;
                command.IsAbsTime = true;
                // NoCurrentDateDefault makes a time given without a date parse as a date of
                // 1/1/0001 instead of today.
                if (DateTime.TryParse(timeString, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out startTime))
                    command.AbsDateTime = startTime;
            }
            else
            {
                double delay = 0;
                // double.TryParse uses the current culture, so a decimal comma is read correctly
                // on locales that use one.
                double.TryParse(timeString, out delay);

                // Delay is given in seconds, time codes are in milliseconds relative to the previous command
                command.TimeCode = lastTime + (delay * 1000);
                setTime = command.TimeCode;
            }

            return setTime;
        }

        /// <summary>
        /// Processes the import list of macros, which may contain duplicates to be consolidated or flagged
        /// </summary>
        /// <param name="controller">The macro to be imported</param>
        /// <param name="uniqueByName">Flag indicating Name or Identifier should be compared for detecting duplicates</param>
        /// <param name="forceSelection">True to force select this controller</param>
        private static void ImportItem(MacroController controller, bool uniqueByName, bool forceSelection = true)
        {
            // Do not import if no selected folder or folder is read-only
            if ((SelectedFolder == null) || SelectedFolder.IsReadOnly)
                return;

            // Only process macros
            if (controller.Type != ElementType.Macro)
                return;

            // Process all children into User folder
            if (!SelectedFolder.Children.Contains(controller))
            {
                if (uniqueByName)
                {
                    // In the case where the macro name already exists, remove it, overriding it's identifier in the process. The new macro gestures still need to be processed for conflicts
                    foreach (MacroController child in SelectedFolder.Children)
                    {
                        if (child.Name == controller.Name)
                        {
                            // Removing child now may invalidate the list index, so just remove it from the user folder, we'll keep our currrent one for pertinent data like IsHidden flag and IsFavorite flag
                            controller.Identifier = child.Identifier;
                            // The imported macro takes over the existing macro's identifier and
                            // keeps its own gestures, the trigger rows of its spreadsheet.

                            // Iterate over a test list since we'll want to update the Gestures collection while enumerating.
                            List<Gesture> tempGestures = new List<Gesture>();
                            foreach (Gesture gesture in child.Gestures)
                                tempGestures.Add(gesture);

                            foreach (Gesture childGesture in tempGestures)
                            {
                                // The replaced macro's gestures are taken out of the global
                                // Gestures collection; the loop at the end of the import adds
                                // the imported macro's own gestures, so each is registered once.
                                Gestures.Remove(childGesture);
                            }

                            // Let's copy over any old favorite info, too. If an existing child is a favorite, then we must not flip the favorite bit on (ever). However, we must also make sure to remove the old child from the favorites list
                            if (child.IsFavorite)
                            {
                                // The replaced macro must leave the favourites list before the
                                // imported one is added at the end, or the list would hold a stale
                                // entry next to the new one. The favourite flag is only ever
                                // switched on here, never cleared.
                                Favorites.Remove(child);
                                controller.IsFavorite = true;
                            }

                            // Removal happens only after all data has been copied, and the loop
                            // breaks straight away so the enumerator over Children is never
                            // advanced after the collection changes. Only the first name match is
                            // replaced.
                            SelectedFolder.Children.Remove(child);
                            break;
                        }
                    }
                }
                else
                {
                    // In the case where the macro identifier already exists, then we want to remove them from the Gestures manager, and also not for favorites
                    foreach (MacroController child in SelectedFolder.Children)
                    {
                        // Macro-file imports match duplicates by identifier, not by name. The
                        // existing macro's gestures are dropped and the imported macro's own
                        // gestures are registered below.
                        if (child.Identifier == controller.Identifier)
                        {
                            // Removing child now may invalidate the list index, so just remove it from the user folder, we'll keep our currrent one for pertinent data like IsHidden flag and IsFavorite flag

                            // Iterate over a test list since we'll want to update the Gestures collection while enumerating.
                            List<Gesture> tempGestures = new List<Gesture>();
                            foreach (Gesture gesture in child.Gestures)
                                tempGestures.Add(gesture);

                            foreach (Gesture childGesture in tempGestures)
                                Gestures.Remove(childGesture);

                            if (child.IsFavorite)
                                Favorites.Remove(child);
                            // The result is a favourite when either the old or the imported macro
                            // was one.
                            if (child.IsFavorite || controller.IsFavorite)
                                controller.IsFavorite = true;

                            SelectedFolder.Children.Remove(child);
                            break;
                        }
                    }
                }

                // Every gesture of the macro that ends up in the folder is registered here,
                // including any taken over from a replaced macro. This is what UpdateConflicts
                // later checks for clashes.
                foreach (Gesture gesture in controller.Gestures)
                    Gestures.Add(gesture);

                if (controller.IsFavorite)
                    Favorites.Add(controller);

                // ForceSelect runs before the macro is added to the folder; forceSelection is
                // never passed false in the code shown.
                if (forceSelection == true)
                    ConfigurationManager.ForceSelect(controller, true);

                SelectedFolder.Children.Add(controller);
            }
        }

        /// <summary>
        /// Exports a folder to a specified location
        /// </summary>
        public static void ExportFolder()
        {
            // An empty folder is not exported.
            if (SelectedFolder == null || SelectedFolder.Children.Count == 0)
                return;

            // The folder name becomes the default file name, so characters that are illegal in a
            // path are removed first.
            string defaultFileName = StripInvalidCharacters(SelectedFolder.Name);

            System.Windows.Forms.SaveFileDialog sfdExport = new System.Windows.Forms.SaveFileDialog()
            {
                Title = LocalizedString.GetStringResource("ExportMacroOparenSCparen"),
                OverwritePrompt = false,
                CheckFileExists = false
            };

            string lastDir = SessionHandler.GetSessionHandler().GetAttribute("LastExportDir", "CommandEditor_Settings");

            if (string.IsNullOrEmpty(lastDir))
                lastDir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.LocalGeneric) + "Macros";

            sfdExport.InitialDirectory = lastDir;

            // Determine supported file types (xlsx only supported on modern OSes, e.g. Windows 8.x or higher)
            if (_supportsExcel)
            {
                sfdExport.Filter = "XD Macros (*.xdm)|*.xdm" +
                                   "| Spreadsheet (*.xlsx)|*.xlsx" +
                                   "| JSON (*.json)|*.json" +
                                   "| JavaScript (*.js)|*.js";

                // Retrieve last export format, should an export be retrieved before an import has taken place
                string lastFormat = SessionHandler.GetSessionHandler().GetAttribute("LastExportFormat", "CommandEditor_Settings");
                if (string.IsNullOrEmpty(lastFormat))
                    lastFormat = "xlsx";

                if (string.Compare(lastFormat, "xdm", true) == 0)
                {
                    sfdExport.FilterIndex = 1;
                    sfdExport.DefaultExt = "xdm";
                }
                else if (string.Compare(lastFormat, "xlsx", true) == 0)
                {
                    sfdExport.FilterIndex = 2;
                    sfdExport.DefaultExt = "xlsx";
                }
                else if (string.Compare(lastFormat, "json", true) == 0)
                {
                    sfdExport.FilterIndex = 3;
                    sfdExport.DefaultExt = "json";
                }
                else if (string.Compare(lastFormat, "js", true) == 0)
                {
                    sfdExport.FilterIndex = 4;
                    sfdExport.DefaultExt = "js";
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Old OS, default back to XDM only
                sfdExport.Filter = "XD Macros (.xdm)|*.xdm";
                sfdExport.DefaultExt = "xdm";
            }

            // ChangeExtension replaces whatever follows the last dot in the name, so "v1.2"
            // becomes "v1.xdm".
            sfdExport.FileName = Path.ChangeExtension(defaultFileName, sfdExport.DefaultExt);

            if (sfdExport.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string dir = Path.GetDirectoryName(sfdExport.FileName);
                SessionHandler.GetSessionHandler().SetAttribute("LastExportDir", dir, "CommandEditor_Settings", true);
                switch (sfdExport.FilterIndex)
                {
                    // XDM file type
                    case 1:
                        XElement mainMacro = new XElement("header", new XAttribute("type", "text"), new XAttribute("ver", "1.1"));
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportDir", dir, "CommandEditor_Settings", true);

                        // The folder is cloned without its children; each child is cloned and
                        // added below, with export-specific flags reset.
                        MacroController macroFolder = SelectedFolder.Clone(false);
                        if (macroFolder == null)
                            break;
                        macroFolder.IsReadOnly = false;
                        macroFolder.IsDisabled = false;
                        // The exported root is forced to be a plain folder so that importing it
                        // later treats it as a folder.
                        macroFolder.Type = ElementType.Folder; // In case this is the controller rooting a subtree
                        XElement macroFolderElement = macroFolder.GetObjectData();
                        mainMacro.Add(macroFolderElement);

                        foreach (MacroController child in SelectedFolder.Children)
                        {
                            MacroController clone = child.Clone(false);

                            clone.IsReadOnly = false;

                            // No default gestures in exported items
                            if (!string.IsNullOrEmpty(clone.DefaultGesture.UserFriendlyValue))
                                clone.DefaultGesture.SetGesture(GestureType.Keyboard, string.Empty);

                            // Remove read-only flag on all sub-child controllers
                            foreach (MacroController child2 in clone.Children)
                                child2.IsReadOnly = false;

                            XElement controllerElement = clone.GetObjectData();
                            if (controllerElement != null)
                                macroFolderElement.Add(controllerElement);
                        }

                        // Write XDMF file
                        if (!Directory.Exists(dir))
                            Directory.CreateDirectory(dir);

                        // OverwritePrompt is false, so an existing file is replaced without
                        // asking.
                        if (File.Exists(sfdExport.FileName))
                            File.Delete(sfdExport.FileName);

                        File.WriteAllText(sfdExport.FileName, mainMacro.ToString(), Encoding.UTF8);

                        break;

                    // XLSX file type
                    case 2:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "xlsx", "CommandEditor_Settings", true);
                        ExportXlsx(sfdExport.FileName, SelectedFolder.Children.ToList());
                        break;

                    // JSON file type
                    case 3:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "json", "CommandEditor_Settings", true);
                        {
                            // Recursively capture sub-flders and and their child macros
                            List<MacroController> controllers = new List<MacroController>();
                            foreach (MacroController folderItem in SelectedFolder.Children)
                            {
                                // GatherExportControllers walks into subfolders, so JSON and
                                // JavaScript exports include nested macros.
                                GatherExportControllers(ref controllers, folderItem);
                            }
                            // When the file name is empty, "Macros" is used; ChangeExtension also
                            // enforces the right extension.
                            ExportJson((Path.ChangeExtension(!string.IsNullOrEmpty(sfdExport.FileName) ? sfdExport.FileName : "Macros", ".json")), controllers);
                        }
                        break;

                    // JavaScript file type
                    case 4:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "js", "CommandEditor_Settings", true);
                        {
                            // Recursively capture sub-flders and and their child macros
                            List<MacroController> controllers = new List<MacroController>();
                            foreach (MacroController folderItem in SelectedFolder.Children)
                            {
                                GatherExportControllers(ref controllers, folderItem);
                            }
                            ExportJavaScript((Path.ChangeExtension(!string.IsNullOrEmpty(sfdExport.FileName) ? sfdExport.FileName : "Macros", ".js")), controllers);
                        }
                        break;
                }
            }

            
            // Restore focus:
            Application.Current.Dispatcher.Invoke(() =>
            {
                var currentFocus = Keyboard.FocusedElement;
                if(currentFocus != null)
                    currentFocus.Focusable = false;
                Keyboard.Focus(Application.Current.MainWindow);
                if (currentFocus != null)
                    currentFocus.Focusable = true;
                Application.Current?.MainWindow?.Activate();
            });
        }

        /// <summary>
        /// Exports the commands to a specified location
        /// </summary>
        public static void Export()
        {
            if (SelectedItems.Count == 0)
                return;

            // The first selected item names the default file.
            string defaultFileName = StripInvalidCharacters(SelectedItems[0].Name);

            System.Windows.Forms.SaveFileDialog sfdExport = new System.Windows.Forms.SaveFileDialog()
            {
                Title = LocalizedString.GetStringResource("ExportMacroOparenSCparen"),
                OverwritePrompt = false,
                CheckFileExists = false
            };

            // Restore last used directory
            string lastDir = SessionHandler.GetSessionHandler().GetAttribute("LastExportDir", "CommandEditor_Settings");

            if (string.IsNullOrEmpty(lastDir))
                lastDir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.LocalGeneric) + "Macros";

            sfdExport.InitialDirectory = lastDir;

            // Determine supported file types (xlsx only supported on modern OSes, e.g. Windows 8.x or higher)
            if (_supportsExcel)
            {
                sfdExport.Filter = "XD Macros (*.xdm)|*.xdm" +
                                   "| Spreadsheet (*.xlsx)|*.xlsx" +
                                   "| JSON (*.json)|*.json" +
                                   "| JavaScript (*.js)|*.js";

                // Retrieve last export format, should an export be retrieved before an import has taken place
                string lastFormat = SessionHandler.GetSessionHandler().GetAttribute("LastExportFormat", "CommandEditor_Settings");
                if (string.IsNullOrEmpty(lastFormat))
                    lastFormat = "xlsx";

                // Set filter accordingly
                if (string.Compare(lastFormat, "xdm", true) == 0)
                {
                    sfdExport.FilterIndex = 1;
                    sfdExport.DefaultExt = "xdm";
                }
                else if (string.Compare(lastFormat, "xlsx", true) == 0)
                {
                    sfdExport.FilterIndex = 2;
                    sfdExport.DefaultExt = "xlsx";
                }
                else if (string.Compare(lastFormat, "json", true) == 0)
                {
                    sfdExport.FilterIndex = 3;
                    sfdExport.DefaultExt = "json";
                }
                else if (string.Compare(lastFormat, "js", true) == 0)
                {
                    sfdExport.FilterIndex = 4;
                    sfdExport.DefaultExt = "js";
                }
                else
                {
                    // Unknown/unsupported format, bail out
                    return;
                }
            }
            else
            {
                // Old OS, default back to XDM only
                sfdExport.Filter = "XD Macros (.xdm)|*.xdm";
                sfdExport.DefaultExt = "xdm";
            }

            sfdExport.FileName = Path.ChangeExtension(defaultFileName, sfdExport.DefaultExt);

            if (sfdExport.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string dir = Path.GetDirectoryName(sfdExport.FileName);
                SessionHandler.GetSessionHandler().SetAttribute("LastExportDir", dir, "CommandEditor_Settings", true);
                switch (sfdExport.FilterIndex)
                {
                    // XDM file type
                    case 1:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "xdm", "CommandEditor_Settings", true);

                        XElement mainMacro = new XElement("header", new XAttribute("type", "text"), new XAttribute("ver", "1.1"));

                        foreach (MacroController macroItem in SelectedItems)
                        {
                            // Selected items are cloned with their children, unlike the folder
                            // export, which clones the folder without them.
                            MacroController clone = macroItem.Clone(true);
                            clone.IsReadOnly = false;

                            // Session and common folders are written as plain folders so that an
                            // import can read them back.
                            if (clone.Type == ElementType.SessionFolder || clone.Type == ElementType.Common)
                                clone.Type = ElementType.Folder;

                            // No default gestures in exported items
                            if (!string.IsNullOrEmpty(clone.DefaultGesture.UserFriendlyValue))
                                clone.DefaultGesture.SetGesture(GestureType.Keyboard, string.Empty);

                            // Remove read-only flag on all sub-child controllers
                            foreach (MacroController child in clone.Children)
                                child.IsReadOnly = false;

                            XElement controllerElement = clone.GetObjectData();
                            if (controllerElement != null)
                                mainMacro.Add(controllerElement);
                        }

                        // Write XDMF file
                        if (!Directory.Exists(dir))
                            Directory.CreateDirectory(dir);

                        if (File.Exists(sfdExport.FileName))
                            File.Delete(sfdExport.FileName);

                        File.WriteAllText(sfdExport.FileName, mainMacro.ToString(), Encoding.UTF8);

                        break;

                    // XLSX file type
                    case 2:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "xlsx", "CommandEditor_Settings", true);
                        ExportXlsx(sfdExport.FileName, SelectedItems.ToList());
                        break;

                    // JSON file type
                    case 3:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "json", "CommandEditor_Settings", true);
                        {
                            // Recursively capture sub-flders and and their child macros
                            List<MacroController> controllers = new List<MacroController>();
                            foreach (MacroController child in SelectedItems)
                            {
                                GatherExportControllers(ref controllers, child);
                            }
                            ExportJson((Path.ChangeExtension(!string.IsNullOrEmpty(sfdExport.FileName) ? sfdExport.FileName : "Macros", ".json")), controllers);
                        }
                        break;

                    // JavaScript file type
                    case 4:
                        SessionHandler.GetSessionHandler().SetAttribute("LastExportFormat", "js", "CommandEditor_Settings", true);
                        {
                            // Recursively capture sub-flders and and their child macros
                            List<MacroController> controllers = new List<MacroController>();
                            foreach (MacroController child in SelectedItems)
                            {
                                GatherExportControllers(ref controllers, child);
                            }
                            ExportJavaScript((Path.ChangeExtension(!string.IsNullOrEmpty(sfdExport.FileName) ? sfdExport.FileName : "Macros", ".js")), controllers);
                        }
                        break;
                }
            }
            
            // Restore focus:
            Application.Current.Dispatcher.Invoke(() =>
            {
                var currentFocus = Keyboard.FocusedElement;
                if (currentFocus != null)
                    currentFocus.Focusable = false;
                Keyboard.Focus(Application.Current.MainWindow);
                if (currentFocus != null)
                    currentFocus.Focusable = true;
                Application.Current?.MainWindow?.Activate();
            });
        }

        /// <summary>
        /// Writes out a JavaScript data file containing commands we want to export
        /// </summary>
        /// <param name="fileName">The file to write out</param>
        /// <param name="controllers">The list of Macro Controller objects we want to export</param>
        public static void ExportJavaScript(string fileName, List<MacroController> controllers)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            dynamic data = GetJsonData(controllers);

            // Every failure to read the template or write the file is reported as a notification
            // rather than thrown. If the template resource is missing, nothing is written and no
            // notification is shown.
            try
            {
                // Load template file, if available
                Stream stream = Application.GetResourceStream(new Uri(Path.Combine("pack://application:,,,/Components.UI.Macros;component/", "macros_export.js")))?.Stream;
   
                if (stream != null)
                {
                    using (var streamReader = new StreamReader(stream))
                    {
                        // Read the entire template as a string, and replace the token with our generated JSON string
                        string jsTemplate = streamReader.ReadToEnd();

                        // Delete existing export js file before writing out a new one
                        if (File.Exists(fileName))
                            File.Delete(fileName);

                        // The template's {JSON} token is replaced with the serialized macro data;
                        // every occurrence of the token is replaced.
                        File.WriteAllText(fileName, jsTemplate.Replace("{JSON}", data.ToString()));
                    }
                }
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("Failed to export one or more macros to JavaScript (.js) file");
            }
        }

        /// <summary>
        /// Writes out a JSON data file containing commands we want to export
        /// </summary>
        /// <param name="fileName">The file to write out</param>
        /// <param name="controllers">The list of Macro Controller objects we want to export</param>
        public static void ExportJson(string fileName, List<MacroController> controllers)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            // The data is built outside the try block, so a failure while building it reaches the
            // caller instead of becoming a notification.
            dynamic data = GetJsonData(controllers);

            try
            {
                // Delete existing export js file before writing out a new one
                if (File.Exists(fileName))
                    File.Delete(fileName);

                // WriteAllText without an encoding writes UTF-8 without a byte order mark.
                File.WriteAllText(fileName, data.ToString());
            }
            catch
            {
                NotificationSystem.Instance.AddMessage("Failed to export one or more macros to JSON (.json) file");
            }
        }
        #endregion

    }
}
