/*
 * Keeps the headphone audio-source selection, stores it in the session, and sends XML routing
 * commands when it changes. The constructor opens an XmlCommunicationServer, restores the last
 * selection from SessionHandler, and then sends the routing once. Every later change goes through
 * the HeadPhoneAudioSelection setter, which raises PropertyChanged, saves the value and re-sends
 * the routing. SendDSAudioRouting_NDI sends two messages in a fixed order: the first removes the
 * current destination and the second adds it again with the new input. Dispose releases the
 * server, so the setter must not be used after Dispose.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

using Components.UI.VideoControls;
using Components.UI.Config;

namespace Components.UI.RemoteCapture
{
    public class AudioController : IXmlMessageReceiver, INotifyPropertyChanged, IDisposable
    {
        #region Member Variables
        private int m_HeadPhoneAudioSelection;
        /// <summary>
        /// Address that every routing message is sent to; the constructor only creates the server
        /// when this is non-empty.
        /// </summary>
        private string m_dest_svr_name = "audio_control:command";
        private XmlCommunicationServer m_XmlServer;
        private RemoteCaptureApp m_App;

        /// <summary>
        /// Destination name used in both the remove and add messages, built as "ds_output|0:frame".
        /// </summary>
        private string m_ds_output_name;
        private bool _Disposed;
        #endregion

        #region Constructor
        public AudioController()
        {
        // Holds null if the running application is not a RemoteCaptureApp; the range check in
        // SendDSAudioRouting_NDI reads NumSwitcherInputs from it.
        m_App = System.Windows.Application.Current as RemoteCaptureApp;
        m_ds_output_name = string.Format("ds_output|{0}:frame", 0);

        if (!string.IsNullOrEmpty(m_dest_svr_name))
        {
            m_XmlServer = new XmlCommunicationServer(this, "UI|audio_control:response", false);
        }

        // get last value from the session handler
        string value = SessionHandler.GetSessionHandler().GetAttribute("HeadPhonesSelection");
        // int.Parse throws a FormatException if the stored text is not an integer.
        if (!string.IsNullOrEmpty(value))
            this.HeadPhoneAudioSelection = int.Parse(value);

        // The setter returns early when the value is unchanged, so a stored "0" or a missing value
        // never reaches it; this call sends the routing in those cases too.
        SendDSAudioRouting_NDI();
        }
        #endregion

        public int HeadPhoneAudioSelection
        {
            get
            {
                return m_HeadPhoneAudioSelection;
            }
            set
            {
                // Unchanged values send nothing and do not rewrite the session.
                if (m_HeadPhoneAudioSelection == value)
                    return;

                m_HeadPhoneAudioSelection = value;
                NotifyPropertyChanged("HeadPhoneAudioSelection");

                //Update the Session Handler with this value!
                SessionHandler.GetSessionHandler().SetAttribute("HeadPhonesSelection", HeadPhoneAudioSelection.ToString(), true);

                SendDSAudioRouting_NDI();
            }
        }

        // Required by IXmlMessageReceiver
        public void ReceiveXml(XElement xml)
        {         
        }

        #region INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used by the ViewModel to inform the Views something has changed.
        /// </summary>
        /// <param name="property"></param>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion
                                                                                        
        #region NDI-based AVDECC Api
        //NDI-based avdecc arch
        private void SendDSAudioRouting_NDI()
        {
        // Accepts only 0 to NumSwitcherInputs - 1; a negative or too-large selection sends no
        // messages, not even the remove.
        int headphoneAudioSelection = m_HeadPhoneAudioSelection;
        if ((headphoneAudioSelection < 0) || (headphoneAudioSelection >= m_App.NumSwitcherInputs))
            return;

        // remove previous audio selection
        XElement xDoc = new XElement(XName.Get("audio_update"));

        xDoc.Add(
            new XElement(XName.Get("audio"),
                new XElement(XName.Get("remove_destination"), new XAttribute(XName.Get("name"), m_ds_output_name))));

        // The remove is sent before the add so the destination is not left attached to the old
        // input.
        m_XmlServer.Send(m_dest_svr_name, false, xDoc.ToString());

        // add new audio selection
        xDoc = new XElement(XName.Get("audio_update"));

        // Input and output both take the selection: selection 2 gives add_destination
        // name="ds_output|0:frame" in="2" out="2".
        xDoc.Add(
            new XElement(XName.Get("audio"),
                new XElement(XName.Get("add_destination"), new XAttribute(XName.Get("name"), m_ds_output_name), new XAttribute(XName.Get("in"), headphoneAudioSelection), new XAttribute(XName.Get("out"), headphoneAudioSelection))));

        m_XmlServer.Send(m_dest_svr_name, false, xDoc.ToString());
        }
        #endregion
   
        #region Dispose Implementation
        public void Dispose()
        {
        Dispose(true);
        GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
        // The _Disposed flag makes a second Dispose call do nothing.
        if (!_Disposed)
        {
            if (disposing)
            {
                if (m_XmlServer != null)
                {
                    m_XmlServer.Dispose();
                    m_XmlServer = null;
                }
            }

            _Disposed = true;
        }
        }
        #endregion
    }
}
