/*
 * Code-behind for a zoom preset thumbnail: the constructor gives the live-set image a
 * scale-then-translate render transform, and the control keeps thirteen internal doubles for
 * starting and ending scales and offsets, size, aspect ratio and real scale factors, which
 * ClearOutFields resets together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Components.UI.WindowedControls.Framework;
using Framework.UI.Api;
using Framework.UI.Localization;
using Framework.UI.Styles;
using Framework.UI.Video.Switcher.DisplaySettings;
using Framework.UI.Video;
using Framework.UI.Preferences;
using System.Windows.Markup;
using Framework.UI.Video.Switcher;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// Interaction logic for ZoomPreset_Thumb.xaml
    /// </summary>
    public partial class ZoomPreset_Thumb : UserControl
    {
        internal double dRealYScaleFactor;
        internal double dRealXScaleFactor;
        internal double dHeight;
        internal double dWidth;
        internal double dAspectRatio;
        internal double dEndingOffsetY;
        internal double dEndingOffsetX;
        internal double dEndingScaleY;
        internal double dEndingScaleX;
        internal double dStartingOffsetY;
        internal double dStartingOffsetX;
        internal double dStartingScaleY;
        internal double dStartingScaleX;

        public ZoomPreset_Thumb()
        {
            InitializeComponent();

            // Order in the group matters: the scale is applied first and the translation after it,
            // so translation offsets are not multiplied by the scale.
            var imageTransformGroup = new TransformGroup();
            var thumbScale = new ScaleTransform();
            imageTransformGroup.Children.Add(thumbScale);
            var thumbTranslate = new TranslateTransform();
            imageTransformGroup.Children.Add(thumbTranslate);
            imageLiveSet.RenderTransform = imageTransformGroup;
        }

        internal void ClearOutFields()
        {
            // Chained assignment sets all thirteen fields to 0.0, the scale and scale-factor
            // fields included, not to 1.
            dRealYScaleFactor = dRealXScaleFactor = dHeight = dWidth
            = dAspectRatio = dEndingOffsetY = dEndingOffsetX = dEndingScaleY = dEndingScaleX
            = dStartingOffsetY = dStartingOffsetX = dStartingScaleY = dStartingScaleX = 0;
        }
    }
}
