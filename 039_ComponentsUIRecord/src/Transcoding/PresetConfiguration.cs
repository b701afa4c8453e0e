/*
 * Describes one transcoding preset as bindable properties stored by the DynamicBindableObject base
 * through GetPropertyValue and SetPropertyValue. IsSelected also raises OnSelectionChanged, but
 * only when the stored value actually changes.
 */
using Components.UI.Controls;
using Framework.Debug;
using System;
using System.Windows;

namespace Components.UI.Record.Transcoding
{
    public sealed class PresetConfiguration : DynamicBindableObject
    {
        public string Name
        {
            get { return GetPropertyValue<String>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// TranscodingServices matches presets to accounts by this value.
        /// </summary>
        public Guid ID
        {
            get { return GetPropertyValue<Guid>(); }
            set { SetPropertyValue(value); }
        }

        public String CommandLine
        {
            get { return GetPropertyValue<String>(); }
            set { SetPropertyValue(value); }
        }

        public String FileName
        {
            get { return GetPropertyValue<String>(); }
            set { SetPropertyValue(value); }
        }

        public String ExportLocation
        {
            get { return GetPropertyValue<String>(); }
            set { SetPropertyValue(value); }
        }

        public String FileRecording
        {
            get { return GetPropertyValue<String>(); }
            set { SetPropertyValue(value); }
        }

        public Boolean IsSelected
        {
            get { return GetPropertyValue<Boolean>(); }
            set
            {
                // The old value is read before storing, so setting true on a preset that is
                // already selected raises nothing, while a change from false to true raises the
                // event once.
                var oldValue = this.IsSelected;
                SetPropertyValue(value);
                if (oldValue != value && this.OnSelectionChanged != null)
                    this.OnSelectionChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnSelectionChanged;
    }
}
