/*
 * Exposes two physical inputs as one simulated input. SourceA supplies every hotspot, Procamp,
 * Matte and ObjectTracking value this class shows, and SourceB is attached to SourceA as a slave.
 * Replacing either source first detaches the old pairing, then attaches the new one. Replacing
 * SourceA also moves event handlers and color-picking bindings to the new source and raises change
 * notifications for the pass-through properties. The global hotspot flag is a dependency property
 * that Init binds one-way from a CombInputSettings parent, and every change to it is pushed down
 * to SourceA. Init also turns the Matte off and restores the default Procamp and Matte about two
 * seconds later on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Components.UI.Switcher
{
    using Framework.UI.Video;
    public class DdrSimulatedInput : SimulatedInput
    {
        /// <summary>
        /// Source of all pass-through hotspot, Procamp, Matte and ObjectTracking values; its change
        /// events are re-raised by SourceAPropertyChanged.
        /// </summary>
        private PhysicalInput _SourceA;
        /// <summary>
        /// Kept so it can be removed as a slave of _SourceA whenever either source is replaced.
        /// </summary>
        private PhysicalInput _SourceB;

        /// <summary>
        /// Set through the VmBinding-marked DefaultProcamp and DefaultMatte properties, and
        /// restored by the delayed callback in Init.
        /// </summary>
        private Procamp _DefaultProcamp;
        private Matte   _DefaultMatte;

        /// <summary>
        /// Defaults to false. The change callback also pushes the value into SourceA, because
        /// binding updates call SetValue directly and never reach the CLR setter below.
        /// </summary>
        public static readonly DependencyProperty HotspotsEnabledGloballyProperty = DependencyProperty.Register("HotspotsEnabledGlobally", typeof(bool), typeof(DdrSimulatedInput), new PropertyMetadata(false, OnHotspotsEnabledGloballyChanged));

        private static void OnHotspotsEnabledGloballyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DdrSimulatedInput input = (DdrSimulatedInput)d;
            // With no SourceA yet, the value stays on the property and is copied when SourceA is
            // assigned.
            if (input._SourceA != null)
            {
                input._SourceA.HotspotsEnabledGlobally = (bool)e.NewValue;
            }
        }

        public DdrSimulatedInput(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();

            // The global flag is bound only for a CombInputSettings parent; any other parent
            // leaves it at false unless it is set directly.
            if(_parent is CombInputSettings)
            {
                // CombInputSettings switches the global hotspots flag
                Binding globalHotpotsFlagBinding = new Binding();
                globalHotpotsFlagBinding.Source = _parent;
                globalHotpotsFlagBinding.Mode = BindingMode.OneWay;
                globalHotpotsFlagBinding.Path = new PropertyPath("AreHotSpotsEnabled");
                // Because the binding is OneWay, a later local SetValue through the property
                // setter replaces it, as WPF does for one-way bindings.
                BindingOperations.SetBinding(this, HotspotsEnabledGloballyProperty, globalHotpotsFlagBinding);
            }

            // Disable Matte by default
            if(Matte != null)
            {
                // Matte reads through SourceA, so this only acts if SourceA was assigned before
                // Init.
                Matte.IsActive = false;
            }

            // Defaults need to be restored after a short delay
            System.Threading.Tasks.Task.Delay(2000).ContinueWith(_ =>
            {
                // Runs about two seconds after Init and is marshalled to the UI thread; a default
                // that is still null by then is skipped.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (DefaultProcamp != null) DefaultProcamp.RestoreDefaults(false);
                    if (DefaultMatte != null) DefaultMatte.RestoreDefaults(false);
                }));
            });
        }


        /// <summary>
        /// The setter writes SourceA directly as well as through the change callback, because the
        /// callback fires only when the value actually changes.
        /// </summary>
        public override bool HotspotsEnabledGlobally
        {
            get { return (bool)GetValue(HotspotsEnabledGloballyProperty); }
            set
            {
                SetValue(HotspotsEnabledGloballyProperty, value);
                if (_SourceA != null)
                {
                    _SourceA.HotspotsEnabledGlobally = value;
                }
            }
        }

        #region <SourceA Property>

        /// <summary>Accessor for action source propery</summary>
        public PhysicalInput SourceA
        {
            get { return _SourceA; }
            set
            {
                // Unmark _SourceB as a Slave
                if (_SourceA != null && _SourceB != null)
                {
                    // Detaching B from the old A before the swap keeps the old source from still
                    // driving B.
                    _SourceA.RemoveSlave(_SourceB);
                }

                if (_SourceA != null)
                {
                    _SourceA.PropertyChanged -= SourceAPropertyChanged;
                    _SourceA.IsAtLeastOneHotspotEnabledChanged -= SourceAIsAtLeastOneHotspotEnabledChanged;
                    // Matte and ObjectTracking read through _SourceA, so their bindings must be
                    // cleared before _SourceA is reassigned; afterwards these calls would reach
                    // the new source's objects.
                    if (Matte != null) BindingOperations.ClearBinding(Matte, Matte.IsColorPickingProperty);
                    if (ObjectTracking != null) BindingOperations.ClearBinding(ObjectTracking, ObjectTracking.IsColorPickingProperty);
                }

                // Assign new value
                _SourceA = value;

                // Notify that Hotspot values changed
                NotifyPropertyChanged("HotspotsEnabled");
                // These notifications make bindings re-read the pass-through properties from the
                // new source. They read false or null when value is null.
                NotifyPropertyChanged("HotspotsEnabledGlobally");
                NotifyPropertyChanged("IsAtLeastOneHotspotEnabled");
                NotifyPropertyChanged("HotSpots");
                NotifyPropertyChanged("ObjectTracking");

                if (_SourceA != null)
                {
                    // The new source takes over the current shortcut prefix and global hotspot
                    // flag.
                    _SourceA.ShortcutsPrefix = ShortcutsPrefix;
                    _SourceA.HotspotsEnabledGlobally = HotspotsEnabledGlobally;

                    //Spoof Crop as we disable it for audio
                    if (_SourceA.Crop != null) _SourceA.Crop.IsActive = _SourceA.Crop.SpoofChangesAsShortcuts = false;

                    _SourceA.PropertyChanged += SourceAPropertyChanged;
                    _SourceA.IsAtLeastOneHotspotEnabledChanged += SourceAIsAtLeastOneHotspotEnabledChanged;
                    // Needs both Procamp and Matte on the new source. TwoWay means color picking
                    // switched on either object reaches the other.
                    if(Procamp != null && Matte != null)
                    {
                        // color picking (on Procamp) overrides any other hotspot enabled
                        Binding colorPickerBinding = new Binding("IsColorPicking") { Source = Procamp, Mode = BindingMode.TwoWay };
                        BindingOperations.SetBinding(Matte, Matte.IsColorPickingProperty, colorPickerBinding);
                    }

                    if (Procamp != null && ObjectTracking != null)
                    {
                        // color picking (on Procamp) overrides any other hotspot enabled
                        Binding colorPickerBinding = new Binding("IsColorPicking") { Source = Procamp, Mode = BindingMode.TwoWay };
                        BindingOperations.SetBinding(ObjectTracking, ObjectTracking.IsColorPickingProperty, colorPickerBinding);
                    }
                }

                if (_SourceA != null && _SourceB != null)
                {
                    // Attaches B to the new A. If value is null, B stays unattached until a
                    // non-null SourceA is set.
                    _SourceA.AddSlave(_SourceB);
                }
            }
        }

        private void SourceAPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Sync A & B properties
            if (e.PropertyName == "HotspotsEnabled" || e.PropertyName == "HotspotsEnabledGlobally" || e.PropertyName == "IsAtLeastOneHotspotEnabled" || e.PropertyName == "HotSpots" || e.PropertyName == "ObjectTracking")
            {
                // Only these five pass-through names are re-raised, and under the same name, so
                // other SourceA changes do not surface here.
                NotifyPropertyChanged(e.PropertyName);
            }
        }

        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);

            if (_SourceA != null)
            {
                // Keeps SourceA's prefix in step after the base class handles the change.
                _SourceA.ShortcutsPrefix = ShortcutsPrefix;
            }
        }

        private void SourceAIsAtLeastOneHotspotEnabledChanged(object sender, EventArgs e)
        {
            // The event carries no property name, so the name is supplied here.
            NotifyPropertyChanged("IsAtLeastOneHotspotEnabled");
        }
        #endregion </SourceA Property>

        #region <SourceB Property>

        /// <summary>Accessor for action source propery</summary>
        public PhysicalInput SourceB
        {
            get { return _SourceB; }
            set
            {
                // Unmark _SourceB as a Slave
                if (_SourceA != null && _SourceB != null)
                {
                    // Detaches the current B before it is replaced. Assigning null therefore
                    // leaves A with no slave.
                    _SourceA.RemoveSlave(_SourceB);
                }

                _SourceB = value;
                // Crop and Matte on B are turned off only at assignment time, not later.
                if(value != null && value.Crop != null) value.Crop.IsActive = value.Crop.SpoofChangesAsShortcuts = false;
                if (value != null && value.Matte != null) value.Matte.IsActive = value.Matte.SpoofChangesAsShortcuts = false;

                // Mark _SourceB as a Slave
                if (_SourceA != null && _SourceB != null)
                {
                    // Attaches the new B only if SourceA is already set; otherwise the SourceA
                    // setter attaches it later.
                    _SourceA.AddSlave(_SourceB);
                }
            }
        }
        #endregion </SourceB Property>

        public override bool AddHotSpot()
        {
            // Returns false without a SourceA, and the && keeps AddHotSpot from being called on
            // null.
            return (_SourceA != null) && _SourceA.AddHotSpot();
        }

        public override bool HotspotsEnabled
        {
            get { return (_SourceA != null) ? _SourceA.HotspotsEnabled : false; }
            set
            {
                // With no SourceA the assignment is dropped and no notification is raised.
                if (_SourceA != null)
                {
                    _SourceA.HotspotsEnabled = value;
                    NotifyPropertyChanged("HotspotsEnabled");
                }
            }
        }

        public override bool IsAtLeastOneHotspotEnabled
        {
            get { return (_SourceA != null) ? _SourceA.IsAtLeastOneHotspotEnabled : false; }
            set
            {
                if (_SourceA != null)
                {
                    _SourceA.IsAtLeastOneHotspotEnabled = value;
                    NotifyPropertyChanged("IsAtLeastOneHotspotEnabled");
                }
            }
        }

        /// <summary>
        /// All four return null without a SourceA. Assigning SourceA raises notifications for
        /// HotSpots and ObjectTracking but not for Procamp or Matte.
        /// </summary>
        [LocalOnly] public override ThreadSafeObservableCollection<HotSpot> HotSpots { get { return (_SourceA != null) ? _SourceA.HotSpots : null; } }
        [LocalOnly] public override ObjectTracking ObjectTracking { get { return (_SourceA != null) ? _SourceA.ObjectTracking : null; } }
        [LocalOnly] public override Procamp Procamp { get { return (_SourceA != null) ? _SourceA.Procamp : null; } }
        [LocalOnly] public override Matte Matte { get { return (_SourceA != null) ? _SourceA.Matte : null; } }

        #region <DefaultProcamp Property>
        [VmBinding("Procamp", typeof(FrameWork.Data.Switcher.input_settings.Types.simulated_input_type.Builder))]
        public virtual Procamp DefaultProcamp
        {
            get { return _DefaultProcamp; }
            set 
            {
                // Reference equality check, so assigning the same object raises no notification.
                if (value == _DefaultProcamp)
                    return;

                _DefaultProcamp = value;
                NotifyPropertyChanged("DefaultProcamp");
            }
        }
        #endregion </DefaultProcamp Property>


        #region <DefaultMatte Property>
        [VmBinding("Matte", typeof(FrameWork.Data.Switcher.input_settings.Types.simulated_input_type.Builder))]
        public virtual Matte DefaultMatte
        {
            get { return _DefaultMatte; }
            set 
            {
                if (value == _DefaultMatte)
                    return;

                _DefaultMatte = value;
                NotifyPropertyChanged("DefaultMatte");
            }
        }
        #endregion </DefaultMatte Property>

        private void OnDdrActiveSourceChanged(object sender, EventArgs e)
        {
        }
    }
}
