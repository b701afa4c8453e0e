/*
 * Contract for a switcher pane's view model: its pane type and mode, the sources and keyer layers
 * it uses, its rows and setup flags, plus T-bar, color group and look-ahead operations.
 * TbarGrabbed carries the same list-of-names type that GrabTbar takes.
 */
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.VideoControls.Interfaces;
using System;
using System.Collections.Generic;

namespace Components.UI.Switcher
{
    public interface ISwitcherViewModel
    {
        event EventHandler<TbarGrabbedEventArgs> TbarGrabbed;
        int VirtualInputIndex { get; }
        /// <summary>
        /// Nullable, so null is a third state beside true and false.
        /// </summary>
        Boolean? IsAUTOing { get; set; }
        Boolean IsMain { get; set; }
        eSwitcherPaneType SwitcherPaneType { get; }
        SwitcherConfigurationMode SwitcherPaneMode { get; }
        eLayerPrefix SwitcherName { get; }
        eAllSwitcherSources eSourceA { get; }
        eAllSwitcherSources eSourceB { get; }
        eAllSwitcherSources eSourceC { get; }
        eAllSwitcherSources eSourceD { get; }
        eDSK eDSK_BGKD { get; }
        eDSK eDSK_DSK1 { get; }
        eDSK eDSK_DSK2 { get; }
        eDSK eDSK_DSK3 { get; }
        eDSK eDSK_DSK4 { get; }
        eDSK eDSK_FTB { get; }
        SwitcherPaneData TheSwitcherPaneData { get; set; }
        Boolean SwitcherViewModelFinishedSetup { get; set; }
        Boolean ConnectedToSwitcherView { get; set; }
        List<SwitcherRow> ListOfSwitcherRows { get; set; }

        /// <summary>
        /// plist is a params array, so callers may pass any number of name/value pairs, or none.
        /// </summary>
        void SetTBar(bool holdAtBottom, params KeyValuePair<string, double>[] plist);
        /// <summary>
        /// Takes a color index, a row index and a virtual-input index, in that order; all three are
        /// ints, so swapped arguments still compile.
        /// </summary>
        void SyncColorGroupsAtStartUp(int iColorIndex, int RowIndex, int VIIndex);
        void GrabTbar(List<string> delegates);
        int RowASelection();
        void ProcessLookAheadCurrentDelegate();
        void OnForcePresetSaveChanged();
    }
}
