/*
 * Bridges XML messaging to a named communications Server. Outgoing XML strings are sent to a
 * destination, and incoming messages are parsed into an XElement and handed to an
 * IXmlMessageReceiver. The Server is created either in the constructor or lazily on the first
 * send, depending on initializeOnSend.
 */
using System.Xml.Linq;
using FrameWork.Communication3.CLR;

namespace Modules2.Replay.WPF
{
    public class XmlCommunicationServer : CommunicationsServerInterface
    {
        IXmlMessageReceiver _receiver;
        string _name;
        bool _initializeOnSend;
        Server _server;

        public XmlCommunicationServer (IXmlMessageReceiver receiver, string serverName, bool initializeOnSend)
        {
            _receiver = receiver;
            _name = serverName;
            _initializeOnSend = initializeOnSend;

            if (!_initializeOnSend)
            {
                // Eager mode. In lazy mode no Server exists until the first Send.
                this.Initialize();
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public void Send (string destination, bool async, XElement xml)
        {
            this.SendImpl(destination, async, xml.ToString());
        }

        public void Send (string destination, bool async, string xml)
        {
            this.SendImpl(destination, async, xml);
        }

        private void Initialize ()
        {
            // The null check makes Initialize idempotent, so repeated sends reuse one Server.
            if (_server == null)
            {
                _server = new Server(_name, this);
            }
        }

        private void SendImpl (string destination, bool async, string xml)
        {
            // Makes sure the Server exists before sending in lazy mode. In eager mode this call
            // does nothing.
            this.Initialize();

            new Xml(xml).Send(destination);
        }

        #region CommunicationsServerInterface methods

        public override void ProcessXml (Xml msg)
        {
            if (_receiver == null)
            {
                return;
            }

            string datastr = msg.GetDataString();
            XElement data = null;
            // A payload that is not well-formed XML is dropped silently, so the receiver only ever
            // sees parsed elements.
            try
            {
                data = XElement.Parse(datastr);
            }
            catch (System.Xml.XmlException)
            {
            }
            if (data != null)
            {
                _receiver.ReceiveXml(data);
            }
        }

        #endregion
    }
}
