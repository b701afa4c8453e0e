using System;
using System.Collections.Generic;
using Components.UI.VideoControls.Interfaces;
using Components.UI.Switcher.Interfaces.Models;
using System.Xml.Linq;
using Components.UI.Switcher.Interfaces.Constants;


namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Main contract definition for the switcher. With this interface, the switcher is fully-defined.
    /// </summary>
    public interface ISwitcherView
    {
        /// <summary>
        /// DSK with aspect of background dsk.
        /// </summary>
        IDsk BackgroundDsk { get; }

        /// <summary>
        /// Collection of all dsk (including BG, overlay, FTB)
        /// </summary>
        IDsk[] AllDsks { get; }

        /// <summary>
        /// Overlay DSKs.
        /// </summary>
        IDsk[] OverlayDsks { get; }



        /// <summary>
        /// FTB object.
        /// </summary>
        IFTB FTB { get; }

        /// <summary>
        /// Returns the DSK by specified zero-based layer index.
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        IDsk GetDskByIndex(int layerIndex);

        /// <summary>
        /// Prefix for shortcut implementation.
        /// </summary>
        string ShortcutPrefix { get; }

        /// <summary>
        /// Mode for level/fader organization.
        /// </summary>
        SwitcherConfigurationMode SwitcherPaneMode { get; }

        /// <summary>
        /// Source count.
        /// </summary>
        /// <remarks>Used in preset mechanism which controls the bus states in the RollCall.</remarks>
        int SourcesCount { get; }

        /// <summary>
        /// Configures the TBar using specified parameters.
        /// </summary>
        /// <param name="plist">Predefined transition types at the right column</param>
        /// <param name="holdAtBottom">hold at bottom availability</param>
        void SetTBar(bool holdAtBottom, params KeyValuePair<string, double>[] plist);

        /// <summary>
        /// Returns the XML code for the state of the switcher.
        /// </summary>
        /// <param name="SimInpNum">Index if simulated input</param>
        /// <returns></returns>
        XElement GetXML(int SimInpNum);

        /// <summary>
        /// Returns true if asynchronous operation is being performed.
        /// </summary>
        /// <returns></returns>
        bool IsCurrentlySavingPreset();

        /// <summary>
        /// Forces the completion of the pending async operation.
        /// </summary>
        void ForcePresetSaveIfPending();

        /// <summary>
        /// The view model behind this view. It is exposed so that callers can reach switcher state
        /// without going through the view's own members.
        /// </summary>
        ISwitcherViewModel iSwitModel { get; }
    }
}
