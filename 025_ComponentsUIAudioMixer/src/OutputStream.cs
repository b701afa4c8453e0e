/*
 * Backs the mixer UI for one output stream, holding fader, mute, solo, noise-gate, AGC, EQ,
 * compressor and meter state. Setters act only when the value differs, then raise property
 * notifications; fader, mute and solo also raise OutputChanged tagged with Index and write their
 * value into the shortcuts registry under ShortcutsPrefix. EQ and compressor edits arrive through
 * their own change events and are forwarded as an advanced-audio OutputChanged. Meter levels above
 * 19.8 turn on a clipping warning that a timer turns off after three seconds. Eq must be assigned
 * before Init, which pads it to seven bands.
 */
using System;
using Framework.UI.Video;
using System.Timers;
using System.Linq;
using Framework.UI.Video.AudioMixer;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services;

namespace Components.UI.AudioMixer
{
    /// <summary>
    /// Wraps all the data needed by the mixer UI for a single output audio stream
    /// </summary>
    public class OutputStream : ViewModel, IAudioStream
    {
        /// <summary>
        /// Raised with this stream as sender each time Solo turns on; turning Solo off raises
        /// nothing.
        /// </summary>
        public event EventHandler<ClearSoloEventArgs> ClearAllSolosButThis;
        /// <summary>
        /// Raised by TriggerConfigRequest with a null sender.
        /// </summary>
        public event EventHandler<AudioConfigRequestEventArgs> RequestAudioConfig;
        /// <summary>
        /// Carries either a full change from fader, mute or solo, with Stream and Index set, or an
        /// advanced-audio change from the EQ or compressor.
        /// </summary>
        public event EventHandler<AudioConfigChangedEventArgs> OutputChanged;
        /// <summary>
        /// Raised only by the IsAgcEnabled setter, separately from OutputChanged.
        /// </summary>
        public event EventHandler<EventArgs> AgcSettingChanged;

        #region members

        /// <summary>
        /// Both meter levels start at -60 and change only through their setters, which are not
        /// VmBindings.
        /// </summary>
        private double _Vu1Level = -60;
        private double _Vu2Level = -60;
        private string _Id;
        private int _Index;
        private float _FaderLevelDb;
        private bool _Mute;
        private bool _Solo;
        private float _NoiseGateThreshold;
        private bool _IsNoiseGateEnabled;
        private string _DisplayName;
        private bool _SupportsAgc;
        private bool _IsAgcEnabled;
        private Framework.UI.Video.AudioMixer.Eq _Eq;
        private Framework.UI.Video.AudioMixer.Compressor _Compressor;
        private bool _HideUi;
        /// <summary>
        /// Defaults to true, unlike the other flags.
        /// </summary>
        private bool _HasAdvConfig = true;
        private bool _ShowClippingWarning;
        /// <summary>
        /// Stays null until the first clipping warning creates it, then is reused.
        /// </summary>
        private System.Timers.Timer _ClippingTimer;

        #endregion

        #region construction

        public OutputStream( RootViewModel owner, ViewModel parent ) : base( owner, parent )
        {
        }

        public override void Init()
        {
            base.Init();

            // Pads Eq up to seven bands, setting each added band to 1; existing bands keep their
            // values and a longer list is not trimmed. Eq must be non-null here. Example: with 4
            // bands, three are appended, each set to 1.
            while ( Eq.Bands.Count < 7 )
            {
                Eq.AddDefaultItemToList("Bands");
                Eq.Bands[Eq.Bands.Count - 1] = 1;
            }
        }

        protected override void ProcessShortcutsPrefixChanged( string newValue, string oldValue )
        {
            base.ProcessShortcutsPrefixChanged( newValue, oldValue );

            Shortcuts.Shortcuts c = Shortcuts.Shortcuts.GetShortcuts();
            
            // Detaches the volume handler from the old shortcut name first, so after a prefix
            // change it stays bound under one name only.
            if ( oldValue != null )
            {
                c.RemoveFromShortcut( oldValue + "_adjust_volume", OnAdjustVolume );
            }

            // With a prefix set, binds the adjust-volume shortcut and seeds the registry with the
            // current volume, mute, solo and noise-gate values so it matches this stream at once.
            // A null prefix leaves the stream unbound.
            if ( ShortcutsPrefix != null )
            {
                c.AttachToShortcut( ShortcutsPrefix + "_adjust_volume", OnAdjustVolume );

                Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_volume", FaderLevelDb );
                Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_mute", Mute );
                Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_solo", Solo );
                Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_noisegate_level", NoiseGateThreshold );
                Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_enable_noisegate", IsNoiseGateEnabled );
            }
        }

        #endregion

        #region api

        #region VmBindings

        [VmBinding]
        public string Id
        {
            get { return _Id; }

            set
            {
                if ( _Id != value )
                {
                    _Id = value;

                    NotifyPropertyChanged( "Id" );
                }
            }
        }

        /// <summary>
        /// Copied into every full OutputChanged event so listeners can tell which output changed.
        /// </summary>
        [VmBinding]
        public int Index
        {
            get { return _Index; }

            set
            {
                if (_Index != value)
                {
                    _Index = value;

                    NotifyPropertyChanged("Index");
                }
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_volume")]
        public float FaderLevelDb
        {
            get
            {
                return _FaderLevelDb;
            }

            set
            {
                float old = _FaderLevelDb;

                // The equality test uses the incoming value, then the stored value is capped at 20
                // dB; there is no lower bound.
                if (_FaderLevelDb != value)
                {
                    _FaderLevelDb = Math.Min( value, 20 );

                    NotifyPropertyChanged( "FaderLevelDb");

                    // IsSilent is re-announced only when the old or new level is at or below
                    // -59.8, where silence can flip. Example: -60 to -10 notifies; -10 to -5 does
                    // not.
                    if ( old <= -59.8 || _FaderLevelDb <= -59.8 )
                    {
                        NotifyPropertyChanged( "IsSilent" );
                    }

                    ProcessOutputChanged();
                    Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_volume", value );
                }
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_mute")]
        public bool Mute
        {
            get
            {
                return _Mute;
            }

            set
            {
                if ( value != _Mute )
                {
                    _Mute = value;

                    NotifyPropertyChanged("Mute" );
                    // Mute always affects IsSilent, so it is re-announced on every change.
                    NotifyPropertyChanged("IsSilent");
                    
                    ProcessOutputChanged();
                    Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_mute", value );
                }
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_solo")]
        public bool Solo
        {
            get
            {
                return _Solo;
            }

            set
            {
                if ( value != _Solo )
                {
                    _Solo = value;

                    // IsSilent is not re-announced here because it ignores Solo; only the phones
                    // form of GetIsSilent reads it.
                    NotifyPropertyChanged("Solo");

                    ProcessOutputChanged();

                    Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_solo", value );

                    // Fires after the output change and registry update, and only when Solo turns
                    // on.
                    if (_Solo && ClearAllSolosButThis != null)
                    {
                        ClearAllSolosButThis.Invoke(this, new ClearSoloEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Noise-gate settings notify bindings only: no OutputChanged and no registry update,
        /// unlike fader, mute and solo.
        /// </summary>
        [VmBinding]
        public float NoiseGateThreshold
        {
            get
            {
                return _NoiseGateThreshold;
            }

            set
            {
                if ( value != _NoiseGateThreshold )
                {
                    _NoiseGateThreshold = value;

                    NotifyPropertyChanged( "NoiseGateThreshold");
                }
            }
        }

        [VmBinding]
        public bool IsNoiseGateEnabled
        {
            get
            {
                return _IsNoiseGateEnabled;
            }

            set
            {
                if ( value != _IsNoiseGateEnabled )
                {
                    _IsNoiseGateEnabled = value;

                    NotifyPropertyChanged( "IsNoiseGateEnabled" );
                }
            }
        }

        [VmBinding]
        public string DisplayName
        {
            get { return _DisplayName; }

            set
            {
                if (_DisplayName != value)
                {
                    _DisplayName = value;

                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        [VmBinding]
        public bool SupportsAgc
        {
            get { return _SupportsAgc; }

            set
            {
                if (_SupportsAgc != value)
                {
                    _SupportsAgc = value;

                    NotifyPropertyChanged("SupportsAgc");
                }
            }
        }

        [VmBinding]
        [ShortcutsSuffix("_is_agc_enabled")]
        public bool IsAgcEnabled
        {
            get { return _IsAgcEnabled; }

            set
            {
                if (_IsAgcEnabled != value)
                {
                    _IsAgcEnabled = value;

                    NotifyPropertyChanged("IsAgcEnabled");

                    // AGC changes go out through AgcSettingChanged instead of OutputChanged.
                    if ( AgcSettingChanged != null )
                    {
                        AgcSettingChanged( this, EventArgs.Empty );
                    }
                }
            }
        }

        [VmBinding]
        public Framework.UI.Video.AudioMixer.Eq Eq
        {
            get { return _Eq; }

            set
            {
                // Moves the EqChanged subscription from the old object to the new one so only the
                // current Eq feeds OnEqOrCompChanged; removing with a new delegate works because
                // delegates compare by target and method. A null on either side is skipped.
                if ( _Eq != value )
                {
                    if (_Eq != null)
                    {
                        _Eq.EqChanged -= new EventHandler(OnEqOrCompChanged);
                    }

                    if (value != null)
                    {
                        value.EqChanged += new EventHandler(OnEqOrCompChanged);
                    }

                    _Eq = value;

                    NotifyPropertyChanged("Eq");
                }
            }
        }

        [VmBinding]
        public Framework.UI.Video.AudioMixer.Compressor Compressor
        {
            get { return _Compressor; }

            set
            {
                // Same subscription handover as Eq, for CompressorChanged.
                if ( _Compressor != value )
                {
                    if ( _Compressor != null )
                    {
                        _Compressor.CompressorChanged -= new EventHandler(OnEqOrCompChanged);
                    }

                    if (value != null)
                    {
                        value.CompressorChanged += new EventHandler(OnEqOrCompChanged);
                    }

                    _Compressor = value;

                    NotifyPropertyChanged("Compressor");
                }
            }
        }
        #endregion

        #region properties

        public double Vu1Level
        {
            get
            {
                return _Vu1Level;
            }

            set
            {
                if ( value != _Vu1Level )
                {
                    _Vu1Level = value;

                    // A level above 19.8 raises the warning; lower levels never clear it, only the
                    // timer does.
                    if ( _Vu1Level > 19.8 )
                    {
                        ShowClippingWarning = true;
                    }

                    NotifyPropertyChanged( "Vu1Level" );
                }
            }
        }

        public double Vu2Level
        {
            get
            {
                return _Vu2Level;
            }

            set
            {
                if (value != _Vu2Level)
                {
                    _Vu2Level = value;

                    // Same clipping rule as Vu1Level, so either channel can raise the shared
                    // warning.
                    if ( _Vu2Level > 19.8 )
                    {
                        ShowClippingWarning = true;
                    }

                    NotifyPropertyChanged("Vu2Level");
                }
            }
        }

        public bool HideUi
        {
            get { return _HideUi; }

            set
            {
                if ( _HideUi != value )
                {
                    _HideUi = value;

                    NotifyPropertyChanged( "HideUi" );
                }
            }
        }

        public bool HasAdvConfig
        {
            get { return _HasAdvConfig; }

            set
            {
                if ( _HasAdvConfig != value )
                {
                    _HasAdvConfig = value;

                    NotifyPropertyChanged( "HasAdvConfig" );
                }
            }
        }

        public bool ShowClippingWarning
        {
            get { return _ShowClippingWarning; }

            set
            {
                // Runs only on a change, so further clipping while the warning is already shown
                // does not extend its three seconds.
                if ( _ShowClippingWarning != value )
                {
                    _ShowClippingWarning = value;

                    NotifyPropertyChanged( "ShowClippingWarning" );

                    if ( _ShowClippingWarning )
                    {
                        // The first warning builds the timer; its Elapsed handler sets the flag
                        // back to false, which stops the timer through the else branch below.
                        // System.Timers.Timer raises Elapsed on a thread-pool thread, so that
                        // reset and its notification run off the caller's thread.
                        if ( _ClippingTimer == null )
                        {
                            _ClippingTimer = new Timer();
                            _ClippingTimer.Interval = 3000;
                            _ClippingTimer.Elapsed += (s, args) => {
                                ShowClippingWarning = false;
                            };

                            _ClippingTimer.Start();
                        }
                        else
                        {
                            // Restarts the reused timer so the full 3000 ms count begins again.
                            _ClippingTimer.Stop();
                            _ClippingTimer.Start();
                        }
                    }
                    else if ( _ClippingTimer != null )
                    {
                        // Clearing the warning by hand also stops a pending timer.
                        _ClippingTimer.Stop();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears the inherited _sendDpChangesToData flag around the toggle and sets it to true
        /// afterwards, whatever it held before.
        /// </summary>
        private void OnMuteToggle( object sender, Shortcuts.ShortcutEventArgs e )
        {
            _sendDpChangesToData = false;

            Mute = !Mute;

            _sendDpChangesToData = true;
        }

        /// <summary>
        /// Same pattern as OnMuteToggle, for Solo.
        /// </summary>
        private void OnSoloToggle( object sender, Shortcuts.ShortcutEventArgs e )
        {
            _sendDpChangesToData = false;

            Solo = !Solo;

            _sendDpChangesToData = true;
        }

        /// <summary>
        /// Treats the shortcut value as a dB step added to the fader; values that are neither
        /// double nor float are ignored.
        /// </summary>
        private void OnAdjustVolume( object sender, Shortcuts.ShortcutEventArgs e )
        {
            if ( e.Value is double || e.Value is float )
            {
                float v;

                if ( e.Value is double )
                {
                    // A boxed double must be unboxed as double before converting to float; a
                    // direct float cast would throw InvalidCastException.
                    v = ( float )( double )e.Value;
                }
                else
                {
                    v = ( float )e.Value;
                }

                float old = _FaderLevelDb;

                // Writes the field directly instead of going through the setter, then repeats its
                // steps by hand. Example: at 18 dB a step of 5 gives 23, capped to 20; at 20 dB
                // any positive step leaves the level unchanged and nothing is raised.
                _FaderLevelDb += v;

                if ( _FaderLevelDb > 20 )
                {
                    _FaderLevelDb = 20;
                }

                if ( _FaderLevelDb != old )
                {
                    NotifyPropertyChanged("FaderLevelDb");

                    if ( old <= -59.8 || _FaderLevelDb <= -59.8)
                    {
                        NotifyPropertyChanged( "IsSilent" );
                    }

                    ProcessOutputChanged();
                    Shortcuts.Shortcuts.GetShortcuts().SetState( ShortcutsPrefix + "_volume", _FaderLevelDb );
                }
            }
        }

        /// <summary>
        /// Passes null as sender, so handlers get no stream reference through it.
        /// </summary>
        public void TriggerConfigRequest(AudioConfigRequestEventArgs args)
        {
            if (RequestAudioConfig != null)
            {
                RequestAudioConfig.Invoke(null, args);
            }
        }

        public bool GetIsSilent( bool forPhones, bool applyMute = true )
        {
            // && binds tighter than ||, so this reads (Mute && applyMute) || fader below -59.8.
            // With applyMute false, only the fader level counts.
            bool isSilent = Mute && applyMute || FaderLevelDb < -59.8;

            // For phones a soloed stream is never silent. Example: a muted, soloed stream gives
            // true without forPhones and false with it.
            if ( forPhones )
            {
                return !Solo && isSilent;
            }

            return isSilent;
        }

        /// <summary>
        /// Uses the non-phones form, so it depends on Mute and the fader only; the Mute and
        /// FaderLevelDb setters re-announce it.
        /// </summary>
        public bool IsSilent
        {
            get
            {
                return GetIsSilent( false );
            }
        }

        /// <summary>
        /// Raised for EQ and compressor edits; only Type is set, so Stream and Index keep their
        /// defaults.
        /// </summary>
        protected void OnEqOrCompChanged(object sender, EventArgs args)
        {
            if (OutputChanged != null)
            {
                OutputChanged(this, new AudioConfigChangedEventArgs() { Type = AudioConfigChangedEventArgs.ChangedType.AdvancedAudio});
            }
        }

        /// <summary>
        /// Reports a full change for this output, tagged with Index.
        /// </summary>
        protected void ProcessOutputChanged()
        {
            if ( OutputChanged != null )
            {
                OutputChanged.Invoke( this, new AudioConfigChangedEventArgs { Type = AudioConfigChangedEventArgs.ChangedType.All, Stream = AudioConfigChangedEventArgs.StreamType.Output, Index = Index } );
            }
        }

        /// <summary>
        /// Fixed flags mark this stream as an output, never an IP or talkback source.
        /// </summary>
        public bool IsOutput => true;

        public bool IsIpSource => false;

        public bool IsTalkbackSource => false;

        #endregion
    }
}
