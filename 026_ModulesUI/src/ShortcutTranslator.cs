/*
 * Filters shortcut events by marking them Handled. It blocks names in a runtime list, and
 * name-and-value pairs in a second runtime map. A fixed set of per-stripe "_delegate_flags" names
 * is blocked only when the integer value has bits in certain combinations of the product's enum
 * masks. The first matching rule wins, and the same args object is returned. State feedback passes
 * through to the base unchanged.
 */
using Components.UI.Controls;
using Components.UI.Shortcuts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Modules.UI
{
    public class ShortcutTranslator : Filter
    {
        /// <summary>
        /// Filled once in the constructor with each stripe name plus "_delegate_flags".
        /// </summary>
        private HashSet<string> _shortCuts2IgnoreAlwaysAndForEva;
        /// <summary>
        /// Names blocked whatever their value.
        /// </summary>
        private HashSet<string> _Shortcuts2FilterOut;
        /// <summary>
        /// Names blocked only when the event value equals the stored value.
        /// </summary>
        private Dictionary<string, object> _Shortcuts2FilterOutWithValues;


        public ShortcutTranslator()
        {
            _shortCuts2IgnoreAlwaysAndForEva = new HashSet<string>();
            _Shortcuts2FilterOut = new HashSet<string>();
            _Shortcuts2FilterOutWithValues = new Dictionary<string, object>();
            
            // these are shortcuts that need to be ignored always and forever because they just carry settings
            ProductSurfaceDelegate.GetStripeNames().ForEach(strip =>
                _shortCuts2IgnoreAlwaysAndForEva.Add(strip + "_delegate_flags")
            );
        }

        /// <summary>
        /// HashSet ignores names that are already present. Removing an absent name does nothing.
        /// </summary>
        public void Add2Filter(List<string> list)
        {
            list.ForEach(shortcut => _Shortcuts2FilterOut.Add(shortcut));
        }
        public void RemoveFromFilter(List<string> list)
        {
            list.ForEach(shortcut => _Shortcuts2FilterOut.Remove(shortcut));
        }

        public void Add2Filter(string shortcut, object value)
        {
            _Shortcuts2FilterOutWithValues.AddOrUpdate(shortcut, value);
        }
        public void RemoveFromFilter(string shortcut)
        {
            _Shortcuts2FilterOutWithValues.Remove(shortcut);
        }

        public override ShortcutEventArgs FilterShortcut(ShortcutEventArgs args)
        {
            // Each set is scanned with FastEquals on every entry rather than looked up by hash.
            if (_Shortcuts2FilterOut.Any(shortcut => args.ShortcutName.FastEquals(shortcut)))
                args.Handled = true;
            else if ((args.Value != null) && _Shortcuts2FilterOutWithValues.Any(kv => args.ShortcutName.FastEquals(kv.Key) && args.Value.Equals(kv.Value)))
                args.Handled = true;
            // this piece of code, filters out MIX and MAME cross talk while 
            // the following DSK, PTZ, HLC switches states
            else if (_shortCuts2IgnoreAlwaysAndForEva.Any(shortcut => args.ShortcutName.FastEquals(shortcut)))
            {
                // The unboxing cast needs a boxed int. The event is blocked when the value has a
                // bit from both the MaME previous mask and the mix-out mask, or from both the mix
                // mask and the out mask.
                if(args.Value != null && ((int)args.Value & ProductSurfaceDelegate.GetMaMEsPrevEnums()) !=0 && ((int)args.Value & ProductSurfaceDelegate.GetMixOutEnums()) != 0)
                    args.Handled = true;
                else if (args.Value != null && ((int)args.Value & ProductSurfaceDelegate.GetMixEnums()) != 0 && ((int)args.Value & ProductSurfaceDelegate.GetOutEnums()) != 0)
                    args.Handled = true;
            }

            return args;
        }

        public override FeedbackEventArgs FilterState(FeedbackEventArgs args)
        {
            return base.FilterState(args);
        }
    }
}
