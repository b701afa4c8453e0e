namespace Framework.UI.Video
{
    /// <summary>
    /// Root view model of the switcher's UI settings, bound to the state name passed in
    /// (the callers use "Switcher.settings_ui").
    /// </summary>
    public partial class SettingsUI : RootViewModel<FrameWork.Data.Switcher.settings_ui.Builder>
    {
        public SettingsUI(string fc4name)
            : base(fc4name)
        {
        }
    }
}
