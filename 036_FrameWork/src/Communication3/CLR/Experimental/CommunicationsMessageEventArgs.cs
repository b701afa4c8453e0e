/*
 * Event arguments that hold one native-backed Xml message, built either from a string or around an
 * existing Xml. They expose the message text and release the held reference on Dispose.
 */
using System;
using System.Runtime.ConstrainedExecution;

namespace FrameWork.Communication3.CLR.Experimental
{
    public sealed class CommunicationsMessageEventArgs : EventArgs, IDisposable
    {
        private Xml m_Message;

        public Xml XmlData
        {
            get { return m_Message; }
            private set { m_Message = value; }
        }

        public string Message
        {
            get
            {
                // The field is copied to a local first, and an empty string is returned rather
                // than null when the message was released by Dispose or was passed in as null.
                Xml msg = m_Message;
                if (msg != null)
                {
                    return msg.GetDataString();
                }
                return "";
            }
        }

        public CommunicationsMessageEventArgs(string message)
        {
            m_Message = new Xml(message);
        }

        public CommunicationsMessageEventArgs(Xml message)
        {
            m_Message = message;
        }

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            // The field is cleared before Release, so a second Dispose finds null and does not
            // release the message twice.
            Xml msg = m_Message;
            m_Message = null;
            if (msg != null)
            {
                msg.Release();
            }
        }

        #region IDisposable Members

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                MangagedDestructor();
            }
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
