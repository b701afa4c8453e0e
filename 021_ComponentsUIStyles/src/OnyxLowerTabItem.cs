using System.Windows;

namespace Components.UI.Styles
{
    /// <summary>
    /// Tab item of the lower tab panes; it also marks the tab that stays selected behind another pane.
    /// </summary>
    public class OnyxLowerTabItem : OnyxTabItem
    {
        public static readonly DependencyProperty IsSelectedInBackgroundProperty = DependencyProperty.Register("IsSelectedInBackground", typeof(bool), typeof(OnyxLowerTabItem), new PropertyMetadata(false));

        public bool IsSelectedInBackground
        {
            get { return (bool)GetValue(IsSelectedInBackgroundProperty); }
            set { SetValue(IsSelectedInBackgroundProperty, value); }
        }
    }
}
