/*
 * Volume control contract with change notification: range, default and current level, mute, and
 * flags for whether change is allowed or underway.
 */
using System.ComponentModel;

namespace Modules2.Replay.WPF
{
    public interface IVolumeController : INotifyPropertyChanged
    {
        double MinimumVolume { get; }
        double MaximumVolume { get; }

        double DefaultVolume { get; }

        double CurrentVolume { get; set; }

        bool Mute { get; set; }

        bool CanChangeVolume { get; }

        bool IsVolumeChanging { get; set; }
    }
}
