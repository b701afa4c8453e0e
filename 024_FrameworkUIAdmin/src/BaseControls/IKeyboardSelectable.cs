namespace Framework.UI.BaseControls
{
    /// <summary>
    /// A control whose items are selected from the keyboard.
    /// </summary>
    public interface IKeyboardSelectable
    {
        /// <summary>Whether the control handles left and right keys as well as up and down.</summary>
        bool HandlesHorizontalKeyboard { get; }
    }
}
