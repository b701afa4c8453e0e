/*
 * Event data for composition changes: which action occurred, an IsMain flag and an input number,
 * all read-only after construction.
 */
namespace Components.UI.Switcher
{
    using System;

    public class CompositionEventArgs : EventArgs
    {
        public readonly CompositionAction FXTransPreviewAction;
        public readonly Boolean IsMain;
        public readonly Int32 SimInpNumber;

        public CompositionEventArgs(CompositionAction fxtransAction, Boolean isMain, Int32 siminpnum)
        {
            FXTransPreviewAction = fxtransAction;
            IsMain = isMain;
            SimInpNumber = siminpnum;
        }

        /// <summary>
        /// The steps a handler can be told about; None is the first member, so it is the enum's
        /// default value.
        /// </summary>
        public enum CompositionAction
        {
            None,
            Start,
            Abort,
            AutoStarted,
            AutoComplete,
            Finished
        }
    }

}
