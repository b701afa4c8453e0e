using System.Windows;
using System.Windows.Media;

namespace Framework.UI
{
    public static partial class WpfUtilities
    {
        /// <summary>The nearest element of type T above child in the visual tree, or null.</summary>
        public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
