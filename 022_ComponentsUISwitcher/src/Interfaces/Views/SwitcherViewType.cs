namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Available switcher view types.
    /// </summary>
    public enum SwitcherViewType
    {
        /// <summary>
        /// These values are explicit so that the numbers stay stable if members are reordered. Keep
        /// existing numbers unchanged when adding types, since stored or compared values would
        /// otherwise map to a different layout.
        /// </summary>
        Main = 0,
        ME = 1,
        Simple = 2,
        HLC100 = 3,
        // SwitcherPaneView's types: the main switcher (the standard pane, with the bank buttons) and the M/E pane's.
        Standard = Main,
        Program = Main,
        Preview = ME,
        // The main program's names for the main switcher view and the simple transition view.
        MainSwitcher = Main,
        SimpleTransitionSwitcher = Simple,
    }
}
