/*
 * Declares attached properties that give a UIElement a view-state parent requester and a name,
 * following the same null-tolerant get/set pattern as ShortcutsManager, plus a helper that
 * collects the view-state requesters among a panel's children.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Views
{
    public class ViewStateManager : UIElement
    {
        // Dependency Properties
        private static DependencyProperty ParentProperty = DependencyProperty.RegisterAttached("Parent", typeof(IViewStateRequester), typeof(ViewStateManager), new PropertyMetadata(null));
        /// <summary>
        /// Registered without metadata, so an unset name reads as null.
        /// </summary>
        private static DependencyProperty NameProperty = DependencyProperty.RegisterAttached("Name", typeof(string), typeof(ViewStateManager));

        public static void SetParent(UIElement element, IViewStateRequester value)
        {
            if (element == null) return;
            element.SetValue(ParentProperty, value);
        }
        public static IViewStateRequester GetParent(UIElement element)
        {
            if (element == null) return null;
            var v = element.GetValue(ParentProperty);
            return v is IViewStateRequester ? (IViewStateRequester)v : null;
        }

        public static string GetName(UIElement element)
        {
            if (element == null) return null;
            var v = element.GetValue(NameProperty);
            return v is string ? (string)v : null;
        }
        public static void SetName(UIElement element, string value)
        {
            if (element == null) return;
            element.SetValue(NameProperty, value);
        }

        /// <summary>
        /// Returns the panel's direct children that implement IViewStateRequester, in panel order;
        /// a null panel yields an empty array, and requesters nested deeper are not found.
        /// </summary>
        public static IViewStateRequester[] GetShortcutProviderChildren(Panel panel)
        {
            if (panel == null) return new IViewStateRequester[] { };
            return panel.Children.Cast<UIElement>().Where(x => x is IViewStateRequester).Cast<IViewStateRequester>().ToArray();
        }
    }
}
