/*
 * Builds the main live window: sets the thread culture, loads the launcher configuration,
 * initialises the session and user handlers, wires the data-link shortcuts, and blocks until the
 * input configuration is ready. It then builds the source catalog from fixed output and delegate
 * sources plus the switcher columns grouped by column type, and registers it as the connections
 * service. The product type and the switcher versioning flags choose which tabs and pane layout
 * are shown before the switcher is constructed. A top bar is picked by the branding setting, and
 * the window ends hidden. A handler passes default-output changes to the first HLC100 control in
 * the switcher area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Video.Launcher;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using Modules.UI.Importing;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Controls;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Ext;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Services;
using Components.UI.VideoControls;
using SwitcherVersioning = Components.UI.Switcher.Entities.Versioning;

namespace Modules.UI
{
	public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
	{
		public TCHDLive()
		{
			// This runs before the design-mode check, so the culture is added in the designer as
			// well as at run time.
			WpfUtilities.AddCulture("ug");

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// Passing false ignores user overrides, so number and date formatting stay fixed
				// for this thread whatever the machine's regional settings are.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
				// What the set-up reads from here on: the window's model (the launcher's folders, display settings,
				// network outputs), the launcher's configuration (sessions folder, session name and tag), the web
				// server's pages, the previews as they attach, and the trigger sent to the scheduler when a source
				// becomes visible or hidden.
				_TcModel = new TcModel();
				_launcherConfiguration = new Framework.UI.Video.Launcher.Configuration("Launcher.configuration");
				_pgDict = new Framework.UI.Video.WebServer.PageDictionary();
				m_PreviewRECTS = new List<OpenGLPreview>();
				xeScheduler = new System.Xml.Linq.XElement("scheduler_trigger", new System.Xml.Linq.XAttribute("name", "source_visibility"));
				InitFC3Servers();

				Application.Current.Properties["build_number"] = BuildNumber.GetBuildNumber();

				// Finds the first directory whose tag is "sessions", ignoring case, and takes its
				// first path. First() throws if no directory has that tag or if it has no paths,
				// and the constructor stops there.
				string sessionsPath = _launcherConfiguration.Directories
					.Where(dir => "sessions".Equals(dir.Tag, StringComparison.OrdinalIgnoreCase))
					.First().Paths.First();
				Application.Current.Properties["Session"] = _launcherConfiguration.SessionName;
				Application.Current.Properties["SessionTag"] = _launcherConfiguration.SessionTag;

				SessionHandler.GetSessionHandler().InitSessionHandler(sessionsPath, true);
				UserHandler.GetUserHandler().InitUserHandler();

				Shortcuts.GetShortcuts().AttachToShortcut("set_datalink", new EventHandler<ShortcutEventArgs>(ProcessSetDataLinkShortcut));
				Shortcuts.GetShortcuts().AttachToShortcut("datalink_set", new EventHandler<ShortcutEventArgs>(ProcessDataLinkSetShortcut));
				Shortcuts.GetShortcuts().AttachToShortcut("remove_datalink_key", new EventHandler<ShortcutEventArgs>(ProcessRemoveDataLinkKeyShortcut));

				// This is started on the thread pool and is not awaited, so the rest of the
				// constructor runs while it is still in progress.
				Task.Run(() => InitIxteZoSession());
			}

			// Unlike the set-up above, this subscription also happens in design mode.
			Shortcuts.GetShortcuts().UpdateStateWebPage += OnUpdateStateWebPage;

			// This polls every 10 ms and blocks the calling thread until the input configuration
			// is set up, so the column list read next reflects that configuration.
			while (!InputConfiguration.HasSetupInputConfig)
				Thread.Sleep(10);

			m_ColumnList = ColumnList.GetColumnList();
			InitExternalSourceControllers();

			// Four fixed output sources are usable as Routable and Mixer, and the two delegate
			// sources below as Routable and Keyer. Each category keeps its own array, and the flat
			// source list collects them all.
			Components.UI.Services.Entities.SourceCategory output_cat = new Components.UI.Services.Entities.SourceCategory("Outputs");
			Components.UI.Services.Entities.Source pgm_src = new Components.UI.Services.Entities.Source("Program Out", output_cat,
				SourceUsage.Routable | SourceUsage.Mixer);
			Components.UI.Services.Entities.Source pgm_cln_src = new Components.UI.Services.Entities.Source("Program Clean", output_cat,
				SourceUsage.Routable | SourceUsage.Mixer);
			Components.UI.Services.Entities.Source preview_src = new Components.UI.Services.Entities.Source("Preview", output_cat,
				SourceUsage.Routable | SourceUsage.Mixer);
			Components.UI.Services.Entities.Source preview_lk_ahd_src = new Components.UI.Services.Entities.Source("Preview Look Ahead", output_cat,
				SourceUsage.Routable | SourceUsage.Mixer);
			output_cat.Sources = new Components.UI.Services.Entities.Source[] { pgm_src, pgm_cln_src, preview_src, preview_lk_ahd_src };

			Components.UI.Services.Entities.SourceCategory delegate_cat = new Components.UI.Services.Entities.SourceCategory("Output Delegates");
			Components.UI.Services.Entities.Source delegate_follow_1 = new Components.UI.Services.Entities.Source("Follow 1", delegate_cat,
				SourceUsage.Routable | SourceUsage.Keyer);
			Components.UI.Services.Entities.Source delegate_follow_2 = new Components.UI.Services.Entities.Source("Follow 2", delegate_cat,
				SourceUsage.Routable | SourceUsage.Keyer);
			delegate_cat.Sources = new Components.UI.Services.Entities.Source[] { delegate_follow_1, delegate_follow_2 };

			List<ISourceCategory> allcategories = new List<ISourceCategory>();
			allcategories.Add(output_cat);
			allcategories.Add(delegate_cat);

			List<ISource> allsources = new List<ISource>();
			allsources.AddRange(output_cat.Sources);
			allsources.AddRange(delegate_cat.Sources);

			// Special1 and Special2 both map to "Media Players". The loop makes one category
			// object per key, so two categories share that name and only their Tag (the column
			// type) tells them apart.
			var columnTypeToCategoryMap = new Dictionary<ColumnType, string>
			{
				{ColumnType.Program, "Inputs"},
				{ColumnType.Network, "Network"},
				{ColumnType.Special2, "Media Players"},
				{ColumnType.Special1, "Media Players"},
				{ColumnType.Aux, "Mix Effects"},
				{ColumnType.Virtual, "Buffers"},
				{ColumnType.BlackGarden, "Other"},
			};

			foreach (ColumnType columntype in columnTypeToCategoryMap.Keys)
			{
				string category_name = columnTypeToCategoryMap[columntype];
				Components.UI.Services.Entities.SourceCategory category = new Components.UI.Services.Entities.SourceCategory(category_name);
				category.Tag = columntype;
				allcategories.Add(category);
				var categorySources = new List<ISource>();
				// Each matching column gets its category set and is added both to the category and
				// to the flat list. Columns whose type has no key in the map get no category and
				// stay out of the connections service.
				ControlsHelper.ForEach(m_ColumnList.Where(col => col.Type == columntype), column =>
				   {
					   column.SourceCategory = category;
					   categorySources.Add(column);
					   allsources.Add(column);
				   });
				category.Sources = categorySources.ToArray();
			}

			Components.UI.Switcher.ColumnList.AutoColorUpdated += UpdateConfigPanelAutocolor;

			// ToArray copies the lists, so the service holds the sources and categories as they
			// are at this point.
			ConnectionsService cs = new ConnectionsService(allsources.ToArray(), allcategories.ToArray(), null, null);
			ServiceResolver.Register<IConnectionsService>(cs);

			// The window registers itself as the service before InitializeComponent, so callers
			// that resolve it here see no XAML elements yet.
			ServiceResolver.Register<ITCHDLiveService>(this);
			TranscoderService.Initialize();
			Switcher.SwitcherViewModelsCreated += Switcher_SwitcherViewModelsCreated;

			ProductType ptype = Access.ProductType();
			_isHLC100 = ptype == ProductType.HLC100;
			_isXD410 = ptype == ProductType.XD410;
			_isXD460 = ptype == ProductType.XD460;
			_isXD860 = ptype == ProductType.XD860;
			_isXD8000 = ptype == ProductType.XD8000;
			// This flag is set for either of two product types, or when the /product/name setting
			// matches "TC1MINI" ignoring case, whatever the product type is.
			_isTC1MINI = (ptype == ProductType.HLC125 || ptype == ProductType.TCXD300 || string.Equals(Access.Setting("/product/name"), "TC1MINI", StringComparison.OrdinalIgnoreCase));
			_isVMC1 = ptype == ProductType.VMC1;
			_isTC1 = ptype == ProductType.TC1;

			// This is the default tab brush. Only the non-simple product branch below replaces it.
			SwitcherTabColor = new BrushConverter().ConvertFrom("#FF60352C") as Brush;

			// This has to come before any use of the XAML-named elements below (Undo, Redo, the
			// tabs, the switcher area).
			InitializeComponent();

			if (SwitcherVersioning.SwitcherUndo)
			{
				Switcher.BtnExpanderUndo = Undo;
				Switcher.BtnExpanderRedo = Redo;
			}

			// The simple-UI check comes first. When it is set, the product branch below is skipped
			// even for those product types, so the default tab brush and pane set-up stay in
			// place.
			if (SwitcherVersioning.SimpleUI)
			{
				bool isTC1 = (ptype == ProductType.TC1);

				if (isTC1)
				{
					// simple tabs
					ParentTabControl_SimpleTabs.Visibility = Visibility.Visible;
					Show_Tab.Visibility = Visibility.Collapsed;
					// The simple tab content loads only after the tab control has been made
					// visible.
					LoadSimpleTab();
				}
				else if (_isHLC100) {
					Undo_Redo_grid.Visibility = Visibility.Collapsed;
					Simple_Tab.Visibility = Visibility.Collapsed;
					Standard_Tab.Visibility = Visibility.Collapsed;
					Show_Tab.Visibility = Visibility.Collapsed;
					Standard_border.Visibility = Visibility.Collapsed;
					Main_Switcher_Area.Height = 138;
					MEPane_Tabs_grid.Visibility = Visibility.Collapsed;
                    SetupHLC100PaneView();
				}
				else
				{
					Show_Tab.Visibility = Visibility.Collapsed;
				}
			}
			else if (_isXD410 || _isXD460 || _isXD860 || _isXD8000 || _isTC1MINI)
			{
				SwitcherTabColor = new BrushConverter().ConvertFrom("#FF282828") as Brush;
				Simple_Tab.Visibility = Visibility.Collapsed;
				Show_Tab.Visibility = Visibility.Collapsed;
				SetupMainSwitcherPaneView();
			}
			else
			{
				SetupMainSwitcherPaneView();
			}

			// Runs after the pane view and tab visibility are chosen, and before the top bar is
			// added.
			Switcher.Construct();

			// When the branding setting matches, ignoring case, the static DefaultOutputChanged
			// event is wired to this window's handler and that top bar type is used. Any other
			// value, including a missing one, falls back to the other top bar.
			if (string.Equals("lorvolin", Access.Setting("/product/branding"), StringComparison.OrdinalIgnoreCase))
			{
				LorvolinTopBar.DefaultOutputChanged += new EventHandler<DefaultOutputChangedEventArgs>(TopBar_DefaultOutputChanged);
				TopBarControl = new LorvolinTopBar();
			}
			else
				TopBarControl = new ZennoniaTopBar();

			GridForTopBar.Children.Add(TopBarControl);

			// Set only once the top bar is in the visual tree, so code that checks this flag can
			// rely on the named elements and the top bar existing.
			IsXamlInitialized = true;

			// The constructor leaves the window hidden.
			this.Hide();

			TCXDLiveTab.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			TCXDLiveTab.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
		}

		/// <summary>
		/// Only the first HLC100 child of the switcher area is updated, with the output's
		/// ToString() text. The count check means FirstOrDefault never returns null here, and when
		/// there is no such child the event is ignored.
		/// </summary>
		private void TopBar_DefaultOutputChanged(object sender, DefaultOutputChangedEventArgs e)
		{
			if (Main_Switcher_Area.Children.OfType<HLC100>().Count() != 0)
			{
                HLC100 hlc100 = Main_Switcher_Area.Children.OfType<HLC100>().FirstOrDefault();
                hlc100.DefaultOutputSource = e.DefaultOutput.ToString();
			}
		}
	}
}
