using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.Controls
{
    /// <summary>
    /// What a QuadSpinner drag changed: the values before and after the move.
    /// </summary>
    public partial class QuadChangedEventArgs : EventArgs
    {
        public QuadChangedEventArgs(double oldX, double oldY, double newX, double newY)
        {
            OldX = oldX;
            OldY = oldY;
            NewX = newX;
            NewY = newY;
        }

        public double OldX { get; private set; }
        public double OldY { get; private set; }
        public double NewX { get; private set; }
        public double NewY { get; private set; }
    }

    /// <summary>
    /// A square pad dragged with the mouse in four directions: horizontal movement changes XValue,
    /// vertical movement YValue (up is positive), each kept within its minimum and maximum.
    /// Raises StartedEditing on press, ValueChanged on each move and FinishedEditing on release.
    /// </summary>
    public class QuadSpinner : Control
    {
        public static readonly DependencyProperty XValueProperty = DependencyProperty.Register("XValue", typeof(double), typeof(QuadSpinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty YValueProperty = DependencyProperty.Register("YValue", typeof(double), typeof(QuadSpinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ZValueProperty = DependencyProperty.Register("ZValue", typeof(double), typeof(QuadSpinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double XValue { get { return (double)GetValue(XValueProperty); } set { SetValue(XValueProperty, value); } }
        public double YValue { get { return (double)GetValue(YValueProperty); } set { SetValue(YValueProperty, value); } }
        public double ZValue { get { return (double)GetValue(ZValueProperty); } set { SetValue(ZValueProperty, value); } }

        public double MinimumX { get; set; } = -1.0;
        public double MaximumX { get; set; } = 1.0;
        public double MinimumY { get; set; } = -1.0;
        public double MaximumY { get; set; } = 1.0;

        /// <summary>Value change for one pixel of mouse movement.</summary>
        public double Sensitivity { get; set; } = 0.01;

        public event EventHandler StartedEditing;
        public event EventHandler<QuadChangedEventArgs> ValueChanged;
        public event EventHandler FinishedEditing;

        Point? m_LastPosition;

        public QuadSpinner()
        {
            Width = 24;
            Height = 24;
            Background = Brushes.DimGray;
            Foreground = Brushes.White;
        }

        protected override void OnRender(DrawingContext dc)
        {
            Rect bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            dc.DrawRectangle(Background, new Pen(Foreground, 1), bounds);
            // The dot shows where the values sit within their ranges.
            double fx = MaximumX > MinimumX ? (XValue - MinimumX) / (MaximumX - MinimumX) : 0.5;
            double fy = MaximumY > MinimumY ? (YValue - MinimumY) / (MaximumY - MinimumY) : 0.5;
            dc.DrawEllipse(Foreground, null, new Point(fx * ActualWidth, (1 - fy) * ActualHeight), 2, 2);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            m_LastPosition = e.GetPosition(this);
            CaptureMouse();
            e.Handled = true;
            StartedEditing?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_LastPosition == null || !IsMouseCaptured)
                return;
            Point position = e.GetPosition(this);
            Move(position.X - m_LastPosition.Value.X, m_LastPosition.Value.Y - position.Y);
            m_LastPosition = position;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (m_LastPosition == null)
                return;
            m_LastPosition = null;
            ReleaseMouseCapture();
            e.Handled = true;
            FinishedEditing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Moves the values by a drag of dx, dy pixels (dy up) and raises ValueChanged when they change.</summary>
        public void Move(double dx, double dy)
        {
            double oldX = XValue, oldY = YValue;
            double newX = Math.Max(MinimumX, Math.Min(MaximumX, oldX + dx * Sensitivity));
            double newY = Math.Max(MinimumY, Math.Min(MaximumY, oldY + dy * Sensitivity));
            if (newX == oldX && newY == oldY)
                return;
            XValue = newX;
            YValue = newY;
            ValueChanged?.Invoke(this, new QuadChangedEventArgs(oldX, oldY, newX, newY) { Z = ZValue });
        }
    }
}
