namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>
    /// Interface implemented by undo/redo manager to provide simple undo/redo features.
    /// </summary>
    public interface IUndoRedo
    {
        /// <summary>
        /// Undo the last action.
        /// </summary>
        void Undo();

        /// <summary>
        /// Redo the last undone action.
        /// </summary>
        void Redo();
    }
}
