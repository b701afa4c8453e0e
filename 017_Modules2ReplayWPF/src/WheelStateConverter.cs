/*
 * Binds WheelState to toggle buttons, with the converter parameter naming an enum member. Convert
 * gives true when the value equals the named state, and ConvertBack returns that state only for a
 * checked button.
 */
using System;
using System.Windows.Data;
using System.Globalization;


namespace Modules2.Replay.WPF
{
    public class WheelStateConverter : IValueConverter
    {

        public object Convert(object value, Type TargetType, object param, CultureInfo Culture)
        {
            try
            {
                if (value != null && param != null && value.GetType() == typeof(WheelStates) && param.GetType() == typeof(string))
                {
                    // For parameter "Shuttling" and value Shuttling, the result is true.
                    return ((WheelStates)value == (WheelStates)Enum.Parse(typeof(WheelStates), (string)param));
                }
            }
            catch (ArgumentException)
            {
            }

            // Null is returned for wrong value or parameter types, and for a name Enum.Parse
            // rejects with ArgumentException.
            return null;
        }

        /// <summary>
        /// Checking a button sets WheelState to that button's parameter. Unchecking a button writes
        /// nothing back, so only the checked button sets the state.
        /// </summary>
        public object ConvertBack(object value, Type TargetType, object param, CultureInfo Culture)
        {
            if (value as bool? != true)
                return Binding.DoNothing;

            try 
            {
                if (param != null && param.GetType() == typeof(string))
                {
                return (WheelStates)Enum.Parse(typeof(WheelStates), (string)param);
                }
            }
            catch (ArgumentException)
            {
            }

            // Null is returned when the parameter is not a string or does not name a WheelStates
            // member.
            return null;
        }
    }


}
