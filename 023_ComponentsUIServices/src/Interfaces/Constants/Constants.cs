/*
 * Holds two fixed autoclipping values: a minimum duration and a clip length.
 */
namespace Components.UI.Services.Interfaces.Constants
{
    public class Constants
    {
        public const double MIN_AUTOCLIPPING_DURATION = 5.0;
        public const double AUTOCLIPPING_LENGTH = 1.0;
    }
}
