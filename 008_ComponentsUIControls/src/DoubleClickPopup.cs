/*
 * A popup that, while IgnoreMouseActivity is set, swallows left-button releases before the base
 * handler sees them. The first mouse move over a popup that is open and has StaysOpen false clears
 * the flag. m_IsOpened follows OnOpened and OnClosed, so moves that arrive while the popup is
 * closed never clear the flag.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.Controls
{
    public class DoubleClickPopup : Popup
    {
        /// <summary>
        /// Set after base.OnOpened and cleared after base.OnClosed.
        /// </summary>
        private bool m_IsOpened = false;

        public bool IgnoreMouseActivity { get; set; }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (this.IgnoreMouseActivity)
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewMouseLeftButtonUp(e);
        }
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            CancelIgnoreMouseActivity(e);
            base.OnPreviewMouseMove(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            CancelIgnoreMouseActivity(e);
            base.OnMouseMove(e);
        }
        /// <summary>
        /// With StaysOpen true, the flag is never cleared here, so such a popup keeps ignoring
        /// releases until IgnoreMouseActivity is reset from outside.
        /// </summary>
        private void CancelIgnoreMouseActivity(MouseEventArgs e)
        {
            if (this.StaysOpen || !this.IgnoreMouseActivity)
                return;

            if (m_IsOpened)
            {
                this.IgnoreMouseActivity = false;
            }
        }
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            m_IsOpened = true;
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            m_IsOpened = false;
        }
    }
}
