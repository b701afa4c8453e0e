/*
 * Code-behind for a clickable preset item: a click toggles its checkbox, then passes the event to
 * any Clicked handler and marks it handled.
 */
using Components.UI.Styles;
using Framework.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Record.Transcoding.Controls
{
    public partial class PresetConfigurationItem : UserControl
    {

        public PresetConfigurationItem()
        {
            InitializeComponent();
        }

        public RoutedEventHandler Clicked;

        void OnClicked(Object sender, MouseButtonEventArgs e)
        {
            // A null (indeterminate) check state becomes true, as false does.
            this.IsSelected_cb.IsChecked = this.IsSelected_cb.IsChecked != true;

            if (Clicked != null)
                Clicked(this, e);
            e.Handled = true;
        }
    }
}
