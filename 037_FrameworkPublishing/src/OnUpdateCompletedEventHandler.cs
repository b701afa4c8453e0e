/*
 * Declares a delegate type that takes no arguments and returns void.
 */
using System.Timers;

using Framework.UI.Localization;

namespace Framework.Publishing
{
    public delegate void OnUpdateCompletedEventHandler();
}
