/*
 * Event data carrying a list of delegate names; the constructor stores the list reference itself,
 * not a copy.
 */
using System;
using System.Collections.Generic;

namespace Components.UI.Switcher.Interfaces.Models
{
    public class TbarGrabbedEventArgs: EventArgs
    {
        public List<string> Delegates;
        public TbarGrabbedEventArgs(List<string> delegates)
        {
            this.Delegates = delegates;
        }
    }
}
