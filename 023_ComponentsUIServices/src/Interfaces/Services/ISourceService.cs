/*
 * Hands out the ISourceNotifier for an external input view model's save name, and lists the IP
 * notifiers.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Components.UI.Services.Interfaces.Services
{
    public interface ISourceService : INotifyPropertyChanged
    {
        ISourceNotifier GetNotifierForExternalInputViewModel(string externalInputViewModelSaveName);
        IEnumerable<ISourceNotifier> IpNotifiers { get; }
    }
}
