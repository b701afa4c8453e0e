/*
 * Holds the state shared by all NetInput instances: the machine list announced over the network,
 * the user-added IP camera list and the registered inputs. Incoming machine lists are merged into
 * a name-sorted list, missing machines are dropped, and each input is told to reconnect, fall back
 * or rebuild. Adding or removing a camera rebuilds every input's list. Cameras are kept as an XML
 * element in the session and reloaded at construction, and the static g_instance lets inputs reach
 * the server.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using FrameWork.Communication3.CLR;
using Microsoft.Win32;
using Components.UI.Config;
using Components.UI.Shortcuts;

namespace Components.UI.VideoControls
{
    public class NetServer
    {
        /// <summary>
        /// Flags can be combined, as in Selection | IconVisibility, and are tested bit by bit in
        /// NotifyPtyChgToAllBrothers.
        /// </summary>
        [Flags]
        public enum NotifyProperties
        {
            MachineList = 0x1,
            Selection = 0x2,
            IconVisibility = 0x04
        }

        private List<NetInput> m_netLists = new List<NetInput>();
        private List<NetItem> m_machineList = new List<NetItem>();
        private List<NetItem> m_ipcameraList = new List<NetItem>();
        private RegistryKey m_rootKey;
        private XElement m_ipCameraXML;

        public static SessionHandler g_ourSession;

        public List<NetItem> MachineList { get { return m_machineList; } }
        public List<NetItem> IpCameraList { get { return m_ipcameraList; } }

        public static NetServer g_instance;

        /// <summary>
        /// g_instance is set first so NetInput constructors run afterwards can find it. The session
        /// handler is used right away to load cameras and hook exit, so construction requires one.
        /// </summary>
        public NetServer(bool useShortcuts = true)
        {
            g_instance = this;
            m_netLists = new List<NetInput>();
            g_ourSession = SessionHandler.GetSessionHandler();
            m_ipcameraList = new List<NetItem>();
            LoadPreviousIpCameras();

            foreach (var nlist in m_netLists)
            {
                nlist.UpdateLiveCollection();
            }
            if (useShortcuts)
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(@"add_ip_camera", OnAddCameraShortcut);
            g_ourSession.SaveForExit += OnTCHDExit;
        }

        public void AddNetInput(NetInput addNetinput)
        {
            m_netLists.Add(addNetinput);
        }

        /// <summary>
        /// Each rs_recv_machine or rs_recv_airplay child becomes a machine-kind item that is
        /// available when its connected value is "false". Items are merged into m_machineList kept
        /// in name order, replacing equal names. Example: [B, D] with C: at index 0 B is before C,
        /// at index 1 D is after C, so C goes in at 1, giving [B, C, D]; E would reach the last
        /// index and be appended.
        /// </summary>
        public void UpdateMachineList(XmlTree theTree)
        {
            var num_children = theTree.NoChildren();
            List<NetItem> foundOnSdps = new List<NetItem>();
            
            for (int j = 0; j < num_children; ++j)
            {
                var tagType = theTree.GetChild(j).Type();
                if (tagType.Equals("rs_recv_airplay") || tagType.Equals("rs_recv_machine"))
                {
                    var subTree = theTree.GetChild(j);
                    var itemName = subTree.ParameterValue("name");
                    var connected = subTree.ParameterValue("connected");
                    NetItem item = new NetItem(itemName, NetItem.ItemType.machine, subTree.ParameterValue("frame_port"), subTree.ParameterValue("ip"), connected.Equals("false"));
                    foundOnSdps.Add(item);
                    if (m_machineList.Count == 0)
                    {
                        m_machineList.Add(item);
                    }
                    else
                    {
                        for (int i = 0; i < m_machineList.Count; ++i)
                        {
                            var diff = m_machineList[i].Name.CompareTo(item.Name);
                            if (diff == 0)
                            {
                                // same name, replace it (may be different IP address)
                                m_machineList[i] = item;
                                break;
                            }
                            if (diff > 0)  // Sort the names
                            {
                                m_machineList.Insert(i, item);
                                break;
                            }
                            if (i == m_machineList.Count - 1)
                            {
                                m_machineList.Add(item);
                                break;
                            }
                        }
                    }
                    // Check to see if current servers need to be refreshed
                    foreach (var netList in m_netLists)
                    {
                        // Only inputs whose current name matches this announced machine take part
                        // in the refresh latch.
                        if (netList.Current.Item.Name.Equals(itemName))
                        {
                            // Connected changed to false, refresh it
                            if (connected.Equals("false") && netList.NeedsRefresh)
                            {
                                netList.RefreshCurrentConnection();
                                netList.NeedsRefresh = false;
                            }
                            // Connected changed to true, allow it to be refreshed next time it is false
                            if (connected.Equals("true") && !netList.NeedsRefresh)
                            {
                                netList.NeedsRefresh = true;
                            }
                        }
                    }
                }
            }

            // Now get rid of any machines that weren't found on this SDP announcement
            List<NetItem> targetList = new List<NetItem>();
            // The merged entries are the same objects held in foundOnSdps, so this reference check
            // removes exactly the machines absent from this announcement.
            foreach (var item in m_machineList)
            {
                if (!foundOnSdps.Contains(item))
                {
                    targetList.Add(item);
                }
            }
            if (targetList.Count > 0)
            {
                foreach (var targetItem in targetList)
                {
                    m_machineList.Remove(targetItem);
                }
            }

            foreach (var netList in m_netLists)
            {
                // An input whose current machine disappeared is moved to index 0, which sends
                // rs_disconnect; every input is then asked to rebuild, or to wait until its
                // drop-down closes.
                if (netList.Current.Item.Type == NetItem.ItemType.machine && FindOnMachineList(netList.Current.Item.Name) == -1)
                    netList.Selection = 0;
                netList.NeedsUpdate = true;
            }
        }

        public void AddIpCameraItem(IpCameraDialog dialog)
        {
            // Acts only on a confirmed dialog with both a name and an address.
            if (dialog.PopupResult && !string.IsNullOrEmpty(dialog.ResultName) && !string.IsNullOrEmpty(dialog.ResultAddress) )
            {
                NetItem item = new NetItem(dialog.ResultName, NetItem.ItemType.ipCamera, "", dialog.ResultAddress, true);
                AddIpCamera(item);
                foreach (var netList in m_netLists)
                {
                    netList.UpdateLiveCollection();
                    // Every input is rebuilt, but only the one whose ListID matches the dialog
                    // selects the new camera, which sends rs_ipcamera.
                    if (netList.ListID == dialog.NetInputId)
                    {
                        var index = netList.FindOnLiveList(item.Name);
                        if (index >= 0)
                            netList.Selection = index;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the camera's registry values under the new name, with a fixed ip value and the
        /// new URL, then deletes the old key unless the names differ only by case. m_rootKey is
        /// assigned only by SetupRegistry, and nothing happens when the old key does not exist.
        /// </summary>
        public void EditIpCameraItem(NetItem editItem, string newName, string newUrl)
        {
            if (editItem == null)
                return;

            RegistryKey ipCamera = m_rootKey.OpenSubKey(editItem.Name);
            if (ipCamera != null)
            {
                RegistryKey curKey = m_rootKey.CreateSubKey(newName);
                curKey.SetValue("name", newName);
                curKey.SetValue("number", ipCamera.GetValue("number", false));
                curKey.SetValue("available", 1);
                curKey.SetValue("port", ipCamera.GetValue("port", false));
                curKey.SetValue("ip", "pluginV1:ZennoniaNETUI");
                curKey.SetValue("url", newUrl);

                if (!string.Equals(newName, editItem.Name, StringComparison.OrdinalIgnoreCase))
                    m_rootKey.DeleteSubKey(editItem.Name);
            }
        }

        /// <summary>
        /// Matches by both name and address, removes the first match, disconnects every input
        /// currently on that exact object, and rebuilds every input.
        /// </summary>
        public void RemoveIPCamera(NetItem removeItem)
        {
            NetItem matchedCamera = null;
            foreach (var ipItem in m_ipcameraList)
            {
                if (removeItem.Name == ipItem.Name && removeItem.IpAddress == ipItem.IpAddress)
                {
                    matchedCamera = ipItem;
                    break;
                }
            }
            if (matchedCamera != null)
            {
                m_ipcameraList.Remove(matchedCamera);
                foreach (var netList in m_netLists)
                {
                    if (netList.Current.Item == matchedCamera)
                        netList.DisconnectConnection();
                    netList.UpdateLiveCollection();
                }
            }
        }

        /// <summary>
        /// Returns the first registered input with the given input number, or null.
        /// </summary>
        public NetInput GetNetInputFromInput(int inputId)
        {
            foreach (var netInput in m_netLists)
            {
                if (inputId == netInput.InputID )
                    return netInput;
            }
            return null;
        }

        public void NotifyPtyChgToAllBrothers(NotifyProperties notpty)
        {
            // Type is raised on each input every time. Example: MachineList | Selection raises
            // Selection and Type; MachineList alone raises only Type, as no bit here maps to it.
            m_netLists.ForEach((NetInput NetListBro) =>
            {
                if ((notpty & NotifyProperties.Selection) == NotifyProperties.Selection)
                    NetListBro.NotifyPropertyChanged(NetListBro, "Selection");
                if ((notpty & NotifyProperties.IconVisibility) == NotifyProperties.IconVisibility)
                    NetListBro.NotifyPropertyChanged(NetListBro, "IconVisibility");
                NetListBro.NotifyPropertyChanged(NetListBro, "Type");
            });
        }

        int FindOnMachineList(string Mname)
        {
            for (int i = 0; i < m_machineList.Count; ++i)
            {
                if (Mname == m_machineList[i].Name)
                    return i;
            }
            return -1;  // not found
        }

        /// <summary>
        /// On first use, deletes and recreates the plugin key under LocalMachine, ignoring a failed
        /// delete; a failed create is logged and ends the method. The Application value is then set
        /// to the render executable path.
        /// </summary>
        void SetupRegistry()
        {
            string KeyName = @"SOFTWARE\ZennoNia\XD\Plugins\VideoSourceV1\ZennoniaNETUI";

            if (m_rootKey == null)
            {
                try
                {
                    Registry.LocalMachine.DeleteSubKeyTree(KeyName);
                }
                catch (Exception) { }
                try
                {
                    m_rootKey = Registry.LocalMachine.CreateSubKey(KeyName);
                }
                catch (Exception)
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Problem creating IP Camera Registry Entries");
                    return;
                }
            }

            var defaultPath = @"C:\";
            FileSystemInfo baseDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
            if (baseDir != null) defaultPath = baseDir.FullName + @"\";

            var relativePath = @"\Bin64\Debug\Plugins\Generic\Plugin.AirPlay\Plugin.AirPlay.Render.x64.exe";
            string appPath = relativePath;
            // Tries the relative path as given, then under the parent of the application base
            // directory, then under the base directory itself; the last candidate is stored
            // whether or not the file exists.
            if (!File.Exists(appPath))
                appPath = defaultPath + relativePath;
            if (!File.Exists(appPath))
                appPath = AppDomain.CurrentDomain.BaseDirectory + relativePath;
            // m_rootKey is not null here; a failed CreateSubKey returns earlier.
            m_rootKey.SetValue("Application", appPath);

        }

        /// <summary>
        /// Inserts before the first camera whose name sorts at or after the new one, so a duplicate
        /// name is kept, ahead of the old entry; the list is then saved to the session.
        /// </summary>
        void AddIpCamera(NetItem addItem)
        {
            if ( m_ipcameraList.Count == 0 )
            {
                m_ipcameraList.Add(addItem);
            }
            else
            {
                for (int i = 0; i < m_ipcameraList.Count; ++i)
                {
                    if (m_ipcameraList[i].Name.CompareTo(addItem.Name) >= 0 ) 
                    {
                        m_ipcameraList.Insert(i, addItem);
                        break;
                    }
                    if ( i == m_ipcameraList.Count - 1)
                    {
                        m_ipcameraList.Add(addItem);
                        break;
                    }
                }
            }
            SaveIpCameras();
        }

        /////////////////////////
        //  Shortcuts section  //
        /////////////////////////
        private void OnAddCameraShortcut(object sender, ShortcutEventArgs e)
        {
            // A null argument is ignored. The new camera is added and every input rebuilt so it
            // appears in every list.
            if (e != null)
            {
                string name = null;
                // camera_name overrides name when both are given. If neither is given, no camera
                // is added.
                if (e.HasValue("name"))
                    name = (string)e.GetValue("name");
                if (e.HasValue("camera_name"))
                    name = (string)e.GetValue("camera_name");
                if (string.IsNullOrEmpty(name))
                    return;
                NetItem item = new NetItem(name, NetItem.ItemType.ipCamera, "", (string)e.GetValue("address"), true);
                AddIpCamera(item);
                // We need to trigger the netinput to make a connection after the camera becomes available
                foreach (var netInput in m_netLists)
                {
                    netInput.Current.Item = item;
                    netInput.UpdateLiveCollection();
                }
            }
        }

        /////////////////////////////////////
        //   Xml workarounds to registry   //
        /////////////////////////////////////
        private void SaveIpCameras()
        {
            // Rebuilds the whole element from the current list, keeping only name and ip of each
            // camera, and hands it to the session when there is one.
            m_ipCameraXML = new XElement("IpCamerasXML");
            XElement cameras = new XElement("cameras");
            foreach (var camera in m_ipcameraList)
            {
                cameras.Add(new XElement("camera",
                                new XElement("name", camera.Name),
                                new XElement("ip", camera.IpAddress)
                                ));
            }
            m_ipCameraXML.Add(cameras);
            if (g_ourSession != null)
            {
                g_ourSession.SetXmlElement(m_ipCameraXML, false);
            }

        }
        /// <summary>
        /// Cameras are appended in stored order, which was name order when saved, so the sorted
        /// insert in AddIpCamera still works.
        /// </summary>
        private void LoadPreviousIpCameras()
        {
            XElement xmlElement = g_ourSession.GetXmlElement("IpCamerasXML");
            if (xmlElement != null)
            {
                if (xmlElement.HasElements)
                {
                    foreach (var camera in xmlElement.Descendants("camera"))
                    {
                        NetItem item = new NetItem(camera.Element("name").Value, NetItem.ItemType.ipCamera, "", camera.Element("ip").Value, true);
                        m_ipcameraList.Add(item);
                    }
                }
            }
        }

        /////////////////
        //  Event Handlers  //
        /////////////////
        void OnTCHDExit(object sender, EventArgs e)
        {
            // Writes the current camera list to the session when the session saves for exit.
            if (g_ourSession == null)
                return;
            SaveIpCameras();
            g_ourSession.SetXmlElement(m_ipCameraXML, false);
        }
    }
}
