using System;

namespace Components.UI.VideoControls.Interfaces
{
    /// <summary>
    /// The kind of action being passed on to whatever handles the event.
    /// </summary>
    public enum DelegateAction
    {
        Cut,
        CutQueue,
        CutTake,
        Fade,
    }

    public class DelegatedEventArgs: EventArgs
    {
        public DelegatedEventArgs(DelegateAction action)
        {
            Action = action;
        }

        public DelegateAction Action { get; private set; }
    }
}
