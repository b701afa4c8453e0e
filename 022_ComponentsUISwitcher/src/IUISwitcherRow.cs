using System.Collections.Generic;

namespace Components.UI.Switcher
{
    /// <summary>
    /// A row control of switcher buttons, as the pane views and the row input sources read it.
    /// </summary>
    public interface IUISwitcherRow
    {
        List<SwitcherButton> GetSwitcherButtons();
    }
}
