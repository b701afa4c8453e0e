/*
 * Connects the shortcut system to external surfaces and clients through the messaging layer. State
 * changes of subscribed shortcuts become shortcut_state XML and go to every registered
 * destination. Incoming XML commands are parsed and fired as shortcuts. A receive thread drains
 * the queue that ProcessXml fills and runs ProcessCommand; a send thread wakes on an
 * AutoResetEvent and sends a full snapshot, build info, or the batched pending state and
 * referred-command elements. Pending elements sit in two dictionaries under m_MsgsLock, while both
 * threads share the destination list. Destinations starting with two backslashes are sent from a
 * separate pool task; the others are sent inline.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

using FrameWork.Communication3.CLR;
using FrameWork.Versions.CLR;
using FrameWork.Win32Utilities;
using Utilities = FrameWork.Win32Utilities.Utilities;

using Components.UI.Config;
using Components.UI.Controls;

using Framework.UI;

namespace Components.UI.Shortcuts
{
    /// <summary>
    /// Overrides ProcessXml as the entry point for incoming messages; the constructor passes this
    /// instance to the Server it creates.
    /// </summary>
    public class ShortcutsServer : CommunicationsServerInterface
    {
        /// <summary>
        /// Retry budget for both send paths. A networked destination gets NumTries + 1 = 3 attempts
        /// and is then removed from the destination list. A local destination also gets up to 3
        /// attempts per message but is kept.
        /// </summary>
        public static readonly int NumTries = 2;
        /// <summary>
        /// If more busy worker threads than this are counted when a state change is queued,
        /// OnAnyStateChange writes a debug warning; the work is queued either way.
        /// </summary>
        public static readonly int ThreadPoolWarningThreshold = 12;

        /// <summary>
        /// Every destination for outgoing messages. It starts with the surface command string and
        /// changes as clients register or remove themselves. The send paths copy it under
        /// m_DestinationLockObject before iterating.
        /// </summary>
        List<string> m_OutputCommandStrings = new List<string>();
        /// <summary>
        /// The one destination SendSurfaceCommand targets; when non-empty it is also the first
        /// entry of m_OutputCommandStrings.
        /// </summary>
        string m_SurfaceCommandString;
        Server m_Server;
        Shortcuts m_Shortcuts;
        object m_MsgsLock = new object();
        /// <summary>
        /// Wakes SendThreadProcessor. Being auto-reset it holds at most one pending signal, so the
        /// send thread sets it again itself when work remains after a pass.
        /// </summary>
        AutoResetEvent m_StateMsgResetEvent = new AutoResetEvent(false);

        // dictionary of unique XML messages that need sent out to surfaces
        Dictionary<string, XElement> m_StateMsgs = new Dictionary<string, XElement>();
        /// <summary>
        /// Pending referred_command elements keyed by command name, drained together with
        /// m_StateMsgs into one shortcut_states message; a second referral of the same command
        /// before the drain replaces the first.
        /// </summary>
        Dictionary<string, XElement> m_ReferMsgs = new Dictionary<string, XElement>();

        /// <summary>
        /// Messages waiting for networked destinations, added by the send thread and drained by
        /// SendNetworkMessage on a pool task.
        /// </summary>
        BlockingCollection<String> m_NetworkedStateMsgQueue = new BlockingCollection<string>(new ConcurrentQueue<string>());
        /// <summary>
        /// Raw message strings from ProcessXml, taken in arrival order by the single receive
        /// thread, so commands are processed one at a time.
        /// </summary>
        BlockingCollection<String> m_CommandMsgQueue = new BlockingCollection<string>(new ConcurrentQueue<string>());

        /// <summary>
        /// Set by a surface connection or a complete_states_request; the next send pass then sends
        /// the full snapshot instead of deltas.
        /// </summary>
        bool m_GenerateCompleteShortcutsMessage;
        /// <summary>
        /// Set when a new client registers; the next send pass that has no snapshot to send sends
        /// one build element and clears it.
        /// </summary>
        bool m_SendBuildInfo;
        /// <summary>
        /// Shortcuts subscribed in the constructor and walked, in sorted order, to build full
        /// snapshots.
        /// </summary>
        List<string> m_ShortcutsStringList = new List<string>();
        /// <summary>
        /// Checked by both thread loops at the top of each iteration; set by OnTCHDExit.
        /// </summary>
        bool m_IsClosing;

        object m_NetworkedStateLockObject = new object();
        object m_CommandLockObject = new object();
        /// <summary>
        /// Guards m_OutputCommandStrings while the send paths copy it or the receive and send paths
        /// change it.
        /// </summary>
        object m_DestinationLockObject = new object();
        

        /// <summary>
        /// Seeds the destination list, creates the Server for input_response, attaches the
        /// connection, reset and state handlers, then starts both background threads, which do not
        /// keep the process alive at exit. par is used at once and must be non-null. A null
        /// shortcuts_string_list leaves the list empty, so no state changes are subscribed here.
        /// </summary>
        public ShortcutsServer(string input_response, string output_command, ArrayList shortcuts_string_list, Shortcuts par)
        {
            CurrentSurfaceName = null;
            IsEnabled = true;

            if (shortcuts_string_list != null)
            {
                // Cast throws InvalidCastException if any element is not a string.
                m_ShortcutsStringList = shortcuts_string_list.Cast<string>().ToList<String>();
                m_ShortcutsStringList.Sort();
            }

            m_SurfaceCommandString = output_command;

            if (!string.IsNullOrEmpty(m_SurfaceCommandString))
            {
                m_OutputCommandStrings.Add(m_SurfaceCommandString);
            }

            m_Shortcuts = par;

            m_Server = new Server(input_response, this);
            // this resets the state of the surface when it come in, to ensure it is in sync with the hardware
            m_Shortcuts.AttachToShortcut("surface_connected", OnSurfaceConnected);
            m_Shortcuts.AttachToShortcut("surface_disconnected", OnSurfaceDisconnected);
            m_Shortcuts.AttachToShortcut("joystickmode_reset", OnJoystickReset);

            // Routes each listed shortcut's state changes to OnAnyStateChange.
            for (int iIndex = 0; iIndex < m_ShortcutsStringList.Count; iIndex++)
            {
                string strShortcutID = m_ShortcutsStringList[iIndex];
                m_Shortcuts.AttachToStateChange(strShortcutID, OnAnyStateChange);
            }

            // The send thread blocks on m_StateMsgResetEvent until a handler or a command sets it.
            Thread threadSend = new Thread(SendThreadProcessor)
            {
                Name = "UI.Shortcuts.ShortcutServer.SendThreadProcessor",
                Priority = ThreadPriority.Normal,
                IsBackground = true
            };
            threadSend.Start();

            Thread threadReceive = new Thread(ReceiveThreadProcessor)
            {
                Name = "UI.Shortcuts.ShortcutServer.ReceiveThreadProcessor",
                Priority = ThreadPriority.Normal,
                IsBackground = true
            };

            threadReceive.Start();

            // At session exit OnTCHDExit sends shutdown to the current destinations.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
        }

        //add more state strings
        public void AddState(string stateString)
        {
            // The name is not added to m_ShortcutsStringList, so its changes go out as deltas but
            // it is missing from full snapshots.
            m_Shortcuts.AttachToStateChange(stateString, OnAnyStateChange);
        }

        /// <summary>
        /// When false, ProcessXml discards incoming messages; outgoing traffic is unaffected.
        /// Starts as true.
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Set from each surface_connected value, or null when that value is not a string;
        /// disconnects leave it unchanged.
        /// </summary>
        public string CurrentSurfaceName { get; set; }

        /// <summary>
        /// Raised synchronously on the thread reporting the change, possibly before the pooled
        /// parse has stored the element.
        /// </summary>
        public event EventHandler FullStateChanged;

        /// <summary>
        /// Builds the tag on the calling thread, then parses and stores it on a pool thread under
        /// m_MsgsLock. Entries are keyed by shortcut name, so changes before the next send collapse
        /// into the last stored element. A change GenerateShortcutStateTag cannot render (empty
        /// name or null value) is dropped and FullStateChanged is not raised.
        /// </summary>
        void OnAnyStateChange(object sender, FeedbackEventArgs e)
        {
            string strGeneratedElement = GenerateShortcutStateTag(e);

            if (!string.IsNullOrEmpty(strGeneratedElement))
            {
                int maxInt, iothreads;
                ThreadPool.GetMaxThreads(out maxInt, out iothreads);

                int freeInt, freeio;
                ThreadPool.GetAvailableThreads(out freeInt, out freeio);

                // Busy workers are the maximum minus the available count; for example a maximum of
                // 1000 with 985 available gives 15, above the threshold of 12, so the warning is
                // written.
                int usedInt = maxInt - freeInt;

                if (usedInt > ThreadPoolWarningThreshold)
                {
                    Utilities.FrameworkDebugOutput("Warning - high number of worker threads active: " + usedInt, "TPOOL");
                }

                ThreadPool.QueueUserWorkItem(o =>
                    {
                       XElement root = null;

                       // A tag that fails to parse is discarded without notice.
                       try
                       {
                           root = XElement.Parse(strGeneratedElement);
                       }
                       catch (Exception)
                       {
                           root = null;
                       }

                       if (root != null)
                       {
                           lock (m_MsgsLock)
                           {
                               m_StateMsgs[e.ShortcutName] = root;
                               // Signals the send thread, which sends this element together with
                               // any others pending at that time.
                               m_StateMsgResetEvent.Set();
                           }
                       }
                   });

                if (FullStateChanged != null)
                {
                    FullStateChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Surface names are matched as lowercase substrings. A name containing "tw" or "replay"
        /// sets timewarp_connected, and one containing "shatner" sets shatner_connected, so
        /// "TW_Shatner" sets both. The full snapshot is requested even when the value is not a
        /// string, so a newly connected surface gets every subscribed state.
        /// </summary>
        void OnSurfaceConnected(Object sender, ShortcutEventArgs e)
        {
            string strSurfaceName = e.Value as string;
            CurrentSurfaceName = strSurfaceName;

            if (strSurfaceName != null)
            {
                NotificationSystem.Instance.AddMessage("Surface: " + SurfaceLookupTable.GetHumanReadable(strSurfaceName) + " connected.", PriorityLevel.TCHD_OPERATION_INFORMATIONAL_UPDATE);

                if (strSurfaceName.ToLower().Contains("tw") || strSurfaceName.ToLower().Contains("replay"))
                {
                    Shortcuts.GetShortcuts().SetState("timewarp_connected", true);
                }

                if (strSurfaceName.ToLower().Contains("shatner"))
                {
                    Shortcuts.GetShortcuts().SetState("shatner_connected", true);
                }
            }

            // initiate a send of all states
            m_GenerateCompleteShortcutsMessage = true;
            m_StateMsgResetEvent.Set();
        }

        /// <summary>
        /// Mirrors the connect handler by clearing the same flags and posting an error
        /// notification; no snapshot is requested and the destination list and CurrentSurfaceName
        /// are left as they are.
        /// </summary>
        void OnSurfaceDisconnected(Object sender, ShortcutEventArgs e)
        {
            string strSurfaceName = e.Value as string;

            if (strSurfaceName != null)
            {
                NotificationSystem.Instance.AddMessage("Lost connection with surface: " + SurfaceLookupTable.GetHumanReadable(strSurfaceName) + ", please reconnect to continue use.", PriorityLevel.TCHD_OPERATION_ERROR);

                if (strSurfaceName.ToLower().Contains("tw") || strSurfaceName.ToLower().Contains("replay"))
                {
                    Shortcuts.GetShortcuts().SetState("timewarp_connected", false);
                }

                if (strSurfaceName.ToLower().Contains("shatner"))
                {
                    Shortcuts.GetShortcuts().SetState("shatner_connected", false);
                }
            }
        }

        /// <summary>
        /// Builds, for example, command "zoom" with {"speed":"3"} into &lt;referred_command
        /// name="zoom" speed="3" /&gt;. A key that is not a valid XML name, or a key "name"
        /// duplicating the name attribute, makes construction throw before anything is stored.
        /// </summary>
        public void ReferCommandToStateListeners(string command, Dictionary<string, string> attributesDictionary)
        {
            XElement referredCommand = new XElement("referred_command", new XAttribute("name", command), attributesDictionary.Keys.Select((key) => new XAttribute(key, attributesDictionary[key])));

            lock (m_MsgsLock)
            {
                m_ReferMsgs[command] = referredCommand;
                m_StateMsgResetEvent.Set();
            }
            // Logged after the lock is released.
            Utilities.FrameworkDebugOutput(referredCommand.ToString(), "REFER");
        }

        /// <summary>
        /// Queues a fixed joystickraw_reset referral with the same batching as
        /// ReferCommandToStateListeners.
        /// </summary>
        void OnJoystickReset(Object sender, ShortcutEventArgs e)
        {
            XElement referredCommand = new XElement("referred_command", new XAttribute("name", "joystickraw_reset"));
            lock (m_MsgsLock)
            {
                m_ReferMsgs["joystickraw_reset"] = referredCommand;
                m_StateMsgResetEvent.Set();
            }
        }

        /// <summary>
        /// Sends &lt;shutdown /&gt; once to each current destination, with no retries, before
        /// setting the flag; the thread loops see the flag only when they next check it.
        /// </summary>
        void OnTCHDExit(Object sender, EventArgs e)
        {
            Xml xml = new Xml("<shutdown />");

            foreach (String destination in m_OutputCommandStrings)
            {
                xml.Send(destination);
            }

            m_IsClosing = true;
        }

        /// <summary>
        /// Only enqueues, so the caller returns at once and ProcessCommand runs on the receive
        /// thread. While disabled, messages are dropped, not deferred.
        /// </summary>
        public override void ProcessXml(Xml p_msg)
        {
            if (!IsEnabled) return;
            m_CommandMsgQueue.Add(p_msg.GetDataString());
        }

        /// <summary>
        /// Serializes one state. Name "rec" with Value true gives &lt;shortcut_state name="rec"
        /// value="true" type="bool" sender="" /&gt;, the bool lowercased from "True". Types are
        /// matched exactly, so a value of a type outside the list, such as a string, gets type=""
        /// and its ToString value. A Dictionary&lt;string, object&gt; gets no value attribute but
        /// one entry child per pair, with null values written as "". Returns null for an empty name
        /// or a null value.
        /// </summary>
        public static string GenerateShortcutStateTag(FeedbackEventArgs e)
        {
            if (String.IsNullOrEmpty(e.ShortcutName))
            {
                return null;
            }

            string type = null;
            bool isDictionary = false;

            if (e.Value == null)
            {
                return null;
            }

            if (e.Value.GetType() == typeof(bool))
            {
                type = "bool";
            }
            else if (e.Value.GetType() == typeof(int))
            {
                type = "int";
            }
            else if (e.Value.GetType() == typeof(Int64))
            {
                type = "long";
            }
            else if (e.Value.GetType() == typeof(double))
            {
                type = "double";
            }
            else if (e.Value.GetType() == typeof(float))
            {
                type = "float";
            }
            else if (e.Value.GetType() == typeof(Dictionary<string, object>))
            {
                type = "state_dictionary";
                isDictionary = true;
            }

            XElement element = new XElement("shortcut_state", new XAttribute("name", e.ShortcutName));

            if (!isDictionary && e.Value != null)
            {
                element.SetAttributeValue("value", (e.Value.GetType() == typeof(bool)) ? e.Value.ToString().ToLower() : e.Value.ToString());
            }

            // An empty type is written rather than omitted; the macros forwarding in
            // SendThreadProcessor skips elements with an empty type.
            element.SetAttributeValue("type", type ?? "");
            element.SetAttributeValue("sender", e.SenderName ?? "");

            if (isDictionary)
            {
                Dictionary<string, object> inner_dictionary = e.Value as Dictionary<string, object>;
                inner_dictionary.ToList()
                                .ForEach((kvp) => element.Add(new XElement("entry", new XAttribute("key", kvp.Key), new XAttribute("value", kvp.Value ?? ""))));
            }

            return element.ToString();
        }

        /// <summary>
        /// Walks the subscribed shortcuts in sorted order and appends one tag per value returned by
        /// GetStates, with no separators, inside shortcut_states. A value that cannot be rendered
        /// appends nothing. The pending dictionaries are neither read nor cleared here;
        /// SendThreadProcessor clears m_StateMsgs after calling it.
        /// </summary>
        public string GenerateCompleteStatesMessage()
        {
            StringBuilder sb = new StringBuilder("<shortcut_states>\n");

            for (int i = 0; i < m_ShortcutsStringList.Count; i++)
            {
                string strShortcut = m_ShortcutsStringList[i];
                IEnumerable values = m_Shortcuts.GetStates(strShortcut);

                foreach (object value in values)
                {
                    FeedbackEventArgs feedback = new FeedbackEventArgs();
                    feedback.ShortcutName = strShortcut;
                    feedback.Value = value;
                    sb.Append(GenerateShortcutStateTag(feedback));
                }
            }

            sb.Append("\n</shortcut_states>");
            return sb.ToString();
        }

        /// <summary>
        /// Same walk as GenerateCompleteStatesMessage but produces parsed elements. An empty tag
        /// stops only the remaining values of that shortcut, because the break leaves the inner
        /// loop. Any exception returns null instead of a partial result.
        /// </summary>
        public XElement GenerateCompleteStatesMessageXML()
        {
            try
            {
                XElement hub = new XElement("shortcut_states");

                for (int i = 0; i < m_ShortcutsStringList.Count; i++)
                {
                    string strShortcut = m_ShortcutsStringList[i];
                    IEnumerable values = m_Shortcuts.GetStates(strShortcut);

                    foreach (object value in values)
                    {
                        FeedbackEventArgs feedback = new FeedbackEventArgs();
                        feedback.ShortcutName = strShortcut;
                        feedback.Value = value;

                        string str = GenerateShortcutStateTag(feedback);

                        if (string.IsNullOrEmpty(str) == true)
                        {
                            break;
                        }

                        XElement state = XElement.Parse(str);

                        if (state != null && state.Attribute("type").Value != "unknown")
                        {
                            hub.Add(state);
                        }
                    }
                }

                return hub;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends once, with no retry, only to m_SurfaceCommandString. Returns false for a null
        /// command or an empty surface command string, otherwise the result of Send.
        /// </summary>
        public bool SendSurfaceCommand(XElement command)
        {
            if (command == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(m_SurfaceCommandString))
            {
                return false;
            }

            Xml xml = new Xml(command.ToString());
            return xml.Send(m_SurfaceCommandString);
        }

        /// <summary>
        /// Dispatches one incoming message by its root element name; text that does not parse is
        /// ignored. Exceptions are logged here, so one bad message does not end the receive loop.
        /// </summary>
        private void ProcessCommand(string command)
        {
            try
            {
                #region try to parse/handle msg
                XElement root = null;

                try
                {
                    root = XElement.Parse(command, LoadOptions.None);
                }
                catch
                {
                    root = null;
                }

                //another client wants to be communicated with
                if (root != null)
                {
                    // Registers the name as a destination and requests build info. A name already
                    // present is ignored, so a client that registers twice gets build info once. A
                    // missing name attribute does nothing.
                    if (root.Name == "new_ixtezo_fc3_client")
                    {
                        string name = (string)root.Attribute("name");

                        if (name != null && !m_OutputCommandStrings.Contains(name))
                        {
                            lock (m_DestinationLockObject)
                            {
                                m_OutputCommandStrings.Add(name);
                                m_SendBuildInfo = true;
                                m_StateMsgResetEvent.Set();
                            }
                        }
                    }

                    // Removes the named destination; a missing name or an unknown name changes
                    // nothing.
                    if (root.Name == "remove_ixtezo_fc3_client")
                    {
                        lock (m_DestinationLockObject)
                        {
                            string name = (string)root.Attribute("name");

                            if (name != null)
                            {
                                m_OutputCommandStrings.Remove(name);
                            }
                        }
                    }

                    // keyOfAll ends up as args.SenderName and senderOfAll is parsed as args.Key.
                    // The message-level sender attribute goes to keyOfAll, default "external", and
                    // the key attribute to senderOfAll.
                    if (root.Name == "shortcuts" || root.Name == "shortcut")
                    {
                        string senderOfAll = "None";
                        string keyOfAll = "external";
                        string senderAttr = (string)root.Attribute("sender");
                        string keyAttr = (string)root.Attribute("key");
                        bool isLoggingEnabled = true;

                        // A value bool.TryParse rejects, such as "yes", sets logging to false; a
                        // missing or empty attribute keeps it true.
                        if (root.Attribute("islogged") != null)
                        {
                            XAttribute islogged = root.Attribute("islogged");

                            if (!string.IsNullOrEmpty(islogged.Value))
                            {
                                bool.TryParse(islogged.Value, out isLoggingEnabled);
                            }
                        }

                        if (!string.IsNullOrEmpty(senderAttr))
                        {
                            keyOfAll = senderAttr;
                        }

                        // senderOfAll starts as "None", so this branch runs and senderOfAll takes
                        // the key attribute, or null when there is none.
                        if (!string.IsNullOrEmpty(senderOfAll))
                        {
                            senderOfAll = keyAttr;
                        }

                        // Begin and finish markers bracket the batch only when a shortcuts root
                        // has more than one shortcut child; a single shortcut fires without them.
                        bool hasMultipleShortcuts = (root.Name == "shortcuts") && (root.Elements("shortcut").Count() > 1);

                        if (hasMultipleShortcuts)
                        {
                            ShortcutEventArgs args = new ShortcutEventArgs();
                            args.ShortcutName = Delegate.SWITCHER_BEGIN_CHANGES;
                            // The begin marker is fired with logging off; the finish marker uses
                            // the message's logging flag.
                            m_Shortcuts.TriggerShortcut(args.ShortcutName, args, false);
                        }

                        try
                        {
                            List<XElement> shortcuts = new List<XElement>();

                            if (root.Name == "shortcut")
                            {
                                shortcuts.Add(root);
                            }

                            if (root.Name == "shortcuts")
                            {
                                foreach (XElement el in root.Elements("shortcut"))
                                {
                                    shortcuts.Add(el);
                                }
                            }

                            // Sender and key attributes on a shortcut override the message-level
                            // values. Since keyOfAll and senderOfAll are not reset, they also
                            // carry over to later shortcuts in the same message.
                            foreach (XElement shortcut in shortcuts)
                            {
                                String sender = null;
                                String scName = (string)shortcut.Attribute("name");
                                String key = null, value = null;
                                bool keyChanged = false;
                                Dictionary<string, string> attributesDictionary = new Dictionary<string, string>();
                                // shortcutPair may be null for an unknown name; the target type
                                // then stays string.
                                ShortcutHandlerPair shortcutPair = Shortcuts.GetShortcuts().FindShortcutHandlerPair(scName, true);

                                // prevents a legacy implementation attempt of dictionary parsing
                                keyChanged = (shortcutPair != null && shortcutPair.Properties.ShortcutType != null && (shortcutPair.Properties.ShortcutType.Type == typeof(Dictionary<string, object>) || shortcutPair.Properties.ShortcutType.IsDynamicDictionary));

                                // For dictionary-typed shortcuts keyChanged is true, so key and
                                // value attributes are not pulled out. They land in
                                // attributesDictionary like any other attribute and can match
                                // dictionary keys, while value stays null, so the built dictionary
                                // is not overwritten later. Attribute names are compared ignoring
                                // case.
                                foreach (XAttribute att in shortcut.Attributes())
                                {
                                    if (att.Name.ToString().Equals("sender", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        sender = att.Value.Trim();
                                    }
                                    else if (!keyChanged && att.Name.ToString().Equals("key", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        key = att.Value.Trim();
                                    }
                                    else if (!keyChanged && att.Name.ToString().Equals("value", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        value = att.Value.Trim();
                                    }
                                    else
                                    {
                                        attributesDictionary.Add(att.Name.ToString(), att.Value);
                                    }
                                }

                                if (!string.IsNullOrEmpty(sender))
                                {
                                    keyOfAll = sender;
                                }

                                if (!string.IsNullOrEmpty(key))
                                {
                                    senderOfAll = key;
                                }

                                // For non-dictionary shortcuts, an entry keyed "value" (any case)
                                // with a non-empty value overrides the value attribute. Any entry
                                // with a non-empty key and value is added unless the key is
                                // already present, so attributes win over entries and the first of
                                // duplicate entries wins.
                                foreach (XElement entry in shortcut.Elements("entry"))
                                {
                                     if (!keyChanged && ((string)entry.Attribute("key")).Equals("value", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty((string)entry.Attribute("value")))
                                     {
                                         value = ((string)entry.Attribute("value")).Trim().ToString();
                                     }

                                     if (!string.IsNullOrEmpty((string)entry.Attribute("key")))
                                     {
                                         if (!attributesDictionary.ContainsKey((string)entry.Attribute("key")))
                                         {
                                             string tempKey = (string)entry.Attribute("key");
                                             string tempValue = (string)entry.Attribute("value");

                                             if (!string.IsNullOrEmpty(tempKey) && !string.IsNullOrEmpty(tempValue))
                                             {
                                                 attributesDictionary.Add(tempKey, tempValue);
                                             }
                                         }
                                     }
                                }

                                // A shortcut without a name attribute is skipped without notice.
                                if (!string.IsNullOrEmpty(scName))
                                {
                                    ShortcutEventArgs args = new ShortcutEventArgs();
                                    Type type = typeof(string);

                                    if (shortcutPair != null && shortcutPair.Properties.ShortcutType != null)
                                    {
                                        type = shortcutPair.Properties.ShortcutType.Type;
                                    }

                                    // A dynamic dictionary receives every collected attribute and
                                    // entry as an unconverted string, including name, key and
                                    // value but not sender.
                                    if (shortcutPair != null && shortcutPair.Properties.ShortcutType != null && shortcutPair.Properties.ShortcutType.IsDynamicDictionary)
                                    {
                                        Dictionary<string, Object> dict = new Dictionary<string, Object>();

                                        foreach (KeyValuePair<string, string> pair in attributesDictionary)
                                        {
                                            if (!string.IsNullOrEmpty(pair.Key))
                                            {
                                                dict[pair.Key] = pair.Value;
                                            }
                                        }

                                        args.Value = dict;
                                    }
                                    else if (type == typeof(Dictionary<string, Object>))
                                    {
                                        Dictionary<string, Object> dict = new Dictionary<string, Object>();

                                        // Worked case: DictionaryTypes {level:int, mode:int} and
                                        // attributes {name, value:"level=3;mode=1;"}. Pass one
                                        // finds neither key, so both are null. The value holds
                                        // "=", so it is unpacked into {level:"3", mode:"1"}. The
                                        // keys now intersect, so the loop repeats, and pass two
                                        // converts both and breaks. If the unpacked keys match no
                                        // declared key, the loop ends with every entry null.
                                        do
                                        {
                                            // Each declared key gets a converted value, or null
                                            // when it is missing, empty or fails to convert.
                                            foreach (KeyValuePair<string, Type> pairResult in shortcutPair.Properties.ShortcutType.DictionaryTypes)
                                            {
                                                if (attributesDictionary.ContainsKey(pairResult.Key) == false)
                                                {
                                                    dict[pairResult.Key] = null;
                                                    continue;
                                                }

                                                try
                                                {
                                                    if (string.IsNullOrEmpty(attributesDictionary[pairResult.Key]))
                                                    {
                                                        dict[pairResult.Key] = null;
                                                    }
                                                    else
                                                    {
                                                        dict[pairResult.Key] = FixedConvert.ChangeType(attributesDictionary[pairResult.Key], pairResult.Value);
                                                    }
                                                }
                                                catch
                                                {
                                                    dict[pairResult.Key] = null;
                                                }
                                            }

                                            if (dict.Values.All(Value => Value == null) == false)
                                            {
                                                // we found a success with the current grouping of results, so use this one
                                                break;
                                            }

                                            // A retry needs the packed form: a value attribute
                                            // whose text contains "=".
                                            if (attributesDictionary.Any(Pair => Pair.Key.Equals("value") && Pair.Value.Contains("=")) == false)
                                            {
                                                // we didn't find a match, but there are no extraneous multi-dictionary additions to remove
                                                break;
                                            }

                                            // remove the message with multiple (value=[0;1;2;...]getdmxslider)

                                            string[] split = attributesDictionary["value"].TrimEnd(";".ToCharArray()).Split(';');
                                            attributesDictionary.Clear();

                                            foreach (string item in split)
                                            {
                                                // Each piece is split on "=" and only its first two
                                                // parts are used, so "a=b=c" yields a with "b". A
                                                // piece without "=" makes split_item[1] throw, which
                                                // the outer catch reports as an error processing the
                                                // shortcut.
                                                string[] split_item = item.Split("=".ToCharArray());
                                                attributesDictionary.AddOrUpdate(split_item[0], split_item[1]);
                                            }
                                        }
                                        while (shortcutPair.Properties.ShortcutType.DictionaryTypes.Keys.Intersect(attributesDictionary.Keys).Count() != 0);
                                        // this will continuously attempt to resubmit a message with this format until the keys from the dictionary cease to appear

                                        args.Value = dict;
                                    }

                                    // Bool targets take integers: "1" or "7" give true, "0" or
                                    // "-2" give false. Non-numeric text such as "true" goes to
                                    // FixedConvert.ChangeType. An Int32 target given "5000000000"
                                    // fails int parsing but passes long parsing, so the handler
                                    // receives a boxed Int64. A failed conversion posts a
                                    // notification and the shortcut still fires with args.Value as
                                    // it was. An empty value leaves args.Value as set above, unset
                                    // for plain shortcuts.
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        try
                                        {
                                            int intValue = -1;
                                            long longValue = 0;

                                            if (int.TryParse(value, out intValue) && type == typeof(bool))
                                            {
                                                if (intValue <= 0)
                                                {
                                                    args.Value = false;
                                                }

                                                if (intValue > 0)
                                                {
                                                    args.Value = true;
                                                }
                                            }
                                            else if (type == typeof(Int32) && int.TryParse(value, out intValue) == false && long.TryParse(value, out longValue))
                                            {
                                                args.Value = Convert.ToInt64(value);
                                            }
                                            else
                                            {
                                                args.Value = FixedConvert.ChangeType(value, type);
                                            }
                                        }
                                        catch
                                        {
                                            NotificationSystem.Instance.AddMessage("Shortcut " + args.ShortcutName + " is wrong type, should be " + shortcutPair.Properties.ShortcutType);
                                        }
                                    }

                                    // Per-shortcut sender, otherwise the message sender, otherwise
                                    // "external".
                                    args.SenderName = keyOfAll;

                                    try
                                    {
                                        // The text is parsed as a WPF Key name, so "F5" gives
                                        // Key.F5 and an unknown name gives Key.None; null or empty
                                        // leaves Key untouched.
                                        if (!string.IsNullOrEmpty(senderOfAll))
                                        {
                                            args.Key = (System.Windows.Input.Key)Enum.Parse(typeof(Key), senderOfAll);
                                        }
                                    }
                                    catch
                                    {
                                        args.Key = System.Windows.Input.Key.None;
                                    }

                                    m_Shortcuts.TriggerShortcut(scName, args, isLoggingEnabled);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            NotificationSystem.Instance.AddMessage("Error processing Shortcut: " + e.Message);
                        }
                        finally
                        {
                            // Pairs the finish marker with the begin marker even when processing
                            // failed partway.
                            if (hasMultipleShortcuts)
                            {
                                ShortcutEventArgs args = new ShortcutEventArgs();
                                args.ShortcutName = Delegate.SWITCHER_FINISH_CHANGES;
                                m_Shortcuts.TriggerShortcut(args.ShortcutName, args, isLoggingEnabled);
                            }
                        }
                    }
                    // These checks are not chained to the shortcut branch, but the root names
                    // differ, so at most one branch acts per message.
                    if (root.Name == "complete_states_request")
                    {
                        // The send thread will send the full snapshot on its next pass.
                        m_GenerateCompleteShortcutsMessage = true;
                        m_StateMsgResetEvent.Set();
                    }
                    else if (root.Name == "surface_oleds_request")
                    {
                        // So we can handle event leds
                        m_Shortcuts.HandleOledRequest();
                    }
                }
                #endregion
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception);
            }
        }

        /// <summary>
        /// Take blocks while the queue is empty, so m_IsClosing is rechecked only after each
        /// message is processed.
        /// </summary>
        private void ReceiveThreadProcessor()
        {
            while (!m_IsClosing)
            {
                string msg = null;
                msg = m_CommandMsgQueue.Take();

                if (msg != null)
                {
                    ProcessCommand(msg);
                }
            }
        }

        /// <summary>
        /// Drains the queue, sending each message to a fresh copy of the networked destinations. A
        /// destination that fails three times, 10 ms apart, is removed from the list and gets no
        /// later messages. If no networked destination is left when a message is taken, the rest of
        /// the queue is discarded. An exception ends this drain and is posted as a high-priority
        /// notification.
        /// </summary>
        private void SendNetworkMessage()
        {
            try
            {
                while (m_NetworkedStateMsgQueue.Count > 0)
                {
                    String msg = null;

                    if (m_NetworkedStateMsgQueue.Count > 0)
                    {
                        msg = m_NetworkedStateMsgQueue.Take();

                        List<String> outputCommandStrings;

                        lock (m_DestinationLockObject)
                        {
                            outputCommandStrings = new List<String>(m_OutputCommandStrings.Where(comStr => comStr.StartsWith(@"\\")));
                        }

                        foreach (String dest in outputCommandStrings)
                        {
                            using (Xml xml = new Xml(msg))
                            {
                                int innerTries = 0;
                                bool keepTrying = false;

                                // keepTrying becomes true once the destination is removed, which
                                // ends the retry loop for it.
                                while ((keepTrying == false) && xml.Send(dest) == false)
                                {
                                    System.Threading.Thread.Sleep(10);

                                    if ((++innerTries) > NumTries)
                                    {
                                        lock (m_DestinationLockObject)
                                        {
                                            m_OutputCommandStrings.Remove(dest);
                                            keepTrying = true;
                                        }
                                    }
                                }
                            }
                        }


                        if (outputCommandStrings.Count == 0)
                        {
                            while (m_NetworkedStateMsgQueue.Count > 0)
                            {
                                m_NetworkedStateMsgQueue.TryTake(out msg);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NotificationSystem.Instance.AddMessage("ShortcutServer Exception in SendNetworkMessage: " + ex.Message, PriorityLevel.HIGH);
            }
        }

        /// <summary>
        /// Each wake produces at most one message, chosen in order: full snapshot, then build info,
        /// then the batched pending elements. Elements stored during the 1 ms sleep after the wake
        /// join the same batch. Every loop iteration runs inside a try, so an exception is logged
        /// and the thread returns to waiting.
        /// </summary>
        private void SendThreadProcessor()
        {
            Queue<string> queueToRemoveOutputFrom = new Queue<string>();

            while (!m_IsClosing)
            {
                try
                {
                    string strMsgToSend = null;
                    List<String> localCommandList = null;
                    List<String> localNetworkedCommandList = null;

                    m_StateMsgResetEvent.WaitOne();
                    Thread.Sleep(1);

                    // The snapshot already holds current state, so pending state deltas are
                    // dropped; pending referrals stay for a later pass.
                    if (m_GenerateCompleteShortcutsMessage == true)
                    {
                        m_GenerateCompleteShortcutsMessage = false;
                        strMsgToSend = GenerateCompleteStatesMessage();
                        lock (m_MsgsLock)
                        {
                            m_StateMsgs.Clear();
                        }
                    }
                    else if (m_SendBuildInfo == true)
                    {
                        string strProductName = FrameWork.Versions.CLR.Access.ProductName();
                        // The build number is read from the application properties and cast to
                        // string.
                        string strBuildNumber = (string)System.Windows.Application.Current.Properties["build_number"];
                        m_SendBuildInfo = false;

                        strMsgToSend = "<build number=\"" + strBuildNumber + "\" product=\"" + strProductName + "\" session=\"" + SessionHandler.GetSessionHandler().GetSessionName() + "\" />";
                    }
                    else if (m_StateMsgs.Count > 0 || m_ReferMsgs.Count > 0)
                    {
                        // Copies every pending state and referral into one shortcut_states element
                        // and then empties both dictionaries, so each pending element is sent at
                        // most once by this path.
                        XElement root = new XElement("shortcut_states");

                        lock (m_MsgsLock)
                        {
                            foreach (string key in m_StateMsgs.Keys)
                            {
                                root.Add(m_StateMsgs[key]);
                            }

                            foreach (string key in m_ReferMsgs.Keys)
                            {
                                root.Add(m_ReferMsgs[key]);
                            }

                            m_ReferMsgs.Clear();
                            m_StateMsgs.Clear();
                        }

                        strMsgToSend = root.ToString();
                    }

                    lock (m_MsgsLock)
                    {
                        // A pass handles one kind of message, so the event is set again when
                        // another kind is still pending; a snapshot and build info requested
                        // together therefore go out on consecutive passes.
                        if (m_GenerateCompleteShortcutsMessage || m_SendBuildInfo || m_StateMsgs.Count > 0 || m_ReferMsgs.Count > 0)
                        {
                            m_StateMsgResetEvent.Set();
                        }
                    }

                    // A wake whose work was already taken by an earlier pass sends nothing and
                    // returns to waiting.
                    if (strMsgToSend == null)
                    {
                        continue;
                    }

                    // The destinations are copied once per message, so a client registering during
                    // sending is included from the next message.
                    lock (m_DestinationLockObject)
                    {
                        // get everything except the address of the network
                        localCommandList = new List<String>(m_OutputCommandStrings.Where(comStr => comStr.StartsWith(@"\\") == false));
                        // get all the network connections 
                        localNetworkedCommandList = new List<String>(m_OutputCommandStrings.Where(comStr => comStr.StartsWith(@"\\")));
                    }

                    // handle the network messages
                    if (localNetworkedCommandList.Count > 0)
                    {
                        m_NetworkedStateMsgQueue.Add(strMsgToSend);

                        // if queue was empty, spawn a sender
                        // otherwise it will clear without spawning one more
                        if (m_NetworkedStateMsgQueue.Count == 1)
                        {
                            Task.Run(() => SendNetworkMessage());
                        }
                    }

                    // Local destinations are sent inline, up to NumTries + 1 times each with a
                    // debug line per failure, and are never removed.
                    foreach (string iterDest in localCommandList)
                    {
                        int numTries = 0;

                        using (Xml xml = new Xml(strMsgToSend))
                        {
                            while (!xml.Send(iterDest, 50) && numTries < NumTries)
                            {
                                Utilities.FrameworkDebugOutput("Failed to send state message from shortcuts to: " + iterDest, "FC3");
                                numTries++;
                            }
                        }
                    }

                    // When the setting is the exact text "true", state changes are forwarded to
                    // the scheduler. Only shortcut_state children with non-empty name, type and
                    // value count, so dictionary states, types outside the list, referrals and the
                    // build message add nothing, and names starting with tbar1_ or tbar2_ are
                    // skipped. For example, name "rec" with value "true" becomes
                    // <scheduler_trigger name="shortcut_state" value="rec|true" />.
                    if (FrameWork.Versions.CLR.Access.Setting("/features/macros_automation").Equals("true"))
                    {
                        XElement root = XElement.Parse(strMsgToSend);
                        XElement scheduler = new XElement("trigger_batch");

                        foreach (XElement element in root.Elements())
                        {
                            if (element.Name.ToString().Equals("shortcut_state", StringComparison.OrdinalIgnoreCase) == false)
                            {
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)element.Attribute("name")) == false && string.IsNullOrEmpty((string)element.Attribute("type")) == false && string.IsNullOrEmpty((string)element.Attribute("value")) == false)
                            {
                                if (((string)element.Attribute("name")).StartsWith("tbar1_") == false && ((string)element.Attribute("name")).StartsWith("tbar2_") == false)
                                {
                                    scheduler.Add(new XElement("scheduler_trigger", new XAttribute("name", "shortcut_state"), new XAttribute("value", ((string)element.Attribute("name") + "|" + (string)element.Attribute("value")))));
                                }
                            }
                        }

                        // Nothing is sent to the scheduler when no element qualified.
                        if (scheduler.Elements().Count() > 0)
                        {
                            using (Xml xml = new Xml(scheduler.ToString()))
                            {
                                xml.Send(@"UI|Scheduler:server");
                            }
                        }
                    }

                    lock (m_DestinationLockObject)
                    {
                        while (queueToRemoveOutputFrom.Count > 0)
                        {
                            m_OutputCommandStrings.Remove(queueToRemoveOutputFrom.Dequeue());
                        }
                    }
                }
                catch (Exception exception)
                {
                    ExceptionLogger.LogException(exception);
                }
            }
        }
    }
}
