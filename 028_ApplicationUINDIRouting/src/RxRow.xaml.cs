/*
 * Code-behind for a WPF user control that exposes Receivers and ID as dependency properties, so
 * XAML can bind a receiver list and a name to it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections;

namespace Application.UI.NDIRouting
{
    public partial class RxRow : UserControl
    {
        /// <summary>
        /// Typed as IEnumerable so that any collection can be bound.
        /// </summary>
        public static readonly DependencyProperty ReceiversProperty = DependencyProperty.Register("Receivers", typeof(IEnumerable), typeof(RxRow));
        /// <summary>
        /// ID shows 'No name' until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(string), typeof(RxRow), new PropertyMetadata("No name"));

        public RxRow()
        {
            InitializeComponent();
        }

        public IEnumerable Receivers
        {
            get { return (IEnumerable)GetValue(ReceiversProperty); }
            set { SetValue(ReceiversProperty, value); }
        }

        public string ID
        {
            get { return (string)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }

        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
        }
    }
}
