/*
 * Chooses DropDownTemplate when a ComboBoxItem is among the container's visual ancestors, as for
 * entries in the open list, and SelectedTemplate otherwise, as in the closed box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Components.UI.CG
{
	public class ComboBoxItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate SelectedTemplate { get; set; }
		public DataTemplate DropDownTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			while (container != null)
			{
				container = VisualTreeHelper.GetParent(container);
				if (container is ComboBoxItem)
				{
					return DropDownTemplate;
				}
			}

			return SelectedTemplate;
		}
	}
}
