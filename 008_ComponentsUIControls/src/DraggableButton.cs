/*
 * A button that turns a left-button drag into DragDelta events. Mouse-down records a position
 * relative to the main window. Once the button holds mouse capture and the pointer has moved more
 * than 3 units on either axis, dragging starts. Each later move raises DragDelta with the offset
 * since the previous move and then moves the reference point to the current position. Releasing
 * the button or losing capture ends the drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.Controls
{
    public class DraggableButton : Button
    {
        public DraggableButton()
        {
            PreviewMouseDown += OnPreviewMouseDown;
            PreviewMouseUp += OnPreviewMouseUp;
            PreviewMouseMove += OnPreviewMouseMove;
            LostMouseCapture += OnLostMouseCapture;
        }

        private bool _IsDragging;
        /// <summary>
        /// Position in main-window coordinates; StopDragging resets it to (0,0).
        /// </summary>
        protected Point _MouseDownLocation;

        public bool IsDragging
        {
            get { return _IsDragging; }
            set { _IsDragging = value; }
        }

        public event DragDeltaEventHandler DragDelta;

        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Acts only during a drag, so a release without a drag is left to the base Button.
            if (_IsDragging)
            {
                StopDragging();
                // Releasing capture also raises LostMouseCapture, which calls StopDragging again;
                // the repeat changes nothing further.
                ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _MouseDownLocation = e.GetPosition(Application.Current.MainWindow);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            double deltaX = e.GetPosition(Application.Current.MainWindow).X - _MouseDownLocation.X;
            double deltaY = e.GetPosition(Application.Current.MainWindow).Y - _MouseDownLocation.Y;

            // Relies on the base button having captured the mouse on the left press. For example,
            // a press at (100,50) and a move to (102,54) give deltaY 4 > 3, so the drag starts
            // with (102,54) as its reference point.
            if (!_IsDragging && IsMouseCaptured && MouseButtonState.Pressed == e.LeftButton)
            {
                if (Math.Abs(deltaX) > 3.0 || Math.Abs(deltaY) > 3.0)
                {
                    StartDragging(e.GetPosition(Application.Current.MainWindow));
                }
            }
            else if (_IsDragging && IsMouseCaptured && MouseButtonState.Pressed == e.LeftButton)
            {
                if (DragDelta != null)
                {
                    // Deltas are measured from the previous move, not from where the drag began.
                    // Continuing the example, moves to (110,54) and then (115,56) raise (8,0) and
                    // then (5,2).
                    DragDelta(this, new DragDeltaEventArgs(deltaX, deltaY));
                }
                
                // If a DragDelta handler has taken the button out of any presentation source,
                // dragging stops instead of updating the reference point.
                if (PresentationSource.FromVisual(this) == null)
                {
                    StopDragging();
                }
                else
                {
                    _MouseDownLocation = e.GetPosition(Application.Current.MainWindow);
                }
            }
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            StopDragging();
        }

        private void StartDragging(Point location)
        {
            _MouseDownLocation = location;
            IsDragging = true;
        }

        private void StopDragging()
        {
            _MouseDownLocation.X = _MouseDownLocation.Y = 0;
            IsDragging = false;
        }
    }
}
