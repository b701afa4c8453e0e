/*
 * Builds a workspace selector for an ItemsControl from a XAML file of ControlTemplate layouts, and
 * applies the chosen layout to that control. The constructor reads the layouts into a
 * ResourceDictionary. It also reparses the same file as XML to learn the key order, then fills the
 * given context menu with one checkable item per slot and, unless dynamic workspaces are set to
 * "false", a Presets submenu. Checking a slot, whether by menu, shortcut or LoadSavedSlot, goes
 * through OnSlotChecked to SelectedInterfaceSlot and LoadTemplate. LoadTemplate swaps the
 * template, restores splitter ratios from session attributes and gives every ContentPresenter a
 * new IsoMonitorData. A second, optional dictionary supplies tall variants, used while the area's
 * width-to-height ratio is at most MaxTallAspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Xml.Linq;
using Framework.UI;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.IsoMonitors;
using Components.UI.Shortcuts;
using Components.UI.Switcher;

using FrameWork.Versions.CLR;

using MenuItem = System.Windows.Controls.MenuItem;
using Application = System.Windows.Application;
using Setting = FrameWork.Versions.CLR.Access;
using Framework.UI.Localization;

using Framework.UI.CustomWindows;

namespace Modules.UI
{
	/// <summary>
	/// Interaction logic for WorkspaceManager.
	/// </summary>
	public class WorkspaceManager : IsoManager
	{
		///<summary> Max icon height for workspace icons. </summary>
		public const int MaxWorkspaceIconHeight = 35;

		///<summary> Max icon width for workspace icons. </summary>
		public const int MaxWorkspaceIconWidth = 80;

		///<summary> Max aspect ratio for tall workspace. </summary>
		public const double MaxTallAspect = 3.2;

		/// <summary> Gets or sets the interface slots for the different selection layouts of the interface area. </summary>
		/// <value> The list of the different possible slots. </value>
		public List<Slot> InterfaceSlots { get; set; }

		/// <summary> Gets or sets DWM Manager. </summary>
		/// <value> DWM Manager. </value>
		public DwmManager TheDwmManager { get; set; }

		/// <summary>
		/// Backing flag for IsEnabled; it starts true, and the setter pushes each new value to the
		/// slot menu items.
		/// </summary>
		private bool _isEnabled = true;
		/// <summary> Gets or sets whether the workspace manager contextMenu is enabled. </summary>
		/// <value> Whether the workspace manager contextMenu is enabled. </value>
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
				// Only the per-slot items in m_slots are switched; the header item and the Presets
				// submenu keep their own state.
				foreach (MenuItem menu in m_slots)
				{
					menu.IsEnabled = _isEnabled;
				}
			}
		}

		/// <summary>
		/// Starts false; the constructor and OnInterfaceAreaSizeChanged recompute it from the
		/// interface area's aspect ratio.
		/// </summary>
		private bool _TallMode = false;

		/// <summary> Gets or sets whether the tall workspace templates are used. </summary>
		/// <value> Whether the tall workspace templates are used. </value>
		public bool TallMode
		{
			get
			{
				return _TallMode;
			}

			set
			{
				// The layout is reloaded only on a real change, and with keepSerializedSources
				// true, so monitor sources and splitter ratios survive the switch between tall and
				// normal templates.
				if (_TallMode != value)
				{
					_TallMode = value;
					// During the constructor no slot is selected yet, so setting TallMode there
					// only records the flag.
					if (SelectedInterfaceSlot != null && !string.IsNullOrEmpty(SelectedInterfaceSlot.TemplateKey))
						LoadTemplate(true, SelectedInterfaceSlot.TemplateKey);
				}
			}
		}

		/// <summary>
		/// Star sizes of the two rows or columns around each splitter, as the template defines
		/// them. They are captured whenever a different template is applied, and are used by
		/// presets and by double-click resets.
		/// </summary>
		private Dictionary<GridSplitter, Pair<double, double>> m_splitterDefaults = new Dictionary<GridSplitter, Pair<double, double>>();

		/// <summary>
		/// Slot menu items in creation order; position i carries the letter 'a' + i in its Tag.
		/// Slots without a template key get no item, so this list can be shorter than
		/// InterfaceSlots.
		/// </summary>
		private List<MenuItem> m_slots = new List<MenuItem>();
		private ItemsControl m_Interface = null;
		private MenuItem m_ContextMenu = null;
		private MenuItem m_PresetsMenu = null;
		private Slot m_SelectedSlot = null;

		/// <summary>
		/// Main layout dictionary, loaded from templateResourcesUri; it also supplies every menu
		/// and preset icon.
		/// </summary>
		private ResourceDictionary m_ResourceDictionary = null;
		/// <summary>
		/// Tall layout dictionary; null when no tall URI was given, in which case TallMode never
		/// changes which template is used.
		/// </summary>
		private ResourceDictionary m_TallResourceDictionary = null;

		/// <summary>
		/// x:Key values of every ControlTemplate element in the order they appear in the XAML file.
		/// This gives the positional order that the dictionary's Keys collection does not, and it
		/// is used to assign default layouts by slot position.
		/// </summary>
		List<string> m_SortedDictionaryKeys = new List<string>();

		/// <summary> Gets slot container. </summary>
		/// <value> Slot container. </value>
		public ItemsControl Container
		{
			get
			{
				return m_Interface;
			}
		}

		/// <summary> Gets or sets the selected interface slot. </summary>
		/// <value> The selected interface slot. </value>
		public Slot SelectedInterfaceSlot
		{
			get
			{
				return m_SelectedSlot;
			}
			set
			{
				m_SelectedSlot = value;
				// The value must be non-null, because its TemplateKey is read here; the template
				// is loaded keeping saved monitor sources and splitter ratios.
				LoadTemplate(true, SelectedInterfaceSlot.TemplateKey);

				// The stored number is the slot's position in InterfaceSlots, and LoadSavedSlot
				// reads it back on the next run.
				session.SetAttribute(m_Name + "_selectedslot", SelectedInterfaceIndex.ToString(), "workspaces", false);
			}
		}

		/// <summary> Gets the selected interface index. </summary>
		/// <value> The selected interface index. </value>
		public int SelectedInterfaceIndex
		{
			get
			{
				// Matches by reference; returns -1 when no slot is selected or the selected one is
				// not in the list.
				for (int i = 0; i < InterfaceSlots.Count; i++)
				{
					Slot slot = InterfaceSlots[i];
					if (slot == SelectedInterfaceSlot) return i;
				}
				return -1;
			}
		}

		/// <summary>
		/// Returns the key at that position in file order, or null when the index is outside the
		/// list. For example, with four templates index 3 gives the fourth key and index 4 gives
		/// null.
		/// </summary>
		private string GetTemplateKeyAtIndex(int index)
		{
			string templateKey = null;
			for (int i = 0; i < m_SortedDictionaryKeys.Count(); i++)
			{
				if (i == index)
				{
					templateKey = m_SortedDictionaryKeys[i];
					break;
				}
			}

			return templateKey;
		}

		/// <summary>
		/// Width-to-height ratio used to size the offscreen layout preview and its Viewbox in
		/// GetIcon.
		/// </summary>
		private double m_IconAspect = 0;
		/// <summary>
		/// While true, checking a slot forwards the selection to the "select_workspace" macro. The
		/// shortcut handler clears it so that a selection arriving from the macro is not echoed
		/// back, and OnSlotChecked sets it true again when it finishes.
		/// </summary>
		private bool m_IsSpoofingShortcuts = true;

		private string m_Name = null;

		/// <summary>
		/// Shared session store that keeps the selected slot index and the splitter ratios.
		/// </summary>
		private SessionHandler session = SessionHandler.GetSessionHandler();

		/// <summary> Initializes a new instance of the WorkspaceManager class. </summary>
		/// <param name="interfaceArea"> The interface area. </param>
		/// <param name="contextMenu">The context menu.</param>
		/// <param name="iconAspect">The width-to-height aspect ratio of the created icons.</param>
		/// <param name="name">The unique workspace naming prefix.</param>
		/// <param name="displayName">The display name of the workspace.</param>
		/// <param name="templateResourcesUri">The URI of the Xaml resource file containing workspace templates.</param>
		/// <param name="dwmManager">The DWMManager object. May be null. </param>
		/// <param name="numSlots">The number of workspaces to take from the Xaml resource file; -1 to take all defined workspaces.</param>
		/// <param name="tallResourcesUri">The URI of the Xaml resource file containing tall workspace templates. If not specified, tall monitors are not considered.</param>
		public WorkspaceManager(ItemsControl interfaceArea, MenuItem contextMenu, double iconAspect, string name, string displayName, Uri templateResourcesUri, DwmManager dwmManager, int numSlots, Uri tallResourcesUri = null)
		{
			// Before the first layout pass ActualHeight is 0, so TallMode keeps its default until
			// SizeChanged fires. For example, 1200x400 gives 3.0, which is at most 3.2 and so
			// tall, while 1920x500 gives 3.84 and stays normal.
			if (!double.IsNaN(interfaceArea.ActualHeight) && interfaceArea.ActualHeight > 0)
				TallMode = interfaceArea.ActualWidth / interfaceArea.ActualHeight <= MaxTallAspect;
			// Later resizes recompute TallMode, which reloads the current layout when the mode
			// flips.
			interfaceArea.SizeChanged += OnInterfaceAreaSizeChanged;

			TheDwmManager = dwmManager;

			m_Interface = interfaceArea;
			m_ContextMenu = contextMenu;

			InterfaceSlots = new List<Slot>();

			m_Name = name;

			//Get the default selected workspace layouts
			m_ResourceDictionary = new ResourceDictionary() { Source = templateResourcesUri };
			// Without a tall URI the tall dictionary stays null.
			if (tallResourcesUri != null)
				m_TallResourceDictionary = new ResourceDictionary() { Source = tallResourcesUri };

			m_IconAspect = iconAspect;

			StreamResourceInfo info = Application.GetResourceStream(templateResourcesUri);
			// The XAML is read a second time as plain XML only to recover the declaration order of
			// the template keys.
			XElement xElement = XElement.Load(new System.IO.StreamReader(Application.GetResourceStream(templateResourcesUri).Stream));

			// Standard WPF presentation and XAML namespaces, needed to match ControlTemplate
			// elements and their x:Key attributes.
			XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
			XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

			// Picks up ControlTemplate elements at any depth. Each one must carry an x:Key,
			// because Value is read on the attribute without a check.
			foreach (XElement element in xElement.Descendants(presentation + "ControlTemplate"))
			{
				m_SortedDictionaryKeys.Add(element.Attribute(x + "Key").Value);
			}

			// Non-clickable title entry showing the manager's display name above its slots, styled
			// by the "WorkspaceHeaderStyle" resource.
			MenuItem managerName = new MenuItem();
			managerName.Header = displayName;
			managerName.Style = (Style)managerName.FindResource("WorkspaceHeaderStyle");

			m_ContextMenu.Items.Add(managerName);

			//create as many menu items as there are workspace layouts defined in the stylesheet file.
			if (numSlots < 0)
			{
				// Keys.Count counts every resource in the dictionary, not just templates, so extra
				// slots beyond the template count get a null key and no menu item.
				numSlots = m_ResourceDictionary.Keys.Count;
			}

			// Each slot is named by a letter: slot 0 is "a", slot 2 is "c".
			for (int slot = 0; slot < numSlots; slot++)
			{
				char c = 'a';
				c = (char)(c + (ushort)slot);

				//create interface slot.
				InterfaceSlots.Add(new Slot(c.ToString(), m_Name));

				// A key already held by the Slot is kept only when dynamic workspaces are not
				// "false" and that key resolves in the main dictionary. Otherwise the slot takes
				// the template at its own position in file order.
				if (!Setting.Setting("/features/dynamic_workspaces").Equals("false") && !String.IsNullOrEmpty(InterfaceSlots[slot].TemplateKey) && m_ResourceDictionary[InterfaceSlots[slot].TemplateKey] != null)
				{
					//nothing to do.
				}
				else
				{
					//get default layout with increasing index
					InterfaceSlots[slot].TemplateKey = GetTemplateKeyAtIndex(slot);
				}

				// A null key only comes from a position past the last template, and such slots are
				// skipped in the menu.
				if (InterfaceSlots[slot].TemplateKey == null)
				{
					//don't add menu item for non-existent layouts
				}
				else
				{
					//create contextual menu item.
					MenuItem menuItem = new MenuItem();

					// With dynamic workspaces off, the header is the localized template name, or
					// the raw key when no string resource exists. Otherwise it is the upper-case
					// slot letter followed by a layout icon.
					if (Setting.Setting("/features/dynamic_workspaces").Equals("false"))
					{
						menuItem.Header = Framework.UI.Localization.LocalizedString.DoesStringResourceExist(InterfaceSlots[slot].TemplateKey) ? LocalizedString.GetStringResource(InterfaceSlots[slot].TemplateKey) : InterfaceSlots[slot].TemplateKey;
					}
					else
					{

						ControlTemplate ct = m_ResourceDictionary[InterfaceSlots[slot].TemplateKey] as ControlTemplate;

						UIElement icon = AppendStringToIcon(c.ToString().ToUpper(), GetIcon(ct), System.Windows.Controls.Orientation.Horizontal);

						menuItem.Header = icon;
					}

					// The Tag holds the slot letter; OnSlotChecked matches it against Slot.Name to
					// find the slot to select.
					menuItem.Tag = c.ToString();
					m_ContextMenu.Items.Add(menuItem);
					m_slots.Add(menuItem);
					// Click forces the item checked, and Checked performs the selection and the
					// layout load.
					menuItem.IsCheckable = true;

					menuItem.Click += OnSlotClicked;
					menuItem.Checked += OnSlotChecked;
				}
			}

			// If it's enabled, add a hardcoded Presets menu item.
			if (!Setting.Setting("/features/dynamic_workspaces").Equals("false"))
			{
				// Every template in the file is offered here as a one-shot preset that replaces
				// the current slot's layout.
				m_PresetsMenu = new MenuItem();
				m_PresetsMenu.Header = LocalizedString.GetStringResource("LoadDefault");
				m_ContextMenu.Items.Add(m_PresetsMenu);

				int index = -1;
				List<MenuItem> menuItems = new List<MenuItem>();

				// Keys are walked in file order; keys missing from the dictionary or naming a
				// resource that is not a ControlTemplate are skipped.
				foreach (string resource in m_SortedDictionaryKeys)
				{
					//get the control template from this resource name.
					if (!m_ResourceDictionary.Contains(resource)) { continue; }

					object res = m_ResourceDictionary[resource];

					if (!(res is ControlTemplate))
					{
						continue;
					}

					++index;

					//create contextual menu item for this one.
					MenuItem submenu = new MenuItem();

					//create icon from this layout.
					Viewbox icon = GetIcon(res as ControlTemplate);

					string submenuName = LocalizedString.DoesStringResourceExist(resource) ? LocalizedString.GetStringResource(resource) : resource;

					// Icons that GetIcon had to narrow go beside the text with the icon first, and
					// full-width icons go under the text. With aspect 16/9 the icon becomes about
					// 62x35, so it is horizontal; with aspect 4 it stays 80x20, so it is vertical.
					submenu.Header = AppendStringToIcon(submenuName, icon, (icon.Width < MaxWorkspaceIconWidth) ? Orientation.Horizontal : Orientation.Vertical, icon.Width < MaxWorkspaceIconWidth);

					// The Tag holds the template key that OnPresetChecked loads.
					submenu.Tag = resource;
					submenu.IsCheckable = false;
					// Presets are plain commands: they are not checkable and react only to Click.
					submenu.Click += OnPresetChecked;

					menuItems.Add(submenu);
				}

				// Submenu items are attached only after all of them are built.
				foreach (MenuItem submenu in menuItems)
					m_PresetsMenu.Items.Add(submenu);
			}

			// Lets external shortcuts or macros select a slot by "<name>_<letter>".
			Shortcuts.GetShortcuts().AttachToShortcut("select_workspace", OnSelectWorkspaceShortcut);
		}

		///<summary> Loads saved workspace. </summary>
		public void LoadSavedSlot()
		{
			// If the saved index is missing or unparsable, slot 0 is used. An index past the end
			// of the slot menu items also resets to 0.
			string selectedIndex = session.GetAttribute(m_Name + "_selectedslot", "workspaces");
			int index = 0;
			if (!string.IsNullOrEmpty(selectedIndex))
				Int32.TryParse(selectedIndex, out index);

			if (index >= m_slots.Count)
				index = 0;

			// Setting IsChecked raises Checked, which runs OnSlotChecked and loads that layout; at
			// least one slot menu item must exist.
			m_slots[index].IsChecked = true;
		}

		/// <summary>
		/// Expects a value of the form "&lt;manager&gt;_&lt;letter&gt;", using only the last two
		/// tokens. For example, "main_b" selects the second slot when m_Name is "main".
		/// </summary>
		private void OnSelectWorkspaceShortcut(object sender, ShortcutEventArgs e)
		{
			// Values that are null or not strings are ignored.
			if ((e.Value as string) == null)
				return;

			string[] tokens = (e.Value as string).Split('_');

			// A value without an underscore has no manager part and is ignored.
			if (tokens.Count() >= 2)
			{
				string workspaceManagerName = tokens[tokens.Count() - 2];
				string workspaceSlotName = tokens.Last();

				if (workspaceManagerName == m_Name)
				{
					bool done = false;
					for (int i = 0; !done && i < m_slots.Count; i++)
					{
						char c = 'a';
						c = (char)(c + (ushort)i);

						if (workspaceSlotName == c.ToString())
						{
							//ignore macro self update
							m_IsSpoofingShortcuts = false;

							// Checking the item runs OnSlotChecked, which skips sending the macro
							// because the flag was just cleared.
							m_slots[i].IsChecked = true;

							// Stops the scan at the first matching letter.
							done = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// A checkable MenuItem toggles itself before Click is raised, so clicking the current slot
		/// would uncheck it. Forcing it checked keeps one slot checked, and Handled stops the click
		/// from bubbling further up the menu.
		/// </summary>
		private void OnSlotClicked(object sender, RoutedEventArgs e)
		{
			MenuItem clickedMenuItem = (MenuItem)sender;
			clickedMenuItem.IsChecked = true;
			e.Handled = true;
		}

		/// <summary>
		/// Gives the slot items radio-button behaviour and selects the matching Slot. Unchecking
		/// the other items raises Unchecked, not Checked, so this handler does not run again for
		/// them.
		/// </summary>
		private void OnSlotChecked(object sender, RoutedEventArgs e)
		{
			MenuItem checkedMenuItem = (MenuItem)sender;
			int i = 0;

			int validSlotIndex = -1;

			for (int menuItem = 0; menuItem < m_slots.Count; menuItem++)
			{
				MenuItem menu = m_slots[menuItem];
				if (menu == checkedMenuItem)
				{
					// Reports the selection to the macro system as "<name>_<letter>", unless the
					// selection came from that system.
					if (m_IsSpoofingShortcuts)
					{
						char c = 'a';
						c = (char)(c + (ushort)menuItem);

						string workspaceMacroSelectStr = m_Name + "_" + c;
						Shortcuts.GetShortcuts().SendShortcutToMacro("select_workspace", workspaceMacroSelectStr);
					}

					// Position of the checked item in m_slots; i and menuItem always hold the same
					// value here.
					validSlotIndex = i;
				}
				else
				{
					// Every other slot item is cleared so that only one stays checked.
					menu.IsChecked = false;
				}
				i++;
			}

			//set new selected slot.
			foreach (Slot slot in InterfaceSlots)
			{
				// The slot is found by its letter name, while the key repair below uses the menu
				// position as an index into InterfaceSlots.
				if (checkedMenuItem.Tag as string == slot.Name)
				{
					if (validSlotIndex >= 0 && validSlotIndex < InterfaceSlots.Count)
					{
						// A slot whose key is empty or no longer resolves in the main dictionary
						// falls back to the template at its position in file order.
						if (String.IsNullOrEmpty(InterfaceSlots[validSlotIndex].TemplateKey) || m_ResourceDictionary[InterfaceSlots[validSlotIndex].TemplateKey] == null)
						{
							InterfaceSlots[validSlotIndex].TemplateKey = GetTemplateKeyAtIndex(validSlotIndex);
						}
					}

					// The setter loads the layout and stores the slot index in the session.
					SelectedInterfaceSlot = slot;
				}
			}

			// Re-arms macro forwarding for the next selection.
			m_IsSpoofingShortcuts = true;
		}

		/// <summary>
		/// Replaces the current slot's layout with the chosen preset. It passes
		/// keepSerializedSources false, so monitors take their sources from the template's tags and
		/// splitters go back to template sizes where ratios were saved. It needs a selected slot,
		/// since m_SelectedSlot is dereferenced.
		/// </summary>
		private void OnPresetChecked(object sender, RoutedEventArgs e)
		{
			MenuItem checkedMenuItem = (MenuItem)sender;

			ControlTemplate ct = m_ResourceDictionary[checkedMenuItem.Tag] as ControlTemplate;

			// LoadTemplate may pick the tall variant of this key, while the icon below always
			// comes from the main dictionary.
			LoadTemplate(false, (string)checkedMenuItem.Tag);

			// Storing the key means reselecting this slot later brings back the preset instead of
			// its positional default.
			m_SelectedSlot.TemplateKey = (string)checkedMenuItem.Tag;

			// The slot's menu header is rebuilt so its icon shows the new layout.
			m_slots[SelectedInterfaceIndex].Header = AppendStringToIcon(m_SelectedSlot.DisplayName, GetIcon(ct), System.Windows.Controls.Orientation.Horizontal);
		}

		/// <summary>
		/// Applies the template for key to the interface area. It cleans up the old monitors,
		/// restores or resets splitter ratios, then builds one IsoMonitorData per ContentPresenter
		/// in tree order. With keepSerializedSources false, saved monitor sources are discarded and
		/// splitters use their captured defaults.
		/// </summary>
		private void LoadTemplate(bool keepSerializedSources, string key)
		{
			ControlTemplate template = null;
			// The tall variant wins only in tall mode and only when the tall dictionary defines
			// the same key; otherwise the main dictionary is used.
			if (TallMode && m_TallResourceDictionary != null && m_TallResourceDictionary.Contains(key))
				template = m_TallResourceDictionary[key] as ControlTemplate;
			else
				template = m_ResourceDictionary[key] as ControlTemplate;

			// An unknown key leaves the current layout and monitors untouched.
			if (template == null)
				return; // Not found.

			// Compared by reference. Reapplying the same template leaves the captured splitter
			// defaults as they were.
			bool TemplateIsChanged = (m_Interface.Template != template);

			// Cleanup.
			Grid topGrid = m_Interface.Template.FindName("TopGrid", m_Interface) as Grid;

			// Reads the outgoing template, so m_Interface must already have a template containing
			// an element named "TopGrid" before the first load.
			IEnumerable<ContentPresenter> oldPresenters = topGrid.FindAllChildren<ContentPresenter>();
			// Saved monitor data is cleared only when the caller discards sources, as presets do.
			if (!keepSerializedSources)
			{
				foreach (var presenter in oldPresenters)
				{
					IsoMonitorData data = presenter.Content as IsoMonitorData;
					if (data != null)
					{
						// Clean serialization
						data.ClearData();
					}
				}
			}

			// New template.
			m_Interface.Template = template;
			// ApplyTemplate builds the new visual tree at once, so the FindName call below finds
			// the new TopGrid.
			m_Interface.ApplyTemplate();

			// Cleanup whatever's left.
			if (SelectedInterfaceSlot.IsoDataList != null)
			{
				// Monitors of the previous layout for this slot are cleaned up before the list is
				// replaced.
				foreach (var presenter in SelectedInterfaceSlot.IsoDataList)
				{
					presenter.Cleanup();
				}
			}

			// Looked up again, because the earlier reference belongs to the old template.
			topGrid = m_Interface.Template.FindName("TopGrid", m_Interface) as Grid;
			topGrid.SnapsToDevicePixels = true;

			// Refilled in presenter order by the monitor loop below.
			SelectedInterfaceSlot.IsoDataList = new System.Collections.ObjectModel.ObservableCollection<IsoMonitorData>();

			// Configure splitters.
			int counter = 0;
			// The counter is the splitter's position in this enumeration and forms part of its
			// session key. Saved ratios therefore follow position, not identity.
			foreach (GridSplitter splitter in topGrid.FindAllChildren<GridSplitter>())
			{
				// Remove prior event handlers if any.
				splitter.DragDelta -= OnGridSplitterDragDelta;
				// Each handler is removed before it is added, so splitters that get here more than
				// once are not subscribed twice.
				splitter.DragDelta += OnGridSplitterDragDelta;
				splitter.DragCompleted -= OnSplitterDragCompleted;
				splitter.DragCompleted += OnSplitterDragCompleted;
				splitter.MouseDoubleClick -= OnSplitterRequestDefaults;
				splitter.MouseDoubleClick += OnSplitterRequestDefaults;

				// Tall and normal layouts keep separate ratios, for example
				// "<SavePrefix>splitter_first_tall_0" and "<SavePrefix>splitter_first_normal_0".
				string modeStr = TallMode ? "tall" : "normal";

				// Save and restore distributions.
				string attrWidth = SessionHandler.GetSessionHandler().GetAttribute(
					SelectedInterfaceSlot.SavePrefix + "splitter_first_" + modeStr + "_" + counter,
					"workspace_splitters");
				string attrHeight = SessionHandler.GetSessionHandler().GetAttribute(
					SelectedInterfaceSlot.SavePrefix + "splitter_second_" + modeStr + "_" + counter,
					"workspace_splitters");

				// -1 marks "no saved value". If either attribute is empty, both stay -1 and the
				// grid keeps its template sizes.
				double widthFirst = -1;
				double widthSecond = -1;
				Grid parent = splitter.Parent as Grid;
				if (!String.IsNullOrEmpty(attrWidth) && !String.IsNullOrEmpty(attrHeight))
				{
					FixedConvert.ToDoubleTry(attrWidth, out widthFirst);
					FixedConvert.ToDoubleTry(attrHeight, out widthSecond);
				}

				// Columns, or Auto with vertical stretch, are treated as a column splitter; every
				// other case is treated as a row splitter.
				if (splitter.ResizeDirection == GridResizeDirection.Columns ||
					(splitter.ResizeDirection == GridResizeDirection.Auto && splitter.VerticalAlignment == VerticalAlignment.Stretch))
				{
					// Get column at splitter.
					int column = (splitter.HorizontalAlignment == HorizontalAlignment.Right) ? Grid.GetColumn(splitter) : Grid.GetColumn(splitter) - 1;

					// A right-aligned splitter sits in the first column of the pair it resizes;
					// any other alignment puts it in the second. A splitter in column 2 aligned
					// Right resizes columns 2 and 3, and one aligned Left resizes columns 1 and 2.
					// The bounds check skips splitters at an edge.
					if (parent != null && parent.ColumnDefinitions.Count > column + 1 && column >= 0)
					{
						// Backup default splitter width before layout swap.
						if (TemplateIsChanged)
							m_splitterDefaults[splitter] = new Pair<double, double>(parent.ColumnDefinitions[column].Width.Value, parent.ColumnDefinitions[column + 1].Width.Value);
						// Sizes are written only when both saved values exist. With
						// keepSerializedSources false the captured template defaults are written
						// instead of the saved numbers.
						if (widthFirst >= 0 && widthSecond >= 0)
						{
							// Values are applied as star factors, so only the ratio between the
							// two columns matters.
							parent.ColumnDefinitions[column].Width = keepSerializedSources ? new GridLength(widthFirst, GridUnitType.Star) : new GridLength(m_splitterDefaults[splitter].First, GridUnitType.Star);
							parent.ColumnDefinitions[column + 1].Width = keepSerializedSources ? new GridLength(widthSecond, GridUnitType.Star) : new GridLength(m_splitterDefaults[splitter].Second, GridUnitType.Star);
						}
					}
				}
				else
				{
					// Get row at splitter.
					int row = (splitter.VerticalAlignment == VerticalAlignment.Bottom) ? Grid.GetRow(splitter) : Grid.GetRow(splitter) - 1;

					// Row counterpart of the column case: bottom-aligned means the splitter is in
					// the upper row of the pair, otherwise in the lower one.
					if (parent != null && parent.RowDefinitions.Count > row + 1 && row >= 0)
					{
						// Backup default splitter width before layout swap.
						if (TemplateIsChanged)
							m_splitterDefaults[splitter] = new Pair<double, double>(parent.RowDefinitions[row].Height.Value, parent.RowDefinitions[row + 1].Height.Value);
						if (widthFirst >= 0 && widthSecond >= 0)
						{
							parent.RowDefinitions[row].Height = keepSerializedSources ? new GridLength(widthFirst, GridUnitType.Star) : new GridLength(m_splitterDefaults[splitter].First, GridUnitType.Star);
							parent.RowDefinitions[row + 1].Height = keepSerializedSources ? new GridLength(widthSecond, GridUnitType.Star) : new GridLength(m_splitterDefaults[splitter].Second, GridUnitType.Star);
						}
					}
				}

				// Advances for every splitter, including skipped ones, so positions stay aligned
				// with OnSplitterDragCompleted and OnSplitterRequestDefaults.
				++counter;
			}

			// Reused as the monitor index inside each IsoMonitorData name.
			counter = 0;
			// Config monitors
			bool isFullscreen = (topGrid.FindAllChildren<ContentPresenter>().Count() == 1);

			// Handle DWMManager //
			HandleDwm(topGrid.FindAllChildren<ContentPresenter>().Count() == 1);
			// End //

			m_MonitorsToLoad = 0;
			// A single presenter means a full-screen layout, which also drives the "auto" DWM
			// setting. Each presenter gets data named "<m_Name>_<SavePrefix><index>", and
			// m_MonitorsToLoad counts the ones left in IsoMode.None.
			foreach (ContentPresenter cp in topGrid.FindAllChildren<ContentPresenter>())
			{
				cp.SnapsToDevicePixels = true;

				// Load tags and set corresponding settings.
				IsoMonitorData data = new IsoMonitorData((m_Name + "_" + SelectedInterfaceSlot.SavePrefix + counter));

				ColumnList list = ColumnList.GetColumnList();
				Column matchColumn = null;

				// Only transition monitors keep their image path, which is checked for existence
				// below.
				if (data.IsoMode != IsoMode.Transition)
				{
					// Clear images in monitor.
					data.ImagePath = null;
				}

				// Load monitor from serializer or default config
				bool isScope = ("waveform".Equals(cp.Tag) || "vectorscope".Equals(cp.Tag) || "preview_scopes".Equals(cp.Tag));

				// Scope presenters always take their type from their tag, so saved data is checked
				// only for the others, and only when it is being kept.
				if (!isScope && keepSerializedSources)
				{
					// Correct musset/switcher bindings like in io count changes
					if (data.IsoMode == IsoMode.None &&
						data.BusFollowing == IsoBus.Undefined &&
						data.IsoSource != IsoSource.Imageviewer &&
						data.IsoSource != IsoSource.Unknown)
					{
						// A saved switcher input whose column no longer exists is dropped, and the
						// monitor falls back to following program.
						if (data.SwitcherIoIndex >= 0 && list.GetColumn(data.SwitcherIoIndex) == null)
						{
							data.ClearData();

							data.BusFollowing = IsoBus.Program;
							data.IsoSource = IsoSource.None;
						}
					}

					if (data.IsoMode == IsoMode.Transition)
					{
						// A transition monitor whose image file is gone also falls back to
						// following program.
						if (!System.IO.File.Exists(data.ImagePath))
						{
							data.ClearData();

							data.BusFollowing = IsoBus.Program;
							data.IsoSource = IsoSource.None;
						}
					}
				}

				// True for scopes, for discarded sources, and for saved data that names no source
				// at all: mode None, no switcher input, undefined bus, known source type and no
				// image.
				bool resetSource = isScope || !keepSerializedSources || (data.IsoMode == IsoMode.None &&
					data.SwitcherIoIndex < 0 &&
					data.BusFollowing == IsoBus.Undefined &&
					data.IsoSource != IsoSource.Unknown &&
					data.ImagePath == null);

				// In these cases the presenter's Tag decides the source; with dynamic workspaces
				// off this happens on every load.
				if (resetSource || Setting.Setting("/features/dynamic_workspaces").Equals("false"))
				{
					// Validate that the loaded source is matching the linked bus
					// (as the channel count might have changed); else, reset it to a standard
					// preview.
					if (cp.Tag != null && cp.Tag is string)
					{
						// A Tag naming a switcher column is used only when none of the fixed tag
						// names below matches.
						matchColumn = list.GetColumnByName(cp.Tag as string);
					}

					// A full ClearData happens only when the source is reset; otherwise the data
					// gets ResetSource.
					if (resetSource)
					{
						data.ClearData();
					}
					else
					{
						data.ResetSource();
					}

					// Fixed tags are checked in order and the first match wins.
					if ("waveform".Equals(cp.Tag))
					{
						data.ClearData();
						data.ScopeType = ScopeType.Waveform;
					}
					else if ("vectorscope".Equals(cp.Tag))
					{
						data.ClearData();
						data.ScopeType = ScopeType.Vectorscope;
					}
					else if ("preview_scopes".Equals(cp.Tag))
					{
						data.ClearData();
						data.ScopeType = ScopeType.Preview;
						data.IsoSource = IsoSource.PreviewBus;
					}
					else if ("program".Equals(cp.Tag))
					{
						data.BusFollowing = IsoBus.Program;
						data.IsoSource = IsoSource.None;
					}
					else if ("program_no_vu".Equals(cp.Tag))
					{
						data.BusFollowing = IsoBus.Program;
						data.HasVuMeters = false;
						data.IsoSource = IsoSource.None;
					}
					else if ("preview".Equals(cp.Tag))
					{
						data.BusFollowing = IsoBus.Preview;
						data.IsoSource = IsoSource.PreviewBus;
					}
					else if ("me_preview".Equals(cp.Tag))
					{
						data.BusFollowing = IsoBus.MePreview;
						data.IsoSource = IsoSource.PreviewMe;
					}
					else if ("me_follow".Equals(cp.Tag))
					{
						data.BusFollowing = IsoBus.MeFollow;
						data.IsoSource = IsoSource.ProgramMe;
					}
					else if (cp.Tag is string && (cp.Tag as string).StartsWith("#"))
					{
						// For a Tag "#Name", "Name" must be a member of both IsoBus and
						// IsoColorGroup, because Enum.Parse is used for both.
						data.BusFollowing = (IsoBus)Enum.Parse(typeof(IsoBus), (cp.Tag as string).Replace("#", ""));
						data.IsoSource = IsoSource.FollowColorGroup;
						data.IsoSourceIndex = (int)Enum.Parse(typeof(IsoColorGroup), (cp.Tag as string).Replace("#", ""));
					}
					else if ("clock".Equals(cp.Tag))
					{
						// Clock presenters switch the monitor into clock mode with no scope.
						data.IsoMode = IsoMode.Clock;
						data.ScopeType = ScopeType.None;
					}
					else if (matchColumn != null)
					{
						// The column index serves as both source index and switcher input index,
						// with no bus followed.
						data.IsoSource = IsoSource.SwitcherIo;
						data.IsoSourceIndex = matchColumn.ColumnIndex;
						data.SwitcherIoIndex = matchColumn.ColumnIndex;
						data.ScopeType = ScopeType.None;
						data.BusFollowing = IsoBus.Undefined;
					}
					else
					{
						// Unknown tags fall back to following program.
						data.BusFollowing = IsoBus.Program;
						data.IsoSource = IsoSource.None;
					}
				}

				// Clock and transition monitors are not counted.
				if (data.IsoMode == IsoMode.None)
				{
					m_MonitorsToLoad++;
				}

				data.IsFullScreen = isFullscreen;

				// Full-screen layouts lose tally borders only when sources are reset, so a saved
				// setting survives a plain reload.
				if (data.IsFullScreen && !keepSerializedSources)
				{
					data.HasTallyBorders = false;
				}

				// List order matches presenter order, the same order the index in each data name
				// follows.
				SelectedInterfaceSlot.IsoDataList.Add(data);

				// The ItemsControl's own item template renders each monitor.
				cp.Content = data;
				cp.ContentTemplate = m_Interface.ItemTemplate;

				++counter;
			}
		}

		/// <summary>
		/// Double-clicking a splitter puts back the template's star sizes captured by LoadTemplate
		/// and saves them under the same position-based keys. It does nothing when no defaults were
		/// captured for that splitter.
		/// </summary>
		private void OnSplitterRequestDefaults(object sender, MouseButtonEventArgs e)
		{
			GridSplitter splitter = (sender as GridSplitter);

			int counter = 0;
			Grid topGrid = m_Interface.Template.FindName("TopGrid", m_Interface) as Grid;
			foreach (GridSplitter currSplitter in topGrid.FindAllChildren<GridSplitter>())
			{
				// Save and restore default distributions.
				if (splitter == currSplitter)
				{
					Grid parent = currSplitter.Parent as Grid;
					if (parent != null)
					{
						string modeStr = TallMode ? "tall" : "normal";

						if (currSplitter.ResizeDirection == GridResizeDirection.Columns ||
							(currSplitter.ResizeDirection == GridResizeDirection.Auto && currSplitter.VerticalAlignment == VerticalAlignment.Stretch))
						{
							// Get column at splitter.
							int column = (currSplitter.HorizontalAlignment == HorizontalAlignment.Right) ? Grid.GetColumn(currSplitter) : Grid.GetColumn(currSplitter) - 1;

							if (parent.ColumnDefinitions.Count > column + 1 && column >= 0)
							{
								if (m_splitterDefaults.ContainsKey(currSplitter))
								{
									parent.ColumnDefinitions[column].Width = new GridLength(m_splitterDefaults[currSplitter].First, GridUnitType.Star);
									parent.ColumnDefinitions[column + 1].Width = new GridLength(m_splitterDefaults[currSplitter].Second, GridUnitType.Star);
									SessionHandler.GetSessionHandler().SetAttribute(
										SelectedInterfaceSlot.SavePrefix + "splitter_first_" + modeStr + "_" + counter,
										parent.ColumnDefinitions[column].Width.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
										"workspace_splitters", false);
									SessionHandler.GetSessionHandler().SetAttribute(
										SelectedInterfaceSlot.SavePrefix + "splitter_second_" + modeStr + "_" + counter,
										parent.ColumnDefinitions[column + 1].Width.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
										"workspace_splitters", false);
								}
							}
						}
						else
						{
							// Get row at splitter.
							int row = (currSplitter.VerticalAlignment == VerticalAlignment.Bottom) ? Grid.GetRow(currSplitter) : Grid.GetRow(currSplitter) - 1;

							if (parent.RowDefinitions.Count > row + 1 && row >= 0)
							{
								if (m_splitterDefaults.ContainsKey(currSplitter))
								{
									parent.RowDefinitions[row].Height = new GridLength(m_splitterDefaults[currSplitter].First, GridUnitType.Star);
									parent.RowDefinitions[row + 1].Height = new GridLength(m_splitterDefaults[currSplitter].Second, GridUnitType.Star);
									SessionHandler.GetSessionHandler().SetAttribute(
										SelectedInterfaceSlot.SavePrefix + "splitter_first_" + modeStr + "_" + counter,
										parent.RowDefinitions[row].Height.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
										"workspace_splitters", false);
									SessionHandler.GetSessionHandler().SetAttribute(
										SelectedInterfaceSlot.SavePrefix + "splitter_second_" + modeStr + "_" + counter,
										parent.RowDefinitions[row + 1].Height.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
										"workspace_splitters", false);
								}
							}
						}
					}
				}
				// Counts every splitter so the key index matches the one LoadTemplate used.
				++counter;
			}

			// Background priority lets the layout pass finish before the monitors are resized.
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				m_Parent.ProcessMonitorsSizeChange();
			}), System.Windows.Threading.DispatcherPriority.Background);
		}

		/// <summary>
		/// After a drag ends, saves the two star values around the dragged splitter under the
		/// position-based keys, with the invariant culture so LoadTemplate can read them back.
		/// </summary>
		private void OnSplitterDragCompleted(object sender, DragCompletedEventArgs e)
		{
			GridSplitter splitter = (sender as GridSplitter);

			Grid topGrid = m_Interface.Template.FindName("TopGrid", m_Interface) as Grid;

			int counter = 0;
			foreach (GridSplitter currSplitter in topGrid.FindAllChildren<GridSplitter>())
			{
				// Save and restore distributions.
				if (splitter == currSplitter)
				{
					Grid parent = currSplitter.Parent as Grid;
					if (parent != null)
					{
						string modeStr = TallMode ? "tall" : "normal";

						if (currSplitter.ResizeDirection == GridResizeDirection.Columns ||
							(currSplitter.ResizeDirection == GridResizeDirection.Auto && currSplitter.VerticalAlignment == VerticalAlignment.Stretch))
						{
							// Get column at splitter.
							int column = (currSplitter.HorizontalAlignment == HorizontalAlignment.Right) ? Grid.GetColumn(currSplitter) : Grid.GetColumn(currSplitter) - 1;

							if (parent.ColumnDefinitions.Count > column + 1 && column >= 0)
							{
								SessionHandler.GetSessionHandler().SetAttribute(
									SelectedInterfaceSlot.SavePrefix + "splitter_first_" + modeStr + "_" + counter,
									parent.ColumnDefinitions[column].Width.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
									"workspace_splitters", false);
								SessionHandler.GetSessionHandler().SetAttribute(
									SelectedInterfaceSlot.SavePrefix + "splitter_second_" + modeStr + "_" + counter,
									parent.ColumnDefinitions[column + 1].Width.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
									"workspace_splitters", false);
							}
						}
						else
						{
							// Get row at splitter.
							int row = (currSplitter.VerticalAlignment == VerticalAlignment.Bottom) ? Grid.GetRow(currSplitter) : Grid.GetRow(currSplitter) - 1;

							if (parent.RowDefinitions.Count > row + 1 && row >= 0)
							{
								SessionHandler.GetSessionHandler().SetAttribute(
									SelectedInterfaceSlot.SavePrefix + "splitter_first_" + modeStr + "_" + counter,
									parent.RowDefinitions[row].Height.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
									"workspace_splitters", false);
								SessionHandler.GetSessionHandler().SetAttribute(
									SelectedInterfaceSlot.SavePrefix + "splitter_second_" + modeStr + "_" + counter,
									parent.RowDefinitions[row + 1].Height.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
									"workspace_splitters", false);
							}
						}
					}
				}
				++counter;
			}
		}

		/// <summary>
		/// Resizes may flip TallMode; the setter reloads the layout only when the mode actually
		/// changes.
		/// </summary>
		private void OnInterfaceAreaSizeChanged(object sender, SizeChangedEventArgs args)
		{
			if (m_Interface != null && !double.IsNaN(m_Interface.ActualHeight) && m_Interface.ActualHeight > 0)
				TallMode = ((m_Interface.ActualWidth / m_Interface.ActualHeight) <= MaxTallAspect);
		}

		/// <summary> Handles DWM script properly. </summary>
		/// <param name="isFullScreenPreview">Whether the workspace is fullscreen preview or not.</param>
		private void HandleDwm(bool isFullScreenPreview)
		{
			// Acts only when a DwmManager was given and "/dwm_manager/is_enabled" is "true".
			// "true" and "false" force the state, "auto" enables it for full-screen layouts, and
			// any other value changes nothing.
			if (TheDwmManager != null && Setting.Setting("/dwm_manager/is_enabled") == "true")
			{
				string dwmValue = Setting.Setting("/dwm_manager/enable_dwm");
			
				if (dwmValue == "true")
					TheDwmManager.SetDwm(true);
				else if (dwmValue == "false")
					TheDwmManager.SetDwm(false);
				else if (dwmValue == "auto")
					TheDwmManager.SetDwm(isFullScreenPreview);
			}
		}

		/// <summary> Builds a menu header combining a text and an icon. </summary>
		/// <param name="name">The text to display; brackets are removed.</param>
		/// <param name="icon">The icon to display.</param>
		/// <param name="orientation">The stacking orientation of text and icon.</param>
		/// <param name="iconFirst">If true, the icon is placed before the text.</param>
		/// <returns>The header element.</returns>
		private UIElement AppendStringToIcon(string name, UIElement icon, Orientation orientation, bool iconFirst = false)
		{
			// Square brackets are removed, so "[Quad]" is shown as "Quad".
			string text = name.Replace("[", "").Replace("]", "");
			HorizontalAlignment alignment = (iconFirst && orientation == Orientation.Horizontal) ? HorizontalAlignment.Left : HorizontalAlignment.Center;

			TextBlock textBlock = new TextBlock();
			textBlock.VerticalAlignment = VerticalAlignment.Center;
			textBlock.HorizontalAlignment = alignment;
			textBlock.Text = text;
			// Small margin so the text does not touch the icon.
			textBlock.Margin = new Thickness(2, 2, 4, 0);

			StackPanel panel = new StackPanel();
			panel.Orientation = orientation;
			panel.HorizontalAlignment = alignment;

			// Only the icon-first horizontal case is left-aligned; every other case is centred.
			if (iconFirst)
			{
				panel.Children.Add(icon);
				panel.Children.Add(textBlock);
			}
			else
			{
				panel.Children.Add(textBlock);
				panel.Children.Add(icon);
			}

			return panel;
		}

		/// <summary> Creates a preview icon of a workspace layout. </summary>
		/// <param name="ct">The layout template.</param>
		/// <returns>The icon.</returns>
		private Viewbox GetIcon(ControlTemplate ct)
		{
			// Renders the template offscreen at a width of 1024 and a height from the icon aspect.
			// An aspect of 16/9 gives 1024x576, and the Viewbox then scales it down to icon size.
			Control preview = new Control();
			preview.Width = 1024;
			preview.Height = preview.Width / m_IconAspect;
			preview.Template = ct;
			preview.ApplyTemplate();

			Grid topGrid = preview.Template.FindName("TopGrid", preview) as Grid;
			// The template must contain a Grid named "TopGrid"; its background is painted as the
			// icon's frame colour.
			topGrid.Background = new SolidColorBrush(Color.FromRgb(110, 110, 110));

			foreach (UIElement element in topGrid.FindAllChildren<UIElement>())
			{
				if (element is ContentPresenter)
				{
					ContentPresenter presenter = element as ContentPresenter;

					// Draw a placeholder monitor.
					Border border = new Border();
					// Each monitor area becomes a bordered grey box, so the icon shows only the
					// layout's geometry.
					border.Background = new SolidColorBrush(Color.FromRgb(116, 116, 116));
					border.BorderBrush = new SolidColorBrush(Color.FromRgb(169, 169, 169));
					border.BorderThickness = new Thickness(32);
					border.Margin = new Thickness(12);
					presenter.Content = border;

					// Waveform areas get an inner bar and vectorscope areas an inner circle, so
					// scope positions stand out.
					if (presenter.Tag is string && (presenter.Tag as string).Equals("waveform", StringComparison.OrdinalIgnoreCase))
					{
						Rectangle rectangle = new Rectangle();
						rectangle.Margin = new Thickness(32, 12, 32, 12);
						rectangle.Fill = new SolidColorBrush(Color.FromRgb(70, 70, 70));
						border.Child = rectangle;
						border.Background = new SolidColorBrush(Color.FromRgb(169, 169, 169));
					}

					if (presenter.Tag is string && (presenter.Tag as string).Equals("vectorscope", StringComparison.OrdinalIgnoreCase))
					{
						Ellipse ellipse = new Ellipse();
						ellipse.Margin = new Thickness(32, 12, 32, 12);
						ellipse.Fill = new SolidColorBrush(Color.FromRgb(70, 70, 70));
						// Binding MaxWidth to its own ActualHeight keeps the ellipse no wider than
						// it is tall.
						ellipse.SetBinding(FrameworkElement.MaxWidthProperty, new Binding("ActualHeight") { Source = ellipse, Mode = BindingMode.OneWay });
						border.Child = ellipse;
						border.Background = new SolidColorBrush(Color.FromRgb(169, 169, 169));
					}
				}
				else if (element is Image || element is UserControl || element is TextBlock)
				{
					// Images, user controls and text in the template are hidden, leaving only
					// monitor boxes and splitters visible.
					element.Visibility = Visibility.Hidden;
				}
			}

			Viewbox icon = new Viewbox();
			icon.Width = MaxWorkspaceIconWidth;
			// The width starts at 80 and the height follows the aspect; a height above 35 is
			// clamped and the width is scaled down to keep the ratio. Aspect 4/3 gives 80x60,
			// which becomes about 46.7x35.
			icon.Height = icon.Width / m_IconAspect;
			if (icon.Height > MaxWorkspaceIconHeight)
			{
				icon.Width = icon.Width * MaxWorkspaceIconHeight / icon.Height;
				icon.Height = MaxWorkspaceIconHeight;
			}
			icon.Child = preview;

			return icon;
		}
	}
}
