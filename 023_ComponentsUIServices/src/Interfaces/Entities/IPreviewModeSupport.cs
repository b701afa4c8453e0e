/*
 * A shortcut provider whose preview mode can be switched on and off.
 */
namespace Components.UI.Services.Interfaces.Entities
{
    public interface IPreviewModeSupport : IShortcutProvider
    {
        bool PreviewMode { get; set; }
    }
}
