namespace Framework.UI.Video
{
    /// <summary>
    /// A view model that can put its properties back to their Fc4Default values.
    /// </summary>
    public interface IRestoresDefaults
    {
        void RestoreDefaults(bool isNewViewModel = false);
    }
}
