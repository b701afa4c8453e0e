/*
 * Routes audio from mixer inputs to outputs and keeps the external mixer in step by sending it an
 * "audiomixer_mappings" XML message whenever routing, volume or enable state changes. Per-input
 * and per-output volumes are held both in dB and as linear ratios, and the table of per-channel
 * input-to-output mappings is switched by output swaps and by changes on the output models (play
 * mode, live camera). Messages arriving on the "UI|mixer:response" server either ask for the state
 * to be sent again or carry VU levels. The VU levels are converted to dB, passed on through
 * Interlocked swaps, and applied to registered VolumeControls in coalesced dispatcher callbacks.
 * Audio effect clips are loaded, played and stopped through a separate effects command server.
 */
namespace Modules2.Replay.WPF
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Threading;
    using System.Xml;
    using System.Xml.Linq;

    using Components.UI.Config;
    using Components.UI.Controls;

    using FrameWork.Communication3.CLR;

    using Framework.UI.Video;

    #endregion

    /// <summary>
    /// Subclass of CommunicationsServerInterface, so the server created in Initialize delivers
    /// incoming messages to the ProcessXml(Xml) override at the end of the class.
    /// </summary>
    public class AudioMixer : CommunicationsServerInterface
    {
        #region Constructors and Destructors

        /// <summary>
        /// The order matters: the constants must be read before CreateAllMappings sizes the mapping
        /// table, and the table must exist before RestoreMappings toggles entries in it. Sending
        /// stays off until the end of the constructor, so the RestoreMappings calls in the output
        /// loop send nothing.
        /// </summary>
        public AudioMixer(MainController parent)
        {
            m_MainController = parent;
            m_NumInputs = m_MainController.Model.NumInputs;
            m_NumOutputs = m_MainController.Model.NumOutputs;

            MAX_CHANNELS = parent.Model.Constants.GetConstantIntValue("#NUM_AUDIO_CHANNELS");
            // One less than the constant, so CreateAllMappings builds mappings for inputs
            // 0..NUM_MIXER_INPUTS-1, while the volume lists, the enable list and the input VU
            // array get NUM_MIXER_INPUTS + 1 slots.
            NUM_MIXER_INPUTS = parent.Model.Constants.GetConstantIntValue("#AUD_IN_COUNT") - 1;
            FX_INPUT_NUM = parent.Model.Constants.GetConstantIntValue("#AUD_FX_MAIN_OUTPUT");
            PLAYBACK_MIXER_IN_OFFSET = parent.Model.Constants.GetConstantIntValue("#AUD_IN_XDDR_1A");
            // Builds every mapping as inactive (except the FX ones); the loop below then activates
            // the playback inputs for each output.
            CreateAllMappings();

            m_InputVolume_dB = new ObservableCollection<double>();
            m_InputVolume_ro = new ObservableCollection<double>();
            m_IsInputEnabled = new ObservableCollection<bool>();
            // One slot more than there are mapped inputs, so index NUM_MIXER_INPUTS is valid for
            // the get/set methods and for input VU rows.
            for (var i = 0; i < NUM_MIXER_INPUTS + 1; ++i)
            {
                m_InputVolume_dB.Add(0.0);
                // ToRatio(0.0) is 1.0, so every input starts at unity gain.
                m_InputVolume_ro.Add(ToRatio(0.0));
                m_IsInputEnabled.Add(true);
            }

            m_OutputVolume_dB = new ObservableCollection<double>();
            m_OutputVolume_ro = new ObservableCollection<double>();
            m_IsOutputEnabled = new ObservableCollection<bool>();
            for (var i = 0; i < m_NumOutputs; ++i)
            {
                // Lets ActiveMode and LiveCamera changes on this output re-route its inputs in
                // OnOutputModelPropertyChanged.
                m_MainController.Model.Output(i).PropertyChanged += OnOutputModelPropertyChanged;
                m_OutputVolume_dB.Add(0.0);
                m_OutputVolume_ro.Add(ToRatio(0.0));
                m_IsOutputEnabled.Add(true);

                var inputs = new List<int>();
                // Only playa IDs 0 and 1 add inputs; for any other ID the list stays empty and
                // RestoreMappings leaves every mapping of this output inactive.
                GetMixerInputsForPlaya(m_MainController.Playa(i).ID, inputs);
                RestoreMappings(i, inputs);
            }

            // From here on SyncXml sends; the first full state goes out at the end of the
            // constructor, after the response server exists.
            m_TransmitXml = true;

            Initialize("UI|mixer:response");

            SyncXml();
        }

        #endregion

        #region Enums

        /// <summary>
        /// UpdateVUs uses this to pick the input or the output level array; a control of
        /// UnknownVuType is never updated.
        /// </summary>
        public enum MixerVuType
        {
            InputVu,

            OutputVu,

            UnknownVuType
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The output the FX mappings feed; swapping anything onto this output plays or stops the
        /// loaded audio effect.
        /// </summary>
        private const int FX_MAIN_OUTPUT_NUM = 1;

        /// <summary>
        /// Speed value sent for routine routing changes; automatic swaps send 1 / transition
        /// duration instead.
        /// </summary>
        private const double DEFAULT_SPEED = 100;

        /// <summary>
        /// Converts a linear level to dB, with a floor of -60 for exact zero in place of negative
        /// infinity; for example, 1.0 gives 0 dB and 0.5 gives about -6.02 dB.
        /// </summary>
        public static double ToDecibels(double ratio)
        {
            if (ratio == 0) return -60.0;
            return 20.0 * Math.Log10(ratio);
        }

        /// <summary>
        /// Inverse of ToDecibels, 10^(dB/20): 0 dB gives 1.0, -6 dB about 0.501, and -60 dB gives
        /// 0.001 rather than 0.
        /// </summary>
        public static double ToRatio(double dB)
        {
            return Math.Pow(10, dB * 0.05);
        }

        /// <summary>
        /// Read once from the model's constant table in the constructor; they fix the size of the
        /// mapping table and of the VU arrays.
        /// </summary>
        private readonly int MAX_CHANNELS;
        private readonly int NUM_MIXER_INPUTS;
        private readonly int FX_INPUT_NUM;
        private readonly int PLAYBACK_MIXER_IN_OFFSET;

        private const string MIXER_SERVER_NAME = "mixer:command";
        private const string FX_SERVER_NAME = "audioeffects:command";

        /// <summary>
        /// Only set in the constructor; m_NumOutputs fixes the output count of the mapping table
        /// and the output VU array.
        /// </summary>
        private int m_NumInputs;
        private int m_NumOutputs;
        private MainController m_MainController;

        /// <summary>
        /// The dB lists are what callers see, while the _ro lists hold the matching linear ratios
        /// that GetMappingVolume multiplies; the setters keep each pair in step.
        /// </summary>
        private ObservableCollection<double> m_OutputVolume_dB;
        private ObservableCollection<double> m_OutputVolume_ro;
        private ObservableCollection<bool> m_IsOutputEnabled;

        private ObservableCollection<double> m_InputVolume_dB;
        private ObservableCollection<double> m_InputVolume_ro;
        private ObservableCollection<bool> m_IsInputEnabled;

        /// <summary>
        /// Gate for SyncXml; Load turns it off while it applies many values so that only one
        /// message goes out.
        /// </summary>
        private bool m_TransmitXml;
        /// <summary>
        /// While set, SyncXml sends this snapshot from DuplicateOutputOnAll in place of the live
        /// mapping table.
        /// </summary>
        private XElement m_TempMappings;

        private List<VolumeControl> m_VuControls = new List<VolumeControl>();
        /// <summary>
        /// Written by ProcessXml and taken (swapped to null) by UpdateVUs, so each set of levels is
        /// applied once and only the newest unapplied set is kept.
        /// </summary>
        private double[,] m_InputVuLevels;
        private double[,] m_OutputVuLevels;
        /// <summary>
        /// Kept so that at most one value update and one render update is queued on the dispatcher
        /// at a time.
        /// </summary>
        private DispatcherOperation m_DispatchedValueUpdate;
        private DispatcherOperation m_DispatchedRenderUpdate;
        private DateTime m_LastRenderUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Adaptive throttle for UpdateRender; it starts at, and never drops below,
        /// MIN_RENDER_PERIOD.
        /// </summary>
        private int m_RenderTimePeriod = MIN_RENDER_PERIOD;
        private const int MIN_RENDER_PERIOD = 60; // MS

        /// <summary>
        /// One channel route from an input channel to an output channel; it starts inactive, and
        /// its sent volume is computed by GetMappingVolume, not taken from Volume.
        /// </summary>
        private class AudioMapping
        {
            public AudioMapping(int inputNum, int inputChannel, int outputNum, int outputChannel, double volume, double speed)
            {
                InputNum = inputNum;
                InputChannel = inputChannel;
                OutputNum = outputNum;
                OutputChannel = outputChannel;
                Volume = volume;
                Speed = speed;
                Active = false;
            }

            public int InputNum;
            public int InputChannel;
            public int OutputNum;
            public int OutputChannel;
            public double Volume;
            public double Speed;
            public bool Active;
        }

        /// <summary>
        /// Holds NumOutputs × NUM_MIXER_INPUTS × MAX_CHANNELS entries; routing changes only flip
        /// Active and Speed on them.
        /// </summary>
        private List<AudioMapping> m_Mappings = new List<AudioMapping>();
        /// <summary>
        /// Set active in CreateAllMappings and not touched by RestoreMappings, SetToLive or
        /// SwapOutputs, which work only on m_Mappings.
        /// </summary>
        private List<AudioMapping> m_fxMappings = new List<AudioMapping>(); // These are mappings to output 1 specifically.

        /// <summary>
        /// m_AudioEffectLoaded gates PlayAudioEffect, and m_PlayingEffect gates StopAudioEffect, so
        /// a stop only goes out after a play.
        /// </summary>
        private bool m_AudioEffectLoaded;
        private bool m_PlayingEffect;
        #endregion
        #region Binding Operations

        #region Public Properties

        /// <summary>
        /// Exposes the dB list for binding; only SetInputVolume keeps the ratio list in step and
        /// sends the change to the mixer.
        /// </summary>
        public ObservableCollection<double> InputVolumes
        {
            get
            {
                return m_InputVolume_dB;
            }
        }
        public double GetInputVolume(int inputNum)
        {
            return m_InputVolume_dB[inputNum];
        }

        /// <summary>
        /// Returns early on an unchanged value to avoid a needless send; otherwise it updates dB
        /// and ratio together, because GetMappingVolume reads the ratio.
        /// </summary>
        public void SetInputVolume(int inputNum, double dB)
        {
            if (m_InputVolume_dB[inputNum] == dB) return;

            m_InputVolume_dB[inputNum] = dB;
            m_InputVolume_ro[inputNum] = ToRatio(dB);

            SyncXml();
        }

        public ObservableCollection<bool> IsInputEnabledStates
        {
            get
            {
                return m_IsInputEnabled;
            }
        }

        public bool IsInputEnabled(int inputNum)
        {
            return m_IsInputEnabled[inputNum];
        }

        /// <summary>
        /// Disabling an input makes GetMappingVolume send 0 for all its mappings but leaves their
        /// Active flags alone, so enabling it again restores the same routing.
        /// </summary>
        public void SetInputEnabled(int inputNum, bool enabled)
        {
            if (m_IsInputEnabled[inputNum] == enabled) return;
            
            m_IsInputEnabled[inputNum] = enabled;

            SyncXml();
        }

        public ObservableCollection<double> OutputVolumes
        {
            get
            {
                return m_OutputVolume_dB;
            }
        }
        public double GetOutputVolume(int outputNum)
        {
            return m_OutputVolume_dB[outputNum];
        }

        /// <summary>
        /// Same pattern as SetInputVolume; the output ratio scales every mapping that targets this
        /// output.
        /// </summary>
        public void SetOutputVolume(int outputNum, double dB)
        {
            if (m_OutputVolume_dB[outputNum] == dB) return;

            m_OutputVolume_dB[outputNum] = dB;
            m_OutputVolume_ro[outputNum] = ToRatio(dB);

            SyncXml();
        }

        public ObservableCollection<bool> IsOutputEnabledStates
        {
            get
            {
                return m_IsOutputEnabled;
            }
        }

        public bool IsOutputEnabled(int outputNum)
        {
            return m_IsOutputEnabled[outputNum];
        }

        /// <summary>
        /// As for inputs, a disabled output gets volume 0 on all its mappings without changing
        /// which inputs are routed to it.
        /// </summary>
        public void SetOutputEnabled(int outputNum, bool enabled)
        {
            if (m_IsOutputEnabled[outputNum] == enabled) return;

            m_IsOutputEnabled[outputNum] = enabled;
            SyncXml();
        }
        #endregion
        #region Save/Load

        /// <summary>
        /// Writes one session entry per slot, with ids such as "InputVolume0" and "OutputVolume1",
        /// each holding a "value" attribute in dB and an "enabled" attribute of "true" or "false".
        /// </summary>
        public void Save()
        {
            for (int c = 0; c < m_InputVolume_dB.Count(); c++)
            {
                string cId = "InputVolume" + c;
                string value = Framework.UI.FixedConvert.ToString(m_InputVolume_dB[c]);
                bool enabled = m_IsInputEnabled[c];
                SessionHandler.GetSessionHandler().SetAttribute("value", value, cId);
                SessionHandler.GetSessionHandler().SetAttribute("enabled", enabled ? "true" : "false", cId);
            }

            for (int c = 0; c < m_OutputVolume_dB.Count(); c++)
            {
                string cId = "OutputVolume" + c;
                string value = Framework.UI.FixedConvert.ToString(m_OutputVolume_dB[c]);
                bool enabled = m_IsOutputEnabled[c];
                SessionHandler.GetSessionHandler().SetAttribute("value", value, cId);
                SessionHandler.GetSessionHandler().SetAttribute("enabled", enabled ? "true" : "false", cId);
            }

        }

        /// <summary>
        /// Reads back the entries written by Save; a missing or empty attribute keeps the current
        /// value, and any enabled text other than "true" disables the slot.
        /// </summary>
        public void Load()
        {
            bool oldXmlFlag = m_TransmitXml;
            // Suppresses the send that each setter would trigger; the saved flag is put back and a
            // single SyncXml sends the combined result.
            m_TransmitXml = false;
            for (int c = 0; c < m_InputVolume_dB.Count(); c++)
            {
                string cId = "InputVolume" + c;
                string value = SessionHandler.GetSessionHandler().GetAttribute("value", cId);
                if (!string.IsNullOrEmpty(value))
                {
                    SetInputVolume(c, Framework.UI.FixedConvert.ToDouble(value));
                }
                string enable = SessionHandler.GetSessionHandler().GetAttribute("enabled", cId);
                if (!string.IsNullOrEmpty(enable))
                {
                    SetInputEnabled(c, enable == "true");
                }
            }

            for (int c = 0; c < m_OutputVolume_dB.Count(); c++)
            {
                string cId = "OutputVolume" + c;
                string value = SessionHandler.GetSessionHandler().GetAttribute("value", cId);
                if (!string.IsNullOrEmpty(value))
                {
                    SetOutputVolume(c, Framework.UI.FixedConvert.ToDouble(value));
                }
                string enable = SessionHandler.GetSessionHandler().GetAttribute("enabled", cId);
                if (!string.IsNullOrEmpty(enable))
                {
                    SetOutputEnabled(c, enable == "true");
                }
            }
            m_TransmitXml = oldXmlFlag;
            SyncXml();
        }

        #endregion
        #region Internal Functions

        /// <summary>
        /// Hardware and mixer numbering are identical here, so both lookups return their argument
        /// unchanged.
        /// </summary>
        public int GetMixerInputNum(int hwInputNum)
        {
            return hwInputNum;
        }

        public int GetMixerOutputNum(int outputNum)
        {
            return outputNum;
        }

        public int GetMixerFxNum()
        {
            return FX_INPUT_NUM;
        }

        /// <summary>
        /// Volume sent for one mapping: 0 when the mapping is inactive or either end is disabled,
        /// otherwise input ratio × output ratio.
        /// </summary>
        double GetMappingVolume(AudioMapping mapping)
        {
            if (!mapping.Active || !m_IsInputEnabled[mapping.InputNum] || !m_IsOutputEnabled[mapping.OutputNum])
            {
                return 0.0;
            }

            var vol = m_InputVolume_ro[mapping.InputNum] * m_OutputVolume_ro[mapping.OutputNum];
            // Products at or below 0.001023 (about -59.8 dB) are sent as 0; for example, input -30
            // dB (0.0316) × output -30 dB (0.0316) = 0.001, which becomes 0.
            return vol <= .001023 ? 0.0 : vol;
        }
        #endregion
        #region Setting UI/Framework VU Controls
        /// <summary>
        /// Pads the input VU settings list up to NUM_MIXER_INPUTS entries; it never removes entries
        /// beyond that.
        /// </summary>
        public void CreateSettings()
        {
            while (m_MainController.Model.VuMeterSettings.Input.Count < NUM_MIXER_INPUTS)
            {
                m_MainController.Model.VuMeterSettings.AddDefaultItemToList("Input");
            }
        }

        /// <summary>
        /// Registers a control for VU updates; a control already in the list is not added again and
        /// false is returned.
        /// </summary>
        public bool AddVU(VolumeControl vu)
        {
            if (m_VuControls.Contains(vu))
            {
                return false;
            }
            m_VuControls.Add(vu);
            return true;
        }

        /// <summary>
        /// Skips the update when no new levels arrived, or when the control's MixerVuNum is
        /// negative or beyond the array's rows; otherwise it copies up to the smaller of the
        /// control's channel count and the array width.
        /// </summary>
        void UpdateVU(double[,] levels, VolumeControl vu)
        {
            if (levels == null || vu.MixerVuNum < 0 || levels.GetLength(0) <= vu.MixerVuNum) return;
            for (var i = 0; i < vu.NumChannels && i < levels.GetLength(1); ++i)
            {
                vu.UpdateVU(i, levels[vu.MixerVuNum, i]);
            }
        }

        /// <summary>
        /// Runs on the dispatcher; the Exchange with null takes the latest arrays, so a run with no
        /// new data since the previous one updates nothing.
        /// </summary>
        void UpdateVUs()
        {
            var inputVU = Interlocked.Exchange(ref m_InputVuLevels, null);
            var outputVU = Interlocked.Exchange(ref m_OutputVuLevels, null);
            foreach (var vu in m_VuControls)
            {
                switch (vu.MixerVuType)
                {
                    case MixerVuType.InputVu:
                        UpdateVU(inputVU, vu);
                        break;
                    case MixerVuType.OutputVu:
                        UpdateVU(outputVU, vu);
                        break;
                }
            }
        }

        /// <summary>
        /// Throttled redraw: it skips when less than m_RenderTimePeriod has passed, then sets the
        /// next period to twice the total the controls return, treated as milliseconds.
        /// </summary>
        void UpdateRender()
        {
            var vuControlsDuration = 0;
            var now = DateTime.Now;
            if (now - m_LastRenderUpdateTime < TimeSpan.FromMilliseconds(m_RenderTimePeriod))
            {
                return;
            }
            foreach (var vu in m_VuControls)
            {
                vuControlsDuration += vu.UpdateRender();
            }
            // For example, controls reporting 45 in total give a 90 ms period, while a total of 20
            // gives 40, which is raised to the 60 ms floor below.
            m_RenderTimePeriod = (int)(vuControlsDuration * 2.0);
            if (m_RenderTimePeriod < MIN_RENDER_PERIOD)
                m_RenderTimePeriod = MIN_RENDER_PERIOD;
            m_LastRenderUpdateTime = now;
        }
        #endregion
        #endregion

        #region Audio Mapping

        /// <summary>
        /// Routes channel i to channel i for each of numChannels channels; all mappings start
        /// inactive with DEFAULT_SPEED.
        /// </summary>
        private List<AudioMapping> CreateMapping(int inputNum, int outputNum, int numChannels, double volume)
        {
            var mappings = new List<AudioMapping>();
            for (int i = 0; i < numChannels; i++)
            {
                mappings.Add(new AudioMapping(inputNum, i, outputNum, i, volume, DEFAULT_SPEED));
            }
            return mappings;
        }
        #region Public Operations

        /// <summary>
        /// Exchanges which inputs feed rowTo and rowFrom; it ignores the call when either row is
        /// out of range or both rows are the same.
        /// </summary>
        public void SwapOutputs(int rowTo, int rowFrom, bool bAuto)
        {
            if (rowTo < 0 || rowFrom < 0 ||
                rowTo >= m_NumOutputs || rowFrom >= m_NumOutputs ||
                rowTo == rowFrom)
            {
                return;
            }
            // Before re-routing, moving a row onto the FX output plays the effect for an automatic
            // swap and stops it otherwise.
            if (rowTo == FX_MAIN_OUTPUT_NUM)
            {
                if (bAuto)
                {
                    PlayAudioEffect();
                }
                else
                {
                    StopAudioEffect();
                }
            }

            // An input counts as feeding a row if any of its channels is active there; the whole
            // input is then switched, all channels together.
            var oldInputFrom = new List<int>();
            foreach (var mapping in m_Mappings)
            {
                if (!mapping.Active) continue;
                if (mapping.OutputNum == rowFrom)
                {
                    oldInputFrom.Add(mapping.InputNum);
                }
            }

            var oldInputTo = new List<int>();
            foreach (var mapping in m_Mappings)
            {
                if (!mapping.Active) continue;
                if (mapping.OutputNum == rowTo)
                {
                    oldInputTo.Add(mapping.InputNum);
                }
            }

            // For an automatic swap with a positive duration, speed is 1 / duration, so a duration
            // of 2.0 gives 0.5; otherwise DEFAULT_SPEED is used.
            double speed = DEFAULT_SPEED;
            if (bAuto && m_MainController.Model.AutoTransParams.Duration > 0.0)
            {
                speed = 1.0 / m_MainController.Model.AutoTransParams.Duration;
            }

            // Both lists are taken from the state before the swap, so the inputs of rowTo and
            // rowFrom trade places without one change feeding into the other. An input that feeds
            // both rows stays active on both. This is because of the order of the checks: the
            // first branch skips it, and the else-branch keeps it active.
            for (int i = 0; i < m_Mappings.Count; ++i)
            {
                var mapping = m_Mappings[i];
                if (mapping.OutputNum == rowTo)
                {
                    if (oldInputTo.Contains(mapping.InputNum) && !oldInputFrom.Contains(mapping.InputNum))
                    {
                        mapping.Speed = speed;
                        mapping.Active = false;
                    }
                    else if (oldInputFrom.Contains(mapping.InputNum))
                    {
                        mapping.Speed = speed;
                        mapping.Active = true;
                    }
                }
                else if (mapping.OutputNum == rowFrom)
                {
                    if (oldInputFrom.Contains(mapping.InputNum) && !oldInputTo.Contains(mapping.InputNum))
                    {
                        mapping.Speed = speed;
                        mapping.Active = false;
                    }
                    else if (oldInputTo.Contains(mapping.InputNum))
                    {
                        mapping.Speed = speed;
                        mapping.Active = true;
                    }
                }
            }
            SyncXml();
        }

        /// <summary>
        /// Finds the output's index by reference; changes from models that are not among the
        /// current outputs are ignored.
        /// </summary>
        void OnOutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = sender as OutputModel;
            if (model == null || e == null) return;

            int outputNum = -1;
            for (int i = 0; i < m_MainController.Model.NumOutputs; ++i)
            {
                if (model == m_MainController.Model.Output(i))
                {
                    outputNum = i;
                    break;
                }
            }
            if (outputNum < 0) return;

            if (e.PropertyName == "ActiveMode")
            {
                // Changes made while the controller reports an output swap are ignored, which
                // leaves the routing SwapOutputs set.
                if (m_MainController.DoingOutputSwap) return;
                // In any mode other than live, the output gets its playa's playback inputs; in
                // live mode it gets only the selected camera's input.
                if (model.ActiveMode != OutputModel.Mode.eLive)
                {
                    var inputs = new List<int>();
                    GetMixerInputsForPlaya(m_MainController.Playa(outputNum).ID, inputs);
                    RestoreMappings(outputNum, inputs);
                }
                else
                {
                    SetToLive(outputNum, model.LiveCamera);
                }
            }
            else if (e.PropertyName == "LiveCamera")
            {
                if (m_MainController.DoingOutputSwap) return;
                // A camera change only re-routes an output that is currently live.
                if (model.ActiveMode != OutputModel.Mode.eLive) return; 
                SetToLive(outputNum, model.LiveCamera);
            }
        }
        #endregion

        #region Helper Operations

        /// <summary>
        /// Appends four mixer inputs for playa 0 or 1 and nothing for any other ID; the list is not
        /// cleared first. With an offset of 8, playa 0 gives 8, 9, 12 and 14.
        /// </summary>
        void GetMixerInputsForPlaya(int playaIdx, List<int> mixerInputs)
        {
            if (playaIdx == 0)
            {
                // Playback 1
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 0);
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 1);
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 4);
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 6);
            }
            else if (playaIdx == 1)
            {
                // Playback 2
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 2);
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 3);
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 5);
                mixerInputs.Add(PLAYBACK_MIXER_IN_OFFSET + 7);
            }
        }

        /// <summary>
        /// Builds the full table; for example, 2 outputs, 16 inputs and 2 channels give 2 × 16 × 2
        /// = 64 mappings, plus MAX_CHANNELS FX mappings that are always active.
        /// </summary>
        void CreateAllMappings()
        {
            //generate all possible mappings for mixer inputs to output on channel map
            for (int j = 0; j < m_NumOutputs; ++j)
            {
                for (int i = 0; i < NUM_MIXER_INPUTS; ++i)
                {
                    m_Mappings.AddRange(CreateMapping(i, j, MAX_CHANNELS, 0.0));
                }
            }

            m_fxMappings.AddRange(CreateMapping(FX_INPUT_NUM, FX_MAIN_OUTPUT_NUM, MAX_CHANNELS, 0.0));
            foreach (var mapping in m_fxMappings)
            {
                mapping.Active = true;
            }
        }

        /// <summary>
        /// Sets each mapping of outputNum active exactly when its input is in inputNums, resets its
        /// speed and sends the result.
        /// </summary>
        void RestoreMappings(int outputNum, List<int> inputNums)
        {
            foreach (var mapping in m_Mappings)
            {
                if (mapping.OutputNum != outputNum) continue;
                if (inputNums.Contains(mapping.InputNum))
                {
                    mapping.Active = true;
                    mapping.Speed = DEFAULT_SPEED;
                }
                else
                {
                    mapping.Active = false;
                    mapping.Speed = DEFAULT_SPEED;
                }
            }
            SyncXml();
        }

        /// <summary>
        /// Leaves only inputNum active on outputNum; if inputNum matches no mapped input, the
        /// output gets no active input.
        /// </summary>
        void SetToLive(int outputNum, int inputNum)
        {
            foreach (var mapping in m_Mappings)
            {
                if (mapping.OutputNum != outputNum) continue;
                if (mapping.InputNum == inputNum)
                {
                    mapping.Active = true;
                    mapping.Speed = DEFAULT_SPEED;
                }
                else
                {
                    mapping.Active = false;
                    mapping.Speed = DEFAULT_SPEED;
                }
            }
            SyncXml();
        }

        /// <summary>
        /// A negative outputNum clears the override so the live table is sent again; otherwise it
        /// builds a snapshot that copies outputNum's mappings onto every output index.
        /// </summary>
        public void DuplicateOutputOnAll(int outputNum)
        {

            if (outputNum < 0)
            {
                m_TempMappings = null;
            }
            else
            {
                var mappings = new XElement("audiomixer_mappings");

                // Select all mappings for outputNum
                var map_num = from m in m_Mappings where (m.OutputNum == outputNum) select m;

                for (int i = 0; i < m_NumOutputs; ++i)
                {
                    foreach (AudioMapping map in map_num)
                    {
                        // Volumes are fixed at snapshot time from the source output's ratios and
                        // enables; later changes are not sent until the override is cleared. The
                        // FX mappings are not part of the snapshot.
                        double vol = GetMappingVolume(map);

                        var mapXml = new XElement("mapping",
                            new XAttribute("inputno", map.InputNum),
                            new XAttribute("inputchan", map.InputChannel),
                            new XAttribute("outputno", i),
                            new XAttribute("outputchan", map.OutputChannel),
                            new XAttribute("vol", vol),
                            new XAttribute("speed", map.Speed));

                        mappings.Add(mapXml);
                    }
                }
                m_TempMappings = mappings;
            }
            SyncXml();
        }


        /// <summary>
        /// A null path becomes an empty string; both slots are always sent, slot 0 with path and
        /// slot 1 with pathReverse. The effect counts as loaded if either path is non-empty.
        /// </summary>
        public void LoadAudioEffect(string path, string pathReverse)
        {


            path = (path == null) ? string.Empty : path;
            pathReverse = (pathReverse == null) ? string.Empty : pathReverse;

            m_AudioEffectLoaded = (!string.IsNullOrEmpty(path)) || (!string.IsNullOrEmpty(pathReverse));

            XElement xml = new XElement("audio_effects_update",
                new XElement("slot", new XAttribute("no", "0"), new XAttribute("filename", path)));

            m_MainController.SendXmlString(FX_SERVER_NAME, xml.ToString());

            xml = new XElement("audio_effects_update",
                new XElement("slot", new XAttribute("no", "1"), new XAttribute("filename", pathReverse)));

            m_MainController.SendXmlString(FX_SERVER_NAME, xml.ToString());
        }

        /// <summary>
        /// Does nothing unless an effect is loaded; it plays slot 1 when the auto-transition is
        /// reversed and slot 0 otherwise.
        /// </summary>
        public void PlayAudioEffect()
        {
            if (!m_AudioEffectLoaded) return;

            m_PlayingEffect = true;

            bool bReverse = false;
            if (m_MainController != null && m_MainController.Model != null && m_MainController.Model.AutoTransParams != null) bReverse = m_MainController.Model.AutoTransParams.Reverse;

            XElement xml = new XElement("audio_effects_play",
                new XAttribute("no", bReverse ? 1 : 0),
                new XAttribute("play_rate", "1.0"));

            m_MainController.SendXmlString(FX_SERVER_NAME, xml.ToString());
        }

        /// <summary>
        /// Does nothing unless a play was sent; otherwise it sends a stop for both slots, since
        /// either one may be playing.
        /// </summary>
        public void StopAudioEffect()
        {
            if (!m_PlayingEffect) return;

            m_PlayingEffect = false;

            XElement xml = new XElement("audio_effects_stop",
                new XAttribute("no", 0));

            m_MainController.SendXmlString(FX_SERVER_NAME, xml.ToString());

            xml = new XElement("audio_effects_stop",
                new XAttribute("no", 0+1));

            m_MainController.SendXmlString(FX_SERVER_NAME, xml.ToString());
        }
        #endregion
        #endregion

        #region Communication
        /// <summary>
        /// Sends the whole state each time, not a delta: every mapping in m_Mappings and then every
        /// FX mapping, each with its computed volume and current speed.
        /// </summary>
        private void SyncXml()
        {
            if (!m_TransmitXml) return;

            // While a DuplicateOutputOnAll snapshot is set, it replaces the live table entirely.
            if (m_TempMappings != null)
            {
                m_MainController.SendXmlString(MIXER_SERVER_NAME, m_TempMappings.ToString());
                return;
            }


            var xml = new XElement("audiomixer_mappings");

            foreach (var mapping in m_Mappings)
            {
                var volume = GetMappingVolume(mapping);

                var mapXml = new XElement(
                    "mapping",
                    new XAttribute("inputno", mapping.InputNum),
                    new XAttribute("inputchan", mapping.InputChannel),
                    new XAttribute("outputno", mapping.OutputNum),
                    new XAttribute("outputchan", mapping.OutputChannel),
                    new XAttribute("vol", volume),
                    new XAttribute("speed", mapping.Speed));

                xml.Add(mapXml);
            }

            foreach (var mapping in m_fxMappings)
            {
                var volume = GetMappingVolume(mapping);

                var mapXml = new XElement(
                    "mapping",
                    new XAttribute("inputno", mapping.InputNum),
                    new XAttribute("inputchan", mapping.InputChannel),
                    new XAttribute("outputno", mapping.OutputNum),
                    new XAttribute("outputchan", mapping.OutputChannel),
                    new XAttribute("vol", volume),
                    new XAttribute("speed", mapping.Speed));

                xml.Add(mapXml);
            }

            m_MainController.SendXmlString(MIXER_SERVER_NAME, xml.ToString()); 
        }

        /// <summary>
        /// "refresh" resends the state through the UI dispatcher, and "vu_levels" replaces the VU
        /// arrays; any other name is ignored.
        /// </summary>
        void ProcessXml(XElement xml)
        {
            if (xml.Name == "refresh")
            {
                m_MainController.TheApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                               new Action(() => { SyncXml(); }));
            }
            else if (xml.Name == "vu_levels")
            {
                // Fresh arrays for each message, so rows and channels missing from it read as 0.0,
                // which is -60 dB.
                var inputVU = new double[NUM_MIXER_INPUTS + 1, MAX_CHANNELS];
                var outputVU = new double[m_NumOutputs, MAX_CHANNELS];

                foreach (var el in xml.Elements())
                {
                    double[,] vuArray = null;

                    if (el.Name == "input")
                    {
                        vuArray = inputVU;
                    }
                    else if (el.Name == "output")
                    {
                        vuArray = outputVU;
                    }

                    if (vuArray != null)
                    {
                        // An element without a "num" attribute yields -1 and is skipped, as is any
                        // index beyond the array's rows.
                        var i = (int?)el.Attribute("num") ?? -1;
                        if (i >= 0 && i < vuArray.GetLength(0))
                        {
                            for (int j = 0; j < vuArray.GetLength(1); j++)
                            {
                                // For example, <input num="3" ch0="0.5"/> sets inputVU[3,0] to
                                // about -6.02 dB and leaves the other channels of row 3 at -60.
                                vuArray[i, j] = ToDecibels((double?)el.Attribute("ch" + j) ?? 0.0);
                            }
                        }
                    }
                }

                Interlocked.Exchange(ref m_InputVuLevels, inputVU);
                Interlocked.Exchange(ref m_OutputVuLevels, outputVU);

                // A new dispatcher operation is queued only when the previous one is no longer
                // pending; a pending one will pick up the arrays swapped in above.
                if (m_DispatchedValueUpdate == null || m_DispatchedValueUpdate.Status != DispatcherOperationStatus.Pending)
                {
                    m_DispatchedValueUpdate = m_MainController.TheApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateVUs));
                }

                if (m_DispatchedRenderUpdate == null || m_DispatchedRenderUpdate.Status != DispatcherOperationStatus.Pending)
                {
                    m_DispatchedRenderUpdate = m_MainController.TheApp.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(UpdateRender));
                }
            }
        }
        #endregion
        #region XmlComm Stuff
        /// <summary>
        /// Creates the response server once; m_Initialized stays false until then.
        /// </summary>
        private void Initialize(String xmlServerName)
        {
            if (m_XmlServer == null) m_XmlServer = new Server(xmlServerName, this);
            m_Initialized = true;
        }
        bool m_Initialized = false;
        Server m_XmlServer;
        /// <summary>
        /// Drops messages that arrive before Initialize; otherwise it parses the payload as XML and
        /// passes it to the handler above.
        /// </summary>
        public override void ProcessXml(Xml msg)
        {
            if (!m_Initialized)
                return;
            var xml = XElement.Parse(msg.GetDataString());
            ProcessXml(xml);
        }
        #endregion
    }
}
