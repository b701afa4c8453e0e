/*
 * Immutable event arguments carrying a completion flag, an XML text payload and an endpoint
 * string. The constructor sets all three, and the properties only read them back.
 */
using System;

namespace FrameWork.Communication3.CLR.Experimental
{
    public sealed class CommunicationsCallbackEventArgs : EventArgs
    {
        private bool m_Completed;
        private string m_XmlData;
        private string m_Endpoint;

        /// <summary>
        /// Returns the completed flag exactly as it was passed to the constructor.
        /// </summary>
        public bool Competed
        {
            get { return m_Completed; }
        }

        public string XmlData
        {
            get { return m_XmlData; }
        }

        public string EndPoint
        {
            get { return m_Endpoint; }
        }

        public CommunicationsCallbackEventArgs(bool completed, string xmlData, string endPoint)
        {
            m_Completed = completed;
            m_XmlData = xmlData;
            m_Endpoint = endPoint;
        }
    }
}
