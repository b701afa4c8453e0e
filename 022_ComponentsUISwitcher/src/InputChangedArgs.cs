using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Services.Interfaces.Services;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Event that is raised by Processing Image Source Changes to inspect which sources to active after processing all messages from an xml payload.
    /// </summary>
    public class InputChangedArgs : EventArgs
    {
        /// <summary>
        /// The dictionaries are held by reference, not copied, so the raiser mutating them
        /// afterwards changes what handlers see.
        /// </summary>
        public readonly Dictionary<eAllSwitcherSources, int> SourcesCurrentlyChanged;
        public readonly Dictionary<int, SourceActive> ActiveColumnSources;
        /// <summary>
        /// Per source, the pair of column index and active state.
        /// </summary>
        public readonly Dictionary<eAllSwitcherSources, Controls.Pair<int, SourceActive>> AllStates;
        /// <summary>
        /// Left writable, unlike the other fields, so a handler may replace this map after the
        /// event is raised.
        /// </summary>
        public Dictionary<int, bool> SourcesOnOutputChanged;
        public readonly ISourceNotifier IpSourceNotifier;

        /// <summary>
        /// Arguments are stored as given; none are checked for null.
        /// </summary>
        public InputChangedArgs(Dictionary<eAllSwitcherSources, int> _SourcesCurrentlyChanged, Dictionary<int, SourceActive> _ActiveColumnSources, Dictionary<eAllSwitcherSources, Controls.Pair<int, SourceActive>> _AllStates, Dictionary<int, bool> _SourcesOnOutputChanged, ISourceNotifier ipSourceNotifier)
        {
            SourcesCurrentlyChanged = _SourcesCurrentlyChanged;
            ActiveColumnSources = _ActiveColumnSources;
            AllStates = _AllStates;
            SourcesOnOutputChanged = _SourcesOnOutputChanged;
            IpSourceNotifier = ipSourceNotifier;
        }
    }
}
