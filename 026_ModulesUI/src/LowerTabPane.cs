/*
 * Hosts the lower area's tab groups: a left and a right group of media tabs, and an audio group
 * whose mixer tab sits in front of or behind them, with subclasses supplying the three TabControls
 * and the named tab items. InitLowerTabPane must run first: it attaches the show-tab shortcuts and
 * sets up each player found through a tab's Tag. Each group's first OnTabSelected only marks that
 * group as loaded. Once all three have reported, LoadSavedTab restores the session's saved tabs
 * and z-order. Later selections swap the groups' z-order, track the current player in
 * CurrentSelectedDdr, and have TabSelectionChanged save the indices back to the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using System.Windows.Input;
using FrameWork.Versions.CLR;
using System.Windows.Threading;
using AudioMixer = Components.UI.AudioMixer;
using Styles = Components.UI.Styles;
using Switcher = Components.UI.Switcher;
using Shortcuts = Components.UI.Shortcuts;
using DDR = Components.UI.DDR;
using Controls = Components.UI.Controls;
using Services = Components.UI.Services;
using CLR = FrameWork.Versions.CLR;

namespace Modules.UI
{
    /// <summary>
    /// The audio group and the left/right groups take turns in front by swapping Panel z-indices
    /// between 99 and 1. A z-index of 99 on TabControlAudio is the single marker that the mixer is
    /// showing, read by the loader, the click handlers and the saved session.
    /// </summary>
    public abstract class LowerTabPane : UserControl, Services.Interfaces.Entities.IShortcutProvider
    {
        /// <summary>
        /// Last chosen tab index in each side group, kept while the mixer is in front so the side
        /// tab can be reselected afterwards; -1 means none.
        /// </summary>
        protected int m_LeftTabIndex = -1;
        protected int m_RightTabIndex = -1;
        /// <summary>
        /// Reentrancy guard for OnTabSelected, whose own SelectedIndex changes on the other groups
        /// can raise it again.
        /// </summary>
        protected bool m_IsProcessingTabSelection = false;

        /// <summary>
        /// Each flag is set by the first Selected event from its group. That first event is treated
        /// as the group finishing loading, not as a user choice, and LoadSavedTab waits for all
        /// three.
        /// </summary>
        protected bool m_IsAudiomixerTabLoaded = false;
        protected bool m_IsLeftTabLoaded = false;
        protected bool m_IsRightTabLoaded = false;

        public const int MinLowerTabPaneHeight = 30;

        public abstract TabControl TabControlLeft { get; }
        public abstract TabControl TabControlRight { get; }
        public abstract TabControl TabControlAudio { get; }

        public static readonly DependencyProperty AudioMixerProperty =
            DependencyProperty.Register(
                "AudioMixer",
                typeof(AudioMixer.AudioMixer4),
                typeof(LowerTabPane),
                new PropertyMetadata(null));

        public AudioMixer.AudioMixer4 AudioMixer
        {
            get { return (AudioMixer.AudioMixer4)GetValue(AudioMixerProperty); }
            set { SetValue(AudioMixerProperty, value); }
        }

        public event EventHandler<RequestConfigArgs> RequestBufferConfig;
        public event EventHandler<EventArgs> RequestPtzConfig;

        public abstract Styles.OnyxLowerTabItem AudioMixerTabControl { get; }
        public abstract Styles.OnyxLowerTabItem BuffersTabControl { get; }
        public abstract FrameBufferBin BuffersControl { get; }

        public event EventHandler HideMediaPane;

        /// <summary>
        /// Lazily filled caches of the tab items found under each side TabControl; items added
        /// after first access are not picked up.
        /// </summary>
        private List<Styles.OnyxLowerTabItem> _LeftTabItems;
        private List<Styles.OnyxLowerTabItem> _RightTabItems;

        /// <summary>
        /// Needs the named players and tab Tags to exist, so it runs after the subclass's content
        /// is loaded. Shortcuts are attached first, then each tab's player is configured.
        /// </summary>
        public void InitLowerTabPane()
        {
            ColumnList columnList = ColumnList.GetColumnList();
            Shortcuts.Shortcuts shortcuts = Shortcuts.Shortcuts.GetShortcuts();

            
            // One "show_<id>_tab" shortcut per media column, e.g. a column with Id "DDR1" attaches
            // "show_ddr1_tab". ShowTabShortcut strips it back to "ddr1" and matches it against tab
            // Tags.
            columnList.Where(col => col.Type == Switcher.Interfaces.Constants.ColumnType.Media)
                .ToList().ForEach(column => shortcuts.AttachToShortcut("show_" + column.Id.ToLower() + "_tab", ShowTabShortcut));

            shortcuts.AttachToShortcut("show_external_audiomixer", ShowTabShortcut);
            shortcuts.AttachToShortcut("show_internal_audiomixer", ShowTabShortcut);
            shortcuts.AttachToShortcut("show_sound_tab", ShowTabShortcut);

            shortcuts.AttachToShortcut("show_ptz_tab", ShowTabShortcut);

            shortcuts.AttachToShortcut("show_buffers_tab", ShowTabShortcut);



            // Rebuilt from scratch on every call, so calling InitLowerTabPane twice does not
            // duplicate entries, though the event handlers below would be attached again.
            DdrList = new List<DdrData>();
            // The config's DDR columns in column order: a player's index is its column's place among them.
            List<Column> ddrColumns = columnList.Where(col => col.Type == Switcher.Interfaces.Constants.ColumnType.Media).OrderBy(col => col.ColumnIndex).ToList();

            // A tab's Tag is both the XAML name of its player and the key that shortcuts and
            // OpenTabForInputNumber match, so every player tab needs a Tag equal to its player's
            // name.
            foreach (Styles.OnyxLowerTabItem tabItemToInit in AllTabItems)
            {
                string ddrName = (tabItemToInit.Tag as string);

                DDR.DDR ddr = FindName(ddrName) as DDR.DDR;
                if (ddr != null)
                {
                    ddr.Tag = ddrName;
                    // The player's model (DDRIndex's setter loads it): the index of its column among the config's
                    // DDR columns, the Sound bin after them (ddr1, ddr2, gfx1, gfx2, sound, as MediaDelegate lists
                    // them); its name as the shortcut prefix; GFX players show stills and titles, Sound audio.
                    int ddrIndex = ddrColumns.IndexOf(columnList.GetColumnByName(ddrName));
                    ddr.ContentTypes = ddrName.StartsWith("GFX") ? "Stills|Titles" : ddrName == "Sound" ? "Audio" : "Clips|Stills|Audio";
                    ddr.ShortcutsPrefix = ddrName.ToLower();
                    // Example: with four media columns, "Sound" has no column, so IndexOf gives -1
                    // and the Sound player gets index 4.
                    ddr.DDRIndex = ddrIndex < 0 ? ddrColumns.Count : ddrIndex;
                    // Focusing a player makes it current and marks its own tab, plus the always-on
                    // mixer and buffers tabs, as the targets for shortcuts.
                    ddr.GotFocus += (sender, e) =>
                    {
                        CurrentSelectedDdr.Value = ddr;

                        foreach (Styles.OnyxLowerTabItem tabItem in AllTabItems)
                        {
                            tabItem.IsShortcutFocused = (tabItem == tabItemToInit) || (tabItem == AudioMixerTabControl) || (tabItem == BuffersTabControl);
                        }

                    };


                    // DDR List
                    Column ddrColumn = columnList.GetColumnByName(ddr.Name);
                    // Only a player whose element name resolves to a column gets a DdrData entry.
                    // A non-negative SwitIndex is recorded in the tab's SourcesList, which the
                    // program and preview highlighting later reads.
                    if (ddrColumn != null)
                    {
                        DdrData ddrData = new DdrData(ddr, ddrColumn.ColumnIndex);
                        DdrList.Add(ddrData);
                        if (0 <= ddrData.SwitIndex)
                            tabItemToInit.SourcesList.Add(ddrData.SwitIndex);
                    }

                    Column colDDR = Components.UI.Switcher.ColumnList.GetColumnList().GetColumnByName(ddrName);

                    // The Configure menu replaces any context menu the tab already had and appears
                    // only for a player with a real column (index 0 or more).
                    if (colDDR != null && 0 <= colDDR.ColumnIndex)
                    {
                        tabItemToInit.ContextMenu = new ContextMenu();

                        MenuItem item = new MenuItem() { Header = Framework.UI.Localization.Strings.Configure_Ell };
                        item.Click += (s, e) => Switcher.Switcher.RequestInputConfig(colDDR as Column, ddr);

                        tabItemToInit.ContextMenu.Items.Add(item);
                    }
                }
            }



            // The PTZ tab is matched by Tag regardless of case and shown only when the setting's
            // text is exactly "true"; any other value collapses it.
            Styles.OnyxLowerTabItem ptzTab = AllTabItems.Where(item => "PTZ".Equals(item.Tag as string, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            if (ptzTab != null)
                ptzTab.Visibility = CLR.Access.Setting("/features/ptz").Equals("true") ? Visibility.Visible : Visibility.Collapsed;

        }
               
        /// <summary>
        /// Filled on first read and reused afterwards. TabControlLeft must therefore already hold
        /// its items when this is first read.
        /// </summary>
        public List<Styles.OnyxLowerTabItem> LeftTabItems
        {
            get
            {
                if (_LeftTabItems == null)
                {
                    _LeftTabItems = Controls.ControlsHelper.FindAllChildren<Styles.OnyxLowerTabItem>(TabControlLeft).ToList();
                }
                return _LeftTabItems;
            }
        }

        public List<Styles.OnyxLowerTabItem> RightTabItems
        {
            get
            {
                if (_RightTabItems == null)
                {
                    _RightTabItems = Controls.ControlsHelper.FindAllChildren<Styles.OnyxLowerTabItem>(TabControlRight).ToList();
                }
                return _RightTabItems;
            }
        }

        /// <summary>
        /// Union drops an item that appears in both lists. A new list is built on every read, so
        /// callers may modify it freely but pay for the copy each time.
        /// </summary>
        public List<Styles.OnyxLowerTabItem> AllTabItems { get { return LeftTabItems.Union(RightTabItems).ToList(); } }

        /// <summary>
        /// Holds the player that shortcuts act on. Handlers write its Value rather than replacing
        /// it, so anything holding the DdrInfo sees the change; assigning a new DdrInfo through the
        /// setter would break that link.
        /// </summary>
        private DdrInfo _CurrentSelectedDdr = new DdrInfo();
        public DdrInfo CurrentSelectedDdr
        {
            get
            {
                return _CurrentSelectedDdr;
            }
            set
            {
                _CurrentSelectedDdr = value;
            }
        }



        /// <summary>
        /// Selects a tab by its XAML name; a name that is not a tab item, or a tab not directly
        /// inside a TabControl, is ignored.
        /// </summary>
        public void OpenTabWithName(string name)
        {
            Styles.OnyxLowerTabItem tabToOpen = FindName(name) as Styles.OnyxLowerTabItem;
            if (tabToOpen != null && tabToOpen.Parent is TabControl)
            {
                ((TabControl)tabToOpen.Parent).SelectedItem = tabToOpen;
            }
        }

        /// <summary>
        /// Maps a switcher input number to its column and selects the tab whose Tag equals the
        /// column Id, ignoring case. Any Buffers-type column maps to the single buffers tab.
        /// </summary>
        public void OpenTabForInputNumber(int input)
        {
            Column col = ColumnList.GetColumnList().GetColumn(input);
            if (col != null)
            {
                Styles.OnyxLowerTabItem tabInLeft = LeftTabItems.Where(tab => (col.Id.Equals(tab.Tag as string, StringComparison.OrdinalIgnoreCase) || (col.Type == Switcher.Interfaces.Constants.ColumnType.Buffers && tab == BuffersTabControl))).FirstOrDefault();
                Styles.OnyxLowerTabItem tabInRight = RightTabItems.Where(tab => (col.Id.Equals(tab.Tag as string, StringComparison.OrdinalIgnoreCase) || (col.Type == Switcher.Interfaces.Constants.ColumnType.Buffers && tab == BuffersTabControl))).FirstOrDefault();

                // If both groups hold a match, only the left one is selected.
                if (tabInLeft != null)
                    TabControlLeft.SelectedItem = tabInLeft;
                else if (tabInRight != null)
                    TabControlRight.SelectedItem = tabInRight;
            }
        }

        /// <summary>
        /// Highlights every tab whose SourcesList holds the new program input and clears the flag
        /// on all others, e.g. program 3 lights only tabs that recorded input 3.
        /// </summary>
        public void ProcessNewProgramSelection(int program)
        {
            AllTabItems.ForEach(tabItem => tabItem.IsProgram = tabItem.SourcesList.Contains(program));
        }

        public void ProcessNewPreviewSelection(int preview)
        {
            AllTabItems.ForEach(tabItem => tabItem.IsPreview = tabItem.SourcesList.Contains(preview));
        }

        /// <summary>
        /// Reports only the left group's selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return TabControlLeft.SelectedIndex; }
        }

        /// <summary>
        /// Reads back the three attributes that TabSelectionChanged writes. It is called from
        /// OnTabControlInitialized once all three groups have loaded.
        /// </summary>
        protected void LoadSavedTab()
        {
            SessionHandler session = SessionHandler.GetSessionHandler();
            string leftIndexString = session.GetAttribute("lower_tab_index_left");
            string rightIndexString = session.GetAttribute("lower_tab_index_right");
            string tabMenuZIndex = session.GetAttribute("audiomixer_tab_z_index");

            int leftIndex = -1;
            int rightIndex = -1;
            int tabMenuZIndexInt = -1;
            // Int32.TryParse writes 0 on failure, so a stored non-numeric value restores the first
            // tab rather than leaving -1.
            if (!String.IsNullOrEmpty(leftIndexString))
                Int32.TryParse(leftIndexString, out leftIndex);
            if (!String.IsNullOrEmpty(rightIndexString))
                Int32.TryParse(rightIndexString, out rightIndex);

            // A saved index is kept only if it is still within range. For example, "3" with five
            // left items sets m_LeftTabIndex to 3, while "7" is ignored and leaves -1.
            if (leftIndex >= 0 && TabControlLeft.Items.Count > leftIndex)
            {
                m_LeftTabIndex = leftIndex;
                if (TabControlLeft.Items[m_LeftTabIndex] as Styles.OnyxLowerTabItem != null)
                    (TabControlLeft.Items[m_LeftTabIndex] as Styles.OnyxLowerTabItem).IsSelectedInBackground = true;
            }
            if (rightIndex >= 0 && TabControlRight.Items.Count > rightIndex)
            {
                m_RightTabIndex = rightIndex;
                if (TabControlRight.Items[m_RightTabIndex] as Styles.OnyxLowerTabItem != null)
                    (TabControlRight.Items[m_RightTabIndex] as Styles.OnyxLowerTabItem).IsSelectedInBackground = true;
            }

            // Only the exact value 99 brings the mixer back to the front; left and right are then
            // deselected and only marked as selected in the background.
            if (!String.IsNullOrEmpty(tabMenuZIndex) && Int32.TryParse(tabMenuZIndex, out tabMenuZIndexInt) && (tabMenuZIndexInt == 99))
            {
                TabControlAudio.SelectedIndex = 0;

                TabControlRight.SelectedIndex = -1;
                TabControlLeft.SelectedIndex = -1;

                Panel.SetZIndex(TabControlAudio, 99);
                Panel.SetZIndex(TabControlRight, 1);
                Panel.SetZIndex(TabControlLeft, 1);
            }
            else
            {
                // Otherwise the side groups are brought to the front and each restores its saved
                // tab, provided that tab is still visible.
                TabControlAudio.SelectedIndex = -1;

                Panel.SetZIndex(TabControlAudio, 1);
                Panel.SetZIndex(TabControlRight, 99);
                Panel.SetZIndex(TabControlLeft, 99);

                if (m_LeftTabIndex >= 0 && m_LeftTabIndex < TabControlLeft.Items.Count && (TabControlLeft.Items[m_LeftTabIndex] as FrameworkElement).Visibility == Visibility.Visible)
                {
                    TabControlLeft.SelectedIndex = m_LeftTabIndex;
                }
                else
                {
                    // Left falls back to its first visible tab, scanning from index 0.
                    for (int i = 0; i < TabControlLeft.Items.Count; i++)
                    {
                        if ((TabControlLeft.Items[i] as FrameworkElement).Visibility == Visibility.Visible)
                        {
                            m_LeftTabIndex = i;
                            TabControlLeft.SelectedIndex = i;
                            break;
                        }
                    }
                }


                if (m_RightTabIndex >= 0 && m_RightTabIndex < TabControlRight.Items.Count && (TabControlRight.Items[m_RightTabIndex] as FrameworkElement).Visibility == Visibility.Visible)
                {
                    TabControlRight.SelectedIndex = m_RightTabIndex;
                }
                else
                {
                    // Right falls back to its last visible tab, scanning from the end. If no tab
                    // is visible, both indices stay unchanged and nothing is selected.
                    for (int i = RightTabItems.Count - 1; 0 <= i; i--)
                    {
                        if ((TabControlRight.Items[i] as FrameworkElement).Visibility == Visibility.Visible)
                        {
                            m_RightTabIndex = i;
                            TabControlRight.SelectedIndex = i;
                            break;
                        }
                    }
                }

            }

        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs once per group load. Only the call that arrives after the last of the three flags
        /// is set restores the saved tabs.
        /// </summary>
        public void OnTabControlInitialized()
        {

            if (m_IsAudiomixerTabLoaded && m_IsLeftTabLoaded && m_IsRightTabLoaded)
            {
                LoadSavedTab();
            }

        }

        public List<DdrData> DdrList { get; set; }


        public virtual void OnRequestBufferConfig(object sender, RequestConfigArgs args)
        {
            if (RequestBufferConfig != null)
                RequestBufferConfig(sender, args);
        }

        /// <summary>
        /// Handles "show_&lt;tag&gt;_tab" by matching tags in both groups, so one shortcut can
        /// select a tab on each side. The mixer shortcuts end in "_audiomixer" and reach only the
        /// second branch.
        /// </summary>
        private void ShowTabShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.ShortcutName.StartsWith("show_") && e.ShortcutName.EndsWith("_tab"))
            {
                // Replace removes every occurrence, e.g. "show_ptz_tab" becomes "ptz", which
                // matches the "PTZ" Tag because the comparison ignores case.
                string tabToShow = e.ShortcutName.Replace("show_", "").Replace("_tab", "");

                Styles.OnyxTabItem tabInLeft = LeftTabItems.Where(tb => tabToShow.Equals(tb.Tag as string, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                Styles.OnyxTabItem tabInRight = RightTabItems.Where(tb => tabToShow.Equals(tb.Tag as string, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                if (tabInLeft != null)
                    TabControlLeft.SelectedItem = tabInLeft;
                if (tabInRight != null)
                    TabControlRight.SelectedItem = tabInRight;
            }

            // Selecting the mixer tab raises OnTabSelected, which moves the audio group to the
            // front.
            if ("show_external_audiomixer".Equals(e.ShortcutName, StringComparison.OrdinalIgnoreCase)
                || "show_internal_audiomixer".Equals(e.ShortcutName, StringComparison.OrdinalIgnoreCase))
            {
                TabControlAudio.SelectedItem = AudioMixerTabControl;
            }
        }

        /// <summary>
        /// Run just before the mixer comes to the front. It records which side tabs were selected
        /// so they still appear chosen after their groups are deselected. The foreach casts every
        /// item, so each item must be an OnyxLowerTabItem.
        /// </summary>
        protected void RefreshBackgroundStates()
        {
            foreach (Styles.OnyxLowerTabItem item in TabControlRight.Items)
            {
                item.IsSelectedInBackground = item.IsSelected;
            }
            foreach (Styles.OnyxLowerTabItem item in TabControlLeft.Items)
            {
                item.IsSelectedInBackground = item.IsSelected;
            }
        }

        /// <summary>
        /// Run when a side group comes back to the front, since real selection then replaces the
        /// background markers.
        /// </summary>
        protected void ClearBackgroundStates()
        {
            foreach (Styles.OnyxLowerTabItem item in TabControlRight.Items)
            {
                item.IsSelectedInBackground = false;
            }
            foreach (Styles.OnyxLowerTabItem item in TabControlLeft.Items)
            {
                item.IsSelectedInBackground = false;
            }
        }

        

        /// <summary>
        /// Passes the sender and arguments through unchanged to RequestPtzConfig subscribers, if
        /// there are any.
        /// </summary>
        protected void OnRequestPtzConfig(object sender, EventArgs e)
        {
            if (RequestPtzConfig != null)
                RequestPtzConfig(sender, e);

        }

        /// <summary>
        /// Clicking the mixer tab while the mixer is already in front asks to hide the media pane.
        /// Handled stops the click from going on to reselect the tab.
        /// </summary>
        protected void OnAudiomixerTabClicked(object sender, MouseButtonEventArgs args)
        {
            ContentControl tabItemSender = sender as ContentControl;
            bool userClicked = false;
            // The mouse is over the tab item but not over its content, so the click landed on the
            // tab itself rather than inside the panel.
            if (tabItemSender != null && tabItemSender.Content is UIElement)
                userClicked = tabItemSender.IsMouseOver && !(tabItemSender.Content as UIElement).IsMouseOver;

            if (
                ((Panel.GetZIndex(TabControlAudio) == 99)
                 & userClicked)
                 )
            {
                if (HideMediaPane != null)
                    HideMediaPane(this, null);
                args.Handled = true;
            }
        }
        /// <summary>
        /// Hides the pane only when the side groups are in front and the click is on the buffers
        /// tab that right already shows. Unlike the mixer case, the event is left unhandled.
        /// </summary>
        protected void OnBuffersTabClicked(object sender, MouseButtonEventArgs args)
        {
            ContentControl tabItemSender = sender as ContentControl;
            bool userClicked = false;
            if (tabItemSender != null && tabItemSender.Content is UIElement)
                userClicked = tabItemSender.IsMouseOver && !(tabItemSender.Content as UIElement).IsMouseOver;

            if (
                ((HideMediaPane != null) && !(Panel.GetZIndex(TabControlAudio) == 99)
                 & userClicked) && ((TabControlRight.SelectedItem == BuffersTabControl)))
            {
                HideMediaPane(this, null);
            }
        }

        /// <summary>
        /// The hide check runs before the current player is updated. The first click on a player's
        /// tab selects it, and a second click on the same tab hides the pane.
        /// </summary>
        protected void OnDdrTabClicked(object sender, MouseButtonEventArgs args)
        {
            ContentControl tabItemSender = sender as ContentControl;
            bool userClicked = false;
            if (tabItemSender != null && tabItemSender.Content is UIElement)
                userClicked = tabItemSender.IsMouseOver && !(tabItemSender.Content as UIElement).IsMouseOver;

            DDR.DDR ddrInSender = Controls.ControlsHelper.FindAllChildren<DDR.DDR>(sender).FirstOrDefault();
            if (ddrInSender != null)
            {
                if ((HideMediaPane != null)
                     && (CurrentSelectedDdr.Value == ddrInSender)
                     && !(Panel.GetZIndex(TabControlAudio) == 99)
                     & userClicked)
                    HideMediaPane(this, null);

                if (ddrInSender != null)
                {
                    // Makes this tab's player current and retargets shortcuts to its tab, plus the
                    // mixer and buffers tabs.
                    CurrentSelectedDdr.Value = ddrInSender;

                    foreach (Styles.OnyxLowerTabItem tabItem in AllTabItems)
                    {
                        tabItem.IsShortcutFocused = (tabItem == sender) || (tabItem == AudioMixerTabControl) || (tabItem == BuffersTabControl);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the drop to the first player inside the tab and reports the effect it returns;
        /// tabs without a player leave the effects as they were.
        /// </summary>
        protected void TabItem_Drop(object sender, DragEventArgs e)
        {
            DDR.DDR ddr = Controls.ControlsHelper.FindAllChildren<DDR.DDR>(sender as DependencyObject).FirstOrDefault();
            if (ddr != null)
                e.Effects = ddr.Drop(e.Data, e.AllowedEffects);
        }

        protected void TabItem_DragEnter(object sender, DragEventArgs e)
        {
        }

        #region TabSelection
        /// <summary>
        /// Routes each Selected event by which group it came from. Changes made here to the other
        /// groups' SelectedIndex can raise this handler again, and the guard makes those nested
        /// calls do nothing.
        /// </summary>
        protected void OnTabSelected(object sender, RoutedEventArgs e)
        {

            if (m_IsProcessingTabSelection == false)
            {
                m_IsProcessingTabSelection = true;

                // Left tab chosen: the side groups come to the front, the mixer is deselected, and
                // the right group is reselected from m_RightTabIndex, since bringing the mixer
                // forward had set it to -1.
                if (this.LeftTabItems.Contains(sender))
                {
                    if (m_IsLeftTabLoaded)
                    {
                        ClearBackgroundStates();

                        this.TabControlAudio.SelectedIndex = -1;

                        Panel.SetZIndex(this.TabControlRight, 99);
                        Panel.SetZIndex(this.TabControlLeft, 99);
                        Panel.SetZIndex(this.TabControlAudio, 1);

                        m_LeftTabIndex = this.TabControlLeft.Items.IndexOf(sender);

                        this.TabControlRight.SelectedIndex = m_RightTabIndex;

                        DDR.DDR ddrInSender = Controls.ControlsHelper.FindAllChildren<DDR.DDR>(sender).FirstOrDefault();
                        if (ddrInSender != null)
                        {
                            CurrentSelectedDdr.Value = ddrInSender;

                            foreach (Styles.OnyxLowerTabItem tabItem in AllTabItems)
                            {
                                tabItem.IsShortcutFocused = (tabItem == sender) || (tabItem == AudioMixerTabControl) || (tabItem == BuffersTabControl);
                            }
                        }
                        else
                        {
                            // A left tab with no player, such as PTZ, leaves the player on the
                            // right tab as current so that shortcuts still have a target.
                            Styles.OnyxLowerTabItem selectedRightItem = (this.TabControlRight.SelectedItem as Styles.OnyxLowerTabItem);
                            if (selectedRightItem != null)
                            {
                                DDR.DDR selectedRightDdr = Controls.ControlsHelper.FindAllChildren<DDR.DDR>(selectedRightItem).FirstOrDefault();
                                if (selectedRightDdr != null)
                                {
                                    CurrentSelectedDdr.Value = selectedRightDdr;

                                    selectedRightItem.IsShortcutFocused = true;
                                }
                            }
                        }

                        // Sends the matching "show_<tag>_tab" shortcut to the macro recorder,
                        // using the same name that ShowTabShortcut handles.
                        if (sender is FrameworkElement && !String.IsNullOrEmpty((sender as FrameworkElement).Tag as string))
                            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("show_" + ((sender as FrameworkElement).Tag as string) + "_tab", null);
                    }
                    else
                    {
                        // First event from the left group: it only marks the group as loaded and
                        // may trigger the restore.
                        m_IsLeftTabLoaded = true;
                        OnTabControlInitialized();
                    }
                }


                // Mirror of the left branch, with the roles of the two side groups swapped.
                if (this.RightTabItems.Contains(sender))
                {
                    if (m_IsRightTabLoaded)
                    {
                        ClearBackgroundStates();

                        this.TabControlAudio.SelectedIndex = -1;

                        Panel.SetZIndex(this.TabControlRight, 99);
                        Panel.SetZIndex(this.TabControlLeft, 99);
                        Panel.SetZIndex(this.TabControlAudio, 1);

                        m_RightTabIndex = this.TabControlRight.Items.IndexOf(sender);

                        this.TabControlLeft.SelectedIndex = m_LeftTabIndex;

                        DDR.DDR ddrInSender = Controls.ControlsHelper.FindAllChildren<DDR.DDR>(sender).FirstOrDefault();
                        if (ddrInSender != null)
                        {
                            CurrentSelectedDdr.Value = ddrInSender;

                            foreach (Styles.OnyxLowerTabItem tabItem in AllTabItems)
                            {
                                tabItem.IsShortcutFocused = (tabItem == sender) || (tabItem == AudioMixerTabControl) || (tabItem == BuffersTabControl);
                            }
                        }
                        else
                        {
                            Styles.OnyxLowerTabItem selectedLeftTab = this.TabControlLeft.SelectedItem as Styles.OnyxLowerTabItem;
                            if (selectedLeftTab != null)
                            {
                                DDR.DDR leftSeldctedddr = Controls.ControlsHelper.FindAllChildren<DDR.DDR>(selectedLeftTab).FirstOrDefault();
                                if (leftSeldctedddr != null)
                                {
                                    CurrentSelectedDdr.Value = leftSeldctedddr;

                                    selectedLeftTab.IsShortcutFocused = true;
                                }
                            }

                        }


                        if (sender is FrameworkElement && !String.IsNullOrEmpty((sender as FrameworkElement).Tag as string))
                            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("show_" + ((sender as FrameworkElement).Tag as string) + "_tab", null);
                    }
                    else
                    {
                        m_IsRightTabLoaded = true;
                        OnTabControlInitialized();
                    }
                }

                // Mixer chosen: side selections are stored as background markers, the side groups
                // are deselected and pushed behind, and the external mixer shortcut is sent to the
                // macro recorder.
                if (sender == AudioMixerTabControl)
                {

                    if (m_IsAudiomixerTabLoaded)
                    {
                        RefreshBackgroundStates();

                        this.TabControlRight.SelectedIndex = -1;
                        this.TabControlLeft.SelectedIndex = -1;


                        Panel.SetZIndex(TabControlAudio, 99);
                        Panel.SetZIndex(TabControlRight, 1);
                        Panel.SetZIndex(TabControlLeft, 1);

                        Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro("show_external_audiomixer", null);
                    }
                    else
                    {
                        m_IsAudiomixerTabLoaded = true;
                        OnTabControlInitialized();
                    }

                    // Deferred until the dispatcher has finished the current work, including a
                    // LoadSavedTab triggered above. It then leaves only the group in front
                    // selected: the mixer if its z-index is 99, otherwise left and right.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (Panel.GetZIndex(this.TabControlAudio) < 99)
                            {
                                TabControlAudio.SelectedIndex = -1;
                            }
                            else
                            {
                                this.TabControlLeft.SelectedIndex = -1;
                                this.TabControlRight.SelectedIndex = -1;
                            }
                        }));


                }

                m_IsProcessingTabSelection = false;
            }
        }

        /// <summary>
        /// Each change starts its own one-shot timer, which fires at least 100 ms later at
        /// background priority. By then OnTabSelected has already updated the indices and z-order
        /// that get saved.
        /// </summary>
        protected void TabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DispatcherTimer tim = new DispatcherTimer(DispatcherPriority.Background);
            tim.Interval = TimeSpan.FromMilliseconds(100);
            tim.Tick += (tickSender, args) =>
                {
                    // Only an added item whose exact type is OnyxLowerTabItem is handled; a
                    // subclass is skipped. The player's list box gets focus only when the player
                    // sits directly in the tab's Grid.
                    if (e.AddedItems.Count > 0 && e.AddedItems[0].GetType() == typeof(Styles.OnyxLowerTabItem))
                    {
                        Styles.OnyxLowerTabItem selectedItem = e.AddedItems[0] as Styles.OnyxLowerTabItem;
                        if (selectedItem.Content is Grid)
                        {
                            foreach (UIElement uiEl in (selectedItem.Content as Grid).Children)
                            {
                                if (selectedItem.Content is Grid && uiEl.GetType() == typeof(DDR.DDR))
                                    (uiEl as DDR.DDR).FocusListBox();
                            }
                        }

                        // Writes the values that LoadSavedTab reads. An audio z-index of 99 saves
                        // the mixer as the front group.
                        SessionHandler.GetSessionHandler().SetAttribute("lower_tab_index_left", m_LeftTabIndex.ToString(), false);
                        SessionHandler.GetSessionHandler().SetAttribute("lower_tab_index_right", m_RightTabIndex.ToString(), false);
                        SessionHandler.GetSessionHandler().SetAttribute("audiomixer_tab_z_index", Panel.GetZIndex(TabControlAudio).ToString(), false);
                        SessionHandler.GetSessionHandler().SaveSession();
                    }

                    (tickSender as DispatcherTimer).Stop();
                };
            tim.Start();
        }

        #endregion

        #region IShortcutProvider

        /// <summary>
        /// Parent and prefix are stored through ShortcutsManager against this control, not in
        /// fields of this class.
        /// </summary>
        public Services.Interfaces.Entities.IShortcutProvider ParentShortcutsProvider { get { return Services.Views.ShortcutsManager.GetParent(this); } set { Services.Views.ShortcutsManager.SetParent(this, value); } }
        public string ShortcutPrefix { get { return Services.Views.ShortcutsManager.GetPrefix(this); } set { Services.Views.ShortcutsManager.SetPrefix(this, value); } }
        public Services.Interfaces.Services.IShortcutsService ShortcutsService { get; set; }
        /// <summary>
        /// This provider reports no child providers and no commands of its own, and its register
        /// begin/end hooks do nothing.
        /// </summary>
        public Services.Interfaces.Entities.IShortcutProvider[] ShortcutProviderChildren
        {
            get
            {
                return new Services.Interfaces.Entities.IShortcutProvider[] {
                };
            }
        }

        public Services.Interfaces.Entities.ICommand[] Commands
        {
            get
            {
                return new Services.Interfaces.Entities.ICommand[]
                {
                };
            }
        }


        public void ShortcutsRegisterBegin() { }
        public void ShortcutsRegisterEnd() { }

        #endregion

        #region IViewStateTracker

        /// <summary>
        /// The view-state parent and name are likewise stored through ViewStateManager. The pane
        /// reports no child requesters, and its initialize hooks do nothing.
        /// </summary>
        public Services.Interfaces.Entities.IViewStateRequester ParentViewStateRequester { get { return Services.Views.ViewStateManager.GetParent(this); } set { Services.Views.ViewStateManager.SetParent(this, value); } }
        public virtual string ViewStateElementName { get { return Services.Views.ViewStateManager.GetName(this); } set { Services.Views.ViewStateManager.SetName(this, value); } }
        public Services.Interfaces.Entities.IViewStateRequester[] ViewStateRequesterChildren
        {
            get
            {
                return new Services.Interfaces.Entities.IViewStateRequester[] {
                };
            }
        }

        public Services.Interfaces.Entities.IViewStateElement ViewState { get; set; }

        public void ViewStateInitializeBegin() { }
        public void ViewStateInitializeEnd() { }

        #endregion

        /// <summary>
        /// Returns a new empty array on every read; the pane exposes no virtual inputs.
        /// </summary>
        public Switcher.Interfaces.Views.IVirtualInput[] VirtualInputs
        {
            get
            {
                return new Switcher.Interfaces.Views.IVirtualInput[0] { };
            }
        }
    }
}
