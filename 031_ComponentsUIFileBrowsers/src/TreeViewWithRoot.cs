/*
 * A TreeView that sets the IsRootNode attached property to true on the containers it generates for
 * its own top-level items.
 */
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.FileBrowsers
{
    public class TreeViewWithRoot : TreeView
    {
        public static bool GetIsRootNode(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsRootNodeProperty);
        }

        public static void SetIsRootNode(DependencyObject obj, bool value)
        {
            obj.SetValue(IsRootNodeProperty, value);
        }

        public static readonly DependencyProperty IsRootNodeProperty =
            DependencyProperty.RegisterAttached("IsRootNode", typeof(bool),
            typeof(TreeViewWithRoot), new UIPropertyMetadata(false));

        /// <summary>
        /// TreeView prepares only its direct item containers; nested items are prepared by their
        /// parent TreeViewItem, so they keep the default false.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            SetIsRootNode(element, true);
            base.PrepareContainerForItemOverride(element, item);
        }
    }
}
