/*
 * A MenuItem with a second string header, Header2, which defaults to an empty string. It registers
 * its own default style key, so a style written for TwoHeaderMenuItem is the one applied.
 */
using System.Windows;

namespace Components.UI.Styles
{
    public class TwoHeaderMenuItem : System.Windows.Controls.MenuItem
    {
        public static readonly DependencyProperty Header2Property =
            DependencyProperty.Register("Header2", typeof (string), typeof (TwoHeaderMenuItem), new UIPropertyMetadata(""));

        static TwoHeaderMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (TwoHeaderMenuItem),
                new FrameworkPropertyMetadata(typeof (TwoHeaderMenuItem)));
        }

        public string Header2
        {
            get { return (string) GetValue(Header2Property); }
            set { SetValue(Header2Property, value); }
        }
    }
}
