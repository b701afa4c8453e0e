/*
 * Converters for enabling audio inputs, preview orientation, enum-driven visibility and event ID
 * text. AudioInTypeEnabledConverter combines a lineup flag, a timecode source and an input number
 * with the application model's timecode input. The other converters map single values in both
 * directions. EventIDConverter joins two values into "a-b" text and parses such text back into two
 * ints, the same array shape that ClipIdValidation expects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Modules2.Replay.WPF
{
    // Only enable the audio input type if the overlay line up is disabled; the timecode input also rejects the line and mic types
    public class AudioInTypeEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Fewer than two values leaves the control enabled.
            if (values.Length < 2)
                return true;

            bool overlay_lineup_status = values[0] as bool? ?? false;

            // A missing or wrongly typed value falls back to false for the lineup flag and to the
            // default TC_Src for the source.
            var aint = values[1] as TC_Src? ?? default(TC_Src);
            bool aint_is_two = (TC_Src.ZennoNia_Line == aint || TC_Src.ZennoNia_Mic == aint);

            App app = Application.Current as App;
            if (app != null)
            {
                // The optional third value is this control's input number; it is -1 when absent or
                // not an int.
                int current_audio_in_num = values.Length > 2 ? (values[2] as int? ?? -1) : -1;

                // this is the current selected line up. deactivated as long overlay lineup is on.
                if (app.Model.TimeCodeInputNum == current_audio_in_num)
                    return !overlay_lineup_status && !aint_is_two;
            }

            // Example: with the lineup off, source Line and an input number equal to
            // TimeCodeInputNum, the result is false. With another input number the result is true,
            // because the source rule applies only to the timecode input.
            return !overlay_lineup_status;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    //----

    // convert for preview window horizontal orientation
    public class PreviewWindowHorizontalOrientationBoolConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // Flipped maps to true and any other member to false. A value of another type gives
            // null, which is also what ConvertBack returns for a non-bool.
            if (value is PreviewWindowHorizontalOrientation)
                return (PreviewWindowHorizontalOrientation)value == PreviewWindowHorizontalOrientation.Flipped;

            return null;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value is bool)
                return (bool)value ? PreviewWindowHorizontalOrientation.Flipped : PreviewWindowHorizontalOrientation.Normal;

            return null;
        }
    }

    //----

    // convert an enum to visibility.
    public class EnumToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value == null || param == null)
                return DependencyProperty.UnsetValue;

            Type type = value.GetType();
            if (!type.IsEnum)
                return DependencyProperty.UnsetValue;

            var param_str = param as string;
            if (param_str == null)
                return DependencyProperty.UnsetValue;

            // Enum.IsDefined matches member names case-sensitively, so a parameter that is not an
            // exact member name yields UnsetValue before Enum.Parse can throw.
            if (!Enum.IsDefined(type, param_str))
                return DependencyProperty.UnsetValue;

            object paramvalue = Enum.Parse(type, param_str);

            return paramvalue.Equals(value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value == null || param == null || !TargetType.IsEnum)
                return DependencyProperty.UnsetValue;

            var param_str = param as string;
            if (param_str == null)
                return DependencyProperty.UnsetValue;

            if (!Enum.IsDefined(TargetType, param_str))
                return DependencyProperty.UnsetValue;

            // The bool is not inspected: any non-null value, true or false, writes the parameter's
            // member back to the source.
            return Enum.Parse(TargetType, param_str);
        }
    }

    //----

    // update the EventID readonly textblock
    public class EventIDConverter : IMultiValueConverter
    {
        public static EventIDConverter Inst { get { return ms_instance; } }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2)
                return null;

            // Joins the two values with a dash using their ToString, so 3 and 12 give "3-12".
            return string.Format("{0}-{1}", values[0], values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = value as string;
            if (string.IsNullOrEmpty(str))
                return null;

            // Spaces and dashes both separate parts, and empty parts are dropped, so "3-12", "3
            // 12" and "3 - 12" all give the same two tokens.
            string[] separate = str.Split(new char[] { ' ', '-' }, System.StringSplitOptions.RemoveEmptyEntries);

            if (separate.Length == 1)
            {
                // 000-xxx
                // ixxx?
                //-----
                int input_num = (int)Char.GetNumericValue(separate[0], 0);
                // A single token is read as the input digit followed by the ID. "312" gives input
                // 3 and ID 12, and "3" gives input 3 and ID -1. A non-digit first character gives
                // -1 here, so the result is null.
                if (input_num < 0)
                    return null;
                int id2 = -1;
                if (separate[0].Length > 1 && !int.TryParse(separate[0].Substring(1), out id2))
                    return null;

                return new Object[] { input_num, id2 };
            }
            else if (separate.Length > 1)
            {
                int input_num;
                // With two or more tokens only the first two are parsed, so "3-12-9" gives 3 and
                // 12.
                if (!int.TryParse(separate[0], out input_num))
                    return null;
                int id2;
                if (!int.TryParse(separate[1], out id2))
                    return null;

                return new Object[] { input_num, id2 };
            }
            else
                return null;
        }

        //----

        private static EventIDConverter ms_instance = new EventIDConverter();

        //----

        private EventIDConverter() { }
    }
}
