/*
 * Keeps the placement state of one switcher source and publishes every change in three ways. The
 * state covers position, rotation, scale, crop, border choice, z-order, the Parallex value, the
 * tracking source and the related switches. Changes go out as PropertyChanged for bindings, as the
 * Changed event carrying PositioningChangeType flags with this handler and its View, and, where a
 * shortcuts service exists, as UpdateState and SentToMacros calls under shortcut names. Incoming
 * shortcut commands arrive at the handlers listed by GetCommands, which convert, clamp or
 * accumulate the value, write it through the same properties and call KeepPreview so
 * IsPositioningStarted stays true until two seconds pass without another command. Transform and
 * crop getters return neutral values while their switch is off, so stored values survive a
 * disable. SuppressChanges, ApplyChanges and ResumeChanges batch or drop Changed events.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.VideoControls;
using Framework.UI;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Subclasses must supply UpdateIndicator(bool) and may override SupportsAugmentedReality,
    /// SupportsZIndex, UpdateIndicator() and Dispose(bool).
    /// </summary>
    public abstract class PositioningHandler : IPositioning
    {
        /// <summary>
        /// Lowest value the ZIndex setter accepts. Because this is a mutable static, changing it
        /// affects every instance at once.
        /// </summary>
        public static int MIN_ZINDEX = -10;

        /// <summary>
        /// Runs once for the type, before any instance constructor, so the default border filename
        /// is set on BorderPreset before any preset is built.
        /// </summary>
        static PositioningHandler()
        {
            BorderPreset.DefaultBorderFilename = Utilities.LiveSet.Compiler.CLR.Borders.BorderProject.DefaultBorderFilename;
        }

        /// <summary>
        /// Backing fields for the properties below. The Position, Rotation, Scale and Crop getters
        /// mask these behind neutral values while disabled, but the setters and the per-axis and
        /// per-edge getters read them directly.
        /// </summary>
        private PointF _position;
        private Rotation _rotation;
        private Scale _scale;
        private Crop _crop;
        private bool _isPositioningEnabled;
        private bool _isBorderEnabled;
        private bool _isCropEnabled;
        private bool _isTrackingEnabled;
        private bool _isLockedToVirtualSet;
        private double _parallex;
        private int _zindex;
        /// <summary>
        /// Starts true; ScaleDeltaHandler reads it to decide whether the horizontal axis follows
        /// the vertical one proportionally.
        /// </summary>
        private bool _keepAspectRatio = true;
        private bool _isApplyToCompsEnabled = true;
        /// <summary>
        /// Column index of the tracking source; the setter ignores negative values, so it never
        /// drops below zero.
        /// </summary>
        private int _TrackingSource;
        /// <summary>
        /// Index into BorderPresets. It can hold a value outside the array, because BorderIndex
        /// stores before range-checking, so every reader checks bounds first.
        /// </summary>
        private int _borderIndex;
        /// <summary>
        /// Receives the single "anything active" result computed by UpdateIndicator(); subclasses
        /// decide how it is shown.
        /// </summary>
        protected abstract void UpdateIndicator(bool on);

        /// <summary>
        /// Scale starts at 1 on both axes, matching the neutral value the Scale getter returns
        /// while positioning is off.
        /// </summary>
        protected PositioningHandler(IShortcutProvider view)
        {
            _scale = new Scale { Horizontoal = 1, Vertical = 1 };
            View = view;
            // Built-in borders are looked up in a "Default" subfolder of the borders directory.
            // When that directory is unknown the path stays empty and every preset gets an empty
            // path.
            string path = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Borders);
            if (!string.IsNullOrEmpty(path))
            {
                path = System.IO.Path.Combine(path, "Default");
            }
            string[] builtInBorders = new[]{ "Drop Shadow Soft.psdz",  "Drop Shadow Hard.psdz" ,"Medium Black Rounded.psdz" };
            // Exactly three presets are made, numbered 1 to 3. Preset i gets builtInBorders[i]
            // when a directory exists, only the first starts selected (matching _borderIndex 0),
            // and each preset's Set event opens the file browser through OpenBorderPreset.
            this.BorderPresets = Enumerable.Range(0, 3).Select(i =>
            {
                BorderPreset pb = new BorderPreset();
                pb.Number = i + 1;
                pb.Path = i < builtInBorders.Length &&
                          !string.IsNullOrEmpty(path) ? System.IO.Path.Combine(path, builtInBorders[i]) : "";
                pb.IsSelected = i == 0;
                pb.Set += OpenBorderPreset;
                return pb;
            }).ToArray();
         }
 
        /// <summary>
        /// Backing field for IsPositioningStarted. It is true from the first handled command until
        /// the KeepPreview timer expires.
        /// </summary>
        private bool _PositioningStarted = false;
        /// <summary>
        /// True while a tracking source is bound. BindToTrackingSource and UnbindFromTrackingSource
        /// act only on a real change of this flag, so at most one source counts as bound at a time.
        /// </summary>
        private bool _sourceBound;
        private Components.UI.Shortcuts.Shortcuts _shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();

        #region IPositioning implementation

        /// <summary>
        /// Passed to every Command, shortcut state update and macro call, and used as the sender of
        /// PositioningStarted and PositioningEnded.
        /// </summary>
        public IShortcutProvider View
        {
            get;
            private set;
        }

        //The plural form of the function is toggeling the whole button
        public bool IsPositionAndCropEnabled
        {
            // True if either switch is on, so assigning false turns both off and assigning true
            // turns both on. For example, with positioning on and crop off the getter is already
            // true, so assigning true does nothing and crop stays off.
            get { return IsPositioningEnabled || IsCropEnabled; }
            set
            {
                // Only a real change of the combined state is recorded, as a single
                // "positioning_enable" macro entry. _suppressShortcuts is raised around the two
                // assignments so that anything they reach through SendToMacro is dropped and that
                // one entry stands for the pair.
                if(value != (IsPositionAndCropEnabled))
                {
                    SendToMacro("positioning_enable", value);
                    _suppressShortcuts = true;
                    IsPositioningEnabled = value;
                    IsCropEnabled = value;
                    _suppressShortcuts = false;
                    NotifyPropertyChange("IsPositionAndCropEnabled");
                }
            }   
        }

        public bool IsPositioningEnabled
        {
            get { return _isPositioningEnabled; }
            set
            {     
                // Equal values return early, so bindings and Changed listeners never see a repeat
                // event.
                if (_isPositioningEnabled == value)
                {
                    return;
                }
                _isPositioningEnabled = value;

                NotifyPropertyChange("IsPositioningEnabled");
                // The Position, Rotation and Scale getters switch between stored and neutral
                // values with this flag, so one event names all of those kinds, plus ZIndex,
                // alongside the switch itself.
                OnChange(PositioningChangeType.IsPositioningEnabled | PositioningChangeType.Position | PositioningChangeType.Rotation | PositioningChangeType.Scale | PositioningChangeType.ZIndex);
                UpdateIndicator();  
            }
        }

        public PointF Position
        {
            get
            {
                // While disabled the getter reports the origin. The stored _position is kept and
                // returns when positioning is enabled again; PositionX and PositionY read the
                // field unmasked.
                if (!_isPositioningEnabled)
                {
                    return new PointF(0.0f, 0.0f);
                }
                return _position;
            }
            set
            {
                // PointF equality compares both X and Y, so an identical point changes nothing and
                // raises nothing.
                if (_position == value)
                {
                    return;
                }
                var oldValue = _position;
                _position = value;
                // The shortcuts service mirrors each axis as a double under "position_x" and
                // "position_y". Without a service this step is skipped.
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "position_x", (double)value.X);
                    View.ShortcutsService.UpdateState(View, "position_y", (double)value.Y);
                }
                NotifyPropertyChange("Position");
                // Per-axis notifications fire only for the axis that moved, so a binding on
                // PositionX is not refreshed by a Y-only change.
                if (oldValue.X != value.X)
                {
                    NotifyPropertyChange("PositionX");
                }
                if (oldValue.Y != value.Y)
                {
                    NotifyPropertyChange("PositionY");
                }
                // A stored change while disabled raises PropertyChanged but no Changed event,
                // because the effective position is still the origin.
                if (IsPositioningEnabled)
                {
                    OnChange(PositioningChangeType.Position);
                }
                UpdateIndicator();              
            }
        }
        /// <summary>
        /// Compares against the masked Position, while the getter reads the raw field. A non-zero
        /// value enables positioning first, so the Position.Y read below returns the stored Y
        /// instead of 0. Example: disabled with stored (3, 4), assigning 5 compares 0 with 5,
        /// enables, records "position_x" and stores (5, 4). Assigning 0 while disabled compares 0
        /// with 0 and does nothing.
        /// </summary>
        public float PositionX
        {
            get { return _position.X; }
            set
            {
                if (Position.X != value)
                {
                    if (value != 0.0f)
                    {
                        IsPositioningEnabled = true;
                    }
                    SendToMacro("position_x", value);
                    Position = new PointF(value, Position.Y);
                }
            }
        }
        /// <summary>
        /// Same steps as PositionX for the vertical axis, recorded as "position_y".
        /// </summary>
        public float PositionY
        {
            get { return _position.Y; }
            set
            {
                if (Position.Y != value)
                {
                    if (value != 0.0f)
                    {
                        IsPositioningEnabled = true;
                    }
                    SendToMacro("position_y", value);
                    Position = new PointF(Position.X, value);
                }
            }
        }

        /// <summary>
        /// While positioning is off every angle reads as 0; the stored _rotation is kept for
        /// re-enabling.
        /// </summary>
        public Rotation Rotation
        {
            get
            {
                if (!_isPositioningEnabled)
                {
                    return new Rotation { X = 0.0, Y = 0.0, Z = 0.0 };
                }
                return _rotation;
            }
            set
            {
                if (_rotation == value)
                {
                    return;
                }
                Rotation oldValue = _rotation;
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "rotation_x", value.X);
                    View.ShortcutsService.UpdateState(View, "rotation_y", value.Y);
                    View.ShortcutsService.UpdateState(View, "rotation_z", value.Z);
                }
                _rotation = value;
                // Changed fires only while positioning is on, whereas PropertyChanged below fires
                // either way.
                if (IsPositioningEnabled)
                {
                    OnChange(PositioningChangeType.Rotation);
                }
                NotifyPropertyChange("Rotation");

                // Per-axis notifications are raised only for the axes whose value differs from the
                // previous stored rotation.
                if (oldValue.X != value.X)
                {
                    NotifyPropertyChange("RotationX");
                }
                if (oldValue.Y != value.Y)
                {
                    NotifyPropertyChange("RotationY");
                }
                if (oldValue.Z != value.Z)
                {
                    NotifyPropertyChange("RotationZ");
                }
                UpdateIndicator();
            }
        }
        /// <summary>
        /// Same pattern as PositionX: a non-zero angle enables positioning, the axis is recorded as
        /// "rotation_x", and the value is written through Rotation so the other two axes keep their
        /// stored values.
        /// </summary>
        public double RotationX
        {
            get { return _rotation.X; }
            set
            {
                Rotation oldRotation = Rotation;
                if (oldRotation.X != value)
                {
                    if (value != 0.0)
                    {
                        IsPositioningEnabled = true;
                    }
                    SendToMacro("rotation_x", value);
                    Rotation = new Rotation { X = value, Y = Rotation.Y, Z = Rotation.Z };
                }
            }
        }
        /// <summary>
        /// Same steps as RotationX for the Y axis, recorded as "rotation_y".
        /// </summary>
        public double RotationY
        {
            get { return _rotation.Y; }
            set
            {
                Rotation oldRotation = Rotation;
                if (oldRotation.Y != value)
                {
                    if (value != 0.0)
                    {
                        IsPositioningEnabled = true;
                    }
                    SendToMacro("rotation_y", value);
                    Rotation = new Rotation { X = Rotation.X, Y = value, Z = Rotation.Z };
                }
            }
        }
        /// <summary>
        /// Same steps as RotationX for the Z axis, recorded as "rotation_z".
        /// </summary>
        public double RotationZ
        {
            get { return _rotation.Z; }
            set
            {
                Rotation oldRotation = Rotation;
                if (oldRotation.Z != value)
                {
                    if (value != 0.0)
                    {
                        IsPositioningEnabled = true;
                    }
                    SendToMacro("rotation_z", value);
                    Rotation = new Rotation { X = Rotation.X, Y = Rotation.Y, Z = value };
                }
            }
        }

        /// <summary>
        /// While positioning is off both axes read as 1, the neutral scale; the stored _scale is
        /// kept.
        /// </summary>
        public Scale Scale
        {
            get
            {
                if (!_isPositioningEnabled)
                {
                    return new Scale { Horizontoal = 1.0, Vertical = 1.0 };
                }
                return _scale;
            }
            set
            {
                if (_scale == value)
                {
                    return;
                }
                Scale oldValue = _scale;
                _scale = value;
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "scale_x", value.Horizontoal);
                    View.ShortcutsService.UpdateState(View, "scale_y", value.Vertical);
                }
                // Changed fires only while positioning is on.
                if (IsPositioningEnabled)
                {
                    OnChange(PositioningChangeType.Scale);
                }
                NotifyPropertyChange("Scale");
                if (oldValue.Horizontoal != value.Horizontoal)
                {
                    NotifyPropertyChange("ScaleH");
                }
                if (oldValue.Vertical != value.Vertical)
                {
                    NotifyPropertyChange("ScaleV");
                }

                // Unlike position and rotation, scale records its macro in this setter. Both axes
                // go out as a single "scale_all" entry with the keys "x" and "y", the same keys
                // ScaleAllHandler looks up. As a result ScaleH, ScaleV and every scale command
                // handler end up sending this entry.
                ShortcutEventArgs evt = new ShortcutEventArgs {ShortcutName = "scale_all"};
                evt.SetValue("x", value.Horizontoal);
                evt.SetValue("y", value.Vertical);
                SendToMacro("scale_all", evt);

                UpdateIndicator();

            }
        }
        /// <summary>
        /// The neutral scale is 1, so only a value other than 1 enables positioning. Example:
        /// disabled with stored 2 x 3, ScaleH = 1.5 compares 1 with 1.5, enables and yields 1.5 x
        /// 3. ScaleH = 1 in the same state compares 1 with 1 and does nothing.
        /// </summary>
        public double ScaleH
        {
            get { return _scale.Horizontoal; }
            set
            {
                Scale oldValue = Scale;
                if (oldValue.Horizontoal != value)
                {
                    if (value != 1.0)
                    {
                        IsPositioningEnabled = true;
                    }
                    Scale = new Scale { Horizontoal = value, Vertical = Scale.Vertical };
                }
            }
        }
        /// <summary>
        /// Same steps as ScaleH for the vertical axis.
        /// </summary>
        public double ScaleV
        {
            get
            {
                return _scale.Vertical;
            }
            set
            {
                Scale oldValue = Scale;
                if (oldValue.Vertical != value)
                {
                    if (value != 1.0)
                    {
                        IsPositioningEnabled = true;
                    }
                    Scale = new Scale { Horizontoal = Scale.Horizontoal, Vertical = value };
                }
            }
        }


        /// <summary>
        /// No augmented-reality support by default; subclasses may override.
        /// </summary>
        public virtual bool SupportsAugmentedReality { get { return false;} }

        /// <summary>
        /// Not gated by any other switch; a true value alone keeps the indicator on.
        /// </summary>
        public bool IsLockedToVirtualSet
        {
            get { return _isLockedToVirtualSet; }
            set
            {
                if (_isLockedToVirtualSet == value)
                {
                    return;
                }
                _isLockedToVirtualSet = value;
                NotifyPropertyChange("IsLockedToVirtualSet");
                OnChange(PositioningChangeType.LockedToVirtualSet);
                UpdateIndicator();
            }
        }

        /// <summary>
        /// No macro is sent from this setter. The value is mirrored under "parallex_delta_value",
        /// and any non-zero value counts as active for the indicator.
        /// </summary>
        public double Parallex
        {
            get { return _parallex; }
            set
            {
                if (_parallex == value)
                {
                    return;
                }
                _parallex = value;
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "parallex_delta_value", value);
                }
                NotifyPropertyChange("Parallex");
                OnChange(PositioningChangeType.Parallex);
                UpdateIndicator();
            }
        }
        public int ZIndex
        {
            get { return _zindex; }
            set
            {
                if (_zindex == value)
                {
                    return;
                }
                // Values below MIN_ZINDEX are refused, but PropertyChanged is still raised so a
                // bound control already showing the rejected number re-reads the kept value. With
                // MIN_ZINDEX at -10, assigning -11 leaves the field unchanged.
                if (value < MIN_ZINDEX)
                {
                    NotifyPropertyChange("ZIndex");
                    return;
                }
                _zindex = value;
                
                // Unlike the transform values, ZIndex is stored and reported regardless of the
                // positioning switch.
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "zindex_set_value", value);
                }
                if(value != 0)
                    IsPositioningEnabled = true; // if z index is non-zero, some positioning must be enabled to show it
                NotifyPropertyChange("ZIndex");
                OnChange(PositioningChangeType.ZIndex);
                SendToMacro("zindex_set_value", value);
                UpdateIndicator();
            }
        }


        /// <summary>
        /// Plain setter that raises neither PropertyChanged nor Changed; SetKeepAspectRatio is the
        /// notifying path.
        /// </summary>
        public bool KeepAspectRatio
        {
            get { return _keepAspectRatio; }
            set
            {
                _keepAspectRatio = value;
            }
        }
        #region Tracking Sources

        public Column[] TrackingSources { get; private set; }
        /// <summary>
        /// Tracking only exists when Versioning.InputTracker_Enabled is true. Otherwise the getter
        /// reports false and the setter ignores every value, leaving the field as it was.
        /// </summary>
        public bool IsTrackingEnabled
        {
            get { return Versioning.InputTracker_Enabled ? _isTrackingEnabled : false; }
            set
            {
                if(!Versioning.InputTracker_Enabled || _isTrackingEnabled == value)
                    return;
                _isTrackingEnabled = value;
                // Turning tracking on binds the current source and turning it off unbinds it;
                // _sourceBound turns repeated calls into no-ops.
                if(value)
                    BindToTrackingSource(_TrackingSource);
                else
                    UnbindFromTrackingSource(_TrackingSource);

                NotifyPropertyChange("IsTrackingEnabled");
                OnChange(PositioningChangeType.IsTrackingEnabled | PositioningChangeType.TrackingSource);
                UpdateIndicator();
            }
        }
        /// <summary>
        /// Negative indices and the current index are ignored.
        /// </summary>
        public int TrackingSource
        {
            get { return _TrackingSource;  }
            set
            {
                if(_TrackingSource == value || value < 0)
                    return;
                // The old column is unbound before the field changes, so the unbind targets the
                // column that was bound. The new column is then bound whether or not tracking is
                // enabled.
                UnbindFromTrackingSource(_TrackingSource);
                _TrackingSource = value;
                BindToTrackingSource(_TrackingSource);
                // Re-wires col_DdrActiveSourceChanged for the newly chosen column.
                DDRSpecialCase();
                NotifyPropertyChange("TrackingSource");
                OnChange(PositioningChangeType.TrackingSource);
            }

        }
        /// <summary>
        /// Looks up the column for _TrackingSource and subscribes col_DdrActiveSourceChanged only
        /// when it is of type DDR. Removing the handler first keeps it from being attached twice to
        /// the same column.
        /// </summary>
        private void DDRSpecialCase()
        {
            Column col = Switcher.TheColumnList.GetColumn(_TrackingSource);
            if (col != null)
            {
                col.DdrActiveSourceChanged -= col_DdrActiveSourceChanged;
                if (col.Type == ColumnType.DDR)
                {
                    col.DdrActiveSourceChanged += col_DdrActiveSourceChanged;
                }
            }
        }

        /// <summary>
        /// An active-source change on a subscribed DDR column is passed on as a TrackingSource
        /// change, so listeners refresh the tracked input.
        /// </summary>
        void col_DdrActiveSourceChanged(object sender, EventArgs e)
        {
            OnChange(PositioningChangeType.TrackingSource);
        }

        #endregion

        /// <summary>
        /// Sets/gets whether transformations such means applied to the compositions
        /// If false, transformations means applied to the live feeds
        /// </summary>
        public bool IsApplyToCompsEnabled
        {
            get { return _isApplyToCompsEnabled; }
            set
            {
                if (_isApplyToCompsEnabled == value)
                {
                    return;
                }
                // Recorded as "apply_to_comp", the same name the matching command is registered
                // under.
                _isApplyToCompsEnabled = value;
                NotifyPropertyChange("IsApplyToCompsEnabled");
                OnChange(PositioningChangeType.ApplyToComps);
                SendToMacro("apply_to_comp", value);
                UpdateIndicator();
            }
        }


        public bool IsBorderEnabled
        {
            get { return _isBorderEnabled; }
            set
            {
                if (_isBorderEnabled == value)
                {
                    return;
                }
                // Changed is raised only once BorderPresets exists. When the current index is in
                // range, that preset's CheckStream is called on both enabling and disabling.
                _isBorderEnabled = value;
                if (View != null && View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "border_enable", value);
                }
                NotifyPropertyChange("IsBorderEnabled");
                if (BorderPresets != null)
                {
                    OnChange(PositioningChangeType.Border);
                    if (_borderIndex >= 0 && _borderIndex < BorderPresets.Length)
                    {
                        BorderPresets[_borderIndex].CheckStream();
                    }
                }
                SendToMacro("border_enable", value);
                UpdateIndicator();
            }
        }
        /// <summary>
        /// Sets/gets the index of the current border (0-based)
        /// </summary>
        public int BorderIndex
        {
            get { return _borderIndex; }
            set
            {
                if (_borderIndex == value)
                {
                    return;
                }
                // The index is stored and reported to the shortcuts service before the range
                // check. An out-of-range value therefore still becomes BorderIndex, but no preset
                // is selected, no notification or macro follows, and BorderPath returns empty.
                // Example: with three presets, 3 is stored and the setter returns right after the
                // state update.
                _borderIndex = value;

                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "border_select_index", value);
                }

                if ( BorderPresets == null ||
                    value < 0 || value >= BorderPresets.Length)
                    return;

                // Exactly one preset ends up selected: the one at the new index.
                for (int i = 0; i < BorderPresets.Length; i++)
                    BorderPresets[i].IsSelected = i == value;

                NotifyPropertyChange("BorderIndex");
                OnChange(PositioningChangeType.Border);
                SendToMacro("border_select_index", value);
                UpdateIndicator();
            }
        }

        public string BorderPath
        {
            get
            {
                // Empty while borders are off, when no presets exist, or when the index is out of
                // range; otherwise the selected preset's path.
                if (!IsBorderEnabled || BorderPresets == null || BorderIndex < 0 || BorderIndex >= BorderPresets.Length)
                {
                    return String.Empty;
                }
                return BorderPresets[BorderIndex].Path;
            }
        }


        public bool IsCropEnabled
        {
            get { return _isCropEnabled; }
            set
            {
                if (_isCropEnabled == value)
                {
                    return;
                }
                _isCropEnabled = value;
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "crop_enable", value);
                }
                NotifyPropertyChange("IsCropEnabled");
                // The Crop getter switches between stored and zero values with this flag, so the
                // event names both the crop values and the switch.
                OnChange(PositioningChangeType.Crop | PositioningChangeType.IsCropEnabled);
                UpdateIndicator();
            }
        }

        /// <summary>
        /// returns the crop parameters.
        /// </summary>
        public Crop Crop
        {
            get
            {
                // While crop is off every edge and the feather read as 0; the stored _crop is kept
                // for re-enabling.
                if (!_isCropEnabled)
                {
                    return new Crop { Left = 0.0, Top = 0.0, Right = 0.0, Bottom = 0.0, Feather = 0.0 };
                }
                return _crop; 
            }
            set
            {
                if (_crop == value)
                {
                    return;
                }
                Crop oldCrop = _crop;
                _crop = value;
                // Edges below -50 and a negative feather are raised to those limits in value
                // before value is reported below.
                if(value.Left < -50.0)
                {
                    value.Left = -50.0;
                }
                if(value.Top < -50.0)
                {
                    value.Top = -50.0;
                }
                if(value.Right < -50.0)
                {
                    value.Right = -50.0;
                }
                if(value.Bottom < -50.0)
                {
                    value.Bottom = -50.0;
                }
                if(value.Feather < 0.0)
                {
                    value.Feather = 0.0;
                }
                // The absolute values are reported under the names the crop commands use, and so
                // is the difference from the current effective crop.
                if(View.ShortcutsService != null)
                {
                    View.ShortcutsService.UpdateState(View, "crop_left_value", value.Left);
                    View.ShortcutsService.UpdateState(View, "crop_right_value", value.Right);
                    View.ShortcutsService.UpdateState(View, "crop_up_value", value.Top);
                    View.ShortcutsService.UpdateState(View, "crop_down_value", value.Bottom);
                    View.ShortcutsService.UpdateState(View, "feather_value", value.Feather);

                    View.ShortcutsService.UpdateState(View, "left_delta_value", value.Left - Crop.Left);
                    View.ShortcutsService.UpdateState(View, "right_delta_value", value.Right - Crop.Right);
                    View.ShortcutsService.UpdateState(View, "down_delta_value", value.Bottom - Crop.Bottom);
                    View.ShortcutsService.UpdateState(View, "up_delta_value", value.Top - Crop.Top);
                    View.ShortcutsService.UpdateState(View, "feather_delta_value", value.Feather - Crop.Feather);


                }
                // Per-edge notifications compare the effective crop after the update with the
                // previous stored crop.
                NotifyPropertyChange("Crop");
                if (Crop.Left != oldCrop.Left)
                {
                    NotifyPropertyChange("CropLeft");
                }
                if (Crop.Right != oldCrop.Right)
                {
                    NotifyPropertyChange("CropRight");
                }
                if (Crop.Top != oldCrop.Top)
                {
                    NotifyPropertyChange("CropTop");
                }
                if (Crop.Bottom != oldCrop.Bottom)
                {
                    NotifyPropertyChange("CropBottom");
                }
                if (Crop.Feather != oldCrop.Feather)
                {
                    NotifyPropertyChange("CropFeather");
                }
                // Changed fires only while crop is on.
                if (IsCropEnabled)
                {
                    OnChange(PositioningChangeType.Crop);
                }
                UpdateIndicator();
            }
        }
        /// <summary>
        /// Same pattern as PositionX. A non-zero value enables crop first, so the other edges read
        /// back their stored values. The edge is then recorded as "crop_left_value" and the new
        /// crop written through Crop.
        /// </summary>
        public double CropLeft
        {
            get { return _crop.Left; }
            set
            {
                Crop crop = Crop;
                if (crop.Left != value)
                {
                    if (value != 0.0)
                    {
                        IsCropEnabled = true;
                    }
                    SendToMacro("crop_left_value", value);
                    Crop = new Crop { Left = value, Right = Crop.Right, Top = Crop.Top, Bottom = Crop.Bottom, Feather = Crop.Feather };
                }
            }
        }
        /// <summary>
        /// Same steps as CropLeft for the right edge, recorded as "crop_right_value".
        /// </summary>
        public double CropRight
        {
            get { return _crop.Right; }
            set
            {
                Crop crop = Crop;
                if (crop.Right != value)
                {
                    if (value != 0.0)
                    {
                        IsCropEnabled = true;
                    }
                    SendToMacro("crop_right_value", value);
                    Crop = new Crop { Left = Crop.Left, Right = value, Top = Crop.Top, Bottom = Crop.Bottom, Feather = Crop.Feather };
                }
            }
        }
        /// <summary>
        /// Same steps as CropLeft for the top edge, recorded as "crop_up_value".
        /// </summary>
        public double CropTop
        {
            get { return _crop.Top; }
            set
            {
                Crop crop = Crop;
                if (crop.Top != value)
                {
                    if (value != 0.0)
                    {
                        IsCropEnabled = true;
                    }
                    SendToMacro("crop_up_value", value);
                    Crop = new Crop { Left = Crop.Left, Right = Crop.Right, Top = value, Bottom = Crop.Bottom, Feather = Crop.Feather };
                }
            }
        }
        /// <summary>
        /// Same steps as CropLeft for the bottom edge, recorded as "crop_down_value".
        /// </summary>
        public double CropBottom
        {
            get { return _crop.Bottom; }
            set
            {
                Crop crop = Crop;
                if (crop.Bottom != value)
                {
                    if (value != 0.0)
                    {
                        IsCropEnabled = true;
                    }
                    SendToMacro("crop_down_value", value);
                    Crop = new Crop { Left = Crop.Left, Right = Crop.Right, Top = Crop.Top, Bottom = value, Feather = Crop.Feather };
                }
            }
        }
        /// <summary>
        /// Same steps as CropLeft for the feather, recorded as "feather_value".
        /// </summary>
        public double CropFeather
        {
            get { return _crop.Feather; }
            set
            {
                Crop crop = Crop;
                if (crop.Feather != value)
                {
                    if (value != 0.0)
                    {
                        IsCropEnabled = true;
                    }
                    SendToMacro("feather_value", value);
                    Crop = new Crop { Left = Crop.Left, Right = Crop.Right, Top = Crop.Top, Bottom = Crop.Bottom, Feather = value };
                }
            }
        }

        /// <summary>
        /// Raised with View as sender when IsPositioningStarted turns true; PositioningEnded is
        /// raised when it turns false.
        /// </summary>
        public event EventHandler PositioningStarted;
        public event EventHandler PositioningEnded;      

        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Carries the PositioningChangeType flags of what changed, combined with |, together with
        /// this handler and View.
        /// </summary>
        public event EventHandler<Components.UI.Switcher.Interfaces.Models.PositioningChangedEventArgs> Changed;


        /// <summary>
        /// With no subscribers nothing is raised.
        /// </summary>
        protected void NotifyPropertyChange(string prop)

        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// The indicator is on while any switch is on or the Parallex value is non-zero. It reads
        /// the public getters, so tracking counts only when Versioning.InputTracker_Enabled is
        /// true.
        /// </summary>
        protected virtual void UpdateIndicator()
        {
            UpdateIndicator(IsPositioningEnabled || IsCropEnabled || IsTrackingEnabled || IsBorderEnabled || IsLockedToVirtualSet || (Parallex != 0.0));
        }

        #region commands

        /// <summary>
        /// No z-index support by default; subclasses may override.
        /// </summary>
        public virtual bool SupportsZIndex { get { return false; } }

        /// <summary>
        /// Subscribes OnDdrActiveSourceChanged only for DDR columns, removing it first so it is
        /// never attached twice. The handler is marked bound for any index, even one with no
        /// column, so the matching unbind still runs later.
        /// </summary>
        private void BindToTrackingSource(int source)
        {
            if(_sourceBound)
                return;
            Column col = Switcher.TheColumnList.GetColumn(source);
            if(col != null && col.Type == ColumnType.DDR)
            {
                col.DdrActiveSourceChanged -= OnDdrActiveSourceChanged;
                col.DdrActiveSourceChanged += OnDdrActiveSourceChanged;
            }
            _sourceBound = true;
        }
        /// <summary>
        /// Only undoes a previous bind. The flag is cleared even when the column is no longer found
        /// or is no longer DDR.
        /// </summary>
        private void UnbindFromTrackingSource(int source)
        {
            if(!_sourceBound)
                return;
            Column col = Switcher.TheColumnList.GetColumn(source);
            if(col != null && col.Type == ColumnType.DDR)
                col.DdrActiveSourceChanged -= OnDdrActiveSourceChanged;
            _sourceBound = false;
        }
        private void OnDdrActiveSourceChanged(object sender, EventArgs e)
        {
            OnChange(PositioningChangeType.TrackingSource);
        }

        /// <summary>
        /// While changes are suppressed the flags are OR-ed into _suppressedChanges and nothing
        /// else happens, not even the indicator refresh. Otherwise the indicator is refreshed and
        /// Changed is raised if anyone listens.
        /// </summary>
        internal void OnChange(PositioningChangeType changeType)
        {
            if (_isSuppressingChanges)
            {
                _suppressedChanges |= changeType;
                return;
            }
            UpdateIndicator();
            if (Changed == null)
            {
                return;
            }
            Changed(this, new PositioningChangedEventArgs(changeType, this, View));
        }

        /// <summary>
        /// Notifying counterpart of the KeepAspectRatio setter: a change raises Changed with
        /// KeepAspectRatio, and an equal value does nothing.
        /// </summary>
        protected internal void SetKeepAspectRatio(bool value)
        {
            if (_keepAspectRatio == value)
            {
                return;
            }
            _keepAspectRatio = value;
            OnChange(PositioningChangeType.KeepAspectRatio);
        }

        /// <summary>
        /// Records one "positioning_and_crop_reset" macro, then suppresses shortcut output while
        /// every value returns to neutral, so the reset goes out as that single entry rather than
        /// one per property.
        /// </summary>
        public void ResetPositionAndCropData()
        {
            SendToMacro("positioning_and_crop_reset", null);
            _suppressShortcuts = true;
            // Values are written while their switches may still be on, so each reset value raises
            // its own Changed event before the switches are turned off.
            ZIndex = 0;
            Position = new PointF(0.0f, 0.0f);
            Rotation = new Rotation();
            Scale = new Scale { Horizontoal = 1, Vertical = 1 };
            KeepAspectRatio = true;
            IsPositioningEnabled = false;
            Crop = new Crop();
            IsCropEnabled = false;
            _suppressShortcuts = false;
        }

        /// <summary>
        /// When true, command handlers leave IsPositioningStarted alone and no timer is armed.
        /// </summary>
        public bool SkipKeepPreview { get; set; }

        /// <summary>
        /// Marks positioning as started and arms a one-shot timer of 2000 ms; a period of -1 means
        /// it fires only once. Each call restarts the window, so commands at 0 s and 1.5 s end the
        /// session about 3.5 s in.
        /// </summary>
        private void KeepPreview()
        {
            if(SkipKeepPreview)
                return;
            IsPositioningStarted = true;
            if(_waitForPositionEndTimer == null)
            {
                // The callback runs off the UI thread, so it clears IsPositioningStarted through
                // NetUtilities.InvokeIfNecessary. It skips this when there is no application or
                // its dispatcher is shutting down. Clearing the flag also disposes this timer.
                _waitForPositionEndTimer = new Timer(a =>
                    {
                        if(Application.Current != null && !Application.Current.Dispatcher.HasShutdownStarted)
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                                {
                                    IsPositioningStarted = false;
                                });
                        }
                    }, null, 2000, -1);
            }
            else
            {
                _waitForPositionEndTimer.Change(2000, -1);
            }
        }

        /// <summary>
        /// Public and settable, so it may be replaced or null; every border path checks for null
        /// and range.
        /// </summary>
        public BorderPreset[] BorderPresets { get; set; }

        /// <summary>
        /// Maps each shortcut name to its handler for this View; the names match those used with
        /// SendToMacro and UpdateState. Both "crop_enable" and "positioning_and_crop_enable" go to
        /// PositionAndCropEnableHandler, which keeps the two switches together.
        /// </summary>
        public Command[] GetCommands()
        {
            return new[]
            {
                new Command(View, "zindex_set_value", ZIndexSetHandler), 

                new Command(View, "position_x", PosXHandler), 
                new Command(View, "position_y", PosYHandler), 
                new Command(View, "position_x_delta_value", PosDeltaXHandler), 
                new Command(View, "position_y_delta_value", PosDeltaYHandler), 
                new Command(View, "position_reset", PosResetHandler), 

                new Command(View, "rotation_x", RotationXHandler), 
                new Command(View, "rotation_y", RotationYHandler), 
                new Command(View, "rotation_z", RotationZHandler), 
                new Command(View, "rotation_x_delta_value", RotationDeltaXHandler), 
                new Command(View, "rotation_y_delta_value", RotationDeltaYHandler), 
                new Command(View, "rotation_z_delta_value", RotationDeltaZHandler), 
                new Command(View, "rotation_reset", RotationResetHandler), 

                new Command(View, "scale_all", ScaleAllHandler), 
                new Command(View, "scale_x", ScaleXHandler), 
                new Command(View, "scale_y", ScaleYHandler), 
                new Command(View, "scale_x_delta_value", ScaleDeltaXHandler), 
                new Command(View, "scale_y_delta_value", ScaleDeltaYHandler), 
                new Command(View, "scale_delta_value", ScaleDeltaHandler), 
                new Command(View, "scale_reset", ScaleResetHandler), 

                // crop                
                new Command(View, "left_delta_value", CropDeltaLeftHandler),
                new Command(View, "up_delta_value", CropDeltaTopHandler),
                new Command(View, "right_delta_value", CropDeltaRightHandler),
                new Command(View, "down_delta_value", CropDeltaBottomHandler),
                new Command(View, "feather_delta_value", CropDeltaFeatherHandler),                
                new Command(View, "all_delta_value", CropDeltaAllHandler),                
                new Command(View, "crop_reset", CropResetHandler),                

                new Command(View, "border_select_index", BorderSelectIndexHandler),
                new Command(View, "border_set", BorderSetHandler),

                new Command(View, "parallex_delta_value", DeltaParallexHandler),  
                new Command(View, "lock_to_virtualset", LockToVirtualSetEnableHandler), 
                new Command(View, "border_enable", BorderEnableHandler), 
                new Command(View, "positioning_enable", PositioningEnableHandler), 
                new Command(View, "crop_enable", PositionAndCropEnableHandler), 
                new Command(View, "keep_aspectratio", KeepAspectRatioHandler), 
                new Command(View, "apply_to_comp", ApplyToCompsEnableHandler), 

                new Command(View, "positioning_and_crop_enable", PositionAndCropEnableHandler), 
                new Command(View, "positioning_and_crop_reset", PositionAndCropResetHandler), 

            };
        }
        public void PosXHandler(ICommandState state)
        {
            try
            {
                UpdatePos(new PointF((float)Convert.ToDouble(state.Value), Position.Y));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Absolute Y, with the same conversion and error handling as PosXHandler.
        /// </summary>
        public void PosYHandler(ICommandState state)
        {
            try
            {
                UpdatePos(new PointF(Position.X, (float)Convert.ToDouble(state.Value)));
            }
            catch
            {
            }
        }
        /// <summary>
        /// The value is in hundredths: 50 moves X by 0.5. The read goes through the Position
        /// getter, so while positioning is off the move starts from 0.
        /// </summary>
        public void PosDeltaXHandler(ICommandState state)
        {
            try
            {
                UpdatePos(new PointF(Position.X + (float)(Convert.ToDouble(state.Value) / 100), Position.Y));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Y is subtracted, so a value of 50 lowers Y by 0.5.
        /// </summary>
        public void PosDeltaYHandler(ICommandState state)
        {
            try
            {
                UpdatePos(new PointF(Position.X, Position.Y - (float)(Convert.ToDouble(state.Value) / 100)));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tolerance of 1e-6 absorbs float-to-double and accumulated rounding from delta steps.
        /// </summary>
        private bool DoubleApproxEquals(double a, double b)
        {
            return Math.Abs(a - b) < 0.000001;
        }

        /// <summary>
        /// Turns positioning off once X, Y, rotation X and Y, and both scale axes read as neutral
        /// within that tolerance. Because the getters mask values, it also sees neutral values
        /// whenever positioning is already off.
        /// </summary>
        private void UncheckPositionEnabledIfAllAtDefault()
        {
            if (DoubleApproxEquals(Position.X, 0.0)
            && DoubleApproxEquals(Position.Y, 0.0)
            && DoubleApproxEquals(Rotation.X, 0.0)
            && DoubleApproxEquals(Rotation.Y, 0.0)
            && DoubleApproxEquals(Scale.Horizontoal, 1.0)
            && DoubleApproxEquals(Scale.Vertical, 1.0))
            {
                IsPositioningEnabled = false;
            }
        }

        /// <summary>
        /// Resets only the position, then disables positioning if nothing else is set. When crop is
        /// on it also resets crop. CropResetHandler calls back here only while positioning is still
        /// on, and by then crop is off, so the pair stops after at most one round trip.
        /// </summary>
        public void PosResetHandler(ICommandState state)
        {
            Position = new PointF(0.0f, 0.0f);
            KeepPreview();
            UncheckPositionEnabledIfAllAtDefault();

            if (IsCropEnabled)
                CropResetHandler(state);
        }
        /// <summary>
        /// Clamps X to [-20, 20] and Y to [-5, 5]: an X of 25 becomes 20 and a Y of -7 becomes -5.
        /// Position is written before enabling, so when positioning was off the enable's Changed
        /// event already carries the new point.
        /// </summary>
        private void UpdatePos(PointF value)
        {
            Position = new PointF(Math.Min(20.0f, Math.Max(-20.0f, value.X)), Math.Min(5.0f, Math.Max(-5.0f, value.Y)));
            IsPositioningEnabled = true;
            KeepPreview();
        }
        /// <summary>
        /// Absolute angle for X; Y and Z keep their effective values.
        /// </summary>
        public void RotationXHandler(ICommandState state)
        {
            try
            {
                UpdateRotation(
                    new Rotation
                    {
                        X = Convert.ToDouble(state.Value),
                        Y = Rotation.Y,
                        Z = Rotation.Z
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Absolute angle for Y; X and Z keep their effective values.
        /// </summary>
        public void RotationYHandler(ICommandState state)
        {
            try
            {
                UpdateRotation(
                    new Rotation
                    {
                        X = Rotation.X,
                        Y = Convert.ToDouble(state.Value),
                        Z = Rotation.Z
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Absolute angle for Z; X and Y keep their effective values.
        /// </summary>
        public void RotationZHandler(ICommandState state)
        {
            try
            {
                UpdateRotation(
                   new Rotation
                   {
                       X = Rotation.X,
                       Y = Rotation.Y,
                       Z = Convert.ToDouble(state.Value)
                   }
                   );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Adds the value to the effective angle unscaled, unlike the position and scale deltas: 15
        /// turns X by 15.
        /// </summary>
        public void RotationDeltaXHandler(ICommandState state)
        {
            try
            {
                UpdateRotation(
                    new Rotation
                    {
                        X = Rotation.X + Convert.ToDouble(state.Value),
                        Y = Rotation.Y,
                        Z = Rotation.Z
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same unscaled step for Y.
        /// </summary>
        public void RotationDeltaYHandler(ICommandState state)
        {
            try
            {
                UpdateRotation(
                    new Rotation
                    {
                        X = Rotation.X,
                        Y = Rotation.Y + Convert.ToDouble(state.Value),
                        Z = Rotation.Z
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same unscaled step for Z.
        /// </summary>
        public void RotationDeltaZHandler(ICommandState state)
        {
            try
            {
                UpdateRotation(
                    new Rotation
                    {
                        X = Rotation.X,
                        Y = Rotation.Y,
                        Z = Rotation.Z + Convert.ToDouble(state.Value)
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Zeroes all angles, then disables positioning if everything else is neutral.
        /// </summary>
        public void RotationResetHandler(ICommandState state)
        {
            Rotation = new Rotation();
            KeepPreview();
            UncheckPositionEnabledIfAllAtDefault();
        }
        /// <summary>
        /// No range limit on angles. The value is stored before enabling, as in UpdatePos.
        /// </summary>
        private void UpdateRotation(Rotation value)
        {
            Rotation = value;
            IsPositioningEnabled = true;
            KeepPreview();
        }

        /// <summary>
        /// No range limit on scale. The value is stored before enabling, as in UpdatePos.
        /// </summary>
        private void UpdateScale(Scale value)
        {
            Scale = value;
            IsPositioningEnabled = true;
            KeepPreview();
        }

        /// <summary>
        /// Expects a dictionary with "x" and "y", each turned into a double by FixedConvert. A null
        /// state or a non-dictionary value is ignored; a missing key throws, and the exception is
        /// swallowed.
        /// </summary>
        public void ScaleAllHandler(ICommandState state)
        {
            try
            {
                var values = state == null ? null : state.Value as Dictionary<string, object>;
                if (values == null)
                {
                    return;
                }
                UpdateScale(new Scale { Horizontoal = FixedConvert.ToDouble(values["x"]), Vertical = FixedConvert.ToDouble(values["y"]) });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Absolute horizontal scale; vertical keeps its effective value.
        /// </summary>
        public void ScaleXHandler(ICommandState state)
        {
            try
            {
                UpdateScale(new Scale { Horizontoal = Convert.ToDouble(state.Value), Vertical = Scale.Vertical });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Absolute vertical scale; horizontal keeps its effective value.
        /// </summary>
        public void ScaleYHandler(ICommandState state)
        {
            try
            {
                UpdateScale(new Scale { Horizontoal = Scale.Horizontoal, Vertical = Convert.ToDouble(state.Value) });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Hundredths again: 10 adds 0.1. The read goes through the Scale getter, so while
        /// positioning is off the step starts from 1.
        /// </summary>
        public void ScaleDeltaXHandler(ICommandState state)
        {
            try
            {
                UpdateScale(new Scale
                    {
                        Horizontoal = Scale.Horizontoal + Convert.ToDouble(state.Value) / 100,
                        Vertical = Scale.Vertical
                    }
                    );
            }
            catch
            {
            }
        }
        public void ScaleDeltaYHandler(ICommandState state)
        {
            try
            {
                // Enabling first makes the Scale getter return the stored values, so this step
                // starts from the stored scale rather than the neutral 1.
                IsPositioningEnabled = true;
                UpdateScale(new Scale
                    {
                        Horizontoal = Scale.Horizontoal,
                        Vertical = Scale.Vertical + Convert.ToDouble(state.Value) / 100
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Steps vertical by value/100. With KeepAspectRatio, horizontal is set to keep the old H/V
        /// ratio; otherwise it gets the same step. Example: 2 x 1 with delta 10 gives 2.2 x 1.1
        /// with the ratio kept and 2.1 x 1.1 without.
        /// </summary>
        public void ScaleDeltaHandler(ICommandState state)
        {
            try
            {
                double ratio = Scale.Horizontoal / Scale.Vertical;
                Scale newScale = new Scale();
                newScale.Vertical = Scale.Vertical + Convert.ToDouble(state.Value) / 100;
                newScale.Horizontoal = KeepAspectRatio ? newScale.Vertical * ratio : Scale.Horizontoal + Convert.ToDouble(state.Value) / 100;
                UpdateScale(newScale);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Restores 1 x 1, then disables positioning if everything else is neutral.
        /// </summary>
        public void ScaleResetHandler(ICommandState state)
        {
            Scale = new Scale { Horizontoal = 1, Vertical = 1 };
            KeepPreview();
            UncheckPositionEnabledIfAllAtDefault();
        }
        /// <summary>
        /// Adds the value to the effective left edge (0 while crop is off) and floors at 0;
        /// UpdateCrop then caps at 100. Left 95 plus 10 gives 100, and left 3 minus 5 gives 0.
        /// </summary>
        public void CropDeltaLeftHandler(ICommandState state)
        {
            try
            {
                UpdateCrop(
                    new Crop
                    {
                        Left = Math.Max(0.0, Crop.Left + Convert.ToDouble(state.Value)),
                        Top = Crop.Top,
                        Right = Crop.Right,
                        Bottom = Crop.Bottom,
                        Feather = Crop.Feather
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same step for the top edge.
        /// </summary>
        public void CropDeltaTopHandler(ICommandState state)
        {
            try
            {
                UpdateCrop(
                    new Crop
                    {
                        Left = Crop.Left,
                        Top = Math.Max(0.0, Crop.Top + Convert.ToDouble(state.Value)),
                        Right = Crop.Right,
                        Bottom = Crop.Bottom,
                        Feather = Crop.Feather
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same step for the right edge.
        /// </summary>
        public void CropDeltaRightHandler(ICommandState state)
        {
            try
            {
                UpdateCrop(
                     new Crop
                     {
                         Left = Crop.Left,
                         Top = Crop.Top,
                         Right = Math.Max(0.0, Crop.Right + Convert.ToDouble(state.Value)),
                         Bottom = Crop.Bottom,
                         Feather = Crop.Feather
                     }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same step for the bottom edge.
        /// </summary>
        public void CropDeltaBottomHandler(ICommandState state)
        {
            try
            {
                UpdateCrop(
                    new Crop
                    {
                        Left = Crop.Left,
                        Top = Crop.Top,
                        Right = Crop.Right,
                        Bottom = Math.Max(0.0, Crop.Bottom + Convert.ToDouble(state.Value)),
                        Feather = Crop.Feather
                    }
                    );
            }
            catch
            {
            }
        }
        /// <summary>
        /// The feather is kept within [0, 100] here and again in UpdateCrop.
        /// </summary>
        public void CropDeltaFeatherHandler(ICommandState state)
        {
            try
            {
                UpdateCrop(
                 new Crop
                 {
                     Left = Crop.Left,
                     Top = Crop.Top,
                     Right = Crop.Right,
                     Bottom = Crop.Bottom,
                     Feather = Math.Min(100.0, Math.Max(0.0, Crop.Feather + Convert.ToDouble(state.Value)))
                 }
                 );

            }
            catch
            {
            }
        }
        /// <summary>
        /// Applies one delta to all four edges, each floored at 0, and leaves the feather
        /// unchanged.
        /// </summary>
        public void CropDeltaAllHandler(ICommandState state)
        {
            try
            {
                UpdateCrop(
                    new Crop
                    {
                        Left = Math.Max(0.0, Crop.Left + Convert.ToDouble(state.Value)),
                        Top = Math.Max(0.0, Crop.Top + Convert.ToDouble(state.Value)),
                        Right = Math.Max(0.0, Crop.Right + Convert.ToDouble(state.Value)),
                        Bottom = Math.Max(0.0, Crop.Bottom + Convert.ToDouble(state.Value)),
                        Feather = Crop.Feather
                    });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Resets crop, then position, with shortcut output suppressed; each reset also clears its
        /// own switch when its values are neutral.
        /// </summary>
        public void PositionAndCropResetHandler(ICommandState state)
        {
            _suppressShortcuts = true;
            CropResetHandler(state);
            PosResetHandler(state);
            _suppressShortcuts = false;
        }
        /// <summary>
        /// Clears all edges and the feather, turns crop off, and resets position too while
        /// positioning is on. PosResetHandler explains why these mutual calls end.
        /// </summary>
        public void CropResetHandler(ICommandState state) 
        {
            Crop = new Crop();
            IsCropEnabled = false;
            KeepPreview();

            if (IsPositioningEnabled)
                PosResetHandler(state);
        }
        /// <summary>
        /// Clamps each edge and the feather into [0, 100]. The crop is stored before enabling, so
        /// when crop was off the enable's Changed event already carries it.
        /// </summary>
        private void UpdateCrop(Crop value)
        {
            Crop = new Crop
            {
                Left = Math.Min(100.0, Math.Max(0.0, value.Left)),
                Right = Math.Min(100.0, Math.Max(0.0, value.Right)),
                Top = Math.Min(100.0, Math.Max(0.0, value.Top)),
                Bottom = Math.Min(100.0, Math.Max(0.0, value.Bottom)),
                Feather = Math.Min(100.0, Math.Max(0.0, value.Feather))
            };
            IsCropEnabled = true;
            KeepPreview();
        }
        /// <summary>
        /// Unboxing requires a boxed bool; any other value throws and is ignored. It uses the plain
        /// setter, so no Changed is raised.
        /// </summary>
        public void KeepAspectRatioHandler(ICommandState state)
        {
            try
            {
                KeepAspectRatio = (bool)state.Value;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets positioning and, when crop differs, hands the same value to
        /// PositionAndCropEnableHandler. That sets crop to the same value, so the two switches
        /// match and neither handler calls the other again.
        /// </summary>
        public void PositioningEnableHandler(ICommandState state)
        {
            try
            {
                IsPositioningEnabled = (bool)state.Value;
                if (IsPositioningEnabled != IsCropEnabled)
                    PositionAndCropEnableHandler(state);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Unboxing requires a boxed int. Missing presets and out-of-range indices are rejected
        /// before anything changes; borders are enabled before the index moves.
        /// </summary>
        public void BorderSelectIndexHandler(ICommandState state)
        {
            try
            {
                int index = (int)state.Value;
                if (BorderPresets == null || index < 0 || index >= BorderPresets.Length)
                    return;

                IsBorderEnabled = true;
                BorderIndex = index;
                KeepPreview();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads a boxed int under "index" and a string under "path". A bad index leaves every
        /// preset untouched.
        /// </summary>
        public void BorderSetHandler(ICommandState state)
        {
            try
            {
                //it's just a shortcut presentation of pb.Set event...
                var values = state != null ? state.Value as Dictionary<string, object> : null;
                if (values == null)
                {
                    return;
                }
                int index = (int)values["index"];
                if(BorderPresets == null || index < 0 || index >= BorderPresets.Length)
                    return;
                string path = (string)values["path"];
                BorderPresets[index].Path = path;
                BorderIndex = index;
                IsBorderEnabled = true;

                // An explicit Changed is needed because BorderIndex and IsBorderEnabled return
                // early when unchanged; replacing the path of the already selected, already
                // enabled preset would otherwise raise no event.
                if (IsBorderEnabled)
                {
                    OnChange(PositioningChangeType.Border);
                }
                KeepPreview();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unboxing requires a boxed bool; other values throw and are ignored.
        /// </summary>
        public void BorderEnableHandler(ICommandState state)
        {
            try
            {
                IsBorderEnabled = (bool)state.Value; 
                KeepPreview();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Suppresses shortcut output only if no caller has done so already, and lifts it only in
        /// that case. A suppression set by ResetPositionAndCropData or PositionAndCropResetHandler
        /// therefore stays in force.
        /// </summary>
        public void PositionAndCropEnableHandler(ICommandState state)
        {
            try
            {
                bool suppress = !_suppressShortcuts;
                if (suppress)
                    _suppressShortcuts = true;
                IsCropEnabled = (bool)state.Value; 
                // Bringing positioning to the same value keeps both switches together; see
                // PositioningEnableHandler for why the mutual calls stop.
                if (IsPositioningEnabled != IsCropEnabled)
                    PositioningEnableHandler(state);
                if (suppress)
                    _suppressShortcuts = false;
            }
            catch
            {
            }
        }
        /// <summary>
        /// The value is assigned, not added. Unboxing requires a boxed double, so an int or float
        /// value throws and is ignored.
        /// </summary>
        public void DeltaParallexHandler(ICommandState state)
        {
            try
            {
                Parallex = (double)state.Value;
                KeepPreview();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Requires a boxed int. Values below MIN_ZINDEX are refused by the setter, but KeepPreview
        /// still runs.
        /// </summary>
        public void ZIndexSetHandler(ICommandState state)
        {
            try
            {
                ZIndex = (int)state.Value;
                KeepPreview();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Makes no KeepPreview call, so it does not start or extend a positioning session.
        /// </summary>
        public void LockToVirtualSetEnableHandler(ICommandState state)
        {
            try
            {
                IsLockedToVirtualSet = (bool)state.Value;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Makes no KeepPreview call either.
        /// </summary>
        public void ApplyToCompsEnableHandler(ICommandState state)
        {
            try
            {
                IsApplyToCompsEnabled = (bool)state.Value;
            }
            catch
            {

            }
        }

        #endregion

        #region Shortcut methods
        /// <summary>
        /// Indicates that one of the tools is active. Used to deny applying PvW CG
        /// </summary>
        public bool IsPositioningStarted
        {
            get { return _PositioningStarted; }
            set
            {
                if (_PositioningStarted == value)
                {
                    return;
                }
                _PositioningStarted = value;

                // PositioningStarted is raised only on the false-to-true edge, since equal values
                // returned above.
                if (value && PositioningStarted != null)
                {
                    PositioningStarted(View, EventArgs.Empty);

                }
                // Ending disposes the timer, so the next KeepPreview creates a fresh one, and then
                // raises PositioningEnded.
                if (!value)
                {
                    if (_waitForPositionEndTimer != null)
                    {
                        _waitForPositionEndTimer.Dispose();
                        _waitForPositionEndTimer = null;
                    }
                    if (PositioningEnded != null)
                    {
                        PositioningEnded(View, EventArgs.Empty);
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Sends a value to macros through the shortcuts service. Nothing is sent while shortcut
        /// output or change events are suppressed, or when there is no View or service.
        /// </summary>
        private void SendToMacro(string shortcut, object value)
        {
            if (_suppressShortcuts)
                return;
            if (_isSuppressingChanges)
                return;
            if(View == null || View.ShortcutsService == null)
                return;
            View.ShortcutsService.SentToMacros(View, shortcut, value);
        }
        public void InitializePositioningPopup(ColumnList columnList, int defaultSource, FrameworkElement Positioner_Button, Action<Binding> SetBinding, ObjectDataProvider theColumnListSource, bool me = false)
        {

        }

        /// <summary>
        /// Opens the file browser for the preset whose Set event fired. A chosen file becomes that
        /// preset's path, the preset becomes current, and a "border_set" macro is sent.
        /// </summary>
        private void OpenBorderPreset(object sender, BorderPreset.SetEventArgs e)
        {
            var b = (BorderPreset)sender;
            var shortcutType = DirectoryProperties.ShortcutType.Borders | DirectoryProperties.ShortcutType.Projects;
            // Borders are listed before projects in the browser.
            FileBrowser.PreferredCategoryOrder.Clear();
            FileBrowser.PreferredCategoryOrder.Add(DirectoryProperties.ShortcutType.Borders);
            FileBrowser.PreferredCategoryOrder.Add(DirectoryProperties.ShortcutType.Projects);
            var win = Application.Current.MainWindow;
            // The popup is kept open while browsing so clicks outside it do not close it. About 50
            // ms after the browser returns, it is released again on the UI thread.
            if(e.Popup != null)
                e.Popup.StaysOpen = true;
            var res = XDFileBrowserController.StartFileBrowser(e.Popup,  SelectionMode.Single, shortcutType, shortcutType);
            if(e.Popup != null)
                System.Threading.Tasks.Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(50);
                        NetUtilities.InvokeIfNecessary(() => e.Popup.StaysOpen = false);
                    });
            // Only a non-empty selection with a shortcuts service present is applied. The sender
            // must still be one of the current presets, since BorderPresets can be replaced.
            if (res != null && res.Count > 0 && View != null && View.ShortcutsService != null)
            {
                FileBrowser.PreferredCategoryOrder.Clear();
                var borders = BorderPresets.ToList();
                if(!borders.Contains(b))
                    return;
                b.Path = res[0].LocalPath;

                var index = BorderPresets.ToList().IndexOf(b);
                // As in BorderSetHandler, Changed is raised directly when the index already
                // matches, because the BorderIndex setter would return early.
                if (BorderIndex != index)
                    BorderIndex = index;
                else
                    OnChange(PositioningChangeType.Border);

                // Sent with "index" and "path", the keys BorderSetHandler reads.
                var shortcut = new ShortcutEventArgs();
                shortcut.SetValue("index", borders.IndexOf(b));
                shortcut.SetValue("path", res[0].LocalPath);

                SendToMacro("border_set", shortcut);
            }
        }

        public void ShowEmbeddedEditor(ColumnList columnList, int defaultSource, Grid parentGrid, Action<Binding> SetBinding, ObjectDataProvider theColumnListSource, bool me = false)
        {

        }

        public void ShowEditor(ColumnList columnList, int defaultSource, FrameworkElement Positioner_Button, Action<Binding> SetBinding, ObjectDataProvider theColumnListSource, bool me = false)
        {

        }

        /// <summary>
        /// When true, SendToMacro drops output; it is raised around grouped updates.
        /// </summary>
        private bool _suppressShortcuts = false;
        /// <summary>
        /// Created lazily by KeepPreview and disposed when positioning ends or on Dispose.
        /// </summary>
        private Timer _waitForPositionEndTimer;

        /// <summary>
        /// Calls Dispose(false), which releases nothing.
        /// </summary>
        ~PositioningHandler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only an explicit Dispose releases the timer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_waitForPositionEndTimer != null)
                {
                    _waitForPositionEndTimer.Dispose();
                    _waitForPositionEndTimer = null;
                }
            }
        }

        /// <summary>
        /// While true, OnChange collects flags in _suppressedChanges instead of raising, and
        /// SendToMacro sends nothing.
        /// </summary>
        private bool _isSuppressingChanges = false;
        private PositioningChangeType _suppressedChanges = PositioningChangeType.None;
        /// <summary>
        /// Starts a batch and discards flags left over from an earlier batch.
        /// </summary>
        public void SuppressChanges()
        {
            _isSuppressingChanges = true;
            _suppressedChanges = PositioningChangeType.None;
        }
        /// <summary>
        /// Ends the batch without raising; the collected flags are not sent.
        /// </summary>
        public void ResumeChanges()
        {
            _isSuppressingChanges = false;
        }
        /// <summary>
        /// Ends the batch and raises one Changed with the union of collected flags, even when that
        /// is None. Example: Position and then Crop changes during a batch give a single Position |
        /// Crop event.
        /// </summary>
        public void ApplyChanges()
        {
            _isSuppressingChanges = false;
            OnChange(_suppressedChanges);
        }
    }
}
