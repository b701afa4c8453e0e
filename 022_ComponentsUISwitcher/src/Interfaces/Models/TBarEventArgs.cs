using System;
using Components.UI.Switcher.Interfaces.Views;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Event args describing changes to an <see cref="ITBar" />
    /// </summary>
    public class TBarEventArgs : EventArgs
    {
        /// <summary>
        /// The view is recorded only when a TBar is given; a null tbar always leaves View null.
        /// </summary>
        public TBarEventArgs(ITBar tbar, ITBarSupport view)
        {
            if (tbar != null)
                View = view;
            TBar = tbar;
        }
        
        /// <summary>
        /// View that is trying to change the TBar
        /// </summary>
        public ITBarSupport View { get; private set; }
        /// <summary>
        /// TBar object that is changing
        /// </summary>
        public ITBar TBar { get; private set; }

        /// <summary>
        /// Set by the raiser after construction; it is not part of the constructor.
        /// </summary>
        public bool Rehearsal { get; set; }

        /// <summary>
        /// Set by the raiser after construction; defaults to false.
        /// </summary>
        public bool CreatedByDelegate { get; set; }
    }
}
