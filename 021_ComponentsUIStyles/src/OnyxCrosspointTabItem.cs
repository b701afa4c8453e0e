namespace Components.UI.Styles
{
    /// <summary>
    /// Tab item of the crosspoint rows in the M/E pane.
    /// </summary>
    public class OnyxCrosspointTabItem : OnyxLowerTabItem
    {
    }
}
