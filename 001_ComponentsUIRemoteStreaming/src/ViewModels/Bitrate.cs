/*
 * Bindable bitrate in kbps. DisplayName is built from Value on each read (160 gives "160 kbps"),
 * and equality compares Value only.
 */
using Components.UI.Controls;
using System;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public sealed class Bitrate : DynamicBindableObject, IEquatable<Bitrate>
    {
        public int Value
        {
            get { return GetPropertyValue<int>("Value"); }
            set { SetPropertyValue("Value", value); }
        }

        public string DisplayName
        {
            get
            {
                return $"{Value} kbps";
            }
        }

        /// <summary>
        /// With no argument the value is 96.
        /// </summary>
        public Bitrate(int value = 96)
            : base()
        {
            Value = value;
        }

        /// <summary>
        /// Objects of exactly this type are compared by Value; null gives false, and other types
        /// fall back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj == null)
                return equals;
            if (obj.GetType() == typeof(Bitrate))
            {
                equals = this.Equals(obj as Bitrate);
            }
            else
            {
                equals = base.Equals(obj);
            }

            return equals;
        }

        public bool Equals(Bitrate bitrate)
        {
            if (bitrate == null)
                return false;

            return bitrate.Value == this.Value;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Every property change is followed by a DisplayName notification, because DisplayName has
        /// no stored value and is derived from Value.
        /// </summary>
        protected override void NotifyPropertyChanged(string propertyName)
        {
            base.NotifyPropertyChanged(propertyName);
            base.NotifyPropertyChanged("DisplayName");
        }
    }
}
