using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Defines the contract for a panel which should have a tbar
    /// </summary>
    public interface ITBarSupport : IPreviewModeSupport, IShortcutProvider
    {
        /// <summary>
        /// The transition bar driven by this panel. Both IDsk and IFTB get it through this
        /// interface.
        /// </summary>
        ITBar TBar { get; }
    }
}
