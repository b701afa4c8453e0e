/*
 * Binds one macro tree row to the MacroController found in its DataContext and turns mouse,
 * checkbox, favorite-toggle and rename input into calls on the static ConfigurationManager. Event
 * hooks are attached on the first Loaded rather than in the constructor. The row's context menu is
 * built once and reshaped by InitializeContextMenu each time it opens. A left press on an
 * unselected row selects it, and a second press within the system double-click time plays a macro
 * or toggles a folder. Otherwise the selection is reapplied on button-up unless the pointer leaves
 * first, which starts a drag. Right-clicks select the row first and then open the menu at idle
 * priority.
 */
using Components.UI.Config;
using Components.UI.Shortcuts;
using FrameWork.Communication3.CLR.Experimental;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Interop;
using Components.UI.Controls;
// No Components.UI.Controls.MessageBox exists and this file shows no message box: alias left out.
// using MessageBox = Components.UI.Controls.MessageBox;
using System.IO;
using Path = System.Windows.Shapes.Path;

namespace Components.UI.Macros
{
	/// <summary>
	/// Interaction logic for MacroItemControl.xaml
	/// </summary>
	public partial class MacroItemControl : UserControl
	{
		#region Private Properties
		/// <summary>
		/// System double-click interval in milliseconds. Input event Timestamp uses the same unit,
		/// so OnSelected compares the two directly.
		/// </summary>
		private static int DoubleClickTime = System.Windows.Forms.SystemInformation.DoubleClickTime;
		private int LastClickTime;

		/// <summary>
		/// Counts presses on an already selected row. A count above 1 within DoubleClickTime of
		/// LastPlaybackClickTime is treated as a double-click.
		/// </summary>
		private int PlaybackClickCount;
		private int LastPlaybackClickTime;

		/// <summary>
		/// Set by a single press on an already selected row. OnMouseButtonUp clears it and
		/// reselects the row on release.
		/// </summary>
		private bool IsAlternateSelect;

		private List<Separator> Separators = new List<Separator>();
		/// <summary>
		/// Menu items are keyed by their header text, and ShowMenuItem and EnableMenuItem look them
		/// up by that same string, so names must be unique and match exactly.
		/// </summary>
		private Dictionary<string, MenuItem> MenuItems = new Dictionary<string, MenuItem>();
		#endregion

		#region Public Properties
		public MacroController Controller { get; private set; }
		#endregion

		#region Constructor
		public MacroItemControl()
		{
			// In the designer none of the handlers below are attached, so design-time rendering
			// runs none of them.
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				Loaded += OnLoaded;
				// OnLoaded runs first, and this handler then removes and re-adds the
				// playing-changed hook, so only one subscription remains. On the first load the
				// count goes 1, 0, 1. On each later load, after OnUnloaded has removed it, the
				// count goes 0, 0, 1.
				Loaded += OnPlayingChangedAttach;
				DataContextChanged += OnDataContextChanged;
			}

			InitializeComponent();
		}
		#endregion

		#region Private Methods
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Detaching itself makes the wiring below happen only once, even if the control is
			// unloaded and loaded again.
			Loaded -= OnLoaded;

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// Preview events let the row see presses before the name box or rectangle handle
				// them, and OnSelected marks them handled.
				ItemName.PreviewMouseLeftButtonDown += OnSelected;
				ItemName.PreviewMouseLeftButtonUp += OnMouseButtonUp;
				ItemName.PreviewMouseRightButtonUp += OnPrependContextMenuOpening;
				ItemName.TextChanged += OnItemTextChanged;

				Selection_Rectangle.PreviewMouseLeftButtonDown += OnSelected;
				Selection_Rectangle.PreviewMouseLeftButtonUp += OnMouseButtonUp;

				checkbox.Checked += OnCheckboxChecked;
				checkbox.Unchecked += OnCheckboxChecked;
				checkbox.PreviewMouseRightButtonUp += OnSuppressContextMenuOpening;

				Checkbox_Selector.MouseLeftButtonDown += OnCheckboxMouseDown;
				Checkbox_Selector.PreviewMouseLeftButtonUp += OnMouseButtonUp;

				// Press mode makes the toggle flip and raise Click on button-down rather than on
				// release.
				isFavoriteToggle.ClickMode = ClickMode.Press;
				isFavoriteToggle.Click += OnIsFavoriteClicked;

				Unloaded += OnUnloaded;

				// The menu is created here, and the right-button suppressors below keep
				// right-clicks on the toggle and the selector from reaching it.
				CreateContextMenu();
				isFavoriteToggle.PreviewMouseRightButtonUp += OnSuppressContextMenuOpening;
				Checkbox_Selector.PreviewMouseRightButtonUp += OnSuppressContextMenuOpening;

				ConfigurationManager.ControllersPlayingChanged += OnConfigurationMangerIsPlayingChanged;
			}
		}

		private void OnConflictLabelClicked(object sender, MouseButtonEventArgs e)
		{
			// Gestures are checked in a fixed order: primary, secondary, alternate, then second
			// alternate. Only the first conflicted one is used. If none is conflicted, the type
			// stays None and no navigation happens.
			GestureType type = GestureType.None;
			string value = string.Empty;

			if (Controller.PrimaryGesture.IsConflicted)
			{
				type = Controller.PrimaryGesture.Type;
				value = Controller.PrimaryGesture.UserFriendlyValue;
			}
			else if (Controller.SecondaryGesture.IsConflicted)
			{
				type = Controller.SecondaryGesture.Type;
				value = Controller.SecondaryGesture.UserFriendlyValue;
			}
			else if (Controller.AlternateGesture.IsConflicted)
			{
				type = Controller.AlternateGesture.Type;
				value = Controller.AlternateGesture.UserFriendlyValue;
			}
			else if (Controller.SecondAlternateGesture.IsConflicted)
			{
				type = Controller.SecondAlternateGesture.Type;
				value = Controller.SecondAlternateGesture.UserFriendlyValue;
			}

			if (type != GestureType.None)
			{
				ConfigurationManager.GotoNextGestureConflictFromLastSelected(type, value);
			}
			e.Handled = true;
		}

		private void OnConfigurationMangerIsPlayingChanged(object sender, EventArgs e)
		{
			// Only macro rows react; other element types leave an open menu untouched.
			if (Controller == null || Controller.Type != ElementType.Macro)
				return;

			// Invoke runs the refresh synchronously on this control's dispatcher, and only while
			// the menu is open. A closed menu is reshaped when it next opens.
			Dispatcher.Invoke(new Action(() => { if (Selection_Rectangle?.ContextMenu != null && Selection_Rectangle.ContextMenu.IsOpen) { InitializeContextMenu(); } }));
		}

		private void OnSuppressContextMenuOpening(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void OnPrependContextMenuOpening(object sender, MouseButtonEventArgs e)
		{
			if (Controller != null)
			{
				// An unselected row is selected first. The menu opens at ApplicationIdle so the
				// selection change is processed before the items are shaped for it.
				if (!Controller.IsSelected)
				{
					ConfigurationManager.Select(Controller, false);
					Dispatcher.BeginInvoke(new Action(() =>
					{
						InitializeContextMenu();
						if (Selection_Rectangle?.ContextMenu != null)
						{
							Selection_Rectangle.ContextMenu.IsOpen = true;
							Selection_Rectangle.ContextMenu.Visibility = Visibility.Visible;
						}
					}), DispatcherPriority.ApplicationIdle);
				}
				else
				{
					InitializeContextMenu();
					if (Selection_Rectangle?.ContextMenu != null)
					{
						Selection_Rectangle.ContextMenu.IsOpen = true;
						Selection_Rectangle.ContextMenu.Visibility = Visibility.Visible;
					}
				}
			}
			// Marked handled in every case, so the right-button release does not route any
			// further.
			e.Handled = true;
		}

		private void OnIsFavoriteClicked(object sender, RoutedEventArgs e)
		{
			if (Controller == null)
				return;

			// The handler detaches itself for the duration, so any Click raised while the favorite
			// state is applied does not re-enter it.
			isFavoriteToggle.Click -= OnIsFavoriteClicked;

			// For a selected row the manager call receives only the new state, while an unselected
			// row is added to or removed from Favorites directly.
			if (Controller.IsSelected)
			{
				ConfigurationManager.SetFavorite(isFavoriteToggle.IsChecked == true);
			}
			else
			{
				if (isFavoriteToggle.IsChecked == true)
				{
					ConfigurationManager.Favorites.Add(Controller);
				}
				else
				{
					ConfigurationManager.Favorites.Remove(Controller);
				}
			}

			isFavoriteToggle.Click += OnIsFavoriteClicked;
		}

		private void OnItemTextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Detached while the name is pushed, so a text change caused during SetName does not
			// loop back here.
			ItemName.TextChanged -= OnItemTextChanged;

			ConfigurationManager.SetName(ItemName.Text);

			ItemName.TextChanged += OnItemTextChanged;
		}

		private void OnCheckboxMouseDown(object sender, MouseButtonEventArgs e)
		{
			// When the parent is disabled, the checkbox is flipped by hand and the press is
			// swallowed. OnCheckboxChecked still runs through the resulting Checked or Unchecked
			// event.
			if (Controller.IsParentDisabled)
			{
				if (checkbox.IsChecked == true)
				{
					checkbox.IsChecked = false;
				}
				else
				{
					checkbox.IsChecked = true;
				}

				e.Handled = true;
			}
		}

		private void OnCheckboxChecked(object sender, RoutedEventArgs e)
		{
			// An unselected row updates its own favorites and its children directly. A selected
			// row hands the change to SetDisabled, which receives true when the box is unchecked
			// or indeterminate.
			if (!Controller.IsSelected)
			{
				if (checkbox.IsChecked == true)
				{
					if (Controller.IsFavorite)
					{
						ConfigurationManager.AddToFavorites(Controller);
					}

					// Checking clears each direct child's IsParentDisabled and restores its
					// favorite; unchecking below does the reverse. Only direct children are
					// visited.
					if (Controller.Children.Count > 0)
					{
						foreach (MacroController obj in Controller.Children)
						{
							obj.IsParentDisabled = false;

							if (obj.IsFavorite)
							{
								ConfigurationManager.AddToFavorites(obj);
							}
						}
					}
				}
				else if (checkbox.IsChecked == false)
				{
					if (Controller.IsFavorite)
					{
						ConfigurationManager.RemoveFromFavorites(Controller);
					}

					if (Controller.Children.Count > 0)
					{
						foreach (MacroController controller in Controller.Children)
						{
							controller.IsParentDisabled = true;

							if (controller.IsFavorite)
							{
								ConfigurationManager.RemoveFromFavorites(controller);
							}
						}
					}
				}

				// Conflicts and transport controls are recomputed after every enable or disable of
				// an unselected row.
				ConfigurationManager.UpdateConflicts();

				ConfigurationManager.UpdateTransportControls();
			}
			else
			{
				ConfigurationManager.SetDisabled(Controller, checkbox.IsChecked == true ? false : true);
			}
		}

		private void OnIsEditChanged(object sender, EventArgs e)
		{
			// Keeps the name box's edit mode in step with the controller's IsEditing flag.
			if (Controller.IsEditing)
			{
				ItemName.BeginLabelEdit();
			}
			else
			{
				ItemName.EndLabelEdit();
			}
		}

		private void OnSelected(object sender, MouseButtonEventArgs e)
		{
			if (Controller != null)
			{
				// Any drag hook left from a previous press is removed from both press sources
				// before a new one can be attached.
				Selection_Rectangle.MouseLeave -= OnDragLeave;
				ItemName.MouseLeave -= OnDragLeave;

				if (!Controller.IsSelected)
				{
					// First press on an unselected row: select it, start the count at 1 and arm a
					// drag on the pressed element.
					PlaybackClickCount = 1;
					LastPlaybackClickTime = e.Timestamp;

					ConfigurationManager.Select(Controller, false);

					if ((sender != null) && (sender is FrameworkElement))
					{
						(sender as FrameworkElement).MouseLeave += OnDragLeave;
					}
				}
				else
				{
					PlaybackClickCount += 1;

					// Example with a 500 ms interval: a press at 1000 selects the row. A press at
					// 1300 gives count 2 and a gap of 300, which is within 500, so a macro plays
					// or a folder toggles. A press at 1700 gives count 1, because the count
					// restarted at 0, so it takes the single-press branch.
					if (((e.Timestamp - LastPlaybackClickTime) <= DoubleClickTime) && (PlaybackClickCount > 1))
					{
						if (ItemName.IsEditing && !ItemName.IsMouseOver)
						{
							ItemName.EndLabelEdit();
						}

						if (Controller.Type == ElementType.Macro)
						{
							Controller.Play("macros", true);

							ConfigurationManager.UpdateTransportControls();
						}
						else if (Controller.IsExpanded)
						{
							Controller.Collapse();
						}
						else
						{
							Controller.Expand();
						}

						LastPlaybackClickTime = e.Timestamp;
						PlaybackClickCount = 0;
					}
					else
					{
						// Single press on a selected row: a hit on the conflict label jumps to
						// that conflict at once. Otherwise reselection waits for button-up, so a
						// drag can start first.
						PlaybackClickCount = 1;

						if (ItemName.IsEditing && !ItemName.IsMouseOver)
						{
							ItemName.EndLabelEdit();
						}

						if ((sender != null) && (sender is FrameworkElement))
						{
							var src = (FrameworkElement)sender;
							var srcCurrentPoint = e.MouseDevice.GetPosition(src);
							// The label's top-left corner is mapped into the pressed element's
							// coordinates, so the hit test compares points in one space.
							var conflictBloc = conflict_lbl.TranslatePoint(new Point(0, 0), src);

							var conflictRect = new Rect(conflictBloc.X, conflictBloc.Y, conflict_lbl.RenderSize.Width, conflict_lbl.RenderSize.Height);

							if (conflictRect.Contains(srcCurrentPoint))
							{
								OnConflictLabelClicked(sender, e);
							}
							else
							{
								IsAlternateSelect = true;
								src.MouseLeave += OnDragLeave;
							}
						}
					}

					LastClickTime = e.Timestamp;
					// Both stamps move to this press, so the double-click window is measured from
					// the previous press on a selected row.
					LastPlaybackClickTime = e.Timestamp;
				}
			}

			// Handled even without a controller, so the press stops routing here.
			e.Handled = true;
		}

		private void OnExpanderExpanded(object sender, CancelEventArgs e)
		{
		}

		private void OnMouseButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (sender != null && sender is FrameworkElement)
			{
				var src = (FrameworkElement)sender;

				// Releasing ends the press, so no drag can start from this element afterwards.
				src.MouseLeave -= OnDragLeave;

				// We've been asked to do an alternate select, check for conflict hit first
				if (IsAlternateSelect)
				{
					IsAlternateSelect = false;
					var srcCurrentPoint = e.MouseDevice.GetPosition(src);
					var conflictBloc = conflict_lbl.TranslatePoint(new Point(0, 0), src);

					var conflictRect = new Rect(conflictBloc.X, conflictBloc.Y, conflict_lbl.RenderSize.Width, conflict_lbl.RenderSize.Height);

					if (conflictRect.Contains(srcCurrentPoint))
					{
						OnConflictLabelClicked(sender, e);
					}
					else
					{
						// Released away from the conflict label, so the selection deferred by
						// OnSelected is applied now.
						ConfigurationManager.Select(Controller, false);
					}
				}
			}

			e.Handled = true;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (Controller != null)
			{
				Controller.IsEditingChanged -= OnIsEditChanged;
			}

			// Only a MacroController context replaces Controller. Its IsEditingChanged is hooked,
			// and an edit already in progress starts the label edit at once.
			if (DataContext != null && DataContext is MacroController)
			{
				Controller = (MacroController)DataContext;
				
				Controller.IsEditingChanged += OnIsEditChanged;

				if (Controller.IsEditing)
				{
					ItemName.BeginLabelEdit();
				}
			}
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Drops the manager subscription while the row is unloaded; OnPlayingChangedAttach
			// restores it on the next load.
			ConfigurationManager.ControllersPlayingChanged -= OnConfigurationMangerIsPlayingChanged;
		}

		private void OnPlayingChangedAttach(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.ControllersPlayingChanged -= OnConfigurationMangerIsPlayingChanged;
			ConfigurationManager.ControllersPlayingChanged += OnConfigurationMangerIsPlayingChanged;
		}

		private void OnDragLeave(object sender, MouseEventArgs e)
		{
			// The hook serves one press: a drag swallows the button-up that would remove it, so a
			// later leave without a press must not start another drag.
			if (sender is FrameworkElement)
			{
				((FrameworkElement)sender).MouseLeave -= OnDragLeave;
			}

			if (Controller != null)
			{
				// Read-only controllers never start a drag.
				if (!Controller.IsReadOnly)
				{
					if (sender != null && sender is FrameworkElement)
					{
						ConfigurationManager.ConfigureDrag(this);
					}
				}
			}

			e.Handled = true;
		}
		#endregion

		#region Context Menu Methods
		private void CreateContextMenu()
		{
			// Separators are created in order: index 0 follows Stop, 1 follows Rename and 2
			// follows Paste. InitializeContextMenu relies on these positions.
			Selection_Rectangle.ContextMenu = new ContextMenu();

			AddContextMenuItem("Play", OnPlayClicked);
			AddContextMenuItem("Record", OnRecordClicked);
			AddContextMenuItem("Stop", OnStopClicked);
						
			AddContextMenuSeparator();
			AddContextMenuItem("Delete", OnDeleteClicked);
			AddContextMenuItem("Rename", OnRenameClicked);

			AddContextMenuSeparator();

			AddContextMenuItem("Cut", OnCutClicked);
			AddContextMenuItem("Copy", OnCopyClicked);
			AddContextMenuItem("Clone", OnCloneClicked);
			AddContextMenuItem("Paste", OnPasteClicked);

			AddContextMenuSeparator();

			AddContextMenuItem("Export", OnExportClicked);
			AddContextMenuItem("Reset Shortcuts", OnResetShortcutClicked);

			Selection_Rectangle.ContextMenuOpening += OnContextMenuOpening;
		}

		private void InitializeContextMenu()
		{
			// Everything is reset to visible and enabled first, because the same menu is reused on
			// each opening and earlier hiding would otherwise persist.
			ShowAllContextMenuItems(true);
			EnableAllContextMenuItems(true);

			// If we're read only then we can hide some menu items
			if (Controller.IsReadOnly)
			{
				ShowMenuItem("Delete", false);
				ShowMenuItem("Record", false);
				ShowMenuItem("Rename", false);
				ShowMenuItem("Cut", false);
				ShowMenuItem("Clone", false);
				ShowMenuItem("Paste", false);

				// For a read-only row the visible menu becomes Play, Stop, separator 1, Copy,
				// Export and Reset Shortcuts.
				Separators[0].Visibility = Visibility.Collapsed;
				Separators[2].Visibility = Visibility.Collapsed;
			}

			// Paste is enabled only when the manager can paste and the row is writable.
			EnableMenuItem("Paste", ConfigurationManager.CanPaste && !Controller.IsReadOnly);
        }

        private void AddContextMenuSeparator()
		{
			// Not hit-testable, so a separator never takes mouse input.
			var sep = new Separator() { IsHitTestVisible = false };

			Separators.Add(sep);
			Selection_Rectangle?.ContextMenu?.Items.Add(sep);
		}

		private void AddContextMenuItem(string name, RoutedEventHandler handler)
		{
			var item = new MenuItem() { Header = name };

			if (handler != null)
			{
				item.Click += handler;
			}

			// An item is registered only when the selection rectangle exists. Dictionary.Add
			// throws on a repeated name.
			if ((MenuItems != null) && (Selection_Rectangle != null))
			{
				MenuItems.Add(name, item);
				Selection_Rectangle?.ContextMenu?.Items.Add(item);
			}
		}

		private void RemoveContextMenuHandler(string name, RoutedEventHandler handler)
		{
			if (MenuItems.ContainsKey(name))
			{
				MenuItems[name].Click -= handler;
			}
		}

		private void EnableMenuItem(string name, bool isEnabled)
		{
			if (MenuItems != null)
			{
				if (MenuItems.ContainsKey(name))
				{
					if (MenuItems[name] != null)
						MenuItems[name].IsEnabled = isEnabled;
				}
			}
		}

		private void ShowMenuItem(string name, bool isVisible)
		{
			Visibility visbility = isVisible == true ? Visibility.Visible : Visibility.Collapsed;

			if (MenuItems.ContainsKey(name))
			{
				MenuItems[name].Visibility = visbility;
			}
		}

		private void ShowAllContextMenuItems(bool isVisible)
		{
			var visbility = isVisible == true ? Visibility.Visible : Visibility.Collapsed;

			foreach (var item in MenuItems)
			{
				item.Value.Visibility = visbility;
			}

			foreach (var sep in Separators)
			{
				sep.Visibility = visbility;
			}
		}

		private void EnableAllContextMenuItems(bool isEnabled)
		{
			foreach (var item in MenuItems)
			{
				item.Value.IsEnabled = isEnabled;
			}
		}
		#endregion

		#region Context Menu Events
		private void OnPlayClicked(object sender, RoutedEventArgs e)
		{
            ConfigurationManager.Play();
            e.Handled = true;
            // The menu is reshaped after playback starts, as OnConfigurationMangerIsPlayingChanged
            // also does when playing state changes.
            InitializeContextMenu();
        }

		private void OnRecordClicked(object sender, RoutedEventArgs e)
		{
            ConfigurationManager.Record(false);
            e.Handled = true;
        }

		private void OnStopClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.Stop();
			e.Handled = true;
		}

		private void OnStopAllClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.StopAll();
			e.Handled = true;
		}

		private void OnDeleteClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.DeleteSelections(Window.GetWindow(this));
			e.Handled = true;
		}

		private void OnRenameClicked(object sender, RoutedEventArgs e)
		{
			ItemName.BeginLabelEdit();
			e.Handled = true;
		}

		private void OnCutClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.Cut();
			e.Handled = true;
		}

		private void OnCopyClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.Copy();
			e.Handled = true;
		}

		private void OnCloneClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.CloneSelections();
			e.Handled = true;
		}

		private void OnPasteClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.Paste();
			e.Handled = true;
		}

		private void OnExportClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.Export();
			e.Handled = true;
		}

		private void OnResetShortcutClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.ResetShortcuts();
			e.Handled = true;
		}

		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			if (Controller != null && sender as FrameworkElement != null)
			{
				if (!Controller.IsSelected)
				{
					ConfigurationManager.Select(Controller, false);

					// For an unselected row the default opening is cancelled and redone at
					// ApplicationIdle once the selection has been applied, as in
					// OnPrependContextMenuOpening.
					e.Handled = true;

					Dispatcher.BeginInvoke(new Action(() =>
					{
						InitializeContextMenu();
						if (Selection_Rectangle?.ContextMenu != null)
						{
							Selection_Rectangle.ContextMenu.IsOpen = true;
							Selection_Rectangle.ContextMenu.Visibility = Visibility.Visible;
						}
					}), DispatcherPriority.ApplicationIdle);
				}
				else
				{
					// A selected row lets the default opening proceed after the items are shaped.
					InitializeContextMenu();
				}
			}
		}
		#endregion
	}
}
