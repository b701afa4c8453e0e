/*
 * Contract exposing a settable, replaceable list of physical input switchers.
 */
using System.Collections.Generic;

namespace Components.UI.Switcher
{
    internal interface IPhysicalSource
    {
        List<PhysicalInputSwitcher> ListOfPhysInputs { get; set; }
    }
}
