/*
 * Provides an attached boolean property that, when its value changes on a ContextMenu, turns off
 * AllowsTransparency on the Popup hosting the menu. The change callback hands the element to
 * RemoveAllowsTransparencyFromContextMenu. That method opens the menu collapsed so its visual tree
 * exists, climbs to the topmost FrameworkElement and takes that element's logical parent as the
 * Popup. It then clears the flag, closes the menu and makes it visible again.
 */
using System.Windows;
using System.Windows.Controls;

using Components.UI.Config;

namespace Modules2.Replay.WPF
{
    public static class ContextMenuHelper
    {
        #region IsAllowTransparencyRemoved
        /// <summary>
        /// Defaults to false; the callback fires on any change of value, so setting it back to
        /// false runs the same removal.
        /// </summary>
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(ContextMenuHelper),
            new UIPropertyMetadata(false, new PropertyChangedCallback(OnAttachChanged)));

        public static bool GetAttach(DependencyObject obj)
        {
            return (bool)obj.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject obj, bool value)
        {
            obj.SetValue(AttachProperty, value);
        }

        public static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A target that is not a ContextMenu arrives as null, which skips the open and close
            // steps and leaves the loop nothing to walk.
            RemoveAllowsTransparencyFromContextMenu(d as ContextMenu);
        }
        public static void RemoveAllowsTransparencyFromContextMenu(ContextMenu menu)
        {
            System.Windows.Media.Visual element = menu;
            System.Windows.FrameworkElement fe = null;

            // search for the visual parent of the context menu
            // usually this will be a Popup-control
            if (menu != null)
            {
                // collapse the context menu so it isn't actually shown
                // during our search for the target popup
                menu.Visibility = Visibility.Collapsed;
                menu.IsOpen = true;
            }
            // Climbs to the root of the visual tree, keeping the last FrameworkElement passed; for
            // an opened menu that is the root inside the Popup, whose logical parent is the Popup
            // itself.
            while (element != null)
            {
                fe = element as System.Windows.FrameworkElement;
                element = System.Windows.Media.VisualTreeHelper.GetParent(element) as System.Windows.Media.Visual;
            }

            System.Windows.Controls.Primitives.Popup popup = null;
            if (fe != null)
            {
                popup = fe.Parent as System.Windows.Controls.Primitives.Popup;
            }

            if (popup != null && popup.AllowsTransparency)
            {
                popup.AllowsTransparency = false;
            }
            if (menu != null)
            {
                menu.IsOpen = false;
                Framework.UI.NetUtilities.InvokeIfNecessary(() =>
                    {
                        menu.Visibility = System.Windows.Visibility.Visible;
                    });
            }
        }
        #endregion
    }
}
