/*
 * Toggle button used in a crosspoint row. Its IsSelected property drives its checked, lit state.
 * Its ColumnId string is what the owning row matches against the current selection when it decides
 * which button to light.
 */
namespace Components.UI.Switcher
{
    using System;
    using System.Windows;
    using Components.UI.Styles;

    public class CrosspointButton : OnyxToggleButton
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Boolean), typeof(CrosspointButton), new PropertyMetadata(false, OnIsSelectedPropertyChanged));

        public Boolean IsSelected { get { return (Boolean)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }

        /// <summary>
        /// Copies every IsSelected change into IsChecked, so a selection set in code shows up as
        /// the button's checked state.
        /// </summary>
        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CrosspointButton)d).IsChecked = (Boolean)e.NewValue;
        }

        public static readonly DependencyProperty ColumnIdProperty = DependencyProperty.Register("ColumnId", typeof(String), typeof(CrosspointButton), new PropertyMetadata(null));

        public String ColumnId { get { return (string)GetValue(ColumnIdProperty); } set { SetValue(ColumnIdProperty, value); } }

        /// <summary>
        /// Runs whenever the pressed state changes. On a selected button, IsChecked is forced back
        /// to true, so pressing it cannot turn it off.
        /// </summary>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsSelected == true)
            {
                IsChecked = true;
            }
        }
    }
}
