/*
 * Keeps two tally XML messages in step with the live state of the replay outputs. The constructor
 * subscribes to property changes on every output model and on the DSK model found on each output.
 * A change of live mode or live camera rebuilds both messages, while a change of DSK source
 * rebuilds only the column message. The colour message is rebuilt from GetTallyDefaults on every
 * change, but the column message edits the element that GetFC3TallyDefaults creates, so that
 * method must run first or column updates are skipped. Each message is serialized and sent as XML
 * through the communications framework.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

using MViews.Communications;

namespace Modules2.Replay.WPF
{
    public class ProcessTally
    {
        /// <summary>
        /// Destination of the column message; the colour message is sent to a different name,
        /// written inline in SendTally.
        /// </summary>
        private const string m_dest_name = "tally|0:command";
        /// <summary>
        /// Number of extra columns added after the input columns for DSK sources, and also the size
        /// of m_dsk_models.
        /// </summary>
        private const int m_num_dsk_sources = 2;
        private MainModel m_main_model;
        private XElement xeFC3Tally;
        /// <summary>
        /// Indexed by output number. A slot stays null when that output has no DSK, and
        /// ProcessFC3Tally then marks no DSK column for it.
        /// </summary>
        private DSKModel[] m_dsk_models = new DSKModel[m_num_dsk_sources];

        public ProcessTally(MainModel main_model)
        {
            m_main_model = main_model;

            PropertyChangedEventHandler ev = new PropertyChangedEventHandler(OnOutputModelPropertyChanged);
            PropertyChangedEventHandler dsk_ev = new PropertyChangedEventHandler(OnDSKModelPropertyChanged);

            for (int i = 0; i < main_model.NumOutputs; i++)
            {
                // One handler instance serves every output; it ignores the sender and reads the
                // whole model again.
                main_model.Output(i).PropertyChanged += ev;

                //Grab DSKModels
                DSKModel dsk = m_main_model.GetOverlays().GetDSKOnOutput(i);
                if (dsk != null)
                {
                    m_dsk_models[i] = dsk;
                    m_dsk_models[i].PropertyChanged += dsk_ev;
                }
                
            }
        }

        public void OnOutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || m_main_model == null)
                return;

            int active_output = m_main_model.ActiveOutput;
            OutputModel.Mode mode = m_main_model.Output(active_output).ActiveMode;

            // Changes to any other property send nothing.
            if (e.PropertyName == "ActiveMode" || e.PropertyName == "LiveCamera")
            {
                ProcessTallyColors();
                ProcessFC3Tally();
            }
        }

        public void OnDSKModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null)
                return;

            if (m_dsk_models == null)
                return;

            if (e.PropertyName == "Source")
            {
                ProcessFC3Tally();
            }
        }

        public void GetFC3TallyDefaults()
        {
            // One column per input plus the trailing DSK columns, so 8 inputs give 10 columns,
            // numbered 0 to 9.
            int numInputs = m_main_model.NumInputs + m_num_dsk_sources;

            xeFC3Tally = new XElement("tally");
            if (xeFC3Tally == null)
                return;

            for (int i = 0; i < numInputs; i++)
            {
                xeFC3Tally.Add(new XElement(
                        "column",
                        new XAttribute("index", i),
                        new XAttribute("on_pgm", false),
                        new XAttribute("on_prev", false),
                        new XAttribute("visible", false)));
            }

            return;
        }

        public XElement GetTallyDefaults(int numInputs)
        {
            XElement xeTally = new XElement("tally");

            for (int i = 0; i < numInputs; i++)
            {
                // The index in the name is not used for lookup; ProcessTallyColors finds rows by
                // their position.
                xeTally.Add(new XElement("row" + i, new XAttribute("color", 0)));
            }

            return xeTally;
        }

        private void ProcessFC3Tally()
        {
            //Check if the xml exists
            if (xeFC3Tally == null)
                return;

            int numColumns = xeFC3Tally.Elements("column").Count();

            for (int j = 0; j < numColumns; j++)
            {
                for (int i = 0; i < m_main_model.NumOutputs; i++)
                {
                    // Output 0 sets the preview flag and every other output sets the program flag.
                    string output;
                    if (i == 0)
                        output = "on_prev";
                    else
                        output = "on_pgm";

                    int columnToColor;

                    // With 10 columns, a FrameBuffer DSK source marks column 9, any other source
                    // marks column 8, and a missing DSK gives -1, which matches no column.
                    if (m_dsk_models[i] == null)
                        columnToColor = -1;
                    else if (m_dsk_models[i].Source.Type == DSKSource.TypeEnum.FrameBuffer)
                        columnToColor = numColumns - 1;
                    else
                        columnToColor = numColumns - 2;

                    if (m_main_model.Output(i).LiveCamera == j && m_main_model.Output(i).ActiveMode == OutputModel.Mode.eLive)
                        xeFC3Tally.Elements().Attributes(output).ElementAt(j).SetValue("true");
                    else
                        xeFC3Tally.Elements().Attributes(output).ElementAt(j).SetValue("false");

                    // Replaces the camera result for the DSK column: the flag is true only when
                    // the source is FrameBuffer or NetInputs.
                    if (j == columnToColor)
                    {
                        if (m_dsk_models[i].Source.Type == DSKSource.TypeEnum.FrameBuffer || m_dsk_models[i].Source.Type == DSKSource.TypeEnum.NetInputs)
                            xeFC3Tally.Elements().Attributes(output).ElementAt(j).SetValue("true");
                        else
                            xeFC3Tally.Elements().Attributes(output).ElementAt(j).SetValue("false");
                    }
                }
            }

            // Visibility is set only after both flags are final for every column.
            foreach (XElement columns in xeFC3Tally.Elements())
            {
                if (columns.Attribute("on_pgm").Value == "true" ||
                    columns.Attribute("on_prev").Value == "true")
                    columns.Attribute("visible").SetValue("true");
                else
                    columns.Attribute("visible").SetValue("false");
            }

            SendFC3Tally();
        }

        private void ProcessTallyColors()
        {
            int numInputs = m_main_model.NumInputs;
            int numOutputs = m_main_model.NumOutputs;

            //Create the xml structure, we need the number of inputs
            XElement xeTally = GetTallyDefaults(numInputs);

            if (xeTally == null)
                return;

            for (int i = 0; i < numInputs; i++)
            {
                int color = 0;

                for (int j = 0; j < numOutputs; j++)
                {
                    if (m_main_model.Output(j).LiveCamera == i && m_main_model.Output(j).ActiveMode == OutputModel.Mode.eLive)
                    {
                        // Earlier outputs add larger values. With two outputs, output 0 adds 2 and
                        // output 1 adds 1, so an input live on both gets 3 and an input live on
                        // neither keeps 0.
                        color |= (numOutputs - j);
                    }
                }

                xeTally.Elements().Attributes("color").ElementAt(i).SetValue(color);
            }

            SendTally(xeTally);
        }

        private void SendFC3Tally()
        {
            // The message object is disposed as soon as the send returns.
            using (FrameWork.Communication3.CLR.Xml xMsg = new FrameWork.Communication3.CLR.Xml(xeFC3Tally.ToString()))
            {
                xMsg.Send(m_dest_name);
            }
        }

        private void SendTally(XElement tally_colorXml)
        {
            using (FrameWork.Communication3.CLR.Xml xMsg = new FrameWork.Communication3.CLR.Xml(tally_colorXml.ToString()))
            {
                xMsg.Send("hd_input:command");
            }
        }
    }
}
