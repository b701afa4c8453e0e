/*
 * View-model for one audio mixer input channel. It holds the channel's levels, flags, gain,
 * routing, pan, noise gate, EQ and compressor, and keeps each value in step with a global shortcut
 * state under the key ShortcutsPrefix plus a suffix. Most level and flag setters end by raising
 * InputChanged so listeners can push the new configuration onward. A follow mechanism mutes this
 * input unless one of its chosen source columns is unmuted, fed by FollowSources and FollowInfo.
 * The flag _SendFollowChanges stops follow-source lists that arrive from shortcuts from being
 * published straight back.
 */
using Components.UI.Ext.Settings;
using Components.UI.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.AudioMixer;
using Framework.UI.Video.Settings;
using FrameWork.Versions.CLR;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Input;
using FrameWork.Win32Utilities;
using static FrameWork.Data.AudioMixer.ui_configuration;

namespace Components.UI.AudioMixer
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;

    /// <summary>
    /// Implements IAudioStream as an input stream: IsOutput always returns false.
    /// ProcessShortcutsPrefixChanged wires the shortcut handlers to the prefix, and setters publish
    /// state under that same prefix, so the prefix decides which shortcut keys this instance reads
    /// and writes.
    /// </summary>
    public class InputStream : ViewModel, IAudioStream
    {
        private string _Id;
        private int _Index;
        private Types.input_type _InputType;
        private float _FaderLevelDb;
        private bool _Mute;
        private bool _Solo;
        private bool _SkypeTalkback;
        private bool _Talk;
        private bool _Follow;
        /// <summary>
        /// Column indices of the sources this input follows. ProcessCollectionChanged publishes
        /// this list by column Id, and UpdateMuteForFollow reads it.
        /// </summary>
        private ThreadSafeObservableCollection<int> _FollowSources;
        private ThreadSafeObservableCollection<double> _Gain;
        private float _AudioDelay;
        private ThreadSafeObservableCollection<float> _Pan;
        private ThreadSafeList<Types.input_type> _SupportedTypes;
        private ThreadSafeObservableCollection<ulong> _RoutingMasks;
        private float _Pan0;
        private float _Pan1;
        private AudioMacroData _MacroData;
        private float _NoiseGateThreshold;
        private bool _IsNoiseGateEnabled;
        private ThreadSafeList<int> _SlaveIndicies;
        private bool _IsIpSource;
        private int _SourceIndex;
        private string _DisplayName;
        private Eq _Eq;
        private Compressor _Compressor;
        /// <summary>
        /// Eight VU readings, each starting at -59.8. Only the getter and setter below use this
        /// field.
        /// </summary>
        private ThreadSafeObservableCollection<double> _GainVus = new ThreadSafeObservableCollection<double> { -59.8, -59.8, -59.8, -59.8, -59.8, -59.8, -59.8, -59.8 };
        private  double _Vu1Level = -60;
        private  double _Vu2Level = -60;
        private bool _ShowClippingWarning;

        /// <summary>
        /// While false, edits to FollowSources are not published to shortcuts and do not recompute
        /// the follow mute in ProcessCollectionChanged. Code that sets it false must call
        /// UpdateMuteForFollow itself.
        /// </summary>
        private bool _SendFollowChanges = true;

        private bool _MuteForFollow;

        private bool _IsMic;
        /// <summary>
        /// -1 means no direct source. Any negative value assigned later also forces SkypeTalkback
        /// off.
        /// </summary>
        private int _TalkShowDirectSource = -1;
        private bool _UnmutingForFollow;
        /// <summary>
        /// Keyed by source column index. UpdateMuteForFollow compares these keys with
        /// FollowSources.
        /// </summary>
        private Dictionary<int, SourceFollowInfo> _FollowInfo = new Dictionary<int, SourceFollowInfo>();

        public EventHandler<ClearSoloEventArgs> ClearAllSolosButThis;

        public event EventHandler<AudioConfigRequestEventArgs> RequestAudioConfig;

        public event EventHandler<AudioConfigChangedEventArgs> InputChanged;

        public event EventHandler DisplayNameChanged;

        /// <summary>
        /// Created on the first clipping warning and reused after that. Its Elapsed handler clears
        /// the warning.
        /// </summary>
        private Timer _ClippingTimer;


        public InputStream(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        /// <summary>
        /// The base Init runs first, then each list is padded to a fixed size. Entries that already
        /// exist keep their values, and longer lists are not trimmed.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // Each default item is appended and then overwritten, so every new gain slot starts at
            // 0. For example, a list of 3 grows to 8 with five zeros added.
            while (Gain.Count < 8)
            {
                AddDefaultItemToList("Gain");
                Gain[Gain.Count - 1] = 0;
            }

            // Pads to four routing masks, each set to AudioMixer4.DefaultRoutingMatrix.
            while (RoutingMasks.Count < 4)
            {
                AddDefaultItemToList("RoutingMasks");
                RoutingMasks[RoutingMasks.Count - 1] = AudioMixer4.DefaultRoutingMatrix;
            }

            // Pads the EQ to seven bands, each new band set to 1f.
            while (Eq.Bands.Count < 7)
            {
                Eq.AddDefaultItemToList("Bands");
                Eq.Bands[Eq.Bands.Count - 1] = 1f;
            }
        }

        /// <summary>
        /// Moves every handler from the old prefix keys to the new ones, then seeds the shortcut
        /// state with the current values so the keys under the new prefix start out matching this
        /// input.
        /// </summary>
        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);

            Shortcuts gShortcuts = Shortcuts.GetShortcuts();

            if (oldValue != null)
            {
                gShortcuts.RemoveFromShortcut(oldValue + "_follow_sources", OnChangeFollowSources);
                gShortcuts.RemoveFromShortcut(oldValue + "_follow_toggle", OnFollowToggle);
                gShortcuts.RemoveFromShortcut(oldValue + "_name", OnNameShortcut);
                gShortcuts.RemoveFromShortcut(oldValue + "_adjust_volume", OnAdjustVolume);

                // These loops cover only the gain and routing entries present right now. Entries
                // added later get no handler until the prefix changes again.
                for (var i = 0; i < Gain.Count; i++)
                {
                    string shortcut = oldValue + "_gain_" + i;
                    Shortcuts.GetShortcuts().RemoveFromShortcut(shortcut, OnGainShortcut);
                }
                for (var i = 0; i < RoutingMasks.Count; i++)
                {
                    string shortcut = oldValue + "_routing_mask_" + i;
                    Shortcuts.GetShortcuts().RemoveFromShortcut(shortcut, OnRoutingMaskShortcut);
                }
            }

            // A null new prefix only detaches the old handlers, leaving the input bound to no
            // shortcuts.
            if (ShortcutsPrefix != null)
            {
                gShortcuts.AttachToShortcut(ShortcutsPrefix + "_name", OnNameShortcut);
                gShortcuts.AttachToShortcut(ShortcutsPrefix + "_follow_sources", OnChangeFollowSources);
                gShortcuts.AttachToShortcut(ShortcutsPrefix + "_follow_toggle", OnFollowToggle);
                gShortcuts.AttachToShortcut(ShortcutsPrefix + "_adjust_volume", OnAdjustVolume);

                for (var i = 0; i < Gain.Count; i++)
                {
                    string shortcut = ShortcutsPrefix + "_gain_" + i;
                    Shortcuts.GetShortcuts().SetState(shortcut, Gain[i]);
                    Shortcuts.GetShortcuts().AttachToShortcut(shortcut, OnGainShortcut);
                }
                for (var i = 0; i < RoutingMasks.Count; i++)
                {
                    string shortcut = ShortcutsPrefix + "_routing_mask_" + i;
                    Shortcuts.GetShortcuts().SetState(shortcut, RoutingMasks[i]);
                    Shortcuts.GetShortcuts().AttachToShortcut(shortcut, OnRoutingMaskShortcut);
                }

                // These keys are only seeded here. Later changes reach them through the property
                // setters.
                gShortcuts.SetState(ShortcutsPrefix + "_volume", FaderLevelDb);
                gShortcuts.SetState(ShortcutsPrefix + "_mute", Mute);
                gShortcuts.SetState(ShortcutsPrefix + "_solo", Solo);
                gShortcuts.SetState(ShortcutsPrefix + "_skype_talkback", SkypeTalkback);
                gShortcuts.SetState(ShortcutsPrefix + "_talk", Talk);
                gShortcuts.SetState(ShortcutsPrefix + "_follow", Follow);
                gShortcuts.SetState(ShortcutsPrefix + "_audio_latency", AudioDelay);
                gShortcuts.SetState(ShortcutsPrefix + "_noisegate_level", NoiseGateThreshold);
                gShortcuts.SetState(ShortcutsPrefix + "_enable_noisegate", IsNoiseGateEnabled);
            }

        }

        #region Properties

        [VmBinding]
        public string Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // IsAudioBin depends on Id, so its change notification goes out as well.
                if (value == this._Id)
                    return;
                this._Id = value;
                this.NotifyPropertyChanged("Id");
                this.NotifyPropertyChanged("IsAudioBin");
            }
        }

        [VmBinding]
        public int Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                if (value == this._Index)
                    return;
                this._Index = value;
                this.NotifyPropertyChanged("Index");
            }
        }

        [VmBinding]
        public Types.input_type InputType
        {
            get
            {
                return this._InputType;
            }
            set
            {
                if (value == this._InputType)
                    return;
                this._InputType = value;
                this.NotifyPropertyChanged("InputType");
                // IsInternalOnly is derived from InputType, so bindings are told it may have
                // changed too.
                this.NotifyPropertyChanged("IsInternalOnly");
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_volume")]
        public float FaderLevelDb
        {
            get
            {
                return this._FaderLevelDb;
            }
            set
            {
                // The old value is kept to decide whether the silence state may have flipped.
                float oldValue = _FaderLevelDb;
                if (value == this._FaderLevelDb)
                    return;
                // Values above 20 are stored as 20. The equality test before this compares the
                // unclamped value.
                this._FaderLevelDb = Math.Min(value, 20);
                this.NotifyPropertyChanged("FaderLevelDb");

                // IsSilent can only change when the level crosses the -59.8 boundary. For example,
                // -70 to -40 notifies, while -30 to -20 does not.
                if (oldValue <= -59.8 || _FaderLevelDb <= -59.8)
                {
                    this.NotifyPropertyChanged(nameof(IsSilent));
                }

                ProcessInputChanged();
                // The shortcut state receives the value exactly as assigned.
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_volume", value);
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_mute")]
        public bool Mute
        {
            get
            {
                return this._Mute;
            }
            set
            {
                if (value == this._Mute)
                    return;
                this._Mute = value;
                this.NotifyPropertyChanged("Mute");
                this.NotifyPropertyChanged(nameof(IsSilent));
                ProcessInputChanged();
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_mute", value);
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_solo")]
        public bool Solo
        {
            get
            {
                return this._Solo;
            }
            set
            {
                if (value == this._Solo)
                    return;
                this._Solo = value;
                this.NotifyPropertyChanged("Solo");
                ProcessInputChanged();
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_solo", value);
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_skype_talkback")]
        public bool SkypeTalkback
        {
            get
            {
                return this._SkypeTalkback;
            }
            set
            {
                if (value == this._SkypeTalkback)
                    return;
                this._SkypeTalkback = value;
                this.NotifyPropertyChanged("SkypeTalkback");
                ProcessInputChanged();
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_skype_talkback", value);
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_talk")]
        public bool Talk
        {
            get
            {
                return this._Talk;
            }
            set
            {
                if (value == this._Talk)
                {
                    return;
                }

                // Talk can only be switched on for a microphone input. Turning it off is always
                // allowed.
                if (value && !IsMic)
                {
                    return;
                }
                this._Talk = value;
                this.NotifyPropertyChanged("Talk");
                ProcessInputChanged();
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_talk", value);
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_follow")]
        public bool Follow
        {
            get
            {
                return this._Follow;
            }
            set
            {
                if (value == this._Follow)
                {
                    return;
                }
                _Follow = value;

                // When follow is switched on with an empty source list, one source is picked by
                // default. An empty prefix leaves the list empty, so UpdateMuteForFollow then
                // mutes the input.
                if (_Follow && FollowSources.Count == 0)
                {
                    // The default source is added without publishing it through
                    // ProcessCollectionChanged. The follow mute is recomputed just below instead.
                    _SendFollowChanges = false;

                    // Default to the input that has the same shortname, if available.
                    if (!string.IsNullOrEmpty(ShortcutsPrefix))
                    {
                        Column c = ColumnList.GetColumnList().GetColumnByName(ShortcutsPrefix);
                        if (c != null)
                            FollowSources.Add(c.ColumnIndex);
                    }

                    _SendFollowChanges = true;
                }
                // Recomputed both when turning on and when turning off. Turning off always clears
                // MuteForFollow.
                UpdateMuteForFollow();
                this.NotifyPropertyChanged("Follow");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_follow", value);
                // The toggle key is kept equal to the follow key so both reflect the new state.
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_follow_toggle", value);
            }
        }

        [VmBinding("FollowSourcesList")]
        public ThreadSafeObservableCollection<int> FollowSources
        {
            get
            {
                return _FollowSources;
            }
            set
            {
                if (value == _FollowSources)
                    return;
                _FollowSources = value;
                this.NotifyPropertyChanged("FollowSources");
            }
        }

        [VmBinding("GainList")]
        public ThreadSafeObservableCollection<double> Gain
        {
            get
            {
                return this._Gain;
            }
            set
            {
                if (value == this._Gain)
                    return;
                this._Gain = value;
                this.NotifyPropertyChanged("Gain");
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_audio_latency")]
        public float AudioDelay
        {
            get
            {
                return _AudioDelay;
            }
            set
            {
                if (value == _AudioDelay)
                    return;
                _AudioDelay = value;
                NotifyPropertyChanged("AudioDelay");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_audio_latency", value);
                // A delay change is reported with type Delay rather than through
                // ProcessInputChanged.
                InputChanged?.Invoke(this, new AudioConfigChangedEventArgs() { Type = AudioConfigChangedEventArgs.ChangedType.Delay });
            }
        }

        [VmBinding("PanList")]
        public ThreadSafeObservableCollection<float> Pan
        {
            get
            {
                return _Pan;
            }
            set
            {
                if (value == _Pan)
                    return;
                _Pan = value;
                NotifyPropertyChanged("Pan");
            }
        }

        [VmBinding("SupportedTypesList")]
        public ThreadSafeList<Types.input_type> SupportedTypes
        {
            get { return _SupportedTypes; }
            set
            {
                if (value == _SupportedTypes) return;
                _SupportedTypes = value;
                NotifyPropertyChanged("SupportedTypes");
            }
        }

        [VmBinding("RoutingMasksList")]
        public ThreadSafeObservableCollection<UInt64> RoutingMasks
        {
            get { return _RoutingMasks; }
            set
            {
                if (value == _RoutingMasks) return;
                _RoutingMasks = value;
                NotifyPropertyChanged("RoutingMasks");
            }
        }

        /// <summary>
        /// The reset value for Pan0 is -100f, and for Pan1 below it is 100f. RestoreGainDefaults
        /// requests these resets.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.ManualReset, -100f)]
        [ShortcutsSuffix("_pan_0")]
        public float Pan0
        {
            get { return _Pan0; }
            set
            {
                if (value == _Pan0) return;
                _Pan0 = value;
                NotifyPropertyChanged("Pan0");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_pan_0", value);
                ProcessInputChanged();
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.ManualReset, 100f)]
        [ShortcutsSuffix("_pan_1")]
        public float Pan1
        {
            get { return _Pan1; }
            set
            {
                if (value == _Pan1) return;
                _Pan1 = value;
                NotifyPropertyChanged("Pan1");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_pan_1", value);
                ProcessInputChanged();
            }
        }

        [VmBinding]
        public AudioMacroData MacroData
        {
            get { return _MacroData; }
            set
            {
                if (value == _MacroData)
                {
                    return;
                }
                _MacroData = value;
                NotifyPropertyChanged("MacroData");
            }
        }

        /// <summary>
        /// The reset value here is -50f, which RestoreNoiseGateDefaults also sets directly.
        /// </summary>
        [Fc4Default(Fc4Default.DefaultType.ManualReset, -50f)]
        [VmBinding]
        [ShortcutsSuffix("_noisegate_level")]
        public float NoiseGateThreshold
        {
            get
            {
                return _NoiseGateThreshold;
            }
            set
            {
                if (value == _NoiseGateThreshold)
                {
                    return;
                }
                _NoiseGateThreshold = value;
                NotifyPropertyChanged("NoiseGateThreshold");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_noisegate_level", value);
                // Noise gate changes are reported as AdvancedAudio, the same type EQ and
                // compressor changes use.
                InputChanged?.Invoke(this, new AudioConfigChangedEventArgs() { Type= AudioConfigChangedEventArgs.ChangedType.AdvancedAudio });
            }
        }

        [Fc4Default(Fc4Default.DefaultType.ManualReset, false)]
        [VmBinding]
        [ShortcutsSuffix("_enable_noisegate")]
        public bool IsNoiseGateEnabled
        {
            get
            {
                return _IsNoiseGateEnabled;
            }
            set
            {
                if (value == _IsNoiseGateEnabled)
                {
                    return;
                }
                _IsNoiseGateEnabled = value;
                NotifyPropertyChanged("IsNoiseGateEnabled");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_enable_noisegate", value);
                InputChanged?.Invoke(this, new AudioConfigChangedEventArgs() { Type = AudioConfigChangedEventArgs.ChangedType.AdvancedAudio });
            }
        }

        [VmBinding("SlaveIndiciesList")]
        public ThreadSafeList<int> SlaveIndicies
        {
            get { return _SlaveIndicies; }
            set
            {
                if (value == _SlaveIndicies) return;
                _SlaveIndicies = value;
                NotifyPropertyChanged("SlaveIndicies");
            }
        }

        [VmBinding]
        public bool IsIpSource
        {
            get { return _IsIpSource; }
            set
            {
                if (value == _IsIpSource) return;
                _IsIpSource = value;
                this.NotifyPropertyChanged("IsIpSource");
            }
        }

        [VmBinding]
        public int SourceIndex
        {
            get { return _SourceIndex; }
            set
            {
                if (value == _SourceIndex) return;
                _SourceIndex = value;
                this.NotifyPropertyChanged("SourceIndex");
            }
        }

        [VmBinding]
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                if (value == _DisplayName)
                    return;

                _DisplayName = value;
                NotifyPropertyChanged("DisplayName");
                // Raised after the property notification, so handlers read the new name.
                DisplayNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [VmBinding]
        public Eq Eq
        {
            get { return _Eq; }
            set
            {
                if (value == _Eq)
                    return;
                // The change handler moves from the old EQ to the new one, so only the current
                // EQ's changes raise InputChanged.
                if (_Eq != null)
                {
                    _Eq.EqChanged -= OnEqOrCompChanged;
                }
                if (value != null)
                {
                    value.EqChanged += OnEqOrCompChanged;
                }
                _Eq = value;
                this.NotifyPropertyChanged("Eq");
            }
        }

		[VmBinding]
		public Compressor Compressor
		{
			get
			{
				return this._Compressor;
			}
			set
			{
				if (value == _Compressor)
					return;
				// Same handover as Eq: only the attached compressor can trigger OnEqOrCompChanged.
				if (_Compressor != null)
				{
					_Compressor.CompressorChanged -= OnEqOrCompChanged;
				}
				if (value != null)
				{
					value.CompressorChanged += OnEqOrCompChanged;
				}
				_Compressor = value;
				this.NotifyPropertyChanged("Compressor");
			}
		}

		#endregion
		#region Local properties
		public bool IsInternalOnly
        {
            get { return _InputType == Types.input_type.internal_only; }
        }

        public bool IsTalkbackSource
        {
            get { return _InputType == Types.input_type.talkback_source; }
        }

        /// <summary>
        /// The UI is hidden only for talkback sources, and only when the feature setting is not
        /// exactly the string "true". The comparison is case-sensitive.
        /// </summary>
        public bool HideUi
        {
            get
            {
                return _InputType == Types.input_type.talkback_source
                    && !FrameWork.Versions.CLR.Access.Setting("/features/enable_mext_skype_sources").Equals("true");
            }
        }

        public ThreadSafeObservableCollection<double> GainVus
        {
            get { return _GainVus; }
            set { _GainVus = value; }
        }

        public double Vu1Level
        {
            get { return _Vu1Level; }
            set
            {
                if (value == _Vu1Level) return;
                _Vu1Level = value;
                // Any reading above 19.8 raises the clipping warning. The warning is cleared only
                // by the timer or by an explicit assignment, never by a lower reading.
                if (_Vu1Level > 19.8)
                    ShowClippingWarning = true;
                NotifyPropertyChanged("Vu1Level");
            }
        }

        public double Vu2Level
        {
            get { return _Vu2Level; }
            set
            {
                if (value == _Vu2Level) return;
                _Vu2Level = value;
                if (_Vu2Level > 19.8)
                    ShowClippingWarning = true;
                NotifyPropertyChanged("Vu2Level");
            }
        }

        public bool ShowClippingWarning
        {
            get { return _ShowClippingWarning; }
            set
            {
                // While the warning is already shown, a new peak returns here without restarting
                // the timer. Repeated peaks therefore do not extend the 3000 ms display.
                if (value == _ShowClippingWarning) return;
                _ShowClippingWarning = value;
                NotifyPropertyChanged("ShowClippingWarning");
                if (_ShowClippingWarning)
                {
                    // This is System.Timers.Timer, so Elapsed runs on a thread-pool thread. When
                    // it fires, it sets the warning to false, and that branch stops the timer, so
                    // it does not keep repeating.
                    if (_ClippingTimer == null)
                    {
                        _ClippingTimer = new Timer();
                        _ClippingTimer.Interval = 3000;
                        _ClippingTimer.Elapsed += (object s, ElapsedEventArgs args) =>
                        {
                            ShowClippingWarning = false;
                        };
                        _ClippingTimer.Start();
                    }
                    else
                    {
                        // On a later warning the existing timer is stopped and started again, so
                        // the 3000 ms countdown begins afresh.
                        _ClippingTimer.Stop();
                        _ClippingTimer.Start();
                    }
                }
                else
                {
                    if (_ClippingTimer != null)
                    {
                        _ClippingTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Lets outside code suspend publishing of FollowSources edits in the same way the handlers
        /// here do.
        /// </summary>
        public bool SendFollowChanges
        {
            get { return _SendFollowChanges; }
            set { _SendFollowChanges = value; }
        }

        public void TriggerConfigRequest(AudioConfigRequestEventArgs args)
        {
            if (RequestAudioConfig != null)
            {
                // The event is raised with a null sender, so handlers get only the arguments.
                RequestAudioConfig(null, args);
            }
        }

        public bool GetIsSilent(bool forPhones, bool applyMute = true)
        {

            // The input counts as muted for any of three reasons: its own mute (unless applyMute
            // is false), a fader below -59.8, or the follow mute. For example, with Mute true and
            // applyMute false at fader 0, it is not muted.
            bool muted = (Mute && applyMute) || FaderLevelDb < -59.8 || MuteForFollow;
            if (forPhones)
            {
                // For the phones mix, solo or talkback makes a muted input audible. For example,
                // Mute true with Solo true returns false here.
                return muted && !Solo && !SkypeTalkback;
            }
            else
            {
                return muted;
            }
        }

        public bool IsSilent
        {
            get
            {
                // This is the non-phones view with mute applied. Setters touching Mute, the fader
                // or MuteForFollow send its notification.
                return GetIsSilent(false);
            }
        }

        public bool MuteForFollow
        {
            get { return _MuteForFollow; }
            set
            {
                if (value == _MuteForFollow) return;
                _MuteForFollow = value;
                NotifyPropertyChanged("MuteForFollow");
                NotifyPropertyChanged(nameof(IsSilent));
                // Follow-driven mute changes report a Levels change for this input index, just as
                // ProcessInputChanged does.
                InputChanged?.Invoke(this, new AudioConfigChangedEventArgs()
                {
                    Type = AudioConfigChangedEventArgs.ChangedType.Levels,
                    Stream = AudioConfigChangedEventArgs.StreamType.Input,
                    Index = Index
                });
            }
        }

        public bool IsMic
        {
            get { return _IsMic; }
            set
            {
                if (value == _IsMic) return;
                _IsMic = value;
                NotifyPropertyChanged("IsMic");
                // Losing mic status forces Talk off, since the Talk setter only accepts true for a
                // mic.
                if (!_IsMic)
                {
                    Talk = false;
                }
                ProcessInputChanged();
            }
        }

        public int TalkShowDirectSource
        {
            get { return _TalkShowDirectSource; }
            set
            {
                if (value == _TalkShowDirectSource) return;
                _TalkShowDirectSource = value;
                NotifyPropertyChanged("TalkShowDirectSource");
                // A negative index clears SkypeTalkback before the change is reported.
                if (_TalkShowDirectSource < 0)
                {
                    SkypeTalkback = false;
                }
                ProcessInputChanged();
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format(DisplayName + " talkshow index: {0}", value), "STX");
            }
        }

        public bool UnmutingForFollow
        {
            get { return _UnmutingForFollow; }
            set { _UnmutingForFollow = value; }
        }

        public Dictionary<int, SourceFollowInfo> FollowInfo
        {
            get { return _FollowInfo; }
            // Replacing the dictionary recomputes the follow mute right away. Editing the
            // dictionary in place does not, so the caller must then call UpdateMuteForFollow.
            set
            {
                _FollowInfo = value;
                UpdateMuteForFollow();
            }
        }

        public bool IsAudioBin
        {
            // The check is a case-insensitive prefix test on Id. For example, "soundA" counts as
            // an audio bin.
            get { return Id.StartsWith("Sound", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The first followed source found in FollowInfo that is not muted keeps this input
        /// unmuted. If none qualifies, including when FollowInfo is empty, the input is muted. For
        /// example, with FollowSources {3} and FollowInfo {3: IsMuted false}, MuteForFollow becomes
        /// false.
        /// </summary>
        public void UpdateMuteForFollow()
        {
            if (!Follow)
            {
                MuteForFollow = false;
                return;
            }

            foreach (KeyValuePair<int, SourceFollowInfo> pair in FollowInfo)
            {
                if (!pair.Value.IsMuted && FollowSources.Contains(pair.Key))
                {
                    // UnmutingForFollow is only ever set to true here. Nothing in this method sets
                    // it back to false.
                    if (pair.Value.AutoPressed)
                    {
                        UnmutingForFollow = true;
                    }
                    MuteForFollow = false;
                    return;
                }
            }
            MuteForFollow = true;
        }

        public ICommand RestoreGainDefaultsCommand
        {
            // A new command object is built on every read of the property.
            get { return new DelegateCommand(RestoreGainDefaults); }
        }

        public ICommand RestoreNoiseGateDefaultsCommand
        {
            get { return new DelegateCommand(RestoreNoiseGateDefaults); }
        }

        public void RestoreGainDefaults()
        {
            // Ensures slots 0 through 7 exist and zeroes them. Slots past 7 are left as they are.
            for (int i = 0; i < 8; i++)
            {
                while (Gain.Count < i + 1)
                    AddDefaultItemToList("Gain");
                Gain[i] = 0;
            }

            RestoreDefault("Pan0", false);
            RestoreDefault("Pan1", false);
        }

        protected void RestoreNoiseGateDefaults()
        {
            NoiseGateThreshold = -50f;
            // The gate is enabled by default only for IP sources. The threshold goes back to -50f.
            IsNoiseGateEnabled = IsIpSource;
        }

        protected override void ProcessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);

            // Builds a pipe-separated list of column Ids for the followed sources. Indices with no
            // matching column are skipped. For example, indices {2, 5} whose columns have Ids a
            // and b give "a|b".
            if (sender == FollowSources && _SendFollowChanges)
            {
                StringBuilder sources_shortname_list = new StringBuilder();
                foreach (int col_index in FollowSources)
                {
                    Column c = ColumnList.GetColumnList().GetColumnByColumnIndex(col_index);
                    if (c != null)
                    {
                        if (sources_shortname_list.Length > 0)
                            sources_shortname_list.Append('|');
                        sources_shortname_list.Append(c.Id);
                    }
                }

                SetStateAndSpoof(ShortcutsPrefix + "_follow_sources", sources_shortname_list.ToString());

                // Edits made directly on FollowSources are applied to the follow mute here. Edits
                // made while _SendFollowChanges is false are not.
                UpdateMuteForFollow();
            }

            if (sender == Gain)
            {
                // On any gain edit every slot is republished. Only keys whose state actually
                // changes are forwarded to macros.
                for (int i = 0; i < Gain.Count; i++)
                {
                    SetStateAndSpoof(ShortcutsPrefix + "_gain_" + i, Gain[i]);
                }

                ProcessInputChanged();
            }

            if (sender == RoutingMasks)
            {
                // Routing masks are handled the same way as gain: every mask is republished, then
                // a Levels change is raised.
                for (int i = 0; i < RoutingMasks.Count; i++)
                {
                    SetStateAndSpoof(ShortcutsPrefix + "_routing_mask_" + i, RoutingMasks[i]);
                }

                ProcessInputChanged();
            }
        }

        /// <summary>
        /// EQ and compressor changes are both reported as AdvancedAudio with no stream or index
        /// set.
        /// </summary>
        protected void OnEqOrCompChanged(object sender, EventArgs args)
        {
            InputChanged?.Invoke(this, new AudioConfigChangedEventArgs() { Type = AudioConfigChangedEventArgs.ChangedType.AdvancedAudio });
        }

        protected void ProcessInputChanged()
        {
            // This is the common Levels notification, tagged with this input's index so listeners
            // know which channel changed.
            InputChanged?.Invoke(this, new AudioConfigChangedEventArgs()
            {
                Type = AudioConfigChangedEventArgs.ChangedType.Levels,
                Stream = AudioConfigChangedEventArgs.StreamType.Input,
                Index = Index
            });
        }

        #endregion

        private void OnAdjustVolume(object sender, ShortcutEventArgs e)
        {
            // This is a relative adjustment: float or double amounts are added to the fader, and
            // any other value type is ignored.
            if (e.Value is double || e.Value is float)
            {
                float amount;
                if (e.Value is double)
                {
                    amount = (float)(double)e.Value;
                }
                else
                {
                    amount = (float)e.Value;
                }
                float oldVolume = _FaderLevelDb;
                // The field is written directly rather than through the setter, and only the upper
                // bound is clamped. For example, 18 plus 5 gives 23, which is clamped to 20, while
                // 20 plus 5 is unchanged and returns early.
                _FaderLevelDb += amount;
                if (_FaderLevelDb > 20)
                {
                     _FaderLevelDb = 20;
                }
                if (_FaderLevelDb == oldVolume)
                {
                    return;
                }

                NotifyPropertyChanged("FaderLevelDb");

                if (oldVolume <= -59.8 || _FaderLevelDb <= -59.8)
                {
                    this.NotifyPropertyChanged(nameof(IsSilent));
                }

                ProcessInputChanged();
                // Unlike the setter, the shortcut state here receives the clamped level.
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_volume", _FaderLevelDb);
            }
        }

        private void OnChangeFollowSources(object sender, ShortcutEventArgs e)
        {
            // e.Value contains a string of source names;
            // translate them into column indices.
            if (!(e.Value is string)) return;

            // Each name between pipes is resolved to a column, and unknown names are dropped. For
            // example, "a|zzz" keeps only column a.
            List<Column> sources = (e.Value as string).Split('|').Select(sourceStr => ColumnList.GetColumnList().GetColumnByName(sourceStr)).ToList();
            sources.RemoveAll(c => c == null);

            // If no name resolves, the current follow list is left untouched instead of being
            // cleared.
            if (sources.Count > 0)
            {
                // Publishing is suppressed so the list that came from the shortcut is not sent
                // straight back. The follow mute is then recomputed explicitly below.
                _SendFollowChanges = false;
                FollowSources.Clear();
                foreach (Column col in sources)
                {
                    FollowSources.Add(col.ColumnIndex);
                }
                _SendFollowChanges = true;
                UpdateMuteForFollow();
            }
        }

        private void OnFollowToggle(object sender, ShortcutEventArgs e)
        {
            // The base flag _sendDpChangesToData is cleared while Follow is flipped and restored
            // afterwards.
            _sendDpChangesToData = false;
            Follow = !Follow;
            _sendDpChangesToData = true;
        }

        private void OnMuteToggle(object sender, ShortcutEventArgs e)
        {
            _sendDpChangesToData = false;
            Mute = !Mute;
            _sendDpChangesToData = true;
        }

        private void OnSoloToggle(object sender, ShortcutEventArgs e)
        {
            _sendDpChangesToData = false;
            Solo = !Solo;
            _sendDpChangesToData = true;
        }

        private void OnSkypeTalkbackToggle(object sender, ShortcutEventArgs e)
        {
            _sendDpChangesToData = false;
            SkypeTalkback = !SkypeTalkback;
            _sendDpChangesToData = true;
        }

        private void OnTalkToggle(object sender, ShortcutEventArgs e)
        {
            _sendDpChangesToData = false;
            Talk = !Talk;
            _sendDpChangesToData = true;
        }

        private void OnNameShortcut(object sender, ShortcutEventArgs e)
        {
            string name = e.Value as string;
            // Non-string, null and empty names are ignored, so a shortcut cannot blank the display
            // name.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            _sendDpChangesToData = false;
            DisplayName = name;
            _sendDpChangesToData = true;
        }

        public void OnActiveInputsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Nothing happens unless the macro is enabled. An addition of this index takes
            // priority over a removal in the same change.
            if (!MacroData.IsEnabled)
                return;

            if (e.NewItems != null && e.NewItems.Contains(Index))
            {
                // Macro triggers run through BeginInvokeIfNecessary rather than inline in this
                // handler.
                NetUtilities.BeginInvokeIfNecessary(() => MacroData.TriggerOnEvent());
            }
            else if (e.OldItems != null && e.OldItems.Contains(Index))
            {
                NetUtilities.BeginInvokeIfNecessary(() => MacroData.TriggerOffEvent());
            }
        }

        private void OnGainShortcut(object sender, ShortcutEventArgs args)
        {
            // The slot comes from the text after the last underscore. For example, "mic_gain_3"
            // targets slot 3. Indices at or past Gain.Count are ignored.
            string indexStr = args.ShortcutName.Split('_').Last();
            int index = -1;
            if (int.TryParse(indexStr, out index) && index < Gain.Count)
            {
                // Float and double values are narrowed to float before being stored in the double
                // list. Any other value type leaves the slot unchanged.
                if (args.Value is float) Gain[index] = (float)args.Value;
                if (args.Value is double) Gain[index] = (float)(double)args.Value;
            }
        }

        private void OnRoutingMaskShortcut(object sender, ShortcutEventArgs args)
        {
            string indexStr = args.ShortcutName.Split('_').Last();
            int index = -1;
            if (int.TryParse(indexStr, out index) && index < RoutingMasks.Count)
            {
                // Only UInt64 values are accepted. A mask sent as any other numeric type is
                // ignored.
                if (args.Value is System.UInt64) RoutingMasks[index] = (System.UInt64)args.Value;
            }
        }

        /// <summary>
        /// The state is forwarded to the macro only when SetState returns true. The result tells
        /// the caller whether that happened.
        /// </summary>
        protected bool SetStateAndSpoof(string shortcut, object state_value)
        {
            // If shortcut changed, send macro shortcut too
            if (Shortcuts.GetShortcuts().SetState(shortcut, state_value))
            {
                Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, state_value);
                return true;
            }
            return false;
        }

        public bool IsOutput
        {
            get
            {
                return false;
            }
        }
    }
}
