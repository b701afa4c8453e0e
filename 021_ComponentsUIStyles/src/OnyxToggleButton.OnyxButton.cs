/*
 * Defines a ToggleButton subclass whose dependency properties hold brushes for its on, RoColor and
 * off looks, a corner radius and an IsExtSrcBlack flag, all for a style or template to bind.
 * Default brushes are read from application resources when the type is initialized. The field
 * initializers read them first, and then the static constructor also replaces the default
 * Background and BorderBrush.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Components.UI.Styles
{
    public class OnyxToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(OnyxToggleButton), new UIPropertyMetadata(new CornerRadius(0)));
        /// <summary>
        /// FindResource runs once, when the type is first used, and throws if the key is missing.
        /// So OnyxButtonOnBrush, OnyxButtonRolloverBrush and OnyxButtonOffBrush must already be
        /// findable through Application.Current at that point. Every instance then shares the brush
        /// that was found as its default value.
        /// </summary>
        public static readonly DependencyProperty OnColorProperty = DependencyProperty.Register("OnColor", typeof(Brush), typeof(OnyxToggleButton), new UIPropertyMetadata((Brush)Application.Current.FindResource("OnyxButtonOnBrush")));
        public static readonly DependencyProperty RoColorProperty = DependencyProperty.Register("RoColor", typeof(Brush), typeof(OnyxToggleButton), new UIPropertyMetadata((Brush)Application.Current.FindResource("OnyxButtonRolloverBrush")));
        public static readonly DependencyProperty OffColorProperty = DependencyProperty.Register("OffColor", typeof(Brush), typeof(OnyxToggleButton), new UIPropertyMetadata((Brush)Application.Current.FindResource("OnyxButtonOffBrush")));
        public static readonly DependencyProperty IsExtSrcBlackProperty = DependencyProperty.Register("IsExtSrcBlack", typeof(Boolean), typeof(OnyxToggleButton), new PropertyMetadata(false));

        static OnyxToggleButton()
        {
            // This runs after the field initializers above. OnyxButtonOffBrush becomes both the
            // OffColor default and the default Background, so both start as the same resource
            // instance.
            BackgroundProperty.OverrideMetadata(typeof(OnyxToggleButton), new FrameworkPropertyMetadata((Brush)Application.Current.FindResource("OnyxButtonOffBrush")));
            BorderBrushProperty.OverrideMetadata(typeof(OnyxToggleButton), new FrameworkPropertyMetadata((Brush)Application.Current.FindResource("OnyxDefaultBorder")));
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

        public bool IsExtSrcBlack
        {
            get { return (bool)GetValue(IsExtSrcBlackProperty); }
            set { SetValue(IsExtSrcBlackProperty, value); }
        }
    }
}
