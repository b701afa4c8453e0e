/*
 * Reads and writes crop, feathering, animation smoothness and speed, and position tracking for two
 * kinds of layer of a simulated input. The four Source ABCD layers (source_a to source_d) are
 * reached by casting DynSimInp to IMESimulatedInput. The DSK layers are the first four entries of
 * DynSimInp.overlay. Every method takes a 1-based index from 1 to 4. Setters pass the matching
 * Position to a private Update helper, which compares each field and brackets only changed writes
 * with BeginChanges/FinishChanges. A bad index calls Switcher.DebuggerBreak in most paths and
 * yields false or 0.0. Tracking setters resolve DDR columns to their physical source through
 * Switcher.TheColumnList.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FrameWork.Communication.CLR.Client;
using FrameWork.Data.CLR;
using FrameWork.Databinding;
using FrameWork.UI.CLR.Debug;
using FrameWork.UI.CLR.Styles;
using FrameWork.UI.CLR.VideoControls;
using FrameWork.UI.CLR.VideoControls.Services;
using Components.UI.CG.Controls;
using Components.UI.CG.CGClient;
using Components.UI.Config;
using Components.UI.FileBrowsers;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Layouts;
using Components.UI.WindowedControls.Controls;
using Components.UI.WindowedControls.Elements;
using Components.UI.WindowedControls.Elements.Buttons;
using Components.UI.WindowedControls.Elements.Symbols;
using Framework.Debug.CLR.Client;
using Framework.UI;
using Framework.UI.CLR;
using Framework.UI.CLR.Elements;
using Framework.UI.CLR.WindowedControls.Controls;
using Framework.UI.CLR.WindowedControls.Elements;
using Framework.UI.CLR.WindowedControls.Elements.Containers;
using Framework.UI.CLR.WindowedControls.Elements.Symbols;
using Framework.UI.Components.Video;
using Framework.UI.Localization;
using Processing.Text.CLR.Client;
using Types;
using WindowsInput;
using VirtualKeyCode = WindowsInput.Native.VirtualKeyCode;
using Framework.UI.CLR.Styles;
using FrameWork.UI.CLR.Styles;
using FrameWork.Versions.CLR.Client.Primitives;
using Constants = Components.UI.Switcher.Interfaces.Constants;
using Types.Versions.Base;
using Framework.Versions.Base.CLR.Client.Primitives;
using Components.UI.Switcher.SimulatedInputNS;

namespace Components.UI.Switcher
{
    public partial class SimulatedInputData
    {
        #region Source ABCD
        /// <summary>
        /// Takes crop and feathering in percent and maps index 1..4 to source_a..source_d. It
        /// returns true whenever the index is valid, even if every value was out of range or
        /// unchanged and nothing was written. Index 0 or below, or a call made while bIsMain is
        /// set, breaks into the debugger and returns false.
        /// </summary>
        internal bool SetSourceABCDCropByIndex(int iIndex, double dCropTop, double dCropLeft, double dCropBottom, double dCropRight, double dFeathering)
        {
            // Source ABCD layers exist only on non-main inputs, so a main input is refused here
            // before any cast is tried.
            if (iIndex > 0 && !bIsMain)
            {
                if (iIndex == 1)
                {
                    // The cast throws InvalidCastException if DynSimInp is not an
                    // IMESimulatedInput, so this path relies on the non-main check above.
                    var source_a = ((IMESimulatedInput)DynSimInp).source_a;
                    // Percent is turned into a fraction here, before the helper range-checks it.
                    // For example, a top crop of 25 arrives as 0.25.
                    UpdateSourceABCDCrap(dCropTop / 100.0, dCropLeft / 100.0, dCropBottom / 100.0, dCropRight / 100.0, dFeathering / 100.0, source_a);
                    return true;
                }
                if (iIndex == 2)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    var source_b = meInput.source_b;
                    UpdateSourceABCDCrap(dCropTop / 100.0, dCropLeft / 100.0, dCropBottom / 100.0, dCropRight / 100.0, dFeathering / 100.0, source_b);
                    return true;
                }
                if (iIndex == 3)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    var source_c = meInput.source_c;
                    UpdateSourceABCDCrap(dCropTop / 100.0, dCropLeft / 100.0, dCropBottom / 100.0, dCropRight / 100.0, dFeathering / 100.0, source_c);
                    return true;
                }
                if (iIndex == 4)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    var source_d = meInput.source_d;
                    UpdateSourceABCDCrap(dCropTop / 100.0, dCropLeft / 100.0, dCropBottom / 100.0, dCropRight / 100.0, dFeathering / 100.0, source_d);
                    return true;
                }
                // Indexes above 4 break into the debugger and then fall through to the shared
                // false return.
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return false;
        }

        /// <summary>
        /// Works on fractions: each value is accepted only within -0.05 to 1.0, and only if it
        /// differs from the stored one. For example, -5% becomes -0.05 and is stored, while -6%
        /// becomes -0.06 and is skipped without any signal. Each field that changes gets its own
        /// BeginChanges/FinishChanges pair, so one call can open up to six change brackets.
        /// </summary>
        private void UpdateSourceABCDCrap(double dCropTop, double dCropLeft, double dCropBottom, double dCropRight, double dFeathering, SourceABCD srcABCD)
        {
            if (srcABCD.position.crop_top != dCropTop && dCropTop <= 1.0 && dCropTop >= -0.05)
            {
                // The bracket wraps only this one assignment. An unchanged or rejected field
                // therefore causes no change notification at all.
                BeginChanges();
                srcABCD.position.crop_top = dCropTop;
                FinishChanges();
            }
            if (srcABCD.position.crop_left != dCropLeft && dCropLeft <= 1.0 && dCropLeft >= -0.05)
            {
                BeginChanges();
                srcABCD.position.crop_left = dCropLeft;
                FinishChanges();
            }
            if (srcABCD.position.crop_bottom != dCropBottom && dCropBottom <= 1.0 && dCropBottom >= -0.05)
            {
                BeginChanges();
                srcABCD.position.crop_bottom = dCropBottom;
                FinishChanges();
            }
            if (srcABCD.position.crop_right != dCropRight && dCropRight <= 1.0 && dCropRight >= -0.05)
            {
                BeginChanges();
                srcABCD.position.crop_right = dCropRight;
                FinishChanges();
            }
            // The single feathering value feeds both the horizontal and the vertical smoothing
            // fields.
            if (srcABCD.position.crop_smooth_horizontal != dFeathering && dFeathering <= 1.0 && dFeathering >= -0.05)
            {
                BeginChanges();
                srcABCD.position.crop_smooth_horizontal = dFeathering;
                FinishChanges();
            }
            // The vertical field has a lower bound of 0.0 where the others allow -0.05. A
            // feathering of -3% (-0.03) therefore updates horizontal smoothing but leaves vertical
            // smoothing as it was.
            if (srcABCD.position.crop_smooth_vertical != dFeathering && dFeathering <= 1.0 && dFeathering >= 0.0)
            {
                BeginChanges();
                srcABCD.position.crop_smooth_vertical = dFeathering;
                FinishChanges();
            }
        }

        /// <summary>
        /// Passes dSmooth through unchanged, with no range check. The default of -1.0 is written
        /// like any other value. Index and bIsMain handling match the crop setter: 1..4 return
        /// true, and anything else returns false.
        /// </summary>
        internal bool SetSourceABCDAnimPosSmoothnessByIndex(int iIndex, double dSmooth = -1.0)
        {
            if (iIndex > 0 && !bIsMain)
            {
                if (iIndex == 1)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_a.position;
                    UpdateSrcABCDSmooth(dSmooth, position);
                    return true;
                }
                if (iIndex == 2)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_b.position;
                    UpdateSrcABCDSmooth(dSmooth, position);
                    return true;
                }
                if (iIndex == 3)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_c.position;
                    UpdateSrcABCDSmooth(dSmooth, position);
                    return true;
                }
                if (iIndex == 4)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_d.position;
                    UpdateSrcABCDSmooth(dSmooth, position);
                    return true;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return false;
        }

        /// <summary>
        /// Writes only when the new value differs from the stored one, so repeating the same value
        /// does not open a change bracket.
        /// </summary>
        private void UpdateSrcABCDSmooth(double dSmooth, Position position)
        {
            if (position.smooth != dSmooth)
            {
                BeginChanges();
                position.smooth = dSmooth;
                FinishChanges();
            }
        }

        /// <summary>
        /// If speed is finite, the smoothness is capped at its absolute value. For example, value
        /// 0.8 with speed -0.5 gives min(0.5, 0.8) = 0.5. A null, NaN or infinite speed leaves
        /// value as given.
        /// </summary>
        public bool SetSrcABCDSmooth(int index, double value, double? speed = null)
        {
            double val = value;
            if (speed.HasValue && !double.IsInfinity(speed.Value) && !double.IsNaN(speed.Value))
            {
                val = Math.Min(Math.Abs(speed.Value), val);
            }

            // The setter's result is discarded, so this method returns true even for a rejected
            // index or a main input.
            SetSourceABCDAnimPosSmoothnessByIndex(index, val);
            return true;
        }

        /// <summary>
        /// Reads smoothness for Source ABCD index 1..4. Unlike the setters it does not check
        /// bIsMain, so the cast is attempted on main inputs too. A bad index returns 0.0 and never
        /// null, so callers cannot tell it apart from a real zero.
        /// </summary>
        public double? GetAnimPosSmoothnessForSourceABCDByIndex(int iIndex)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1)
                {
                    return ((IMESimulatedInput)DynSimInp).source_a.position.smooth;
                }
                if (iIndex == 2)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    return meInput.source_b.position.smooth;
                }
                if (iIndex == 3)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    return meInput.source_c.position.smooth;
                }
                if (iIndex == 4)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    return meInput.source_d.position.smooth;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return 0.0;
        }

        /// <summary>
        /// A speed of 0 or ±Infinity is replaced by 1000.0 before use. NaN and negative speeds are
        /// not caught by this test and pass through to the helper.
        /// </summary>
        internal bool SetSourceABCDAnimPosSpeedByIndex(int iIndex, double dSpeed = 1000.0)
        {
            if (dSpeed == 0.0 || double.IsInfinity(dSpeed))
            {
                dSpeed = 1000.0;
            }
            if (iIndex > 0 && !bIsMain)
            {
                if (iIndex == 1)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_a.position;
                    UpdateSrcABCDSpeed(dSpeed, position);
                    return true;
                }
                if (iIndex == 2)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_b.position;
                    UpdateSrcABCDSpeed(dSpeed, position);
                    return true;
                }
                if (iIndex == 3)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_c.position;
                    UpdateSrcABCDSpeed(dSpeed, position);
                    return true;
                }
                if (iIndex == 4)
                {
                    var position = ((IMESimulatedInput)DynSimInp).source_d.position;
                    UpdateSrcABCDSpeed(dSpeed, position);
                    return true;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return false;
        }

        /// <summary>
        /// Same compare-then-write pattern as the smoothness helper, applied to the speed field.
        /// </summary>
        private void UpdateSrcABCDSpeed(double dSpeed, Position position)
        {
            if (position.speed != dSpeed)
            {
                BeginChanges();
                position.speed = dSpeed;
                FinishChanges();
            }
        }

        /// <summary>
        /// Mirrors the smoothness getter. It has no bIsMain check and returns 0.0 for any index
        /// outside 1..4.
        /// </summary>
        public double? GetAnimPosSpeedForSourceABCDByIndex(int iIndex)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1)
                {
                    return ((IMESimulatedInput)DynSimInp).source_a.position.speed;
                }
                if (iIndex == 2)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    return meInput.source_b.position.speed;
                }
                if (iIndex == 3)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    return meInput.source_c.position.speed;
                }
                if (iIndex == 4)
                {
                    IMESimulatedInput meInput = (IMESimulatedInput)DynSimInp;
                    return meInput.source_d.position.speed;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return 0.0;
        }
        #endregion

        #region DSK's
        /// <summary>
        /// Returns the stored values as fractions (0.25 means 25%), while SetDskCropXYZByIndex
        /// takes percent. Feathering is read from the horizontal field only. On failure every out
        /// value is 0.0 and the result is false.
        /// </summary>
        internal bool GetCropXYZForDSKsByIndex(int iIndex, out double dCropTop, out double dCropLeft, out double dCropBottom, out double dCropRight, out double dFeathering)
        {
            Position position = null;

            if (iIndex > 0)
            {
                // Each index is honoured only if overlay has enough entries. For example, index 3
                // with two overlays leaves position null, giving false without a debugger break.
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    position = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    position = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    position = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    position = DynSimInp.overlay[3].position;
                }
                else if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            if (position != null)
            {
                dCropTop = position.crop_top;
                dCropLeft = position.crop_left;
                dCropBottom = position.crop_bottom;
                dCropRight = position.crop_right;
                dFeathering = position.crop_smooth_horizontal;

                return true;
            }

            // The out parameters must be assigned on every path, so a missing overlay reports
            // zeros alongside the false result.
            dCropTop = 0.0;
            dCropLeft = 0.0;
            dCropBottom = 0.0;
            dCropRight = 0.0;
            dFeathering = 0.0;

            return false;
        }

        /// <summary>
        /// Unlike the Source ABCD setter, this one passes percent straight through for the helper
        /// to scale, and it does not check bIsMain. It returns true once an existing overlay is
        /// found, whether or not any field changed.
        /// </summary>
        internal bool SetDskCropXYZByIndex(int iIndex, double dCropTop, double dCropLeft, double dCropBottom, double dCropRight, double dFeathering)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var position = DynSimInp.overlay[0].position;
                    UpdateDskCrap(dCropTop, dCropLeft, dCropBottom, dCropRight, dFeathering, position);
                    return true;
                }
                if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var position = DynSimInp.overlay[1].position;
                    UpdateDskCrap(dCropTop, dCropLeft, dCropBottom, dCropRight, dFeathering, position);
                    return true;
                }
                if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var position = DynSimInp.overlay[2].position;
                    UpdateDskCrap(dCropTop, dCropLeft, dCropBottom, dCropRight, dFeathering, position);
                    return true;
                }
                if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var position = DynSimInp.overlay[3].position;
                    UpdateDskCrap(dCropTop, dCropLeft, dCropBottom, dCropRight, dFeathering, position);
                    return true;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            return false;
        }

        /// <summary>
        /// Range-checks the raw percent values (-50 to 100) and compares and stores them divided by
        /// 100. For example, 40 is compared against 0.4 and stored as 0.4, while -60 is skipped.
        /// This lower limit allows -0.5 as a fraction, wider than the -0.05 used for Source ABCD
        /// layers.
        /// </summary>
        private void UpdateDskCrap(double dCropTop, double dCropLeft, double dCropBottom, double dCropRight, double dFeathering, Position position)
        {
            if (position.crop_top != dCropTop / 100.0 && dCropTop <= 100.0 && dCropTop >= -50.0)
            {
                BeginChanges();
                position.crop_top = dCropTop / 100.0;
                FinishChanges();
            }
            if (position.crop_left != dCropLeft / 100.0 && dCropLeft <= 100.0 && dCropLeft >= -50.0)
            {
                BeginChanges();
                position.crop_left = dCropLeft / 100.0;
                FinishChanges();
            }
            if (position.crop_bottom != dCropBottom / 100.0 && dCropBottom <= 100.0 && dCropBottom >= -50.0)
            {
                BeginChanges();
                position.crop_bottom = dCropBottom / 100.0;
                FinishChanges();
            }
            if (position.crop_right != dCropRight / 100.0 && dCropRight <= 100.0 && dCropRight >= -50.0)
            {
                BeginChanges();
                position.crop_right = dCropRight / 100.0;
                FinishChanges();
            }
            if (position.crop_smooth_horizontal != dFeathering / 100.0 && dFeathering <= 100.0 && dFeathering >= -50.0)
            {
                BeginChanges();
                position.crop_smooth_horizontal = dFeathering / 100.0;
                FinishChanges();
            }
            // As with Source ABCD layers, negative feathering updates only the horizontal
            // smoothing field.
            if (position.crop_smooth_vertical != dFeathering / 100.0 && dFeathering <= 100.0 && dFeathering >= 0.0)
            {
                BeginChanges();
                position.crop_smooth_vertical = dFeathering / 100.0;
                FinishChanges();
            }
        }

        /// <summary>
        /// Sets or clears tracking on a Source ABCD layer. It has the same index and bIsMain rules
        /// as the other Source ABCD setters, and returns true for index 1..4 whether or not
        /// track_from changed.
        /// </summary>
        internal bool SetTrackingSourceForSourceABCDByIndex(int iIndex, bool bIsTrackEnabled, int iTrackingSource)
        {
            if (iIndex > 0 && !bIsMain)
            {
                if (iIndex == 1)
                {
                    var position = ( (IMESimulatedInput)DynSimInp ).source_a.position;
                    UpdateSrcABCDTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex == 2)
                {
                    var position = ( (IMESimulatedInput)DynSimInp ).source_b.position;
                    UpdateSrcABCDTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex == 3)
                {
                    var position = ( (IMESimulatedInput)DynSimInp ).source_c.position;
                    UpdateSrcABCDTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex == 4)
                {
                    var position = ( (IMESimulatedInput)DynSimInp ).source_d.position;
                    UpdateSrcABCDTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            return false;
        }

        /// <summary>
        /// track_from holds -1 when tracking is off, and otherwise the source being followed. The
        /// change test compares against the column index as passed in, before any DDR substitution.
        /// If a DDR's physical source differs from that index, each repeat call with the same
        /// arguments writes again.
        /// </summary>
        private void UpdateSrcABCDTracking(bool bIsTrackEnabled, int iTrackingSource, Position position)
        {
            if (position.track_from != (bIsTrackEnabled ? iTrackingSource : -1))
            {
                if (bIsTrackEnabled)
                {
                    // When tracking is enabled and the column is a DDR, its current physical
                    // source is stored instead of the column index. If the DDR has no physical
                    // source, or the column is not found or is another type, the column index is
                    // kept.
                    Column trackingColumn = Switcher.TheColumnList.GetColumnByColumnIndex(iTrackingSource);
                    if (trackingColumn != null && trackingColumn.Type == Constants.ColumnType.DDR)
                    {
                        if (trackingColumn.CurrentPhysicalSource != null)
                        {
                            iTrackingSource = trackingColumn.CurrentPhysicalSource.Value;
                        }
                    }
                }

                BeginChanges();
                // Disabling ignores iTrackingSource and stores -1.
                position.track_from = bIsTrackEnabled ? iTrackingSource : -1;
                FinishChanges();
            }
        }

        /// <summary>
        /// Returns track_from as stored: -1 when tracking is off, or a DDR's physical source rather
        /// than the column index that was requested. On failure the out value is 0 and the result
        /// is false.
        /// </summary>
        internal bool GetTrackingSourceForDSKsByIndex(int iIndex, out int iTrackingSource)
        {
            Position position = null;

            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    position = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    position = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    position = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    position = DynSimInp.overlay[3].position;
                }
                else if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            if (position != null)
            {
                iTrackingSource = position.track_from;
                return true;
            }

            iTrackingSource = 0;

            return false;
        }

        /// <summary>
        /// The DSK form of the tracking setter. It needs an existing overlay for the index, but it
        /// does not check bIsMain.
        /// </summary>
        internal bool SetDskTrackingSourceByIndex(int iIndex, bool bIsTrackEnabled, int iTrackingSource)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var position = DynSimInp.overlay[0].position;
                    UpdateDskTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var position = DynSimInp.overlay[1].position;
                    UpdateDskTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var position = DynSimInp.overlay[2].position;
                    UpdateDskTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var position = DynSimInp.overlay[3].position;
                    UpdateDskTracking(bIsTrackEnabled, iTrackingSource, position);
                    return true;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            return false;
        }

        /// <summary>
        /// Same logic as UpdateSrcABCDTracking: compare against the requested value, resolve a DDR
        /// column to its current physical source, then store the result or -1.
        /// </summary>
        private void UpdateDskTracking(bool bIsTrackEnabled, int iTrackingSource, Position position)
        {
            if (position.track_from != (bIsTrackEnabled ? iTrackingSource : -1))
            {
                if (bIsTrackEnabled)
                {
                    Column trackingColumn = Switcher.TheColumnList.GetColumnByColumnIndex(iTrackingSource);
                    if (trackingColumn != null && trackingColumn.Type == Constants.ColumnType.DDR)
                    {
                        if (trackingColumn.CurrentPhysicalSource != null)
                        {
                            iTrackingSource = trackingColumn.CurrentPhysicalSource.Value;
                        }
                    }
                }

                BeginChanges();
                position.track_from = bIsTrackEnabled ? iTrackingSource : -1;
                FinishChanges();
            }
        }

        /// <summary>
        /// Unlike the crop and tracking getters, an index above 4 here returns false with Smooth =
        /// 0.0 and no debugger break. Only an index of 0 or below breaks.
        /// </summary>
        internal bool GetDSKAnimPosSmoothnessByIndex(int iIndex, out double Smooth)
        {
            Position position = null;

            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    position = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    position = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    position = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    position = DynSimInp.overlay[3].position;
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            if (position != null)
            {
                Smooth = position.smooth;

                return true;
            }

            Smooth = 0.0;

            return false;
        }

        /// <summary>
        /// Writes smoothness to an existing overlay with no range check, so the default -1.0 is
        /// stored as given. Indexes above 4 return false without breaking.
        /// </summary>
        internal bool SetDSKAnimPosSmoothnessByIndex(int iIndex, double Smooth = -1.0)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var position = DynSimInp.overlay[0].position;
                    UpdateDskPosSmooth(Smooth, position);
                    return true;
                }
                if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var position = DynSimInp.overlay[1].position;
                    UpdateDskPosSmooth(Smooth, position);
                    return true;
                }
                if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var position = DynSimInp.overlay[2].position;
                    UpdateDskPosSmooth(Smooth, position);
                    return true;
                }
                if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var position = DynSimInp.overlay[3].position;
                    UpdateDskPosSmooth(Smooth, position);
                    return true;
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            return false;
        }

        /// <summary>
        /// Writes only when the value differs from the stored smoothness.
        /// </summary>
        private void UpdateDskPosSmooth(double Smooth, Position position)
        {
            if (position.smooth != Smooth)
            {
                BeginChanges();
                position.smooth = Smooth;
                FinishChanges();
            }
        }

        /// <summary>
        /// Caps smoothness at the absolute finite speed in the same way as SetSrcABCDSmooth. It
        /// discards the setter's result, so it returns true even when no overlay exists for the
        /// index.
        /// </summary>
        public bool SetDskPosSmooth(int index, double value, double? speed = null)
        {
            double val = value;
            if (speed.HasValue && !double.IsInfinity(speed.Value) && !double.IsNaN(speed.Value))
            {
                val = Math.Min(Math.Abs(speed.Value), val);
            }

            SetDSKAnimPosSmoothnessByIndex(index, val);
            return true;
        }

        /// <summary>
        /// Returns 0.0 rather than null when the index is out of range or the overlay is missing.
        /// Only an index above 4 or below 1 breaks into the debugger.
        /// </summary>
        public double? GetAnimPosSmoothnessForDSKsByIndex(int iIndex)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    return DynSimInp.overlay[0].position.smooth;
                }
                if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    return DynSimInp.overlay[1].position.smooth;
                }
                if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    return DynSimInp.overlay[2].position.smooth;
                }
                if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    return DynSimInp.overlay[3].position.smooth;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return 0.0;
        }

        /// <summary>
        /// Reads speed with the same rules as GetDSKAnimPosSmoothnessByIndex: out value 0.0 and
        /// false on a miss, and a debugger break only for an index of 0 or below.
        /// </summary>
        internal bool GetDSKAnimPosSpeedByIndex(int iIndex, out double Speed)
        {
            Position position = null;

            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    position = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    position = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    position = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    position = DynSimInp.overlay[3].position;
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            if (position != null)
            {
                Speed = position.speed;

                return true;
            }

            Speed = 0.0;

            return false;
        }

        /// <summary>
        /// As with Source ABCD layers, a speed of 0 or ±Infinity becomes 1000.0, while NaN and
        /// negative values pass through. Indexes above 4 return false without breaking.
        /// </summary>
        internal bool SetDSKAnimPosSpeedByIndex(int iIndex, double Speed = 1000.0)
        {
            if (Speed == 0.0 || double.IsInfinity(Speed))
            {
                Speed = 1000.0;
            }
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var position = DynSimInp.overlay[0].position;
                    UpdateDskPosSpeed(Speed, position);
                    return true;
                }
                if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var position = DynSimInp.overlay[1].position;
                    UpdateDskPosSpeed(Speed, position);
                    return true;
                }
                if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var position = DynSimInp.overlay[2].position;
                    UpdateDskPosSpeed(Speed, position);
                    return true;
                }
                if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var position = DynSimInp.overlay[3].position;
                    UpdateDskPosSpeed(Speed, position);
                    return true;
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }

            return false;
        }

        /// <summary>
        /// Writes only when the value differs from the stored speed.
        /// </summary>
        private void UpdateDskPosSpeed(double Speed, Position position)
        {
            if (position.speed != Speed)
            {
                BeginChanges();
                position.speed = Speed;
                FinishChanges();
            }
        }

        /// <summary>
        /// Returns 0.0 when the index or overlay is invalid, and breaks into the debugger for an
        /// index outside 1..4.
        /// </summary>
        public double? GetAnimPosSpeedForDSKsByIndex(int iIndex)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    return DynSimInp.overlay[0].position.speed;
                }
                if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    return DynSimInp.overlay[1].position.speed;
                }
                if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    return DynSimInp.overlay[2].position.speed;
                }
                if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    return DynSimInp.overlay[3].position.speed;
                }
                if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            return 0.0;
        }
        #endregion

        /// <summary>
        /// Maps an internal switcher module id to a column's Id. A null or empty ID is looked up as
        /// Default instead. If no column matches, Default itself is returned, so the result is
        /// never null unless Default or the column's Id is.
        /// </summary>
        private string GetInputNameFromInputInt(string ID, string Default = "DDR1")
        {
            Column column = Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(String.IsNullOrEmpty(ID) ? Default : ID);
            if(column == null)
            {
                return Default;
            }
            return column.Id;
        }
    }
}
