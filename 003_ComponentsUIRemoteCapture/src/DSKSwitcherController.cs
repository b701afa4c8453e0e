/*
 * Keeps one DSKController per background input and one per overlay input, and turns their changes
 * into switcher_update XML commands sent through the inherited _xmlServer. The constructor hooks
 * each controller's VMChangeEvent. The handlers find the sender's index by reference, and that
 * index becomes the simulated_input_number of the message. Turning an overlay on or off sends only
 * a tbar command, and other changes resend the overlay or background position. Refresh sends the
 * full state of all inputs and, when switcher output is in use, the outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Framework.UI;
using Framework.UI.Video;
using Components.UI.Ext;
using System.Windows;

namespace Components.UI.RemoteCapture
{
    public class DSKSwitcherController : SwitcherController
    {
        /// <summary>
        /// Overlay controllers in channel order; messages use the list index, not the controller's
        /// OverlaySource, as simulated_input_number.
        /// </summary>
        private List<DSKController> m_overlayControllers = new List<DSKController>();
        private List<DSKController> m_bkgdControllers = new List<DSKController>();

        /// <summary>
        /// Returns null when at is at or beyond the overlay count instead of throwing, so callers
        /// must handle a null result.
        /// </summary>
        public DSKController GetDSKController(int at) 
        {
            if (at >= m_overlayControllers.Count)
                return null;
            return m_overlayControllers[at]; 
        }
        /// <summary>
        /// Same bounded lookup, over the background list.
        /// </summary>
        public DSKController GetBG_DSKController(int at)
        {
            if (at >= m_bkgdControllers.Count)
                return null;
            return m_bkgdControllers[at];
        }
        public int NumOverlayChannels 
        { 
            get 
            { 
                return m_overlayControllers.Count; 
            } 
        }
        public int NumBGChannels 
        { 
            get 
            { 
                return m_bkgdControllers.Count; 
            } 
        }
        /// <summary>
        /// Passes through the application's settings from the inherited m_App; nothing is cached
        /// here.
        /// </summary>
        public CombInputSettings SwitcherInputSettings 
        { 
            get 
            { 
                return m_App.SwitcherInputSettings; 
            }
        }

        /// <summary>
        /// Builds the controllers in index order. Each DSKController may load its saved session
        /// state inside its own constructor, before the handler below is attached, so that load
        /// sends nothing to the switcher.
        /// </summary>
        public DSKSwitcherController(int numBGInputs, int numOverlayInputs)
        {
            for(int ii = 0; ii < numBGInputs; ii++)
            {
                DSKController bg = new DSKController(ii);
                bg.VMChangeEvent += new DependencyPropertyChangedEventHandler(OnBG_DSKControllerChanged);
                m_bkgdControllers.Add(bg);
            }

            for(int ii = 0; ii < numOverlayInputs; ii++)
            {
                // Overlay controller ii is given source numOverlayInputs + ii, so with three
                // overlays the sources are 3, 4 and 5; that number also selects the controller's
                // dsk element in the session and fills the overlay source attribute.
                DSKController dsk = new DSKController((numOverlayInputs + ii));
                dsk.VMChangeEvent += new DependencyPropertyChangedEventHandler(OnDSKControllerChanged);
                m_overlayControllers.Add(dsk);
            }
        }

        /// <summary>
        /// Finds the changed controller's index by reference. Any property change on a background
        /// controller resends its whole position, and a sender not in the list sends nothing.
        /// </summary>
        public void OnBG_DSKControllerChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DSKController posController = sender as DSKController;
            if (posController != null)
            {
                for(int ii = 0; ii < m_bkgdControllers.Count; ii++)
                {
                    if (posController == m_bkgdControllers[ii])
                    {
                        SendBGPostionerXml(ii);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A change to EnableOverlay sends only a tbar command carrying the new value; every other
        /// forwarded change, such as a positioning edit, rebuilds the overlay element without a
        /// tbar position.
        /// </summary>
        public void OnDSKControllerChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DSKController posController = sender as DSKController;
            if (posController != null)
            {
                for (int ii = 0; ii < m_overlayControllers.Count; ii++)
                {
                    if (posController == m_overlayControllers[ii])
                    {
                        DependencyProperty eventProp = e.Property;
                        if (eventProp == DSKController.EnableOverlayProperty)
                        {
                            SendToggleOverlayXml(ii, (bool)e.NewValue);
                        }
                        else
                        {
                            SendOverlayXml(ii);
                        }
                        break;
                    }
                }
            }
        }

        private void SendToggleOverlayXml(int forChannel, bool toggle)
        {
            // The speed attribute is 1 / 0.15, about 6.67: positive when the overlay is turned on
            // and negated to about -6.67 when it is turned off.
            double tbarSpeed = 0.15;
            double tbarPosition = (1.0 / tbarSpeed);
            if (!toggle)
                tbarPosition = -tbarPosition;
            XElement xml = new XElement("switcher_update",
                    new XElement("inputs",
                        new XElement("simulated_input", new XAttribute("simulated_input_number", forChannel),
                            new XElement("overlay", new XAttribute("z_order_position", 0), 
                                new XElement("tbar", new XAttribute("speed", tbarPosition))))));

            _xmlServer.Send("switcher:command", true, xml);
        }

        /// <summary>
        /// The overlay controller appends its overlay element to the simulated_input passed in;
        /// isRefresh false leaves the tbar element empty, so a position edit does not move the
        /// tbar.
        /// </summary>
        private void SendOverlayXml(int forChannel)
        { 
            XElement inputs = new XElement("inputs");
            XElement overlayXml = m_overlayControllers[forChannel].GetOverlayXml(new XElement("simulated_input",
                                    new XAttribute("simulated_input_number", forChannel)), false);
            if (overlayXml != null)
            {
                inputs.Add(overlayXml);
                XElement updateActive = new XElement("switcher_update", inputs);
                _xmlServer.Send("switcher:command", true, updateActive);
            }
        }

        /// <summary>
        /// Background positions travel inside source_a, whose source attribute equals the channel
        /// index.
        /// </summary>
        private void SendBGPostionerXml(int forChannel)
        {
            XElement inputs = new XElement("inputs");
            XElement positioner = new XElement("simulated_input", new XAttribute("simulated_input_number", forChannel),
                                            new XElement("source_a", new XAttribute("source", forChannel), 
                                                m_bkgdControllers[forChannel].GetBGPositionerXml()));
            if( positioner != null)                                             
            {
                inputs.Add(positioner);
                XElement updateActive = new XElement("switcher_update", inputs);
                _xmlServer.Send("switcher:command", true, updateActive);
            }
        }

        /// <summary>
        /// Sends every input's full state in one message; isRefresh true makes each overlay carry a
        /// tbar position that matches its EnableOverlay flag.
        /// </summary>
        public override void Refresh()
        {
            XElement updateActive = new XElement("switcher_update",
                new XAttribute("preview_source", 1),
                new XAttribute("main_source", 0));
            updateActive.Add(GetSimulatedInputsXml(true));

            if (UsingSwitcherOutput)
            {
                updateActive.Add(GetOutputsXml());
            }

            _xmlServer.Send("switcher:command", true, updateActive);
        }

        protected virtual XElement GetSimulatedInputsXml(bool isRefresh)
        {
            XElement inputs = new XElement("inputs");

            // The loop runs over the larger of the background and overlay counts, so each
            // background channel is paired with the overlay of the same index where one exists.
            int numChannels = Math.Max(NumBGChannels, NumOverlayChannels);
            for (int ii = 0; ii < numChannels; ii++)
            {
                XElement overlayXml = new XElement("simulated_input",
                                        new XAttribute("simulated_input_number", ii));
                if (ii < NumBGChannels)
                    overlayXml.Add(new XElement("source_a", new XAttribute("source", ii), m_bkgdControllers[ii].GetBGPositionerXml()));
                // GetOverlayXml appends to the element it is given and returns that same element,
                // so this reassignment keeps the source_a already added for the background.
                if (ii < NumOverlayChannels)
                    overlayXml = m_overlayControllers[ii].GetOverlayXml(overlayXml, isRefresh);
                inputs.Add(overlayXml);
            }

            return inputs;
        }

        /// <summary>
        /// Builds one output per background channel, with sources v0, v1 and so on; resolution,
        /// aspect ratio, type and interlacing are the same fixed strings for every output.
        /// </summary>
        protected virtual XElement GetOutputsXml()
        {
            XElement outputsElement = new XElement("outputs");

            for (int ii = 0; ii < NumBGChannels; ii++)
            {
                XElement outputTemp = new XElement("output",
                                new XAttribute("output_number", ii),
                                new XAttribute("source", String.Format("v{0}", ii)),
                                new XAttribute("xres", "1920"),
                                new XAttribute("yres", "1080"),
                                new XAttribute("aspect_ratio", "16:9"),
                                new XAttribute("type", "premultiplied"),
                                new XAttribute("interlaced", "false"));

                outputsElement.Add(outputTemp);
            }
            return outputsElement;
        }
    }
}
