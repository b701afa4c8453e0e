/*
 * Hosts a collection of preset configurations and a gear toggle that opens a configuration popup.
 * Once loaded outside the designer, it listens for loss of focus, keyboard focus or mouse capture
 * and unchecks the gear only when the pointer lies outside the control's bounds. Mouse-downs
 * inside the popup are marked handled so they stop there.
 */
using Components.UI.Styles;
using Framework.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Record.Transcoding.Controls
{
    public partial class TranscodeConfigurationControl : UserControl
    {
        /// <summary>
        /// The default collection in the metadata is created once and shared by every instance that
        /// never sets this property.
        /// </summary>
        public static readonly DependencyProperty TranscodingConfigurationsProperty = DependencyProperty.Register("TranscodingConfigurations", typeof(ObservableCollection<PresetConfiguration>), typeof(TranscodeConfigurationControl), new PropertyMetadata(new ObservableCollection<PresetConfiguration>()));
        public ObservableCollection<PresetConfiguration> TranscodingConfigurations {
            get { return (ObservableCollection<PresetConfiguration>)GetValue(TranscodingConfigurationsProperty); }
            set { SetValue(TranscodingConfigurationsProperty, value); }
        }

        public TranscodeConfigurationControl()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            // In design mode the handlers are never attached.
            if (!DesignerProperties.GetIsInDesignMode(this))
                this.Loaded += OnLoaded;
            base.OnInitialized(e);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means the handlers are attached once, even if Loaded fires
            // again.
            this.Loaded -= OnLoaded;

            this.LostFocus += OnLostFocus;
            this.LostKeyboardFocus += OnLostKeyboardFocus;
            this.LostMouseCapture += OnLostMouseCapture;
            this.Configuration_pu.MouseDown += OnConfigurationPopupMouseDown;
        }
        void OnConfigurationPopupMouseDown(Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        void OnLostFocus(Object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }
        void OnLostKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
        {
            ClosePopup();
        }
        void OnLostMouseCapture(Object sender, MouseEventArgs e)
        {
            ClosePopup();
        }
        private void ClosePopup()
        {
            // The position is relative to this control, so inside means X in 0..Width and Y in
            // 0..Height. For example, X = -3 or Y = Height + 1 unchecks the gear, while a point
            // within both ranges leaves the popup open.
            var position = Mouse.GetPosition(this);
            if (position.X < 0.0 || position.X > this.RenderSize.Width)
                this.ConfigurationGear.IsChecked = false;

            if (position.Y < 0.0 || position.Y > this.RenderSize.Height)
                this.ConfigurationGear.IsChecked = false;
         }
    }
}
