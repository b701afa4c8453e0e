/*
 * User control that edits a Cropping object supplied through the Crop dependency property. The
 * constructor hides the feathering panel unless the edge feathering setting reads exactly "true".
 * Both edit handlers turn on the crop's UI-enabled flag when a slider edit actually changed a
 * value or a delta change arrives. The restore button resets the crop.
 */
using FrameWork.Versions.CLR;
using Framework.UI.Video;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Macros;

namespace Components.UI.VideoControls
{
    public partial class Crop2 : UserControl
    {
        public static readonly DependencyProperty CropProperty =
            DependencyProperty.Register("Crop", typeof(Cropping),
            typeof(Crop2), new UIPropertyMetadata(null));

        
        public Cropping Crop
        {
            get { return (Cropping)GetValue(CropProperty); }
            set { SetValue(CropProperty, value); }
        }


        public Crop2()
        {
            this.InitializeComponent();

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // This is an exact string match, so any other value, including "True", collapses
            // Feather_stack.
            if (!Access.Setting("/features/edge_feathering").Equals("true"))
                Feather_stack.Visibility = System.Windows.Visibility.Collapsed;

        }


        private void OnLoaded ( object sender, EventArgs e )
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

        }


        private void OnCropFinishedEditing ( object sender, Controls.TextSliderFinishedEditingEventArgs e )
        {
            // Crop must be set before these handlers fire, because they dereference it without a
            // null check.
            if (e.ValueChanged && !Crop.IsUiEnabled)
                Crop.IsUiEnabled = true; 
        }

        void OnCropDeltaChanged(object sender, EventArgs e)
        {
            if (!Crop.IsUiEnabled)
                Crop.IsUiEnabled = true;
        }

        private void RestoreDefaults( object sender, RoutedEventArgs e )
        {
            Crop.RestoreDefaults( false );
        }
    }
}
