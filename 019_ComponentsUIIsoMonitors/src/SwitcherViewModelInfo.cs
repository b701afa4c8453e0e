/*
 * Groups switcher FX-transition and pane-mode flags with a simulated input number; as a struct it
 * is copied on every assignment and pass by value.
 */
namespace Components.UI.IsoMonitors
{
    public struct SwitcherViewModelInfo
    {
        public bool IsCurrentlyInFXTransMode;
        public bool FXPreviewStartedWithLiveSetSwitcherMode;
        public bool FXAutoStarted;
        public bool FXFinished;
        public bool IsSwitcherPaneModeInEffectMode;
        public bool IsConnectedToSwitcherPaneView;
        public bool UpdateSwitcherPaneMode;
        public int iSimulatedInputNumber;
    }
}
