/*
 * Code-behind for a layer's editing panel, exposing a bindable Title. It also has a reset button
 * that puts the position, rotation and size sliders back to fixed values, and a double-click that
 * toggles the panel's expander.
 */
using Components.UI.Holoset.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Holoset
{
    /// <summary>
    /// Interaction logic for VideoLayerControl.xaml
    /// </summary>
    public partial class VideoLayerControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so Title starts as null until it is bound or set.
        /// </summary>
        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof(string), typeof(VideoLayerControl));
        public VideoLayerControl()
        {
            InitializeComponent();
        }


        void Position_ValueChanged(object sender, Components.UI.Controls.TextSliderValueChangedEventArgs e)
        {
        }


        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// The reset only assigns slider values. Any model change follows from whatever the sliders
        /// are bound to.
        /// </summary>
        void Reset_Click(object sender, RoutedEventArgs e)
        {
            PosXSlider.Value = 0;
            PosYSlider.Value = 0;
            RotZSlider.Value = 0;
            SizeXSlider.Value = 25;
        }

        void DoubleClick_Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Any state other than checked becomes checked, so an indeterminate (null) toggle
            // opens the panel.
            Parent_Expander_Toggle.IsChecked = Parent_Expander_Toggle.IsChecked == true ? false : true;
        }
    }
}
