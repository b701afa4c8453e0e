using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Components.UI.VideoControls.Interfaces;
using Point = System.Windows.Point;

namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// Shows an image of a LiveSet panned and zoomed to a preset: the image is magnified by
    /// 1 + scale about its centre and moved by the offset, which the Controller converts from
    /// view data to screen units of half the viewer's size.
    /// </summary>
    public class PanAndZoomViewer : Border
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(PanAndZoomViewer), new PropertyMetadata(null, DP_SourceChanged));
        public static readonly DependencyProperty ControllerProperty = DependencyProperty.Register("Controller", typeof(IPanAndZoomController), typeof(PanAndZoomViewer));

        private readonly Image _image = new Image { Stretch = Stretch.UniformToFill };
        private readonly ScaleTransform _scale = new ScaleTransform(1, 1);
        private readonly TranslateTransform _translate = new TranslateTransform();

        public PanAndZoomViewer()
        {
            ClipToBounds = true;
            _image.RenderTransformOrigin = new Point(.5, .5);
            _image.RenderTransform = new TransformGroup { Children = { _scale, _translate } };
            Child = _image;
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public IPanAndZoomController Controller
        {
            get { return (IPanAndZoomController)GetValue(ControllerProperty); }
            set { SetValue(ControllerProperty, value); }
        }

        /// <summary>
        /// Moves the image to the offset and scale over the given milliseconds (at once for 0).
        /// </summary>
        public void ApplyAnimation(Point offset, double scale, double miliSeconds)
        {
            var screen = new Point(offset.X, offset.Y);
            if (Controller != null)
            {
                var converted = Controller.ConvertOffset(new VideoControls.Interfaces.Point(offset.X, offset.Y), scale, true);
                screen = new Point(converted.X, converted.Y);
                scale = Controller.ConvertScale(scale, true);
            }
            var duration = new Duration(TimeSpan.FromMilliseconds(Math.Max(0, miliSeconds)));
            var zoom = Math.Max(0, 1 + scale);
            _scale.BeginAnimation(ScaleTransform.ScaleXProperty, new DoubleAnimation(zoom, duration));
            _scale.BeginAnimation(ScaleTransform.ScaleYProperty, new DoubleAnimation(zoom, duration));
            _translate.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(screen.X * Width / 2, duration));
            _translate.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(screen.Y * Height / 2, duration));
        }

        private static void DP_SourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PanAndZoomViewer)d)._image.Source = (ImageSource)e.NewValue;
        }
    }
}
