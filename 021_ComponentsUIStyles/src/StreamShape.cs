using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Components.UI.Styles
{
    /// <summary>Where a shape's stroke or fill lies against its outline.</summary>
    public enum StrokeAlignment
    {
        Center,
        Inside,
        Outside
    }

    /// <summary>
    /// A shape drawn on a Components.UI.Controls.Stream canvas: placed at X and Y, each a length
    /// or a percentage of the canvas ("50%").
    /// </summary>
    public abstract class StreamShape : Shape
    {
        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register("X", typeof(string), typeof(StreamShape), new FrameworkPropertyMetadata("0", FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register("Y", typeof(string), typeof(StreamShape), new FrameworkPropertyMetadata("0", FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty StrokeAlignmentProperty =
            DependencyProperty.Register("StrokeAlignment", typeof(StrokeAlignment), typeof(StreamShape), new FrameworkPropertyMetadata(StrokeAlignment.Center, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FillAlignmentProperty =
            DependencyProperty.Register("FillAlignment", typeof(StrokeAlignment), typeof(StreamShape), new FrameworkPropertyMetadata(StrokeAlignment.Center, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FillBrushProperty =
            DependencyProperty.Register("FillBrush", typeof(Brush), typeof(StreamShape), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, (d, e) => ((StreamShape)d).Fill = (Brush)e.NewValue));

        public string X
        {
            get { return (string)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        public string Y
        {
            get { return (string)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        public StrokeAlignment StrokeAlignment
        {
            get { return (StrokeAlignment)GetValue(StrokeAlignmentProperty); }
            set { SetValue(StrokeAlignmentProperty, value); }
        }

        public StrokeAlignment FillAlignment
        {
            get { return (StrokeAlignment)GetValue(FillAlignmentProperty); }
            set { SetValue(FillAlignmentProperty, value); }
        }

        public Brush FillBrush
        {
            get { return (Brush)GetValue(FillBrushProperty); }
            set { SetValue(FillBrushProperty, value); }
        }

        /// <summary>The size of the canvas the shape is drawn on.</summary>
        protected Size CanvasSize
        {
            get
            {
                FrameworkElement parent = Parent as FrameworkElement;
                return parent == null ? new Size(ActualWidth, ActualHeight) : new Size(parent.ActualWidth, parent.ActualHeight);
            }
        }

        /// <summary>Reads "12" as 12 and "50%" as half of <paramref name="extent"/>.</summary>
        public static double Resolve(string value, double extent)
        {
            if (string.IsNullOrWhiteSpace(value))
                return 0;
            value = value.Trim();
            if (value.EndsWith("%"))
                return extent * double.Parse(value.TrimEnd('%'), CultureInfo.InvariantCulture) / 100.0;
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);
            return new Size(double.IsNaN(Width) ? 0 : Width, double.IsNaN(Height) ? 0 : Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size canvas = CanvasSize;
            Canvas.SetLeft(this, Resolve(X, canvas.Width));
            Canvas.SetTop(this, Resolve(Y, canvas.Height));
            return base.ArrangeOverride(finalSize);
        }
    }

    /// <summary>A slider thumb: the path F, in coordinates from 0 to 1, scaled to Width and Height.</summary>
    public class ButtonThumb : StreamShape
    {
        public static readonly DependencyProperty FProperty =
            DependencyProperty.Register("F", typeof(string), typeof(ButtonThumb), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string F
        {
            get { return (string)GetValue(FProperty); }
            set { SetValue(FProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                if (string.IsNullOrEmpty(F))
                    return Geometry.Empty;
                Geometry path = Geometry.Parse(F).Clone();
                path.Transform = new ScaleTransform(double.IsNaN(Width) ? 1 : Width, double.IsNaN(Height) ? 1 : Height);
                return path;
            }
        }
    }

    /// <summary>A horizontal guide line across the canvas at Y.</summary>
    public class GuideLineX : StreamShape
    {
        protected override Geometry DefiningGeometry
        {
            get { return new LineGeometry(new Point(0, 0), new Point(CanvasSize.Width, 0)); }
        }
    }

    /// <summary>The round record indicator, Width by Height.</summary>
    public class RecordButton : StreamShape
    {
        protected override Geometry DefiningGeometry
        {
            get
            {
                double w = double.IsNaN(Width) ? 0 : Width, h = double.IsNaN(Height) ? 0 : Height;
                return new EllipseGeometry(new Rect(0, 0, w, h));
            }
        }
    }
}
