/*
 * Window that closes when the user clicks outside it. On activation it captures the mouse for its
 * whole subtree, so clicks elsewhere still reach it. It records the pointer position on each move,
 * and on mouse down it closes if that last position lies outside its bounds. Capture is dropped
 * while a WindowDragger child drags the window and restored when the drag ends.
 */
namespace Components.UI.WindowedControls
{
    using System.Windows;
    using Framework.UI;
    using System.Windows.Input;

    public class ClickAwayWindow : Window
    {
        protected Point _currentPosition = new Point(0, 0);

        public ClickAwayWindow()
        {
            Loaded += OnLoaded;
            Activated += OnActivated;
            MouseDown += OnMouseDown;

            MouseMove += OnMouseMove;
        }

        void OnLoaded(object sender, RoutedEventArgs args)
        {
            foreach (var dragger in WpfUtilities.FindVisualChildren<WindowDragger>(this))
            {
                dragger.PreviewDrag += OnWindowDraggerPreviewDrag;
                dragger.PreviewDragFinished += OnWindowDraggerPreviewDragFinished;
            }
        }

        void OnWindowDraggerPreviewDrag(object sender, System.EventArgs e)
        {
            Mouse.Capture(null);
        }

        void OnWindowDraggerPreviewDragFinished(object sender, System.EventArgs e)
        {
            Mouse.Capture(this, CaptureMode.SubTree);
        }

        void OnActivated(object sender, System.EventArgs e)
        {
            Mouse.Capture(this, CaptureMode.SubTree);
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            _currentPosition = e.GetPosition(this);
        }

        void OnMouseDown(object sender, MouseButtonEventArgs e)
        {   
            // Uses the last MouseMove position, not the click's own: e.g. (-5, 40), or an X beyond
            // ActualWidth, closes the window.
            if (_currentPosition.X < 0 || _currentPosition.X > ActualWidth || _currentPosition.Y < 0 || _currentPosition.Y > ActualHeight)
                Close();
        }
    }
}
