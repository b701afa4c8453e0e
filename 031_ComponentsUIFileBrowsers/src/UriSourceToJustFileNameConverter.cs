/*
 * Value converter that shows a Uri as its file name, dropping the extension when FileBrowser
 * reports it as hidden; one-way only.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.IO;

namespace Components.UI.FileBrowsers
{
    public class UriSourceToJustFileNameConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a Uri, including the unset value, shows as an empty string.
            // Extensions are compared lower-case with their leading dot, as Path.GetExtension
            // returns them, so Take1.MOV is checked as .mov and shows as Take1 when hidden,
            // otherwise as Take1.MOV.
            if (value != DependencyProperty.UnsetValue && value is Uri)
            {
                //First check if this extension is one of the extensions that are supposed to be hidden
                if ((FileBrowser.ListOfHiddenExtensions.Count() > 0) && FileBrowser.ListOfHiddenExtensions.Contains(Path.GetExtension((value as Uri).LocalPath).ToLower()))
                    return Path.GetFileNameWithoutExtension((value as Uri).LocalPath);

                //If not check if hidden flag is on
                if(FileBrowser.FilterHiddenExtensions(Path.GetExtension((value as Uri).LocalPath).ToLower()))
                    return Path.GetFileNameWithoutExtension((value as Uri).LocalPath);

                return Path.GetFileName((value as Uri).LocalPath);
            }
            return string.Empty;
        }
        /// <summary>
        /// Converting back is not supported and always throws, so bindings must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
