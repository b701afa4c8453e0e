namespace Components.UI.Styles
{
    /// <summary>
    /// Expander that the Onyx expander style targets.
    /// </summary>
    public class AdvancedExpander : System.Windows.Controls.Expander
    {
    }
}
