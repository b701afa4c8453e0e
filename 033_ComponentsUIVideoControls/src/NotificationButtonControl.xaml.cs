/*
 * Code-behind for a notification button and its popup. Its handlers forward to the
 * NotificationSystem singleton: clear all messages, remove one message from a context menu, and
 * mark everything read when the popup closes. A media menu item triggers a playlist shortcut for
 * the message's file. The web-browser button raises RequestWebTools, and AreWebToolsEnabled
 * (default true) is exposed for binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Config;
using Components.UI.Shortcuts;


namespace Components.UI.VideoControls
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    public partial class NotificationButtonControl : UserControl
    {
        public static readonly DependencyProperty AreWebToolsEnabledProperty = DependencyProperty.Register("AreWebToolsEnabled", typeof(bool), typeof(NotificationButtonControl), new PropertyMetadata(true));
        public bool AreWebToolsEnabled
        {
            get { return (bool)GetValue(AreWebToolsEnabledProperty); }
            set { SetValue(AreWebToolsEnabledProperty, value); }
        }
        /// <summary>
        /// Get either the IP Address of your machine or the machine name, in that order of priority.
        /// </summary>
        public string MachineUrl
        {
            get
            {
                return "http://" + (Framework.UI.NetUtilities.GetLocalIPAddressString() ?? Framework.UI.NetworkUtilities.GetComputerName());
            }
        }

        public event EventHandler RequestWebTools;

        public NotificationButtonControl()
        {
            InitializeComponent();
        }

        void ClearAllButtonClicked(object sender, RoutedEventArgs e)
        {
            NotificationSystem.Instance.ClearMessageQueue();
        }

        void CloseButtonClicked(object sender, RoutedEventArgs e)
        {
            NotificationPopup.IsOpen = false;
        }

        void OnWebBrowserButtonClick(object sender, RoutedEventArgs e)
        {
            if (RequestWebTools != null)
            {
                // Raised with a null sender, so handlers cannot rely on it to find this control.
                RequestWebTools(null, EventArgs.Empty);
            }
        }

        void NotificationPopupClosed(object sender, EventArgs e)
        {
            // mark all messages as read when the popup closes.
            NotificationSystem.Instance.MarkAllRead();
            //uncheck the button so that it will open when clicked again
            NotificationButton.IsChecked = false;
       }

        void ClearMenuItemClicked(object sender, EventArgs e)
        {
            var menu = sender as MenuItem;
            var message = menu.DataContext as NotificationMessage;
            // The message comes from the menu item's DataContext and is removed by its position in
            // the queue.
            var index = NotificationSystem.Instance.MessageQueue.IndexOf(message);
            NotificationSystem.Instance.RemoveMessage(index);
        }
     
        private void MediaMenuItemClicked(object sender, EventArgs e)
        {
            var menu = sender as MenuItem;
            var message = menu.DataContext as NotificationMessage;
            // The lower-cased header picks the shortcut: for example, a header of Audio yields
            // audio_add_to_playlist.
            var action = menu.Header.ToString().ToLower();
            
            var shortcutCollection = Shortcuts.GetShortcuts();
            var shortcutEvent = new ShortcutEventArgs();
            shortcutEvent.ShortcutName = action + "_add_to_playlist";
            shortcutEvent.SetValue("filename", message.FilePath);
            if (shortcutCollection != null)
            {
                // The shortcut fires only when a shortcut collection is available; otherwise the
                // click does nothing.
                shortcutCollection.TriggerShortcut(shortcutEvent.ShortcutName, shortcutEvent, false);
            }
        }
    }
}
