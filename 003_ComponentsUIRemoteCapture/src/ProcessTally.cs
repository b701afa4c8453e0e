/*
 * Keeps tally state, whether each network output is on program or preview, reflected in the
 * switcher's display windows and, when the app supports hardware tally out, on external hardware.
 * The constructor subscribes to every output's program and preview change events, and each of
 * these leads to UpdateTallyStates. For hardware, a dictionary maps switcher input numbers to
 * matching external VideoInputs and is rebuilt whenever the external input settings change. Each
 * update then sends an XML table of colour codes, one per input, and sets program and preview
 * flags on the mapped VideoInputs.
 */
using FrameWork.Communication3.CLR;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.External;
using Framework.UI.Video.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Threading.Tasks;
using Components.UI.Ext;
using System.Collections;

namespace Components.UI.RemoteCapture
{
    public class ProcessTally
    {
        private RemoteCaptureApp m_RemoteCaptureApp;
        /// <summary>
        /// Mapping of switcher input to HW input 
        /// </summary>
        protected Dictionary<int, VideoInput> m_NTK_HWInputDictionary;

        /// <summary>
        /// Constructor for ProcessTally
        /// </summary>
        /// <param name="theApp">Reference to the main RC app</param>
        public ProcessTally(RemoteCaptureApp theApp)
        {
            // With a null app the constructor stops here, so no events are hooked and the
            // dictionary stays null.
            m_RemoteCaptureApp = theApp;

            if (m_RemoteCaptureApp == null)
                return;

            for (int i = 0; i < m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs.Count; i++)
            {
                m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs[i].Tally.IsOnPreviewChanged += OnPreviewTallyChanged;
                m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs[i].Tally.IsOnProgramChanged += OnProgramTallyChanged;
            }

            // The mapping and its rebuild subscription exist only when hardware tally out is
            // supported and external settings are present. UpdateTallyStates uses the dictionary
            // under the same SupportsHWTallyOut check.
            if (m_RemoteCaptureApp.SupportsHWTallyOut && m_RemoteCaptureApp.ExtInputSettings != null)
            {
                SetUpHWExtInputsForTally();
                m_RemoteCaptureApp.ExtInputSettings.DataChanged += OnExtInputSettingsDataChanged;
            }
        }

        /// <summary>
        /// Program tally has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProgramTallyChanged(object sender, EventArgs e)
        {
            UpdateTallyStates();
        }

        /// <summary>
        /// Preview tally has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewTallyChanged(object sender, EventArgs e)
        {
            UpdateTallyStates();
        }

        private void OnExtInputSettingsDataChanged(object sender, EventArgs e)
        {
            try
            {
                // The rebuild is queued on the application dispatcher instead of running on the
                // raising thread, and it is skipped once the dispatcher has begun shutting down. A
                // TaskCanceledException from the queueing is ignored.
                if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.HasShutdownStarted)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                    { 
                        SetUpHWExtInputsForTally();  //Need to redo this since the model has changed
                    }));
                }
            }
            catch (TaskCanceledException)
            {
            }
        }

        private void SetUpHWExtInputsForTally()
        {
            // The dictionary is emptied on each rebuild; within one rebuild an input already
            // mapped keeps its first match.
            if (m_NTK_HWInputDictionary == null)
                m_NTK_HWInputDictionary = new Dictionary<int, VideoInput>();
            else
                m_NTK_HWInputDictionary.Clear();

            // Only controllers at indexes below both NumInputs and the controller list's length
            // are mapped, and null entries are skipped.
            int minNumVal = Math.Min(m_RemoteCaptureApp.NumInputs, m_RemoteCaptureApp.ExtInputVideoSourceControllerList.Count);
            for (int i = 0; i < minNumVal; i++)
            {
                ExternalInputSourceController inputController = m_RemoteCaptureApp.ExtInputVideoSourceControllerList[i];
                if (inputController != null)
                {
                    // Candidate inputs are those with a fixed manufacturer string. A controller
                    // with SwitcherIn 0 looks for an input named "Input 1", compared
                    // case-insensitively.
                    List<VideoInput> ntkInputs = m_RemoteCaptureApp.ExtInputSettings.VideoInputs.Where(x => x != null && x.Manufacturer == "ZennoNia").ToList();
                    string inputExtName = string.Format("Input {0}", inputController.SwitcherIn + 1);
                    for (int j = 0; j < ntkInputs.Count; j++)
                    {
                        if (string.Equals(inputExtName, ntkInputs[j].Name, StringComparison.OrdinalIgnoreCase) && !m_NTK_HWInputDictionary.ContainsKey(inputController.SwitcherIn))
                        {
                            // The key is the controller's SwitcherIn, not its list index, so
                            // ProcessExtInputTallyFC4 looks entries up by switcher input number.
                            m_NTK_HWInputDictionary.Add(inputController.SwitcherIn, ntkInputs[j]);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create the default XML for unnder the tally node
        /// </summary>
        /// <param name="numInputs"></param>
        /// <returns></returns>
        public XElement GetTallyDefaults(int numInputs)
        {
            XElement tallyElem;
            int row, color;

            // For numInputs 2 this yields a tally element with row0 and row1 children, each with
            // color="0". With 0 inputs, the element has no rows.
            tallyElem = new XElement("tally");
            for (int i = 0; i < numInputs; i++)
            {
                row = i;

                color = 0; //Do a default tally of black for all.
                tallyElem.Add(new XElement(String.Format("row{0}", row), new XAttribute("color", color)));
            }
            return tallyElem;
        }

        /// <summary>
        /// Update the tally state in the UI and, where supported, on the hardware
        /// </summary>
        public void UpdateTallyStates()
        {
            try
            {
                // Any exception thrown while updating is discarded by the empty catch below.
                NetUtilities.InvokeIfNecessary(new Action(() =>
                {
                    //Set tally in the UI here before processing and sending to hardware
                    for (int i = 0; i < m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs.Count; i++)
                    {
                        Tally tally = m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs[i].Tally;
                        int localInputIndex = -1;
                        // A window is used only if its Tag text parses to the output's index. The
                        // switcher windows whose VideoRowNum equals that index then copy the
                        // output's program and preview flags.
                        foreach (PreviewWindow inputPreviewWindow in m_RemoteCaptureApp.InputPreviewWindows)
                        {
                            if (!int.TryParse(inputPreviewWindow.Tag.ToString(), out localInputIndex)) //Get index from tag
                                continue;
                            if (localInputIndex != i) //Compare match to the tag the output id
                                continue;
                            foreach (Framework.UI.Video.Switcher.DisplaySettings.VideoSource v in m_RemoteCaptureApp.SwitcherDisplaySettings.Windows)
                            {
                                if (v.VideoRowNum != i)
                                    continue;

                                Framework.UI.Video.Switcher.DisplaySettings.WindowSettings w = v.WindowSettings;
                                w.Program = tally.IsOnProgram ? true : false;
                                w.Preview = tally.IsOnPreview ? true : false;
                            }
                        }
                    }
                    // The hardware steps run after the display flags are set, and only when
                    // hardware tally out is supported.
                    if (m_RemoteCaptureApp.SupportsHWTallyOut)
                    {
                        ProcessTallyColors();
                        ProcessExtInputTallyFC4();
                    }
                }));
            }
            catch
            {
            }
        }

        private void ProcessExtInputTallyFC4()
        {
            int dictCount = m_NTK_HWInputDictionary.Count;
            // The loop runs up to the smaller of the dictionary size and the output count and
            // looks up each index as a key. Only mapped switcher inputs below that bound are
            // updated.
            if (m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs.Count < dictCount)
                dictCount = m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs.Count;

            for (int i = 0; i < dictCount; i++)
            {
                Tally tally = m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs[i].Tally; //Grab from output

                if (m_NTK_HWInputDictionary.ContainsKey(i))
                {
                    VideoInput v = m_NTK_HWInputDictionary[i];
                    if (v != null)
                    {
                        // The four branches copy the tally's program and preview flags onto the
                        // hardware input as they are.
                        if (tally.IsOnProgram && tally.IsOnPreview)
                        {
                            v.TallyProgram = true;
                            v.TallyPreview = true;
                        }
                        else if (tally.IsOnPreview)
                        {
                            v.TallyProgram = false;
                            v.TallyPreview = true;
                        }
                        else if (tally.IsOnProgram)
                        {
                            v.TallyProgram = true;
                            v.TallyPreview = false;
                        }
                        else
                        {
                            v.TallyProgram = false;
                            v.TallyPreview = false;
                        }
                    }
                }
            }
        }

        private void ProcessTallyColors()
        {
            int numInputs = m_RemoteCaptureApp.NumInputs;

            XElement tally_colorXml;
            if ((tally_colorXml = GetTallyDefaults(numInputs)) == null)
                return;

            // Rows past the output count keep the default of 0, and outputs past NumInputs are not
            // encoded.
            int minVal = Math.Min(numInputs, m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs.Count);
            for (int i = 0; i < minVal; ++i)
            {
                Tally tally = m_RemoteCaptureApp.NetworkOutputConfiguration.Outputs[i].Tally; //Grab from output

                int tally_color = 0;
                // The codes are 3 for program and preview together, 2 for preview only, 1 for
                // program only and 0 for neither. An output on program alone writes color="1" into
                // its row.
                if (tally.IsOnProgram && tally.IsOnPreview)
                    tally_color = 3;
                else if (tally.IsOnPreview)
                    tally_color = 2;
                else if (tally.IsOnProgram)
                    tally_color = 1;

                // Each row element carries exactly one color attribute, in document order, so the
                // attribute at position i belongs to row i.
                IEnumerable<XAttribute> attributes = tally_colorXml.Elements().Attributes("color");
                attributes.ElementAt(i).SetValue(tally_color);
            }

            SendTally(tally_colorXml);
        }

        private void SendTally(XElement tally_colorXml)
        {
            // The whole table is sent at once to the "hd_input:command" target, and the Xml
            // wrapper is disposed after sending.
            using (FrameWork.Communication3.CLR.Xml xml = new FrameWork.Communication3.CLR.Xml(tally_colorXml.ToString()))
            {
                xml.Send("hd_input:command");
            }
        }
    }
}
