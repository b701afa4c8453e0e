/*
 * Keeps a table from service names to addresses and forwards shortcut messages to those addresses.
 * The table changes only through register messages that reach ProcessXml on this object's own
 * server. RegisterService builds such a message and sends it to that same server name, so its
 * registrations go through ProcessXml as well. The send_to_service shortcut is attached in the
 * constructor, and OnSendToServiceShortcut looks up its destination in the table.
 */
using System;
using System.Collections.Generic;
using System.Security;
using FrameWork.Communication3.CLR;
using Components.UI.Shortcuts;

namespace Modules.UI
{
    /// <summary>
    /// Forwards messages sent through the "send_to_service" shortcut to services that have
    /// registered themselves by name together with their address.
    /// </summary>
    internal class Fc3ServiceDelegate : CommunicationsServerInterface
    {
        private const String serviceServer = "UI|Fc3ServiceDelegate";

        /// <summary>
        /// Maps service name to address. ProcessXml is the only code that writes to it.
        /// </summary>
        Dictionary<String, String> m_service_delegate = new Dictionary<string, string>();

        private Server m_server = null;

        public Fc3ServiceDelegate()
        {
            m_server = new Server(serviceServer, this);

            Components.UI.Shortcuts.Shortcuts shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();

            shortcuts.AttachToShortcut("send_to_service", new EventHandler<ShortcutEventArgs>(
                OnSendToServiceShortcut));
        }

        private void RegisterService(String service, String ip)
        {
            // Both values are escaped so that quotes or angle brackets in them cannot break the
            // attribute syntax of the message.
            String msgString = "<register service=\"" + SecurityElement.Escape(service) + "\" ip=\"" + SecurityElement.Escape(ip) + "\"/>";
            Xml msg = new Xml(msgString);
            using (msg)
            {
                msg.Send(serviceServer);
            }
        }

        private void OnSendToServiceShortcut(object sender, ShortcutEventArgs e)
        {
            if (e != null)
            {
                String destination = null;
                String msgString = null;

                // A missing key leaves the value null. A null or unregistered destination means
                // nothing is sent.
                if (e.HasValue("destination")) destination = (String)e.GetValue("destination");
                if (e.HasValue("message")) msgString = (String)e.GetValue("message");

                if (destination != null && m_service_delegate.ContainsKey(destination))
                {
                    Xml msg = new Xml(msgString);
                    using (msg)
                    {
                        // The shortcut's message text is sent as is to the address registered for
                        // the destination.
                        msg.Send(m_service_delegate[destination]);
                    }
                }
            }
        }

        public override void ProcessXml(Xml p_msg)
        {
            String str = p_msg.GetDataString();

            XmlTree tree = new XmlTree(str);

            try
            {
                String type = tree.Type();
                if (type != null)
                {
                    if (type == "register")
                    {
                        String service = "";
                        String ip = "";

                        // Attributes are read by position, so service has to be the first
                        // attribute and ip the second. In any other order, the value stays empty.
                        if (tree.ParameterKey(0) == "service") service = tree.ParameterValue(0);
                        if (tree.ParameterKey(1) == "ip") ip = tree.ParameterValue(1);

                        // A message with no service name changes nothing.
                        if (!String.IsNullOrEmpty(service))
                        {
                            if (m_service_delegate.ContainsKey(service))
                            {
                                // For a known service, a non-empty ip replaces its address and an
                                // empty ip removes it. For example, registering with ip=""
                                // deregisters the service.
                                if (!String.IsNullOrEmpty(ip))
                                    m_service_delegate[service] = ip;
                                else
                                    m_service_delegate.Remove(service);
                            }
                            else
                            {
                                // An unknown service with an empty ip is not added.
                                if (!String.IsNullOrEmpty(ip))
                                    m_service_delegate.Add(service, ip);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The tree is disposed even when reading its type or parameters throws.
                if (tree != null) tree.Dispose();
            }
        }   // END ProcessXml()
    }
}
