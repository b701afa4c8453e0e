/*
 * Context menu for an iso monitor that lets the user pick what the monitor shows (a switcher
 * source, a recent still image or a clock) and toggle overlays, scope colours and scope sources.
 * The constructor builds the lists of selectable items and prunes the ones the product
 * configuration does not support. Each time the menu opens, OnOpened sets visibility, enabled
 * state and checkmarks from the bound IsoMonitorData and from several configuration settings.
 * Click handlers write choices back into IsoMonitorData and raise SourceSelected, ScopesChanged,
 * RequestPreviewRefresh or RequestOpenConfig for the owning monitor to act on. The list of recent
 * image paths is static, so every menu instance shares it, and it is persisted in five session
 * attributes.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Components.UI.Config;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video.Switcher.DisplaySettings;
using Color = System.Windows.Media.Color;

#endregion

namespace Components.UI.IsoMonitors
{
	public partial class IsoContextMenu
	{
		/// <summary>
		/// Crosspoint rows whose display names label the crosspoint menu items; see the Crosspoints
		/// setter.
		/// </summary>
		IHasCrosspointRows _Crosspoints;

		/// <summary>
		/// Backing store for IsoMonitorData; OnOpened and the click handlers read and write this
		/// object, so it must be set before the menu opens for most items to be updated.
		/// </summary>
		public static readonly DependencyProperty IsoMonitorDataProperty =
			DependencyProperty.Register("IsoMonitorData", typeof (IsoMonitorData),
			                            typeof (IsoContextMenu),
			                            new UIPropertyMetadata(null));

		/// <summary>
		/// Raised with a string key: a SourceMenuItem's InternalName, or fixed keys such as
		/// "image", "clock" and the full-screen timecode and thumbnail keys.
		/// </summary>
		public event EventHandler<IsoSourceChangedEventArgs> SourceSelected;
		public event EventHandler<ScopeDataChangedEventArgs> ScopesChanged;
		public event EventHandler RequestPreviewRefresh;
		public event EventHandler RequestOpenConfig;

		/// <summary>
		/// Shared by all instances and holds at most five distinct paths, most recent first once
		/// the file browser has added one.
		/// </summary>
		static ObservableCollection<string> m_RecentImagePaths;
		/// <summary>
		/// Source items in menu order, minus removed and scope items; the order defines the flat
		/// index used by GetMenuItemIndex and SelectMenuItem(Int32).
		/// </summary>
		List<SourceMenuItem> MonitorMenuItems;
		/// <summary>
		/// Recent-image slots in the Images submenu; a slot whose Tag is still null has no path.
		/// </summary>
		List<MenuItem> ImageMenuItems;
		/// <summary>
		/// Scope source items taken out of MonitorMenuItems so that selecting a source does not
		/// uncheck them and vice versa.
		/// </summary>
		List<MenuItem> ScopesMenuItems;

		#region Constructor

		public IsoContextMenu()
		{
			InitializeComponent();

			// More than 16 visible camera items with a string header switches the submenu to a
			// grid style.
			if ((from mi in (from mi in CamerasMenu.Items.OfType<MenuItem>() 
							 where mi.Visibility == Visibility.Visible && !string.IsNullOrEmpty(mi.Header as string) 
							 select mi).Where(mi => mi != null)
				 			 select mi).Count() > 16)
			{
				CamerasMenu.Style = FindResource("MenuItemWithGridSubMenu") as Style;
			}

			// Item lists are gathered once from the logical tree, so items removed below must also
			// be removed from these lists.
			ImageMenuItems = WpfUtilities.FindLogicalChildren<MenuItem>(ImagesMenu).ToList();
			MonitorMenuItems = WpfUtilities.FindLogicalChildren<SourceMenuItem>(this).ToList();
			ScopesMenuItems = new List<MenuItem>();

			var removeItems = new Queue<SourceMenuItem>();
			var scopesItems = new Queue<SourceMenuItem>();
			// The column list decides which named input items exist on this product; items it does
			// not know are dropped below.
			var columnList = ColumnList.GetColumnList();

			// With dynamic workspaces disabled these overlay options are hidden for the life of
			// the menu, not only on open.
			if (FrameWork.Versions.CLR.Access.Setting("/features/dynamic_workspaces").Equals("false"))
			{
				SafeSquare.Visibility = Visibility.Collapsed;
				CenterCross.Visibility = Visibility.Collapsed;
				IllegalColors.Visibility = Visibility.Collapsed;
				BlueOnlyMenuItem.Visibility = Visibility.Collapsed;
				ShowAlpha.Visibility = Visibility.Collapsed;
			}

			// Items whose name starts with "scope" are collected for the scopes list; fixed bus,
			// output, crosspoint and "#" colour-group items are always kept; every other item must
			// match a column by name or it is queued for removal.
			foreach (var item in MonitorMenuItems)
			{
				if (item.InternalName.StartsWith("scope"))
				{
					scopesItems.Enqueue(item);
				}
				else if (!(item.InternalName.Equals("program")
						  || item.InternalName.Equals("program_clean")
						  || item.InternalName.Equals("preview")
						  || item.InternalName.Equals("me_preview")
						  || item.InternalName.Equals("me_follow")
						  || item.InternalName.Contains("output")
						  || item.InternalName.StartsWith("crosspoint")
						  || item.InternalName.StartsWith("#")))
				{
					if (columnList.GetColumnByName(item.InternalName) == null)
					{
						removeItems.Enqueue(item);
					}
				}
			}

			// Fills up to five image slots from the shared recent list; the static constructor has
			// already loaded it, so the collection is non-null here. Slots beyond the number of
			// paths keep their markup state.
			var count = 0;
			// add the most recent images
			foreach (var item in ImageMenuItems)
			{
				if (count < m_RecentImagePaths.Count() && count < 5)
				{
					item.Tag = m_RecentImagePaths[count];
					item.Header = Path.GetFileName(m_RecentImagePaths[count]);
					item.Visibility = Visibility.Visible;
				}
				ImagesSeparator.Visibility = m_RecentImagePaths.Count() == 0 ? Visibility.Collapsed : Visibility.Visible;
				count++;
			}

			// removing any output, PGM, PST, or ME
			foreach (var removeItem in removeItems)
			{
				((MenuItem)removeItem.Parent).Items.Remove(removeItem);
				// Removal happens after the scan because the list cannot be modified while it is
				// being enumerated.
				MonitorMenuItems.Remove(removeItem);
			}

			// moving all scope items
			foreach (var scopeItem in scopesItems)
			{
				MonitorMenuItems.Remove(scopeItem);
				ScopesMenuItems.Add(scopeItem);
			}

			// A missing or non-numeric setting leaves the count at 0 and hides the crosspoint
			// separator.
			var crosspointCountStr = FrameWork.Versions.CLR.Access.Setting("/product/num_crosspoint_outputs");
			int crosspointCount = 0;
			int.TryParse(crosspointCountStr, out crosspointCount);

			if (crosspointCount == 0)
			{
				CrossspointsSeparator.Visibility = Visibility.Collapsed;
			}

			// Menu state is refreshed on every open rather than once, because the monitor's data
			// can change between openings.
			Opened += OnOpened;
		}

		#endregion

		/// <summary>
		/// Loads the shared recent list once per process from session attributes
		/// IsoMonitorImagePaths0 to IsoMonitorImagePaths4, skipping empty and repeated paths.
		/// </summary>
		static IsoContextMenu()
		{
			m_RecentImagePaths = new ObservableCollection<string>();
			m_RecentImagePaths.Clear();

			for (int i = 0; i < 5; i++)
			{
				string path =
					SessionHandler.GetSessionHandler().GetAttribute("IsoMonitorImagePaths" + i.ToString());
				if (!string.IsNullOrEmpty(path) && !m_RecentImagePaths.Contains(path))
				{
					m_RecentImagePaths.Add(path);
				}
			}

			// only distinct items
			m_RecentImagePaths = new ObservableCollection<string>(m_RecentImagePaths.Distinct());
		}

		public IsoMonitorLayout IsoParent { get; set; }
		/// <summary>
		/// Assigning crosspoint rows binds each crosspoint item's header to its row's DisplayName;
		/// assigning before the constructor has built MonitorMenuItems, or null, does nothing
		/// beyond storing the value.
		/// </summary>
		public IHasCrosspointRows Crosspoints
		{
			get { return _Crosspoints; }
			set
			{
				_Crosspoints = value;

				// We can't do anything if there's no crosspoints or menu items
				if (_Crosspoints == null || MonitorMenuItems == null || MonitorMenuItems.Count < 1)
				{
					return;
				}

				var crosspointItems =
					MonitorMenuItems.Where(item => item.InternalName.StartsWith("crosspoint")).ToList();

				foreach (var item in crosspointItems)
				{
					if (item != null && !(string.IsNullOrEmpty(item.InternalName)))
					{
						int rowIndex = -1;
						// The row number is made of all digits in the name and is one-based:
						// "crosspoint3" yields 3 and row index 2; a name with no digits fails to
						// parse and is skipped.
						if (int.TryParse(new string((from c in item.InternalName.ToCharArray() where Char.IsDigit(c) select c).ToArray()), out rowIndex))
						{
							var row = _Crosspoints.GetRow(rowIndex - 1);
							if (row != null)
							{
								var binding = new Binding("DisplayName");
								binding.Source = row;
								binding.Mode = BindingMode.OneWay;
								// One-way binding lets later renames of the row show up in the
								// menu without reassigning Crosspoints.
								item.SetBinding(HeaderedItemsControl.HeaderProperty, binding);
							}
						}
					}
				}
			}
		}

		public IsoMonitorData IsoMonitorData
		{
			get { return (IsoMonitorData)GetValue(IsoMonitorDataProperty); }
			set { SetValue(IsoMonitorDataProperty, value); }
		}

		public ScopesWindow CurrentScopesWindow { get; set; }

		/// <summary>
		/// Returns the checked item's position in one flat sequence: monitor items, then image
		/// items, then the clock. With 10 monitor items and 5 image slots, the third image gives 12
		/// and the clock 15; nothing checked gives -1.
		/// </summary>
		public int GetMenuItemIndex()
		{
			var index = 0;
			foreach (var mi in MonitorMenuItems)
			{
				if (mi.IsChecked) return index;
				index++;
			}

			foreach (var mi in ImageMenuItems)
			{
				if (mi.IsChecked) return index;
				index++;
			}

			if (ClockMenuItem != null)
			{
				if (ClockMenuItem.IsChecked) return index++;
				index++;
			}

			return -1;
		}

		#region Event Handlers

		/// <summary>
		/// Runs on each open; without IsoMonitorData nothing is refreshed and the menu keeps its
		/// previous state.
		/// </summary>
		void OnOpened(object sender, RoutedEventArgs e)
		{
			if (IsoMonitorData == null) return;

			// The 4:3 safe-area marker is pointless on a 4:3 switcher, so it is hidden only for
			// that aspect ratio.
			if (SwitcherProperties.AspectRatioX == 4 && SwitcherProperties.AspectRatioY == 3)
			{
				Safe43.Visibility = Visibility.Collapsed;
			}
			else
			{
				Safe43.Visibility = Visibility.Visible;
			}

			// Under eight audio channels there is no second meter set, so the extra item is hidden
			// and the main item gets the plain label.
			if (AudioProperties.NoChannels < 8)
			{
				VuMeterExtra.Visibility = Visibility.Collapsed;
				VuMeter.Header = LocalizedString.GetStringResource("VuMeter");
			}
			else
			{
				VuMeterExtra.Visibility = Visibility.Visible;
				VuMeter.Header = LocalizedString.GetStringResource("VuMeterOparenOneDashFourCparen");
			}

			// Visual aids apply only to a plain bus-row source that is not a scope and not of the
			// Other type.
			bool canEnableVisualInfo = (IsoMonitorData.IsoSource == IsoSource.BusRow &&
				IsoMonitorData.ScopeType == ScopeType.None &&
				IsoMonitorData.IsoType != IsoType.Other);
			
			if (string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/input_tracker"), "true") != 0)
			{
				TrackingMarkers.Visibility = Visibility.Collapsed;
			}
			else
			{
				TrackingMarkers.IsEnabled = canEnableVisualInfo;
			}

			if (string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/livematte_hotspots"), "true") != 0)
			{
				HotSpotMarkers.Visibility = Visibility.Collapsed;
			}
			else
			{

				HotSpotMarkers.IsEnabled = canEnableVisualInfo;
			}

			Checkerboard.IsEnabled = canEnableVisualInfo;

			// Full-screen timecode and thumbnail need a DDR source and the conditions above; a
			// disabled item is shown unchecked even if the stored flag is set.
			FullScreenTimecodeItem.IsEnabled = ((IsoMonitorData.IsoType == IsoType.Ddr || IsoMonitorData.IsoType == IsoType.SilentDdr) && canEnableVisualInfo);
			FullScreenTimecodeItem.IsChecked = FullScreenTimecodeItem.IsEnabled && IsoMonitorData.IsFullScreenTimecode;
			FullScreenThumbnailItem.IsEnabled = ((IsoMonitorData.IsoType == IsoType.Ddr || IsoMonitorData.IsoType == IsoType.SilentDdr) && canEnableVisualInfo);
			FullScreenThumbnailItem.IsChecked = FullScreenThumbnailItem.IsEnabled && IsoMonitorData.IsFullScreenThumbnail;

			if (string.Compare(FrameWork.Versions.CLR.Access.Setting("/iso_monitors/flip_horiz"), "true") != 0)
			{
				FlipHorz.Visibility = Visibility.Collapsed;
				FlipHorzSeparator.Visibility = Visibility.Collapsed;
			}

			// Non-output sources always allow configuration; Other or Unknown output sources allow
			// it only while following program or clean program, and in that case the menu's own
			// enabled state is left as it was.
			if (IsoMonitorData.IsoSource != IsoSource.Output)
			{
				ConfigureMenuItem.IsEnabled = true;
				IsEnabled = true;
			}
			else
			{
				if (IsoMonitorData.IsoType == IsoType.Other || IsoMonitorData.IsoType == IsoType.Unknown)
				{
					ConfigureMenuItem.IsEnabled = (IsoMonitorData.BusFollowing == IsoBus.Program || IsoMonitorData.BusFollowing == IsoBus.ProgramClean);
				}
				else
				{
					IsEnabled = true;
					ConfigureMenuItem.IsEnabled = true;
				}
			}

			// Overlays make no sense over a clock or still image.
			OverlaysMenu.IsEnabled = IsoMonitorData.IsoMode != IsoMode.Clock && IsoMonitorData.IsoMode != IsoMode.Image;

			// Must run before SelectSourceMenuItem because it may rewrite BusFollowing when scopes
			// are active.
			EnableScopesMenus(IsoMonitorData.ScopeType != ScopeType.None);

			// Figure out which menu items (if any) should be greyed out
			ProcessVersioning();

			// Checkmarks are set from the monitor's current state each time, so click handlers
			// need not keep them in sync.
			SelectSourceMenuItem();

			// query the iso monitor for the states of the checkmarks
			TallyBorders.IsChecked = IsoMonitorData.HasTallyBorders;
			Checkerboard.IsChecked = IsoMonitorData.HasCheckerboard;
			CenterCross.IsChecked = IsoMonitorData.HasCenterCross;
			IllegalColors.IsChecked = IsoMonitorData.ShowsIllegalColors;
			BlueOnlyMenuItem.IsChecked = IsoMonitorData.BlueOnly;
			ShowAlpha.IsChecked = IsoMonitorData.ShowsAlpha;
			Safe43.IsChecked = IsoMonitorData.Has43Safe;
			SafeSquare.IsChecked = IsoMonitorData.HasSquareSafe;
			TitleSafe.IsChecked = IsoMonitorData.HasTitleSafe;
			MeClean.IsChecked = IsoMonitorData.ShowsMesClean;
			VuMeter.IsChecked = IsoMonitorData.HasVuMeters;
			VuMeterExtra.IsChecked = IsoMonitorData.HasExtraChannelsVuMeters;
			TrackingMarkers.IsChecked = IsoMonitorData.IsTrackingVisible;
			HotSpotMarkers.IsChecked = IsoMonitorData.AreHotSpotsVisible;

			FlipHorz.IsChecked = IsoMonitorData.IsHorizontalFlipped;

			// Freeze and live act on the physical input the monitor shows, through the monitor's
			// freeze commands; with no such input (-1) or no commands, both are disabled.
			Column freezeColumn = ColumnList.GetColumnList().GetColumn(IsoMonitorData.SwitcherIoIndex);
			int freezeInput = freezeColumn != null && freezeColumn.SwitcherType == Components.UI.Switcher.Interfaces.Constants.SwitcherType.Physical
				&& freezeColumn.SwitcherInputNumber.HasValue ? freezeColumn.SwitcherInputNumber.Value : -1;
			FreezeMenuItem.DataContext = LiveMenuItem.DataContext = IsoParent == null ? null : IsoParent.FreezeCommands;
			FreezeMenuItem.Tag = LiveMenuItem.Tag = freezeInput;
			FreezeMenuItem.CommandParameter = LiveMenuItem.CommandParameter = freezeInput.ToString();
			FreezeMenuItem.IsEnabled = freezeInput >= 0 && FreezeMenuItem.DataContext != null;

			// Signal colour checks come from the scopes window; when it shows source colours only
			// the full-colour item is checked, otherwise the item whose brush colour equals the
			// window colour.
			if (CurrentScopesWindow != null)
			{
				FullColorMenuItem.IsChecked = CurrentScopesWindow.ShowSourceVideoColors;
				OrangeMenuItem.IsChecked = !CurrentScopesWindow.ShowSourceVideoColors &&
										   CurrentScopesWindow.Color.NetColor.Equals(Brushes.Orange.Color);
				WhiteMenuItem.IsChecked = !CurrentScopesWindow.ShowSourceVideoColors &&
										  CurrentScopesWindow.Color.NetColor.Equals(Brushes.White.Color);
				BlueMenuItem.IsChecked = !CurrentScopesWindow.ShowSourceVideoColors &&
										 CurrentScopesWindow.Color.NetColor.Equals(Brushes.DeepSkyBlue.Color);
				GreenMenuItem.IsChecked = !CurrentScopesWindow.ShowSourceVideoColors &&
										  CurrentScopesWindow.Color.NetColor.Equals(Brushes.Green.Color);
			}

			// Scope items are named with a "scope_" prefix; "scope_program" is checked when the
			// current scopes source is "program", ignoring case.
			foreach (SourceMenuItem menuitem in ScopesMenuItems)
			{
				menuitem.IsChecked = IsoMonitorData.CurrentScopesSource.Equals(menuitem.InternalName.Replace("scope_", ""),
																			   StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// Clicking the already-selected source only closes the menu; otherwise the owner is told
		/// the item's InternalName. Checkmarks are not changed here and are rebuilt on the next
		/// open.
		/// </summary>
		void OnSourceMenuItemClicked(object sender, MouseButtonEventArgs e)
		{
			var sourceName = (sender as SourceMenuItem);
			if (sourceName.IsChecked)
			{
				e.Handled = true; // don't forward
				IsOpen = false;
				return;
			}

			if (SourceSelected != null)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs(sourceName.InternalName));
			}
			e.Handled = true; // don't forward to IsoMonitor
			IsOpen = false;
		}

		/// <summary>
		/// A slot with no path returns without handling the event, so it propagates and the menu
		/// stays open.
		/// </summary>
		protected void OnImageItemClicked(object sender, MouseButtonEventArgs e)
		{
			if ((sender as MenuItem).IsChecked)
			{
				e.Handled = true; // don't forward
				IsOpen = false;
				return;
			}

			var sourceItem = sender as MenuItem;
			if (sourceItem.Tag == null)
			{
				return;
			}

			// The path is stored before SourceSelected fires so the handler can read it from
			// IsoMonitorData.
			IsoMonitorData.ImagePath = sourceItem.Tag as string;

			SelectMenuItem(sourceItem);

			if (SourceSelected != null)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs("image"));
			}
			e.Handled = true; // don't forward to IsoMonitor
			IsOpen = false;
		}

		/// <summary>
		/// Choosing the clock clears any image path, switches the mode and disables Configure;
		/// clicking it when already checked marks the event handled but does not close the menu.
		/// </summary>
		protected void OnClockClicked(object sender, MouseButtonEventArgs e)
		{
			if ((sender as MenuItem).IsChecked)
			{
				e.Handled = true; // don't forward
				return;
			}

			IsoMonitorData.ImagePath = null;

			SelectMenuItem(ClockMenuItem);
			IsoMonitorData.IsoMode = IsoMode.Clock;
			ConfigureMenuItem.IsEnabled = false;

			if (SourceSelected != null)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs("clock"));
			}
			e.Handled = true; // don't forward to IsoMonitor
			IsOpen = false;
		}

		protected void OnSourceMenuItemChecked(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// The sender's check is toggled by hand, then the item's state is copied to the data and
		/// reported as an enabled or disabled key.
		/// </summary>
		private void FullScreenTimecodeClicked(object sender, RoutedEventArgs e)
		{
			if(sender is MenuItem) (sender as MenuItem).IsChecked = !(sender as MenuItem).IsChecked;
			
			IsoMonitorData.IsFullScreenTimecode = FullScreenTimecodeItem.IsChecked;
			
			if (SourceSelected != null && IsoMonitorData.IsFullScreenTimecode)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs("full_timecode_enabled"));
			}
			else if (SourceSelected != null && !IsoMonitorData.IsFullScreenTimecode)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs("full_timecode_disabled"));
			}

			e.Handled = true; // don't forward to IsoMonitor

			IsOpen = false;
		}

		private void FullScreenThumbnailClicked(object sender, RoutedEventArgs e)
		{
			if (sender is MenuItem) (sender as MenuItem).IsChecked = !(sender as MenuItem).IsChecked;

			IsoMonitorData.IsFullScreenThumbnail = FullScreenThumbnailItem.IsChecked;

			if (SourceSelected != null && IsoMonitorData.IsFullScreenThumbnail)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs("full_thumbnail_enabled"));
			}
			else if (SourceSelected != null && !IsoMonitorData.IsFullScreenThumbnail)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs("full_thumbnail_disabled"));
			}

			e.Handled = true; // don't forward to IsoMonitor

			IsOpen = false;
		}

		/// <summary>
		/// Shared by every overlay toggle: after flipping the clicked item, all overlay flags are
		/// copied from their items, so one handler covers any of them.
		/// </summary>
		private void OptionClicked(object sender, RoutedEventArgs e)
		{
			if (sender is MenuItem) (sender as MenuItem).IsChecked = !(sender as MenuItem).IsChecked;

			IsoMonitorData.ShowsAlpha = ShowAlpha.IsChecked;
			IsoMonitorData.ShowsIllegalColors = IllegalColors.IsChecked;
			IsoMonitorData.BlueOnly = BlueOnlyMenuItem.IsChecked;
			IsoMonitorData.HasCheckerboard = Checkerboard.IsChecked;
			IsoMonitorData.HasTallyBorders = TallyBorders.IsChecked;
			IsoMonitorData.HasTitleSafe = TitleSafe.IsChecked;
			IsoMonitorData.Has43Safe = Safe43.IsChecked;
			IsoMonitorData.HasSquareSafe = SafeSquare.IsChecked;
			IsoMonitorData.HasCenterCross = CenterCross.IsChecked;
			IsoMonitorData.ShowsMesClean = MeClean.IsChecked;
			IsoMonitorData.HasVuMeters = VuMeter.IsChecked;
			IsoMonitorData.HasExtraChannelsVuMeters = VuMeterExtra.IsChecked;
			IsoMonitorData.IsTrackingVisible = TrackingMarkers.IsChecked;
			IsoMonitorData.AreHotSpotsVisible = HotSpotMarkers.IsChecked;
			IsoMonitorData.IsHorizontalFlipped = FlipHorz.IsChecked;

			if (RequestPreviewRefresh != null)
			{
				RequestPreviewRefresh(this, EventArgs.Empty);
			}

			e.Handled = true; // don't forward to IsoMonitor

			IsOpen = false;
		}

		/// <summary>
		/// Raises ScopesChanged with the chosen trace colour; the first argument is false only for
		/// the full-colour item, which keeps the default colour value.
		/// </summary>
		private void WfmColorClicked(object sender, MouseButtonEventArgs e)
		{
			if ((sender as MenuItem).IsChecked)
			{
				IsOpen = false;
				e.Handled = true; // don't forward
				return;
			}

			Color color = Color.FromRgb(255, 255, 255);
			var isFullQuality = false;

			if (sender == OrangeMenuItem)
			{
				color = Brushes.Orange.Color;
			}
			else if (sender == BlueMenuItem)
			{
				color = Brushes.DeepSkyBlue.Color;
			}
			else if (sender == GreenMenuItem)
			{
				color = Brushes.Green.Color;
			}
			else if (sender == GreenMenuItem)
			{
				color = Brushes.White.Color;
			}
			else if (sender == FullColorMenuItem)
			{
				isFullQuality = true;
			}

			if (ScopesChanged != null)
			{
				ScopesChanged(this, new ScopeDataChangedEventArgs(!isFullQuality, color));
			}

			e.Handled = true; // don't forward to IsoMonitor
			IsOpen = false;
		}

		/// <summary>
		/// Only raises RequestOpenConfig; opening the configuration is left to the subscriber.
		/// </summary>
		private void Configure_Input(object sender, EventArgs e)
		{
			if (RequestOpenConfig != null)
			{
				RequestOpenConfig(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Scope sources behave like radio buttons among themselves only; the source items in
		/// MonitorMenuItems are not touched.
		/// </summary>
		private void WfmSourceClicked(object sender, MouseButtonEventArgs e)
		{
			var sourceName = (sender as SourceMenuItem);
			if (sourceName.IsChecked)
			{
				e.Handled = true; // don't forward
				IsOpen = false;
				return;
			}
			else
			{
				// Update the UI of the ContextMenu
				foreach (var item in ScopesMenuItems)
				{
					item.IsChecked = item == sourceName;
				}
			}

			if (SourceSelected != null)
			{
				SourceSelected(this, new IsoSourceChangedEventArgs(sourceName.InternalName));
			}
			e.Handled = true; // don't forward to IsoMonitor
			IsOpen = false;
		}

		#endregion

		#region Helper Function

		/// <summary>
		/// Radio selection across monitor, image and clock items; passing null unchecks all of
		/// them.
		/// </summary>
		private void SelectMenuItem(MenuItem newSelection)
		{
			foreach (var mi in MonitorMenuItems)
			{
				mi.IsChecked = mi ==
					newSelection;
			}

			foreach (var item in ImageMenuItems)
			{
				item.IsChecked = item == newSelection;
			}

			if (ClockMenuItem != null)
			{
				ClockMenuItem.IsChecked = ClockMenuItem == newSelection;
			}
		}

		/// <summary>
		/// Uses the same flat order as GetMenuItemIndex for monitor and image items; the clock is
		/// checked for any index of 50 or more.
		/// </summary>
		private void SelectMenuItem(Int32 index)
		{
			var i = 0;
			foreach (var mi in MonitorMenuItems)
			{
				mi.IsChecked = index == i++;
			}

			foreach (var item in ImageMenuItems)
			{
				item.IsChecked = index == i++;
			}

			if (ClockMenuItem != null)
			{
				ClockMenuItem.IsChecked = (index >= 50);
			}
			
		}

		/// <summary>
		/// Chooses the checkmark from the monitor's state: an existing image file in image mode,
		/// the clock in clock mode, otherwise the source item matching IsoSource. An image path not
		/// among the recent slots leaves checkmarks unchanged.
		/// </summary>
		private void SelectSourceMenuItem()
		{
			if (!string.IsNullOrEmpty(IsoMonitorData.ImagePath) &&
				File.Exists(IsoMonitorData.ImagePath) && IsoMonitorData.IsoMode == IsoMode.Image)
			{
				foreach (var item in ImageMenuItems)
				{
					var path = (string)item.Tag;
					if (path == IsoMonitorData.ImagePath)
					{
						SelectMenuItem(item);
						break;
					}
				}
			}
			else if (IsoMonitorData.IsoMode == IsoMode.Clock)
			{
				SelectMenuItem(ClockMenuItem);
			}
			else
			{
				foreach (var item in MonitorMenuItems)
				{
					// If the monitor's switcher index has no column, no source item is checked.
					Column column = ColumnList.GetColumnList().GetColumn(IsoMonitorData.SwitcherIoIndex);
					if (column != null)
					{
						if (IsoMonitorData.IsoSource == IsoSource.Output)
						{
							// Output items are one-based, so IsoSourceIndex 0 matches "output1",
							// and only outputs that IsOutputIndependent reports for that index are
							// matched.
							if (Constants.IsOutputIndependent((IsoMonitorData.IsoSourceIndex)) && item.InternalName.Equals("output" + (IsoMonitorData.IsoSourceIndex + 1)))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.Crosspoint)
						{
							if (item.InternalName.Equals("crosspoint" + (IsoMonitorData.IsoSourceIndex + 1)))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.BusRow)
						{
							if (item.InternalName.Equals(column.Id, StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.Preview)
						{
							if (item.InternalName.Equals("preview", StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.Program)
						{
							if (item.InternalName.Equals("program", StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.ColorGroup)
						{
							// Colour-group items are named "#" plus the IsoColorGroup name of
							// IsoSourceIndex, compared without case.
							if (item.InternalName.Replace("#", "").Equals(((IsoColorGroup)IsoMonitorData.IsoSourceIndex).ToString(), StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.ProgramClean)
						{
							if (item.InternalName.Equals("program_clean", StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.MePreview)
						{
							if (item.InternalName.Equals("me_preview", StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
						else if (IsoMonitorData.IsoSource == IsoSource.MeFollow)
						{
							if (item.InternalName.Equals("me_follow", StringComparison.OrdinalIgnoreCase))
							{
								SelectMenuItem(item);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When enabled is true the menu is in scope mode: source menus and overlays are hidden and
		/// scope menus shown. Configuration settings then narrow framebuffer, ME and extra output
		/// visibility further.
		/// </summary>
		private void EnableScopesMenus(bool enabled)
		{
			Visibility waveformBusSelection = Visibility.Collapsed;
			Visibility scopesVisibility = Visibility.Collapsed;
			Visibility sourcesEnabled = Visibility.Visible;
			Visibility fbEnabled = FrameWork.Versions.CLR.Access.Setting("/features/supports_framebuffers").Equals("false")
											   ? Visibility.Collapsed
											   : Visibility.Visible;
			Visibility meVisibility = FrameWork.Versions.CLR.Access.Setting("/iso_monitors/mes").Equals("false")
											   ? Visibility.Collapsed
											   : Visibility.Visible;

			Visibility extraGfx = FrameWork.Versions.CLR.Access.Setting("/iso_monitors/all_outputs").Equals("false")
											   ? Visibility.Collapsed
											   : Visibility.Visible;

			if (enabled)
			{
				scopesVisibility = Visibility.Visible;
				sourcesEnabled = Visibility.Collapsed;
				fbEnabled = Visibility.Collapsed;
				meVisibility = Visibility.Collapsed;


				// The scope source submenu appears only in scope mode and only when waveform bus
				// selection is turned on.
				if (FrameWork.Versions.CLR.Access.Setting("/features/waveform_bus_selection").Equals("true",
																									 StringComparison.
																										 OrdinalIgnoreCase))
				{
					waveformBusSelection = Visibility.Visible;
				}

				// For switcher index 2, or a monitor already following a bus, the followed bus is
				// derived from the scopes source: "preview" and "program" map to those buses and
				// any other source stops following.
				if (IsoMonitorData.SwitcherIoIndex == 2 || IsoMonitorData.BusFollowing != IsoBus.None)
				{
					if (IsoMonitorData.CurrentScopesSource.Equals("preview"))
					{
						IsoMonitorData.BusFollowing = IsoBus.Preview;
					}
					else if (IsoMonitorData.CurrentScopesSource.Equals("program"))
					{
						IsoMonitorData.BusFollowing = IsoBus.Program;
					}
					else
					{
						IsoMonitorData.BusFollowing = IsoBus.None;
					}
				}
				else if (IsoMonitorData.SwitcherIoIndex == 0)
				{
					IsEnabled = true;
				}
				else if (IsoMonitorData.SwitcherIoIndex == 1)
				{
					IsEnabled = true;
				}
			}
			else
			{
				IsEnabled = true;
			}

			var gfxVisibility = sourcesEnabled;

			// Without dynamic workspaces the source menus stay hidden in every mode.
			if (FrameWork.Versions.CLR.Access.Setting("/features/dynamic_workspaces").Equals("false"))
			{
				gfxVisibility = Visibility.Collapsed;
				fbEnabled = Visibility.Collapsed;
				meVisibility = Visibility.Collapsed;
			}

			OutputsMenu.Visibility = gfxVisibility;
			CamerasMenu.Visibility = gfxVisibility;
			MediaMenu.Visibility = gfxVisibility;
			FbMenu.Visibility = fbEnabled;
			MeMenu.Visibility = meVisibility;

			FollowMenu.Visibility = gfxVisibility;
			ImagesMenu.Visibility = gfxVisibility;
			ClockMenuItem.Visibility = gfxVisibility;

			OverlaysMenu.Visibility = sourcesEnabled;

			// Some items don't have separators
			RegSeparator1.Visibility = gfxVisibility;
			RegSeparator2.Visibility = sourcesEnabled;

			MeItem.Visibility = extraGfx;
			MeFollowItem.Visibility = extraGfx;
			Output1.Visibility = extraGfx;
			Output2.Visibility = extraGfx;
			// Clean program needs both the all-outputs setting and visible source menus.
			ProgClean.Visibility = (extraGfx == Visibility.Visible && gfxVisibility == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
			ProgItem.Visibility = gfxVisibility;
			PrevItem.Visibility = gfxVisibility;

			MeItemScopes.Visibility = extraGfx;
			MeFollowItemScopes.Visibility = extraGfx;
			ProgCleanScopes.Visibility = extraGfx;
			Output1Scopes.Visibility = extraGfx;
			Output2Scopes.Visibility = extraGfx;
			Output3Scopes.Visibility = extraGfx;
			Output4Scopes.Visibility = extraGfx;

			var items = new MenuItem[,]
			{
				{ Output1,Output1Scopes},
				{ Output2,Output2Scopes},
				{ Output3,Output3Scopes},
				{ Output4,Output4Scopes},
				{ Output5,Output5Scopes},
			};
			
			// Output rows at or beyond the network output count are hidden in both lists; with two
			// network outputs, Output3 to Output5 and their scope twins are collapsed, overriding
			// the extra-output setting above.
			for (int i = Constants.NumberOfNetworkOutputs; i < items.GetLongLength(0); i++)
			{
				for (int j = 0; j < items.GetLongLength(1); j++)
				{
					if (items[i,j] != null)
					{
						items[i, j].Visibility = Visibility.Collapsed;
					}
				}
			}

			// Scope preview has no signal colour choice.
			SignalColorMenu.Visibility = IsoMonitorData.ScopeType == ScopeType.ScopePreview ? Visibility.Collapsed : scopesVisibility;

			ScopesSourceMenu.Visibility = waveformBusSelection;
			ScopesSeparator1.Visibility = waveformBusSelection;
		}

		/// <summary>
		/// Runs after EnableScopesMenus so the framebuffer menu stays hidden when the product lacks
		/// framebuffers.
		/// </summary>
		private void ProcessVersioning()
		{
			if (FrameWork.Versions.CLR.Access.Setting("/features/supports_framebuffers").Equals("false"))
			{
				FbMenu.Visibility = Visibility.Collapsed;
			}
		}

		#endregion

		#region Recent Menu Implementation

		/// <summary>
		/// Opens a still-store browser; the chosen file arrives asynchronously in
		/// FileBrowserChanged. Each click creates and subscribes a new controller.
		/// </summary>
		private void OnBrowseClicked(object sender, RoutedEventArgs e)
		{
			var filebrowserController = new XDFileBrowserController();
			filebrowserController.OnFileBrowserChanged += new XDFileBrowserController.OnFileBrowserHandler(FileBrowserChanged);
			filebrowserController.OpenFileBrowser(XDFileBrowserController.XDBrowserMode.StillStore_ISOMonitor);
		}

		/// <summary>
		/// Accepts only a single selected asset that exists on disk; errors are logged as debug
		/// messages, and the main window regains focus in every case.
		/// </summary>
		private void FileBrowserChanged(object s, XDFileBrowserController.FileBrowserChangedEventArgs e)
		{
			if (!string.IsNullOrEmpty(e.Error))
			{
				NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + e.Error, PriorityLevel.FOR_DEBUGGING);
			}

			if (e.ListOfAssets.Count() == 1 && File.Exists(e.ListOfAssets.FirstOrDefault().Uri.LocalPath))
			{
				// Update the file paths list
				m_RecentImagePaths.Insert(0, e.ListOfAssets.FirstOrDefault().Uri.LocalPath);
				List<string> distinctImagePaths = m_RecentImagePaths.Distinct().ToList();
				m_RecentImagePaths.Clear();
				distinctImagePaths.ForEach(m_RecentImagePaths.Add);

				while (m_RecentImagePaths.Count > 5)
				{
					m_RecentImagePaths.Remove(m_RecentImagePaths.Last());
				}

				// Persists the list to the same session keys the static constructor reads.
				for (int i = 0; i < m_RecentImagePaths.Count; i++)
				{
					SessionHandler.GetSessionHandler().
						SetAttribute("IsoMonitorImagePaths" + i.ToString(), m_RecentImagePaths[i], false);
				}

				// So that nothing is selected
				SelectMenuItem(null);

				// Fill the Recent Menu
				var count = 0;

				foreach (var item in ImageMenuItems)
				{
					if (m_RecentImagePaths.Count() > count)
					{
						item.Tag = m_RecentImagePaths.ElementAt(count);
						item.Header = Path.GetFileName(m_RecentImagePaths.ElementAt(count));
						// The first slot holds the newly chosen file, so it is checked and sent to
						// the monitor as the image source.
						item.IsChecked = count == 0;
						item.Visibility = Visibility.Visible;

						// If item has been selected, send signal
						if (item.IsChecked)
						{
							IsoMonitorData.ImagePath = item.Tag as string;
							if (SourceSelected != null)
							{
								SourceSelected(this, new IsoSourceChangedEventArgs("image"));
							}
						}
					}
					else
					{
						item.Visibility = Visibility.Collapsed;
					}

					if (++count >= 5)
					{
						break;
					}
				}

				ImagesSeparator.Visibility = m_RecentImagePaths.Count() == 0 ? Visibility.Collapsed : Visibility.Visible;
			}

			Application.Current.MainWindow.Focus();
		}
		
		#endregion
	}
}
