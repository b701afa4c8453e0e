/*
 * A user control that builds one frame buffer item per frame-buffer column and keeps their
 * selection, playback and on-air state in step with the rest of the switcher. The constructor puts
 * the first Versioning.NumOfFrmBfrsSupportAnim columns into the animated grid and the rest, up to
 * TotalFrmBfrs, into the static grid. It numbers the buffers from 1 and restores the selected
 * buffer from the session. Shortcut triggers go to the buffer named by an "index" value or to the
 * selected one. Filewatcher XML from the communication server is queued by AddFc3Message and
 * parsed on a background thread, which reports each file as loading or loaded to the matching
 * item.
 */
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Switcher.Entities;
using Components.UI.VideoControls;
using Components.UI.WindowedControls;
using Framework.UI;
using Framework.UI.Video;
using FrameWork.Communication3.CLR;

using System;
using System.Xml.Linq;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using System.IO;
using System.Threading;
using System.Threading.Tasks;


using Components.UI.Switcher.Interfaces;
using Components.UI.Shortcuts;
using System.Xml;
using System.Windows.Threading;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for FrameBufferBin.xaml
    /// </summary>
    public partial class FrameBufferBin : UserControl
    {
        /// <summary>
        /// Static, so every instance shares one settings object; each constructor run outside the
        /// designer replaces it with a new one.
        /// </summary>
        private static Framework.UI.Video.Switcher.PlaybackSettings.PlaybackSettings m_PlaybackSettings;    // This retrieves Playback Settings data

        public static Framework.UI.Video.Switcher.PlaybackSettings.PlaybackSettings PlaybackSettings
        {
            get
            {
                return m_PlaybackSettings;
            }
        }

        /// <summary>
        /// Keyed by column index and filled in buffer-number order. Other methods find an item by
        /// position with Keys.ElementAt: buffer number n is the (n-1)th key, and filewatcher input
        /// i is the ith key.
        /// </summary>
        private Dictionary<int, FrameBufferItem> m_fbItems = new Dictionary<int, FrameBufferItem>();
        private FramebufferBinServer m_server;
        /// <summary>
        /// Hand-off queue. The server callback adds raw XML strings here from its own context, and
        /// the background message thread takes them one at a time.
        /// </summary>
        private BlockingCollection<string> _fcMessages = new BlockingCollection<string>();

        /// <summary>
        /// One-based buffer number, checked against each item's BufferNumber and stored in the
        /// session as "selected_buffer".
        /// </summary>
        private int m_selectedBuffer = 1;
        public FrameBufferBin()
        {
            // The message thread reads this flag only between messages, so it stops at the next
            // Take that returns.
            Application.Current.Exit += new ExitEventHandler((a, b) => { exit = true; } );
            // Started before the design-mode check, so the message thread also runs inside the
            // designer.
            new Thread(Thread) { IsBackground = true, Name = "FrameBufferBin FC3 message handler" }.Start();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                m_PlaybackSettings = new Framework.UI.Video.Switcher.PlaybackSettings.PlaybackSettings();
            }
            InitializeComponent();
            
            // In the designer, work stops here because m_PlaybackSettings was never created and
            // everything below depends on it.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            HookShortcutTriggers();

            if (Switcher.process_Incoming_Source_Changes != null)
            {
                // subscribe to source changed event to update the FB when it is on main/preview
                Switcher.process_Incoming_Source_Changes.InputChanged += process_Incoming_Source_Changes_InputChanged; 
            }

            if (Animated_UniformGrid.Children.Count > 0)
            {
                Animated_UniformGrid.Children.Clear();
            }            
            if (Static_UniformGrid.Children.Count > 0)
            {
                Static_UniformGrid.Children.Clear();
            }

            // Every item gets the same watch folder, and its buffer number tells them apart.
            string filespath = Config.DirectoryProperties.GetDirectory(Config.DirectoryProperties.ShortcutType.Files);
            int iNumOfFrmBfrsSupportAnim = Versioning.NumOfFrmBfrsSupportAnim;

            if (iNumOfFrmBfrsSupportAnim == 0)
            {
                AnimatedHeader.Visibility = Visibility.Collapsed;
                Animated_UniformGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                AnimatedHeader.Visibility = Visibility.Visible;
                Animated_UniformGrid.Visibility = Visibility.Visible;
            }

            // Animated buffers come first: column i becomes buffer number i + 1, so with two
            // animated buffers they are numbered 1 and 2.
            for (int i = 0; i < iNumOfFrmBfrsSupportAnim; ++i)
            {
                Column fbColumn = ColumnList.GetColumnList(Interfaces.Constants.ColumnType.FrameBuffer)[i];
                // Pads PhysicalInputs so that ColumnIndex is a valid index. For example, with
                // Count 3 and ColumnIndex 5 the loop adds three defaults, giving Count 6 and
                // indices 0 to 5.
                while (m_PlaybackSettings.PhysicalInputs.Count - 1 < fbColumn.ColumnIndex)
                {
                    m_PlaybackSettings.AddDefaultItemToList("PhysicalInputs");
                }

                FrameBufferItem fbItem = new FrameBufferItem(m_PlaybackSettings.PhysicalInputs[fbColumn.ColumnIndex], i + 1);
                fbItem.RequestBufferConfig += OnRequestBufferConfig;
                fbItem.FBColumn = fbColumn;
                fbItem.SupportsAnimation = true;
                fbItem.Margin = new Thickness(0, -1, -1, 0);
                fbItem.WatchFolder = filespath;

                if (fbItem.FBColumn != null)
                {
                    int columnIndex = fbItem.FBColumn.ColumnIndex;
                    fbItem.BufferNumber = i + 1;
                    fbItem.AttachToShortcuts();

                    // Dictionary.Add throws if two frame-buffer columns share a ColumnIndex, and
                    // the constructor would stop there.
                    m_fbItems.Add(columnIndex, fbItem);
                    Animated_UniformGrid.Children.Add(fbItem);

                    // ensure the folder layout is as we expect
                    try
                    {
                        if (!Directory.Exists(Path.Combine(fbItem.WatchFolder, "BUFFER " + fbItem.BufferNumber.ToString())))
                        {
                            Directory.CreateDirectory(fbItem.WatchFolder);
                        }
                    }
                    catch
                    {
                    }

                    // Built by plain concatenation, so the session directory string is used
                    // exactly as returned, followed by "presets\" and the item's shortcut prefix.
                    string presets = SessionHandler.GetSessionHandler().GetDirectory() + "presets\\" + fbItem.ShortcutsPrefix;
                    if (!Directory.Exists(presets))
                    {
                        try
                        {
                            Directory.CreateDirectory(presets);
                        }
                        catch
                        {
                            // unable to write preset data, non-fatal
                        }
                    }
                }
            }

            // Visibility here depends on NumOfFrmBfrs, not on how many times the loop below runs.
            if (Versioning.NumOfFrmBfrs == 0)
            {
                StaticHeader.Visibility = Visibility.Collapsed;
                Static_UniformGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                StaticHeader.Visibility = Visibility.Visible;
                Static_UniformGrid.Visibility = Visibility.Visible;
            }

            // Static buffers continue the numbering. With 2 animated and 6 total, i runs from 2 to
            // 5 and gives buffer numbers 3 to 6.
            for (int i = iNumOfFrmBfrsSupportAnim; i < Versioning.TotalFrmBfrs; ++i)
            {
                Column fbColumn = ColumnList.GetColumnList(Interfaces.Constants.ColumnType.FrameBuffer)[i];

                while (m_PlaybackSettings.PhysicalInputs.Count - 1 < fbColumn.ColumnIndex)
                {
                    m_PlaybackSettings.AddDefaultItemToList("PhysicalInputs");
                }

                FrameBufferItem fbItem = new FrameBufferItem(m_PlaybackSettings.PhysicalInputs[fbColumn.ColumnIndex], i + 1);
                fbItem.RequestBufferConfig += OnRequestBufferConfig;
                fbItem.FBColumn = fbColumn;
                fbItem.SupportsAnimation = false;
                fbItem.Margin = new Thickness(0, -1, -1, 0);
                fbItem.WatchFolder = filespath;

                if (fbItem.FBColumn != null)
                {
                    int columnIndex = fbItem.FBColumn.ColumnIndex;
                    fbItem.BufferNumber = i + 1;
                    fbItem.AttachToShortcuts();

                    m_fbItems.Add(columnIndex, fbItem);
                    Static_UniformGrid.Children.Add(fbItem);

                    // ensure the folder layout is as we expect
                    try
                    {
                        if (!Directory.Exists(Path.Combine(fbItem.WatchFolder, "BUFFER " + fbItem.BufferNumber.ToString())))
                        {
                            Directory.CreateDirectory(fbItem.WatchFolder);
                        }
                    }
                    catch
                    {
                    }

                    string presets = SessionHandler.GetSessionHandler().GetDirectory() + "presets\\" + fbItem.ShortcutsPrefix;
                    if (!Directory.Exists(presets))
                    {
                        try
                        {
                            Directory.CreateDirectory(presets);
                        }
                        catch
                        {
                            // unable to write preset data, non-fatal
                        }
                    }
                }
            }

            // A missing or non-numeric attribute falls back to buffer 1 and writes that back to
            // the session.
            if (!int.TryParse(SessionHandler.GetSessionHandler().GetAttribute("selected_buffer", "framebuffers"), out m_selectedBuffer))
            {
                m_selectedBuffer = 1;
                SessionHandler.GetSessionHandler().SetAttribute("selected_buffer", m_selectedBuffer.ToString(), "framebuffers");
            }
            // A stored number that is out of range also becomes 1 but is not written back. For
            // example, a stored 7 with only 4 buffers is shown as 1 while the session still holds
            // 7.
            if (m_selectedBuffer < 1 || m_selectedBuffer > m_fbItems.Count)
            {
                m_selectedBuffer = 1;
            }
            // Publishes the restored selection so the shortcut state matches the IsSelected flags
            // set below.
            Shortcuts.Shortcuts.GetShortcuts().SetState("framebuffer_select", m_selectedBuffer);
            foreach (var pair in m_fbItems)
            {
                // Compares each item's buffer number with the selected buffer number.
                pair.Value.IsSelected = (pair.Value.BufferNumber == m_selectedBuffer);
            }

            // Created last, so filewatcher messages start arriving only after m_fbItems is filled.
            m_server = new FramebufferBinServer(this, "UI|filewatcher:response");
        }

        

        /// <summary>
        /// Polls on a worker task every 20 ms, for at most 1500 checks (about 30 seconds), until
        /// the shortcut system reports it is initialized. It then attaches the handlers on the UI
        /// thread through the Dispatcher. If initialization never happens in that time, no
        /// framebuffer shortcuts are attached.
        /// </summary>
        private void HookShortcutTriggers()
        {
            Task.Run(() =>
            {
                Shortcuts.Shortcuts ShortcutsHandler = Shortcuts.Shortcuts.GetShortcuts();
                int i;
                for (i = 0; i < 30000; i += 20)
                {
                    if (Shortcuts.Shortcuts.GetShortcuts().IsInitialized == true)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // Switcher
                            ShortcutsHandler.AttachToShortcut("framebuffer_add", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_clear", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_speed", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_preset_assign", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_preset_select", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_play", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_stop", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_rehearse", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_select", OnFBShortcutTrigger);

                            // define actions for Remap to dispatch
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_set_line_property", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_set_image_property", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_begin_edit", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_end_edit", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_save_png", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_store_data_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_clear_data_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_rename_data_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_select_data_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_set_layer_enabled", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_set_all_layers_enabled", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_store_anim_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_clear_anim_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_rename_anim_preset", OnFBShortcutTrigger);
                            ShortcutsHandler.AttachToShortcut("framebuffer_title_select_anim_preset", OnFBShortcutTrigger);
                        }));
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(20);
                    }
                }
            });
        }

        /// <summary>
        /// Finds the target item first: an explicit one-based "index" value, otherwise the selected
        /// buffer. An out-of-range target ends the call before any action runs, and
        /// framebuffer_select itself needs a valid target first.
        /// </summary>
        private void OnFBShortcutTrigger(object sender, ShortcutEventArgs e)
        {
            int index = e.HasValue("index") ? (int)e.GetValue("index") : -1;
            if (index == -1)
            {
                // Clamps the stored selection into range. With 4 items and a stored 7 it becomes
                // 4; with no items it becomes 1 and is then rejected by the range check.
                m_selectedBuffer = Math.Max(1, Math.Min(m_fbItems.Count, m_selectedBuffer));
                index = m_selectedBuffer;
            }

            if (index < 1 || index > m_fbItems.Count)
            {
                return;
            }

            // Turns the one-based buffer number into the key in the same position.
            int key = m_fbItems.Keys.ElementAt(index - 1);
            FrameBufferItem item = m_fbItems[key];
            if (item == null || m_fbItems.ContainsKey(key) == false) { return; }

            switch (e.ShortcutName)
            {
                case "framebuffer_select":
                    // Acts only on an int value that differs from the current selection. It then
                    // updates the shortcut state, the IsSelected flags and the session attribute,
                    // in that order.
                    if (e.Value != null && e.Value.GetType() == typeof(int))
                    {
                        index = (int)e.Value;
                        if (index != m_selectedBuffer)
                        {
                            if (index < 1 || index > m_fbItems.Count)
                            {
                                NotificationSystem.Instance.AddMessage("framebuffer_select: invalid index value.");
                                return;
                            }

                            Shortcuts.Shortcuts ShortcutsHandler = Shortcuts.Shortcuts.GetShortcuts();

                            m_selectedBuffer = index;
                            ShortcutsHandler.SetState("framebuffer_select", m_selectedBuffer);

                            foreach (var pair in m_fbItems)
                            {
                                pair.Value.IsSelected = (pair.Value.BufferNumber == m_selectedBuffer);
                            }
                            SessionHandler.GetSessionHandler().SetAttribute("selected_buffer", m_selectedBuffer.ToString(), "framebuffers");
                        }
                    }
                    break;
                // simple mode only
                case "framebuffer_add":
                    // With no "filename" value, AddFile gets an empty string.
                    string filename = e.HasValue("filename") ? (string)e.GetValue("filename") : string.Empty;
                    item.AddFile(filename);
                    break;
                case "framebuffer_clear":
                    item.ClearSelectedPreset();
                    break;
                case "framebuffer_speed":
                    // A numeric "speed" value takes priority. Otherwise "speed_name"
                    // (case-insensitive, full word or first letter) maps to 0.5, 1.0, 2.0 or 0.0,
                    // and any other name leaves the speed unchanged.
                    double d = e.HasValue("speed") ? (double)e.GetValue("speed") : double.NaN;
                    if (double.IsNaN(d))
                    {
                        string speed = (e.HasValue("speed_name") ? (string)e.GetValue("speed_name") : string.Empty).ToLower();
                        if (speed == "slow" || speed == "s")
                        {
                            d = 0.5;
                        }
                        else if (speed == "medium" || speed == "m")
                        {
                            d = 1.0;
                        }
                        else if (speed == "fast" || speed == "f")
                        {
                            d = 2.0;
                        }
                        else if (speed == "pause" || speed == "p")
                        {
                            d = 0.0;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Narrowed to float for UISpeed, so any double value, including negatives,
                    // passes through unchecked.
                    item.PhysicalInput.UISpeed = (float)d;
                    break;

                case "framebuffer_preset_assign":
                    string filename2 = e.HasValue("filename") ? (string)e.GetValue("filename") : string.Empty;
                    bool select = e.HasValue("select") ? (bool)e.GetValue("select") : false;
                    // The preset index passed is -1, and "select" defaults to false when it is
                    // missing.
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        m_fbItems[key].PresetAssign(-1, filename2, select);
                    });
                    break;
                case "framebuffer_play":
                    item.StartPlay();
                    break;
                case "framebuffer_stop":
                    item.StopPlay();
                    break;
                case "framebuffer_rehearse":
                    item.RehearsePlay();
                    break;
                default:
                    // Sends the remaining framebuffer_ names on to the selected buffer's own
                    // shortcut, even when an "index" value was given. The name becomes "bfr", then
                    // m_selectedBuffer, then the helper's remainder. For example, buffer 2 and a
                    // remainder of "_title_begin_edit" give "bfr2_title_begin_edit".
                    if (e.ShortcutName.StartsWith("framebuffer_"))
                    {
                        string afterBuffer = UI.Controls.ControlsHelper.RemoveStrFromBeginning(e.ShortcutName, "framebuffer");
                        string NewShortcutName = string.Format("bfr{0}{1}", m_selectedBuffer, afterBuffer);
                        ShortcutEventArgs sea = e.Clone();
                        sea.ShortcutName = NewShortcutName;
                        sea.CreatedByDelegate = true;
                        // The clone is marked as created by delegation and the original as
                        // delegated, which lets the shortcut system tell the re-sent trigger from
                        // the source one.
                        e.Delegated = true;
                        Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(NewShortcutName, sea, ShortcutProcessing.Discard, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Recursive copy that creates destFolder if needed and overwrites existing files. Errors
        /// on single files are swallowed, but errors from listing sourceFolder or creating folders
        /// reach the caller.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);
            string[] files = Directory.GetFiles(sourceFolder);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                try
                {
                    File.Copy(file, dest, true);
                }
                catch
                {
                }
            }
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                string dest = Path.Combine(destFolder, name);
                CopyFolder(folder, dest);
            }
        }

        // FC3->UI callbacks
        // ===============================================================
        public void UpdateInput(int index, string filename)
        {
            // Index is zero-based here, unlike the one-based buffer numbers used by shortcuts.
            // Out-of-range values are ignored. This runs on the message thread.
            if (index < 0 || index > m_fbItems.Count - 1) { return; }

            if (index < m_fbItems.Keys.Count())
            {
                int key = m_fbItems.Keys.ElementAt(index);
                if (m_fbItems.ContainsKey(key) && m_fbItems[key] != null)
                {
                    m_fbItems[key].FileLoading(filename);
                }
            }
        }

        /// <summary>
        /// Same zero-based position lookup as UpdateInput, but it reports the file as finished
        /// loading.
        /// </summary>
        public void InputLoaded(int index, string filename)
        {
            if (index < 0 || index > m_fbItems.Count - 1) { return; }

            if (index < m_fbItems.Keys.Count())
            {
                int key = m_fbItems.Keys.ElementAt(index);
                if (m_fbItems.ContainsKey(key) && m_fbItems[key] != null)
                {
                    m_fbItems[key].FileLoaded(filename);
                }
            }
        }

        // to update the FrameBuffer when the source is put on preview/main
        private void process_Incoming_Source_Changes_InputChanged(object sender, InputChangedArgs e)
        {
            // ActiveColumnSources is indexed by column index, the same values used as keys in
            // m_fbItems. Checks run in order: empty list or zero clears both flags, then main wins
            // over preview. An item is also marked as on preview when it matches the first entry
            // of the Preview state.
            if (e == null) { return; }

            foreach (int i in m_fbItems.Keys)
            {
                // put this here because some programs that come up before everything is initialized (vclb) don't get it but others do so they were red-lining
                if (e.ActiveColumnSources.Count == 0 || (int)e.ActiveColumnSources[i] == 0)
                {
                    m_fbItems[i].IsOnProgram = false;
                    m_fbItems[i].IsOnPreview = false;
                }
                else if ((e.ActiveColumnSources[i] & SourceActive.ActiveOnMain) == SourceActive.ActiveOnMain)
                {
                    m_fbItems[i].IsOnProgram = true;
                    m_fbItems[i].IsOnPreview = false;
                }
                else if ((e.ActiveColumnSources[i] & SourceActive.ActiveOnPreview) == SourceActive.ActiveOnPreview)
                {
                    m_fbItems[i].IsOnProgram = false;
                    m_fbItems[i].IsOnPreview = true;
                }
                else if (e.AllStates[eAllSwitcherSources.Preview].First == i)    // preview only goes to the first one
                {
                    m_fbItems[i].IsOnProgram = false;
                    m_fbItems[i].IsOnPreview = true;
                }
                else
                {
                    m_fbItems[i].IsOnProgram = false;
                    m_fbItems[i].IsOnPreview = false;
                }
            }
        }

        /// <summary>
        /// Passes each item's config request on to the bin's own subscribers, keeping the item as
        /// sender so handlers can read its column from the args.
        /// </summary>
        private void OnRequestBufferConfig(object sender, RequestConfigArgs args)
        {
            if (RequestBufferConfig != null)
            {
                RequestBufferConfig(sender, args);
            }
        }

        public event EventHandler<RequestConfigArgs> RequestBufferConfig;

        /// <summary>
        /// Producer side of the queue. Null messages are dropped. An Add after CompleteAdding
        /// throws InvalidOperationException, which the empty catch swallows, so later messages are
        /// lost.
        /// </summary>
        public void AddFc3Message(string messageString)
        {
            if (messageString == null) { return; }
            try
            {
                _fcMessages.Add(messageString);
            }
            catch (OperationCanceledException)
            {
                _fcMessages.CompleteAdding();
            }
            catch
            {
                // not today 
            }
        }

        bool exit = false;

        /// <summary>
        /// Consumer loop. Take blocks until a message arrives. Only messages whose root element is
        /// "filewatcher" and that carry "input" and "filename" are used; anything else, including
        /// bad XML, is skipped.
        /// </summary>
        private void Thread(object state)
        {
            while (!exit)
            {
                try
                {
                    // Example: <filewatcher input="0" filename="a.mov" status="Loading"/> calls
                    // UpdateInput(0, "a.mov"). With no status, or any status not containing
                    // "loading", it calls InputLoaded instead.
                    XElement element = XElement.Parse(_fcMessages.Take());
                    if (element == null || element.Name != "filewatcher") { continue; }

                    if (element.Attribute("input") != null && element.Attribute("filename") != null)
                    {
                        int inputIdx = -1;
                        string filename = element.Attribute("filename").Value;
                        bool loading = false;
                        if (element.Attribute("status") != null && !String.IsNullOrEmpty(element.Attribute("status").Value))
                        {
                            loading = element.Attribute("status").Value.ToLower().Contains("loading");
                        }

                        // A non-numeric input attribute drops the message.
                        if (int.TryParse(element.Attribute("input").Value, out inputIdx))
                        {
                            if (loading)
                            {
                                UpdateInput(inputIdx, filename);
                            }
                            else
                            {
                                InputLoaded(inputIdx, filename);
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    _fcMessages.CompleteAdding();
                    break;
                }
                catch
                {
                    // not today
                }
            }
        }
    }

    /// <summary>
    /// Bridges the communication layer to the bin. It registers a server under the given comm point
    /// name with itself as the handler, and passes each message's data string to the bin's queue
    /// without parsing it.
    /// </summary>
    public class FramebufferBinServer : CommunicationsServerInterface
    {
        private FrameBufferBin m_fbBin;
        private FrameWork.Communication3.CLR.Server m_server;

        public FramebufferBinServer(FrameBufferBin fbBin, string frameCommPoint)
        {
            m_fbBin = fbBin;
            m_server = new FrameWork.Communication3.CLR.Server(frameCommPoint, this);
        }

        public override void ProcessXml(FrameWork.Communication3.CLR.Xml p_msg)
        {
            // A server built with a null bin accepts messages but discards them.
            if (m_fbBin == null) { return; }

            m_fbBin.AddFc3Message(p_msg.GetDataString());
        }
    }
    
    /// <summary>
    /// Carries the column of the item asking for configuration; FrameBufferBin forwards it
    /// unchanged.
    /// </summary>
    public class RequestConfigArgs : EventArgs
    {
        private Column _Col;
        public Column Column { get { return  _Col; } set { _Col = value; } }
    }

    /// <summary>
    /// A plain holder pairing a title host with a bin data item and its simple presets; it does
    /// nothing itself.
    /// </summary>
    public class FrameBufferTitle
    {
        public Components.UI.CG.ITitleHost Host { get; set; }
        public Components.UI.VideoControls.FBBinDataItem BinItem { get; set; }
        public ObservableCollection<Components.UI.VideoControls.FBBinDataItem> SimplePresets { get; set; }
    }
}
