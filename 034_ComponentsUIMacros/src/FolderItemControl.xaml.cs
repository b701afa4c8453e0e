/*
 * Shows one folder row in the macro tree and turns mouse, checkbox, favorite-star, drop and
 * context-menu input on that row into calls on the static ConfigurationManager. The bound
 * MacroController comes from DataContext and drives every decision, so handlers that reach
 * Controller assume the DataContext is already a MacroController. Loaded wires the input handlers
 * once and builds the context menu, and InitializeContextMenu then recomputes item visibility and
 * enablement from Controller each time the menu is about to show. A ControllersPlayingChanged
 * subscription, added on Loaded and removed on Unloaded, refreshes an already open menu when a
 * macro starts or stops playing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using static System.Extensions;
using System.Linq;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Components.UI.Macros
{
	public partial class FolderItemControl : UserControl
	{
		/// <summary>
		/// Only read and cleared in OnMouseButtonUp; the conflict-label hit test there runs only
		/// while this is true.
		/// </summary>
		private bool IsAlternateSelect;
		/// <summary>
		/// Separators in the order CreateContextMenu adds them; index 0 is the one right after
		/// "Rename", which InitializeContextMenu shows or hides with that item.
		/// </summary>
		private List<Separator> Separators;
		/// <summary>
		/// Menu items keyed by their header text, which is also the name the Show/Enable helpers
		/// take; Dictionary.Add throws if two items share a header.
		/// </summary>
		private Dictionary<string, MenuItem> MenuItems;
		private static int DoubleClickTime = System.Windows.Forms.SystemInformation.DoubleClickTime;

		public MacroController Controller { get; private set; }

		public FolderItemControl()
        {
			Separators = new List<Separator>();
			MenuItems = new Dictionary<string, MenuItem>();

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// Handlers are attached only at run time, so the designer never runs
				// ConfigurationManager code; OnLoaded removes itself, so its wiring happens only
				// on the first Loaded.
				this.Loaded += OnLoaded;
				this.Loaded += OnPlayingChangedAttach;
				this.Unloaded += OnPlayingChangedDetach;
				this.DataContextChanged += OnDataContextChanged;
			}
			InitializeComponent();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire again after the row is re-added to the visual tree, so unhooking
			// here stops the input handlers and menu items from being added twice.
			this.Loaded -= OnLoaded;

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				this.Drop += OnPreviewDrop;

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

				isFavoriteToggle.ClickMode = ClickMode.Press;
				isFavoriteToggle.Click += OnIsFavoriteClicked;
				
				CreateContextMenu();
				isFavoriteToggle.PreviewMouseRightButtonUp += OnSuppressContextMenuOpening;

				Checkbox_Selector.PreviewMouseRightButtonUp += OnSuppressContextMenuOpening;
				
				// This first subscription is immediately replaced by OnPlayingChangedAttach, the
				// next Loaded handler, which removes and re-adds it.
				ConfigurationManager.ControllersPlayingChanged += OnConfigurationMangerIsPlayingChanged;
			}
		}

		private void OnPlayingChangedAttach(object sender, RoutedEventArgs e)
		{
			// Removing before adding keeps at most one subscription per control, however many
			// times Loaded fires; on the first load OnLoaded has added one, this removes it and
			// the next line adds it back.
			ConfigurationManager.ControllersPlayingChanged -= OnConfigurationMangerIsPlayingChanged;
			ConfigurationManager.ControllersPlayingChanged += OnConfigurationMangerIsPlayingChanged;
		}

		private void OnPlayingChangedDetach(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.ControllersPlayingChanged -= OnConfigurationMangerIsPlayingChanged;
		}

		private void OnConflictLabelClicked(object sender, MouseButtonEventArgs e)
		{
			var type = GestureType.None;
			var gesture = string.Empty;

			// Gestures are checked in fixed order (primary, secondary, alternate, second
			// alternate) and only the first conflicted one is used.
			if (Controller.PrimaryGesture.IsConflicted)
			{
				type = Controller.PrimaryGesture.Type;
				gesture = Controller.PrimaryGesture.UserFriendlyValue;
			}
			else if (Controller.SecondaryGesture.IsConflicted)
			{
				type = Controller.SecondaryGesture.Type;
				gesture = Controller.SecondaryGesture.UserFriendlyValue;
			}
			else if (Controller.AlternateGesture.IsConflicted)
			{
				type = Controller.AlternateGesture.Type;
				gesture = Controller.AlternateGesture.UserFriendlyValue;
			}
			else if (Controller.SecondAlternateGesture.IsConflicted)
			{
				type = Controller.SecondAlternateGesture.Type;
				gesture = Controller.SecondAlternateGesture.UserFriendlyValue;
			}

			// With no conflicted gesture, type stays None and no navigation happens, but the click
			// is still marked handled.
			if (type != GestureType.None)
				ConfigurationManager.GotoNextGestureConflictFromLastSelected(type, gesture);

			e.Handled = true;
		}

		private void OnConfigurationMangerIsPlayingChanged(object sender, EventArgs e)
		{
			// Only macro-type controllers react; folder rows return without touching the menu.
			if (Controller == null || Controller.Type != ElementType.Macro)
				return;

			// Invoke runs the refresh synchronously on this control's dispatcher thread, so the
			// menu is only touched from the thread that owns it.
			this.Dispatcher.Invoke(new Action(() =>
			{
				// Refresh happens only while the menu is open, so items such as "Stop All" track
				// playing state without rebuilding a closed menu.
				if ((Selection_Rectangle?.ContextMenu != null) && Selection_Rectangle.ContextMenu.IsOpen)
				{
					InitializeContextMenu();
				}
			}));
		}

		private void OnSuppressContextMenuOpening(object sender, MouseButtonEventArgs e)
		{
			// Marking the right-button release handled keeps the row's context menu from opening
			// over the checkbox and favorite toggle.
			e.Handled = true;
		}

		private void OnPrependContextMenuOpening(object sender, MouseButtonEventArgs e)
		{
			if (Controller != null)
			{
				if (!Controller.IsSelected)
				{
					// OnMouseLeftButtonDown event would normally handle the selection
					// but since we the button was right clicked, we need to do it ourselves

					ConfigurationManager.Select(Controller);

					// Calling this with ApplicationIdle priority to give the Controller
					// an opportunity to select itself, which will cause the context menu
					// items to be initialized based on the state of the Controller

					this.Dispatcher.BeginInvoke(new Action(() =>
					{
						InitializeContextMenu();

						if (Selection_Rectangle?.ContextMenu != null)
						{
							Selection_Rectangle.ContextMenu.IsOpen = true;
							Selection_Rectangle.ContextMenu.Visibility = Visibility.Visible;
						}
					}), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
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

			// Handled in every case, including a null Controller, so the default context-menu
			// opening does not also run.
			e.Handled = true;
		}

		private void OnIsFavoriteClicked(object sender, RoutedEventArgs e)
		{
			if (Controller == null)
				return;

			// Click is detached while the favorite state is applied, so re-entrant clicks during
			// the update are not handled again.
			isFavoriteToggle.Click -= OnIsFavoriteClicked;

			if (Controller.IsSelected)
			{
				// When the row is selected, only the checked flag is passed and
				// ConfigurationManager chooses the target; otherwise Favorites is edited for this
				// Controller alone.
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
			// Every TextChanged writes the name back and saves the whole configuration, so a
			// rename saves once per change event.
			Controller.Name = ItemName.Text;
			ConfigurationManager.Save();
		}

		private void OnCheckboxMouseDown(object sender, MouseButtonEventArgs e)
		{
			// When a parent is disabled, the checkbox is flipped by hand and the click is handled,
			// so the default toggle does not run as well; the new value still raises Checked or
			// Unchecked.
			if (Controller.IsParentDisabled)
			{
				if (checkbox.IsChecked == true)
					checkbox.IsChecked = false;
				else
					checkbox.IsChecked = true;

				e.Handled = true;

				return;
			}
		}

		private void OnCheckboxChecked(object sender, RoutedEventArgs e)
		{
			// Unselected rows are handled here directly; a selected row defers to SetDisabled.
			if (!Controller.IsSelected)
			{
				if (checkbox.IsChecked == true)
				{
					if (Controller.IsFavorite)
					{
						ConfigurationManager.AddToFavorites(Controller);
					}

					// Only direct children are visited: their IsParentDisabled flag follows this
					// checkbox, and favorites among them are added to or removed from Favorites
					// with it.
					if (Controller.Children.Count > 0)
					{
						foreach (var item in Controller.Children)
						{
							item.IsParentDisabled = false;

							if (item.IsFavorite)
							{
								ConfigurationManager.AddToFavorites(item);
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
						foreach (var item in Controller.Children)
						{
							item.IsParentDisabled = true;

							if (item.IsFavorite)
							{
								ConfigurationManager.RemoveFromFavorites(item);
							}
						}
					}
				}

				ConfigurationManager.UpdateConflicts();
				ConfigurationManager.UpdateTransportControls();
			}
			else
			{
				// The checkbox means enabled, so the flag is inverted, e.g. checked (true) calls
				// SetDisabled(Controller, false).
				ConfigurationManager.SetDisabled(Controller, (checkbox.IsChecked == true) ? false : true);
			}
		}

		private void OnIsEditChanged(object sender, EventArgs e)
		{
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
			// A left press on an already selected row does not select it again, but the press is
			// always handled.
			if (Controller != null && Controller.IsSelected == false)
				ConfigurationManager.SelectFolder(Controller, true);

			e.Handled = true;
		}

		private void OnExpanderExpanded(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		private void OnMouseButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (sender != null && sender is FrameworkElement)
			{
				var elem = (FrameworkElement)sender;
				
				if (IsAlternateSelect == true)
				{
					IsAlternateSelect = false;

					var p = e.MouseDevice.GetPosition(elem);
					var upperLeftBounds = conflict_lbl.TranslatePoint(new Point(0.0, 0.0), elem);
					var rect = new Rect(upperLeftBounds.X, upperLeftBounds.Y, conflict_lbl.RenderSize.Width, conflict_lbl.RenderSize.Height);

					if (rect.Contains(p))
						OnConflictLabelClicked(sender, e);
					else
						ConfigurationManager.Select(Controller);
				}
			}

			// The release is always handled, whether or not the alternate-select branch ran.
			e.Handled = true;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.Controller != null)
			{
				// Detaching from the previous controller first keeps a recycled row from reacting
				// to edit changes of an item it no longer shows.
				this.Controller.IsEditingChanged -= OnIsEditChanged;
			}

			if (this.DataContext != null)
			{
				// Only a MacroController DataContext is adopted; any other value leaves Controller
				// as it was.
				if (this.DataContext is MacroController)
				{
					this.Controller = (MacroController)this.DataContext;
					this.Controller.IsEditingChanged += OnIsEditChanged;

					// A controller already in edit mode when bound starts label editing at once,
					// since IsEditingChanged will not fire for the existing state.
					if (this.Controller.IsEditing)
					{
						ItemName.BeginLabelEdit();
					}
				}
			}
		}
        
		private void OnPreviewDrop(object sender, DragEventArgs e)
		{
			// Only drops carrying the "Macros" format are passed on, as a List<MacroController>,
			// to ConfigurationManager.CompleteDrag along with this control; every drop is marked
			// handled.
			if (e.Data.GetDataPresent("Macros"))
			{
				var macros = (List<MacroController>)e.Data.GetData("Macros");

				ConfigurationManager.CompleteDrag(this, ref macros);
			}

			e.Handled = true;
		}

		private void CreateContextMenu()
		{
			// The menu is attached to Selection_Rectangle; the helpers below add items only once
			// this ContextMenu exists.
			Selection_Rectangle.ContextMenu = new ContextMenu();

			AddContextMenuItem("Rename", OnRenameClicked);
			AddContextMenuSeparator();
			AddContextMenuItem("Paste", OnPasteClicked);
			AddContextMenuItem("Clone", OnCloneClicked);
			AddContextMenuItem("Delete", OnDeleteClicked);
			AddContextMenuSeparator();
			AddContextMenuItem("Export", OnExportClicked);
			AddContextMenuItem("Reset Shortcuts", OnResetShortcutClicked);
			AddContextMenuItem("Stop All", OnStopAllClicked);

			// Opening is intercepted so the row is selected and the menu state is recomputed
			// before it shows.
			Selection_Rectangle.ContextMenuOpening += OnContextMenuOpening;
		}

		private void InitializeContextMenu()
		{
			// Everything is first reset to visible and enabled, so each opening starts clean and
			// the lines below only narrow it.
			ShowAllContextMenuItems(true);
			EnableAllContextMenuItems(true);

			// ---------- Menu item visibility ---------- //

			ShowMenuItem("Delete", (!Controller.IsReadOnly && (Controller.Type == ElementType.Folder || 
				(Controller.Type == ElementType.SessionFolder && Controller.Children.Count > 0))));
			
			EnableMenuItem("Stop All", false);

			// ------- Initialize Menu Item State ------ //

			EnableMenuItem("Rename", !Controller.IsReadOnly && Controller.Type == ElementType.Folder);
			// Visibility of this first separator follows the same rule as enabling "Rename"; the
			// second separator stays as reset above.
			Separators[0].Visibility = (!Controller.IsReadOnly && Controller.Type == ElementType.Folder) ? Visibility.Visible : Visibility.Collapsed;

			// "Stop All" turns on if any direct child is playing or recording; the loop stops at
			// the first match.
			foreach (var item in Controller.Children)
			{
				if (item.IsPlaying || item.IsRecording)
				{
					EnableMenuItem("Stop All", true);
					break;
				}
			}

			// Paste is hidden on read-only controllers and enabled only when ConfigurationManager
			// reports items to paste.
			ShowMenuItem("Paste", !Controller.IsReadOnly);

			if (ConfigurationManager.HasItemsToPaste())
				EnableMenuItem("Paste", true);
			else
				EnableMenuItem("Paste", false);
		}

		private void AddContextMenuSeparator()
		{
			// Separators are not hit-test visible, so clicks on them fall through.
			var sep = new Separator()
			{
				IsHitTestVisible = false,
			};

			Separators.Add(sep);

			if (Selection_Rectangle?.ContextMenu != null)
			{
				Selection_Rectangle.ContextMenu.Items.Add(sep);
			}
		}

		private void AddContextMenuItem(string name, RoutedEventHandler handler)
		{
			var item = new MenuItem()
			{
				Header = name,
			};

			if (handler != null)
			{
				item.Click += handler;
			}

			MenuItems.Add(name, item);

			if (Selection_Rectangle?.ContextMenu != null)
			{
				Selection_Rectangle.ContextMenu.Items.Add(item);
			}
		}

		private void RemoveContextMenuHandler(string name, RoutedEventHandler handler)
		{
			// Names not in MenuItems are ignored, as in the Enable and Show helpers below.
			if (MenuItems.ContainsKey(name))
				MenuItems[name].Click -= handler;
		}

		private void EnableMenuItem(string name, bool isEnabled)
		{
			if (MenuItems.ContainsKey(name))
			{
				MenuItems[name].IsEnabled = isEnabled;
			}
		}

		private void ShowMenuItem(string name, bool isVisible)
		{
			var visible = (isVisible) ? Visibility.Visible : Visibility.Collapsed;

			if (MenuItems.ContainsKey(name))
			{
				MenuItems[name].Visibility = visible;
			}
		}

		private void ShowAllContextMenuItems(bool isVisible)
		{
			var visible = (isVisible) ? Visibility.Visible : Visibility.Collapsed;

			foreach (var item in MenuItems)
			{
				item.Value.Visibility = visible;
			}

			foreach (var item in Separators)
			{
				item.Visibility = visible;
			}
		}

		private void EnableAllContextMenuItems(bool isEnabled)
		{
			foreach (var item in MenuItems)
			{
				item.Value.IsEnabled = isEnabled;
			}
		}

		private void OnPasteClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.Paste();
		}
		
		private void OnStopAllClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.StopAll();
			e.Handled = true;
		}
		
		private void OnDeleteClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.DeleteSelectedFolder(Window.GetWindow(this));
			e.Handled = true;
		}

		private void OnRenameClicked(object sender, RoutedEventArgs e)
		{
			ItemName.BeginLabelEdit();
			e.Handled = true;
		}

		private void OnCloneClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.CloneFolder();
			e.Handled = true;
		}
		
		private void OnExportClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.ExportFolder();
			e.Handled = true;
		}

		private void OnResetShortcutClicked(object sender, RoutedEventArgs e)
		{
			ConfigurationManager.ResetShortcuts();
			e.Handled = true;
		}

		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			if (Controller != null)
			{
				var s = sender as FrameworkElement;

				if (s != null)
				{
					// For an unselected row, the row is selected and this opening is cancelled;
					// the menu is then opened by hand at ApplicationIdle priority, after selection
					// has been applied, so InitializeContextMenu sees the selected state.
					if (!Controller.IsSelected)
					{
						// OnMouseLeftButtonDown event would normally handle the selection
						// but since we the button was right clicked, we need to do it ourselves

						ConfigurationManager.Select(Controller);

						e.Handled = true;

						// Calling this with ApplicationIdle priority to give the Controller
						// an opportunity to select itself, which will cause the context menu
						// items to be initialized based on the state of the Controller

						this.Dispatcher.BeginInvoke(new Action(() =>
						{
							InitializeContextMenu();

							if (Selection_Rectangle?.ContextMenu != null)
							{
								Selection_Rectangle.ContextMenu.IsOpen = true;
								Selection_Rectangle.ContextMenu.Visibility = Visibility.Visible;
							}
						}), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
					}
					else
					{
						// Already selected: the menu state is refreshed and the default opening
						// goes ahead.
						InitializeContextMenu();
					}
				}
			}
		}
	}
}
