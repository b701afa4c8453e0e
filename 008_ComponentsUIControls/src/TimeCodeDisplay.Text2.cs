using System.Windows;

namespace Components.UI.Controls
{
    public partial class TimeCodeDisplay
    {
        /// <summary>A second line of text that goes with the time code, such as the name of the clip or card it counts.</summary>
        public static readonly DependencyProperty Text2Property =
            DependencyProperty.Register("Text2", typeof(string), typeof(TimeCodeDisplay), new PropertyMetadata(""));

        public string Text2
        {
            get { return (string)GetValue(Text2Property); }
            set { SetValue(Text2Property, value); }
        }
    }
}
