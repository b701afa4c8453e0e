/*
 * Contract for any object that accepts an XML element handed to it.
 */
using System.Xml.Linq;

namespace Modules2.Replay.WPF
{
    public interface IXmlMessageReceiver
    {
        void ReceiveXml(XElement xml);
    }
}
