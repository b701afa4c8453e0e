/*
 * Event arguments carrying one DelegateAction, set by the constructor and read-only to other
 * classes.
 */
using System;

namespace Components.UI.VideoControls.Interfaces
{
    public class DelegatedEventArgs: EventArgs
    {
        public DelegatedEventArgs(DelegateAction action)
        {
            Action = action;
        }

        public DelegateAction Action { get; private set; }
    }
}
