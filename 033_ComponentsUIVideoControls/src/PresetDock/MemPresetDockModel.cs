/*
 * Keeps a fixed number of numbered MemPreset slots for one save name and turns each slot action
 * (save, load, restore default, clear, rename, import, export) into events that other code
 * handles. Each public Process method raises the matching request event, forwards the action to
 * the Shortcuts macro recorder under a name built from the lowercased save name, and then raises
 * MemPresetChanged with the slot's list index. The private Handle methods are attached to those
 * same shortcut names in the constructor; they find the slot by index and raise the events again,
 * without forwarding anything to the macro. Import and export move a preset as a zip archive
 * (.emem) holding its XML file, its thumbnail and a folder named after the thumbnail, and the last
 * folder used is kept in the session attribute "preset_export_directory".
 */
using Framework.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using System.IO;
using System.Windows.Resources;
using Components.UI.Config;
using System.Xml.Linq;
using Framework.UI.Localization;
using Ionic.Zip;

namespace Components.UI.VideoControls.PresetDock
{
    using Components.UI.Shortcuts;

    /// <summary>
    /// Derives from DependencyObject, so an instance is tied to the thread that created it.
    /// </summary>
    public class MemPresetDockModel : DependencyObject
    {
        /// <summary>
        /// Handed to each default-built preset in the constructor; setting it later doesn't reach
        /// existing slots through this class.
        /// </summary>
        private string _DefaultThumbUri;

        public string DefaultThumbUri
        {
            get
            {
                return _DefaultThumbUri;
            }
            set
            {
                _DefaultThumbUri = value;
            }
        }

        /// <summary>
        /// Request events pass the preset as both sender and argument; this class does none of the
        /// saving, loading or default work itself, it only raises these.
        /// </summary>
        public event EventHandler<MemPresetEventArgs> MemPresetSaveRequest;
        public event EventHandler<MemPresetEventArgs> MemPresetLoadRequest;
        public event EventHandler<MemPresetEventArgs> MemPresetRequestDefault;
        public event EventHandler<MemPresetEventArgs> MemPresetGearRequest;
        public event EventHandler<MemPresetEventArgs> MemPresetImportFinished;
        /// <summary>
        /// Carries the slot's list index and one of Added, Updated, Removed or Renamed.
        /// </summary>
        public event EventHandler<MemPresetChangedEventArgs> MemPresetChanged;

        /// <summary>
        /// A slot's position in this list is the number sent to and read from shortcuts; IndexOf
        /// returns the first match, or -1 for a preset not in the list.
        /// </summary>
        private List<MemPreset> _MemPresets = new List<MemPreset>();
        /// <summary>
        /// Used lowercased as the prefix of every shortcut name and handed to each preset; when
        /// null the constructor registers no shortcuts.
        /// </summary>
        protected string _SaveName;
        public const int DefaultNumPresets = 9;

        /// <summary>
        /// Only read by the constructor, so changing it later doesn't resize MemPresets.
        /// </summary>
        public int NumPresets { get; set; }
        /// <summary>
        /// Replacing the list changes what the shortcut handlers index into.
        /// </summary>
        public List<MemPreset> MemPresets
        {
            get
            {
                return _MemPresets;
            }
            set
            {
                _MemPresets = value;
            }
        }

        /// <summary>
        /// With no factory each slot becomes MemPreset(i, saveName, "png"); a factory gets the same
        /// index and save name. For example numPresets 9 gives slots 0 to 8.
        /// </summary>
        public MemPresetDockModel(string saveName, string defaultThumbUri, int numPresets = DefaultNumPresets, Func<int, string, MemPreset> presetFactory = null)
        {
            NumPresets = numPresets;
            _SaveName = saveName;
            _DefaultThumbUri = defaultThumbUri;
            for (int i = 0; i < NumPresets; i++)
            {
                if (_MemPresets.Count <= i)
                {

                    _MemPresets.Add(null != presetFactory ? presetFactory.Invoke(i, _SaveName) : new MemPreset(i, _SaveName, "png") { DefaultThumbUri = DefaultThumbUri });

                }
                else
                {
                    _MemPresets[i].PresetSaveName = _SaveName;
                }
                // This runs once per preset; Shortcuts adds a name and attaches a handler only
                // once, so the repeats change nothing.
                if (_SaveName != null)
                {
                    // Integers are index of memory preset.
                    Shortcuts.GetShortcuts().AddShortcut(_SaveName.ToLower() + "_save_to_emem", typeof(int), typeof(int));
                    Shortcuts.GetShortcuts().AddShortcut(_SaveName.ToLower() + "_load_from_emem", typeof(int), typeof(int));
                    Shortcuts.GetShortcuts().AddShortcut(_SaveName.ToLower() + "_restore_default_emem", typeof(int), typeof(int));
                    Shortcuts.GetShortcuts().AddShortcut(_SaveName.ToLower() + "_clear_emem", typeof(int), typeof(int));

                    // Dynamic shortcuts carry named values (path, index, new_name) instead of one
                    // int; their handlers read them by key.
                    Shortcuts.GetShortcuts().AddDynamicShortcut(_SaveName.ToLower() + "_import_emem");
                    Shortcuts.GetShortcuts().AddDynamicShortcut(_SaveName.ToLower() + "_export_emem");
                    Shortcuts.GetShortcuts().AddDynamicShortcut(_SaveName.ToLower() + "_rename_emem");
                    // Each handler below runs when its shortcut name fires in Shortcuts. With
                    // saveName "Camera" the names read like "camera_save_to_emem".
                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_save_to_emem", HandleSaveShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_load_from_emem", HandleLoadShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_restore_default_emem", HandleRestoreShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_clear_emem", HandleClearShortcut);

                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_import_emem", HandleImportShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_export_emem", HandleExportShortcut);
                    Shortcuts.GetShortcuts().AttachToShortcut(_SaveName.ToLower() + "_rename_emem", HandleRenameShortcut);
                }
            }
        }

        /// <summary>
        /// Only raises the event; nothing is sent to the macro and no MemPresetChanged follows.
        /// </summary>
        public void ProcessGearRequested(MemPreset memPreset)
        {
            if (MemPresetGearRequest != null && memPreset != null)
            {
                MemPresetGearRequest(memPreset, new MemPresetEventArgs(memPreset));
            }
        }

        public void ProcessSaveRequested(MemPreset memPreset)
        {
            // Read before the save event because its handlers may create the file; reading it
            // afterwards would always report Updated. An empty slot gives false, so the change is
            // Added.
            bool previouslyHadFile = memPreset.HasFile;

            if (MemPresetSaveRequest != null && memPreset != null)
            {
                MemPresetSaveRequest(memPreset, new MemPresetEventArgs(memPreset));
            }

                // A save operation has occurred
            Shortcuts.GetShortcuts().SendShortcutToMacro(_SaveName.ToLower() + "_save_to_emem", _MemPresets.IndexOf(memPreset));

            if (MemPresetChanged != null)
            {
                // Added or updated, based on change state.
                MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset),(previouslyHadFile) ? MemPresetChangeType.Updated : MemPresetChangeType.Added));
            }
        }

        /// <summary>
        /// Loading doesn't alter the slot, so no MemPresetChanged is raised.
        /// </summary>
        public void ProcessLoadRequested(MemPreset memPreset)
        {
            if (MemPresetLoadRequest != null && memPreset != null)
            {
                MemPresetLoadRequest(memPreset, new MemPresetEventArgs(memPreset));
            }

            Shortcuts.GetShortcuts().SendShortcutToMacro(_SaveName.ToLower() + "_load_from_emem", _MemPresets.IndexOf(memPreset));
        }
        public void ProcessDefaultRequested(MemPreset memPreset)
        {
            if (MemPresetRequestDefault != null && memPreset != null)
            {
                MemPresetRequestDefault(memPreset, new MemPresetEventArgs(memPreset));
            }

            Shortcuts.GetShortcuts().SendShortcutToMacro(_SaveName.ToLower() + "_restore_default_emem", _MemPresets.IndexOf(memPreset));

            // Runs after the request event, so the thumbnail reset follows whatever the handlers
            // did.
            memPreset.LoadDefaultThumb();

            if (MemPresetChanged != null)
            {
                MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), MemPresetChangeType.Updated));
            }
        }
        public void ProcessImportRequested(MemPreset memPreset)
        {
            // The same attribute is read and written by export, so both dialogs open in the folder
            // last used by either.
            string exportDirectory = SessionHandler.GetSessionHandler().GetAttribute("preset_export_directory");


            if (string.IsNullOrEmpty(exportDirectory))
            {
                // Falls back to a "Saved Presets" folder under the application's base directory.
                exportDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName.ToString() + @"Saved Presets\";
            }
            Directory.CreateDirectory(exportDirectory);
            // Captured before the dialog and import so the change can be reported as Added or
            // Updated.
            bool previouslyHadPresetFile = memPreset.HasFile;

            OpenFileDialog saveFileDialog = new OpenFileDialog();
            saveFileDialog.Title = LocalizedString.GetStringResource("ImportPreset");
            saveFileDialog.Filter = "ZennoNia Saved Preset (*.emem)|*.emem";
            saveFileDialog.InitialDirectory = exportDirectory;
            // ShowDialog returns true only on confirmation; cancelling or closing does nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.SetValue("path", saveFileDialog.FileName);
                // Here the index is stored as an int, the path as the chosen file name.
                args.SetValue("index", _MemPresets.IndexOf(memPreset));
                args.ShortcutName = _SaveName.ToLower() + "_import_emem";

                Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);

                // The macro gets the shortcut before the files are copied.
                ImportPath(saveFileDialog.FileName, memPreset, previouslyHadPresetFile);

                SessionHandler.GetSessionHandler().SetAttribute("preset_export_directory",Path.GetDirectoryName(saveFileDialog.FileName),false);

            }
        }
        /// <summary>
        /// A slot with no saved XML file has nothing to export, so the method returns before any
        /// dialog.
        /// </summary>
        public void ProcessExportRequested(MemPreset memPreset)
        {
            if (!File.Exists(memPreset.SavedXmlFilename))
            {
                return;
            }

            // Update the name of the export preset.
            try
            {
                // Writes the current display name into the XML so the archive carries it and
                // ImportPath can read it back; any failure is ignored and export goes on with the
                // file as it stands.
                XElement xelement = XElement.Parse(File.ReadAllText(memPreset.SavedXmlFilename));
                xelement.SetAttributeValue("MemPresetDisplayName", memPreset.DisplayName);
                xelement.Save(memPreset.SavedXmlFilename);
            }
            catch
            {
            }
            string exportDirectory = SessionHandler.GetSessionHandler().GetAttribute("preset_export_directory");


            if (string.IsNullOrEmpty(exportDirectory))
            {
                exportDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName.ToString() + @"Saved Presets\";
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = LocalizedString.GetStringResource("ExportPreset");
            saveFileDialog.DefaultExt = "preset";
            // For saveName "Camera", DisplayIndexString "3" and name "Wide" this gives "Camera - 3
            // - Wide.emem"; without a name, "Camera - 3.emem".
            saveFileDialog.FileName = string.IsNullOrEmpty(memPreset.DisplayName) ? _SaveName + " - " + memPreset.DisplayIndexString + ".emem" : _SaveName + " - " + memPreset.DisplayIndexString + " - " + memPreset.DisplayName + ".emem";
            saveFileDialog.Filter = "ZennoNia Saved Preset (*.emem)|*.emem";
            // If the folder can't be created, InitialDirectory stays unset and the dialog picks
            // its own start.
            try
            {
                Directory.CreateDirectory(exportDirectory);

                saveFileDialog.InitialDirectory = exportDirectory;
            }
            catch { }
            if (saveFileDialog.ShowDialog() == true)
            {
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.SetValue("path", saveFileDialog.FileName);
                args.SetValue("index", _MemPresets.IndexOf(memPreset));
                args.ShortcutName = _SaveName.ToLower() + "_export_emem";

                Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);

                ExportPath(saveFileDialog.FileName, memPreset);

                SessionHandler.GetSessionHandler().SetAttribute("preset_export_directory", Path.GetDirectoryName(saveFileDialog.FileName),false);
            }
        }
        /// <summary>
        /// The slot is cleared before the macro and listeners hear of it, and the change is
        /// reported as Removed.
        /// </summary>
        public void ProcessClearRequested(MemPreset memPreset)
        {
            memPreset.Clear();

            Shortcuts.GetShortcuts().SendShortcutToMacro(_SaveName.ToLower() + "_clear_emem", _MemPresets.IndexOf(memPreset));

            // A removal operation has occurred
            if (MemPresetChanged != null)
            {
                MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), MemPresetChangeType.Removed));
            }
        }
        /// <summary>
        /// Doesn't change the name; it sends the preset's current DisplayName and index to the
        /// macro as a rename shortcut and raises Renamed. HandleRenameShortcut, by contrast, sets
        /// the name and raises Updated.
        /// </summary>
        public void SpoofRenameShortcut(MemPreset memPreset)
        {
            string displayName = memPreset.DisplayName;
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.SetValue("new_name", displayName);
            args.SetValue("index", _MemPresets.IndexOf(memPreset));
            args.ShortcutName = _SaveName.ToLower() + "_rename_emem";

            Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);

            if (MemPresetChanged != null)
            {
                MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), MemPresetChangeType.Renamed));
            }
        }

        #region ShortcutHandlers
        /// <summary>
        /// Value must be a boxed int; the Added or Updated choice matches ProcessSaveRequested, but
        /// nothing is forwarded to the macro.
        /// </summary>
        private void HandleSaveShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value is int)
            {
                int index = (int)e.Value;

                // Indexes at or beyond the list end are ignored.
                if (_MemPresets.Count > index)
                {
                    MemPreset memPreset = _MemPresets[index];

                    bool previouslyHadFile = memPreset.HasFile;

                    if (MemPresetSaveRequest != null && memPreset != null)
                    {
                        MemPresetSaveRequest(memPreset, new MemPresetEventArgs(memPreset));
                    }

                    if (MemPresetChanged != null)
                    {
                        MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), (previouslyHadFile) ? MemPresetChangeType.Updated : MemPresetChangeType.Added));
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the save handler; a load raises no MemPresetChanged.
        /// </summary>
        private void HandleLoadShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value is int)
            {
                int index = (int)e.Value;

                if (_MemPresets.Count > index)
                {
                    MemPreset memPreset = _MemPresets[index];

                    if (MemPresetLoadRequest != null && memPreset != null)
                    {
                        MemPresetLoadRequest(memPreset, new MemPresetEventArgs(memPreset));
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ProcessDefaultRequested, this doesn't call LoadDefaultThumb.
        /// </summary>
        private void HandleRestoreShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value is int)
            {
                int index = (int)e.Value;

                if (_MemPresets.Count > index)
                {
                    MemPreset memPreset = _MemPresets[index];

                    if (MemPresetRequestDefault != null && memPreset != null)
                    {
                        MemPresetRequestDefault(memPreset, new MemPresetEventArgs(memPreset));
                    }

                    if (MemPresetChanged != null)
                    {
                        MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), MemPresetChangeType.Updated));
                    }
                }
            }
        }
        /// <summary>
        /// Clears the slot and reports Removed without sending to the macro.
        /// </summary>
        private void HandleClearShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value is int)
            {
                int index = (int)e.Value;

                if (_MemPresets.Count > index)
                {
                    MemPreset memPreset = _MemPresets[index];
                    memPreset.Clear();
                    if (MemPresetChanged != null)
                    {
                        MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), MemPresetChangeType.Removed));
                    }
                }
            }
        }
        /// <summary>
        /// Both values must arrive as strings; the index text is parsed into an int before use.
        /// </summary>
        private void HandleRenameShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("index") && e.GetValue("index") is string && e.HasValue("new_name") && e.GetValue("new_name") is string)
            {
                int index = -1;

                int.TryParse(e.GetValue("index") as string, out index);

                // Only indexes from 0 to Count-1 pick a slot; anything else is ignored.
                if (_MemPresets.Count > index && index >= 0)
                {
                    MemPreset memPreset = _MemPresets[index];
                    memPreset.DisplayName = e.GetValue("new_name") as string;
                    if (MemPresetChanged != null)
                    {
                        MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), MemPresetChangeType.Updated));
                    }
                }
            }
        }
        /// <summary>
        /// No dialog here: the archive path comes from the shortcut values, and the slot's HasFile
        /// is captured before the import overwrites it.
        /// </summary>
        private void HandleImportShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("index") && e.GetValue("index") is string && e.HasValue("path") && e.GetValue("path") is string)
            {
                int index = -1;

                int.TryParse(e.GetValue("index") as string, out index);

                if (_MemPresets.Count > index && index >= 0)
                {
                    MemPreset memPreset = _MemPresets[index];
                    bool hadPresetFile = memPreset.HasFile;
                    ImportPath(e.GetValue("path") as string, memPreset,hadPresetFile);
                }
            }
        }
        /// <summary>
        /// Goes straight to ExportPath, so neither the saved-file check nor the display-name update
        /// of ProcessExportRequested happens here.
        /// </summary>
        private void HandleExportShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.HasValue("index") && e.GetValue("index") is string && e.HasValue("path") && e.GetValue("path") is string)
            {
                int index = -1;

                int.TryParse(e.GetValue("index") as string, out index);

                if (_MemPresets.Count > index && index >= 0)
                {
                    MemPreset memPreset = _MemPresets[index];
                    ExportPath(e.GetValue("path") as string, memPreset);
                }
            }
        }
        #endregion
        #region ImportExport
        /// <summary>
        /// The third argument is whether the slot already had a file: true is reported as Updated,
        /// false as Added. Files are extracted to a randomly named temporary folder first.
        /// </summary>
        private void ImportPath(string path, MemPreset memPreset, bool wasMemPresetEmpty)
        {
            string extractPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
            // A file that can't be read as an archive throws here and lands in the outer catch,
            // which also removes the temporary folder.
            ZipFile saveFile = new ZipFile(path);

            // Inflate extracted files
            Directory.CreateDirectory(extractPath);
            // The trailing separator keeps a sibling folder sharing the prefix from passing the
            // check, for example root "abc\" doesn't match "abcd\x".
            string extractRoot = Path.GetFullPath(extractPath);
            if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                extractRoot += Path.DirectorySeparatorChar;
            }
            foreach (ZipEntry entry in saveFile)
            {
                // GetFullPath resolves ".." segments, so an entry such as "..\x.xml" resolves
                // outside the root and is skipped.
                string entryTarget = Path.GetFullPath(Path.Combine(extractRoot, entry.FileName));
                if (!entryTarget.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // Extracts into extractPath using the entry's own relative path.
                entry.Extract(extractPath);
            }

            // GetFiles searches only the top level; the first match of each kind is used.
            string[] xmlCandidates = Directory.GetFiles(extractPath, "*.xml");
            string[] thumbCandidates = Directory.GetFiles(extractPath, "*." + memPreset.ThumbExtension);
            // ExportPath stores the preset folder at the archive's top level, which is where this
            // looks for it.
            string[] folderCandidates = Directory.GetDirectories(extractPath, "*.");

            try
            {
                // With no XML in the archive nothing is copied, yet the temporary folder is still
                // deleted and both events are still raised.
                if (xmlCandidates.Count() > 0)
                {
                    // Delete the overwritten thumb file before doing file copies.
                    if (File.Exists(memPreset.SavedThumbFilename))
                    {
                        // Removed first so that, if the archive holds no thumbnail, the old image
                        // isn't left next to the new XML.
                        File.Delete(memPreset.SavedThumbFilename);
                    }

                    try
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(memPreset.SavedXmlFilename)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(memPreset.SavedXmlFilename));
                        }

                        File.Copy(xmlCandidates[0], memPreset.SavedXmlFilename, true);

                        if (thumbCandidates.Count() > 0)
                        {
                            File.Copy(thumbCandidates[0], memPreset.SavedThumbFilename, true);
                        }

                        // The preset folder sits beside the thumbnail and shares its name without
                        // extension, the same layout ExportPath packs.
                        string extractFolder = Path.Combine(Path.GetDirectoryName(memPreset.SavedThumbFilename), Path.GetFileNameWithoutExtension(memPreset.SavedThumbFilename));

                        try
                        {
                            if (Directory.Exists(extractFolder))
                            {
                                // Deleted before copying so files from the previous preset don't
                                // mix with the imported ones.
                                Directory.Delete(extractFolder, true);
                            }

                            if (folderCandidates.Count() > 0)
                            {
                                IoPathUtilities.CopyDirectory(folderCandidates[0], extractFolder, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Folder errors are only logged; the XML and thumbnail import still
                            // completes.
                            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(ex.Message, "WPF");
                        }

                        XElement xelement = XElement.Parse(File.ReadAllText(memPreset.SavedXmlFilename));
                        // Read the display name.
                        memPreset.DisplayName = (string)xelement.Attribute("MemPresetDisplayName");

                        memPreset.RefreshThumbnail(false);
                    }
                    catch
                    {
                        // A copy or parse failure only shows a message; execution then continues
                        // to the cleanup and events below.
                        NotificationSystem.Instance.AddMessage("Import failed, the source/destination may no longer be available.");
                    }
                }
                // Delete the temporary directory.
                Directory.Delete(extractPath, true);

                if (MemPresetImportFinished != null)
                {
                    MemPresetImportFinished(memPreset, new MemPresetEventArgs(memPreset));
                }

                // A save has occurred.
                if (MemPresetChanged != null)
                {
                    // Reported for every import that reaches here, including ones that copied
                    // nothing.
                    MemPresetChanged(memPreset, new MemPresetChangedEventArgs(_MemPresets.IndexOf(memPreset), (wasMemPresetEmpty) ? MemPresetChangeType.Updated : MemPresetChangeType.Added));
                }

            }
            catch
            {
                // Reached when deleting the temporary folder or an event handler throws; no
                // further cleanup is tried.
                NotificationSystem.Instance.AddMessage("Preset Import Failed.", PriorityLevel.High);
            }
            }
            catch
            {
                // Covers failures opening or extracting the archive; the temporary folder is
                // removed if it exists, and a failure there is ignored.
                NotificationSystem.Instance.AddMessage("Preset Import Failed.", PriorityLevel.High);
                try
                {
                    if (Directory.Exists(extractPath))
                    {
                        Directory.Delete(extractPath, true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Any existing file at the target is deleted first, so the archive is built fresh.
        /// </summary>
        private void ExportPath(string path, MemPreset memPreset)
        {
            string saveFileString = path;

            if (File.Exists(saveFileString))
            {
                File.Delete(saveFileString);
            }
            // The archive is only written to disk by Save at the end.
            ZipFile saveFile = new ZipFile(saveFileString);

            // An empty archive directory puts the XML and thumbnail at the top level, where
            // ImportPath searches.
            saveFile.AddItem(memPreset.SavedXmlFilename, "");

            if (File.Exists(memPreset.SavedThumbFilename))
            {
                saveFile.AddItem(memPreset.SavedThumbFilename, "");
            }

            string extractFolder = Path.Combine(Path.GetDirectoryName(memPreset.SavedThumbFilename), Path.GetFileNameWithoutExtension(memPreset.SavedThumbFilename));

            if (Directory.Exists(extractFolder))
            {
                // For a thumbnail "presets\cam_3.png" the folder "presets\cam_3" is stored in the
                // archive as "cam_3".
                saveFile.AddDirectory(extractFolder, Path.GetFileNameWithoutExtension(memPreset.SavedThumbFilename));
            }    

            saveFile.Save();
        }
        #endregion
    }
}
