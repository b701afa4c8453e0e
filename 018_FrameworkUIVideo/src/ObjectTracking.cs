/*
 * Holds the object-tracking settings of a physical input: colour, constraints, tolerance,
 * smoothness, minimum size, preview mode and a Limit, all bound to the input_settings data. Two
 * WPF dependency properties, IsUiEnabled and IsColorPicking, drive the data-bound IsModuleEnabled,
 * which equals IsUiEnabled unless colour picking is active. IsModuleEnabled in turn writes back to
 * IsUiEnabled when not picking. Changes to the UI flag are published through the shortcuts service
 * under the prefix plus "_tracking_is_enabled", and shortcut values arriving on that name set
 * IsUiEnabled.
 */
using System;
using System.Windows;
using Components.UI.Shortcuts;

namespace Framework.UI.Video
{
    public class ObjectTracking : ViewModel
    {
        #region Data members
        #region Dependency properties
        /// <summary>
        /// Both properties are registered with a change callback, so a real change runs
        /// ObjTrckPropProc. WPF does not call it when the same value is set again, which stops the
        /// two-way link with IsModuleEnabled from looping.
        /// </summary>
        public static readonly DependencyProperty IsUiEnabledProperty = DependencyProperty.Register("IsUiEnabled", typeof(bool), typeof(ObjectTracking), new UIPropertyMetadata(false, ObjTrckDependencyPropertyChanged));
        public static readonly DependencyProperty IsColorPickingProperty = DependencyProperty.Register("IsColorPicking", typeof(bool), typeof(ObjectTracking), new UIPropertyMetadata(false, ObjTrckDependencyPropertyChanged));
        #endregion
        #region Backing fields
        private bool _IsModuleEnabled;
        private ObjectTracking.TrackerColor _Color;
        private Constraints _Constraints;
        private float _ToleranceC;
        private float _Smoothness;
        private float _MinimumSize;
        private FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum _Preview;
        private Limit _Limit;
        #endregion
        #endregion

        #region Constructors
        public ObjectTracking(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }
        #endregion

        #region Properties
        public bool IsUiEnabled
        {
            get { return (bool)GetValue(IsUiEnabledProperty); }
            set { SetValue(IsUiEnabledProperty, value); }
        }

        public bool IsColorPicking
        {
            get { return (bool)GetValue(IsColorPickingProperty); }
            set { SetValue(IsColorPickingProperty, value); }
        }

        [VmBinding("Enabled", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool IsModuleEnabled
        {
            get
            {
                return _IsModuleEnabled;
            }
            set
            {
                if (value == IsModuleEnabled)
                    return;
                _IsModuleEnabled = value;
                NotifyPropertyChanged("IsModuleEnabled");

                // During colour picking the module is switched off without clearing IsUiEnabled,
                // so that choice survives and is restored when picking ends. Outside picking, a
                // value from the data side is mirrored into the UI flag; if that flag changes, its
                // callback recomputes the same IsModuleEnabled and stops.
                if (!this.IsColorPicking)
                {
                    this.IsUiEnabled = this.IsModuleEnabled;
                }
            }
        }

        [VmBinding("Color", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), ShortcutPrefixModifier("_trackercolor")]
        public ObjectTracking.TrackerColor Color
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

        [VmBinding("Constraints", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), ShortcutPrefixModifier("_constraints")]
        public Constraints Constraints
        {
            get
            {
                return _Constraints;
            }
            set
            {
                if (value == _Constraints)
                    return;
                _Constraints = value;
                NotifyPropertyChanged("Constraints");
            }
        }

        [VmBinding("ToleranceC", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.226f)]
        [ShortcutsSuffix("_tolerance_c"), ShortcutsStateSuffix("_tolerance_c")]
        public float ToleranceC
        {
            get
            {
                return _ToleranceC;
            }
            set
            {
                if (value == _ToleranceC)
                    return;
                _ToleranceC = value;
                NotifyPropertyChanged("ToleranceC");
            }
        }

        [VmBinding("Smoothness", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.21f)]
        [ShortcutsSuffix("_smoothness"), ShortcutsStateSuffix("_smoothness")]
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

        [VmBinding("MinimumSize", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.02f)]
        [ShortcutsSuffix("_minimum_size"), ShortcutsStateSuffix("_minimum_size")]
        public float MinimumSize
        {
            get
            {
                return _MinimumSize;
            }
            set
            {
                if (value == _MinimumSize)
                    return;
                _MinimumSize = value;
                NotifyPropertyChanged("MinimumSize");
            }
        }

        [VmBinding("Preview", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), Fc4Default(Fc4Default.DefaultType.UseCustomDefault, FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum.preview_none)]
        public FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum Preview
        {
            get
            {
                return _Preview;
            }
            set
            {
                if (value == _Preview)
                    return;
                _Preview = value;
                NotifyPropertyChanged("Preview");
            }
        }

        [VmBinding("Limit", typeof(FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder)), ShortcutPrefixModifier("_constraints")]
        public Limit Limit
        {
            get
            {
                return _Limit;
            }
            set
            {
                if (value == _Limit)
                    return;
                _Limit = value;
                NotifyPropertyChanged("Limit");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Static because WPF metadata callbacks are static; it forwards to the instance whose
        /// property changed.
        /// </summary>
        protected static void ObjTrckDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as Framework.UI.Video.ObjectTracking).ObjTrckPropProc(e);
        }

        protected void ObjTrckPropProc(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Name == "IsUiEnabled" || e.Property.Name == "IsColorPicking")
            {
                // Example: with IsUiEnabled true and IsColorPicking switching to true, the result
                // is false and the module turns off. When picking ends, the result is true again
                // and the module turns back on.
                var isModuleEnabled = this.IsUiEnabled && !this.IsColorPicking;
                if (this.IsModuleEnabled != isModuleEnabled)
                {
                    this.IsModuleEnabled = isModuleEnabled;
                }
                // Colour changes are published as shortcuts only while not picking. Color is
                // dereferenced here, so it has to be assigned before either dependency property
                // changes.
                this.Color.SpoofChangesAsShortcuts = !this.IsColorPicking;
                // Only a change of the UI flag is published. A change of IsColorPicking alone
                // sends nothing, even when it toggles IsModuleEnabled.
                if (e.Property.Name == "IsUiEnabled")
                {
                    var shortcutEventArgs = new ShortcutEventArgs();
                    shortcutEventArgs.ShortcutName = this.ShortcutsPrefix + "_tracking_is_enabled";
                    shortcutEventArgs.Value = this.IsUiEnabled;
                    // The value is sent to the macro side and also stored as the shortcut's state
                    // under the same name.
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcutEventArgs.ShortcutName, shortcutEventArgs.Value);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(this.ShortcutsPrefix + "_tracking_is_enabled", this.IsUiEnabled);
                }
            }
        }

        /// <summary>
        /// Runs the base handling first. When a prefix is set, it then registers the bool shortcut
        /// under the new prefix and attaches a handler that writes incoming values into
        /// IsUiEnabled. Such a value then goes through the dependency-property callback like a UI
        /// change, so a change is also published back out.
        /// </summary>
        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);
            if (this.ShortcutsPrefix == null)
                return;
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().AddShortcut(this.ShortcutsPrefix + "_tracking_is_enabled", typeof(bool), typeof(bool));
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(this.ShortcutsPrefix + "_tracking_is_enabled", (s, args) =>
            {
                // Accepts a bool directly, or a string compared with "true" ignoring case: "True"
                // gives true and any other string gives false. Values of other types are ignored.
                if (args.Value is bool)
                {
                    this.IsUiEnabled = (bool)args.Value;
                }
                else
                {
                    if (!(args.Value is string))
                        return;
                    this.IsUiEnabled = "true".Equals((string)args.Value, StringComparison.OrdinalIgnoreCase);
                }
            });
        }
        #endregion

        #region Classes and structures
        public class TrackerColor : Framework.UI.Video.Color
        {
            #region Constructors and destructors
            public TrackerColor(RootViewModel owner, ViewModel parent)
                : base(owner, parent)
            {
            }
            #endregion

            #region Methods
            public override void Init()
            {
                // The base initialisation runs first, then the three channel defaults for the
                // tracker colour are applied.
                base.Init();
                SetDefault("Red", 0.78431374f);
                SetDefault("Green", 0.5372549f);
                SetDefault("Blue", 0.46666667f);
            }
            #endregion
        }
        #endregion
    }
}
