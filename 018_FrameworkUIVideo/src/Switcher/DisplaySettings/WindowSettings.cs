namespace Framework.UI.Video.Switcher.DisplaySettings
{
    using System.Timers;

    /// <summary>
    /// Stores settings for displaying frames (such as whether or not the checkerboard is shown)
    /// </summary>
    public class WindowSettings : ViewModel, IProcessGearColorChanges
    {
        public const float SLIDER_ALPHA_NONMOUSEOVER = 0.4f;
        public const float GEAR_ALPHA_NONMOUSEOVER = 0.4f;
        public const float GEAR_ALPHA_COLORED = 0.6f;
        public event System.EventHandler AudioSliderDbChanged;

        // This minimum size is required so the Audio slider doesn't mess up when
        // it tries to position itself right below the control icons
        public const float MIN_ISO_HEIGHT_FOR_AUDIO_SLIDER = 0f;

        public enum AudioSliderType
        {
            None = 0,
            Input,
            Output,
            // The names the preview window uses.
            notSupported = None,
            lineInSupported = Input,
            lineOutSupported = Output,
            // The main program's names: an input's fader, an output bus.
            Fader = Input,
            Bus = Output
        }

        /// <summary>
        /// Creates a new WindowSettings with default settings
        /// </summary>
        /// <param name="owner">ViewModel Owner.</param>
        public WindowSettings(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Gets or sets whether to show the checkerboard
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Checkerboard 
        {
            get { return this._Checkerboard; }
            set
            {
                if (value == this._Checkerboard) return;
                this._Checkerboard = value;
                this.NotifyPropertyChanged("Checkerboard");
            }
        }
        
        /// <summary>
        /// Gets or sets whether to show over brightness areas (represented as yellow)
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool ShowIllegal 
        {
            get { return this._ShowIllegal; }
            set
            {
                if (value == this._ShowIllegal) return;
                this._ShowIllegal = value;
                this.NotifyPropertyChanged("ShowIllegal");
            }
        }

        /// <summary>
        /// Gets or sets whether to blue only
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool BlueOnly 
        {
            get { return this._BlueOnly; }
            set
            {
                if (value == this._BlueOnly) return;
                this._BlueOnly = value;
                this.NotifyPropertyChanged("BlueOnly");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the alpha
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool ShowAlpha 
        {
            get { return this._ShowAlpha; }
            set
            {
                if (value == this._ShowAlpha) return;
                this._ShowAlpha = value;
                this.NotifyPropertyChanged("ShowAlpha");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the 4:3 safe area
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool SafeArea43 
        {
            get { return this._SafeArea43; }
            set
            {
                if (value == this._SafeArea43) return;
                this._SafeArea43 = value;
                this.NotifyPropertyChanged("SafeArea43");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the square safe area
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool SafeAreaSquare 
        {
            get { return this._SafeAreaSquare; }
            set
            {
                if (value == this._SafeAreaSquare) return;
                this._SafeAreaSquare = value;
                this.NotifyPropertyChanged("SafeAreaSquare");
            }
        }

        /// <summary>
        /// Gets or sets the state of the gear settings control
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0f)]
        public float ConfigGearAlpha 
        {
            get { return this._ConfigGearAlpha; }
            set
            {
                // Without a rollover gear the alpha is forced to 0, so no caller can make the gear
                // visible. HasRolloverGear resets it to 0 when turned off.
                if (!this.HasRolloverGear)
                {
                    value = 0f;
                }
                if (value == this._ConfigGearAlpha) return;
                this._ConfigGearAlpha = value;
                this.NotifyPropertyChanged("ConfigGearAlpha");
            }
        }

        /// <summary>
        /// Gets or sets the state of the audio slider control
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0f)]
        public float AudioSliderAlpha 
        {
            get { return this._AudioSliderAlpha; }
            set
            {
                // When the window supports no audio slider, every alpha is forced to 0, so
                // UpdateControlsVisibility cannot show it.
                if (this.SupportsAudioSlider == AudioSliderType.None)
                {
                    value = 0;
                }

                if (value == this._AudioSliderAlpha) return;
                this._AudioSliderAlpha = value;
                this.NotifyPropertyChanged("AudioSliderAlpha");
                // ShowAudioSliderPopup is derived from this alpha, so it is notified in the same
                // step.
                this.NotifyPropertyChanged("ShowAudioSliderPopup");
            }
        }

        /// <summary>
        /// Gets or sets the AudioSliderPosition.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.25f)]
        [IgnoreExternalChanges]
        public float AudioSliderPosition 
        {
            get { return this._AudioSliderPosition; }
            set
            {
                // The equality check runs before clamping, so a repeated out-of-range value such
                // as 1.5 still passes the check. It is clamped to 1 and raises the notifications
                // and event again.
                if (value == this._AudioSliderPosition)
                {
                    return;
                }
                // Position is kept in [0, 1], where 0 is the top of the slider and maps to the
                // loudest dB.
                if (value > 1)
                {
                    value = 1;
                }
                if (value < 0)
                {
                    value = 0;
                }
                this._AudioSliderPosition = value;
                this.NotifyPropertyChanged("AudioSliderPosition");
                this.NotifyPropertyChanged("AudioSliderDb");
                // The event is copied into no local before the null check, so a handler removed on
                // another thread between the check and the call could leave it null.
                if (this.AudioSliderDbChanged != null)
                {
                    this.AudioSliderDbChanged(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Derived from AudioSliderPosition, not stored. It has no VmBinding, so only position is
        /// persisted. Mapping is db = 80 * (1 - pos) - 60. For example, pos 0.25 (the default)
        /// gives 0 dB, pos 0 gives +20 dB, and pos 1 gives -60 dB.
        /// </summary>
        public float AudioSliderDb
        {
            get
            {
                // The clamps below only matter if the backing field were ever outside [0, 1],
                // since the formula already spans -60 to +20 over that range.
                float db = 80.0f * (1f-_AudioSliderPosition) - 60.0f;
                if (db < -60.0f)
                {
                    db = -60.0f;
                }
                if (db > 20.0f)
                {
                    db = 20.0f;
                }
                return db;
            }
            set
            {
                // Inverse of the getter. For example, -30 dB gives pos 0.375, stored as position
                // 0.625. Values past the +20 / -60 ends are clamped.
                float pos = ((value + 60f) / 80.0f);
                if (pos > 1.0f)
                {
                    pos = 1.0f;
                }
                else if (pos < 0)
                {
                    pos = 0;
                }
                // The backing field is written directly, bypassing the position setter's equality
                // check, so notifications and the event always fire, even when the value is
                // unchanged.
                this._AudioSliderPosition = (1.0f - pos);
                this.NotifyPropertyChanged("AudioSliderPosition");
                this.NotifyPropertyChanged("AudioSliderDb");
                if (this.AudioSliderDbChanged != null)
                {
                    this.AudioSliderDbChanged(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True only at full opacity, that is, when the slider itself or a mouse press is active.
        /// The 0.4 idle alpha does not open the popup.
        /// </summary>
        public bool ShowAudioSliderPopup
        {
            get { return this.AudioSliderAlpha >= 1; }
        }

        public AudioSliderType SupportsAudioSlider
        {
            get { return this._SupportsAudioSlider;  }
            set
            {
                if (this._SupportsAudioSlider != value)
                {
                    this._SupportsAudioSlider = value;
                    // Hides the slider whenever the slider type changes. With type None, the
                    // AudioSliderAlpha setter keeps it at 0 anyway.
                    this.AudioSliderAlpha = 0f;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show the title safe area
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool TitleSafe 
        {
            get { return this._TitleSafe; }
            set
            {
                if (value == this._TitleSafe) return;
                this._TitleSafe = value;
                this.NotifyPropertyChanged("TitleSafe");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the centre cross
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool CentreCross 
        {
            get { return this._CentreCross; }
            set
            {
                if (value == this._CentreCross) return;
                this._CentreCross = value;
                this.NotifyPropertyChanged("CentreCross");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the tracking overlay
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Tracking 
        {
            get { return this._Tracking; }
            set
            {
                if (value == this._Tracking) return;
                this._Tracking = value;
                this.NotifyPropertyChanged("Tracking");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the hot spots
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool HotSpots 
        {
            get { return this._HotSpots; }
            set
            {
                if (value == this._HotSpots) return;
                this._HotSpots = value;
                this.NotifyPropertyChanged("HotSpots");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the frame flipped horizontally
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool FlipLeftRight 
        {
            get { return this._FlipLeftRight; }
            set
            {
                if (value == this._FlipLeftRight) return;
                this._FlipLeftRight = value;
                this.NotifyPropertyChanged("FlipLeftRight");
            }
        }
        
        /// <summary>
        /// Gets or sets whether to show the Delegate overlay
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Delegate 
        {
            get { return this._Delegate; }
            set
            {
                if (value == this._Delegate) return;
                this._Delegate = value;
                this.NotifyPropertyChanged("Delegate");
            }
        }

        /// <summary>
        /// Gets or sets whether to show the Program overlay
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Program 
        {
            get { return this._Program; }
            set
            {
                if (value == this._Program) return;
                this._Program = value;
                this.NotifyPropertyChanged("Program");
            }
        }
        
        /// <summary>
        /// Gets or sets whether to show the Preview overlay
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool Preview 
        {
            get { return this._Preview; }
            set
            {
                if (value == this._Preview) return;
                this._Preview = value;
                this.NotifyPropertyChanged("Preview");
            }
        }

        private bool _AreTallyOverlaysEnabled = true;
        public bool AreTallyOverlaysEnabled
        {
            get { return this._AreTallyOverlaysEnabled; }
            set
            {
                if (value == this._AreTallyOverlaysEnabled)
                {
                    return;
                }
                this._AreTallyOverlaysEnabled = value;
                this.NotifyPropertyChanged("AreTallyOverlaysEnabled");
                // Program and Preview are recomputed so that disabling tally clears both overlays
                // at once.
                this.ProcessTally();
            }
        }

        /// <summary>
        /// Program and Preview are outputs of this method. Any direct set is overwritten on the
        /// next tally or source change.
        /// </summary>
        private void ProcessTally()
        {
            this.Program = this.IsSourceOnProgram && this.AreTallyOverlaysEnabled;
            this.Preview = this.IsSourceOnPreview && this.AreTallyOverlaysEnabled;
        }

        /// <summary>
        /// Gets or sets whether to show the InterleavedPreviewMode overlay
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool InterleavedPreviewMode 
        {
            get { return this._InterleavedPreviewMode; }
            set
            {
                if (value == this._InterleavedPreviewMode) return;
                this._InterleavedPreviewMode = value;
                this.NotifyPropertyChanged("InterleavedPreviewMode");
            }
        }

        /// <summary>
        /// Gets or sets the GearColor
        /// </summary>
        [VmBinding("ConfigGearColor")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public GearColor GearColor 
        {
            get { return this._GearColor; }
            set
            {
                // Reference comparison through object, so an equal but different GearColor
                // instance still counts as a change.
                if ((object)value == this._GearColor) return;
                this._GearColor = value;
                this.NotifyPropertyChanged("GearColor");
                // The gear alpha depends on whether the color is non-grey, so it must be
                // recomputed when the color changes.
                this.UpdateControlsVisibility();
            }
        }

        /// <summary>
        /// Gets or sets whether box is on-program
        /// </summary>
        public bool IsSourceOnProgram
        {
            get { return this._IsSourceOnProgram; }
            set
            {
                if (value == this._IsSourceOnProgram) return;
                this._IsSourceOnProgram = value;
                this.NotifyPropertyChanged("IsSourceOnProgram");
                this.ProcessTally();
            }
        }
        
        /// <summary>
        /// Gets or sets whether box is on-preview
        /// </summary>
        public bool IsSourceOnPreview
        {
            get { return this._IsSourceOnPreview; }
            set
            {
                if (value == this._IsSourceOnPreview) return;
                this._IsSourceOnPreview = value;
                this.NotifyPropertyChanged("IsSourceOnPreview");
                this.ProcessTally();
            }
        }

        private bool _HasRolloverGear = true;
        public bool HasRolloverGear
        {
            get { return this._HasRolloverGear; }
            set
            {
                // No equality check here. Setting false always forces the gear alpha back to 0.
                this._HasRolloverGear = value;
                if (!value)
                {
                    this.ConfigGearAlpha = 0f;
                }
            }
        }

        private bool _IsDraggingAudioSlider;
        public bool IsDraggingAudioSlider
        {
            get { return this._IsDraggingAudioSlider; }
            set
            {
                this._IsDraggingAudioSlider = value;
            }
        }

        private bool _IsMousingDown;
        public bool IsMousingDown
        {
            get { return this._IsMousingDown; }
            set
            {
                
                // On release (true to false), the gear and slider are kept visible for 2 seconds
                // so they do not vanish before the popup appears.
                if (this._IsMousingDown && !value)
                {
                    this.WasMousingDownRecently = true;
                    // A new System.Timers.Timer is made for each release. Its Elapsed handler runs
                    // on a thread-pool thread, not the UI thread.
                    Timer wasMousingTimer = new Timer();

                    wasMousingTimer.Elapsed += (sender, args) =>
                    {
                        // If the mouse is pressed again before the 2 seconds end, the flag stays
                        // set. It is cleared only on a later release's timer.
                        if (!this.IsMousingDown)
                        {
                            this.WasMousingDownRecently = false;
                        }
                        wasMousingTimer.Stop();
                    };
                    wasMousingTimer.Interval = 2000;
                    wasMousingTimer.Start();
                }
                // Assigned after the release check, so the check above compares against the
                // previous state.
                this._IsMousingDown = value;
            }
        }

        private bool _IsMouseOver;
        public bool IsMouseOver
        {
            get
            {
                return this._IsMouseOver;
            }
            set
            {
                if (this._IsMouseOver != value)
                {
                    this._IsMouseOver = value;
                    // Leaving the window also leaves the gear and slider, so their hover flags are
                    // cleared before visibility is recomputed.
                    if (!this._IsMouseOver)
                    {
                        this.IsMouseOverGear = false;
                        this.IsMouseOverSlider = false;
                    }
                    this.UpdateControlsVisibility();
                }
            }
        }

        private bool _IsMouseOverGear;
        public bool IsMouseOverGear
        {
            get
            {
                return this._IsMouseOverGear;
            }
            set
            {
                if (this._IsMouseOverGear != value)
                {
                    this._IsMouseOverGear = value;
                    this.UpdateControlsVisibility();
                }
            }
        }

        private bool _IsMouseOverSlider;
        public bool IsMouseOverSlider
        {
            get
            {
                return this._IsMouseOverSlider;
            }
            set
            {
                if (this._IsMouseOverSlider != value)
                {
                    this._IsMouseOverSlider = value;
                    this.UpdateControlsVisibility();
                }
            }
        }

        // When the mouse is first brought down from rolling over the control
        // the ConfigGearColor has not yet popped up. This intermediary value
        // makes sure that the config gear won't disappear immediately when
        // IsMouseover goes to false
        private bool _WasMousingDownRecently;
        public bool WasMousingDownRecently
        {
            get { return this._WasMousingDownRecently; }
            set
            {
                if (this._WasMousingDownRecently != value)
                {
                    this._WasMousingDownRecently = value;
                    this.UpdateControlsVisibility();
                }
            }
        }

        /// <summary>
        /// Based on whether the user is moused over the control and hovering over the config pop-up,
        /// this function sets the opacity of the ConfigGearColor correctly
        /// </summary>
        public void UpdateControlsVisibility()
        {
            // A gear color counts as "colored" when its channels differ, so any grey, including
            // black and white, counts as no color.
            bool hasColor = (this.GearColor.Blue != this.GearColor.Green || this.GearColor.Blue != this.GearColor.Red);
            bool controlPopupVisible = this.IsMouseOverGear || this.IsMousingDown || this.WasMousingDownRecently;
            bool audioSliderVisible = this.IsMouseOverSlider || this.IsMousingDown || this.WasMousingDownRecently;

            // If hasColor is true, it means we want to show the gear because the gear currently contains a color
            // (green, blue, or red)
            if ((this.IsMouseOver || this.WasMousingDownRecently || this.IsMousingDown) || hasColor)
            {
                // If the configGear is visible, then we want it's alpha to animate from 0.4 to 0.6 when no color
                // and 0.6 to 1 when color, on rollover. The value is larger than that of hasColor so the 
                // renderer knows to fade in within the renderer (i.e. graph will appear to fade from mouse trail to solid)
                if (controlPopupVisible)
                {
                    // An alpha of 1 means fully shown; the rest state is 0.6 when colored and 0.4
                    // when not.
                    this.ConfigGearAlpha = 1f;
                }
                else if (hasColor)
                {
                    this.ConfigGearAlpha = GEAR_ALPHA_COLORED;
                }
                else
                {
                    this.ConfigGearAlpha = GEAR_ALPHA_NONMOUSEOVER;
                }
            }
            else
            {
                this.ConfigGearAlpha = 0f;
            }

            if (this.IsMouseOver || this.WasMousingDownRecently || this.IsMousingDown)
            {
                if (audioSliderVisible)
                {
                    this.AudioSliderAlpha = 1f;
                }
                else
                {
                    this.AudioSliderAlpha = SLIDER_ALPHA_NONMOUSEOVER;
                }
            }
            else
            {
                this.AudioSliderAlpha = 0f;
            }
        }
       
        /// <summary>
        /// Moves the slider to match an outside dB value without raising AudioSliderDbChanged, so a
        /// level coming back from elsewhere is not echoed out again. The mapping and clamping match
        /// the AudioSliderDb setter.
        /// </summary>
        public void UpdateAudioSliderDbVisual(double newDb)
        {
            float pos = ((float)newDb + 60f) / 80.0f;
            if (pos > 1.0f)
            {
                pos = 1.0f;
            }
            else if (pos < 0)
            {
                pos = 0;
            }
            this._AudioSliderPosition = (1.0f - pos);
            this.NotifyPropertyChanged("AudioSliderDb");
            this.NotifyPropertyChanged("AudioSliderPosition");
        }

        // Defaults
        private float _ConfigGearAlpha;
        private float _AudioSliderAlpha;
        private float _AudioSliderPosition;
        private AudioSliderType _SupportsAudioSlider;
        private bool _Checkerboard;
        private bool _ShowIllegal;
        private bool _BlueOnly;
        private bool _ShowAlpha;
        private bool _SafeArea43;
        private bool _SafeAreaSquare;
        private bool _TitleSafe;
        private bool _CentreCross;
        private bool _Tracking;
        private bool _HotSpots;
        private bool _FlipLeftRight;
        private bool _Delegate;
        private bool _Program;
        private bool _Preview;
        private bool _InterleavedPreviewMode;
        private GearColor _GearColor;
        private bool _IsSourceOnProgram;
        private bool _IsSourceOnPreview;   

        
    }
}
