/*
 * Contract for one switcher row's view model: its input by name and number, frame-buffer
 * selection, linked color source, FX view flag, and Detach.
 */
namespace Components.UI.Switcher
{
    public interface IViewModelSwitcherRow
    {
        string RowNamedInput { get; set; }
        string RowInput { get; set; }
        int RowIndex { get; set; }
        string SelectedNameInput { get; set; }
        int? SelectedInput { get; set; }
        int CurrentFrmBfrIndex { get; set; }
        string CurrentFrmBfrName { get; set; }
        IColorInputSource ColorInputSource { get; set; }
        bool IsInFXViewMode { get; set; }
        void Detach();
    }
}
