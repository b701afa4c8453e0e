using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.Controls
{
    /// <summary>
    /// DeltaChanged tells that the user moved the value (a thumb drag step or a click on the
    /// track); RequestDefault that the user double-clicked to have the default value put back.
    /// </summary>
    public partial class RangeAnimator
    {
        public event EventHandler DeltaChanged;
        public event EventHandler RequestDefault;

        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            base.OnThumbDragDelta(e);
            DeltaChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (e.ClickCount == 2)
                RequestDefault?.Invoke(this, EventArgs.Empty);
            else if (!(e.OriginalSource is Thumb))
                DeltaChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
