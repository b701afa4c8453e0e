using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.VideoControls;
using System;
using System.ComponentModel;
using System.Drawing;

namespace Components.UI.Switcher.Interfaces.Models
{
    /// <summary>
    /// Provides an observable model for positioning data
    /// </summary>
    public interface IPositioning : INotifyPropertyChanged
    {
        /// <summary>
        /// Event that is fired whenever the model has changed
        /// </summary>
        event EventHandler<PositioningChangedEventArgs> Changed;

        /// <summary>
        /// When false, ZIndex has no effect.
        /// </summary>
        bool SupportsZIndex { get; }
        /// <summary>
        /// Changes raise Changed with the ZIndex flag.
        /// </summary>
        int ZIndex { get; set; }
        /// <summary>
        /// Position data
        /// </summary>
        PointF Position { get; set; }
        /// <summary>
        /// Rotation data
        /// </summary>
        Rotation Rotation { get; set; }
        /// <summary>
        /// Scale data
        /// </summary>
        Scale Scale { get; set; }
        /// <summary>
        /// Crop data
        /// </summary>
        Crop Crop { get; set; }
        /// <summary>
        /// Indicates whether to keep the aspect ratio of the source when scaling
        /// </summary>
        bool KeepAspectRatio { get; set; }
        /// <summary>
        /// Indicates whether custom positioning is enabled for this positioning model
        /// </summary>
        bool IsPositioningEnabled { get; set; }
        /// <summary>
        /// Indicates whether custom cropping is enabled for this positioning model
        /// </summary>
        bool IsCropEnabled { get; set; }
        /// <summary>
        /// Indicates whether function tracking is enabled for this positioning model
        /// </summary>
        bool IsTrackingEnabled { get; set; }
        /// <summary>
        /// Indicates the function tracking source index to use for this positioning model
        /// </summary>
        int TrackingSource { get; set; }
        /// <summary>
        /// Indicates that this source supports augmented reality and thus can be locked to the virtual set
        /// </summary>
        bool SupportsAugmentedReality { get; }
        /// <summary>
        /// Indicates that positioning should be locked to the virtual set
        /// </summary>
        bool IsLockedToVirtualSet { get; set; }
        /// <summary>
        /// Parallex amount when locked to the virtual set
        /// </summary>
        double Parallex { get; set; }
        /// <summary>
        /// Indicates whether a border for the source window should be enabled
        /// </summary>
        bool IsBorderEnabled { get; set; }
        /// <summary>
        /// Gets the path to the currently selected border
        /// </summary>
        string BorderPath { get; }
        /// <summary>
        /// Gets or sets the current border index
        /// </summary>
        int BorderIndex { get; set; }
        /// <summary>
        /// Gets the current border presets for this positioning view model
        /// </summary>
        BorderPreset[] BorderPresets { get; }

        /// <summary>
        /// Reported through the ApplyToComps change flag.
        /// </summary>
        bool IsApplyToCompsEnabled { get; set; }

        /// <summary>
        /// Marks that positioning is in progress.
        /// </summary>
        bool IsPositioningStarted { get; set; }

		/// <summary>
		/// Resets both the position and the crop data in one call.
		/// </summary>
		void ResetPositionAndCropData();
		/// <summary>
		/// Covers positioning and crop together, matching the PositioningAndCropEnable command.
		/// </summary>
		bool IsPositionAndCropEnabled { get; set; }
    }
}
