/*
 * Describes one entry of a network source list: its display name, kind, port, IP or URL text and
 * availability, with connect_tag choosing the XML root element used to connect to that kind.
 */
using System;

namespace Components.UI.VideoControls
{
    public class NetItem
    {
        /// <summary>
        /// The last three names are aliases with the same values as addIP, addJVC and addLorvolin,
        /// so comparisons with either name match the same items.
        /// </summary>
        public enum ItemType
        {
            separator,
            ipCamera,
            receive,
            disconnect,
            addIP,
            addJVC,
            addLorvolin,
            machine,
            airplay,
            generic,
            // The names the ISO monitor's network list uses for the "add" items.
            EditBox = addIP,
            EditBigBox = addJVC,
            EditFileMediaBox = addLorvolin
        };

        bool m_available;
        string m_name = "";
        string m_ip = "";
        string m_port = "";
        /// <summary>
        /// Both constructors overwrite this default kind.
        /// </summary>
        ItemType m_itemType = ItemType.machine;

        /// <summary>
        /// Creates an available entry with empty port and IP; Selection sends no connect message
        /// for such an entry.
        /// </summary>
        public NetItem(string setName, ItemType setType)
        {
            m_name = setName;
            m_itemType = setType;
            m_available = true;
        }

        public NetItem(string setName, ItemType setType, string setPort, string setIP, bool setAvailable)
        {
            m_name = setName;
            m_itemType = setType;
            m_port = setPort;
            m_ip = setIP;
            m_available = setAvailable;
        }

        public string Name { get { return m_name; } }
        public ItemType Type { get { return m_itemType; } }
        public string Port { get { return m_port; } }
        public string IpAddress { get { return m_ip; } }
        /// <summary>
        /// Airplay maps to rs_recv_airplay and ipCamera to rs_ipcamera; every other kind, machines
        /// included, uses rs_recv.
        /// </summary>
        public string connect_tag
        {
            get
            {
                switch (Type)
                {
                    case ItemType.airplay: return "rs_recv_airplay";
                    case ItemType.ipCamera: return "rs_ipcamera";
                    default: return "rs_recv";
                }
            }
        }
        public bool Available { get { return m_available; } set { m_available = value; } }

        /// <summary>
        /// Name is the key for lookups in NetInput and NetServer, so renaming changes which list
        /// entries this item matches.
        /// </summary>
        public void UpdateIpItem(string setName, string setIp)
        {
            m_name = setName;
            m_ip = setIp;
        }
    }
}
