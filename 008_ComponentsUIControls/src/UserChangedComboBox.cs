/*
 * Captures SelectedItem when the drop-down opens and compares it by reference when the drop-down
 * closes, raising SelectionChangedByUser only if they differ. Selection changes made while the
 * drop-down is closed never raise it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// A ComboBox that raises SelectionChangedByUser when the selection
    /// differs after the drop-down has been closed.
    /// </summary>
    public class UserChangedComboBox : ComboBox
    {
        private object m_lastSelection;

        public event EventHandler<EventArgs> SelectionChangedByUser;

        public UserChangedComboBox()
        {
            // Keys the style on ComboBox so this subclass picks up the ordinary ComboBox style.
            SetResourceReference(StyleProperty, typeof(ComboBox));
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            m_lastSelection = SelectedItem;
            base.OnDropDownOpened(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            if (m_lastSelection != SelectedItem && SelectionChangedByUser != null)
            {
                SelectionChangedByUser(this, EventArgs.Empty);
            }
            m_lastSelection = null;
            base.OnDropDownClosed(e);
        }
    }
}
