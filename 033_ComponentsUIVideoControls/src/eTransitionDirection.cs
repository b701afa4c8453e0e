/*
 * Declares three transition direction values.
 */
namespace Components.UI.VideoControls
{
	public enum eTransitionDirection
	{
		/// <summary>
		/// Value 0, so an unset field defaults to NORMAL.
		/// </summary>
		NORMAL,
		REVERSE,
		PINGPONG
	}	
}
