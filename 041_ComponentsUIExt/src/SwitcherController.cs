/*
 * Describes the switcher setup the UI uses and sends it to "switcher:command". Refresh builds a
 * switcher_update with program on input 0 and preview on input 1. It adds four output definitions
 * only when the using_switcher_output setting is "true", then sends the update. Refresh runs once
 * in the constructor and again on the UI thread whenever a "refresh" message arrives on
 * "UI|switcher:response".
 */
using System;
using System.Xml.Linq;
using Components.UI.VideoControls;
using FrameWork.Versions.CLR;
using System.Windows;
using System.Windows.Threading;

namespace Components.UI.Ext
{
    public class SwitcherController : IXmlMessageReceiver, IDisposable
    {
        #region Construction and Cleanup

        private bool _Disposed = false;

        protected IExtApp m_App;
        protected XmlCommunicationServer _xmlServer;

        public SwitcherController()
        {
            m_App = Application.Current as IExtApp;
            // Registers this instance, so ReceiveXml gets messages sent to "UI|switcher:response".
            _xmlServer = new XmlCommunicationServer(this, "UI|switcher:response", false);
            // Refresh is virtual, so an override in a derived class runs here, before that class's
            // own constructor body.
            Refresh();
        }

        #endregion

        public int PreviewNum
        {
            get { return 1; }
        }

        public int ProgramNum
        {
            get { return 0; }
        }

        public bool UsingSwitcherOutput
        {
            get
            {
                // The setting is read on every call, so a changed value takes effect at the next
                // Refresh.
                string UsingOutput = FrameWork.Versions.CLR.Access.Setting("/features/using_switcher_output");
                // string.Compare is case-sensitive here: only exactly "true" enables outputs;
                // "True", any other value or a null setting gives false.
                if (string.Compare(UsingOutput, "true") == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public virtual void Refresh()
        {
            // Output 0 carries only its source. Outputs 1 to 3 each declare a 1920x1080, 16:9,
            // premultiplied, progressive format, with a source equal to the output number.
            XElement outputsXml = new XElement("outputs",
                new XElement("output",
                    new XAttribute("output_number", 0),
                    new XAttribute("source", "0")
                    ),
                new XElement("output",
                    new XAttribute("output_number", 1),
                    new XAttribute("source", "1"),
                    new XAttribute("xres", "1920"),
                    new XAttribute("yres", "1080"),
                    new XAttribute("aspect_ratio", "16:9"),
                    new XAttribute("type", "premultiplied"),
                    new XAttribute("interlaced", "false")
                    ),
                new XElement("output",
                    new XAttribute("output_number", 2),
                    new XAttribute("source", "2"),
                    new XAttribute("xres", "1920"),
                    new XAttribute("yres", "1080"),
                    new XAttribute("aspect_ratio", "16:9"),
                    new XAttribute("type", "premultiplied"),
                    new XAttribute("interlaced", "false")
                    ),
                new XElement("output",
                    new XAttribute("output_number", 3),
                    new XAttribute("source", "3"),
                    new XAttribute("xres", "1920"),
                    new XAttribute("yres", "1080"),
                    new XAttribute("aspect_ratio", "16:9"),
                    new XAttribute("type", "premultiplied"),
                    new XAttribute("interlaced", "false")
                    )
                );

            //Program = 0, Preview = 1
            XElement xml = new XElement("switcher_update",
                new XAttribute("preview_source", "v1"),
                new XAttribute("main_source", "v0"),

                new XElement("inputs",
                    new XElement("simulated_input",
                        new XAttribute("simulated_input_number", 0),
                        new XElement("source_a",
                            new XAttribute("source", ProgramNum))),
                    new XElement("simulated_input",
                        new XAttribute("simulated_input_number", 1),
                        new XElement("source_a",
                            new XAttribute("source", PreviewNum)))
                        ));
            // The outputs element is appended after the inputs only when the feature setting is
            // on.
            if (UsingSwitcherOutput)
            {  xml.Add(outputsXml); }

            _xmlServer.Send("switcher:command", true, xml);
        }

        public void ReceiveXml(XElement xml)
        {
            if (xml.Name == "refresh")
            {
                // Invoke runs Refresh on the UI thread and blocks the receiving thread until the
                // update is sent; other message names are ignored.
                Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Normal, new Action( () => Refresh() ) );
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call disposes the server; later calls do nothing.
            if (!_Disposed)
            {
                if (disposing)
                {
                    if (_xmlServer != null)
                    {
                        _xmlServer.Dispose();
                        _xmlServer = null;
                    }
                }

                _Disposed = true;
            }
        }

        #endregion
    }
}
