using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Framework.UI;

namespace Modules2.Replay.WPF
{
    ///<summary>
    ///Holds the output time codes for 3rd party clients.
    ///</summary>
    public class TimecodeServer : IXmlMessageReceiver
    {
        ///<summary>
        ///A lock object to lock the time code client list.
        ///</summary>
        private Object m_TcClientsLockObject = new Object();

        /// <summary>
        /// Publishes the output time codes to registered clients. Model events queue TcUpdate
        /// objects, and a background thread sends them as XML.
        /// </summary>
        private MainModel m_mainModel;

        private XmlCommunicationServer m_XmlServer;

        private List<TcClient> m_TcClientList;

        private App m_App;

        ///<summary>
        ///A queue to hold the messages we send to our 3rd party client.
        ///</summary>
        private Queue<TcUpdate> m_TcUpdateQueue = new Queue<TcUpdate>();

        ///<summary>
        ///Lock object for controlling access to the time code update queue.
        ///</summary>
        private Object m_lockTcUpdateOueue = new Object();

        ///<summary>
        ///Array to store the state of various events
        ///</summary>
        private ManualResetEvent[] m_TcEvents = new ManualResetEvent[(int)TimecodeEventTypes.NumberOfTimecodeEvents];

        ///<summary>
        ///Used as an index for accessing the states of Timecode events
        ///in m_TcEvents.
        ///</summary>
        private enum TimecodeEventTypes
        {
            TimecodeUpdated = 0,
            ThreadExit,
            NumberOfTimecodeEvents
        }

        ///<summary>
        ///TimecodeServer constructor.
        ///</summary>
        ///<param name="input_response">
        ///Our response input name.
        ///</param>
        ///<param name="controller">
        ///The MainController.
        ///</param>
        public TimecodeServer(string input_response, MainController controller)
        {
            m_TcClientList = new List<TcClient>();
            m_mainModel = controller.Model;
            m_App = Application.Current as App;            

            if (m_mainModel != null)
            {
                m_mainModel.PropertyChanged += this.OnMainModelPropertyChanged;
                for (int i = 0; i < m_mainModel.NumOutputs; i++)
                {
                    if (m_mainModel.Output(i) != null)
                    {
                        m_mainModel.Output(i).PropertyChanged += this.OnOutputModelPropertyChanged;
                        m_mainModel.Output(i).HUD.UpdatedEvent += this.OnHudModelPropertyChanged;
                    }
                }
            }

            // The exit event is set on session save-for-exit. The thread is also a background
            // thread, so it never holds up shutdown.
            Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += this.OnTimecodeServerSaveForExit;

            m_XmlServer = new XmlCommunicationServer(this, input_response, false);

            // The events must exist before the thread starts, because WaitAny fails on null
            // handles.
            for (int i = 0; i < (int)TimecodeEventTypes.NumberOfTimecodeEvents; i++)
            {
                m_TcEvents[i] = new ManualResetEvent(false);
            }

            new Thread(this.TimecodeThreadProc)
            {
                Name = "UI.3PTimecodeServer",
                Priority = ThreadPriority.Normal,
                IsBackground = true
            }.Start();
        }

        private void OnTimecodeServerSaveForExit(object sender, EventArgs e)
        {
            // Tell the timecode thread to exit.
            m_TcEvents[(int)TimecodeEventTypes.ThreadExit].Set();
        }

        ///<summary>
        ///EvenHandler for the TimeCodeSource object.
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        private void OnCurrentMasterTimecodeChanged(object sender, EventArgs e)
        {
            if (e == null)
            {
                return;
            }

            UpdateTimeCodeInfo();            
        }

        ///<summary>
        ///EvenHandler for an output model.
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        private void OnOutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if ((e.PropertyName == "ActiveMode") ||
                (e.PropertyName == "LiveCamera"))
            {
                UpdateTimeCodeInfo();
            }
        }

        ///<summary>
        ///EvenHandler for the hud model.
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        private void OnHudModelPropertyChanged(object sender, EventArgs e)
        {
            UpdateTimeCodeInfo();
        }

        ///<summary>
        ///EvenHandler for the main model.
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        private void OnMainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((e == null) || (m_mainModel == null))
            {
                return;
            }

            if ((e.PropertyName == "ActiveOutput") ||
                (e.PropertyName == "SynchronizedOutputs") ||
                (e.PropertyName == "TotalSecondsRecorded"))
            {
                UpdateTimeCodeInfo();
            }
        }

        ///<summary>
        ///Fetches time codes for the visible outputs and then send them to
        ///our connected client.
        ///</summary>
        private void UpdateTimeCodeInfo()
        {
            try
            {
                // Nothing is queued while no client is registered, so the queue only grows while
                // clients exist.
                if ((m_mainModel == null) || (m_TcClientList.Count == 0))
                {
                    return;
                }

                TcUpdate tcUpdate = new TcUpdate();

                for (int i = 0; i < m_mainModel.NumOutputs; i++)
                {
                    if (m_mainModel.Output(i) != null)
                    {
                        // Live outputs show the recording time at the HUD frame rate, falling back
                        // to the app setting. Other outputs show their HUD item time code. Output
                        // 0 fills A and every later output fills B, so with more than two outputs
                        // the last one wins.
                        if (m_mainModel.Output(i).ActiveMode == OutputModel.Mode.eLive)
                        {
                            int frameCount;
                            double frameRate, frameTime;
                            m_mainModel.GetRecordingStatus(out frameCount, out frameRate, out frameTime);

                            var lFrameRate = m_mainModel.Output(i).HUD != null ?
                                m_mainModel.Output(i).HUD.CurrentItemFrameRate : m_App.Settings.FrameRate;

                            string timeCodeString = TimeCodeUtilities.ConvertSecondsToString(frameTime, lFrameRate).TrimStart();
                            if (i == 0)
                            {
                                tcUpdate.OutATimeCode = timeCodeString;
                            }
                            else
                            {
                                tcUpdate.OutBTimeCode = timeCodeString;
                            }
                        }
                        else
                        {
                            // Unlike the live branch, this has no null check on HUD. An exception
                            // here is caught below and only reported.
                            string timeCodeString = TimeCodeUtilities.ConvertSecondsToString(m_mainModel.Output(i).HUD.CurrentItemTimecode, m_mainModel.Output(i).HUD.CurrentItemFrameRate).TrimStart();
                            if (i == 0)
                            {
                                tcUpdate.OutATimeCode = timeCodeString;
                            }
                            else
                            {
                                tcUpdate.OutBTimeCode = timeCodeString;
                            }
                        }
                    }
                }

                UpdateTcUpdateQueue(tcUpdate);
            }
            catch (Exception e)
            {
                NotificationSystem.Instance.AddMessage("TimecodeServer Exception while UpdateTimeCodeInfo: " + e.Message, PriorityLevel.GeneralProgress);
            }
        }

        private void UpdateTcUpdateQueue(TcUpdate update)
        {
            lock (m_lockTcUpdateOueue)
            {
                // The event is set inside the lock so the consumer's Reset cannot slip between the
                // enqueue and the Set.
                m_TcUpdateQueue.Enqueue(update);
                m_TcEvents[(int)TimecodeEventTypes.TimecodeUpdated].Set();
            }
        }

        ///<summary>
        ///Fetches the next time code off of the time code queue (m_TcUpdateQueue) and
        ///sends the value, along with the time code's identifier, to the clients.
        ///Runs until the exit event is signalled.
        ///</summary>
        private void TimecodeThreadProc()
        {
            // The loop ends on the exit event or any other index. The event stays set while items
            // remain, so each wake sends one update.
            while (WaitHandle.WaitAny(m_TcEvents) == (int)TimecodeEventTypes.TimecodeUpdated)
            {
                // If the client list is empty, the event stays set and the loop keeps spinning
                // until a client arrives or the queue is drained.
                if (m_TcUpdateQueue.Count > 0 && m_TcClientList.Count > 0)
                {
                    TcUpdate update;

                    lock (m_lockTcUpdateOueue)
                    {
                        update = m_TcUpdateQueue.Dequeue();
                        // Did we empty the queue?
                        if (m_TcUpdateQueue.Count == 0)
                        {
                            m_TcEvents[(int)TimecodeEventTypes.TimecodeUpdated].Reset();
                        }
                    }
                    XElement xml = new XElement("timecode_update",
                            new XAttribute("outA_tc", update.OutATimeCode),
                            new XAttribute("outB_tc", update.OutBTimeCode));

                    SendToClients(xml.ToString());
                }
            }
        }

        ///<summary>
        ///This method sends a message to each of the clients we have
        ///connected to our socket server.
        ///</summary>
        ///<param name="msg">
        ///A string to send to the client in XML format.
        ///</param>
        private void SendToClients(String msg)
        {
            using (FrameWork.Communication3.CLR.Xml send_msg = new FrameWork.Communication3.CLR.Xml(msg))
            {
                // Checking msg data integrity
                send_msg.GetDataString();

                List<TcClient> badClients = new List<TcClient>();

                lock (m_TcClientsLockObject)
                {
                    foreach (TcClient current_client in m_TcClientList)
                    {
                        if (!send_msg.Send(current_client.Name))
                        {
                            current_client.NumFailures++;
                        }
                        else
                        {
                            current_client.NumFailures = 0;
                        }

                        // A client is dropped after two sends in a row fail. Any success resets
                        // its count.
                        if (current_client.NumFailures > 1)
                        {
                            badClients.Add(current_client);
                        }
                    }

                    foreach (TcClient badClient in badClients)
                    {
                        m_TcClientList.Remove(badClient);
                    }
                }
            }
        }

        ///<summary>
        ///Interface for IXmlMessageReceiver
        ///</summary>
        ///<param name="xml"></param>
        public void ReceiveXml(XElement xml)
        {
            if (xml.Name == "new_tc_client")
            {
                bool found = false;

                if (xml.Attribute("name") != null)
                {
                    String clientName = xml.Attribute("name").Value;

                    lock (m_TcClientsLockObject)
                    {
                        foreach (TcClient client in m_TcClientList)
                        {
                            if (client.Name == clientName)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found == false)
                        {
                            m_TcClientList.Add(new TcClient(clientName));
                            // A new client gets the current time codes at once. This runs while
                            // holding the client lock, but the client lock is not taken inside it.
                            UpdateTimeCodeInfo();
                        }
                    }
                }
            }
            else if (xml.Name == "remove_tc_client")
            {
                if (xml.Attribute("name") != null)
                {
                    string removeName = xml.Attribute("name").Value;
                    lock (m_TcClientsLockObject)
                    {
                        // ToList takes a copy so removing entries does not break the enumeration.
                        // Every entry with the same name is removed.
                        foreach (TcClient removeClient in m_TcClientList.Where(client => removeName == client.Name).ToList())
                        {
                            m_TcClientList.Remove(removeClient);
                        }
                    }
                }
            }
        }
    }

    public class TcClient
    {
        public String Name { get; set; }

        public int NumFailures { get; set; }

        public TcClient(String name)
        {
            Name = name;
            NumFailures = 0;
        }
    }

    public class TcUpdate
    {
        public TcUpdate()
        {
            OutATimeCode = string.Empty;
            OutBTimeCode = string.Empty;
        }

        public string OutATimeCode { get; set; }

        public string OutBTimeCode { get; set; }
    }
}
