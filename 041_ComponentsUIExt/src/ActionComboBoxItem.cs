/*
 * A combo item container whose Unhighlight clears the protected IsHighlighted state on behalf of
 * its owning combo box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Controls;
using Components.UI.Services;

namespace Components.UI.Ext
{
    public class ActionComboBoxItem : ComboBoxItem
    {
        public void Unhighlight()
        {
            IsHighlighted = false;
        }
    }
}
