/*
 * Holds one integer index in a value type, so each copy carries its own index.
 */
using Components.UI.Switcher;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Entities;

namespace Components.UI.Switcher
{
    public struct AudioInputSwitcher
    {
        public int index;
    }
}
