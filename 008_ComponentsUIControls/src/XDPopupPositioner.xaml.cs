/*
 * Registers an Enabled dependency property that defaults to true and has a change callback with an
 * empty body. Outside design mode the control hooks its own Initialized and Unloaded events;
 * OnInitialized does nothing, and unloading detaches both handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;

namespace Components.UI.Controls
{
    public partial class XDPopupPositioner : UserControl
    {
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register(
                  "Enabled",
                  typeof(bool),
                  typeof(XDPopupPositioner),
                  new UIPropertyMetadata(true, EnabledStateChanged)
        );

        public bool Enabled
        {
            get { return (bool)GetValue(EnabledProperty); }
            set { SetValue(EnabledProperty, value); }
        }

        public XDPopupPositioner()
        {
            // Both handlers are attached before InitializeComponent, so Initialized raised during
            // it still reaches OnInitialized.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Initialized += new EventHandler(OnInitialized);
                Unloaded += new RoutedEventHandler(OnUnloaded);
            }

            InitializeComponent();
        }

        public static void EnabledStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void OnInitialized(object sender, EventArgs e)
        {
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so a later reload raises neither event here.
            this.Initialized -= OnInitialized;
            this.Unloaded -= OnUnloaded;
        }
    }
}
