using System;
using System.Linq;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Services.Interfaces;
using System.Xml.Linq;
using Components.UI.VideoControls;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.VideoControls.Interfaces;

namespace Components.UI.Switcher.Interfaces.Views
{
    /// <summary>
    /// Common interfaces for DSK1 & DSK2 types.
    /// </summary>
    public interface IDsk : ITBarSupport, IPreviewModeSupport, IShortcutProvider
    {
        /// <summary>
        /// Title of this DSK.
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Transition type (another DSK or FTB)
        /// </summary>
        eTransitionTypes TransitionType { get; set; }
        /// <summary>
        /// Layer prefix of this DSK. It is kept separate from LayerIndex, so callers should not
        /// derive one from the other. Together with Title and LayerIndex it identifies the layer
        /// when state is saved or loaded as XML.
        /// </summary>
        eLayerPrefix LayerPrefix { get; }
        /// <summary>
        /// Transition information
        /// </summary>
        ITransition Transition { get; }
        /// <summary>
        /// Positioning (cropping) information
        /// </summary>
        IPositioning Positioning { get; }
        /// <summary>
        /// Index of the DSK layer. 0 for DSK1 etc
        /// </summary>
        int LayerIndex { get; }
        /// <summary>
        /// Fired when positioning starts.
        /// </summary>
        event EventHandler PositioningStarted;
        /// <summary>
        /// Fired when positioning ends.
        /// </summary>
        event EventHandler PositioningEnded;
        /// <summary>
        /// Saves state of the DSK.
        /// </summary>
        /// <param name="skipSource">If true, source information will be omitted.</param>
        /// <returns></returns>
        XElement SaveState(bool skipSource = false);
        /// <summary>
        /// Fired where the view request an operation from the playlist.
        /// </summary>
        event EventHandler<DelegatedEventArgs> DelegateRequested;
        /// <summary>
        /// Loads the state of the dsk.
        /// </summary>
        /// <param name="dskElement"></param>
        /// <param name="skipSource">If true, source will be omitted.</param>
        /// <param name="skipSpeed">If true, speed information will be skipped.</param>
        /// <param name="skipBorder">If true, border information will be skipped.</param>
        /// <param name="skipTracking">if true, tracking information will be skipped.</param>
        /// <param name="skipParallex">if true, parallex information will be skipped.</param>
        /// <param name="skipReset">if true, reset information will be skipped.</param>
        /// <param name="skipEffect">if true, effect information will be skipped.</param>
        void LoadState(XElement dskElement, bool skipSource = false, bool skipSpeed = false, bool skipBorder = false, bool skipTracking = false, bool skipParallex = false, bool skipReset = false, bool skipEffect = false);

    }
}
