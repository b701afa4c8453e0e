using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Components.UI.Controls
{
    /// <summary>How a RangeAnimator draws its track and thumb: Custom takes the "Track" and "Thumb" resources.</summary>
    public enum TrackStyle
    {
        Standard,
        Custom
    }

    /// <summary>
    /// The track style, dragging and wheel settings that the ISO monitor layout sets, and ValueChanged
    /// with RangeAnimatorChangedEventArgs, as its handlers take it.
    /// </summary>
    public partial class RangeAnimator
    {
        public static readonly DependencyProperty ActualTrackStyleProperty =
            DependencyProperty.Register("ActualTrackStyle", typeof(TrackStyle), typeof(RangeAnimator), new PropertyMetadata(TrackStyle.Standard));

        public static readonly DependencyProperty UpdateValueAsDraggingProperty =
            DependencyProperty.Register("UpdateValueAsDragging", typeof(bool), typeof(RangeAnimator), new PropertyMetadata(true));

        public static readonly DependencyProperty AnimatedProperty =
            DependencyProperty.Register("Animated", typeof(bool), typeof(RangeAnimator), new PropertyMetadata(false));

        public static readonly DependencyProperty ZoomDeltaMultiplierProperty =
            DependencyProperty.Register("ZoomDeltaMultiplier", typeof(double), typeof(RangeAnimator), new PropertyMetadata(0.0));

        /// <summary>ValueChanged with RangeAnimatorChangedEventArgs, as its handlers take it.</summary>
        public new event EventHandler<RangeAnimatorChangedEventArgs> ValueChanged;

        public TrackStyle ActualTrackStyle
        {
            get { return (TrackStyle)GetValue(ActualTrackStyleProperty); }
            set { SetValue(ActualTrackStyleProperty, value); }
        }

        /// <summary>The slider's own behaviour (the value follows the thumb while dragging) is the one asked for.</summary>
        public bool UpdateValueAsDragging
        {
            get { return (bool)GetValue(UpdateValueAsDraggingProperty); }
            set { SetValue(UpdateValueAsDraggingProperty, value); }
        }

        public bool Animated
        {
            get { return (bool)GetValue(AnimatedProperty); }
            set { SetValue(AnimatedProperty, value); }
        }

        /// <summary>Mouse-wheel delta that moves the value by one SmallChange; 0 leaves the wheel alone.</summary>
        public double ZoomDeltaMultiplier
        {
            get { return (double)GetValue(ZoomDeltaMultiplierProperty); }
            set { SetValue(ZoomDeltaMultiplierProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (ActualTrackStyle != TrackStyle.Custom)
                return;
            // Custom: the "Track" resource is drawn behind the track and the "Thumb" resource is the thumb.
            Track track = GetTemplateChild("PART_Track") as Track;
            if (track == null)
                return;
            if (TryFindResource("Track") is UIElement trackVisual && track.Parent is Panel panel && VisualTreeHelper.GetParent(trackVisual) == null)
                panel.Children.Insert(0, trackVisual);
            object thumbVisual = TryFindResource("Thumb");
            if (thumbVisual != null && track.Thumb != null)
            {
                FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
                presenter.SetValue(ContentPresenter.ContentProperty, thumbVisual);
                track.Thumb.Template = new ControlTemplate(typeof(Thumb)) { VisualTree = presenter };
            }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            ValueChanged?.Invoke(this, new RangeAnimatorChangedEventArgs(oldValue, newValue));
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (ZoomDeltaMultiplier > 0)
            {
                Value = Math.Max(Minimum, Math.Min(Maximum, Value + e.Delta / ZoomDeltaMultiplier * SmallChange));
                e.Handled = true;
            }
        }
    }
}
