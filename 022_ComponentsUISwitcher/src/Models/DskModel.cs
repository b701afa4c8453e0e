/*
 * Models one switcher keyer layer: a DSK, KEY, PiP or background layer, told apart by the
 * constructor arguments. Each layer keeps a selected source and a table of up to nine transition
 * presets. It hands positioning, transition and T-bar work to three helper objects built in the
 * constructor. State moves in and out as XML through SaveState and LoadState, as a macro command
 * list through MacroState, and through shortcut command handlers. A nesting counter
 * (SuspendChanges/ResumeChanges) and IsLoading mark internal changes, and dependency-property
 * callbacks keep Effect, SelectedPreset, source column data and shortcut state in step with
 * PresetIndex, SourceIndex and ColorGroupIndex.
 */
namespace Components.UI.Switcher.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.ComponentModel;
    using Components.UI.Controls;
    using System.IO;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Controls = Components.UI.Controls;
    using Config = Components.UI.Config;
    using System.Xml.Linq;
    using System.Windows.Media;
    using Components.UI.VideoControls;
    using Framework.UI;
    using Interface = Components.UI.Switcher.Interfaces.Views;
    using ModelInterface = Components.UI.Switcher.Interfaces.Models;
    using Constants = Components.UI.Switcher.Interfaces.Constants;
    using Components.UI.Switcher.Entities;
    using Components.UI.Switcher.Interfaces;
    using System.Windows.Documents;
    using Components.UI.Controls.ColorPicker;
    using Interfaces = Components.UI.Services.Interfaces;
    using Components.UI.Shortcuts;
    using Components.UI.Services.Views;
    using Components.UI.Services.Interfaces;
    using Components.UI.Services.Interfaces.Services;
    using Services = Components.UI.Services.Interfaces.Services;
    using Components.UI.VideoControls.Interfaces;
    using Components.UI.Switcher.Interfaces.Entities;
    using Document = System.Xml.XmlDocument;

    public class DskModel : FrameworkElement, Interface.IDsk, Interface.ITBarSupport, Interfaces.Entities.IPreviewModeSupport, Interfaces.Entities.IShortcutProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Forwards add and remove straight to the positioning helper, so handlers are stored and
        /// raised there and not on this object. If _positioning were null the subscription would be
        /// dropped without error.
        /// </summary>
        public event EventHandler PositioningStarted
        {
            add
            {
                if (_positioning != null)
                {
                    _positioning.PositioningStarted += value;
                }
            }
            remove
            {
                if (_positioning != null)
                {
                    _positioning.PositioningStarted -= value;
                }
            }
        }

        /// <summary>
        /// Same forwarding as PositioningStarted, for the end of a positioning gesture.
        /// </summary>
        public event EventHandler PositioningEnded
        {
            add
            {
                if (_positioning != null)
                {
                    _positioning.PositioningEnded += value;
                }
            }
            remove
            {
                if (_positioning != null)
                {
                    _positioning.PositioningEnded -= value;
                }
            }
        }

        /// <summary>
        /// Raised through OnPresetChanged. LoadState and LoadEffects raise it with a null index
        /// after a bulk reload. Load and TransitionSetHandler raise it with the current PresetIndex
        /// after replacing a preset file.
        /// </summary>
        public event EventHandler<PresetChangedEventArgs> PresetChanged;
        /// <summary>
        /// A null Index means the preset table as a whole was reloaded and not one slot.
        /// </summary>
        public class PresetChangedEventArgs : EventArgs
        {
            public PresetChangedEventArgs(int? index)
            {
                Index = index;
            }
            public int? Index { get; private set; }
        }

        /// <summary>
        /// Raised by TransitionSwitchHandler with the step as Seed. If a handler sets Handled, the
        /// local clamped step through the preset table is skipped.
        /// </summary>
        public event EventHandler<SwitchBinEventArgs> SwitchBin;
        /// <summary>
        /// Raised by the fade and saved non-fade handlers before they select a slot. Setting
        /// Handled stops the local selection, and for fade the handler's SavePresetIndex becomes
        /// _lastPresetIndex.
        /// </summary>
        public event EventHandler<UpdatingTransitionEventArgs> UpdatingTransition;

        public static readonly DependencyProperty PositionIndicatorProperty = DependencyProperty.Register("PositionIndicator", typeof(bool), typeof(DskModel), new UIPropertyMetadata(false));
        public static readonly DependencyProperty EffectNameProperty = DependencyProperty.Register("EffectName", typeof(string), typeof(DskModel));
        public static readonly DependencyProperty HasAudioProperty = DependencyProperty.Register("HasAudio", typeof(bool), typeof(DskModel));
        public static readonly DependencyProperty IsPositioningProperty = DependencyProperty.Register("IsPositioning", typeof(bool), typeof(DskModel));

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Defaults to true. Nearly every command handler and UpdateSpeed return at once when it is
        /// false. LoadState and LoadEffects force it to true for the duration of a load and restore
        /// the previous value afterwards.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(DskModel), new PropertyMetadata(true));

        /// <summary>
        /// Raised only through Delegate, which wraps the action in DelegatedEventArgs.
        /// </summary>
        public event EventHandler<Components.UI.VideoControls.Interfaces.DelegatedEventArgs> DelegateRequested;


        private Shortcuts ShortcutsInstance = Shortcuts.GetShortcuts();
        /// <summary>
        /// The order matters here. The helpers must exist before ResetSource, because changing
        /// SourceIndex runs OnSourceIndexChanged, which writes into _transition. CompPresets must
        /// exist before anything reads PresetIndex. The title is built from the flags: layerIndex 2
        /// gives "DSK 2", with me set it gives "KEY 2", and isPip gives "PiP" whatever the index.
        /// </summary>
        public DskModel(Components.UI.VideoControls.Interfaces.eTransitionTypes transitionType, int layerIndex, bool me = false, bool isPip = false, int bufferNumber = 0)
        {
            TransitionType = transitionType;
            LayerIndex = layerIndex;
            IsME = me;
            IsPip = isPip;
            BufferNumber = bufferNumber;
            // Background layers use a different default transition list and are the only ones
            // whose toggle_reverse command does anything.
            IsBackground = (transitionType == Components.UI.VideoControls.Interfaces.eTransitionTypes.Bg);

            _positioning = new DskPositioning(this);
            _positioningCommands = _positioning.GetCommands();
            _transition = new DskTransition(this);
            _tbar = new DskTBar(this);

            // Array slot 0 is the cut and slot 1 is the fade, as SetToCut, SetToFade and
            // UpdateTransition assume. Each preset's Index is its slot plus one, so slot 2 has
            // Index 3. If the default list is shorter than PRESETS_COUNT the array is shorter too,
            // which is why slot-indexed code checks CompPresets.Length.
            CompPresets = Enumerable.Take(Components.UI.VideoControls.Onyx_TransitionCombo.GetDefaultTransitions(IsBackground), PRESETS_COUNT)
                .Select((x, i) => new TransitionPreset(this) { Index = i + 1, Filename = x }).ToArray();
            // Only DSK layers take a source here, because ResetSource does nothing for other
            // transition types.
            ResetSource();
            
            Title = (isPip ? "PiP" : string.Format("{0} {1}", me ? "KEY" : "DSK", layerIndex));
        }

        #region Reset

        /// <summary>
        /// Picks the layer's default column by casting LayerIndex - 1 to SwitcherColumn and looking
        /// the enum name up as a column name, so layer 1 uses the column named after the enum's
        /// first value. If no such column exists it falls back to the column named "DDR1" and
        /// routes the column id through the usual lookup.
        /// </summary>
        public void ResetSource()
        {
            if (TransitionType == eTransitionTypes.Dsk)
            {
                Column column = DSK_Control.m_ColumnList.GetColumnByName(((Constants.SwitcherColumn)(LayerIndex - 1)).ToString());
                if (column == null)
                {
                    column = DSK_Control.m_ColumnList.GetColumnByName("DDR1");
                }
                UpdateSourceByColumnName(column.Id);
            }
        }
        public bool PositionIndicator
        {
            get { return (bool)GetValue(PositionIndicatorProperty); }
            set
            {
                SetValue(PositionIndicatorProperty, value);
            }
        }

        #endregion


        #region IView Members

        public Components.UI.VideoControls.Interfaces.eTransitionTypes TransitionType { get; set; }
        public bool IsBackground { get; private set; }
        public bool IsPip { get; private set; }
        public int BufferNumber { get; private set; }

        /// <summary>
        /// Asks the resolved shortcuts service for this model's shortcut name, removes any
        /// "_background" text and parses the rest as an eLayerPrefix member. A missing service, a
        /// name that is not a defined member, or any exception along the way all give
        /// eLayerPrefix.none.
        /// </summary>
        public Components.UI.VideoControls.Interfaces.eLayerPrefix LayerPrefix
        {
            get
            {
                try
                {
                    IShortcutsService shortcutsService = Components.UI.Services.Interfaces.Services.ServiceResolver.ResolveService<IShortcutsService>();
                    if (shortcutsService == null)
                        return Components.UI.VideoControls.Interfaces.eLayerPrefix.none;
                    string prefix = shortcutsService.GetShortcutName(this);
                    prefix = prefix.Replace("_background", "");
                    if (Enum.IsDefined(typeof(Components.UI.VideoControls.Interfaces.eLayerPrefix), prefix))
                    {
                        return (Components.UI.VideoControls.Interfaces.eLayerPrefix)Enum.Parse(typeof(Components.UI.VideoControls.Interfaces.eLayerPrefix), prefix);
                    }
                }
                catch
                {
                }
                return Components.UI.VideoControls.Interfaces.eLayerPrefix.none;
            }
        }

        /// <summary>
        /// The helpers are readonly and created once per model. Code outside the assembly sees them
        /// only through the interface-typed properties below.
        /// </summary>
        internal readonly DskPositioning _positioning;
        public ModelInterface.IPositioning Positioning { get { return _positioning; } }
        internal readonly DskTransition _transition;
        public ModelInterface.ITransition Transition { get { return _transition; } }
        public ModelInterface.ITBar TBar { get { return _tbar; } }

        public bool HasAudio
        {
            get { return (bool)GetValue(HasAudioProperty); }
            set
            {
                SetValue(HasAudioProperty, value);
            }
        }

        public bool IsPositioning
        {
            get { return (bool)GetValue(IsPositioningProperty); }
            set
            {
                SetValue(IsPositioningProperty, value);
            }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set
            {
                SetValue(IsActiveProperty, value);
            }
        }

        public string Title { get; private set; }
        public int LayerIndex { get; private set; }
        public bool IsME { get; private set; }

        /// <summary>
        /// Holds the selected array slot, defaulting to 0 (cut). Values outside 0..PRESETS_COUNT-1
        /// are coerced to 0, and each change runs DP_PresetIndexChanged, which refreshes Effect,
        /// SelectedPreset and shortcut state.
        /// </summary>
        public static readonly DependencyProperty PresetIndexProperty = DependencyProperty.Register("PresetIndex", typeof(int), typeof(DskModel), new PropertyMetadata(0, new PropertyChangedCallback(DP_PresetIndexChanged), new CoerceValueCallback(DP_PresetIndexCoerce)));
        public int PresetIndex
        {
            get { return (int)GetValue(PresetIndexProperty); }
            set { SetValue(PresetIndexProperty, value); }
        }

        public static readonly DependencyProperty SelectedPresetProperty = DependencyProperty.Register("SelectedPreset", typeof(TransitionPreset), typeof(DskModel));
        public TransitionPreset SelectedPreset
        {
            get { return (TransitionPreset)this.GetValue(SelectedPresetProperty); }
            set { SetValue(SelectedPresetProperty, value); }
        }

        /// <summary>
        /// An index into SourceComboboxMapping, with -1 (the default) meaning no source. Changes
        /// run DP_SourceIndexChanged, which copies the matching column's data into the transition.
        /// </summary>
        public static readonly DependencyProperty SourceIndexProperty = DependencyProperty.Register("SourceIndex", typeof(int), typeof(DskModel), new PropertyMetadata(-1, new PropertyChangedCallback(DP_SourceIndexChanged)));
        public int SourceIndex
        {
            get { return (int)GetValue(SourceIndexProperty); }
            set { SetValue(SourceIndexProperty, value); }
        }

        public static readonly DependencyProperty EffectProperty = DependencyProperty.Register("Effect", typeof(string), typeof(DskModel));
        public string Effect
        {
            get { return (string)GetValue(EffectProperty); }
            set { SetValue(EffectProperty, value); }
        }

        /// <summary>
        /// Null means no color group drives the source. A value is the index of an entry in
        /// ColorGroupInputs.Instance.ColorSources, whose SourceChanged event then keeps the source
        /// updated.
        /// </summary>
        public static readonly DependencyProperty ColorGroupIndexProperty = DependencyProperty.Register("ColorGroupIndex", typeof(int?), typeof(DskModel),
            new PropertyMetadata(DP_ColorGroupIndexChanged));
        public int? ColorGroupIndex
        {
            get { return (int?)GetValue(ColorGroupIndexProperty); }
            set { SetValue(ColorGroupIndexProperty, value); }
        }

        public static readonly DependencyProperty IsDelegatedProperty = DependencyProperty.Register("IsDelegated", typeof(bool), typeof(DskModel));
        public bool IsDelegated
        {
            get { return (bool)GetValue(IsDelegatedProperty); }
            set
            {
                SetValue(IsDelegatedProperty, value);
            }
        }

        public Constants.SwitcherColumn DefaultSource { get; set; }

        public string EffectName
        {
            get
            {
                return (string)GetValue(EffectNameProperty);
            }
            set
            {
                SetValue(EffectNameProperty, value);
            }
        }
        /// <summary>
        /// Set from outside. SourceSelectHandler reads the Tag of its items, which is either a
        /// Column or an IColorInputSource.
        /// </summary>
        public HierarchicalCombo DSKSourceCombobox { get; set; }
        public bool PreviewMode { get; set; }

        #endregion

        #region IModel Members

        /// <summary>
        /// The snapshot's form: the state with its video effects (positioning, crop and borders),
        /// which SaveState always writes.
        /// </summary>
        public XElement SaveState(bool createVideoEffects, bool skipSource = false)
        {
            return SaveState(skipSource);
        }

        /// <summary>
        /// Writes format version 2. The fade slot's speed goes out as fade_speed, and only slots
        /// from 2 upward go into the presets list. Unset preset values are written as markers that
        /// LoadState turns back into null: speed -1, and empty strings for reverse and pingpong.
        /// With nine presets this writes seven preset elements.
        /// </summary>
        public XElement SaveState(bool skipSource = false)
        {
            XElement rect = new XElement("dsk",
                new XAttribute("ver", 2),
                (CompPresets.Length > 1 && CompPresets[1].Speed.HasValue ? new XAttribute("fade_speed", CompPresets[1].Speed.Value) : null),
                new XElement("positioning",
                    new XAttribute("zindex", _positioning.ZIndex),
                    new XAttribute("offsetX", _positioning.PositionX),
                    new XAttribute("offsetY", _positioning.PositionY),
                    new XAttribute("rotationX", _positioning.RotationX),
                    new XAttribute("rotationY", _positioning.RotationY),
                    new XAttribute("rotationZ", _positioning.RotationZ),
                    new XAttribute("scaleV", _positioning.ScaleV),
                    new XAttribute("scaleH", _positioning.ScaleH),
                    new XAttribute("keepAspectRatio", _positioning.KeepAspectRatio),
                    new XAttribute("isPositioningEnabled", _positioning.IsPositioningEnabled),
                    new XAttribute("cropLeft", _positioning.CropLeft),
                    new XAttribute("cropTop", _positioning.CropTop),
                    new XAttribute("cropRight", _positioning.CropRight),
                    new XAttribute("cropBottom", _positioning.CropBottom),
                    new XAttribute("cropFeather", _positioning.CropFeather),
                    new XAttribute("isCropEnabled", _positioning.IsCropEnabled),
                    new XAttribute("isTrackingEnabled", _positioning.IsTrackingEnabled),
                    new XAttribute("trackingSource", _positioning.TrackingSource),
                    new XAttribute("isLockedToVirtualSet", _positioning.IsLockedToVirtualSet),
                    new XAttribute("parallex", _positioning.Parallex),
                    new XAttribute("isApplyToCompsEnabled", _positioning.IsApplyToCompsEnabled),
                    new XElement("borders",
                        new XAttribute("enabled", _positioning.IsBorderEnabled),
                        new XAttribute("selected_index", _positioning.BorderIndex),
                        (_positioning.BorderPresets == null ? null : _positioning.BorderPresets.Select(x => new XElement("border",
                             string.IsNullOrEmpty(x.Path) ? null : new XAttribute("path", x.Path)))
                        )
                    )
                )
            );

            // The extra element is copied through unchanged, and LoadState reads it back with
            // Element("extra").
            if (Extra != null)
            {
                rect.Add(Extra);
            }

            // Both preset indices are saved as raw array slots. LoadState shifts them only for old
            // files that need an offset.
            rect.Add(
                new XAttribute("transition_speed", _transition.Speed),
                new XAttribute("last_selected_preset", _lastPresetIndex),
                new XAttribute("selected_preset_index", PresetIndex),
                new XAttribute("pingpong", _transition.PingPong),
                new XAttribute("reverse", _transition.Reverse),
                new XAttribute("checkerboard", Checkerboard),
                new XElement("presets", CompPresets.Skip(2).Select(x => new XElement("preset",
                    new XAttribute("path", x.Filename ?? string.Empty),
                    new XAttribute("speed", x.Speed.HasValue ? x.Speed.Value : -1),
                    new XAttribute("reverse", x.Reverse.HasValue ? x.Reverse.Value.ToString() : ""),
                    new XAttribute("pingpong", x.PingPong.HasValue ? x.PingPong.Value.ToString() : "")))));
            // An out-of-range SourceIndex saves an empty source name. When a color group is set
            // its index is also written, and on load it takes precedence over the source name.
            if (!skipSource)
            {
                rect.Add(new XAttribute("selected_source_name", (SourceComboboxMapping == null || SourceIndex < 0 || SourceIndex >= SourceComboboxMapping.Length) ? string.Empty : SourceComboboxMapping[SourceIndex]));
                if (ColorGroupIndex.HasValue)
                {
                    rect.Add(new XAttribute("selected_color_group_index", ColorGroupIndex.Value));
                }
            }
            return rect;
        }

        /// <summary>
        /// With notify false the reset runs with changes locked (SuspendChanges), so it is not
        /// echoed into presets or macros.
        /// </summary>
        public void Reset(bool ExcludeResettingSource = false, bool notify = true)
        {
            // Calls itself with notify true under the lock. The try/finally keeps the counter
            // balanced even if the reset throws.
            if (!notify)
            {
                SuspendChanges();
                try { Reset(ExcludeResettingSource); }
                finally { ResumeChanges(); }
                return;
            }
            // Only file names are restored here. Per-preset speed, reverse and pingpong overrides
            // survive a Reset, unlike the preset reset inside LoadState, which clears them.
            var presets = Components.UI.VideoControls.Onyx_TransitionCombo.GetDefaultTransitions(IsBackground).Take(PRESETS_COUNT).ToArray();
            for (int i = 0; i < Math.Min(presets.Length, CompPresets.Length); i++)
            {
                CompPresets[i].Filename = presets[i];
            }
            // Selects the cut slot. It goes through the PresetIndex change callback like any other
            // assignment.
            PresetIndex = 0;
            if (!ExcludeResettingSource)
            {
                ResetSource();
            }
            // The positioning reset is bracketed by the helper's own suppress/resume pair,
            // separate from this model's SuspendChanges counter.
            _positioning.SuppressChanges();
            _positioning.ResetPositionAndCropData();
            _positioning.ResumeChanges();
        }

        public bool IsLoading { get; internal set; }

        /// <summary>
        /// Applies a saved dsk element. The skip flags each leave one area untouched. A
        /// frame-buffer layer (BufferNumber above 0) never loads its source. IsLoading, IsActive
        /// and the positioning helper's SkipKeepPreview are set for the whole load and restored in
        /// the outer finally, which also raises PresetChanged(null).
        /// </summary>
        public void LoadState(XElement dskElement, bool skipSource = false, bool skipSpeed = false, bool skipBorder = false, bool skipTracking = false, bool skipParallex = false, bool skipReset = false, bool skipEffect = false)
        {
            if (BufferNumber > 0)
            {
                skipSource = true;
            }
            bool isActive = IsActive;
            try
            {
                IsLoading = true;
                IsActive = true;

                _positioning.SkipKeepPreview = true;

                // A full Reset happens only when neither source, speed nor reset is skipped.
                // Passing true keeps the current source, because the source is loaded separately
                // below.
                if (!skipReset && !skipSource && !skipSpeed)
                    Reset(true);

                // A null element still runs the outer finally, so the flags are restored and
                // PresetChanged is raised. The UpdateTransition call after the try block is not
                // reached.
                if (dskElement == null)
                    return;

                if (!skipSource)
                {
                    if (dskElement.Attribute("selected_color_group_index") != null)
                    {
                        // The saved color group index is used directly as an index into
                        // ColorSources. When it is present the selected_source_name attribute is
                        // ignored.
                        SetColorGroup(ColorGroupInputs.Instance.ColorSources[(int)dskElement.Attribute("selected_color_group_index")]);
                    }
                    else if (dskElement.Attribute("selected_source_name") != null && SourceComboboxMapping != null)
                    {
                        var input = (string)dskElement.Attribute("selected_source_name");
                        var sms = SourceComboboxMapping.ToList();
                        if (sms.Contains(input))
                        {
                            // Saved names are the lowercase ids from SourceComboboxMapping. A name
                            // not found in the current mapping leaves SourceIndex unchanged.
                            SourceIndex = sms.IndexOf(input);
                        }
                    }
                }

                if (!skipSpeed && dskElement.Attribute("transition_speed") != null)
                {
                    _transition.Speed = (double)dskElement.Attribute("transition_speed");
                }

                // Restores the default files and clears every per-preset override before the saved
                // presets are applied. Slots that the element does not mention therefore end up at
                // their defaults.
                if (!skipReset && !skipEffect)
                {
                    var defaults = Components.UI.VideoControls.Onyx_TransitionCombo.GetDefaultTransitions(IsBackground).Take(PRESETS_COUNT).ToArray();
                    for (int i = 0; i < Math.Min(defaults.Length, CompPresets.Length); i++)
                    {
                        CompPresets[i].Filename = defaults[i];
                        CompPresets[i].Speed = null;
                        CompPresets[i].Reverse = null;
                        CompPresets[i].PingPong = null;
                    }
                }

                // For elements with ver below 2, a first saved preset that is empty, equal to
                // "fade" (case-insensitive) or a path with no file name is skipped by setting
                // offset to 1. The saved preset indices are then raised by one. For example,
                // last_selected_preset 3 becomes slot 4.
                int offset = 0;
                int version = dskElement.Attribute("ver") == null ? 0 : (int)dskElement.Attribute("ver");
                if (dskElement.Element("presets") != null)
                {
                    // Each preset becomes an anonymous record. Path is null when effects are
                    // skipped. Empty reverse or pingpong strings become null. Negative speeds,
                    // such as the -1 written by SaveState, and all speeds under skipSpeed become
                    // null.
                    var presets = dskElement.Element("presets").Elements("preset").Select(x => new
                    {
                        Path = !skipEffect && x.Attribute("path") != null ? (string)x.Attribute("path") : null,
                        Reverse = x.Attribute("reverse") == null || string.IsNullOrEmpty(x.Attribute("reverse").Value) ? null : (bool?)x.Attribute("reverse"),
                        PingPong = x.Attribute("pingpong") == null || string.IsNullOrEmpty(x.Attribute("pingpong").Value) ? null : (bool?)x.Attribute("pingpong"),
                        Speed = skipSpeed ? null : (x.Attribute("speed") != null && (double)x.Attribute("speed") >= 0d ? (double?)x.Attribute("speed") : null)
                    }).ToArray();
                    if (version < 2 && presets.Length > 0)
                    {
                        if (string.IsNullOrEmpty(presets[0].Path) || string.Compare(presets[0].Path, "fade", true) == 0 || string.IsNullOrEmpty(Path.GetFileName(presets[0].Path)))
                        {
                            offset = 1;
                        }
                    }

                    // fade_speed is applied only when a presets element exists. It always targets
                    // slot 1, the fade.
                    if (dskElement.IsXAttributeExist("fade_speed") && CompPresets.Length > 1)
                    {
                        CompPresets[1].Speed = (double)dskElement.Attribute("fade_speed");
                    }
                    // Saved entry i + offset goes to slot i + 2, because the cut and fade slots
                    // are never in the list. With eight saved entries, offset 1 and nine slots,
                    // the loop runs min(7, 7) = 7 times and fills slots 2 to 8 from entries 1 to
                    // 7.
                    for (int i = 0; i < Math.Min(presets.Length - offset, CompPresets.Length - 2); i++)
                    {
                        var src = presets[i + offset];
                        var dest = CompPresets[i + 2];

                        // Only values that are present overwrite the slot. Missing ones keep
                        // whatever the slot already holds, which is the default after the preset
                        // reset above.
                        if (!string.IsNullOrEmpty(src.Path))
                        {
                            dest.Filename = src.Path;
                        }
                        if (src.Reverse != null)
                        {
                            dest.Reverse = src.Reverse.Value;
                        };
                        if (src.PingPong != null)
                        {
                            dest.PingPong = src.PingPong.Value;
                        };
                        if (!skipSpeed && src.Speed != null)
                        {
                            dest.Speed = src.Speed.Value;
                        };
                    }
                }

                if (dskElement.Attribute("last_selected_preset") != null)
                {
                    // The result is clamped to the preset range. A saved value of 8 with offset 1
                    // gives 9, which is clamped to 8.
                    _lastPresetIndex = Math.Max(0, Math.Min(PRESETS_COUNT - 1, (int)dskElement.Attribute("last_selected_preset") + offset));
                }
                if (!skipEffect && dskElement.Attribute("selected_preset_index") != null)
                {
                    // Assigning PresetIndex runs its coercion and change callback, which updates
                    // Effect and SelectedPreset from the slot loaded above.
                    PresetIndex = Math.Max(0, Math.Min(PRESETS_COUNT - 1, (int)dskElement.Attribute("selected_preset_index") + offset));
                }
                if (dskElement.Attribute("pingpong") != null)
                {
                    _transition.PingPong = (bool)dskElement.Attribute("pingpong");
                }
                if (dskElement.Attribute("reverse") != null)
                {
                    _transition.Reverse = (bool)dskElement.Attribute("reverse");
                }
                if (dskElement.Attribute("checkerboard") != null)
                {
                    Checkerboard = (bool)dskElement.Attribute("checkerboard");
                }

                // Always replaced, so an element without an extra child clears any Extra
                // previously held.
                Extra = dskElement.Element("extra");

                // All positioning values are set while the helper suppresses changes, and
                // ApplyChanges in the finally publishes them once. An exception while reading
                // attributes is swallowed and abandons the rest of this block, but ApplyChanges
                // still runs.
                if (dskElement.Element("positioning") != null)
                {
                    try
                    {
                        _positioning.SuppressChanges();
                        XElement post = dskElement.Element("positioning");
                        if (post.Attribute("isPositioningEnabled") != null)
                        {
                            _positioning.IsPositioningEnabled = (bool)post.Attribute("isPositioningEnabled");
                        }

                        if (post.Attribute("zindex") != null)
                        {
                            _positioning.ZIndex = (int)post.Attribute("zindex");
                        }

                        // Both offsets are needed together. The attributes are read as double and
                        // narrowed to float for PointF.
                        if (post.Attribute("offsetX") != null && post.Attribute("offsetY") != null)
                        {
                            _positioning.Position = new System.Drawing.PointF((float)(double)post.Attribute("offsetX"), (float)(double)post.Attribute("offsetY"));
                        }
                        // Rotation is applied only when all three axes are present, so a partial
                        // set leaves the previous rotation as a whole.
                        if (post.Attribute("rotationX") != null && post.Attribute("rotationY") != null && post.Attribute("rotationZ") != null)
                        {
                            _positioning.Rotation = new Components.UI.Switcher.Interfaces.Entities.Rotation()
                            {
                                X = (double)post.Attribute("rotationX"),
                                Y = (double)post.Attribute("rotationY"),
                                Z = (double)post.Attribute("rotationZ"),
                            };
                        }

                        if (post.Attribute("scaleV") != null && post.Attribute("scaleH") != null)
                        {
                            _positioning.Scale = new Components.UI.Switcher.Interfaces.Entities.Scale()
                            {
                                Vertical = (double)post.Attribute("scaleV"),
                                Horizontoal = (double)post.Attribute("scaleH"),
                            };
                        }
                        if (post.Attribute("keepAspectRatio") != null)
                        {
                            _positioning.KeepAspectRatio = (bool)post.Attribute("keepAspectRatio");
                        }
                        // All five crop values, feather included, must be present before the crop
                        // is replaced.
                        if (post.Attribute("cropLeft") != null && post.Attribute("cropTop") != null && post.Attribute("cropRight") != null && post.Attribute("cropBottom") != null && post.Attribute("cropFeather") != null)
                        {
                            _positioning.Crop = new Components.UI.Switcher.Interfaces.Entities.Crop()
                            {
                                Left = (double)post.Attribute("cropLeft"),
                                Top = (double)post.Attribute("cropTop"),
                                Right = (double)post.Attribute("cropRight"),
                                Bottom = (double)post.Attribute("cropBottom"),
                                Feather = (double)post.Attribute("cropFeather"),
                            };
                        }
                        if (post.Attribute("isCropEnabled") != null)
                        {
                            _positioning.IsCropEnabled = (bool)post.Attribute("isCropEnabled");
                        }

                        if (post.Attribute("isApplyToCompsEnabled") != null)
                        {
                            _positioning.IsApplyToCompsEnabled = (bool)post.Attribute("isApplyToCompsEnabled");
                        }

                        if (!skipTracking)
                        {
                            if (post.Attribute("isTrackingEnabled") != null)
                            {
                                _positioning.IsTrackingEnabled = (bool)post.Attribute("isTrackingEnabled");
                            }
                            if (post.Attribute("trackingSource") != null)
                            {
                                _positioning.TrackingSource = (int)post.Attribute("trackingSource");
                            }
                        }

                        if (!skipParallex)
                        {
                            if (post.Attribute("isLockedToVirtualSet") != null)
                            {
                                _positioning.IsLockedToVirtualSet = (bool)post.Attribute("isLockedToVirtualSet");
                            }
                            if (post.Attribute("parallex") != null)
                            {
                                _positioning.Parallex = FixedConvert.ToDouble(post.Attribute("parallex").Value);
                            }
                        }

                        if (!skipBorder)
                        {
                            var borderInfo = post.Element("borders");

                            // Border paths are copied slot by slot, up to the shorter of the saved
                            // list and the helper's presets. Only the slot equal to the saved
                            // selected_index is marked IsSelected.
                            if (borderInfo != null && _positioning.BorderPresets != null)
                            {
                                int lastBorderIndex = (int)borderInfo.Attribute("selected_index");
                                var borderElements = borderInfo.Elements("border").ToArray();

                                for (int i = 0; i < Math.Min(borderElements == null ? 0 : borderElements.Length, _positioning.BorderPresets.Length); i++)
                                {
                                    _positioning.BorderPresets[i].Path = borderElements[i].Attribute("path") == null ? null : borderElements[i].Attribute("path").Value;
                                    _positioning.BorderPresets[i].IsSelected = i == lastBorderIndex;
                                }
                                _positioning.IsBorderEnabled = (bool)borderInfo.Attribute("enabled");
                                _positioning.BorderIndex = lastBorderIndex;
                            }
                        }

                        // isPositioningEnabled is applied again after all other setters, so the
                        // saved value is the last one written.
                        if (post.Attribute("isPositioningEnabled") != null)
                        {
                            _positioning.IsPositioningEnabled = (bool)post.Attribute("isPositioningEnabled");
                        }
                    }
                    catch
                    {

                    }

                    finally
                    {
                        // Runs whether or not reading succeeded, so the helper always leaves
                        // suppressed mode.
                        _positioning.ApplyChanges();
                    }
                }
            }
            finally
            {


                _positioning.SkipKeepPreview = false;

                IsActive = isActive;
                IsLoading = false;
                // Raised on every path through the try block, with null to mean the presets were
                // reloaded as a whole.
                OnPresetChanged(null);
            }

            if (!skipEffect)
            {
                // Runs after IsLoading is cleared, so the selected slot's effect file, reverse,
                // pingpong and (unless skipSpeed) speed are applied to the transition.
                UpdateTransition(PresetIndex, skipSpeed);
            }
        }

        /// <summary>
        /// Fills slots starting at 0 (the cut) and not at 2 as LoadState does. Empty entries leave
        /// their slot as it is, and filled ones lose their overrides. A null array changes nothing,
        /// and the index passes through PresetIndex coercion, so 12 becomes 0.
        /// </summary>
        public void LoadEffects(string[] presets, int index)
        {
            if (presets == null)
                return;
            bool isActive = IsActive;
            try
            {
                IsLoading = true;
                IsActive = true;

                for (int i = 0; i < Math.Min(presets.Length, CompPresets.Length); i++)
                {
                    if (!string.IsNullOrEmpty(presets[i]))
                    {
                        CompPresets[i].Filename = presets[i];
                        CompPresets[i].Speed = null;
                        CompPresets[i].Reverse = null;
                        CompPresets[i].PingPong = null;
                    }
                }
                PresetIndex = index;
            }
            finally
            {
                IsActive = isActive;
                IsLoading = false;
                OnPresetChanged(null);
            }

            UpdateTransition(PresetIndex);
        }

        /// <summary>
        /// Builds a list of commands keyed "prefix_name" from the shortcut service's name for this
        /// model. A null value adds a command with no value attribute. Each preset is sent as
        /// set_transition with index Index - 2, which is slot - 1, so slot 2 is sent as 1.
        /// TransitionSetHandler adds one back, and it rejects the cut and fade entries (sent as -1
        /// and 0).
        /// </summary>
        public XElement MacroState
        {
            get
            {
                string prefix = ShortcutsService.GetShortcutName(this);
                XElement root = new XElement("Commands");
                Action<string, object> append = (name, value) =>
                {
                    XElement child = new XElement("command", new XAttribute("key", string.Format("{0}_{1}", prefix, name)));
                    if (value != null)
                    {
                        child.Add(new XAttribute("value", value));
                    }
                    root.Add(child);
                };
                foreach (DskModel.TransitionPreset p in CompPresets)
                {
                    ShortcutEventArgs e = new ShortcutEventArgs();
                    e.SetValue("index", p.Index - 2);
                    e.SetValue("path", p.Filename);

                    append("set_transition", e);
                }
                append("select_index", PresetIndex - 1);// index are different, zero index for select_index represents nothing is selected
                append("speed", Transition.Speed);
                append("select_named_input", Transition.SourceName);
                append("toggle_autoreverse", Transition.PingPong);
                append("toggle_reverse", Transition.Reverse);

                // take is included only when the T-bar reports that a take has happened, and it
                // carries no value.
                if (TBar.HasTaken) append("take", null);

                append("position_x", Positioning.Position.X);
                append("position_y", Positioning.Position.Y);
                append("scale_x", Positioning.Scale.Horizontoal);
                append("scale_y", Positioning.Scale.Vertical);
                append("rotation_x", Positioning.Rotation.X);
                append("rotation_y", Positioning.Rotation.Y);
                append("rotation_z", Positioning.Rotation.Z);

                Crop crop = Positioning.Crop;
                // crop_reset is listed before the four crop values so that replay starts from a
                // cleared crop. The feather value is not part of the macro.
                append("crop_reset", null);
                append("left_delta_value", crop.Left);
                append("right_delta_value", crop.Right);
                append("up_delta_value", crop.Top);
                append("down_delta_value", crop.Bottom);

                append("crop_enable", Positioning.IsCropEnabled);
                append("positioning_enable", Positioning.IsPositioningEnabled);
                append("keep_aspectratio", Positioning.KeepAspectRatio);
                append("apply_to_comp", Positioning.IsApplyToCompsEnabled);

                return root;
            }
        }

        /// <summary>
        /// Replaces one slot's file, by default slot 2, the first slot after cut and fade. An
        /// out-of-range index is ignored. PresetChanged carries the current PresetIndex and not the
        /// replaced slot, and UpdateTransition then makes the replaced slot the selected one.
        /// </summary>
        public void Load(string trans, int index = 2)
        {
            if (index < 0 || index >= CompPresets.Length)
                return;
            try
            {
                SuspendChanges();

                CompPresets[index].Filename = trans;
                OnPresetChanged(PresetIndex);
                Effect = trans;
                UpdateTransition(index);
                _transition.OnChange();
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Selects slot 1 under the lock and then notifies the transition helper.
        /// </summary>
        public void SetToFade()
        {
            try
            {
                SuspendChanges();

                UpdateTransition(1);
                _transition.OnChange();
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Selects slot 0, which UpdateTransition treats as a cut with effect path "cut".
        /// </summary>
        public void SetToCut()
        {
            try
            {
                SuspendChanges();

                UpdateTransition(0);
                _transition.OnChange();
            }
            finally
            {
                ResumeChanges();
            }
        }

        #endregion

        #region Triggers

        /// <summary>
        /// Changes are routed through DP_Changed to the positioning helper as a Checkerboard
        /// change.
        /// </summary>
        public static readonly DependencyProperty CheckerboardProperty = DependencyProperty.Register("Checkerboard", typeof(bool), typeof(DskModel), new PropertyMetadata(DP_Changed));
        public bool Checkerboard
        {
            get { return (bool)GetValue(CheckerboardProperty); }
            set
            {
                SetValue(CheckerboardProperty, value);
            }
        }

        public static readonly DependencyProperty SourceColumnTypeProperty = DependencyProperty.Register("SourceColumnType",
            typeof(Constants.ColumnType), typeof(DskModel), new PropertyMetadata(Constants.ColumnType.Other));
        public Constants.ColumnType SourceColumnType
        {
            get { return (Constants.ColumnType)GetValue(SourceColumnTypeProperty); }
            set { SetValue(SourceColumnTypeProperty, value); }
        }

        #endregion

        /// <summary>
        /// Bounds the preset table. It limits the constructor's Take, the PresetIndex coercion and
        /// the clamping in the prev, next, switch and LoadState paths.
        /// </summary>
        public const int PRESETS_COUNT = 9;

        #region Variables

        // For PingPong and Reverse functionality
        public TransitionPreset[] CompPresets { get; private set; }
        /// <summary>
        /// Free-form attributes kept on an extra element. AddExtra writes it, SaveState appends it,
        /// and LoadState replaces it.
        /// </summary>
        public XElement Extra { get; private set; }
        /// <summary>
        /// The last slot selected that was neither cut nor fade. select_saved_nonfade_transition
        /// returns to it, and it is saved and loaded as last_selected_preset.
        /// </summary>
        private int _lastPresetIndex;

        /// <summary>
        /// One slot of the preset table. Each null override (Speed, PingPong, Reverse) means
        /// UpdateTransition uses the transition's default for that value. Only Speed raises
        /// PropertyChanged, and only when the value actually changes.
        /// </summary>
        public class TransitionPreset : PresetItem
        {
            public TransitionPreset(DskModel model)
            {
                this.Model = model;
            }
            public DskModel Model { get; private set; }

            private double? _speed;
            public virtual double? Speed
            {
                get { return _speed; }
                set
                {
                    if (value == _speed) return;
                    _speed = value;
                    OnPropertyChanged("Speed");
                }
            }

            public virtual bool? PingPong { get; set; }

            public virtual bool? Reverse { get; set; }
        }
        /// <summary>
        /// Null values are ignored. An existing attribute of the same name gets a new value instead
        /// of a second attribute being added, and the transition helper is notified after each
        /// write.
        /// </summary>
        public void AddExtra(string name, object value)
        {
            if (value == null)
                return;
            if (Extra == null)
                Extra = new XElement("extra");
            if (Extra.Attribute(name) == null)
                Extra.Add(new XAttribute(name, value));
            else
                Extra.Attribute(name).SetValue(value);

            (Transition as DskTransition).OnChange();
        }

        /// <summary>
        /// Raised only if someone is subscribed. Any handler runs synchronously within the caller's
        /// lock or loading state.
        /// </summary>
        protected void OnPresetChanged(int? index)
        {
            if (PresetChanged != null)
            {
                PresetChanged(this, new PresetChangedEventArgs(index));
            }
        }

        /// <summary>
        /// Plain INotifyPropertyChanged raise. The dependency properties above notify through WPF
        /// instead.
        /// </summary>
        protected void NotifyPropertyChanged(string p)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }

        #endregion

        #region Shortcuts

        private static readonly int FrameBuffersStartIndex;
        private static readonly int FrameBuffersEndIndex;
        /// <summary>
        /// Builds the shared source list once per AppDomain from the column list present at first
        /// use. Ids are lowercased and grouped by type in this order: hardware, network, DDR,
        /// physical DDR, virtual (only when re-entrancy is enabled), then frame buffers, each group
        /// sorted by ColumnIndex. "black" is added last. With four hardware inputs and two DDRs
        /// only, the ids sit at 0-3 and 4-5, with black at 6.
        /// </summary>
        static DskModel()
        {
            List<string> sms = new List<string>();

            sms.AddRange(Switcher.TheColumnList.Where(x => x.Type == Constants.ColumnType.HardwareInput).OrderBy(x => x.ColumnIndex).Select(x => x.Id.ToLower()));
            sms.AddRange(Switcher.TheColumnList.Where(x => x.Type == Constants.ColumnType.Network).OrderBy(x => x.ColumnIndex).Select(x => x.Id.ToLower()));
            sms.AddRange(Switcher.TheColumnList.Where(x => x.Type == Constants.ColumnType.DDR).OrderBy(x => x.ColumnIndex).Select(x => x.Id.ToLower()));
            sms.AddRange(Switcher.TheColumnList.Where(x => x.Type == Constants.ColumnType.PhysicalDdr).OrderBy(x => x.ColumnIndex).Select(x => x.Id.ToLower()));
            if (Versioning.ReEntrancy_Enabled)
            {
                sms.AddRange(Switcher.TheColumnList.Where(x => x.Type == Constants.ColumnType.VirtualInput).OrderBy(x => x.ColumnIndex).Select(x => x.Id.ToLower()));
            }

            FrameBuffersStartIndex = sms.Count;    // index will start to appear after here
            sms.AddRange(Switcher.TheColumnList.Where(x => x.Type == Constants.ColumnType.FrameBuffer).OrderBy(x => x.ColumnIndex).Select(x => x.Id.ToLower()));
            FrameBuffersEndIndex = sms.Count - 1;   // index will stop appear after here

            sms.Add("black");
            SourceComboboxMapping = sms.ToArray();
        }

        /// <summary>
        /// SourceIndex, saved source names and every source lookup use positions in this array.
        /// Lookups lowercase their input because the stored ids are lowercase.
        /// </summary>
        public static readonly string[] SourceComboboxMapping;

        private Interfaces.Entities.Command[] _positioningCommands;
        /// <summary>
        /// Nesting depth of SuspendChanges. IsChangesLocked tests it, and ResumeChanges never lets
        /// it go below zero.
        /// </summary>
        private int _callingFromThisCode = 0;

        internal readonly DskTBar _tbar;

        /// <summary>
        /// Set by UpdateTransition when a preset is chosen while the T-bar is taking. In that case
        /// only PresetIndex and Effect were updated.
        /// </summary>
        internal bool _isTransitionOnHold = false;

        internal ISwitcherViewModel SwitcherPane { get; set; }

        internal void Delegate(DelegateAction action = DelegateAction.None)
        {
            if (DelegateRequested != null)
            {
                DelegateRequested(this, new DelegatedEventArgs(action));
            }
        }

        /// <summary>
        /// Calls nest, so each one must be paired with ResumeChanges, normally in a finally block
        /// as done throughout this class.
        /// </summary>
        internal void SuspendChanges()
        {
            _callingFromThisCode++;
        }

        internal void ResumeChanges()
        {
            _callingFromThisCode--;
            if (_callingFromThisCode < 0)
            {
                _callingFromThisCode = 0; // Should not happen under normal circumstances.
            }
        }

        /// <summary>
        /// True while loading or while any suspend is open. SetSpeed(double) uses it to ignore
        /// speed changes that this class makes itself.
        /// </summary>
        internal bool IsChangesLocked { get { return IsLoading || _callingFromThisCode > 0; } }

        /// <summary>
        /// Reapplies the transition's current speed without saving it into the selected preset.
        /// UpdateTransition calls it after loading a preset's speed.
        /// </summary>
        internal void SetSpeed()
        {
            UpdateSpeed(_transition.Speed, false);
        }

        /// <summary>
        /// Entry point for outside speed changes. It is ignored while changes are locked, or when
        /// the speed equals the selected preset's override (or the transition speed if there is
        /// none). Otherwise the speed is saved into the current preset and reported to macros: as
        /// fast, medium or slow when it equals one of SpeedComboControl's default values, otherwise
        /// as speed with the number.
        /// </summary>
        internal void SetSpeed(double speed)
        {
            if (IsChangesLocked)
                return;
            var oldSpeed = (SelectedPreset != null && SelectedPreset.Speed.HasValue ? SelectedPreset.Speed.Value : Transition.Speed);
            if (speed == oldSpeed)
                return;
            UpdateSpeed(speed, true);
            if (ShortcutsService != null)
            {
                if (speed == (double)SpeedComboControl.FastSpeedProperty.DefaultMetadata.DefaultValue)
                {
                    ShortcutsService.SentToMacros(this, "fast");
                }
                else if (speed == (double)SpeedComboControl.MediumSpeedProperty.DefaultMetadata.DefaultValue)
                {
                    ShortcutsService.SentToMacros(this, "medium");
                }
                else if (speed == (double)SpeedComboControl.SlowSpeedProperty.DefaultMetadata.DefaultValue)
                {
                    ShortcutsService.SentToMacros(this, "slow");
                }
                else
                {
                    ShortcutsService.SentToMacros(this, "speed", speed);
                }
            }
        }

        // ProcessAnimationStore ensures all status variables are set to default just in case the transition item is null
        private bool ProcessAnimationStore(string Path)
        {
            // The defaults are set before any early return, so an empty path or a failed read
            // leaves no audio and a 1.0 second duration.
            _transition.AudioPathFwd = string.Empty;
            _transition.AudioPathRev = string.Empty;
            Transition.Duration = 1.0f;

            if (string.IsNullOrEmpty(Path))
                return false;

            // Audio file names inside the XML are relative to this directory. A file_name of
            // whoosh.wav beside fx\wipe.xml becomes fx\whoosh.wav.
            string sPath = System.IO.Path.GetDirectoryName(Path) + "\\";
            string Ext = System.IO.Path.GetExtension(Path);

            try
            {
                XElement data = null;
                // A path that is not an existing file, such as "cut", leaves data null, and the
                // method still returns true with the defaults in place.
                if (File.Exists(Path))
                {
                    using (var reader = System.Xml.XmlReader.Create(Path, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
                    {
                        data = XElement.Load(reader);
                    }
                }

                if (data != null)
                {
                    // Process all audio files
                    foreach (XElement audio in data.Descendants("audio"))
                    {
                        if (audio.Attribute("file_name") != null && !string.IsNullOrEmpty(audio.Attribute("file_name").Value))
                            _transition.AudioPathFwd = sPath + audio.Attribute("file_name").Value;

                        if (audio.Attribute("file_name_rev") != null && !string.IsNullOrEmpty(audio.Attribute("file_name_rev").Value))
                            _transition.AudioPathRev = sPath + audio.Attribute("file_name_rev").Value;
                    }

                    // In case there is no <audio> section we still need to parse <duration>
                    foreach (XElement duration in data.Descendants("duration"))
                    {
                        // Text that double.TryParse cannot read leaves the duration as it was. As
                        // with audio, the last valid duration element found wins.
                        if (duration.Attribute("seconds") != null && !string.IsNullOrEmpty(duration.Attribute("seconds").Value))
                        {
                            double time = 1.0f;
                            if (double.TryParse(duration.Attribute("seconds").Value.ToString(), out time))
                                Transition.Duration = time;
                        }
                    }
                }

                return true;
            }
            catch
            {
            }
            finally
            {
                // Recomputed on every exit, including the empty-path return, so HasAudio always
                // matches the audio paths stored on the transition.
                HasAudio = (!string.IsNullOrEmpty(_transition.AudioPathFwd) || !string.IsNullOrEmpty(_transition.AudioPathRev));
            }

            return false;
        }

        /// <summary>
        /// Reads only a duration element directly under the root, while ProcessAnimationStore
        /// searches all descendants. A missing file, parse failure or absent attribute all give
        /// 1.0.
        /// </summary>
        public static double GetDuration(string Path)
        {
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path))
                return 1.0f;
            try
            {
                XElement data;
                using (var reader = System.Xml.XmlReader.Create(Path, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
                {
                    data = XElement.Load(reader);
                }
                XElement duration = data.Element("duration");
                if (duration != null && duration.Attribute("seconds") != null)
                {
                    return (double)FixedConvert.ToDouble(duration.Attribute("seconds").Value);
                }
                return 1.0f;
            }
            catch
            {
            }
            return 1.0f;
        }


        #endregion

        private void PositionPopup_Closed(object sender, EventArgs e)
        {
            IsPositioning = false;
        }

        /// <summary>
        /// Like the other handlers, does nothing while the layer is inactive. The delegate flag
        /// from the command state is passed on to the T-bar.
        /// </summary>
        private void TakeHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            _tbar.Take(state.CreatedByDelegate);
        }

        /// <summary>
        /// With the cut slot selected, auto behaves as a plain take. Otherwise it clears the
        /// T-bar's reverse flag and runs an automatic forward transition.
        /// </summary>
        private void AutoHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            if (PresetIndex == 0)
            {
                _tbar.Take(state.CreatedByDelegate);
            }
            else
            {
                _tbar.IsReverse = false;
                _tbar.TakeAuto(false, state.CreatedByDelegate);
            }
        }

        /// <summary>
        /// Sets reverse before starting the automatic transition. Unlike auto, it never falls back
        /// to a plain take for the cut slot.
        /// </summary>
        private void ReversedAutoHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            var isRearrangedFeatureEnabled = false;
            _tbar.IsReverse = true;
            _tbar.TakeAuto(isRearrangedFeatureEnabled, state.CreatedByDelegate);
        }

        /// <summary>
        /// State setter for the auto command. Anything other than a boolean value is ignored.
        /// </summary>
        private void SetAutoState(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            if (state == null || !(state.Value is bool))
                return;
            _tbar.IsTaking = (bool)state.Value;
        }

        /// <summary>
        /// Same as SetAutoState, but it also sets the T-bar into reverse before changing its taking
        /// state.
        /// </summary>
        private void SetAutoReverseState(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            if (state == null || !(state.Value is bool))
                return;
            _tbar.IsReverse = true;
            _tbar.IsTaking = (bool)state.Value;
        }

        private void SpeedFastHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            // The fast, medium and slow handlers all use the default values of SpeedComboControl's
            // properties and save the speed into the current preset.
            UpdateSpeed((double)SpeedComboControl.FastSpeedProperty.DefaultMetadata.DefaultValue);
        }

        private void SpeedMediumHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            UpdateSpeed((double)SpeedComboControl.MediumSpeedProperty.DefaultMetadata.DefaultValue);
        }

        private void SpeedSlowHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            UpdateSpeed((double)SpeedComboControl.SlowSpeedProperty.DefaultMetadata.DefaultValue);
        }

        private void SpeedSetHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                // A value that cannot be converted to double is swallowed, leaving the speed
                // unchanged.
                UpdateSpeed(Convert.ToDouble(state.Value));
            }
            catch
            {
            }
        }

        private void SpeedAdjustHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                SuspendChanges();

                // Adds the signed delta and clamps to the range from 0 to SpeedComboControl's
                // default maximum. A speed of 1.0 with a delta of -1.5 gives 0.
                var speed = Math.Min((double)SpeedComboControl.MaximumProperty.DefaultMetadata.DefaultValue, Math.Max(0, _transition.Speed + Convert.ToDouble(state.Value)));
                _transition.Speed = speed;
                UpdateSpeed(speed);
                // The early returns inside the try still run the finally, so the suspend counter
                // stays balanced.
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Sets the transition speed under the lock and pushes the new value to the shortcut state.
        /// With saveSpeed it also stores the speed as the selected preset's override. It does
        /// nothing when the layer is inactive or PresetIndex is outside the preset array.
        /// </summary>
        private void UpdateSpeed(double seconds, bool saveSpeed = true)
        {
            if (!IsActive)
                return;

            if (PresetIndex < 0 || PresetIndex >= CompPresets.Length)
                return;

            SuspendChanges();
            try
            {
                _transition.Speed = seconds;
                if (saveSpeed)
                {
                    CompPresets[PresetIndex].Speed = seconds;
                }

                if (ShortcutsService != null)
                {
                    ShortcutsService.UpdateState(this, "speed", _transition.Speed);
                }
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Selects slot 1 unless an UpdatingTransition handler takes over, in which case the
        /// handler's SavePresetIndex is kept as the saved non-fade slot.
        /// </summary>
        private void TransitionFadeHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            if (UpdatingTransition != null)
            {
                var e = new UpdatingTransitionEventArgs()
                {
                    PresetIndex = 1,
                };
                UpdatingTransition(this, e);
                if (e.Handled)
                {
                    _lastPresetIndex = e.SavePresetIndex;
                    return;
                }
            }

            UpdateTransition(1);
        }

        /// <summary>
        /// Offers the saved non-fade slot to UpdatingTransition handlers first. If none handles it,
        /// it selects that slot, or slot 2 when nothing has been saved yet.
        /// </summary>
        private void TransitionNonFadeHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            if (UpdatingTransition != null)
            {
                var e = new UpdatingTransitionEventArgs()
                {
                    PresetIndex = _lastPresetIndex,
                };
                UpdatingTransition(this, e);
                if (e.Handled)
                {
                    return;
                }
            }

            UpdateTransition(_lastPresetIndex <= 0 ? 2 : _lastPresetIndex);
        }

        private void TransitionSelectIndexHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                // Command indices are one lower than array slots, so select_index 2 selects slot
                // 3. This matches the PresetIndex - 1 written by MacroState.
                UpdateTransition(Convert.ToInt32(state.Value) + 1);
            }
            catch
            {
            }
        }

        private void TransitionPrevHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                // Clamped at slot 0, so going back from the cut stays on the cut.
                UpdateTransition(Math.Max(0, PresetIndex - 1));
            }
            catch
            {
            }
        }

        private void TransitionNextHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                // Clamped at the last preset slot. UpdateTransition also ignores slots past the
                // end of a shorter array.
                UpdateTransition(Math.Min(PRESETS_COUNT - 1, PresetIndex + 1));
            }
            catch
            {
            }
        }

        private void TransitionSwitchHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                if (SwitchBin != null)
                {
                    var e = new SwitchBinEventArgs()
                    {
                        Seed = Convert.ToInt32(state.Value),
                    };
                    SwitchBin(this, e);
                    if (e.Handled)
                    {
                        return;
                    }
                }

                // Steps by the signed command value and clamps to the preset range. From slot 7, a
                // step of 3 lands on slot 8.
                UpdateTransition(Math.Max(0, Math.Min(PRESETS_COUNT - 1, PresetIndex + Convert.ToInt32(state.Value))));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The value is a dictionary with a path and an optional command index. The index is raised
        /// by one to a slot, and without an index the current slot is used. The cut and fade slots
        /// and empty paths are rejected. A slot other than the current one just gets its file
        /// replaced. The current slot is reloaded in full under the lock, as Load does.
        /// </summary>
        private void TransitionSetHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            bool isLocked = false;
            try
            {
                Dictionary<string, object> args = state.Value as Dictionary<string, object>;
                if (!args.ContainsKey("path"))
                {
                    return;
                }

                // A command index of 1 becomes slot 2. The inverse is MacroState, which sends
                // Index - 2.
                int index = args.ContainsKey("index") ? Convert.ToInt32(args["index"]) + 1 : PresetIndex;
                string value = (string)args["path"];
                if (index <= 1 || string.IsNullOrEmpty(value))
                    return;

                if (index != PresetIndex)
                {
                    CompPresets[index].Filename = value;
                    _transition.OnChange();
                }
                else
                {
                    SuspendChanges();
                    isLocked = true;

                    CompPresets[index].Filename = value;
                    OnPresetChanged(PresetIndex);
                    Effect = value;
                    UpdateTransition(index);
                    _transition.OnChange();
                }
            }
            finally
            {
                // Only the current-slot branch takes the lock, so the finally releases it only in
                // that case.
                if (isLocked)
                {
                    ResumeChanges();
                }
            }
        }

        /// <summary>
        /// Central preset selection. It updates PresetIndex and Effect, and if the T-bar is taking
        /// it stops there and marks the transition as on hold. Otherwise it loads the effect file's
        /// audio and duration, sets the effect path and name, remembers non-fade slots and applies
        /// the slot's reverse, pingpong and speed, falling back to the transition defaults. Slot 3
        /// with file fx\Wipe.xml gives EffectName "Wipe" and _lastPresetIndex 3.
        /// </summary>
        internal void UpdateTransition(int index, bool skipSpeed = false)
        {
            if (index < 0 || index >= CompPresets.Length)
                return;

            SuspendChanges();
            try
            {
                PresetIndex = Math.Min(PRESETS_COUNT - 1, index);
                Effect = CompPresets[PresetIndex].Filename;

                if (_tbar.IsTaking)
                {
                    _isTransitionOnHold = true;
                    return;
                }

                bool isCut = (index == 0);
                // Effect was already refreshed from CompPresets[index].Filename right after the
                // PresetIndex assignment above. Moving this line above the PresetIndex assignment would
                // make it read the previous preset's file.
                var effect = (isCut ? "cut" : Effect);

                ProcessAnimationStore(effect);

                _transition.EffectPath = effect;

                // Slot 1, an empty path or a path with no file name all count as a fade. The cut
                // slot's "cut" path does not.
                var isFade = index == 1 || string.IsNullOrEmpty(effect) || string.IsNullOrEmpty(Path.GetFileName(effect));
                EffectName = isCut ? "Cut" : (isFade ? "Fade" : System.IO.Path.GetFileNameWithoutExtension(effect));

                if (!isFade && !isCut)
                {
                    _lastPresetIndex = index;
                }

                if (ShortcutsService != null)
                {
                    // Reports slot 0 when there is no effect path, otherwise the slot number.
                    ShortcutsService.UpdateState(this, "select_index", string.IsNullOrEmpty(effect) ? 0 : index);
                }
                _transition.Reverse = CompPresets[PresetIndex].Reverse.HasValue ? CompPresets[PresetIndex].Reverse.Value : (bool)DskTransition.ReverseProperty.DefaultMetadata.DefaultValue;
                _transition.PingPong = CompPresets[PresetIndex].PingPong.HasValue ? CompPresets[PresetIndex].PingPong.Value : (bool)DskTransition.PingPongProperty.DefaultMetadata.DefaultValue;
                if (!skipSpeed)
                {
                    _transition.Speed = CompPresets[PresetIndex].Speed.HasValue ? CompPresets[PresetIndex].Speed.Value : (double)DskTransition.SpeedProperty.DefaultMetadata.DefaultValue;
                    // Goes through UpdateSpeed without saving, so the preset's override is not
                    // rewritten with its own value.
                    SetSpeed();
                }
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Unlike most handlers, this one runs even while the layer is inactive. It first detaches
        /// and clears any color group, then follows the chosen item's Tag: a color input source
        /// starts a new color group, and a column is routed through the usual name lookup. Errors
        /// such as a bad index are swallowed.
        /// </summary>
        private void SourceSelectHandler(Interfaces.Entities.ICommandState state)
        {
            try
            {
                if (DSKSourceCombobox == null)
                    return;

                var index = Convert.ToInt32(state.Value);
                if (ColorGroupIndex != null)
                {
                    ColorGroupInputs.Instance.ColorSources[ColorGroupIndex.Value].SourceChanged -= DskModel_SourceChanged;
                }
                ColorGroupIndex = null;

                if (DSKSourceCombobox.Items[index].Tag is IColorInputSource)
                {
                    SetColorGroup(DSKSourceCombobox.Items[index].Tag as IColorInputSource);
                    return;
                }
                else
                {
                    var newSource = (DSKSourceCombobox.Items[index].Tag as Column).Id;
                    UpdateSourceByColumnName(newSource);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the SourceChanged subscription from the old group to the new one and applies the
        /// group's current named input at once, so the source is set without waiting for the event.
        /// </summary>
        private void SetColorGroup(IColorInputSource colorSource)
        {
            if (colorSource == null) return;

            if (ColorGroupIndex != null)
            {
                ColorGroupInputs.Instance.ColorSources[ColorGroupIndex.Value].SourceChanged -= DskModel_SourceChanged;
            }

            ColorGroupIndex = colorSource.Index;
            colorSource.SourceChanged += DskModel_SourceChanged;
            DskModel_SourceChanged(null, null);
        }

        private void DskModel_SourceChanged(object sender, EventArgs e)
        {
            if (ColorGroupIndex != null)
            {
                // Follows the group's currently available named input through the usual
                // column-name lookup.
                UpdateSourceByColumnName(ColorGroupInputs.Instance.ColorSources[ColorGroupIndex.Value].AvailableNamedInput);
            }
        }

        /// <summary>
        /// Steps through the source list and wraps at both ends. From index 0 a step of -1 lands on
        /// the last entry, "black". The color group is left as it is.
        /// </summary>
        private void SourceSwitchHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;
            try
            {
                var index = SourceIndex + Convert.ToInt32(state.Value);
                if (index < 0)
                {
                    index = SourceComboboxMapping.Length - 1;
                }
                else if (index >= SourceComboboxMapping.Length)
                {
                    index = 0;
                }

                UpdateSource(index);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Selects a source by name and drops any color group first. The name may be a column id or
        /// any name the column list resolves.
        /// </summary>
        private void SourceSelectByNameHandler(Interfaces.Entities.ICommandState state)
        {
            try
            {
                if (string.IsNullOrEmpty((string)state.Value))
                    return;

                if (ColorGroupIndex != null)
                {
                    ColorGroupInputs.Instance.ColorSources[ColorGroupIndex.Value].SourceChanged -= DskModel_SourceChanged;
                }
                ColorGroupIndex = null;

                UpdateSourceByColumnName((string)state.Value);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tries the lowercased name as an id first. If that fails, it asks the column list to
        /// resolve the name and uses that column's id. When neither matches, the index stays -1 and
        /// SourceIndex is cleared.
        /// </summary>
        private void UpdateSourceByColumnName(string columnName)
        {
            var index = SourceComboboxMapping.ToList().IndexOf(columnName.ToLower());
            if (index < 0)
            {
                var column = Switcher.TheColumnList.GetColumnByName(columnName);
                if (column != null)
                {
                    index = SourceComboboxMapping.ToList().IndexOf(column.Id.ToLower());
                }
            }

            UpdateSource(index);
        }

        /// <summary>
        /// Only DSK layers change their source. Background and other types ignore the request.
        /// </summary>
        private void UpdateSource(int index)
        {
            if (TransitionType != Components.UI.VideoControls.Interfaces.eTransitionTypes.Dsk)
                return;

            SuspendChanges();
            try
            {
                SourceIndex = index;
            }
            finally
            {
                ResumeChanges();
            }
        }

        /// <summary>
        /// Resolves the current mapping entry through ColumnList. It is null when no source is
        /// selected.
        /// </summary>
        public Column SourceColumn
        {
            get
            {
                if (SourceIndex < 0 || SourceIndex >= SourceComboboxMapping.Length)
                    return null;
                return ColumnList.GetColumnList().GetColumnByName(SourceComboboxMapping[SourceIndex]);
            }
        }

        /// <summary>
        /// Background layers only. A boolean value sets reverse and any other value toggles it. The
        /// result is stored as the current preset's override so that reselecting the preset
        /// restores it.
        /// </summary>
        private void TBarToggleReverseHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;

            if (!IsBackground)
                return;

            if (state.Value is bool)
            {
                _transition.Reverse = (bool)state.Value;
            }
            else
            {
                _transition.Reverse = !_transition.Reverse;
            }

            if (IsBackground && PresetIndex >= 0 && PresetIndex < CompPresets.Length)
            {
                CompPresets[PresetIndex].Reverse = _transition.Reverse;
            }
        }

        /// <summary>
        /// Applies to any layer type, but the result is stored into the current preset only for
        /// background layers.
        /// </summary>
        private void TBarTogglePingPongHandler(Interfaces.Entities.ICommandState state)
        {
            if (!IsActive)
                return;

            if (state.Value is bool)
            {
                _transition.PingPong = (bool)state.Value;
            }
            else
            {
                _transition.PingPong = !_transition.PingPong;
            }

            if (IsBackground && PresetIndex >= 0 && PresetIndex < CompPresets.Length)
            {
                CompPresets[PresetIndex].PingPong = _transition.PingPong;
            }
        }

        /// <summary>
        /// Pushes the selected source name (null when out of range) and the raw index to the
        /// shortcut state, in that order.
        /// </summary>
        private void UpdateSourceState()
        {
            if (ShortcutsService == null)
                return;
            int index = SourceIndex;
            string source = null;
            if (index >= 0 && index < SourceComboboxMapping.Length)
            {
                source = SourceComboboxMapping[index];
            }
            ShortcutsService.UpdateState(this, "select_named_input", source);
            ShortcutsService.UpdateState(this, "select", index);
        }

        /// <summary>
        /// Under the lock, sets Effect from the new slot's file and SelectedPreset to that slot.
        /// Shortcut states are reported only for slots above 0, so selecting the cut does not
        /// change the fade or non-fade indicators.
        /// </summary>
        private static void DP_PresetIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DskModel model = d as DskModel;
            var preset = (int)e.NewValue;
            model.SuspendChanges();
            try
            {
                int index = (int)e.NewValue;
                model.Effect = index < 0 || model.CompPresets.Length <= index ? null : model.CompPresets[index].Filename;
                model.SelectedPreset = model.CompPresets[index];
            }
            finally
            {
                model.ResumeChanges();
            }

            if (model.ShortcutsService != null && preset > 0)
            {
                model.ShortcutsService.UpdateState(model, "select_fade", preset == 1);
                model.ShortcutsService.UpdateState(model, "select_saved_nonfade_transition", !(preset == 1));
                if (preset > 0)
                {
                    model.ShortcutsService.UpdateState(model, "select_index", preset);
                }
            }
        }

        /// <summary>
        /// Any out-of-range value becomes the cut slot. Both 12 and -1 coerce to 0.
        /// </summary>
        private static object DP_PresetIndexCoerce(DependencyObject d, object value)
        {
            if ((int)value < 0 || (int)value >= PRESETS_COUNT)
            {
                return 0;
            }
            return value;
        }

        private static void DP_SourceIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DskModel model = d as DskModel;
            model.SuspendChanges();
            try
            {
                int index = (int)e.NewValue;
                model.OnSourceIndexChanged(index);
            }
            finally
            {
                model.ResumeChanges();
            }
        }

        /// <summary>
        /// Matches the mapping entry to a column by id, ignoring case. The column's type, index,
        /// short name and id are then copied into the transition. An unmatched id only resets
        /// SourceColumnType to Other, and the shortcut state is refreshed in both cases.
        /// </summary>
        private void OnSourceIndexChanged(int index)
        {
            if (index < 0 || index >= SourceComboboxMapping.Length)
                return;
            Column c = DSK_Control.m_ColumnList.FirstOrDefault(x => x.Id.Equals(SourceComboboxMapping[index], StringComparison.OrdinalIgnoreCase));
            if (c != null)
            {
                SourceColumnType = c.Type;
                _transition.SourceIndex = c.ColumnIndex;
                _transition.SourceName = c.CustomShortName;
                _transition.SetSourceInternalName(c.Id);
            }
            else
            {
                SourceColumnType = Constants.ColumnType.Other;
            }
            UpdateSourceState();
        }

        #region Color Group

        private static void DP_ColorGroupIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DskModel model = d as DskModel;
            if (model.ShortcutsService != null)
            {
                // toggle_color_group is on only while group 0 is selected. select_color_group
                // reports -1 when no group is set.
                model.ShortcutsService.UpdateState(model, "toggle_color_group", model.ColorGroupIndex == 0 && model.ColorGroupIndex != null);
                model.ShortcutsService.UpdateState(model, "select_color_group", model.ColorGroupIndex ?? -1);
            }
        }

        private static void DP_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DskModel model = d as DskModel;
            if (e.Property == CheckerboardProperty)
            {
                model._positioning.OnChange(ModelInterface.PositioningChangeType.Checkerboard);
            }
        }

        private void ToggleColorGroupHandler(Interfaces.Entities.ICommandState state)
        {
            // Toggles group 0. If another group is active, this switches to group 0 instead of
            // clearing it.
            if (ColorGroupIndex != null && ColorGroupIndex == 0)
            {
                ColorGroupIndex = null;
            }
            else
            {
                SetColorGroup(ColorGroupInputs.Instance.ColorSources[0]);
            }
        }

        private void SelectColorGroupHandler(Interfaces.Entities.ICommandState state)
        {
            // A non-integer or negative value clears the group. An index at or beyond the number
            // of color sources is ignored.
            if (!(state.Value is int) || (int)state.Value < 0)
            {
                ColorGroupIndex = null;
            }
            else if ((int)state.Value < ColorGroupInputs.Instance.ColorSources.Count())
            {
                SetColorGroup(ColorGroupInputs.Instance.ColorSources[(int)state.Value]);
            }
        }
        #endregion

        #region IShortcutProvider Members

        public Interfaces.Entities.IShortcutProvider ParentShortcutsProvider
        {
            get { return ShortcutsManager.GetParent(this); }
            set { ShortcutsManager.SetParent(this, value); }
        }

        /// <summary>
        /// Background layers use "background" and every other layer "dsk" plus its layer index, so
        /// KEY and PiP layers also get a dsk prefix. Assignments are ignored.
        /// </summary>
        public string ShortcutPrefix
        {
            get
            {
                return (TransitionType == Components.UI.VideoControls.Interfaces.eTransitionTypes.Bg)
                    ? "background" :
                    string.Format("dsk{0}", LayerIndex);
            }
            set
            {
            }
        }

        public Services.IShortcutsService ShortcutsService { get; set; }

        public Interfaces.Entities.IShortcutProvider[] ShortcutProviderChildren
        {
            get
            {
                return new Interfaces.Entities.IShortcutProvider[0];
            }
        }

        /// <summary>
        /// Builds a new command array on each call, listing the local commands followed by the
        /// positioning commands fetched once in the constructor.
        /// </summary>
        public Interfaces.Entities.ICommand[] Commands
        {
            get
            {
                return
                    new Interfaces.Entities.ICommand[]
                    {
                        new Interfaces.Entities.Command(this, "take", TakeHandler, false),
                        new Interfaces.Entities.Command(this, "auto", AutoHandler, SetAutoState, false),
                        new Interfaces.Entities.Command(this, "reversed_auto", ReversedAutoHandler, SetAutoReverseState, false),
                        new Interfaces.Entities.Command(this, "fast", SpeedFastHandler, false),
                        new Interfaces.Entities.Command(this, "medium", SpeedMediumHandler, false),
                        new Interfaces.Entities.Command(this, "slow", SpeedSlowHandler, false),
                        new Interfaces.Entities.Command(this, "speed", SpeedSetHandler, false),
                        new Interfaces.Entities.Command(this, "adjust_speed", SpeedAdjustHandler, false),

                        new Interfaces.Entities.Command(this, "select_fade", TransitionFadeHandler, false),
                        new Interfaces.Entities.Command(this, "select_saved_nonfade_transition", TransitionNonFadeHandler, false),
                        new Interfaces.Entities.Command(this, "select_index", TransitionSelectIndexHandler, false),
                        new Interfaces.Entities.Command(this, "select_prev", TransitionPrevHandler, false),
                        new Interfaces.Entities.Command(this, "select_next", TransitionNextHandler, false),
                        new Interfaces.Entities.Command(this, "switch_transition", TransitionSwitchHandler, false),

                        new Interfaces.Entities.Command(this, "set_transition", TransitionSetHandler, false),

                        new Interfaces.Entities.Command(this, "select", SourceSelectHandler, false),
                        new Interfaces.Entities.Command(this, "select_named_input", SourceSelectByNameHandler, false),
                        new Interfaces.Entities.Command(this, "switch_source", SourceSwitchHandler, false),

                        new Interfaces.Entities.Command(this, "toggle_reverse", TBarToggleReverseHandler, false),
                        new Interfaces.Entities.Command(this, "toggle_autoreverse", TBarTogglePingPongHandler, false),

                        new Interfaces.Entities.Command(this, "toggle_color_group", ToggleColorGroupHandler, false),
                        new Interfaces.Entities.Command(this, "select_color_group", SelectColorGroupHandler, false),
                    }.Concat(_positioningCommands).ToArray();
            }
        }


        public void ShortcutsRegisterBegin()
        {
        }

        /// <summary>
        /// After registration finishes, pushes the current source state and the fade indicators.
        /// The effect counts as a fade when its path is empty or its file name without extension is
        /// "fade", ignoring case.
        /// </summary>
        public void ShortcutsRegisterEnd()
        {
            OnSourceIndexChanged(SourceIndex);

            var isFade = string.IsNullOrEmpty(Transition.EffectPath) ? null : System.IO.Path.GetFileNameWithoutExtension(Transition.EffectPath);
            bool isFaded = string.IsNullOrEmpty(isFade) || string.Compare(isFade, "fade", true) == 0;
            ShortcutsService.UpdateState(this, "select_fade", isFaded);
            ShortcutsService.UpdateState(this, "select_saved_nonfade_transition", !isFaded);
        }
        #endregion
    }
}
