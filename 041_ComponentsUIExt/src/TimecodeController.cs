/*
 * Keeps the LTC timecode setting in sync with the session and the timecode server, and routes a
 * Line audio input to the timecode decoder. Changing EnableLTC raises PropertyChanged, sends a
 * timecode command and saves the value to the session. When a ds_inputs message names an input
 * starting with "Line", the UI thread maps that input to "timecode:frame", sets master volume to
 * 1.0 and sends the current timecode state.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

using System.Windows;
using System.Windows.Threading;

using FrameWork.Communication3.CLR;
using Components.UI.VideoControls;
using Components.UI.Config;

namespace Components.UI.Ext
{
    public class TimecodeController : IXmlMessageReceiver, INotifyPropertyChanged, IDisposable
    {
        readonly IExtApp m_App;
        XmlCommunicationServer m_XmlServer;

        const string DSInputServer = "ds_input:command";
        const string TimeCodeServer = "timecode:command";

        /// <summary>
        /// Set on the UI thread once a Line input id has been seen; RouteSystemAudio does nothing
        /// before that.
        /// </summary>
        private bool m_b_have_ds_input_ids = false;
        private bool _EnableLTC;

        #region Construction and Cleanup

        public TimecodeController(string xmlServerName)
        {
            // The XML server is created and the session setting read only when the application
            // implements IExtApp; otherwise the instance does neither.
            m_App = Application.Current as IExtApp;
            if (m_App != null)
            {
                m_XmlServer = new XmlCommunicationServer(this, xmlServerName, false);
                string enableLtc = SessionHandler.GetSessionHandler().GetAttribute("EnableLTC");
                if (!String.IsNullOrEmpty(enableLtc))
                {
                    // Assigning through the property means a stored "true" also sends the timecode
                    // command and writes the setting back. A stored "false" matches the default
                    // and sends nothing. Text other than true or false makes bool.Parse throw.
                    EnableLTC = bool.Parse(enableLtc);
                }
            }

        }

        /// <summary>
        /// Reads the setting but creates no XML server.
        /// </summary>
        public TimecodeController()
        {
            string enableLtc = SessionHandler.GetSessionHandler().GetAttribute("EnableLTC");
            if (!String.IsNullOrEmpty(enableLtc))
            {
                EnableLTC = bool.Parse(enableLtc);
            }
        }
        #endregion

        #region Public Methods

        public bool EnableLTC
        {
            get
            {
                return _EnableLTC;
            }
            set
            {
                // Setting the current value again does nothing, so there is no duplicate
                // notification or command.
                if (_EnableLTC == value)                
                { return; }
                _EnableLTC = value;
                NotifyPropertyChanged("EnableLTC");
                SendLTCEnableCommand(); 
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Does nothing until a Line input id has been found. The enabled attribute follows the
        /// EnableLTC setting.
        /// </summary>
        private void RouteSystemAudio(string ds_lineID)
        {
            if (!m_b_have_ds_input_ids)
            { return; }
            // route Line In source
            XElement xml = new XElement("ds_inputs",
                new XElement("mapping",
                    new XAttribute("id", ds_lineID),
                    new XElement("destination",
                        new XAttribute("name", "timecode:frame")
                    )
                )
            );
            m_XmlServer.Send(DSInputServer, true, xml.ToString());

            // send master volume
            XElement elemVolume = new XElement("master_hw_volume_ratio",
                new XAttribute("value", "1.0")
            );
            m_XmlServer.Send(DSInputServer, true, elemVolume.ToString());

            // enable timecode
            int line_id = -1;
            // For id "3" the timecode command is sent; for a non-numeric or negative id, only the
            // mapping and volume are sent.
            if (Int32.TryParse(ds_lineID, out line_id) && line_id >= 0)
            {
                // XAttribute writes the bool as "true" or "false".
                XElement elemTimecode = new XElement("timecode",
                    new XAttribute("enabled", _EnableLTC),
                    new XAttribute("offset_10ns", "0")
                );
                m_XmlServer.Send(TimeCodeServer, true, elemTimecode.ToString());
            }
        }

        private void SendLTCEnableCommand()
        {
            // Sent as an Xml message rather than through m_XmlServer, so it also works for an
            // instance built without a server.
            Xml liveMessage = new Xml(new XElement("timecode",
                new XAttribute("enabled", _EnableLTC),
                new XAttribute("offset_10ns", "0")
            ).ToString());
            
            liveMessage.Send(TimeCodeServer);

            // bool.ToString gives "True" or "False", which bool.Parse in the constructors accepts.
            SessionHandler.GetSessionHandler().SetAttribute("EnableLTC", EnableLTC.ToString(), true);
        }


        public void ReceiveXml(XElement xml)
        {
            if (xml.Name == "ds_inputs")
            {
                string ds_line_ID = string.Empty;
                foreach (var e in xml.Elements())
                {
                    // When several inputs match, the id of the last one wins.
                    if (e.Name == "ds_input" && ((string)e.Attribute("name")).StartsWith("Line"))
                    {
                        ds_line_ID = (string)e.Attribute("id");
                    }
                }
                // BeginInvoke returns at once. The flag and routing are applied later on the UI
                // thread, and nothing happens if no Line input was found.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // found the line in's ds id
                    if (!String.IsNullOrEmpty(ds_line_ID))
                    {
                        m_b_have_ds_input_ids = true;
                        RouteSystemAudio(ds_line_ID);
                    }
                }));
             }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        #region IDisposable Members
        private bool _Disposed = false;

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call disposes the server.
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
