/*
 * Drives one DSK_Control from the DskModel assigned to its Model property, and turns clicks, combo
 * picks and menu picks into named commands sent through a shortcuts service. Assigning Model wires
 * one-way bindings from the model, its TBar and its Transition into the control's dependency
 * properties. Their change callbacks then move the source combo, title, take button, progress
 * animation and OpenGL preview. Source choices come from two places: a HierarchicalCombo filled
 * once per combo, and one static ContextMenu shared by every instance, with _contextMenuDsk
 * recording which control opened it. Most handlers wrap their work in
 * Model.SuspendChanges/ResumeChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Services.Helpers;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Interfaces.Uid;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Framework.UI;
using Framework.UI.Localization;
using FrameWork.Versions.CLR;

namespace Components.UI.Switcher
{
	public partial class DSK_Control : UserControl
	{
		#region Fields

		public static readonly DependencyProperty ContentOnlyProperty = DependencyProperty.Register("ContentOnly", typeof(bool), typeof(DSK_Control), new PropertyMetadata(false, DP_ContentOnlyChanged));
		/// <summary>
		/// Defaults to -1 (no source); DP_SourceIndexChanged runs only when the bound model value
		/// differs from the current value.
		/// </summary>
		public static readonly DependencyProperty SourceIndexProperty = DependencyProperty.Register("SourceIndex", typeof(int), typeof(DSK_Control), new PropertyMetadata(-1, DP_SourceIndexChanged));
		/// <summary>
		/// Null means the selected source is a column. A value means a Follow colour entry, found
		/// in the combo at _colorGroupsItemIndex plus this value.
		/// </summary>
		public static readonly DependencyProperty ColorGroupIndexProperty = DependencyProperty.Register("ColorGroupIndex", typeof(int?), typeof(DSK_Control), new PropertyMetadata(null, DP_ColorGroupIndexChanged));
		public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(DskModel), typeof(DSK_Control), new PropertyMetadata(DP_ModelChanged));
		public static readonly DependencyProperty EffectNameProperty = DependencyProperty.Register("EffectName", typeof(string), typeof(DSK_Control));
		/// <summary>
		/// Mirrors model.TBar.HasTaken through the binding set in DP_ModelChanged;
		/// DP_HasTakenChanged copies it onto Take_TGButton.
		/// </summary>
		public static readonly DependencyProperty HasTakenProperty = DependencyProperty.Register("HasTaken", typeof(bool), typeof(DSK_Control), new PropertyMetadata(DP_HasTakenChanged));
		public static readonly DependencyProperty OverlayLabelProperty = DependencyProperty.Register("OverlayLabel", typeof(string), typeof(DSK_Control));
		public static readonly DependencyProperty ShowProgressIndicatorProperty = DependencyProperty.Register("ShowProgressIndicator", typeof(bool), typeof(DSK_Control), new PropertyMetadata(DP_ShowProgressIndicatorChanged));
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(DSK_Control), new PropertyMetadata(false, DP_IsActiveChanged));
		/// <summary>
		/// The element is hosted as the only child of CompComboGrid; DP_CompComboChanged swaps it.
		/// </summary>
		public static readonly DependencyProperty CompComboProperty = DependencyProperty.Register("CompCombo", typeof(FrameworkElement), typeof(DSK_Control), new PropertyMetadata(DP_CompComboChanged));
		/// <summary>
		/// Bound two-way to model.Checkerboard; DP_Changed pushes the value into the preview window
		/// settings.
		/// </summary>
		public static readonly DependencyProperty CheckerboardProperty = DependencyProperty.Register("Checkerboard", typeof(bool), typeof(DSK_Control), new PropertyMetadata(DP_Changed));
		public static readonly DependencyProperty FTBProperty = DependencyProperty.Register("FTB", typeof(bool), typeof(DSK_Control));




		/// <summary>
		/// Filled lazily by the ShortcutsService getter.
		/// </summary>
		private IShortcutsService _shortcutsService;
		private DskModel _previousModel;
		/// <summary>
		/// Combo item count taken just before the Follow colour entries were appended. It is
		/// written by SetupDSKSourcesStatic through ref, and colour source Index values are added
		/// to it to get combo positions.
		/// </summary>
		internal int _colorGroupsItemIndex;
		/// <summary>
		/// True only while the Model setter runs SetValue, so CompSelectionChanged ignores
		/// selection changes caused by assigning a model through that setter.
		/// </summary>
		private bool _loading;



		// OK, so I'm pretty sure this is ridiculous, but..
		// This is used for the drop down column list for the DSK. 
		// The ColumnList is applied to the object data provider datacontext
		// of the context menu and combo box in order to resolve the column list source
		// for the inputs in the menus. We do this so that renaming a source will update the 
		// source menu. The menus would otherwise never reevaluate because the name didn't
		// properly bind to the data changed event for the custom source name. :(
		internal static Components.UI.Switcher.ColumnList m_ColumnList = Switcher.TheColumnList;
		/// <summary>
		/// Built on the first Show_ContextMenu call and reused by all instances afterwards.
		/// </summary>
		private static ContextMenu _contextMenu;
		/// <summary>
		/// Creates a ColumnListSource. Every "ColumnList[&lt;Id&gt;].CustomLongName" header, title
		/// and label binding goes through it, so a renamed column updates those texts.
		/// </summary>
		internal static ObjectDataProvider _columnListSource = new ObjectDataProvider { ObjectType = typeof(ColumnListSource) };
		/// <summary>
		/// The control the shared menu was last opened for; menu clicks act on it, and it is reset
		/// to null when the menu closes.
		/// </summary>
		private static DSK_Control _contextMenuDsk;



		#endregion fields



		#region Construction
		/// <summary>
		/// Lives in the shared menu; each opening rebinds it to the opening control's
		/// Model.Checkerboard.
		/// </summary>
		private static MenuItem _checkerboardMenuItem;

		#endregion

		#region initialization
		internal int PRESETS_COUNT = 9;
		/// <summary>
		/// Captured in SpeedComboInitialized; until then UpdateSpeedBinding does nothing for this
		/// control.
		/// </summary>
		public SpeedComboControl TransitionSpeedSlider;

		#endregion initilization
		#region Constructors
		public DSK_Control()
		{
			InitializeComponent();
			// In the designer no services exist, so source setup is skipped.
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}
			SetupDSKSources();
		}

		#endregion Constructors

		#region Methods

		#region static event handlers

		/// <summary>
		/// Moves the PresetIndex listener from the old model to the new one, so a replaced model
		/// stops re-binding this control's speed slider. It then binds the control's properties and
		/// parts to the new model. A null model leaves the control unbound from the old model's
		/// preset changes, with no new bindings.
		/// </summary>
		private static void DP_ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var dsk = d as DSK_Control;
			var model = e.NewValue as DskModel;
			if (e.OldValue is DskModel)
			{
				DependencyPropertyDescriptor.FromProperty(DskModel.PresetIndexProperty, typeof(DskModel)).RemoveValueChanged(e.OldValue, dsk.PresetIndexChanged);
			}
			dsk._previousModel = model;
			if (model == null)
			{
				return;
			}
			// SuspendChanges and IsLoading stay set while bindings attach, and the finally block
			// restores both even if a binding throws.
			model.SuspendChanges();
			model.IsLoading = true;
			try
			{
				// One-way bindings: the control reads the model and TBar here and never writes
				// back through them.
				dsk.SetBinding(HasTakenProperty, new Binding("HasTaken") { Source = model.TBar, Mode = BindingMode.OneWay });
				dsk.SetBinding(SourceIndexProperty, new Binding("SourceIndex") { Source = model, Mode = BindingMode.OneWay });
				dsk.SetBinding(ColorGroupIndexProperty, new Binding("ColorGroupIndex") { Source = model, Mode = BindingMode.OneWay });
				dsk.Take_TGButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("HasTaken") { Source = model.TBar, Mode = BindingMode.OneWay });
				dsk.DSK_1_Progress_Copy.SetBinding(RangeBase.ValueProperty, new Binding("Position") { Source = model.TBar, Mode = BindingMode.OneWay });

				dsk.SetBinding(EffectNameProperty, new Binding("EffectName") { Source = model.Transition });
				dsk.SetBinding(ShowProgressIndicatorProperty, new Binding("ShowProgressIndicator") { Source = model.TBar });

				// Set up the title text
				dsk.TitleTextBlock.SetBinding(TextBlock.TextProperty, new Binding("EffectName") { Source = model });
				// Runs after the EffectName binding. For a non-background model, UpdateTitle sets
				// a local Text value and may then bind Text to the source column's name.
				// Background models keep the effect name.
				dsk.UpdateTitle();

				dsk.SetBinding(IsActiveProperty, new Binding("IsActive") { Source = model });
				// Two-way, so a Checkerboard change on the control (for example through
				// DP_Changed's source) also reaches the model.
				dsk.SetBinding(CheckerboardProperty, new Binding("Checkerboard") { Source = model, Mode = BindingMode.TwoWay });

				// The descriptor's AddValueChanged calls PresetIndexChanged on every PresetIndex
				// change of this model.
				DependencyPropertyDescriptor.FromProperty(DskModel.PresetIndexProperty, typeof(DskModel)).AddValueChanged(model, dsk.PresetIndexChanged);
				
			}
			finally
			{
				model.IsLoading = false;
				model.ResumeChanges();
			}
		}


		/// <summary>
		/// Rebuilds the speed MultiBinding so Seconds follows the newly selected preset.
		/// </summary>
		private void PresetIndexChanged(object sender, EventArgs e)
		{
			UpdateSpeedBinding(TransitionSpeedSlider, Model);
		}


		private void DelegateClicked(object sender, MouseButtonEventArgs e)
		{
			if (Model == null)
			{
				return;
			}
			e.Handled = true; //prevent overlap button, if any
			// Holding Ctrl sends DelegateAction.Transition; any other modifier state sends
			// DelegateAction.Delegate.
			Model.Delegate(Keyboard.Modifiers == ModifierKeys.Control ? DelegateAction.Transition : DelegateAction.Delegate);
		}


		/// <summary>
		/// For a background model the button is forced checked and then set 130 ms later to
		/// whatever TBar.HasTaken is at that moment. A change to false therefore shows as unchecked
		/// only after the delay. For other models the button copies the new value at once.
		/// </summary>
		private static void DP_HasTakenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as DSK_Control;
			var value = (bool)e.NewValue;
			if (control.Model != null && control.Model.IsBackground)
			{
				control.Take_TGButton.IsChecked = true;				
				Framework.UI.DeferredAction.Create(() =>
				{
					// The model can be cleared during the delay, so it is checked again before
					// TBar is read.
					if (control.Model == null)
						return;
					control.Take_TGButton.IsChecked = control.Model.TBar.HasTaken;
				}, null).Defer(TimeSpan.FromMilliseconds(130)); // this needs to be a bit longer than the animation
				return;
			}
            control.Take_TGButton.IsChecked = value;

		}

		/// <summary>
		/// Raised by FTBClick with this control as sender; what it does is left to subscribers.
		/// </summary>
		public event RoutedEventHandler FTBPressed;

		private void FTBClick(object sender, RoutedEventArgs e)
		{
			e.Handled = true; //prevent overlap button, if any
			(sender as PulseButton).IsChecked = false;
			if (FTBPressed != null)
			{
				FTBPressed.Invoke(this, new RoutedEventArgs());
			}
		}

		/// <summary>
		/// Stored only; no change callback is registered for it.
		/// </summary>
		public bool FTB
		{
			get { return (bool)GetValue(FTBProperty); }
			set { SetValue(FTBProperty, value); }
		}

		#endregion static event handlers

		#region Public Properties

		public string Title { get; set; }

		/// <summary>
		/// Falls back to Fade when no model is set.
		/// </summary>
		public eTransitionTypes TransitionType
		{
			get
			{
				if (Model != null) return Model.TransitionType;
				return eTransitionTypes.Fade;
			}
		}

		public bool ContentOnly
		{
			get { return (bool)GetValue(ContentOnlyProperty); }
			set { SetValue(ContentOnlyProperty, value); }
		}

		public DskModel Model
		{
			get { return (DskModel)GetValue(ModelProperty); }
			// Bindings and XAML that set ModelProperty directly skip this setter, so _loading is
			// raised only for code that assigns Model.
			set
			{
				_loading = true;
				SetValue(ModelProperty, value);
				_loading = false;
			}
		}

		public bool ShowProgressIndicator
		{
			get { return (bool)GetValue(ShowProgressIndicatorProperty); }
			set { SetValue(ShowProgressIndicatorProperty, value); }
		}

		public IShortcutsService ShortcutsService
		{
			get
			{
				// Resolved once and cached; a null result is retried on the next read.
				if (_shortcutsService == null)
				{
					_shortcutsService = Services.Interfaces.Services.ServiceResolver.ResolveService<IShortcutsService>();
				}
				return _shortcutsService;
			}
		}

		public ImageSource Icon
		{
			get
			{
				// Returns the selected preset's icon only for an index inside CompPresets. For
				// example, PresetIndex -1, or PresetIndex equal to Length, returns null.
				return Model != null && Model.CompPresets != null && Model.PresetIndex >= 0 && Model.PresetIndex < Model.CompPresets.Length ? Model.CompPresets[Model.PresetIndex].IconImageSource : null;
			}
		}

		public void OpenSourcesContextMenu()
		{
			// Background models get no source menu.
			if (Model == null || Model.IsBackground) return;
			Show_ContextMenu(this);
		}

		public void Delegate()
		{
			if (Model == null) return;
			// Same modifier rule as DelegateClicked, for callers without a mouse event.
			Model.Delegate(Keyboard.Modifiers == ModifierKeys.Control ? DelegateAction.Transition : DelegateAction.Delegate);
		}

		public FrameworkElement CompCombo
		{
			get { return (FrameworkElement)GetValue(CompComboProperty); }
			set { SetValue(CompComboProperty, value); }
		}


		public bool Checkerboard
		{
			get { return (bool)GetValue(CheckerboardProperty); }
			set { SetValue(CheckerboardProperty, value); }
		}



		public void Auto()
		{
			if (Model == null) return;
			// Sends "auto" through the model's own ShortcutsService rather than this control's
			// cached one.
			Model.ShortcutsService.TriggerCommand(Model, "auto", null, true);
		}
		/// <summary>
		/// When true, SetPreset adds TypeSets to the file browser filter.
		/// </summary>
		public bool BrowseVirtualSets { get; set; }

		private void DSK_Source_Combobox_SelectedItemChanged(object sender, EventArgs e)
		{
			// Design mode, a missing model or service, locked model changes, or an empty selection
			// send nothing.
			if (ShortcutsService == null || Model == null || Model.IsChangesLocked || DesignerProperties.GetIsInDesignMode(this) || DSK_Source_Combobox.SelectedItem == null) return;

			var selectedItem = DSK_Source_Combobox.SelectedItem as MenuItem;
			if (selectedItem != null && selectedItem.Tag is Column)
			{
				// Column items send their Id. Colour items send the offset plus their Index; for
				// example, offset 20 and Index 2 send "select" with 22.
				ShortcutsService.TriggerCommand(Model, "select_named_input", (selectedItem.Tag as Column).Id);
			}
			else if (selectedItem != null && selectedItem.Tag is IColorInputSource)
			{
				ShortcutsService.TriggerCommand(Model, "select", _colorGroupsItemIndex + (selectedItem.Tag as IColorInputSource).Index);
			}

			updateOverlayLabel();
		}

		internal void SetupDSKSources()
		{
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			// Passes this instance's field by ref so the static builder records the colour offset
			// on this control.
			SetupDSKSourcesStatic(DSK_Source_Combobox, ref _colorGroupsItemIndex, this);
		}

		/// <summary>
		/// The compact DSK's form: pip leaves out what a PIP can't show. The list holds no source
		/// that is kept from a third DSK, so includeOnyxDSK3 has nothing more to add.
		/// </summary>
		public static void SetupDSKSourcesStatic(HierarchicalCombo DSKSourceCombobox, ref int _colorGroupsItemIndex, UserControl control, bool includeOnyxDSK3, bool pip)
		{
			SetupDSKSourcesStatic(DSKSourceCombobox, ref _colorGroupsItemIndex, control, isPip: pip);
		}

		/// <summary>
		/// Fills a source combo once: a combo that already has items is left as is, and
		/// _colorGroupsItemIndex keeps the value it already had. The three lambdas passed to
		/// SourceHelper are a per-source filter, a per-category test, and per-source header
		/// bindings.
		/// </summary>
		public static void SetupDSKSourcesStatic(HierarchicalCombo DSKSourceCombobox, ref int _colorGroupsItemIndex, UserControl control, bool shortName = false, bool isPip = false, int bufferNum = 0)
		{
			if (DSKSourceCombobox.Items.Length > 0)
			{
				// already set up
				return;
			}

			var connectionsService = ServiceResolver.ResolveService<IConnectionsService>();
			DSKSourceCombobox.SelectedIndex = -1;
			MenuItem colorGroupsCat = null;
			var categoriesCollection = SourceHelper.FillHierarchicalComboWithSources(DSKSourceCombobox, source =>
			{
				var result = new SourceHelper.FillResult();

				// With a buffer number, only the frame-buffer column whose DefShrtName equals "BFR
				// n" (case ignored) is kept and marked selected. For example, bufferNum 2 keeps
				// "bfr 2", and every other source is ignored.
				if (bufferNum > 0)
				{
					// only show the framebuffer matching that number
					var testName = string.Format("BFR {0}", bufferNum);

					if (source is IColumn && (source as Column).Type == ColumnType.FrameBuffer)
					{
						var shortname = (source as Column).DefShrtName;

						if (string.Compare(testName, shortname, true) == 0)
						{
							result.Ignore = false;
							result.IsSelected = true;
						}
						else
						{
							result.Ignore = true;
							result.IsSelected = false;
						}
					}
					else
					{
						result.Ignore = true;
					}
				}
				else if (!(source is IColumn) ||
						 (
							 (!Components.UI.Switcher.Entities.Versioning.Supports_FrameBuffers && (source as Column).Type == ColumnType.FrameBuffer) ||
							 (!Components.UI.Switcher.Entities.Versioning.ReEntrancy_Enabled && (source as Column).Type == ColumnType.VirtualInput) ||
							 (isPip && (source as Column).Type == ColumnType.FrameBuffer) ||
							 (isPip && (source as Column).Type == ColumnType.Other)
						 ))
				{
					result.Ignore = true;
				}



				return result;
			}, category =>
			{
				// In pip mode every category returns true. Otherwise only the ColumnType.Other
				// category does, and the first such category that holds a source titled "black"
				// (any case) also adds a single "Follow" category.
				if (isPip) return true;

				if (category.Tag is ColumnType && (ColumnType)category.Tag == ColumnType.Other)
				{
					if (category.Sources.Any(x => string.Compare(x.Title, "black", true) == 0) && colorGroupsCat == null)
					{
						colorGroupsCat = DSKSourceCombobox.AddCategory("Follow");
					}
					return true;
				}
				return false;
			}, source =>
			{
				// Header is bound by column Id to the custom long name, or to the short name when
				// shortName is set, so renaming a column updates the item.
				var binding = new Binding("ColumnList[" + (source as Column).Id + (!shortName ? "].CustomLongName" : "].CustomShortName"))
				{
					Source = _columnListSource
				};
				var src = new Dictionary<DependencyProperty, Binding>
					       {
						       {HeaderedItemsControl.HeaderProperty,binding}
					       };
				return src;
			});

			if (colorGroupsCat != null)
			{
				// The offset is taken before any colour entry is added, so colour source Index 0
				// maps to combo position _colorGroupsItemIndex.
				_colorGroupsItemIndex = DSKSourceCombobox.ItemsCount;

				foreach (var it in ColorGroupInputs.Instance.ColorSources)
				{
					var color = DSKSourceCombobox.AddMenuItem("", colorGroupsCat, it.Color, it);
					color.IsCheckable = true;
				}
			}

			var mnuInput = categoriesCollection.FirstOrDefault(x => string.Compare(x.Header.ToString(), "inputs", true) == 0);
			// An "inputs" category with more than 16 items gets the grid submenu style when the
			// control can find it; the context menu uses 12 instead.
			if (mnuInput != null && mnuInput.Items.Count > 16)
			{
				var mwgStyle = control.TryFindResource("MenuItemWithGridSubMenu") as Style;
				if (mwgStyle != null)
				{
					mnuInput.Style = mwgStyle;
				}
			}
		}
		/// <summary>
		/// The shared menu is built on the first call, with the same source filter as the combo but
		/// without the pip and buffer rules. Later calls reuse it. Each call records the opener,
		/// updates the checkerboard item, ticks the current source and opens the menu.
		/// </summary>
		private static void Show_ContextMenu(DSK_Control dsk)
		{
			_contextMenuDsk = dsk;
			if (_contextMenu == null)
			{
				_contextMenu = new ContextMenu();

				MenuItem colorGroupsCat = null;

				Components.UI.Services.Helpers.SourceHelper.FillContextMenuWithSources(_contextMenu, SourceMenuItemClickS, source =>
				{
					var result = new SourceHelper.FillResult();
					if (!(source is IColumn) ||
						(
						(!Components.UI.Switcher.Entities.Versioning.Supports_FrameBuffers && (source as Column).Type == ColumnType.FrameBuffer) ||
						(!Components.UI.Switcher.Entities.Versioning.ReEntrancy_Enabled && (source as Column).Type == ColumnType.VirtualInput)
						))
					{
						result.Ignore = true;
					}
					return result;
				}, category =>
				{
					if (category.Tag is ColumnType && (ColumnType)category.Tag == ColumnType.Other)
					{
						if (category.Sources.Any(x => string.Compare(x.Title, "black", true) == 0) && colorGroupsCat == null)
						{
							// Added at the menu root, and only once even if several categories
							// match.
							colorGroupsCat = new MenuItem
							{
								Header = LocalizedString.GetStringResource("Follow")
							};
							colorGroupsCat.IsChecked = false;
							colorGroupsCat.IsCheckable = false;
							_contextMenu.Items.Add(colorGroupsCat);
						}

						return true;
					}
					return false;
				}, source =>
				{
					var binding = new Binding("ColumnList[" + (source as Column).Id + "].CustomLongName")
					{
						Source = _columnListSource
					};
					var src = new Dictionary<DependencyProperty, Binding>
						       {
							       {HeaderedItemsControl.HeaderProperty, binding}
						       };
					return src;
				});

				if (colorGroupsCat != null)
				{
					// Add color groups
					foreach (var it in ColorGroupInputs.Instance.ColorSources)
					{
						// Tag holds the colour source so SourceMenuItemClickS can tell colour
						// items from Column items.
						var color = new MenuItem { Tag = it };
						color.Header = new ColorGroupItem { DataContext = it.Color };
						color.DataContext = it.Color;
						color.MinHeight = 25.0;
						color.MinWidth = 67.0;
						color.IsCheckable = true;
						color.Click += SourceMenuItemClickS;
						colorGroupsCat.Items.Add(color);
					}
				}

				// add checkerboard menu item
				{
					var separator = new Separator();
					_contextMenu.Items.Add(separator);
					_checkerboardMenuItem = new MenuItem { Header = LocalizedString.GetStringResource("Checkerboard"), IsCheckable = true };
					_contextMenu.Items.Add(_checkerboardMenuItem);
					// The separator takes the checkerboard item's Visibility, so it hides together
					// with it.
					separator.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = _checkerboardMenuItem });

					// Removing before adding keeps exactly one Closed subscription.
					_contextMenu.Closed -= OnContextMenuClosed;
					_contextMenu.Closed += OnContextMenuClosed;
				}


				var mnuInput = _contextMenu.Items.Cast<object>().FirstOrDefault(x => x is MenuItem && string.Compare((x as MenuItem).Header.ToString(), "inputs", true) == 0) as MenuItem;
				if (mnuInput != null && mnuInput.Items.Count > 12)
				{
					var mwgStyle = dsk.TryFindResource("MenuItemWithGridSubMenu") as Style;
					if (mwgStyle != null)
					{
						mnuInput.Style = mwgStyle;
					}
				}
			} // if (_contextMenu == null)
			if (_contextMenu == null) return;


			// The checkerboard item is shown only for a non-background model. It is rebound to
			// this opener's Model.Checkerboard on every opening, so toggling it changes the right
			// control.
			_checkerboardMenuItem.Visibility = dsk.Model != null && !dsk.Model.IsBackground ? Visibility.Visible : Visibility.Collapsed;
			_checkerboardMenuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding("Model.Checkerboard") { Source = dsk, Mode = BindingMode.TwoWay });

			// mark the input
			var tag = _contextMenuDsk.DSK_Source_Combobox.SelectedItem != null ? _contextMenuDsk.DSK_Source_Combobox.SelectedItem.Tag : null;
			foreach (var o in _contextMenu.Items)
			{
				if (o is MenuItem && o != _checkerboardMenuItem)
				{
					(o as MenuItem).IsChecked = tag != null && (o as MenuItem).Tag == tag;
					foreach (var o2 in (o as MenuItem).Items)
					{
						if (o2 is MenuItem)
						{
							(o2 as MenuItem).IsChecked = tag != null && (o2 as MenuItem).Tag == tag;
						}
					}
				}
			}

			_contextMenu.IsOpen = true;
		}

		/// <summary>
		/// Uses the control recorded when the menu opened, with the same guards and commands as the
		/// combo handler, including that control's colour offset.
		/// </summary>
		private static void SourceMenuItemClickS(object sender, RoutedEventArgs e)
		{
			if (_contextMenuDsk == null) return;
			if (_contextMenuDsk.ShortcutsService == null || _contextMenuDsk.Model == null || _contextMenuDsk.Model.IsChangesLocked || DesignerProperties.GetIsInDesignMode(_contextMenuDsk)) return;

			var item = sender as MenuItem;
			if (item != null && item.Tag is Column)
			{
				_contextMenuDsk.ShortcutsService.TriggerCommand(_contextMenuDsk.Model, "select_named_input", (item.Tag as Column).Id);
			}
			else if (item != null && item.Tag is IColorInputSource)
			{
				_contextMenuDsk.ShortcutsService.TriggerCommand(_contextMenuDsk.Model, "select", _contextMenuDsk._colorGroupsItemIndex + (item.Tag as IColorInputSource).Index);
			}
			_contextMenuDsk.updateOverlayLabel();
		}

		private static void OnContextMenuClosed(object sender, RoutedEventArgs e)
		{
			// Clearing the opener makes a later stray click do nothing.
			_contextMenuDsk = null;
		}

		private void SetPreset(object oitem)
		{
			// Only IBinDataItem arguments proceed, and only when the model has presets.
			if (!(oitem is IBinDataItem) || Model == null || Model.CompPresets == null) return;

			// Background models browse CompDSK shortcuts and others browse CompDME. Animation
			// effects are added when the setting reads "true" in any case, and sets are added when
			// BrowseVirtualSets is on.
			var tags = Model.IsBackground ? DirectoryProperties.ShortcutType.TypeCompDSK : DirectoryProperties.ShortcutType.TypeCompDME;
			if (FrameWork.Versions.CLR.Access.Setting(@"/animated_effects/enabled").ToLower() == "true")
				tags |= DirectoryProperties.ShortcutType.TypeCompDMEAnimationEffects;							   

			if (BrowseVirtualSets)
				tags |= DirectoryProperties.ShortcutType.TypeSets;

            if (FrameWork.Versions.CLR.Access.Setting("/animated_effects/enabled").ToLower() == "true")
                tags |= DirectoryProperties.ShortcutType.TypeCompDMEAnimationEffects;

			var tempwindow = Application.Current.MainWindow;
			XDFileBrowserController tempcontroller = new XDFileBrowserController();
			tempcontroller.FileBrowserFinished += (s, ee) =>
			{
				// A browser error is posted as an urgent notification, but the single-asset check
				// below still runs.
				if (!string.IsNullOrEmpty(ee.Error))
				{
					Components.UI.Config.NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Urgent);
				}
				// Only a single chosen asset for a TransitionPreset with Index above 2 is applied.
				// For example, preset Index 5 selects index 3 and sets that transition to the
				// asset's local path.
				if (ee.ListOfAssets.Count == 1 && ShortcutsService != null && oitem is DskModel.TransitionPreset && (oitem as DskModel.TransitionPreset).Index > 2)
				{
					var index = (oitem as DskModel.TransitionPreset).Index - 2;
					Model.ShortcutsService.TriggerCommand(Model, "select_index", index);
					var args = new ShortcutEventArgs();
					args.SetValue("index", index);
					args.SetValue("path", ee.ListOfAssets[0].Uri.LocalPath);
					ShortcutsService.TriggerCommand(Model, "set_transition", args);
				}

				combo.CloseWindow();
			};

			tempcontroller.OpenFileBrowser(tempwindow, SelectionMode.Single, tags, tags);
			combo.ActivateWindow();
		}


		private void Take_TGButton_Click(object sender, RoutedEventArgs e)
		{
			var b = sender as ToggleButton;
			e.Handled = true;
            if (Model != null)
            {
                // The toggle's own flip is overwritten with the model's current state; the "take"
                // command decides the new state.
                Take_TGButton.IsChecked = Model.TBar.HasTaken;
            }
			if (ShortcutsService != null)
			{
				ShortcutsService.TriggerCommand(Model, "take");
			}
		}
		private void Auto_TGButton_PreviewClick(object sender, RoutedEventArgs e)
		{
			var b = sender as ToggleButton;
			e.Handled = true;
			// The button is reset at once; Shift selects "reversed_auto", and the third argument
			// is whether Alt is held.
			b.IsChecked = false;
			
			if (ShortcutsService != null)
			{
				ShortcutsService.TriggerCommand(Model,
					((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ? "reversed_auto" : "auto"),
					(Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt);
			}

		}

		private void SpeedComboInitialized(object sender, EventArgs e)
		{
			// Mouse handlers are attached only the first time the field is filled, so a repeated
			// Initialized event adds no duplicates.
			var init = TransitionSpeedSlider == null;
			TransitionSpeedSlider = sender as SpeedComboControl;
			UpdateSpeedBinding(TransitionSpeedSlider, Model);
			if (init && TransitionSpeedSlider != null)
			{
				TransitionSpeedSlider.PreviewMouseDown += TransitionSpeedSlider_PreviewMouseDown;
				// Button press and release both re-bind Seconds to the model.
				TransitionSpeedSlider.PreviewMouseUp += TransitionSpeedSlider_PreviewMouseDown;
			}
		}

		void TransitionSpeedSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			UpdateSpeedBinding(TransitionSpeedSlider, Model);
		}

		private void TransitionSpeedSlider_TimeChanged(object sender, Components.UI.Controls.TimeDisplayChangedEventArgs e)
		{
			var speedSlider = sender as SpeedComboControl;
			if (speedSlider == null) return;
			// Caps the displayed time at 30. For example, DisplayMultiplier 2 and Seconds 20 gives
			// 40, so Seconds is set to 15 and nothing is sent.
			if (speedSlider.Seconds * speedSlider.DisplayMultiplier > 30)
			{
				speedSlider.Seconds = 30.0 / speedSlider.DisplayMultiplier;
				return;
			}

			// Only an active model receives the new speed.
			if (Model == null || !Model.IsActive)
				return;


			Model.SetSpeed(speedSlider.Seconds);
			UpdateSpeedBinding(TransitionSpeedSlider, Model);

			// The window is not reactivated while a TimeCodeDisplay holds mouse capture.
			if (!(Mouse.Captured is TimeCodeDisplay))
			{
				combo.ActivateWindow();
			}

		}

		/// <summary>
		/// SpeedConverter.Instance computes Seconds from the model, its SelectedPreset,
		/// SelectedPreset.Speed and Transition.Speed. A change on any of those paths re-evaluates
		/// the binding. It does nothing when the slider or the model is null.
		/// </summary>
		internal static void UpdateSpeedBinding(SpeedComboControl TransitionSpeedSlider, DskModel Model)
		{
			if (TransitionSpeedSlider == null || Model == null) return;

			var mb = new MultiBinding
			{
				Mode = BindingMode.OneWay,
				Converter = SpeedConverter.Instance
			};


			mb.Bindings.Add(new Binding { Source = Model });
			mb.Bindings.Add(new Binding("SelectedPreset") { Source = Model });
			mb.Bindings.Add(new Binding("SelectedPreset.Speed") { Source = Model });
			mb.Bindings.Add(new Binding("Transition.Speed") { Source = Model });
			TransitionSpeedSlider.SetBinding(SpeedComboControl.SecondsProperty, mb);
		}

		private void ReversedChanged(object sender, EventArgs e)
		{
			var combo = (SpeedComboControl)sender;
			if (Model == null || Model.IsChangesLocked) return;

			// Reverse changes are ignored while model changes are locked; the command is sent
			// inside Suspend/ResumeChanges.
			Model.SuspendChanges();
			try
			{
				if (ShortcutsService != null)
				{
					ShortcutsService.TriggerCommand(Model, "toggle_reverse", combo.IsReversed);
				}
			}
			finally
			{
				Model.ResumeChanges();
			}
		}

		private void PingPongChanged(object sender, EventArgs e)
		{
			var combo = (SpeedComboControl)sender;
			if (Model == null || Model.IsChangesLocked) return;

			// Same pattern as ReversedChanged, sending the ping-pong state as
			// "toggle_autoreverse".
			Model.SuspendChanges();
			try
			{
				if (ShortcutsService != null)
				{
					ShortcutsService.TriggerCommand(Model, "toggle_autoreverse", combo.IsPingPong);
				}
			}
			finally
			{
				Model.ResumeChanges();
			}
		}




		private void Positioner_Button_Click(object sender, RoutedEventArgs e)
		{
			if (Model == null) return;

			// Opens the model's position editor anchored to the button, starting at the column
			// number of Model.DefaultSource. The returned binding is applied to the model's
			// PositionIndicatorProperty.
			Model._positioning.ShowEditor(m_ColumnList, m_ColumnList.GetColumnNumber(Model.DefaultSource), Positioner_Button, (bb) =>
			{
				Model.SetBinding(DskModel.PositionIndicatorProperty, bb);
			}, _columnListSource, Model.IsME);
		}


		/// <summary>
		/// A ColorGroupIndex inside the colour source range shows that source's named input as
		/// overlay text, in a colour chosen from the four-entry table. An index of 4 or more uses
		/// defCol, and index 1 uses the 0x10 grey. Any other case blanks the text.
		/// </summary>
		private void updateOverlayLabel()
		{
			if (Model == null) return;
			Color defCol = Color.FromRgb(0xA0, 0xA0, 0xA0);
			Color prev = Color.FromRgb(0x10, 0x10, 0x10);
			Color delegateCol = Color.FromRgb(0x10, 0x10, 0x10);
			Color full = Color.FromRgb(0xA0, 0xA0, 0xA0);
			Color[] labelColors = { defCol, prev, delegateCol, full };

			if (Model.ColorGroupIndex.HasValue)
			{
				if (Model.ColorGroupIndex.Value >= 0 && Model.ColorGroupIndex.Value < ColorGroupInputs.Instance.ColorSources.Length)
				{
					DSK_Source_Combobox.SetBinding(HierarchicalCombo.OverlayLabelTextProperty, new Binding("ColumnList[" + ColorGroupInputs.Instance.ColorSources[Model.ColorGroupIndex.Value].AvailableNamedInput + "].CustomLongName") { Source = new ObjectDataProvider { ObjectType = typeof(ColumnListSource) } });
					DSK_Source_Combobox.OverlayLabelColor = new SolidColorBrush(Model.ColorGroupIndex.Value >= labelColors.Length ? defCol : labelColors[Model.ColorGroupIndex.Value]);
					return;
				}
			}

			DSK_Source_Combobox.OverlayLabelText = "";
		}

		private static void DP_SourceIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var dsk = (DSK_Control)d;
			dsk.Model.SuspendChanges();
			try
			{
				// A Follow colour takes precedence: the combo moves to offset plus colour index.
				// Otherwise the combo index is the new SourceIndex.
				if (dsk.Model.ColorGroupIndex != null)
				{
					dsk.DSK_Source_Combobox.SelectedIndex = dsk._colorGroupsItemIndex + (dsk.Model.ColorGroupIndex ?? 0);
					dsk.updateOverlayLabel();
				}
				else
				{
					dsk.DSK_Source_Combobox.SelectedIndex = (int)e.NewValue;
				}

				// row false keeps the preview on the model's SourceColumn without swapping a
				// simulated input's B source.
				dsk.UpdateOpenGLPreview(dsk.Model.SourceColumn, false, false);

				if (!dsk.Model.IsBackground)
					dsk.UpdateTitle();
			}
			finally
			{
				dsk.Model.ResumeChanges();
			}
		}

		/// <summary>
		/// With main_switcher, the method waits for ISwitcherPanesCollection, takes the column on
		/// the first pane's preview row, and re-enters on the UI thread with main_switcher and row
		/// false. Otherwise the column is resolved and copied into the preview input.
		/// </summary>
		public static void UpdateOpenGLPreview(DskModel model, OpenGLPreview openGLPreview, Column column = null, bool main_switcher = false, bool row = true)
		{
			if (main_switcher)
			{
				ServiceResolver.AddServiceNotifier<ISwitcherPanesCollection>((service) =>
				{
					var tcolumn = ColumnList.GetColumnList().GetColumnByColumnIndex(service[0].ColumnIndexOnPreviewRow);
					NetUtilities.InvokeIfNecessary(() => UpdateOpenGLPreview(model, openGLPreview, tcolumn, false, false));

				});
				return;
			}

			if (column == null)
			{
				// An out-of-range SourceIndex, such as -1, falls back to the column with Id
				// "black".
				string sourceName = model.SourceIndex < 0 || model.SourceIndex >= DskModel.SourceComboboxMapping.Length
										? "black"
										: DskModel.SourceComboboxMapping[model.SourceIndex];

				column = m_ColumnList.FirstOrDefault(x => x.Id.Equals(sourceName, StringComparison.OrdinalIgnoreCase));
			}

			if (column == null)
				return;

			// With row set, a simulated column that names a SourceBSwitcherID is replaced by that
			// column when it exists.
			if (row && column.SwitcherType == SwitcherType.Simulated && column.SimInpData != null && !string.IsNullOrEmpty(column.SimInpData.SourceBSwitcherID))
			{
				var c = ColumnList.GetColumnList().GetColumnById(column.SimInpData.SourceBSwitcherID);
				if (c != null)
					column = c;
			}

			openGLPreview.Input = column.SwitcherInputNumber.Value;
			openGLPreview.AudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.__None;
			openGLPreview.VideoType = column.SwitcherType == SwitcherType.Simulated ? OpenGLPreview.VideoSourceSimulatedClean : openGLPreview.VideoType = OpenGLPreview.VideoSourcePhysical;

			// Background models turn off the rollover gear; other models copy their checkerboard
			// state.
			if (model != null && openGLPreview.VideoSource != null)
			{
				if (model.IsBackground)
					openGLPreview.VideoSource.WindowSettings.HasRolloverGear = false;
				else
					openGLPreview.VideoSource.WindowSettings.Checkerboard = model.Checkerboard;
			}
		}

		/// <summary>
		/// Applies the static update to this control's model and preview.
		/// </summary>
		internal void UpdateOpenGLPreview(Column column = null, bool main_switcher = false, bool row = true)
		{
			UpdateOpenGLPreview(Model, openGLPreview, column, main_switcher, row);
		}

		private static void DP_ColorGroupIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var dsk = (DSK_Control)d;
			dsk.Model.SuspendChanges();
			try
			{
				// Clearing the colour group returns the combo to SourceIndex; setting it selects
				// offset plus colour index.
				dsk.DSK_Source_Combobox.SelectedIndex = dsk.Model.ColorGroupIndex == null ? dsk.Model.SourceIndex : dsk._colorGroupsItemIndex + (dsk.Model.ColorGroupIndex ?? 0);
				dsk.updateOverlayLabel();
			}
			finally
			{
				dsk.Model.ResumeChanges();
			}
		}

		private static void DP_ContentOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}

		/// <summary>
		/// Looks up the DSK_1_Progress_Copy part, its template's AnimateHighlight storyboard and
		/// its Animation_Rect; if any is missing nothing happens.
		/// </summary>
		private static void DP_ShowProgressIndicatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var element = d as FrameworkElement;
			if (element == null) return;

			var progressBar = element.FindName("DSK_1_Progress_Copy") as Control;
			if (progressBar == null) return;

			var sb = progressBar.Template.Resources["AnimateHighlight"] as Storyboard;
			if (sb == null) return;

			var animationIndicator = progressBar.Template.FindName("Animation_Rect", progressBar) as FrameworkElement;
			if (animationIndicator == null) return;

			if ((bool)e.NewValue)
			{
				animationIndicator.Visibility = Visibility.Visible;
				// Begun as controllable, which Storyboard.Stop needs in order to stop it later.
				sb.Begin(animationIndicator, true);
			}
			else
			{
				animationIndicator.Visibility = Visibility.Collapsed;
				sb.Stop(animationIndicator);
			}
		}

		/// <summary>
		/// The preview is attached to the resolved ITCHDLiveService while the model is active and
		/// removed when it is not.
		/// </summary>
		private static void DP_IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var service = Components.UI.Services.Interfaces.Services.ServiceResolver.ResolveService<ITCHDLiveService>();
			if (service == null) return;

			var isActive = (bool)e.NewValue;

			var dsk = d as DSK_Control;
			if (isActive)
			{
				service.AttachPreviewToOpenGL(dsk.openGLPreview);	
			}
			else
			{
				service.RemovePreviewFromOpenGL(dsk.openGLPreview);	
			}
		}

		#endregion static event handlers

		#region Public Methods

		private void UpdateTitle()
		{
			if (Model == null)
			{
				return;
			}
			if (Model.IsBackground)
			{
				return;
			}
			// Text is cleared before the range check, so an out-of-range SourceIndex leaves the
			// title empty.
			TitleTextBlock.Text = "";
			if (Model.SourceIndex < 0 || Model.SourceIndex >= DskModel.SourceComboboxMapping.Length)
			{
				return;
			}

			var column = m_ColumnList.FirstOrDefault(x => x.Id.Equals(DskModel.SourceComboboxMapping[Model.SourceIndex], StringComparison.OrdinalIgnoreCase));
			if (column != null)
			{
				// Binding through _columnListSource makes a column rename update the title.
				TitleTextBlock.SetBinding(TextBlock.TextProperty, new Binding("ColumnList[" + column.Id + "].CustomLongName") { Source = _columnListSource });
			}
		}

		#endregion Public Methods

		#endregion Methods



		#region DependencyProperties



		private static void DP_CompComboChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var dsk = sender as DSK_Control;
			var newValue = e.NewValue as FrameworkElement;
			// A null value clears the grid. A new element replaces the child the grid already
			// holds.
			if (newValue == null || dsk.CompComboGrid.Children.Count > 0)
			{
				dsk.CompComboGrid.Children.Clear();
			}

			if (newValue != null)
				dsk.CompComboGrid.Children.Add(newValue);
		}

		private static void DP_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			var dsk = sender as DSK_Control;

			// Only checkerboard changes are handled, and only for a non-background model whose
			// preview has a VideoSource, the same rule UpdateOpenGLPreview follows.
			if (e.Property == CheckerboardProperty && dsk.Model != null && !dsk.Model.IsBackground && dsk.openGLPreview.VideoSource != null)
			{
				dsk.openGLPreview.VideoSource.WindowSettings.Checkerboard = (bool)e.NewValue;
			}
		}


		#endregion dependency properties

		private void CompSelectionChanged(object sender, EventArgs e)
		{
			// Ignored while changes are locked or while the Model setter is running.
			if (Model == null || Model.IsChangesLocked || _loading)
				return;

			Model.SuspendChanges();
			try
			{
				// Returning here still runs ResumeChanges, but the method then ends, so SetSpeed
				// and the re-binding below are skipped.
				if (ShortcutsService == null) return;

				// Combo position 1 selects fade. Any other position n records n as shortcut state
				// and sends "select_index" with n-1; for example, position 3 sends 2.
				if (combo.SelectedIndex == 1)
				{
					Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(Model.ParentShortcutsProvider.ShortcutPrefix + "_select_fade", null);
					ShortcutsService.TriggerCommand(Model, "select_fade");
				}
				else
				{
					Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(Model.ParentShortcutsProvider.ShortcutPrefix + "_select_index", combo.SelectedIndex);
					ShortcutsService.TriggerCommand(Model, "select_index", combo.SelectedIndex - 1);
				}
			}
			catch
			{
			}
			finally
			{
				Model.ResumeChanges();
			}
			Model.SetSpeed();
			UpdateSpeedBinding(TransitionSpeedSlider, Model);
		}

		private void ActionClicked(object sender, EventArgs e)
		{
			// Same as calling Auto directly.
			Auto();
		}


		private void SpeedCombo_LostMouseCapture(object sender, MouseEventArgs e)
		{
			combo.ActivateWindow();
		}

		private void SpeedButtonClicked(object sender, EventArgs e)
		{
			combo.ActivateWindow();
		}


	}
}
