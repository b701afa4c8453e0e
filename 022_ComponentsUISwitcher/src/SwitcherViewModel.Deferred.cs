namespace Components.UI.Switcher
{
    /// <summary>
    /// The work the view model's deferred actions run once their delay has passed.
    /// </summary>
    public sealed partial class SwitcherViewModel
    {
        /// <summary>
        /// Writes the current state into the session, as the switcher views' own deferred save does.
        /// </summary>
        private void DoSaveToPreset()
        {
            SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
        }

        /// <summary>
        /// One undo/redo save of every switcher's current state.
        /// </summary>
        private void DoSwitcherUndoRedoSave()
        {
            TriggerUndoRedoSaveAll();
        }
    }
}
