/*
 * A ToolTip that gets the same first-open treatment as SafeContextMenu. It finds the Popup that
 * hosts it and, when that popup allows transparency, disables it, sets a vertical offset of -2,
 * closes the tip and schedules a reopen.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Components.UI.Styles
{
    public class SafeToolTip : ToolTip
    {
        public SafeToolTip()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Opened += SafeToolTipLoaded;
            }
        }

        static SafeToolTip()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SafeToolTip),
                new FrameworkPropertyMetadata(typeof(SafeToolTip)));
        }

        //This code is required so the tooltip doesn't crash its popup when use DropShadowEffect And DirectX/HardwareAcceleration
        private void SafeToolTipLoaded(object sender, RoutedEventArgs e)
        {
            // The loop leaves fe as the visual root when that root is a FrameworkElement, and the
            // hosting Popup is read from its logical Parent.
            Visual item = sender as ToolTip;
            FrameworkElement fe = null;

            while (item != null)
            {
                fe = item as FrameworkElement;
                item = VisualTreeHelper.GetParent(item) as Visual;
            }

            Popup popup = null;

            if (fe != null)
            {
                popup = fe.Parent as Popup;
            }

            if (popup != null && popup.AllowsTransparency)
            {
                popup.PlacementTarget = popup.PlacementTarget;
                popup.VerticalOffset = -2;
                popup.AllowsTransparency = false;
                e.Handled = true;

                (sender as ToolTip).IsOpen = false;

                Action act = () =>
                    {
                        // The tip reopens only if its placement target still exists and the
                        // pointer is over it. So if the mouse left before the idle callback ran,
                        // the tip stays closed.
                        if (popup.PlacementTarget != null && popup.PlacementTarget.IsMouseOver)
                        {
                            (sender as ToolTip).IsOpen = true;
                        }
                    };
                // The reopen goes to this tooltip's own dispatcher when the call is on that
                // dispatcher's thread, and to the application dispatcher otherwise. Both queue it
                // at ApplicationIdle priority.
                if (Dispatcher.CheckAccess())
                {
                    Dispatcher.BeginInvoke(act, DispatcherPriority.ApplicationIdle, null);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(act, DispatcherPriority.ApplicationIdle, null);
                }
            }
            // The handler is removed whichever branch ran, so the check happens once per instance
            // and the deferred reopen does not start it again.
            Opened -= SafeToolTipLoaded;
        }
    }
}
