/*
 * A switcher frame-buffer tile that holds one file, either media or a title, for its buffer number
 * and acts as the title host for the title editor. Files arrive by drag and drop, the file browser
 * or Load, and each path is passed on as a "framebuffer_preset_assign" shortcut or handled
 * directly by PresetAssign. Per-buffer title shortcuts reach OnTitleShortcut, which edits the
 * title XML held in the data item's ExtraData along with its animation (layer) presets and data
 * presets. After a change, WriteLnkXmlFromPreset writes the buffer's lnkxml file, Serialize stores
 * the item in the session, and the preview and thumbnail are refreshed. UserControl_Loaded reads
 * the session element back once FBColumn has been set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.CG;
using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.LiveSetControls;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.VideoControls.CG;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video.Switcher.PlaybackSettings;
using FrameWork.Versions.CLR;
using Processing.Text.CLR;
using FileBrowserChangedEventArgs = Components.UI.FileBrowsers.FileBrowserHelper.XDFileBrowserController.FileBrowserChangedEventArgs;

namespace Components.UI.Switcher
{
    /// <summary>
    ///     Interaction logic for FrameBufferItem.xaml
    /// </summary>
    public partial class FrameBufferItem : ITitleHost, INotifyPropertyChanged
    {
        #region GLOBALS

        #region CONSTANTS

        /// <summary>
        /// Written as the "version" attribute of the session element by Serialize;
        /// UserControl_Loaded parses it back into a local and falls back to 0 when it is not an
        /// integer.
        /// </summary>
        private const int XMLVER = 31;
        /// <summary>
        /// Index given to the buffer's single data item in SharedCtor. The index is part of the
        /// session element name and of the lnkxml "preset" attribute, so with a different value the
        /// names stored by earlier sessions would no longer match.
        /// </summary>
        private const int NUMPRESETS = 0;
        /// <summary>
        /// FileLoading passes this as PresetAssign's preset argument, which PresetAssign does not
        /// read.
        /// </summary>
        private const int NOPRESET = 1;
        /// <summary>
        /// OnTitleShortcut changes one layer's visibility only when LayerStates holds more than
        /// this many entries, which means at least 17 states with the last one acting as the live
        /// state.
        /// </summary>
        private const int NUM_LAYERPRESETS = 16;
        private const int CURRENT_LAYERPRESET = 17;
        /// <summary>
        /// The data preset list is padded up to this count after every LoadPresetData and before a
        /// data preset is stored, so shortcut preset numbers 1 to 16 always have an entry.
        /// </summary>
        private const int NUM_DATA_PRESETS = 16;

        #endregion
        // work variables
        private bool _isSelected;

        /// <summary>
        /// The buffer's one item. Replace it through FbDataItem rather than this field, so that the
        /// bound column is handed the same object.
        /// </summary>
        private FBBinDataItem _fbDataItem = new FBBinDataItem();

        // backing variables

        private bool _supportsAnimation;

        /// <summary>
        /// Read once per process from the settings; only a case-insensitive "true" turns the
        /// feature on.
        /// </summary>
        private static readonly bool _supportsPsdConversion =
            Access.Setting("/features/psd_conversion").Equals("true", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Read once per process. It gates the six animation shortcuts, the wider file-browser
        /// filter, and the livegfx handling in the static lnkxml helpers.
        /// </summary>
        private static readonly bool _supportsAnimatedTitles =
            Access.Setting("/features/animated_titles").Equals("true", StringComparison.OrdinalIgnoreCase);

        private int _bufferNumber;

        private bool _isOnProgram;

        private bool _isOnPreview;

        private bool _isLoading;

        private bool _isRehearsePlay;

        /// <summary>
        /// True between a begin_edit and an end_edit shortcut. While it is set, OnTitleShortcut
        /// skips writing the lnkxml, serializing, refreshing the preview and queuing the thumbnail,
        /// so a batch of edits is saved once at the end.
        /// </summary>
        private bool _isBatching;

        // Events

        public event EventHandler<RequestConfigArgs> RequestBufferConfig;

        /// <summary>
        /// Filled lazily as WatchFolder\BUFFER n\BUFFER n.lnkxml on the first write or export, then
        /// kept. For example, BufferNumber 3 gives "BUFFER 3\BUFFER 3.lnkxml". Because it is kept,
        /// later changes to BufferNumber or WatchFolder do not move the file.
        /// </summary>
        private string _lnkXmlPath = string.Empty;

        /// <summary>
        /// Set before the dispatched creation runs, so a second SetOptionCombos call made before
        /// the dispatcher gets to the first one does not queue a second combo.
        /// </summary>
        private bool _speedCreated;
        private bool _percentCreated;

        private SpeedComboControl _SpeedCombo;
        private PercentageComboControl _PercentageCombo;

        /// <summary>
        ///     Gets or sets the physical input that feeds this frame buffer
        /// </summary>
        public PhysicalInput PhysicalInput
        {
            get { return _physicalInput; }
            set { _physicalInput = value; }
        }

        private PhysicalInput _physicalInput;

        private Column _fbColumn;

        /// <summary>
        ///     Gets or sets the column node for this frame buffer
        /// </summary>
        public Column FBColumn
        {
            get { return _fbColumn; }
            set
            {
                _fbColumn = value;

                // Assigning a column hands it the current data item and binds the title TextBlock
                // one way to the column's CustomLongName. Assigning null clears the text but
                // leaves the old column's BufferDataItem in place.
                if (_fbColumn != null)
                {
                    _fbColumn.BufferDataItem = FbDataItem;

                    var b = new Binding("CustomLongName");
                    b.Mode = BindingMode.OneWay;
                    b.Source = FBColumn;
                    b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    title.SetBinding(TextBlock.TextProperty, b);
                }
                else
                    title.Text = string.Empty;
            }
        }

        public string WatchFolder { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Raises the change event only on a real change, so setting the same value again
                // causes no UI updates.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether the buffer supports animations
        /// </summary>
        public bool SupportsAnimation
        {
            get { return _supportsAnimation; }
            set
            {
                if (value != _supportsAnimation)
                {
                    _supportsAnimation = value;
                    NotifyPropertyChanged("SupportsAnimation");
                }
            }
        }

        /// <summary>
        ///     Gets or sets the buffer number
        /// </summary>
        public int BufferNumber
        {
            get { return _bufferNumber; }
            set
            {
                // Changing the number does not re-register shortcuts that AttachToShortcuts has
                // already attached under the old number.
                _bufferNumber = value;
                // For example, buffer 2 gets "bfr2". This prefix names the buffer's shortcuts and
                // is passed to every CgData and CgState created for its presets.
                ShortcutsPrefix = string.Format("bfr{0}", _bufferNumber);
            }
        }


        /// <summary>
        ///     Gets or sets whether the buffer contents are on program
        /// </summary>
        public bool IsOnProgram
        {
            get { return _isOnProgram; }
            set
            {
                if (value != _isOnProgram)
                {
                    _isOnProgram = value;
                    // Play is started or stopped for single-play items before listeners hear about
                    // the program change.
                    OnProgramChanged(_isOnProgram);
                    NotifyPropertyChanged("IsOnProgram");
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether the buffer contents are on preview
        /// </summary>
        public bool IsOnPreview
        {
            get { return _isOnPreview; }
            set
            {
                if (value != _isOnPreview)
                {
                    _isOnPreview = value;
                    NotifyPropertyChanged("IsOnPreview");
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether the buffer contents are loading
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (value != _isLoading)
                {
                    _isLoading = value;
                    NotifyPropertyChanged("IsLoading");
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether the buffer is in rehearse play
        /// </summary>
        public bool IsRehearsePlay
        {
            get { return _isRehearsePlay; }
            set
            {
                if (value != _isRehearsePlay)
                {
                    _isRehearsePlay = value;
                    NotifyPropertyChanged("IsRehearsePlay");
                }
            }
        }

        public FBBinDataItem FbDataItem
        {
            get { return _fbDataItem; }
            set
            {
                // The column is re-pointed before the field changes, so the column and this
                // control keep referring to the same item.
                if (value != _fbDataItem)
                {
                    // connect bin item to the column
                    if (FBColumn != null)
                        FBColumn.BufferDataItem = value;
                    _fbDataItem = value;
                    NotifyPropertyChanged("FbDataItem");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler may be null when nothing is bound yet; in that case the notification is
        /// dropped.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// With this constructor PhysicalInput stays null until it is set, and StartPlay, StopPlay,
        /// RehearsePlay and SetOptionCombos all need it.
        /// </summary>
        public FrameBufferItem()
        {
            // Goes through the property so that ShortcutsPrefix becomes "bfr0" before SharedCtor
            // creates the item.
            BufferNumber = 0;

            SharedCtor();
        }

        /// <summary>
        /// BufferNumber is set before SharedCtor, so the prefix matches the buffer from the start.
        /// </summary>
        public FrameBufferItem(PhysicalInput phy, int bufferNumber)
        {
            PhysicalInput = phy;
            BufferNumber = bufferNumber;
            SharedCtor();
        }

        private bool shortcutsAttached = false;

        /// <summary>
        /// Registers the same OnTitleShortcut handler for every title command of this buffer;
        /// OnTitleShortcut then tells the commands apart by the shortcut name.
        /// </summary>
        public void AttachToShortcuts()
        {
            // Guards against attaching twice, which would make each shortcut run the handler more
            // than once.
            if (shortcutsAttached)
                return;

            // When the shortcut service does not exist yet, the method returns without setting the
            // flag, so a later call can still attach.
            if (Shortcuts.Shortcuts.GetShortcuts() == null)
                return;

            // initialize the buffer
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_set_line_property", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_set_image_property", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_begin_edit", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_end_edit", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_save_png", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_store_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_clear_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_rename_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_title_select_data_preset", BufferNumber), OnTitleShortcut);
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                string.Format("bfr{0}_open_title_editor", BufferNumber), OnTitleShortcut);

            // The animated-layer commands are registered only when the animated titles feature is
            // on, so with it off those shortcuts never reach this buffer.
            if (_supportsAnimatedTitles)
            {
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                    string.Format("bfr{0}_title_set_layer_enabled", BufferNumber), OnTitleShortcut);
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                    string.Format("bfr{0}_title_set_all_layers_enabled", BufferNumber), OnTitleShortcut);
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                    string.Format("bfr{0}_title_store_anim_preset", BufferNumber), OnTitleShortcut);
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                    string.Format("bfr{0}_title_clear_anim_preset", BufferNumber), OnTitleShortcut);
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                    string.Format("bfr{0}_title_rename_anim_preset", BufferNumber), OnTitleShortcut);
                Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(
                    string.Format("bfr{0}_title_select_anim_preset", BufferNumber), OnTitleShortcut);
            }

            // Set only after every registration has been made.
            shortcutsAttached = true;
        }

        /// <summary>
        /// Dropped files are filtered by extension and assigned one at a time through the
        /// "framebuffer_preset_assign" shortcut. When the drop carries no file list, title clips on
        /// the clipboard under the named format are used instead.
        /// </summary>
        public void OnObjectDropped(object sender, DragEventArgs e)
        {
            // Null when the drag does not carry a file drop.
            var droppedFilePaths = e.Data.GetData(DataFormats.FileDrop) as string[];

            // An empty array sends a drop without files to the clipboard branch below.
            if (droppedFilePaths == null)
                droppedFilePaths = new string[0];

            // filter files...
            var filters = ExtensionHandler.GetExtensionHandler().GetExtensions(ExtensionHandler.FilterType.OUTPUT);
            // The filter starts with the output extensions and adds title and media extensions.
            // Path.GetExtension includes the leading dot, which is why ".lnkxml" is added with
            // one.
            filters.AddRange(ExtensionHandler.GetExtensionHandler().GetExtensions(ExtensionHandler.FilterType.TITLE));
            filters.AddRange(ExtensionHandler.GetExtensionHandler()
                .GetExtensions(ExtensionHandler.FilterType.MEDIA));
            filters.Add(".lnkxml");

            // Each accepted file becomes its own assign request with preset_index -2.
            if (droppedFilePaths.Length > 0)
            {
                // iterate...
                var assignCount = 1;
                // assignCount grows only for accepted files. If the first dropped file is filtered
                // out, the second file is the one sent with select = true.
                foreach (var filename in droppedFilePaths)
                {
                    if (!string.IsNullOrEmpty(filename))
                    {
                        // Lowercased so the comparison with the filter list ignores case, as long
                        // as the filter entries are lowercase.
                        var ext = Path.GetExtension(filename).ToLower();

                        // filter
                        if (filters.Contains(ext))
                        {
                            var shortcutArgs = new ShortcutEventArgs();
                            shortcutArgs.SetValue("index", BufferNumber);
                            shortcutArgs.SetValue("filename", filename);
                            shortcutArgs.SetValue("preset_index", -2);
                            // Only the first accepted file asks for the buffer to be selected.
                            shortcutArgs.SetValue("select", assignCount == 1);

                            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(
                                "framebuffer_preset_assign", shortcutArgs);
                            assignCount++;
                        }
                    }
                }
                // Marked handled only in the file branch; the clipboard branch below sets the
                // effect but not Handled.
                e.Handled = true;
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                // Was it from the bin?
                if (Clipboard.ContainsData("ZennoNia.IxteZo.Clip"))
                {
                    // Clips that are not titles or motion titles are skipped with continue and do
                    // not advance assignCount.
                    var assignCount = 1;
                    // The data is cast as an array of IFrameBufferClipboardItem; any other payload
                    // gives null and nothing is assigned.
                    var clips = Clipboard.GetData("ZennoNia.IxteZo.Clip") as IFrameBufferClipboardItem[];
                    if (clips != null)
                    {
                        foreach (var clip in clips)
                        {
                            if (clip != null && !string.IsNullOrEmpty(clip.Path))
                            {
                                if (clip.Type != DirectoryProperties.ShortcutType.TITLES &&
                                    clip.Type != DirectoryProperties.ShortcutType.MOTIONTITLES)
                                    continue;

                                var shortcutArgs = new ShortcutEventArgs();
                                shortcutArgs.SetValue("index", BufferNumber);
                                shortcutArgs.SetValue("filename", clip.Path);
                                shortcutArgs.SetValue("preset_index", -2);
                                shortcutArgs.SetValue("select", assignCount == 1);

                                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(
                                    "framebuffer_preset_assign", shortcutArgs);
                                assignCount++;
                            }
                        }
                    }
                    e.Effects = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Handles every title command of this buffer. It reads the typed arguments, runs the
        /// branch chosen by the shortcut name, and then saves and refreshes unless a batch edit is
        /// open. When the buffer has no item or ExtraData has no child elements, every command is
        /// ignored, including opening the editor.
        /// </summary>
        private void OnTitleShortcut(object sender, ShortcutEventArgs e)
        {
            if (_fbDataItem == null || _fbDataItem.ExtraData == null)
                return;

            var extraData = _fbDataItem.ExtraData;

            // An ExtraData element without children counts as "no title loaded".
            if (extraData == null || !extraData.HasElements)
                return;

            // Branches below match on substrings of the full shortcut name, such as
            // "bfr2_title_set_line_property", so the buffer prefix does not matter here.
            var cmd = e.ShortcutName;

            var lineNum = -1;
            var imageNum = -1;
            var layerNum = -1;
            var property = string.Empty;
            var body = string.Empty;
            var tag = string.Empty;
            var layerName = string.Empty;
            var layerEnabled = true;
            var preset = -1;
            var name = string.Empty;
            var filename = string.Empty;

            // line_number, image_number and the layer_name/value pair are read as alternatives in
            // that order, so a command carrying an int line_number never reads image_number. Every
            // argument must be boxed as exactly the expected type; for example, a line_number sent
            // as a long or a string leaves lineNum at -1.
            if (e.HasValue("line_number") && e.GetValue("line_number").GetType() == typeof (int))
                lineNum = (int) e.GetValue("line_number");
            else if (e.HasValue("image_number") && e.GetValue("image_number").GetType() == typeof (int))
                imageNum = (int) e.GetValue("image_number");
            else if (e.HasValue("layer_name") && e.GetValue("layer_name").GetType() == typeof(string) && e.HasValue("value") && e.GetValue("value").GetType() == typeof(bool))
            {
                // layerEnabled and layerName are only filled when neither line_number nor
                // image_number is present.
                layerEnabled = (bool)e.GetValue("value");
                layerName = (string)e.GetValue("layer_name");
            }

            if (e.HasValue("changeable_only") && e.GetValue("changeable_only").GetType() == typeof (bool))
            {
                var cmd2 = (bool) e.GetValue("changeable_only");
            }
            if (e.HasValue("tag") && e.GetValue("tag").GetType() == typeof (string))
                tag = (string) e.GetValue("tag");
            if (e.HasValue("name") && e.GetValue("name").GetType() == typeof (string))
                name = (string) e.GetValue("name");
            if (e.HasValue("property") && e.GetValue("property").GetType() == typeof (string))
                property = (string) e.GetValue("property");
            // "value" is read as the text body only when it is a string; a bool value was already
            // taken above as the layer state.
            if (e.HasValue("value") && e.GetValue("value").GetType() == typeof (string))
            {
                body = (string) e.GetValue("value");
                if (body == null)
                    body = string.Empty;
            }
            if (e.HasValue("destination") && e.GetValue("destination").GetType() == typeof (string))
                filename = (string) e.GetValue("destination");
            if (e.HasValue("preset") && e.GetValue("preset").GetType() == typeof (int))
                preset = (int) e.GetValue("preset");

            // Opening the editor returns before the save step at the end of the method.
            if (cmd.Contains("_open_title_editor"))
            {
                OpenBigTitleEditor();
                return;
            }
            
            // A line is chosen by tag first and by index second. With no tag argument, tag stays
            // empty and matches any line whose tag attribute is "". A line with no tag attribute
            // casts to null and never matches, so line_number only decides when no line matches
            // the tag.
            if (cmd.Contains("_title_set_line_property"))
            {
                XElement chosenLineElm = null;

                // Grab all lines
                var allLines = extraData.Elements("line");

                // find lines that match the tag
                var linesMatchingTag = from tagElm in extraData.Elements("line")
                    where (string) tagElm.Attribute("tag") == tag
                    select tagElm;

                // set the selected line based on tag
                if (linesMatchingTag.Count() > 0)
                {
                    // When several lines share the tag, only the first one in document order is
                    // changed.
                    chosenLineElm = linesMatchingTag.First();
                }
                else if (lineNum > -1 && lineNum < allLines.Count())
                {
                    chosenLineElm = allLines.ElementAt(lineNum);
                }

                // if valid...
                if (chosenLineElm != null)
                {
                    // Property names are compared case-insensitively. Numeric properties change
                    // nothing when body does not parse.
                    if (string.Compare(property, "text", true) == 0)
                    {
                        chosenLineElm.SetAttributeValue("text", body);
                        // Only a change to the first line updates the buffer's tooltip text. The
                        // comparison is by element reference.
                        if (chosenLineElm == allLines.ElementAt(0))
                        {
                            // set thumbnail text
                            var thumbText = body;
                            // Keeps the first non-empty line of the text. For example, "\nHello
                            // World Headline Text" splits into "" and the rest, so the thumbnail
                            // text becomes "Hello World Headline Text".
                            if (thumbText.Contains("\r\n") || thumbText.Contains("\n"))
                            {
                                // We do not want multiple lines in the thumbnails.
                                foreach (var st in thumbText.Split(new[] {"\r\n", "\n"}, StringSplitOptions.None))
                                {
                                    if (!string.IsNullOrEmpty(st))
                                    {
                                        thumbText = st;
                                        break;
                                    }
                                }
                            }
                            // Cut to 20 characters, so the example above ends as "Hello World
                            // Headline".
                            if (thumbText.Length > 20)
                            {
                                thumbText = thumbText.Substring(0, 20);
                            }
                            // We are going to change the tooltip even though its bound to the column so that the thumbnail validator knows we need to generate a new thumbnail.
                            _fbDataItem.ToolTipText = thumbText;
                        }
                    }
                    else if (string.Compare(property, "fontsize", true) == 0)
                    {
                        var size = 0.0;
                        if (FixedConvert.ToDoubleTry(body, out size))
                            chosenLineElm.SetAttributeValue("font_size", size);
                    }
                    else if (string.Compare(property, "fontfamily", true) == 0)
                    {
                        chosenLineElm.SetAttributeValue("font_family", body);
                    }
                    else if (string.Compare(property, "fontweight", true) == 0)
                    {
                        // Any body other than "bold" clears bold, including an empty body.
                        if (string.Compare(body, "bold", true) == 0)
                            chosenLineElm.SetAttributeValue("bold", true);
                        else
                            chosenLineElm.SetAttributeValue("bold", false);
                    }
                    else if (string.Compare(property, "fontstyle", true) == 0)
                    {
                        if (string.Compare(body, "italic", true) == 0)
                            chosenLineElm.SetAttributeValue("italic", true);
                        else
                            chosenLineElm.SetAttributeValue("italic", false);
                    }
                    else if (string.Compare(property, "fontunderline", true) == 0)
                    {
                        if (string.Compare(body, "true", true) == 0)
                            chosenLineElm.SetAttributeValue("underline", true);
                        else
                            chosenLineElm.SetAttributeValue("underline", false);
                    }
                    else if (string.Compare(property, "allcaps", true) == 0)
                    {
                        if (string.Compare(body, "true", true) == 0)
                            chosenLineElm.SetAttributeValue("all_caps", true);
                        else
                            chosenLineElm.SetAttributeValue("all_caps", false);
                    }
                    else if (string.Compare(property, "width", true) == 0)
                    {
                        var size = 0.0;
                        if (FixedConvert.ToDoubleTry(body, out size))
                            chosenLineElm.SetAttributeValue("width", size);
                    }
                    // line_fit
                    if (string.Compare(property, "line_fit", true) == 0)
                    {
                        // This test starts a new if chain, but a property name can match only one
                        // branch, so at most one attribute changes. Values other than none, crop
                        // and resize leave line_fit as it was.
                        if (string.Compare(body, "none", true) == 0)
                            chosenLineElm.SetAttributeValue("line_fit", "none");
                        else if (string.Compare(body, "crop", true) == 0)
                            chosenLineElm.SetAttributeValue("line_fit", "crop");
                        else if (string.Compare(body, "resize", true) == 0)
                            chosenLineElm.SetAttributeValue("line_fit", "resize");
                    }
                    // offsets
                    else if (string.Compare(property, "xoffset", true) == 0)
                    {
                        // Offsets are relative: the parsed body is added to the stored offset. For
                        // example, a stored xoffset of 10 and a body of "5" give 15. A missing or
                        // unparsable stored value counts as 0.
                        var prevOffset = 0.0;
                        if (chosenLineElm.Attribute("xoffset") != null &&
                            !FixedConvert.ToDoubleTry(chosenLineElm.Attribute("xoffset").Value, out prevOffset))
                            prevOffset = 0.0;
                        var size = 0.0;
                        if (FixedConvert.ToDoubleTry(body, out size))
                        {
                            // The offset is written only when body parses, so a bad body leaves
                            // the stored value as it was.
                            prevOffset += size;
                            chosenLineElm.SetAttributeValue("xoffset", prevOffset);
                        }
                    }
                    else if (string.Compare(property, "yoffset", true) == 0)
                    {
                        var prevOffset = 0.0;
                        if (chosenLineElm.Attribute("yoffset") != null &&
                            !FixedConvert.ToDoubleTry(chosenLineElm.Attribute("yoffset").Value, out prevOffset))
                            prevOffset = 0.0;
                        var size = 0.0;
                        if (FixedConvert.ToDoubleTry(body, out size))
                        {
                            prevOffset += size;
                            chosenLineElm.SetAttributeValue("yoffset", prevOffset);
                        }
                    }
                    else if (string.Compare(property, "leading", true) == 0)
                    {
                        // Unlike the offsets, leading is set to the parsed value rather than added
                        // to it.
                        var size = 0.0;
                        if (FixedConvert.ToDoubleTry(body, out size))
                            chosenLineElm.SetAttributeValue("leading", size);
                    }
                }
            }
            else if (cmd.Contains("_title_set_image_property"))
            {
                // Images are chosen the same way as lines: by tag first, then by index.
                XElement chosenImageElm = null;

                // Grab all Images
                var allImages = extraData.Elements("image");

                // find images that match the tag
                var imagesMatchingTag = from tagElm in extraData.Elements("image")
                    where (string) tagElm.Attribute("tag") == tag
                    select tagElm;

                // set the selected image based on tag
                if (imagesMatchingTag.Count() > 0)
                    chosenImageElm = imagesMatchingTag.First();
                else if (imageNum > -1 && imageNum < allImages.Count())
                    chosenImageElm = allImages.ElementAt(imageNum);

                // if valid...
                if (chosenImageElm != null)
                {
                    // "fillfilename" sets the image's file path to body exactly as given.
                    if (string.Compare(property, "fillfilename", true) == 0)
                        chosenImageElm.SetAttributeValue("filename", body);
                    else if (string.Compare(property, "imagestretch", true) == 0)
                    {
                        // Maps the stretch names to fill modes: fill to stretch, uniform to fit,
                        // uniformtofill to crop. Any other body leaves fill_mode as it was.
                        if (string.Compare(body, "fill", true) == 0)
                            chosenImageElm.SetAttributeValue("fill_mode", "stretch");
                        else if (string.Compare(body, "uniform", true) == 0)
                            chosenImageElm.SetAttributeValue("fill_mode", "fit");
                        else if (string.Compare(body, "uniformtofill", true) == 0)
                            chosenImageElm.SetAttributeValue("fill_mode", "crop");
                    }
                    else if (string.Compare(property, "isclickable", true) == 0)
                    {
                        // Only a literal true or false, in any case, changes clickable; other
                        // values are ignored.
                        if (string.Compare(body, "true", true) == 0)
                            chosenImageElm.SetAttributeValue("clickable", true);
                        else if (string.Compare(body, "false", true) == 0)
                            chosenImageElm.SetAttributeValue("clickable", false);
                    }
                }
            }
            else if (cmd.Contains("_title_save_png"))
            {
                // Renders the current title at 1920x1080 to the file named by the "destination"
                // argument. Both a missing destination and a failed render are reported through
                // the notification system.
                if (!string.IsNullOrEmpty(filename))
                {
                    // The render input is an lnkxml-shaped element that wraps the source filename
                    // and the title data.
                    var doc = new XElement("lnkxml", new XAttribute("filename", _fbDataItem.Filename ?? string.Empty));
                    if (_fbDataItem.ExtraData != null)
                    {
                        doc.Add(_fbDataItem.ExtraData);
                    }

                    if (!PageEditor.RenderPng(doc.ToString(), filename, 1920, 1080))
                    {
                        NotificationSystem.Instance.AddMessage("Title failed to save png.");
                    }
                }
                else
                {
                    NotificationSystem.Instance.AddMessage("Title save png: missing destination filename.");
                }
            }
            else if (cmd.ToLower().Contains("_title_begin_edit"))
            {
                // A begin_edit that arrives while a batch is already open saves right away, ends
                // the batch and returns, so the nested begin closes the batch instead of opening a
                // second one.
                if (_isBatching)
                {
                    NotificationSystem.Instance.AddMessage("Title batch edit: nesting detected.");

                    WriteLnkXmlFromPreset();
                    Serialize();

                    BinThumbnailGenerator.Instance.Add(_fbDataItem);
                    _isBatching = false;
                    return;
                }
                // From here until end_edit, the save block at the end of the method is skipped.
                _isBatching = true;
            }
            else if (cmd.ToLower().Contains("_title_end_edit"))
            {
                // The save block below then runs for this command, so end_edit writes everything
                // once.
                _isBatching = false;
            }
            else if (cmd.ToLower().Contains("_title_set_all_layers_enabled"))
            {
                // Requires a bool "value". The last layer state is treated as the live one, and
                // every layer in it gets that visibility.
                if (_fbDataItem.LayerStates != null && e.HasValue("value") && e.GetValue("value").GetType() == typeof (bool))
                {
                    layerEnabled = (bool) e.GetValue("value");
                    var currentPresetState = _fbDataItem.LayerStates.LastOrDefault();
                    if (currentPresetState != null)
                    {
                        if (currentPresetState.Layers != null && currentPresetState.Layers.Any())
                        {
                            foreach (var layer in currentPresetState.Layers)
                            {
                                layer.IsVisible = layerEnabled;
                            }
                        }
                    }
                }
            }
            else if (cmd.ToLower().Contains("_title_set_layer_enabled"))
            {
                // Acts only when there are more than NUM_LAYERPRESETS states, with the last one
                // taken as the current state.
                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > NUM_LAYERPRESETS)
                {
                    var currentPresetState = _fbDataItem.LayerStates.Last();
                    if (currentPresetState != null && currentPresetState.Layers != null && currentPresetState.Layers.Any())
                    {
                        // Layers are matched by exact, case-sensitive name, and only the first
                        // match is changed.
                        var found = from namedGroup in currentPresetState.Layers
                            where (namedGroup.Name == layerName)
                            select namedGroup;

                        // if valid...
                        if (found != null && found.Count() > 0)
                        {
                            found.First().IsVisible = layerEnabled;
                        }
                        else
                        {
                            NotificationSystem.Instance.AddMessage(string.Format("Title set layer enabled: can't find layer {0}", layerName));
                        }
                    }
                    else
                    {
                        NotificationSystem.Instance.AddMessage(string.Format("Title set layer enabled: can't find preset {0}", preset));
                    }
                }
            }
            else if (cmd.ToLower().Contains("_title_store_anim_preset"))
            {
                // Shortcut preset numbers start at 1; for example, preset 1 addresses
                // LayerStates[0]. A missing preset argument becomes -2 and fails the range check.
                preset--;    // we are zero indexed.
                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0 && preset >= 0 && preset < _fbDataItem.LayerStates.Count())
                {
                    var currentPresetState = _fbDataItem.LayerStates.Last();
                    var chosenPresetState = _fbDataItem.LayerStates[preset];

                    // The chosen preset gets fresh CgLayer objects built from the current state's
                    // layers, so later edits to the live state do not flow into the stored preset.
                    chosenPresetState.Layers.Clear();
                    for (int i = 0; i < currentPresetState.Layers.Count; i++)
                    {
                        var layer = currentPresetState.Layers[i];
                        chosenPresetState.Layers.Add(new CgLayer(layer));
                    }
                    // An empty name keeps the preset's existing alias.
                    if (!string.IsNullOrEmpty(name))
                    {
                        chosenPresetState.Alias = name;
                    }
                    chosenPresetState.HasClear = true;
                    // Create thumbnail folder if it is missing.
                    try
                    {
                        // Errors while creating the thumbnail folder are swallowed; the render
                        // below then decides whether a thumbnail is queued.
                        var path = Path.GetDirectoryName(chosenPresetState.ThumbnailFile);
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                    catch{}
                    // save the gfx thumbnail
                    var doc = new XElement("lnkxml", new XAttribute("filename", _fbDataItem.Filename ?? string.Empty));
                    // The thumbnail is rendered from the live title data at 160x90 and queued for
                    // the bin only when rendering succeeds.
                    if (_fbDataItem.ExtraData != null)
                    {
                        doc.Add(_fbDataItem.ExtraData);
                    }

                    if (PageEditor.RenderPng(doc.ToString(), chosenPresetState.ThumbnailFile, 160, 90))
                    {
                        BinThumbnailGenerator.Instance.Add(chosenPresetState);
                    }
                }
            }
            else if (cmd.ToLower().Contains("_title_select_anim_preset"))
            {
                // Copies in the opposite direction to store: the chosen preset's layers replace
                // the live state's layers, again as new CgLayer objects.
                preset--;    // we are zero indexed.
                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0 && preset >= 0 && preset < _fbDataItem.LayerStates.Count())
                {
                    var chosenPresetState = _fbDataItem.LayerStates[preset];
                    CgState currentPresetState = _fbDataItem.LayerStates.Last();

                    // clean just in case
                    currentPresetState.Layers.Clear();
                    // The live state is cleared before the copy, so it ends up with exactly the
                    // preset's layers.
                    for (int i = 0; i < chosenPresetState.Layers.Count; i++)
                    {
                        var layer = chosenPresetState.Layers[i];
                        currentPresetState.Layers.Add(new CgLayer(layer));
                    }
                }
            }
            else if (cmd.ToLower().Contains("_title_clear_anim_preset"))
            {
                preset--;    // we are zero indexed.
                // A non-empty name overrides the number: the first preset whose Alias equals the
                // name is cleared. For example, name "Intro" matching index 3 clears index 3
                // whatever preset number was sent.
                if (!string.IsNullOrEmpty(name))
                {
                    for (int i = 0; _fbDataItem.LayerStates != null && i < _fbDataItem.LayerStates.Count; i++)
                    {
                        var p = _fbDataItem.LayerStates[i];
                        if (p.Alias == name)
                        {
                            preset = i;
                            break;
                        }
                    }
                }
                // What CgState.Clear resets is up to CgState; the entry stays in the list, so the
                // indexes of later presets do not shift.
                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0 && preset >= 0 && preset < _fbDataItem.LayerStates.Count())
                {
                    _fbDataItem.LayerStates[preset].Clear();
                }
            }
            else if (cmd.ToLower().Contains("_title_rename_anim_preset"))
            {
                // Renaming needs both a valid 1-based number and a non-empty name.
                preset--;    // we are zero indexed.
                if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0 && preset >= 0 && preset < _fbDataItem.LayerStates.Count() && !string.IsNullOrEmpty(name))
                {
                    _fbDataItem.LayerStates[preset].Alias = name;
                }
            }
            else if (cmd.ToLower().Contains("_title_store_data_preset"))
            {
                // The numbering is 1-based like the animation presets.
                preset--; // we are zero indexed.

                // The list is padded to 16 first, so numbers 1 to 16 always address an entry even
                // when the title was loaded with fewer.
                while (_fbDataItem.DataPresets.Count < NUM_DATA_PRESETS)
                {
                    var i = _fbDataItem.DataPresets.Count + 1;
                    _fbDataItem.DataPresets.Add(new CgData(ShortcutsPrefix, i));
                }
                // The preset is rebuilt from the live title: one text entry per line and one
                // filename per image, in document order. A missing attribute is stored as "".
                if (preset >= 0 && preset < _fbDataItem.DataPresets.Count)
                {
                    _fbDataItem.DataPresets[preset].TextData.Clear();
                    _fbDataItem.DataPresets[preset].ImageData.Clear();

                    // store new line
                    var lines = extraData.Elements("line");
                    if (lines != null)
                    {
                        foreach (var lineElm in lines)
                        {
                            var txt = string.Empty;
                            if (lineElm.Attribute("text") != null)
                            {
                                txt = lineElm.Attribute("text").Value;
                            }
                            _fbDataItem.DataPresets[preset].TextData.Add(txt);
                        }
                    }
                    // store new image
                    var images = extraData.Elements("image");
                    if (images != null)
                    {
                        foreach (var imageElm in images)
                        {
                            var fn = string.Empty;
                            if (imageElm.Attribute("filename") != null)
                            {
                                fn = imageElm.Attribute("filename").Value;
                            }
                            _fbDataItem.DataPresets[preset].ImageData.Add(fn);
                        }
                    }
                    // The name is chosen in this order: the name argument, the preset's existing
                    // name, the first non-blank line text, the first image's file name without
                    // extension, and finally "Unnamed".
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        _fbDataItem.DataPresets[preset].Name = name;
                    }
                    else if (!string.IsNullOrEmpty(_fbDataItem.DataPresets[preset].Name))
                    {
                        name = _fbDataItem.DataPresets[preset].Name;
                    }
                    else
                    {
                        // For example, with no name given and line texts "", "Score 2-1", the
                        // preset is named "Score 2-1".
                        foreach (var t in _fbDataItem.DataPresets[preset].TextData)
                        {
                            if (!string.IsNullOrWhiteSpace(t))
                            {
                                name = t;
                                break;
                            }
                        }

                        if (string.IsNullOrWhiteSpace(name))
                        {
                            foreach (var t in _fbDataItem.DataPresets[preset].ImageData)
                            {
                                if (!string.IsNullOrWhiteSpace(t))
                                {
                                    name = Path.GetFileNameWithoutExtension(t);
                                    break;
                                }
                            }
                        }
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            name = "Unnamed";
                        }
                    }
                    // Names longer than 20 characters go through ControlsHelper.Truncate with a
                    // limit of 20 before they are stored.
                    if (name.Length > 20)
                    {
                        name = ControlsHelper.Truncate(name, 20);
                    }
                    _fbDataItem.DataPresets[preset].Name = name;
                }
            }
            else if (cmd.ToLower().Contains("_title_select_data_preset"))
            {
                // Applies a stored data preset to the live title. Text and images are applied
                // separately, and each only when its stored count equals the title's current
                // count.
                preset--; // we are zero indexed.
                if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0 && preset >= 0 &&
                    preset < _fbDataItem.DataPresets.Count)
                {
                    var data = _fbDataItem.DataPresets[preset];

                    var lines = extraData.Elements("line");

                    // For example, a preset stored from a title with three lines is not applied to
                    // a title that now has four lines, and the line texts stay unchanged.
                    if (data.TextData.Count == lines.Count())
                    {
                        for (var i = 0; i < data.TextData.Count; ++i)
                        {
                            lines.ElementAt(i).SetAttributeValue("text", data.TextData[i] ?? "");
                            // On the first line, the tooltip is rebuilt from body, the command's
                            // "value" argument, using the same first-segment and 20-character rule
                            // as the line-property branch.
                            if (i == 0)
                            {
                                // set thumbnail text
                                var thumbText = body;
                                if (thumbText.Contains("\r\n") || thumbText.Contains("\n"))
                                {
                                    // We do not want multiple lines in the thumbnails.
                                    foreach (var st in thumbText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
                                    {
                                        if (!string.IsNullOrEmpty(st))
                                        {
                                            thumbText = st;
                                            break;
                                        }
                                    }
                                }
                                if (thumbText.Length > 20)
                                {
                                    thumbText = thumbText.Substring(0, 20);
                                }
                                // We are going to change the tooltip even though its bound to the column so that the thumbnail validator knows we need to generate a new thumbnail.
                                _fbDataItem.ToolTipText = thumbText;
                            }
                        }
                    }

                    var imageData = extraData.Elements("image");
                    // Image filenames follow the same equal-count rule, independent of the text
                    // check above.
                    if (data.ImageData.Count == imageData.Count())
                    {
                        for (var i = 0; i < data.ImageData.Count; ++i)
                        {
                            imageData.ElementAt(i).SetAttributeValue("filename", data.ImageData[i] ?? "");
                        }
                    }
                }
            }
            else if (cmd.ToLower().Contains("_title_clear_data_preset"))
            {
                // Clearing empties the preset's texts, images and name but keeps the entry, so
                // preset numbers stay stable.
                preset--; // we are zero indexed.
                if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0)
                {
                    // As with animation presets, a name argument overrides the number and selects
                    // the first data preset with that exact name.
                    if (!string.IsNullOrEmpty(name))
                    {
                        for (int i = 0; i < _fbDataItem.DataPresets.Count; i++)
                        {
                            var p = _fbDataItem.DataPresets[i];
                            if (p.Name == name)
                            {
                                preset = i;
                                break;
                            }
                        }
                    }
                    if (preset >= 0 && preset < _fbDataItem.DataPresets.Count)
                    {
                        _fbDataItem.DataPresets[preset].TextData.Clear();
                        _fbDataItem.DataPresets[preset].ImageData.Clear();
                        _fbDataItem.DataPresets[preset].Name = "";
                    }
                }
            }
            else if (cmd.ToLower().Contains("_title_rename_data_preset"))
            {
                // Renaming needs a valid 1-based number and a non-empty name; there is no lookup
                // by name here.
                preset--; // we are zero indexed.
                if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0 && preset >= 0 &&
                    preset < _fbDataItem.DataPresets.Count && !string.IsNullOrEmpty(name))
                {
                    _fbDataItem.DataPresets[preset].Name = name;
                }
            }

            // If nesting, just do this once.
            if (!_isBatching)
            {
                // when a lnkxml gets trigger, do the following
                WriteLnkXmlFromPreset();
                // The save runs once per command outside a batch: the lnkxml file is written, the
                // session element is stored, preview listeners are told, and the bin thumbnail is
                // queued.
                Serialize();
                TriggerUpdatePreview();

                BinThumbnailGenerator.Instance.Add(_fbDataItem);
            }
        }

        /// <summary>
        /// An empty filename empties the buffer folder. Any other file except lnkxml and cgxml is
        /// copied into WatchFolder\BUFFER n under its own name.
        /// </summary>
        public void AddFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                CleanFolder();
            }
            else
            {
                // xml link files are not copied
                var ext = Path.GetExtension(filename).ToLower();
                // Contains on the lowercased extension, so ".LNKXML" and ".cgxml" are both left in
                // place.
                if (!ext.Contains("lnkxml") && !ext.Contains("cgxml"))
                {
                    // copy creator to our buffer's dir
                    var frameBufferFolder = Path.Combine(WatchFolder, "BUFFER " + BufferNumber);
                    // For example, "C:\clips\intro.mov" for buffer 2 goes to WatchFolder\BUFFER
                    // 2\intro.mov. An existing file of that name is overwritten.
                    var fn = Path.GetFileName(filename);

                    var tempDest = Path.Combine(frameBufferFolder, fn);

                    try
                    {
                        // Copy failures are swallowed; the item still takes the original path in
                        // PresetAssign.
                        File.Copy(filename, tempDest, true);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stores a file in this buffer: it is copied into the buffer's folder, the item takes the
        /// file (a title's presets are read from it), and the lnkxml, the session and the preview
        /// are brought up to date, as after a title command. An empty filename empties the buffer.
        /// The buffer holds one item, so the preset number is not used; select marks the buffer
        /// selected.
        /// </summary>
        public void PresetAssign(int preset, string filename, bool select)
        {
            if (_fbDataItem == null)
                return;

            // The copy or cleanup happens before the item takes the new filename.
            AddFile(filename);
            _fbDataItem.Filename = filename;
            // Titles rebuild ExtraData and their presets from the XML returned by
            // PageUtilities.GetXMLData. Other files only get their file name as tooltip; for
            // example, "C:\clips\intro.mov" shows "intro".
            if (_fbDataItem.IsTitle)
                LoadPresetData(PageUtilities.GetXMLData(filename));
            else if (!string.IsNullOrEmpty(filename))
                _fbDataItem.ToolTipText = Path.GetFileNameWithoutExtension(filename);

            // LoadPresetData hands part of its work to NetUtilities.BeginInvokeIfNecessary, so
            // whether the presets are rebuilt by the time the lnkxml is written depends on when
            // that delegate runs.
            WriteLnkXmlFromPreset();
            Serialize();
            TriggerUpdatePreview();

            // Selection is only ever turned on here; a false select leaves the current selection
            // as it is.
            if (select)
                IsSelected = true;
        }

        /// <summary>
        /// Only single-play items follow the program state. Other items are started once in
        /// FileLoaded and keep playing.
        /// </summary>
        private void OnProgramChanged(bool onProgram)
        {
            if (_fbDataItem == null)
                return;

            if (_fbDataItem.IsSinglePlay)
            {
                if (onProgram)
                    StartPlay();
                else
                    StopPlay();
            }
        }

        /// <summary>
        /// Needs PhysicalInput to be set, which the parameterless constructor does not do.
        /// </summary>
        public void StartPlay()
        {
            PhysicalInput.Play();
        }

        public void StopPlay()
        {
            PhysicalInput.Stop();
        }

        public void RehearsePlay()
        {
            // Rehearse is skipped while the input is already playing, and so is the macro
            // notification below.
            if (!PhysicalInput.IsPlaying)
            {
                PhysicalInput.Rehearse();

                // Tells the macro system which buffer was rehearsed.
                var shortcutArgs = new ShortcutEventArgs();
                shortcutArgs.SetValue("index", BufferNumber);
                Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("framebuffer_rehearse", shortcutArgs);
            }
        }

        public string ShortcutsPrefix { get; set; }

        /// <summary>
        /// The buffer holds a single title, so the editor's list actions (duplicate, next,
        /// previous, load, clear) are reported as unavailable here and their calls do nothing.
        /// </summary>
        public bool DuplicateEnabled(ITitleEditor titleEditor)
        {
            return false;
        }

        public void SetWindowTitle(ITitleEditor titleEditor)
        {
            if (titleEditor == null || titleEditor.CurrentPlaylistItem == null)
                return;

            // Looks up the column by the fixed name "BFR" plus the buffer number, for example
            // "BFR2", rather than through FBColumn.
            var displayName = string.Format("BFR{0}", BufferNumber);
            var token = string.Empty;

            var column = Switcher.TheColumnList.GetColumnByName(displayName);
            if (column != null)
            {
                token = column.CustomLongName;
            }
            // The title bar is only changed while the editor shows a frame-buffer item.
            if (!(titleEditor.CurrentPlaylistItem is FBBinDataItem))
                return;
            // When no column matched, token is empty and the title bar is cleared.
            titleEditor.TitleBarText = string.Format("{0}", token);
        }

        /// <summary>
        /// -1 tells the editor that the item has no position in a list.
        /// </summary>
        public int GetItemIndex(ITitleEditor titleEditor)
        {
            return -1;
        }

        public bool DuplicateTitle(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool NextTitle(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool PreviousTitle(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool IsPreviousTitleAvailable(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool IsNextTitleAvailable(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool IsLoadAvailable(ITitleEditor titleEditor)
        {
            return false;
        }

        /// <summary>
        /// Loading from the editor assigns the file locally, tells the macro system about the
        /// assignment, and then points the editor at this buffer's item and lnkxml.
        /// </summary>
        public bool Load(ITitleEditor titleEditor, string srcFileName)
        {
            // The editor's filename is cleared before the assignment and set again below to the
            // lnkxml path.
            titleEditor.Filename = string.Empty;

            // Grab the filename
            PresetAssign(-1, srcFileName, true);

            // This assignment goes to SendShortcutToMacro, not TriggerShortcut, so it reports the
            // assignment that PresetAssign has just made instead of requesting another.
            var shortcutArgs = new ShortcutEventArgs();
            shortcutArgs.SetValue("index", _bufferNumber);
            shortcutArgs.SetValue("preset_index", 0);
            shortcutArgs.SetValue("filename", srcFileName);
            shortcutArgs.SetValue("select", true);
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("framebuffer_preset_assign", shortcutArgs);
            

            // _lnkXmlPath is only filled by a write when WatchFolder is set; otherwise the editor
            // gets the path as it stands, possibly empty.
            titleEditor.CurrentPlaylistItem = _fbDataItem;
            titleEditor.TitleHost = this;
            titleEditor.Filename = _lnkXmlPath;

            SetWindowTitle(titleEditor);

            return true;
        }

        public bool IsClearAvailable(ITitleEditor titleEditor)
        {
            return false;
        }

        public bool Clear(ITitleEditor titleEditor)
        {
            return false;
        }

        /// <summary>
        /// Exports only when the item has a filename. The lnkxml is written first so the export
        /// carries the current presets.
        /// </summary>
        public bool ExportTitle(ITitleEditor titleEditor, string destFileName)
        {
            if (_fbDataItem == null || string.IsNullOrWhiteSpace(_fbDataItem.Filename))
                return false;


            WriteLnkXmlFromPreset();

            // The same default path as WriteLnkXmlFromPreset, needed when that call returned early
            // because WatchFolder was empty.
            if (string.IsNullOrEmpty(_lnkXmlPath))
            {
                var settingString = "BUFFER {0}\\BUFFER {0}.lnkxml";

                var toConcat = string.Format(settingString, BufferNumber);
                _lnkXmlPath = Path.Combine(WatchFolder, toConcat);
            }

            // Preset content is looked up under the session directory in presets\<prefix>\, for
            // example presets\bfr2\ for buffer 2.
            var contentPath = SessionHandler.GetSessionHandler().GetDirectory() + @"presets\" + ShortcutsPrefix + @"\";
            return PageUtilities.Export(_lnkXmlPath, destFileName, contentPath);
        }

        public bool HasCustonControl()
        {
            return false;
        }

        public void AttachCustomControl(ITitleEditor titleEditor, Grid parentGrid)
        {
        }

        public event EventHandler UpdatePreviewRequest;

        public void TriggerUpdatePreview()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call does not make the call go to null.
            var handler = UpdatePreviewRequest;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public event EventHandler UpdateEditorRequest;

        public void TriggerUpdateEditor()
        {
            var handler = UpdateEditorRequest;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void UpdateEditor(ITitleEditor titleEditor)
        {
        }

        /// <summary>
        /// Empties the buffer folder, resets the item and stores the reset in the session. The
        /// lnkxml file is not rewritten here.
        /// </summary>
        public void ClearSelectedPreset()
        {
            if (_fbDataItem == null)
                return;

            CleanFolder();

            _fbDataItem.Clear();

            // Serialize needs FBColumn to be set, because the session element name is built from
            // its Id.
            Serialize();
            // Update thumbnail
            BinThumbnailGenerator.Instance.Add(_fbDataItem);
        }

        /// <summary>
        /// Only titles open the editor. The presets popup is closed first so it does not stay above
        /// the editor.
        /// </summary>
        public void OpenBigTitleEditor()
        {
            if (_fbDataItem != null && _fbDataItem.IsTitle)
            {
                PresetsPopup.IsOpen = false;

                var li = new FrameBufferTitle();
                li.BinItem = _fbDataItem;
                li.Host = this;

                // The buffer item and this host are wrapped in a FrameBufferTitle, which is passed
                // to the TitleEditOpen command with the main window as target.
                Commands.TitleEditOpen.Execute(li, Application.Current.MainWindow);
            }
        }

        void OnOpenPresetsTitleEditor(object sender, EventArgs e)
        {
            PresetsPopup.IsOpen = false;
            OpenBigTitleEditor();
        }

        /// <summary>
        /// The configuration request is raised only when a column is bound and someone listens;
        /// otherwise the click does nothing.
        /// </summary>
        private void OnBufferGearClicked(object sender, RoutedEventArgs e)
        {
            if (FBColumn != null && RequestBufferConfig != null)
            {
                RequestBufferConfig(this, new RequestConfigArgs
                {
                    Column = FBColumn
                }
                    );
            }
        }

        private void OnTitleEditClicked(object sender, RoutedEventArgs e)
        {
            OpenBigTitleEditor();

            // After opening the editor locally, the open is reported to macros under this buffer's
            // prefix, for example "bfr2_open_title_editor".
            var shortcutArgs = new ShortcutEventArgs();
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(
                ShortcutsPrefix + "_open_title_editor", shortcutArgs);
        }

        /// <summary>
        /// Opens a single-selection browser. When it finishes, exactly one chosen asset is sent as
        /// an assign request for this buffer. The file types offered depend on SupportsAnimation
        /// and the animated titles feature.
        /// </summary>
        private void OnBrowseClicked(object sender, RoutedEventArgs e)
        {
            var mainWindow = Application.Current.MainWindow;

            var fb = new XDFileBrowserController();
            // An error is reported at high priority, but the selection is still processed after
            // it.
            fb.FileBrowserFinished +=
                (s, ee) =>
                {
                    // Bad return code check
                    if (!string.IsNullOrEmpty(ee.Error))
                        NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error,
                                                               PriorityLevel.HIGH);

                    // Only allow 1 file...
                    if (ee.ListOfAssets.Count() == 1)
                    {
                        // Zero or several returned assets are ignored; only a single asset is
                        // assigned.
                        var shortcutArgs2 = new ShortcutEventArgs();
                        shortcutArgs2.SetValue("index", BufferNumber);
                        shortcutArgs2.SetValue("preset_index", 0);
                        shortcutArgs2.SetValue("filename",
                                               ee.ListOfAssets.FirstOrDefault().Uri.LocalPath);
                        shortcutArgs2.SetValue("select", true);

                        Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(
                            "framebuffer_preset_assign", shortcutArgs2);
                    }
                };

            // Animated buffers with the feature on offer live, motion title, media and motion
            // layer types; animated buffers without it offer motion titles only; other buffers
            // offer plain titles.
            if (SupportsAnimation)
            {
                if (_supportsAnimatedTitles)
                {
                    fb.OpenFileBrowser(mainWindow, SelectionMode.Single,
                                       DirectoryProperties.ShortcutType.iLIVE |
                                       DirectoryProperties.ShortcutType.MOTIONTITLES | DirectoryProperties.ShortcutType.MEDIA | DirectoryProperties.ShortcutType.MOTIONLAYERS,
                                       DirectoryProperties.ShortcutType.iLIVE |
                                       DirectoryProperties.ShortcutType.MOTIONTITLES | DirectoryProperties.ShortcutType.MEDIA | DirectoryProperties.ShortcutType.MOTIONLAYERS);
                }
                else
                {
                    fb.OpenFileBrowser(mainWindow, SelectionMode.Single,
                                       DirectoryProperties.ShortcutType.MOTIONTITLES,
                                       DirectoryProperties.ShortcutType.MOTIONTITLES);
                }

            }
            else
            {
                fb.OpenFileBrowser(mainWindow, SelectionMode.Single,
                                   DirectoryProperties.ShortcutType.TITLES,
                                   DirectoryProperties.ShortcutType.TITLES);
            }

        }

        /// <summary>
        /// Clearing goes through the "framebuffer_clear" shortcut so macros and other listeners see
        /// it.
        /// </summary>
        private void OnClearClicked(object sender, RoutedEventArgs e)
        {
            var shortcutArgs = new ShortcutEventArgs();
            shortcutArgs.SetValue("index", BufferNumber);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(
                "framebuffer_clear", shortcutArgs);
        }

        /// <summary>
        /// Starts a load. Non-lnkxml files are always assigned. An lnkxml file is only assigned
        /// when the buffer is empty, so an lnkxml arriving for a buffer that already holds a file
        /// leaves it unchanged. IsLoading stays true until FileLoaded.
        /// </summary>
        public void FileLoading(string filename)
        {
            IsLoading = true;

            var fileExt = Path.GetExtension(filename);
            // The extension test is case-sensitive: "x.LNKXML" is treated as a non-lnkxml file and
            // assigned.
            if (!string.IsNullOrEmpty(filename) && !fileExt.Contains("lnkxml"))
            {
                PresetAssign(NOPRESET, filename, true);
            }
            else if (!string.IsNullOrEmpty(filename) && fileExt.Contains("lnkxml"))
            {
                if (_fbDataItem == null || string.IsNullOrEmpty(_fbDataItem.Filename))
                {
                    // MAKE SURE THE TITLE SELECTOR ISOPEN!
                    PresetAssign(NOPRESET, filename, true);
                }
            }

            // Without an item, FileLoaded would never have anything to finish, so the loading flag
            // is cleared here.
            if (_fbDataItem == null)
            {
                IsLoading = false;
                return;
            }
        }

        /// <summary>
        /// Shows the speed control that fits the loaded item. Animated titles get a percentage
        /// combo, other animated items get a speed combo in seconds, and static items hide both.
        /// Each combo is created once, lazily, on the dispatcher.
        /// </summary>
        private void SetOptionCombos()
        {
            // Every animated load first sends SetFrameBufferColumnSpeed for this column with two
            // zero arguments. FBColumn must be set for this.
            if (_fbDataItem.IsAnimated)
            {
                // default Speed
                SwitcherOutXmlMsg.Instance.SetFrameBufferColumnSpeed(FBColumn.ColumnIndex, 0, 0);
                if (_fbDataItem.IsTitle)
                {
                    if (_percentCreated == false)
                    {
                        _percentCreated = true;
                        // Created through the dispatcher at normal priority, so the combo appears
                        // after the current work finishes; the visibility flags below are set
                        // right away.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                    new Action(
                                                        () =>
                                                            {
                                                                // The percentage range is 1 to 800, with presets at
                                                                // 50, 100 and 200.
                                                                _PercentageCombo = new PercentageComboControl();
                                                                _PercentageCombo.Background = null;
                                                                _PercentageCombo.Transparent = true;
                                                                _PercentageCombo.SlowSpeed = 50;
                                                                _PercentageCombo.MediumSpeed = 100;
                                                                _PercentageCombo.FastSpeed = 200;
                                                                _PercentageCombo.Maximum = 800;
                                                                _PercentageCombo.Minimum = 1;
                                                                _PercentageCombo.MinWidth = 90;

                                                                // The binding has no explicit source, so UISpeed is
                                                                // resolved against the combo's data context once it
                                                                // is in the layout.
                                                                var b = new Binding("UISpeed");
                                                                b.UpdateSourceTrigger =
                                                                    UpdateSourceTrigger.PropertyChanged;
                                                                b.Mode = BindingMode.TwoWay;

                                                                _PercentageCombo.SetBinding(
                                                                    PercentageComboControl.DurationProperty, b);

                                                                var pv = new Binding("PercentVisibility");

                                                                _PercentageCombo.SetBinding(
                                                                    PercentageComboControl.VisibilityProperty, pv);

                                                                // add to the buffer's layout
                                                                this.ComboContainer.Children.Add(_PercentageCombo);
                                                            }
                                                        )
                            );
                    }
                    // The percentage control is shown and the speed control hidden through these
                    // flags on PhysicalInput.
                    _physicalInput.PercentVisibility = Visibility.Visible;
                    _physicalInput.SpeedVisibility = Visibility.Hidden;
                }
                else
                {
                    if (_speedCreated == false)
                    {
                        _speedCreated = true;
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                    new Action(
                                                        () =>
                                                            {
                                                                // The speed combo starts hidden until its Visibility
                                                                // binding to SpeedVisibility takes over.
                                                                _SpeedCombo = new SpeedComboControl();
                                                                _SpeedCombo.Visibility = Visibility.Hidden;
                                                                _SpeedCombo.Transparent = true;
                                                                _SpeedCombo.Maximum = 59;
                                                                _SpeedCombo.MinWidth = 90;

                                                                var b = new Binding("UISpeed");
                                                                b.UpdateSourceTrigger =
                                                                    UpdateSourceTrigger.PropertyChanged;
                                                                b.Mode = BindingMode.TwoWay;

                                                                _SpeedCombo.SetBinding(
                                                                    SpeedComboControl.SecondsProperty, b);

                                                                // OutPoint and FrameRate from the data context feed
                                                                // the combo's display multiplier and frame rate.
                                                                var outPoint = new Binding("OutPoint");
                                                                _SpeedCombo.SetBinding(
                                                                    SpeedComboControl.DisplayMultiplierProperty,
                                                                    outPoint);

                                                                var fr = new Binding("FrameRate");
                                                                _SpeedCombo.SetBinding(
                                                                    SpeedComboControl.FrameRateProperty, fr);

                                                                var pv = new Binding("SpeedVisibility");

                                                                _SpeedCombo.SetBinding(
                                                                    SpeedComboControl.VisibilityProperty, pv);

                                                                // add to the buffer's layout
                                                                this.ComboContainer.Children.Add(_SpeedCombo);
                                                            }
                                                        )
                            );
                    }
                    _physicalInput.SpeedVisibility = Visibility.Visible;
                    _physicalInput.PercentVisibility = Visibility.Hidden;
                }
            }
            else
            {
                // For a static item, both flags are hidden; combos already created remain in the
                // container.
                _physicalInput.SpeedVisibility = Visibility.Hidden;
                _physicalInput.PercentVisibility = Visibility.Hidden;
            }

            // The thumbnail is queued after every load, animated or not.
            BinThumbnailGenerator.Instance.Add(_fbDataItem);
        }

        /// <summary>
        /// Ends a load. Items that are not single-play start playing immediately; single-play items
        /// wait for the program state in OnProgramChanged.
        /// </summary>
        public void FileLoaded(string filename)
        {
            IsLoading = false;
            // if valid...(title)
            if (_fbDataItem != null)
            {
                SetOptionCombos();

                if (!_fbDataItem.IsSinglePlay)
                {
                    StartPlay();
                }
            }
        }

        /// <summary>
        /// Stores the item in the session as one element whose name is built from the column Id and
        /// the item index. UserControl_Loaded builds the same name to read it back, and FBColumn
        /// must be set.
        /// </summary>
        public void Serialize()
        {
            if (_fbDataItem == null)
                return;

            // Spaces in the column Id become underscores. For example, Id "Buffer 1" with index 0
            // gives "framebuffer_Buffer_1_preset_0".
            var xTemp = new XElement(
                string.Format("framebuffer_{0}_preset_{1}", FBColumn.Id.Replace(" ", "_"), _fbDataItem.Index),
                new XAttribute("version", XMLVER), // version tag
                new XAttribute("filename", _fbDataItem.Filename ?? ""),
                new XAttribute("tooltip_text", _fbDataItem.ToolTipText ?? ""),
                new XAttribute("is_title", _fbDataItem.IsTitle),
                new XAttribute("is_animated", _fbDataItem.IsAnimated),
                new XAttribute("is_single_play", _fbDataItem.IsSinglePlay),
                new XAttribute("tag", _fbDataItem.Tag ?? ""));

                // add preset info for title data
            if (_fbDataItem.IsTitle && _fbDataItem.ExtraData != null)
            {
                // drop stale preset elements
                var data = _fbDataItem.ExtraData;
                // For titles, stale group, presets and data_presets children are removed from
                // ExtraData and rebuilt from the item's lists. This changes ExtraData itself, not
                // a copy.
                if (data != null)
                {
                    data.Elements("group").Remove();
                    data.Elements("presets").Remove();
                    data.Elements("data_presets").Remove();

                    // animation presets
                    if (_fbDataItem.LayerStates != null && _fbDataItem.LayerStates.Count > 0)
                    {
                        // selected_index points at the last state, the one treated as live.
                        var animStates = new XElement("presets",
                                                      new XAttribute("selected_index",
                                                                     _fbDataItem.LayerStates.Count() - 1));
                        foreach (var state in _fbDataItem.LayerStates)
                        {
                            var newState = new XElement("preset",
                                                        new XAttribute("name", state.Alias ?? ""),
                                                        new XAttribute("has_clear", state.HasClear));
                            foreach (var layer in state.Layers)
                            {
                                var newLayer = new XElement("group",
                                                            new XAttribute("name", layer.Name ?? ""),
                                                            new XAttribute("visible", layer.IsVisible));
                                newState.Add(newLayer);
                            }
                            animStates.Add(newState);
                        }
                        data.Add(animStates);
                    }
                    // data presets
                    if (_fbDataItem.DataPresets != null && _fbDataItem.DataPresets.Count > 0)
                    {
                        var dataStates = new XElement("data_presets");
                        foreach (var state in _fbDataItem.DataPresets)
                        {
                            var newState = new XElement("data_preset");
                            // A data preset with no name is written without a name attribute;
                            // WriteLnkXmlFromPreset writes the attribute as "".
                            if (!string.IsNullOrEmpty(state.Name))
                            {
                                newState.SetAttributeValue("name", state.Name);
                            }
                            foreach (var text in state.TextData)
                            {
                                var newText = new XElement("text",
                                                           new XAttribute("text", text ?? ""));
                                newState.Add(newText);
                            }
                            foreach (var image in state.ImageData)
                            {
                                var newImage = new XElement("image",
                                                            new XAttribute("filename", image ?? ""));
                                newState.Add(newImage);
                            }
                            dataStates.Add(newState);
                        }
                        data.Add(dataStates);
                    }
                }
                // The rebuilt title data goes into the session element under its own element name.
                xTemp.Add(_fbDataItem.ExtraData);
            }

            // The second argument's meaning is up to SessionHandler.
            SessionHandler.GetSessionHandler().SetXmlElement(xTemp, true);
        }

        private void SharedCtor()
        {
            // defaults
            SupportsAnimation = false;

            // InitializeComponent runs before the item is created, so the named XAML parts exist.
            // FBColumn is still null here, so the FbDataItem setter only stores the item.
            InitializeComponent();

            // create an empty buffer item
            FbDataItem = new FBBinDataItem
            {
                Index = NUMPRESETS,
                // the last item in the buffer is empty so you can add on...
                HasAdd = true
            };
        }

        /// <summary>
        /// Runs once per bound column. A Loaded that arrives before FBColumn is set returns early
        /// and keeps the handler, so a later Loaded can do the restore.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Return here if the FBColumn hasn't been set yet.
            if (FBColumn == null)
                return;

            // We only want to do this load once.
            Loaded -= new RoutedEventHandler(UserControl_Loaded);

            // Must match the element name that Serialize writes.
            var presetName = string.Format("framebuffer_{0}_preset_{1}", FBColumn.Id.Replace(" ", "_"),
                                           _fbDataItem.Index);
            // attempt session handler load...
            var dataElm = SessionHandler.GetSessionHandler().GetXmlElement(presetName);
            if (dataElm != null)
            {
                // The version is parsed but does not change how the element is read below.
                int version = 0;
                if (dataElm.Attribute("version") != null && !int.TryParse(dataElm.Attribute("version").Value, out version))
                {
                    version = 0;
                }
                if (dataElm.Attribute("filename") != null)
                    _fbDataItem.Filename = dataElm.Attribute("filename").Value ?? "";
                if (dataElm.Attribute("tooltip_text") != null)
                    _fbDataItem.ToolTipText = dataElm.Attribute("tooltip_text").Value ?? "";
                // The flags are set only for a case-insensitive "true"; any other value gives
                // false.
                if (dataElm.Attribute("is_title") != null)
                    _fbDataItem.IsTitle = dataElm.Attribute("is_title").Value.ToLower() == "true";
                if (dataElm.Attribute("is_animated") != null)
                    _fbDataItem.IsAnimated = dataElm.Attribute("is_animated").Value.ToLower() == "true";
                if (dataElm.Attribute("is_single_play") != null)
                    _fbDataItem.IsSinglePlay = dataElm.Attribute("is_single_play").Value.ToLower() == "true";

                // Title data is accepted either nested as extra_data/data or as a data element
                // directly under the session element. When neither exists, LoadPresetData gets
                // null and starts with an empty data element.
                if (dataElm.Element("extra_data") != null)
                {
                    LoadPresetData(dataElm.Element("extra_data").Element("data"));
                }
                else
                {
                    LoadPresetData(dataElm.Element("data"));
                }
            } // end of session load
            
            // A non-title with no stored tooltip shows its file name without extension, as in
            // PresetAssign.
            if (!_fbDataItem.IsTitle && string.IsNullOrEmpty(_fbDataItem.ToolTipText) && !string.IsNullOrEmpty(_fbDataItem.Filename))
            {
                _fbDataItem.ToolTipText = Path.GetFileNameWithoutExtension(_fbDataItem.Filename);
            }
            // Update thumbnail
            BinThumbnailGenerator.Instance.Add(_fbDataItem);
        }
        /// <summary>
        /// Replaces the title data and rebuilds the animation and data presets from it. ExtraData
        /// is prepared right away; everything else runs in the delegate handed to
        /// NetUtilities.BeginInvokeIfNecessary.
        /// </summary>
        private void LoadPresetData(XElement dataElm)
        {
            // An existing ExtraData is emptied in place so that holders of the old element see it
            // empty.
            if (_fbDataItem.ExtraData == null)
                _fbDataItem.ExtraData = new XElement("data");
            else
                _fbDataItem.ExtraData.RemoveAll();

            NetUtilities.BeginInvokeIfNecessary(() =>
            {
                // Both preset lists are cleared before they are refilled, so presets never pile up
                // across loads.
                _fbDataItem.LayerStates.Clear();
                _fbDataItem.DataPresets.Clear();
                if (dataElm != null)
                {
                    // The given element itself becomes ExtraData, so later edits change it
                    // directly.
                    _fbDataItem.ExtraData = dataElm;

                    // data presets
                    var dataPresetElm = dataElm.Element("data_presets");
                    if (dataPresetElm != null)
                    {
                        // populate all presets
                        var i = 1;
                        // Data presets are numbered from 1 in document order, matching the 1-based
                        // shortcut numbers.
                        foreach (var prestsElm in dataPresetElm.Elements("data_preset"))
                        {
                            var dataState = new CgData(ShortcutsPrefix, i++);
                            if (prestsElm.Attribute("name") != null && !string.IsNullOrEmpty(prestsElm.Attribute("name").Value))
                            {
                                dataState.Name = prestsElm.Attribute("name").Value;
                            }
                            foreach (var lineElm in prestsElm.Elements("text"))
                            {
                                var st = string.Empty;
                                // Without a name attribute, the first non-empty text names the
                                // preset. The "Unnamed" fallback is applied inside this loop, so
                                // with texts "" and "Goal" the first pass sets "Unnamed" and
                                // "Goal" does not replace it.
                                if (lineElm.Attribute("text") != null && !string.IsNullOrEmpty(lineElm.Attribute("text").Value))
                                {
                                    st = lineElm.Attribute("text").Value;
                                    if (string.IsNullOrEmpty(dataState.Name))
                                    {
                                        dataState.Name = st;
                                    }
                                }
                                if (string.IsNullOrEmpty(dataState.Name))
                                {
                                    dataState.Name = "Unnamed";
                                }
                                dataState.TextData.Add(st);
                            }
                            // Every image element adds one entry, with "" when the filename is
                            // missing, keeping entries aligned with the title's images.
                            foreach (var imageElm in prestsElm.Elements("image"))
                            {
                                var st = string.Empty;
                                if (imageElm.Attribute("filename") != null && !string.IsNullOrEmpty(imageElm.Attribute("filename").Value))
                                {
                                    st = imageElm.Attribute("filename").Value;
                                }
                                dataState.ImageData.Add(st);
                            }

                            _fbDataItem.DataPresets.Add(dataState);
                        }
                    }

                    // layer animations
                    var animPresetElm = dataElm.Element("presets");
                    // Animation presets are numbered from 1 as well, and each CgState is tied to
                    // this item.
                    if (animPresetElm != null)
                    {
                        // populate all presets
                        var i = 1;
                        foreach (var prestElm in animPresetElm.Elements("preset"))
                        {
                            var animState = new CgState(ShortcutsPrefix, i++, _fbDataItem);
                            if (prestElm.Attribute("name") != null && !string.IsNullOrEmpty(prestElm.Attribute("name").Value))
                            {
                                animState.Alias = prestElm.Attribute("name").Value;
                            }
                            // has_clear is true only for a case-insensitive "true". Any named
                            // layer below also sets HasClear, so a preset with layers always
                            // counts as having content.
                            if (prestElm.Attribute("has_clear") != null && !string.IsNullOrEmpty(prestElm.Attribute("has_clear").Value))
                            {
                                animState.HasClear = string.Compare(prestElm.Attribute("has_clear").Value, "true", true) == 0;
                            }
                            // Groups without a name are skipped; each named group adds a layer and
                            // marks the item as having layers.
                            foreach (var layerElm in prestElm.Elements("group"))
                            {
                                if (layerElm.Attribute("name") != null && !string.IsNullOrEmpty(layerElm.Attribute("name").Value))
                                {
                                    var layer = new CgLayer();
                                    layer.Name = layerElm.Attribute("name").Value;

                                    if (layerElm.Attribute("visible") != null && layerElm.Attribute("visible").Value != null)
                                    {
                                        layer.IsVisible = string.Compare(layerElm.Attribute("visible").Value, "true", true) == 0;
                                    }
                                    animState.HasClear = true;
                                    animState.Layers.Add(layer);

                                    _fbDataItem.HasLayers = true;
                                }
                            }

                            // See if we have a thumbnail by this name.
                            var source = Path.ChangeExtension(_fbDataItem.Filename, "");
                            // A thumbnail for this preset is looked for in a "Preset Thumbnails"
                            // folder beside the title file (its path with the extension removed),
                            // under the preset's own thumbnail file name. When found, it is copied
                            // to the preset's thumbnail location and queued.
                            source = Path.Combine(source, "Preset Thumbnails");
                            source = Path.Combine(source, Path.GetFileName(animState.ThumbnailFile));
                            // Thumbnail copy errors are swallowed, so the preset is still added
                            // without a thumbnail.
                            try
                            {
                                if (File.Exists(source))
                                {
                                    // Transfer thumbnail to the right location.
                                    var dest = animState.ThumbnailFile;
                                    var path  = Path.GetDirectoryName(animState.ThumbnailFile);
                                    if (!Directory.Exists(path))
                                    {
                                        Directory.CreateDirectory(path);
                                    }
                                    File.Copy(source, dest, true);
                                    BinThumbnailGenerator.Instance.Add(animState);
                                }
                            }
                            catch { }
                            
                            _fbDataItem.LayerStates.Add(animState);
                        }
                        // The last state is selected, matching the selected_index that Serialize
                        // and WriteLnkXmlFromPreset write.
                        _fbDataItem.SelectedState = _fbDataItem.LayerStates.Count() - 1;
                    }
                }
                else
                {
                    // A null source element leaves an empty data element, so later edits and
                    // writes have an element to work on.
                    _fbDataItem.ExtraData = new XElement("data");
                }

                // init up to 16 data... always for now.
                while (_fbDataItem.DataPresets.Count < NUM_DATA_PRESETS)
                {
                    // Padded up to NUM_DATA_PRESETS with empty presets numbered after the loaded
                    // ones; for example, 3 loaded presets get entries 4 to 16 added.
                    var i = _fbDataItem.DataPresets.Count + 1;
                    _fbDataItem.DataPresets.Add(new CgData(ShortcutsPrefix, i));
                }
            });
        }

        /// <summary>
        /// Writes the buffer's lnkxml link file, which points at the source file and, for titles,
        /// carries the title data with freshly rebuilt preset elements. Nothing is written without
        /// an item or a WatchFolder.
        /// </summary>
        private void WriteLnkXmlFromPreset()
        {
            // we dont create files if there's no dir...
            if (_fbDataItem == null || string.IsNullOrEmpty(WatchFolder))
                return;

            // The path is fixed on the first write and reused afterwards.
            if (string.IsNullOrEmpty(_lnkXmlPath))
            {
                var settingString = "BUFFER {0}\\BUFFER {0}.lnkxml";

                var toConcat = string.Format(settingString, BufferNumber);
                _lnkXmlPath = Path.Combine(WatchFolder, toConcat);
            }

            // A new uuid is written on every call, so two writes of unchanged data still produce
            // different files.
            var root = new XElement("lnkxml",
                                    new XAttribute("filename", _fbDataItem.Filename ?? string.Empty),
                                    new XAttribute("preset", _fbDataItem.Index),
                                    // reference to current preset of this buffer
                                    new XAttribute("uuid", Guid.NewGuid()));

            // Title data is only included for titles whose ExtraData has children; other items
            // write just the root attributes.
            if (_fbDataItem.ExtraData != null && _fbDataItem.ExtraData.HasElements)
            {
                var extraData = _fbDataItem.ExtraData;
                if (extraData != null && _fbDataItem.IsTitle)
                {
                    // The preset elements are rebuilt inside ExtraData itself, as in Serialize.
                    // Top-level group elements are not removed here.
                    if (extraData.Element("presets") != null)
                        extraData.Element("presets").Remove();
                    // animation presets
                    if (_fbDataItem.LayerStates.Count > 0)
                    {
                        var aniStates = new XElement("presets",
                                                     new XAttribute("selected_index",
                                                                    _fbDataItem.LayerStates.Count() - 1));
                        foreach (var layerState in _fbDataItem.LayerStates)
                        {
                            var lnkState = new XElement("preset",
                                                        new XAttribute("name", layerState.Alias),
                                                        new XAttribute("has_clear", layerState.HasClear));
                            // Layers are given a running index attribute, 0, 1, 2 and so on,
                            // within each preset.
                            var i = 0;
                            foreach (var layer in layerState.Layers)
                            {
                                var lnkLayer = new XElement("group",
                                                            new XAttribute("name", layer.Name ?? ""),
                                                            new XAttribute("visible", layer.IsVisible),
                                                            new XAttribute("index", i));
                                i++;
                                lnkState.Add(lnkLayer);
                            }
                            aniStates.Add(lnkState);
                        }
                        extraData.Add(aniStates);
                    }
                    if (extraData.Element("data_presets") != null)
                        extraData.Element("data_presets").Remove();
                    // data presets
                    if (_fbDataItem.DataPresets.Count > 0)
                    {
                        var dataStates = new XElement("data_presets");
                        foreach (var state in _fbDataItem.DataPresets)
                        {
                            // Unlike Serialize, every data preset gets a name attribute, "" when
                            // it has no name.
                            var newState = new XElement("data_preset", new XAttribute("name", state.Name ?? ""));
                            foreach (var text in state.TextData)
                            {
                                var newText = new XElement("text",
                                                           new XAttribute("text", text ?? ""));
                                newState.Add(newText);
                            }
                            foreach (var image in state.ImageData)
                            {
                                var newImage = new XElement("image",
                                                            new XAttribute("filename", image ?? ""));
                                newState.Add(newImage);
                            }
                            dataStates.Add(newState);
                        }
                        extraData.Add(dataStates);
                    }

                    root.Add(extraData);
                }
            }

            // The file is saved to a temp file first and then copied over the lnkxml, so the
            // target is never left half written by the save itself.
            var tempFile = Path.GetTempFileName();
            // Up to three attempts, with a 10 ms pause after each failure. After the third failure
            // the write is dropped without notice.
            for (var i = 0; i < 3; i++)
            {
                try
                {
                    root.Save(tempFile);
                    File.Copy(tempFile, _lnkXmlPath, true);
                    File.Delete(tempFile);
                }
                catch
                {
                    System.Threading.Thread.Sleep(10);
                    continue;
                }
                // Reached only after a successful save, copy and delete.
                break;
            }

        }

        /// <summary>
        /// Asks the switcher for the input configuration of this column, passing its index as a
        /// string and this control.
        /// </summary>
        private void OnRenameInputClicked(object sender, RoutedEventArgs e)
        {
            if (FBColumn != null)
            {
                Switcher.RequestInputConfig(FBColumn.ColumnIndex.ToString(), this, true);
            }
        }

        /// <summary>
        /// Raises the same configuration request as the gear button.
        /// </summary>
        private void OnInputConfigureClicked(object sender, RoutedEventArgs e)
        {
            if (FBColumn != null && RequestBufferConfig != null)
            {
                RequestBufferConfig(this, new RequestConfigArgs
                                              {
                                                  Column = FBColumn
                                              }
                    );
            }
        }

        /// <summary>
        /// Clears through the shortcut like the clear button, and marks the click handled so it
        /// does not reach parent handlers.
        /// </summary>
        private void RemoveFileClicked(object sender, RoutedEventArgs e)
        {
            var shortcutArgs = new ShortcutEventArgs();
            shortcutArgs.SetValue("index", BufferNumber);
            Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(
                "framebuffer_clear", shortcutArgs);

            e.Handled = true;
        }

        /// <summary>
        /// Opens the presets popup for a title. When the popup is closed and the item has no
        /// content (HasClear false), the file browser opens instead; a non-title does not open the
        /// popup.
        /// </summary>
        private void OnClickPresetsPopupButton(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            if (_fbDataItem == null)
                return;

            // If we are not open and there is no title, bring up title selector.
            if (!PresetsPopup.IsOpen)
            {
                if (!_fbDataItem.HasClear)
                {
                    OnBrowseClicked(sender, e);
                    return;
                }

                if (!_fbDataItem.IsTitle)
                    return;
            }

            // The Closed handler is removed before it is added, so it stays attached exactly once
            // however often the popup opens.
            PresetsPopup.IsOpen = true;
            PresetsPopup.Closed -= OnPresetsPopupClosed;
            PresetsPopup.Closed += OnPresetsPopupClosed;
        }

        /// <summary>
        /// Reactivates the main window and focuses this control after the popup closes.
        /// </summary>
        private void OnPresetsPopupClosed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Activate();
            // return focus to this window...
            this.Focus();
        }

        /// <summary>
        /// Goes through RehearsePlay, so nothing happens while the input is already playing.
        /// </summary>
        private void OnRehearseClick(object sender, RoutedEventArgs e)
        {
            RehearsePlay();
        }

        /// <summary>
        /// Deletes every file directly inside WatchFolder\BUFFER n; subfolders are left alone. Each
        /// file gets up to three attempts with a 10 ms pause. Any other error, such as a null
        /// WatchFolder, is swallowed.
        /// </summary>
        public void CleanFolder()
        {
            try
            {
                var settingString = "BUFFER ";
                var bufferPath = Path.Combine(WatchFolder, settingString + BufferNumber.ToString());

                // Delete all files in the buffer.
                var di = new DirectoryInfo(bufferPath);
                if (di.Exists)
                {
                    foreach (var fi in di.GetFiles())
                    {
                        var fn = Path.Combine(bufferPath, fi.Name);

                        for (var i = 0; i < 3; i++)
                        {
                            try
                            {
                                File.Delete(fn);
                                break;
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(10);
                                continue;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // If this is an lnkxml return the next generation file until a valid supported file is found or empty string...
        public static string GetLnkXmlTargetFile(string lnkxml, bool showCgFiles)
        {
            // is it a valid dir
            if (string.IsNullOrEmpty(lnkxml) || !File.Exists(lnkxml))
                return string.Empty;

            // Follows the "filename" chain of an lnkxml down to the file it finally points at. A
            // file that names itself gives "". A cgxml target, or a livegfx target when animated
            // titles are on, is replaced by the lnkxml that points at it unless showCgFiles is
            // true. Loading is tried three times with a 10 ms pause.
            var tries = 0;
            string target = string.Empty;
            while (tries < 3)
            {
                try
                {
                    var doc = XElement.Load(lnkxml);
                    if (doc.Attribute("filename") != null)
                    {
                        target = doc.Attribute("filename").Value;
                        if (!string.IsNullOrEmpty(target))
                        {
                            // The self-reference test ignores case; for example, "A.lnkxml" naming
                            // "a.LNKXML" returns "".
                            if (target.ToLower() == lnkxml.ToLower())
                            {
                                return string.Empty;
                            }
                            var ext = Path.GetExtension(target);
                            if (ext.ToLower().Contains("lnkxml"))
                            {
                                // A nested lnkxml is resolved recursively. For example, A.lnkxml
                                // pointing at B.lnkxml, which points at C.cgxml, gives B.lnkxml
                                // when showCgFiles is false and C.cgxml when it is true.
                                target = GetLnkXmlTargetFile(target, showCgFiles);
                            }
                            else if (ext.ToLower().Contains("cgxml"))
                            {
                                if (!showCgFiles)
                                    target = lnkxml;
                            }
                            else if (_supportsAnimatedTitles)
                            {
                                if (ext.ToLower().Contains("livegfx") && !showCgFiles)
                                {
                                    target = lnkxml;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // A failed load, for example while the file is being written, is retried.
                    // After three failures target holds whatever was read last, "" when nothing
                    // was read.
                    System.Threading.Thread.Sleep(10);
                    ++tries;
                    continue;
                }
                break;
            }

            // A missing or empty filename attribute also ends here with "".
            return target;
        }

        /// <summary>
        /// Reports whether an lnkxml finally points at a title. Only files with an lnkxml extension
        /// are examined; a cgxml or livegfx target counts as a title, and nested lnkxml files are
        /// followed recursively.
        /// </summary>
        public static bool IsLnkXmlTitle(string lnkxml)
        {
            // is it a valid dir
            if (string.IsNullOrEmpty(lnkxml) || !File.Exists(lnkxml))
                return false;

            // Contains on the lowercased extension, so any case of ".lnkxml" passes.
            var ext = Path.GetExtension(lnkxml);
            if (string.IsNullOrEmpty(ext) || !ext.ToLower().Contains("lnkxml"))
                return false;

            var tries = 0;
            bool isTitle = false;
            while (tries < 3)
            {
                try
                {
                    var doc = XElement.Load(lnkxml);
                    if (doc.Attribute("filename") != null)
                    {
                        var target = doc.Attribute("filename").Value;
                        if (!string.IsNullOrEmpty(target))
                        {
                            // A file that names itself is not a title.
                            if (target.ToLower() == lnkxml.ToLower())
                            {
                                return false;
                            }
                            ext = Path.GetExtension(target);
                            if (ext.ToLower().Contains("lnkxml"))
                            {
                                isTitle = IsLnkXmlTitle(target);
                            }
                            else if (ext.ToLower().Contains("cgxml") || ext.ToLower().Contains("livegfx"))
                            {
                                // cgxml and livegfx targets are titles whether or not animated
                                // titles are on.
                                isTitle = true;
                            }
                            else if (_supportsAnimatedTitles)
                            {
                                if (ext.ToLower().Contains("livegfx"))
                                {
                                    isTitle = true;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // After three failed loads, the result stays false.
                    System.Threading.Thread.Sleep(10);
                    ++tries;
                    continue;
                }
                break;
            }

            return isTitle;
        }

        /// <summary>
        /// Decides whether a file plays as an animation. Links are resolved first; with animated
        /// titles on, a livegfx file is animated when an Animation.effect file exists for it;
        /// otherwise animbuf and shader files are animated.
        /// </summary>
        public static bool IsTargetAnimated(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return false;

            var buffer = filename;
            // The extension is taken from the lowercased name, so the tests below ignore case.
            var ext = Path.GetExtension(buffer.ToLower());

            // This is only true if it has an lnkxml destination...
            if (ext.Contains("lnkxml") || ext.Contains("cgxml2"))
            {
                // Resolved with showCgFiles true, so the real target's extension is tested; an
                // unresolvable link is not animated.
                buffer = GetLnkXmlTargetFile(filename, true);
                if (string.IsNullOrEmpty(buffer))
                    return false;
                ext = Path.GetExtension(buffer.ToLower());
            }

            if (string.IsNullOrEmpty(ext))
                return false;

            if (_supportsAnimatedTitles && ext.Contains("livegfx"))
            {
                // The effect file path is built by Path.ChangeExtension from the target and the
                // \Animation\Animation.effect suffix; the file must exist.
                var newFile = Path.ChangeExtension(buffer, @"\Animation\Animation.effect");
                if (!string.IsNullOrEmpty(newFile) && File.Exists(newFile))
                {
                    return true;
                }
            }
            else
            {
                // With animated titles off, a livegfx file lands here and is animated only if its
                // extension also contains animbuf or shader.
                if (ext.Contains("animbuf") || ext.Contains("shader"))
                    return true;
            }

            return false;
        }
    }
}
