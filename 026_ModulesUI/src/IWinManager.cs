namespace Modules.UI
{
    /// <summary>
    /// A window manager the main window tells when the configuration has been processed, so that it
    /// rebuilds its windows from the buffer-type settings.
    /// </summary>
    public interface IWinManager
    {
        void WinManagerConfigProcessed();
        void RebuildFromBuftypeSettings();
    }
}
