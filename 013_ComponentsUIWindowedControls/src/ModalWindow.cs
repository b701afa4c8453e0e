using System;
using System.Windows;

namespace Components.UI.WindowedControls
{
    /// <summary>
    /// A window shown like a popup over its owner: while it is open the owner's content is faded,
    /// and its opacity comes back when it closes.
    /// </summary>
    public class ModalWindow : Window
    {
        private UIElement _fadedContent;

        /// <summary>
        /// Whether the window holds the modal capture; a subclass drops it while the system runs
        /// its own resize loop and takes it back when that loop ends.
        /// </summary>
        public bool ModalCaptured { get; set; } = true;
        private double _ownerOpacity;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            _fadedContent = Owner != null ? Owner.Content as UIElement : null;
            if (_fadedContent != null)
            {
                _ownerOpacity = _fadedContent.Opacity;
                _fadedContent.Opacity = _ownerOpacity * 0.6;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            if (_fadedContent != null)
                _fadedContent.Opacity = _ownerOpacity;
            base.OnClosed(e);
        }
    }
}
