/*
 * Keeps a color both as three float channels clamped to 0..1 and as a WPF
 * System.Windows.Media.Color, and keeps the two in step. Writing a channel rebuilds NetColor from
 * all three channels. Writing NetColor writes its bytes back into the channels. Two counters
 * record which side started an update, so the echo from the other side is skipped and the setters
 * do not call each other in a loop.
 */
namespace Framework.UI.Video
{
    public class Color : ViewModel
    {
        private float _Red;
        private float _Green;
        private float _Blue;

        public Color(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        /// <summary>
        /// Non-zero while NetColor is pushing its bytes into the channels; the channel setters then
        /// skip rebuilding NetColor.
        /// </summary>
        int _netColorChangesRef = 0;
        /// <summary>
        /// Non-zero while a channel is rebuilding NetColor; the NetColor setter then leaves the
        /// channels untouched instead of overwriting them with byte/255 values.
        /// </summary>
        int _colorDataChangesRef = 0;

        public override void Init()
        {
            // The guard keeps full float precision: without it, a Red of 0.5 would come back from
            // NetColor as 127/255, about 0.498.
            _colorDataChangesRef++;
            // The byte cast truncates, so 0.5 gives 127 and 1.0 gives 255; alpha is always opaque.
            NetColor = new System.Windows.Media.Color() { R = (byte)(Red * 255.0), B = (byte)(Blue * 255.0), G = (byte)(Green * 255.0), A = 255 };
            _colorDataChangesRef--;

            base.Init();
        }

        #region "Public Members"
        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.9607843f)]
        [Framework.UI.Video.ShortcutsSuffix("_red")]
        [Framework.UI.Video.ShortcutsStateSuffix("_red")]
        public float Red
        {
            get { return _Red; }
            set
            {
                if (value == _Red)
                    return;
                // Out-of-range input is clamped, not rejected: 1.5 stores 1 and -0.2 stores 0.
                if (value > 1)
                    value = 1;
                if (value < 0)
                    value = 0;

                _Red = value;

                NotifyPropertyChanged("Red");

                // Skipped when NetColor started this change, since NetColor already holds the new
                // byte.
                if (_netColorChangesRef == 0)
                {
                    _colorDataChangesRef++;
                    NetColor = new System.Windows.Media.Color() { R = (byte)(Red * 255.0), B = (byte)(Blue * 255.0), G = (byte)(Green * 255.0), A = 255 };
                    _colorDataChangesRef--;
                }      
            }
        }

        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.7411765f)]
        [Framework.UI.Video.ShortcutsSuffix("_green")]
        [Framework.UI.Video.ShortcutsStateSuffix("_green")]
        public float Green
        {
            get { return _Green; }
            set
            {
                if (value == _Green)
                    return;
                if (value > 1)
                    value = 1;
                if (value < 0)
                    value = 0;

                _Green = value;

                NotifyPropertyChanged("Green");

                if (_netColorChangesRef == 0)
                {
                    _colorDataChangesRef++;
                    NetColor = new System.Windows.Media.Color() { R = (byte)(Red * 255.0), B = (byte)(Blue * 255.0), G = (byte)(Green * 255.0), A = 255 };
                    _colorDataChangesRef--;
                }       
            }
        }

        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.28627452f)]
        [Framework.UI.Video.ShortcutsSuffix("_blue")]
        [Framework.UI.Video.ShortcutsStateSuffix("_blue")]
        public float Blue
        {
            get { return _Blue; }
            set
            {
                if (value == _Blue)
                    return;
                if (value > 1)
                    value = 1;
                if (value < 0)
                    value = 0;

                _Blue = value;

                NotifyPropertyChanged("Blue");

               
                if (_netColorChangesRef == 0)
                {
                    _colorDataChangesRef++;
                    NetColor = new System.Windows.Media.Color() { R = (byte)(Red * 255.0), B = (byte)(Blue * 255.0), G = (byte)(Green * 255.0), A = 255 };
                    _colorDataChangesRef--;
                }
            }
        }

        /// <summary>
        /// Black until Init builds it from the channels.
        /// </summary>
        private System.Windows.Media.Color _NetColor = System.Windows.Media.Colors.Black;
        public System.Windows.Media.Color NetColor
        {
            get { return _NetColor; }
            set
            {
                if (value == _NetColor)
                    return;
                else
                {
                    _NetColor = value;
                    // Only a NetColor set from outside is pushed into the channels. An alpha other
                    // than 255 is kept in NetColor but has no channel.
                    if (_colorDataChangesRef == 0)
                    {
                        _netColorChangesRef++;
                        // Each byte maps back to 0..1, so R = 51 gives 0.2. Each channel setter
                        // notifies before NetColor's own notification below.
                        Red = _NetColor.R * (1.0f/255.0f);
                        Blue = _NetColor.B * (1.0f/255.0f);
                        Green = _NetColor.G * (1.0f/255.0f);
                        _netColorChangesRef--;
                    }
                    
                    NotifyPropertyChanged("NetColor");
                }
            }
        }

        public override void RestoreDefaults(bool isNewViewModel = false)
        {
            // The isNewViewModel argument is ignored; the base always receives false.
            base.RestoreDefaults(false);
            // No guard is held here, so if the rebuilt color differs from the stored one, the
            // NetColor setter also writes byte/255 values back into the channels.
            NetColor = new System.Windows.Media.Color() { R = (byte)(Red * 255.0), B = (byte)(Blue * 255.0), G = (byte)(Green * 255.0), A = 255 };
        }
        #endregion
    }
}
