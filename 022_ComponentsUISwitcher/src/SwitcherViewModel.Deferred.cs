using System.Linq;
using Components.UI.Switcher.Models;

namespace Components.UI.Switcher
{
    /// <summary>
    /// The work the view model's deferred actions run once their delay has passed, and the live
    /// set's change handler.
    /// </summary>
    public sealed partial class SwitcherViewModel
    {
        /// <summary>
        /// Writes the current state into the session, as the switcher views' own deferred save does.
        /// </summary>
        private void DoSaveToPreset()
        {
            SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
        }

        /// <summary>
        /// One undo/redo save of every switcher's current state.
        /// </summary>
        private void DoSwitcherUndoRedoSave()
        {
            TriggerUndoRedoSaveAll();
        }

        /// <summary>
        /// The effects page, after a comp bin item's alias changed.
        /// </summary>
        private void DoUpdatingFXBingPage()
        {
            UpdateEffectBingPage();
        }

        /// <summary>
        /// A change of the live set (set loaded, preset picked) is kept in the session like the
        /// other layers' changes.
        /// </summary>
        private void LiveSet_Changed(object sender, System.EventArgs e)
        {
            DeferSaveToPreset();
        }

        /// <summary>
        /// 75 ms after a control-surface bar left an end: drag mode stays on only while one of the
        /// bars that handler drives still sits between its ends.
        /// </summary>
        private void DoCheckingDragModeEnabled()
        {
            SimulatedInputData d = TheSwitcherPaneData.OutSimInpData;
            TheSwitcherPaneData.bDragModeEnabled = new[] { d.BKGDTBarPositionDbl ?? 0, d.DSK1TBarPosition, d.DSK2TBarPosition,
                d.DSK3TBarPosition, d.DSK4TBarPosition, d.FTBTBarPosition }.Any(v => v != 0.0 && v != 1.0);
        }

        /// <summary>
        /// A background or DSK bar's direction changed: its DSK model's take state follows
        /// (index 0 is the background, 1 to 4 the DSKs, as in DSKs).
        /// </summary>
        private void ProcessTBarDirectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var dir = (Position_Value<TBarDirection>)sender;
            eDSK key = TheSwitcherPaneData.IncSimInpData.TBarDirections.First(kv => kv.Value == dir).Key;
            int index = (key == eDSK_BGKD) ? 0 : (key == eDSK_DSK1) ? 1 : (key == eDSK_DSK2) ? 2 : (key == eDSK_DSK3) ? 3 : 4;
            if (TheSwitcherPaneData.DSKs != null && index < TheSwitcherPaneData.DSKs.Count())
                ProcessDSKTBarPosChange(index, GetIfDskAutoingByIndex(index), dir);
        }

        /// <summary>
        /// Called at setup for each layer with the source the incoming data holds for it, not
        /// sent. The code shows nothing to apply here: the layers' positioning reaches the data
        /// through Positioning_Changed.
        /// </summary>
        private void Switcher_PositioningChanged(eDSK layer, eAllSwitcherSources source, bool send)
        {
        }

        /// <summary>
        /// The deferred progress values of UpdateDSKsPrgBar: the layer's T-bar position, which
        /// the DSK controls' progress bars show (0 background, 1 to 4 DSKs; FTB has no model).
        /// </summary>
        private void UpdatePrgBar(int index, double value)
        {
            DskModel dsk = TheSwitcherPaneData.DSKs?.ElementAtOrDefault(index);
            if (dsk != null)
                dsk.TBar.Position = value;
        }

        private void UpdateBKGDPrgBar(double value) { UpdatePrgBar(0, value); }
        private void UpdateDSK1PrgBar(double value) { UpdatePrgBar(1, value); }
        private void UpdateDSK2PrgBar(double value) { UpdatePrgBar(2, value); }
        private void UpdateDSK3PrgBar(double value) { UpdatePrgBar(3, value); }
        private void UpdateDSK4PrgBar(double value) { UpdatePrgBar(4, value); }
        private void UpdateFTBPrgBar(double value) { UpdatePrgBar(TheSwitcherPaneData.iFTBIndex, value); }
    }
}
