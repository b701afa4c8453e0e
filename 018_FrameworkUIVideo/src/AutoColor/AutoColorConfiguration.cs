/*
 * Keeps two parallel per-input lists in step: a bound list of auto-color input_enum values, and a
 * list of InputAutoColorConfig objects that present each value as the flags IsEnabled, Multicam
 * and IsListenOnly. Replacing or editing the enum list runs ProcessInputTypesChanged. That method
 * grows the config list to match, hooks each config's InputType change and copies each enum value
 * in. A change made on a config flows back into the enum list at the same index through
 * OnConfigTypeChanged. Inside each config, setting InputType rewrites the flags and setting a flag
 * recomputes InputType; _listenToDpChanges keeps the two paths from feeding each other, and
 * IsColorPicking parks the input at input_none until picking ends.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using FrameWork.Communication3.CLR;
using FrameWork.Data.AutoColor;
using utility = FrameWork.Utility.ProtocolBuffer.utility;
using StateData = FrameWork.Communication4.CLR.StateData<FrameWork.Data.AutoColor.configuration.Builder>;
namespace Framework.UI.Video.AutoColor
{
    public class Configuration : RootViewModel<FrameWork.Data.AutoColor.configuration.Builder>
    {
        public Configuration(string fc4name)
            : base(fc4name) { }

        public override void Init()
        {
            base.Init();

        }


        ObservableCollection<FrameWork.Data.AutoColor.configuration.Types.input_enum> _InputTypes;

        [VmBinding("InputTypeList")]
        public ObservableCollection<FrameWork.Data.AutoColor.configuration.Types.input_enum> InputTypes
        {
            get { return _InputTypes; }
            set
            {
                if (value == _InputTypes)
                    return;
                _InputTypes = value;
                NotifyPropertyChanged("InputTypes");
                ProcessInputTypesChanged();
            }
        }

        List<InputAutoColorConfig> _InputConfigs = new List<InputAutoColorConfig>();
        public List<InputAutoColorConfig> InputConfigs
        {
            get { return _InputConfigs; }
            set
            {
                if (value == _InputConfigs)
                    return;
                _InputConfigs = value;
                NotifyPropertyChanged("InputConfigs");
            }
        }

        protected override void ProcessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);
            // Only changes to the InputTypes collection itself, compared by reference, resync the
            // configs; other collections reported by the base are left alone.
            if (sender == InputTypes)
                ProcessInputTypesChanged();
        }

        /// <summary>
        /// Configs are matched to types by position, and the config list only ever grows: if
        /// InputTypes shrinks, the extra configs stay but OnConfigTypeChanged ignores them.
        /// Example: with 2 configs and 3 types, one config is added, and because the count changed
        /// the list is replaced at the end.
        /// </summary>
        void ProcessInputTypesChanged()
        {
            int oldCount = InputConfigs.Count;
            for (int i = 0; i < InputTypes.Count; i++)
            {
                while (i >= InputConfigs.Count)
                    InputConfigs.Add(new InputAutoColorConfig());

                PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(typeof(InputAutoColorConfig))["InputType"];
                // Removing before adding keeps a single subscription per config, since this runs
                // again on every change to InputTypes.
                propertyDescriptor.RemoveValueChanged(InputConfigs[i], OnConfigTypeChanged);
                propertyDescriptor.AddValueChanged(InputConfigs[i], OnConfigTypeChanged);
                // If this changes the config's InputType, the config rewrites its flags and
                // OnConfigTypeChanged copies the value back into InputTypes.
                InputConfigs[i].InputType = InputTypes[i];
            }
            // List<T> raises no change events, so a new list holding the same items is assigned to
            // make the setter notify bindings that items were added.
            if (InputConfigs.Count != oldCount)
                InputConfigs = new List<InputAutoColorConfig>(InputConfigs);
        }

        void OnConfigTypeChanged(object sender, EventArgs args)
        {
            InputAutoColorConfig config = sender as InputAutoColorConfig;
            // Lookup by reference; a config not in the list gives -1, and configs beyond
            // InputTypes have no type to update.
            int i = this.InputConfigs.IndexOf(config);
            if (i < 0 || i >= this.InputTypes.Count)
                return;
            this.InputTypes[i] = this.InputConfigs[i].InputType;

        }

    }

    /// <summary>
    /// Two-way view of one input's type: InputType and the three flags are kept consistent, and
    /// IsColorPicking temporarily overrides both.
    /// </summary>
    public class InputAutoColorConfig : DependencyObject, INotifyPropertyChanged
    {
        public InputAutoColorConfig()
        { }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised after IsColorPicking changes, once InputType and the flags have already been
        /// updated for the new state.
        /// </summary>
        public event EventHandler IsColorPickingChanged;

        bool _IsColorPicking;
        public bool IsColorPicking
        {
            get { return _IsColorPicking; }
            set
            {
                if (value == _IsColorPicking)
                    return;
                _IsColorPicking = value;
                NotifyPropertyChanged("IsColorPicking");
                // On entry the current type is saved, and ProcessPropertyChanged below then forces
                // input_none while the flags keep their values, because ProcessInputTypeChange
                // ignores changes during picking. On exit the saved type is restored, which resets
                // the flags from it. Example: input_global becomes input_none with IsEnabled and
                // Multicam still true, then input_global again when picking stops.
                if (_IsColorPicking)
                    _InputTypeWhenColorPickingBegan = this.InputType;
                else
                    this.InputType = _InputTypeWhenColorPickingBegan;

                ProcessPropertyChanged();
                if (IsColorPickingChanged != null)
                    IsColorPickingChanged(this, EventArgs.Empty);
            }
        }

        bool _Multicam;
        public bool Multicam
        {
            get { return _Multicam; }
            set
            {
                if (value == _Multicam)
                    return;
                _Multicam = value;
                NotifyPropertyChanged("Multicam");
                ProcessPropertyChanged();
            }
        }

        bool _IsEnabled;
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (value == _IsEnabled)
                    return;
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");
                ProcessPropertyChanged();
            }
        }

        bool _IsListenOnly;
        public bool IsListenOnly
        {
            get { return _IsListenOnly; }
            set
            {
                if (value == _IsListenOnly)
                    return;
                _IsListenOnly = value;
                NotifyPropertyChanged("IsListenOnly");
                ProcessPropertyChanged();
            }
        }

        FrameWork.Data.AutoColor.configuration.Types.input_enum _InputType = FrameWork.Data.AutoColor.configuration.Types.input_enum.input_none;
        FrameWork.Data.AutoColor.configuration.Types.input_enum _InputTypeWhenColorPickingBegan = FrameWork.Data.AutoColor.configuration.Types.input_enum.input_none;

        [VmBinding]
        public FrameWork.Data.AutoColor.configuration.Types.input_enum InputType
        {
            get { return _InputType; }
            set
            {
                if (value == _InputType)
                    return;
                _InputType = value;
                NotifyPropertyChanged("InputType");

                ProcessInputTypeChange();
            }
        }

        /// <summary>
        /// Maps the type onto the flags: none gives all false, local gives enabled only, global
        /// adds Multicam, and global_read_only also sets IsListenOnly. _listenToDpChanges is
        /// cleared while the flags are written so their setters do not recompute InputType
        /// mid-update. A value outside these four cases leaves the flags as they were.
        /// </summary>
        protected void ProcessInputTypeChange()
        {
            if (IsColorPicking)
                return;

            _listenToDpChanges = false;
            switch (InputType)
            {
                case FrameWork.Data.AutoColor.configuration.Types.input_enum.input_none:
                    {
                        IsEnabled = false;
                        Multicam = false;
                        IsListenOnly = false;
                        break;
                    }
                case FrameWork.Data.AutoColor.configuration.Types.input_enum.input_local:
                    {
                        IsEnabled = true;
                        Multicam = false;
                        IsListenOnly = false;
                        break;
                    }
                case FrameWork.Data.AutoColor.configuration.Types.input_enum.input_global:
                    {
                        IsEnabled = true;
                        Multicam = true;
                        IsListenOnly = false;
                        break;
                    }
                case FrameWork.Data.AutoColor.configuration.Types.input_enum.input_global_read_only:
                    {
                        IsEnabled = true;
                        Multicam = true;
                        IsListenOnly = true;
                        break;
                    }
            }
            _listenToDpChanges = true;

        }

        bool _listenToDpChanges = true;
        /// <summary>
        /// Derives InputType from the flags, checked in this order: disabled or picking gives
        /// input_none, then Multicam false gives input_local, then IsListenOnly chooses global or
        /// global_read_only. Example: enabled, Multicam false and IsListenOnly true gives
        /// input_local; if that is a new type, ProcessInputTypeChange then clears IsListenOnly.
        /// </summary>
        protected void ProcessPropertyChanged()
        {
            if (_listenToDpChanges)
            {
                if (IsEnabled == false || IsColorPicking)
                {
                    this.InputType = FrameWork.Data.AutoColor.configuration.Types.input_enum.input_none;
                }
                else
                {
                    if (Multicam == false)
                    {
                        this.InputType = FrameWork.Data.AutoColor.configuration.Types.input_enum.input_local;
                    }
                    else
                    {
                        if (IsListenOnly == false)
                        {
                            this.InputType = FrameWork.Data.AutoColor.configuration.Types.input_enum.input_global;
                        }
                        else
                        {
                            this.InputType = FrameWork.Data.AutoColor.configuration.Types.input_enum.input_global_read_only;
                        }
                    }
                }
            }
        }

        #region NotifyPropertyChanged

        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion


    }


}
