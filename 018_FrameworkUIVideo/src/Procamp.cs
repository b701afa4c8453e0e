/*
 * Holds procamp adjustments for one view model: contrast and its midpoint, brightness, saturation,
 * hue, U and V offsets and gains, a white-balance color, and per-channel RGB offsets and gains.
 * Every float setter except ContrastMid clamps the incoming value to a fixed range before the
 * equality check, so out-of-range input is stored as the nearest bound. IsUiEnabled and
 * IsColorPicking are plain properties that both recompute IsModuleEnabled as IsUiEnabled &&
 * !IsColorPicking, and IsModuleEnabled copies itself back into IsUiEnabled synchronously when not
 * picking. IsUiEnabled changes are broadcast through shortcuts, and ProcessShortcutsPrefixChanged
 * registers the "_procamp_is_enabled" shortcut that lets outside input set IsUiEnabled.
 */
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Controls;
using Framework.UI.Admin;
using System;

namespace Framework.UI.Video
{
    public class Procamp : ViewModel
    {
        public Procamp(RootViewModel owner, ViewModel parent) : base(
            owner,
            parent)
        {
            
        }

        /// <summary>
        /// Raised at the end of the IsColorPicking setter, after IsModuleEnabled and
        /// SpoofChangesAsShortcuts already reflect the new state.
        /// </summary>
        public event EventHandler IsColorPickingChanged;

        #region IsModuleEnabled

        private bool _IsModuleEnabled = false;
        [VmBinding("Enabled")]
        public bool IsModuleEnabled
        {
            get
            {
                return _IsModuleEnabled;
            }
            set
            {
                if (value == _IsModuleEnabled)
                    return;

                _IsModuleEnabled = value;
                NotifyPropertyChanged("IsModuleEnabled");

                // Synchronous, unlike the dispatcher hop in Matte. Trace: setting this true with
                // picking off sets IsUiEnabled true, whose setter finds IsModuleEnabled already
                // equal to true && !false and does not write it again, so the chain ends after one
                // round.
                if (!IsColorPicking)
                    IsUiEnabled = IsModuleEnabled;
            }
        }
        #endregion

        #region Contrast

        /// <summary>
        /// Starts at 0, below the 0.25 floor the setter enforces, so the getter reports 0 until the
        /// first assignment.
        /// </summary>
        private float _Contrast = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_contrast")]
        [ShortcutsStateSuffix("_contrast")]
        public float Contrast
        {
            get
            {
                return _Contrast;
            }
            set
            {
                // Clamped to [0.25, 4]: 5 is stored as 4 and 0 as 0.25. The clamp runs before the
                // comparison, so assigning 10 while 4 is stored changes nothing and raises no
                // notification.
                if (value < 0.25f) value = 0.25f; if (value > 4.0f) value = 4.0f;

                if (value == _Contrast)
                    return;

                _Contrast = value;
                NotifyPropertyChanged("Contrast");
            }
        }
        #endregion

        #region ContrastMid

        /// <summary>
        /// No clamp and no shortcut suffix; any float is stored as given.
        /// </summary>
        private float _ContrastMid = 0.0f;
        [VmBinding]
        public float ContrastMid
        {
            get
            {
                return _ContrastMid;
            }
            set
            {
                if (value == _ContrastMid)
                    return;

                _ContrastMid = value;
                NotifyPropertyChanged("ContrastMid");
            }
        }
        #endregion

        #region Brightness

        private float _Brightness = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_brightness")]
        [ShortcutsStateSuffix("_brightness")]
        public float Brightness
        {
            get
            {
                return _Brightness;
            }
            set
            {
                // Clamped to [-0.5, 0.5]; 0.8 is stored as 0.5.
                if (value < -0.5f) value = -0.5f; if (value > 0.5f) value = 0.5f;
                if (value == _Brightness)
                    return;

                _Brightness = value;
                NotifyPropertyChanged("Brightness");
            }
        }
        #endregion

        #region Saturation

        private float _Saturation = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_saturation")]
        [ShortcutsStateSuffix("_saturation")]
        public float Saturation
        {
            get
            {
                return _Saturation;
            }
            set
            {
                // Clamped to [0, 5]; negative input is stored as 0.
                if (value < 0.0f) value = 0.0f; if (value > 5.0f) value = 5.0f;
                if (value == _Saturation)
                    return;

                _Saturation = value;
                NotifyPropertyChanged("Saturation");
            }
        }
        #endregion

        #region Hue

        private float _Hue = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_hue")]
        [ShortcutsStateSuffix("_hue")]
        public float Hue
        {
            get
            {
                return _Hue;
            }
            set
            {
                // Clamped, not wrapped, to [-180, 180]: 270 is stored as 180, not as -90.
                if (value < -180.0f) value = -180.0f; if (value > 180.0f) value = 180.0f;
                if (value == _Hue)
                    return;

                _Hue = value;
                NotifyPropertyChanged("Hue");
            }
        }
        #endregion

        #region UOffset

        private float _UOffset = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_uoffset")]
        [ShortcutsStateSuffix("_uoffset")]
        public float UOffset
        {
            get
            {
                return _UOffset;
            }
            set
            {
                // Clamped to [-1, 1].
                if (value < -1.0f) value = -1.0f; if (value > 1.0f) value = 1.0f;
                if (value == _UOffset)
                    return;

                _UOffset = value;
                NotifyPropertyChanged("UOffset");
            }
        }
        #endregion

        #region VOffset

        private float _VOffset = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_voffset")]
        [ShortcutsStateSuffix("_voffset")]
        public float VOffset
        {
            get
            {
                return _VOffset;
            }
            set
            {
                // Same [-1, 1] range as UOffset.
                if (value < -1.0f) value = -1.0f; if (value > 1.0f) value = 1.0f;
                if (value == _VOffset)
                    return;

                _VOffset = value;
                NotifyPropertyChanged("VOffset");
            }
        }
        #endregion

        #region UGain

        private float _UGain = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_ugain")]
        [ShortcutsStateSuffix("_ugain")]
        public float UGain
        {
            get
            {
                return _UGain;
            }
            set
            {
                // Clamped to [0.25, 4] like Contrast; the field's initial 0 lies outside this
                // range.
                if (value < 0.25f) value = 0.25f; if (value > 4.0f) value = 4.0f;
                if (value == _UGain)
                    return;

                _UGain = value;
                NotifyPropertyChanged("UGain");
            }
        }
        #endregion

        #region VGain

        private float _VGain = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_vgain")]
        [ShortcutsStateSuffix("_vgain")]
        public float VGain
        {
            get
            {
                return _VGain;
            }
            set
            {
                // Same [0.25, 4] range as UGain.
                if (value < 0.25f) value = 0.25f; if (value > 4.0f) value = 4.0f;
                if (value == _VGain)
                    return;

                _VGain = value;
                NotifyPropertyChanged("VGain");
            }
        }
        #endregion

        #region WhiteBalance
        private ProcampColor _WhiteBalance = null;

        /// <summary>
        /// Shortcut names for the color's channels are modified with "_whitebal".
        /// </summary>
        [VmBinding]
        [ShortcutPrefixModifier("_whitebal")]
        public ProcampColor WhiteBalance
        {
            get
            {
                return _WhiteBalance;
            }
            set
            {
                if (value == _WhiteBalance)
                    return;

                _WhiteBalance = value;
                NotifyPropertyChanged("WhiteBalance");
            }
        }
        #endregion

        #region ROffset

        private float _ROffset = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_roffset")]
        [ShortcutsStateSuffix("_roffset")]
        public float ROffset
        {
            get
            {
                return _ROffset;
            }
            set
            {
                // Per-channel offsets share the [-0.5, 0.5] range with Brightness.
                if (value < -0.5f) value = -0.5f; if (value > 0.5f) value = 0.5f;
                if (value == _ROffset)
                    return;

                _ROffset = value;
                NotifyPropertyChanged("ROffset");
            }
        }
        #endregion

        #region GOffset

        private float _GOffset = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_goffset")]
        [ShortcutsStateSuffix("_goffset")]
        public float GOffset
        {
            get
            {
                return _GOffset;
            }
            set
            {
                // Same [-0.5, 0.5] clamp as ROffset.
                if (value < -0.5f) value = -0.5f; if (value > 0.5f) value = 0.5f;
                if (value == _GOffset)
                    return;

                _GOffset = value;
                NotifyPropertyChanged("GOffset");
            }
        }
        #endregion

        #region BOffset

        private float _BOffset = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_boffset")]
        [ShortcutsStateSuffix("_boffset")]
        public float BOffset
        {
            get
            {
                return _BOffset;
            }
            set
            {
                // Same [-0.5, 0.5] clamp as ROffset and GOffset.
                if (value < -0.5f) value = -0.5f; if (value > 0.5f) value = 0.5f;
                if (value == _BOffset)
                    return;

                _BOffset = value;
                NotifyPropertyChanged("BOffset");
            }
        }
        #endregion

        #region RGain

        private float _RGain = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_rgain")]
        [ShortcutsStateSuffix("_rgain")]
        public float RGain
        {
            get
            {
                return _RGain;
            }
            set
            {
                // Per-channel gains share the [0.25, 4] range with Contrast and the U and V gains.
                if (value < 0.25f) value = 0.25f; if (value > 4.0f) value = 4.0f;
                if (value == _RGain)
                    return;

                _RGain = value;
                NotifyPropertyChanged("RGain");
            }
        }
        #endregion

        #region GGain

        private float _GGain = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_ggain")]
        [ShortcutsStateSuffix("_ggain")]
        public float GGain
        {
            get
            {
                return _GGain;
            }
            set
            {
                // Same [0.25, 4] clamp as RGain.
                if (value < 0.25f) value = 0.25f; if (value > 4.0f) value = 4.0f;
                if (value == _GGain)
                    return;

                _GGain = value;
                NotifyPropertyChanged("GGain");
            }
        }
        #endregion

        #region BGain

        private float _BGain = 0.0f;
        [VmBinding]
        [ShortcutsSuffix("_bgain")]
        [ShortcutsStateSuffix("_bgain")]
        public float BGain
        {
            get
            {
                return _BGain;
            }
            set
            {
                // Same [0.25, 4] clamp as RGain and GGain.
                if (value < 0.25f) value = 0.25f; if (value > 4.0f) value = 4.0f;
                if (value == _BGain)
                    return;

                _BGain = value;
                NotifyPropertyChanged("BGain");
            }
        }
        #endregion

        #region IsUiEnabled

        /// <summary>
        /// A plain CLR property here, not a dependency property as in Matte, so every real change
        /// runs this setter directly.
        /// </summary>
        private bool _IsUiEnabled = false;
        public bool IsUiEnabled
        {
            get
            {
                return _IsUiEnabled;
            }
            set
            {
                if (value == _IsUiEnabled)
                    return;

                _IsUiEnabled = value;
                NotifyPropertyChanged("IsUiEnabled");
                
                // Example: with IsColorPicking true, turning IsUiEnabled on still leaves
                // IsModuleEnabled false; it turns on once picking ends.
                if (IsModuleEnabled != (IsUiEnabled && !IsColorPicking))
                    IsModuleEnabled = IsUiEnabled && !IsColorPicking;

                // While picking, SpoofChangesAsShortcuts is turned off so changes are not sent as
                // shortcuts.
                SpoofChangesAsShortcuts = !IsColorPicking;

                // Really no good way to handle the link up
                // between this toggle and the input effect's
                // procamp, so it'll have to be done manually (app-specific).
                ShortcutEventArgs args = new ShortcutEventArgs();
                // There is no prefix check here; a null ShortcutsPrefix concatenates as empty,
                // giving the name "_procamp_is_enabled".
                args.ShortcutName = ShortcutsPrefix + "_procamp_is_enabled";
                args.Value = IsUiEnabled;

                // The value goes to the macro and the "_toggle_procamp" state is set on every
                // change, including changes that arrive through the shortcut handler below.
                Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args.Value);
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_toggle_procamp", IsUiEnabled);
            }
        }
        #endregion

        #region IsColorPicking

        private bool _IsColorPicking = false;
        public bool IsColorPicking
        {
            get
            {
                return _IsColorPicking;
            }
            set
            {
                if (value == _IsColorPicking)
                    return;
                _IsColorPicking = value;
                NotifyPropertyChanged("IsColorPicking");

                // Starting to pick turns the module off while IsUiEnabled keeps its value.
                // _IsColorPicking is already true when IsModuleEnabled's setter runs, so that
                // setter leaves IsUiEnabled alone.
                if (IsModuleEnabled != (IsUiEnabled && !IsColorPicking))
                    IsModuleEnabled = IsUiEnabled && !IsColorPicking;

                SpoofChangesAsShortcuts = !IsColorPicking;

                if (IsColorPickingChanged != null)
                    IsColorPickingChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);
            // Any non-null prefix, including an empty one, gets the shortcut; unlike Matte there
            // is no reentrancy or "inputsettings" check.
            if (ShortcutsPrefix != null)
            {
                Shortcuts.GetShortcuts().AddShortcut(ShortcutsPrefix + "_procamp_is_enabled", typeof(bool), typeof(bool));
                // The handler accepts a bool directly, or a string compared case-insensitively
                // with "true"; values of any other type leave IsUiEnabled unchanged.
                Shortcuts.GetShortcuts().AttachToShortcut(ShortcutsPrefix + "_procamp_is_enabled", delegate(object s, ShortcutEventArgs args)
                                                                                                    {
                                                                                                        if (args.Value is bool)
                                                                                                        {
                                                                                                            IsUiEnabled = (bool)args.Value;
                                                                                                            return;
                                                                                                        }
                                                                                                        if (args.Value is string)
                                                                                                        {
                                                                                                            IsUiEnabled = "true".Equals((string)args.Value, StringComparison.OrdinalIgnoreCase);
                                                                                                        }
                                                                                                    });
            }
        }
    }

    /// <summary>
    /// Color subclass for WhiteBalance whose Red, Green and Blue all default to 1.
    /// </summary>
    public class ProcampColor : Color
    {
        public ProcampColor(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            // The base Init runs before the three channel defaults are set.
            base.Init();
            SetDefault("Red", 1f);
            SetDefault("Green", 1f);
            SetDefault("Blue", 1f);
        }
    }
}
