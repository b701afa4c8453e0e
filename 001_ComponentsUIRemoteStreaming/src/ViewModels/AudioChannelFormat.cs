/*
 * Bindable audio channel layout made of a channel count and a display label. It raises
 * NumberOfChannelsChanged whenever the base class reports a NumberOfChannels change.
 */
using System;
using Components.UI.Controls;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public sealed class AudioChannelFormat : DynamicBindableObject, IEquatable<AudioChannelFormat>
    {
        public event EventHandler NumberOfChannelsChanged;

        public int NumberOfChannels
        {
            get { return GetPropertyValue<int>("NumberOfChannels"); }
            set { SetPropertyValue("NumberOfChannels", value); }
        }

        public string DisplayName
        {
            get { return GetPropertyValue<string>("DisplayName"); }
            set { SetPropertyValue("DisplayName", value); }
        }

        public AudioChannelFormat(int channels = 2, string displayName = "Stereo")
            : base()
        {
            NumberOfChannels = channels;
            DisplayName = displayName;
        }

        /// <summary>
        /// Only an object of exactly this type is compared by channel count; null gives false, and
        /// any other type falls back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj == null)
                return equals;
            if (obj.GetType() == typeof(AudioChannelFormat))
            {
                equals = this.Equals(obj as AudioChannelFormat);
            }
            else
            {
                equals = base.Equals(obj);
            }
            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only NumberOfChannels counts, so (2, "Stereo") equals (2, "Two"). A null argument yields
        /// a null int?, which never equals the count, so the result is false.
        /// </summary>
        public bool Equals(AudioChannelFormat channelFormat)
        {
            if (channelFormat?.NumberOfChannels != NumberOfChannels)
                return false;
            return true;
        }

        /// <summary>
        /// Raises the extra event after the base notification, and only for the exact name
        /// NumberOfChannels.
        /// </summary>
        protected override void NotifyPropertyChanged(string propertyName)
        {
            base.NotifyPropertyChanged(propertyName);
            if (String.Compare(propertyName, "NumberOfChannels") == 0)
            {
                if (NumberOfChannelsChanged != null)
                    NumberOfChannelsChanged(this, EventArgs.Empty);
            }
        }
    }
}
