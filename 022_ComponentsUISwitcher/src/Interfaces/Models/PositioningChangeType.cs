/*
 * Bit flags naming which parts of a positioning model changed; one change can OR several, e.g.
 * Position | Scale is 0x05.
 */
using System;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Flags for change types within positioning model objects
    /// </summary>
    [Flags]
    public enum PositioningChangeType
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is true for any value.
        /// </summary>
        None = 0x00,
        Position = 0x01,
        Rotation = 0x02,
        Scale = 0x04,
        Crop = 0x08,
        IsPositioningEnabled = 0x10,
        IsCropEnabled = 0x20,
        IsTrackingEnabled = 0x40,
        TrackingSource = 0x80,
        KeepAspectRatio = 0x100,
        Border = 0x200,
        LockedToVirtualSet = 0x400,
        Parallex = 0x800,
        Checkerboard = 0x1000,
        ZIndex = 0x2000,
        ApplyToComps = 0x4000,
        All= 0x7f7f
    }
}
