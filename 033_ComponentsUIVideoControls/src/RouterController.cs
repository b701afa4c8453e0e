/*
 * Tracks, for a fixed number of system inputs, which hardware router output feeds each input and
 * which router input is switched to that output, and exchanges this state as XML with a remote DLL
 * server. The constructor fills the per-input arrays, restores the last session's mappings into
 * m_history through UIRouterSerializer, and reads router_setup.xml for output aliases and input
 * nicknames. It then opens the Server that delivers ProcessXml. A "routers" message replaces the
 * router list, ResolveAliases turns each connection's alias into an output index, and
 * MergeMappings fills unset mappings before SendMappings sends and saves them all. User changes
 * come through SetMapping or the "set_router_mapping" shortcut, and both end in AddMapping
 * followed by SendMappings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml;

using Components.UI.Config;
using FrameWork.Communication3.CLR;
using Components.UI.Shortcuts;

namespace Components.UI.VideoControls
{
    public class RouterController : CommunicationsServerInterface
    {
        /// <summary>
        /// SendMappings uses this culture to format the outgoing mapping XML.
        /// </summary>
        private System.Globalization.CultureInfo m_USculture;
        /// <summary>
        /// Only LoadRouterSetup sets this, so it stays false when no setup file is read.
        /// </summary>
        private bool m_remap_on_pgm;
        /// <summary>
        /// Name of this controller's own Server, given to the constructor.
        /// </summary>
        private string m_UI_response_name;

        /// <summary>
        /// SendMappings sends the mapping XML to this destination.
        /// </summary>
        private string m_DLL_server_name;
        /// <summary>
        /// Full path of the first router_setup.xml found in the product configuration directories,
        /// or null if none is found.
        /// </summary>
        private string routerConfigPath;
        private Server m_server;  					// communications server
        private UIRouterSerializer m_serializer;
        private Dispatcher m_dispatcher;

        private delegate void SendMappingsDelegate();
        
        private int m_Ninputs;
        private List<Router> m_routers;
        /// <summary>
        /// Indexed by system input. An empty Rname means the first discovered router, Rout of -1
        /// means the alias has not been resolved to an output yet, and Alias holds router_output
        /// from the setup file.
        /// </summary>
        private SystemConnection[] m_connections;  	// status of connections to specific TC inputs
        /// <summary>
        /// LoadMappings fills this, and MergeMappings reads it only for inputs that have no mapping
        /// yet.
        /// </summary>
        private RouterMapping[] m_history;  	    //  remembered mappings from last time mapping ui opened in current session
        /// <summary>
        /// Indexed by system input. The code treats Minput or Moutput of -1 as not mapped, and an
        /// empty Mname as "use the connection's router".
        /// </summary>
        private RouterMapping[] m_maps;  	        //  list of all current router mappings per input
        /// <summary>
        /// LoadRouterSetup fills this list, and each entry's inputNum is 1-based.
        /// </summary>
        private List<Nickname> m_input_tags;        //  list of user names and aliases for hw inputs

        /// <summary>
        /// Either callback may be null, and every use checks for that first.
        /// </summary>
        private RouterMappingsChangedDelegate m_mapping_callback;
        private RouterRenameInputDelegate m_rename_callback;

        /// <summary>
        /// Shortcut mappings for router outputs that belong to no system input. They are keyed by
        /// router output, so a later mapping to the same output replaces the earlier one, and
        /// SendMappings appends them after the per-input mappings.
        /// </summary>
        private Dictionary<int, RouterMapping> m_nonIxteZoMaps = new Dictionary<int, RouterMapping>();

        /// <summary>
        /// Application.Current must exist when this runs, because its Dispatcher is captured for
        /// ProcessXml. NumInputs sets the size of every per-input array.
        /// </summary>
        public RouterController (int NumInputs, string DLLserver_name, string UIresponse_name,
                                    RouterMappingsChangedDelegate mapCB, RouterRenameInputDelegate renameCB)
        {
            m_Ninputs = NumInputs;
            m_DLL_server_name = DLLserver_name;
            m_UI_response_name = UIresponse_name;
            m_mapping_callback = mapCB;
            m_rename_callback = renameCB;

            //  Enforce US English grammar for sending decimal numbers
            m_USculture = new System.Globalization.CultureInfo("en-US");

            m_dispatcher = Application.Current.Dispatcher;
            m_routers = new List<Router>();
            m_input_tags = new List<Nickname>();

            // All three per-input arrays are built before LoadMappings and LoadRouterSetup,
            // because both write into them by index.
            m_maps = new RouterMapping[m_Ninputs];
            for (int n = 0; n < m_Ninputs; n++)
                m_maps[n] = new RouterMapping();
         
            m_history = new RouterMapping[m_Ninputs];
            for (int n = 0; n < m_Ninputs; n++)
                m_history[n] = new RouterMapping();

            m_connections = new SystemConnection[m_Ninputs];
            for (int n = 0; n < m_Ninputs; n++)
            {
                m_connections[n] = new SystemConnection();
                // An empty Rname makes FindRouter and ResolveAliases use the first discovered
                // router until the setup file names one.
                m_connections[n].Rname = "";
            }

            m_serializer = new UIRouterSerializer("ui_router_controller");
            // LoadMappings reads m_serializer, so it must come after the serializer is created.
            LoadMappings();

            DirectoryProperties.ShortcutType shortcutType = DirectoryProperties.ShortcutType.ProductConfiguration;
            List<string> paths = new List<string>(DirectoryProperties.GetDirectories(shortcutType));

            // Directories are tried in the order returned, and the first one holding the file
            // wins. The file name is appended directly, so a directory string only matches if it
            // already ends with a path separator.
            foreach( string str in paths)
            {
                if (File.Exists(str + "router_setup.xml"))
                {
                    routerConfigPath = str + "router_setup.xml";
                    break;
                }
            }

            // With no file found, routerConfigPath is null and XmlReader.Create throws. That
            // exception and any parse error are swallowed, so the controller starts with whatever
            // setup was read before the failure, possibly none.
            try
            {
                LoadRouterSetup();
            }
            catch (Exception) { }
            
            // OnSetMappingShortcut handles set_router_mapping shortcut events, including the ones
            // SetMapping sends to macros.
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("set_router_mapping", OnSetMappingShortcut);

            // The Server is created last, because ProcessXml can run from here on and it relies on
            // all the state set up above.
            m_server = new Server(m_UI_response_name, this);
           
        }

        //  tally of routers returned from ProductConfig
        public Int32 RouterCount { get { return m_routers.Count; } }

        /// <summary>
        /// True unless router_setup.xml sets allow_mapping_change_on_pgm to exactly "false"; false
        /// if no setup was read.
        /// </summary>
        public bool AllowMappingChangeOnPgm { get { return m_remap_on_pgm; } }
        
        /// <summary>Return input on hw router mapped to IxteZo input.</summary>
        public Int32 GetSelectedInput (int tcin)
        {
            // Returns -1 for indexes outside 0..m_Ninputs-1 and for inputs whose output is
            // unresolved. Otherwise it returns the stored router input, which is itself -1 when
            // the input is unmapped.
            if (tcin < 0 || tcin > m_Ninputs - 1)
                return -1;

            if (m_connections[tcin].Rout == -1)
                return -1;

            return m_maps[tcin].Minput;
        }

        /// <summary>Return number of inputs on hw router mapped to IxteZo input.</summary>
        public Int32 GetNumInputs (int tcin)
        {
            if (tcin < 0 || tcin > m_Ninputs - 1)
                return 0;

            // FindRouter applies the same range and resolution checks, so a result of 0 means no
            // router serves this input.
            Router rtr = FindRouter(tcin);
            if (rtr == null)
                return 0;

            return rtr.num_inputs;
        }
        
        /// <summary>Return number of outputs on hw router mapped to IxteZo input.</summary>
        public Int32 GetNumOutputs(int tcin)
        {
            if (tcin < 0 || tcin > m_Ninputs - 1)
                return 0;

            Router rtr = FindRouter(tcin);
            if (rtr == null)
                return 0;

            return rtr.num_outputs;
        }
       
        /// <summary>Return array of hw input aliases for router mapped to IxteZo input.</summary>
        public string[] GetInputNames (int tcin)
        {
            if (tcin < 0 || tcin > m_Ninputs - 1)
                return null;

            // Returns the router's own array. Names come from nickname menu names or message
            // aliases, and slots with no input element stay null.
            Router rtr = FindRouter(tcin);
            if (rtr == null)
                return null;

            return rtr.input_names;
        
        }

        /// <summary>Select given hw input on router for specified IxteZo input.</summary>
        public void SetMapping(int rin, int tcin)
        {
            // FindRouter also rejects an out-of-range tcin, which keeps the m_connections index
            // below in bounds.
            Router rtro = FindRouter(tcin);
            if (rtro == null)
                return;
            
            // The output is always the one this input is connected to; the caller only picks the
            // router input.
            Int32 rtrout = m_connections[tcin].Rout;
            if (rtrout == -1)
                return;
            
            AddMapping(rtro.name, rin, rtrout, tcin);

            // SendMappings also saves the mappings when it sends.
            SendMappings();


            // The change is re-sent as a set_router_mapping shortcut using router_input and
            // system_input, the first argument form that OnSetMappingShortcut reads.
            ShortcutEventArgs eventArgs = new ShortcutEventArgs();
            eventArgs.ShortcutName = "set_router_mapping";
            eventArgs.SetValue("router_input", rin);
            eventArgs.SetValue("system_input", tcin);
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(eventArgs.ShortcutName, eventArgs);

            // Unlike OnSetMappingShortcut, this method does not call the mapping callback; only
            // the rename callback runs, and only when a setup nickname matches.
            Nickname nickname = FindInputNickname(tcin);
            if (nickname != null && m_rename_callback != null)
            {
                m_rename_callback(tcin, nickname.switcherLongName, nickname.switcherShortName, nickname.audioLongName);
            }
        }
        
        /// <summary>
        /// Accepts two argument forms. Form one gives router_input and system_input, and the output
        /// comes from that input's connection. Form two is read only when both are absent: it gives
        /// input, output and tcinput, with the output stated directly.
        /// </summary>
        private void OnSetMappingShortcut(object sender, ShortcutEventArgs args)
        {
            int? rin = null;
            int? rout = null;
            int? tcin = null;

            rin = (int?)args.GetValue("router_input");
            tcin = (int?)args.GetValue("system_input");
            
            if (rin == null && tcin == null)
            {
                rin = (int?)args.GetValue("input");
                rout = (int?)args.GetValue("output");
                tcin = (int?)args.GetValue("tcinput");

                // If the system input is unusable but an output and an input are given, the target
                // input is found by output on the first router.
                if ((tcin == null || tcin < 0 || tcin > m_connections.Length) && rout != null && rin != null && m_routers.Count > 0)
                {
                    tcin = null;
                    // Scans every input, and the last match wins. An entry with an empty Mname
                    // counts as being on the first router.
                    for (int i = 0; i < m_maps.Length; i++)
                    {
                        if (m_maps[i].Moutput == rout)
                        {
                            if (String.IsNullOrEmpty(m_maps[i].Mname) || m_maps[i].Mname.Equals(m_routers[0].name))
                            {
                                tcin = i;
                            }
                        }
                    }

                    // Example: if no system input uses output 4, then router input 2 to output 4
                    // is stored only in m_nonIxteZoMaps and sent. Per-input state and the
                    // callbacks are not touched.
                    if (tcin == null)
                    {
                        AddNonIxteZoMapping(m_routers[0].name, (int)rin, (int)rout);
                        SendMappings();
                        return;
                    }
                }
            }
            else if (tcin != null && tcin >= 0 && tcin < m_connections.Length)
            {
                // An unresolved output (-1) passes the null check below, but FindRouter then
                // rejects it.
                rout = m_connections[(int)tcin].Rout;
            }

            // Any absent value ends here with no change, for example system_input given without
            // router_input.
            if (rin == null || rout == null || tcin == null)
                return;

            // FindRouter both checks tcin and supplies the router name stored in the mapping.
            Router rtr = FindRouter((int)tcin);
            if (rtr == null)
                return;

            AddMapping(rtr.name, (int)rin, (int)rout, (int)tcin);
            SendMappings();

            // The callback receives the router input, the system input and that router's input
            // names.
            if (m_mapping_callback != null)
                m_mapping_callback((int)rin, (int)tcin, GetInputNames((int)tcin));

            Nickname nickname = FindInputNickname((int)tcin);

            if (nickname != null && m_rename_callback != null)
            {
                m_rename_callback((int)tcin, nickname.switcherLongName, nickname.switcherShortName, nickname.audioLongName);
            }
        }

        /// <summary>Process messages received from TC.</summary>
        public override void ProcessXml (Xml p_msg)
        {
            // The payload is parsed as a full XML document. With XmlResolver null, the parser does
            // not resolve external resources.
            string temp = p_msg.GetDataString();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(temp);
            XmlElement xmsg = doc.DocumentElement;

            bool info_changed = false;
            if (xmsg.Name == "routers")
            {  
                //  this is the complete dump of router info sent in response to
                //  a ping to the DLL remote function.
                info_changed = RoutersMsg(xmsg); 
                // Only a "routers" message that contains router elements sets info_changed. Only
                // then are aliases resolved and mappings merged below.
                if (info_changed)
                {	
                    //  in case new routers were discovered on this ping, see
                    //  if any connections params need changing:
                    ResolveAliases();
                    NotificationSystem.Instance.AddMessage("Router configuration changed.", PriorityLevel.Normal);
                }
            }
            // "refresh" only resends the current mappings; it merges nothing.
            if (xmsg.Name == "refresh")
            {  
                //  this msg sent on TC switch to V.3.5
                if (m_routers.Count > 0)
                    m_dispatcher.BeginInvoke(DispatcherPriority.Normal, new SendMappingsDelegate(SendMappings));
            }
            
            // BeginInvoke queues SendMappings on the dispatcher captured in the constructor. It
            // runs there later, not on the thread that delivered the message.
            if (m_routers.Count > 0)
            {   //	if routers have been discovered	
                if (info_changed)
                {	//	reconcile (all) current TC connections to hw inputs vs user saved mappings to router inputs...
                    MergeMappings();
                    m_dispatcher.BeginInvoke(DispatcherPriority.Normal,  new SendMappingsDelegate(SendMappings)); 
                }
            }    
        }

        /// <summary>
        /// Builds a new router list and replaces m_routers. It returns false only when the message
        /// has no router elements, so if every router in the message is skipped, the list becomes
        /// empty and true is still returned.
        /// </summary>
        private bool RoutersMsg (XmlElement Rmsg)
        {
            XmlNodeList XRouters = Rmsg.GetElementsByTagName("router");
            if (XRouters.Count == 0)
                return false;

            List<Router> rtrList_new = new List<Router>();
            for (int n = 0; n < XRouters.Count; n++)
            {
                if (XRouters[n].NodeType != XmlNodeType.Element)
                    continue;

                XmlElement el = (XmlElement)XRouters[n];
                Router rtr = new Router();  									//  make a new router description
                // Names are lowercased here and in LoadRouterSetup, so FindRouter and the nickname
                // lookups compare equal strings.
                string s = el.GetAttribute("name");
                if (s != null)
                    rtr.name = s.ToLower();
                else 
                    rtr.name = "";
                rtr.type = el.GetAttribute("type");

                // A router without no_inputs or without no_outputs is skipped entirely.
                s = el.GetAttribute("no_inputs");
                if (String.IsNullOrEmpty(s))
                    continue;

                rtr.num_inputs = Convert.ToInt32(s);
                // With zero inputs the names array stays null, and no input element can pass the
                // num < num_inputs check below.
                if (rtr.num_inputs > 0) 
                    rtr.input_names = new string [rtr.num_inputs];

                s = el.GetAttribute("no_outputs");
                if (String.IsNullOrEmpty(s))
                    continue;

                rtr.num_outputs = Convert.ToInt32(s);
                if (rtr.num_outputs > 0)
                    rtr.output_names = new string [rtr.num_outputs];

                // GetElementsByTagName searches all descendants, not only direct children.
                XmlNodeList ChildNodes = el.GetElementsByTagName ("input");  	//  get input child nodes
                for (int i = 0; i < ChildNodes.Count; i++)
                {
                    if (ChildNodes[i].NodeType != XmlNodeType.Element)
                        continue;

                    XmlElement chel = (XmlElement)ChildNodes[i];
                    int num = -1;
                    s = chel.GetAttribute("no");
                    if (!String.IsNullOrEmpty(s))
                        num = Convert.ToInt32(s);
                    s = chel.GetAttribute("name");
                    if (s == null) 
                        s = "";
                    // Input numbers here are 0-based, and numbers outside the declared count are
                    // ignored.
                    if (num > -1 && num < rtr.num_inputs)
                    {
                        //	check for nickname first
                        string nickname = FindInputMenuName(rtr.name, num);
                        // FindInputMenuName matches inputNum against num + 1, so input 0 takes the
                        // nickname with router_input_index 1. A nickname without menu_name returns
                        // null, and the alias is used instead.
                        if (nickname != null)
                        {
                            rtr.input_names[num] = nickname;
                        }
                        else
                        {
                            //	or apply alias:
                            rtr.input_names[num] = s;
                        }
                    }
                }

                ChildNodes = el.GetElementsByTagName ("output");  				//  get output child nodes
                for (int i = 0; i < ChildNodes.Count; i++)
                {
                    if (ChildNodes[i].NodeType != XmlNodeType.Element)
                        continue;

                    XmlElement chel = (XmlElement)ChildNodes[i];
                    int num = -1;
                    s = chel.GetAttribute("no");
                    if (!String.IsNullOrEmpty(s))
                        num = Convert.ToInt32(s);
                    s = chel.GetAttribute("name");
                    if (s == null) 
                        s = "";
                    // Output names are never replaced by nicknames, because FindAliasOnRouter
                    // matches aliases against them.
                    if (num > -1 && num < rtr.num_outputs)
                    {
                        rtr.output_names[num] = s;
                    }
                }
                rtrList_new.Add(rtr);       //  a tally of routers mentioned in this message
            }

            // The whole list is replaced, so routers left out of this message disappear.
            m_routers.Clear();  
            m_routers = rtrList_new;
            return true;
        }

        /// <summary>
        /// Nothing is stored until routers have been discovered. TCin is not range-checked here;
        /// callers pass indexes that FindRouter has already accepted.
        /// </summary>
        private void AddMapping (string rname, int inNum, int outNum, int TCin)
        {   
            //  remember mapping
            if (m_routers.Count == 0)
                return;
            m_maps[TCin].Mname = rname;
            m_maps[TCin].Minput = inNum;
            m_maps[TCin].Moutput = outNum;
        }

        /// <summary>
        /// There is no router-count check here, because the only caller reaches this with m_routers
        /// non-empty.
        /// </summary>
        private void AddNonIxteZoMapping (string rname, int inNum, int outNum)
        {   
            RouterMapping nonTriMapping = new RouterMapping();
            nonTriMapping.Minput = inNum;
            nonTriMapping.Moutput = outNum;
            nonTriMapping.Mname = rname;

            m_nonIxteZoMaps[outNum] = nonTriMapping;
        }

        /// <summary>
        /// Sends every set mapping to m_DLL_server_name as one routers element, then saves them.
        /// </summary>
        private void SendMappings ()
        {
            if (m_routers.Count == 0)
                return;

            StringBuilder response = new StringBuilder(4000);
            response.Append(" <routers> ");

            int count = 0;
            String routerName;

            // Records which outputs each router already got from a system input, so a non-IxteZo
            // mapping cannot repeat one of them.
            var mapped = new Dictionary<string, HashSet<int>>();
            for (int n = 0; n < m_Ninputs; n++)
            {
                if (m_maps[n].Minput != -1 && m_maps[n].Moutput != -1)   //  if hw input is mapped
                {   
                    // The router name is the mapping's own, otherwise the connection's, otherwise
                    // the first discovered router's.
                    if (m_maps[n].Mname == "")    //  TC has not assigned specific router to this input
                    {
                        routerName = m_connections[n].Rname;      //  so use first router found on TC
                        if (routerName == "")
                            routerName = m_routers[0].name;
                    }
                    else      //  TC has specified router for this input
                        routerName = m_maps[n].Mname;   
                 
                    // Example: input 0 with Mname "", Minput 3 and Moutput 1, whose connection
                    // Rname is empty, writes the first router's name with input="3" output="1".
                    response.AppendFormat(m_USculture, " <mapping  name=\"{0}\"  input=\"{1}\" output=\"{2}\" /> ",
                                                routerName, m_maps[n].Minput, m_maps[n].Moutput); 

                    if (!mapped.ContainsKey(routerName))
                        mapped[routerName] = new HashSet<int>();

                    mapped[routerName].Add(m_maps[n].Moutput);
                    count++;
                }
            }

            // Dictionary values come back in no guaranteed order.
            foreach (RouterMapping map in m_nonIxteZoMaps.Values)
            {
                if (mapped.ContainsKey(map.Mname)) // If this router is already used don't re-write it
                {
                    if (mapped[map.Mname].Contains(map.Moutput)) // This input was explicitly mapped
                    {
                        continue;
                    }
                }
                
                response.AppendFormat(m_USculture, 
                                        " <mapping  name=\"{0}\"  input=\"{1}\" output=\"{2}\" /> ",
                                        map.Mname, map.Minput, map.Moutput);
            }


            // If no system input is mapped, nothing is sent or saved, and the non-IxteZo mappings
            // built above are discarded too.
            if (count == 0)                      //  if hw router connection info unavailable...
                return;                     

			response.Append(" </routers> ");
            Xml xon = new Xml(response.ToString());          //  return all hw router mappings to TC
            xon.Send(m_DLL_server_name);

            // Saving happens only after a send.
            SaveMappings();
        }

        /// <summary>Given a IxteZo input, find the corresponding hardware router.</summary>
        private Router FindRouter (int tcin)
        {   
            // Same index and resolution rules as GetSelectedInput.
            if (m_routers.Count == 0 || tcin < 0 || tcin > m_Ninputs - 1)
                return null;

            if (m_connections[tcin].Rout == -1)
                return null;

            // Matching is exact and case-sensitive, and relies on both sides having been
            // lowercased.
            string name = m_connections[tcin].Rname;     //  name attribute of connection
            if (name == null)
                return null;
            // An empty name means the first discovered router.
            if (name == "")
                return m_routers[0];

            for (int n = 0; n < m_routers.Count; n++)
            {
                if (m_routers[n].name == name)
                    return m_routers[n];
            }

            return null;
        }
        
        /// <summary>Set current router mapping from connection info received from TC (for router mappings
        /// that have not been adjusted by user, and so retain initial default)</summary>
        private void MergeMappings ()
        {	
            if (m_routers.Count == 0)
                return;

            //	fill missing mappings with current unmodified router connections received from TC
            for (int n = 0; n < m_Ninputs; n++)
            {
                // Only inputs with a resolved output and no mapping are changed, so mappings the
                // user has set are kept.
                if (m_connections[n].Rout != -1 && m_maps[n].Minput == -1)
                {   
                    //	check for map memory from previous session:
                    if (m_history[n].Mname != null && m_history[n].Mname.Equals(m_connections[n].Rname))
                    {   
                        m_maps[n] = m_history[n];       //  set from  stored mappings
                    }
                    else
                    {   //	use current unmodified router connections received from TC
                        m_maps[n].Mname = m_connections[n].Rname;
                        // The default mapping uses the system input index as the router input. For
                        // example, input 2 on output 5 becomes router input 2 to output 5.
                        m_maps[n].Minput = n;
                        m_maps[n].Moutput = m_connections[n].Rout;									
                    }
                }
            }

            // The callback runs for every mapped input, not only the ones changed above.
            if (m_mapping_callback != null)
            {
                for (int n = 0; n < m_Ninputs; n++)
                {
                    if (m_maps[n].Minput != -1 && m_maps[n].Moutput != -1)
                        m_mapping_callback(m_maps[n].Minput, n, GetInputNames(n));
                }
            }
        }

		/// <summary>Retrieve most recent user mappings for router inputs.</summary>
		private bool LoadMappings()
        {
            // The stored form is comma-separated pairs of "[router]" and a number, as SaveMappings
            // writes them.
            string data = this.m_serializer.UIRouterConfigStr;
            if (data == null || data == "")
                return false;
            
            char[] sepchar = new char[]{','};
            char[] corners = new char[] {'[', ']'};
            string [] sarr = data.Split(sepchar);
            // Data with no '[' or with an odd number of comma fields is rejected as a whole.
            int n = data.IndexOf('[');			// test for router name legacy code (1.07.0-->1.10.7)
            if (n == -1 || (sarr.Length & 1) == 1)
                return false;

            n = 0;				     		// index into string array
            string s;
            for (int j = 0; j < sarr.Length/2; j++)		//	load string into arrays by pair
            {	
                s = sarr[n].Trim(corners);				//	parse out router name from [   ]
                n++;
                // Example: 20507 decodes to system input 2, router input 5 and output 7. The
                // scheme only round-trips while router input and output stay below 100.
                int v = Convert.ToInt32(sarr[n]);		//	TC input index + router intput + rtr output index
                n++;
                int r_out = v %100;
                int temp = v / 100;
                int r_in = temp % 100;
                int tcin = temp / 100;
                // Numbers naming a system input beyond the current count are ignored.
                if (tcin <= m_Ninputs -1)
                {
                    m_history[tcin].Mname = s.ToLower();
                    m_history[tcin].Minput = r_in;
                    m_history[tcin].Moutput = r_out;
                }
            }

		    return true;
	    }
        
		/// <summary>Save user mappings for router inputs.</summary>
		private void SaveMappings ()
        {	
            string output;
            // Two strings per mapped input; d counts the slots used.
            string [] xdata = new string [m_Ninputs*2];       	//  strings to hold encoded data
            
            int d = 0;
            for (int i=0; i < m_Ninputs; i++)
            {
                if (m_maps[i].Minput != -1)
                {
                   // Mirrors the decoding in LoadMappings: system input * 10000 + router input *
                   // 100 + output.
                   int e = (i*10000) + (m_maps[i].Minput * 100) + m_maps[i].Moutput;
                   // The name saved is the connection's Rname, which is what MergeMappings later
                   // compares history against.
                   xdata[d] = string.Format("[{0}]", m_connections[i].Rname);
                        	d++;
                    xdata[d] = string.Format("{0}", e);
          	            d++;
                }
            }
            // Only the first d entries are joined. With no mapped input an empty string is stored,
            // which LoadMappings treats as nothing saved.
            output = string.Join(",", xdata, 0, d);
            m_serializer.UIRouterConfigStr = output;
        }

        /// <summary>
        /// Reads the first routing element, then its mapping siblings, then the input elements that
        /// follow. It throws when routerConfigPath is null or unreadable, and the constructor
        /// catches that.
        /// </summary>
        void LoadRouterSetup()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;

            using (XmlReader sreader = XmlReader.Create(routerConfigPath, settings))
            {
                if (!sreader.ReadToFollowing("routing"))
                    return;

                var remAllow = sreader.GetAttribute("allow_mapping_change_on_pgm");
                // An absent attribute gives null, which counts as allowed.
                m_remap_on_pgm = remAllow != "false";

                if (!sreader.ReadToFollowing("mapping"))
                    return;

                // ReadToNextSibling skips sibling elements with other names and stops when no
                // further mapping sibling exists.
                do
                {
                    int conn = -1;

                    var inputStr = sreader.GetAttribute("zennonia_input");
                    var rtOutStr = sreader.GetAttribute("router_output");
                    string rtrString = sreader.GetAttribute("name");

                    // zennonia_input is 1-based, must lie in 1..m_Ninputs, and is stored 0-based,
                    // so "1" sets m_connections[0]. The router_output text becomes the Alias that
                    // ResolveAliases resolves later.
                    if (!String.IsNullOrEmpty(inputStr) && !String.IsNullOrEmpty(rtOutStr) && 
                            Int32.TryParse(inputStr, out conn) && conn >= 1 && conn <= m_Ninputs)
                    {
                        conn -= 1;
                        m_connections[conn].Alias = rtOutStr;
                        if (!String.IsNullOrEmpty(rtrString))
                            m_connections[conn].Rname = rtrString.ToLower();
                    }

                } while (sreader.ReadToNextSibling("mapping"));

                // Searches forward from the last mapping for the first input element; later ones
                // are read as its siblings.
                if (!sreader.ReadToFollowing("input"))
                    return;

                Nickname nickname;

                do
                {
                    var rtrInStr = sreader.GetAttribute("router_input_index");
                    string rtrString = sreader.GetAttribute("name");

                    if (!String.IsNullOrEmpty(rtrString) && !String.IsNullOrEmpty(rtrInStr))
                    {
                        nickname = new Nickname();
                        nickname.routerName = rtrString.ToLower();

                        int input;
                        // router_input_index stays 1-based, and lookups compare it with a 0-based
                        // router input plus one. Entries with no name, or an index below 1, are
                        // dropped.
                        if (int.TryParse(rtrInStr, out input) && input >= 1)
                        {
                            nickname.inputNum = input;
                            nickname.switcherLongName = sreader.GetAttribute("switcher_long_name");
                            nickname.switcherShortName = sreader.GetAttribute("switcher_short_name");
                            nickname.menuName = sreader.GetAttribute("menu_name");
                            nickname.audioLongName = sreader.GetAttribute("audio_long_name");
                            m_input_tags.Add(nickname);
                        }
                    }

                } while (sreader.ReadToNextSibling("input"));
            }
        }

		/// <summary>Match aliases for router outputs to each IxteZo connection.</summary>
		private void ResolveAliases()
        {
            // Runs after each routers message. A connection with an empty Rname uses the first
            // router; otherwise the first router with that name that resolves the alias is used.
            if (m_routers.Count < 1)
                return;

            for (int i = 0; i < m_connections.Length; i++)
            {
                int j, k;

                if (m_connections[i].Rname.Equals(""))		//  if no router specified for this connection
                {   //  assume first router discovered
                    k = FindAliasOnRouter(m_routers[0], m_connections[i].Alias);
                    if (k >= 0)
                        m_connections[i].Rout = k;
                }
                else
                {   //  find router connection to this input
                    // Only routers whose name equals Rname are searched, stopping at the first one
                    // that resolves the alias.
                    for (j = 0; j < m_routers.Count; j++)
                        if (m_connections[i].Rname.Equals(m_routers[j].name))
                        {
                            k = FindAliasOnRouter(m_routers[j], m_connections[i].Alias);
                            if (k >= 0)
                            {
                                m_connections[i].Rout = k;
                                break;
                            }
                        }
                }
            }
        }

        /// <summary>Match router's alias for input with device alias</summary>
        private int FindAliasOnRouter (Router rtr, string outputNam)
        {	
            // A null or empty alias never resolves.
            if (string.IsNullOrEmpty(outputNam))
                return -1;

            int i;
            for (i = 0; rtr.output_names != null && i < rtr.output_names.Length; i++)
            {
                // Exact, case-sensitive match against the output names from the last routers
                // message.
                if (outputNam.Equals(rtr.output_names[i]))
                    return i;
            }

            // try simple numeric translation:
            int rout;
            // The numeric fallback is 1-based: alias "3" gives output 2 when no output is named
            // "3".
            if (Int32.TryParse(outputNam, out rout))     //  resulting hw index
                return rout - 1;

            return -1;       //  i.e. not found
        }

        /// <summary>
        /// Finds the setup nickname for the router input currently switched to this system input's
        /// output.
        /// </summary>
        private Nickname FindInputNickname(int hwInp)
        {
            if (m_input_tags.Count == 0 || hwInp < 0 || hwInp >= m_Ninputs)
                return null;

            if (m_connections[hwInp].Rout == -1)
                return null;

            string switcherNickname = m_connections[hwInp].Rname;
            int routedOutput = m_connections[hwInp].Rout;
            int routerInput = -1;

            // Looks for any mapping on the same router and output, and the first match supplies
            // the router input. The name compared is the connection's Rname, so a mapping with an
            // empty Mname matches only a connection whose Rname is also empty.
            foreach (RouterMapping routerMapping in m_maps)
            {
                if (routerMapping.Mname == switcherNickname && routerMapping.Moutput == routedOutput)
                {
                    routerInput = routerMapping.Minput;
                    break;
                }
            }

            if (routerInput == -1)
                return null;

            foreach (Nickname tag in m_input_tags)
            {
                // Both router name and input number must match; nicknames count inputs from 1.
                if (tag.routerName == switcherNickname && tag.inputNum == routerInput + 1)
                {
                    return tag;
                }
            }

            return null;
        }

		/// <summary>Finds UI presentation name for router input from product configuration specs.</summary> 
		private string FindInputMenuName (string rtrname, int rtrin)
        {
            // Called from RoutersMsg with a lowercased router name and a 0-based input. The first
            // matching tag wins, and its menuName may be null.
            if (m_input_tags.Count == 0)
                return null;

            foreach (Nickname tag in m_input_tags)
            {
                // Both router name and input number must match here, as in FindInputNickname.
                if (tag.routerName == rtrname && tag.inputNum == rtrin + 1)
                {
                    return tag.menuName; 
                }
            }
            
            return null;
        }
    }
}
