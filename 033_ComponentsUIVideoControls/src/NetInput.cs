/*
 * Keeps, for one video input, the drop-down list of network sources and turns the user's pick into
 * XML connect or disconnect messages sent to a command server, while a response server receives
 * status and machine-list messages back. UpdateLiveCollection builds a background list from the
 * shared NetServer's machine and IP camera lists plus fixed entries, then copies it into the
 * observable list the UI binds to. Rebuilds requested while the drop-down is open wait until it
 * closes. The Selection setter sends connects and disconnects and opens the add-camera dialogs.
 * The chosen source name is stored in the session on exit and restored at construction, or when
 * the first machine list arrives.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Framework.UI;
using FrameWork.Communication3.CLR;
using Components.UI.Config;
using Framework.UI.Localization;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Passed as the handler of its own response Server, so incoming messages arrive through the
    /// ProcessXml override; PropertyChanged is raised for all inputs at once by NetServer through
    /// NotifyPropertyChanged.
    /// </summary>
    public class NetInput : CommunicationsServerInterface, INotifyPropertyChanged
    {
        private int m_my_ID;
        private int m_input_number;
        private NetServer m_netServer;
        public Server m_server;
        private string m_response_server_name;
        private string m_command_server_name;
        private string m_previous_machine;
        private string m_current_machine;
        /// <summary>
        /// What bindings see; it is filled only by AddToLive, so right after UpdateLiveCollection
        /// it holds the same item objects in the same order as m_list.
        /// </summary>
        private ObservableCollection<DisplayNetItem> m_live_list;
        /// <summary>
        /// Background list built first on each rebuild; lookups by index in one list are valid in
        /// the other as long as no rebuild happens in between.
        /// </summary>
        private List<DisplayNetItem> m_list;
        /// <summary>
        /// Fixed entries are created once in the constructor and reused by every rebuild, so their
        /// Connected flags and objects survive rebuilds, unlike the machine and camera wrappers.
        /// </summary>
        private DisplayNetItem m_rcv_item;
        private DisplayNetItem m_disconnect_item;
        private DisplayNetItem m_add_ip_item;
        private DisplayNetItem m_add_jvc_item;
        private DisplayNetItem m_add_lorvolin_item;
        /// <summary>
        /// One separator object is added up to three times; having an empty name, a name lookup for
        /// "" finds only its first position.
        /// </summary>
        private DisplayNetItem m_separator_item;
        /// <summary>
        /// Starts as the receive entry. It can be a wrapper from an earlier rebuild, which is why
        /// lookups go by Item.Name rather than by reference.
        /// </summary>
        private DisplayNetItem m_selected_item;
        private DisplayNetItem m_last_selected;
        private Dispatcher m_dispatcher;
        /// <summary>
        /// Set when the list must be rebuilt; the rebuild is deferred while the drop-down is open.
        /// </summary>
        private bool m_needs_update;
        private bool m_needs_refresh;
        /// <summary>
        /// Volatile because the drop-down state is read in the NeedsUpdate setter, which may run
        /// from a different call path than the setter here.
        /// </summary>
        private volatile bool m_drop_down_open;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<DisplayNetItem> NetDisplayList
        {
            get { return m_live_list; }
        }
        public bool DropDownIsOpen
        {
            // Closing the drop-down runs any pending rebuild, so the item list never changes under
            // an open drop-down.
            set
            {
                m_drop_down_open = value;
                if (!m_drop_down_open && m_needs_update)
                    UpdateLiveCollection();
            }
        }
        public bool NeedsUpdate
        {
            get { return m_needs_update; }
            // Any assignment, true or false, rebuilds at once unless the drop-down is open;
            // otherwise only the flag is kept until DropDownIsOpen is set false.
            set
            {
                m_needs_update = value;
                if (!m_drop_down_open)
                    UpdateLiveCollection();
            }
        }
        /// <summary>
        /// Used by NetServer.UpdateMachineList as a latch: it is set when the current machine
        /// reports connected, and a later report of not connected sends one reconnect and clears
        /// it.
        /// </summary>
        public bool NeedsRefresh
        {
            get { return m_needs_refresh; }
            set
            {
                m_needs_refresh = value;
            }
        }
        public DisplayNetItem Current
        {
            get { return m_selected_item; }
            set
            {
                m_selected_item = value;
            }
        }

        public int ListID
        {
            get { return m_my_ID; }
        }

        public int InputID
        {
            get { return m_input_number; }
        }

        public int Selection
        {
            // Index of the current name on the live list; if the name is gone, 0 (the receive
            // entry, first after any rebuild), or -1 when the list is empty. Example: the current
            // camera was removed, so the lookup fails and 0 is returned.
            get
            {
                int index = FindOnLiveList(Current.Item.Name);
                if (index > -1)
                    return index;
                else if (m_live_list.Count == 0)
                    return -1;
                else
                    return 0;
            }
            set
            {
                // Out-of-range indexes are ignored without any notification.
                if (value < 0 || value >= m_live_list.Count)
                    return;
                
                // Picking the Disconnect entry is turned into picking index 0 through a recursive
                // call, and index 0 is what triggers the rs_disconnect message below.
                if (m_live_list[value].Item.Type == NetItem.ItemType.disconnect)
                {
                    Selection = 0;
                    return;
                }
                
                // The add entries never become the selection; they open a dialog whose result goes
                // to NetServer.AddIpCameraItem, which later selects the new camera for this input.
                if (m_live_list[value].Item.Type == NetItem.ItemType.addIP)
                {
                    IpCameraDialog dialog = new IpCameraDialog();
                    dialog.ShowPopup(m_netServer.AddIpCameraItem, this, IpCameraDialog.DialogType.IpCamera);
                    return;
                }
                else if (m_live_list[value].Item.Type == NetItem.ItemType.addJVC)
                {
                    IpCameraDialog dialog = new IpCameraDialog();
                    dialog.ShowPopup(m_netServer.AddIpCameraItem, this, IpCameraDialog.DialogType.JvcCamera);
                    return;
                }
                else if (m_live_list[value].Item.Type == NetItem.ItemType.addLorvolin)
                {
                    IpCameraDialog dialog = new IpCameraDialog();
                    dialog.ShowPopup(m_netServer.AddIpCameraItem, this, IpCameraDialog.DialogType.LorvolinCamera);
                    return;
                }
                
                // Index 0 is the receive entry after a rebuild, so selecting it means leaving the
                // current source.
                bool disconnect = (value == 0);
                bool currentIsReceive = (Current.Item.Type == NetItem.ItemType.receive);
                bool currentNotSame = (m_live_list[value].Item.Name != Current.Item.Name);
                // Re-picking the current source only resends its connect message; the branch below
                // is skipped because the names match.
                if (!currentNotSame)
                    RefreshCurrentConnection();
                
                if (m_live_list[value].Item.Available)
                {
                    if (currentNotSame)
                    {
                        // When leaving a real source, rs_disconnect goes out only if the new pick
                        // is index 0; switching between two sources just marks the old entry not
                        // connected in both lists.
                        if (!currentIsReceive)
                        {
                            if (disconnect)
                                DisconnectConnection();
                            int index = FindOnLiveList(Current.Item.Name);
                            if (index != -1)
                            {
                                m_live_list[index].Connected = false;
                                m_needs_update = true;
                                m_needs_refresh = false;
                                m_last_selected = null;
                            }
                            index = FindOnBkgdList(Current.Item.Name);
                            if (index != -1)
                            {
                                m_list[index].Connected = false;
                                m_needs_update = true;
                                m_needs_refresh = false;
                                m_last_selected = null;
                            }
                        }
                        // Non-camera sources get the tag from connect_tag (rs_recv, or
                        // rs_recv_airplay) with connect, active, ip and frame_port attributes.
                        // Entries with no IP address, such as receive, send nothing here.
                        if (!disconnect && !string.IsNullOrEmpty(m_live_list[value].Item.IpAddress) && m_live_list[value].Item.Type != NetItem.ItemType.ipCamera)
                        {
                            string xmlMsg = new XElement(m_live_list[value].Item.connect_tag,
                                                    new XAttribute("connect", m_live_list[value].Item.Name),
                                                    new XAttribute("active", "true"),
                                                    new XAttribute("ip", m_live_list[value].Item.IpAddress),
                                                    new XAttribute("frame_port", m_live_list[value].Item.Port)
                                ).ToString();
                            SendXmlMsg(xmlMsg, m_command_server_name);
                            m_live_list[value].Connected = true;
                            m_last_selected = m_live_list[value];
                        }
                        else if (!disconnect && !string.IsNullOrEmpty(m_live_list[value].Item.IpAddress))
                        {
                            string xmlMsg = new XElement(m_live_list[value].Item.connect_tag,
                                                    new XAttribute("address", m_live_list[value].Item.IpAddress)
                                ).ToString();
                            SendXmlMsg(xmlMsg, m_command_server_name);
                            m_live_list[value].Connected = true;

                        }
                        // The new pick is recorded and saved even if no message was sent, and
                        // every input is notified because they share NetServer.
                        Current = m_live_list[value];
                        m_needs_update = true;
                        m_needs_refresh = false;
                        SaveMachineNames();
                        m_netServer.NotifyPtyChgToAllBrothers(NetServer.NotifyProperties.Selection | NetServer.NotifyProperties.IconVisibility);
                    }
                }
                else
                {
                    // An unavailable entry is refused; notifications are queued at Render priority
                    // so bound controls read Selection again after the current layout pass and
                    // show the real current item.
                    m_dispatcher.BeginInvoke(new Action(() => m_netServer.NotifyPtyChgToAllBrothers(NetServer.NotifyProperties.Selection | NetServer.NotifyProperties.IconVisibility)), DispatcherPriority.Render);
                }
            }
        }

        /// <summary>
        /// The session attribute name is "netInput" followed by the list ID, stored under this tag.
        /// </summary>
        private string m_sessionTag = "ui_net";

        /// <summary>
        /// Needs NetServer.g_instance and Application.Current to exist already. The instance does
        /// not register itself with NetServer; that is done through AddNetInput.
        /// </summary>
        public NetInput(string response_name, string command_name, int input_number, int id)
        {
            m_netServer = NetServer.g_instance;
            m_rcv_item = new DisplayNetItem(new NetItem(LocalizedString.GetStringResource("Receive"), NetItem.ItemType.receive));
            m_rcv_item.Item.Available = true;
            m_add_ip_item = new DisplayNetItem(new NetItem(@"Add Network Video... ", NetItem.ItemType.addIP));
            m_add_ip_item.Item.Available = true;
            m_add_jvc_item = new DisplayNetItem(new NetItem(@"Add JVC Camera... ", NetItem.ItemType.addJVC));
            m_add_jvc_item.Item.Available = true;
            m_add_lorvolin_item = new DisplayNetItem(new NetItem(@"Add Lorvolin Camera... ", NetItem.ItemType.addLorvolin));
            m_add_lorvolin_item.Item.Available = true;
            m_disconnect_item = new DisplayNetItem(new NetItem(@"Disconnect", NetItem.ItemType.disconnect));
            m_disconnect_item.Item.Available = true;
            // The separator has an empty name and is the only fixed entry left unavailable, so
            // picking it is refused in Selection.
            m_separator_item = new DisplayNetItem(new NetItem("", NetItem.ItemType.separator, "", "", false));
            m_dispatcher = Application.Current.Dispatcher;

            m_my_ID = id;
            m_live_list = new ObservableCollection<DisplayNetItem>();
            m_list = new List<DisplayNetItem>();
            // Current must be set before UpdateLiveCollection, which reads Current.Item.Name.
            m_selected_item = m_rcv_item;
            m_response_server_name = response_name;
            m_command_server_name = command_name;
            m_input_number = input_number;

            m_server = new Server(m_response_server_name, this);
            UpdateLiveCollection();

            // Index 0 is the receive entry, so only a real source is restored. If the machine list
            // has not arrived yet, the name stays in m_previous_machine and ProcessXml retries
            // when rs_recv_machinelist comes in.
            if (NetServer.g_ourSession != null)
            {
                m_previous_machine = NetServer.g_ourSession.GetAttribute("netInput" + m_my_ID, m_sessionTag);
                if (!string.IsNullOrEmpty(m_previous_machine))
                {
                    var index = FindOnLiveList(m_previous_machine);
                    if (index > 0)
                    {
                        m_previous_machine = "";
                        // m_list is indexed with a live-list index, which holds because both lists
                        // were just rebuilt together.
                        m_selected_item = m_list[index];
                        // Since m_selected_item already names this entry, Selection sees the same
                        // name and calls RefreshCurrentConnection, which sends the connect message
                        // for the restored source.
                        Selection = index;
                        Current = m_selected_item;
                        if (Current.Item.Type == NetItem.ItemType.machine)
                            m_last_selected = Current;
                        RefreshCurrentConnection();
                    }
                }
                UpdateLiveCollection();
                // The current source name is written back to the session when it saves for exit.
                NetServer.g_ourSession.SaveForExit += OnTCHDExit;
            }
        }

        /// <summary>
        /// Resends the connect message for the current source. Returns without sending when the
        /// name is not on the background list, is empty, or belongs to the receive entry.
        /// </summary>
        public void RefreshCurrentConnection()
        {
            NetItem currentItem = null;
            var index = FindOnBkgdList(Current.Item.Name);
            if (index > -1) currentItem = m_list[index].Item;
            if (index == -1 || currentItem == null || currentItem.Type == NetItem.ItemType.receive || string.IsNullOrEmpty(currentItem.Name)) return;
            string xmlMsg;
            if (currentItem.Type != NetItem.ItemType.ipCamera)
                xmlMsg = new XElement(currentItem.connect_tag,
                        new XAttribute("connect", currentItem.Name),
                        new XAttribute("active", "true"),
                        new XAttribute("ip", currentItem.IpAddress),
                        new XAttribute("frame_port", currentItem.Port)
                    ).ToString();
            else
                xmlMsg = new XElement(currentItem.connect_tag,
                        new XAttribute("address", currentItem.IpAddress)
                    ).ToString();

            SendXmlMsg(xmlMsg, m_command_server_name);
        }

        /// <summary>
        /// The message text is read before marshalling, and the parsing and handling run on the UI
        /// thread through BeginInvokeIfNecessary because they touch bound collections.
        /// </summary>
        public override void ProcessXml(Xml p_msg)
        {
            string msg_typ;
            string xml_msg = p_msg.GetDataString();
            Framework.UI.NetUtilities.BeginInvokeIfNecessary(() =>
            {
                using (var theTree = new XmlTree(xml_msg)) // For clr .net
                {
                    msg_typ = theTree.Type();
                    if (msg_typ == "rs_recv")
                    {
                        RsRecv(theTree);
                    }
                    else if (msg_typ == "rs_recv_machinelist")
                    {
                        // The shared list update also sets NeedsUpdate on every registered input,
                        // which rebuilds this list before the pending restore below looks up the
                        // name.
                        NetServer.g_instance.UpdateMachineList(theTree);

                        if (!string.IsNullOrEmpty(m_previous_machine))
                        {
                            var index = FindOnLiveList(m_previous_machine);
                            if (index > 0)
                            {
                                m_previous_machine = "";
                                m_selected_item = m_list[index];
                                Selection = index;
                                Current = m_selected_item;
                                if (Current.Item.Type == NetItem.ItemType.machine)
                                    m_last_selected = Current;
                            }
                        }
                        // Records which entry is currently flagged connected after a possible
                        // restore.
                        SaveMachineNames();
                    }
                }
            });
        }

        /// <summary>
        /// Sends a fixed disconnect element with no attributes to the command server.
        /// </summary>
        public void DisconnectConnection()
        {
            string xmlMsg = "<rs_disconnect />";
            SendXmlMsg(xmlMsg, m_command_server_name);
        }

        /// <summary>
        /// Builds in this order: receive, separator, machines, separator only if there are
        /// machines, IP cameras, three add entries, separator, disconnect. Example with two
        /// machines and one camera: receive 0, separator 1, machines 2 and 3, separator 4, camera
        /// 5, add entries 6 to 8, separator 9, disconnect 10.
        /// </summary>
        public void UpdateLiveCollection()
        {
            m_live_list.Clear();
            m_list.Clear();
            m_list.Add(m_rcv_item);
            m_list.Add(m_separator_item);
            if (m_netServer.MachineList != null)
            {
                foreach (var netItem in m_netServer.MachineList)
                {
                    // New wrappers are made on each rebuild, so Connected flags set on earlier
                    // machine wrappers are lost; only the current entry is flagged again below.
                    DisplayNetItem item = new DisplayNetItem(netItem);
                    m_list.Add(item);
                }
                if (m_netServer.MachineList.Count > 0)
                    m_list.Add(m_separator_item);
            }
            if (m_netServer.IpCameraList != null)
            {
                foreach (var netItem in m_netServer.IpCameraList)
                {
                    DisplayNetItem item = new DisplayNetItem(netItem);
                    m_list.Add(item);
                }
            }

            m_list.Add(m_add_ip_item);
            m_list.Add(m_add_jvc_item);
            m_list.Add(m_add_lorvolin_item);
            m_list.Add(m_separator_item);
            m_list.Add(m_disconnect_item);
            var index = FindOnBkgdList(Current.Item.Name);
            // Index 0 is excluded, so the receive entry is never flagged connected here.
            if (index > 0)
                m_list[index].Connected = true;
            AddToLive();
            // Notifies every registered input, since all of them may display the shared lists.
            m_netServer.NotifyPtyChgToAllBrothers(NetServer.NotifyProperties.MachineList | NetServer.NotifyProperties.Selection | NetServer.NotifyProperties.IconVisibility);
        }

        /// <summary>
        /// The sender is passed explicitly because NetServer raises this on each input in turn.
        /// </summary>
        public void NotifyPropertyChanged(NetInput NetList, string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(NetList, new PropertyChangedEventArgs(property));
            }
        }
        
        /// <summary>
        /// Remembers the machine name of the connected item for this NetInput.
        /// </summary>
        void SaveMachineNames()
        {
            // Takes the last entry that is flagged connected and is not a fixed entry; the value
            // stays empty when none is connected.
            m_current_machine = "";
            foreach (DisplayNetItem item in m_list)
            {
                if (item.Item.Type != NetItem.ItemType.disconnect &&
                    item.Item.Type != NetItem.ItemType.addIP && 
                    item.Item.Type != NetItem.ItemType.addJVC && 
                    item.Item.Type != NetItem.ItemType.addLorvolin && 
                    item.Item.Type != NetItem.ItemType.receive &&
                    item.Item.Type != NetItem.ItemType.separator &&
                    item.Connected)
                {
                    m_current_machine = item.Item.Name;
                }
            }
        }

        /// <summary>
        /// Stores the current source name under this input's attribute; the constructor reads it
        /// back on the next start.
        /// </summary>
        void OnTCHDExit(object sender, EventArgs e)
        {
            if (NetServer.g_ourSession == null)
                return;
            NetServer.g_ourSession.SetAttribute("netInput" + m_my_ID, Current.Item.Name, m_sessionTag, true);
        }

        /// <summary>
        /// A notification takes priority and ends handling. An error is shown, and one containing
        /// the offline text falls back to the receive entry without sending rs_disconnect. A
        /// source_disconnected value of "true" also falls back, unless receive is already current.
        /// </summary>
        void RsRecv(XmlTree msgTree)
        {
            // Check for error messages:
            var errStr = msgTree.ParameterValue("error");
            var notification = msgTree.ParameterValue("notification");
            var srcDisconnected = msgTree.ParameterValue("source_disconnected");
            if (!string.IsNullOrEmpty(notification))
            {
                Components.UI.Config.NotificationSystem.Instance.AddMessage(notification, Components.UI.Config.PriorityLevel.medium);
                return;
            }
            if (!string.IsNullOrEmpty(errStr))
            {
                Components.UI.Config.NotificationSystem.Instance.AddMessage(errStr);
                if (errStr.Contains("Selected Source is offline"))
                {
                    Current = m_rcv_item;
                    m_netServer.NotifyPtyChgToAllBrothers(NetServer.NotifyProperties.Selection | NetServer.NotifyProperties.IconVisibility);
                }
            }
            if (srcDisconnected == "true")
            {
                if (Current.Item.Name == m_rcv_item.Item.Name)
                    return;
                Current = m_rcv_item;
                m_netServer.NotifyPtyChgToAllBrothers(NetServer.NotifyProperties.Selection | NetServer.NotifyProperties.IconVisibility);
            }
        }

        /// <summary>
        /// Updates the shared machine list only, without the pending-restore step that ProcessXml
        /// performs.
        /// </summary>
        void RsRecvMachinelist(XmlTree theTree)
        {
            NetServer.g_instance.UpdateMachineList(theTree);
        }

        void SendXmlMsg(string msgstr, string dst)
        {
            // With no destination name the message is dropped without notice.
            if (string.IsNullOrEmpty(dst)) return;
            var msg = new Xml(msgstr);
            msg.Send(dst);
        }

        /// <summary>
        /// Items are added one at a time, so the observable list raises one change notification per
        /// entry after the Clear.
        /// </summary>
        void AddToLive()
        {
            for (int i = 0; i < m_list.Count; ++i)
            {
                m_live_list.Add(m_list[i]);
            }
        }

        /// <summary>
        /// Returns the first exact, case-sensitive match by name, or -1.
        /// </summary>
        int FindOnBkgdList(string Mname)
        {
            for (int i = 0; i < m_list.Count; ++i)
            {
                if (Mname == m_list[i].Item.Name)
                    return i;
            }
            return -1;  // not found
        }
        /// <summary>
        /// Same search over the bound list; NetServer uses it to select a newly added camera.
        /// </summary>
        public int FindOnLiveList(string Mname)
        {
            for (int i = 0; i < m_live_list.Count; ++i)
            {
                if (Mname == m_live_list[i].Item.Name)
                    return i;
            }
            return -1;  // not found
        }
    }
}
