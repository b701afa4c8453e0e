/*
 * Contract for a row view: holds its row view model and returns its buttons or the selected one.
 */
using System.Collections.Generic;

namespace Components.UI.Switcher
{
    public interface IViewSwitcherRow
    {
        IViewModelSwitcherRow ViewModelSwitcherRow { get; set; }
        List<SwitcherButton> GetSwitcherButtons();
        SwitcherButton GetSelectedSwitcherButton();
    }
}
