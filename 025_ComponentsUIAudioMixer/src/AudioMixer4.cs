/*
 * Drives an audio mixer process by sending it XML commands, with the state kept in presets and
 * physical output routing. The constructor reads an XML configuration into physical outputs,
 * command server destinations and the input and output lists of both the active and default
 * presets, then starts a background worker. Changes to inputs, outputs, solos, fade-to-black and
 * routing become commands: channel mappings with volume ratios, thresholds, EQ, compressor, noise
 * gate and VU merge groups. The worker turns raw VU meter data into dB per channel, stores it on
 * the streams and in VuLookup, republishes processed meters and queues XML for VU clients
 * registered through the nested server. Presets are saved and loaded as hex-encoded protocol
 * buffer blocks, and m_RadioSilence holds back outbound sends while a load is applied.
 */
using Components.UI.AudioMixer;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Udp;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Framework.UI.Video;
using Framework.UI.Video.External;
using Framework.UI.Video.WebServer;
using FrameWork.Communication3.CLR;
using FrameWork.Communication4.CLR;
using FrameWork.Data.AudioMixer;
using FrameWork.Versions.Base.CLR;
using FrameWork.Win32Utilities.CLR;
using Google.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using FrameWork.Versions.CLR;
using vu_level = FrameWork.Data.AudioMixer.vu_meters.Types.vu_level;
using Color = System.Drawing.Color;
using AudioInput = Framework.UI.Video.External.AudioInput;

namespace Components.UI.AudioMixer
{
    /// <summary>
    /// Mixer front end holding the preset configuration, the physical output routing and the VU
    /// state; nearly every calculation reads the active preset, and the default preset only mirrors
    /// its input and output structure.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class AudioMixer4 : IAudioMixer, IConfiguresAudioOutputs, INotifyPropertyChanged
    {
        /// <summary>
        /// Read once when the type is first used; routing and memory presets count as enabled
        /// unless the setting equals "false".
        /// </summary>
        private static bool _IsRoutingEnabled = !Access.Setting("/features/audiomixer_routing").Equals("false");
        private static bool _AreMemPresetsEnabled = !Access.Setting("/features/audiomixer_mem_presets").Equals("false"); 
        public static bool IsRoutingEnabled { get { return _IsRoutingEnabled; } }
        public static bool AreMemPresetsEnabled { get { return _AreMemPresetsEnabled; } }
        /// <summary>
        /// The position of an output id in this list selects the entry in an input's RoutingMasks,
        /// so "master" uses mask 0 and "aux3" uses mask 3.
        /// </summary>
        public static List<String> RoutingMatrixLogicalOutputs = new List<string>(new string[] { "master", "aux1", "aux2", "aux3"});
        /// <summary>
        /// Routing mask used when an output id is not in RoutingMatrixLogicalOutputs, when the
        /// input has too few masks, or while an input is let through as one of several solos; its
        /// bits follow the layout spelled out in GetAllMappingsXML.
        /// </summary>
        public static ulong DefaultRoutingMatrix = 9241421688590303745;

        /// <summary>
        /// Shared by every instance; the constructor overwrites it from num_channels, and it sizes
        /// the level caches, the VU arrays and the channel loops of the mapping builder.
        /// </summary>
        private static int _NumChannels = 4;
        public static int NumChannels { get { return _NumChannels; } set { _NumChannels = value; } }

        public const double ClippingWarningTimerSeconds = 3;
        public const double TrimUnity = 50;
        public const int NumDanteInputs = 8;
        public const int ChannelsPerDanteIn = 2;
        public const int NumPresets = 9;

        /// <summary>
        /// Public delegate field, raised with the sender and args of any AGC-capable output's
        /// AgcSettingChanged once the constructor has wired that output.
        /// </summary>
        public EventHandler<EventArgs> AgcSettingChanged = null;

        #region Private properties

        /// <summary>
        /// Collects input and output indices that need a refresh, or a flag covering all of them;
        /// ClearAll empties both sets and drops the flag.
        /// </summary>
        private class UpdateInfo
        {
            private bool _UpdateAll = false;

            private HashSet<int> _InputsToUpdate = new HashSet<int>();
            private HashSet<int> _OutputsToUpdate = new HashSet<int>();
            public HashSet<int> InputsToUpdate { get { return _InputsToUpdate; } }
            public HashSet<int> OutputsToUpdate { get { return _OutputsToUpdate; } }
            public bool UpdateAll { get { return _UpdateAll; } set { _UpdateAll = value; } }
            /// <summary>
            /// True when the all-flag is set or either set has an entry; one index in
            /// OutputsToUpdate is enough.
            /// </summary>
            public bool RequriesUpdate { get { return UpdateAll || _InputsToUpdate.Count > 0 || _OutputsToUpdate.Count > 0; } }
            public void ClearAll()
            {
                InputsToUpdate.Clear();
                OutputsToUpdate.Clear();
                _UpdateAll = false;
            }
        }
        #endregion

        /// <summary>
        /// Endpoint that takes XML from VU clients and pushes VU XML to them; the owning mixer
        /// supplies the audio list and the level resends.
        /// </summary>
        public class AudioMixer4Server : CommunicationsServerInterface
        {
            private Server m_server;
            private AudioMixer4 m_AudioMixer4;
            public AudioMixer4Server(AudioMixer4 par, string frameCommPoint)
            {
                m_AudioMixer4 = par;
                // Registers this object as the handler for XML arriving at frameCommPoint, which
                // the mixer takes from its input_response_server attribute.
                m_server = new Server(frameCommPoint, this, true);
            }

            /// <summary>
            /// A registered VU receiver, keyed by the name used as the Send destination;
            /// NumFailures counts consecutive failed sends.
            /// </summary>
            private class VuClient
            {
                public string Name { get; set; }
                public int NumFailures { get; set; }
                public VuClient(string name) { Name = name; NumFailures = 0; }
            }
            /// <summary>
            /// Changed under m_VuClientsLockObject, because ProcessXml and SendVusToClients, which
            /// the worker thread calls, both edit it.
            /// </summary>
            private List<VuClient> m_VuClients = new List<VuClient>();

            public bool HasVuClients
            {
                get { return m_VuClients.Count() > 0; }
            }

            private object m_VuClientsLockObject = new object();

            /// <summary>
            /// Dispatches on the root element: refresh is matched case-insensitively by local name
            /// and returns at once, while remove_vu_client and new_vu_client are matched exactly
            /// and edit the client list.
            /// </summary>
            public override void ProcessXml(Xml p_msg)
            {
                XElement xml = XElement.Parse(p_msg.GetDataString());

                if(String.Equals(xml.Name.LocalName, "refresh", StringComparison.OrdinalIgnoreCase))
                {
                    // Resends mappings, switcher VU levels, thresholds, advanced settings and
                    // latencies, then the VU merge groups.
                    m_AudioMixer4.SendAllLevels();
                    m_AudioMixer4.SendVuMergeXml();
                    return;
                }

                if (xml.Name == "remove_vu_client")
                {
                    lock (m_VuClientsLockObject)
                    {
                        // Matches are collected first and removed afterwards, because removing
                        // from m_VuClients while enumerating it would throw; every entry with the
                        // name goes.
                        Queue<VuClient> toRemove = new Queue<VuClient>();
                        foreach (VuClient client in m_VuClients)
                        {
                            if (client.Name.Equals(xml.Attribute("name").Value))
                            {
                                toRemove.Enqueue(client);
                            }
                        }
                        while (toRemove.Count > 0)
                        {
                            m_VuClients.Remove(toRemove.Dequeue());
                        }
                    }
                }

                if (xml.Name == "new_vu_client")
                {
                    lock (m_VuClientsLockObject)
                    {
                        bool found = false;
                        // A request without a name attribute changes nothing and gets no reply.
                        if (xml.Attribute("name") != null)
                        {
                            for (int i = 0; i < m_VuClients.Count(); i++)
                            {
                                VuClient client = m_VuClients[i];
                                if (client.Name == xml.Attribute("name").Value)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            // Names stay unique in the list; a repeat registration only triggers
                            // the reply below.
                            if (!found)
                            {
                                m_VuClients.Add(new VuClient(xml.Attribute("name").Value));
                            }
                            // Send the InputOutput list
                            using (Xml response = new Xml(m_AudioMixer4.GetAudioList().ToString()))
                            {
                                // The current input, output and physical output list goes to the
                                // named client on every registration, repeats included.
                                response.Send(xml.Attribute("name").Value);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Send the list of levels to all connected clients
            /// </summary>
            /// <param name="cmd"></param>
            public void SendVusToClients(string cmd)
            {
                // Sends one vus document to each registered client; a success resets the client's
                // failure count, and a client is dropped after two consecutive failures.
                using (Xml xml = new Xml(cmd))
                {
                    xml.GetDataString();
                    List<VuClient> failedClients = new List<VuClient>();
                    lock (m_VuClientsLockObject)
                    {
                        foreach (var client in m_VuClients)
                        {
                            if (!xml.Send(client.Name))
                            {
                                client.NumFailures++;
                            }
                            else
                            {
                                client.NumFailures = 0;
                            }

                            // A client that fails twice in a row reaches 2 and is queued for
                            // removal; a failure, a success and a failure never get past 1.
                            if (client.NumFailures > 1)
                            {
                                failedClients.Add(client);
                            }
                        }
                        // Remove failed clients
                        foreach (VuClient vu in failedClients)
                        {
                            // Removal waits for this loop because the list was being enumerated
                            // above.
                            m_VuClients.Remove(vu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the audio mixer from its configuration element
        /// </summary>
        /// <param name="audioMixerConfig"></param>
        /// <param name="extInputAudioSourceControllerList"></param>
        /// <param name="extOutputAudioSourceControllerList"></param>
        public AudioMixer4(XElement audioMixerConfig, List<ExternalInputSourceController> extInputAudioSourceControllerList, List<ExternalOutputSourceController> extOutputAudioSourceControllerList)
        {
            _AudioMixerXml = audioMixerConfig;

            // Makes the persisted configuration hold at least NumPresets (9) stored presets before
            // the active and default presets are filled in.
            _AudioMixerConfiguration.GrowToAtLeast("Presets", NumPresets);
            // Both presets get the same input and output setup below, so the default preset has
            // the same structure as the active one.
            var presets = new List<Preset>() { _AudioMixerConfiguration.ActivePreset, _AudioMixerConfiguration.DefaultPreset };

            _InputResponseServer = (string)audioMixerConfig.Attribute("input_response_server");
            XElement commandServersElement = audioMixerConfig.Element("command_servers");

            XElement inputConfigs = audioMixerConfig.Element("input_config");
            XElement logicalOutputs = audioMixerConfig.Element("logical_output_config");
            XElement physical_inputs = audioMixerConfig.Element("physical_inputs");
            XElement physicalOutputs = audioMixerConfig.Element("physical_output_config");
            // Writes straight into the static channel count; a missing or non-numeric attribute
            // makes TryParse store 0.
            Int32.TryParse((string)audioMixerConfig.Attribute("num_channels"), out _NumChannels);

            if (physicalOutputs != null)
            {
                foreach (XElement output in physicalOutputs.Elements("physical_audio_output"))
                {
                    // minus_talkshow_direct holds a talk-show-direct source index that
                    // GetAllMappingsXML treats specially for this output; absent or non-numeric
                    // text becomes -1, meaning none.
                    string minusTalkShowString = (string)output.Attribute("minus_talkshow_direct");
                    int minusTalkShowDirect = -1;
                    if (!int.TryParse(minusTalkShowString, out minusTalkShowDirect))
                    {
                        minusTalkShowDirect = -1;
                    }
                    // index is required, since int.Parse throws if it is missing or not numeric;
                    // is_configurable and uses_solo are true only for the case-insensitive text
                    // "true".
                    PhysicalOutputs.Add(new PhysicalOutput
                    {
                        Id = (string)output.Attribute("id"),
                        Index = int.Parse((string)output.Attribute("index")),
                        LogicalSource = (string)output.Attribute("logical_source"),
                        SecondaryOutputSlider = (string)output.Attribute("secondary_output_slider"),
                        IsConfigurable = "true".Equals((string)output.Attribute("is_configurable"), StringComparison.OrdinalIgnoreCase),
                        UsesSolo = output.Attribute("uses_solo") == null ? false : string.Equals((string)output.Attribute("uses_solo"), "true", StringComparison.OrdinalIgnoreCase),
                        MinusTalkShowDirect = minusTalkShowDirect
                    });
                }
            }

            if (physical_inputs != null)
            {
                foreach (var input in physical_inputs.Elements("input"))
                {
                    int vuIndex = -1;
                    // vuIndex starts at -1, but a missing or non-numeric attribute makes TryParse
                    // write 0, so an input with an id and no usable index is recorded against
                    // meter 0.
                    Int32.TryParse((string)input.Attribute("audiomixer_vu_index"), out vuIndex);

                    string id = (string)input.Attribute("id");
                    if (!string.IsNullOrEmpty(id) && vuIndex >= 0)
                    {
                        PhysicalInputVuIndices[id] = vuIndex;
                    }
                }
            }

            if (commandServersElement != null)
            {
                foreach (XElement server in commandServersElement.Elements("command_server"))
                {
                    // A later command_server with the same name replaces an earlier one; the send
                    // helpers look up "audiomixer", "switcher_vu" and "hardware" here.
                    _CommandServers[(string)server.Attribute("name")] = (string)server.Attribute("destination");
                }
            }

            _ColumnListSource = new ColumnListSource();
            if (inputConfigs != null)
            {
                 // After the loop this holds the last index parsed, which the trimming step uses
                 // as the highest index; a failed parse leaves it at 0.
                 int inputIndex = 0;
                 foreach (XElement input in inputConfigs.Elements("audio_input"))
                {
                    if ((input.HasAttribute("index")) && (Int32.TryParse((string)input.Attribute("index"), out inputIndex)))
                    {
                        foreach (Preset preset in presets)
                        {
                            // True when the list had to grow to reach this index; the noise-gate
                            // default below uses it so that only newly created entries are
                            // touched.
                            bool grewLists = preset.GrowToAtLeast("Inputs", inputIndex + 1);

                            var inputToInit = preset.Inputs[inputIndex];
                            preset.Inputs[inputIndex].Id = (string)input.Attribute("id");
                            preset.Inputs[inputIndex].ShortcutsPrefix = ((string)input.Attribute("id")).ToLower();
                            preset.Inputs[inputIndex].Index = inputIndex;
                            // Handlers go onto the inputs of both presets, so events from the
                            // default preset's inputs also reach the config and solo handlers.
                            preset.Inputs[inputIndex].RequestAudioConfig += OnRequestAudioConfig;
                            preset.Inputs[inputIndex].ClearAllSolosButThis += OnClearAllSolosButThis;
                            preset.Inputs[inputIndex].MacroData.ThresholdChanged += OnMacroThresholdChanged;
                            preset.Inputs[inputIndex].MacroData.IsEnabledGlobally = true;
                            // Each configured input of each preset subscribes to the shared focus
                            // server's ActiveInputs changes.
                            m_FocusServer.ActiveInputs.CollectionChanged += preset.Inputs[inputIndex].OnActiveInputsChanged;
                            preset.Inputs[inputIndex].IsIpSource = "true".Equals((string)input.Attribute("ip_source"), StringComparison.OrdinalIgnoreCase);
                            preset.Inputs[inputIndex].SetDefault("Pan0", -100); // ensure this setting is set for regular inputs which were already added, as well as new inputs.
                            preset.Inputs[inputIndex].SetDefault("Pan1", 100);
                            string internal_only = (string)input.Attribute("internal_only");
                            // The type is chosen in order: internal_only true gives
                            // AUDIO_AUDIOMIXER_THIS, otherwise is_talkback true gives
                            // AUDIO_B_TALKBACK, otherwise AUDIO_B_NORMAL; both checks ignore case.
                            if (!String.IsNullOrEmpty(internal_only) && String.Equals(internal_only, "true", StringComparison.OrdinalIgnoreCase))
                            {
                                preset.Inputs[inputIndex].InputType = ui_configuration.Types.input_type.AUDIO_AUDIOMIXER_THIS;
                            }
                            else
                            {
                                string is_talkback = (string)input.Attribute("is_talkback");
                                if (!String.IsNullOrEmpty(is_talkback) && String.Equals(is_talkback, "true", StringComparison.OrdinalIgnoreCase))
                                {
                                    preset.Inputs[inputIndex].InputType = ui_configuration.Types.input_type.AUDIO_B_TALKBACK;
                                }
                                else
                                {
                                    preset.Inputs[inputIndex].InputType = ui_configuration.Types.input_type.AUDIO_B_NORMAL;
                                }
                            }

                            // Forwards a display name change to DisplayNamesChanged and
                            // republishes the audiomixer page on a pool thread, without blocking
                            // the thread that raised the event.
                            preset.Inputs[inputIndex].DisplayNameChanged += (sender, args) =>
                            {
                                if (DisplayNamesChanged != null)
                                {
                                    DisplayNamesChanged(sender, args);
                                }
                                Task.Run(() => UpdatePage("audiomixer", GetAudioList().ToString()));
                            };
                            // Only freshly grown IP-source entries get the noise gate switched on;
                            // existing entries keep their stored value.
                            if (grewLists && preset.Inputs[inputIndex].IsIpSource)
                            {
                                preset.Inputs[inputIndex].IsNoiseGateEnabled = true;
                            }

                            var displayName = (string)input.Attribute("display_name") ?? "";
                            // A stored display name wins; the configured one, passed through
                            // GetStringResourceIfInsideCurlies, is used only when the stored name
                            // is empty.
                            if (string.IsNullOrEmpty(preset.Inputs[inputIndex].DisplayName))
                            {
                                preset.Inputs[inputIndex].DisplayName = Framework.UI.Localization.LocalizedString.GetStringResourceIfInsideCurlies(displayName);
                            }

                            // Audio bins push their name into the matching column's CustomLongName
                            // and keep it in step; other non-IP inputs work the other way and take
                            // the column's name; IP sources follow neither.
                            if (preset.Inputs[inputIndex].IsAudioBin)
                            {
                                var col = ColumnList.GetColumnList().GetColumnByName(preset.Inputs[inputIndex].Id);
                                if (col != null)
                                {
                                    col.CustomLongName = inputToInit.DisplayName;
                                    inputToInit.PropertyChanged += (s, args) => 
                                        { 
                                            if (args.PropertyName == "DisplayName") 
                                                col.CustomLongName = inputToInit.DisplayName; 
                                        };
                                }
                            }
                            else if (!preset.Inputs[inputIndex].IsIpSource)
                            {
                                var col = ColumnList.GetColumnList().GetColumnByName(preset.Inputs[inputIndex].Id);
                                if (col != null)
                                {
                                    inputToInit.DisplayName = col.CustomLongName;
                                    col.PropertyChanged += (s, args) =>
                                    {
                                        if (args.PropertyName == "CustomLongName")
                                            inputToInit.DisplayName = col.CustomLongName;
                                    };
                                }
                            }

                            // Configure whether this audio input follows a video source so is_on_program can be set correctly
                            if (input.HasAttribute("follows_video"))
                            {
                                int followedColumn = 0;
                                // An unparsable follows_video leaves SourceIndex as it was stored.
                                if (Int32.TryParse((string)input.Attribute("follows_video"), out followedColumn))
                                {
                                    preset.Inputs[inputIndex].SourceIndex = followedColumn;
                                }
                            }

                            foreach (var slave in input.Elements("audio_input"))
                            {
                                int slaveIdx = 0;
                                // Nested audio_input elements list slave inputs, which get copies
                                // of this input's mapping lines and share its VU merge group;
                                // duplicates and non-numeric indices are skipped.
                                if (Int32.TryParse((string)slave.Attribute("index"), out slaveIdx) && !preset.Inputs[inputIndex].SlaveIndicies.Contains(slaveIdx))
                                {
                                    preset.Inputs[inputIndex].SlaveIndicies.Add(slaveIdx);
                                }
                            }

                        }
                    }
                }

                // We should have found the max here, so kill any off the end
                foreach (Preset preset in presets)
                {
                    // If the last audio_input has index 5, stored inputs from index 6 upward are
                    // removed, leaving exactly six; order therefore matters, because a lower index
                    // placed last would remove higher configured inputs.
                    while (preset.Inputs.Count > inputIndex + 1)
                    {
                        preset.RemoveFromList(preset.Inputs.Count - 1, "Inputs");
                    }
                }
            }

            if (logicalOutputs != null)
            {
                int outputIndex = 0;
                foreach (XElement output in logicalOutputs.Elements("audio_output"))
                {
                    // Outputs follow the same parsing as inputs: the last parsed index decides the
                    // trimming below, and a failed parse leaves it at 0.
                    if ((output.HasAttribute("index")) && (Int32.TryParse((string)output.Attribute("index"), out outputIndex)))
                    {
                        foreach (Preset preset in presets)
                        {
                            preset.GrowToAtLeast("Outputs", outputIndex + 1);

                            // If we already have a config for this output, make sure it's actually the same one. The same options may arrive with slightly different subsets of
                            // outputs so it's more complicated.
                            if (!String.IsNullOrWhiteSpace(preset.Outputs[outputIndex].Id) && !String.Equals(preset.Outputs[outputIndex].Id, (string)output.Attribute("id"), StringComparison.OrdinalIgnoreCase))
                            {
                                // It's a different one, assume this is the only change, and eat the defaults
                                preset.Outputs[outputIndex].RestoreDefaults(false);
                            }

                            preset.Outputs[outputIndex].ShortcutsPrefix = ((string)output.Attribute("id")).ToLower();
                            preset.Outputs[outputIndex].Id = (string)output.Attribute("id");
                            // hide_ui and supports_agc can only set their flags to true here; a
                            // stored true is never cleared by the configuration.
                            if (String.Equals((string)output.Attribute("hide_ui"), "true", StringComparison.OrdinalIgnoreCase))
                            {
                                preset.Outputs[outputIndex].HideUi = true;
                            }
                            if (String.Equals((string)output.Attribute("supports_agc"), "true", StringComparison.OrdinalIgnoreCase))
                            {
                                preset.Outputs[outputIndex].SupportsAgc = true;
                                // The lambda reads the mixer's AgcSettingChanged field each time
                                // it runs, so subscribers added later still receive the event.
                                preset.Outputs[outputIndex].AgcSettingChanged += (s, e) => { if (AgcSettingChanged != null) AgcSettingChanged(s, e); };
                            }
                            preset.Outputs[outputIndex].Index = outputIndex;
                            preset.Outputs[outputIndex].RequestAudioConfig += OnRequestAudioConfig;
                            preset.Outputs[outputIndex].ClearAllSolosButThis += OnClearAllSolosButThis;
                            // SwitcherConfig.xml should default us to false, but if any still specify false, action it
                            if (String.Equals((string)output.Attribute("has_adv_config"), "false", StringComparison.OrdinalIgnoreCase))
                            {
                                preset.Outputs[outputIndex].HasAdvConfig = false;
                            }
                            string displayName = (string)output.Attribute("display_name");
                            // Unlike inputs, the configured display name always replaces the
                            // stored one; a missing attribute passes null to the lookup.
                            preset.Outputs[outputIndex].DisplayName = Framework.UI.Localization.LocalizedString.GetStringResourceIfInsideCurlies(displayName);
                        }
                    }
                }

                foreach (Preset preset in presets)
                {
                    // Same trimming as for inputs, keyed on the last parsed output index.
                    while (preset.Outputs.Count > outputIndex + 1)
                    {
                        preset.RemoveFromList(preset.Outputs.Count - 1, "Outputs");
                    }
                }
            }

            // Caches are sized from the default preset's input count and the static channel count
            // and start empty, so each level is computed on first use.
            _CachedInputChannelLevels = new double?[_AudioMixerConfiguration.DefaultPreset.Inputs.Count, _NumChannels];
            _CachedInputChannelLevelsIgnoreMute = new double?[_AudioMixerConfiguration.DefaultPreset.Inputs.Count, _NumChannels];
            for (int inp = 0; inp < _AudioMixerConfiguration.DefaultPreset.Inputs.Count; inp++)
            {
                for (int channel = 0; channel < _NumChannels; channel++)
                {
                    _CachedInputChannelLevels[inp, channel] = null;
                    _CachedInputChannelLevelsIgnoreMute[inp, channel] = null;
                }
            }

            m_ExtInputAudioSourceControllerList = extInputAudioSourceControllerList;
            m_ExtOutputAudioSourceControllerList = extOutputAudioSourceControllerList;

            // The nested server listens on the input_response_server address for VU client
            // messages.
            m_AudioMixer4Server = new AudioMixer4Server(this, _InputResponseServer);

            if (outputAudioConfigs == null)
            {
                outputAudioConfigs = new List<OutputAudioConfig>();
            }

            // The worker runs ProcessMessage until OnTCHDExit sets m_Exiting; as a background
            // thread it does not keep the process alive.
            var t = new Thread(SendMessagesProc)
            {
                Name = "UI.SendMessagesProc",
                Priority = ThreadPriority.Normal,
                IsBackground = true
            };
            t.Start();
            
            // Raw meter state, given a VuCallback built around this mixer; m_VuMetersProcessed
            // below is the state the worker republishes.
            m_VuMeters = new StateData<vu_meters.Builder>("AudioMixer.vu_meters_raw", vu_meters.CreateBuilder(), new VuCallback(this));
            m_VuMetersProcessed = new StateData<vu_meters.Builder>("AudioMixer.vu_meters", vu_meters.CreateBuilder());

            // Set only after both meter states exist; the worker is already running and checks
            // this flag before touching m_VuMeters.
            m_Loaded = true;

            AttachHandlersToShortcuts();
	        
            SendVuMergeXml();

            // m_Exiting is raised from the session handler's SaveForExit event.
            SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;
            // Only the active preset's streams trigger recalculation and resends; changes in the
            // default preset do not.
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                input.InputChanged += OnInputOrOutputChanged;
            }
            foreach (var output in _AudioMixerConfiguration.ActivePreset.Outputs)
            {
                output.OutputChanged += OnInputOrOutputChanged;
            }

            // Pushes the first mappings, VU levels, thresholds, advanced settings and latencies,
            // then publishes the audio list page off the calling thread.
            SendAllLevels();
            Task.Run(() => UpdatePage("audiomixer", GetAudioList().ToString()));

            _MemPresetDockModel.MemPresetSaveRequest += OnMemPresetSave;
            _MemPresetDockModel.MemPresetLoadRequest += OnMemPresetLoad;
            _MemPresetDockModel.MemPresetRequestDefault += OnMemPresetDefault;
            _MemPresetDockModel.MemPresetImportFinished += OnMemPresetImportFinished;
            _MemPresetDockModel.MemPresetChanged += OnMemPresetChanged;
            // Called with null arguments to publish the audio_bins page once at start, with an
            // empty action for every preset.
            OnMemPresetChanged(null, null);
        }

        /// <summary>
        /// Stores the page text under pageDictionaryPath on a pool thread, so the caller returns at
        /// once.
        /// </summary>
        public void UpdatePage(string pageDictionaryPath, string newPage)
        {
            Task.Run(() => _PageDictionary.UpdatePage(pageDictionaryPath, newPage));
        }

        /// <summary>
        /// Rebuilds the audio_bins page from every memory preset: the thumbnail file name (empty
        /// when the preset has no file), the display name, and an action text set only for the
        /// preset that changed.
        /// </summary>
        void OnMemPresetChanged(object sender, MemPresetChangedEventArgs e)
        {
            var audiomixer = this;
            var xml = new XElement("audio_bins");
            var memPresetsModel = this._MemPresetDockModel;
            foreach (var memPreset in memPresetsModel.MemPresets)
            {
                var xmlPreset = new XElement("audio_bin");
                // A thumbnail name is only published when the preset has a file.
                xmlPreset.SetAttributeValue("thumbnail", memPreset.HasFile ? memPreset.SavedThumbFilename : "");
                xmlPreset.SetAttributeValue("name", memPreset.DisplayName);
                var action = "";
                // A change on preset 2 gives that preset the friendly text of the change type
                // while the others carry action=""; null args or a negative index leave every
                // action empty.
                if (e != null && e.MemPresetIndex >= 0 && e.MemPresetIndex == memPresetsModel.MemPresets.IndexOf(memPreset))
                {
                    action = e.MemPresetChangeType.ToFriendlyString();
                }
                xmlPreset.SetAttributeValue("action", action);
                xml.Add(xmlPreset);
            }
            audiomixer.UpdatePage("audio_bins", xml.ToString());
        }

        /// <summary>
        /// Stores the active preset's save XML in the memory preset; a numbered placeholder
        /// thumbnail is drawn only when no thumbnail file exists yet.
        /// </summary>
        void OnMemPresetSave(object sender, MemPresetEventArgs e)
        {
            var memPreset = e.MemPreset;
            var audiomixer = this;
            if (audiomixer != null)
            {
                memPreset.SaveXmlToPreset(audiomixer.GetSaveXml());
                if (!File.Exists(memPreset.SavedThumbFilename))
                {
                    // Preset indices are zero-based, so preset 0 is drawn as "1".
                    WriteThumbnail(memPreset.Index + 1, memPreset.SavedThumbFilename);
                    memPreset.RefreshThumbnail(false);
                }
            }
        }

        /// <summary>
        /// Works like a save but stores the default preset's data only, with no external source
        /// selections.
        /// </summary>
        void OnMemPresetDefault(object sender, MemPresetEventArgs e)
        {
            var memPreset = e.MemPreset;
            var audiomixer = this;
            if (audiomixer != null)
            {
                memPreset.SaveXmlToPreset(audiomixer.GetDefaultXml());
                if (!File.Exists(memPreset.SavedThumbFilename))
                {
                    WriteThumbnail(memPreset.Index + 1, memPreset.SavedThumbFilename);
                    memPreset.RefreshThumbnail(false);
                }
            }
        }

        /// <summary>
        /// Draws the thumbnail after every import, even when a file already exists at that path.
        /// </summary>
        void OnMemPresetImportFinished(object sender, MemPresetEventArgs e)
        {
            var memPreset = e.MemPreset;

            WriteThumbnail(memPreset.Index + 1, memPreset.SavedThumbFilename);
            memPreset.RefreshThumbnail(false);
        }


        /// <summary>
        /// Applies the stored XML to the active preset through LoadFromXml.
        /// </summary>
        void OnMemPresetLoad(object sender, MemPresetEventArgs e)
        {
            var memPreset = e.MemPreset;
            var audiomixer = this;
            if (audiomixer != null)
            {
                var xml = e.MemPreset.LoadXmlFromPreset();
                audiomixer.LoadFromXml(xml);
            }
        }

        /// <summary>
        /// Clears solo on every active input, every active output, or both, except on the stream
        /// that raised the event; ClearOutputOnly skips inputs and ClearInputOnly skips outputs.
        /// </summary>
        void OnClearAllSolosButThis(object sender, ClearSoloEventArgs e)
        {
            if (e.ClearType != ClearSoloEventArgs.ClearSoloType.ClearOutputOnly)
            {
                foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
                {
                    if (input != sender)
                    {
                        input.Solo = false;
                    }
                }
            }

            if (e.ClearType != ClearSoloEventArgs.ClearSoloType.ClearInputOnly)
            {
                foreach (var output in _AudioMixerConfiguration.ActivePreset.Outputs)
                {
                    if (output != sender)
                    {
                        output.Solo = false;
                    }
                }
            }
        }

        ComboBox m_MeterSelectionCombo;

        public void SetMeterCombo(ComboBox combo)
        {
            m_MeterSelectionCombo = combo;
        }

        /// <summary>
        /// Writes each data block of the active preset as a buffer element holding its protocol
        /// buffer bytes in hex, then one audio_source per external input controller, indexed by
        /// list position.
        /// </summary>
        public XElement GetSaveXml()
        {
            var root = new XElement("audiomixer4");
            foreach (var buffer in _AudioMixerConfiguration.ActivePreset.GetData())
            {
                var hexString = ByteArrayToString(buffer.WeakBuild().ToByteString().ToByteArray());
                root.Add(new XElement("buffer", hexString));
            }

            var i = 0;
            foreach (ExternalInputSourceController extInputController in m_ExtInputAudioSourceControllerList)
            {
                int extAudioInputFormat = -1;
                if (extInputController.CurrentExternalSource is ExternalInputModel)
                {
                    // format_index is written only when the current source is an external input
                    // model whose audio input is an Input.
                    Input currentAudioInput = (extInputController.CurrentExternalSource as ExternalInputModel).CurrentAudioInput as Input;
                    if (currentAudioInput != null)
                    {
                        extAudioInputFormat = currentAudioInput.FormatNo;
                    }
                }
                XElement audioSource = new XElement("audio_source", new XAttribute("name", extInputController.SelectedSourceDisplayName), new XAttribute("index", i));
                if (extAudioInputFormat >= 0)
                {
                    audioSource.SetAttributeValue("format_index", extAudioInputFormat);
                }
                root.Add(audioSource);
                i++;
            }

            return root;
        }

        /// <summary>
        /// Same buffer encoding as GetSaveXml, for the default preset, with no audio_source
        /// elements.
        /// </summary>
        public XElement GetDefaultXml()
        {
            var root = new XElement("audiomixer4");
            foreach (var buffer in _AudioMixerConfiguration.DefaultPreset.GetData())
            {
                var hexString = ByteArrayToString(buffer.WeakBuild().ToByteString().ToByteArray());
                root.Add(new XElement("buffer", hexString));
            }
            return root;
        }

        /// <summary>
        /// Restores buffer i into active preset block i by position; extra buffers are ignored, and
        /// missing ones leave their blocks as they were; a root not named audiomixer4 is ignored.
        /// </summary>
        public void LoadFromXml(XElement xelement)
        {
            if (xelement.Name != "audiomixer4")
            {
                return;
            }

            // Load audiomixer state from xml
            for (var i = 0; i < _AudioMixerConfiguration.ActivePreset.GetData().Count(); i++)
            {
                var buffers = xelement.Elements("buffer").ToList();
                if (buffers.Count() > i)
                {
                    // Each attempt clears the block, merges the decoded bytes and marks the preset
                    // for sync, retrying until ChangedAndSync reports success.
                    do
                    {
                        var ldata = _AudioMixerConfiguration.ActivePreset.GetData();
                        var atomData = ByteString.CopyFrom(StringToByteArray(buffers[i].Value));
                        ldata[i].WeakClear();
                        ldata[i].WeakMergeFrom(atomData);
                        // Holds back macro spoofs in SetStateAndSpoof and the resends in
                        // OnInputOrOutputChanged while SetNewData raises change events; one
                        // SendAllLevels follows instead.
                        m_RadioSilence = true;
                        _AudioMixerConfiguration.ActivePreset.SetNewData(null, ldata[i]);
                        _AudioMixerConfiguration.ActivePreset.RequiresSync = true;
                    } while (!_AudioMixerConfiguration.ChangedAndSync());
                    m_RadioSilence = false;
                    SendAllLevels();
                }

                foreach (var source in xelement.Elements("audio_source").ToList())
                {
                    if (source.HasAttribute("name") && source.HasAttribute("index"))
                    {
                        string srcFriendlyName = (string)source.Attribute("name");
                        string id = (string)source.Attribute("index");
                        string formatIndexString = (string)source.Attribute("format_index");
                        int idx = -1;
                        int indexFromFormatString = -1;

                        // index must be a position inside the external input controller list; that
                        // controller's sources are matched by exact name.
                        if (Int32.TryParse(id, out idx) && idx >= 0 && idx < m_ExtInputAudioSourceControllerList.Count)
                        {
                            foreach (ExternalSourceModel src in m_ExtInputAudioSourceControllerList[idx].ExternalSources.Where(src => src.Name == srcFriendlyName))
                            {
                                // An external input model is selected only when it has a current
                                // audio input, other source kinds are selected as found, and then
                                // a stored format index is restored.
                                if (!(src is ExternalInputModel) || (src as ExternalInputModel).CurrentAudioInput != null)
                                {
                                    m_ExtInputAudioSourceControllerList[idx].CurrentExternalSource = src;
                                    if (src is ExternalInputModel && Int32.TryParse(formatIndexString, out indexFromFormatString))
                                    {
                                        Input audioInput = (src as ExternalInputModel).CurrentAudioInput as Input;
                                        if (audioInput != null)
                                        {
                                            audioInput.FormatNo = indexFromFormatString;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Pairs active inputs with external input controllers by position, up to the shorter list;
        /// for each IP-source input it works out the talk-show-direct source and subscribes to both
        /// change events so the value is recomputed later.
        /// </summary>
        public void StartWatchingInputChanges()
        {
            if (_AudioMixerConfiguration != null)
            {
                for (int j = 0; j < _AudioMixerConfiguration.ActivePreset.Inputs.Count && j < m_ExtInputAudioSourceControllerList.Count; j++)
                {
                    if (_AudioMixerConfiguration.ActivePreset.Inputs[j].IsIpSource)
                    {
                        _AudioMixerConfiguration.ActivePreset.Inputs[j].TalkShowDirectSource = GetSkypeIndex(m_ExtInputAudioSourceControllerList[j]);
                        m_ExtInputAudioSourceControllerList[j].FollowedSourceChanged += OnFollowedSourceChanged;
                        m_ExtInputAudioSourceControllerList[j].SelectedSourceChanged += OnSelectedSourceChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the talk-show-direct source for the input at the sender's position, then sets
        /// NeedsTsdMixMinus when any active input has a source of 0 or more.
        /// </summary>
        private void OnFollowedSourceChanged(object sender, EventArgs e)
        {
            // EventHandler signature needs to match in order to assign event handler to source controller instance
            for (int j = 0; j < _AudioMixerConfiguration.ActivePreset.Inputs.Count && j < m_ExtInputAudioSourceControllerList.Count; j++)
            {
                if (sender == m_ExtInputAudioSourceControllerList[j])
                {
                    _AudioMixerConfiguration.ActivePreset.Inputs[j].TalkShowDirectSource = GetSkypeIndex(m_ExtInputAudioSourceControllerList[j]);
                }
            }
            NeedsTsdMixMinus = _AudioMixerConfiguration.ActivePreset.Inputs.Any(inp => inp.TalkShowDirectSource >= 0);
        }
        // Need identical event handlers because the eventargs are different types, i.e. DependencyPropertyChangedEventArgs instead of EventArgs.
        private void OnSelectedSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // EventHandler signature needs to match in order to assign event handler to source controller instance
            for (int j = 0; j < _AudioMixerConfiguration.ActivePreset.Inputs.Count && j < m_ExtInputAudioSourceControllerList.Count; j++)
            {
                if (sender == m_ExtInputAudioSourceControllerList[j])
                {
                    _AudioMixerConfiguration.ActivePreset.Inputs[j].TalkShowDirectSource = GetSkypeIndex(m_ExtInputAudioSourceControllerList[j]);
                }
            }
            NeedsTsdMixMinus = _AudioMixerConfiguration.ActivePreset.Inputs.Any(inp => inp.TalkShowDirectSource >= 0);
        }

        /// <summary>
        /// Returns the zero-based caller index from the controller's selected name, or from a
        /// followed audio source's name, when either contains the caller marker text, and -1 when
        /// neither does.
        /// </summary>
        private int GetSkypeIndex(ExternalInputSourceController extSourceController)
        {
            string skypeSource = null;
            if (extSourceController.SelectedSourceDisplayName.Contains("Skype TX Caller"))
            {
                skypeSource = extSourceController.SelectedSourceDisplayName;
            }

            if (extSourceController.CurrentExternalSource is FollowInputModel)
            {
                FollowInputModel followHelper = (FollowInputModel)extSourceController.CurrentExternalSource;
                if (followHelper.InputSourceType == InputSourceType.AudioSource)
                {
                    AudioInput audioHelper = followHelper.CurrentAudioInput as AudioInput;
                    if (skypeSource == null && audioHelper != null && audioHelper.Name.Contains("Skype TX Caller"))
                    {
                        skypeSource = audioHelper.Name;
                    }
                }
            }

            // The caller number in the source name starts at 1, but the source index is configured from 0 in audiomixer setup
            int skypeSourceIndex = -1;
            // The first run of digits is parsed and reduced by one, so a name ending in "Caller 3"
            // gives 2; a matching name with no digits gives 0, because a failed TryParse writes 0.
            if (!String.IsNullOrEmpty(skypeSource) && Int32.TryParse(Regex.Match(skypeSource, @"\d+").Value, out skypeSourceIndex))
            {
                skypeSourceIndex--;
            }
            return skypeSourceIndex;
        }

        /// <summary>
        /// Assign a logical source to a physical output
        /// </summary>
        public void SetAudioOutput(int outputIndex, OutputAudioConfig config, bool sendLevels = true)
        {
            // An out-of-range index returns before anything is changed or sent.
            if (outputIndex < 0 || outputIndex >= PhysicalOutputs.Count)
                return;
            var selectedOutput = PhysicalOutputs[outputIndex];

            if (selectedOutput != null)
            {
                // Master maps to "master", Aux to "aux" plus the config index (Index 2 gives
                // "aux2"), and InputContent to that active input's id; other types, or an input
                // index past the end, leave LogicalSource unchanged.
                if (config.AudioType == OutputAudioType.Master)
                {
                    selectedOutput.LogicalSource = "master";
                }
                else if (config.AudioType == OutputAudioType.Aux)
                {
                    selectedOutput.LogicalSource = "aux" + config.Index;
                }
                else if (config.AudioType == OutputAudioType.InputContent && config.Index < _AudioMixerConfiguration.ActivePreset.Inputs.Count)
                {
                    selectedOutput.LogicalSource = _AudioMixerConfiguration.ActivePreset.Inputs[config.Index].Id;
                }                
            }
            // Resends only mappings and switcher VU levels; advanced settings are not repeated for
            // a routing change.
            if (sendLevels)
            {
                SendAllLevels(false);
                
            }
        }

        /// <summary>
        /// Assigns configs[i] to physical output i, drops configs beyond the output count, and
        /// sends levels once at the end instead of once per output.
        /// </summary>
        public void SetAudioOutputList(List<OutputAudioConfig> configs)
        {
            for (int i = 0 ; i < configs.Count ; ++i)
            {
                OutputAudioConfig config = configs[i];
                SetAudioOutput(i, config, false);
            }
            SendAllLevels(false);
        }

        /// <summary>
        /// Finds the output by id, ignoring case; an unknown id does nothing.
        /// </summary>
        public void SetAudioOutput(string outputString, OutputAudioConfig config, bool sendLevels = true)
        {
            PhysicalOutput outputIndex = PhysicalOutputs.FirstOrDefault(pOutput => pOutput.Id.Equals(outputString, StringComparison.OrdinalIgnoreCase));
            if (outputIndex != null)
            {
                SetAudioOutput(PhysicalOutputs.IndexOf(outputIndex), config, sendLevels);
            }
        }

        /// <summary>
        /// Applies physical-to-logical assignments by id, taking one only when the physical output
        /// exists and the target names an active output or input; levels and the audiomixer page
        /// are resent once, and only if some LogicalSource changed.
        /// </summary>
        public void SetAudioOutputs(params OutputAudioConfig2[] configs)
        {
            var configChanged = false;
            foreach (var cfg in configs)
            {
                // Physical ids are matched case-sensitively here, logical and input ids ignoring
                // case.
                var output = PhysicalOutputs.FirstOrDefault(phyOut => phyOut.Id == cfg.PhysicalOutput);
                var preset = _AudioMixerConfiguration.ActivePreset;
                var logOut = preset.Outputs.FirstOrDefault(logOut2 => logOut2.Id.Equals(cfg.LogicalOutput, StringComparison.OrdinalIgnoreCase));
                var inSrc = preset.Inputs.FirstOrDefault(logOut2 => logOut2.Id.Equals(cfg.LogicalOutput, StringComparison.OrdinalIgnoreCase));

                if (output != null && (logOut != null || inSrc != null))
                {
                    if (output.LogicalSource != cfg.LogicalOutput)
                    {
                        output.LogicalSource = cfg.LogicalOutput;
                        configChanged = true;
                    }
                }
            }
            if (configChanged)
            {
                SendAllLevels(false);
                Task.Run(() => UpdatePage("audiomixer", GetAudioList().ToString()));
            }
        }

        /// <summary>
        /// Describes the active inputs, logical outputs and physical output routing as XML for the
        /// audiomixer page and for VU clients; the lists are read inside InvokeIfNecessary.
        /// </summary>
        public XElement GetAudioList()
        {
            var inputList = new XElement("inputs");
            var outputList = new XElement("outputs");
            var physical_outputList = new XElement("physical_outputs");
            
            Framework.UI.NetUtilities.InvokeIfNecessary(() =>
            {
                for (int i = 0; i < NumInputs; ++i)
                {
                    var input = _AudioMixerConfiguration.ActivePreset.Inputs[i];
                    inputList.Add(new XElement("input",
                        new XAttribute("index", i.ToString()),
                        new XAttribute("name", input.Id),
                        new XAttribute("display_name", input.DisplayName)));
                }

                for (int i = 0; i < NumOutputs; ++i)
                {
                    var output = _AudioMixerConfiguration.ActivePreset.Outputs[i];
                    outputList.Add(new XElement("output",
                        new XAttribute("index", i.ToString()),
                        new XAttribute("name", output.Id),
                        new XAttribute("has_pan", false),
                        new XAttribute("display_name", output.DisplayName)));
                }

                for (int i = 0; i < PhysicalOutputs.Count; ++i)
                {
                    var output = PhysicalOutputs[i];
                    var physical_output = new XElement("physical_output",
                        new XAttribute("id", output.Id.ToString()),
                        new XAttribute("logical_source", output.LogicalSource));
                    // secondary_logical_source is added only for outputs configured with a
                    // secondary slider.
                    if (output.SecondaryOutputSlider != null)
                    {
                        physical_output.Add(new XAttribute("secondary_logical_source", output.SecondaryOutputSlider));
                    }
                    physical_outputList.Add(physical_output);
                }
            });

            // The configuration element's last attribute is copied onto the root; when it has
            // none, XElement ignores the null content.
            return new XElement("audiomixer", inputList, outputList, physical_outputList, _AudioMixerXml.LastAttribute);
        }


        /// <summary>
        /// Get the first physical output assigned to the provided logical output
        /// </summary>
        /// <param name="logicalOutputId"></param>
        public PhysicalOutput GetFirstAssignedToLogicalOutput(string logicalOutputId)
        {
            // Matches LogicalSource ignoring case; null when nothing is assigned to that output.
            return PhysicalOutputs.Where(phyOut => phyOut.LogicalSource.Equals(logicalOutputId, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// Null for an index outside the physical output list.
        /// </summary>
        public string GetLogicalOutput(int physicalOutputIdx)
        {
            string outputName = null;
            if (physicalOutputIdx >= 0 && physicalOutputIdx < PhysicalOutputs.Count())
            {
                outputName = PhysicalOutputs[physicalOutputIdx].LogicalSource;
            }
            return outputName;
        }
        /// <summary>
        /// -1 when no physical output id matches, compared ignoring case.
        /// </summary>
        public int GetPhysicalOutputIndex(string physicalInputId)
        {
            return PhysicalOutputs.FindIndex(phy => String.Equals(phy.Id, physicalInputId, StringComparison.OrdinalIgnoreCase));
        }

        #region Helpers

        /// <summary>
        /// The logical output feeding this physical output, or null when it carries an input
        /// directly or names an unknown id.
        /// </summary>
        private OutputStream GetOutputSource(PhysicalOutput physicalOutput)
        {
            return _AudioMixerConfiguration.ActivePreset.Outputs.FirstOrDefault(outp => String.Equals(physicalOutput.LogicalSource, outp.Id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Public lookup by name that returns the output as INotifyPropertyChanged, or null.
        /// </summary>
        public INotifyPropertyChanged GetOutputSource(string audioName)
        {
            return _AudioMixerConfiguration.ActivePreset.Outputs.FirstOrDefault(outp => string.Equals(audioName, outp.Id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The active input routed straight to this physical output, or null when it carries a
        /// logical output.
        /// </summary>
        private InputStream GetInputSource(PhysicalOutput physicalOutput)
        {
            return _AudioMixerConfiguration.ActivePreset.Inputs.FirstOrDefault(inp => String.Equals(physicalOutput.LogicalSource, inp.Id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The output whose fader also scales this physical output, or null when none is configured
        /// or there are no outputs.
        /// </summary>
        private OutputStream GetSecondaryOutputSlider(PhysicalOutput physicalOutput)
        {
            if (_AudioMixerConfiguration.ActivePreset.Outputs.Count < 1)
            {
                return null;
            }
            return _AudioMixerConfiguration.ActivePreset.Outputs.FirstOrDefault(outp => String.Equals(physicalOutput.SecondaryOutputSlider, outp.Id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Builds three commands: EQ and compressor for every active input and for each physical
        /// output fed by a logical output, numbered by physical index, and noise gate for inputs
        /// only; they are sent in that order.
        /// </summary>
        protected void SendAdvAudioSettings()
        {
            var filterCmd = new XElement("audiomixer_filtering");
            var compressorCmd = new XElement("audiomixer_compressor");
            var noisegateCmd = new XElement("audiomixer_noise_gate");
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                XElement eqInputEle = new XElement("input", new XAttribute("no", input.Index), new XAttribute("enabled", input.Eq.IsEnabled));
                eqInputEle.Add(input.Eq.GetXmlElements());
                filterCmd.Add(eqInputEle);
                XElement compressorInputEle = new XElement("input", new XAttribute("no", input.Index), new XAttribute("enabled", input.Compressor.IsEnabled));
                compressorInputEle.Add(input.Compressor.GetXmlAttributes());
                compressorCmd.Add(compressorInputEle);
                XElement noisegateInputEle = new XElement("input", new XAttribute("no", input.Index), 
                    new XAttribute("enabled", input.IsNoiseGateEnabled),
                    new XAttribute("threshold", input.NoiseGateThreshold));
                noisegateCmd.Add(noisegateInputEle);
            }
            foreach (var output in PhysicalOutputs)
            {
                var outp = GetOutputSource(output);
                if (outp != null)
                {
                    XElement eqInputEle = new XElement("output", new XAttribute("no", output.Index), new XAttribute("enabled", outp.Eq.IsEnabled));
                    eqInputEle.Add(outp.Eq.GetXmlElements());
                    filterCmd.Add(eqInputEle);
                    XElement compressorInputEle = new XElement("output", new XAttribute("no", output.Index), new XAttribute("enabled", outp.Compressor.IsEnabled));
                    compressorInputEle.Add(outp.Compressor.GetXmlAttributes());
                    compressorCmd.Add(compressorInputEle);
                }
            }
            SendXMLCommand(filterCmd.ToString());
            SendXMLCommand(compressorCmd.ToString());
            SendXMLCommand(noisegateCmd.ToString());
        }
        #endregion

        #region External (IAudioMixer) methods
        /// <summary>
        /// Set which audio inputs are visible
        /// </summary>
        /// <param name="followInfoChanges"></param>
        public void SetVisibleSources(Dictionary<int, SourceFollowInfo> followInfoChanges)
        {
            // Merges the changes into the stored follow map by key, then assigns the map to every
            // active input.
            foreach (var change in followInfoChanges)
            {
                _FollowInfo[change.Key] = change.Value;
            }
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                input.FollowInfo = _FollowInfo;
            }
        }

        /// <summary>
        /// Whether automatic gain control is enabled on the output that supports it.
        /// </summary>
        /// <returns></returns>
        public bool IsStreamAgcEnabled()
        {
            // Only the first output that supports AGC is consulted; false when none does.
            var output = _AudioMixerConfiguration.ActivePreset.Outputs.Where(outp => outp.SupportsAgc).FirstOrDefault();
            return output != null && output.IsAgcEnabled;
        }

        public bool IsAnySoloChecked()
        {
            return _AudioMixerConfiguration.ActivePreset.Inputs.Any(inp => inp.Solo) || _AudioMixerConfiguration.ActivePreset.Outputs.Any(oup => oup.Solo);
        }

        /// <summary>
        /// Sets every output whose id contains "master", in any case, to v dB.
        /// </summary>
        public void SetMasterVolume(double v)
        {
            foreach (var masterOutput in _AudioMixerConfiguration.ActivePreset.Outputs.Where(oup => oup.Id.ToLower().Contains("master")))
            {
                masterOutput.FaderLevelDb = (float)v;
            }
        }

        /// <summary>
        /// Restores defaults on every active input and output, passing false to each
        /// RestoreDefaults.
        /// </summary>
        public void SetToDefaults(bool firstLaunch)
        {
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                input.RestoreDefaults(false);
            }
            foreach (var output in _AudioMixerConfiguration.ActivePreset.Outputs)
            {
                output.RestoreDefaults(false);
            }
        }



        public void OnAllowSDIEmbeddedChanged(object sender, SDIAudioEventArgs e)
        {
        }

        public void EnableLtc(int inputNumber)
        {
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Wakes the worker in ProcessMessage; an AutoResetEvent releases one wait per Set, and
        /// several Sets while nobody waits count as one.
        /// </summary>
        internal void NotifyVuThreadOfChange()
        {
            _VuResetEvent.Set();
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Draws a 320x180 placeholder with the number centred in 96 pt Verdana on a solid
        /// background and saves it to thumbPath, creating the folder first if needed.
        /// </summary>
        private void WriteThumbnail(int index, string thumbPath)
        {
            const int pWidth = 320, pHeight = 180, pLargeFontSize = 96;

            using (var image = new Bitmap(pWidth, pHeight))
            {
                using (var graphics = Graphics.FromImage(image))
                {
                    using (System.Drawing.Brush backgroundBrush = new SolidBrush(Color.FromArgb(56, 92, 127)))
                    {
                        graphics.FillRectangle(backgroundBrush, 0, 0, pWidth, pHeight);
                    }

                    var format = new StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;

                    graphics.DrawString(index.ToString(), new Font(new FontFamily("Verdana"), pLargeFontSize), new SolidBrush(Color.FromArgb(29, 31, 31)), new RectangleF(0f, 0f, pWidth, pHeight), format);
                }

                var folder = Path.GetDirectoryName(thumbPath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                image.Save(thumbPath);
            }
        }

        /// <summary>
        /// Reports one input's delay as a microphone tee source latency and sends the tee XML;
        /// nothing happens until a TeeManager is assigned.
        /// </summary>
        private void SendAudioLatency(int input, double latencyMillisecs)
        {
            if (TeeManager != null)
            {
                TeeManager.SetAudioFormat(new Components.UI.VideoControls.Entities.TeeSource(Components.UI.VideoControls.Entities.TeeSourceType.Microphone, input), latencyMillisecs);
                TeeManager.SendXml(true);
            }
        }

        /// <summary>
        /// Only inputs with a positive delay are reported; inputs at 0 send nothing.
        /// </summary>
        private void SendAudioLatencyForAll()
        {
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                if (input.AudioDelay > 0)
                {
                    SendAudioLatency(input.Index, input.AudioDelay);
                }
            }
        }


        /// <summary>
        /// The worker stops once the ProcessMessage call in progress returns, which may first wait
        /// for the next VU event.
        /// </summary>
        private void OnTCHDExit(object sender, EventArgs e)
        {
            m_Exiting = true;
        }

        /// <summary>
        /// Clears both cached ratios for every channel of one input, so the next read recomputes
        /// them.
        /// </summary>
        private void InvalidateCacheForInput(int input)
        {
            for (int channel = 0; channel < _NumChannels; channel++)
            {
                _CachedInputChannelLevels[input, channel] = null;
                _CachedInputChannelLevelsIgnoreMute[input, channel] = null;
            }
        }

        /// <summary>
        /// Clears the caches for every input counted in the default preset.
        /// </summary>
        private void InvalidateCache()
        {
            for (int inp = 0; inp < _AudioMixerConfiguration.DefaultPreset.Inputs.Count; inp++)
            {
                for (int channel = 0; channel < _NumChannels; channel++)
                {
                    _CachedInputChannelLevels[inp, channel] = null;
                    _CachedInputChannelLevelsIgnoreMute[inp, channel] = null;
                }
            }
        }

        /// <summary>
        /// Returns the linear gain of one input channel, cached per input and channel: the fader
        /// ratio times the channel gain ratio, reduced while another microphone talks; with
        /// checkMuteButton false the mute button is ignored but the fader floor still applies.
        /// </summary>
        private double GetInputChannelLevel(int inputIndex, int channel, bool checkMuteButton = true)
        {
            double?[,] cache = checkMuteButton ? _CachedInputChannelLevels : _CachedInputChannelLevelsIgnoreMute;

            if (!cache[inputIndex, channel].HasValue)
            {
                // Returned without caching for indices beyond the active inputs.
                if (inputIndex >= _AudioMixerConfiguration.ActivePreset.Inputs.Count)
                {
                    return -59.8;
                }

                InputStream input = _AudioMixerConfiguration.ActivePreset.Inputs[inputIndex];
                var isMic = input.IsMic;

                var faderLevel = input.FaderLevelDb;
                var r = 0.0;
                var solo = input.Solo;
                // A channel is silent when the fader is below -59.8 dB, and microphones are silent
                // on channels 2 and up, so mics feed only channels 0 and 1.
                var mute = faderLevel < -59.8 || (isMic && channel > 1);
                if (checkMuteButton)
                {
                    mute = input.Mute || faderLevel < -59.8 || (isMic && channel > 1);
                }
                // Solo overrides every mute reason; a silent channel caches 0.
                if ((!mute || solo))
                {
                    var ratio = AudioUtilities.DBToRatio(faderLevel);
                    var balanceRatio = AudioUtilities.DBToRatio(input.Gain[channel]);

                    var avGain = 1.0;
                    // While any microphone has Talk on, every input without Talk, other mics
                    // included, is scaled by DBToRatio(-20); inputs with Talk keep full level.
                    if (!input.Talk)
                    {
                        for (int j = 0; j < NumInputs; j++)
                        {
                            var ii = _AudioMixerConfiguration.ActivePreset.Inputs[j];
                            if (ii.IsMic && ii.Talk)
                            {
                                avGain = AudioUtilities.DBToRatio(-20.0);
                                break;
                            }
                        }
                    }

                    // With fader 0 dB, channel gain 0 dB and no talking mic, the result is
                    // DBToRatio(0) times DBToRatio(0) times 1.
                    r = ratio * balanceRatio * avGain;
                }

                cache[inputIndex, channel] = r;
            }

            return cache[inputIndex, channel].Value;
        }

        private double ConvertSpeedToSeconds(double speed)
        {
            return 1 / speed;
        }

        /// <summary>
        /// Sends one group per input that has slaves, listing the input followed by its slave
        /// indices; nothing is sent when no input has slaves.
        /// </summary>
        private void SendVuMergeXml()
        {
            var inputsWithVuMerges = _AudioMixerConfiguration.ActivePreset.Inputs.Where(inp => inp.SlaveIndicies.Count() > 0);
            if (inputsWithVuMerges.Count() > 0)
            {
                var root = new XElement("vu_meter_merge");
                foreach (var input in inputsWithVuMerges)
                {
                    var inputElement = new XElement("group",
                        new XElement("input", new XAttribute("no", input.Index)),
                        input.SlaveIndicies.Select(slaveIndex => new XElement("input", new XAttribute("no", slaveIndex))));

                    root.Add(inputElement);
                }

                SendXMLCommand(root.ToString());
            }
        }

        /// <summary>
        /// Mappings and switcher VU levels are sent on every call; thresholds, EQ, compressor,
        /// noise gate and latencies only when sendAdvancedSettings is true, the default.
        /// </summary>
        private void SendAllLevels(bool sendAdvancedSettings=true)
        {
            SendXMLCommand(GetAllMappingsXML().ToString());
            SendXMLSwitcherVuCommand(GetAllVuLevelsXML());
            if (sendAdvancedSettings)
            {
                SendXMLCommand(GetAllThresholds());
                SendAdvAudioSettings();
                SendAudioLatencyForAll();
            }
        }

        /// <summary>
        /// Each input's macro threshold is expressed relative to its effective fader, with a muted
        /// or fully-down input counted as -59.8 dB; threshold -30 dB with fader -10 dB sends
        /// DBToRatio(-20).
        /// </summary>
        private string GetAllThresholds()
        {
            var root = new XElement("audiomixer_automation");

            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                var threshold = input.MacroData.MacroThreshold;
                double faderLevel = input.FaderLevelDb;
                if (input.Mute || faderLevel < -59.8)
                {
                    faderLevel = -59.8;
                }
                root.Add(new XElement("automation", new XAttribute("no", input.Index), new XAttribute("threshold", AudioUtilities.DBToRatio(threshold - faderLevel))));
            }

            return root.ToString();
        }

        /// <summary>
        /// For each input and channel it writes the gain ratio with the mute button ignored, plus a
        /// chN_mute flag from GetIsSilent(false, true) that is the same for every channel.
        /// </summary>
        private string GetAllVuLevelsXML()
        {
            var root = new XElement("levels");

            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                var inputEle = new XElement("input", new XAttribute("num", input.Index));

                for (int i = 0; i < _NumChannels; i++)
                {
                    inputEle.Add(new XAttribute("ch" + i.ToString(), GetInputChannelLevel(input.Index, i, checkMuteButton: false)));
                    inputEle.Add(new XAttribute("ch" + i.ToString() + "_mute", input.GetIsSilent(false, true)));
                }

                root.Add(inputEle);
            }

            return root.ToString();
        }

        /// <summary>
        /// Builds the full routing table, one mapping line per source channel and destination
        /// channel with a volume ratio and speed, for every active input against every physical
        /// output, then clears UnmutingForFollow on all inputs.
        /// </summary>
        private StringBuilder GetAllMappingsXML()
        {
            // Talk-show-direct sources chosen by talkback inputs; a physical output whose
            // minus_talkshow_direct appears here treats talkback sources differently below.
            List<int> skypeInputsWithTDOn = new List<int>();
            foreach (InputStream i in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                if (i.SkypeTalkback)
                {
                    if (i.TalkShowDirectSource >= 0)
                    {
                        skypeInputsWithTDOn.Add(i.TalkShowDirectSource);
                    }
                }
            }

            var mappingstr = new StringBuilder("<audiomixer_mappings>");

            // speed is twice the ratio while the input is unmuting for follow, otherwise
            // AudioCutSpeed.
            string soundXmlLineFormat = "\n  <mapping inputno=\"{0}\" inputchan=\"{1}\" outputno=\"{2}\" outputchan=\"{3}\" vol=\"{4}\" speed=\"{5}\" />";
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                foreach (var physicalOutput in PhysicalOutputs)
                {
                    // A physical output carries either an input directly or a logical output, and
                    // an input match takes precedence; a LogicalSource matching neither produces
                    // no lines.
                    InputStream inputSrc = GetInputSource(physicalOutput);
                    OutputStream outputSrc = GetOutputSource(physicalOutput);
                    OutputStream muteSlider = GetSecondaryOutputSlider(physicalOutput);

                    if (inputSrc != null)
                    {
                        // Output type is 'input content'
                        if (input == inputSrc)
                        {
                            // Input content routes channel n to channel n for the matching input
                            // only, ignoring the mute button, pan, output faders and
                            // fade-to-black; zero ratios produce no line.
                            for (int chAun = 0; chAun < _NumChannels; chAun++)
                            {
                                var ratio = GetInputChannelLevel(input.Index, chAun, checkMuteButton: false);
                                if (ratio > 0.0)
                                {
                                    mappingstr.AppendFormat(soundXmlLineFormat, input.Index.ToString(), chAun.ToString(), physicalOutput.Index.ToString(), chAun.ToString(), Framework.UI.FixedConvert.ToString(ratio), Framework.UI.FixedConvert.ToString(inputSrc.UnmutingForFollow ? 2 * ratio : AudioCutSpeed));

                                    foreach (var slaveInputIdx in input.SlaveIndicies)
                                    {
                                        mappingstr.AppendFormat(soundXmlLineFormat, slaveInputIdx, chAun.ToString(), physicalOutput.Index.ToString(), chAun.ToString(), Framework.UI.FixedConvert.ToString(ratio), Framework.UI.FixedConvert.ToString(inputSrc.UnmutingForFollow ? 2 * ratio : AudioCutSpeed));
                                    }
                                }
                            }
                        }
                    }
                    else if (outputSrc != null)
                    {
                        // Starts as the output feeding this physical output and is replaced by the
                        // soloed output when solo applies.
                        OutputStream anOutput = outputSrc;

                        bool usesSolo = physicalOutput.UsesSolo;
                        var isAnySoloChecked = false;

                        bool oneOfManySolos = false;
                        bool isNonFtbSolo = false;
                        // Solo order on outputs with uses_solo: talkback inputs with a
                        // talk-show-direct source come first and only they pass, then soloed
                        // outputs, the first of which becomes the fader reference, then soloed
                        // inputs, which alone pass.
                        if (usesSolo)
                        {
                            var talkbacksWithTdoSelected = _AudioMixerConfiguration.ActivePreset.Inputs.Where(inp => inp.SkypeTalkback && inp.TalkShowDirectSource >= 0);
                            var checkedOutputs = _AudioMixerConfiguration.ActivePreset.Outputs.Where(outp => outp.Solo);
                            var checkedInputs = _AudioMixerConfiguration.ActivePreset.Inputs.Where(inp => inp.Solo);

                            if (talkbacksWithTdoSelected.Count() > 0) // If we're soloing a MS talkback output line, ignore other soloed inputs
                            {
                                if (!talkbacksWithTdoSelected.Contains(input)) // If this input isn't a TSD screen for a solo'd line, don't send it
                                {
                                    continue;
                                }
                                oneOfManySolos = true; // Allow it through
                            }
                            else if (checkedOutputs.Count() > 0) // Should be a single soloed output, unless we're using Solo-Solo
                            {
                                anOutput = checkedOutputs.First(); // Ensure we don't mute it here
                                isNonFtbSolo = true;
                            }
                            else if (checkedInputs.Count() > 0) // We're soloing with an input as a reference rather than an output - brings with it issues because they could belong to different channel counts.
                            {
                                if (!checkedInputs.Contains(input)) // If this input isn't a soloed input, don't send it
                                {
                                    continue;
                                }
                                oneOfManySolos = true; // Allow it through
                            }
                        }

                        // Turns off fade-to-black and most output-fader scaling below; it stays
                        // false on outputs without uses_solo.
                        isAnySoloChecked = isNonFtbSolo || oneOfManySolos;

                        var forOutput = false;
                        // forOutput true means this input is left out of this physical output.
                        if (physicalOutput.MinusTalkShowDirect >= 0)
                        {
                            // if the attribute is set we only block minus tsd in these cases because we want to allow the TD material through.
                            if (skypeInputsWithTDOn.Exists(p => p == physicalOutput.MinusTalkShowDirect))
                            {
                                // Once a talkback input has selected this output's
                                // talk-show-direct source, only talkback-source inputs reach the
                                // output.
                                forOutput = !input.IsTalkbackSource;
                            }
                            else
                            {
                              // Otherwise the output is a mix-minus: inputs whose talk-show-direct
                              // source equals this output's value are left out, and so are
                              // talkback sources.
                              forOutput = physicalOutput.MinusTalkShowDirect == input.TalkShowDirectSource || input.IsTalkbackSource;
                            }
                        }
                        else
                        {
                            // Without the attribute, talkback sources are left out unless they
                            // pass as one of several solos.
                            forOutput = input.IsTalkbackSource && !oneOfManySolos;
                        }

                        // Silence of the chosen output, or of the soloed reference, or of the
                        // input drops the input from this physical output.
                        var isSilent = anOutput.GetIsSilent(usesSolo, !isAnySoloChecked) || input.GetIsSilent(usesSolo, true);
                        if (!isSilent && !forOutput)
                        {
                            var vol1Slider = muteSlider;

                            // A silent secondary slider also blocks the input; with no slider
                            // there is no extra check.
                            if (vol1Slider == null || !vol1Slider.GetIsSilent(usesSolo, !isAnySoloChecked))
                            {
                                // The mask index is the output id's position in
                                // RoutingMatrixLogicalOutputs, compared case-sensitively: "master"
                                // uses RoutingMasks[0] and "aux2" uses RoutingMasks[2]; other ids,
                                // missing masks or a one-of-many solo fall back to
                                // DefaultRoutingMatrix.
                                int routingIndex = RoutingMatrixLogicalOutputs.IndexOf(anOutput.Id);
                                ulong val = DefaultRoutingMatrix;
                                if (routingIndex >= 0 && routingIndex < input.RoutingMasks.Count && !oneOfManySolos)
                                {
                                    val = input.RoutingMasks[routingIndex];
                                }
                                // Each bit routes one input channel to one output channel:
                                // bit n routes input channel n % 8 to output channel n / 8
                                for (int inputBit = 0; inputBit < 64; inputBit++)
                                {
                                    // Bit 9 routes input channel 1 to output channel 1, and bit 16
                                    // routes input channel 0 to output channel 2.
                                    int outputChannel = inputBit / 8; // 0-7
                                    int inputChannel = inputBit % 8; // 0-7
                                    // Bit 8 (input 0 to output 1) also counts as set when Pan0 is
                                    // above -100 and bit 0 is set, so panning the left input right
                                    // feeds output channel 1; the mirror case is bit 1 with bit 9
                                    // and Pan1 below 100. The && order runs the shift only when
                                    // the channel checks pass.
                                    bool isHardRoutingOverride = (input.Pan0 > -100.0f && (inputChannel == 0) && (outputChannel == 1) && ((val >> (inputBit - 8)) & 0x01) == 1);
                                    bool isHardRoutingOverrideR = (input.Pan1 < 100.0f && (inputChannel == 1) && (outputChannel == 0) && ((val >> (inputBit + 8)) & 0x01) == 1);
                                    if (((val >> inputBit) & 0x01) == 1 || isHardRoutingOverride || isHardRoutingOverrideR)
                                    {
                                        int inputChan = inputChannel;

                                        // Bits for channels beyond the configured count are
                                        // skipped, so with two channels only bits 0, 1, 8 and 9
                                        // can produce lines.
                                        if (inputChan >= _NumChannels || outputChannel >= _NumChannels)
                                        {
                                            continue;
                                        }

                                        // When soloing, ignore the output fader levels unless this is the phones output.
                                        bool isOutput1 = anOutput == null || (isAnySoloChecked && anOutput.Id != "phones");
                                        // The secondary slider's fader is also dropped while
                                        // soloing, except on phones, and counts as 0 dB when there
                                        // is no slider.
                                        bool isOutput2 = vol1Slider == null || (isAnySoloChecked && vol1Slider.Id != "phones");

                                        // Linear product of the input channel gain with the mute
                                        // button honoured, the output fader and the secondary
                                        // slider fader.
                                        var ratio = GetInputChannelLevel(input.Index, inputChan, checkMuteButton: true) * AudioUtilities.DBToRatio(isOutput1 ? 0.0f : anOutput.FaderLevelDb) * AudioUtilities.DBToRatio(isOutput2 ? 0.0f : vol1Slider.FaderLevelDb);

                                        // Pan is applied once per route: crossfeed routes use the
                                        // curve toward the far side, straight left and right
                                        // routes use it toward their own side, and other routes
                                        // are not panned.
                                        if (isHardRoutingOverride)
                                        {
                                            ratio = ratio * GetBalanceLevelModFromSliderValue(input.Pan0, false); // RHS only
                                        }
                                        else if (isHardRoutingOverrideR)
                                        {
                                            ratio = ratio * GetBalanceLevelModFromSliderValue(input.Pan1, true); // LHS only
                                        }
                                        else if (inputChannel == 0 && outputChannel == 0)
                                        {
                                            ratio = ratio * GetBalanceLevelModFromSliderValue(input.Pan0, true); // LHS only
                                        }
                                        else if (inputChannel == 1 && outputChannel == 1)
                                        {
                                            ratio = ratio * GetBalanceLevelModFromSliderValue(input.Pan1, false); // RHS only
                                        }

                                        // Apply the fade-to-black level when nothing is soloed
                                        if (!isAnySoloChecked)
                                        {
                                            // m_FtbValue 0.25 scales every route by 0.75, and 1.0
                                            // makes the ratio 0 so no line is sent; solo
                                            // monitoring is exempt.
                                            ratio = ratio * (1 - m_FtbValue);
                                        }

                                        // Only output if we have a signal
                                        if (ratio > 0.0)
                                        {
                                            // Slave inputs get the same channel, output, ratio and
                                            // speed as their master input.
                                            mappingstr.AppendFormat(soundXmlLineFormat, input.Index.ToString(), inputChan.ToString(), physicalOutput.Index.ToString(), outputChannel, Framework.UI.FixedConvert.ToString(ratio), Framework.UI.FixedConvert.ToString(input.UnmutingForFollow ? 2 * ratio : AudioCutSpeed));
                                            foreach (var slaveInputIdx in input.SlaveIndicies)
                                            {
                                                mappingstr.AppendFormat(soundXmlLineFormat, slaveInputIdx.ToString(), inputChan.ToString(), physicalOutput.Index.ToString(), outputChannel, Framework.UI.FixedConvert.ToString(ratio), Framework.UI.FixedConvert.ToString(input.UnmutingForFollow ? 2 * ratio : AudioCutSpeed));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // UnmutingForFollow affects a single mapping pass; once it is cleared the next pass
            // uses AudioCutSpeed.
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                input.UnmutingForFollow = false;
            }
            mappingstr.Append("\n</audiomixer_mappings>");

            return mappingstr;
        }

        /// <summary>
        /// Pan attenuation for one side, with val from -100 to 100: a pan toward that side gives
        /// 1.0, a pan past 99.9 the other way gives 0, and anything else, centre included, gives
        /// DBToRatio(|1 - cos| * -80).
        /// </summary>
        private double GetBalanceLevelModFromSliderValue(double val, bool left)
        {
            // Cos((val/100) * pi/2) curve used for balance mixing
            var retMod = Math.Cos((val / 100) * (Math.PI / 2));
            // Pan1 = 100 on the right side returns 1.0; Pan0 = 50 on the left side gives
            // cos(pi/4), about 0.707, so about -23.4 dB.
            if ((val > 0.0 && !left) || (val < 0.0 && left))
            {
                return 1.0;
            }

            const double threshold = 99.9;
            if (Math.Abs(val) > threshold)
            {
                return 0;
            }
            return AudioUtilities.DBToRatio(Math.Abs(1 - retMod) * -80.0);
        }

        #region Handle Shortcuts

        /// <summary>
        /// Accepts double or int values, and any other type gives 0.0; a null value adds a
        /// wrong-type notification and also returns 0.0.
        /// </summary>
        private double GetDoubleFromArgs(ShortcutEventArgs e)
        {
            double valueDouble = 0.0;
            if ((e != null) && (e.Value != null))
            {
                if (e.Value.GetType() == typeof(double))
                {
                    valueDouble = (double)e.Value;
                }
                if (e.Value.GetType() == typeof(int))
                {
                    valueDouble = (int)e.Value;
                }
            }
            else
            {
                NotificationSystem.Instance.AddMessage(e.ShortcutName + " parameter is wrong type.");
            }
            return valueDouble;
        }

        /// <summary>
        /// Null when the value is missing; a bool is returned as is, a string goes through
        /// bool.TryParse so unparsable text gives false, and any other type gives false.
        /// </summary>
        private bool? GetBoolFromArgs(ShortcutEventArgs e)
        {
            bool value = false;
            if ((e != null) && (e.Value != null))
            {
                if (e.Value is bool)
                {
                    value = (bool)e.Value;
                }
                if (e.Value is string)
                {
                    bool.TryParse(e.Value as string, out value);
                }
                return value;
            }

            return null;
        }


        /// <summary>
        /// Value is a '|'-separated list of ids matched case-sensitively. If any listed id is an
        /// output, only output solos are set from the list; otherwise, if any is an input, outputs
        /// and inputs are set from it and the combined state is republished. "mic1|aux1" takes the
        /// output path.
        /// </summary>
        private void OnAudiomixerSoloFlags(object sender, ShortcutEventArgs e)
        {
            var arr = ((string)e.Value).Split('|');
            var newSoloInput = false;
            var newSoloOutput = false;
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                if (arr.Contains(input.Id))
                {
                    newSoloInput = true;
                }
            }            
            foreach (var output in _AudioMixerConfiguration.ActivePreset.Outputs)
            {
                if (arr.Contains(output.Id))
                {
                    newSoloOutput = true;
                }
            }

            if(newSoloOutput)
            {
                // if we have a soloOutput then the inputs don't get processed 
                foreach (var output in _AudioMixerConfiguration.ActivePreset.Outputs)
                {
                   output.Solo=arr.Contains(output.Id);
                }
            }
            else if(newSoloInput)
            {
                // No output was listed on this path, so every output is unsoloed, and each
                // output's state is passed to SetStateAndSpoof; inputs are passed only when their
                // solo changes.
                for (int i = 0; i < _AudioMixerConfiguration.ActivePreset.Outputs.Count(); i++)
                {
                    var output = _AudioMixerConfiguration.ActivePreset.Outputs[i];
                    output.Solo = arr.Contains(output.Id);
                    SetStateAndSpoof(output.Id.ToLower() + "_solo", output.Solo);
                }
                for (int i = 0; i < _AudioMixerConfiguration.ActivePreset.Inputs.Count(); i++)
                {
                    var input = _AudioMixerConfiguration.ActivePreset.Inputs[i];
                    if (input.Solo != arr.Contains(input.Id))
                    {
                        input.Solo = arr.Contains(input.Id);                        
                        this.SetStateAndSpoof(input.Id.ToLower() + "_solo", input.Solo);
                    }
                }
                // Publishes the new combined solo list.
                SendSoloFlaggedState();
            }

            // Levels are resent without advanced settings; an empty or unmatched list changes
            // nothing.
            if(newSoloOutput || newSoloInput)
            {
                // Send settings to audiomixer
                SendAllLevels(false);
            }
        }

        /// <summary>
        /// Joins soloed input ids, then soloed output ids, with '|' (mic1 and phones soloed gives
        /// "mic1|phones") and stores the result as the audiomixer_solo state without a macro spoof.
        /// </summary>
        private void SendSoloFlaggedState()
        {
            // Send the soloed ids back as a string so it can be saved to the persistence file
            var ret = new StringBuilder();
            foreach (var input in _AudioMixerConfiguration.ActivePreset.Inputs)
            {
                if (input.Solo)
                {
                    ret.Append(ret.Length == 0 ? input.Id : "|" + input.Id);
                }
            }
            foreach (var output in _AudioMixerConfiguration.ActivePreset.Outputs)
            {
                if (output.Solo)
                {
                    ret.Append(ret.Length == 0 ? output.Id : "|" + output.Id);
                }
            }
            this.m_Shortcuts.SetState("audiomixer_solo", ret.ToString());
        }

        /// <summary>
        /// Subscribes to the audiomixer_solo shortcut and to changes of the main_ftb_value state;
        /// the constructor calls it.
        /// </summary>
        public void AttachHandlersToShortcuts()
        {
            Shortcuts.Shortcuts shortcuts = Shortcuts.Shortcuts.GetShortcuts();

            // Global operations
            shortcuts.AttachToShortcut("audiomixer_solo", OnAudiomixerSoloFlags);
            shortcuts.AttachToStateChange("main_ftb_value", OnFtbValueChanged);
        }

    
        /// <summary>
        /// Set the state with the specified shortcut/state value and send a spoof to facilitate sharing state with all connected clients
        /// </summary>
        /// <param name="shortcut"></param>
        /// <param name="state_value"></param>
        public bool SetStateAndSpoof(string shortcut, object state_value)
        {
            // True only when SetState succeeds and no load is running; during m_RadioSilence the
            // state is stored but not forwarded to macros.
            if (m_Shortcuts.SetState(shortcut, state_value))
            {
                if (!m_RadioSilence)
                {
                    m_Shortcuts.SendShortcutToMacro(shortcut, state_value);
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Closes both config popups before asking listeners to show the hardware config.
        /// </summary>
        public void OpenHardwareConfig()
        {
            IsConfigOpen = false;
            IsOutputConfigOpen = false;
            if (RequestHardwareConfigPopup!= null)
            { 
                RequestHardwareConfigPopup(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// False when no "audiomixer" command server is configured or when the send fails.
        /// </summary>
        private bool SendXMLCommand(string cmd)
        {
            bool result;
            using (Xml xml = new Xml(cmd))
            {
                result = false;
                if (_CommandServers.ContainsKey("audiomixer"))
                {
                    result = xml.Send(_CommandServers["audiomixer"]);
                }
            }
            return result;
        }

        /// <summary>
        /// Sends to the "hardware" command server when one is configured; the send result is not
        /// returned.
        /// </summary>
        private void SendXMLHardwareCommand(string cmd)
        {
            using (Xml xml = new Xml(cmd))
            {
                if (_CommandServers.ContainsKey("hardware"))
                {
                    xml.Send(_CommandServers["hardware"]);
                }
            }
        }

        /// <summary>
        /// Same as SendXMLCommand, but addressed to the "switcher_vu" server.
        /// </summary>
        private bool SendXMLSwitcherVuCommand(string cmd)
        {
            bool result = false;
            using (Xml xml = new Xml(cmd))
            {
                string dataString = xml.GetDataString();
                if (_CommandServers.ContainsKey("switcher_vu"))
                {
                    result = xml.Send(_CommandServers["switcher_vu"]);
                }
            }
            return result;
        }

        private void OnFtbValueChanged(object sender, FeedbackEventArgs e)
        {
            if (!(e.Value is double))
                return;

            // Skip small changes, but always send the end points
            if ((double)e.Value != 0.0 && (double)e.Value != 1.0 && Math.Abs(m_FtbValue - (double)e.Value) < 0.05)
                return;

            // Starting from 0.30, a new value of 0.33 is skipped, while 0.36, 0.0 or 1.0 are
            // stored and trigger a levels resend without advanced settings.
            m_FtbValue = (double)e.Value;
            SendAllLevels(false);
        }

        public string[] AcceptableTags
        {
            get { return new string[] { "audiomixer" }; }
        }

        public bool IsPresetXml
        {
            get { return false; }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Maps physical input ids to raw VU input indices from physical_inputs; the worker writes
        /// their levels into VuLookup.
        /// </summary>
        private Dictionary<string, int> _PhysicalInputVuIndices = new Dictionary<string, int>();
        public Dictionary<string, int> PhysicalInputVuIndices
        {
            get { return _PhysicalInputVuIndices; }
            set { _PhysicalInputVuIndices = value; }
        }

        bool _CurrentlyRecording;
        public bool CurrentlyRecording { get { return _CurrentlyRecording; } set { _CurrentlyRecording = value; } }


        private double _TransitionSeconds = 1.0;
        public double TransitionSeconds { get { return _TransitionSeconds; } set { _TransitionSeconds = value; } }

        /// <summary>
        /// Level in dB per input id, logical output id and physical output or input id, rewritten
        /// by the worker; each value is the louder of channels 0 and 1.
        /// </summary>
        private Dictionary<string, double> _VuLookup = new Dictionary<string, double>();
        public Dictionary<string, double> VuLookup { get { return _VuLookup; } protected set { _VuLookup = value; } }
        #endregion

        #region Non Dev stuff (og)
        private bool m_Loaded;

        private FocusServer m_FocusServer = new FocusServer();

        private Shortcuts.Shortcuts m_Shortcuts = Shortcuts.Shortcuts.GetShortcuts();
        private List<bool> m_VideoInputIsOnProgramArray = new List<bool>();
        private List<bool> m_AudioInputIsMutedForFollow = new List<bool>();


        /// <summary>
        /// Set through NotifyVuThreadOfChange; ProcessMessage waits on it in every pass.
        /// </summary>
        public AutoResetEvent _VuResetEvent = new AutoResetEvent(false);
        
        private Framework.UI.Video.SettingsUI m_SettingsUi = new Framework.UI.Video.SettingsUI("Switcher.settings_ui");

        private bool m_Exiting = false;

        /// <summary>
        /// True only inside LoadFromXml while a block is applied; it holds back spoofs and
        /// change-driven resends.
        /// </summary>
        private bool m_RadioSilence;

        private bool _IsOutput1AudioConfigured = true;
        public bool IsOutput1AudioConfigured { get { return _IsOutput1AudioConfigured; } set { _IsOutput1AudioConfigured = value; } }

        private bool _IsOutput2AudioConfigured = true;
        public bool IsOutput2AudioConfigured { get { return _IsOutput2AudioConfigured; } set { _IsOutput2AudioConfigured = value; } }

        #endregion

        #region Private Members

        /// <summary>
        /// Fade-to-black amount from main_ftb_value, 0 at start; routes are scaled by 1 minus this
        /// when nothing is soloed.
        /// </summary>
        private double m_FtbValue;

        private StateData<vu_meters.Builder> m_VuMeters = null;
        private StateData<vu_meters.Builder> m_VuMetersProcessed = null;

        DateTime m_LastVuUpdate = DateTime.MinValue;
        DateTime m_LastVuFc3Update = DateTime.MinValue;
        DateTime m_LastVuFc4Update = DateTime.MinValue;

        public event PropertyChangedEventHandler PropertyChanged;

        // Magic speeds
        public const double AudioCutSpeed = 1000;
        public const double AutoFadeOnSpeed = 2;

        public event EventHandler DisplayNamesChanged;

        public event EventHandler RequestHardwareConfigPopup;

        #endregion

        #region IAudioMixer Implementation

        // What we pass to the clients
        private Queue<string> vuMessages = new Queue<string>();
        private Object m_PresetLockObject = new Object();
        /// <summary>
        /// Guards vuMessages between the enqueue and dequeue steps of ProcessMessage.
        /// </summary>
        private Object m_VuMessagesLockObject = new Object();
        /// <summary>
        /// Counts come from the active preset; GetAudioList and the worker loop over them.
        /// </summary>
        public int NumInputs { get { return _AudioMixerConfiguration.ActivePreset.Inputs.Count(); } }
        public int NumIpInputs { get { return _AudioMixerConfiguration.ActivePreset.Inputs.Count(inp => inp.IsIpSource); } }
        public int NumOutputs { get { return _AudioMixerConfiguration.ActivePreset.Outputs.Count(); } }
        public List<string> InputNames { get { return _AudioMixerConfiguration.ActivePreset.Inputs.Select(inp => inp.DisplayName).ToList(); } }

        private bool m_LastVuMessageWasEmpty = false;

        private AudioMixer4Server m_AudioMixer4Server = null;
        #endregion

        #region Private variables

        /// <summary>
        /// Command server name to destination, filled from command_servers.
        /// </summary>
        private Dictionary<string, string> _CommandServers = new Dictionary<string, string>();

        AudioMixerConfiguration _AudioMixerConfiguration = new AudioMixerConfiguration("Components.UI.Audiomixer4");

        private List<PhysicalOutput> _PhysicalOutputs = new List<PhysicalOutput>();
        private DateTime _LastFollowChange = DateTime.MinValue;
        private Dictionary<int, SourceFollowInfo> _FollowInfo = new Dictionary<int, SourceFollowInfo>();
        public AudioMixerConfiguration AudioMixerConfig { get { return _AudioMixerConfiguration; } }
        public List<PhysicalOutput> PhysicalOutputs { get { return _PhysicalOutputs; } }

        private string _InputResponseServer;

        private XElement _AudioMixerXml;

        private List<ExternalInputSourceController> m_ExtInputAudioSourceControllerList;
        public List<ExternalInputSourceController> ExtInputAudioSourceControllerList
        {
            get { return m_ExtInputAudioSourceControllerList; }
            set { m_ExtInputAudioSourceControllerList = value; }
        }

        private List<ExternalOutputSourceController> m_ExtOutputAudioSourceControllerList;
        public List<ExternalOutputSourceController> ExtOutputAudioSourceControllerList
        {
            get { return m_ExtOutputAudioSourceControllerList; }
            set { m_ExtOutputAudioSourceControllerList = value; }
        }

        private ColumnListSource _ColumnListSource;
        public ColumnListSource ColumnListSource
        {
            get { return _ColumnListSource; }
            set { _ColumnListSource = value; }
        }

        /// <summary>
        /// Assigning a different TeeManager at once resends every positive input delay to it.
        /// </summary>
        private TeeManager _TeeManager;
        public TeeManager TeeManager
        {
            get { return _TeeManager; }
            set
            {
                if (_TeeManager != value)
                {
                    _TeeManager = value;
                    SendAudioLatencyForAll();
                }
            }
        }

        private bool _NeedsTsdMixMinus;
        /// <summary>
        /// Raises PropertyChanged and writes a debug line only when the value actually changes.
        /// </summary>
        public bool NeedsTsdMixMinus
        {
            get { return _NeedsTsdMixMinus; }
            set
            {
                if (value == _NeedsTsdMixMinus)
                    return;
                _NeedsTsdMixMinus = value;
                NotifyPropertyChanged("NeedsTsdMixMinus");
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("Audiomixer Needs TSD Mix Minus: {0}", value.ToString()), "STX");
            }
        }

        private List<OutputAudioConfig> outputAudioConfigs;

        private PageDictionary _PageDictionary = new PageDictionary();

        /// <summary>
        /// Memory preset dock with NumPresets slots; its save, load, default, import and change
        /// events are handled above.
        /// </summary>
        private MemPresetDockModel _MemPresetDockModel = new MemPresetDockModel("Audiomixer4", "", NumPresets, null);
        public MemPresetDockModel MemPresetDockModel { get { return _MemPresetDockModel; } }

        #endregion

        /// <summary>
        /// Linear gain per [input, channel]: the first array honours the mute button and the second
        /// ignores it; null marks an entry to recompute.
        /// </summary>
        private double?[,] _CachedInputChannelLevels;
        private double?[,] _CachedInputChannelLevelsIgnoreMute;
        private UpdateInfo m_UpdateInfo = new UpdateInfo();

        #region Config Members
        /// <summary>
        /// Config popup state; each setter raises PropertyChanged only when the value changes.
        /// </summary>
        private InputStream _ConfigDataContext;
        public InputStream ConfigDataContext
        {
            get
            {
                return _ConfigDataContext;
            }
            set
            {
                if (value == _ConfigDataContext)
                    return;
                _ConfigDataContext = value;
                NotifyPropertyChanged("ConfigDataContext");
            }
        }

        private ExternalInputSourceController _ConfigExternalInputSourceController;
        public ExternalInputSourceController ConfigExternalInputSourceController
        {
            get
            {
                return _ConfigExternalInputSourceController;
            }
            set
            {
                if (value == _ConfigExternalInputSourceController)
                    return;
                _ConfigExternalInputSourceController = value;
                NotifyPropertyChanged("ConfigExternalInputSourceController");
            }
        }

        private ExternalOutputSourceController _ConfigExternalOutputSourceController;
        public ExternalOutputSourceController ConfigExternalOutputSourceController
        {
            get
            {
                return _ConfigExternalOutputSourceController;
            }
            set
            {
                if (value == _ConfigExternalOutputSourceController)
                    return;
                _ConfigExternalOutputSourceController = value;
                NotifyPropertyChanged("ConfigExternalOutputSourceController");
            }
        }

        private OutputStream _OutputConfigDataContext;
        public OutputStream OutputConfigDataContext
        {
            get
            {
                return _OutputConfigDataContext;
            }
            set
            {
                if (value == _OutputConfigDataContext)
                    return;
                _OutputConfigDataContext = value;
                NotifyPropertyChanged("OutputConfigDataContext");
            }
        }

        private FrameworkElement _ConfigPlacementTarget;
        public FrameworkElement ConfigPlacementTarget
        {
            get
            {
                return _ConfigPlacementTarget;
            }
            set
            {
                if (value == _ConfigPlacementTarget)
                    return;
                _ConfigPlacementTarget = value;
                NotifyPropertyChanged("ConfigPlacementTarget");
            }
        }

        private bool _IsConfigOpen;
        public bool IsConfigOpen
        {
            get
            {
                return _IsConfigOpen;
            }
            set
            {
                if (value == _IsConfigOpen)
                    return;
                _IsConfigOpen = value;
                NotifyPropertyChanged("IsConfigOpen");
            }
        }


        private bool _IsOutputConfigOpen;
        public bool IsOutputConfigOpen
        {
            get
            {
                return _IsOutputConfigOpen;
            }
            set
            {
                if (value == _IsOutputConfigOpen)
                    return;
                _IsOutputConfigOpen = value;
                NotifyPropertyChanged("IsOutputConfigOpen");
            }
        }

        #endregion

        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #region Thread Functions (each handles its own timeouts/timers)
        /// <summary>
        /// One worker pass: wait for a VU event, turn raw meter ratios into dB, update streams and
        /// VuLookup, republish processed meters at most every 83 ms, queue vus XML at most every
        /// 166 ms, then send one queued message to VU clients.
        /// </summary>
        private void ProcessMessage()
        {
            // Spaces passes at least 20 ms apart, on top of the wait for the event.
            Thread.Sleep(20);
            _VuResetEvent.WaitOne();
            // Nothing is computed before the constructor sets m_Loaded or when the raw meter state
            // has no new data; a queued message can still go out below.
            if (m_Loaded && m_VuMeters.SyncNeeded())
            {
                m_VuMeters.Sync();

                double[,] inputLevels = new double[NumInputs, _NumChannels];
                int i;
                for (i = 0; i < NumInputs; i++)
                {
                    int chCount;
                    for (chCount = 0; chCount < _NumChannels; chCount++)
                    {
                        if (m_VuMeters.GetData().InputCount > i && ((IList<vu_level>)m_VuMeters.GetData().InputList)[i].LevelCount > chCount)
                        {
                            // The input level in dB is the raw meter ratio times the channel's
                            // gain with the mute button ignored; channels missing from the meter
                            // data read as the -59.8 dB floor.
                            inputLevels[i, chCount] = AudioUtilities.RatioToDB(((IList<vu_level>)m_VuMeters.GetData().InputList)[i].GetLevel(chCount) * GetInputChannelLevel(i, chCount, checkMuteButton: false));
                        }
                        else
                        {
                            inputLevels[i, chCount] = -59.8;
                        }
                    }

                    // Separately save the levels for each channel
                    _AudioMixerConfiguration.ActivePreset.Inputs[i].Vu1Level = inputLevels[i, 0];
                    // Channels 0 and 1 are read directly here, so at least two channels are
                    // required.
                    _AudioMixerConfiguration.ActivePreset.Inputs[i].Vu2Level = inputLevels[i, 1];

                    //following vu option:
                    VuLookup[_AudioMixerConfiguration.ActivePreset.Inputs[i].Id] = Math.Max(inputLevels[i, 0],inputLevels[i, 1]);
                    // Physical outputs carrying this input directly share its level in VuLookup.
                    foreach (var phyOut in _PhysicalOutputs.Where(phyOut => phyOut.LogicalSource.Equals(_AudioMixerConfiguration.ActivePreset.Inputs[i].Id, StringComparison.OrdinalIgnoreCase)))
                    {
                        VuLookup[phyOut.Id] = Math.Max(inputLevels[i, 0], inputLevels[i, 1]);
                    }

                    for (int j = 0; j < _NumChannels; j++)
                    {
                        _AudioMixerConfiguration.ActivePreset.Inputs[i].GainVus[j] = inputLevels[i, j];
                    }
                }

                double[,] outputLevels = new double[NumOutputs, _NumChannels];

                for (i = 0; i < NumOutputs; i++)
                {
                    var output = _AudioMixerConfiguration.ActivePreset.Outputs[i];
                    // An output's meter comes from the first physical output it feeds, failing
                    // that from the first one it controls as a secondary slider; with neither,
                    // every channel reads -59.8.
                    var firstPhyOut = _PhysicalOutputs.Where(phyOut => GetOutputSource(phyOut) == output);
                    var firstPhyOut2 = _PhysicalOutputs.Where(phyOut => GetSecondaryOutputSlider(phyOut) == output);
                    var sourceOutput = firstPhyOut.FirstOrDefault();
                    if (sourceOutput == null)
                    {
                        sourceOutput = firstPhyOut2.FirstOrDefault();
                    }
                    int chCount;
                    for (chCount = 0; chCount < _NumChannels; chCount++)
                    {
                        if (sourceOutput != null && m_VuMeters.GetData().OutputCount > sourceOutput.Index && ((IList<vu_level>)m_VuMeters.GetData().OutputList)[sourceOutput.Index].LevelCount > chCount)
                        {
                            outputLevels[i, chCount] = AudioUtilities.RatioToDB(((IList<vu_level>)m_VuMeters.GetData().OutputList)[sourceOutput.Index].GetLevel(chCount));
                        }
                        else
                        {
                            outputLevels[i, chCount] = -59.8;
                        }
                    }

                    // Separately save the levels for each channel
                    _AudioMixerConfiguration.ActivePreset.Outputs[i].Vu1Level = outputLevels[i, 0];
                    _AudioMixerConfiguration.ActivePreset.Outputs[i].Vu2Level = outputLevels[i, 1];

                    // Convert the headphone Vus to LED flags
                    if (ProductType.StreamDelay == Access.ProductType() && String.Equals(_AudioMixerConfiguration.ActivePreset.Outputs[i].Id, "master", StringComparison.OrdinalIgnoreCase))
                    {
                        // These LEDs are in mapped in reverse order (DC3A Motherboard)
                        int lightLevelUnderThresholdIndex = (int)Math.Max(Math.Floor((Math.Max(outputLevels[i, 0], outputLevels[i, 1]) - -60.0) / 80.0 * 6.0), 0);

                        // it's worth checking every 100ms even if there's a change
                        if ((lightLevelUnderThresholdIndex == 0) || m_LastVuFc3Update.AddMilliseconds(100) < DateTime.Now)
                        {
                            // The LED index is floor((max level + 60) / 80 * 6), at least 0, and
                            // the flags set bits 0 to that index: -20 dB gives index 3 and flags
                            // 15, -59.8 dB gives index 0 and flags 1. Index 0 is sent at once,
                            // other indices at most every 100 ms by m_LastVuFc3Update.
                            var ledFlags = 0;
                            for (var l = lightLevelUnderThresholdIndex; l >= 0; l--)
                            {
                                ledFlags += (int)Math.Pow(2, l);
                            }
                            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState("hlc_vu_light_flags", ledFlags);
                        }
                        
                        
                    }
                    
                    // Physical outputs that also have a secondary slider are skipped here; the
                    // logical output id gets the level in every case.
                    foreach (var phyOuts in firstPhyOut)
                    {
                        if (GetSecondaryOutputSlider(phyOuts) == null)
                        {
                            VuLookup[phyOuts.Id] = Math.Max(outputLevels[i, 0], outputLevels[i, 1]);
                        }
                    }

                    VuLookup[output.Id] = Math.Max(outputLevels[i, 0], outputLevels[i, 1]);
                }

                // Physical input levels come straight from the raw meters with no gain applied; a
                // single-channel meter uses channel 0 twice.
                foreach (var output in PhysicalInputVuIndices.Keys)
                {
                    var vuIndex = PhysicalInputVuIndices[output];
                    if (vuIndex >= 0 && m_VuMeters.GetData().InputCount > vuIndex && ((IList<vu_level>)m_VuMeters.GetData().InputList)[vuIndex].LevelCount >= 1)
                    {
                        var vu1 = AudioUtilities.RatioToDB(((IList<vu_level>)m_VuMeters.GetData().InputList)[vuIndex].GetLevel(0));
                        var vu2 = vu1;
                        if (((IList<vu_level>)m_VuMeters.GetData().InputList)[vuIndex].LevelCount >= 2)
                        {
                            // The second level is read from index 1 when at least 2 levels are
                            // present.
                            vu2 = AudioUtilities.RatioToDB(((IList<vu_level>)m_VuMeters.GetData().InputList)[vuIndex].GetLevel(1));
                        }
                        VuLookup[output] = Math.Max(vu1, vu2);
                    }
                }

                if (m_LastVuFc4Update.AddMilliseconds(83) < DateTime.Now) // Every Nth frame we will do "raw" vu updates
                {
                    // Rebuilds the processed meters as ratios, inputs also carrying IsSilent,
                    // adding entries the first time and overwriting them later, and retries until
                    // ChangedAndSync succeeds.
                    do 
                    { 
                        vu_meters.Builder vuMeters = m_VuMetersProcessed.GetData();

                        for (int ndx = 0; ndx < inputLevels.GetLength(0); ndx++)
                        {
                            var inputLevel = new vu_level.Builder();
                            inputLevel.IsMuted = _AudioMixerConfiguration.ActivePreset.Inputs[ndx].IsSilent;
                            for (int zndx = 0; zndx < _NumChannels; zndx++)
                            {
                                inputLevel.AddLevel((float)AudioUtilities.DBToRatio(inputLevels[ndx, zndx]));
                            }

                            if (vuMeters.InputCount <= ndx)
                            {
                                vuMeters.AddInput(inputLevel);
                            }
                            else
                            {
                                vuMeters.SetInput(ndx, inputLevel);
                            }
                        }

                        for (int ndx = 0; ndx < outputLevels.GetLength(0); ndx++)
                        {
                            var outputLevel = new vu_level.Builder();
                            for (int zndx = 0; zndx < _NumChannels; zndx++)
                            {
                                outputLevel.AddLevel((float)AudioUtilities.DBToRatio(outputLevels[ndx, zndx]));
                            }

                            if (vuMeters.OutputCount <= ndx)
                            {
                                vuMeters.AddOutput(outputLevel);
                            }
                            else
                            {
                                vuMeters.SetOutput(ndx, outputLevel);
                            }
                        }
                    } while (!m_VuMetersProcessed.ChangedAndSync());
                    m_LastVuFc4Update = DateTime.Now;
                }

                if (m_LastVuFc3Update.AddMilliseconds(166) < DateTime.Now) // potential update is every 6th frame
                {
                    // Now process the levels for vu's to send to the switcher and stream delay etc.
                    var vuXml = new XElement("vus");

                    for (int inp = 0; inp < inputLevels.GetLength(0); inp++)
                    {
                        for (int ch = 0; ch < inputLevels.GetLength(1); ch++)
                        {
                            // Only channels above -59.8 dB are listed, so a silent mixer yields an
                            // empty vus element.
                            if (inputLevels[inp, ch] > -59.8)
                            {
                                var isMuted = _AudioMixerConfiguration.ActivePreset.Inputs[inp].IsSilent;
                                vuXml.Add(new XElement("input_vu", 
                                    new XAttribute("input", inp), 
                                    new XAttribute("name", _AudioMixerConfiguration.ActivePreset.Inputs[inp].Id), 
                                    new XAttribute("display_name", _AudioMixerConfiguration.ActivePreset.Inputs[inp].DisplayName), 
                                    new XAttribute("channel", ch), 
                                    new XAttribute("is_muted", isMuted),
                                    new XAttribute("level", inputLevels[inp, ch])));
                            }
                        }   
                    }

                    for (int outp = 0; outp < outputLevels.GetLength(0); outp++)
                    {
                        for (int ch = 0; ch < outputLevels.GetLength(1); ch++)
                        {
                            if (outputLevels[outp, ch] > -59.8)
                            {
                                var isMuted = _AudioMixerConfiguration.ActivePreset.Outputs[outp].IsSilent;
                                vuXml.Add(new XElement("output_vu", 
                                    new XAttribute("output", outp), 
                                    new XAttribute("name", _AudioMixerConfiguration.ActivePreset.Outputs[outp].Id), 
                                    new XAttribute("display_name", _AudioMixerConfiguration.ActivePreset.Outputs[outp].DisplayName), 
                                    new XAttribute("channel", ch), 
                                    new XAttribute("is_muted", isMuted),
                                    new XAttribute("level", outputLevels[outp, ch])));
                            }
                        }
                    }

                    // The master output is listed a second time as master_vu with the fixed
                    // display name "Master".
                    for (int outp = 0; outp < outputLevels.GetLength(0); outp++)
                    {
                        if (_AudioMixerConfiguration.ActivePreset.Outputs[outp].Id == "master")
                        {
                            for (int ch = 0; ch < outputLevels.GetLength(1); ch++)
                            {
                                if (outputLevels[outp, ch] > -59.8)
                                {
                                    var isMuted = _AudioMixerConfiguration.ActivePreset.Outputs[outp].IsSilent;
                                    vuXml.Add(new XElement("master_vu", 
                                        new XAttribute("output", outp), 
                                        new XAttribute("display_name", "Master"), 
                                        new XAttribute("channel", ch), 
                                        new XAttribute("is_muted", isMuted),
                                        new XAttribute("level", outputLevels[outp, ch])));
                                }
                            }
                        }
                    }


                    //Send all vu info every couple of frames.
                    if (vuXml.Elements().Count() > 0 || !m_LastVuMessageWasEmpty)
                    {
                        // An empty document is queued only right after a non-empty one, so clients
                        // get one clear-down and then nothing until levels return.
                        lock (m_VuMessagesLockObject)
                            vuMessages.Enqueue(vuXml.ToString());
                        m_LastVuMessageWasEmpty = vuXml.Elements().Count() == 0;
                    }

                    m_LastVuFc3Update = DateTime.Now;
                }    
            }
            // At most one queued message is sent per pass.
            if (vuMessages.Count > 0)
            {
                string msg = null;
                lock (m_VuMessagesLockObject)
                    msg = vuMessages.Dequeue();
                if (!String.IsNullOrEmpty(msg))
                {
                    m_AudioMixer4Server.SendVusToClients(msg);
                }
            }
        }

        /// <summary>
        /// Runs ProcessMessage again and again through ExceptionLogger until m_Exiting is set.
        /// </summary>
        private void SendMessagesProc()
        {
            while (!m_Exiting)
            {
                ExceptionLogger.PerformActionAndLogExceptions(ProcessMessage);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the input or output config popup for the stream asking for it. An input also picks
        /// the first external input controller whose SwitcherIn equals the input index and the
        /// first output controller whose SaveName equals the lowercase id.
        /// </summary>
        void OnRequestAudioConfig(object sender, AudioConfigRequestEventArgs args)
        {
            if (args.AudioStream is InputStream)
            {
                ConfigDataContext = args.AudioStream as InputStream;

                // Add this to allow configuration of external inputs:
                int audio_in_idx = (args.AudioStream as InputStream).Index;
                ConfigExternalInputSourceController = (from ExternalInputSourceController controller in m_ExtInputAudioSourceControllerList.Where((ExternalInputSourceController controller) => (controller.SwitcherIn == audio_in_idx)) select controller).FirstOrDefault();
                ConfigExternalOutputSourceController = (from ExternalOutputSourceController outputController in m_ExtOutputAudioSourceControllerList.Where((ExternalOutputSourceController outputController) => (outputController.SaveName == (args.AudioStream as InputStream).Id.ToLower())) select outputController).FirstOrDefault();
                ConfigPlacementTarget = args.PlacementTarget;

                IsConfigOpen = true;
            }

            if (args.AudioStream is OutputStream)
            {
                ConfigExternalOutputSourceController = null;

                OutputConfigDataContext = args.AudioStream as OutputStream;
                if (OutputConfigDataContext != null)
                {
                    // Searched from the end, so the last controller with a matching SaveName is
                    // chosen; the null assignment above clears any earlier selection.
                    for (int j = m_ExtOutputAudioSourceControllerList.Count - 1; j >= 0; j--)
                    {
                        if (m_ExtOutputAudioSourceControllerList[j].SaveName == OutputConfigDataContext.Id.ToLower())
                        {
                            ConfigExternalOutputSourceController = m_ExtOutputAudioSourceControllerList[j];
                            break;
                        }
                    }
                }
                ConfigPlacementTarget = args.PlacementTarget;
                IsOutputConfigOpen = true;
            }
        }

        /// <summary>
        /// Thresholds depend on every input's fader, so the whole set is resent.
        /// </summary>
        void OnMacroThresholdChanged(object sender, EventArgs args)
        {
            SendXMLCommand(GetAllThresholds());
        }

        /// <summary>
        /// Maps each change from an active stream to the narrowest resend: Levels sends merges,
        /// switcher VUs, thresholds and mappings; AdvancedSettings sends EQ, compressor and noise
        /// gate; Delay sends that input's latency; any other type sends everything.
        /// </summary>
        void OnInputOrOutputChanged(object sender, AudioConfigChangedEventArgs args)
        {
            if (args.Type == AudioConfigChangedEventArgs.ChangedType.Levels && args.Stream == AudioConfigChangedEventArgs.StreamType.Input)
            {
                // The cache is cleared even during m_RadioSilence, so the SendAllLevels after a
                // load sees fresh values.
                InvalidateCacheForInput(args.Index);
            }

            if (!m_RadioSilence)
            {
                if (args.Type == AudioConfigChangedEventArgs.ChangedType.Levels)
                {
                    SendVuMergeXml();
                    SendXMLSwitcherVuCommand(GetAllVuLevelsXML());
                    SendXMLCommand(GetAllThresholds());
                    SendXMLCommand(GetAllMappingsXML().ToString());
                }
                else if (args.Type == AudioConfigChangedEventArgs.ChangedType.AdvancedSettings)
                {
                    SendAdvAudioSettings();
                }
                else if (args.Type == AudioConfigChangedEventArgs.ChangedType.Delay)
                {
                    var inp = sender as InputStream;
                    if (inp != null)
                    {
                        this.SendAudioLatency(inp.Index, inp.AudioDelay);
                    }
                }
                else
                {
                    SendAllLevels();
                }
            }
        }
        #endregion


        /// <summary>
        /// Lowercase hex with two digits per byte: { 0x0A, 0xFF } gives "0aff", and an empty array
        /// gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Inverse of ByteArrayToString, reading two hex digits per byte; the text must have an
        /// even length.
        /// </summary>
        private static byte[] StringToByteArray(String hex)
        {
            int numChars = hex.Length;
            byte[] bytes = new byte[numChars / 2];
            for (int i = 0; i < numChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
    }
}
