using System.Linq;
using System.Windows;

namespace Framework.UI
{
    public static partial class WpfUtilities
    {
        /// <summary>
        /// The first descendant of the given type in the visual tree, depth first, or null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            return FindVisualChildren<T>(parent).FirstOrDefault();
        }
    }
}
