/*
 * Keeps the headphone output of the external-output audio settings in step with a chosen switcher
 * input and a volume, and stores both in the session. All instances share one static
 * OutputSettings object. Each instance listens for its DataChanged event and then, on the UI
 * dispatcher, marks which audio output carries the extout destination and resends routing. Setting
 * HeadPhoneAudioSelection sends remove/add destination XML when the audio control module feature
 * is on. Setting HeadPhoneVolume writes a gain to the headphone output, and Dispose detaches the
 * instance from the shared settings.
 */
using Components.UI.Config;
using Components.UI.VideoControls;
using FrameWork.Versions.CLR;
using Framework.UI.Video;
using Framework.UI.Video.External;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace Components.UI.Ext
{
    /// <summary>
    /// Controller for Switcher Headphones Routing and level control
    /// </summary>
    public class ExternalOutputPhoneController : Components.UI.VideoControls.IXmlMessageReceiver, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {

        /// <summary>
        /// This destination name is written into an output's Fc3Destination and sent as the name
        /// attribute of the XML messages. SetExtOutputFC3Destination looks for it in other outputs
        /// by substring.
        /// </summary>
        private readonly static string _ExtOutAudioDestStr = "extout|default|audio:frame";
        private readonly static string _XmlCmdSvrName = "audio_control:command";

        /// <summary>
        /// This offset is added to the user volume to get the output gain, so a HeadPhoneVolume of
        /// -6 gives an AudioGainDb of 14.
        /// </summary>
        private static float _DefaultOutputGaindB = 20f;
        private static OutputSettings _ExtOutputSettings = null;
        private IExtApp _App;
        private XmlCommunicationServer _XmlServer;
        private string _FC3DestName = string.Empty;
        private string _XmlServerName = string.Empty;
        /// <summary>
        /// Read once per instance; only the exact text "true" turns on XML routing and the creation
        /// of _XmlServer.
        /// </summary>
        private bool _using_audio_ctrl_module = Access.Setting("/features/using_audio_control_module").Equals("true");

        static ExternalOutputPhoneController()
        {
            if (_ExtOutputSettings == null)
            {
                _ExtOutputSettings = new OutputSettings("ext.output");
            }
        }

        #region constructors

        /// <summary>
        /// With no argument, the running WPF Application must implement IExtApp, because
        /// SendAudioRouting reads NumSwitcherInputs from _App.
        /// </summary>
        public ExternalOutputPhoneController(IExtApp extAap = null)
        {
            if (extAap == null)
            {
                _App = (Application.Current as IExtApp);
            }
            else
            {
                _App = extAap;
            }

            _FC3DestName = _ExtOutAudioDestStr;
            _XmlServerName = this._using_audio_ctrl_module ? _XmlCmdSvrName : string.Empty;

            if (_ExtOutputSettings != null)
            {
                // Each instance subscribes, and Dispose unsubscribes, so only live instances
                // receive settings changes.
                _ExtOutputSettings.DataChanged += OnExtOutputSettingsDataChanged;
                // The immediate call queues a first destination and routing pass, so a new
                // instance applies its state without waiting for a settings change.
                OnExtOutputSettingsDataChanged(_ExtOutputSettings, EventArgs.Empty);
            }

            // The server must exist before the session values are applied below, because setting
            // HeadPhoneAudioSelection calls SendAudioRouting, which sends through it.
            if (!string.IsNullOrEmpty(_XmlServerName) && this._using_audio_ctrl_module)
            {
                _XmlServer = new XmlCommunicationServer(this, "UI|audio_control:response", false);
            }

            string audiosel = SessionHandler.GetSessionHandler().GetAttribute("HeadPhonesSelection");
            if(!string.IsNullOrEmpty(audiosel))
            {
                // int.Parse throws on a non-numeric value; the attribute is normally the integer
                // SendAudioRouting stored. A stored 0 equals the field's default, so the setter
                // returns early and sends nothing here; the queued settings pass still sends
                // routing.
                HeadPhoneAudioSelection = int.Parse(audiosel);
            }
            string audiovolume = SessionHandler.GetSessionHandler().GetAttribute("HeadPhonesVolumedB");
            if (!string.IsNullOrEmpty(audiovolume))
            {
                HeadPhoneVolume = double.Parse(audiovolume);
            }
            // The volume setter only acts on a change, so when no volume is stored or it is 0 the
            // levels are applied here instead.
            if (HeadPhoneVolume == DB_DEFAULT)
            {
                SetExtOutAudioLevels();
            }
        }

        /// <summary>
        /// Work is posted to the dispatcher, and it is skipped when there is no application or
        /// dispatcher or when shutdown has begun.
        /// </summary>
        private void OnExtOutputSettingsDataChanged(object sender, EventArgs e)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.HasShutdownStarted)
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The queued action can run after Dispose, so it checks the flag before
                        // touching the shared settings or the XML server.
                        if (_Disposed) return;
                        SetExtOutputFC3Destination();
                        SendAudioRouting();
                    }));
                }
                catch (TaskCanceledException)
                {
                    ; // ignored
                }
            }
        }
        #endregion constructors

        #region properties

        private int _HeadPhoneAudioSelection;
        public int HeadPhoneAudioSelection
        {
            get
            {
                return _HeadPhoneAudioSelection;
            }
            set
            {
                if (_HeadPhoneAudioSelection == value) return;
                _HeadPhoneAudioSelection = value;
                NotifyPropertyChanged("HeadPhoneAudioSelection");
                SendAudioRouting();
            }
        }

        public const double DB_DEFAULT = 0.0;
        private double _HeadPhoneVolume;
        public double HeadPhoneVolume
        {
            get
            {
                return _HeadPhoneVolume;
            }
            set
            {
                // This is an exact double comparison, so any different value reapplies the levels
                // and rewrites the session attribute.
                if (_HeadPhoneVolume == value) return;
                _HeadPhoneVolume = value;
                NotifyPropertyChanged("HeadPhoneVolume");
                SetExtOutAudioLevels();
            }
        }

        /// <summary>
        /// The output is recomputed on every read by scanning AudioOutputs. A name containing both
        /// device words wins over one marked "(Default)", and null comes back when neither pass
        /// matches.
        /// </summary>
        private AudioOutput MoboPhonesOutput
        {
            get
            {
                //Find Audio Output with name indicating the Headphone output; i.e. first pass
                foreach (var audioOut in _ExtOutputSettings.AudioOutputs)
                {
                    if (audioOut.Name.Contains("Realtek High Definition Audio") && audioOut.Name.Contains("Speakers"))
                    {
                        return audioOut;
                    }
                }
                //Then possibly named as "Default"; i.e. second pass
                foreach (var audioOut in _ExtOutputSettings.AudioOutputs)
                {
                    if (audioOut.Name.Contains("(Default)"))
                    {
                        return audioOut;
                    }
                }
                return null;
            }
        }
        #endregion properties

        public void SetExtOutAudioLevels()
        {
            // The loop reapplies the gain until ChangedAndSync accepts the block. If no headphone
            // output is found, it only repeats the sync.
            using (var block = new RootViewModel.ChangeBlock(_ExtOutputSettings))
            {
                do
                {
                    if (MoboPhonesOutput != null)
                    {
                        MoboPhonesOutput.AudioGainDb = (float)HeadPhoneVolume + _DefaultOutputGaindB;
                    }
                }
                while (!(_ExtOutputSettings.Owner.ChangedAndSync(block)));
            }
            // The volume is stored even when no headphone output was found, so the next
            // constructor restores the same value.
            SessionHandler.GetSessionHandler().SetAttribute("HeadPhonesVolumedB", HeadPhoneVolume.ToString(), true);
        }

        private void SendAudioRouting()
        {
            int input = HeadPhoneAudioSelection;
            // Inputs out of range are dropped without sending or storing anything; with 8 switcher
            // inputs, only 0 to 7 pass.
            if (input < 0 || input >= _App.NumSwitcherInputs)
            {
                return;
            }

            //Interface with the Audio Control Module:
            // Delete RMP Output destination
            // Create RMP Output destination, attached to ExtOut stream
            // By the time RMP filter exists, OutputSettings are sent and FC3 forms the "extout|default|audio:..." stream
            if (this._using_audio_ctrl_module)
            {
                // Removing and then adding re-creates the destination for the new input. For input
                // 2, the second message carries add_destination with in and out both set to 2.
                XElement xmlDoc = new XElement("audio_update");

                XElement xml = new XElement("audio");
                xml.Add(new XElement("remove_destination",
                new XAttribute("name", _FC3DestName)));
                xmlDoc.Add(xml);
                _XmlServer.Send(_XmlServerName, false, xmlDoc.ToString());

                XElement xmlAdd = new XElement("audio_update");

                XElement xmlAdd2 = new XElement("audio");
                xmlAdd2.Add(new XElement("add_destination", new XAttribute("name", _FC3DestName),
                    new XAttribute("in", input),
                    new XAttribute("out", input)));
                xmlAdd.Add(xmlAdd2);

                _XmlServer.Send(_XmlServerName, false, xmlAdd.ToString());
            }

            // The selection is saved whether or not the module is in use, so the next constructor
            // restores it.
            SessionHandler.GetSessionHandler().SetAttribute("HeadPhonesSelection", input.ToString(), true);
        }

        /// <summary>
        /// Leaves the headphone output as the only one carrying _FC3DestName. It gets the name if
        /// it lacks it, and any other output whose Fc3Destination contains the name has that whole
        /// field cleared.
        /// </summary>
        private void SetExtOutputFC3Destination()
        {
            using (var block = new RootViewModel.ChangeBlock(_ExtOutputSettings))
            {
                do
                {
                    //Identify the Moboard Phones output
                    foreach (var audioOut in _ExtOutputSettings.AudioOutputs)
                    {
                        //Set the Moboard to be included in the ExtOut FC3 Destination
                        if (audioOut == MoboPhonesOutput)
                        {
                            if (!audioOut.Fc3Destination.Contains(_FC3DestName))
                            {
                                audioOut.Fc3Destination = _FC3DestName; //insures this only gets set once and only on audio/video out
                            }
                        }
                        else
                        {
                            //All other Audio Outputs toggle the Moboard FC3 Dest off
                            if (audioOut.Fc3Destination.Contains(_FC3DestName))
                            {
                                audioOut.Fc3Destination = string.Empty;
                            }
                        }
                    }
                }
                while (!(_ExtOutputSettings.Owner.ChangedAndSync(block)));
            }
        }

        #region IXmlMessageReceiver members

        /// <summary>
        /// Responses for the "UI|audio_control:response" server arrive here and are not acted on.
        /// </summary>
        public void ReceiveXml(XElement xml)
        {
        }
        #endregion IXmlMessageReceiver members

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion INotifyPropertyChanged members

        #region IDisposable members

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        private bool _Disposed;
        /// <summary>
        /// A second call does nothing. Unsubscribing matters because the static settings object
        /// would otherwise keep every instance alive and keep invoking it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                // The static settings subscription is removed and the XML server is released.
                if (disposing)
                {
                    if (_ExtOutputSettings != null)
                    {
                        _ExtOutputSettings.DataChanged -= OnExtOutputSettingsDataChanged;
                    }
                    if (_XmlServer != null)
                    {
                        _XmlServer.Dispose();
                        _XmlServer = null;
                    }
                }
                _Disposed = true;
            }
        }
        #endregion IDisposable members
    }

}
