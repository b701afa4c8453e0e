/*
 * Draws a progress bar fill as a row of equal rectangles separated by gaps, and returns it as a
 * DrawingBrush sized in absolute units to the bar's actual size. The bound values supply the fill
 * brush, an indeterminate flag, the actual width, the actual height and the target width. The
 * converter parameter gives the rectangle and gap widths as two '|'-separated numbers. In
 * determinate mode the row spans the width, with a final partial rectangle only when the bar is
 * full; in indeterminate mode a short band is drawn and the brush transform is animated in
 * discrete jumps.
 */
namespace Components.UI.Switcher
{
    using Framework.UI;
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public class ProgressBarBrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DrawingBrush drawingBrush;
            Type doubleType = typeof(System.Double);

            // Any missing or mistyped value yields null rather than an exception, as does a
            // non-positive, infinite or NaN size below.
            if (values == null ||
                values.Length != 5 ||
                values[0] == null ||
                values[1] == null ||
                values[2] == null ||
                values[3] == null ||
                values[4] == null ||
                !typeof(Brush).IsAssignableFrom(values[0].GetType()) ||
                !typeof(bool).IsAssignableFrom(values[1].GetType()) ||
                !doubleType.IsAssignableFrom(values[2].GetType()) ||
                !doubleType.IsAssignableFrom(values[3].GetType()) ||
                !doubleType.IsAssignableFrom(values[4].GetType()))
            {
                return null;
            }

            Brush brush = (Brush)values[0];
            bool isIndeterminante = (bool)values[1];

            double actualWidth = (double)values[2];
            double actualHeight = (double)values[3];
            double targetWidth = (double)values[4];

            if (actualWidth <= 0 || Double.IsInfinity(actualWidth) || Double.IsNaN(actualWidth) ||
                (actualHeight <= 0 || Double.IsInfinity(actualHeight) || Double.IsNaN(actualHeight)))
            {
                return null;
            }

            drawingBrush = new DrawingBrush();
            // Viewbox and viewport both equal the actual size in absolute units, with no stretch
            // or tiling, so drawing coordinates match the element's own size and nothing repeats.
            drawingBrush.Viewbox = drawingBrush.Viewport = new Rect(0, 0, actualWidth, actualHeight);
            drawingBrush.ViewboxUnits = drawingBrush.ViewportUnits = BrushMappingMode.Absolute;
            drawingBrush.TileMode = TileMode.None;
            drawingBrush.Stretch = Stretch.None;

            DrawingGroup drawingGroup = new DrawingGroup();
            DrawingContext drawingContext = drawingGroup.Open();

            double x = 0;
            double rectangleWidth = Framework.UI.FixedConvert.ToDouble(((string)parameter).Split(new char[] { '|' })[0]);
            double spaceWidth = Framework.UI.FixedConvert.ToDouble(((string)parameter).Split(new char[] { '|' })[1]);
            double step = rectangleWidth + spaceWidth;

            if (isIndeterminante)
            {
                // Example: width 100 and step 10 give numSteps 10, startSpot -100 and viewWidth
                // 30, so the viewbox runs from -100 to 30.
                int numSteps = (int)System.Math.Ceiling(actualWidth / step);
                double startSpot = -numSteps * step;
                double viewWidth = actualWidth * 0.3;
                drawingBrush.Viewbox = drawingBrush.Viewport = new Rect(startSpot, 0, viewWidth - startSpot, actualHeight);
                TranslateTransform translateTransform = new TranslateTransform();
                // Duration is 100 ms per step. The key frames jump X through step, 2*step, up to
                // numSteps*step at uniform times and repeat forever, so in the example X goes 10,
                // 20 and on to 100 over one second.
                double t = numSteps * 100;
                DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
                doubleAnimationUsingKeyFrames.Duration = new Duration(TimeSpan.FromMilliseconds(t));
                doubleAnimationUsingKeyFrames.RepeatBehavior = RepeatBehavior.Forever;

                for (int i = 1; i <= numSteps; ++i)
                {
                    double value = i * step;
                    doubleAnimationUsingKeyFrames.KeyFrames.Add(new DiscreteDoubleKeyFrame(value, KeyTime.Uniform));
                }
                translateTransform.BeginAnimation(TranslateTransform.XProperty, doubleAnimationUsingKeyFrames);
                drawingBrush.Transform = translateTransform;
                // Draws a copy of the band left of the origin, starting at startSpot. In the
                // example that gives rectangles at -100, -90 and -80, and the loop stops before a
                // rectangle that would reach viewWidth.
                while (x + rectangleWidth < viewWidth)
                {
                    drawingContext.DrawRectangle(brush, null,
                        new Rect(startSpot + x, 0, rectangleWidth, actualHeight));
                    x += step;
                }
                // The shared loop below then draws the same band from 0 up to viewWidth, and this
                // mode skips the partial-rectangle step.
                actualWidth = viewWidth;
                x = 0;
            }

            // A rectangle is drawn only if it ends strictly before the width. Example: width 45
            // with rectangle 8 and step 10 draws at 0, 10, 20 and 30, leaving x at 40.
            while (x + rectangleWidth < actualWidth)
            {
                drawingContext.DrawRectangle(brush, null,
                    new Rect(x, 0, rectangleWidth, actualHeight));
                x += step;
            }

            double remainingWidth = actualWidth - x;

            // Fills the leftover space (5 in the example) only when the actual width matches the
            // target width within 0.00001, meaning the bar has reached its target; otherwise only
            // whole rectangles show.
            if (!isIndeterminante && remainingWidth > 0 && Math.Abs(actualWidth - targetWidth) < 0.00001)
            {
                drawingContext.DrawRectangle(brush, null,
                    new Rect(x, 0, remainingWidth, actualHeight));
            }

            // Closing the context commits the drawn rectangles to the group before the group
            // becomes the brush's drawing.
            drawingContext.Close();
            drawingBrush.Drawing = drawingGroup;

            return drawingBrush;
        }

        /// <summary>
        /// One-way converter that always returns null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
