/*
 * Links an output source to the hardware port it is connected to.
 */
using Components.UI.Services.Entities;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface ISourceToPortConnection
    {
        IHardwarePort HardwarePort { get; }

        ISource Output { get; }
    }
}
