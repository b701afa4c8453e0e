/*
 * Wraps a NetItem with a settable connection flag and derives a 1.0 or 0.5 highlight level and an
 * icon visibility from it. Both getters read the wrapped item on every call, so replacing Item or
 * changing Connected changes their results.
 */
using Components.UI.VideoControls;
using System;
using System.Windows;

namespace Components.UI.VideoControls
{
    public class DisplayNetItem
    {
        private NetItem m_NetItem;
        private bool m_connected;

        public DisplayNetItem(NetItem setNetItem)
        {
            m_NetItem = setNetItem;
        }

        public NetItem Item
        {
            get { return m_NetItem; }
            set { m_NetItem = value; }
        }

        public bool Connected
        {
            get { return m_connected; }
            set { m_connected = value; }
        }

        public double ItemHilite
        {
            get
            {
                // The six listed types always get 1.0, whatever their address or connection state;
                // only the other types reach the address check.
                if ((m_NetItem.Type == NetItem.ItemType.receive) ||
                    (m_NetItem.Type == NetItem.ItemType.addIP) ||
                    (m_NetItem.Type == NetItem.ItemType.addJVC) ||
                    (m_NetItem.Type == NetItem.ItemType.addLorvolin) ||
                    (m_NetItem.Type == NetItem.ItemType.disconnect) ||
                    (m_NetItem.Type == NetItem.ItemType.generic))
                    return 1.0;

                // Other items get 1.0 only with a non-empty address and either Connected or
                // Available set; an item with no address stays at 0.5 even when Connected.
                if (!string.IsNullOrEmpty(m_NetItem.IpAddress))
                {
                    if (Connected || m_NetItem.Available)
                        return 1.0;
                    else
                        return 0.5;
                }
                else
                    return 0.5;
            }
        }

        public Visibility IconVisibility
        {
            get
            {
                // Hidden rather than Collapsed, so items that are not receive still keep the
                // icon's layout space.
                if (m_NetItem.Type == NetItem.ItemType.receive)
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }
    }
}
