namespace Components.UI.Services.Interfaces.Constants
{
    /// <summary>
    /// Module name strings. Change a value only together with every place that uses it.
    /// </summary>
    public class ModulesNames
    {
        ///<summary>
        /// It's a constant that defines the name of the multi-modular module of the UI Switcher
        ///</summary>
        public const string UI_Switcher = "ui.switcher";
        ///<summary>
        /// It's a constant that defines the name of the multi-modular module of the UI DSK
        ///</summary>
        public const string UI_DSK = "ui.dsk";
    }
}
