using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Styles;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.ViewModels;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.ViewModels;
using CalsaVel.Framework.Localization;
using CalsaVel.Framework.UI.Components;
using System.Linq;
using System.Windows;
using static Components.UI.Switcher.Switcher;

namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Contract for a switcher pane that hosts simulated bank buttons and button pages. LoadSession
    /// defaults to FromTCStart, so a call without an argument loads as if at that start point.
    /// </summary>
    public interface ISwticherViewPane
    {
        /// <summary>
        /// Load the switcher content
        /// </summary>
        /// <param name="lsx">Where the switcher content is loaded from</param>
        void LoadSession(SwitcherViewModel.LoadSwitcherXml lsx = SwitcherViewModel.LoadSwitcherXml.FromTCStart);
        /// <summary>
        /// Simple Switcher types
        /// </summary>
        SwitcherViewType TheSwitcherViewType { get; set; }
        /// <summary>
        /// Gets the first simulated bank
        /// </summary>
        OnyxToggleButton Bank1 { get; set; }
        /// <summary>
        /// Gets the second simulated bank
        /// </summary>
        OnyxToggleButton Bank2 { get; set; }
        /// <summary>
        /// Gets the third simulated bank
        /// </summary>
        OnyxToggleButton Bank3 { get; set; }
        /// <summary>
        /// Evaluates btnpage and show the relative buttons groups
        /// </summary>
        /// <param name="pagina"></param>
        void ShowSwitcherBtnPage(SwitBtnPage pagina, bool UseIncSimInpData = false);
    }
}
