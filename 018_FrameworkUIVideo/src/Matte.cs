/*
 * Holds the matte settings for one video view model: a matte color, spill suppression, a
 * garbage-matte crop, two tolerances, smoothness, and luma-key and ultra switches, each bound
 * through VmBinding. Two dependency properties, IsUiEnabled and IsColorPicking, both feed
 * MattePropProc. It keeps IsModuleEnabled equal to IsUiEnabled && !IsColorPicking and, for
 * IsUiEnabled, pushes the new state out through the shortcut system. The IsModuleEnabled setter
 * posts the reverse update back through the dispatcher. Once a shortcut prefix is set, a
 * "_matte_is_enabled" shortcut is registered whose handler drives IsUiEnabled.
 */
using Framework.Admin;
using Components.Data;
using Components.UI.Shortcuts;
using Framework.UI.Admin;
using System;
using System.Windows;
using System.Windows.Threading;
using Framework.Data.Configuration;
using FrameWork.Data.CLR;

namespace Framework.UI.Video
{
    public class Matte : ViewModel
    {
        public Matte(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
            // MattePropProc undoes every change to the two dependency properties while IsActive is
            // false, so this must be true before anything, including loaded settings, sets
            // IsUiEnabled or IsColorPicking.
            IsActive = true; // Xml nodes get loaded before this property changes notification can fire
        }

        #region - IsUiEnabled and IsColorPicking -

        /// <summary>
        /// Default false; the callback only runs when the effective value actually changes, so
        /// assigning the current value again does nothing.
        /// </summary>
        public static readonly DependencyProperty IsUiEnabledProperty = DependencyProperty.Register("IsUiEnabled", typeof(bool), typeof(Matte), new UIPropertyMetadata(false, new PropertyChangedCallback(MatteDependencyPropertyChanged)));
        /// <summary>
        /// Raised only from MattePropProc after an IsUiEnabled change that was also broadcast, that
        /// is when ShortcutsPrefix is non-empty and not "inputsettings".
        /// </summary>
        public event EventHandler IsUiEnabledChanged;

        public bool IsUiEnabled
        {
            get { return (bool)GetValue(IsUiEnabledProperty); }
            set
            { SetValue(IsUiEnabledProperty, value); }
        }


        /// <summary>
        /// Shares the IsUiEnabled callback; while true it forces IsModuleEnabled off even though
        /// IsUiEnabled stays true, so the module comes back when picking ends.
        /// </summary>
        public static readonly DependencyProperty IsColorPickingProperty = DependencyProperty.Register("IsColorPicking", typeof(bool), typeof(Matte), new UIPropertyMetadata(false, new PropertyChangedCallback(MatteDependencyPropertyChanged)));

        public bool IsColorPicking
        {
            get { return (bool)GetValue(IsColorPickingProperty); }
            set
            { SetValue(IsColorPickingProperty, value); }
        }

        #endregion

        #region - Matte.MatteColor class -

        /// <summary>
        /// Color subclass whose only change is its own Red, Green and Blue defaults, used as the
        /// type of the Color property below.
        /// </summary>
        public class MatteColor : Color
        {
            public MatteColor(RootViewModel owner, ViewModel parent)
                : base(owner, parent)
            {
            }

            public override void Init()
            {
                base.Init();
                SetDefault("Red", 0.32941177f);
                SetDefault("Green", 0.50980395f);
                SetDefault("Blue", 0.21176471f);
            }
        }

        #endregion

        /// <summary>
        /// Static because WPF property-changed callbacks are static; the sender is the Matte whose
        /// property changed, so the cast holds for both registrations.
        /// </summary>
        protected static void MatteDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((Matte)sender).MattePropProc(e);
        }

        protected void MattePropProc(DependencyPropertyChangedEventArgs e)
        {
            // Writing the default back raises this callback once more with the default as the new
            // value; that second pass writes the same value again, which raises no further change,
            // so the recursion stops after one level.
            if (!IsActive)
            {
                // I could spin through all properties and set them to their defaults
                // but I feel like this is good enough protection for the user - the rest will kick in
                // if the user enables the module.
                SetValue(e.Property, e.Property.DefaultMetadata.DefaultValue);
                return;
            }

            if (e.Property.Name == "IsUiEnabled" || e.Property.Name == "IsColorPicking")
            {
                // Example: IsUiEnabled true and IsColorPicking true gives false, so the module is
                // switched off during picking; when picking returns to false the same expression
                // gives true and it switches back on.
                if (IsModuleEnabled != (IsUiEnabled && !IsColorPicking))
                    IsModuleEnabled = IsUiEnabled && !IsColorPicking;

                // Changes are not sent as shortcuts while the user is picking a color.
                Color.SpoofChangesAsShortcuts = !IsColorPicking;

                // Only an IsUiEnabled change is broadcast, and only for a non-empty prefix other
                // than "inputsettings", the same prefix rule ProcessShortcutsPrefixChanged uses
                // when registering "_matte_is_enabled".
                if (e.Property.Name == "IsUiEnabled" && !string.IsNullOrEmpty(ShortcutsPrefix) && ShortcutsPrefix != "inputsettings")
                {
                    // Really no good way to handle the link up
                    // between these Matte toggles and the input effect's
                    // livematte, so it'll have to be done manually (app-specific).
                    ShortcutEventArgs args = new ShortcutEventArgs();
                    args.ShortcutName = ShortcutsPrefix + "_matte_is_enabled";
                    args.Value = IsUiEnabled;

                    // The value goes to the macro under "<prefix>_matte_is_enabled", and the
                    // "<prefix>_toggle_livematte" state is set to match.
                    Shortcuts.GetShortcuts().SendShortcutToMacro(args.ShortcutName, args.Value);
                    Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_toggle_livematte", IsUiEnabled);
                    if (IsUiEnabledChanged != null)
                        IsUiEnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        #region - Properties -

        /// <summary>
        /// Bound as "Enabled" with a custom default of false; this is the flag that actually
        /// switches the module, derived from the two UI flags.
        /// </summary>
        [VmBinding("Enabled")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool IsModuleEnabled
        {
            get
            {
                return _IsModuleEnabled;
            }
            set
            {
                // Returning on an unchanged value is what ends the round trip between this setter
                // and MattePropProc.
                if (value == _IsModuleEnabled)
                    return;

                _IsModuleEnabled = value;
                NotifyPropertyChanged("IsModuleEnabled");

                // Deferred with BeginInvoke, so it runs after the current property-change callback
                // has finished and reads IsColorPicking at that later time; Application.Current
                // must exist. While picking, IsUiEnabled is left alone so the user's choice
                // survives the temporary disable.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                {
                    if (!IsColorPicking)
                        IsUiEnabled = IsModuleEnabled;
                }));
            }
        }
        private bool _IsModuleEnabled = false;

        /// <summary>
        /// Shortcut names for the color's members are modified with "_mattecolor".
        /// </summary>
        [VmBinding]
        [ShortcutPrefixModifier("_mattecolor")]
        public MatteColor Color
        {
            get
            {
                return _Color;
            }
            set
            {
                if (value == _Color)
                    return;

                _Color = value;
                NotifyPropertyChanged("Color");
            }
        }
        // ReSharper disable RedundantDefaultFieldInitializer
        private MatteColor _Color = null;

        [VmBinding]
        public SpillSuppression SpillSuppression
        {
            get
            {
                return _SpillSuppression;
            }
            set
            {
                if (value == _SpillSuppression)
                    return;

                _SpillSuppression = value;
                NotifyPropertyChanged("SpillSuppression");
            }
        }
        
        // ReSharper restore RedundantDefaultFieldInitializer
        private SpillSuppression _SpillSuppression = null;


        [VmBinding]
        [ShortcutPrefixModifier("_garbagematte")]
        public Cropping GarbageMatte
        {
            get
            {
                return _GarbageMatte;
            }
            set
            {
                if (value == _GarbageMatte)
                    return;

                _GarbageMatte = value;
                NotifyPropertyChanged("GarbageMatte");
            }
        }
        private Cropping _GarbageMatte = null;

        /// <summary>
        /// The field starts at 0 while the attribute carries 0.226 as the custom default; no range
        /// check is applied here.
        /// </summary>
        [VmBinding]
        [ShortcutsSuffix("_tolerance_c")]
        [ShortcutsStateSuffix("_tolerance_c")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.226f)]
        public float ToleranceC
        {
            get
            {
                return _ToleranceC;
            }
            set
            {
                // Exact float comparison; NaN never equals anything, so assigning NaN always
                // stores and notifies.
                if (value == _ToleranceC)
                    return;
                
                _ToleranceC = value;
                NotifyPropertyChanged("ToleranceC");
            }
        }
        private float _ToleranceC = 0.0f;

        [VmBinding]
        [ShortcutsSuffix("_tolerance_y")]
        [ShortcutsStateSuffix("_tolerance_y")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float ToleranceY
        {
            get
            {
                return _ToleranceY;
            }
            set
            {
                if (value == _ToleranceY)
                    return;

                _ToleranceY = value;
                NotifyPropertyChanged("ToleranceY");
            }
        }
        private float _ToleranceY = 0.0f;

        [VmBinding]
        [ShortcutsSuffix("_smoothness")]
        [ShortcutsStateSuffix("_smoothness")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.21f)]
        public float Smoothness
        {
            get
            {
                return _Smoothness;
            }
            set
            {
                if (value == _Smoothness)
                    return;

                _Smoothness = value;
                NotifyPropertyChanged("Smoothness");
            }
        }
        private float _Smoothness = 0.0f;

        /// <summary>
        /// Bound under "LuminanceKey", which differs from the property name.
        /// </summary>
        [VmBinding("LuminanceKey")]
        [ShortcutsSuffix("_is_lumakey")]
        [ShortcutsStateSuffix("_is_lumakey")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool IsLuminanceKey
        {
            get
            {
                return _IsLuminanceKey;
            }
            set
            {
                if (value == _IsLuminanceKey)
                    return;

                _IsLuminanceKey = value;
                NotifyPropertyChanged("IsLuminanceKey");
            }
        }
        private bool _IsLuminanceKey = false;

        [VmBinding("UseLivematteUltra")]
        [ShortcutsSuffix("_is_ultra")]
        [ShortcutsStateSuffix("_is_ultra")]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool IsUltra
        {
            get
            {
                return _IsUltra;
            }
            set
            {
                if (value == _IsUltra)
                    return;

                _IsUltra = value;
                NotifyPropertyChanged("IsUltra");
            }
        }
        private bool _IsUltra = false;
        /// <summary>
        /// Plain auto-property without change notification; it gates MattePropProc and is set true
        /// in the constructor.
        /// </summary>
        public bool IsActive { get; set; }
        #endregion

        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);
            if (ShortcutsPrefix != null)
            {
                // Registration happens when the "/features/reentrancy" setting reads exactly
                // "true", and otherwise only when the parent is not a SimulatedInput.
                if (string.Equals(FrameWork.Versions.CLR.Access.Setting("/features/reentrancy"), "true") || _parent.GetType() != typeof(SimulatedInput))
                {                    
                    // Empty and "inputsettings" prefixes get no shortcut, the same rule
                    // MattePropProc applies before broadcasting.
                    if (newValue != null && (!string.IsNullOrEmpty(newValue) && (newValue != "inputsettings")))
                    {
                    Shortcuts.GetShortcuts().AddShortcut(ShortcutsPrefix + "_matte_is_enabled", typeof(bool), typeof(bool));
                    // Incoming values set IsUiEnabled: a bool directly, a string as true only for
                    // "true" in any case, so "TRUE" enables and "yes" disables; other types are
                    // ignored.
                    Shortcuts.GetShortcuts().AttachToShortcut(ShortcutsPrefix + "_matte_is_enabled", delegate(object s, ShortcutEventArgs args)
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
        }
    }
}
