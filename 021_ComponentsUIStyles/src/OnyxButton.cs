using System.Windows;
using System.Windows.Media;

namespace Components.UI.Styles
{
    /// <summary>
    /// Push button with the same per-instance on, rollover and off brushes as OnyxToggleButton, and a
    /// flag that stops its clicks.
    /// </summary>
    public class OnyxButton : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty CornerRadiusProperty = OnyxToggleButton.CornerRadiusProperty.AddOwner(typeof(OnyxButton));
        public static readonly DependencyProperty OnColorProperty = OnyxToggleButton.OnColorProperty.AddOwner(typeof(OnyxButton));
        public static readonly DependencyProperty RoColorProperty = OnyxToggleButton.RoColorProperty.AddOwner(typeof(OnyxButton));
        public static readonly DependencyProperty OffColorProperty = OnyxToggleButton.OffColorProperty.AddOwner(typeof(OnyxButton));
        public static readonly DependencyProperty CannotclickProperty = DependencyProperty.Register("Cannotclick", typeof(bool), typeof(OnyxButton), new PropertyMetadata(false));

        static OnyxButton()
        {
            BackgroundProperty.OverrideMetadata(typeof(OnyxButton), new FrameworkPropertyMetadata(OnyxToggleButton.OffColorProperty.DefaultMetadata.DefaultValue));
            BorderBrushProperty.OverrideMetadata(typeof(OnyxButton), new FrameworkPropertyMetadata((Brush)Application.Current.FindResource("OnyxDefaultBorder")));
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Brush OnColor
        {
            get { return (Brush)GetValue(OnColorProperty); }
            set { SetValue(OnColorProperty, value); }
        }

        public Brush RoColor
        {
            get { return (Brush)GetValue(RoColorProperty); }
            set { SetValue(RoColorProperty, value); }
        }

        public Brush OffColor
        {
            get { return (Brush)GetValue(OffColorProperty); }
            set { SetValue(OffColorProperty, value); }
        }

        /// <summary>
        /// While set, a click raises no Click event.
        /// </summary>
        public bool Cannotclick
        {
            get { return (bool)GetValue(CannotclickProperty); }
            set { SetValue(CannotclickProperty, value); }
        }

        protected override void OnClick()
        {
            if (!Cannotclick) base.OnClick();
        }
    }
}
