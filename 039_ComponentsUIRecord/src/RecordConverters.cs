/*
 * Supplies WPF binding converters for recorder rows. One decides whether a row's check can be
 * toggled for a source, one shows or collapses a recorder item, and one narrows a row list to
 * replayable rows. Each ConvertBack throws, so these bindings work one way only.
 */
using Components.UI.Record.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Components.UI.Record
{
    public class IsRecorderItemEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects values[0] to be a RecordRow and values[1] an IRecordSource; missing or wrong
            // values give false instead of an exception.
            if (values == null || values.Length < 2 || !(values[0] is RecordRow))
            {
                return false;
            }

            RecordRow row = values[0] as RecordRow;

            if (row == null)
            {
                return false;
            }

            Interfaces.IRecordSource source = values[1] as Interfaces.IRecordSource;
            // Enabled only when the source is present, can record, and the row's recorder accepts
            // the row's current check state for that source.
            return source != null && source.CanRecord && row.Recorder.CanSetCheck(source, row.IsChecked, true);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class IsRecorderItemVisibleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2
                || !(values[0] is Interfaces.IRecordSource) || !(values[1] is Interfaces.IRecordSource))
            {
                return false;
            }
            Interfaces.IRecordSource current = values[0] as Interfaces.IRecordSource;
            Interfaces.IRecordSource recorderSource = values[1] as Interfaces.IRecordSource;

            // The conditional applies to the whole OR: the item is visible when the recorder's
            // source can record, or when it is the current source, so a selected source stays
            // shown even if it cannot record.
            return recorderSource.CanRecord || (current == recorderSource) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ReplayButtonsFilterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a row list passes through unchanged.
            if (!(value is IList<RecordRow>)) return value;
            // Keeps replayable rows in their order and caps the count at the sum of the two
            // settings; for example, 4 ISO recordings and 2 NDI replay buttons allow at most six
            // rows.
            return (value as IList<RecordRow>)
                .Where(x => x.CanReplay)
                .Take(RecordConfiguration.NumberOfISORecordings + RecordConfiguration.NumberOfNDIReplayButtons)
                .ToArray();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
