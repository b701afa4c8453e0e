/*
 * Keeps two layers of crop settings. The applied layer is Left, Right, Top, Bottom,
 * SmoothHorizontal and SmoothVertical, bound to input_settings. The UI layer is UiLeft, UiRight,
 * UiTop, UiBottom, UiFeathering and IsUiEnabled, bound to input_settings_ui. Every setter stores
 * and announces its value, then calls ApplyUiValues, which copies the UI values into the applied
 * layer while IsUiEnabled is true and zeros otherwise. Because ApplyUiValues assigns through those
 * same setters, it re-enters itself; the recursion ends once every setter finds its value already
 * equal and returns early.
 */
namespace Framework.UI.Video
{
    public class Cropping : ViewModel
    {
        public Cropping(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            IsActive = true; // shortcuts need it!
        }
        /// <summary>
        /// Adds nothing to the base initialisation; IsActive is already true from the constructor.
        /// </summary>
        public override void Init()
        {
            base.Init();
        }

        #region "public members"

        [Framework.UI.Video.VmBinding("Left", typeof(FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Left
        {
            get { return _Left; }
            set
            {
                if (value == _Left)
                    return;
                _Left = value;
                NotifyPropertyChanged("Left");

                // An inactive instance keeps every field at 0. The notification above has already
                // reported the new value, and no second notification reports the reset.
                if (!IsActive)
                {
                    _Left = 0.0f;
                    return;
                }
                // While the UI is enabled, this overwrites a direct write. Setting Left = 0.3 with
                // UiLeft = 0.1 raises a second Left notification and ends at 0.1; with the UI
                // disabled it ends at 0.
                ApplyUiValues();
            }
        }

        [Framework.UI.Video.VmBinding("Right", typeof(FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Right
        {
            get { return _Right; }
            set
            {
                if (value == _Right)
                    return;
                _Right = value;
                NotifyPropertyChanged("Right");

                if (!IsActive)
                {
                    _Right = 0.0f;
                    return;
                }
                ApplyUiValues();
            }
        }

        [Framework.UI.Video.VmBinding("Top", typeof(FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Top
        {
            get { return _Top; }
            set
            {
                if (value == _Top)
                    return;
                _Top = value;
                NotifyPropertyChanged("Top");

                if (!IsActive)
                {
                    _Top = 0.0f;
                    return;
                }
                ApplyUiValues();

            }
        }

        [Framework.UI.Video.VmBinding("Bottom", typeof(FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Bottom
        {
            get { return _Bottom; }
            set
            {
                if (value == _Bottom)
                    return;
                _Bottom = value;
                NotifyPropertyChanged("Bottom");

                if (!IsActive)
                {
                    _Bottom = 0.0f;
                    return;
                }
                ApplyUiValues();
            }
        }

        /// <summary>
        /// Only the UI layer carries shortcut suffixes; the applied properties have none.
        /// </summary>
        [Framework.UI.Video.ShortcutsSuffix("_left")]
        [Framework.UI.Video.ShortcutsStateSuffix("_left")]
        [Framework.UI.Video.VmBinding("Left", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float UiLeft
        {
            get { return _UiLeft; }
            set
            {
                if (value == _UiLeft)
                    return;
                _UiLeft = value;
                NotifyPropertyChanged("UiLeft");

                if (!IsActive)
                {
                    _UiLeft = 0.0f;
                    return;
                }
                // Trace with the UI enabled and UiLeft going from 0 to 0.1: ApplyUiValues sets
                // Left to 0.1. Left's setter calls ApplyUiValues again, finds every applied value
                // already equal and unwinds.
                ApplyUiValues();
            }
        }

        [Framework.UI.Video.ShortcutsSuffix("_right")]
        [Framework.UI.Video.ShortcutsStateSuffix("_right")]
        [Framework.UI.Video.VmBinding("Right", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float UiRight
        {
            get { return _UiRight; }
            set
            {
                if (value == _UiRight)
                    return;
                _UiRight = value;
                NotifyPropertyChanged("UiRight");

                if (!IsActive)
                {
                    _UiRight = 0.0f;
                    return;
                }
                ApplyUiValues();
            }
        }

        [Framework.UI.Video.VmBinding("Top", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder))]
        [Framework.UI.Video.ShortcutsSuffix("_top")]
        [Framework.UI.Video.ShortcutsStateSuffix("_top")]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float UiTop
        {
            get { return _UiTop; }
            set
            {
                if (value == _UiTop)
                    return;
                _UiTop = value;
                NotifyPropertyChanged("UiTop");
                if (!IsActive)
                {
                    _UiTop = 0.0f;
                    return;
                }
                ApplyUiValues();
            }
        }

        [Framework.UI.Video.VmBinding("Bottom", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder))]
        [Framework.UI.Video.ShortcutsSuffix("_bottom")]
        [Framework.UI.Video.ShortcutsStateSuffix("_bottom")]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float UiBottom
        {
            get { return _UiBottom; }
            set
            {
                if (value == _UiBottom)
                    return;
                _UiBottom = value;
                NotifyPropertyChanged("UiBottom");
                if (!IsActive)
                {
                    _UiBottom = 0.0f;
                    return;
                }
                ApplyUiValues();
            }
        }

        /// <summary>
        /// A single feathering value drives both SmoothHorizontal and SmoothVertical.
        /// </summary>
        [Framework.UI.Video.VmBinding("Feathering", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder))]
        [Framework.UI.Video.ShortcutsSuffix("_feathering")]
        [Framework.UI.Video.ShortcutsStateSuffix("_feathering")]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float UiFeathering
        {
            get { return _UiFeathering; }
            set
            {
                if (value == _UiFeathering)
                    return;
                _UiFeathering = value;
                NotifyPropertyChanged("UiFeathering");

                if (!IsActive)
                {
                    _UiFeathering = 0.0f;
                    return;
                }
                ApplyUiValues();
            }
        }

        [Framework.UI.Video.VmBinding("SmoothHorizontal", typeof(FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float SmoothHorizontal
        {
            get { return _SmoothHorizontal; }
            set
            {
                if (value == _SmoothHorizontal)
                    return;
                _SmoothHorizontal = value;
                NotifyPropertyChanged("SmoothHorizontal");

                if (!IsActive)
                {
                    _SmoothHorizontal = 0.0f;
                    return;
                }
                // While the UI is enabled, an incoming smoothing value is copied back into
                // UiFeathering, and ApplyUiValues then gives both smoothing values that value.
                // Setting SmoothHorizontal = 0.2 therefore makes UiFeathering and SmoothVertical
                // 0.2 too. With the UI disabled, ApplyUiValues resets it to 0.
                if (IsUiEnabled)
                    UiFeathering = SmoothHorizontal;
                ApplyUiValues();

            }
        }

        [Framework.UI.Video.VmBinding("SmoothVertical", typeof(FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder))]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float SmoothVertical
        {
            get { return _SmoothVertical; }
            set
            {
                if (value == _SmoothVertical)
                    return;
                _SmoothVertical = value;
                NotifyPropertyChanged("SmoothVertical");
                if (!IsActive)
                {
                    _SmoothVertical = 0.0f;
                    return;
                }
                // Same round trip as SmoothHorizontal, so SmoothHorizontal also ends equal to this
                // value.
                if (IsUiEnabled)
                    UiFeathering = SmoothVertical;
                ApplyUiValues();

            }
        }

        /// <summary>
        /// Switches the applied layer between the UI values and zeros. The UI fields keep their
        /// values while disabled, so enabling again restores the crop.
        /// </summary>
        [Framework.UI.Video.VmBinding("Enabled", typeof(FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder))]
        [Framework.UI.Video.ShortcutsSuffix("_enabled")]
        [Framework.UI.Video.ShortcutsStateSuffix("_enabled")]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool IsUiEnabled
        {
            get { return _IsUiEnabled; }
            set
            {
                if (value == _IsUiEnabled)
                    return;
                _IsUiEnabled = value;
                NotifyPropertyChanged("IsUiEnabled");

                if (!IsActive)
                {
                    // An inactive instance cannot be enabled.
                    _IsUiEnabled = false;
                    return;
                }

                ApplyUiValues();
            }
        }

        /// <summary>
        /// Left to Bottom are set first, then both smoothing values from the single UiFeathering.
        /// Each assignment can re-enter this method through its setter, so anything added here must
        /// also settle once values are equal.
        /// </summary>
        protected void ApplyUiValues()
        {
            Left = IsUiEnabled ? UiLeft : 0.0f;
            Right = IsUiEnabled ? UiRight : 0.0f;
            Top = IsUiEnabled ? UiTop : 0.0f;
            Bottom = IsUiEnabled ? UiBottom : 0.0f;
            SmoothHorizontal = IsUiEnabled ? UiFeathering : 0.0f;
            SmoothVertical = IsUiEnabled ? UiFeathering : 0.0f;
        }
        #endregion
        #region "private members"
        /// <summary>
        /// Applied layer, written back by ApplyUiValues.
        /// </summary>
        private float _Left;
        private float _Right;
        private float _Top;
        private float _Bottom;

        /// <summary>
        /// UI layer, unchanged when the UI is disabled.
        /// </summary>
        private float _UiLeft;
        private float _UiRight;
        private float _UiTop;
        private float _UiBottom;
        private float _UiFeathering;
        private float _SmoothHorizontal;
        private float _SmoothVertical;
        private bool _IsUiEnabled;
        #endregion

        /// <summary>
        /// Set true by the constructor. When false, every setter above resets its field to 0 after
        /// notifying and skips ApplyUiValues.
        /// </summary>
        public bool IsActive
        {
            get;
            set;
        }
    }
}
