namespace Components.UI.LiveSetControls.Views
{
    /// <summary>
    /// The keyer settings of a LiveSet: the switcher rows it is laid out on, in row order, so
    /// that a row's value is its index among the pane's button rows.
    /// </summary>
    public class LiveSetKeyerSettingsView
    {
        public enum eSwitcherButtonLayout
        {
            ROW_A,
            ROW_B,
            ROW_C,
            ROW_D
        }
    }
}
