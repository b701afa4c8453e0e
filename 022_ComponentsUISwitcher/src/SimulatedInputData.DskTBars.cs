/*
 * Turns per-element T-bar helpers, which take an eElements key, into named properties for four DSK
 * slots, FTB and BKGD, and adds index-based accessors that map a numeric slot to one of those
 * properties. Each DSK and FTB position and speed property has an internal setter plus a
 * write-only Silent twin that makes the same helper call with a trailing true, and the index
 * methods choose between the two with an IsSilent flag. Which DSK indexes are live depends on
 * iDSKCount, while iFtbIndex gives the index treated as FTB. Two comparison methods read
 * positioning attributes from an XElement and report whether they differ from the position held on
 * DynSimInp for a DSK overlay or for a source A to D.
 */
namespace Components.UI.Switcher
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    public partial class SimulatedInputData
    {
        /**********************PROPERTIES STARTS HERE--------------------------------------------------*/
              
        public double DSK1TBarPosition 
        {
            get
            {
                // The out text filled by GetTBarPosition is discarded and only the numeric
                // position is returned; the DSK2 to DSK4 and FTB position getters below follow the
                // same pattern.
                string strSpeed = String.Empty;
                return GetTBarPosition(eElements.dsk1, out strSpeed);
            }
            // Passes String.Empty as the text argument, so the numeric value is the only input
            // given to SetTBarPosition.
            internal set
            {
                SetTBarPosition(eElements.dsk1, value, String.Empty);
            }
        }
        /// <summary>
        /// Write-only twin of DSK1TBarPosition that makes the identical call with a trailing true;
        /// this is the form the index setters pick when IsSilent is set, and reads still go through
        /// the non-silent property.
        /// </summary>
        internal double DSK1TBarPositionSilent
        {
            set
            {
                SetTBarPosition(eElements.dsk1, value, String.Empty, true);
            }
        }

        public double DSK2TBarPosition
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarPosition(eElements.dsk2, out strSpeed);
            }
            internal set
            {
                SetTBarPosition(eElements.dsk2, value, String.Empty);
            }
        }
        internal double DSK2TBarPositionSilent
        {
            set
            {
                SetTBarPosition(eElements.dsk2, value, String.Empty, true);
            }
        }

        public double DSK3TBarPosition
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarPosition(eElements.dsk3, out strSpeed);
            }
            internal set
            {
                SetTBarPosition(eElements.dsk3, value, String.Empty);
            }
        }
        internal double DSK3TBarPositionSilent
        {
            set
            {
                SetTBarPosition(eElements.dsk3, value, String.Empty, true);
            }
        }

        public double DSK4TBarPosition
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarPosition(eElements.dsk4, out strSpeed);
            }
            internal set
            {
                SetTBarPosition(eElements.dsk4, value, String.Empty);
            }
        }
        internal double DSK4TBarPositionSilent
        {
            set
            {
                SetTBarPosition(eElements.dsk4, value, String.Empty, true);
            }
        }

        /// <summary>
        /// FTB uses the eElements.ftb key and has no fixed slot number; the index methods reach it
        /// only when the requested index equals iFtbIndex.
        /// </summary>
        public double FTBTBarPosition
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarPosition(eElements.ftb, out strSpeed);
            }
            internal set
            {
                SetTBarPosition(eElements.ftb, value, String.Empty);
            }
        }
        internal double FTBTBarPositionSilent
        {
            set
            {
                SetTBarPosition(eElements.ftb, value, String.Empty, true);
            }
        }
        /// <summary>
        /// Maps a 1-based index to a position. Index 1 always resolves to DSK1, and 2 to 4 resolve
        /// only while iDSKCount is large enough. iFtbIndex is tried after them, so a live DSK slot
        /// wins if iFtbIndex ever equals its number. For example, with iDSKCount 2 and iFtbIndex 3,
        /// index 3 skips DSK3 and returns the FTB position. An index of zero or below breaks into
        /// the debugger and returns 0.0. Any other unmatched index returns 0.0 and breaks only when
        /// above 5.
        /// </summary>
        public double GetDSKTBarPositionByIndex(int iIndex)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return 0.0; }
            if (iIndex == 1) { return DSK1TBarPosition; }
            if (iDSKCount > 1 && iIndex == 2) { return DSK2TBarPosition; }
            if (iDSKCount > 2 && iIndex == 3) { return DSK3TBarPosition; }
            if (iDSKCount > 3 && iIndex == 4) { return DSK4TBarPosition; }
            if (iFtbIndex == iIndex) { return FTBTBarPosition; }
            if (iIndex > 5) { Switcher.DebuggerBreak(); }
            return 0.0;
        }
        /// <summary>
        /// Uses the same index mapping as GetDSKTBarPositionByIndex, writing through the Silent
        /// property when IsSilent is true. An index from 1 to 5 that matches nothing is ignored
        /// with no debugger break.
        /// </summary>
        internal void SetDSKTBarPositionByIndex(int iIndex, double value, bool IsSilent = false)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return; }
            if (iIndex == 1) { if (IsSilent) { DSK1TBarPositionSilent = value; } else { DSK1TBarPosition = value; } return; }
            if (iDSKCount > 1 && iIndex == 2) { if (IsSilent) { DSK2TBarPositionSilent = value; } else { DSK2TBarPosition = value; } return; }
            if (iDSKCount > 2 && iIndex == 3) { if (IsSilent) { DSK3TBarPositionSilent = value; } else { DSK3TBarPosition = value; } return; }
            if (iDSKCount > 3 && iIndex == 4) { if (IsSilent) { DSK4TBarPositionSilent = value; } else { DSK4TBarPosition = value; } return; }
            if (iFtbIndex == iIndex) { if (IsSilent) { FTBTBarPositionSilent = value; } else { FTBTBarPosition = value; } return; }
            if (iIndex > 5) { Switcher.DebuggerBreak(); return; }            
        }

        /// <summary>
        /// Unlike the position methods there is no FTB branch, so the FTB index and any DSK index
        /// beyond iDSKCount are dropped without effect or break.
        /// </summary>
        internal void SetDSKTBarBarrierByIndex(int iIndex, double value)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return; }
            if (iIndex == 1) { DSK1TBarBarrier = value; return; }
            if (iDSKCount > 1 && iIndex == 2) { DSK2TBarBarrier = value; return; }
            if (iDSKCount > 2 && iIndex == 3) { DSK3TBarBarrier = value; return; }
            if (iDSKCount > 3 && iIndex == 4) { DSK4TBarBarrier = value; return; }            
        }
        /// <summary>
        /// Returns null for index 0 or below, for a DSK slot beyond iDSKCount and for any other
        /// index including the FTB one, so callers must handle null.
        /// </summary>
        public double? GetDSKTBarBarrierByIndex(int iIndex)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return null; }
            if (iIndex == 1) { return DSK1TBarBarrier; }
            if (iDSKCount > 1 && iIndex == 2) { return DSK2TBarBarrier; }
            if (iDSKCount > 2 && iIndex == 3) { return DSK3TBarBarrier; }
            if (iDSKCount > 3 && iIndex == 4) { return DSK4TBarBarrier; }            
            return null;
        }

        /// <summary>
        /// Clamps the smoothness to the magnitude of a usable speed before storing it, and always
        /// reports true. For example, value 0.8 with speed -0.5 stores Math.Min(0.5, 0.8) = 0.5,
        /// while value 0.3 with the same speed stays 0.3.
        /// </summary>
        public bool SetDskTBarSmooth(int index, double value, double? speed = null)
        {
            var smoothness = value;
            // A null, infinite or NaN speed skips the clamp, so the value is stored as given; the
            // ?? 0.0 fallbacks only satisfy the nullable type after the null check.
            if ( speed != null && !double.IsInfinity(speed??0.0) && !double.IsNaN(speed??0.0) )
            {
                smoothness = Math.Min(Math.Abs(speed ?? 0.0), smoothness);
            }
            SetDSKTBarSmoothByIndex(index, smoothness); return true;
        }

        /// <summary>
        /// Only DSK slots 1 to 4 within iDSKCount are written, and FTB has no smoothness branch.
        /// Other indexes return without effect, with a debugger break only for 0 or below.
        /// </summary>
        internal void SetDSKTBarSmoothByIndex(int iIndex, double value)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return; }
            if (iIndex == 1) { DSK1TBarSmooth = value; return; }
            if (iDSKCount > 1 && iIndex == 2) { DSK2TBarSmooth = value; return; }
            if (iDSKCount > 2 && iIndex == 3) { DSK3TBarSmooth = value; return; }
            if (iDSKCount > 3 && iIndex == 4) { DSK4TBarSmooth = value; return; }            
        }
        /// <summary>
        /// Mirrors SetDSKTBarSmoothByIndex, returning null wherever that method would write
        /// nothing.
        /// </summary>
        public double? GetDSKTBarSmoothByIndex(int iIndex)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return null; }
            if (iIndex == 1) { return DSK1TBarSmooth; }
            if (iDSKCount > 1 && iIndex == 2) { return DSK2TBarSmooth; }
            if (iDSKCount > 2 && iIndex == 3) { return DSK3TBarSmooth; }
            if (iDSKCount > 3 && iIndex == 4) { return DSK4TBarSmooth; }            
            return null;
        }

        /// <summary>
        /// Writes the text "0.0" straight into DynSimInp.tbar.speed rather than calling
        /// SetTBarSpeed. It does this only once Switcher.bLoadedAllSwitcherPreset is true; before
        /// that the call does nothing.
        /// </summary>
        public void BKGDTBarSpeedRst()
        {
            if(Switcher.bLoadedAllSwitcherPreset)
                DynSimInp.tbar.speed = "0.0";
        }
        /// <summary>
        /// Nullable numeric view of the BKGD speed; the text form of the same speed is read and
        /// written through BKGDTBarSpeedStr.
        /// </summary>
        public double? BKGDTBarSpeedDbl
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarSpeed(eElements.bkgd, out strSpeed);
            }
            internal set
            {
                SetTBarSpeed(eElements.bkgd, value, String.Empty);
            }
        }
        internal double? BKGDTBarSpeedDblSilent
        {
            set
            {
                SetTBarSpeed(eElements.bkgd, value, String.Empty, true);
            }
        }
        public string BKGDTBarSpeedStr
        {
            get
            {
                // GetTBarSpeed's numeric result is ignored here, and only the text from its out
                // argument is returned.
                string strSpeed = String.Empty;
                var dbl = GetTBarSpeed(eElements.bkgd, out strSpeed); 
                return strSpeed;
            }
            internal set
            {
                // Passes null as the number and the string as the text, the reverse of the
                // BKGDTBarSpeedDbl setter, which passes a number and String.Empty.
                SetTBarSpeed(eElements.bkgd, null, value);
            }
        }
        internal string BKGDTBarSpeedStrSilent
        {
            set
            {
                SetTBarSpeed(eElements.bkgd, null, value, true);
            }
        }

        /// <summary>
        /// The speed properties for DSK1 to DSK4 and FTB repeat the position pattern: the numeric
        /// result is kept, the out text is dropped, and each has a Silent setter that adds true.
        /// </summary>
        public double DSK1TBarSpeed 
        { 
            get 
            {
                string strSpeed = String.Empty;
                double dSpeed = GetTBarSpeed(eElements.dsk1, out strSpeed);
                return dSpeed;
            }
            internal set
            {
                SetTBarSpeed(eElements.dsk1, value, String.Empty);
            }
        }
        internal double DSK1TBarSpeedSilent
        {
            set
            {
                SetTBarSpeed(eElements.dsk1, value, String.Empty, true);
            }
        }

        public double DSK2TBarSpeed
        {
            get
            {
                string strSpeed = String.Empty;
                double dSpeed = GetTBarSpeed(eElements.dsk2, out strSpeed);
                return dSpeed;
            }
            internal set
            {
                SetTBarSpeed(eElements.dsk2, value, String.Empty);
            }
        }
        internal double DSK2TBarSpeedSilent
        {
            set
            {
                SetTBarSpeed(eElements.dsk2, value, String.Empty, true);
            }
        }

        public double DSK3TBarSpeed
        { 
            get
            {
                string strSpeed = String.Empty;
                double dSpeed = GetTBarSpeed(eElements.dsk3, out strSpeed);
                return dSpeed;
            }
            internal set
            {
                SetTBarSpeed(eElements.dsk3, value, String.Empty);
            }
        }
        internal double DSK3TBarSpeedSilent
        {
            set
            {
                SetTBarSpeed(eElements.dsk3, value, String.Empty, true);
            }
        }

        public double DSK4TBarSpeed
        { 
            get
            {
                string strSpeed = String.Empty;
                double dSpeed = GetTBarSpeed(eElements.dsk4, out strSpeed);
                return dSpeed;
            }
            internal set
            {
                SetTBarSpeed(eElements.dsk4, value, String.Empty);
            }
        }
        internal double DSK4TBarSpeedSilent
        {
            set
            {
                SetTBarSpeed(eElements.dsk4, value, String.Empty, true);
            }
        }

        public double FTBTBarSpeed
        {
            get
            {
                string strSpeed = String.Empty;
                double dSpeed = GetTBarSpeed(eElements.ftb, out strSpeed);
                return dSpeed;
            }
            internal set
            {
                SetTBarSpeed(eElements.ftb, value, String.Empty);
            }
        }
        internal double FTBTBarSpeedSilent
        {
            set
            {
                SetTBarSpeed(eElements.ftb, value, String.Empty, true);
            }
        }

        /// <summary>
        /// Uses the same mapping as GetDSKTBarPositionByIndex, but the debugger break for an
        /// unmatched index fires whenever the index exceeds iDSKCount, not only above 5. With
        /// iDSKCount 2 and iFtbIndex 5, index 3 matches nothing, breaks and returns 0.0.
        /// </summary>
        public double GetDSKSpeedByIndex(int iIndex)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return 0.0; }
            if (iIndex == 1) { return DSK1TBarSpeed; }
            if (iDSKCount > 1 && iIndex == 2) { return DSK2TBarSpeed; }
            if (iDSKCount > 2 && iIndex == 3) { return DSK3TBarSpeed; }
            if (iDSKCount > 3 && iIndex == 4) { return DSK4TBarSpeed; }
            if (iFtbIndex == iIndex) { return FTBTBarSpeed; }
            if (iIndex > iDSKCount) { Switcher.DebuggerBreak(); }
            return 0.0;
        }
        /// <summary>
        /// Dispatches a speed to the matching property, choosing the Silent setter when IsSilent is
        /// true. Unmatched indexes return without effect and break only when above iDSKCount.
        /// </summary>
        internal void SetDSKTBarSpeedByIndex(int iIndex, double value, bool IsSilent = false)
        {
            if (iIndex <= 0) { Switcher.DebuggerBreak(); return; }
            if (iIndex == 1) { if (IsSilent) { DSK1TBarSpeedSilent = value; } else { DSK1TBarSpeed = value; } return; }
            if (iDSKCount > 1 && iIndex == 2) { if (IsSilent) { DSK2TBarSpeedSilent = value; } else { DSK2TBarSpeed = value; } return; }
            if (iDSKCount > 2 && iIndex == 3) { if (IsSilent) { DSK3TBarSpeedSilent = value; } else { DSK3TBarSpeed = value; } return; }
            if (iDSKCount > 3 && iIndex == 4) { if (IsSilent) { DSK4TBarSpeedSilent = value; } else { DSK4TBarSpeed = value; } return; }
            if (iFtbIndex == iIndex) { if (IsSilent) { FTBTBarSpeedSilent = value; } else { FTBTBarSpeed = value; } return; }
            if (iIndex > iDSKCount) { Switcher.DebuggerBreak(); return; }
        }
        /// <summary>
        /// Always writes speed 0.0 in silent mode. Indexes 1 to 4 are not gated by iDSKCount, so a
        /// slot beyond the count is still reset. iFtbIndex is reached only for other values, and
        /// anything else is ignored without a break.
        /// </summary>
        internal void SetDskTBarSpeedRstByIndex(int Index)
        {
             if (Index == 1) { SetTBarSpeed(eElements.dsk1, 0.0, String.Empty, true); return; }
             if (Index == 2) { SetTBarSpeed(eElements.dsk2, 0.0, String.Empty, true); return; }
             if (Index == 3) { SetTBarSpeed(eElements.dsk3, 0.0, String.Empty, true); return; }
             if (Index == 4) { SetTBarSpeed(eElements.dsk4, 0.0, String.Empty, true); return; }
             if (iFtbIndex == Index) { SetTBarSpeed(eElements.ftb, 0.0, String.Empty, true); return; }
        }
        /// <summary>
        /// Acts only on indexes 1 to 4. Each is given an animation speed of 1000.0 and then a
        /// smoothness of -1.0 through the DSK ByIndex setters, and other indexes are ignored with
        /// no debugger break.
        /// </summary>
        internal void ResetDskAutomationSmoothnessAndSpeedByIndex(int Index)
        {
            if (Index > 0 && Index < 5)
            {
                SetDSKAnimPosSpeedByIndex(Index, 1000.0);
                SetDSKAnimPosSmoothnessByIndex(Index, (double)-1.0);
            }
        }

        /// <summary>
        /// Uses the same fixed values and the same 1 to 4 range as
        /// ResetDskAutomationSmoothnessAndSpeedByIndex, applied through the source A to D animation
        /// setters.
        /// </summary>
        internal void ResetSourceABCDAutomationSmoothnessAndSpeedByIndex(int Index)
        {
            if (Index > 0 && Index < 5)
            {
                SetSourceABCDAnimPosSpeedByIndex(Index, 1000.0);
                SetSourceABCDAnimPosSmoothnessByIndex(Index, (double)-1.0);
            }
        }
        public bool BKGDTBarReverse 
        {
            get
            {
                return GetTBarReverse(eElements.bkgd);
            }
            internal set
            {
                SetTBarReverse(eElements.bkgd, value);
            }
        }
        /// <summary>
        /// Text view of the BKGD barrier: the getter drops the numeric result, and the setter hands
        /// the string to SetTBarBarrier unchanged.
        /// </summary>
        public string BKGDTBarBarrierStr 
        {
            get
            {
                string strSpeed = String.Empty;
                var dbl = GetTBarBarrier(eElements.bkgd, out strSpeed);
                return strSpeed;
            }
            internal set
            {
                SetTBarBarrier(eElements.bkgd, value);
            }
        }

        /// <summary>
        /// The DSK barrier getters read through GetTBarBarrier by eElements key, while the setters
        /// go through SetDskTBarBarrier by slot number 1 to 4, so the two directions name the same
        /// slot differently.
        /// </summary>
        public double DSK1TBarBarrier
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarBarrier(eElements.dsk1, out strSpeed);
            }
            internal set
            {
                SetDskTBarBarrier(1, value);
            }
        }

        public double DSK2TBarBarrier 
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarBarrier(eElements.dsk2, out strSpeed);
            }
            internal set
            {
                SetDskTBarBarrier(2, value);
            }
        }

        public double DSK3TBarBarrier
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarBarrier(eElements.dsk3, out strSpeed);
            }
            internal set
            {
                SetDskTBarBarrier(3, value);
            }
        }

        public double DSK4TBarBarrier
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarBarrier(eElements.dsk4, out strSpeed);
            }
            internal set
            {
                SetDskTBarBarrier(4, value);
            }
        }
        /// <summary>
        /// The DSK smooth getters read a numeric value by eElements key, and the setters call
        /// SetDskTBarSmooth with the slot number and no speed argument.
        /// </summary>
        public double DSK1TBarSmooth
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarSmooth(eElements.dsk1, out strSpeed); 
            }
            internal set
            {
                SetDskTBarSmooth(1, value);
            }
        }

        public double DSK2TBarSmooth
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarSmooth(eElements.dsk2, out strSpeed); 
            }
            internal set
            {
                SetDskTBarSmooth(2, value);
            }
        }

        public double DSK3TBarSmooth
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarSmooth(eElements.dsk3, out strSpeed); 
            }
            internal set
            {
                SetDskTBarSmooth(3, value);
            }
        }

        public double DSK4TBarSmooth
        {
            get
            {
                string strSpeed = String.Empty;
                return GetTBarSmooth(eElements.dsk4, out strSpeed); 
            }
            internal set
            {
                SetDskTBarSmooth(4, value);
            }
        }
        /// <summary>
        /// Text view of the BKGD smoothness, which may hold several comma-separated entries, as
        /// SetBKGDTBarSmooth shows; the getter drops the numeric result.
        /// </summary>
        public string BKGDTBarSmoothStr
        {
            get
            {
                string strSpeed = String.Empty;
                var dbl = GetTBarSmooth(eElements.bkgd, out strSpeed);
                return strSpeed;
            }
            internal set
            {
                SetTBarSmooth(eElements.bkgd, value);
            }
        }
        /// <summary>
        /// Stores a BKGD smoothness string. It returns false and writes nothing when the value is
        /// null or empty, or when a usable speed is given and the first entry does not parse.
        /// </summary>
        public bool SetBKGDTBarSmooth(string value, double? speed = null)
        {
            if (String.IsNullOrEmpty(value)) { return false; }
            var smoothness = value;
            if (speed != null && !double.IsInfinity(speed ?? 0.0) && !double.IsNaN(speed ?? 0.0))
            {
                // The entry count is one more than the number of commas, so "0.8,0.6,0.4" gives 3
                // entries.
                var anchorCount = value.Count(chr => chr == ',') + 1;
                double result;
                // Only the first entry is parsed and clamped. With speed 0.5, the example yields
                // Math.Min(0.5, 0.8) = 0.5, and the helper is asked for "0.5" for 3 entries with a
                // comma separator; its result replaces the whole original string.
                if (Double.TryParse(value.Split(new char[] { ',' })[0], out result))
                {
                    smoothness = Components.UI.Controls.ControlsHelper.RepeatStringWithStrAppended(Math.Min(Math.Abs(speed ?? 0.0), result).ToString(), anchorCount, ",", true);
                }
                else
                {
                    // A parse failure returns before SetTBarSmooth, so this call stores nothing.
                    return false;
                }
            }
            SetTBarSmooth(eElements.bkgd, smoothness);
            return true;
        }
        public bool BKGDTBarAutoDirn 
        {
            get
            {
                return GetTBarAutoDirn(eElements.bkgd);
            }
            internal set
            {
                SetTBarAutoDirn(eElements.bkgd, value);
            }
        }
        public bool BKGDTBarSwapAtEnd 
        {
            get
            {
                return GetTBarSwapAtEnd(eElements.bkgd);
            }
            internal set
            {
                SetTBarSwapAtEnd(eElements.bkgd, value);
            }
        }

        /// <summary>
        /// Reports whether the positioning XElement differs from the stored position of DSK overlay
        /// iIndex. It returns true when no overlay exists at iIndex - 1, when any of the thirteen
        /// attributes is missing, or when any value differs. It returns false only when all
        /// thirteen are present and equal.
        /// </summary>
        internal bool DskPositioningDataNotEqualByIndex(int iIndex, XElement xePositioning)
        {
            bool bDataNotEqual = false;

            // The explicit double? conversion of XAttribute yields null for a missing attribute
            // and throws FormatException for text that is not a valid double.
            double? dScaleX = (double?)xePositioning.Attribute("scale_x");           double? dScaleY = (double?)xePositioning.Attribute("scale_y");
            double? dOffsetX = (double?)xePositioning.Attribute("offset_x");         double? dOffsetY = (double?)xePositioning.Attribute("offset_y");
            double? dCropLeft = (double?)xePositioning.Attribute("crop_left");       double? dCropRight = (double?)xePositioning.Attribute("crop_right");
            double? dCropTop = (double?)xePositioning.Attribute("crop_top");         double? dCropBottom = (double?)xePositioning.Attribute("crop_bottom");
            double? dCropSmoothH = (double?)xePositioning.Attribute("crop_smooth_horizontal");
            double? dCropSmoothV = (double?)xePositioning.Attribute("crop_smooth_vertical");
            double? dRotationX = (double?)xePositioning.Attribute("rotation_x");     double? dRotationY = (double?)xePositioning.Attribute("rotation_y");
            double? dRotationZ = (double?)xePositioning.Attribute("rotation_z");
            
            SimulatedInputNS.Position posABCD = null;

            // Overlay entries are 0-based while the index is 1-based. The Count() guard keeps a
            // short list from throwing; for example, index 3 with two overlays leaves posABCD
            // null.
            if (iIndex == 1 && DynSimInp.overlay.Count() > 0) { posABCD = DynSimInp.overlay[0].position; }
            else if (iIndex == 2 && DynSimInp.overlay.Count() > 1) { posABCD = DynSimInp.overlay[1].position; }
            else if (iIndex == 3 && DynSimInp.overlay.Count() > 2) { posABCD = DynSimInp.overlay[2].position; }
            else if (iIndex == 4 && DynSimInp.overlay.Count() > 3) { posABCD = DynSimInp.overlay[3].position; }
            // A missing overlay is reported as a difference.
            if (posABCD == null) { return true; }

            // Checking stops at the first missing or unequal value. Equality is exact, so values
            // that differ only by rounding still count as a difference.
            if (dScaleX == null  || posABCD.scale_x != dScaleX)     { return true; }
            if (dScaleY == null  || posABCD.scale_y != dScaleY)     { return true; }            
            if (dOffsetX == null || posABCD.offset_x != dOffsetX)   { return true; }
            if (dOffsetY == null || posABCD.offset_y != dOffsetY)   { return true; }            
            if (dCropLeft == null   || posABCD.crop_left != dCropLeft)     { return true; }
            if (dCropRight == null  || posABCD.crop_right != dCropRight)   { return true; }            
            if (dCropTop == null    || posABCD.crop_top != dCropTop)       { return true; }
            if (dCropBottom == null || posABCD.crop_bottom != dCropBottom) { return true; }
            if (dCropSmoothH == null || posABCD.crop_smooth_horizontal != dCropSmoothH) { return true; }
            if (dCropSmoothV == null || posABCD.crop_smooth_vertical != dCropSmoothV) { return true; }
            if (dRotationX == null || posABCD.rotation_x != dRotationX) { return true; }
            if (dRotationY == null || posABCD.rotation_y != dRotationY) { return true; }
            if (dRotationZ == null || posABCD.rotation_z != dRotationZ) { return true; }

            // Reached only when all thirteen checks pass, so the result here is false.
            return bDataNotEqual;
        }

        /// <summary>
        /// Performs the same thirteen-attribute comparison as DskPositioningDataNotEqualByIndex,
        /// against source_a to source_d for indexes 1 to 4, which are reached by casting DynSimInp
        /// through object to IMESimulatedInput.
        /// </summary>
        internal bool SourceABCDPositioningDataNotEqualByIndex(int iIndex, XElement xePositioning)
        {
            bool bDataNotEqual = false;

            double? dScaleX = (double?)xePositioning.Attribute("scale_x");           double? dScaleY = (double?)xePositioning.Attribute("scale_y");
            double? dOffsetX = (double?)xePositioning.Attribute("offset_x");         double? dOffsetY = (double?)xePositioning.Attribute("offset_y");
            double? dCropLeft = (double?)xePositioning.Attribute("crop_left");       double? dCropRight = (double?)xePositioning.Attribute("crop_right");
            double? dCropTop = (double?)xePositioning.Attribute("crop_top");         double? dCropBottom = (double?)xePositioning.Attribute("crop_bottom");
            double? dCropSmoothH = (double?)xePositioning.Attribute("crop_smooth_horizontal");
            double? dCropSmoothV = (double?)xePositioning.Attribute("crop_smooth_vertical");
            double? dRotationX = (double?)xePositioning.Attribute("rotation_x");     double? dRotationY = (double?)xePositioning.Attribute("rotation_y");
            double? dRotationZ = (double?)xePositioning.Attribute("rotation_z");

            SimulatedInputNS.Position posABCD = null;

            if (iIndex == 1) { posABCD = ((SimulatedInputNS.IMESimulatedInput)(object)DynSimInp).source_a.position; }
            else if (iIndex == 2) { posABCD = ((SimulatedInputNS.IMESimulatedInput)(object)DynSimInp).source_b.position; }
            else if (iIndex == 3) { posABCD = ((SimulatedInputNS.IMESimulatedInput)(object)DynSimInp).source_c.position; }
            else if (iIndex == 4) { posABCD = ((SimulatedInputNS.IMESimulatedInput)(object)DynSimInp).source_d.position; }

            if (dScaleX == null || posABCD.scale_x != dScaleX) { return true; }
            if (dScaleY == null || posABCD.scale_y != dScaleY) { return true; }
            if (dOffsetX == null || posABCD.offset_x != dOffsetX) { return true; }
            if (dOffsetY == null || posABCD.offset_y != dOffsetY) { return true; }
            if (dCropLeft == null || posABCD.crop_left != dCropLeft) { return true; }
            if (dCropRight == null || posABCD.crop_right != dCropRight) { return true; }
            if (dCropTop == null || posABCD.crop_top != dCropTop) { return true; }
            if (dCropBottom == null || posABCD.crop_bottom != dCropBottom) { return true; }
            if (dCropSmoothH == null || posABCD.crop_smooth_horizontal != dCropSmoothH) { return true; }
            if (dCropSmoothV == null || posABCD.crop_smooth_vertical != dCropSmoothV) { return true; }
            if (dRotationX == null || posABCD.rotation_x != dRotationX) { return true; }
            if (dRotationY == null || posABCD.rotation_y != dRotationY) { return true; }
            if (dRotationZ == null || posABCD.rotation_z != dRotationZ) { return true; }

            return bDataNotEqual;
        }
               

        /// <summary>
        /// Returns the stored position object of overlay iIndex - 1, or null when the index is
        /// outside 1 to 4 or the overlay list is too short. Availability follows the overlay count,
        /// not iDSKCount.
        /// </summary>
        public SimulatedInputNS.Position GetDSKsPositioningDataByIndex(int iIndex)
        {
            SimulatedInputNS.Position posPositioning = null;

            // Indexes of 0 or below, and above 4, break into the debugger; a short overlay list
            // returns null without a break.
            if (iIndex <= 0) { Switcher.DebuggerBreak(); }
            else if (iIndex == 1 && DynSimInp.overlay.Count() > 0) { posPositioning = DynSimInp.overlay[0].position; }
            else if (iIndex == 2 && DynSimInp.overlay.Count() > 1) { posPositioning = DynSimInp.overlay[1].position; }
            else if (iIndex == 3 && DynSimInp.overlay.Count() > 2) { posPositioning = DynSimInp.overlay[2].position; }
            else if (iIndex == 4 && DynSimInp.overlay.Count() > 3) { posPositioning = DynSimInp.overlay[3].position; }
            else if (iIndex > 4) { Switcher.DebuggerBreak(); }
            return posPositioning;
        }

        /**********************PROPERTIES STOPS HERE---------------------------------------------------*/
    }
}
