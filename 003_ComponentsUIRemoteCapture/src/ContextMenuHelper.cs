/*
 * An attached boolean property that, on any change to its value on a ContextMenu, opens the menu
 * briefly while it is hidden, walks the visual tree up to its topmost element and switches off
 * AllowsTransparency on the Popup that is that element's logical parent. The menu is then closed,
 * and its visibility is restored through NetUtilities.InvokeIfNecessary. Setting the property on
 * anything other than a ContextMenu has no effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Framework.UI;

namespace Components.UI.RemoteCapture
{
    public static class ContextMenuHelper
    {
        public static bool GetAttach(DependencyObject obj)
        {
            return (bool)obj.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject obj, bool value)
        {
            obj.SetValue(AttachProperty, value);
        }

        // Using a DependencyProperty as the backing store for Attach.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(ContextMenuHelper), new UIPropertyMetadata(false, OnAttachChanged));

        /// <summary>
        /// This runs on every change of the value, so setting Attach back to false also triggers
        /// the popup change. A non-ContextMenu target becomes null, and the helper then does
        /// nothing.
        /// </summary>
        public static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RemoveAllowsTransparencyFromContextMenu(d as ContextMenu);
        }

        // http://stackoverflow.com/questions/2430333/set-allowstransparency-false-on-all-wpf-context-menus
        public static void RemoveAllowsTransparencyFromContextMenu(ContextMenu menu)
        {
            Visual visual = menu as Visual;
            FrameworkElement fwe = null;

            // The menu is hidden before it is opened, so the forced open never shows it to the
            // user.
            if (menu != null)
            {
                // We set these values here to make sure the logical/visual trees are up to date
                menu.Visibility = Visibility.Hidden;
                menu.IsOpen = true;
            }

            // After the loop, fwe holds the last FrameworkElement reached, which is the root of
            // the menu's visual tree.
            while (visual != null)
            {
                fwe = visual as FrameworkElement;
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }

            Popup popup = null;
            if (fwe != null)
            {
                popup = fwe.Parent as Popup;
            }

            // The popup is only written when transparency is currently on, so repeated calls leave
            // it untouched.
            if (popup != null && popup.AllowsTransparency)
            {
                popup.AllowsTransparency = false;
            }

            if (menu != null)
            {
                menu.IsOpen = false;

                // Visibility is restored only after the menu is closed again.
                NetUtilities.InvokeIfNecessary(() =>
                    {
                        menu.Visibility = Visibility.Visible;
                    });
            }
        }
    }
}
