using Components.UI.Switcher.Interfaces.Models;
using System.Windows;
using Components.UI.VideoControls.Interfaces;
using Components.UI.Services.Interfaces;
using System.Xml.Linq;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Contract definition for FTB
    /// </summary>
    public interface IFTB : ITBarSupport, IPreviewModeSupport, IShortcutProvider
    {
        /// <summary>
        /// Saves the state of the FTB panel.
        /// </summary>
        /// <returns></returns>
        XElement SaveState();

        /// <summary>
        /// Loads the state of the FTB panel.
        /// </summary>
        /// <param name="dskElement"></param>
        void LoadState(XElement dskElement);
    }
}
