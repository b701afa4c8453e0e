/*
 * Shows a link indicator whose icon colour follows a numeric link id, with a separate bool
 * property that says whether the control is linked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace  Components.UI.RemoteCapture
{
    public partial class LinkedControl : UserControl
    {
        public bool IsLinked
        {
            get { return (bool)GetValue(IsLinkedProperty); }
            set { SetValue(IsLinkedProperty, value); }
        }
        public static readonly DependencyProperty IsLinkedProperty = DependencyProperty.Register("IsLinked", typeof(bool), typeof(LinkedControl), new PropertyMetadata(false));

        public int LinkID
        {
            get { return (int)GetValue(LinkIDProperty); }
            set { SetValue(LinkIDProperty, value); }
        }

        /// <summary>
        /// WPF runs the callback only when LinkID changes, so the default of 0 does not set the
        /// icons by itself and the initial icon state comes from the XAML.
        /// </summary>
        public static readonly DependencyProperty LinkIDProperty =
            DependencyProperty.Register("LinkID", typeof(int), typeof(LinkedControl), new PropertyMetadata(0, new PropertyChangedCallback(OnLinkIDPropertyChanged))
                );
        
        public LinkedControl()
        {
            InitializeComponent();
        }

        private static void OnLinkIDPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is LinkedControl)
            {
                var control = sender as LinkedControl;

                //Color picking of icons.
                bool state = (control.LinkID % 2 == 0);
                // Even ids show the orange icon and odd ids the blue one. For example, LinkID 3
                // gives 3 % 2 == 1, so state is false and only BlueIcon_img is visible.
                control.BlueIcon_img.Visibility = (state == true) ? Visibility.Collapsed : Visibility.Visible;
                control.OrangeIcon_img.Visibility = (state == true) ? Visibility.Visible : Visibility.Collapsed;

            }
        }
    }
}
