/*
 * Code-behind for the rename panel that, for one product type reported by
 * FrameWork.Versions.CLR.Access, hides the router-name checkbox and the external name field. For
 * every other product type the XAML layout stays as declared.
 */
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Framework.UI.Localization;

namespace Components.UI.IsoMonitors
{
	/// <summary>
	/// Interaction logic for RenamePanel.xaml
	/// </summary>
	public partial class RenamePanel : UserControl
	{
		public RenamePanel()
		{
			InitializeComponent();

			// This check runs only once, in the constructor.
			if (FrameWork.Versions.CLR.Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.VisionPlus)
			{
				UseRouterNameCheckbox.Visibility = Visibility.Collapsed;
				ExternalName.Visibility = Visibility.Collapsed;
			}

		}
	
	}
}
