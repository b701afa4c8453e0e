/*
 * Holds one replay playlist entry: a clip cut from either a media file or a recorded track and
 * input, with its in and out points, speed, audio levels, transition settings and per-output state
 * bits. WPF binds to it through INotifyPropertyChanged and IDataErrorInfo. The timecode, volume
 * and speed setters only store the value and arm a validate flag; the string indexer later clamps
 * the value, keeps Duration equal to out minus in, and returns an error text. Save writes the
 * settings as attributes of an XML element, and Load rebuilds an item from one, restoring the
 * shared static transition defaults and marking missing media in the state bits. Those static
 * defaults are shared by all items, seed each new item in the constructors, and are overwritten by
 * every Load call.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;
using Components.UI.Config;
using Config2 = Components.UI.Config.Config2;

namespace Modules2.Replay.WPF
{
	[Serializable]
    public partial class PlayListItem : INotifyPropertyChanged, IDataErrorInfo
	{
        private double m_frame_rate;
        private string m_file_path;
        /// <summary>
        /// Track and input numbers of the recorded source; a track number of -1 means no recorded
        /// track, so GetEndTimecode falls back to the stored end timecode.
        /// </summary>
        private TrackNo_InputNo_Pair m_recorded_desc;
        private string m_id;
        private string m_name;
        private bool m_b_front_audio;
        private double m_front_audio_volume;
        /// <summary>
        /// Each m_b_validate_* flag is set by its property setter when the value changes and
        /// cleared by the indexer the first time it is asked about that property, so the clamping
        /// and error text happen once per edit.
        /// </summary>
        private bool m_b_validate_front_vol;
        private bool m_b_rear_audio;
        private double m_rear_audio_volume;
        private bool m_b_validate_rear_vol;
        private double m_in_timecode;
        private bool m_b_validate_in;
        private double m_out_timecode;
        private bool m_b_validate_out;
        private double m_start_timecode;
        private double m_end_timecode;
        private double m_speed;
        private bool m_b_validate_spd;
        private bool m_b_use_transition;
        private double m_transition_duration;
        private double m_end_time;
        private string m_transition_name;
        private double m_duration;
        private bool m_b_validate_duration;
        public string m_transition_Effectpath;
        private double m_transition_default_length;
        private bool m_transition_reverse;
        private double m_transition_multiplier;
        private double m_transition_audio_level;
        private bool m_b_transition_audio_enabled;
        private string m_effect_audio_filePath;
        /// <summary>
        /// Output bits start at bit 0, one per output as tested by IsOnOutput, and the
        /// media-missing bit sits at bit NumOutputs. The field is kept out of binary serialization
        /// and Save never writes it, so Load recomputes only the missing bit.
        /// </summary>
        [NonSerialized]
        private int m_state;
        public static readonly double m_transition_cut_duration = 0.0f;
        
        /// <summary>
        /// -1 marks each cached mask as not yet computed; once set, neither is reset, so the first
        /// computation is used for the rest of the run.
        /// </summary>
        private static int ms_media_missing_mask = -1;
        private static int ms_cameras_missing_bits = -1;

		/// <summary>
		/// These defaults are shared by every item: the constructors copy them into new items, Save
		/// writes them on each element, and each Load call overwrites them, so after loading a list
		/// the values from the last element read are in effect.
		/// </summary>
		public static double ms_default_transition_multiplier = 1.0;
		public static double ms_default_transition_duration = 0.0;
		public static string ms_transition_name = "CUT";
        public static string ms_default_transition_path = string.Empty;
        public static string ms_default_EffectAudioFilePath= string.Empty;

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The event backing field is excluded from binary serialization, so subscribers are not
        /// serialized along with the item.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
        #region UI Changed Paraneter Events

        /// <summary>
        /// Raised by the two Signal methods below; they differ only in the boolean passed to
        /// UIChangedParamEventArgs, true for scrubbing and false for a committed parameter set.
        /// </summary>
        [field: NonSerialized()]
        public event EventHandler<UIChangedParamEventArgs> UIChangedParamEvent;

        public void SignalScrubEvent(string param_name)
        {
            if (UIChangedParamEvent != null) {
                UIChangedParamEvent(this, new UIChangedParamEventArgs(param_name, true));
            }
        }

        public void SignalParamSetEvent(string param_name)
        {
            if (UIChangedParamEvent != null) {
                UIChangedParamEvent(this, new UIChangedParamEventArgs(param_name, false));
            }
        }

        #endregion
        #region Properties

        public string FilePath
        {
            get { return m_file_path; }
        }

        public TrackNo_InputNo_Pair RecordedDesc
        {
            get { return m_recorded_desc; }
        }

        /// <summary>
        /// An item with no file path refers to recorded material through RecordedDesc instead; a
        /// null and an empty path both count as no file.
        /// </summary>
        public Boolean IsNative
        {
            get { return string.IsNullOrEmpty(m_file_path); }
        }

        public double FrameRate
        {
            get { return m_frame_rate; }
            set { m_frame_rate = value; }
        }

        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                if (value != m_name) {
                    m_name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public bool FrontAudioEnabled
        {
            get { return m_b_front_audio; }
            set
            {
                if (value != m_b_front_audio) {
                    m_b_front_audio = value;
                    NotifyPropertyChanged("FrontAudioEnabled");
                }
            }
        }

        /// <summary>
        /// Like the other validated setters, this stores the value without raising PropertyChanged;
        /// the -60 to +40 dB range check happens later in the indexer.
        /// </summary>
        public double FrontAudioVolume
        {
            get { return m_front_audio_volume; }
            set
            {
                if (value != m_front_audio_volume) {
                    m_front_audio_volume = value;
                    m_b_validate_front_vol = true;
                }
            }
        }

        public bool RearAudioEnabled
        {
            get { return m_b_rear_audio; }
            set
            {
                if (value != m_b_rear_audio) {
                    m_b_rear_audio = value;
                    NotifyPropertyChanged("RearAudioEnabled");
                }
            }
        }

        public double RearAudioVolume
        {
            get { return m_rear_audio_volume; }
            set
            {
                if (value != m_rear_audio_volume) {
                    m_rear_audio_volume = value;
                    m_b_validate_rear_vol = true;
                }
            }
        }

        /// <summary>
        /// Unlike most setters here, this one raises PropertyChanged on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public string TransitionEffectPath
        {
            get { return m_transition_Effectpath; }
            set
            {
                if (value != m_transition_Effectpath)
                { m_transition_Effectpath = value; }
                NotifyPropertyChanged("TransitionEffectPath");
            }
        }

        public string EffectAudioFilePath
        {
            get { return m_effect_audio_filePath; }
            set
            {
                if (value != m_effect_audio_filePath)
                { m_effect_audio_filePath = value; }
                NotifyPropertyChanged("EffectAudioFilePath");
            }
        }

        /// <summary>
        /// Auto-property with no change notification; Save and Load carry it as the
        /// effect_reverse_audio_filepath attribute.
        /// </summary>
        public string EffectReverseAudioFilePath
        {
            get;
            set;
        }
               
        public string TransitionName
        {
            get { return m_transition_name; }
            set
            {
                if (value != m_transition_name) {
                    m_transition_name = value;
                    NotifyPropertyChanged("TransitionName");
                }
            }
        }

        /// <summary>
        /// Changing the default length rescales TransitionDuration with the current multiplier,
        /// keeping duration = multiplier × default length; with a multiplier of 1.5 and a new
        /// length of 2.0 the duration becomes 3.0.
        /// </summary>
        public double TransitionDefaultLength
        {
            get { return m_transition_default_length; }
            set
            {
                if (value != m_transition_default_length) {
                    m_transition_default_length = value;

                    m_transition_duration = m_transition_multiplier * m_transition_default_length;
                    NotifyPropertyChanged("TransitionDuration");
                    NotifyPropertyChanged("TransitionDefaultLength");
                }
            }
        }

        /// <summary>
        /// The early return skips both notifications when unchanged; otherwise the duration is
        /// recomputed from the new multiplier, e.g. 0.5 × a default length of 4.0 gives 2.0.
        /// </summary>
        public double TransitionMultiplier
        {
            get { return m_transition_multiplier; }
            set
            {
                if (m_transition_multiplier == value) { return; }
                m_transition_multiplier = value;

                m_transition_duration = m_transition_multiplier * m_transition_default_length;

                NotifyPropertyChanged("TransitionMultiplier");
                NotifyPropertyChanged("TransitionDuration");
            }
        }

        public bool TransitionReverse
        {
        	get { return m_transition_reverse; }
        	set
        	{
        		if ( value != m_transition_reverse )
        		{
        			m_transition_reverse = value;
        			NotifyPropertyChanged("TransitionReverse");
        		}
        	}
        }

        #endregion
        #region IDateErrorInfo Members

        /// <summary>
        /// Called by WPF data binding with a property name after a bound value is written. For the
        /// validated properties it clamps the stored value into range, raises PropertyChanged so
        /// the view shows the corrected value, and returns the error text or null. Each branch acts
        /// only while its validate flag is set, so a later call for the same name returns null even
        /// after an error was reported.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string change_error = null;

                // In is clamped into [start, out]: with start 12, out 30 and a typed in of 10, in
                // becomes 12 and "In point before start timecode." is returned.
                if (name == "InTimecode") {
                    if (m_b_validate_in) {
                        m_b_validate_in = false;
                        if (m_in_timecode < m_start_timecode) {
                            m_in_timecode = m_start_timecode;
                            change_error = "In point before start timecode.";
                        }
                        else if (m_in_timecode > m_out_timecode) {
                            m_in_timecode = m_out_timecode;
                            change_error = "In point after out point.";
                        }
                        NotifyPropertyChanged("InTimecode");

                        // Duration is resynced to out minus in after every in edit, clamped or
                        // not, so the Duration field follows the in point.
                        var n_duration = m_out_timecode - m_in_timecode;
                        if (n_duration != m_duration) {
                            m_duration = n_duration;
                            NotifyPropertyChanged("Duration");
                        }
                    }
                }
                else if (name == "OutTimecode") {
                    if (m_b_validate_out) {
                        m_b_validate_out = false;
                        double n_end_timecode = GetEndTimecode();
                        // The out edit is checked against the end first, then against in. Duration
                        // is then kept equal to out minus in.
                        if (m_out_timecode > n_end_timecode) {
                            m_out_timecode = n_end_timecode;
                            change_error = "Out point after end timecode.";
                        }
                        else if (m_out_timecode < m_in_timecode) {
                            m_out_timecode = m_in_timecode;
                            change_error = "Out point before in point.";
                        }
                        NotifyPropertyChanged("OutTimecode");

                        var n_duration = m_out_timecode - m_in_timecode;
                        if (n_duration != m_duration) {
                            m_duration = n_duration;
                            NotifyPropertyChanged("Duration");
                        }
                    }
                }
                else if (name == "Duration") {
                    // A typed duration is applied by moving the out point. When that would pass
                    // the end of the source, the excess is taken from the in point instead, and
                    // only when the in point also hits the start is the duration cut short.
                    if (m_b_validate_duration) {
                        m_b_validate_duration = false;
                        // Zero counts here too: the out point is snapped to the in point and the
                        // same "Negative duration." text is returned.
                        if (m_duration <= 0.0) {
                            if (m_out_timecode != m_in_timecode) {
                                m_out_timecode = m_in_timecode;
                                NotifyPropertyChanged("OutTimecode");
                            }
                            m_duration = 0.0;
                            change_error = "Negative duration.";
                        }
                        else {
                            // Worked example with start 0, in 10, out 20 and end 25: a new
                            // duration of 20 gives delta 10, so out would be 30. The 5 past the
                            // end moves in back to 5 and out stays at 25, keeping 20 = 25 - 5.
                            var n_temp_duration = m_out_timecode - m_in_timecode;
                            double n_delta = m_duration - n_temp_duration;
                            if (n_delta != 0) {
                                double temp_out = m_out_timecode;
                                double n_end_timecode = GetEndTimecode();
                                m_out_timecode += n_delta;
                                if (m_out_timecode > n_end_timecode) {
                                    n_delta = m_out_timecode - n_end_timecode;
                                    m_out_timecode = n_end_timecode;
                                    double n_temp_tc = m_in_timecode;
                                    m_in_timecode -= n_delta;
                                    // Had start been 8 in that example, in stops at 8, the error
                                    // is set, and the duration below is reduced to 25 - 8 = 17.
                                    if (m_in_timecode < m_start_timecode) {
                                        m_in_timecode = m_start_timecode;
                                        change_error = "Duration greater than max.";
                                    }
                                    if (n_temp_tc != m_in_timecode) { NotifyPropertyChanged("InTimecode"); }								
                                }
                                if (temp_out != m_out_timecode) { NotifyPropertyChanged("OutTimecode"); }
                                // Without an error the requested duration already equals out minus
                                // in, so it is recomputed only when clamping shortened it.
                                if (change_error != null) { m_duration = m_out_timecode - m_in_timecode; }
                            }
                        }									
                        NotifyPropertyChanged("Duration");
                    }
                }

                else if (name == "FrontAudioVolume") {
                    // Clamping through the property rather than the field re-arms the validate
                    // flag, so the next lookup for this name runs again, finds the value in range
                    // and returns null.
                    if (m_b_validate_front_vol) {
                        m_b_validate_front_vol = false;
                        double front_vol = this.FrontAudioVolume;

                        if (front_vol < -60.0f) {
                            this.FrontAudioVolume = -60.0f;
                            change_error = "Volume lower than -60 dB";
                        }
                        else if (front_vol > 40.0f) {
                            this.FrontAudioVolume = 40.0f;
                            change_error = "Volume higher than +40 dB";
                        }
                        NotifyPropertyChanged("FrontAudioVolume");
                    }
                }

                else if (name == "RearAudioVolume") {
                    // The rear volume keeps the same -60 to +40 dB range and the same re-arming
                    // through its property as the front volume.
                    if (m_b_validate_rear_vol) {
                        m_b_validate_rear_vol = false;
                        double rear_vol = this.RearAudioVolume;

                        if (rear_vol < -60.0f) {
                            this.RearAudioVolume = -60.0f;
                            change_error = "Volume lower than -60 dB";
                        }
                        else if (rear_vol > 40.0f) {
                            this.RearAudioVolume = 40.0f;
                            change_error = "Volume higher than +40 dB";
                        }
                        NotifyPropertyChanged("RearAudioVolume");
                    }
                }

                else if (name == "Speed") {
                    // Range is 10 to 400, that is one tenth to four times normal rate, since 100
                    // is normal speed in GetDuration.
                    if (m_b_validate_spd) {
                        m_b_validate_spd = false;
                        double n_speed = this.Speed;
                        if (n_speed < 10.0f) {
                            this.Speed = 10.0f;
                            change_error = "Speed less than 10";
                        }
                        else if (n_speed > 400.0f) {
                            this.Speed = 400.0f;
                            change_error = "Speed greater than 4x";
                        }
                        NotifyPropertyChanged("Speed");
                    }
                }

                return change_error;
            }
        }


        
        /// <summary>
        /// No whole-object error is ever reported; all messages come from the per-property indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// For recorded material the end comes from the application model's track info at the time
        /// of the call rather than from the stored end, so out and duration checks use the track
        /// end as the model currently reports it.
        /// </summary>
        protected double GetEndTimecode()
        {
            if (-1 != m_recorded_desc.m_track_no) {
                double n_start_timecode, n_end_timecode;
                (System.Windows.Application.Current as App).Model.GetTrackInfo(m_recorded_desc.m_track_no, out n_start_timecode, out n_end_timecode);
                return n_end_timecode;
            }
            return m_end_timecode;
        }

        /// <summary>
        /// Stores the value and arms validation only; PropertyChanged for this name is raised when
        /// the indexer checks "InTimecode".
        /// </summary>
        public double InTimecode
        {
            get { return m_in_timecode; }
            set
            {
                if (value != m_in_timecode) {
                    m_in_timecode = value;
                    m_b_validate_in = true;
                }
            }
        }

        /// <summary>
        /// Same store-and-arm pattern; the indexer then clamps out to the source end first and to
        /// the in point second.
        /// </summary>
        public double OutTimecode
        {
            get { return m_out_timecode; }
            set
            {
                if (value != m_out_timecode) {
                    m_out_timecode = value;
                    m_b_validate_out = true;
                }
            }
        }

        /// <summary>
        /// A typed duration is honored in the indexer's "Duration" branch, which may move the out
        /// and in points to fit it.
        /// </summary>
        public double Duration
        {
            get { return m_duration; }
            set
            {
                if (value != m_duration) {
                    m_duration = value;
                    m_b_validate_duration = true;
                }
            }
        }

        /// <summary>
        /// Span of the whole source between the stored start and end, e.g. start 5 and end 65 give
        /// 60.
        /// </summary>
        public double MaxDuration
        {
            get
            {
                return (m_end_timecode - m_start_timecode);
            }
        }

        public double StartTimecode
        {
            get { return m_start_timecode; }
        }

        public double EndTimecode
        {
            get { return m_end_timecode; }
        }

        /// <summary>
        /// Stored as a percentage of normal speed, 100 meaning normal rate; setting it only arms
        /// validation, and the indexer enforces the range.
        /// </summary>
        public double Speed
        {
            get { return m_speed; }
            set
            {
                if (value != m_speed) {
                    m_speed = value;
                    m_b_validate_spd = true;
                }
            }
        }

        public bool UseTransition
        {
            get { return m_b_use_transition; }
            set
            {
                if (value != m_b_use_transition) {
                    m_b_use_transition = value;
                    NotifyPropertyChanged("UseTransition");
                }
            }
        }

        /// <summary>
        /// Setting the duration directly derives the multiplier from it, the inverse of the two
        /// setters above: a duration of 3.0 over a default length of 2.0 gives 1.5.
        /// </summary>
        public double TransitionDuration
        {
            get { return m_transition_duration; }
            set
            {
                if (value != m_transition_duration) {
                    m_transition_duration = value;

                    // The division is skipped when the default length is exactly zero.
                    if (0.0 == m_transition_default_length) {
                        m_transition_multiplier = 1.0; // Don't know multiplier yet, just assume 1.0.
                    }
                    else {
                        m_transition_multiplier = m_transition_duration / m_transition_default_length;
                    }

                    NotifyPropertyChanged("TransitionMultiplier");
                    NotifyPropertyChanged("TransitionDuration");
                }
            }
        }

        /// <summary>
        /// Initialised by the constructors to out minus in; nothing in this class recomputes it
        /// when in, out or speed change.
        /// </summary>
        public double EndTime
        {
            get { return m_end_time; }
            set
            {
                if (value != m_end_time) {
                    m_end_time = value;
                    NotifyPropertyChanged("EndTime");
                }
            }
        }

        public double TransitionAudioLevel
        {
            get { return m_transition_audio_level; }
            set
            {
                if (value != m_transition_audio_level) {
                    m_transition_audio_level = value;
                    NotifyPropertyChanged("TransitionAudioLevel");
                }
            }
        }

        public bool TransitionAudioEnabled
        {
            get { return m_b_transition_audio_enabled; }
            set
            {
                if (value != m_b_transition_audio_enabled) {
                    m_b_transition_audio_enabled = value;
                    NotifyPropertyChanged("TransitionAudioEnabled");
                }
            }
        }

        [NonSerializedProperty]
        public int State
        {
            get { return m_state; }
            set
            {
                if (value != m_state) {
                    m_state = value;
                    NotifyPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Output n is on when bit n is set: for State 5 (binary 101), outputs 0 and 2 are on and
        /// output 1 is off.
        /// </summary>
        public bool IsOnOutput(int output)
        {
            int n_mask = 1 << output;
            return (0 != (m_state & n_mask));
        }

        #endregion
        #region Functions

        /// <summary>
        /// Play length of the in-to-out span at the current speed: in 10 and out 20 at speed 50
        /// give 10 × 100/50 = 20, and at speed 200 they give 5.
        /// </summary>
        public double GetDuration()
        {
            double n_speed = m_speed;
            // A zero or negative speed returns 0 instead of dividing by zero or yielding a
            // negative length.
            if (Double.Epsilon >= n_speed) { return 0.0; }

            double n_duration_multiplier = 100.0 / n_speed;
            return ((m_out_timecode - m_in_timecode) * n_duration_multiplier);
        }

        /// <summary>
        /// Direct update that bypasses the validate flag and the indexer: it only refuses an in
        /// point past the out point, then resyncs duration and notifies. When the flag is true it
        /// also raises UIChangedParamEvent as a parameter set named "In".
        /// </summary>
        public void UpdateIn(double in_timecode, bool b_signal_param_set)
        {
            if (in_timecode > m_out_timecode) { return; }

            m_in_timecode = in_timecode;
            NotifyPropertyChanged("InTimecode");

            m_duration = m_out_timecode - m_in_timecode;
            NotifyPropertyChanged("Duration");

            if (b_signal_param_set) { SignalParamSetEvent("In"); }
        }
        
        /// <summary>
        /// Mirror of UpdateIn for the out point: an out point before in is ignored without notice;
        /// otherwise out and duration are updated, and "Out" is optionally signaled.
        /// </summary>
        public void UpdateOut(double out_timecode, bool b_signal_param_set)
        {
            if (out_timecode < m_in_timecode) { return; }

            m_out_timecode = out_timecode;
            NotifyPropertyChanged("OutTimecode");

            m_duration = m_out_timecode - m_in_timecode;
            NotifyPropertyChanged("Duration");

            if (b_signal_param_set) { SignalParamSetEvent("Out"); }
        }

        /// <summary>
        /// Switches the recorded input and the item ID; only an ID change raises PropertyChanged,
        /// and the input number changes silently.
        /// </summary>
        public void UpdateMulticlipAngle(int angle, string id)
        {
            if (angle != m_recorded_desc.m_input_no) { m_recorded_desc.m_input_no = angle; }
            if (id != m_id) {
                m_id = id;
                NotifyPropertyChanged("ID");
            }
        }
        #endregion
        #region Serialization

        /// <summary>
        /// Writes each persistent setting as an attribute on the given element, replacing any
        /// attribute of the same name; State and the validate flags are not written.
        /// </summary>
        public void Save(Config2.Show show, XElement playlist_elt)
        {
            playlist_elt.SetAttributeValue("id", m_id);
            playlist_elt.SetAttributeValue("name", m_name);
            playlist_elt.SetAttributeValue("frame_rate", m_frame_rate);
            playlist_elt.SetAttributeValue("front_audio", m_b_front_audio);
            playlist_elt.SetAttributeValue("front_audio_volume", m_front_audio_volume);
            playlist_elt.SetAttributeValue("rear_audio", m_b_rear_audio);
            playlist_elt.SetAttributeValue("rear_audio_volume", m_rear_audio_volume);
            playlist_elt.SetAttributeValue("in", m_in_timecode);
            playlist_elt.SetAttributeValue("out", m_out_timecode);
            playlist_elt.SetAttributeValue("start", m_start_timecode);
            playlist_elt.SetAttributeValue("end", m_end_timecode);
            playlist_elt.SetAttributeValue("speed", m_speed);
            playlist_elt.SetAttributeValue("use_transition", m_b_use_transition);
            playlist_elt.SetAttributeValue("transition", m_transition_duration);
            playlist_elt.SetAttributeValue("end_time", m_end_time);
            // File paths pass through the show to get their stored form. A null path writes a null
            // value, which makes SetAttributeValue remove the attribute, so Load reads it back as
            // null and the item again has no file path.
            playlist_elt.SetAttributeValue("file_path", null == m_file_path ? null : show.ToSerializePath(m_file_path));
            playlist_elt.SetAttributeValue("track_num", m_recorded_desc.m_track_no);
            playlist_elt.SetAttributeValue("input_num", m_recorded_desc.m_input_no);
            playlist_elt.SetAttributeValue("transition_path", this.m_transition_Effectpath);
            playlist_elt.SetAttributeValue("transition_default_path", PlayListItem.ms_default_transition_path);
            playlist_elt.SetAttributeValue("transition_default_name", PlayListItem.ms_transition_name);
            playlist_elt.SetAttributeValue("effect_audio_default_path", PlayListItem.ms_default_EffectAudioFilePath);
            // This writes the shared default multiplier, not this item's multiplier. On load the
            // per-item multiplier is rebuilt from the transition duration and default length.
            playlist_elt.SetAttributeValue("transition_multiplier", PlayListItem.ms_default_transition_multiplier);
            playlist_elt.SetAttributeValue("effect_audio_filepath", EffectAudioFilePath);
            playlist_elt.SetAttributeValue("effect_reverse_audio_filepath", EffectReverseAudioFilePath);
            playlist_elt.SetAttributeValue("transition_name", m_transition_name);
            playlist_elt.SetAttributeValue("transition_default_length", m_transition_default_length);
            playlist_elt.SetAttributeValue("reverse", m_transition_reverse);
            playlist_elt.SetAttributeValue("transition_audio_level", m_transition_audio_level);
            playlist_elt.SetAttributeValue("transition_audio_enabled", m_b_transition_audio_enabled);
        }

        /// <summary>
        /// Rebuilds an item from an element written by Save, using the show to turn stored paths
        /// into local ones and to check for missing media or cameras. Missing attributes cast to
        /// null and take the defaults after ??, for example speed 100, both audio channels on, and
        /// track and input -1.
        /// </summary>
        public static PlayListItem Load(Config2.Show show, XElement playlist_elt)
        {
            PlayListItem playlist_item = new PlayListItem();

            playlist_item.m_id = (string)playlist_elt.Attribute("id");
            playlist_item.m_name = (string)playlist_elt.Attribute("name");

            playlist_item.m_frame_rate = (double?)playlist_elt.Attribute("frame_rate") ?? 1.0;
            playlist_item.m_b_front_audio = (bool?)playlist_elt.Attribute("front_audio") ?? true;
            playlist_item.m_front_audio_volume = (double?)playlist_elt.Attribute("front_audio_volume") ?? 0.0;
            playlist_item.m_b_rear_audio = (bool?)playlist_elt.Attribute("rear_audio") ?? true;
            playlist_item.m_rear_audio_volume = (double?)playlist_elt.Attribute("rear_audio_volume") ?? 0.0;
            playlist_item.m_in_timecode = (double?)playlist_elt.Attribute("in") ?? 0.0;
            playlist_item.m_out_timecode = (double?)playlist_elt.Attribute("out") ?? 0.0;
            playlist_item.m_start_timecode = (double?)playlist_elt.Attribute("start") ?? 0.0;
            playlist_item.m_end_timecode = (double?)playlist_elt.Attribute("end") ?? 0.0;
            playlist_item.m_speed = (double?)playlist_elt.Attribute("speed") ?? 100.0;
            playlist_item.m_b_use_transition = (bool?)playlist_elt.Attribute("use_transition") ?? true;
            playlist_item.m_transition_duration = (double?)playlist_elt.Attribute("transition") ?? ms_default_transition_duration;
            playlist_item.m_end_time = (double?)playlist_elt.Attribute("end_time") ?? 0.0;

            playlist_item.m_file_path = (string)playlist_elt.Attribute("file_path");
            // A value of -1 here keeps GetEndTimecode on the stored end and skips the camera check
            // below.
            playlist_item.m_recorded_desc.m_track_no = (int?)playlist_elt.Attribute("track_num") ?? -1;
            playlist_item.m_recorded_desc.m_input_no = (int?)playlist_elt.Attribute("input_num") ?? -1;

            playlist_item.m_transition_Effectpath = (string)playlist_elt.Attribute("transition_path");
            playlist_item.EffectAudioFilePath = (string)playlist_elt.Attribute("effect_audio_filepath");
            playlist_item.EffectReverseAudioFilePath = (string)playlist_elt.Attribute("effect_reverse_audio_filepath");
            playlist_item.m_transition_name = (string)playlist_elt.Attribute("transition_name");
            playlist_item.m_transition_default_length = (double?)playlist_elt.Attribute("transition_default_length") ?? 0.0;
            playlist_item.m_transition_reverse = (bool?)playlist_elt.Attribute("reverse") ?? false;
            // Example: a stored transition of 3.0 with a default length of 2.0 gives a multiplier
            // of 1.5. Duration is likewise derived from out minus in rather than read.
            playlist_item.m_transition_multiplier = (0.0 == playlist_item.m_transition_default_length) ? 1.0 : playlist_item.m_transition_duration / playlist_item.m_transition_default_length;
            playlist_item.m_duration = playlist_item.m_out_timecode - playlist_item.m_in_timecode;

            playlist_item.m_transition_audio_level = (double?)playlist_elt.Attribute("transition_audio_level") ?? 0.0;
            playlist_item.m_b_transition_audio_enabled = (bool?)playlist_elt.Attribute("transition_audio_enabled") ?? false;
            // Each load overwrites the shared defaults that new items are seeded from; a missing
            // attribute sets these paths and the name to null, not back to their initial values.
            PlayListItem.ms_default_transition_path = (string)playlist_elt.Attribute("transition_default_path");
            PlayListItem.ms_transition_name = (string)playlist_elt.Attribute("transition_default_name");
            ms_default_transition_multiplier = (double?)playlist_elt.Attribute("transition_multiplier") ?? 1.0;
            PlayListItem.ms_default_EffectAudioFilePath = (string)playlist_elt.Attribute("effect_audio_default_path");


            // A file item whose path conversion sets the dirty flag gets the media-missing bit; a
            // recorded item with a non-negative input gets that bit when its camera is in the
            // missing-drive set.
            if (!string.IsNullOrEmpty(playlist_item.m_file_path)) {
                bool b_dirty = false;
                playlist_item.m_file_path = show.ToNativePath (playlist_item.m_file_path, out b_dirty);
                if (b_dirty) { playlist_item.m_state |= GetMediaMissingMask(); }
            }
            else if (0 <= playlist_item.m_recorded_desc.m_input_no) {
                playlist_item.m_state |= GetCameraStateMask(playlist_item.m_recorded_desc.m_input_no, show);
            }

            return playlist_item;
        }

        /// <summary>
        /// Same attribute reads and defaults as the overload above but without a show: the file
        /// path is kept exactly as stored, no missing-media bits are set, and the transition audio
        /// level and enabled flag keep their field defaults of 0 and false.
        /// </summary>
        public static PlayListItem Load(XElement playlist_elt)
        {
            PlayListItem playlist_item = new PlayListItem();

            playlist_item.m_id = (string)playlist_elt.Attribute("id");
            playlist_item.m_name = (string)playlist_elt.Attribute("name");

            playlist_item.m_frame_rate = (double?)playlist_elt.Attribute("frame_rate") ?? 1.0;
            playlist_item.m_b_front_audio = (bool?)playlist_elt.Attribute("front_audio") ?? true;
            playlist_item.m_front_audio_volume = (double?)playlist_elt.Attribute("front_audio_volume") ?? 0.0;
            playlist_item.m_b_rear_audio = (bool?)playlist_elt.Attribute("rear_audio") ?? true;
            playlist_item.m_rear_audio_volume = (double?)playlist_elt.Attribute("rear_audio_volume") ?? 0.0;
            playlist_item.m_in_timecode = (double?)playlist_elt.Attribute("in") ?? 0.0;
            playlist_item.m_out_timecode = (double?)playlist_elt.Attribute("out") ?? 0.0;
            playlist_item.m_start_timecode = (double?)playlist_elt.Attribute("start") ?? 0.0;
            playlist_item.m_end_timecode = (double?)playlist_elt.Attribute("end") ?? 0.0;
            playlist_item.m_speed = (double?)playlist_elt.Attribute("speed") ?? 100.0;
            playlist_item.m_b_use_transition = (bool?)playlist_elt.Attribute("use_transition") ?? true;
            playlist_item.m_transition_duration = (double?)playlist_elt.Attribute("transition") ?? ms_default_transition_duration;
            playlist_item.m_end_time = (double?)playlist_elt.Attribute("end_time") ?? 0.0;

            playlist_item.m_file_path = (string)playlist_elt.Attribute("file_path");
            playlist_item.m_recorded_desc.m_track_no = (int?)playlist_elt.Attribute("track_num") ?? -1;
            playlist_item.m_recorded_desc.m_input_no = (int?)playlist_elt.Attribute("input_num") ?? -1;

            playlist_item.m_transition_Effectpath = (string)playlist_elt.Attribute("transition_path");
            playlist_item.EffectAudioFilePath = (string)playlist_elt.Attribute("effect_audio_filepath");
            playlist_item.EffectReverseAudioFilePath = (string)playlist_elt.Attribute("effect_reverse_audio_filepath");
            playlist_item.m_transition_name = (string)playlist_elt.Attribute("transition_name");
            playlist_item.m_transition_default_length = (double?)playlist_elt.Attribute("transition_default_length") ?? 0.0;
            playlist_item.m_transition_reverse = (bool?)playlist_elt.Attribute("reverse") ?? false;
            playlist_item.m_transition_multiplier = (0.0 == playlist_item.m_transition_default_length) ? 1.0 : playlist_item.m_transition_duration / playlist_item.m_transition_default_length;
            playlist_item.m_duration = playlist_item.m_out_timecode - playlist_item.m_in_timecode;



            PlayListItem.ms_default_transition_path = (string)playlist_elt.Attribute("transition_default_path");
            PlayListItem.ms_transition_name = (string)playlist_elt.Attribute("transition_default_name");
            ms_default_transition_multiplier = (double?)playlist_elt.Attribute("transition_multiplier") ?? 1.0;
            PlayListItem.ms_default_EffectAudioFilePath = (string)playlist_elt.Attribute("effect_audio_default_path");
            

            return playlist_item;
        }

        /// <summary>
        /// Computes the media-missing bit once: with a model reporting 4 outputs the mask is 16,
        /// bit 4, just past the bits IsOnOutput tests for outputs 0 to 3. Without a model it caches
        /// 0, and the bit stays 0 for the rest of the run.
        /// </summary>
        public static int GetMediaMissingMask()
		{
			if( -1 == ms_media_missing_mask )
			{
				ms_media_missing_mask = 0;
				var main_model = ( System.Windows.Application.Current as App ).Model;
				if( null != main_model ) { ms_media_missing_mask |= ( 1 << main_model.NumOutputs ); }
			}
			return ms_media_missing_mask;
		}

		/// <summary>
		/// Used by the recorded-track constructor; if this is the first call, passing no show
		/// leaves the cached missing-camera bits at 0.
		/// </summary>
		private static int GetCameraStateMask(int input_no)
		{
			return GetCameraStateMask(input_no, null);
		}

		/// <summary>
		/// Returns the media-missing mask when the given input's bit is in the cached
		/// missing-camera set, and 0 otherwise.
		/// </summary>
		public static int GetCameraStateMask(int input_no, Config2.Show show)
        {

            // The set is built only on the first call, from the show given then; later calls with
            // another show reuse it. Each value i from the list sets bit i - 1, so 3 sets bit 2
            // (value 4).
            if (-1 == ms_cameras_missing_bits) {
                ms_cameras_missing_bits = 0;
                if (null != show) {
                    foreach (int i in show.GetRecordedInputsMissingDrives()) {
                        ms_cameras_missing_bits |= 1 << (i - 1);
                    }
                }
            }

            int n_mask = 1 << input_no;
            return (0 == (ms_cameras_missing_bits & n_mask) ? 0 : GetMediaMissingMask());
        }

        #endregion
        #region Constructors
		
		/// <summary>
		/// Builds an item for a media file with no recorded source (track and input -1), at speed
		/// 100 with both audio channels on at 0 dB, and with transition settings copied from the
		/// shared static defaults.
		/// </summary>
		public PlayListItem( string file_path
		                   , double framerate
		                   , string id
		                   , string name
		                   , double starttc
		                   , double endtc
		                   , double intc
		                   , double outtc
		                   )
		{
            m_recorded_desc.m_track_no = m_recorded_desc.m_input_no = -1;
            m_file_path = file_path;
            m_frame_rate = framerate;
            m_id = id;
            m_name = name;
            m_start_timecode = starttc;
            m_end_timecode = endtc;
            m_in_timecode = intc;
            m_out_timecode = outtc;
            
            m_duration = m_out_timecode - m_in_timecode;

            m_b_front_audio = true;
            m_front_audio_volume = 0.0;
            m_b_rear_audio = true;
            m_rear_audio_volume = 0.0;

            m_speed = 100.0;
            
            // Any default transition name other than "CUT" turns transitions on for the new item.
            m_b_use_transition = (ms_transition_name != "CUT");
            m_transition_Effectpath = ms_default_transition_path;
            m_transition_name = ms_transition_name; 
            m_effect_audio_filePath = ms_default_EffectAudioFilePath;
            m_transition_reverse = false;
            m_transition_multiplier = ms_default_transition_multiplier;
            m_transition_default_length = ms_default_transition_duration;
            // Duration starts as multiplier × default length, e.g. 1.0 × 0.5 = 0.5.
            m_transition_duration = m_transition_multiplier * m_transition_default_length;

            m_transition_audio_level = 0.0;
            m_b_transition_audio_enabled = true;

            // End time starts as the in-to-out span, which matches GetDuration only at the speed
            // of 100 set above.
            m_end_time = m_out_timecode - m_in_timecode;
		}

		/// <summary>
		/// Builds an item for recorded material: the file path is null, so IsNative is true, and
		/// the given track and camera go into RecordedDesc. It is otherwise seeded the same way as
		/// the file constructor.
		/// </summary>
		public PlayListItem( int track_no
						   , int camera_no
		                   , double framerate
		                   , string id
		                   , string name
		                   , double starttc
		                   , double endtc
		                   , double intc
		                   , double outtc
		                   )
		{
            m_file_path = null;
            m_recorded_desc.m_track_no = track_no;
            m_recorded_desc.m_input_no = camera_no;
            m_frame_rate = framerate;
            m_id = id;
            m_name = name;
            m_start_timecode = starttc;
            m_end_timecode = endtc;
            m_in_timecode = intc;
            m_out_timecode = outtc;
            
            m_duration = m_out_timecode - m_in_timecode;

            m_b_front_audio = true;
            m_front_audio_volume = 0.0;
            m_b_rear_audio = true;
            m_rear_audio_volume = 0.0;

            m_speed = 100.0;
            
            m_b_use_transition = (ms_transition_name != "CUT");
            m_transition_Effectpath = ms_default_transition_path;
            m_transition_name = ms_transition_name;
            m_effect_audio_filePath = ms_default_EffectAudioFilePath;
            m_transition_reverse = false;
            m_transition_multiplier = ms_default_transition_multiplier;
            m_transition_default_length = ms_default_transition_duration;
            m_transition_duration = m_transition_multiplier * m_transition_default_length;

            m_transition_audio_level = 0.0;
            m_b_transition_audio_enabled = true;

            m_end_time = m_out_timecode - m_in_timecode;

            // A non-negative camera number picks up the media-missing bit when that camera is in
            // the missing-drive set.
            if (0 <= camera_no)  { m_state |= GetCameraStateMask(camera_no); }
		}

		/// <summary>
		/// Copies another item field by field; duration is recomputed from the copied in and out
		/// points, and the path properties go through their setters, which raise PropertyChanged
		/// before any handler can be attached.
		/// </summary>
		public PlayListItem(PlayListItem rhs)
		{
            m_recorded_desc.m_track_no = rhs.m_recorded_desc.m_track_no;
            m_recorded_desc.m_input_no = rhs.m_recorded_desc.m_input_no;
            m_file_path = rhs.m_file_path;
            m_frame_rate = rhs.m_frame_rate;
            m_id = rhs.m_id;
            m_name = rhs.m_name;
            m_start_timecode = rhs.m_start_timecode;
            m_end_timecode = rhs.m_end_timecode;
            m_in_timecode = rhs.m_in_timecode;
            m_out_timecode = rhs.m_out_timecode;

            m_duration = m_out_timecode - m_in_timecode;

            m_b_front_audio = rhs.m_b_front_audio;
            m_front_audio_volume = rhs.m_front_audio_volume;
            m_b_rear_audio = rhs.m_b_rear_audio;
            m_rear_audio_volume = rhs.m_rear_audio_volume;

            m_speed = rhs.m_speed;
            m_b_use_transition = rhs.m_b_use_transition;
            m_transition_duration = rhs.m_transition_duration;
            m_transition_name = rhs.m_transition_name;
            m_transition_default_length = rhs.m_transition_default_length;
            m_transition_reverse = false;
            m_transition_multiplier = rhs.m_transition_multiplier;

            m_transition_audio_level = rhs.m_transition_audio_level;
            m_b_transition_audio_enabled = rhs.m_b_transition_audio_enabled;

            TransitionEffectPath = rhs.TransitionEffectPath;
            EffectAudioFilePath = rhs.EffectAudioFilePath;
            EffectReverseAudioFilePath = rhs.EffectReverseAudioFilePath;

            m_end_time = rhs.m_end_time;
		}

		/// <summary>
		/// Used by the first Load overload, which fills the fields straight after construction.
		/// </summary>
		private PlayListItem()
		{ }

		#endregion
	}
}
