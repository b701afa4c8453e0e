using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Framework.UI;
using System.Xml.Linq;

namespace Components.UI.Switcher
{
    /// <summary>
    /// The Model behind the RowOptions.xaml view.
    /// </summary>
    public class RowOptionsModel : FrameworkElement, IPreviewModeSupport, IShortcutProvider
    {
        #region private data

        /// <summary>
        ///  services
        /// </summary>
        private ISwitcherViewModel theSwitcherViewModel;

		private IVirtualInput _virtualInput = null;

		// positioning commands & properties
		private readonly rowOptionsPositioning _positioning;

		
        /// <summary>
        /// Holds a reference to the currently used shortcuts service.
        /// </summary>
        private IShortcutsService _shortcutsService = null;

        /// <summary>
        ///  Suppresses color group selection changes while the active state is being updated.
		/// </summary>
        internal bool _lockColorSelectionChanged = false;

        /// <summary>
        /// The <c>Command</c>s exposed by this shortcuts provider.
        /// </summary>
        private Command[] _positioningCommangs = null;

        private ColumnList m_ColumnList = Switcher.TheColumnList;  //Just a reference to the same object stored in Switcher.TheColumnList.

        /// <summary>
        /// Index of the previously selected color group.
        /// </summary>
        private int iPreviousSelectedIndex = -1;

        /// <summary>
        /// currently changing anything at colorgroup.
        /// </summary>
        internal bool bUpdatingColorGroup = false;

        #endregion


        #region events

        public new event EventHandler PositioningStarted
        {
            // Subscriptions are silently dropped when the positioning handler was never created,
            // as happens in design mode.
            add { if (_positioning != null) _positioning.PositioningStarted += value; }
            remove { if (_positioning != null) _positioning.PositioningStarted -= value; }
        }

        public new event EventHandler PositioningEnded
        {
            add { if (_positioning != null) _positioning.PositioningEnded += value; }
            remove { if (_positioning != null) _positioning.PositioningEnded -= value; }
        }

        public class ColorGroupChangedEventArgs : EventArgs 
        {
            public readonly waHappen WaHappenFoo;

            public enum waHappen { Active = 0, BecameInActive, NotActive };

            public ColorGroupChangedEventArgs(waHappen wHFoo) 
            { 
                WaHappenFoo = wHFoo;
            }
        };

        public event EventHandler<ColorGroupChangedEventArgs> ColorGroupSelectionChanged;
        private void OnColorGroupSelectionChanged(ColorGroupChangedEventArgs e)
        {
            //Notify property change
            if (ColorGroupSelectionChanged != null)
            {
                ColorGroupSelectionChanged(this, e);
            }

        }

        public event EventHandler ColorGroupDetached;
        private void OnColorGroupDetached()
        {
            //Notify property change
            if (ColorGroupDetached != null)
            {
                ColorGroupDetached(this, EventArgs.Empty);
            }

        }

        public static event EventHandler ColorGroupDetachAllChanged;
        private void OnColorGroupDetachAllChanged()
        {
            //Notify property change
            if (ColorGroupDetachAllChanged != null)
            {
                ColorGroupDetachAllChanged(this, EventArgs.Empty);
            }

        }

        #endregion


        #region public data

        /// <summary>
        /// Initializes a new instance of the <see cref="RowOptionsModel"/> class.
		/// </summary>
		/// <param name="rowIndex"></param>
		public RowOptionsModel(int rowIndex)
        {
            // Design-Mode?
            if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null
                || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return;

            // RowIndex is only assigned outside design mode, so in a designer it stays 0 and the
            // positioning handler and its commands stay null.
            RowIndex = rowIndex;

			// The positioning handler takes this instance as its view, so it can set
			// PositionIndicator through UpdateIndicator.
			_positioning = new rowOptionsPositioning(this);
			_positioningCommangs = _positioning.GetCommands();
        }

        /// <summary>
        /// Hangs the row under its owning view model in the shortcut tree, once
        /// TheSwitcherViewModel is set (the view model lists the rows as its shortcut children).
        /// </summary>
        internal void InitRow()
        {
            ParentShortcutsProvider = TheSwitcherViewModel as IShortcutProvider;
        }


        /// <summary>
        ///  Gets or sets the actual color group index for combobox. 0 is empty, 1 is first group in list, 2 is second group, ...
        /// </summary>
        /// <value>The index of the selected color.</value>
        public int ColorGroupComboboxIndex
        {
            get { return (int)GetValue(ColorGroupComboboxIndexProperty); }
            set { SetValue(ColorGroupComboboxIndexProperty, value); }
        }

        #region ColorGroupComboboxValue
        public Brush ColorGroupComboboxValue
        {
            get { return (Brush)GetValue(ColorGroupComboboxValueProperty); }
            set { SetValue(ColorGroupComboboxValueProperty, value); }
        }
        #endregion


        public int RowIndex { get; private set; }

        #region position indicator

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RowOptionsModel"/> position indicator.
        /// </summary>
        /// <value><c>true</c> if position indicator; otherwise, <c>false</c>.</value>
        public bool PositionIndicator
        {
            get { return (bool)GetValue(PositionIndicatorProperty); }
            set { SetValue(PositionIndicatorProperty, value); }
        }

        #endregion

		public IPositioning Positioning
		{
			get { return _positioning; }
		}

        /// <summary> 
        /// Gets or sets the color group switcher view model.
        /// </summary>
        /// <value>The color group switcher view model.</value>
        public ISwitcherViewModel TheSwitcherViewModel
        {
            get { return theSwitcherViewModel; }
            set
            {
                // The lambdas are kept in fields so that they can be removed from the old row
                // before a new view model is attached. Otherwise the old row would keep setting
                // IsActive on this instance.
                if (theSwitcherViewModel != null)
                {
                    if (eColorGrpAttc != null)
                    {
                        TheSwitcherViewModel.ListOfSwitcherRows[RowIndex].ColorGroupAttached -= eColorGrpAttc;
                    }

                    if (eColorGrpDtch != null)
                    {
                        TheSwitcherViewModel.ListOfSwitcherRows[RowIndex].ColorGroupDetached -= eColorGrpDtch;
                    }
                }

                theSwitcherViewModel = value;

                // Rows beyond the view model's list get no handlers, so attach and detach on the
                // switcher row are not mirrored into IsActive for them.
                if (RowIndex < TheSwitcherViewModel.ListOfSwitcherRows.Count())
                {
                    // When the switcher row is attached to or detached from a color group,
                    // IsActive follows, and DP_IsActiveChanged runs in turn.
                    TheSwitcherViewModel.ListOfSwitcherRows[RowIndex].ColorGroupAttached +=
                        eColorGrpAttc = (s, e) => { IsActive = true; };
                    TheSwitcherViewModel.ListOfSwitcherRows[RowIndex].ColorGroupDetached +=
                        eColorGrpDtch = (s, e) => { IsActive = false; };
                }
            }
        }

        #region PlayoutVirtualInput

        /// <summary>
        /// Gets or sets the current virtual input data the component currently works with.
        /// </summary>
        /// <value>A reference to the <see cref="VirtualInput"/> object of the controller of the currently used used virtual input.</value>
        /// <remarks>The controller knows which virtual input is currently being edited and assignes the model accordingly.</remarks>
        public IVirtualInput VirtualInput
        {
            get { return _virtualInput; }
            set
            {
                _virtualInput = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <returns>
        ///     <see langword="true"/> if this instance is active; otherwise, <see langword="false"/>.
        /// </returns>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the index from the actual selected color (seleckted colors).
        /// </summary>
        /// <returns>
        /// The index from the actual selected color (seleckted colors).
        /// </returns>
        public int SelectedColorIndex
        {
            get { return (int)GetValue(SelectedColorIndexProperty); }
            set { SetValue(SelectedColorIndexProperty, value); }
        }

        [ViewStateAutoAttribute]
        public static DependencyProperty SelectedColorIndexProperty =
            DependencyProperty.Register(
                "SelectedColorIndex",
                typeof(int),
                typeof(RowOptionsModel),
                new PropertyMetadata(DP_ColorChanged)
                );

        /// <summary>
        ///  Gets color of this also Switcherrow .
        /// </summary>
        /// <returns>
        /// Brush of the actual group color.
        /// </returns>
        public Brush GroupColor
        {
            get { return (Brush)GetValue(GroupColorProperty); }
            set { SetValue(GroupColorProperty, value); }
        }

        public int? GroupIndex
        {
            get { return (int?)GetValue(GroupIndexProperty); }
            set { SetValue(GroupIndexProperty, value); }
        }

        #endregion

        #region IPositionIndicatorSupport Members

        public void SetPositionIndicatorVisibility(bool visible)
        {
            SetValue(SupportsPositioningProperty, visible);
        }

        #endregion

        #region IPreviewModeSupport Members

        public bool SendNotificationOfSilentRowChanged(string shortcutName, object value)
        {
            bool isActive = false;
            int selectedIndex = 0;
            // IsActive and SelectedColorIndex are dependency properties, so they are read through
            // InvokeIfNecessary to reach the object's own thread. Callers may be on a different thread.
            NetUtilities.InvokeIfNecessary(new Action(() => { isActive = IsActive; selectedIndex = SelectedColorIndex; }));

            // The change is only spread to the group when the row is active and the selected index
            // lies inside the list of color sources; otherwise false is returned.
            return isActive &&
                selectedIndex < ColorGroupInputs.Instance.ColorSources.Count() &&
                ColorGroupInputs.Instance.ColorSources[selectedIndex].SynchAll(shortcutName, value);
        }

        public bool PreviewMode
        {
            get;
            set;
        }

        #endregion

        #region private methods

        ///<summary> callback method for  <seealso cref="IsActiveProperty"/>
        ///</summary>
        private static void DP_IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // While this callback runs, UpdateColorGroup returns at once, so combobox and index
            // changes made here do not start a second selection change.
            var row_options = (RowOptionsModel)d;
            row_options._lockColorSelectionChanged = true;
            bool new_state = (bool)e.NewValue;

            if (new_state)
            {
                // bIgnoreChange skips syncing and attaching to the source, while the combobox,
                // group index and color below are still updated.
                if (!row_options.bIgnoreChange)
                {
                    row_options.TheSwitcherViewModel.SyncColorGroupsAtStartUp(row_options.SelectedColorIndex, row_options.RowIndex, row_options.TheSwitcherViewModel.VirtualInputIndex);
                    row_options.Attach();
                }
                // The combobox shows an empty entry at 0, so group n is shown at n + 1. Example:
                // SelectedColorIndex 2 gives combobox index 3.
                row_options.ColorGroupComboboxIndex = row_options.SelectedColorIndex + 1;
                
                // Until loading has finished, the current index is recorded as the previous one,
                // so a later Detach releases the group that was restored at startup.
                if (!Switcher.bFinishedLoading)
                {
                    row_options.iPreviousSelectedIndex = row_options.SelectedColorIndex;
                }

                // If the index is out of range, the attached source, group index and group color
                // keep whatever values they held before.
                if (row_options.SelectedColorIndex < ColorGroupInputs.Instance.ColorSources.Count())
                {
                    row_options.AttachedToColorInputSource = ColorGroupInputs.Instance.ColorSources[row_options.SelectedColorIndex];
                    row_options.GroupIndex = row_options.SelectedColorIndex;
                    row_options.GroupColor = ColorGroupInputs.Instance.GetGroupColors()[row_options.SelectedColorIndex].Brush;
                }
            }
            else
            {
                // Detach releases the group at iPreviousSelectedIndex, not at SelectedColorIndex,
                // because the selection may already have moved.
                if (!row_options.bIgnoreChange)
                {
                    row_options.Detach();
                }
                row_options.ColorGroupComboboxIndex = -1;
                row_options.GroupIndex = null;
                row_options.GroupColor = null;
                row_options.OnColorGroupDetached();

                
            }

			// The lock is released before the shortcut state is updated, so any selection change
			// the shortcuts service triggers is handled normally.
			row_options._lockColorSelectionChanged = false;

			// An inactive row reports -1 for its color group shortcut state.
			if (row_options.ShortcutsService != null)
				row_options.ShortcutsService.UpdateState(row_options, "select_color_group", new_state ? (object)row_options.SelectedColorIndex : -1);
        }

        private bool Attach()
        {
            return SelectedColorIndex < ColorGroupInputs.Instance.ColorSources.Count() && ColorGroupInputs.Instance.ColorSources[SelectedColorIndex].AttachInputSource(TheSwitcherViewModel.ListOfSwitcherRows[RowIndex]);
        }

        private bool Detach()
        {
            // A negative previous index, such as the initial -1, means there is nothing to
            // release.
            return iPreviousSelectedIndex >= 0 &&
                iPreviousSelectedIndex < ColorGroupInputs.Instance.ColorSources.Count() &&
                ColorGroupInputs.Instance.ColorSources[iPreviousSelectedIndex].ReleaseInputSource(TheSwitcherViewModel.ListOfSwitcherRows[RowIndex]);
        }

        private void DetachAll()
        {
            // DetachAll detaches the whole selected group, not just this row, and then raises the
            // static event that every instance shares.
            if (SelectedColorIndex < ColorGroupInputs.Instance.ColorSources.Count())
            {
                ColorGroupInputs.Instance.ColorSources[SelectedColorIndex].DetachAll();
                OnColorGroupDetachAllChanged();
            }
        }

        public IColorInputSource AttachedToColorInputSource
        {
            get { return _AttachedToColorInputSource; }
            set { _AttachedToColorInputSource = value; }
        }


        /// <summary>
        ///   common part of DP_ColorChanged and DP_CropIntFormatChanged
        /// </summary>
        private void ColorChanged()
        {
            // A dependency property only calls its callback when its value changes. Setting false
            // first and then true again makes DP_IsActiveChanged detach and attach again using the
            // new index. An inactive row stays inactive.
            bool ia = IsActive;
            IsActive = false;
            if (ia)
            {
                IsActive = true;
            }
        }

        ///<summary> callback method for <see cref="SelectedColorIndexProperty"/>
        /// </summary>
        private static void DP_ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ro = (RowOptionsModel)d;
            ro.ColorChanged();
            ro.iPreviousSelectedIndex = ro.SelectedColorIndex;

			if (ro.ShortcutsService != null)
				ro.ShortcutsService.UpdateState(ro, "select_color_group", (int)e.NewValue);
        }

        ///<summary> callback method for  <see cref="SourceIndexProperty"/>
        ///</summary>
        private static void DP_SourceIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        ///<summary> callback method for  <see cref="IsActiveProperty"/>
        ///</summary>
        private static object DP_IsActiveCoerce(DependencyObject d, object value)
        {
            return value;
        }
        #endregion

        #region IShortcutProvider Members

		internal void UpdateColorGroup(int index, bool isClear)
		{
			// Any call made while DP_IsActiveChanged is running is ignored.
			if (_lockColorSelectionChanged)
				return;

			bool inActive = false;



            if (isClear)
            {
                // Clearing does nothing when the row is not active or no group is selected.
                if (!IsActive || SelectedColorIndex < 0)
                    return;
                
               
                // The combobox is reset to its empty entry with bIgnoreChange set. The group is
                // then detached as a whole through DetachAll.
                bIgnoreChange = true;
                ColorGroupComboboxIndex = 0;
                bIgnoreChange = false;
                DetachAll();
                return;
            }
            else
            {
               

                // A negative index deactivates the row. inActive records whether it was active
                // before, so the event can report BecameInActive.
                if (index < 0)
                {
                    inActive = IsActive;
                    IsActive = false;
                }
                else
                {
                    // The index is set before IsActive. If the row is already active, the index
                    // change alone re-attaches it through ColorChanged.
                    SelectedColorIndex = index;
                    IsActive = true;
                      
                }
            }
            OnColorGroupSelectionChanged(new ColorGroupChangedEventArgs(
                                             inActive ? ColorGroupChangedEventArgs.waHappen.BecameInActive
                                             : IsActive ? ColorGroupChangedEventArgs.waHappen.Active
                                                    : ColorGroupChangedEventArgs.waHappen.NotActive
                               ));
            // This overwrites the value set in DP_ColorChanged with the index that was requested.
            iPreviousSelectedIndex = index;

		}

        bool _changingColorGroup = false;
		private bool bIgnoreChange = false;

        private void SwitchColorGroupHandler(ICommandState state)
        {
            // _changingColorGroup stops a shortcut from starting another selection change while
            // one is still being handled.
            if (_changingColorGroup) return;
            try
            {
                // The command value is a step relative to the current group. A row without a group
                // counts as group 0. Example: GroupIndex 2 with value -1 gives 1. No group with
                // value -1 gives -1, which deactivates the row.
                int index = (GroupIndex ?? 0) + Convert.ToInt32(state.Value);
                // Going below 0 deactivates the row, and stepping past the last group is ignored.
                // Example: with 4 groups, index 4 does nothing.
                if (index < 0)
                    index = -1;
                else if (index >= ColorGroupInputs.Instance.ColorSources.Length)
                    return;

                _changingColorGroup = true;
                UpdateColorGroup(index, false);
            }
            catch
            {
            }
            finally
            {
                _changingColorGroup = false;
            }
        }

        private void SelectColorGroupHandler(ICommandState state)
        {
            try
            {
                int index = Convert.ToInt32(state.Value);
                SelectColorGroup(index);
            }
            catch
            {
            }
        }

        public void SelectColorGroup(int index)
        {
            if (_changingColorGroup)
                return;

            try
            {
                // Any negative index is normalised to -1, meaning no group, and an index past the
                // last color source is ignored.
                if (index < 0)
                    index = -1;
                else if (index >= ColorGroupInputs.Instance.ColorSources.Length)
                    return;

                _changingColorGroup = true;
                UpdateColorGroup(index, false);
            }
            catch
            {
            }
            finally
            {
                _changingColorGroup = false;
            }
        }

        private void ToggleColorGroupHandler(ICommandState state)
        {
            // The toggle needs a valid row in the view model; otherwise it does nothing.
            if (RowIndex < 0 || TheSwitcherViewModel == null || TheSwitcherViewModel.ListOfSwitcherRows == null || RowIndex >= TheSwitcherViewModel.ListOfSwitcherRows.Count)
                return;

            // Toggling only switches between no group and group 0. This assumes at least one color
            // source exists.
            var select0InputSource = ColorGroupInputs.Instance.ColorSources[0];
            // The cast to object forces a reference comparison, so the row counts as toggled on
            // only if it holds this exact source instance.
            bool isSameColorInputSource = (object)TheSwitcherViewModel.ListOfSwitcherRows[RowIndex].ColorInputSource == (object)select0InputSource;

            var before = isSameColorInputSource;

            if (isSameColorInputSource)
            {
                IsActive = false;
            }
            else
            {
                SelectedColorIndex = 0;
                IsActive = true;


                // The previous index is set to 0 so that the next Detach releases group 0.
                iPreviousSelectedIndex = 0;
            }

            OnColorGroupSelectionChanged(new ColorGroupChangedEventArgs(
                                            before ? ColorGroupChangedEventArgs.waHappen.BecameInActive
                                            : IsActive ? ColorGroupChangedEventArgs.waHappen.Active
                                                    : ColorGroupChangedEventArgs.waHappen.NotActive));

            // The state sent is the new toggle state, the opposite of what was found before the
            // change.
            ShortcutsService.UpdateState(this, "toggle_color_group", !isSameColorInputSource);
        }

		private void ClearColorGroupHandler(ICommandState state)
		{
            if (_changingColorGroup) return;
            try
            {

                // The index is ignored when isClear is true.
                UpdateColorGroup(0, true);
            }
            catch
            {
            }
            finally
            {
                _changingColorGroup = false;
            }
		}
        /// <summary>
        /// Gets or sets the shortcuts service used for maintaining state shortcuts.
        /// </summary>
        /// <value>The shortcuts service.</value>
        public IShortcutsService ShortcutsService
        {
            get
            {
                // The service is resolved lazily on first use and then cached. The setter ignores
                // any value it is given.
                if (_shortcutsService == null)
                {
					_shortcutsService = ServiceResolver.ResolveService<IShortcutsService>();
                }
                return _shortcutsService;
            }

            set { /*Cant be assigned object inherits from service.*/ }
        }

        /// <summary>
        /// Gets or sets the parent shortcut provider for this instance.
        /// </summary>
        /// <value>The parent shortcut provider. If it is NULL this shortcut provider is supposed to be at the root level.</value>
        public IShortcutProvider ParentShortcutsProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the prefix to be prepended to the shortcut node name.
        /// </summary>
        /// <value>The shortcut prefix.</value>
        public string ShortcutPrefix
        {
            get
            {
                // Each row gets a one-letter prefix counting up from 'a'. Example: row 0 gives "a"
                // and row 2 gives "c".
                return string.Concat(Convert.ToChar('a' + RowIndex));
            }
            set
            {
                /* This is just to honor the IShortcutProvider interface. */
            }
        }      

        /// <summary>
        /// Gets a collection of the currently existing children of this shortcuts provider.
        /// </summary>
        /// <value>All children; or an empty enumeration if none.</value>
        public IShortcutProvider[] ShortcutProviderChildren
        {
            get { return new IShortcutProvider[0]; }
        }

        /// <summary>
        /// Returns the enumeration of commands supported by this shortcut provider.
        /// </summary>
        /// <value>The <c>ICommand</c> array of commands supported by this shortcut provider.</value>
        public ICommand[] Commands
        {
			
            get
            {
                // New Command objects are built on every read. Union also drops duplicates by the
                // commands' own equality.
                ICommand[] cmds = _positioningCommangs.Union(new[]{ 
					new Command(this, "switch_color_group", SwitchColorGroupHandler, true),
					new Command(this, "select_color_group", SelectColorGroupHandler, true),
                    new Command(this, "toggle_color_group", ToggleColorGroupHandler, true),
					new Command(this, "clear_color_group", ClearColorGroupHandler, true)
				}).ToArray();


                return cmds;
            }
        }


        /// <summary>
        /// Event indicating the root begins receiving shortcuts registration requests.
        /// </summary>
        public void ShortcutsRegisterBegin() { }

        /// <summary>
        /// Event indicating all shortcuts registration requests has been received.
        /// </summary>
        public void ShortcutsRegisterEnd() { }

        #endregion

        /// <summary>
        /// Represents the complete state of the column as XML node.
        /// </summary>
        public XElement MacroState
        {
            get
            {
                // Each key is the provider's shortcut name plus "_" plus the command name, so
                // replaying the list addresses the same row's commands.
                string prefix = ShortcutsService.GetShortcutName(this);
                XElement root = new XElement("Commands");
                Action<string, object> add = (name, value) =>
                {
                    var cmd = new XElement("command", new XAttribute("key", String.Format("{0}_{1}", prefix, name)));
                    // A null value writes a command with no value attribute, as used for
                    // crop_reset.
                    if (value != null) cmd.Add(new XAttribute("value", value));
                    root.Add(cmd);
                };

                // The color group is written first, so on replay the row joins its group before
                // the positioning values are applied.
                add("select_color_group", SelectedColorIndex);
                add("position_x", Positioning.Position.X);
                add("position_y", Positioning.Position.Y);
                add("scale_x", Positioning.Scale.Horizontoal);
                add("scale_y", Positioning.Scale.Vertical);
                add("rotation_x", Positioning.Rotation.X);
                add("rotation_y", Positioning.Rotation.Y);
                add("rotation_z", Positioning.Rotation.Z);
                Crop crp = Positioning.Crop;
                // crop_reset comes before the four crop deltas, so replaying starts from a reset
                // crop instead of adding to the current one.
                add("crop_reset", null);
                add("left_delta_value", crp.Left);
                add("right_delta_value", crp.Right);
                add("up_delta_value", crp.Top);
                add("down_delta_value", crp.Bottom);
                add("crop_enable", Positioning.IsCropEnabled);
                add("positioning_enable", Positioning.IsPositioningEnabled);
                add("keep_aspectratio", Positioning.KeepAspectRatio);
                add("apply_to_comp", Positioning.IsApplyToCompsEnabled);

                return root;
            }
        }

        #region inner classes

        /// <summary>
        /// The positioning extension for the row options positioning implementation
        /// </summary>
        private class rowOptionsPositioning : PositioningHandler
        {
            public rowOptionsPositioning(IShortcutProvider view) : base(view)
            {
            }

            /// <summary>
            /// The cast assumes the view is always a RowOptionsModel, which the constructor ensures
            /// by passing this.
            /// </summary>
            protected override void UpdateIndicator(bool on)
            {
                (View as RowOptionsModel).PositionIndicator = on;
            }
        }

        #endregion

        IColorInputSource _AttachedToColorInputSource;

        public static DependencyProperty ColorGroupComboboxIndexProperty =
              DependencyProperty.Register("ColorGroupComboboxIndex",
                                           typeof(int),
                                           typeof(RowOptionsModel));

        public static DependencyProperty ColorGroupComboboxValueProperty =
              DependencyProperty.Register("ColorGroupComboboxValue",
                                           typeof(Brush),
                                           typeof(RowOptionsModel));

        public static DependencyProperty SupportsPositioningProperty =
            DependencyProperty.Register(
                "SupportsPositioning",
                typeof (bool),
                typeof (RowOptionsModel)
            );

        
        [ViewStateAuto]
        public static DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                "IsActive",
                typeof (bool),
                typeof (RowOptionsModel),
                new PropertyMetadata(false, DP_IsActiveChanged, DP_IsActiveCoerce)
            );

        public static readonly DependencyProperty GroupColorProperty =
            DependencyProperty.Register(
                "GroupColor",
                typeof(Brush),
                typeof(RowOptionsModel)
            );

        /// <summary>
        /// A null GroupIndex means the row belongs to no group, which is how DP_IsActiveChanged
        /// leaves it on deactivation.
        /// </summary>
        public static readonly DependencyProperty GroupIndexProperty =
            DependencyProperty.Register(
                "GroupIndex",
                typeof(int?),
                typeof(RowOptionsModel),
                new PropertyMetadata(null)
            );

        public static readonly DependencyProperty PositionIndicatorProperty =
            DependencyProperty.Register(
                "PositionIndicator",
                typeof (bool),
                typeof (RowOptionsModel));

        private EventHandler eColorGrpAttc;
        private EventHandler eColorGrpDtch;
    }
}
