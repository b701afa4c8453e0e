namespace Components.UI.Switcher
{
    public sealed partial class SwitcherViewModel
    {
        /// <summary>ISwitcherPane: the fade-to-black layer shows while its incoming T-bar is off zero.</summary>
        public bool BlackLayerEnabled
        {
            get { return TheSwitcherPaneData.IncSimInpData.FTBTBarPosition > 0; }
        }
    }
}
