/*
 * Contract for a control with an iso bar: open an iso context menu, and highlight or darken the
 * bar.
 */
namespace Components.UI.IsoMonitors
{
    public interface IHasIsoBar
    {
        void OpenContextMenu(IsoContextMenu menu);
        void HighlightIsoBar();
        void DarkenIsoBar();
    }
}
