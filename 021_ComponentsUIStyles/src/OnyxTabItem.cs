namespace Components.UI.Styles
{
    /// <summary>
    /// Tab item that the Onyx tab styles target.
    /// </summary>
    public class OnyxTabItem : System.Windows.Controls.TabItem
    {
    }
}
