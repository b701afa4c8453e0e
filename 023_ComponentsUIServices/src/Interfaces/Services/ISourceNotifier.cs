/*
 * Declares events before and after a source changes and for NDI capability changes, and maps
 * switcher input indices to sources and sources back to a sequence of indices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface ISourceNotifier: INotifyPropertyChanged
    {
        event EventHandler<SourceChangedEventArgs> BeforeSourceChanging;
        event EventHandler<SourceChangedEventArgs> SourceChanged;

        event EventHandler<SourceChangedEventArgs> NdiCapabilitiesChanged;

        ISourceBase GetSourceOnSwitcher(int inputIndex);
        IEnumerable<int> GetSwitcherIndeciesBySource(ISourceBase source);
    }
}
