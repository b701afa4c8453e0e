using System;
using FrameWork.Communication3;
using FrameWork.Communication3.xml;
using tree = FrameWork.xml.tree;

namespace FrameWork.Communication3.CLR
{
    public partial class Xml
    {
        public unsafe Xml(string xml_data)
        {
            m_ownsUnmanagedXml = true;
            message* memory = (message*)message.New(28);
            fixed (char* data = xml_data)
                m_pUnmanagedXml = memory->Construct(data, xml_data.Length);
        }

        /// <summary>
        /// Delivers the message to the server named dest ("Name:endpoint"); false when no server holds the name.
        /// </summary>
        public bool Send(string dest)
        {
            return Send(dest, 0);
        }

        /// <summary>
        /// As Send(dest), waiting at most timeout milliseconds for the server to take the message.
        /// </summary>
        public unsafe bool Send(string dest, uint timeout)
        {
            fixed (char* p_dest = dest)
                return m_pUnmanagedXml->send(p_dest, timeout);
        }
    }

    public partial class XmlTree
    {
        public unsafe XmlTree(string xml_data)
        {
            m_ownsUnmanagedXmlTree = true;
            tree* memory = (tree*)NativeHeap.New(56);
            try
            {
                fixed (char* data = xml_data)
                    m_pUnmanagedXmlTree = memory->Construct(data, xml_data.Length);
            }
            catch
            {
                NativeHeap.Delete(memory);
                throw;
            }
        }

        /// <summary>
        /// The value of the named parameter (attribute); empty when the node has none.
        /// </summary>
        public unsafe string ParameterValue(string name)
        {
            fixed (char* p_name = name)
                return new String(m_pUnmanagedXmlTree->parameter(p_name));
        }

        /// <summary>
        /// The name of the parameter (attribute) at this position, in document order; empty past the last.
        /// </summary>
        public unsafe string ParameterKey(int idx)
        {
            return new String(m_pUnmanagedXmlTree->parameter_key(idx));
        }

        /// <summary>
        /// The value of the parameter (attribute) at this position, in document order; empty past the last.
        /// </summary>
        public unsafe string ParameterValue(int idx)
        {
            return new String(m_pUnmanagedXmlTree->parameter_value(idx));
        }
    }

    public partial class Server
    {
        public Server(string name, CommunicationsServerInterface handler) : this(name, handler, false)
        {
        }

        /// <summary>
        /// Holds the name on the bus: each Xml sent to it reaches handler.ProcessXml on the handler's thread.
        /// </summary>
        public unsafe Server(string name, CommunicationsServerInterface handler, bool high_priority)
        {
            receive* memory = (receive*)NativeHeap.New((uint)sizeof(receive));
            fixed (char* p_name = name)
                m_pUnmanagedServer = memory->Construct(p_name, handler.m_uxi, high_priority);
        }
    }

    public abstract partial class CommunicationsServerInterface
    {
        protected unsafe CommunicationsServerInterface()
        {
            unmanagedXmlInterface* memory = (unmanagedXmlInterface*)NativeHeap.New((uint)sizeof(unmanagedXmlInterface));
            m_uxi = memory->Construct(p_msg => ProcessXml(new Xml(p_msg)));
        }
    }
}
