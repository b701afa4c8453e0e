/*
 * Holds camera mode and field-of-view settings; Title and ToString render mode 1 with 90.4 and
 * 60.5 as "Spherical, 90, 60", because Math.Round rounds halves to even.
 */
namespace Components.UI.Holoset.Models
{
	public class SettingsModel
	{
		public int CameraMode { get; set; }

		public double XFov { get; set; }

		public double YFov { get; set; }

		public string Title => this.ToString();

        public override string ToString()
		{
            return $"{(this.CameraMode == 0 ? "Cylinder" : "Spherical")}, {System.Math.Round(this.XFov, 0)}, {System.Math.Round(this.YFov, 0)}";
		}
	}
}
