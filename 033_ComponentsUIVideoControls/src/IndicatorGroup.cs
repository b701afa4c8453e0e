/*
 * Groups six rectangles (an on and an off one each for procamp, live matte and crop) with a
 * Bus_Indicator in one plain holder that has no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Components.UI.VideoControls;

namespace Components.UI.VideoControls
{
    public class IndicatorGroup
    {
        public Rectangle ProcampIndicator { get; set; }
        public Rectangle LiveMatteIndicator { get; set; }
        public Rectangle CropIndicator { get; set; }

        public Rectangle ProcampOffIndicator { get; set; }
        public Rectangle LiveMatteOffIndicator { get; set; }
        public Rectangle CropOffIndicator { get; set; }

        public Bus_Indicator BusIndicator { get; set; }
    }
}
