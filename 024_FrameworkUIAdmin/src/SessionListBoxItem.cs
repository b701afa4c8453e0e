/*
 * Extends the WPF ListBoxItem with two string dependency properties, SessionName and FormatString,
 * both registered once in the static constructor with an empty-string default. The plain
 * properties just read and write those dependency values, so XAML can bind or style either one
 * like any built-in property.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Framework.UI.Admin
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class SessionListBoxItem : ListBoxItem
    {
        public static DependencyProperty SessionNameProperty;
        public static DependencyProperty FormatStringProperty;

        static SessionListBoxItem()
        {
            // Add the dependency property
            PropertyMetadata SessionNamePropertyMetadata = new PropertyMetadata("");
            // The registered name must match the wrapper property name for XAML to resolve
            // bindings to it.
            SessionNameProperty = DependencyProperty.Register("SessionName", typeof(string), typeof(SessionListBoxItem), SessionNamePropertyMetadata);

            PropertyMetadata FormatNamePropertyMetadata = new PropertyMetadata("");
            FormatStringProperty = DependencyProperty.Register("FormatString", typeof(string), typeof(SessionListBoxItem), FormatNamePropertyMetadata);
        }

        public string SessionName
        {
            get { return (string)GetValue(SessionNameProperty); }
            set { SetValue(SessionNameProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }
    }
}
