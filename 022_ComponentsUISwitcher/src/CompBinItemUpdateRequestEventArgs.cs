/*
 * Event data for an update request that passes one CompDataItem, which cannot be reassigned after
 * construction.
 */
namespace Components.UI.Switcher
{
    using System;

    public class CompBinItemUpdateRequestEventArgs : EventArgs
    {
        public readonly CompDataItem cdi;

        public CompBinItemUpdateRequestEventArgs(CompDataItem CDI)
        {
            cdi = CDI;
        }
    }
}
