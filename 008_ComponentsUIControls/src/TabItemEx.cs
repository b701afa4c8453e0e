/*
 * Creates tab items that take the TabItem style and never gain keyboard focus, and that select
 * themselves on the first press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Controls
{
    public class TabItemEx : TabItem
    {
        static TabItemEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabItemEx), new FrameworkPropertyMetadata(typeof(TabItem)));

            // Handling this preview event keeps focus from moving onto the tab or anything inside
            // it.
            EventManager.RegisterClassHandler(typeof(TabItemEx), Keyboard.PreviewGotKeyboardFocusEvent, new RoutedEventHandler((s, args) => { args.Handled = true; } ));
        }

        public TabItemEx()
        {
            PreviewMouseDown += (s, args) =>
            {

                // The press is swallowed only when it selects the tab.
                if (!IsSelected)
                {
                    TabItem tabItem = s as TabItem;
                    if (tabItem != null)
                        tabItem.IsSelected = true;
                    args.Handled = true;
                }

            };
        }
    }
}
