/*
 * Five fader states: unknown, off, on, and fading toward either.
 */
namespace Modules2.Replay.WPF
{
    public enum FaderState { Unknown, Off, On, FadingOn, FadingOff };
}
