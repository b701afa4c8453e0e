/*
 * Receives XML messages from a communications Server, puts them on a queue and handles them on one
 * background thread. ProcessXml only adds the raw string to a blocking FIFO queue. The worker
 * thread started in the constructor takes one message at a time, parses it and branches on the
 * root element name: switcher responses, cache and GPU memory reports, refresh requests and heat
 * notifications. Work that touches the UI goes through the WPF application dispatcher. Responses
 * and refreshes are handed over with Invoke, which waits for them, and the rest with BeginInvoke,
 * which does not. The m_IsExiting flag is set when the session saves for exit, and it stops the
 * worker loop.
 */
using System;
using System.Threading;
using System.Windows;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using FrameWork.Communication3.CLR;
using FrameWork.Win32Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Schema;
using Components.UI.Controls;
using System.Collections.Concurrent;
using System.Windows.Threading;
using System.Reflection;
using Framework.UI;
using Components.UI.VideoControls.Shuttle;
using Components.UI.VideoControls.Interfaces;

namespace Components.UI.Switcher
{
    using Utilities = FrameWork.Win32Utilities.Utilities;
    public class SwitcherServer : CommunicationsServerInterface
    {
        /// <summary>
        /// Percentage bands for the data_pc reading: above 85 is critical, above 75 high, above 65
        /// significant, and 65 or less raises nothing.
        /// </summary>
        public const double SwitcherMemoryWarningMedium = 65;
        public const double SwitcherMemoryWarningHigh = 75;
        public const double SwitcherMemoryWarningSevere = 85;

        /// <summary>
        /// Counted once in the constructor; later changes to the column list do not update it.
        /// </summary>
        private int m_VICount;
        /// <summary>
        /// Read from Switcher.TheColumnList when the server is constructed, so that list must
        /// already be filled for the VI count to be correct.
        /// </summary>
        private ColumnList m_ColumnList = Switcher.TheColumnList;
        private Server m_server;
        /// <summary>
        /// Written by OnTCHDExit on the session handler's thread and read by the worker thread.
        /// </summary>
        private bool m_IsExiting = false;
        private Shortcuts.Shortcuts shortcut = Shortcuts.Shortcuts.GetShortcuts();
        private StringBuilder sb = new StringBuilder();
        private string[] SuffixlayerState = new[] { "_dsk1_value", "_dsk2_value", "_dsk3_value", "_dsk4_value", "_ftb_value" };
        private XmlSchemaSet schema_ftb = new XmlSchemaSet();
        private XmlSchemaSet schema_overlay_settings = new XmlSchemaSet();
        private XmlSchemaSet schema_switcher_state = new XmlSchemaSet();
        private XmlSchemaSet schema_tbar_state = new XmlSchemaSet();
        private XmlSchemaSet schema_output_settings = new XmlSchemaSet();
        private double[] lastLayerPosition = new double[] { double.MinValue, double.MinValue, double.MinValue, double.MinValue, double.MinValue };
        private double[] lastLayerSpeed = new double[5];
        private List<double> viPositionA = new List<double>(8);
        private List<double> viPositionB = new List<double>(36);
        private List<double> FTBValues = new List<double>(9);
        private List<double> lastTbarPositions = new List<double>(36);
        private List<double> lastFtbTbarPositions = new List<double>(9);
        /// <summary>
        /// Backed by a ConcurrentQueue, so messages are taken in arrival order; it has no capacity
        /// bound, so Add never waits for space.
        /// </summary>
        private BlockingCollection<string> switcherMessages = new BlockingCollection<string>(new ConcurrentQueue<string>());
        private object lockSwitcherMessagesList = new object();
        private EventWaitHandle _WaitHandle = new AutoResetEvent(false);
        private double[] viBackgroundSpeed = new double[8];
        private double[] lastViBackgroundSpeed = new double[8];
        private double[] ftbLayerSpeed = new double[9];
        /// <summary>
        /// Starting at DateTime.MinValue makes the first reading count as more than an hour since
        /// the last warning, so the first reading in any band is always reported.
        /// </summary>
        private DateTime _LastGpuWarning = DateTime.MinValue;
        /// <summary>
        /// Percentage that was last reported; the band checks compare new readings against it.
        /// </summary>
        private double _LastGpuWarningLevel = 0;

        public SwitcherServer(string frameCommPoint)
        {
            // Subscribe to session endings
            Components.UI.Config.SessionHandler.GetSessionHandler().SaveForExit += this.OnTCHDExit;

            // Count the VI inputs
            m_VICount = m_ColumnList.Count(col => col.Type == ColumnType.VirtualInput);

            // Initialize the command server
            m_server = new Server(frameCommPoint, this);

            //new thread to dequeue and process switcher messages
            Thread t = new Thread(new ThreadStart(ProcessSwitcherMessagesThreadProc))
            {
                Name = "UI.ProcessSwitcherMessages",
                Priority = ThreadPriority.Normal,
                IsBackground = true
            };
            // Started after m_server exists; any message that arrives before this point just waits
            // in the queue. Because the thread is a background thread, it does not keep the
            // process alive while it waits in Take.
            t.Start();
        }

        private void ProcessSwitcherMessagesThreadProc()
        {
            // The flag is checked only between messages, so a worker blocked in Take keeps waiting
            // until another message arrives.
            while (m_IsExiting == false)
            {
                // Log any Exception or otherwise from switcher messages in global unhandled exception handler via wrapper
                ExceptionLogger.PerformActionAndLogExceptions(ProcessSwitcherMessages);
            }
        }

        /// <summary>
        /// Handles exactly one queued message per call; the wrapper in the loop logs any exception,
        /// and the loop then moves on to the next message.
        /// </summary>
        private void ProcessSwitcherMessages()
        {
            string data = null;
            // Blocks until ProcessXml adds a string.
            data = switcherMessages.Take();
            // A null string in the queue is skipped without any parsing.
            if (data != null)
            {
                XElement XmlData = null;
                try
                {
                    XmlData = XElement.Parse(data);
                }
                catch (System.Xml.XmlException e)
                {
                    // log and return
                    Utilities.FrameworkDebugOutput(e.Message);
                    Utilities.FrameworkDebugOutput(data);
                    // Malformed XML is logged with its raw text and dropped; the next message is
                    // then processed as usual.
                    return;
                }
                if (XmlData == null)
                    return;
                
                // Uses LocalName, so a namespace on the root element does not change which branch
                // is taken.
                switch (XmlData.Name.LocalName)
                {
                    case "switcher_response":
                        if (!m_IsExiting && Application.Current != null)
                        {
                            // Invoke waits for the UI thread to finish IncomingMessage, so
                            // responses are applied in the order received before the worker takes
                            // the next message.
                            Application.Current.Dispatcher.Invoke(
                                new Action<XElement>((xe_inc_msg) =>
                                {
                                    Switcher.IncomingMessage(xe_inc_msg);
                                }),
                                XmlData
                                );
                        }
                        // FinishedSwitcherLoading is queued at ApplicationIdle, so it runs only
                        // after pending input, layout and render work on the dispatcher. It is
                        // posted for each response that arrives while loading is unfinished and a
                        // refresh has already been called.
                        if (Switcher.bFinishedLoading == false && Switcher.RefreshAlreadyCalled)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Switcher.FinishedSwitcherLoading();
                            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                        }
                        break;
                    case "switcher_cache":
                        {
                            XElement xe_resp = XmlData;

                            double parsedval;
                            // Warnings are raised only when cached_pc is present, an Application
                            // exists and data_pc parses as a double.
                            if (ControlsHelper.IsXAttributeExistAndNotNull(xe_resp, "cached_pc")
                                && Application.Current != null
                                && Framework.UI.FixedConvert.ToDoubleTry(xe_resp.Attribute("data_pc").Value, out parsedval)
                            )
                            {
                                // 3,600,000 ms is one hour; once that long has passed since the
                                // last warning, the current band is reported again even if it has
                                // not changed.
                                bool revaluate = (DateTime.Now - _LastGpuWarning).TotalMilliseconds > 3600000;
                                // A warning fires when the reading moves into a new band or the
                                // hour has passed. Example: readings of 80, 82 and then 90. At 80
                                // the last level was 0, so a high warning is raised and 80 is
                                // stored. At 82 the level is still in the high band, so nothing is
                                // raised. At 90 the last level of 80 is at or below 85, so a
                                // critical warning is raised.
                                if (parsedval > SwitcherMemoryWarningSevere)
                                {
                                    if ((_LastGpuWarningLevel <= SwitcherMemoryWarningSevere) || revaluate)
                                    {
                                        NotificationSystem.Instance.AddMessage("GPU Memory usage Critical. Currently using "
                                            + parsedval.ToString("N1") + "% GPU memory.", PriorityLevel.Action);
                                        _LastGpuWarningLevel = parsedval;
                                        _LastGpuWarning = DateTime.Now;
                                    }
                                }
                                else if (parsedval > SwitcherMemoryWarningHigh)
                                {
                                    // Also fires when coming down from the critical band: after
                                    // 90, a reading of 78 reports again because 90 is above 85.
                                    if (((_LastGpuWarningLevel <= SwitcherMemoryWarningHigh) || (_LastGpuWarningLevel > SwitcherMemoryWarningSevere)) || revaluate)
                                    {
                                        NotificationSystem.Instance.AddMessage("CPU usage High. System currently using " + parsedval.ToString("N1") + "% CPU.", PriorityLevel.Exception);
                                        _LastGpuWarningLevel = parsedval;
                                        _LastGpuWarning = DateTime.Now;
                                    }
                                }
                                else if (parsedval > SwitcherMemoryWarningMedium)
                                {
                                    // A reading of 65 or less changes nothing, so after 70, then
                                    // 50, then 70 again within the hour, the second 70 stays
                                    // silent.
                                    if (((_LastGpuWarningLevel <= SwitcherMemoryWarningMedium) || (_LastGpuWarningLevel > SwitcherMemoryWarningHigh))
                                        || revaluate)
                                    {
                                        NotificationSystem.Instance.AddMessage("GPU Memory usage Significant. Currently using " + parsedval.ToString("N1") + "% GPU memory.", PriorityLevel.Warning);
                                        _LastGpuWarningLevel = parsedval;
                                        _LastGpuWarning = DateTime.Now;
                                    }
                                }
                            }

                            // Every effect element that has both state and name is handled; other
                            // effect elements are ignored.
                            ControlsHelper.ForEach(xe_resp.Elements("effect"),
                                (effect) =>
                                {
                                    if (ControlsHelper.IsXAttributeExistAndNotNull(effect, "state") && ControlsHelper.IsXAttributeExistAndNotNull(effect, "name"))
                                    {
                                        if (Switcher.PrintPresetLoading == true)
                                            Utilities.FrameworkDebugOutput(effect.Attribute("name").Value, effect.Attribute("state").Value);
                                        // The state must match an eSwitcherCache member name, and
                                        // the match is case-sensitive; anything else is logged and
                                        // no event is raised.
                                        if (Enum.IsDefined(typeof(Switcher.eSwitcherCache), effect.Attribute("state").Value)
                                            && Application.Current != null)
                                        {
                                            Switcher.eSwitcherCache eSwitCache = (Switcher.eSwitcherCache)Enum.Parse(typeof(Switcher.eSwitcherCache), effect.Attribute("state").Value);
                                            // The effect name is passed as the File argument, and
                                            // the parsed state is a local captured by each posted
                                            // action, so every effect raises its own pair of
                                            // values.
                                            Application.Current.Dispatcher.BeginInvoke(new Action<string>((string File) =>
                                            {
                                                Switcher.RaiseEffectLoaded(eSwitCache, File);
                                            }), effect.Attribute("name").Value);
                                        }
                                        else
                                            Utilities.FrameworkDebugOutput("switcher cache state not an enum", "SwitcherServer");
                                    }
                                });
                        }
                        break;
                    case "refresh":
                        // Runs with Invoke, so the worker waits until the refresh handling and the
                        // ready event have finished on the UI thread.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Switcher.ModuleRefreshCalled = false;
                            if(Switcher.RefreshAlreadyCalled)
                            {
                                // There`s no need here to update the layer TC unless some layers changed, so only enable the timer instead of checking the viz layer count
                                Switcher.StartCheckingRefCount = true;
                                Switcher.SwitcherdAskedToBuildXMLStateAndSend();
                            }
                            // ModuleRefreshCalled stays false while state is rebuilt and sent, and
                            // it is set true just before listeners are told that the module is
                            // ready.
                            Switcher.ModuleRefreshCalled = true;
                            Switcher.OnSwitcherModuleReady(EventArgs.Empty);
                        }));
                        break;
                    case "switcher_notification":
                        
                        {
                            XElement xe = XmlData;
                            // Only notifications of type "heat" with a severity attribute are
                            // shown; the type match is case-sensitive, while severity is
                            // lower-cased before it is compared.
                            if (xe.Attribute("type") != null
                                && xe.Attribute("severity") != null
                                && xe.Attribute("type").Value.Equals("heat")
                                )
                            {
                                if (xe.Attribute("severity").Value.ToLower().Equals("high"))
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        NotificationSystem.Instance.AddMessage("Warning. Your system is overheating, improve ventilation immediately.", PriorityLevel.High);
                                    }));
                                }
                                else if (xe.Attribute("severity").Value.ToLower().Equals("medium"))
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        NotificationSystem.Instance.AddMessage("Warning. Your system is overheating, improve ventilation immediately.", PriorityLevel.Medium);
                                    }));
                                }
                                else if (xe.Attribute("severity").Value.ToLower().Equals("low"))
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        NotificationSystem.Instance.AddMessage("Warning. Your system is overheating, improve ventilation immediately.", PriorityLevel.Low);
                                    }));
                                }
                                else
                                {
                                    // An unknown severity value is shown at High priority, the
                                    // same as "high".
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        NotificationSystem.Instance.AddMessage("Warning. Your system is overheating, improve ventilation immediately.", PriorityLevel.High);
                                    }));
                                }
                            }
                        }
                        break;
                    // Root elements with any other name are ignored.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Called by the communications server for each message. Only the data string is queued, so
        /// the caller returns at once, and parsing and UI work happen on the worker thread.
        /// </summary>
        public override void ProcessXml(Xml p_msg)
        {
            // Place this message into the queue for processing by switcher asynchronous message processing thread
            switcherMessages.Add(p_msg.GetDataString());
        }

        private void OnTCHDExit(object sender, EventArgs args)
        {
            // Stops the worker loop after the message it is handling or waiting for, and stops
            // switcher responses from being passed to the UI.
            m_IsExiting = true;
        }


    }
}
