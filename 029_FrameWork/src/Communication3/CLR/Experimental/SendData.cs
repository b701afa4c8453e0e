/*
 * Per-request state handed to a thread-pool work item: message text, target endpoint, owning
 * server, optional callback and completion flags.
 */
using System;

namespace FrameWork.Communication3.CLR.Experimental
{
    class SendData
    {
        public bool m_Completed;
        public bool m_CompletedSucessfully;
        public String m_Data;
        public string m_Endpoint;
        public CommunicationsServer m_Server;
        public CommunicationsCallback m_Callback;
    }
}
