/*
 * Builds tee_update XML commands that assign, remove or set latency on video and audio tee
 * connections. It sends them to "tee:command" through an XmlCommunicationServer registered as
 * "tee:response". Tee endpoints are enum values: the IndexTo helpers add a 0-based index to an
 * enum base, and GetTeeIndex writes the enum's numeric value into the XML. Replies are received,
 * but ReceiveXml does nothing with them.
 */
using FrameWork.Communication3.CLR;
using System.Xml.Linq;

namespace Components.UI.VideoControls
{
    public struct TeeGroupDefinition
    {
        public bool HasResend;
        public string Name;
        public int Size;

        public TeeGroupDefinition(string name, int size, bool hasResend)
        {
            Name = name;
            Size = size;
            HasResend = hasResend;
        }
    }

    public struct TeeMapping
    {
        public int In;
        public bool Resend;
        public int Out;

        public TeeMapping(int inp, int outp)
        {
            In = inp;
            // This constructor always sets Resend to true.
            Resend = true;
            Out = outp;
        }
    }

    public class TeeConfig : IXmlMessageReceiver
    {
        private const string m_xml_dest_name = "tee:command";

        private XmlCommunicationServer m_XmlServer;

        /// <summary>
        /// Replies sent to tee:response arrive here and are discarded.
        /// </summary>
        public void ReceiveXml(XElement xml)
        {
        }

        public TeeConfig()
        {
            // Each instance opens its own server under the "tee:response" name.
            if (m_XmlServer == null)
                m_XmlServer = new XmlCommunicationServer(this, "tee:response", false);
        }

        public TeeInID_Video IndexToVidInID_NDI(int idx)
        {
            // Index 0 gives NDI_IN itself and index 2 the value two above it; the index is not
            // range-checked.
            return TeeInID_Video.NDI_IN + idx;
        }

        public TeeInID_Audio IndexToAudInID_NDI(int idx)
        {
            return TeeInID_Audio.NDI_IN + idx;
        }

        public TeeOutID_Video IndexToVidOutID_Swit(int idx)
        {
            return TeeOutID_Video.SWITCHER_IN + idx;
        }

        public TeeOutID_Video IndexToVidOutID_ExtOut(int idx)
        {
            return TeeOutID_Video.EXTERNAL_OUT + idx;
        }

        public TeeOutID_Audio IndexToAudOutID_Swit(int idx)
        {
            return TeeOutID_Audio.SWITCHER_IN + idx;
        }

        public void Clear(TeeInID_Video id)
        {
            // As the inline note says, inputs with a numeric value of 9 or more are left
            // untouched. The audio output overload uses the same limit, and video outputs use 17.
            if ((int)id >= 9)
                return; // Cannot clear the actual connection

            // The numeric enum value from GetTeeIndex is formatted into the in attribute.
            string xml = "<tee_update> <video> <remove in=\"{0}\" /> </video> </tee_update>";

            xml = string.Format(xml, GetTeeIndex(id));
	
	        m_XmlServer.Send(m_xml_dest_name, false, xml);
        }

        public void Clear(TeeInID_Audio id)
        {
            if ((int)id >= 9)
                return; // Cannot clear the actual connection

            string xml = "<tee_update> <audio> <remove in=\"{0}\" /> </audio> </tee_update>";

            xml = string.Format(xml, GetTeeIndex(id));
	
	        m_XmlServer.Send(m_xml_dest_name, false, xml);
        }

        public void Clear(TeeOutID_Video id)
        {
            // Video outputs have the higher limit, so values 9 through 16 can still be removed.
            if ((int)id >= 17)
                return; // Cannot clear the actual connection

            string xml = "<tee_update> <video> <remove out=\"{0}\" /> </video> </tee_update>";

            xml = string.Format(xml, GetTeeIndex(id));
	
	        m_XmlServer.Send(m_xml_dest_name, false, xml);
        }

        public void Clear(TeeOutID_Audio id)
        {
            if ((int)id >= 9)
                return; // Cannot clear the actual connection

            string xml = "<tee_update> <audio> <remove out=\"{0}\" /> </audio> </tee_update>";

            xml = string.Format(xml, GetTeeIndex(id));
	
	        m_XmlServer.Send(m_xml_dest_name, false, xml);
        }

        public void Route(TeeInID_Video id_in, TeeOutID_Video id_out)
        {
            // Sends one assign element; neither id is checked against the Clear limits.
            string xml = "<tee_update> <video> <assign in=\"{0}\" out=\"{1}\" /> </video> </tee_update>";

	        xml = string.Format(xml, GetTeeIndex(id_in), GetTeeIndex(id_out));
	
	        m_XmlServer.Send(m_xml_dest_name, false, xml);
        }

        public void Route(TeeInID_Audio id_in, TeeOutID_Audio id_out)
        {
            string xml = "<tee_update> <audio> <assign in=\"{0}\" out=\"{1}\" /> </audio> </tee_update>";

	        xml = string.Format(xml, GetTeeIndex(id_in), GetTeeIndex(id_out));
	
	        m_XmlServer.Send(m_xml_dest_name, false, xml);
        }

        public int GetTeeIndex(TeeInID_Video id)
        {
            return (int)id;
        }

        public int GetTeeIndex(TeeInID_Audio id)
        {
            return (int)id;
        }

        public int GetTeeIndex(TeeOutID_Video id)
        {
            return (int)id;
        }

        public int GetTeeIndex(TeeOutID_Audio id)
        {
            return (int)id;
        }

        /// <summary>
        /// input is written as given, not through GetTeeIndex. XAttribute formats the double delay
        /// with invariant rules, so the decimal separator is always a period.
        /// </summary>
        public void SendLatency( int input, double delay, bool isVideo )
        {
            XElement tee = new XElement("tee_update",
                new XElement("" + (isVideo ? "video" : "audio"),
                    new XElement("format",
                        new XAttribute("in", input),
                            new XAttribute("latency", delay))));

            m_XmlServer.Send(m_xml_dest_name, false, tee);
        }
    }
}
