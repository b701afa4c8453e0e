/*
 * WPF value converters that turn column short names into display text for bindings. One fills a
 * format string. The other two collapse the spacing in a short name and break it onto two lines at
 * its first space. One of those reads the name from ColumnList by a column number passed as the
 * converter parameter, and the other takes the name directly as the bound value. Their ConvertBack
 * methods turn line breaks back into spaces, and the number-based one also writes the result into
 * ColumnList; outside a running application with a main window, or in the designer, both return
 * null.
 */
using System;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;

namespace Components.UI.Switcher
{
    public class FormatConverter : IValueConverter
    {
        public string FormatString { get; set; }

        /// <summary>
        /// Only string values are formatted; null or any other type gives an empty string. Example:
        /// FormatString "Aux {0}" with value "Pgm" gives "Aux Pgm".
        /// </summary>
        public object Convert(object value,
        Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            string str = value as string;
            if (value is string)
                return string.Format(FormatString, str);

            return "";
        }
        public object ConvertBack(object value,
        Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }
    }

    public class ColumnNumberToMultilineShortNameConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value,
        Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.MainWindow))
                return null;

            // The bound value only gates the conversion and its content is not read. The column
            // comes from the parameter, which must parse as an int, or null is returned.
            if (value != null)
            {
                int columnNumber;

                if (int.TryParse(param as string, out columnNumber))
                {
                    string shortName = string.Empty;
                    // The number that matches Black's SwitcherInputNumber is answered with Black's
                    // short name unchanged, without the line-break formatting. Any other number is
                    // taken as a position in ColumnList, and a missing column yields an empty
                    // string rather than null.
                    if (ColumnList.GetColumnList().GetColumnByName("Black").SwitcherInputNumber.Value == columnNumber)
                        shortName = ColumnList.GetColumnList().GetColumnByName("Black").CustomShortName;
                    else if (ColumnList.GetColumnList().GetColumn(columnNumber) != null)
                    {
                        shortName = ColumnList.GetColumnList().GetColumn(columnNumber).CustomShortName;
                        if (!string.IsNullOrEmpty(shortName))
                        {
                            shortName = shortName.Trim();

                            // Replace works on non-overlapping pairs, so one pass turns three
                            // spaces into two; looping until no pair is left reduces any run of
                            // spaces to a single space.
                            while (shortName.Contains("  "))
                                shortName = shortName.Replace("  ", " ");

                            //turn the first space into a line break
                            int index = shortName.IndexOf(' ');
                            // Example: "  Cam  One Wide " trims to "Cam  One Wide", collapses to
                            // "Cam One Wide", and becomes "Cam", a line break, then "One Wide". A
                            // name with no space passes through unchanged.
                            char[] c = shortName.ToCharArray();
                            if (index >= 0)
                                c[index] = '\n';
                            shortName = new string(c);
                        }
                    }
                    return shortName;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the edited name back to the ColumnList entry at the parameter's position, with
        /// line breaks turned into spaces. It then calls UpdateColumn for that position and returns
        /// the column number instead of a string. Non-string values, an unparsable parameter or a
        /// missing column give null.
        /// </summary>
        public object ConvertBack(object value,
        Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            if (value != null)
            {
                if (value is string)
                {
                    if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.MainWindow))
                        return null;

                    int columnNumber;
                    if (int.TryParse(param as string, out columnNumber))
                    {
                        if (ColumnList.GetColumnList().GetColumn(columnNumber) == null)
                            return null;
                        ColumnList.GetColumnList().GetColumn(columnNumber).CustomShortName = (value as string).Replace('\n', ' ');
                        ColumnList.GetColumnList().UpdateColumn(columnNumber);
                        return columnNumber;
                    }
                }
            }

            return null;
        }
    }

    public class ColumnShortNameToMultilineConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.MainWindow))
                return null;

            if (value != null)
            {
                string shortName = string.Empty;
                // A non-string value becomes null here and is returned as null; an empty string
                // comes back empty.
                shortName = value as string;

                if (!string.IsNullOrEmpty(shortName))
                {
                    shortName = shortName.Trim();

                    while (shortName.Contains("  "))
                        shortName = shortName.Replace("  ", " ");

                    //turn the first space into a line break
                    int index = shortName.IndexOf(' ');
                    char[] c = shortName.ToCharArray();
                    if (index >= 0)
                        c[index] = '\n';
                    shortName = new string(c);
                }

                return shortName;
            }
            return null;
        }

        /// <summary>
        /// Only line breaks are undone and collapsed spaces stay collapsed, so "Cam  One" shown as
        /// two lines comes back as "Cam One".
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value is string)
                {
                    if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.MainWindow))
                        return null;

                    return (value as string).Replace('\n', ' ');
                }
            }

            return null;
        }
    }
}
