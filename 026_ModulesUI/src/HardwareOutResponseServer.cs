/*
 * Turns XML messages arriving at a named communication point into UI events. The constructor
 * creates a Server for that point with this object as its handler. ProcessXml parses each
 * message's data string: a refresh root queues RefreshRequested on the TCHDLive dispatcher, and a
 * genlock root updates IsGenlockFrameLocked and raises GenlockFrameLockedChanged. Failures are
 * reported through NotificationSystem instead of being thrown.
 */
using Components.UI.Config;
using Components.UI.Switcher;
using FrameWork.Communication3.CLR;
using System;
using System.Xml.Linq;

namespace Modules.UI
{
    public class HardwareOutResponseServer : CommunicationsServerInterface
    {
        public event EventHandler RefreshRequested;
        public event EventHandler GenlockFrameLockedChanged;

        Server m_server = null;
        TCHDLive m_par = null;
        /// <summary>
        /// Stays false until a genlock message whose is_frame_locked is true arrives.
        /// </summary>
        bool _IsGenlockFrameLocked = false;
        public bool IsGenlockFrameLocked
        {
            get { return _IsGenlockFrameLocked; }
            set { _IsGenlockFrameLocked = value; }
        }

        public HardwareOutResponseServer(string CommPointName, TCHDLive par)
        {
            m_server = new Server(CommPointName, this);
            m_par = par;
        }

        public override void ProcessXml(Xml p_msg)
        {
            XElement dataXml = null;
            try
            {
                dataXml = XElement.Parse(p_msg.GetDataString());
            }
            catch { NotificationSystem.Instance.AddMessage("Incomplete Hardware Output Response."); return; }
            try
            {
                // The event is queued at Background priority, so subscribers run on the TCHDLive's
                // UI thread after this method returns. With no subscriber or no TCHDLive, the
                // message is dropped.
                if (dataXml != null && dataXml.Name == "refresh" && RefreshRequested != null && m_par != null)
                {
                    m_par.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => RefreshRequested.Invoke(this, EventArgs.Empty)));
                }
                if (dataXml != null && dataXml.Name == "genlock")
                {
                    // The match ignores case, so "TRUE" counts. A missing attribute or any other
                    // value leaves the flag unchanged and raises no event.
                    if ("false".Equals((string)dataXml.Attribute("is_frame_locked"), StringComparison.OrdinalIgnoreCase))
                    {
                        IsGenlockFrameLocked = false;
                        // Raised on the calling thread, even when the flag already held this
                        // value.
                        if (GenlockFrameLockedChanged != null)
                            GenlockFrameLockedChanged.Invoke(this, EventArgs.Empty);
                    }
                    else if ("true".Equals((string)dataXml.Attribute("is_frame_locked"), StringComparison.OrdinalIgnoreCase))
                    {
                        IsGenlockFrameLocked = true;
                        if (GenlockFrameLockedChanged != null)
                            GenlockFrameLockedChanged.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch { NotificationSystem.Instance.AddMessage("Hardware Output Parsed, but failed to process."); }
        }
    }
}
