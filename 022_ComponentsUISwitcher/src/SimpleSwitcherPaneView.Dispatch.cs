using System;
using Framework.UI;

namespace Components.UI.Switcher
{
    /// <summary>
    /// The view's own forms of the dispatcher helpers: each runs its action on the UI thread
    /// through <see cref="NetUtilities"/>.
    /// </summary>
    public sealed partial class SimpleSwitcherPaneView
    {
        private void InvokeIfNecessary(Action action)
        {
            NetUtilities.InvokeIfNecessary(action);
        }

        private void InvokeIfNecessary<T, U>(Action<T, U> action, T t, U u)
        {
            NetUtilities.InvokeIfNecessary(action, t, u);
        }

        private void BeginInvokeIfNecessary<T>(Action<T> action, T t)
        {
            NetUtilities.BeginInvokeIfNecessary(action, t);
        }
    }
}
