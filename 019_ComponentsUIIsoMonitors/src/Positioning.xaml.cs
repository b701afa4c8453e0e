/*
 * Code-behind for a positioning user control whose data context is expected to implement
 * IPositioning. Model exposes that context, or null when it is something else. When a scale change
 * arrives, ScaleChanged turns positioning on in the model, and it does nothing when there is no
 * such model.
 */
using System.Windows.Controls;

using Components.UI.Switcher.Interfaces.Layers;
using Components.UI.Switcher.Interfaces.Positioning;
using Components.UI.Controls;
using Components.UI.Switcher.Entities;

namespace Components.UI.IsoMonitors
{
	/// <summary>
	/// Positioning partial used in IsoBar and isomonitors.
	/// </summary>
	public partial class Positioning : UserControl
	{
		public Positioning()
		{
			InitializeComponent();
			var isTrackingExposed = Versioning.InputTracker_Enabled;
		}

		/// <summary>
		/// Shortucut property to datacontext.
		/// </summary>
		public Components.UI.Switcher.Interfaces.Models.IPositioning Model
		{
			get
			{
				return this.DataContext as Components.UI.Switcher.Interfaces.Models.IPositioning;
			}
		}

		private void ScaleStarted(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Runs on every scale change, so positioning stays enabled once any scaling has happened;
		/// nothing in this class turns it off.
		/// </summary>
		private void ScaleChanged(object sender, Components.UI.Controls.QuadChangedEventArgs e)
		{
			var model = this.DataContext as Components.UI.Switcher.Interfaces.Models.IPositioning;
			if (model == null)
			{
				return;
			}
			
			model.IsPositioningEnabled = true;
		}
	}
}
