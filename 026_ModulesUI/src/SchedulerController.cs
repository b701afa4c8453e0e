/*
 * Keeps an external scheduler process in step with this UI by exchanging "scheduler_configuration"
 * XML messages through a CommunicationsServer addressed to "UI|Scheduler:server". The static
 * constructor builds a hardware list from the switcher columns and sets default column widths.
 * InitializeComponents, gated by a feature setting, loads saved window settings from the session,
 * opens the channel, announces registration and pushes the full state. Incoming messages update
 * visibility, listening state or layout, or request a hardware resend or a save; column renames
 * are pushed as they happen, and on exit the UI unregisters and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using FrameWork.Communication3.CLR.Experimental;
using System.Xml.Linq;
using System.Diagnostics;
using System.Windows;
using Components.UI.Config;
using System.Windows.Interop;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;

namespace Modules.UI
{
    /// <summary>
    /// Every member is static and the constructor is private, so all state is shared process-wide
    /// and built once by the static constructor.
    /// </summary>
    public sealed class SchedulerController
    {
        /// <summary>
        /// Raised with a null sender after an incoming "IsListenEnabled" message sets IsListening.
        /// </summary>
        public static event EventHandler IsListeningChanged;

        /// <summary>
        /// Guards HardwareItems, which is read when the hardware batch is sent and edited when a
        /// column is renamed.
        /// </summary>
        private static object SyncObject = new object();
        private static bool _IsListening = false;
        /// <summary>
        /// Reflects the last visibility received in a message; Show and Hide only send a request
        /// and do not change it.
        /// </summary>
        public static bool IsVisible
        {
            get
            {
                return WindowVisibility == Visibility.Visible;
            }
        }
        public static bool IsListening
        {
            get
            {
                return _IsListening;
            }
        }
        #region Saving Related Settings
        /// <summary>
        /// Relative Star widths of the scheduler grid's four columns. They are defaulted in the
        /// static constructor and replaced by saved or received values.
        /// </summary>
        static GridLength ItemColumn;
        static GridLength ActionColumn;
        static GridLength TriggerColumn;
        static GridLength CommentColumn;
        /// <summary>
        /// Zero means "not set": Serialize skips zero sizes and positions, and SendBatchUpdate
        /// skips zero positions.
        /// </summary>
        static int WindowWidth = 0;
        static int WindowHeight = 0;
        static int WindowPositionX = 0;
        static int WindowPositionY = 0;
        /// <summary>
        /// LoadSettings has no branch for this, so it starts Collapsed each run until a
        /// WindowVisibility message arrives.
        /// </summary>
        static Visibility WindowVisibility = Visibility.Collapsed;
        #endregion
        #region Communication Related Variables
        /// <summary>
        /// Stays null unless the macros automation feature is enabled, and every sender returns
        /// early while it is null.
        /// </summary>
        static CommunicationsServer CommServer = null;
        #endregion
        #region Config Related
        /// <summary>
        /// One audio-capable switcher column, as described to the scheduler.
        /// </summary>
        private sealed class HardwareItem
        {
            public string Name { get; set; }
            public string Alias { get; set; }
            public int Index { get; set; }
            public bool IsAudio { get; set; }
            public bool IsVideo { get; set; }
            public bool IsOutput { get; set; }

            /// <summary>
            /// The defaults describe an audio-only, non-output item; the static constructor then
            /// sets the video and output flags.
            /// </summary>
            public HardwareItem()
            {
                Index = 0;
                Name = string.Empty;
                Alias = string.Empty;
                IsAudio = true;
                IsVideo = false;
                IsOutput = false;
            }
            /// <summary>
            /// <hardware_item name="N1" index="1" alias="HP Input 1" isaudio="true" isvideo="false" isoutput="false" />
            /// </summary>
            public string ToXml(SaveOptions option)
            {
                // Name, index and alias are written on every call, but each flag only when true,
                // so a missing flag reads as false. An audio-only item gives hardware_item with
                // name, index, alias and isaudio="true".
                XElement hwElement = new XElement("hardware_item",
                    new XAttribute("name", this.Name),
                    new XAttribute("index", this.Index),
                    new XAttribute("alias", this.Alias));
                if (IsAudio)
                {
                    hwElement.Add(new XAttribute("isaudio", this.IsAudio));
                }
                if (IsVideo)
                {
                    hwElement.Add(new XAttribute("isvideo", this.IsVideo));
                }
                if (IsOutput)
                {
                    hwElement.Add(new XAttribute("isoutput", this.IsOutput));
                }

                return hwElement.ToString(option);
            }
        }
        /// <summary>
        /// Filled once by the static constructor in column-list order; afterwards only aliases
        /// change.
        /// </summary>
        static List<HardwareItem> HardwareItems = new List<HardwareItem>();
        #endregion

        static SchedulerController()
        {
            #region Initialize Hardware Config
            Constants.ColumnType OutputType = Constants.ColumnType.DM_OUTPUT_SLOT;

            Components.UI.Switcher.ColumnListSource ColumnSource = new ColumnListSource();
            Components.UI.Switcher.ColumnList ColumnList = ColumnSource.ColumnList;
            // Only columns with a non-negative AudioNum are listed and watched for renames; the
            // others never reach the scheduler.
            foreach (Components.UI.Switcher.Column Item in (IEnumerable<Components.UI.Switcher.Column>)ColumnList)
            {
                if (Item.AudioNum >= 0)
                {
                    HardwareItem hwItem = new HardwareItem();
                    hwItem.Name = Item.Id;
                    hwItem.Alias = Item.CustomLongName;
                    hwItem.Index = Item.ColumnIndex;
                    // A column with a non-negative index is also video. It is an output if it is
                    // an output slot or a user DDR.
                    if (Item.ColumnIndex >= 0)
                    {
                        hwItem.IsVideo = true;
                        if (Item.Type == OutputType || Item.IsUserDdr)
                        {
                            hwItem.IsOutput = true;
                        }
                    }
                    HardwareItems.Add(hwItem);
                    Item.PropertyChanged += OnColumnItemPropertyChanged;
                }
            }
            #endregion
            // The default proportions 0.15, 0.2, 0.16 and 0.49 sum to 1.0. LoadSettings keeps the
            // Star unit and replaces only the value.
            ItemColumn = new GridLength(0.15, GridUnitType.Star);
            ActionColumn = new GridLength(0.2, GridUnitType.Star);
            TriggerColumn = new GridLength(0.16, GridUnitType.Star);
            CommentColumn = new GridLength(0.49, GridUnitType.Star);
        }

        // default ctor
        private SchedulerController()
        {
            // preventing creating instance for this singleton
        }

        /// <summary>
        /// Does anything only when the "/features/macros_automation" setting is "true"; otherwise
        /// CommServer stays null and every send is a no-op.
        /// </summary>
        public static void InitializeComponents()
        {
            if (FrameWork.Versions.CLR.Access.Setting("/features/macros_automation").Equals("true"))
            {
                #region Load Session Config
                // Settings are loaded before the channel exists, so SendBatchUpdate pushes the
                // restored sizes rather than the defaults.
                XElement element = SessionHandler.GetSessionHandler().GetXmlElement("scheduler_settings");
                LoadSettings(element);
                #endregion

                // The owner handle is read once the main window has loaded, so it goes out later
                // from OnMainWindowLoaded.
                System.Windows.Application.Current.MainWindow.Loaded += OnMainWindowLoaded;

                #region Register with Communications Server
                // Messages arriving on this channel are handled by OnCommunicationsRecieved.
                CommServer = new CommunicationsServer("UI|Scheduler:configuration");
                CommServer.CommunicationsReceived += OnCommunicationsRecieved;
                #endregion

                #region Register with Session Handler to Synchronize between Runs
                SessionHandler.GetSessionHandler().SaveForExit += new System.EventHandler(OnSaveForExit);
                #endregion
                #region Send Communication to Scheduler to announce UI's presence
                // The register message carries this channel's AppName; OnSaveForExit later sends
                // the same name to unregister.
                XElement sendElement = new XElement("scheduler_configuration",
                    new XAttribute("register", CommServer.AppName));
                CommServer.Send(sendElement.ToString(SaveOptions.None), "UI|Scheduler:server");
                #endregion
                // Must come after CommServer is created, because every send step returns early
                // while it is null.
                SendBatchUpdate();
            }
        }
        /// <summary>
        /// Sends the main window's native handle as the "owner" attribute. It detaches itself
        /// first, so it runs only once.
        /// </summary>
        private static void OnMainWindowLoaded(Object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Loaded -= OnMainWindowLoaded;
            IntPtr AppHandle = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle;
            // Fallback when the WPF window has no handle: the process is looked up by the app
            // domain's friendly name with its extension cut off, so "App.exe" searches for "App",
            // and the first match's main window handle is used.
            if (AppHandle == IntPtr.Zero)
            {
                string processName = AppDomain.CurrentDomain.FriendlyName;
                Process[] processes = Process.GetProcessesByName(processName.Substring(0, processName.LastIndexOf('.')));
                AppHandle = processes[0].MainWindowHandle;
            }
            XElement element = new XElement("scheduler_configuration",
                   new XAttribute("owner", AppHandle.ToString()));
            CommServer.Send(element.ToString(SaveOptions.None), "UI|Scheduler:server");
        }

        /// <summary>
        /// Only sends a request; IsVisible changes only when a WindowVisibility message is
        /// received.
        /// </summary>
        public static void Show()
        {
            SendPropertyChangeCommunication("WindowVisibility", Visibility.Visible.ToString());
        }

        public static void Hide()
        {
            SendPropertyChangeCommunication("WindowVisibility", Visibility.Collapsed.ToString());
        }

        /// <summary>
        /// Pushes the hardware list and then each layout and environment value as its own property
        /// message.
        /// </summary>
        private static void SendBatchUpdate()
        {
            if (CommServer == null) return;

            SendHardwareConfiguration();

            SendPropertyChangeCommunication("WindowVisibility", WindowVisibility.ToString());

            SendPropertyChangeCommunication("WindowHeight", WindowHeight.ToString());
            SendPropertyChangeCommunication("WindowWidth", WindowWidth.ToString());

            // Column widths go out as bare numbers formatted with the current culture, the same
            // way Serialize writes them.
            SendPropertyChangeCommunication("ItemColumn", ItemColumn.Value.ToString());
            SendPropertyChangeCommunication("ActionColumn", ActionColumn.Value.ToString());
            SendPropertyChangeCommunication("TriggerColumn", TriggerColumn.Value.ToString());
            SendPropertyChangeCommunication("CommentColumn", CommentColumn.Value.ToString());

            SendPropertyChangeCommunication("Framerate", SwitcherProperties.Framerate.ToString());
            SendPropertyChangeCommunication("Path", DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.InstantMacrosPath));

            // A zero position is treated as unset and is not sent.
            if (WindowPositionX != 0)
                SendPropertyChangeCommunication("WindowPositionX", WindowPositionX.ToString());

            if (WindowPositionY != 0)
                SendPropertyChangeCommunication("WindowPositionY", WindowPositionY.ToString());
        }

        /// <summary>
        /// Sends a scheduler_configuration element with batchtype="hardwareconfig" and one
        /// hardware_item child per HardwareItems entry.
        /// </summary>
        private static void SendHardwareConfiguration()
        {
            if (CommServer == null) return;

            XElement hardwareConfiguration = new XElement("scheduler_configuration",
                                                         new XAttribute("batchtype", "hardwareconfig"));
            string sendString;

            // The lock keeps a concurrent rename from changing an alias while the list is copied
            // into the message.
            lock (SyncObject)
            {
                // Each item is rendered to a string and parsed back so it can be added as a child
                // element.
                foreach (var item in HardwareItems)
                    hardwareConfiguration.Add(XElement.Parse(item.ToXml(SaveOptions.None)));
			}

			sendString = hardwareConfiguration.ToString(SaveOptions.None);
            CommServer.Send(sendString, "UI|Scheduler:server");
        }

        /// <summary>
        /// Unsubscribes first, so a later SaveForExit does not send a second unregister or save
        /// again.
        /// </summary>
        private static void OnSaveForExit(object sender, EventArgs e)
        {
            SessionHandler.GetSessionHandler().SaveForExit -= new System.EventHandler(OnSaveForExit);

            #region Communication Unregister Announcement to Scheduler
            XElement sendElement = new XElement("scheduler_configuration",
                                        new XAttribute("unregister", CommServer.AppName));
            // The unregister goes out as a standalone Xml message to the scheduler's address and
            // is disposed straight after.
            using (FrameWork.Communication3.CLR.Xml sendMessage = new FrameWork.Communication3.CLR.Xml(sendElement.ToString(SaveOptions.None)))
            {
                sendMessage.Send("UI|Scheduler:server");
            }
            #endregion

            #region Save Settings for next Run
            // Writes the current settings, including any received from the scheduler, into the
            // session for the next run.
            Serialize();
            #endregion
        }

        /// <summary>
        /// Applies each recognized size, position or column attribute that is present and leaves
        /// the others unchanged. It reads both the saved session element and incoming messages that
        /// match no other case.
        /// </summary>
        private static void LoadSettings(XElement element)
        {
            if (element == null || !element.HasAttributes)
                return;

            #region for WindowWidth
            if (element.HasAttribute("WindowWidth"))
            {
                int WindowWidthTemp = int.MinValue;
                // TryParse yields 0 on failure, so the condition fails and an unparsable value is
                // ignored; a stored int.MinValue is ignored too.
                if (int.TryParse(element.Attribute("WindowWidth").Value, out WindowWidthTemp) && WindowWidthTemp != int.MinValue)
                    WindowWidth = WindowWidthTemp;
            }
            #endregion
            #region for WindowHeight
            if (element.HasAttribute("WindowHeight"))
            {
                int WindowHeightTemp = int.MinValue;
                if (int.TryParse(element.Attribute("WindowHeight").Value, out WindowHeightTemp) && WindowHeightTemp != int.MinValue)
                    WindowHeight = WindowHeightTemp;
            }
            #endregion
            #region for WindowPositionX
            if (element.HasAttribute("WindowPositionX"))
            {
                int WindowPositionXTemp = int.MinValue;
                if (int.TryParse(element.Attribute("WindowPositionX").Value, out WindowPositionXTemp) && WindowPositionXTemp != int.MinValue)
                    WindowPositionX = WindowPositionXTemp;
            }
            #endregion
            #region for WindowPositionY
            if (element.HasAttribute("WindowPositionY"))
            {
                int WindowPositionYTemp = int.MinValue;
                if (int.TryParse(element.Attribute("WindowPositionY").Value, out WindowPositionYTemp) && WindowPositionYTemp != int.MinValue)
                    WindowPositionY = WindowPositionYTemp;
            }
            #endregion

            #region for ItemColumn
            if (element.HasAttribute("ItemColumn"))
            {
                // -1.0 is the "no value" marker, so a saved width of exactly -1 is skipped; a
                // parsed 0.3 becomes a 0.3 Star width.
                double ItemColumnTemp = -1.0;
                if (double.TryParse(element.Attribute("ItemColumn").Value, out ItemColumnTemp) && ItemColumnTemp != -1.0)
                    ItemColumn = new GridLength(ItemColumnTemp, ItemColumn.GridUnitType);
            }
            #endregion
            #region for ActionColumn
            if (element.HasAttribute("ActionColumn"))
            {
                double ActionColumnTemp = -1.0;
                if (double.TryParse(element.Attribute("ActionColumn").Value, out ActionColumnTemp) && ActionColumnTemp != -1.0)
                    ActionColumn = new GridLength(ActionColumnTemp, ActionColumn.GridUnitType);
            }
            #endregion
            #region for TriggerColumn
            if (element.HasAttribute("TriggerColumn"))
            {
                double TriggerColumnTemp = -1.0;
                if (double.TryParse(element.Attribute("TriggerColumn").Value, out TriggerColumnTemp) && TriggerColumnTemp != -1.0)
                    TriggerColumn = new GridLength(TriggerColumnTemp, TriggerColumn.GridUnitType);
            }
            #endregion
            #region for CommentColumn
            if (element.HasAttribute("CommentColumn"))
            {
                double CommentColumnTemp = -1.0;
                if (double.TryParse(element.Attribute("CommentColumn").Value, out CommentColumnTemp) && CommentColumnTemp != -1.0)
                    CommentColumn = new GridLength(CommentColumnTemp, CommentColumn.GridUnitType);
            }
            #endregion
        }

        /// <summary>
        /// Builds the "scheduler_settings" element that InitializeComponents reads back at the next
        /// start.
        /// </summary>
        private static void Serialize()
        {
            XElement serializeElement = new XElement("scheduler_settings");
            SessionHandler handler = SessionHandler.GetSessionHandler();

            #region for WindowWidth
            // Zero sizes and positions are omitted, so LoadSettings leaves the matching fields at
            // their zero defaults.
            if (WindowWidth != 0)
                serializeElement.Add(new XAttribute("WindowWidth", WindowWidth.ToString()));
            #endregion
            #region for WindowHeight
            if (WindowHeight != 0)
                serializeElement.Add(new XAttribute("WindowHeight", WindowHeight.ToString()));
            #endregion
            #region for WindowPositionX
            if (WindowPositionX != 0)
                serializeElement.Add(new XAttribute("WindowPositionX", WindowPositionX.ToString()));
            #endregion
            #region for WindowPositionY
            if (WindowPositionY != 0)
                serializeElement.Add(new XAttribute("WindowPositionY", WindowPositionY.ToString()));
            #endregion
            #region for ItemColumn
            // Column widths are written unconditionally, so after one save all four are restored
            // on the next run.
            serializeElement.Add(new XAttribute("ItemColumn", ItemColumn.Value.ToString()));
            #endregion
            #region for ActionColumn
            serializeElement.Add(new XAttribute("ActionColumn", ActionColumn.Value.ToString()));
            #endregion
            #region for TriggerColumn
            serializeElement.Add(new XAttribute("TriggerColumn", TriggerColumn.Value.ToString()));
            #endregion
            #region for CommentColumn
            serializeElement.Add(new XAttribute("CommentColumn", CommentColumn.Value.ToString()));
            #endregion

            // Save in the session handler
            handler.SetXmlElement(serializeElement, false);
        }

        #region Communications Related Events
        /// <summary>
        /// Wraps one property as an attribute: WindowHeight with "600" becomes
        /// scheduler_configuration with WindowHeight="600".
        /// </summary>
        private static void SendPropertyChangeCommunication(string propertyName, string value)
        {
            // Need to test for the CommServer, because this message round-trip may happen even before initialization is complete.
            if (CommServer == null) return;
            XElement element = new XElement("scheduler_configuration",
                                    new XAttribute(propertyName, value));
            CommServer.Send(element.ToString(SaveOptions.None), "UI|Scheduler:server");
        }

        /// <summary>
        /// Pushes a column's new display name and keeps the cached alias in step, so later hardware
        /// batches carry the new name.
        /// </summary>
        private static void OnColumnItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (CommServer == null || e.PropertyName != "CustomLongName") return;
            // This is an exact type check, so a sender of a type derived from Column is ignored.
            if (sender.GetType() == typeof(Column))
            {
                XElement hardwareName = new XElement("scheduler_configuration",
                                            new XAttribute("valuechange", "hardwarename"));
                lock (SyncObject)
                {
                    Column column = (Column)sender;
                    int index = column.ColumnIndex;
                    // Items are matched by column Id. The message carries the column's current
                    // ColumnIndex and name even when no stored item matches.
                    HardwareItem storedItem = HardwareItems.Find(h => h.Name == column.Id);
                    if (storedItem != null)
                        storedItem.Alias = column.CustomLongName;
                    hardwareName.Add(new XElement("hardware", new XAttribute("index", index.ToString()), new XAttribute("name", column.CustomLongName)));
                }
                CommServer.Send(hardwareName.ToString(SaveOptions.None), "UI|Scheduler:server");
            }
        }

        /// <summary>
        /// Only a scheduler_configuration root is handled. Only the first matching case acts, in
        /// the order WindowVisibility, IsListenEnabled, msg, then layout settings.
        /// </summary>
        private static void OnCommunicationsRecieved(Object sender, CommunicationsMessageEventArgs e)
        {
            XElement commElement = XElement.Parse(e.Message);
            if (commElement.Name == "scheduler_configuration")
            {
                if (commElement.HasAttribute("WindowVisibility"))
                {
                    WindowVisibility = (Visibility)Enum.Parse(typeof(Visibility), commElement.Attribute("WindowVisibility").Value);
                }
                else if (commElement.HasAttribute("IsListenEnabled"))
                {
                    _IsListening = bool.Parse(commElement.Attribute("IsListenEnabled").Value);
                    if (IsListeningChanged != null)
                        IsListeningChanged(null, EventArgs.Empty);
                }
                else if (commElement.HasAttribute("msg"))
                {
                    string msgValue = commElement.Attribute("msg").Value;
                    // Any other msg value is ignored.
                    if (msgValue == "gethardware")
                    {
                        SendHardwareConfiguration();
                    }
                    else if (msgValue == "serialize")
                    {
                        Serialize();
                    }
                }
                else
                {
                    // Any other message is read as layout settings, so received widths, sizes or
                    // positions are what Serialize later saves.
                    LoadSettings(commElement);
                }
            }
        }
        #endregion
    }
}
