    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    namespace Modules.UI.Importing
    {
        /// <summary>
        /// Keeps the GridLength values up to date, though the only ones that need it are the width property values on the grid view.
        /// </summary>
        public sealed class GridLengthConverter : IValueConverter
        {
            /// <summary>
            /// Takes the given double value and converts it to GridLength.
            /// </summary>
            /// <param name="value">The double value to convert.</param>
            /// <param name="targetType"></param>
            /// <param name="parameter"></param>
            /// <param name="culture"></param>
            /// <returns>The new GridLength.</returns>
            public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
            {
                // Only an exact double is accepted; boxed ints or other numeric types fall through
                // to the default length.
                if ( ( value != null ) && ( value.GetType() == typeof( double ) ) )
                {
                    // The width becomes a pixel size, so a value of 96 means 96 pixels.
                    return new GridLength( (double)value, GridUnitType.Pixel );
                }

                // The default GridLength is one star, so a missing or non-double width gives that
                // column a single share.
                return new GridLength();
            }

            /// <summary>
            /// Takes the given GridLength value and converts it to a double.
            /// </summary>
            /// <param name="value">The GridLength value to convert.</param>
            /// <param name="targetType"></param>
            /// <param name="parameter"></param>
            /// <param name="culture"></param>
            /// <returns>The new double, or 0.0.</returns>
            public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
            {
                var returnValue = 0.0;

                // The unit type is ignored on the way back: both 2* and 2 pixels return 2.0.
                if ( ( value != null ) && ( value.GetType() == typeof( GridLength ) ) )
                {
                    returnValue = ( (GridLength)value ).Value;
                }

                return returnValue;
            }
        }
    }
