/*
 * Holds the sources, source categories, hardware ports and source-to-port connection handed to its
 * constructor, exposing each through a property that only the class itself can reassign; the
 * arrays are stored as given, so callers share them with this service.
 */
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;

namespace Components.UI.Services.Services
{
    public class ConnectionsService : IConnectionsService
    {
        public ConnectionsService(ISource[] sources, ISourceCategory[] categories, IHardwarePort[] ports, ISourceToPortConnection connections)
        {
            Sources = sources;
            SourceCategories = categories;
            HardwarePorts = ports;
            Connections = connections;
        }

        public ISource[] Sources { get; private set; }
        public ISourceCategory[] SourceCategories { get; private set; }
        public IHardwarePort[] HardwarePorts { get; private set; }
        public ISourceToPortConnection Connections { get; private set; }
    }
}
