/*
 * Picks the DataTemplate for each list item: DDRTransition clips get "TransitionTemplate" and all
 * other ClipModels get "ClipTemplate", both found through the container's resources. Any other
 * item, or a container that is not a FrameworkElement, yields null, which means the default
 * template.
 */
using System.Windows;
using System.Windows.Controls;


namespace Components.UI.DDR
{
    public class ClipTransitionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
			var element = container as FrameworkElement;
            var clip = item as Models.ClipModel;

            if (clip == null || element == null)
            {
                return null;
            }

            if (clip.Type != Config.DirectoryProperties.ShortcutType.DDRTransition)
            {
                return element.FindResource("ClipTemplate") as DataTemplate;
            }

            return element.FindResource("TransitionTemplate") as DataTemplate;
        }
    }
}
