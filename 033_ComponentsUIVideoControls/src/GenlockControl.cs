using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// The genlock switch of the output configuration panel: a check box bound to GenlockEnable,
    /// raising GenlockEnabledChanged whenever the value changes.
    /// </summary>
    public class GenlockControl : UserControl
    {
        public static readonly DependencyProperty GenlockEnableProperty =
            DependencyProperty.Register("GenlockEnable", typeof(bool), typeof(GenlockControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnGenlockEnableChanged));

        public event EventHandler GenlockEnabledChanged;

        public GenlockControl()
        {
            var check = new CheckBox { Content = Framework.UI.Localization.LocalizedString.GetStringResource("Genlock"), Margin = new Thickness(4) };
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("GenlockEnable") { Source = this, Mode = BindingMode.TwoWay });
            Content = check;
        }

        public bool GenlockEnable
        {
            get { return (bool)GetValue(GenlockEnableProperty); }
            set { SetValue(GenlockEnableProperty, value); }
        }

        private static void OnGenlockEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GenlockControl)d;
            control.GenlockEnabledChanged?.Invoke(control, EventArgs.Empty);
        }
    }
}
