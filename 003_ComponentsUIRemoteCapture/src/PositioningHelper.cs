/*
 * Extension methods used by DSKPositioningControl to keep slider and spinner values inside their
 * ranges. The position getters clamp a spinner value to its slider's range, and
 * LimitRotationSpinner wraps a rotation axis around when it passes an end. LimitCrop and
 * LimitTextSlider clamp the slider's own value.
 */
using Components.UI.Controls;
using System;
using System.Windows;

namespace Components.UI.RemoteCapture
{
    public static class PositioningHelper
    {
        /// <summary>
        /// The slider range is in percent and the spinner in fractions, so the bounds are divided
        /// by 100. With PosX at -100 to 100, 1.2345 becomes 1.0 and 0.12345 becomes 0.123.
        /// </summary>
        public static double GetXPosition(this DSKPositioningControl ps)
        {
            if (ps.Position_Spinner.XValue < ps.PosX.Minimum / 100.0)
                return ps.PosX.Minimum / 100.0;
            if (ps.Position_Spinner.XValue > ps.PosX.Maximum / 100.0)
                return ps.PosX.Maximum/100.0;
            return Math.Round(ps.Position_Spinner.XValue, 3);
        }

        public static double GetYPosition(this DSKPositioningControl ps)
        {
            if (ps.Position_Spinner.YValue < ps.PosY.Minimum / 100.0)
                return (ps.PosY.Minimum / 100.0);
            if (ps.Position_Spinner.YValue > ps.PosY.Maximum / 100.0)
                return (ps.PosY.Maximum / 100.0);
            return Math.Round(ps.Position_Spinner.YValue, 3);
        }

        /// <summary>
        /// Changes only the axis whose name matches the slider, and only when Wrap is on. With a
        /// range of -180 to 180, a Z of 181 becomes -180 and -181 becomes 180.
        /// </summary>
        public static void LimitRotationSpinner(this TextSlider ts, QuadSpinner qs)
        {
            // Wrap values are set in the main control for each TextSlider
            // and therefore are accessed by name here.
            if (ts.Wrap && qs.XValue > ts.Maximum && ts.Name.Equals("RotX"))
                qs.XValue = ts.Minimum;
            else if (ts.Wrap && qs.XValue < ts.Minimum && ts.Name.Equals("RotX"))
                qs.XValue = ts.Maximum;
            if (ts.Wrap && qs.YValue > ts.Maximum && ts.Name.Equals("RotY"))
                qs.YValue = ts.Minimum;
            else if (ts.Wrap && qs.YValue < ts.Minimum && ts.Name.Equals("RotY"))
                qs.YValue = ts.Maximum;
            if (ts.Wrap && qs.ZValue > ts.Maximum && ts.Name.Equals("RotZ"))
                qs.ZValue = ts.Minimum;
            else if (ts.Wrap && qs.ZValue < ts.Minimum && ts.Name.Equals("RotZ"))
                qs.ZValue = ts.Maximum;
        }

        /// <summary>
        /// Clamps the value to the slider's range; a value already in range is left unchanged.
        /// </summary>
        public static void LimitCrop(this Controls.TextSlider ts)
        {
            if (ts.Value > ts.Maximum)
            {
                ts.Value = ts.Maximum;
                return;
            }
            else if (ts.Value < ts.Minimum)
            {
                ts.Value = ts.Minimum;
                return;
            }
        }

        /// <summary>
        /// Returns true only when the value was out of range and has been set to the nearest end;
        /// DSKPositioningControl stops handling the change when this is true.
        /// </summary>
        public static bool LimitTextSlider(this TextSlider ts)
        {
            bool bLimitSet = false;
            if (ts.Value > ts.Maximum)
            {
                    ts.Value = ts.Maximum;
                    bLimitSet = true;
            }
            else if (ts.Value < ts.Minimum)
            {
                    ts.Value = ts.Minimum;
                    bLimitSet = true;
            }
            return bLimitSet;
        }
    }
}
