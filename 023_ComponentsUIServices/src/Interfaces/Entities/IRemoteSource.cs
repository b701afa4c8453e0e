/*
 * A change-notifying remote source with online state, PTZ and record-path abilities, capability
 * lookup by string, and a numeric address and port.
 */
namespace Components.UI.Services.Interfaces.Entities
{
    public interface IRemoteSource : System.ComponentModel.INotifyPropertyChanged
    {
        bool Online { get; }

        string GetCaps(string cap);

        bool PTZ { get; }

        bool AllowsSettingRecordPath { get; }

        uint Address { get; }

        uint Port { get; }

        string NDIModelName { get; }
    }
}
