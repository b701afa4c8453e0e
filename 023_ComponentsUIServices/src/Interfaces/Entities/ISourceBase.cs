/*
 * Change-notifying source details: an editable display category, label and thumbnail file, plus
 * read-only name, hardware input number, URL and auto-color support.
 */
namespace Components.UI.Services.Interfaces.Entities
{
    public interface ISourceBase : System.ComponentModel.INotifyPropertyChanged
    {
        string DisplayCategory { get; set; }
        string DisplayItemLabel { get; set; }
        string ThumbnailFilename { get; set; }

        string Name { get; }
        int LocalHardwareInNumber { get; }
        string URL { get; }
        bool SupportsAutoColor { get; }
    }
}
