/*
 * Gives indexed, read-only access to switcher panes, with a Count.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface ISwitcherPanesCollection
    {
        int Count { get; }
        ISwitcherPane this[int index] { get; }
    }
}
