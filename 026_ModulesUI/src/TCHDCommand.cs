/*
 * Receives XML messages through a communications server endpoint and applies them to the running
 * UI. The server is built with this object as its handler and reaches ProcessXml per message. An
 * exit message closes the owner's window unless it has already cleaned up, then shuts down the
 * dispatcher and the application. A config message is walked section by section: values go into
 * static configuration classes and the owner's network output and record view models, UI work is
 * queued on the application dispatcher, and named files are looked up in directory lists. Only
 * after that are HasFinishedProcessing set and OnConfigProcessed and the directories-set
 * notification raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Components.UI.AudioMixer;
using Components.UI.Config;
using Components.UI.Macros.Input;
using Components.UI.Macros;
using Components.UI.Record;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services;
using Components.UI.Shortcuts;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls;
using FrameWork.Communication3.CLR;
using FrameWork.Win32Utilities;
using Framework.UI.Video.DataLink;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video;
using Framework.UI;
using System.Xml.Linq;
using Extensions = System.Extensions;
using Output = Framework.UI.Video.Network.Output.Output;
using Components.UI.Switcher;

namespace Modules.UI
{
    public class TCHDCommand : CommunicationsServerInterface
    {
        /// <summary>
        /// Created once and returned by DataLinkState, so every caller shares this one instance.
        /// </summary>
        readonly DataLinkStateData _DataLinkState = new DataLinkStateData();

        public event EventHandler OnConfigProcessed;
        public event EventHandler OnAudiomixerCreated;

        Server m_server = null;
        TCHDLive m_par = null;                            // required if exit message is to include an explicit shutdown.
        /// <summary>
        /// Set once a config message has been handled through to the end; never cleared.
        /// </summary>
        bool m_hasFinishedProcessing = false;

        public bool HasFinishedProcessing
        {
            get { return m_hasFinishedProcessing; }
        }

        public DataLinkStateData DataLinkState
        {
            get
            {
                return _DataLinkState;
            }
        }

        public TCHDCommand(string CommPointName, TCHDLive par)
        {
            // This object is passed as the server's handler, which is how messages arrive at
            // ProcessXml.
            m_server = new FrameWork.Communication3.CLR.Server(CommPointName, this);
            m_par = par;
        }

        public override void ProcessXml(FrameWork.Communication3.CLR.Xml p_msg)
        {
            String separate_vga_hwnd = null;
            bool got_config = false;
            String uiCmdData = null;
            String commandOutput = null;

            String ShortcutsConfigFilename = null;
            String KeyboardCfgFilename = null;
            String ExtensionsXmlFilename = null;
            String FileBrowserXmlFilename = null;
            String ProductSurfaceFilename = null;

            DirectoryProperties.ShortcutType ShortcutsDirectory = DirectoryProperties.ShortcutType.None;
            DirectoryProperties.ShortcutType KeyboardDirectory = DirectoryProperties.ShortcutType.None;
            DirectoryProperties.ShortcutType ExtensionsDirectory = DirectoryProperties.ShortcutType.None;
            DirectoryProperties.ShortcutType FileBrowserDirectory = DirectoryProperties.ShortcutType.None;
            DirectoryProperties.ShortcutType ProductDirectory = DirectoryProperties.ShortcutType.None;

            // The whole message is parsed first; malformed XML throws here before any branch runs.
            // The root name picks the branch and any other name is ignored.
            XElement e = XElement.Parse(p_msg.GetDataString());

            if (e.Name == "exit")
            {
                // The window is closed synchronously on the UI thread, without a prompt, only
                // while the owner has not cleaned up.
                if (m_par != null && !m_par.HasCleanedUp)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                        if (m_par != null) m_par.CloseWindowWithoutPrompt();    // TCXD-5829 always close
                        }));
                }
                // Subscribed before the shutdown is queued so the event cannot be missed; it flags
                // the exit and then ends the application.
                Application.Current.Dispatcher.ShutdownFinished += (sender, args) =>
                {
                    NetUtilities.ApplicationExited = true;
                    Application.Current.Shutdown();
                };
                // Send is the highest dispatcher priority, so the shutdown runs ahead of
                // lower-priority work already queued.
                Application.Current.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Send);
            }
            else if (e.Name == "config")
            {
                // The config branch dereferences m_par without checks, so a config message needs a
                // non-null owner.
                got_config = true;
                if (Extensions.HasAttribute(e, "separate_vga_hwnd")) separate_vga_hwnd = (string)e.Attribute("separate_vga_hwnd");
                foreach (XElement ee in e.Elements("input_config"))
                {
                    // Each input_config is paired with the first audiomixer_config element, or
                    // with null when there is none.
                    InputConfiguration.SetupInputConfig(ee, e.Element("audiomixer_config"));
                    KeyboardConfiguration.SetInputConfiguration(ee);
                }
                foreach (XElement ee in e.Elements("audiomixer_config"))
                {
                    XElement amix_config = ee;
                    // Built on the UI thread; with several audiomixer_config elements each mixer
                    // replaces the previous one and raises the event with itself as sender. Being
                    // queued, the mixer may not exist yet when OnConfigProcessed fires.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        m_par.AudioMixer = new AudioMixer4(amix_config, m_par.ExtInputAudioSourceControllerList, m_par.ExtOutputAudioSourceControllerList);
                        if (OnAudiomixerCreated != null) OnAudiomixerCreated(m_par.AudioMixer, new EventArgs());
                    }));
                }
                foreach (XElement ee in e.Elements("switcher_column_config"))
                {
                    InputConfiguration.SetupInputSwitcherBtnOrder(ee);
                }
                foreach (XElement ee in e.Elements("mappable_hardware_config"))
                {
                    HwInputList.Instance.InitializeWithConfig(ee);
                }
                foreach (XElement ee in e.Elements("network_output_config"))
                {
                    string outout_setting = FrameWork.Versions.CLR.Access.Setting("/output_hw/is_enabled");
                    bool result = true;
                    // Only a value that parses as false turns result off; a missing or unparsable
                    // setting counts as true. Example: "False" parses as false, so no output gets
                    // HasBnc or HasHdmi.
                    if (!bool.TryParse(outout_setting, out result)) result = true;

                    using (RootViewModel.ChangeBlock cb = new RootViewModel.ChangeBlock(m_par.NetworkOutputConfiguration))
                    {
                        // The whole pass restarts from index 0 whenever ChangedAndSync reports
                        // false.
                        do
                        {
                            int i = 0;
                            // Each netout maps by position to Outputs[i]; the list is grown with
                            // default items until index i exists, e.g. three netout elements and
                            // one existing output add two defaults, while surplus existing outputs
                            // stay unchanged.
                            foreach (XElement eee in ee.Elements("netout"))
                            {
                                while (m_par.NetworkOutputConfiguration.Outputs.Count < i + 1) m_par.NetworkOutputConfiguration.AddDefaultItemToList("Outputs");
                                Output ncc = m_par.NetworkOutputConfiguration.Outputs[i];
                                // Without a label attribute the Id is the literal text "(i)", not
                                // the index.
                                ncc.Id = ((string)eee.Attribute("label") ?? "(i)");

                                // Output type
                                string hasBnc = (string)eee.Attribute("has_bnc");
                                string hasHdmi = (string)eee.Attribute("has_hdmi");
                                // BNC takes precedence over HDMI, and neither flag is set back to
                                // false here.
                                if (string.Equals(hasBnc, "true", StringComparison.OrdinalIgnoreCase) & result) { ncc.HasBnc = true; }
                                else if (string.Equals(hasHdmi, "true", StringComparison.OrdinalIgnoreCase) & result) { ncc.HasHdmi = true; }

                                // Type is compared case-insensitively; a missing type matches none
                                // of the names, leaving the output enabled and in no category
                                // list.
                                if ("hardware_input".Equals((string)eee.Attribute("type"), StringComparison.OrdinalIgnoreCase))
                                {
                                    m_par.NetoutHwInputs.Add(ncc);
                                    ncc.IsEnabled = false;
                                }
                                else
                                {
                                    ncc.IsEnabled = true;
                                }
                                if ("output_clone".Equals((string)eee.Attribute("type"), StringComparison.OrdinalIgnoreCase)) m_par.NetoutOutputClones.Add(ncc);
                                if ("ddr".Equals((string)eee.Attribute("type"), StringComparison.OrdinalIgnoreCase)) m_par.NetoutDdrInputs.Add(ncc);
                                if ("buffer".Equals((string)eee.Attribute("type"), StringComparison.OrdinalIgnoreCase)) m_par.NetoutBfrInputs.Add(ncc);
                                i++;
                            }
                        } while (!m_par.NetworkOutputConfiguration.Owner.ChangedAndSync(cb));  // if config resync is needed, redo
                    }

                    using (RootViewModel.ChangeBlock cb = new RootViewModel.ChangeBlock(m_par.RecordConfiguration))
                    {
                        do
                        {
                            int i = 0;
                            // Same positional walk as the outputs pass, so Recorders[i] and
                            // Outputs[i] come from the same netout element.
                            foreach (XElement eee in ee.Elements("netout"))
                            {
                                while (m_par.RecordConfiguration.Recorders.Count < i + 1) m_par.RecordConfiguration.AddDefaultItemToList("Recorders");
                                Recorder rcc = m_par.RecordConfiguration.Recorders[i];
                                if ("hardware_input".Equals((string)eee.Attribute("type"), StringComparison.OrdinalIgnoreCase))
                                    m_par.RecorderHwInputs.Add(rcc);
                                if ("output_clone".Equals((string)eee.Attribute("type"), StringComparison.OrdinalIgnoreCase)) m_par.RecorderOutputClones.Add(rcc);
                                i++;
                            }
                        } while (!m_par.RecordConfiguration.Owner.ChangedAndSync(cb));  // if config resync is needed, redo
                    }

                    // Queued after both passes have filled the lists, and run on the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        SwitcherProperties.NumberOfHardwareInputs = m_par.RecorderHwInputs.Count;
                        // Only the first Constants.NumberOfNetworkOutputs output clones are handed
                        // to the record service; later entries are left out.
                        ServiceResolver.AddServiceNotifier<IRecordService>(service =>
                        {
                            // TCXD-5443 - Don't add any buffers or DDRs we may have accidentally picked up.
                            service.NetworkOutputRecorders = m_par.RecorderOutputClones.Take(Constants.NumberOfNetworkOutputs).ToArray();
                            service.NetworkInputRecorders = m_par.RecorderHwInputs.ToArray();
                            service.OutputRecordViewModel = m_par.RecordConfiguration;
                        });
                        // Registers the network output items, not the recorders, for clones and
                        // hardware inputs.
                        GrabConfigurationData.RegisterNetworkOutputs(m_par.NetoutOutputClones.ToArray(), m_par.NetoutHwInputs.ToArray());
                    }));
                }
                foreach (XElement ee in e.Elements("output_format"))
                {
                    foreach (XElement eee in ee.Elements())
                    {
                        // Only children named settings are read; other children of output_format
                        // are ignored.
                        if (eee.Name == "settings")
                        {
                            int xres = 0;
                            int yres = 0;
                            int framerate_n = 0;
                            int framerate_d = 0;
                            bool is_interlaced = false;
                            int aspect_n = 0;
                            int aspect_d = 0;
                            bool broadcast_pal = false;
                            bool vectorscope_sat = true;
                            bool waveform_pedestal = true;

                            // Convert.ToInt32 throws FormatException on non-numeric text, which
                            // ends ProcessXml before HasFinishedProcessing is set.
                            if (Extensions.HasAttribute(eee, "xres")) xres = Convert.ToInt32((string)eee.Attribute("xres"));
                            if (Extensions.HasAttribute(eee, "yres")) yres = Convert.ToInt32((string)eee.Attribute("yres"));
                            if (Extensions.HasAttribute(eee, "frame_rate_numerator")) framerate_n = Convert.ToInt32((string)eee.Attribute("frame_rate_numerator"));
                            if (Extensions.HasAttribute(eee, "frame_rate_denominator")) framerate_d = Convert.ToInt32((string)eee.Attribute("frame_rate_denominator"));
                            if (Extensions.HasAttribute(eee, "aspect_ratio_numerator")) aspect_n = Convert.ToInt32((string)eee.Attribute("aspect_ratio_numerator"));
                            if (Extensions.HasAttribute(eee, "aspect_ratio_denominator")) aspect_d = Convert.ToInt32((string)eee.Attribute("aspect_ratio_denominator"));
                            if (Extensions.HasAttribute(eee, "encoding_system"))
                            {
                                // Lowercased, so "PAL" and "pal" both match; any other system name
                                // keeps the defaults, which equal the NTSC values.
                                string encoding_system = ((string)eee.Attribute("encoding_system")).ToLower();
                                if (encoding_system == "ntsc")
                                {
                                    broadcast_pal = false;
                                    vectorscope_sat = true;
                                    waveform_pedestal = true;
                                }
                                if (encoding_system == "ntscj" || encoding_system == "ntsc-j" || encoding_system == "ntsc_j")
                                {
                                    broadcast_pal = false;
                                    vectorscope_sat = true;
                                    waveform_pedestal = false;
                                }
                                if (encoding_system == "pal")
                                {
                                    broadcast_pal = true;
                                    vectorscope_sat = false;
                                    waveform_pedestal = false;
                                }
                            }
                            // Read after the encoding system, so explicit attributes override its
                            // presets; e.g. pal with waveform_pedestal="true" ends with the
                            // pedestal on.
                            if (Extensions.HasAttribute(eee, "vectorscope_75_sat")) vectorscope_sat = Convert.ToBoolean((string)eee.Attribute("vectorscope_75_sat"));
                            if (Extensions.HasAttribute(eee, "waveform_pedestal")) waveform_pedestal = Convert.ToBoolean((string)eee.Attribute("waveform_pedestal"));
                            if (Extensions.HasAttribute(eee, "aspect_ratio"))
                            {
                                string aspect = (string)eee.Attribute("aspect_ratio");
                                // A value such as "16:9" overrides the numerator and denominator
                                // attributes; text without a colon is ignored.
                                if (aspect.Contains(":"))
                                {
                                    aspect_n = Convert.ToInt32(aspect.Split(':')[0]);
                                    aspect_d = Convert.ToInt32(aspect.Split(':')[1]);
                                }
                            }
                            if (Extensions.HasAttribute(eee, "interlaced")) is_interlaced = Convert.ToBoolean((string)eee.Attribute("interlaced"));
                            // Without positive resolution and denominator the whole block is
                            // skipped; the denominator check also keeps the framerate division
                            // below from dividing by zero.
                            if (xres > 0 && yres > 0 && framerate_d > 0)
                            {
                                // A missing or zero aspect part makes both parts come from the
                                // pixel dimensions through MathUtilities.Simplify.
                                if (aspect_d == 0 || aspect_n == 0)
                                {
                                    var simplified_results = MathUtilities.Simplify(new Tuple<int, int>(xres, yres));
                                    aspect_n = simplified_results.Item1;
                                    aspect_d = simplified_results.Item2;
                                }

                                SwitcherProperties.SetProperties(framerate_n, framerate_d, xres, yres, is_interlaced, aspect_n, aspect_d, 0, broadcast_pal, waveform_pedestal, vectorscope_sat);
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                                {
                                    // e.g. 30000/1001 gives about 29.97.
                                    Framework.UI.Video.MasterTimecode.CurrentMasterTimecode.Framerate = (double)framerate_n / (double)framerate_d;
                                }));

                                // Diagnostics only; any failure logs just the exception type and
                                // config processing carries on.
                                try
                                {
                                    if (FrameWork.Versions.Base.CLR.Registration.GetRegistrationObject().IsAvTestMode())
                                    {
                                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("AV Test Mode.", "TCXDINFO");
                                    }
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Product: " + FrameWork.Versions.CLR.Access.ProductName(), "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("XRes: " + xres, "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("YRes: " + yres, "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Framerate: " + SwitcherProperties.Framerate, "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Interlaced: " + is_interlaced, "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("BroadcastFormat: " + (broadcast_pal ? "PAL" : "NTSC"), "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Aspect: " + aspect_n + "x" + aspect_d, "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Serial: " + FrameWork.Versions.Base.CLR.Registration.GetRegistrationObject().SerialNumber(), "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("HardwareId: " + FrameWork.Versions.Base.CLR.Registration.GetRegistrationObject().HardwareId(), "TCXDINFO");
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Hardware Version Info: " + ZennoNiaProductInfo.VersionInfo, "TCXDINFO");
                                }
                                catch (Exception exception)
                                {
                                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(exception.GetType().ToString() + " Exception when printing TCXDINFO.", "TCXDINFO");
                                }
                            }
                        }
                    }
                }
                foreach (XElement ee in e.Elements("audio_format"))
                {
                    foreach (XElement eee in ee.Elements())
                    {
                        if (eee.Name == "settings")
                        {
                            // Defaults when the attributes are absent: 48000 for the first
                            // argument, 4 for the second; sample_rate overrides the first and
                            // no_channels the second.
                            int channelCount = 48000;
                            int sampleRate = 4;
                            if (Extensions.HasAttribute(eee, "sample_rate")) channelCount = Convert.ToInt32((string)eee.Attribute("sample_rate"));
                            if (Extensions.HasAttribute(eee, "no_channels")) sampleRate = Convert.ToInt32((string)eee.Attribute("no_channels"));

                            AudioProperties.SetProperties(channelCount, sampleRate);
                        }
                    }
                }
                foreach (XElement ee in e.Elements("surface_config"))
                {
                    // An exact, case-sensitive match on "true", unlike the case-insensitive checks
                    // elsewhere.
                    SurfaceConfiguration.AreAllSurfacesSupported = FrameWork.Versions.CLR.Access.Setting("/features/advanced_audio_configuration").Equals("true");

                    XElement surfaceConfig = ee;
                    if (surfaceConfig != null)
                    {
                        XElement supportedSurfaces = surfaceConfig.Element("supported_surfaces");
                        if (supportedSurfaces != null)
                        {
                            List<string> surfaces = new List<string>();
                            // Surfaces without a non-empty name are skipped; an empty list is
                            // still passed on, but nothing is set when supported_surfaces is
                            // absent.
                            foreach (XElement surface in supportedSurfaces.Elements("surface"))
                            {
                                if (!String.IsNullOrEmpty((string)surface.Attribute("name")))
                                {
                                    surfaces.Add((string)surface.Attribute("name"));
                                }
                            }

                            SurfaceConfiguration.SetSupportedSurfaces(surfaces);
                        }
                    }
                }

                foreach (XElement ee in e.Elements("keyboard_config"))
                {
                    // Repeated sections overwrite earlier ones, so the last filename and dir win;
                    // dir stays None when not given.
                    if (Extensions.HasAttribute(ee, "filename")) KeyboardCfgFilename = (string)ee.Attribute("filename");
                    if (Extensions.HasAttribute(ee, "dir")) KeyboardDirectory = DirectoryProperties.GetShortcutType((string)ee.Attribute("dir"));
                }

                foreach (XElement ee in e.Elements("extensions"))
                {
                    if (Extensions.HasAttribute(ee, "filename")) ExtensionsXmlFilename = (string)ee.Attribute("filename");
                    if (Extensions.HasAttribute(ee, "dir")) ExtensionsDirectory = DirectoryProperties.GetShortcutType((string)ee.Attribute("dir"));
                }
                foreach (XElement ee in e.Elements("filebrowser"))
                {
                    if (Extensions.HasAttribute(ee, "filename")) FileBrowserXmlFilename = (string)ee.Attribute("filename");
                    if (Extensions.HasAttribute(ee, "dir")) FileBrowserDirectory = DirectoryProperties.GetShortcutType((string)ee.Attribute("dir"));
                }

                foreach (XElement ee in e.Elements("product_surface_config"))
                {
                    if (Extensions.HasAttribute(ee, "filename")) ProductSurfaceFilename = (string)ee.Attribute("filename");
                    if (Extensions.HasAttribute(ee, "dir")) ProductDirectory = DirectoryProperties.GetShortcutType((string)ee.Attribute("dir"));
                }

                foreach (XElement ee in e.Elements("shortcuts_config"))
                {
                    if (Extensions.HasAttribute(ee, "filename")) ShortcutsConfigFilename = (string)ee.Attribute("filename");
                    if (Extensions.HasAttribute(ee, "dir")) ShortcutsDirectory = DirectoryProperties.GetShortcutType((string)ee.Attribute("dir"));

                    foreach (XElement eee in ee.Elements())
                    {
                        if (eee.Name == "ui_input")
                        {
                            bool is_response = false;
                            string name = null;

                            // Matched case-sensitively; only a response ui_input sets uiCmdData
                            // and only a command ui_output sets commandOutput, the last match
                            // winning.
                            if (Extensions.HasAttribute(eee, "type") && "response".Equals((string)eee.Attribute("type"))) is_response = true;
                            if (Extensions.HasAttribute(eee, "name")) name = (string)eee.Attribute("name");

                            if (is_response) uiCmdData = name;
                        }
                        if (eee.Name == "ui_output")
                        {
                            bool is_command = false;
                            string name = null;

                            if (Extensions.HasAttribute(eee, "type") && "command".Equals((string)eee.Attribute("type"))) is_command = true;
                            if (Extensions.HasAttribute(eee, "name")) name = (string)eee.Attribute("name");

                            if (is_command) commandOutput = name;
                        }
                    }
                }

                // Receives null when the message has no tee_mappings element.
                TeeManager.SetMappings(e.Element("tee_mappings"));

                if (!string.IsNullOrEmpty(separate_vga_hwnd))
                {
                    // Stored as the raw string only when non-empty; otherwise any earlier value
                    // stays.
                    Application.Current.Properties["SeparateVGAHwnd"] = separate_vga_hwnd;
                }

                if (got_config)
                {
                    bool foundShortcutsConfig = false;
                    // All three values are required; lacking any one goes straight to the
                    // not-found report.
                    if (!String.IsNullOrEmpty(ShortcutsConfigFilename) && !String.IsNullOrEmpty(uiCmdData) && !String.IsNullOrEmpty(commandOutput))
                    {
                        IEnumerable<String> directories = DirectoryProperties.GetDirectories(ShortcutsDirectory);

                        // Paths are plain concatenation, so each directory string must end with a
                        // separator; directories are tried in order and the first existing file is
                        // used.
                        IEnumerable<String> list = directories.Select(dir => dir + ShortcutsConfigFilename);
                        foreach (String dir in list)
                        {
                            if (File.Exists(dir))
                            {
                                foundShortcutsConfig = true;
                                // InitShortcuts comes first; the Invoke after it blocks until the
                                // DelegateManager is replaced on the UI thread, so the product
                                // surface step below sees the new one.
                                Shortcuts.GetShortcuts().InitShortcuts(uiCmdData, commandOutput, (dir));
                                // TCXD-5865 -- we need to create a new DelegateManager after the Shortcuts are updated.
                                Application.Current.Dispatcher.Invoke(() => m_par.DelegateManager = XDDelegateManager.InitXDDelegateManager());
                                // need to load the shortcuts xml file again, this time to update the page
                                var xmlRoot = XElement.Load(dir);
                                // The file's contents go to the page as XML text under the
                                // shortcuts_config key.
                                m_par.UpdatePage("shortcuts_config", xmlRoot.ToString());
                                break;
                            }
                        }
                    }
                    if (!foundShortcutsConfig)
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Shortcuts config not found", "WPF");
                        // The modal box blocks this thread until dismissed; processing then
                        // continues with the remaining files.
                        MessageBox.Show("Shortcuts config not found");
                    }
                    // The keyboard file name is stored as given; its dir is not resolved here.
                    if (!String.IsNullOrEmpty(KeyboardCfgFilename)) KeyboardConfiguration.KeyboardCfgFilename = KeyboardCfgFilename;
                    if (!String.IsNullOrEmpty(ExtensionsXmlFilename))
                    {
                        IEnumerable<String> directories = DirectoryProperties.GetDirectories(ExtensionsDirectory);
                        // Same first-match search; if no directory holds the file, nothing is
                        // parsed and nothing is reported.
                        foreach (String dir in directories)
                        {
                            string ext_filename = dir + (ExtensionsXmlFilename);
                            if (File.Exists(ext_filename))
                            {
                                ExtensionHandler.GetExtensionHandler().ParseExtensionsXML(ext_filename);
                                break;
                            }
                        }
                    }
                    if (!String.IsNullOrEmpty(FileBrowserXmlFilename))
                    {
                        IEnumerable<String> directories = DirectoryProperties.GetDirectories(FileBrowserDirectory);
                        foreach (String dir in directories)
                        {
                            string filebrowser_filename = dir + (FileBrowserXmlFilename);
                            if (File.Exists(filebrowser_filename))
                            {
                                FileBrowserHandler.GetFileBrowserHandler().ParseExtensionsXML(filebrowser_filename);
                                break;
                            }
                        }
                    }

                    if (!String.IsNullOrEmpty(ProductSurfaceFilename))
                    {

                        IEnumerable<string> directories = DirectoryProperties.GetDirectories(ProductDirectory);
                        foreach (String dir in directories)
                        {
                            string productSurfaceFile = dir + (ProductSurfaceFilename);
                            if (File.Exists(productSurfaceFile))
                            {
                                // Uses the current DelegateManager, which is the replaced one only
                                // when a shortcuts file was found; a null delegate skips the
                                // lookup.
                                ProductSurfaceDelegate productSurfaceDelegate = m_par.DelegateManager.ProductSurfaceDelegate;
                                {
                                    if (productSurfaceDelegate != null) productSurfaceDelegate.InitLookupDictionary(productSurfaceFile);
                                }
                                break;
                            }
                        }
                    }
                }

                // Set after every synchronous step; callbacks queued on the dispatcher above may
                // still be pending.
                m_hasFinishedProcessing = true;
                if (OnConfigProcessed != null) OnConfigProcessed(this, new EventArgs());
                // Raised after OnConfigProcessed, with this object as argument.
                DirectoryProperties.InvokeDirectoriesSet(this);
            }
        }// public override void ProcessXml(Xml p_msg)
    }
}
