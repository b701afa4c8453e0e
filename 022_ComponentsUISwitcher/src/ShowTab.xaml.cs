/*
 * Shows the composition bin items of the first switcher view model in a list and turns user
 * actions on them into named shortcut calls. The constructor runs Init, which binds the list,
 * hooks each item's change notification so an "Update" saves that bin, and attaches two shortcut
 * handlers under the switcher's name. Picking a list entry loads that bin between begin-changes
 * and finish-changes shortcuts, then clears the selection so the list works like a row of buttons.
 * Selection handling stays off until the Loaded event has fired.
 */
using Components.UI.LiveSetControls;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for ShowTab.xaml
    /// </summary>
    public partial class ShowTab : UserControl
    {
        // generic binbin - used to show the composition banks
        public static readonly DependencyProperty CompBinNumColProperty = DependencyProperty.Register(
            "CompBinNumCol", typeof(int), typeof(ShowTab),
            new UIPropertyMetadata(SwitcherViewModel.iCompBinNumRows * SwitcherViewModel.iCompBinNumColumns));

        /// <summary>
        /// With CompBinNumRow defaulting to 1, this defaults to rows times columns from the view
        /// model: for example, 2 rows of 8 give 16.
        /// </summary>
        public int CompBinNumCol
        {
            get { return (int)GetValue(CompBinNumColProperty); }
            set { SetValue(CompBinNumColProperty, value); }
        }

        public static readonly DependencyProperty CompBinNumRowProperty = DependencyProperty.Register(
            "CompBinNumRow", typeof(int), typeof(ShowTab),
            new UIPropertyMetadata(1));

        public int CompBinNumRow
        {
            get { return (int)GetValue(CompBinNumRowProperty); }
            set { SetValue(CompBinNumRowProperty, value); }
        }

        #region private members
        /// <summary>
        /// Stays false until Loaded fires, so selection changes raised during construction or the
        /// first binding load nothing.
        /// </summary>
        private bool m_loaded = false;
        /// <summary>
        /// Set only while the selection handler clears SelectedIndex, so the nested
        /// SelectionChanged that this raises returns early.
        /// </summary>
        private Boolean ignBimboSel = false;
        private ColumnList m_ColumnList;
        private Shortcuts.Shortcuts m_ShortCuts;
        private SwitcherViewModel m_ViewModel;
        /// <summary>
        /// Starts at -1 and then holds the last nonzero value received by the focus-select
        /// shortcut.
        /// </summary>
        private int m_CompItemPrevNextDirection = -1;      // combo item dir info
        #endregion

        #region Construction
        public ShowTab()
        {
            InitializeComponent();
            this.Loaded += ShowTab_Loaded;

            // If there is no view model, Init returns false and leaves the list unbound with no
            // shortcuts attached; the constructor ignores the result.
            Init();
        }

        private void ShowTab_Loaded(object sender, RoutedEventArgs e)
        {
            m_loaded = true;
        }

        private bool Init()
        {
            m_ColumnList = Switcher.TheColumnList;
            m_ShortCuts = Shortcuts.Shortcuts.GetShortcuts();

            // Only the first view model in the shared list is used.
            m_ViewModel = Switcher.ListOfTheSwitcherViewModels.FirstOrDefault();

            if (m_ViewModel == null)
            {
                return false;
            }

            // comp & pri tables
            LB_CompBinItems.ItemsSource = m_ViewModel.TheSwitcherPaneData.CompDataItems;

            // attach to ui change
            foreach (var item in m_ViewModel.TheSwitcherPaneData.CompDataItems)
            {
                // Only items present when Init runs get this handler. A save happens only when no
                // preset paste is in progress, the property name is "Update" and a composition
                // exists.
                item.PropertyChanged += (s, e) =>
                {
                    if (!m_ViewModel.TheSwitcherPaneData.IsPresetPasting)
                    {
                        CompDataItem theDataItem = (CompDataItem)s;
                        if (e.PropertyName.Equals("Update"))
                        {
                            if (m_ViewModel.TheSwitcherPaneData.Composition != null)
                            {
                                SaveToCompBinItem(theDataItem);
                            }
                        }

                    }
                };
            }

            // cmp & pri info
            m_ShortCuts.AttachToShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_comp_preset_focus_select", OnShortCutCompPresetFocusSelect);

            // cmp & pri preset - UI Button / shortcuts key call
            m_ShortCuts.AttachToShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_comp_preset_select", OnShortCutCompPresetSelect);

            return true;
        }
        #endregion

        #region The Properties
        /// <summary>
        /// Comes from the view model and is used for triggering, while Init attaches its handlers
        /// under SwitcherName.
        /// </summary>
        public string ShortcutPrefix
        {
            get { return m_ViewModel.ShortcutPrefix; }
        }
        #endregion

        #region Bin Drop Down control

        void BinCombo_SelectionChanged(object sender, EventArgs e)
        {
            if (m_loaded == false) return;

            ListBox theSenderListBoxCtrl = sender as ListBox;
            if (theSenderListBoxCtrl != null)
            {
                if (ignBimboSel) return;
                // SelectedIndex is zero-based but bin numbers sent are one-based: the third entry
                // (index 2) loads bin 3.
                int value = theSenderListBoxCtrl.SelectedIndex + 1;

                // The load is wrapped in begin and finish change shortcuts so it is handled as one
                // batch of switcher changes.
                m_ShortCuts.TriggerShortcut(Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), true);

                m_ShortCuts.TriggerShortcut(this.ShortcutPrefix + "_load_compbin", value);
                
                m_ShortCuts.TriggerShortcut(Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), true);
            }

            // Reset the Combobox to blank....since it's being used like a button
            ignBimboSel = true;
            // Without the flag, this nested event would reach the load code and request bin 0 (-1
            // + 1).
            theSenderListBoxCtrl.SelectedIndex = -1;
            ignBimboSel = false;
        }
        #endregion Bin Drop Down control


        #region
        private void BinCombo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_ViewModel != null &&
                m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
            {
            }
        }

        private void BinCombo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_ViewModel != null &&
                m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
            {
            }
        }

        private void SaveToCompBinItem(object sender)
        {
            CompDataItem theBinItem = sender as CompDataItem;
            if (theBinItem == null) return;

            // Sends the item's own Index unchanged, not the one-based list position used when
            // loading.
            m_ShortCuts.TriggerShortcut(this.ShortcutPrefix + "_save_compbin", theBinItem.Index);
        }

        /// <summary>
        /// Just for Editable ComboBox
        /// </summary>
        /// <param name="sender">LB_CompBinItems.DataContext==CompDataItem</param>
        private void BinCombo_AliasEdited(object sender)
        {
            CompDataItem theBinItem = sender as CompDataItem;
            if (theBinItem == null) return;

            // The index and alias travel as named values and go to the macro path instead of being
            // triggered directly.
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.ShortcutName = this.ShortcutPrefix + "_rename_compbin";
            args.SetValue("index", theBinItem.Index);
            args.SetValue("alias", theBinItem.Alias);
            Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(this.ShortcutPrefix + "_rename_compbin", args);
        }
        #endregion

        #region Switcher Comp/Pri Preset Shortcut Callbacks. Key called

        private void OnShortCutCompPresetFocusSelect(object sender, ShortcutEventArgs e)
        {
            // A missing or zero value is ignored, so the stored direction always keeps a nonzero
            // value.
            if (e.Value == null || (int)e.Value == 0)
                return;

            m_CompItemPrevNextDirection = (int)e.Value;

            // Opening the bin list sends no value; a later handler can read the stored direction.
            m_ShortCuts.TriggerShortcut(this.ShortcutPrefix.ToString() + "_open_compbin");
        }
        private void OnShortCutCompPresetSelect(object sender, ShortcutEventArgs e)
        {

        }
        #endregion
    }
}
