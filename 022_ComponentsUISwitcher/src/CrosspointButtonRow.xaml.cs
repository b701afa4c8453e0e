/*
 * Builds a row of 24 crosspoint toggle buttons and keeps their lit state in step with a selected
 * id. On the first Loaded event after the shared column list holds enough columns, the row runs
 * four steps in order. CreateActualButtons lays out the buttons, CreateButtonModels collects an
 * ordered column list, AssignModelsToButtons gives each button a label binding and a ColumnId for
 * the current bank, and UpdateSelectedStates lights the button that matches CpSelectedId. A click
 * writes the button's ColumnId into CpSelectedId, which is bound two-way to the row model's
 * Selection, so a selection can come from the user or from the model. Context menu items raise
 * RequestConfig for a known column and RequestOutputConfig otherwise.
 */
namespace Components.UI.Switcher
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using Components.UI.Controls;
    using Components.UI.Styles;
    using Components.UI.Switcher.Interfaces;
    using Components.UI.VideoControls.Interfaces;

    public partial class CrosspointButtonRow : UserControl, INotifyPropertyChanged
    {
        #region Events
        public event EventHandler<ColumnEventArgs> RequestConfig;
        public event EventHandler RequestOutputConfig;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stays null until CreateButtonModels runs. The context menu handlers look up a button's
        /// ColumnId in it.
        /// </summary>
        private ColumnList m_ColumnList;

        //
        // number of buttons in the row (not used yet)
        //
        public static DependencyProperty CpColumnCountProperty = DependencyProperty.Register("CpColumnCount", typeof(Int32), typeof(CrosspointButtonRow), new PropertyMetadata(72));
        public Int32 CpColumnCount { get { return (Int32)GetValue(CpColumnCountProperty); } set { SetValue(CpColumnCountProperty, value); } }

        //
        // names of thes buttons in the row (not used yet)
        //
        public static readonly DependencyProperty CpColumnNamesProperty = DependencyProperty.Register("CpColumnNames", typeof(List<String>), typeof(CrosspointButtonRow), new PropertyMetadata(null));
        public List<String> CpColumnNames { get { return (List<String>)GetValue(CpColumnNamesProperty); } set { SetValue(CpColumnNamesProperty, value); } }

        //
        // The currently selected button bank (IDI, DDR, FX)
        //
        public static readonly DependencyProperty CpBankSelectProperty = DependencyProperty.Register("CpBankSelect", typeof(Int32), typeof(CrosspointButtonRow), new PropertyMetadata(0, OnCpBankSelectChanged));
        public Int32 CpBankSelect { get { return (Int32)GetValue(CpBankSelectProperty); } set { SetValue(CpBankSelectProperty, value); } }
        /// <summary>
        /// A bank change first rebinds the buttons and then relights them. The rebind step returns
        /// early until the buttons exist.
        /// </summary>
        private static void OnCpBankSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CrosspointButtonRow)d).AssignModelsToButtons();
            ((CrosspointButtonRow)d).UpdateSelectedStates();
        }

        //
        // the currently input selected in the crosspoint 
        //
        public static readonly DependencyProperty CpSelectedIdProperty = DependencyProperty.Register("CpSelectedId", typeof(String), typeof(CrosspointButtonRow), new PropertyMetadata("MIX 1", OnCpSelectedIdChanged));
        public String CpSelectedId { get { return (String)GetValue(CpSelectedIdProperty); } set { SetValue(CpSelectedIdProperty, value); } }
        /// <summary>
        /// Any new selection, whether from a click or from the model through the Selection binding,
        /// recomputes which buttons are lit.
        /// </summary>
        private static void OnCpSelectedIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            String new_val = ((CrosspointButtonRow)d).CpSelectedId;
            ((CrosspointButtonRow)d).UpdateSelectedStates();
        }


        //
        // Row Label (L-Verz, Stufe1, AFV 1, VW PGM etc)
        //
        public static readonly DependencyProperty CpRowLabelProperty = DependencyProperty.Register("CpRowLabel", typeof(String), typeof(CrosspointButtonRow), new PropertyMetadata("RowName", OnRowNameChanged));
        public String CpRowLabel { get { return (String)GetValue(CpRowLabelProperty); } set { SetValue(CpRowLabelProperty, value); } }

        //
        // button lit color ARGB 32bpp zero alpha = normal CrosspointButton colors
        //
        public static readonly DependencyProperty CpRowColorProperty = DependencyProperty.Register("CpRowColor", typeof(Brush), typeof(CrosspointButtonRow), new PropertyMetadata(Brushes.Red));
        public Brush CpRowColor { get { return (Brush)GetValue(CpRowColorProperty); } set { SetValue(CpRowColorProperty, value); } }

        //
        // The datamodel that will provide name list, current selection, onclick action, etc
        //
        public static readonly DependencyProperty CrosspointProperty = DependencyProperty.Register("Crosspoint", typeof(CrosspointRowModel), typeof(CrosspointButtonRow), new PropertyMetadata(null, OnCrosspointChanged));
        public CrosspointRowModel Crosspoint { get { return (CrosspointRowModel)GetValue(CrosspointProperty); } set { SetValue(CrosspointProperty, value); } }
        #endregion

        #region Methods
        public List<CrosspointButton> cpButtonModels = new List<CrosspointButton>();

        // our own list of buttons
        public List<CrosspointButton> cpButtonList = new List<CrosspointButton>();

        /// <summary>
        /// Set by AssignModelsToButtons. Once it is true, later Loaded events skip building the row
        /// again.
        /// </summary>
        public bool loaded = false;
        /// <summary>
        /// Static, so one flag is shared by every row. It is updated by the GeminiChanged handler
        /// attached in the constructor.
        /// </summary>
        public static bool GeminiConnected = false;

        public static void OnRowNameChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CrosspointButtonRow row = (CrosspointButtonRow)o;
        }

        private static void OnCrosspointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) //called when a new rowmodel is specified for the row
        {
            CrosspointButtonRow row = d as CrosspointButtonRow;
            CrosspointRowModel oldRM = e.OldValue as CrosspointRowModel;
            CrosspointRowModel newRM = row.Crosspoint as CrosspointRowModel;

            if (newRM != null)
            {
                // Two-way binding: a click that writes CpSelectedId also updates the model's
                // Selection, and a change in the model relights the row through
                // OnCpSelectedIdChanged.
                Binding selBinding = new Binding("Selection") { Source = row.Crosspoint, Mode = BindingMode.TwoWay };
                row.SetBinding(CpSelectedIdProperty, selBinding);

                Binding nameBinding = new Binding("DisplayName") { Source = row.Crosspoint, Mode = BindingMode.TwoWay };
                row.SetBinding(CpRowLabelProperty, nameBinding);
            }
            else // RowModel is Null
            {
                // Bindings are cleared only when a model was attached before. Swapping one model
                // for another needs no clearing, because SetBinding replaces the existing binding.
                if (oldRM != null) // was a model attached
                {
                    // clear the bindings
                    BindingOperations.ClearBinding(row, CpSelectedIdProperty);
                    BindingOperations.ClearBinding(row, CpRowLabelProperty);
                }
            }


        }

        public void UpdateSelectedStates()
        {
            foreach (CrosspointButton cpb in cpButtonList)
            {
                // Buttons without a ColumnId are skipped, so their IsSelected is left as it was.
                if (cpb.ColumnId != null)
                {
                    cpb.IsSelected = false;
                    // The comparison is ordinal and ignores case, so a selection of "mix 1" lights
                    // a button whose ColumnId is "MIX 1". A null CpSelectedId matches nothing, so
                    // every button with an id goes dark.
                    if (cpb.ColumnId.Equals(CpSelectedId, StringComparison.OrdinalIgnoreCase))
                    {
                        cpb.IsSelected = true;
                    }
                }
            }

        }

        /// <summary>
        /// Creates the fixed set of 24 buttons that every later method indexes by position 0 to 23.
        /// It must run before AssignModelsToButtons.
        /// </summary>
        public void CreateActualButtons()
        {
            SwitcherPaneView spv;

            for (int i = 0; i < 24; i++)
            {
                CrosspointButton cpb = new CrosspointButton();
                cpButtonList.Add(cpb);
                cpb.Click += new RoutedEventHandler(cpb_Click);
                // In Press mode, Click fires on mouse down rather than on release.
                cpb.ClickMode = System.Windows.Controls.ClickMode.Press;
                cpb.Focusable = false;
                cpb.Template = cpStyle;
                cpb.Background = Brushes.Black;
                cpb.OffColor = Brushes.Black;
                // The template is applied immediately so that FindName can locate the context menu
                // inside it.
                cpb.ApplyTemplate();

                ContextMenu cm = cpb.Template.FindName("SwitcherContextMenu", cpb) as ContextMenu;
                if (cm != null)
                {
                    foreach (MenuItem mi in cm.Items.OfType<MenuItem>())
                    {
                        // The handler captures this button, so it reads whatever ColumnId the
                        // current bank gave the button at the moment the item is clicked.
                        mi.Click += (sender, args) =>
                        {
                            if (cpb.ColumnId != null)
                            {
                               
                                Column col = m_ColumnList.GetColumnById(cpb.ColumnId);
                                String sCId = cpb.ColumnId.ToLower();
                                // A ColumnId found in the column list raises RequestConfig with
                                // that column. Any other id, such as an output display name stored
                                // on buttons 0 to 3 in banks 0 and 1, raises RequestOutputConfig
                                // instead.
                                if (col != null)
                                {
                                        RequestConfig(this, new ColumnEventArgs() { Column = col });
                                }
                                else
                                {
                                    RequestOutputConfig(this, EventArgs.Empty);
                                    
                                }
                            }
                        };
                    }
                }

                // The lit color follows CpRowColor, so changing the row color recolors all 24
                // buttons.
                Binding b = new Binding("CpRowColor") { Source = this };
                cpb.SetBinding(OnyxToggleButton.OnColorProperty, b);

                // Hit testing is driven one-way by the button's own IsChecked, passed through the
                // NegationConverter resource.
                Binding negb = new Binding("IsChecked") { Source = cpb, Converter = (this.FindResource("NegationConverter") as IValueConverter), Mode = BindingMode.OneWay };
                cpb.SetBinding(Button.IsHitTestVisibleProperty, negb);

                // Each button gets its own new grid column, so button i sits in column i.
                cpRowGrid.ColumnDefinitions.Add(new ColumnDefinition() { });
                cpRowGrid.Children.Add(cpb);
                cpb.SetValue(Grid.ColumnProperty, i);
            }

            // Finds the switcher pane by name in the parent window. The width of its rows grid
            // sets this row's width once, as a plain value rather than a binding.
            spv = (SwitcherPaneView)(LogicalTreeHelper.FindLogicalNode(ControlsHelper.GetParentWindow(this), "TheSwitcherPane"));

            cpRowGrid.Width = spv.SwitcherRowsGrid.ActualWidth - 74;
            // Unlocks AssignModelsToButtons, which returns early until this flag is set.
            buttonsmade = true;
        }

        public bool buttonsmade = false;
        void cpb_Click(object sender, RoutedEventArgs e)
        {
            
            // A button with no ColumnId cannot stay lit. It is unchecked, and the selection
            // becomes null, which darkens every button through UpdateSelectedStates.
            if (((CrosspointButton)sender).ColumnId == null)
            {
                ((CrosspointButton)sender).IsChecked = false;
            }
            // Writing CpSelectedId triggers OnCpSelectedIdChanged and, through the two-way
            // binding, updates the model's Selection.
            CpSelectedId = ((CrosspointButton)sender).ColumnId;
            // Marks the routed Click as handled so it does not bubble further up the tree.
            e.Handled = true;
        }

        /// <summary>
        /// Ordered columns from CreateButtonModels. Each bank reads a fixed window of it: bank 0
        /// uses entries 0 to 19, bank 1 uses 20 to 39 and bank 2 uses 40 to 63. It therefore needs
        /// at least 64 entries.
        /// </summary>
        private List<Column> filteredColumnList = new List<Column>();
        public void AssignModelsToButtons()
        {
            // Returns until CreateActualButtons has run, because the CpBankSelect change callback
            // can fire before the buttons exist.
            if (!buttonsmade)
                return;

            loaded = true;

            // In bank 0, buttons 0 to 3 show named network outputs and buttons 4 to 23 show column
            // entries.
            if (CpBankSelect == 0) // HW inputs and outputs
            {
                // dd counts the named outputs placed so far. Outputs that are null or have an
                // empty DisplayName are skipped, so outputs [A, "", B] fill only buttons 0 and 1.
                int dd = 0;

                for (int i = 0; i < Components.UI.VideoControls.Interfaces.Constants.NumberOfNetworkOutputs; i++)
                {
                    // Stops early when OutputList holds fewer than NumberOfNetworkOutputs entries.
                    if (OutputList.Instance.Count <= i)
                        break;

                    var outp = OutputList.Instance[i];

                    if (outp != null)
                    {
                        if (!string.IsNullOrEmpty(outp.DisplayName))
                        {
                            Binding b = new Binding("DisplayName");
                            b.Converter = new ColumnShortNameToMultilineConverter();
                            b.Source = outp;
                            cpButtonList[dd].SetBinding(ContentProperty, b);
                            // The output's DisplayName also serves as its ColumnId, so
                            // CpSelectedId must equal this name for the button to light.
                            cpButtonList[dd].ColumnId = outp.DisplayName;

                            dd ++;
                        }
                 
                    }
                    
                }


                // Each of the first four buttons left without an output is blanked: its label
                // binding is removed, its ColumnId set to null and it is unlit. With two named
                // outputs, buttons 2 and 3 are cleared.
                for (; dd < 4; dd++)
                {
                    BindingOperations.ClearBinding(cpButtonList[dd], ContentProperty);
                    cpButtonList[dd].ColumnId = null;
                    cpButtonList[dd].IsSelected = false;
                }

                // Button i shows entry i−4, so button 4 gets entry 0 and button 23 gets entry 19.
                // Here ColumnId is the column's Id, not its name.
                for (int i = 4; i < 24; i++)
                {
                    Binding b = new Binding("CustomShortName");
                    b.Converter = new ColumnShortNameToMultilineConverter();
                    b.Source = filteredColumnList[i - 4];
                    cpButtonList[i].SetBinding(ContentProperty, b);
                    cpButtonList[i].ColumnId = filteredColumnList[i - 4].Id;
                }
            }

            // Handles the outputs the same way as bank 0; only the column window differs.
            if (CpBankSelect == 1) // all HW inpuits, DDR, 
            {
                int dd = 0;

                for (int i = 0; i < Components.UI.VideoControls.Interfaces.Constants.NumberOfNetworkOutputs; i++)
                {
                    if (OutputList.Instance.Count <= i)
                        break;

                    var outp = OutputList.Instance[i];

                    if (outp != null)
                    {
                        if (!string.IsNullOrEmpty(outp.DisplayName))
                        {
                            Binding b = new Binding("DisplayName");
                            b.Converter = new ColumnShortNameToMultilineConverter();
                            b.Source = outp;
                            cpButtonList[dd].SetBinding(ContentProperty, b);
                            cpButtonList[dd].ColumnId = outp.DisplayName;

                            dd++;
                        }

                    }

                }

                for (; dd < 4; dd++)
                {
                    BindingOperations.ClearBinding(cpButtonList[dd], ContentProperty);
                    cpButtonList[dd].ColumnId = null;
                    cpButtonList[dd].IsSelected = false;
                }

                // Button i shows entry i+16, so button 4 gets entry 20 and button 23 gets entry
                // 39.
                for (int i = 4; i < 24; i++)
                {
                    Binding b = new Binding("CustomShortName");
                    b.Converter = new ColumnShortNameToMultilineConverter();
                    b.Source = filteredColumnList[i + 16];
                    cpButtonList[i].SetBinding(ContentProperty, b);
                    cpButtonList[i].ColumnId = filteredColumnList[i + 16].Id;
                }
            }
            // All 24 buttons show column entries i+40, so button 0 gets entry 40 and button 23
            // gets entry 63. This bank has no output buttons. A bank value other than 0, 1 or 2
            // leaves the buttons unchanged.
            if (CpBankSelect == 2) // all HW inpuits, DDR, FX
            {
                for (int i = 0; i < 24; i++)
                {
                    Binding b = new Binding("CustomShortName");
                    b.Converter = new ColumnShortNameToMultilineConverter();
                    b.Source = filteredColumnList[i + 40];
                    cpButtonList[i].SetBinding(ContentProperty, b);
                    cpButtonList[i].ColumnId = filteredColumnList[i + 40].Id;
                }
            }
        }

        public Framework.UI.Video.Network.Output.Configuration cpNetworkOutputConfiguration = new Framework.UI.Video.Network.Output.Configuration("Network.Output.configuration");

        /// <summary>
        /// Fills filteredColumnList in a fixed order: hardware inputs 0 to 15, every DDR column,
        /// hardware inputs 16 to 43, every FrameBuffer column, then the column named "black". It
        /// needs at least 44 hardware inputs. Each call appends to the list, which is why it runs
        /// only once, from the Loaded handler.
        /// </summary>
        public void CreateButtonModels()
        {
            // Captures the shared column list that the context menu handlers also use.
            m_ColumnList = Switcher.TheColumnList;

            List<String> listOfNames = new List<String>();

            for (int i = 0; i < m_ColumnList.Count; i++)//using column list as an example of how one might assemble a list for input into the cp object
            {
                listOfNames.Add(m_ColumnList[i].CustomLongName);
            }

            List<Column> hardwareList = new List<Column>();
            hardwareList = m_ColumnList.GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.HardwareInput);

            for (int i = 0; i < 16; i++) //IDIs 1-16
                filteredColumnList.Add(hardwareList[i]);

            // The bank windows depend on this order. With four DDR columns, for example, they
            // occupy entries 16 to 19, so bank 0 buttons 20 to 23 show them and bank 1 starts with
            // hardware input 16 at entry 20.
            filteredColumnList.AddRange(m_ColumnList.GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.DDR));

            for (int i = 16; i < 44; i++) //memory inputs 17 - 44
                filteredColumnList.Add(hardwareList[i]);

            filteredColumnList.AddRange(m_ColumnList.GetColumnByType(Components.UI.Switcher.Interfaces.Constants.ColumnType.FrameBuffer)); //Ramps, colors, mattees

            filteredColumnList.Add(m_ColumnList.GetColumnByName("black")); //black
        }

        private void CpButtonRow_Loaded(object sender, RoutedEventArgs e)
        {
            // With 70 or fewer columns nothing is built, and a later Loaded event must try again.
            if (Switcher.TheColumnList.Count > 70) //construct the toolbar after all the colums have been loaded. this should stay last in the list of events called here.
            {
                if (!loaded)
                {
                    // If the bank was set to something else earlier, the change callback fires
                    // here, but AssignModelsToButtons returns early because no buttons exist yet.
                    CpBankSelect = 0;

                    // Order matters. Buttons must exist before models are assigned,
                    // filteredColumnList must be filled before AssignModelsToButtons indexes it,
                    // and lit states are computed last from the final ColumnIds.
                    this.CreateActualButtons();
                    this.CreateButtonModels();
                    this.AssignModelsToButtons();
                    this.UpdateSelectedStates();
                }
            }
        }

        /// <summary>
        /// Resolved from application resources when the row is constructed. CreateActualButtons
        /// applies it to every button.
        /// </summary>
        private ControlTemplate cpStyle = Application.Current.FindResource("Onyx_SwitcherButton") as ControlTemplate;
        #endregion

        #region Constructor
        public CrosspointButtonRow()
        {
            InitializeComponent();
            // Sets the shared GeminiConnected flag to true on Connected and to false on any other
            // value. A repeated Connected leaves it unchanged.
            Switcher.GeminiChanged += (s, e) =>
            {
                if (e.GeminiConnected == GeminiEventArgs.Geminis.Connected)
                {
                    if (GeminiConnected == true) { return; }
                    GeminiConnected = true;
                }
                else
                {
                    GeminiConnected = false;
                }
            };
        }
        #endregion

    }
}
