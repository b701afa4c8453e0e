/*
 * Menu items tied to a MenuOption register with a controller. The controller restores each item's
 * checked state from a user attribute named after the option, saves the state back whenever the
 * item is checked or unchecked, and raises TcMenuOptionChanged both on registration and on each
 * change. Other code reads or sets options and their visibility through the controller by option
 * value rather than by item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Components.UI.Config;

namespace Modules.UI
{
    public class TcMenuOptionChangedArgs : EventArgs
    {
        public TcMenuOptionChangedArgs(TcMenuItem item)
        {
            Item = item;
        }

        public TcMenuItem Item { get; set; }
    }

    public class TcMenuController : DependencyObject
    {
        public event EventHandler<TcMenuOptionChangedArgs> TcMenuOptionChanged;
        private UserHandler _userHandler = UserHandler.GetUserHandler();

        private List<TcMenuItem> _menuItems = new List<TcMenuItem>();

        /// <summary>
        /// Items already in the list are skipped. A stored value that is empty or not a valid
        /// Boolean leaves IsChecked as already set on the item. The saved state is restored before
        /// the handlers are attached, so it is not written back. Removing the handlers first keeps
        /// the subscription single.
        /// </summary>
        public void AddItem(TcMenuItem item)
        {
            if (!_menuItems.Contains(item))
            {
                string value = _userHandler.GetAttribute(item.Option.ToString());
                bool result = false;
                if (!string.IsNullOrEmpty(value))
                {
                    if (Boolean.TryParse(value, out result))
                        item.IsChecked = result;
                }
                item.Checked -= OnOptionChanged;
                item.Unchecked -= OnOptionChanged;

                item.Checked += OnOptionChanged;
                item.Unchecked += OnOptionChanged;

                _menuItems.Add(item);

                // Call event for initial 
                if (TcMenuOptionChanged != null)
                {
                    TcMenuOptionChanged(this, new TcMenuOptionChangedArgs(item));
                }
            }

        }

        public void AddItems(IEnumerable<TcMenuItem> items)
        {
            foreach (var item in items)
                AddItem(item);
        }


        /// <summary>
        /// Returns the first matching item's state, or false when no item has this option.
        /// </summary>
        public bool GetOption(MenuOption option)
        {
            foreach (var item in _menuItems)
                if (item.Option == option)
                {
                    return item.IsChecked;
                }
            return false;
        }

        /// <summary>
        /// Applies to every matching item. A real change raises Checked or Unchecked, which saves
        /// the new state and raises TcMenuOptionChanged.
        /// </summary>
        public void SetOption(MenuOption option, bool isChecked)
        {
            foreach (var item in _menuItems)
                if (item.Option == option)
                {
                    item.IsChecked = isChecked;
                }
        }

        public bool GetIsOptionAvailable(MenuOption option)
        {
            foreach (var item in _menuItems)
                if (item.Option == option)
                {
                    return (item.Visibility == Visibility.Visible);
                }
            return false;
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, so an unavailable item takes no space in the menu.
        /// </summary>
        public void SetIsOptionAvailable(MenuOption option, bool isAvailable)
        {
            foreach (var item in _menuItems)
                if (item.Option == option)
                {
                    item.Visibility = isAvailable ? Visibility.Visible : Visibility.Collapsed;
                }
        }

        private void OnOptionChanged(object sender, RoutedEventArgs e)
        {
            var item = sender as TcMenuItem;
            if (item != null)
            {
                _userHandler.SetAttribute(item.Option.ToString(), item.IsChecked.ToString(), false);
                if (TcMenuOptionChanged != null)
                {
                    TcMenuOptionChanged(this, new TcMenuOptionChangedArgs(item));
                }
            }
        }
    }

    public class TcMenuItem : MenuItem
    {
        public MenuOption Option { get; set; }
        private TcMenuController _menuController = null;
        public TcMenuController MenuController
        {
            get
            {
                return _menuController;
            }
            // Assigning a controller registers this item with it straight away, which restores the
            // item's saved state.
            set
            {
                _menuController = value;
                _menuController.AddItem(this);
            }
        }
    }
}
