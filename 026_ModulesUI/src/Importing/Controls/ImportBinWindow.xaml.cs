/*
 * Code-behind for a window that lists files queued for import and lets the user add, duplicate,
 * remove and import them, with a plain or a fast import mode. Buttons and keys call into an
 * instance ImportConfiguration held as ViewModel and DataContext, and also into static members
 * reached through the ImportConfiguration type, such as the selection commands, the bin lists and
 * the allow-import flags. Two combo popups build check-able menu items for clip and still bins on
 * first opening; checking or unchecking them updates each bin's IsSelected and the matching static
 * allow flag. Collection and state events from the view model funnel into
 * OnImportConfigurationStateChanged, which sets the checked and enabled state of the two import
 * buttons and locks the bin menus during processing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.IsoMonitors;
using Modules.UI.Importing.ViewModels;
using Framework.UI;
using Framework.UI.Localization;
using System.Windows.Markup;
using Components.UI.Switcher;

namespace Modules.UI.Importing.Controls
{
	public partial class ImportBinWindow: Window, IComponentConnector
	{
		/// <summary>
		/// Holds the ScrollViewer found inside the import list box once the window has loaded; the
		/// key handling for Home, End, PageUp and PageDown scrolls through it.
		/// </summary>
		protected static readonly DependencyProperty ListBoxScrollViewerProperty;

		/// <summary>
		/// Row height in device-independent units; paging only checks whether ActualHeight divides
		/// evenly by it, to decide whether to drop one row from the visible range.
		/// </summary>
		private const double ListBoxItemHeight = 38d;

		public ImportConfiguration ViewModel
		{
			get;
			private set;
		}

		protected ScrollViewer ListBoxScrollViewer
		{
			get => (ScrollViewer)GetValue(ListBoxScrollViewerProperty);

			private set => SetValue(ListBoxScrollViewerProperty, value);
		}

		/// <summary>
		/// Built lazily the first time the matching popup opens and null until then. Index 0 is the
		/// clear-all item; every later item carries a bin ID in its Tag. The stills list below
		/// follows the same layout.
		/// </summary>
		private List<MenuItem> ClipsMenuItemsCollection;
		private List<MenuItem> StillMenuItemsCollection;

		static ImportBinWindow()
		{
			ListBoxScrollViewerProperty = DependencyProperty.Register("ListBoxScrollViewer", typeof(ScrollViewer), typeof(ImportBinWindow), new PropertyMetadata());
		}

		/// <summary>
		/// Loaded is hooked before InitializeComponent, and the designer skips it, so button wiring
		/// and scroll viewer lookup run only at run time.
		/// </summary>
		public ImportBinWindow()
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
				Loaded += OnLoaded;
			InitializeComponent();
		}

		/// <summary>
		/// Creates the view model here rather than in the constructor, so it exists once the XAML
		/// has been initialized; design mode gets neither a view model nor any event hooks.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				DataContext = ViewModel = new ImportConfiguration();

				ViewModel.ImportItemCollection.CollectionChanged += OnImportItemCollectionChanged;
				// ImportStateChanged is reached through the type name, so it is a static event,
				// not one on the ViewModel instance.
				ImportConfiguration.ImportStateChanged += OnImportConfigurationStateChanged;
				AddClipsToConfiguration.IsPopupOpenedChanged += OnAddClipsPopupChanged;
				AddStillsToConfiguration.IsPopupOpenedChanged += OnAddStillPopupChanged;
			}
		}

		/// <summary>
		/// Runs whenever the clips popup opens or closes, but does work only on opening. An empty
		/// combo means this is the first opening, so the menu is built. Any later opening refreshes
		/// the headers of existing items instead.
		/// </summary>
		private void OnAddClipsPopupChanged(object sender, EventArgs e)
		{
			if(sender is Components.UI.Controls.HierarchicalCombo)
			{
				Components.UI.Controls.HierarchicalCombo hierarchicalCombo = sender as Components.UI.Controls.HierarchicalCombo;
				if (hierarchicalCombo != null && hierarchicalCombo.IsPopupOpen)
				{
					if(hierarchicalCombo.Items.Count() == 0)
					{
						ClipsMenuItemsCollection = new List<MenuItem>();

						// The clear-all entry goes first and has no Tag, so the per-bin lookups
						// below never match it.
						MenuItem clearAllClips_mi = AddClipsToConfiguration.Combo.AddMenuItem(Framework.UI.Localization.LocalizedString.GetStringResource("ClearAll"), false);
						clearAllClips_mi.IsChecked = false;
						clearAllClips_mi.Checked += OnClipsMenuClear;
						ClipsMenuItemsCollection.Add(clearAllClips_mi);

						foreach (ImportBin clipBin in ImportConfiguration.AvailableClipBins)
						{
							MenuItem menuItem = AddClipsToConfiguration.Combo.AddMenuItem(clipBin.DisplayName, true);
							menuItem.IsChecked = clipBin.IsSelected;
							menuItem.Checked += OnClipsMenuItemChecked;
							menuItem.Unchecked += OnClipsMenuItemUnchecked;
							// The Tag keeps the bin ID, which links a menu item back to its
							// ImportBin in the check handlers and to a column in the header
							// refresh.
							menuItem.Tag = clipBin.ID;
							ClipsMenuItemsCollection.Add(menuItem);
						}
					}
					else
					{
						// Only user columns whose Id equals an item's Tag rename that item, to the
						// column's CustomShortName; items with no matching column keep their
						// current header.
						List<Column> columns = ColumnList.GetColumnList().Where(item => item.IsUserDdr).ToList();
						foreach(MenuItem item in ClipsMenuItemsCollection)
						{
							Column column = columns.Where(columnItem => columnItem.Id == (item.Tag as string)).FirstOrDefault();
							if (column != null)
								item.Header = column.CustomShortName;
						}
					}
				}

			}

		}

		/// <summary>
		/// Mirror of OnAddClipsPopupChanged for still bins, filling StillMenuItemsCollection from
		/// AvailableStillBins.
		/// </summary>
		private void OnAddStillPopupChanged(object sender, EventArgs e)
		{
			if (sender is Components.UI.Controls.HierarchicalCombo)
			{
				Components.UI.Controls.HierarchicalCombo hierarchicalCombo = sender as Components.UI.Controls.HierarchicalCombo;
				if (hierarchicalCombo != null && hierarchicalCombo.IsPopupOpen)
				{
					if (hierarchicalCombo.Items.Count() == 0)
					{
						StillMenuItemsCollection = new List<MenuItem>();

						MenuItem clearAllStills_mi = AddStillsToConfiguration.Combo.AddMenuItem(Framework.UI.Localization.LocalizedString.GetStringResource("ClearAll"), false);
						clearAllStills_mi.IsChecked = false;
						clearAllStills_mi.Checked += OnStillsMenuClear;
						StillMenuItemsCollection.Add(clearAllStills_mi);

						foreach (ImportBin clipBin in ImportConfiguration.AvailableStillBins)
						{
							MenuItem menuItem = AddStillsToConfiguration.Combo.AddMenuItem(clipBin.DisplayName, true);
							menuItem.IsChecked = clipBin.IsSelected;
							menuItem.Checked += OnStillsMenuItemChecked;
							menuItem.Unchecked += OnStillsMenuItemUnchecked;
							menuItem.Tag = clipBin.ID;
							StillMenuItemsCollection.Add(menuItem);
						}
					}
					else
					{
						List<Column> columns = ColumnList.GetColumnList().Where(item => item.IsUserDdr).ToList();
						foreach (MenuItem item in StillMenuItemsCollection)
						{
							Column column = columns.Where(columnItem => columnItem.Id == (item.Tag as string)).FirstOrDefault();
							if (column != null)
								item.Header = column.CustomShortName;
						}
					}

				}

			}
		}

		/// <summary>
		/// Unchecking each item raises its Unchecked handler, which deselects the bin. The
		/// clear-all item itself is unchecked by that loop too, so it can be picked again later.
		/// </summary>
		private void OnClipsMenuClear(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is MenuItem)
			{
				foreach(MenuItem item in ClipsMenuItemsCollection)
				{
					item.IsChecked = false;
				}
			}
			ImportConfiguration.AllowImportClipToLocations = false;
			AddClipsToConfiguration.ShowGearInBlue = false;
		}

		/// <summary>
		/// Marks the bin with the same ID as selected, then sets the static clip flag and turns the
		/// gear blue, since at least one bin is now checked.
		/// </summary>
		private void OnClipsMenuItemChecked(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is MenuItem)
			{
				MenuItem menuItem = sender as MenuItem;
				string name = menuItem.Tag as string;
				ImportBin clipBin =
					ImportConfiguration.AvailableClipBins
																		 .Where(clipItem => clipItem.ID == name)
																		 .FirstOrDefault();
				if (clipBin != null)
					clipBin.IsSelected = true;
				ImportConfiguration.AllowImportClipToLocations = true;
				AddClipsToConfiguration.ShowGearInBlue = true;
			}
		}

		/// <summary>
		/// After deselecting the bin, the flag stays true only if any item in the list is still
		/// checked; the gear colour follows the flag.
		/// </summary>
		private void OnClipsMenuItemUnchecked(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is MenuItem)
			{
				MenuItem menuItem = sender as MenuItem;
				string name = menuItem.Tag as string;
				ImportBin clipBin =
					ImportConfiguration.AvailableClipBins
																		 .Where(clipItem => clipItem.ID == name)
																		 .FirstOrDefault();
				if (clipBin != null)
					clipBin.IsSelected = false;
				// Example: with bins A and B both checked, unchecking A leaves B checked, so the
				// flag stays true; unchecking B next makes it false.
				ImportConfiguration.AllowImportClipToLocations = ClipsMenuItemsCollection.Exists(p => p.IsChecked);
				AddClipsToConfiguration.ShowGearInBlue = ImportConfiguration.AllowImportClipToLocations;
			}
		}

		/// <summary>
		/// Stills counterpart of OnClipsMenuClear; here the flag and gear are reset only when the
		/// sender is a MenuItem.
		/// </summary>
		private void OnStillsMenuClear(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is MenuItem)
			{
				foreach (MenuItem item in StillMenuItemsCollection)
				{
					item.IsChecked = false;
				}
				ImportConfiguration.AllowImportStillToLocations = false;
				AddStillsToConfiguration.ShowGearInBlue = false;
			}
		}

		/// <summary>
		/// Stills counterpart of OnClipsMenuItemChecked, looking the bin up in AvailableStillBins.
		/// </summary>
		private void OnStillsMenuItemChecked(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is MenuItem)
			{
				MenuItem menuItem = sender as MenuItem;
				string name = menuItem.Tag as string;
				ImportBin stillBin =
					ImportConfiguration.AvailableStillBins
																		 .Where(clipItem => clipItem.ID == name)
																		 .FirstOrDefault();
				if (stillBin != null)
					stillBin.IsSelected = true;
				ImportConfiguration.AllowImportStillToLocations = true;
				AddStillsToConfiguration.ShowGearInBlue = true;
			}
		}

		/// <summary>
		/// Stills counterpart of OnClipsMenuItemUnchecked; the flag becomes true again only while
		/// some still item stays checked.
		/// </summary>
		private void OnStillsMenuItemUnchecked(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is MenuItem)
			{
				MenuItem menuItem = sender as MenuItem;
				string name = menuItem.Tag as string;
				ImportBin stillBin =
					ImportConfiguration.AvailableStillBins
																		 .Where(clipItem => clipItem.ID == name)
																		 .FirstOrDefault();
				if (stillBin != null)
					stillBin.IsSelected = false;
				ImportConfiguration.AllowImportStillToLocations = StillMenuItemsCollection.Exists(p => p.IsChecked);
				AddStillsToConfiguration.ShowGearInBlue = ImportConfiguration.AllowImportStillToLocations;
			}
		}

		private void OnImportItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (ViewModel != null)
			{
				// An empty list stops any running import and disables both import buttons.
				// Otherwise the full button state is worked out again from the current processing
				// mode.
				if (ViewModel.ImportItemCollection.Count == 0)
				{
					ViewModel.StopProcessing();
					FastImport_btn.IsEnabled = false;
					Import_btn.IsEnabled = false;
				}
				else
					OnImportConfigurationStateChanged(ViewModel, EventArgs.Empty);
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribes at once so the wiring below runs only on the first Loaded event, even
			// if the window is loaded again.
			Loaded -= OnLoaded;

			Add_btn.Click += OnAddButtonClicked;
			Trim_btn.Click += OnTrimButtonClicked;
			Remove_btn.Click += OnRemoveButtonClicked;
			Duplicate_btn.Click += OnDuplicateButtonClicked;

			FastImport_btn.Click += OnFastImportButtonClicked;
			Import_btn.Click += OnImportButtonClicked;
			Close_btn.Click += OnCloseButtonClicked;

			KeyDown += OnKeyDown;

			// The ScrollViewer sits in the list box template, so it can only be found after load;
			// a breadth-first search takes the nearest one.
			if (ListBoxScrollViewer == null)
				ListBoxScrollViewer = ImportList_lb.GetFirstDescendantBreadthFirst<ScrollViewer>();

			// Sets the starting button and gear state, because no collection or state event may
			// fire before the user acts.
			FastImport_btn.IsEnabled = ViewModel.ImportItemCollection.Count > 0;
			Import_btn.IsEnabled = ViewModel.ImportItemCollection.Count > 0;
			AddClipsToConfiguration.ShowGearInBlue = ImportConfiguration.AllowImportClipToLocations;
			AddStillsToConfiguration.ShowGearInBlue = ImportConfiguration.AllowImportStillToLocations;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Finds a row whose title or comment field is being edited; while one exists, Delete
			// and Escape go to that field instead of deleting rows or hiding the window.
			ImportItem itemInEdit = ViewModel.ImportItemCollection.Where(item => item.IsTitleFieldInEdit || item.IsCommentFieldInEdit).LastOrDefault();

			// Delete
			if (itemInEdit == null && e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
				ImportConfiguration.DeleteSelections();
			// Escape
			else if (itemInEdit == null && e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
				Hide();
			else
			{
				// Ignore Modiifer Keys
				Key[] modifierKeys = { Key.LeftAlt, Key.LeftCtrl, Key.LeftShift, Key.LWin, Key.RightAlt, Key.RightCtrl, Key.RightShift, Key.RWin, Key.System };
				// Presses of modifier keys alone are ignored; only the navigation keys in editKeys
				// are handled, and any other key does nothing here.
				if (!modifierKeys.Contains(e.Key))
				{
					// Ignore CTR-C, CTR-V, CTR-A
					Key[] specialKeys = { Key.C, Key.V, Key.A };

					// Keystoke direct coming from the user
					Key[] editKeys = { Key.Return, Key.Tab, Key.Home, Key.End, Key.Next, Key.Prior, Key.Up, Key.Down, Key.Left, Key.Right };

					if (editKeys.Contains(e.Key))
					{
						// Home and End with Ctrl held are skipped here; with other modifiers or
						// none, they scroll to an end and select the first or last item.
						if (e.Key == Key.Home && !(Keyboard.Modifiers == ModifierKeys.Control))
						{
							ListBoxScrollViewer.ScrollToHome();
							ImportConfiguration.SelectFirstItem();
						}
						else if (e.Key == Key.End && !(Keyboard.Modifiers == ModifierKeys.Control))
						{
							ListBoxScrollViewer.ScrollToEnd();
							ImportConfiguration.SelectLastItem();
						}
						else if (e.Key == Key.Next)
						{
							ImportItem item = null;
							// VerticalOffset and ViewportHeight are used directly as indices,
							// treating them as item counts. Example: offset 10 and viewport 8 give
							// index 18.
							int maxDisplayedIndex = (int)(ListBoxScrollViewer.VerticalOffset + ListBoxScrollViewer.ViewportHeight);
							// If ActualHeight is not a multiple of 38 (say 400, since 400 % 38 =
							// 20), one row is dropped, so 18 becomes 17.
							if (ListBoxScrollViewer.ActualHeight % ListBoxItemHeight != 0)
								maxDisplayedIndex--;
							if (ViewModel.ImportItemCollection.Count > maxDisplayedIndex)
							{
								// If that bottom row is already selected, the list scrolls so that
								// row is at the top and the target moves one viewport further: 17
								// + 8 = 25, less 1 = 24.
								if (ViewModel.ImportItemCollection[maxDisplayedIndex].IsSelected)
								{
									ListBoxScrollViewer.ScrollToVerticalOffset(maxDisplayedIndex);
									maxDisplayedIndex += (int)ListBoxScrollViewer.ViewportHeight;
									if (ListBoxScrollViewer.ActualHeight % ListBoxItemHeight != 0)
										maxDisplayedIndex--;
								}
								
								// Past the end, the last item is chosen. If the first index was
								// already out of range, item stays null and nothing is selected.
								item = ViewModel.ImportItemCollection.Count > maxDisplayedIndex ? ViewModel.ImportItemCollection[maxDisplayedIndex] : ViewModel.ImportItemCollection.LastOrDefault();
							}

							if (item != null)
							{
								// No modifier replaces the selection and Shift extends it; any
								// other modifier combination leaves the selection alone.
								if (Keyboard.Modifiers == ModifierKeys.None)
									ImportConfiguration.SelectItem(item);
								if (Keyboard.Modifiers == ModifierKeys.Shift)
									ImportConfiguration.MultiselectItem(item);
							}
						}
						else if (e.Key == Key.Prior)
						{
							ImportItem item = null;
							int minDisplayedIndex = (int)ListBoxScrollViewer.VerticalOffset;
							// If the top visible row is already selected, the target moves up one
							// viewport and the list scrolls there. Example: offset 10, viewport 8,
							// row 10 selected gives index 2.
							if (minDisplayedIndex < ViewModel.ImportItemCollection.Count && ViewModel.ImportItemCollection[minDisplayedIndex].IsSelected)
							{
								minDisplayedIndex -= (int)ListBoxScrollViewer.ViewportHeight;
								ListBoxScrollViewer.ScrollToVerticalOffset(minDisplayedIndex);
							}
							
							// A negative or out-of-range index falls back to the first item. For
							// example, offset 3 minus viewport 8 gives -5, which selects item 0.
							item = minDisplayedIndex >= 0 && minDisplayedIndex < ViewModel.ImportItemCollection.Count ? ViewModel.ImportItemCollection[minDisplayedIndex] : ViewModel.ImportItemCollection.FirstOrDefault();
							
							if (item != null)
							{
								if (Keyboard.Modifiers == ModifierKeys.None)
									ImportConfiguration.SelectItem(item);
								else if (Keyboard.Modifiers == ModifierKeys.Shift)
									ImportConfiguration.MultiselectItem(item);
							}
						}
						else if (e.Key == Key.Down)
							ImportConfiguration.SelectNextItem();
						else if (e.Key == Key.Up)
							ImportConfiguration.SelectPreviousItem();
					}
				}
			}
		}

		/// <summary>
		/// Shift opens a browser that reports through FileBrowserFinished; without Shift,
		/// StartFileBrowser returns the chosen URIs straight away. Both paths add each file to the
		/// view model collection, titled by its local path, then pass the new items together to
		/// AddItems.
		/// </summary>
		private void OnAddButtonClicked(object sender, RoutedEventArgs e)
		{
			List<Uri> uriList = new List<Uri>();
			List<ImportItem> itemList = new List<ImportItem>();

			DirectoryProperties.ShortcutType paths = DirectoryProperties.ShortcutType._UserDefined;

			if (Keyboard.Modifiers == ModifierKeys.Shift)
			{
				XDFileBrowserController fileBrowser = new XDFileBrowserController();
				fileBrowser.FileBrowserFinished += (browser, args) =>
				{
					List<ImportItem> localItemList = new List<ImportItem>();
					foreach (Asset asset in args.ListOfAssets)
					{
						ImportItem item = new ImportItem { FileLocation = asset.Uri.LocalPath, Title = asset.Uri.LocalPath };
						localItemList.Add(item);
						ViewModel.ImportItemCollection.Add(item);
					}
					ImportConfiguration.AddItems(localItemList);
					// Only the Shift path scrolls to the bottom so the appended rows come into
					// view.
					if (ListBoxScrollViewer != null)
						ListBoxScrollViewer.ScrollToBottom();
				};
				fileBrowser.StartWindowsFileBrowser(this, SelectionMode.Multiple, paths, paths);
			}
			else
			{
				List<ImportItem> localItemList = new List<ImportItem>();
				uriList = XDFileBrowserController.StartFileBrowser(this, SelectionMode.Multiple, paths, paths);
				foreach (Uri uri in uriList)
				{
					ImportItem item = new ImportItem { FileLocation = uri.LocalPath, Title = uri.LocalPath };
					localItemList.Add(item);
					ViewModel.ImportItemCollection.Add(item);
				}
				ImportConfiguration.AddItems(localItemList);
			}
		}

		private void OnTrimButtonClicked(object sender, RoutedEventArgs e)
		{

		}

		private void OnRemoveButtonClicked(object sender, RoutedEventArgs e)
		{
			ImportConfiguration.DeleteSelections();
		}

		private void OnDuplicateButtonClicked(object sender, RoutedEventArgs e)
		{
			ImportConfiguration.DuplicateSelections();
		}

		/// <summary>
		/// Acts as a toggle: pressing while any import runs stops it, otherwise a fast import
		/// starts. The state handler then disables whichever button does not match the running
		/// mode.
		/// </summary>
		private void OnFastImportButtonClicked(object sender, RoutedEventArgs e)
		{
			if (ViewModel != null)
			{
				if (ViewModel.IsProcessing)
					ViewModel.StopProcessing();
				else
					ViewModel.BeginFastProcessing();
			}

			// Marking the event handled stops the click from routing further.
			e.Handled = true;
		}

		/// <summary>
		/// Same toggle as the fast button, but it starts the normal import.
		/// </summary>
		private void OnImportButtonClicked(object sender, RoutedEventArgs e)
		{
			if (ViewModel != null)
			{
				if (ViewModel.IsProcessing)
					ViewModel.StopProcessing();
				else
					ViewModel.BeginProcessing();
			}

			e.Handled = true;
		}

		private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
		{
			// The window is collapsed rather than closed, so the instance and its view model stay
			// alive, and the configuration is then saved.
			Visibility = Visibility.Collapsed;
			if (ViewModel != null)
				ViewModel.Save();
		}

		/// <summary>
		/// If the splitter holds keyboard focus it is made non-focusable. A background task waits
		/// about 10 ms, then sets Focusable back to true on the UI thread at ApplicationIdle
		/// priority.
		/// </summary>
		private void OnGridsplitterMouseUp(object sender, RoutedEventArgs e)
		{
			if (sender is FrameworkElement)
			{
				IInputElement focusElement = Keyboard.FocusedElement;
				if (focusElement == sender)
					focusElement.Focusable = false;
				Task.Run(() =>
					{
						Task.Delay(10).Wait();
						// Dispatcher.Invoke is needed because Focusable belongs to a UI element
						// and the delay runs on a thread-pool thread.
						Dispatcher.Invoke(() =>
						{
							focusElement.Focusable = true;
						}, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
					}).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Truth table: idle with items enables both buttons, unchecked; idle and empty disables
		/// both; a normal run checks and enables Import and disables Fast; a fast run does the
		/// reverse.
		/// </summary>
		private void OnImportConfigurationStateChanged(object sender, EventArgs e)
		{
			if (ViewModel != null)
			{
				bool visible = ViewModel.IsProcessing;
				bool notEmpty = ViewModel.ImportItemCollection.Count > 0;
				bool firstItemFastProcess = ViewModel.IsFastProcessing;

				Import_btn.IsChecked = visible && !firstItemFastProcess;
				FastImport_btn.IsChecked = visible && firstItemFastProcess;

				Import_btn.IsEnabled = (!visible && notEmpty) || (visible && !firstItemFastProcess);
				FastImport_btn.IsEnabled = (!visible && notEmpty) || (visible && firstItemFastProcess);

				// The null checks cover popups that have never been opened, whose menu lists have
				// not been built; all bin items are locked while processing.
				if (ClipsMenuItemsCollection != null)
				{
					foreach (MenuItem menuItem in ClipsMenuItemsCollection)
						menuItem.IsEnabled = !visible;
				}

				if (StillMenuItemsCollection != null)
				{
					foreach (MenuItem menuItem in StillMenuItemsCollection)
						menuItem.IsEnabled = !visible;
				}
			}
		}

		public static void TriggerScrollViewerChange(ImportItem item)
		{

		}
	}
}
