/*
 * Keeps an external timecode module and the audio input routing in step with the main model's
 * timecode source and offset. Changes to the model's properties drive ConfigureTimecodeModule and
 * RouteAudio, which send XML commands through the communication layer. The Server created in Init
 * delivers ds_inputs responses to ProcessXml, which records the system mic and line input IDs;
 * only after that can system routing run. The last route XML and the last tee category are
 * remembered, so picking the same route again skips resending unless the call is forced.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Threading;

using System.ComponentModel;
using Components.UI.Ext;

using FrameWork.Communication3.CLR;


namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Class for Application specific commands
    ///
    /// </summary>
    public class TimecodeController : CommunicationsServerInterface
    {
        private MainModel       m_main_model;
        private InputTeeConfig  m_tee_config;

        private MainWindow      m_main_window;

        /// <summary>
        /// False until ProcessXml has handled a ds_inputs response; while it is false
        /// RouteSystemAudio sends nothing, so a system source chosen earlier gets routed by the
        /// forced RouteAudio that ProcessXml queues.
        /// </summary>
        bool                    m_b_have_ds_input_ids = false;

        Application             m_app;
        Server                  m_svr;
        /// <summary>
        /// Fallback IDs used before any response arrives, and restored at the start of each
        /// ds_inputs response so an input missing from a newer list does not keep its old ID.
        /// </summary>
        static private  readonly string DEFAULT_DS_MIC_ID   = "-2";
        static private  readonly string DEFAULT_DS_LINE_ID  = "-1";

        private string m_comms_name_ds      = "UI|local|ds_input:response";
        private string m_ds_mic_ID          = DEFAULT_DS_MIC_ID;
        private string m_ds_line_ID         = DEFAULT_DS_LINE_ID;
        private string m_ds_mic_sink_name   = "split|system|mic|audio:frame";
        private string m_ds_line_sink_name  = "split|system|line|audio:frame";
        /// <summary>
        /// Both start empty, so the first system mapping and the first tee category always differ
        /// from them and are always sent.
        /// </summary>
        private string m_last_system_route_xml  = "";
        private string m_last_tee_src_category  = "";


        public TimecodeController(MainModel main_model, InputTeeConfig tee_config)
        {
            m_main_model    = main_model;
            m_tee_config    = tee_config;
            m_app           = Application.Current;

            Init();

            main_model.PropertyChanged += new PropertyChangedEventHandler(MainModel_PropertyChanged);
        }

        public void SetTimecodeSource(MainWindow main_window, string source)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
            // matches no TC_Src member rather than yielding a null.
            TC_Src? src = Enum.Parse(typeof(TC_Src), source) as TC_Src?;

            if (true == src.HasValue)
            {
                TC_Src parsed_source = (TC_Src)src;
                SetTimecodeSrc(main_window, parsed_source);
            }
        }

        public void SetTimecodeSrc(MainWindow main_window, TC_Src src)
        {
            if ((null == m_main_model) || (null == main_window))
            {
                return;
            }

            // Kept for the ZennoNia route, which needs the window's controller.
            m_main_window = main_window;

            // Assigned after m_main_window so that RouteZennoNiaAudio, reached from
            // MainModel_PropertyChanged when the model reports this change, can find the window.
            m_main_model.TimeCodeSource = src;
        }

        private void MainModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool update = false;

            // Offset and source changes both reconfigure the module; every other property is
            // ignored.
            if ("TimeCodeOffset" == e.PropertyName)
            {
                update = true;
            }
            else if ("TimeCodeSource" == e.PropertyName)
            {
                update = true;

                // always try to (re)route here - some things depend on it if you switch between same-category sources
                RouteAudio(m_main_model.TimeCodeSource, true);
            }


            if (true == update)
            {
                // The module is enabled for every source except Off, and the offset is passed
                // along unchanged.
                ConfigureTimecodeModule (((TC_Src.Off != m_main_model.TimeCodeSource) ? true : false),
                                            m_main_model.TimeCodeOffset);
            }
        }

        private void ConfigureTimecodeModule(bool using_LTC, TimeSpan offset)
        {
            // bool.ToString gives "True", so it is lowered to "true"; the offset goes out in 100
            // ns ticks, e.g. 1.5 s becomes offset_100ns="15000000".
            string xmlmsg = string.Format("<timecode enabled=\"{0}\" offset_100ns=\"{1}\" />", using_LTC.ToString().ToLower(), offset.Ticks);
            SendXmlMessage(xmlmsg, "timecode:command");
        }

        private void RouteAudio(TC_Src src, bool force_refresh)
        {
            // Any other source, such as Off, leaves both the hardware routing and the tee as they
            // are.
            if ((src == TC_Src.System_Mic) || (src == TC_Src.System_Line))
            {
                RouteSystemAudio(src, force_refresh);
            }
            else if ((src == TC_Src.ZennoNia_Mic) || (src == TC_Src.ZennoNia_Line))
            {
                RouteZennoNiaAudio(src);
            }
        }
        private void RouteSystemAudio(TC_Src src, bool force_refresh)
        {
            if (!m_b_have_ds_input_ids)
            {
                return;
            }

            string xmlmsgf  = "<ds_inputs><mapping id=\"{0}\"><destination name=\"{1}\"/></mapping></ds_inputs>";
            string xmlmsg   = "";

            // A response entry with no id attribute leaves the ID null, which falls through to the
            // return below without sending anything.
            if ((TC_Src.System_Mic == src) && !string.IsNullOrEmpty(m_ds_mic_ID))
            {
                xmlmsg = string.Format(xmlmsgf, m_ds_mic_ID, m_ds_mic_sink_name);
            }
            else if ((TC_Src.System_Line == src) && !string.IsNullOrEmpty(m_ds_line_ID))
            {
                xmlmsg = string.Format(xmlmsgf, m_ds_line_ID, m_ds_line_sink_name);
            }
            else
            {
                return;
            }

            // Unforced calls resend only when the mapping text changed; e.g. a mic ID of "3" sends
            // mapping id="3" with destination split|system|mic|audio:frame, followed by the volume
            // ratio.
            if ((force_refresh == true) || (xmlmsg != m_last_system_route_xml))
            {
                SendXmlMessage(xmlmsg,      "ds_input:command");
                SendXmlMessage("<master_hw_volume_ratio value=\"1.0\" />", "ds_input:command");

                m_last_system_route_xml = xmlmsg;
            }

            // The tee is still updated when the mapping send was skipped, because RouteTeeAudio
            // does its own change check.
            RouteTeeAudio(src);
        }

        private void RouteZennoNiaAudio(TC_Src src)
        {
            if ((null == m_main_window) || (null == m_main_window.theController))
            {
                return;
            }

            // TimeCodeInputNum picks the external input controller, and the same number is passed
            // on as the input to switch to the Mic or Line port.
            ExternalInputSourceController eisc = m_main_window.theController.ExtInputAudioSourceControllerList[m_main_model.TimeCodeInputNum];

            if (null != eisc)
            {
                string port = "Mic";

                if (TC_Src.ZennoNia_Line == src)
                {
                    port = "Line";
                }

                eisc.ForceSetHardwareInputToLine(m_main_model.TimeCodeInputNum, port);
            }

            RouteTeeAudio(src);
        }

        private void RouteTeeAudio(TC_Src src)
        {
            // Anything that is not a system input, which includes the ZennoNia sources, uses the
            // "ndi" category.
            string tee_src      = "ndi";

            if (TC_Src.System_Mic == src)
            {
                tee_src = "system_mic";
            }
            else if (TC_Src.System_Line == src)
            {
                tee_src = "system_line";
            }

            // Mic and Line on ZennoNia share one category, so switching between them leaves the tee
            // alone.
            if (m_last_tee_src_category == tee_src)
            {
                return;
            }

            m_tee_config.ChangeLTCSource(tee_src);

            m_last_tee_src_category = tee_src;
        }

        private void Init()
        {
            // The guard keeps a single Server, registered under m_comms_name_ds, with this object
            // receiving its messages through ProcessXml.
            if (m_svr == null)
                m_svr = new Server(m_comms_name_ds, this);
        }

        private void SendXmlMessage(string msg, string dest)
        {
            var xml_msg = new Xml(msg);
            xml_msg.Send(dest);
        }

        public override void ProcessXml(Xml p_msg)
        {
            // XElement.Parse throws on malformed data; roots other than ds_inputs are ignored.
            XElement root = XElement.Parse(p_msg.GetDataString());

            if (root.Name == "ds_inputs")
            {
                m_ds_mic_ID     = DEFAULT_DS_MIC_ID;
                m_ds_line_ID    = DEFAULT_DS_LINE_ID;

                foreach(var el in root.Elements())
                {
                    if (el.Name == "ds_input")
                    {
                        string name = (string)el.Attribute("name");

                        if (null != name)
                        {
                            // Names are matched by prefix; if several entries match, the last one
                            // wins.
                            if (name.StartsWith("Line"))
                            {
                                m_ds_line_ID = (string)el.Attribute("id");
                            }
                            else if (name.StartsWith("Mic"))
                            {
                                m_ds_mic_ID  = (string)el.Attribute("id");
                            }
                        }
                    }
                }

                // can only have this set after we're done with this "response" - declare as true to enable sends
                m_app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(()=>
                {
                    // Queued on the application dispatcher, so the flag and the forced reroute run
                    // after this handler returns, on the dispatcher's thread.
                    m_b_have_ds_input_ids   = true;
                    RouteAudio(m_main_model.TimeCodeSource, true);
                }));
            }
        }
    }
}
