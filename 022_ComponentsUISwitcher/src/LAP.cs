/*
 * Two values: MainLAPChanged (0) and MELAPChanged (1).
 */
namespace Components.UI.Switcher
{
    public enum LAP
    {
        MainLAPChanged,
        MELAPChanged
    }
}
