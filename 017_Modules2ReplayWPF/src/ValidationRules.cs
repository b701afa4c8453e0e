/*
 * Validation and converters for the tab and tag lists. ClipIdValidation checks a tab and clip pair
 * of ints against the static main model, which must be assigned before validation runs.
 * TabSizeConverter picks a tab width from main window resources. TagEditingVisibilityConverter
 * decides a tag's visibility and also resets the name and background of tag 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using Framework.UI;

namespace Modules2.Replay.WPF
{
    // clip editing
    public class ClipIdValidation : ValidationRule
    {
        public static MainModel ms_MainModel;

        /// <summary>
        /// Validates the value after it is converted to the source type, and also when the target
        /// is updated.
        /// </summary>
        public ClipIdValidation()
            : base(ValidationStep.ConvertedProposedValue, true)
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (ms_MainModel == null)
                return new ValidationResult(false, "Cannot validate");

            // Expects a two-element array of ints, with the tab index first and the clip ID
            // second.
            object[] data = (object[])value;
            if (data == null || data.Length != 2)
                return new ValidationResult(false, "Cannot validate");

            int tabid = (int)data[0];
            int clipid = (int)data[1];

            // The tab must index into Clips: with 2 entries, tabs 0 and 1 pass and tab 2 fails.
            if (tabid < 0 || ms_MainModel.Clips.Count <= tabid)
                return new ValidationResult(false, "Tab ID out of range");

            // Any clip ID from -1 upward passes. -1 is also the ID that EventIDConverter yields
            // for a one-character entry.
            if (clipid < 0 && clipid != -1)
                return new ValidationResult(false, "Clip ID out of range");

            return ValidationResult.ValidResult;
        }
    }

    //----
    // takes two parameters: the IsSinglePlaylistMode bool and the tab num
    public class TabSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            MainWindow mw = Application.Current.MainWindow as MainWindow;
            if (mw == null)
                return null;

            double? dblCLDefaultDualModeTabItemWidth = mw.Resources["double_CLDefaultDualModeTabItemWidth"] as double?;
            double? dblPLDefaultDualModeTabItemWidth = mw.Resources["double_PLDefaultDualModeTabItemWidth"] as double?;
            double? dblDefaultTabItemWidth = mw.Resources["double_DefaultTabItemWidth"] as double?;

            // The value's text must parse as a bool, and the parameter's text must parse as an
            // int, 0 or 1 for the two tabs.
            bool isSinglePlaylistMode = bool.Parse(value.ToString());
            int converterid = int.Parse(parameter.ToString());

            // converterid = 0 stands for first tab, converter id = 1 standards for second tab if dual tab mode is activated
            if (converterid == 0 && isSinglePlaylistMode)
                return dblCLDefaultDualModeTabItemWidth;

            if (converterid == 1 && isSinglePlaylistMode)
                return dblPLDefaultDualModeTabItemWidth;

            // Every other combination, including single playlist mode off, gets the default width;
            // a missing resource gives null.
            return dblDefaultTabItemWidth;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    //----

    // Need to change selected tag name to default and back color to match other tags.
    public class TagEditingVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be the text "True" or "False".
            bool param = bool.Parse(parameter as string);    //binding parameter

            bool value_0 = bool.Parse(values[0].ToString());

            int tagNum = -1;

            ListViewItem tagListItem = values[1] as ListViewItem;
            if (tagListItem == null)
                return DependencyProperty.UnsetValue;

            TagItem item = tagListItem.Content as TagItem;
            if(item != null)
                tagNum = item.ID;

            //-----

            if (tagNum == 0)
            {
                MainWindow mw = Application.Current.MainWindow as MainWindow;
                if (mw != null)
                {
                    string default_name = mw.Resources["txt_DefaultTagLabel"] as string;
                    // Each run of the conversion renames tag 0 to the default label and gives it a
                    // dark background.
                    item.Name = default_name;
                    tagListItem.Background = new SolidColorBrush(Color.FromRgb(30, 30, 30));
                }
            }

            // With parameter True: tag 0 with value true is Collapsed, and any other tag with
            // value true is Visible. Value false gives Hidden, which keeps the element's layout
            // space.
            if (tagNum == 0 & value_0)
                return value_0 == param ? Visibility.Collapsed : Visibility.Visible;
            else
                return value_0 == param ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
