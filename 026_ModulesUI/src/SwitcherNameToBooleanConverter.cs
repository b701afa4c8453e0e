using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Components.UI.Switcher;

namespace Modules.UI
{
    /// <summary>
    /// Implementation of IValueConverter which returns a switcher source or destination coloumn state
    /// by taking the requested source or destination name and using it as an index into the ColumnList
    /// singleton to retrieve the current value.
    /// 
    /// </summary>
    public class SwitcherNameToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            String strColumnName = param as string;
            // Null value, null parameter or an empty name all give null.
            if ((value != null) && (param != null) && (!String.IsNullOrEmpty(strColumnName)))
            {
                int columnIndex = ColumnList.GetColumnList().GetColumnNumber(strColumnName);
                // An unknown column name yields null rather than false.
                if (columnIndex == (-1)) return null;
                ObservableCollection<Boolean> collection = (value as ObservableCollection<Boolean>);
                if (collection != null)
                {
                    while (columnIndex >= collection.Count) { collection.Add(false); };
                    return (collection[columnIndex]);
                }

            }
            return null;
        }

        /// <summary>
        /// One-way only; changes from the target are never written back.
        /// </summary>
        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            return null;
        }

        #endregion
    }
}
