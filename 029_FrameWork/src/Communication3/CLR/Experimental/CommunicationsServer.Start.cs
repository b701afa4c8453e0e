using System;
using FrameWork.Communication3.xml;

namespace FrameWork.Communication3.CLR.Experimental
{
    public delegate void CommunicationsMessageEventHandler(Object sender, CommunicationsMessageEventArgs e);

    public delegate void CommunicationsCallback(Object sender, CommunicationsCallbackEventArgs e);

    public sealed partial class CommunicationsServer
    {
        unsafe unmanagedXmlInterface* m_pUnmanagedInterface;

        /// <summary>
        /// Holds appName on the bus; each message sent to it raises CommunicationsReceived.
        /// </summary>
        public unsafe CommunicationsServer(String appName)
        {
            m_AppName = appName;
            m_Retries = 3;
            m_pUnmanagedInterface = ((unmanagedXmlInterface*)NativeHeap.New((uint)sizeof(unmanagedXmlInterface)))->Construct(p_msg => Process_Xml(new Xml(p_msg)));
            receive* memory = (receive*)NativeHeap.New((uint)sizeof(receive));
            fixed (char* p_name = appName)
                m_pUnmanagedServer = memory->Construct(p_name, m_pUnmanagedInterface, false);
        }

        /// <summary>
        /// Frees the name and stops delivery; later sends fail.
        /// </summary>
        public unsafe void Shutdown()
        {
            if (m_IsShutdown)
                return;
            m_IsShutdown = true;
            m_pUnmanagedServer->Dispose();
            NativeHeap.Delete(m_pUnmanagedServer);
            m_pUnmanagedInterface->m_thread.stop_and_wait();
            NativeHeap.Delete(m_pUnmanagedInterface);
        }

        void NetsendThread(Object state)
        {
            SendData args = (SendData)state;
            args.m_CompletedSucessfully = Send(args.m_Data, args.m_Endpoint);
            args.m_Completed = true;
            if (args.m_Callback != null)
                args.m_Callback(this, new CommunicationsCallbackEventArgs(args.m_CompletedSucessfully, args.m_Data, args.m_Endpoint));
        }

        void BroadcastThread(Object state)
        {
            SendData args = (SendData)state;
            args.m_CompletedSucessfully = Send(args.m_Data, args.m_Endpoint);
            args.m_Completed = true;
        }
    }
}
