/*
 * Describes the value type a shortcut's state holds. It is either a plain Type, a
 * Dictionary<string, object> whose keys have declared value types, or a dynamic dictionary with no
 * fixed keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Components.UI.Shortcuts
{
    public class ShortcutType
    {
        public ShortcutType(Type type)
        {
            Type = type;
            IsDynamicDictionary = false;
        }

        public ShortcutType(Dictionary<string, Type> types)
        {
            Type = typeof(Dictionary<string, object>);
            // ToDictionary copies the map, so later changes to the caller's dictionary do not
            // reach this instance; a null argument throws ArgumentNullException.
            DictionaryTypes = types.ToDictionary(entry => entry.Key, entry => entry.Value);
            IsDynamicDictionary = false;
        }

        public ShortcutType(bool isDynamic)
        {
            IsDynamicDictionary = isDynamic;
            Type = typeof(Dictionary<string, object>);
            DictionaryTypes = new Dictionary<string, Type>();
        }

        public Dictionary<string, Type> DictionaryTypes { get; set; }

        public Type Type { get; set; }

        public bool IsDynamicDictionary { get; set; }
    }
}
