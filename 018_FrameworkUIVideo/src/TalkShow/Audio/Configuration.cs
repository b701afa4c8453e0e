/*
 * Turns the per-input audio settings into XML commands for two servers. Each Input is hooked once
 * it is initialized, whether at Init or when it is added to Inputs later, so that a change to its
 * compressor, equalizer or connection reaches this class. Equalizer and compressor changes rebuild
 * one message covering every input and send it to CommandServer. A connection change resends the
 * hardware input setup to HardwareCommandServer. Nothing is sent while the matching server name is
 * null or empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using FrameWork;
using FrameWork.Communication3.CLR;

using FrameWork.Data.TalkShow.Audio;

using System.Xml.Linq;

using StateData = FrameWork.Communication4.CLR.StateData<FrameWork.Data.TalkShow.Audio.configuration.Builder>;

namespace Framework.UI.Video.TalkShow.Audio
{
    public class Configuration : RootViewModel
    {
        public Configuration(string fcName)
            : base(new IVmStateData[] { new VmStateData<configuration.Builder>(fcName) })
        {}

        public override void Init()
        {
            base.Init();
            // Inputs that are already initialized are hooked at once, and the rest when they raise
            // Initialized; removing the handler first keeps repeated calls from subscribing twice.
            foreach (var input in Inputs)
            {
                input.Initialized -= OnInputInit;
                if (input.IsInitialized)
                    OnInputInit(input, EventArgs.Empty);
                else
                    input.Initialized += OnInputInit;
            }

            // Pushes the current equalizer and compressor state once after load; both return early
            // when there are no inputs.
            OnEqChanged(null, EventArgs.Empty);
            OnCompressorChanged(null, EventArgs.Empty);
        }

        protected const int NumChannels = 2;

        ObservableCollection<Input> _Inputs;
        [VmBinding("InputsList")]
        public ObservableCollection<Input> Inputs
        {
            get { return _Inputs; }
            set
            {
                if (value == _Inputs)
                    return;
                _Inputs = value;
                NotifyPropertyChanged("Inputs");
            }
        }
        protected override void ProcessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);
            // Only added items are hooked; a change with no new items stops here.
            if (e.NewItems == null)
                return;
            foreach (Input input in e.NewItems)
            {
                input.Initialized -= OnInputInit;
                if (input.IsInitialized)
                    OnInputInit(input, EventArgs.Empty);
                else
                    input.Initialized += OnInputInit;
            }
        }

        /// <summary>
        /// Plain fields with no change notification; until they are set, SendXmlMsg and
        /// SendHardwareXmlMsg send nothing.
        /// </summary>
        string _CommandSever;
        public string CommandServer 
        {
            get { return _CommandSever; }
            set 
            {
                _CommandSever = value;
            }
        }

        string _HardwareCommandServer;
        public string HardwareCommandServer
        {
            get { return _HardwareCommandServer; }
            set
            {
                _HardwareCommandServer = value;
            }
        }

        /// <summary>
        /// These frequencies will be used (in this order) for the seven equilization settings for each channel.
        /// </summary>
        public static readonly IList<int> EqFrequencies = new List<int> { 60, 150, 400, 1000, 2400, 6000, 12000 }.AsReadOnly();

        /// <summary>
        /// Sends configurations to the CP for each input.
        /// This can modify how physical inputs are bundled, what sample rate they are,
        /// analog to digital settings, and the like.
        /// </summary>
        public void SendInputsConfiguration()
        {
            // Builds one hardware_input element per input inside a single hardware_inputs root.
            // Only the input number and connection type vary; sample rate, phantom, mic_line and
            // analog level are fixed. Inputs with no hardware index or a negative one are left
            // out, and the root is sent even when it ends up empty.
            XElement message = new XElement("hardware_inputs");

            foreach (Input input in Inputs)
            {
                if (input.HardwareInputIndex == null || input.HardwareInputIndex < 0)
                    continue;
                XElement element = new XElement("hardware_input",
                    new XAttribute("input_num", input.HardwareInputIndex),
                    new XElement("audio",
                        new XAttribute("connection_type", input.HwConnectionEnumWithXmlAlias[input.Connection]),
                        new XAttribute("sample_rate", "96000"),
                        new XAttribute("phantom", "false"),
                        new XAttribute("mic_line", "false"),
                        new XAttribute("analog_db_level", "0")
                    ));
                message.Add(element);
            }

            SendHardwareXmlMsg(message.ToString());
        }

        void OnInputInit(object sender, EventArgs e)
        {
            Input input = sender as Input;
            // Each pair removes before adding, so an input hooked both from Init and from a
            // collection change is subscribed only once.
            input.Compressor.CompressorChanged -= OnCompressorChanged;
            input.Compressor.CompressorChanged += OnCompressorChanged;
            input.Equalizer.EqChanged -= OnEqChanged;
            input.Equalizer.EqChanged += OnEqChanged;
            input.ConnectionChanged -= OnConnectionChanged;
            input.ConnectionChanged += OnConnectionChanged;
        }

        void OnEqChanged(object sender, EventArgs e)
        {
            // The sender is ignored: any equalizer change resends every input, each numbered by
            // its position in Inputs.
            if (Inputs.Count() < 1)
                return;
            XElement message = new XElement("audiomixer_filtering");

            for (int i = 0; i < Inputs.Count(); i++)
            {
                Input input = Inputs[i];

                XElement element = new XElement("input",
                    new XAttribute("no", i),
                    new XAttribute("enabled", input.Equalizer.IsEnabled),
                    new XAttribute("channel_mask", -1),
                    new XAttribute("index", 0)
                );

                // Band i is paired with EqFrequencies[i], so an equalizer with more than seven
                // bands has no frequency for the extra ones. Width is half the frequency by
                // integer division, and gain is written with three decimals in invariant culture.
                // Example: band 3 at -2.5 gives freq 1000, width 500 and gain "-2.500".
                foreach (var band in input.Equalizer.Bands.Select((band, bandInd) => new { Value = band, Freq = EqFrequencies[bandInd] }))
                {
                    XElement innerElement = new XElement("butterworth_eq",
                        new XAttribute("freq", band.Freq),
                        new XAttribute("order", 3),
                        new XAttribute("width", band.Freq / 2),
                        new XAttribute("gain", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F3}", band.Value)));
                    element.Add(innerElement);
                }
                message.Add(element);
            }
            SendXmlMsg(message.ToString());
        }

        void OnCompressorChanged(object sender, EventArgs e)
        {
            if (Inputs.Count() < 1)
                return;
            // Like OnEqChanged, rebuilds all inputs on any compressor change; release is
            // multiplied by 1000 and level goes out as makeup_gain.
            XElement message = new XElement("audiomixer_compressor");

            for (int i = 0; i < Inputs.Count(); i++)
            {
                Input input = Inputs[i];

                XElement element = new XElement("input",
                    new XAttribute("no", i),
                    new XAttribute("enabled", input.Compressor.IsEnabled),
                    new XAttribute("multichannel", "false"),
                    new XAttribute("channel_mask", -1),
                    new XAttribute("index", 0),
                    new XAttribute("threshold", input.Compressor.Threshold),
                    new XAttribute("attack", input.Compressor.Attack),
                    new XAttribute("release", input.Compressor.Release * 1000.0),
                    new XAttribute("compression_ratio", input.Compressor.Ratio),
                    new XAttribute("makeup_gain", input.Compressor.Level)
                );
                message.Add(element);
            }
            SendXmlMsg(message.ToString());
        }

        void OnConnectionChanged(object sender, EventArgs e)
        {
            SendInputsConfiguration();
        }



        protected bool SendXmlMsg(string msg)
        {
            bool result;
            if (! String.IsNullOrEmpty(CommandServer))
            {
                // The Xml object is disposed after the send. Send's result is returned, or false
                // when no server is set.
                using (Xml xml = new Xml(msg))
                {
                    result = xml.Send(CommandServer);
                }
            }
            else
                return false;
            return result;
        }

        protected bool SendHardwareXmlMsg(string msg)
        {
            bool result;
            // Same pattern as SendXmlMsg, but aimed at HardwareCommandServer.
            if (!String.IsNullOrEmpty(HardwareCommandServer))
                using(Xml xml = new Xml(msg))
                {
                    result = xml.Send(HardwareCommandServer);
                }
            else
                return false;
            return result;
        }


    }
}
