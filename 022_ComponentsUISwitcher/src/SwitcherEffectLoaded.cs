/*
 * Event data holding an effect path and a switcher cache value, both set after construction.
 */
using System;

namespace Components.UI.Switcher
{
    public class SwitcherEffectLoaded : EventArgs
    {
        public string strEFXPath;
        public Switcher.eSwitcherCache eSC;
    }
}
