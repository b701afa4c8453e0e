/*
 * Declares attached properties that let any UIElement carry a shortcut parent provider, a shortcut
 * prefix and a flag controlling whether its shortcut-provider children are listed automatically,
 * plus a helper that collects such children from a panel. The static get/set pairs tolerate a null
 * element by doing nothing or returning null or false.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Views
{
    public class ShortcutsManager : UIElement
    {
        // Dependency Properties
        private static DependencyProperty ParentProperty = DependencyProperty.RegisterAttached("Parent", typeof(IShortcutProvider), typeof(ShortcutsManager), new PropertyMetadata(null));
        private static DependencyProperty PrefixProperty = DependencyProperty.RegisterAttached("Prefix", typeof(string), typeof(ShortcutsManager));
        /// <summary>
        /// Defaults to true, so an element that never set the flag still lists its children.
        /// </summary>
        private static DependencyProperty ListChildrenAutomaticallyProperty = DependencyProperty.RegisterAttached("ListChildrenAutomatically", typeof(bool), typeof(ShortcutsManager), new PropertyMetadata(true));

        public static void SetParent(UIElement element, IShortcutProvider value)
        {
            if (element == null) return;
            element.SetValue(ParentProperty, value);
        }
        public static IShortcutProvider GetParent(UIElement element)
        {
            if (element == null) return null;
            var v = element.GetValue(ParentProperty);
            // Returns null when the property is unset.
            return v is IShortcutProvider ? (IShortcutProvider)v : null;
        }

        public static void SetPrefix(UIElement element, string value)
        {
            if (element == null) return;
            element.SetValue(PrefixProperty, value);
        }
        public static string GetPrefix(UIElement element)
        {
            if (element == null) return null;
            var v = element.GetValue(PrefixProperty);
            return v is string ? (string)v : null;
        }

        public static void SetListChildrenAutomatically(UIElement element, bool value)
        {
            if (element == null) return;
            element.SetValue(ListChildrenAutomaticallyProperty, value);
        }
        public static bool GetListChildrenAutomatically(UIElement element)
        {
            if (element == null) return false;
            var v = element.GetValue(ListChildrenAutomaticallyProperty);
            return v is bool && (bool)v;
        }

        /// <summary>
        /// Only the panel's direct children are examined, in panel order; providers nested inside
        /// child containers are not included, and a null panel gives an empty array.
        /// </summary>
        public static IShortcutProvider[] GetShortcutProviderChildren(Panel panel)
        {
            if (panel == null) return new IShortcutProvider[] { };
            return panel.Children.Cast<UIElement>().Where(x => x is IShortcutProvider).Cast<IShortcutProvider>().ToArray();
        }
    }
}
