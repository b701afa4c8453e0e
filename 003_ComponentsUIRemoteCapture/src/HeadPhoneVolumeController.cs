/*
 * Keeps the headphone volume as a percentage, stores it in the session, and sends it as a hardware
 * volume ratio. The constructor opens the XmlCommunicationServer and then restores the last
 * volume, or uses 100 when none is stored. Each changed value goes through SendXml, which saves it
 * and sends the message, and only then raises PropertyChanged.
 */
using System;
using System.ComponentModel;

using System.Xml.Linq;
using Components.UI.VideoControls;
using Components.UI.Config;


namespace Components.UI.RemoteCapture
{
    public class HeadPhoneVolumeController : IXmlMessageReceiver, INotifyPropertyChanged, IDisposable
    {
        #region Member Variables

        private double m_HeadPhoneVolume;
        /// <summary>
        /// Every volume message is sent to this address.
        /// </summary>
        private string m_dest_svr_name = "ds_output:command";
        private XmlCommunicationServer m_XmlServer;
        private bool _Disposed;

        #endregion

        #region Constructor
        public HeadPhoneVolumeController()
        {
            m_XmlServer = new XmlCommunicationServer(this, "UI|ds_output:response", false);

            // get last value from the session handler
            string value = SessionHandler.GetSessionHandler().GetAttribute("Phone_Volume");

            // double.Parse here and volume.ToString in SendXml both use the current culture, so
            // the stored text parses back under the same culture.
            if (!string.IsNullOrEmpty(value))
                this.HeadPhoneVolume = double.Parse(value);
            else
                this.HeadPhoneVolume = 100.0;
                                                       }
        #endregion
        
        #region public properties
        public double HeadPhoneVolume
        {
            get
            {
                return m_HeadPhoneVolume;
            }

            set
            {
                if (m_HeadPhoneVolume == value)
                    return;

                m_HeadPhoneVolume = value;
               
                // Sends the message and saves the value before listeners are notified.
                SendXml(m_HeadPhoneVolume);
                NotifyPropertyChanged("HeadPhoneVolume");
            }
        }
        #endregion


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
        private void SendXml(double volume)
        {
            //Update the Session Handler with this value!
                    SessionHandler.GetSessionHandler().SetAttribute("Phone_Volume", volume.ToString(), true);

            // Percent is converted to a fraction: a volume of 75 is sent as value="0.75".
            XElement xDoc = new XElement(XName.Get("master_hw_volume_ratio"), new XAttribute(XName.Get("value"), volume / 100.00));
            m_XmlServer.Send(m_dest_svr_name, false, xDoc.ToString());

        }
        #endregion
        
        #region IXmlMessageReceiver Implementation
        /// <summary>
        /// Responses on "UI|ds_output:response" are accepted and ignored.
        /// </summary>
        public void ReceiveXml(XElement xml)
        {
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// After disposal the server is null, so HeadPhoneVolume must not be set again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
    }
}
