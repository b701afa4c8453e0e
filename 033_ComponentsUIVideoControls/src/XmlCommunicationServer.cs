/*
 * Bridges XElement-based callers to the communication library. Outgoing XML is wrapped in an Xml
 * message and sent to a named destination, and incoming messages arrive in ProcessXml, are parsed,
 * and are handed to the receiver. Depending on initializeOnSend, the underlying Server is created
 * either in the constructor or on the first send.
 */
namespace Components.UI.VideoControls
{
    using System.Xml;
    using System.Xml.Linq;
    using FrameWork.Communication3.CLR;

    public class XmlCommunicationServer : CommunicationsServerInterface
    {
        private IXmlMessageReceiver _receiver;
        private string _name;
        private bool _initializeOnSend;

        private Server _server;

        /// <summary>
        /// With initializeOnSend false, the server is created immediately; otherwise creation waits
        /// until the first Send.
        /// </summary>
        public XmlCommunicationServer(IXmlMessageReceiver receiver, string serverName, bool initializeOnSend)
        {
            _receiver = receiver;
            _name = serverName;
            _initializeOnSend = initializeOnSend;

            if (!_initializeOnSend)
            {
                Initialize();
            }
        }


        public string Name
        {
            get { return _name; }
        }

        public void Send(string destination, bool async, XElement xml)
        {
            SendImpl(destination, async, xml.ToString());
        }

        public void Send(string destination, bool async, string xml)
        {
            SendImpl(destination, async, xml);
        }

        /// <summary>
        /// The null check makes repeated calls harmless, so every send can call this method.
        /// </summary>
        private void Initialize()
        {
            if (_server == null)
            {
                _server = new Server(_name, this);
            }
        }

        private void SendImpl(string destination, bool async, string xml)
        {
            Initialize();

            Xml msg = new Xml(xml);

            msg.Send(destination);
        }


        // implement CommunicationsServerInterface...

        override public void ProcessXml(Xml msg)
        {
            // Messages are dropped silently when there is no receiver or when the data is not
            // well-formed XML.
            if (_receiver == null)
                return;

            string xml_string = msg.GetDataString();

            XElement element = null;

            try
            {
                element = XElement.Parse(xml_string);
            }
            catch (System.Xml.XmlException) { }

            if (element != null)
                _receiver.ReceiveXml(element);
        }
    }
}
