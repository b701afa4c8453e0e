/*
 * Contract holding two settable row suffix strings, one for named inputs.
 */
using System;

namespace Components.UI.Switcher
{
    public interface ISwitcherPaneShortCuts
    {
         String RowNamedInputSuffix { get; set; }
         String RowInputSuffix { get; set; }
    }
}
