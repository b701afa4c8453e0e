/*
 * Turns the main model's and each output model's analog-connection and failsafe settings into XML
 * commands sent to "hd_output:command". The constructor registers a communications server under
 * the given name and subscribes to PropertyChanged on the main model and on every output that
 * exists at that moment. A single property change sends one command for the affected output. A
 * "refresh" message in ProcessXml resends the analog setup for every output, then for the aux
 * output, then the failsafe state. The aux output is addressed as number NumOutputs, one past the
 * last per-output index.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;
using FrameWork.Communication3.CLR;

namespace Modules2.Replay.WPF
{
    class HWOutputConfig : CommunicationsServerInterface
    {
        MainModel m_model;
        /// <summary>
        /// Set in init and read in setup_analog_connection to get the session's resolution and
        /// frame rate.
        /// </summary>
        App       m_app;
        /// <summary>
        /// Created once in init; a non-null value stops a second server from being registered.
        /// </summary>
        Server    m_svr;

        public HWOutputConfig(MainModel theModel, string myName)
        {
            m_model = theModel;
            init(myName);

            var mainModelChanged   = new PropertyChangedEventHandler(MainModelPropertyChanged);
            var outputModelChanged = new PropertyChangedEventHandler(OutputModelPropertyChanged);

            theModel.PropertyChanged += mainModelChanged;
            for(int ix = 0; ix < theModel.NumOutputs; ++ix)
            {
                var output = theModel.Output(ix);
                output.PropertyChanged += outputModelChanged;
            }
        }
        
		public void MainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e == null || m_model == null)
            {
				return;
            }

			// The aux output takes the number after the per-output ones: with NumOutputs = 2,
			// outputs are 0 and 1 and aux is 2.
			if("AuxAnalogConnection" == e.PropertyName)
			{
				string analogConnection = null;
				// Any connection type other than component or YC leaves the string null, so no
				// command is sent.
				if(OutputModel.ConnectionType.eComponent == m_model.AuxAnalogConnection)
				{
					analogConnection = "component";
				}
				else if(OutputModel.ConnectionType.eYC == m_model.AuxAnalogConnection)
				{
					analogConnection = "yc";
				}
				if(!string.IsNullOrEmpty(analogConnection))
				{
					setup_analog_connection(m_model.NumOutputs, analogConnection);
				}
			}
            else if ("HWOut_FailsafeEnabled" == e.PropertyName)
            {
                send_failsafe_xml();
            }
		}

		public void OutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e == null || m_model == null)
            {
				return;
            }

			if(e.PropertyName == "AnalogType")
			{
				// The sender's index is found by scanning the outputs, because that index is the
				// output number the command needs.
				for(int ix = 0; ix < m_model.NumOutputs; ++ix)
				{
					var output = m_model.Output(ix);
					// This is a reference comparison: it matches only the very output object that
					// raised the event.
					if(output == sender)
					{
						string analogConnection = null;
						if(OutputModel.ConnectionType.eComponent == output.AnalogType)
						{
							analogConnection = "component";
						}
						else if(OutputModel.ConnectionType.eYC == output.AnalogType)
						{
							analogConnection = "yc";
						}
						// An unsupported connection type ends the search without sending, since
						// the sender has already been found.
						if(string.IsNullOrEmpty(analogConnection))
						{
							break;
						}
						setup_analog_connection(ix, analogConnection);
						break;
					}
				}
			}
		}


		private void init(string myName)
		{
            if (m_svr == null)
            {
                m_app = System.Windows.Application.Current as App;
                m_svr = new Server(myName, this);
            }
		}

		private void setup_analog_connection( int outputNum, string connection )
		{
			// Analog config only applies when the box has analog outputs, so HDMI-only and
			// SDI-only hardware returns before anything is sent.
			//If this is an HDMI only box or an SDI only box, don't send analog config
			if (FrameWork.Versions.CLR.Access.Setting("/hardware/hdmi_only").Equals("true", StringComparison.OrdinalIgnoreCase) ||
				FrameWork.Versions.CLR.Access.Setting("/hardware/sdi_only").Equals("true", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			var session  = m_app.Settings;
			// The rate is rounded to a whole number, so 59.94 becomes 60 and 29.97 becomes 30.
			int rate     = (int)Math.Round(session.FrameRate);
			// The signal type is chosen from the vertical resolution: 480 and 576 always give
			// interlaced names and 720 gives progressive. Any other resolution becomes 1080i or
			// 1080p depending on the Interlaced flag.
			string type  = "1080p";
			if(session.YRes == 480)       type = "480i";
			else if(session.YRes == 576)  type = "576i";
			else if(session.YRes == 720)  type = "720p";
			else if(session.Interlaced)   type = "1080i";

			var xml = new Xml(
					new XElement("outputs_video", 
						new XElement("video",
							new XAttribute("number", outputNum),
							new XAttribute("autodetect", "true"),
							new XAttribute("signal_type", type),
							new XAttribute("sample_rate", rate),
							new XAttribute("connection_type", connection)))
					.ToString());
			xml.Send("hd_output:command");
		}

        private void send_failsafe_xml()
        {
            // The mode is 1 when failsafe is enabled and 0 when it is disabled.
            string fscommand = "<failsafe mode=\"1\" />";
            if (!m_model.HWOut_FailsafeEnabled)
            {
                fscommand = "<failsafe mode=\"0\" />";
            }

            // The message is disposed as soon as it has been sent.
            using (var failsafe = new Xml(fscommand))
            {
                failsafe.Send("hd_output:command");
            }
        }

        // CommunicationsServerInterface handling
        public override void ProcessXml(Xml p_msg)
        {
			if(m_model == null)
            {
				return;
            }
            // Only a root element named "refresh" triggers a resend; any other message is ignored.
            // XElement.Parse throws if the data is not well-formed XML.
            if(XElement.Parse(p_msg.GetDataString()).Name == "refresh")
            {
				for(int ix = 0; ix < m_model.NumOutputs; ++ix)
				{
					var output = m_model.Output(ix);
					string analogConnection = null;
					if(OutputModel.ConnectionType.eComponent == output.AnalogType)
					{
						analogConnection = "component";
					}
					else if(OutputModel.ConnectionType.eYC == output.AnalogType)
					{
						analogConnection = "yc";
					}
					if(!string.IsNullOrEmpty(analogConnection))
					{
						setup_analog_connection(ix, analogConnection);
					}
				}

				string auxAnalogConnection = null;
				if(OutputModel.ConnectionType.eComponent == m_model.AuxAnalogConnection)
				{
					auxAnalogConnection = "component";
				}
				else if(OutputModel.ConnectionType.eYC == m_model.AuxAnalogConnection)
				{
					auxAnalogConnection = "yc";
				}
				if(!string.IsNullOrEmpty(auxAnalogConnection))
				{
					setup_analog_connection(m_model.NumOutputs, auxAnalogConnection);
				}

                send_failsafe_xml();
            }
        }
    }
}
