/*
 * Builds the global switcher input list from XML and records the button order for each page.
 * SetupInputConfig first maps audio input ids from the audio configuration to lists of index
 * strings. It then walks the input configuration's elements sorted by element name and creates
 * physical, audio and simulated inputs with localized names and attached audio indices, adding
 * each to SwitcherInputs. A simulated input with a sources element also creates _A and _B physical
 * inputs, which are added before the simulated input itself. SetupInputSwitcherBtnOrder rebuilds
 * SwitcherInputs.ListOfInputSwitcherBtnOrder as a map from zero-based page index to ordered input
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Controls;
using Framework.UI.Localization;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Holds no input data of its own; results go into SwitcherInputs and the HasSetupInputConfig
    /// flag.
    /// </summary>
    public static class InputConfiguration
    {
        private static bool _HasSetupInputConfig;

        /// <summary>
        /// Method to setup order of input switchers in different pages and columns
        /// </summary>
        /// <param name="cfg"></param>
        public static void SetupInputSwitcherBtnOrder(XElement cfg)
        {
            // NumberOfPages is changed only when the attribute is present. A non-integer value
            // makes the cast throw a FormatException.
            if(ControlsHelper.IsXAttributeExistAndNotNull(cfg,"number_of_pages"))
            {
                SwitcherInputs.NumberOfPages = (int)cfg.Attribute("number_of_pages");
            }

            // A new dictionary is created on every call, so any earlier order is discarded.
            SwitcherInputs.ListOfInputSwitcherBtnOrder = new Dictionary<int, List<string>>();
            // The index comes from the page's position among page elements; for example, the third
            // page element becomes key 2.
            cfg.Elements("page").Select((x,i) => new { column = x, Index = i }).ForEach(pageElement =>
            {
                // Every child element of a page is read, whatever its name.
                pageElement.column.Elements().ForEach(columnEle =>
                {
                    if(columnEle.HasAttributes)
                    {
                        // Children without an id attribute, or whose id fails NotNullAndEmpty, add
                        // nothing.
                        if(ControlsHelper.IsXAttributeExistAndNotNull(columnEle, "id"))
                        {
                            string lst = columnEle.Attribute("id").Value;
                            if (ControlsHelper.NotNullAndEmpty(lst))
                            {
                                // Ids are appended in document order; for example, page 0 with
                                // children id="cam1" then id="black" gives [cam1, black].
                                if (SwitcherInputs.ListOfInputSwitcherBtnOrder.ContainsKey(pageElement.Index))
                                {
                                    // A null list under an existing key is replaced with a fresh
                                    // list holding this id.
                                    if (SwitcherInputs.ListOfInputSwitcherBtnOrder[pageElement.Index] == null)
                                    {
                                        SwitcherInputs.ListOfInputSwitcherBtnOrder[pageElement.Index] = new List<string>() { lst };
                                    }
                                    else
                                    {
                                        SwitcherInputs.ListOfInputSwitcherBtnOrder[pageElement.Index].Add(lst);
                                    }
                                }
                                else
                                {
                                    SwitcherInputs.ListOfInputSwitcherBtnOrder.Add(pageElement.Index, new List<string>() { lst });
                                }
                            }
                        }
                    }
                });
            });

            // Added Checks to make sure all the phy and sim input is there. Meaning that all source in
            // input switcher btn order if not empty and black are in the global input list.
            SwitcherInputs.ListOfInputSwitcherBtnOrder.Values.SelectMany(c => c).ToList().ConvertAll(LST2 => LST2.ToLower()).Where(lst=> ControlsHelper.NotEquals(lst,"black")).ToList().TrueForAll(LST => 
                SwitcherInputs.GetMergedPhyAndSimInputsList().Any(LST1 => LST1.InternalName.ToLower().Equals(LST) || 
                    (LST1.Alias != null && LST1.Alias.ToLower().Equals(LST))));  
        }

        /// <summary>
        /// This method is to setup the list offline.
        /// Setup list only once
        /// </summary>
        public static void SetupInputConfig(XElement inputConfiguration, XElement audioConfiguration)
        {
            // Maps each audio_input id to its own index followed by the indexes of its nested
            // audio_input elements; for example, id="cam1" index="3" containing index="4" gives
            // cam1 → ["3", "4"].
            var audioPhysicalInputMapping = new Dictionary<string, List<string>>();
            if(audioConfiguration != null)
            {
                // Entries are read from the input_config child of audioConfiguration.
                foreach (XElement audioPhysicalInput in audioConfiguration.Element("input_config").Elements("audio_input"))
                {
                    string intName = (string)audioPhysicalInput.Attribute("id");
                    string firstAudioInput = (string)audioPhysicalInput.Attribute("index");

                    if (!string.IsNullOrEmpty(intName))
                    {
                        // A repeated id replaces the earlier list rather than extending it.
                        audioPhysicalInputMapping[intName] = new List<string>();
                        if (!string.IsNullOrEmpty(firstAudioInput))
                            audioPhysicalInputMapping[intName].Add(firstAudioInput);

                        // Nested elements without an index add null strings, which the later
                        // TryParse calls drop.
                        audioPhysicalInputMapping[intName].AddRange(audioPhysicalInput.Elements("audio_input").Select(slaveElement => (string)slaveElement.Attribute("index")).ToList());
                    }
                }
            }


            if(inputConfiguration != null)
            {
                // Sorting by local name handles audio_input, then physical_input, then
                // simulated_input. The sort is stable, so document order holds within each kind,
                // and physical inputs are added before simulated ones.
                foreach (XElement physicalInput in inputConfiguration.Elements().OrderBy(srcs => srcs.Name.LocalName))
                {
                    // if physical Input tag is found add source to physcial input
                    if (physicalInput.Name.LocalName.Equals("physical_input"))
                    {
                        // internal_name, default_long_name, default_short_name and type are
                        // required here; Value on a missing attribute throws.
                        string phyIntName = physicalInput.Attribute("internal_name").Value;
                        string longName = physicalInput.Attribute("default_long_name").Value;
                        string shortName = physicalInput.Attribute("default_short_name").Value;

                        string defaultAudioInputName = physicalInput.Attribute("default_audio_name") == null ? string.Empty : physicalInput.Attribute("default_audio_name").Value;
                        // A name wrapped in braces is a resource key; for example, "{CamLong}" is
                        // looked up as "CamLong".
                        if(longName.Trim().StartsWith("{") && longName.Trim().EndsWith("}"))
                        {
                            longName = LocalizedString.GetStringResource(longName.Replace("{", "").Replace("}", ""));
                        }

                        if (shortName.Trim().StartsWith("{") && shortName.Trim().EndsWith("}"))
                        {
                            shortName = LocalizedString.GetStringResource(shortName.Replace("{", "").Replace("}", ""));
                        }

                        if (defaultAudioInputName.Trim().StartsWith("{") && defaultAudioInputName.Trim().EndsWith("}"))
                        {
                            defaultAudioInputName = LocalizedString.GetStringResource(defaultAudioInputName.Replace("{", "").Replace("}", ""));
                        }

                        string responseName = physicalInput.Attribute("response_name") == null ? string.Empty : physicalInput.Attribute("response_name").Value;
                        string cmdName = physicalInput.Attribute("command_name") == null ? string.Empty : physicalInput.Attribute("command_name").Value;
                        string phyInType = physicalInput.Attribute("type").Value;
                        string alias = (string)physicalInput.Attribute("alias");
                        // switcher_input_number is required; the explicit int cast throws when the
                        // attribute is missing or not an integer.
                        int swInputNo = (int)physicalInput.Attribute("switcher_input_number");

                        var phyin = new PhysicalInputSwitcher() { InternalName = phyIntName, DefaultLongName = longName, DefaultShortName = shortName, ResponseName = responseName, CommandName = cmdName, 
                                                                       Type = phyInType, Alias = alias, SwitcherInputNumber = swInputNo };

                        var IoSnEst = physicalInput.Attribute("ip_source") == null ? "false" : physicalInput.Attribute("ip_source").Value;
                        // Only the exact lowercase string "true" sets IsIPSource; a missing
                        // attribute counts as false.
                        phyin.IsIPSource = IoSnEst == "true";

                        // The audio map key is matched to the internal name without regard to
                        // case, and index strings that do not parse are skipped.
                        foreach (string audioIndex in audioPhysicalInputMapping.Where(mapping => mapping.Key.Equals(phyIntName, StringComparison.OrdinalIgnoreCase)).SelectMany(mapping => mapping.Value))
                        {
                            int AudioId = -1;

                            if(int.TryParse(audioIndex,out AudioId))
                            {
                                phyin.ListOfAudioInputs.Add( new AudioInputSwitcher { index = AudioId }); 
                            }
                        }

                        SwitcherInputs.AddInput(phyin);


                    }
                    // else if audio input tag is found then add source to audio input
                    else if (physicalInput.Name.LocalName.Equals("audio_input"))
                    {
                        string phyIntName = physicalInput.Attribute("internal_name").Value;
                        string longName = physicalInput.Attribute("default_long_name").Value;
                        string shortName = physicalInput.Attribute("default_short_name").Value;

                        string inType = physicalInput.Attribute("type").Value;
                        // index is required and must be an integer.
                        int inputIndex = (int)physicalInput.Attribute("index");

                        if (longName.Trim().StartsWith("{") && longName.Trim().EndsWith("}"))
                        {
                            longName = LocalizedString.GetStringResource(longName.Replace("{", "").Replace("}", ""));
                        }

                        if (shortName.Trim().StartsWith("{") && shortName.Trim().EndsWith("}"))
                        {
                            shortName = LocalizedString.GetStringResource(shortName.Replace("{", "").Replace("}", ""));
                        }

                        // Audio inputs always get an empty alias and switcher input number -1.
                        var audioinput = new AudioInput() { InternalName = phyIntName, DefaultLongName = longName, DefaultShortName = shortName, Type = inType, Alias = string.Empty, SwitcherInputNumber = -1 };

                        foreach (string audioIndex in audioPhysicalInputMapping.Where(mapping => mapping.Key.Equals(phyIntName, StringComparison.OrdinalIgnoreCase)).SelectMany(mapping => mapping.Value))
                        {
                            int AudioId = -1;

                            if (int.TryParse(audioIndex, out AudioId))
                            {
                                audioinput.ListOfAudioInputs.Add(new AudioInputSwitcher { index = AudioId });
                            }
                        }

                        SwitcherInputs.AddInput(audioinput);
                    }
                    // else if simulated input tag is found then add new simulated input
                    else if (physicalInput.Name.LocalName.Equals("simulated_input"))
                    {
                        string simIntName = physicalInput.Attribute("internal_name").Value;
                        // For simulated inputs the names and type are optional and default to
                        // empty strings.
                        string longName = physicalInput.Attribute("default_long_name") == null ? string.Empty : physicalInput.Attribute("default_long_name").Value;
                        string shortName = physicalInput.Attribute("default_short_name") == null ? string.Empty : physicalInput.Attribute("default_short_name").Value;
                        string simInType = physicalInput.Attribute("type") == null ? string.Empty : physicalInput.Attribute("type").Value;
                        string alias = (string)physicalInput.Attribute("alias");
                        int swInputNo = (int)physicalInput.Attribute("switcher_input_number");                      
                        int countOfElements = physicalInput.Elements().Count();

                        if (longName.Trim().StartsWith("{") && longName.Trim().EndsWith("}"))
                        {
                            longName = LocalizedString.GetStringResource(longName.Replace("{", "").Replace("}", ""));
                        }

                        if (shortName.Trim().StartsWith("{") && shortName.Trim().EndsWith("}"))
                        {
                            shortName = LocalizedString.GetStringResource(shortName.Replace("{", "").Replace("}", ""));
                        }

                        var sim = new SimulatedInputSwitcher() { InternalName = simIntName, DefaultLongName = longName, DefaultShortName = shortName, Type = simInType, Alias = alias, SwitcherInputNumber = swInputNo };

                        // if its a simulated input of type DDR, create another physical input
                        if (countOfElements != 0)
                        {
                            // A derived_ui_class child overrides any type attribute.
                            if (physicalInput.Element("derived_ui_class") != null)
                            {
                                sim.Type = "ddr_simulatedinput";
                            }
                            XElement simulatedInputs; 

                            // Audio indexes are attached only when the simulated input has child
                            // elements.
                            foreach (string audioIndex in audioPhysicalInputMapping.Where(mapping => mapping.Key.Equals(simIntName, StringComparison.OrdinalIgnoreCase)).SelectMany(mapping => mapping.Value))
                            {
                                int AudioId = -1;

                                if (int.TryParse(audioIndex, out AudioId))
                                {
                                    sim.ListOfAudioInputs.Add(new AudioInputSwitcher { index = AudioId });
                                }
                            }
                           
                            if((simulatedInputs = physicalInput.Element("sources")) != null)
                            {
                                // The first physical_input source gets the _A names and every
                                // later one the _B names; for example, internal name dd1 with
                                // short name RP gives dd1_A / "RP A", then dd1_B / "RP B".
                                bool  isPhyInAdded = false;

                                //  Adding the SourceA and SourceB being added to the simulated input
                                foreach (XElement simingputsrc in simulatedInputs.Elements().OrderBy(srcs => srcs.Name.LocalName))
                                {
                                    if(simingputsrc.Name.LocalName.Equals("audio_input"))
                                    {
                                        int audioInputIndex = (int)simingputsrc.Attribute("index");
                                    }
                                    else if (simingputsrc.Name.LocalName.Equals("physical_input"))
                                    {
                                        // Every source physical input gets this fixed type,
                                        // whatever the XML says.
                                        string typeofSource  = "ddr_raw";
                                        
                                        string intNameofSource =  isPhyInAdded ? simIntName+"_B" : simIntName+"_A" ;                                                            

                                        string longNameofSource =   isPhyInAdded ? longName +"_B" : longName+"_A" ;                                                              

                                        string shortNameofSource = isPhyInAdded ? shortName+" B" : shortName+" A";

                                       // Each source must carry its own switcher_input_number.
                                       int  switchInputNo = (int)simingputsrc.Attribute("switcher_input_number");
                                        
                                        var simSrcPhyIn = new PhysicalInputSwitcher() { InternalName = intNameofSource, DefaultLongName = longNameofSource,
                                                                                        DefaultShortName = shortNameofSource, Type = typeofSource, SwitcherInputNumber = switchInputNo };

                                        isPhyInAdded = true;

                                        // Added at once, so both sources exist in SwitcherInputs
                                        // before the simulated input that follows them.
                                        SwitcherInputs.AddInput(simSrcPhyIn);

                                    }
                                }

                            }

                        }
                        // sim input is added here, be careful as the Phy Inputs A and B have to be added before we add the simulated input A-B.
                        SwitcherInputs.AddInput(sim);
                    }
                }
            }
            // flag set to true ,after the list is correctly populated with config details
            HasSetupInputConfig = true;
        }

        /// <summary>
        /// Get/Set bool to indicate that SetupInputConfig has been called
        /// </summary>
        public static bool HasSetupInputConfig
        {
            // Becomes true at the end of SetupInputConfig even when both configurations are null
            // and nothing was added.
            get { return _HasSetupInputConfig; }
            set { _HasSetupInputConfig = value; }
        }
    }
}
