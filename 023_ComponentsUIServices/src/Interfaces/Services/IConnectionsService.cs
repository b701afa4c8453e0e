/*
 * Exposes source, source-category and hardware-port arrays, plus a single ISourceToPortConnection
 * object, not an array, for connections.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface IConnectionsService
    {
        ISource[] Sources { get; }
        ISourceCategory[] SourceCategories { get; }
        IHardwarePort[] HardwarePorts { get; }

        ISourceToPortConnection Connections { get; }
    }
}
