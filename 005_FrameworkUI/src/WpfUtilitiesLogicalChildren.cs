using System.Collections.Generic;
using System.Windows;

namespace Framework.UI
{
    public static partial class WpfUtilities
    {
        /// <summary>
        /// Every descendant of the given type in the logical tree, depth first; unlike the visual
        /// tree, it holds the items of a menu that has not been opened yet.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject element = child as DependencyObject;
                if (element == null)
                    continue;
                if (element is T)
                    yield return (T)element;
                foreach (T descendant in FindLogicalChildren<T>(element))
                    yield return descendant;
            }
        }
    }
}
