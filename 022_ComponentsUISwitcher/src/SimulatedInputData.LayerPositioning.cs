/*
 * Reads and writes the layering properties of up to eight Position objects: those of source_a to
 * source_d, and those of the first four entries of DynSimInp.overlay. Each is addressed by a
 * one-based index from 1 to 4. Each Set method picks the target Position and passes it to a
 * private Update helper, which writes a field only when the new value differs. For scale, offset
 * and rotation, the helper also writes only when the value lies inside a fixed range. Every write
 * is bracketed by BeginChanges(false) and FinishChanges(false), so a call that changes nothing
 * never calls them. Source members need bIsMain to be false, while overlay members need the
 * overlay list to reach the requested slot.
 */
namespace Components.UI.Switcher
{
    /// <summary>
    /// Class to manage simulated input data
    /// </summary>
    public partial class SimulatedInputData
    {
        #region Source ABCD-related public members

        /// <summary>
        /// Maps iIndex 1 to 4 onto source_a to source_d and sets that position's border_name. It
        /// returns true for any index from 1 to 4 while bIsMain is false, even when the border
        /// already matched and nothing was written. An index of 0 or below, or bIsMain true,
        /// reaches the outer else; an index above 4 reaches the inner break. Both of those paths
        /// return false.
        /// </summary>
        internal bool SetSourceABCDBorderByIndex(int iIndex, string border)
        {
            // One combined test decides the outer branch, so iIndex 0 with bIsMain false and
            // iIndex 2 with bIsMain true both land in the same else and the same debugger break.
            if (iIndex > 0 && bIsMain == false)
            {
                if (iIndex == 1)
                {
                    // Position is a reference type (other methods here assign it null), so the
                    // helper's write changes the object held by source_a itself. The cast throws
                    // InvalidCastException if DynSimInp is some other type; it only runs after the
                    // bIsMain check has passed.
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_a.position;
                    UpdateSrcABCDBorder(border, currSelPosition);
                    return true;
                }
                else if (iIndex == 2)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_b.position;
                    UpdateSrcABCDBorder(border, currSelPosition);
                    return true;
                }
                else if (iIndex == 3)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_c.position;
                    UpdateSrcABCDBorder(border, currSelPosition);
                    return true;
                }
                else if (iIndex == 4)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_d.position;
                    UpdateSrcABCDBorder(border, currSelPosition);
                    return true;
                }
                else if (iIndex > 4)
                {
                    // An index above 4 breaks here and then falls through to return false; the
                    // outer else is not reached for it.
                    Switcher.DebuggerBreak();
                }
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            // Every failure path ends here without touching any position.
            return false;
        }

        /// <summary>
        /// String inequality in C# is ordinal and case-sensitive, so a name that differs from the
        /// stored one only in letter case still counts as a change and is written.
        /// </summary>
        private void UpdateSrcABCDBorder(string border, SimulatedInputNS.Position position)
        {
            if (position.border_name != border)
            {
                // The change bracket opens only after a difference is found, so repeated calls
                // with the same border never call BeginChanges or FinishChanges.
                BeginChanges(false);
                position.border_name = border;
                FinishChanges(false);
            }
        }

        #region DSK Border Name

        /// <summary>
        /// Maps iIndex 1 to 4 onto overlay[0] to overlay[3], each branch also requiring
        /// overlay.Count to reach that slot. For example, index 3 with only two overlays skips
        /// every branch without a debugger break, leaves the position null, and returns false. The
        /// out parameter is assigned on every path, so callers may read border even after a false
        /// return.
        /// </summary>
        internal bool GetDskBorderByIndex(int iIndex, out string border)
        {
            // Starts null so that every path that finds no overlay position falls through to the
            // failure return below.
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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
            // A non-null position is the only success test. An overlay entry whose position is
            // null therefore also yields false.
            if (currentSelectedPosition != null)
            {
                border = currentSelectedPosition.border_name;
                return true;
            }

            // On failure border is string.Empty rather than null.
            border = string.Empty;
            return false;
        }

        /// <summary>
        /// Uses the same index-to-slot mapping and count checks as GetDskBorderByIndex. It returns
        /// true as soon as the slot exists, whether or not the name changed. For example, with
        /// overlay.Count 1, index 2 returns false quietly, while index 5 breaks into the debugger
        /// and then returns false.
        /// </summary>
        internal bool SetDskBorderByIndex(int iIndex, string border)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var currentSelectedPosition = DynSimInp.overlay[0].position;
                    UpdateDskBorder(border, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var currentSelectedPosition = DynSimInp.overlay[1].position;
                    UpdateDskBorder(border, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var currentSelectedPosition = DynSimInp.overlay[2].position;
                    UpdateDskBorder(border, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var currentSelectedPosition = DynSimInp.overlay[3].position;
                    UpdateDskBorder(border, currentSelectedPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Follows the same rule as UpdateSrcABCDBorder: an ordinal, case-sensitive difference
        /// triggers one bracketed write, and an equal name does nothing.
        /// </summary>
        private void UpdateDskBorder(string border, SimulatedInputNS.Position position)
        {
            if (position.border_name != border)
            {
                BeginChanges(false);
                position.border_name = border;
                FinishChanges(false);
            }
        }
        #endregion

        #region Source ABCD priority

        /// <summary>
        /// Passes three nested guards, each with its own debugger break: bIsMain must be false,
        /// iIndex must be positive, and iIndex must be at most 4. There is no count check here,
        /// because an index from 1 to 4 reads straight from the named source field. On failure
        /// Priority is 0, which the setter also accepts as a real value, so only the bool return
        /// separates "priority 0" from "not found".
        /// </summary>
        internal bool GetSourceABCDLayerPriorityByIndex(int iIndex, out int Priority)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (bIsMain == false)
            {
                if (iIndex > 0)
                {
                    if (iIndex == 1)
                    {
                        currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_a.position;
                    }
                    else if (iIndex == 2)
                    {
                        currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_b.position;
                    }
                    else if (iIndex == 3)
                    {
                        currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_c.position;
                    }
                    else if (iIndex == 4)
                    {
                        currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_d.position;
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
            }
            else
            {
                Switcher.DebuggerBreak();
            }
            if (currentSelectedPosition != null)
            {
                Priority = currentSelectedPosition.layer_priority;
                return true;
            }

            // Reached both after a debugger break and when a source position is null; both cases
            // report 0 and false.
            Priority = 0;
            return false;
        }

        /// <summary>
        /// A negative Priority returns true at once, without checking the index or bIsMain and
        /// without writing anything. For Priority 0 or above, the rules match
        /// SetSourceABCDBorderByIndex. For example, (2, -1) returns true and leaves source_b
        /// untouched, while (0, 3) breaks into the debugger and returns false.
        /// </summary>
        internal bool SetSourceABCDLayerPriorityByIndex(int iIndex, int Priority)
        {
            if (Priority >= 0)
            {
                if (iIndex > 0 && bIsMain == false)
                {
                    if (iIndex == 1)
                    {
                        var currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_a.position;
                        UpdateSourceABCDLayerPriority(Priority, currentSelectedPosition);
                        return true;
                    }
                    else if (iIndex == 2)
                    {
                        var currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_b.position;
                        UpdateSourceABCDLayerPriority(Priority, currentSelectedPosition);
                        return true;
                    }
                    else if (iIndex == 3)
                    {
                        var currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_c.position;
                        UpdateSourceABCDLayerPriority(Priority, currentSelectedPosition);
                        return true;
                    }
                    else if (iIndex == 4)
                    {
                        var currentSelectedPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_d.position;
                        UpdateSourceABCDLayerPriority(Priority, currentSelectedPosition);
                        return true;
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
            }
            else
            {
                // A negative value ends here reporting success; no position is looked up or
                // changed.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies no upper bound, so any non-negative priority that reaches this point is stored
        /// if it differs from the current one.
        /// </summary>
        private void UpdateSourceABCDLayerPriority(int Priority, SimulatedInputNS.Position position)
        {
            if (position.layer_priority != Priority)
            {
                BeginChanges(false);
                position.layer_priority = Priority;
                FinishChanges(false); 
            }
        }
        #endregion

        #region DSK priority

        /// <summary>
        /// Performs the same overlay lookup as GetDskBorderByIndex but returns layer_priority. It
        /// does not consult bIsMain. On failure Priority is 0 and the result is false.
        /// </summary>
        internal bool GetDskLayerPriorityByIndex(int iIndex, out int Priority)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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
            if (currentSelectedPosition != null)
            {
                Priority = currentSelectedPosition.layer_priority;
                return true;
            }

            Priority = 0;
            return false;
        }

        /// <summary>
        /// As with the source variant, a negative Priority returns true without any lookup.
        /// Otherwise the index must be from 1 to 4 with a matching overlay entry. For example, (4,
        /// 2) writes overlay[3] when overlay.Count is 4, but returns false without a break when
        /// overlay.Count is 3.
        /// </summary>
        internal bool SetDskLayerPriorityByIndex(int iIndex, int Priority)
        {
            if (Priority >= 0)
            {

                if (iIndex > 0)
                {
                    if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                    {
                        var currentSelectedPosition = DynSimInp.overlay[0].position;
                        UpdateDskLayerPriority(Priority, currentSelectedPosition);
                        return true;
                    }
                    else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                    {
                        var currentSelectedPosition = DynSimInp.overlay[1].position;
                        UpdateDskLayerPriority(Priority, currentSelectedPosition);
                        return true;
                    }
                    else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                    {
                        var currentSelectedPosition = DynSimInp.overlay[2].position;
                        UpdateDskLayerPriority(Priority, currentSelectedPosition);
                        return true;
                    }
                    else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                    {
                        var currentSelectedPosition = DynSimInp.overlay[3].position;
                        UpdateDskLayerPriority(Priority, currentSelectedPosition);
                        return true;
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
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes layer_priority in one change bracket only when it differs from the stored value.
        /// </summary>
        private void UpdateDskLayerPriority(int Priority, SimulatedInputNS.Position position)
        {
            if (position.layer_priority != Priority)
            {
                BeginChanges(false);
                position.layer_priority = Priority;
                FinishChanges(false); 
            }
        }
        #endregion

        #region DSK Track ME Pos enable

        /// <summary>
        /// Reads track_me_position_enabled from overlay[iIndex - 1]. On failure enabled is false,
        /// the same as a genuinely disabled entry, so callers must check the return value to tell
        /// them apart.
        /// </summary>
        internal bool GetDskTrackMEPosEnableByIndex(int iIndex, out bool enabled)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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
            if (currentSelectedPosition != null)
            {
                enabled = currentSelectedPosition.track_me_position_enabled;
                return true;
            }

            enabled = false;
            return false;
        }

        /// <summary>
        /// A bool needs no range check, so the result depends only on the index and the overlay
        /// count. It is true whenever the slot exists.
        /// </summary>
        internal bool SetDskTrackMEPosEnableByIndex(int iIndex, bool enabled)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var currentSelectedPosition = DynSimInp.overlay[0].position;
                    UpdateDskTrackMEPosEnable(enabled, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var currentSelectedPosition = DynSimInp.overlay[1].position;
                    UpdateDskTrackMEPosEnable(enabled, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var currentSelectedPosition = DynSimInp.overlay[2].position;
                    UpdateDskTrackMEPosEnable(enabled, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var currentSelectedPosition = DynSimInp.overlay[3].position;
                    UpdateDskTrackMEPosEnable(enabled, currentSelectedPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Writes in one change bracket only when the flag actually flips.
        /// </summary>
        private void UpdateDskTrackMEPosEnable(bool enabled, SimulatedInputNS.Position position)
        {
            if (position.track_me_position_enabled != enabled)
            {
                BeginChanges(false);
                position.track_me_position_enabled = enabled;
                FinishChanges(false);
            }
        }
        #endregion

        #region DSK Track ME Pos parallax

        /// <summary>
        /// Uses the same slot lookup as the other overlay getters. On failure value is 0.0 and the
        /// result is false.
        /// </summary>
        internal bool GetDskTrackMEPosParallaxByIndex(int iIndex, out double value)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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
            if (currentSelectedPosition != null)
            {
                value = currentSelectedPosition.track_me_position_parallax;
                return true;
            }
            
            value = 0.0;
            return false;
        }

        /// <summary>
        /// Unlike scale, offset and rotation, parallax has no range check on the way in. Any double
        /// that reaches UpdateDskTrackMEPosParallax, including negative values and infinities, is
        /// stored when it differs.
        /// </summary>
        internal bool SetDskTrackMEPosParallaxByIndex(int iIndex, double value)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var currentSelectedPosition = DynSimInp.overlay[0].position;
                    UpdateDskTrackMEPosParallax(value, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var currentSelectedPosition = DynSimInp.overlay[1].position;
                    UpdateDskTrackMEPosParallax(value, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var currentSelectedPosition = DynSimInp.overlay[2].position;
                    UpdateDskTrackMEPosParallax(value, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var currentSelectedPosition = DynSimInp.overlay[3].position;
                    UpdateDskTrackMEPosParallax(value, currentSelectedPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Compares with != on doubles, so NaN always counts as different, even from a stored NaN.
        /// Passing NaN therefore opens a change bracket and writes on every call.
        /// </summary>
        private void UpdateDskTrackMEPosParallax(double value, SimulatedInputNS.Position position)
        {
            if (position.track_me_position_parallax != value)
            {
                BeginChanges(false);
                position.track_me_position_parallax = value;
                FinishChanges(false);
            }
        }
        #endregion

        #region Source ABCD Scale

        /// <summary>
        /// Returns true for an index from 1 to 4 while bIsMain is false, even if UpdateSrcABCDScale
        /// rejects both values. A true result means the target was found, not that a scale was
        /// stored.
        /// </summary>
        internal bool SetSourceABCDScaleByIndex(int iIndex, double dScaleX, double dScaleY)
        {
            if (iIndex > 0 && bIsMain == false)
            {
                if (iIndex == 1)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_a.position;
                    UpdateSrcABCDScale(dScaleX, dScaleY, currSelPosition);
                    return true;
                }
                else if (iIndex == 2)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_b.position;
                    UpdateSrcABCDScale(dScaleX, dScaleY, currSelPosition);
                    return true;
                }
                else if (iIndex == 3)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_c.position;
                    UpdateSrcABCDScale(dScaleX, dScaleY, currSelPosition);
                    return true;
                }
                else if (iIndex == 4)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_d.position;
                    UpdateSrcABCDScale(dScaleX, dScaleY, currSelPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Checks each axis on its own against the inclusive range 0.05 to 5.0. For example, (0.5,
        /// 7.0) on a position at (1.0, 1.0) writes scale_x = 0.5 and leaves scale_y at 1.0. Zero,
        /// negative values and NaN fail the range test and are ignored without any signal.
        /// </summary>
        private void UpdateSrcABCDScale(double dScaleX, double dScaleY, SimulatedInputNS.Position position)
        {
            if (position.scale_x != dScaleX && dScaleX <= 5.0 && dScaleX >= 0.05)
            {
                BeginChanges(false);
                position.scale_x = dScaleX;
                FinishChanges(false);
            }
            // The second axis gets its own BeginChanges/FinishChanges pair, so changing both axes
            // produces two change brackets rather than one.
            if (position.scale_y != dScaleY && dScaleY <= 5.0 && dScaleY >= 0.05)
            {
                BeginChanges(false);
                position.scale_y = dScaleY;
                FinishChanges(false);
            }
        }

        #region DSK Dual manager
        /// <summary>
        /// Uses the same overlay lookup as the other getters and reports both axes together. The
        /// failure values (0, 0) lie below the 0.05 minimum the setters accept, but the bool return
        /// is still the reliable test.
        /// </summary>
        internal bool GetDskScaleByIndex(int iIndex, out double dScaleX, out double dScaleY)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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

            if (currentSelectedPosition != null)
            {
                dScaleX = currentSelectedPosition.scale_x;
                dScaleY = currentSelectedPosition.scale_y;
                return true;
            }

            dScaleX = 0;
            dScaleY = 0;
            return false;
        }

        /// <summary>
        /// Returns true as soon as the overlay slot exists, even if UpdateDskScale rejects both
        /// values.
        /// </summary>
        internal bool SetDskScaleByIndex(int iIndex, double dScaleX, double dScaleY)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var currentSelectedPosition = DynSimInp.overlay[0].position;
                    UpdateDskScale(dScaleX, dScaleY, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var currentSelectedPosition = DynSimInp.overlay[1].position;
                    UpdateDskScale(dScaleX, dScaleY, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var currentSelectedPosition = DynSimInp.overlay[2].position;
                    UpdateDskScale(dScaleX, dScaleY, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var currentSelectedPosition = DynSimInp.overlay[3].position;
                    UpdateDskScale(dScaleX, dScaleY, currentSelectedPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Uses the same 0.05 to 5.0 limits as the source scale, one axis at a time. For example,
        /// (10.0, 0.2) writes only scale_y.
        /// </summary>
        private void UpdateDskScale(double dScaleX, double dScaleY, SimulatedInputNS.Position position)
        {
            if (position.scale_x != dScaleX && dScaleX <= 5.0 && dScaleX >= 0.05)
            {
                BeginChanges(false);
                position.scale_x = dScaleX;
                FinishChanges(false);
            }
            if (position.scale_y != dScaleY && dScaleY <= 5.0 && dScaleY >= 0.05)
            {
                BeginChanges(false);
                position.scale_y = dScaleY;
                FinishChanges(false);
            }
        }
        #endregion        
        #endregion
        #endregion

        #region Source ABCD Position

        /// <summary>
        /// Applies the same index and bIsMain rules as the other source setters. True means
        /// source_a to source_d was reached, whether or not an offset was accepted.
        /// </summary>
        internal bool SetSourceABCDPositionByIndex(int iIndex, double dPosX, double dPosY)
        {
            if (iIndex > 0 && bIsMain == false)
            {
                if (iIndex == 1)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_a.position;
                    UpdateSrcABCDPosition(dPosX, dPosY, currSelPosition);
                    return true;
                }
                else if (iIndex == 2)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_b.position;
                    UpdateSrcABCDPosition(dPosX, dPosY, currSelPosition);
                    return true;
                }
                else if (iIndex == 3)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_c.position;
                    UpdateSrcABCDPosition(dPosX, dPosY, currSelPosition);
                    return true;
                }
                else if (iIndex == 4)
                {
                    var currSelPosition = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_d.position;
                    UpdateSrcABCDPosition(dPosX, dPosY, currSelPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Limits both offset axes to the inclusive range -5.0 to 5.0. For example, (-5.0, 5.5)
        /// writes offset_x = -5.0 and ignores offset_y.
        /// </summary>
        private void UpdateSrcABCDPosition(double dPosX, double dPosY, SimulatedInputNS.Position position)
        {
            if (position.offset_x != dPosX && dPosX <= 5.0 && dPosX >= -5.0)
            {
                BeginChanges(false);
                position.offset_x = dPosX;
                FinishChanges(false);
            }
            if (position.offset_y != dPosY && dPosY <= 5.0 && dPosY >= -5.0)
            {
                BeginChanges(false);
                position.offset_y = dPosY;
                FinishChanges(false);
            }
        }

        #region DSK Dual manager

        /// <summary>
        /// On failure returns (0, 0), which is also an offset the setters accept, so only the bool
        /// result shows whether a slot was found.
        /// </summary>
        internal bool GetDskPositionByIndex(int iIndex, out double dPosX, out double dPosY)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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
            if (currentSelectedPosition != null)
            {
                dPosX = currentSelectedPosition.offset_x;
                dPosY = currentSelectedPosition.offset_y;
                return true;
            }

            dPosX = 0;
            dPosY = 0;
            return false;
        }

        /// <summary>
        /// Applies the same slot checks as the other overlay setters and returns true once the
        /// overlay entry exists, regardless of which axes are accepted.
        /// </summary>
        internal bool SetDskPositionByIndex(int iIndex, double dPosX, double dPosY)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var currentSelectedPosition = DynSimInp.overlay[0].position;
                    UpdateDskPosition(dPosX, dPosY, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var currentSelectedPosition = DynSimInp.overlay[1].position;
                    UpdateDskPosition(dPosX, dPosY, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var currentSelectedPosition = DynSimInp.overlay[2].position;
                    UpdateDskPosition(dPosX, dPosY, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var currentSelectedPosition = DynSimInp.overlay[3].position;
                    UpdateDskPosition(dPosX, dPosY, currentSelectedPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// The horizontal offset is limited to -20.0 to 20.0 and the vertical one to -5.0 to 5.0,
        /// both inclusive. For example, (12.0, 3.0) writes both axes here, whereas
        /// UpdateSrcABCDPosition would reject the 12.0. A value of -20.5 is ignored.
        /// </summary>
        private void UpdateDskPosition(double dPosX, double dPosY, SimulatedInputNS.Position position)
        {
            if (position.offset_x != dPosX && dPosX <= 20.0 && dPosX >= -20.0)
            {
                BeginChanges(false);
                position.offset_x = dPosX;
                FinishChanges(false);
            }
            if (position.offset_y != dPosY && dPosY <= 5.0 && dPosY >= -5.0)
            {
                BeginChanges(false);
                position.offset_y = dPosY;
                FinishChanges(false);
            }
        }
        #endregion
        #endregion

        #region Source ABCD Rotation

        /// <summary>
        /// Passes the whole SourceABCD object to the helper, which then reaches its position on
        /// each access. The index and bIsMain rules match the other source setters.
        /// </summary>
        internal bool SetSourceABCDRotationByIndex(int iIndex, double RotationX, double RotationY, double RotationZ)
        {
            if (iIndex > 0 && bIsMain == false)
            {
                if (iIndex == 1)
                {
                    var currSelSrcABCD = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_a;
                    UpdateSrcABCDRotation(RotationX, RotationY, RotationZ, currSelSrcABCD);
                    return true;
                }
                else if (iIndex == 2)
                {
                    var currSelSrcABCD = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_b;
                    UpdateSrcABCDRotation(RotationX, RotationY, RotationZ, currSelSrcABCD);
                    return true;
                }
                else if (iIndex == 3)
                {
                    var currSelSrcABCD = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_c;
                    UpdateSrcABCDRotation(RotationX, RotationY, RotationZ, currSelSrcABCD);
                    return true;
                }
                else if (iIndex == 4)
                {
                    var currSelSrcABCD = ((SimulatedInputNS.IMESimulatedInput)DynSimInp).source_d;
                    UpdateSrcABCDRotation(RotationX, RotationY, RotationZ, currSelSrcABCD);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Accepts each axis only within the inclusive range from min_rotation to max_rotation.
        /// Each accepted axis gets its own change bracket, so one call can open up to three. A
        /// value outside the range is skipped and the caller still gets true.
        /// </summary>
        private void UpdateSrcABCDRotation(double RotationX, double RotationY, double RotationZ, SimulatedInputNS.SourceABCD srcABCD)
        {
            if (srcABCD.position.rotation_x != RotationX && RotationX <= max_rotation && RotationX >= min_rotation)
            {
                BeginChanges(false);
                srcABCD.position.rotation_x = RotationX;
                FinishChanges(false);
            }
            if (srcABCD.position.rotation_y != RotationY && RotationY <= max_rotation && RotationY >= min_rotation)
            {
                BeginChanges(false);
                srcABCD.position.rotation_y = RotationY;
                FinishChanges(false);
            }
            if (srcABCD.position.rotation_z != RotationZ && RotationZ <= max_rotation && RotationZ >= min_rotation)
            {
                BeginChanges(false);
                srcABCD.position.rotation_z = RotationZ;
                FinishChanges(false);
            }
        }

        #region DSK Dual manager

        /// <summary>
        /// On failure all three angles are 0 and the result is false.
        /// </summary>
        internal bool GetDskRotationByIndex(int iIndex, out double RotationX, out double RotationY, out double RotationZ)
        {
            SimulatedInputNS.Position currentSelectedPosition = null;
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    currentSelectedPosition = DynSimInp.overlay[0].position;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    currentSelectedPosition = DynSimInp.overlay[1].position;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    currentSelectedPosition = DynSimInp.overlay[2].position;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    currentSelectedPosition = DynSimInp.overlay[3].position;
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
            if (currentSelectedPosition != null)
            {
                RotationX = currentSelectedPosition.rotation_x;
                RotationY = currentSelectedPosition.rotation_y;
                RotationZ = currentSelectedPosition.rotation_z;
                return true;
            }
            RotationX = 0;
            RotationY = 0;
            RotationZ = 0;
            return false;
        }

        /// <summary>
        /// Passes the overlay's Position directly, whereas the source variant passes the
        /// SourceABCD. It returns true once the slot exists, even if every angle is rejected.
        /// </summary>
        internal bool SetDskRotationByIndex(int iIndex, double RotationX, double RotationY, double RotationZ)
        {
            if (iIndex > 0)
            {
                if (iIndex == 1 && DynSimInp.overlay.Count > 0)
                {
                    var currentSelectedPosition = DynSimInp.overlay[0].position;
                    UpdateDskRotation(RotationX, RotationY, RotationZ, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 2 && DynSimInp.overlay.Count > 1)
                {
                    var currentSelectedPosition = DynSimInp.overlay[1].position;
                    UpdateDskRotation(RotationX, RotationY, RotationZ, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 3 && DynSimInp.overlay.Count > 2)
                {
                    var currentSelectedPosition = DynSimInp.overlay[2].position;
                    UpdateDskRotation(RotationX, RotationY, RotationZ, currentSelectedPosition);
                    return true;
                }
                else if (iIndex == 4 && DynSimInp.overlay.Count > 3)
                {
                    var currentSelectedPosition = DynSimInp.overlay[3].position;
                    UpdateDskRotation(RotationX, RotationY, RotationZ, currentSelectedPosition);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Uses the same min_rotation and max_rotation limits as UpdateSrcABCDRotation, so sources
        /// and overlays share one rotation range while their offset ranges differ. Each changed,
        /// in-range axis is written in its own bracket.
        /// </summary>
        private void UpdateDskRotation(double RotationX, double RotationY, double RotationZ, SimulatedInputNS.Position position)
        {
            if (position.rotation_x != RotationX && RotationX <= max_rotation && RotationX >= min_rotation)
            {
                BeginChanges(false);
                position.rotation_x = RotationX;
                FinishChanges(false);
            }
            if (position.rotation_y != RotationY && RotationY <= max_rotation && RotationY >= min_rotation)
            {
                BeginChanges(false);
                position.rotation_y = RotationY;
                FinishChanges(false);
            }
            if (position.rotation_z != RotationZ && RotationZ <= max_rotation && RotationZ >= min_rotation)
            {
                BeginChanges(false);
                position.rotation_z = RotationZ;
                FinishChanges(false);
            }
        }
        #endregion
        #endregion
    }
}
