/*
 * Contract for a color source that switcher rows attach to and release; it exposes the selected
 * input by name or number, its color and index, plus a change event.
 */
using Components.UI.Controls;
using System;


namespace Components.UI.Switcher
{
    public interface IColorInputSource
    {
        event EventHandler SourceChanged;
        bool AttachInputSource(IViewModelSwitcherRow inputSource);
        bool ReleaseInputSource(IViewModelSwitcherRow inputSource);
        string SelectedNamedInput { get; set; }
        string AvailableNamedInput { get; }
        int? SelectedInput { get; set; }
        ColorPack Color { get; set; }
        int Index { get; }
    }
}
