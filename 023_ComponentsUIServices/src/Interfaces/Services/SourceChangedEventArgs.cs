/*
 * Event data for a source change: the switcher index it applies to and the source object, both set
 * only at construction.
 */
using System;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public class SourceChangedEventArgs : EventArgs
    {
        public SourceChangedEventArgs(int switcherIndex, ISourceBase source)
        {
            SwitcherIndex = switcherIndex;
            Source = source;
        }

        public int SwitcherIndex { get; private set; }
        public ISourceBase Source { get; private set; }
    }
}
