/*
 * Chooses what a preset's speed controls bind to. A multi-binding supplies a
 * DskModel.TransitionPreset and a preset offset. When the preset is the very object stored in the
 * model's CompPresets at that offset, Convert returns the model's own Transition. Otherwise it
 * wraps the preset in the nested Preset class. The wrapper reads Speed, Reverse and PingPong from
 * the preset and falls back to the model's Transition when the preset has no value of its own.
 * Writing a value stores it on the preset, raises PropertyChanged and calls OnChange on a
 * DskTransition.
 */
namespace Components.UI.Switcher
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Data;

    using Components.UI.Switcher.Models;

    [SuppressMessage("ReSharper", "CSharpWarnings::CS1591")]
    public class PresetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //Return the predefined preset class
            if (values == null || values.Length < 2 || !(values[0] is DskModel.TransitionPreset) || !(values[1] is int))
            {
                return null;
            }
            var preset = values[0] as DskModel.TransitionPreset;
            var presetfxOffset = (int)values[1];
            // This is a reference comparison, so only the preset stored at that exact offset binds
            // to the model's Transition instead of a wrapper.
            if (preset.Model.CompPresets[presetfxOffset] == preset)
            {
                return preset.Model.Transition;
            }
            //Wrap all other presets in an internal speed preset class
            return new Preset(preset);
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        public class Preset : INotifyPropertyChanged
        {
            internal Preset(DskModel.TransitionPreset preset)
            {
                this.BasePreset = preset;
                // BasePreset is stored before the null check, so with a null preset Duration keeps
                // its default of 0.
                if (preset == null)
                {
                    return;
                }
                Duration = DskModel.GetDuration(preset.Filename);
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public double Duration { get; set;}

            public DskModel.TransitionPreset BasePreset { get; set; }

            public double Speed
            {
                get
                {
                    // A null Speed on the preset means it has no value of its own, so the model's
                    // Transition speed is shown instead.
                    return this.BasePreset.Speed ?? this.BasePreset.Model.Transition.Speed;
                }
                set
                {
                    // The comparison is against the nullable field, so an unset (null) speed never
                    // matches. The first write therefore always stores the value and notifies,
                    // even when it equals the inherited transition speed.
                    if (value == this.BasePreset.Speed)
                    {
                        return;
                    }
                    this.BasePreset.Speed = value;
                    this.NotifyPropertyChanged("Speed");
                    // OnChange is called only when the model's Transition is a DskTransition. For
                    // any other transition type, only the preset value changes.
                    if (this.BasePreset.Model.Transition is DskTransition)
                    {
                        (this.BasePreset.Model.Transition as DskTransition).OnChange();
                    }
                }
            }

            /// <summary>
            /// Reverse and PingPong use the same pattern as Speed: a fallback to the model's
            /// Transition on read, and store, notify and OnChange on write.
            /// </summary>
            public bool Reverse
            {
                get
                {
                    return this.BasePreset.Reverse ?? this.BasePreset.Model.Transition.Reverse;
                }
                set
                {
                    if (value == this.BasePreset.Reverse)
                    {
                        return;
                    }
                    this.BasePreset.Reverse = value;
                    this.NotifyPropertyChanged("Reverse");
                    if (this.BasePreset.Model.Transition is DskTransition)
                    {
                        (this.BasePreset.Model.Transition as DskTransition).OnChange();
                    }
                }
            }

            public bool PingPong
            {
                get
                {
                    return this.BasePreset.PingPong ?? this.BasePreset.Model.Transition.PingPong;
                }
                set
                {
                    if (value == this.BasePreset.PingPong)
                    {
                        return;
                    }
                    this.BasePreset.PingPong = value;
                    this.NotifyPropertyChanged("PingPong");
                    if (this.BasePreset.Model.Transition is DskTransition)
                    {
                        (this.BasePreset.Model.Transition as DskTransition).OnChange();
                    }
                }
            }

            private void NotifyPropertyChanged(string prop)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(prop));
                }
            }
        }
    }
}
