/*
 * String command names for live set actions: zoom and pan speed values, choosing a set and setting
 * a position.
 */
namespace Components.UI.LiveSetControls.Interfaces.Constants
{
    public class Commands
    {
        public const string LiveSetSetTBarSpeed = "zoom_speed_value";
        public const string LiveSetPanX = "panx_speed_value";
        public const string LiveSetPanY = "pany_speed_value";
        public const string LiveSetSet = "set_liveset";
        public const string LiveSetSetPosition = "set_position";
    }
}
