using System;

namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>
    /// Specifies the type of action
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Action is inserting one or more ranges.
        /// </summary>
        InsertRange,
        /// <summary>
        /// Action is deleting one or more ranges.
        /// </summary>
        DeleteRange,
        /// <summary>
        /// Action is moving one or more ranges.
        /// </summary>
        MoveRange
    }
}
