namespace Components.UI.CG
{
    /// <summary>
    /// Implemented by items that need to react when their data link changes.
    /// </summary>
    public interface IHasDatalink
    {
        // called when title edit is closed
        void OnDataLinkChanged();
    }
}
