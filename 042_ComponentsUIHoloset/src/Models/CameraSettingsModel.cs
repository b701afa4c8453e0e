/*
 * Holds per-axis projection flags and field-of-view values, with no validation or change
 * notification.
 */
namespace Components.UI.Holoset.Models
{
    public class CameraSettingsModel
    {
        public bool XIsProjective { get; set; }

        public bool YIsProjective { get; set; }

        public double XFOV { get; set; }
        public double YFOV { get; set; }
    }
}
