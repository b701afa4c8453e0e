/*
 * Carries one change to simulated input data as read-only event data: the kind of change, the XML
 * direction, the new and previous values, and flags for the new value's runtime type.
 */
using System;

namespace Components.UI.Switcher
{
    public class SimInpDataChangedEventArgs : EventArgs
    {
        public readonly eSimInpDataChanged enumSimInpDataChanged;

        public readonly ProcessSourceChanges.xml_direction XmlDir;

        public readonly object value;

        public readonly object prevValue;

        public readonly bool IsString;

        public readonly bool IsInt;

        public SimInpDataChangedEventArgs(eSimInpDataChanged eSIDC, ProcessSourceChanges.xml_direction XMLDIR, object Value, object PrevValue = null)
        {
            enumSimInpDataChanged = eSIDC;
            XmlDir = XMLDIR;
            value = Value;
            // Both flags come from the runtime type of Value, so a null Value leaves both false
            // and a boxed int sets only IsInt.
            IsString = Value is string;
            IsInt = Value is int;
            prevValue = PrevValue;
        }
    }
}
