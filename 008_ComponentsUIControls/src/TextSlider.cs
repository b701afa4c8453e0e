using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.Controls
{
    /// <summary>
    /// Raised when the user has finished changing a TextSlider's value.
    /// </summary>
    public class TextSliderFinishedEditingEventArgs : EventArgs
    {
        /// <summary>Whether the drag left the value other than it found it.</summary>
        public bool ValueChanged { get; set; }
    }

    /// <summary>
    /// A number shown as text that the user changes by dragging across it: each pixel of
    /// horizontal movement is one SmallChange. Drag steps go out through DeltaChanged and the end
    /// of the drag through FinishedEditing; a double-click asks for the default value through
    /// RequestDefault.
    /// </summary>
    public partial class TextSlider : RangeBase
    {
        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue", typeof(double), typeof(TextSlider), new PropertyMetadata(0.0));

        private Point? m_DragStart;
        private double m_StartValue;

        public event EventHandler<DeltaEventArgs> DeltaChanged;
        public event EventHandler<TextSliderFinishedEditingEventArgs> FinishedEditing;
        public event EventHandler RequestDefault;

        public TextSlider()
        {
            // No upper bound until the user of the slider sets its own range, so a field of view
            // of 360 degrees is not clamped.
            Maximum = double.MaxValue;
            SmallChange = 1;
            Background = Brushes.Transparent;
            Foreground = Brushes.White;
            Cursor = Cursors.SizeWE;
        }

        public double DefaultValue
        {
            get { return (double)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public void SetDefault()
        {
            Value = DefaultValue;
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            RaiseEvent(new TextSliderValueChangedEventArgs(ValueChangedEvent, oldValue, newValue));
            InvalidateVisual();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (e.ClickCount == 2 && RequestDefault != null)
                RequestDefault(this, EventArgs.Empty);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            m_DragStart = e.GetPosition(this);
            m_StartValue = Value;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_DragStart == null)
                return;
            Point position = e.GetPosition(this);
            double oldValue = Value;
            Value = oldValue + (position.X - m_DragStart.Value.X) * SmallChange;
            m_DragStart = position;
            if (Value != oldValue && DeltaChanged != null)
                DeltaChanged(this, new DeltaEventArgs { Delta = Value - oldValue });
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (m_DragStart == null)
                return;
            m_DragStart = null;
            ReleaseMouseCapture();
            if (FinishedEditing != null)
                FinishedEditing(this, new TextSliderFinishedEditingEventArgs { ValueChanged = Value != m_StartValue });
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(40, 18);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
            var text = new FormattedText(Value.ToString("0.##", CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground);
            drawingContext.DrawText(text, new Point((RenderSize.Width - text.Width) / 2, (RenderSize.Height - text.Height) / 2));
        }
    }
}
