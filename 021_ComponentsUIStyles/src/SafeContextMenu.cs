/*
 * A ContextMenu that, on its first opening, finds the Popup that hosts it. If that popup allows
 * transparency, it turns transparency off, closes the menu and reopens it once the dispatcher is
 * idle.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Components.UI.Styles
{
    public class SafeContextMenu : ContextMenu
    {
        public SafeContextMenu()
        {
            // The handler is attached only at run time, so a design surface opens the menu
            // unchanged.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Opened += SafeContextMenuLoaded;
            }
        }

        static SafeContextMenu()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SafeContextMenu),
                new FrameworkPropertyMetadata(typeof(SafeContextMenu)));
        }

        //This code is required so the context menu doesn't crash its popup when use DropShadowEffect And DirectX/HardwareAcceleration
        private void SafeContextMenuLoaded(object sender, RoutedEventArgs e)
        {
            Visual item = sender as ContextMenu;
            FrameworkElement fe = null;

            // Walks up the visual tree to its root. fe ends as that root if the root is a
            // FrameworkElement, or null otherwise, and the hosting Popup is read from the root's
            // logical Parent.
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
                popup.AllowsTransparency = false;
                e.Handled = true;

                (sender as ContextMenu).IsOpen = false;

                // ApplicationIdle defers the reopen until higher-priority input and render work
                // has run, so the menu comes back in the popup after transparency has been turned
                // off.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    (sender as ContextMenu).IsOpen = true;
                }), DispatcherPriority.ApplicationIdle, new object[0]);
            }
            // The handler is detached before the deferred reopen runs, so that second Opened event
            // does not repeat the work. Later openings of this instance skip the check as well.
            Opened -= SafeContextMenuLoaded;
        }
    }
}
