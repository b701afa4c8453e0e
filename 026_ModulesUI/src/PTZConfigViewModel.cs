/*
 * A WPF dependency object with one Title dependency property that defaults to an empty string, so
 * bindings get change notification through the property system.
 */
using System.Windows;

namespace Modules.UI
{
    public class PTZConfigViewModel : DependencyObject
    {
        #region Title
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(PTZConfigViewModel), new UIPropertyMetadata(string.Empty));
        #endregion
    }
}
