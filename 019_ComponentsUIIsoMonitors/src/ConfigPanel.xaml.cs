/*
 * Configures one switcher column or input: the host sets dependency properties such as Column,
 * Input, IsoType, Positioning and the auto-color configs, and their change callbacks bind a DDR
 * model, move the positioning subscription and rerun ProcessIsoType, which shows or hides tabs and
 * expanders for the current IsoType and feature settings. Most user actions are passed on as named
 * shortcuts to the macro system, keyed by the column Id or by "input{n}", where n is
 * SwitcherIoIndex + 1. The selected tab is stored per column in session attributes and restored on
 * each Loaded. A host can call EatAMouseUp before the panel loads so that the first mouse-up after
 * opening is captured and swallowed. RequestClose asks the host to close the panel.
 */
using Components.UI.DDR;
using Components.UI.DDR.Models;
using Components.UI.Ext;
using Components.UI.Ext.Controls;
using Components.UI.IsoMonitors.Views.Interfaces;
using Components.UI.Settings;
using Components.UI.Switcher;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Converters;
using Framework.UI.Video;
using Framework.UI.Video.AutoColor;
using FrameWork.Versions.Base.CLR;
using FrameWork.Versions.CLR;
using FrameWork.Win32Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using selfType=System.Windows.Controls.HeaderedItemsControl;

namespace Components.UI.IsoMonitors
{
    using DDRModel = Components.UI.DDR.Models.DDRModel;
    using Utilities = FrameWork.Win32Utilities.Utilities;

    /// <summary>
    /// Interaction logic for ConfigPanel.xaml
    /// </summary>
    public partial class ConfigPanel : UserControl
    {
        /// <summary>
        /// Image elements that raised a size change since the last open. OnOpened logs how many
        /// there are and clears the set, so the log gives the number of distinct images sized per
        /// opening.
        /// </summary>
        HashSet<Image> m_ImagesLoaded = new System.Collections.Generic.HashSet<Image>();

        /// <summary>
        /// Raised by the continue button and just before a web control page is opened, so the host
        /// can close the panel. With no subscriber nothing happens.
        /// </summary>
        public event EventHandler RequestClose;
        /// <summary>
        /// Selection of the video format combo taken when its drop-down opens. The close handler
        /// compares it by reference to decide whether the user picked a new format, then resets it
        /// to null.
        /// </summary>
        private object m_lastComboSelection = null;
        /// <summary>
        /// Set by EatAMouseUp and used once in OnLoaded, where it starts mouse capture and swallows
        /// the next mouse-up. It is then cleared, and OnUnloaded also clears it so a later load
        /// does not act on it.
        /// </summary>
        private bool m_EatAMouseUp = false;
        /// <summary>
        /// Prevents a second launch of the source manager process while one is running. It is set
        /// only after Process.Start succeeds and cleared by the background task once that process
        /// exits.
        /// </summary>
        private bool m_IsSourceManagerOpen = false;
        /// <summary>
        /// Becomes true after the first Loaded outside design mode has run ProcessIsoType, so later
        /// Loaded events skip that step. Tab restoring and mouse swallowing still run on every
        /// Loaded.
        /// </summary>
        private bool m_loaded;

        #region DependencyProperties
        #region Label

        /// <summary>
        /// Written only by ProcessIsoType: true exactly when IsoType is MeRow.
        /// </summary>
        public static readonly DependencyProperty IsMeRowProperty = DependencyProperty.Register("IsMeRow", typeof(bool), typeof(ConfigPanel), new PropertyMetadata(false));

        public bool IsMeRow
        {
            get { return (bool)GetValue(IsMeRowProperty); }
            set { SetValue(IsMeRowProperty, value); }
        }

        /// <summary>
        /// Single UI switch for both crop and positioning. OnPositioEnablednChanged pushes its
        /// changes into Positioning.IsPositionAndCropEnabled, and DskModel_PropertyChanged brings
        /// model changes back.
        /// </summary>
        public static readonly DependencyProperty IsCropOrPositionEnabledProperty
            = DependencyProperty.Register("IsCropOrPositionEnabled", typeof(bool), typeof(ConfigPanel), new PropertyMetadata(false, OnPositioEnablednChanged));

        public bool IsCropOrPositionEnabled
        {
            get { return (bool)GetValue(IsCropOrPositionEnabledProperty); }
            set { SetValue(IsCropOrPositionEnabledProperty, value); }
        }

        /// <summary>
        /// True while one direction of the crop/position sync is writing. This keeps the
        /// PropertyChanged event that the write raises on the model from starting another sync
        /// round.
        /// </summary>
        private bool m_PositionEnabledChanging;

        public static readonly DependencyProperty SwitcherAlphaMatteTextProperty =
            DependencyProperty.Register("SwitcherAlphaMatteText", typeof(string), typeof(ConfigPanel), new PropertyMetadata(String.Empty));

        public string SwitcherAlphaMatteText
        {
            get { return (string)GetValue(SwitcherAlphaMatteTextProperty); }
            set { SetValue(SwitcherAlphaMatteTextProperty, value); }
        }

        public static readonly DependencyProperty SwitcherIoNameProperty
            = DependencyProperty.Register("SwitcherIoName", typeof(string), typeof(ConfigPanel), new UIPropertyMetadata(""));

        /// <summary>
        /// Gets/Sets the value of SwitcherIoName on the current instance
        /// </summary>
        public string SwitcherIoName
        {
            get { return (string)GetValue(SwitcherIoNameProperty); }
            set { SetValue(SwitcherIoNameProperty, value); }
        }

        /// <summary>
        /// Zero-based index used in shortcut names as index + 1. For example, index 2 gives
        /// "input3_video_format", and the default -1 gives "input0_video_format".
        /// </summary>
        public static readonly DependencyProperty SwitcherIoIndexProperty =
            DependencyProperty.Register("SwitcherIoIndex", typeof(int), typeof(ConfigPanel), new UIPropertyMetadata(-1));

        public int SwitcherIoIndex
        {
            get { return (int)GetValue(SwitcherIoIndexProperty); }
            set { SetValue(SwitcherIoIndexProperty, value); }
        }

        /// <summary>
        /// Any change reruns ProcessIsoType so tab and expander visibility follow the new type.
        /// </summary>
        public static readonly DependencyProperty IsoTypeProperty =
            DependencyProperty.Register("IsoType", typeof(IsoType), typeof(ConfigPanel), new UIPropertyMetadata(IsoType.Unknown, IsoTypeChanged));

        public IsoType IsoType
        {
            get { return (IsoType)GetValue(IsoTypeProperty); }
            set { SetValue(IsoTypeProperty, value); }
        }

        /// <summary>
        /// The restore-default handlers dereference Input.ObjectTracking, its Limit, and
        /// Input.Crop, so those must be set before the buttons are used.
        /// </summary>
        public static readonly DependencyProperty InputProperty = DependencyProperty.Register("Input", typeof(IInput), typeof(ConfigPanel));

        public IInput Input
        {
            get { return (IInput)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public static readonly DependencyProperty SwitcherPhysicalInputNumberProperty =
            DependencyProperty.Register("SwitcherPhysicalInputNumber", typeof(int), typeof(ConfigPanel), new UIPropertyMetadata(-1));

        public int SwitcherPhysicalInputNumber
        {
            get { return (int)GetValue(SwitcherPhysicalInputNumberProperty); }
            set { SetValue(SwitcherPhysicalInputNumberProperty, value); }
        }

        /// <summary>
        /// Read by the act-as-alpha click through HasActAsAlpha and CombineVideoInput. Its change
        /// callback is DP_Changed, which has no branch for this property.
        /// </summary>
        public static readonly DependencyProperty ExternalInputSourceControllerProperty
           = DependencyProperty.Register("ExternalInputSourceController", typeof(ExternalInputSourceController), typeof(ConfigPanel), new UIPropertyMetadata(null, DP_Changed));

        public ExternalInputSourceController ExternalInputSourceController
        {
            get { return (ExternalInputSourceController)GetValue(ExternalInputSourceControllerProperty); }
            set { SetValue(ExternalInputSourceControllerProperty, value); }
        }

        /// <summary>
        /// Changing it reselects or hides the DDR view and reruns ProcessIsoType. Its Id keys the
        /// saved tab attribute and the auto-color shortcut names.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.Register("Column", typeof(Column), typeof(ConfigPanel), new PropertyMetadata(null, DP_Changed));

        public Column Column
        {
            get { return (Column)GetValue(ColumnProperty); }
            set { SetValue(ColumnProperty, value); }
        }

        /// <summary>
        /// First of two auto-color configs that the three AutoColor flags are mirrored into. Either
        /// config may be null, and a null one is skipped.
        /// </summary>
        public static readonly DependencyProperty InputAutoColorConfigProperty =
            DependencyProperty.Register("InputAutoColorConfig", typeof(InputAutoColorConfig), typeof(ConfigPanel), new UIPropertyMetadata(null));

        public InputAutoColorConfig InputAutoColorConfig
        {
            get { return (InputAutoColorConfig)GetValue(InputAutoColorConfigProperty); }
            set { SetValue(InputAutoColorConfigProperty, value); }
        }

        public static readonly DependencyProperty InputAutoColorConfigBProperty =
            DependencyProperty.Register("InputAutoColorConfigB", typeof(InputAutoColorConfig), typeof(ConfigPanel), new UIPropertyMetadata(null));

        public InputAutoColorConfig InputAutoColorConfigB
        {
            get { return (InputAutoColorConfig)GetValue(InputAutoColorConfigBProperty); }
            set { SetValue(InputAutoColorConfigBProperty, value); }
        }

        /// <summary>
        /// Listen-only flag. In AutoColorChanged it is mirrored into both configs directly, and it
        /// is also combined with AutoColorIsEnabled whenever enabling changes.
        /// </summary>
        public static readonly DependencyProperty AutoColorIsListenOnlyProperty =
            DependencyProperty.Register("AutoColorIsListenOnly", typeof(bool), typeof(ConfigPanel), new PropertyMetadata(false, AutoColorChanged));

        public bool AutoColorIsListenOnly
        {
            get { return (bool)GetValue(AutoColorIsListenOnlyProperty); }
            set { SetValue(AutoColorIsListenOnlyProperty, value); }
        }

        public static readonly DependencyProperty AutoColorIsMulticamProperty =
           DependencyProperty.Register("AutoColorIsMulticam", typeof(bool), typeof(ConfigPanel), new PropertyMetadata(false, AutoColorChanged));

        public bool AutoColorIsMulticam
        {
            get { return (bool)GetValue(AutoColorIsMulticamProperty); }
            set { SetValue(AutoColorIsMulticamProperty, value); }
        }

        /// <summary>
        /// Master auto-color switch. Its changes rewrite all three settings on both configs.
        /// </summary>
        public static readonly DependencyProperty AutoColorIsEnabledProperty =
             DependencyProperty.Register("AutoColorIsEnabled", typeof(bool), typeof(ConfigPanel), new PropertyMetadata(false, AutoColorChanged));

        public bool AutoColorIsEnabled
        {
            get { return (bool)GetValue(AutoColorIsEnabledProperty); }
            set { SetValue(AutoColorIsEnabledProperty, value); }
        }

        /// <summary>
        /// Shared callback for the three auto-color flags. It branches on the changed property's
        /// name, writes the new value into each non-null config, and sends a shortcut named from
        /// Column.Id so macros follow the state.
        /// </summary>
        static void AutoColorChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ConfigPanel configPanel = o as ConfigPanel;
            if (configPanel == null && e.NewValue != null)
                return;

            var value = (bool)e.NewValue;
            switch (e.Property.Name)
            {

                // Multicam and listen-only are written as the new value ANDed with the panel's own
                // flags. Disabling clears them on the configs but keeps the panel flags, and
                // enabling restores them. For example, with AutoColorIsMulticam true, disabling
                // sets config Multicam false, and re-enabling sets it true again.
                case nameof(AutoColorIsEnabled):
                    {
                        if (configPanel.InputAutoColorConfig != null)
                        {
                            configPanel.InputAutoColorConfig.IsEnabled = value;
                            configPanel.InputAutoColorConfig.Multicam = value && configPanel.AutoColorIsMulticam;
                            configPanel.InputAutoColorConfig.IsListenOnly = value && configPanel.AutoColorIsListenOnly;
                        }

                        if (configPanel.InputAutoColorConfigB != null)
                        {
                            configPanel.InputAutoColorConfigB.IsEnabled = value;
                            configPanel.InputAutoColorConfigB.Multicam = value && configPanel.AutoColorIsMulticam;
                            configPanel.InputAutoColorConfigB.IsListenOnly = value && configPanel.AutoColorIsListenOnly;
                        }

                        if (configPanel.Column != null)
                        {
                            // A column with Id "input1" would send "input1_autocolor_is_enabled"
                            // with the bool as the shortcut value.
                            string shortcut = configPanel.Column.Id + "_autocolor_is_enabled";
                            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, value);
                        }
                        break;
                    }
                // Here the new value is written unchanged, whatever AutoColorIsEnabled currently
                // is.
                case nameof(AutoColorIsMulticam):
                    {
                        if (configPanel.InputAutoColorConfig != null)
                        {
                            configPanel.InputAutoColorConfig.Multicam = value;
                        }

                        if (configPanel.InputAutoColorConfigB != null)
                        {
                            configPanel.InputAutoColorConfigB.Multicam = value;
                        }

                        if (configPanel.Column != null)
                        {
                            string shortcut = configPanel.Column.Id + "_autocolor_multicam_is_enabled";
                            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, value);
                        }
                    }
                    break;
                // Listen-only is also written unchanged and sent under its own shortcut suffix.
                case nameof(AutoColorIsListenOnly):
                    {
                        if (configPanel.InputAutoColorConfig != null)
                        {
                            configPanel.InputAutoColorConfig.IsListenOnly = value;
                        }

                        if (configPanel.InputAutoColorConfigB != null)
                        {
                            configPanel.InputAutoColorConfigB.IsListenOnly = value;
                        }

                        if (configPanel.Column != null)
                        {
                            string shortcut = configPanel.Column.Id + "_autocolor_listen_only_is_enabled";
                            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, value);
                        }
                    }
                    break;

            }

        }

        static void IsoTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as ConfigPanel).ProcessIsoType();
        }

        /// <summary>
        /// Shared callback for Column, ExternalInputSourceController and Positioning. Only Column
        /// and Positioning have branches.
        /// </summary>
        static void DP_Changed(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ConfigPanel configPanel = o as ConfigPanel;
            if (configPanel == null)
                return;
            if (e.Property == ConfigPanel.ColumnProperty)
            {
                Column column = e.NewValue as Column;
                if (column != null && column.Type == ColumnType.Ddr)
                {
                    // The lowest switcher input number among DDR columns is the base, and the
                    // model index is this column's input number minus that base. For example, DDR
                    // columns on inputs 5 and 6 give base 5, so the column on input 6 maps to
                    // DDRs[1].
                    int minNbrDdr = ColumnList.GetColumnList().GetColumnByType(ColumnType.Ddr).OrderBy(x => x.SwitcherInputNumber.Value).First().SwitcherInputNumber.Value;
                    DDRModel model = AllDDRsModel.RootModel.DDRs[column.SwitcherInputNumber.Value - minNbrDdr];
                    configPanel.ddr.Model = model;
                    configPanel.ddr.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // Columns that are not DDR, including a null Column, hide the embedded DDR
                    // view.
                    configPanel.ddr.Visibility = System.Windows.Visibility.Collapsed;
                }

                configPanel.ProcessIsoType();
            }
            else if (e.Property == ConfigPanel.PositioningProperty)
            {
                (o as ConfigPanel).SetupPositioning(e.OldValue as IPositioning, e.NewValue as IPositioning);
            }

        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old model to the new one, so only the
        /// current model drives the panel. It then seeds the combined switch from crop OR
        /// positioning. With a null new model, the tracking selection step returns early.
        /// </summary>
        private void SetupPositioning(IPositioning oldModel, IPositioning newModel)
        {
            if (oldModel != null)
            {
                oldModel.PropertyChanged -= DskModel_PropertyChanged;
            }
            if (newModel != null)
            {
                newModel.PropertyChanged += DskModel_PropertyChanged;
                // By the time the callback runs, Positioning already holds newModel, so this reads
                // the new model's flags. Setting the switch also runs OnPositioEnablednChanged,
                // which writes the combined value back.
                IsCropOrPositionEnabled = Positioning.IsCropEnabled | Positioning.IsPositioningEnabled;
            }
            SelectTrackingSource();
        }

        private void DskModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A tracking source change on the model is reflected as the checked item in the
            // tracking combo.
            if(e.PropertyName == nameof(IPositioning.TrackingSource))
            {
                SelectTrackingSource();
            }
            else if(e.PropertyName == nameof(IPositioning.IsPositioningEnabled) || e.PropertyName== nameof(IPositioning.IsCropEnabled))
            {
                if(!m_PositionEnabledChanging)
                {
                    m_PositionEnabledChanging = true;
                    // Reads the combined crop-and-position flag and writes it back, so both parts
                    // end in one state, then mirrors it to the UI switch. The flag blocks the
                    // PropertyChanged events that these writes raise from re-entering this branch.
                    bool v = Positioning.IsPositionAndCropEnabled;
                    Positioning.IsPositionAndCropEnabled = v;
                    IsCropOrPositionEnabled = v;
                    m_PositionEnabledChanging = false;
                }
            }
        }

        /// <summary>
        /// Pushes the UI switch value into the model. The flag is held around the write so the
        /// model's resulting PropertyChanged events do not loop back into DskModel_PropertyChanged.
        /// It does nothing without a Positioning model.
        /// </summary>
        private static void OnPositioEnablednChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var configPanel = sender as ConfigPanel;
            if (configPanel == null || configPanel.Positioning == null)
                return;

            //Keep positioning in sync as they belong to the same  IPositioning object
            bool v = configPanel.IsCropOrPositionEnabled;
            configPanel.m_PositionEnabledChanging = true;
            configPanel.Positioning.IsPositionAndCropEnabled = v;
            configPanel.m_PositionEnabledChanging = false;
        }

        /// <summary>
        /// Walks the tracking combo items in order. The first item whose Column has ColumnIndex
        /// equal to Positioning.TrackingSource is selected and checked, and the loop returns. Items
        /// before it are unchecked, and items after it keep their state. With no match, such as
        /// TrackingSource -1, every item is unchecked and SelectedIndex stays as it was.
        /// </summary>
        private void SelectTrackingSource()
        {
            if (!Versioning.InputTracker_Enabled)
            {
                return;
            }

            if (Positioning == null)
            {
                return;
            }

            for (int i = 0; i < Tracking_Source_Combobox.Items.Length; i++)
            {
                var column = Tracking_Source_Combobox.Items[i].Tag as Column;
                if (column != null && column.ColumnIndex == Positioning.TrackingSource)
                {
                    Tracking_Source_Combobox.SelectedIndex = i;
                    Tracking_Source_Combobox.Items[i].IsChecked = true;
                    return;
                }
                Tracking_Source_Combobox.Items[i].IsChecked = false;
            }
        }

        /// <summary>
        /// Writes the chosen column's ColumnIndex to the model, or -1 when nothing is selected or
        /// the item's Tag is not a Column. The model's PropertyChanged then runs
        /// SelectTrackingSource to update the check marks.
        /// </summary>
        private void TrackingSourceChanged(object sender, EventArgs e)
        {
            if (!Versioning.InputTracker_Enabled
                || Positioning == null)
            {
                return;
            }

            var combo = sender as Controls.HierarchicalCombo;
            if (combo.SelectedItem == null)
            {
                Positioning.TrackingSource = -1;
                return;
            }

            var column = combo.SelectedItem.Tag as Column;
            if (column == null)
            {
                Positioning.TrackingSource = -1;
                return;
            }

            Positioning.TrackingSource = column.ColumnIndex;
        }

        /// <summary>
        /// To take effect, call this before the panel's Loaded event. The release of the press that
        /// opened the panel is then captured and swallowed instead of reaching controls under the
        /// pointer.
        /// </summary>
        public void EatAMouseUp()
        {
            m_EatAMouseUp = true;
        }

        #endregion
        #endregion


        public ConfigPanel()
        {
            // Feature flags are read before InitializeComponent so the XAML bindings see them from
            // the start. Keys and feathering are on only for "true" (any case), while borders stay
            // on unless the setting is "false" (any case).
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                CompWithKeys = Access.Setting("/features/compositions_with_keys").Equals("true", System.StringComparison.OrdinalIgnoreCase);
                BordersEdgesAndShadows = !Access.Setting("/features/borders_edges_and_shadows").Equals("false", System.StringComparison.OrdinalIgnoreCase);
                SupportsFeathering = Access.Setting("/features/edge_feathering").Equals("true", System.StringComparison.OrdinalIgnoreCase);
                InputTracker_Enabled = Versioning.InputTracker_Enabled;
            }
            else
            {
                CompWithKeys = false;
                BordersEdgesAndShadows = true;
                SupportsFeathering = true;
                InputTracker_Enabled = true;
            }

            InitializeComponent();

            // In the designer the constructor stops after building the visual tree, skipping
            // settings lookups and source filling.
            if(DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // This comparison is case-sensitive, unlike the feature checks above, so only exactly
            // "false" hides the frame sync controls.
            if (Access.Setting("/features/Frame_Sync_Combo").Equals("false"))
            {
                Frame_Sync_Combo.Visibility = Visibility.Collapsed;
                FrameSyncInfo.Visibility = Visibility.Collapsed;
            }

            if (Versioning.InputTracker_Enabled)
            {
                // The tracking combo lists sources that pass the source filter, grouped under the
                // Input category only. Each item's header is bound to the column's CustomLongName,
                // so renames show live.
                Services.Helpers.SourceHelper.FillHierarchicalComboWithSources(
                Tracking_Source_Combobox,
                (source) => // Predicate which Sources should be show or not showed
                {
                    Services.Helpers.SourceHelper.FillResult result = new Services.Helpers.SourceHelper.FillResult();
                    // Skipped sources are non-columns, anything titled "black" in any letter case,
                    // and sources in the AfterME or Ddr categories.
                    if (!(source is IColumn)
                          || source.Title.ToLower().Equals("black")
                          || source.SourceCategory.Tag.Equals(ColumnType.AfterME)
                          || source.SourceCategory.Tag.Equals(ColumnType.Ddr))
                    {
                        result.Ignore = true;
                    }
                    return result;
                },
                (category) => // Predicate which Categories should be show or not showed
                {
                    return category.Tag is ColumnType && (ColumnType)category.Tag == ColumnType.Input;
                },
                (source) =>// Populate a Dictionary of Bindings that will be added to each Hierarchical Control
                {
                    // The column Id is the indexer key into ColumnList, and ColumnListSource
                    // supplies the binding source object.
                    Binding statusBinding = new Binding("ColumnList[" + ((Column)source).Id + "].CustomLongName");
                    statusBinding.Source = new ObjectDataProvider() { ObjectType = typeof(ColumnListSource) };
                    return new Dictionary<DependencyProperty, Binding>() {
                    { selfType.HeaderProperty, statusBinding},
                    };
                }
                );
            }
        }

        #region Panel_Loaded_Unloaded
        private void OnUnloaded(object sender, EventArgs e)
        {
            // Turns off the shared size scope, drops any capture left from the swallowing step,
            // and clears a pending EatAMouseUp request.
            Grid.SetIsSharedSizeScope(TheTabControl, false);
            ReleaseMouseCapture();
            m_EatAMouseUp = false;
        }
        #endregion

        public void ShowPositioningTab()
        {
            TheTabControl.SelectedItem = DSKTab;
        }

        /// <summary>
        /// Stores the chosen tab's Name per column in the session, which OnLoaded later resolves
        /// with FindName. It ignores selection changes while the tab control is normalizing and any
        /// change whose added item is not a TabItem.
        /// </summary>
        protected void OnTheTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TheTabControl.IsNormalizing)
                return;

            if (e.AddedItems.Count < 1 || !(e.AddedItems[0] is TabItem))
                return;

            if (Column != null)
            {
                Config.SessionHandler.GetSessionHandler().SetAttribute("input_config_tab_selection_" + Column.Id, (e.AddedItems[0] as TabItem).Name, false);
            }
        }


        void ConfigContinue(object sender, RoutedEventArgs e)
        {
            if (RequestClose != null)
                RequestClose(this, EventArgs.Empty);
        }

        /// <summary>
        /// Logs how many images were sized since the previous open, then starts a fresh count.
        /// </summary>
        void OnOpened(object sender, EventArgs e)
        {
            Utilities.FrameworkDebugOutput("Images Loaded = " + m_ImagesLoaded.Count().ToString(),"CFGPANEL");
            m_ImagesLoaded.Clear();
        }

        void OnImageSizeChanged(object sender, EventArgs e)
        {
            if(!m_ImagesLoaded.Contains(sender as Image))
                m_ImagesLoaded.Add(sender as Image);

        }

        /// <summary>
        /// One-shot handler for the swallowed release. It detaches itself, marks the event handled
        /// so controls under the pointer never see it, and releases capture.
        /// </summary>
        void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.MouseUp -= OnMouseUp;
            e.Handled = true;
            this.ReleaseMouseCapture();
        }

        /// <summary>
        /// A new press arriving before the swallowed release cancels the swallowing: OnMouseUp is
        /// detached and capture released. The press is left unhandled so it reaches other controls.
        /// </summary>
        void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.MouseUp -= OnMouseUp;
            this.MouseDown -= OnMouseUp;
            this.ReleaseMouseCapture();

            e.Handled = false; // give a chance for other stuff
        }

        void OnLoaded(object sender, EventArgs e)
        {
            //detach tab event
            TheTabControl.SelectionChanged -= OnTheTabControlSelectionChanged;

            FrameworkElement sessionDefaultTab = null;

            if (Column != null)
            {
                sessionDefaultTab = FindName(Config.SessionHandler.GetSessionHandler().GetAttribute("input_config_tab_selection_" + Column.Id)) as FrameworkElement;
            }

            // A saved tab is used only if it is currently visible. A tab collapsed for this
            // IsoType falls back to the type default.
            if (sessionDefaultTab != null && sessionDefaultTab.Visibility == System.Windows.Visibility.Visible)
            {
                TheTabControl.SelectedItem = sessionDefaultTab;
            }
            else
            {
                // Defaults: Ddr opens the playlist, a title frame buffer opens title editing, and
                // MeRow, other frame buffers and all remaining types, SilentDdr included, open the
                // input tab.
                switch (IsoType)
                {
                    case IsoType.Ddr:
                        {
                            TheTabControl.SelectedItem = this.PlaylistTab;
                        }
                        break;
                    case IsoType.MeRow:
                        TheTabControl.SelectedItem = this.InputTab;
                        break;
                    case IsoType.FrameBuffer:
                        {
                            if (Column != null && Column.BufferDataItem != null && Column.BufferDataItem.IsTitle)
                            {
                                TheTabControl.SelectedItem = this.EditTitleTab;
                            }
                            else
                            {
                                TheTabControl.SelectedItem = this.InputTab;
                            }
                        }
                        break;
                    default:
                        {
                            TheTabControl.SelectedItem = this.InputTab;
                        }
                        break;
                }

            }

            TheTabControl.SelectionChanged +=new SelectionChangedEventHandler(OnTheTabControlSelectionChanged);

            // Capture makes the pending release arrive at this panel even when the pointer is over
            // another element. Removing each handler before adding it keeps a single subscription
            // across repeated loads.
            if (m_EatAMouseUp)
            {
                CaptureMouse();
                this.MouseUp -= OnMouseUp;
                this.MouseUp += OnMouseUp;

                this.MouseDown -= OnMouseDown;
                this.MouseDown += OnMouseDown;
                m_EatAMouseUp = false;
            }

            // ProcessIsoType runs from Loaded only once. Later changes reach it through the
            // IsoType and Column callbacks.
            if(m_loaded)
                return;

            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            ProcessIsoType();

            m_loaded = true;
        }

        /// <summary>
        /// Sends "input{n}_video_source" with the chosen source's name as "source_name". It also
        /// notifies the PTZ presets camera, when one is set, of the new source as an IRemoteSource;
        /// the value is null if the model is not that type.
        /// </summary>
        private void OnVideoSourceChangedByUser(object sender, EventArgs e)
        {
            var sourceControl = sender as ExtSourcesMenu;
            if (sourceControl == null || sourceControl.SelectedItem == null)
                return;

            var model = sourceControl.SelectedItem as ExternalSourceModel;

            if (model == null)
                return;

            // With SwitcherIoIndex 0 this builds "input1_video_source".
            var shortcut = string.Format("input{0}{1}", SwitcherIoIndex + 1, "_video_source");

            Components.UI.Shortcuts.ShortcutEventArgs et = new Components.UI.Shortcuts.ShortcutEventArgs();

            et.SetValue("source_name", model.Name);

            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, et);

            if (PTZPresetsGrid.Camera != null)
            {
                PTZPresetsGrid.Camera.NotifyNDISourceChanged(model as Services.Interfaces.Entities.IRemoteSource, false);
            }
            
        }

        /// <summary>
        /// Remembers the selection held before the user opens the list, so the close handler can
        /// tell whether the pick changed. An empty combo records nothing.
        /// </summary>
        private void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as System.Windows.Controls.ComboBox;
            if (combo == null || combo.SelectedItem == null)
                return;

            m_lastComboSelection = ExtVideoFormatCombo.SelectedItem;
        }

        private void OnComboBoxDropDownClosed(object sender, EventArgs e)
        {
            var combo = sender as System.Windows.Controls.ComboBox;
            if (combo == null || combo.SelectedItem == null)
                return;

            // Only a changed pick is applied: the SelectedIndex binding is pushed to its source,
            // and "input{n}_video_format" is sent with the selected item as "format_name", which
            // is null when the item is not a string.
            if (m_lastComboSelection != combo.SelectedItem && combo.SelectedItem != null)
            {
                // The pick sets the current video input's FormatNo (its binding updates the source here only, so a list
                // that changes with the input never writes its reset selection into an input).
                combo.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty)?.UpdateSource();
                var shortcut = string.Format("input{0}{1}", SwitcherIoIndex + 1, "_video_format");

                Components.UI.Shortcuts.ShortcutEventArgs et = new Components.UI.Shortcuts.ShortcutEventArgs();

                et.SetValue("format_name", combo.SelectedItem as string);

                Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, et);
            }

            m_lastComboSelection = null;
        }


        /// <summary>
        /// Closes the panel first, then defers the launch through BeginInvokeIfNecessary. The URL
        /// is opened with the default handler only when it is an absolute http or https address. An
        /// ftp scheme or a relative path is rejected, and both a rejection and a Process.Start
        /// failure post an "Unable to open address" notification.
        /// </summary>
        private void OnWebControlClicked(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var pageModel = element.DataContext as ExternalSourceModel;
                if (pageModel != null)
                {
                    if (RequestClose != null)
                        RequestClose(this, EventArgs.Empty);

                    Framework.UI.NetUtilities.BeginInvokeIfNecessary(()=>{
                        string uri = ((sender as FrameworkElement).DataContext as ExternalSourceModel).WebControlUrl;
                        Uri address;
                        if (!Uri.TryCreate(uri, UriKind.Absolute, out address)
                            || (address.Scheme != Uri.UriSchemeHttp && address.Scheme != Uri.UriSchemeHttps))
                        {
                            Config.NotificationSystem.Instance.AddMessage("Unable to open address: " + uri);
                            return;
                        }
                        try
                        {
                            Process.Start(uri);
                        }
                        catch
                        {
                            Config.NotificationSystem.Instance.AddMessage("Unable to open address: " + uri);
                        }
                    });
                }
            }
        }


        private void OnExtInputVideoFormatComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes tab and expander visibility from IsoType and feature settings; it is called
        /// from Loaded and from the IsoType and Column callbacks. The checks written with
        /// string.Compare against "true" are case-sensitive, so "True" counts as off.
        /// </summary>
        private void ProcessIsoType()
        {
            if (IsoType != IsoType.Input)
                Source_Expander.Visibility = Visibility.Collapsed;
            else
                Source_Expander.Visibility = Visibility.Visible;

            if (IsoType == IsoType.Ddr || IsoType == IsoType.SilentDdr)
                PlaylistTab.Visibility = Visibility.Visible;
            else
                PlaylistTab.Visibility = Visibility.Collapsed;

            IsMeRow = IsoType == IsoType.MeRow;

            // Live matte is hidden when its feature is "false" in any case. For an ME row it is
            // also hidden unless reentrancy is exactly "true".
            if (string.Equals(Access.Setting("/features/livematte"), "false", StringComparison.OrdinalIgnoreCase)
                || (IsoType == IsoType.MeRow && string.Compare(Access.Setting("/features/reentrancy"), "true") != 0))
                LiveMatte_Expander.Visibility = Visibility.Collapsed;
            else
                LiveMatte_Expander.Visibility = Visibility.Visible;

            AutoColor_Expander.Visibility = IsoType == IsoType.Input || IsoType == IsoType.Ddr ? Visibility.Visible : Visibility.Collapsed;

            // ME rows and Other have no tracker tab. For other types, the tracker-change and
            // hotspot expanders also need their feature to be exactly "true" and the type not to
            // be FrameBuffer.
            if (IsoType == IsoType.MeRow || IsoType == IsoType.Other)
            {
                TheTrackerTab.Visibility = Visibility.Collapsed;
            }
            else
            {
                TheTrackerTab.Visibility = Visibility.Visible;

                if (IsoType == IsoType.FrameBuffer || string.Compare(Access.Setting("/features/input_tracker"), "true") != 0)
                    TrackerChange_Expander.Visibility = Visibility.Collapsed;
                else
                    TrackerChange_Expander.Visibility = Visibility.Visible;

                if (IsoType == IsoType.FrameBuffer || string.Compare(Access.Setting("/features/livematte_hotspots"), "true") != 0)
                    Hotspots_Expander.Visibility = Visibility.Collapsed;
                else
                    Hotspots_Expander.Visibility = Visibility.Visible;
            }

            // Other is the only type that hides the input and image tabs. Every other type shows
            // them again, which undoes an earlier Other.
            if (IsoType == IsoType.Other)
            {
                InputTab.Visibility = Visibility.Collapsed;
                ImageTab.Visibility = Visibility.Collapsed;
                return;
            }

            InputTab.Visibility = Visibility.Visible;
            ImageTab.Visibility = Visibility.Visible;
        }

        private void OnActAsAlphaClick(object sender, MouseButtonEventArgs e)
        {
            // The click is always marked handled, even when the controller or its
            // CombineVideoInput is missing and nothing is sent.
            e.Handled = true;
            if (ExternalInputSourceController == null || ExternalInputSourceController.CombineVideoInput == null)
                return;

            if (ExternalInputSourceController.HasActAsAlpha)
            {
                // Toggles the setting: ActAsAlphaFor of -1 means not currently acting as alpha, so
                // true is sent to turn it on, and any other value sends false.
                bool isChecked = ExternalInputSourceController.CombineVideoInput.ActAsAlphaFor == -1;
                var shortName = String.Format("input{0}{1}", SwitcherIoIndex + 1, "_video_act_as_alpha");
                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortName, isChecked);
            }
        }

        private void OnLowBandwidthClick(object sender, RoutedEventArgs e)
        {
            var frame = sender as CheckBox;
            if (frame == null)
                return;
            // Sends the checkbox's nullable IsChecked value as the shortcut value, for example
            // "input1_force_low_bandwidth" for index 0.
            var shortcut = string.Format("input{0}{1}", SwitcherIoIndex + 1, "_force_low_bandwidth");
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, frame.IsChecked);
        }

        private void Add_Clicked(object sender, RoutedEventArgs e)
        {
            // The "Add" item of the camera list opens the dialog for a new network camera, which
            // hands it to the shared NetServer.
            if (NetServer.g_instance != null)
                new IpCameraDialog().ShowPopup(NetServer.g_instance.AddIpCameraItem, null, IpCameraDialog.DialogType.IpCamera);
        }

        private void RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            // Finds the ComboBoxItem that hosts the clicked remove button and removes that item's
            // camera through the shared NetServer.
            var cobobItem = (sender as DependencyObject).FindVisualParent<ComboBoxItem>();
            if (cobobItem != null)
            {
                DisplayNetItem netItem = cobobItem.Content as DisplayNetItem;
                NetServer.g_instance.RemoveIPCamera(netItem.Item);
            }
        }

        private void OnActionButtonClicked(object sender, ComboActionEventArgs e)
        {

            if (e.Action == ComboAction.ProcessNDISources)
            {
                try
                {
                    // A launch requested while the previous manager is still open is ignored.
                    if (m_IsSourceManagerOpen)
                        return;

                    // Any exception from Process.Start is swallowed by the empty catch. Because
                    // the open flag is set only after Start returns, a failed launch leaves it
                    // false and a later click can retry.
                    Process sourceManager = System.Diagnostics.Process.Start("Application.ndiSourceManager.exe");
                    m_IsSourceManagerOpen = true;
                    WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow);
                    IntPtr handle = helper.Handle;
                    Task.Run(() =>
                      {
                          if (sourceManager != null)
                          {
                              IntPtr winHandle = sourceManager.MainWindowHandle;

                              // cycle counts milliseconds, so the loop polls at most 30 times at
                              // 10 ms, about 300 ms, for the process's main window. After that the
                              // handle is used as found, even if still zero.
                              int maxCycle = 300;
                              int cycle = 0;
                              while (winHandle == IntPtr.Zero && cycle < maxCycle)
                              {
                                  Thread.Sleep(10);
                                  cycle += 10;
                                  winHandle = sourceManager.MainWindowHandle;
                              }

                              WindowManager.SetWindowTopmost(winHandle);

                              // The background task blocks until the manager exits, then clears
                              // the open flag. An exit code of 0 posts a notice that a restart is
                              // needed for the settings to apply.
                              sourceManager.WaitForExit();
                              m_IsSourceManagerOpen = false;

                              if (sourceManager.ExitCode == 0)
                              {
                                  Config.NotificationSystem.Instance.AddMessage("For settings to apply, please restart ZennoNia IxteZo.");
                              }
                          }
                      });
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The three restore handlers require Input and the sub-object they reset to be non-null.
        /// </summary>
        private void RestoreTrackerDefaults(object sender, RoutedEventArgs e)
        {
            Input.ObjectTracking.RestoreDefaults(false);
        }

        private void RestoreTrackerLimitDefaults(object sender, RoutedEventArgs e)
        {
            Input.ObjectTracking.Limit.RestoreDefaults(false);
        }

        private void RestoreCropDefaults(object sender, RoutedEventArgs e)
        {
            Input.Crop.RestoreDefaults(false);
        }

        /// <summary>
        /// These feature flags are set once in the constructor, before the XAML is built, and stay
        /// fixed for the panel's lifetime.
        /// </summary>
        public bool CompWithKeys { get; private set; }
        public bool BordersEdgesAndShadows { get; private set; }
        public bool SupportsFeathering { get; private set; }
        public bool InputTracker_Enabled { get; private set; }

        /// <summary>
        /// Collects every DDR_HLC control created by PlaylistGridInitialized. Each initialization
        /// appends to it, so it is never emptied here.
        /// </summary>
        public List<DDR.DDR_HLC> ListOfDDRHLC = new List<DDR.DDR_HLC>();

        /// <summary>
        /// Runs only when IsHLC is true. It creates one DDR_HLC for each of the first two user DDR
        /// columns by switcher input number: the first accepts clips, stills and audio, the second
        /// stills only.
        /// </summary>
        private void PlaylistGridInitialized(object sender, EventArgs e)
        {
            if (!IsHLC)
                return;

            var grid = sender as Grid;
            if (grid == null)
                return;

            var ddrs = ColumnList.GetColumnList().Where(col => col.IsUserDdr).OrderBy(x => x.SwitcherInputNumber).Take(2).ToArray();
            if (ddrs == null)
                return;

            // The converter turns an int comparison into Visibility, so each DDR_HLC is visible
            // only while the panel's Column.ColumnIndex equals the ColumnIndex of that DDR's
            // column.
            IValueConverter converter = new CompareToBooleanOrVisibilityConverter() { CompareType = CompareToBooleanOrVisibilityConverter.CompareTypeEnum.Int, ResultType = CompareToBooleanOrVisibilityConverter.ResultTypeEnum.Visibility };

            for (int i = 0; i < ddrs.Length; i++)
            {
                DDR.DDR_HLC ddr = new DDR.DDR_HLC()
                   {
                       Height = 500,
                       ShortcutsPrefix = ddrs[i].Id.ToLower(),
                       Tag = ddrs[i].SwitcherModuleId,
                       Name = ddrs[i].Id.ToLower(),
                       DDRIndex = i,
                       ContentTypes = i == 1 ? "Stills" : "Clips|Stills|Audio"
                   };

                ListOfDDRHLC.Add(ddr);

                // The binding source is the element named TheConfigPanel, and the converter
                // parameter is captured per loop iteration, so each control compares against its
                // own column.
                ddr.SetBinding(VisibilityProperty, new Binding("Column.ColumnIndex")
                {
                    ElementName = "TheConfigPanel",
                    Converter = converter,
                    ConverterParameter = ddrs[i].ColumnIndex,
                });

                grid.Children.Add(ddr);
            }
        }

        private void OnResetHotspotsClick(object sender, RoutedEventArgs e)
        {
            TheHotSpotsControl.ResetAllHotspots();
        }

        /// <summary>
        /// Resets the model's position and crop data, then turns off the combined switch, which
        /// OnPositioEnablednChanged pushes into the model as well.
        /// </summary>
        private void ResetPositioningClicked(object sender, EventArgs e)
        {
            if(Positioning != null)
            {
                Positioning.ResetPositionAndCropData();
                IsCropOrPositionEnabled = false;
            }
        }

        /// <summary>
        /// Sets the border preset in the control if the sender 
        /// </summary>
        private void borderPreset_MouseLeftButtonDown(object sender, EventArgs e)
        {
            if (Positioning == null)
                return;

            // The three preset elements map to BorderIndex 0, 1 and 2, and any other sender leaves
            // the index unchanged. The border is switched on only when the index actually changed,
            // so clicking the current preset leaves IsBorderEnabled as it is.
            var oldIndex = Positioning.BorderIndex;

            if (sender == borderPreset1)
                Positioning.BorderIndex = 0;
            else if (sender == borderPreset2)
                Positioning.BorderIndex = 1;
            else if (sender == borderPreset3)
                Positioning.BorderIndex = 2;

            if (oldIndex != Positioning.BorderIndex)
                Positioning.IsBorderEnabled = true;
        }


        private void OnResetStateChangeClick(object sender, RoutedEventArgs e)
        {
            // Restores the input tally macros through the named tally control, when it exists.
            if (InputTallyMacrosControl != null)
            {
                InputTallyMacrosControl.RestoreInputTallyMacrosToDefaults();
            }

        }


        #region Helpers


        /// <summary>
        /// Evaluated on every read by asking Access for the product type. PlaylistGridInitialized
        /// reads it to decide whether to build the DDR_HLC controls.
        /// </summary>
        public bool IsHLC
        {
            get
            {
                return Access.ProductType() == ProductType.IxteZo_HLC;
            }
        }

        /// <summary>
        /// Find the specific type control in the Control Tree
        /// </summary>
        /// <typeparam name="T"> Type of desired control</typeparam>
        private T FindSpecificParent<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj != null)
            {
                do
                {
                    if (obj.GetType() == typeof(T))
                    {
                        return obj as T;
                    }
                    if (obj is FrameworkElement && (obj as FrameworkElement).Parent != null)
                    {
                        obj = (obj as FrameworkElement).Parent;
                    }
                    else
                    {
                        obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                    }
                } while (obj != null);
            }
            return null;
        }
        #endregion

        #region Setup Panel Buttons DependencyProperty

        /// <summary>
        /// Changes go through DP_Changed to SetupPositioning, which moves the PropertyChanged
        /// subscription to the new model.
        /// </summary>
        public static readonly DependencyProperty PositioningProperty =
            DependencyProperty.Register("Positioning", typeof(IPositioning), typeof(ConfigPanel), new PropertyMetadata(DP_Changed));

        public IPositioning Positioning
        {
            get { return (IPositioning)GetValue(PositioningProperty); }
            set { SetValue(PositioningProperty, value); }
        }

        /// <summary>
        /// Title for the positioning tab, "Positioning" unless the host sets another.
        /// </summary>
        public static readonly DependencyProperty PositioningTabTitleProperty =
            DependencyProperty.Register("PositioningTabTitle", typeof(string), typeof(ConfigPanel), new PropertyMetadata("Positioning"));

        public string PositioningTabTitle
        {
            get { return (string)GetValue(PositioningTabTitleProperty); }
            set { SetValue(PositioningTabTitleProperty, value); }
        }

        /// <summary>
        /// These read-only accessors expose named XAML child controls to the host. They return
        /// whatever InitializeComponent assigned.
        /// </summary>
        public Components.UI.VideoControls.Procamp2 ProcampControl
        {
            get
            {
                return TheProcampControl;
            }
        }

        public Components.UI.VideoControls.LiveMatte2 LiveMatteControl
        {
            get
            {
                return TheLivematteControl;
            }
        }

        public Components.UI.VideoControls.Crop2 CropControl
        {
            get
            {
                return TheCropControl;
            }
        }

        public Components.UI.VideoControls.Tracker TrackerControl
        {
            get
            {
                return TheTrackerControl;
            }
        }

        public Components.UI.VideoControls.HotSpots HotSpotsControl
        {
            get
            {
                return TheHotSpotsControl;
            }
        }
        #endregion
    }
}
