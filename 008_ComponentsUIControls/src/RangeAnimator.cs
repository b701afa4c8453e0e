using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.Controls
{
    /// <summary>
    /// A slider whose FinishedEditing tells when the user lets go of it: at the end of a thumb
    /// drag, or when a click on the track has moved the value.
    /// </summary>
    public partial class RangeAnimator : Slider
    {
        public event EventHandler FinishedEditing;

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            base.OnThumbDragCompleted(e);
            FinishedEditing?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (!(e.OriginalSource is Thumb))
                FinishedEditing?.Invoke(this, EventArgs.Empty);
        }
    }
}
