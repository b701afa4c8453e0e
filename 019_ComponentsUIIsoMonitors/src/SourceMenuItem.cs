/*
 * A menu item identified by InternalName that sets its own header or visibility when it loads. A
 * plain source name either binds the header to the matching column's CustomLongName or hides the
 * item when no column has that name. Fixed names and names starting with output or # keep their
 * declared header. Crosspoint items are hidden when their number is above the configured
 * crosspoint count.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Components.UI.Switcher;

namespace Components.UI.IsoMonitors
{
	class SourceMenuItem : MenuItem
	{
		public static readonly DependencyProperty InternalNameProperty = DependencyProperty.Register("InternalName", typeof(String), typeof(SourceMenuItem), new UIPropertyMetadata(null));
		public String InternalName
		{
			get { return (String)GetValue(InternalNameProperty); }
			set { SetValue(InternalNameProperty, value); }
		}

		public SourceMenuItem()
		{
			Loaded += SourceMenuItemLoaded;
		}

		private void SourceMenuItemLoaded(object sender, RoutedEventArgs e)
		{
			// InternalName must be set before Loaded fires. Every occurrence of "scope_" is
			// removed, not only a leading prefix.
			var name = InternalName.Replace("scope_", "");
			if (name != "program" && name != "program_clean" && name != "preview" && name != "me_preview" && name != "me_follow" 
				&& !name.StartsWith("output") && !name.StartsWith("crosspoint") && !name.StartsWith("#"))
			{
				var column = ColumnList.GetColumnList().GetColumnByName(name);
				if (null == column)
				{
					Visibility = Visibility.Collapsed;
				}
				else
				{
					// This one-way binding keeps the header in step with later renames of the
					// column.
					var header_binding = new Binding("CustomLongName");
					header_binding.Source = column;
					header_binding.Mode = BindingMode.OneWay;
					BindingOperations.SetBinding(this, HeaderProperty, header_binding);
				}
			}
			if (name.StartsWith("crosspoint"))
			{
				//gets the number of crossponits
				string xpoint_no = FrameWork.Versions.CLR.Access.Setting("/product/num_crosspoint_outputs");
				int num_xpoints = 0;
				// If the setting is missing or not numeric, num_xpoints stays 0.
				int.TryParse(xpoint_no, out num_xpoints);

				//gets the xpoint number
				var number = Int32.MaxValue;
				// All digits in the name are joined, so "crosspoint5" gives 5. A name with no
				// digits makes TryParse set 0, which keeps the item visible. Example: with the
				// setting at 4, crosspoint5 is hidden and crosspoint4 is shown.
				int.TryParse(new string(name.ToCharArray().Where(c => Char.IsDigit(c)).ToArray()),out number);
				if (number > num_xpoints)
					Visibility = Visibility.Collapsed;
			}
		}
	}
}
