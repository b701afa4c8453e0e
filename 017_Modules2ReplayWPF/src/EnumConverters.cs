/*
 * Single-instance WPF value converters that turn bound numbers, flags and durations into display
 * strings, visibilities, numbers or booleans for XAML bindings. Each class hides its constructor
 * and hands out one shared object through a static Instance or Inst property, so XAML refers to
 * that object instead of creating new ones. Several classes read localized text from application
 * resources in a static constructor. That constructor runs on first use of the class and needs
 * Application.Current to be set up already, and a missing key leaves the cached text null. Most
 * ConvertBack methods return null, so those bindings only display; the two numeric equality
 * converters are the exceptions.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    // convert the id enums to a string
    public class Convert_EventIDToString : IValueConverter
    {
        public static Convert_EventIDToString Instance { get { return ms_instance; } }

        /// <summary>
        /// Pads the integer to at least three digits and appends an optional suffix taken from the
        /// parameter: 7 gives "007", 42 gives "042" and 123 stays "123". With parameter "A", 7
        /// becomes "007-A", and with a boxed int 3 it becomes "007-3".
        /// </summary>
        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value != null)
            {
                string ret;
                // The value must be a boxed int, because unboxing any other numeric type throws.
                int val = (int)value;
                if (val < 10)
                    ret = string.Format("00{0}", val);
                else if (val < 100)
                    ret = string.Format("0{0}", val);
                else
                    ret = System.Convert.ToString(val);

                if (param != null)
                {
                    string suffix = param as string;
                    if (suffix != null)
                    {
                        ret += "-";
                        ret += suffix;
                    }
                    else
                    {
                        // A parameter that is neither a string nor a boxed int makes this unbox
                        // throw.
                        int iSuffix = (int)param;
                        ret += string.Format("-{0}", iSuffix);
                    }
                }

                return ret;
            }

            return null;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        private static Convert_EventIDToString ms_instance = new Convert_EventIDToString();

        //----

        private Convert_EventIDToString() { }
    }

    //----

    public class Convert_RecordBoolToString : IValueConverter
    {
        private static string ms_txt_recording_on;
        private static string ms_txt_recording_off;

        public static Convert_RecordBoolToString Instance { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value != null)
            {
                // True maps to the on text and false to the off text cached by the static
                // constructor; the value must be a boxed bool.
                return (bool)value ? ms_txt_recording_on : ms_txt_recording_off;
            }

            return null;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Convert_RecordBoolToString ms_instance = new Convert_RecordBoolToString();

        //----

        static Convert_RecordBoolToString()
        {
            // Runs once, on first use of the class, so later changes to these resources are not
            // picked up. A missing key or a non-string entry leaves the text null.
            ms_txt_recording_on = Application.Current.Resources["txt_recording_on"] as string;
            ms_txt_recording_off = Application.Current.Resources["txt_recording_off"] as string;
        }

        private Convert_RecordBoolToString() { }
    }

    //----

    public class Convert_IsEqualToNum : IValueConverter
    {
        public static Convert_IsEqualToNum Instance { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // return always a bool
            if (value is double)
                return (double)value == FixedConvert.ToDouble(param.ToString());

            return (int)value == int.Parse(param.ToString());
        }

        /// <summary>
        /// Used for radio-button style bindings: when written back, the source gets the parameter's
        /// number if the button is checked, and nothing if it is unchecked.
        /// </summary>
        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if ((bool)value == false)
                return Binding.DoNothing;

            // The target type picks the parse, so a double source receives a double and every
            // other source receives an int.
            if (TargetType == typeof(double))
                return FixedConvert.ToDouble(param.ToString());

            return int.Parse(param.ToString());
        }

        //----

        private static Convert_IsEqualToNum ms_instance = new Convert_IsEqualToNum();

        //----

        private Convert_IsEqualToNum() { }
    }

    //----

    public class Convert_IsNotEqualToNum : IValueConverter
    {
        public static Convert_IsNotEqualToNum Instance { get { return ms_instance; } }

        /// <summary>
        /// Handles int values only and gives the opposite of the equality converter: value 3 with
        /// parameter "2" gives true.
        /// </summary>
        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // return always a bool
            return (int)value != int.Parse(param.ToString());
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // Write-back always yields the parameter's number, whatever the checked state.
            return int.Parse(param.ToString());
        }

        //----

        private static Convert_IsNotEqualToNum ms_instance = new Convert_IsNotEqualToNum();

        //----

        private Convert_IsNotEqualToNum() { }
    }

    //----

    public class Convert_NumRecordedInputsToVisibility : IValueConverter
    {
        public static Convert_NumRecordedInputsToVisibility Instance { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // Visible only when the bound count equals the parameter exactly, so one element can
            // be shown per count: with parameter "2", a count of 2 shows and counts of 1 or 3
            // collapse.
            int param_num = int.Parse(param.ToString());
            int numrecinput = (int)value;

            return param_num == numrecinput ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Convert_NumRecordedInputsToVisibility ms_instance = new Convert_NumRecordedInputsToVisibility();

        //----

        private Convert_NumRecordedInputsToVisibility() { }
    }

    //----

    public class Cvt_CamNumRecordedToVis : IValueConverter
    {
        public static Cvt_CamNumRecordedToVis Instance { get { return ms_instance; } }

        /// <summary>
        /// The bound value is not read; visibility comes from the main window's recorded inputs at
        /// the moment of conversion.
        /// </summary>
        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            int param_num = int.Parse(param.ToString());

            MainWindow mw = Application.Current.MainWindow as MainWindow;
            // When there is no main window of this type, the element stays visible.
            if (mw == null)
                return Visibility.Visible;

            var rec = mw.RecordedInputs;

            // Only the first NumRecordedInputs entries count. With inputs 1 and 4 recorded,
            // parameter "4" gives Visible and "2" gives Collapsed.
            for (int i = 0, e = mw.NumRecordedInputs; i < e; i++)
            {
                if (rec[i] == param_num)
                    return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_CamNumRecordedToVis ms_instance = new Cvt_CamNumRecordedToVis();

        //----

        private Cvt_CamNumRecordedToVis() { }
    }

    //----

    public class Cvt_StrIdx_StrNum : IValueConverter
    {
        public static Cvt_StrIdx_StrNum Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            int idx = (int)value;
            // Turns a zero-based index into a one-based number inside the format string passed as
            // the parameter: index 0 with "Input {0}" gives "Input 1".
            return string.Format((string)param, idx + 1);
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_StrIdx_StrNum ms_instance = new Cvt_StrIdx_StrNum();

        //----

        private Cvt_StrIdx_StrNum() { }
    }

    //----

    public class Cvt_Num_To_Idx : IValueConverter
    {
        public static Cvt_Num_To_Idx Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            int num = (int)value;
            // Shifts the other way, from a one-based number to a zero-based index: 1 gives 0, and
            // 0 gives -1.
            return num - 1;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_Num_To_Idx ms_instance = new Cvt_Num_To_Idx();

        //----

        private Cvt_Num_To_Idx() { }
    }

    //----

    public class Cvt_Seconds_To_HMS : IValueConverter
    {
        private static string ms_txt_h_suffix;
        private static string ms_txt_m_suffix;
        private static string ms_txt_s_suffix;

        public static Cvt_Seconds_To_HMS Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // Accepts a boxed long or a boxed double. Doubles are rounded down to whole seconds,
            // so 59.9 gives 59. Any other type returns a fixed text instead of a duration.
            long sec;

            long? value_long = value as long?;
            if (value_long != null)
                sec = value_long.Value;
            else
            {
                double? value_dbl = value as double?;
                if (value_dbl != null)
                    sec = (long)Math.Floor(value_dbl.Value);
                else
                    return "Who? Never heard of him. Consult your directory.";
            }

            // Splits the total into parts: 3725 seconds gives s = 5 and m = 62, then h = 1 and m =
            // 2.
            long s = sec % 60;
            long m = sec / 60;
            long h = m / 60;
            m %= 60;

            var sb = new System.Text.StringBuilder();

            // Leading zero parts are dropped, but minutes stay once hours are shown. So 3605 gives
            // 1 h 0 m 5 s and 65 gives 1 m 5 s, with each number followed by its resource suffix.
            // Seconds are always written.
            if (h > 0)
            {
                sb.Append(h);
                sb.Append(' ');
                sb.Append(ms_txt_h_suffix);
                sb.Append(' ');
            }

            if (m > 0 || h > 0)
            {
                sb.Append(m);
                sb.Append(' ');
                sb.Append(ms_txt_m_suffix);
                sb.Append(' ');
            }

            sb.Append(s);
            sb.Append(' ');
            sb.Append(ms_txt_s_suffix);

            return sb.ToString();
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_Seconds_To_HMS ms_instance = new Cvt_Seconds_To_HMS();

        //----

        private Cvt_Seconds_To_HMS() { }

        //----

        static Cvt_Seconds_To_HMS()
        {
            // The hour and minute suffix keys are the same ones Cvt_Minutes_To_HM reads, so both
            // converters show the same unit text.
            ms_txt_h_suffix = Application.Current.Resources["txt_hours_suffix"] as string;
            ms_txt_m_suffix = Application.Current.Resources["txt_minutes_suffix"] as string;
            ms_txt_s_suffix = Application.Current.Resources["txt_seconds_suffix"] as string;
        }
    }

    //----

    public class Cvt_Minutes_To_HM : IValueConverter
    {
        private static string ms_txt_h_suffix;
        private static string ms_txt_m_suffix;
        private static string ms_txt_unknown;

        public static Cvt_Minutes_To_HM Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // The value must be a boxed long; a boxed int fails this unbox.
            long min = (long)value;
            // Negative minutes show the unknown-time text. 125 gives 2 hours and 5 minutes, 45
            // gives only minutes, and 0 gives 0 minutes, because the minute part is always
            // written.
            if (min >= 0)
            {
                long m = min % 60;
                long h = min / 60;

                var sb = new System.Text.StringBuilder();

                if (h > 0)
                {
                    sb.Append(h);
                    sb.Append(' ');
                    sb.Append(ms_txt_h_suffix);
                    sb.Append(' ');
                }

                sb.Append(m);
                sb.Append(' ');
                sb.Append(ms_txt_m_suffix);

                return sb.ToString();
            }

            return ms_txt_unknown;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_Minutes_To_HM ms_instance = new Cvt_Minutes_To_HM();

        //----

        private Cvt_Minutes_To_HM() { }

        //----

        static Cvt_Minutes_To_HM()
        {
            ms_txt_h_suffix = Application.Current.Resources["txt_hours_suffix"] as string;
            ms_txt_m_suffix = Application.Current.Resources["txt_minutes_suffix"] as string;
            ms_txt_unknown = Application.Current.Resources["txt_unknown_disk_time"] as string;
        }
    }

    //----

    // convert the ItemState_e to a color
    public class Cvt_ItemState_To_Style : IValueConverter
    {
        public static Cvt_ItemState_To_Style Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (param == null)
                return null;

            // The parameter is used directly as a bit mask. Parameter "3" matches state 2, because
            // 2 & 3 is 2, while state 4 gives 0 and therefore null.
            int param_int = int.Parse(param.ToString());
            int state = (int)value;

            // the param is a mask, * 2 are used: 
            // clip is in the playlist
            // clip has a media to display
            if ((state & param_int) != 0)
                return "#FF733030";

            // Null when none of the masked bits is set in the state.
            return null;
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_ItemState_To_Style ms_instance = new Cvt_ItemState_To_Style();

        //----

        private Cvt_ItemState_To_Style() { }
    }

    //----

    // convert the ItemState_e to a style to modify the border.
    public class Cvt_ItemState_To_NoMediaBorder : IValueConverter
    {
        public static Cvt_ItemState_To_NoMediaBorder Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (param == null)
                return null;

            int param_int = int.Parse(param.ToString());
            // Unlike Cvt_ItemState_To_Style, the parameter here is a bit position that is turned
            // into a one-bit mask. Parameter "2" gives mask 4, so state 5 returns 1 and state 3
            // returns 0.
            int param_mask = 1 << param_int;
            int state = (int)value;

            // the param is a mask, 1 bit: ItemState_e.kHasMedia
            if ((state & param_mask) != 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_ItemState_To_NoMediaBorder ms_instance = new Cvt_ItemState_To_NoMediaBorder();

        //----

        private Cvt_ItemState_To_NoMediaBorder() { }
    }

    //----

    public class Cvt_PlaylistItem_To_MenuItem : IValueConverter
    {
        public static Cvt_PlaylistItem_To_MenuItem Inst { get { return ms_instance; } }

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // Both checks are exact type tests, so the parameter must be a boxed int, not the
            // string that a plain XAML parameter attribute supplies; otherwise the result is null.
            if (value == null || value.GetType() != typeof(string))
                return null;
            if (param == null || param.GetType() != typeof(int))
                return null;

            string name = (string)value;

            int page_idx = (int)param;

            // The page number is written as given, with no one-based shift: page 2 and name
            // "Intro" give "Page 2 - Intro".
            return string.Format("Page {0} - {1}", page_idx, name);
        }

        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        //----

        private static Cvt_PlaylistItem_To_MenuItem ms_instance = new Cvt_PlaylistItem_To_MenuItem();

        //----

        private Cvt_PlaylistItem_To_MenuItem() { }
    }
}
