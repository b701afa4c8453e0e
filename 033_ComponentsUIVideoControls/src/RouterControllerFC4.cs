using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Framework.UI;
using Framework.UI.Video;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Controls routers
    /// </summary>
    public class RouterControllerFC4
    {
        /// <summary>
        /// List of routers and their IO names
        /// </summary>
        private RouterListVM m_routerListVM;

        /// <summary>
        /// List of recent mappings
        /// </summary>
        private RouterMappingListVM m_mappingListVM;

        /// <summary>
        /// Nunmber of inputs
        /// </summary>
        private int m_Ninputs;

        /// <summary>
        /// Mapping of system inputs
        /// </summary>
        private SystemConnection[] m_connections;

        /// <summary>
        /// Called with the router's current input for a system input, the system input index, and
        /// the names from GetInputNames for that input. Set only by the constructor that takes
        /// callbacks.
        /// </summary>
        private RouterMappingsChangedDelegate m_mapping_callback;
        private RouterRenameInputDelegate m_rename_callback;

        /// <summary>
        /// Cached index into the mapping list for each system input, or -1 when not yet resolved.
        /// Allocated only when a callback is given, so HandleNotifications must not run without
        /// one.
        /// </summary>
        private int[] m_mappingIndexForSystemInput;
      
        /// <summary>
        /// Default router interface. No callback for router mapping changes
        /// </summary>
        /// <param name="NumInputs"></param>
        public RouterControllerFC4(int NumInputs)
            : this(NumInputs, null, null)
        {
        }

        /// <summary>
        /// get the names of the router inputs that can be mapped to a particular system input
        /// </summary>
        /// <param name="tcin">Zero based iput number.Must not exceed Number of inputs NumInputs() - 1</param>
        /// <returns>List of 1 based input names that can possibly be mapped to this systme input.
        /// Null if there are no routers. The index of a name is the router input mapping identifier
        /// If NumInputs is the same as router inputs then the indexes will align with System inputs
        /// </returns>
        public string[] GetInputNames(int tcin)
        {
            RouterDescVM rtr = FindRouter(tcin);
            if (rtr == null)
            {
                return null;
            }
            // Copies the names so callers cannot change the router's own list.
            return (new List<string>(rtr.InputNames)).ToArray();
        }

        /// <summary>
        /// Get the currently mapped router input of the system input
        /// </summary>
        /// <param name="tcin">Zero based system input</param>
        /// <returns>Zero based router input. Same as index of names from getInputNames. -1 if no router or no mapping</returns>
        public int GetSelectedInput(int tcin)
        {
            if (tcin < 0 || tcin >= m_Ninputs)
                return -1;

            String rtrName = m_connections[tcin].Rname;
            int output = m_connections[tcin].Rout;

            if (output < 0 || rtrName == null)
                return -1;

            // An empty router name means the setup file gave no name for this input, so the first
            // router is used. Routers[0] needs at least one router; with none this throws.
            if ("" == rtrName)
            {
                rtrName = m_routerListVM.Routers[0].Name;
            }

            // Rout is known to be non-negative here, so the cast to uint cannot wrap.
            RouterMappingDescVM mapping = m_mappingListVM.Find(rtrName, (uint)output);
            if (mapping != null)
            {
                return (int) mapping.InputNo;
            }

            return -1;
        }

        public void SetMapping(int rin, int tcin)
        {
            RouterDescVM rtr = FindRouter(tcin);
            if (rtr == null)
            {
                return;
            }

            int output = m_connections[tcin].Rout;

            if (output == -1)
            {
                return;
            }

            // The mapping is stored first and then sent out as a macro shortcut. The shortcut
            // handler attached in the constructor receives the same command and calls the private
            // SetMapping again with the same values.
            SetMapping(rtr.Name, rin, output, tcin);

			Components.UI.Shortcuts.ShortcutEventArgs args = new Components.UI.Shortcuts.ShortcutEventArgs();
            args.ShortcutName = "set_router_mapping";
            args.SetValue("router_input", rin);
            args.SetValue("system_input", tcin);
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args);
		}

        private ThreadSafeList<Nickname> m_input_tags = new ThreadSafeList<Nickname>();

        /// <summary>
        /// Constructor with callbacks for router mapping changes and input renames
        /// </summary>
        /// <param name="NumImputs"></param>
        public RouterControllerFC4(int NumImputs, RouterMappingsChangedDelegate mapCB, RouterRenameInputDelegate renameCB)
            : this(NumImputs, "", "", mapCB, renameCB)
        { }
        /// <summary>
        /// Constructor with callbacks for router mapping changes and input renames
        /// </summary>
        /// <param name="NumInputs">Number of mixer inputs</param>
        /// <param name="DLLserver_name">Server name of control source of remote user interface</param>
        /// <param name="UIresponse_name">Server name of control source of this control's user interface</param>
        public RouterControllerFC4(int NumInputs, String DLLserver_name, String UIresponse_name, RouterMappingsChangedDelegate mapCB, RouterRenameInputDelegate renameCB)
        {
            // Both lists must exist before the setup file is read and the aliases are resolved,
            // because ResolveAliases looks up output names on these routers.
            m_routerListVM = new RouterListVM("Router.configuration");
            m_mappingListVM = new RouterMappingListVM("Router.settings");

            m_Ninputs = NumInputs;
            m_connections = new SystemConnection[m_Ninputs];
            for(int i = 0; i < m_Ninputs; i++)
            {
                m_connections[i] = new SystemConnection();
                // Every connection starts with an empty router name, which means the first router.
                // Rname is never null after construction unless it is set elsewhere.
                m_connections[i].Rname = "";
            }

            IEnumerable<string> mgconfigs = Components.UI.Config.DirectoryProperties.GetDirectories(Components.UI.Config.DirectoryProperties.ShortcutType.Root);

            // With no router_setup.xml in any root directory, the path stays empty. The read then
            // fails inside LoadRouterSetup's catch and every connection stays unmapped.
            string routerConfigPath = "";
            foreach (string basePath in mgconfigs)
            {
                if (File.Exists(basePath + "router_setup.xml"))
                {
                    routerConfigPath = (basePath + "router_setup.xml");
                    break;
                }
            }

            LoadRouterSetup(routerConfigPath);

            // Must follow LoadRouterSetup, which fills in Alias and Rname for each connection.
            ResolveAliases();

			Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("set_router_mapping", OnSetMappingShortcut);

            if (mapCB != null || renameCB != null)
            {
                m_mappingIndexForSystemInput = new int[m_Ninputs];
                for (int i = 0; i < m_Ninputs; ++i)
                {
                    m_mappingIndexForSystemInput[i] = -1;
                }

                m_mapping_callback = mapCB;
                m_rename_callback = renameCB;

                // Pushes the current state to the callbacks once before any change events arrive.
                HandleNotifications();

                m_routerListVM.Routers.CollectionChanged += OnDetectedRoutersCollectionChanged;
                // Each existing mapping is hooked one by one so that a change to its fields also
                // triggers notification. The collection handler keeps these hooks in step as items
                // are added or removed.
                foreach (RouterMappingDescVM desc in m_mappingListVM.Mappings)
                {
                    desc.PropertyChanged += OnMappingPropertyChanged;
                }

                m_mappingListVM.Mappings.CollectionChanged += OnMappingsCollectionChanged;
            }
        }

        void OnDetectedRoutersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HandleNotifications();
        }

        void OnMappingsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Replace appears in both branches, so old items are unhooked and new ones hooked.
            if (NotifyCollectionChangedAction.Remove == e.Action || NotifyCollectionChangedAction.Replace == e.Action)
            {
                if (e.OldItems != null)
                {
                    foreach (object obj in e.OldItems)
                    {
                        RouterMappingDescVM desc = obj as RouterMappingDescVM;
                        if (desc != null)
                        {
                            desc.PropertyChanged -= OnMappingPropertyChanged;
                        }
                    }
                }
            }

            if (NotifyCollectionChangedAction.Add == e.Action || NotifyCollectionChangedAction.Replace == e.Action)
            {
                if (e.NewItems != null)
                {
                    foreach (object obj in e.NewItems)
                    {
                        RouterMappingDescVM desc = obj as RouterMappingDescVM;
                        if (desc != null)
                        {
                            desc.PropertyChanged += OnMappingPropertyChanged;
                        }
                    }
                }
            }

            HandleNotifications();
        }

        void OnMappingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is RouterMappingDescVM))
            {
                return;
            }

            // Property changes can come from another thread, so the callbacks are run through
            // InvokeIfNecessary.
            NetUtilities.InvokeIfNecessary(() => { HandleNotifications(); });
        }

        void HandleNotifications()
        {
            if (RouterCount == 0 || (m_mapping_callback == null && m_rename_callback == null))
            {
                return;
            }

            for (int i = 0; i < m_Ninputs; ++i)
            {
                SystemConnection connection = m_connections[i];

                if (connection.Rout >= 0 && connection.Rname != null)
                {
                    int mappingIndex = m_mappingIndexForSystemInput[i];
                    // The cached index can point past the end after mappings are removed, so it is
                    // thrown away and looked up again.
                    if (mappingIndex >= m_mappingListVM.Mappings.Count)
                    {
                        mappingIndex = -1;
                    }
                    else if (mappingIndex > -1)
                    {
                        RouterMappingDescVM mapping = m_mappingListVM.Mappings[mappingIndex];
                        // A cached mapping is kept only if it still matches this connection's
                        // output and router. An empty Rname matches any router name here.
                        if (connection.Rout != mapping.OutputNo ||
                            (connection.Rname != "" && connection.Rname != mapping.RouterName))
                        {
                            mappingIndex = -1;
                        }
                    }

                    if (mappingIndex < 0)
                    {
                        string routerName = connection.Rname;
                        if (routerName == "")
                        {
                            routerName = m_routerListVM.Routers[0].Name;
                        }

                        // Caches the lookup result, which may be -1, so the next pass can skip the
                        // search while the mapping is still valid.
                        mappingIndex = m_mappingIndexForSystemInput[i] = m_mappingListVM.FindIndexOf(routerName, (uint)m_connections[i].Rout);
                    }

                    if (mappingIndex > -1 && mappingIndex < m_mappingListVM.Mappings.Count)
                    {
                        RouterMappingDescVM mapping = m_mappingListVM.Mappings[mappingIndex];
                        
                        if (m_mapping_callback != null)
                        {
                            m_mapping_callback((int) mapping.InputNo, i, GetInputNames(i));
                        }

                        if (m_rename_callback != null)
                        {
                            // Nicknames are found by the router's input number taken from the
                            // mapping.
                            Nickname name = FindInputNickname(mapping.RouterName, (int) mapping.InputNo + 1);

                            if (name != null)
                            {
                                m_rename_callback(i, name.switcherLongName, name.switcherShortName, name.audioLongName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the nuber of modeled routersor 0 if none
        /// </summary>
        public int RouterCount
        {
            get
            {
                return m_routerListVM.Routers.Count;
            }
        }

        /// <summary>
        /// Returns the numnber of inputs on the input selected router
        /// </summary>
        /// <param name="tcin"></param>
        /// <returns></returns>
        public int GetNumInputs(int tcin)
        {
            RouterDescVM rtr = FindRouter(tcin);
            if(rtr == null)
            {
                return 0;
            }
            return rtr.InputNames.Count;
        }

        /// <summary>
        /// Returns the numnber of outputs on the input selected router
        /// </summary>
        /// <param name="tcin"></param>
        /// <returns></returns>
        public int GetNumOutputs(int tcin)
        {
            if (tcin < 0 || tcin >= m_Ninputs)
                return 0;

            RouterDescVM rtr = FindRouter(tcin);
            if (rtr == null)
            {
                return 0;
            }
            return rtr.OutputNames.Count;
        }

        /// <summary>
        /// Finds the router associated with the system input.
        /// </summary>
        /// <param name="tcin">Zero based system input number</param>
        /// <returns>The router or null if can't find.</returns>
        private RouterDescVM FindRouter(int tcin)
        {
            if (RouterCount == 0 ||  tcin < 0 || tcin >= m_Ninputs)
                return null;

            // A Rout of -1 means the alias was never resolved to an output.
            if (m_connections[tcin].Rout == -1)
                return null;

           string RouterName = m_connections[tcin].Rname;

           if(RouterName == null)
           {
               return null;
           }
           if(RouterName == "")
           {
               return m_routerListVM.Routers[0];
           }

            for (int RouterNum = 0; RouterNum < RouterCount; RouterNum++) 
            {
                if (m_routerListVM.Routers[RouterNum].Name == RouterName)
                {
                    return m_routerListVM.Routers[RouterNum];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether [allow mapping change on pgm].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow mapping change on pgm]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowMappingChangeOnPgm {get; private set; }

        /// <summary>
        /// Perform setting of the mapping here
        /// </summary>
        /// <param name="inNum">Zero based router input</param>
        /// <param name="outNum">Zero based router output</param>
        /// <param name="TCin">Zero based system input</param>
        private void SetMapping(string rname, int inNum, int outNum, int TCin)
        {
            if(rname == null || inNum < 0 || outNum < 0 || TCin <0 || TCin >= m_Ninputs)
            {
                return;
            }
            if(RouterCount == 0)
            {
                return;
            }

            string routerName = rname;
            if(routerName == "")
            {
                routerName = m_routerListVM.Routers[0].Name;
            }

            // AddMapping records the router input to output pairing. TCin is only checked for
            // range and is not stored.
            m_mappingListVM.AddMapping(routerName, (uint)inNum, (uint)outNum);
        }

        private void SetExternalMapping(string rname, int inNum, int outNum)
        {
            if (m_routerListVM.Routers.Count > 0 && inNum >= 0 && outNum >= 0)
            {
                // An external mapping always goes to the first router. The rname argument is
                // ignored.
                m_mappingListVM.AddMapping(m_routerListVM.Routers[0].Name, (uint)inNum, (uint)outNum);
            }
        }

        private void OnSetMappingShortcut(object sender, Shortcuts.ShortcutEventArgs args)
        {
            // The new form carries router_input and system_input. The router output is then taken
            // from that system input's connection.
            int? input = (int?)args.GetValue("router_input");
            int? rtrOutput = (int?)args.GetValue("system_input");
            int? output = null;

            // The older form carries input, output and tcinput instead. If tcinput is missing or
            // out of range, input and output go straight to the first router.
            if (input == null && rtrOutput == null)
            {
                input = (int?)args.GetValue("input");
                output = (int?)args.GetValue("output");
                rtrOutput = (int?)args.GetValue("tcinput");

                if (rtrOutput == null || rtrOutput < 0 || rtrOutput > m_connections.Length)
                {
                    if (output != null && input != null && m_routerListVM.Routers.Count > 0)
                    {
                        SetExternalMapping(m_routerListVM.Routers[0].Name, (int)input, (int)output);
                        return;
                    }
                }
            }
            else if (rtrOutput >= 0 && rtrOutput < m_connections.Length)
            {
                output = m_connections[(int)rtrOutput].Rout;
            }

            if (input == null || output == null || rtrOutput == null)
            {
                return;
            }

            RouterDescVM rtr = FindRouter((int)rtrOutput);
            if (rtr == null)
            {
                return;
            }

            SetMapping(rtr.Name, (int)input, (int)output, (int)rtrOutput);
        }

        /// <summary>
        /// Reads the router setup file to extract properties of its io lists
        /// </summary>
        private void LoadRouterSetup(string routerConfigPath)
        {
            try
            {
                XmlReaderSettings readset = new XmlReaderSettings();
                readset.IgnoreComments = true;
#pragma warning disable 219
                // The reader is never disposed, so the file stays open until the reader is
                // collected.
                XmlReader setupreader = XmlReader.Create(routerConfigPath, readset);
#pragma warning restore 219

                if (false == setupreader.ReadToFollowing("routing"))
                {
                    return;
                }

                string value = setupreader.GetAttribute("allow_mapping_change_on_pgm");
                // Any value other than the exact text "false", including a missing attribute,
                // allows the change.
                AllowMappingChangeOnPgm = !(value == "false");

                if (false == setupreader.ReadToFollowing("mapping"))
                {
                    return;
                }

                do
                {
                    value = setupreader.GetAttribute("zennonia_input");
                    string router_name = setupreader.GetAttribute("name");
                    string router_output_alias = setupreader.GetAttribute("router_output");

                    if (!String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(router_output_alias))
                    {
                        int ni = -1;
                        
                        // Entries outside 1 to NumInputs, or that are not numbers, are skipped.
                        // For example, zennonia_input="3" sets m_connections[2].
                        if(Int32.TryParse(value, out ni) && (ni >= 1 && ni <= m_Ninputs))
                        {
                            ni--;   // file uses 1 relative index

                            m_connections[ni].Alias = router_output_alias; // hook up 2 ways
                            
                            if(!String.IsNullOrEmpty(router_name))
                                m_connections[ni].Rname = router_name;
                        }
                    }
                } while (setupreader.ReadToNextSibling("mapping"));

                if (false == setupreader.ReadToFollowing("input"))
                {
                    return;
                }

                do
                {
                    value = setupreader.GetAttribute("router_input_index");
                    string rtr_nam = setupreader.GetAttribute("name");

                    if (!String.IsNullOrEmpty(rtr_nam) && !String.IsNullOrEmpty(value))
                    {
                        Nickname nick = new Nickname();
                        nick.routerName = rtr_nam;
                        int rtr_in = -1;
                        // Router input indexes in the file start at 1 and are stored unchanged.
                        // Input 0 or a negative index is dropped.
                        if (int.TryParse(value, out rtr_in) && rtr_in >= 1)
                        {
                            nick.inputNum = rtr_in;
                            nick.switcherLongName = setupreader.GetAttribute("switcher_long_name");
                            nick.switcherShortName = setupreader.GetAttribute("switcher_short_name");
                            nick.menuName = setupreader.GetAttribute("menu_name");
                            nick.audioLongName = setupreader.GetAttribute("audio_long_name");

                            m_input_tags.Add(nick);
                        }
                    }
                } while (setupreader.ReadToNextSibling("input"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the output alias of each system connection to the index of the output on its router.
        /// Must be called after the router setup file is loaded and the rname of each connection is determined.
        /// Connections without a router name are resolved on the first router.
        /// </summary>
        private void ResolveAliases()
        {
            if (RouterCount < 1)
                return;

            for (int syscon = 0; syscon < m_connections.Length; syscon++)
            {
                // The alias of a connection with no router name is resolved only on the first
                // router.
                if (m_connections[syscon].Rname.Equals(""))
                {
                    int idx = FindAliasOnRouter(m_routerListVM.Routers[0], m_connections[syscon].Alias);

                    if (idx >= 0)
                    {
                        m_connections[syscon].Rout = idx;
                    }
                }
                else
                {
                    // With several routers of the same name, the first one on which the alias
                    // resolves is used.
                    for (int rtridx = 0; rtridx < RouterCount; ++rtridx)
                    {
                        if (m_connections[syscon].Rname.Equals(m_routerListVM.Routers[rtridx].Name))
                        {
                            int idx = FindAliasOnRouter(m_routerListVM.Routers[rtridx], m_connections[syscon].Alias);
                            if (idx >= 0)
                            {
                                m_connections[syscon].Rout = idx;
                                break;
                            }
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// Finds the index of the output of the router corresponding to the alias.
        /// </summary>
        /// <param name="rtr">router to search</param>
        /// <param name="outputNam">output alias</param>
        /// <returns>index of output name in router's list or -1 if cannot be found</returns>
        private int FindAliasOnRouter(RouterDescVM rtr, string outputNam)
        {
            if (String.IsNullOrEmpty(outputNam))
            {
                return -1;
            }

            for (int j = 0; j < rtr.OutputNames.Count; j++)
            {
                if (rtr.OutputNames[j].Equals(outputNam))
                {
                    return j;
                }
            }

            int index;
            // An alias that matches no output name but is a number is read as a 1-based output.
            // For example, "4" gives 3 and "0" gives -1.
            if (int.TryParse(outputNam, out index))
            {
                return (index - 1);
            }
            return -1;
        }

        /// <summary>
        /// Find input nickname
        /// </summary>
        /// <param name="rtrNam">name of router to look for input</param>
        /// <param name="rtrIn">index of input to find, or -1 to find nothing</param>
        /// <returns>input tag or null if not found</returns>
        private Nickname FindInputNickname(string rtrNam, int rtrIn)
        {
            if (rtrIn == -1)
            {
                return null;
            }

            foreach (var tag in m_input_tags)
            {
                // Both the router name and the input number must match, and the first tag that
                // matches both is returned.
                if ((tag.routerName == rtrNam) && (tag.inputNum == rtrIn))
                {
                    return tag;
                }
            }
            return null;
        }
    }
}
