/*
 * Wires the switcher pane's WPF controls to shortcuts, the switcher and its view model. The
 * Initialized handler hooks the bank buttons, the PreViz copy buttons, the T-bar handlers and the
 * Auto, Take and FTB actions, which turn clicks plus the current Shift, Ctrl or Alt state into
 * named shortcuts. The Loaded handler registers for effect loads, colors the button rows, builds
 * the deferred session save and may load the session. ConnectViewToViewModel maps view-model rows,
 * presets, DSKs and row options onto the controls. m_Initialized and m_Loaded make the Initialized
 * and Loaded setup run at most once per instance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Components.UI.Controls;
using Components.UI.VideoControls.PresetDock;

namespace Components.UI.Switcher
{
    // Code-behind code for SwitcherPaneView.xaml
    public sealed partial class SwitcherPaneView : BaseSwitcherPaneView,
        Interfaces.Views.ISwitcherView,
        ISwitcherPaneShortCuts,
        Interfaces.Views.IVirtualInput,
        Interfaces.Views.ISwticherViewPane
    {
        private void TheSwitcherPane_Initialized(object sender, EventArgs e) 
        {
            // In the designer no product settings or shortcut service exist, so setup is skipped
            // entirely there.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Initialized can be raised more than once; without this flag every handler below
            // would be subscribed again and fire twice per click.
            if (m_Initialized)
            {
                return;
            }
            m_Initialized = true;

            // Exposes the three XAML bank buttons through the Bank1..Bank3 properties.
            Bank1 = bank1;
            Bank2 = bank2;
            Bank3 = bank3;

            // Only the main pane shows bank selection and reacts to it; other panes leave the
            // banks row as XAML defines it.
            if (IsMain)
            {
                // hide banks if switcher is a tc1mini version
                if (string.Equals(FrameWork.Versions.CLR.Access.Setting("/product/name"), "TC1MINI", StringComparison.OrdinalIgnoreCase))
                {
                    // The product name is compared case-insensitively, so "tc1mini" also collapses
                    // the banks.
                    banks.Visibility = Visibility.Collapsed;
                }
                else
                {
                    banks.Visibility = System.Windows.Visibility.Visible;
                }
                // Each bank button sends its 0-based index (0, 1, 2) to the switcher unless
                // Switcher.IgnoreBanks is set, and it still mirrors the index to the crosspoint
                // pane. CpPane is only looked up in the Loaded handler, so a bank change before
                // then skips the crosspoint update.
                bank1.Checked += (s, ee) =>
                {
                    if (!Switcher.IgnoreBanks)
                        Switcher.TriggerSwitcherBank(0);
                    if (CpPane != null) CpPane.CpCurrentBank = 0;
                };
                bank2.Checked += (s, ee) =>
                {
                    if (!Switcher.IgnoreBanks)
                        Switcher.TriggerSwitcherBank(1);
                    if (CpPane != null) CpPane.CpCurrentBank = 1;
                };
                bank3.Checked += (s, ee) =>
                {
                    if (!Switcher.IgnoreBanks)
                        Switcher.TriggerSwitcherBank(2);
                    if (CpPane != null) CpPane.CpCurrentBank = 2;
                };
                // Marking the press handled on a bank that is already checked swallows the click,
                // so clicking the active bank neither unchecks it nor triggers the bank change
                // again.
                bank1.PreviewMouseLeftButtonDown += (s, ee) =>
                {
                    if (bank1.IsChecked == true)
                    {
                        ee.Handled = true;
                    }
                };
                bank2.PreviewMouseLeftButtonDown += (s, ee) =>
                {
                    if (bank2.IsChecked == true)
                    {
                        ee.Handled = true;
                    }
                };
                bank3.PreviewMouseLeftButtonDown += (s, ee) =>
                {
                    if (bank3.IsChecked == true)
                    {
                        ee.Handled = true;
                    }
                };
            }//end if IsMain

            // Any non-blank value for the crosspoint output count sets HasCrosspoints. The string
            // is not parsed here, and HasCrosspoints later raises ButtonRowHeight to 36.
            numCrosspointOutsStr = FrameWork.Versions.CLR.Access.Setting("/product/num_crosspoint_outputs");
            if (Components.UI.Controls.ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(numCrosspointOutsStr))
            {
                HasCrosspoints = true;
            }

            // Fires the view model's copy-to-PreViz shortcut, marks its state on, then clears the
            // button's Tag. Nothing happens until both the view model and the shortcut service
            // exist.
            SendToPreviz.Click += (s, ee) =>
            {
                var b = (System.Windows.Controls.Button)s;
                if (m_ViewModel != null && m_ShortCuts != null)
                {
                    var shortcut = m_ViewModel.CopyToPreViz;
                    m_ShortCuts.TriggerShortcut(shortcut, new Shortcuts.ShortcutEventArgs(shortcut), true);
                    m_ShortCuts.SetState(shortcut, true);
                    b.Tag = null;
                }
            };

            GetFromPreviz.PreviewMouseLeftButtonDown += (s, ee) =>
            {
            };
            GetFromPreviz.Click += (s, ee) =>
            {
                if (m_ViewModel != null && m_ShortCuts != null)
                {
                    var shortcut = m_ViewModel.LoadFromPreViz;
                    m_ShortCuts.TriggerShortcut(shortcut, new Shortcuts.ShortcutEventArgs(shortcut), true);
                }
            };


            // FTBAction checks the Shift keys when it runs, not when it was created. With Shift
            // held it fires the FTBAutoReverse shortcut, otherwise FTBAuto. Auto and Take call it
            // when Ctrl is held, and so does the background toggle's FTB button.
            FTBAction = () =>
            {
                if (m_ViewModel != null && m_ShortCuts != null)
                {
                    bool reversed = System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightShift);
                    m_ShortCuts.TriggerShortcut(reversed ? m_ViewModel.TheSwitcherPaneData.FTBAutoReverse : m_ViewModel.TheSwitcherPaneData.FTBAuto);
                }
            };

            // The T-bar gets mouse, capture, key, double-click and move handlers on the tunnelling
            // events, so they run before the slider's own handling.
            Main_TBar.PreviewMouseUp += Tbar_MouseUp;
            Main_TBar.PreviewMouseDown += Tbar_MouseDown;
            Main_TBar.GotMouseCapture += Tbar_GotMouseCapture;
            Main_TBar.PreviewMouseLeftButtonDown += Main_TBar_MouseLeftButtonDown;
            this.Main_TBar.PreviewMouseLeftButtonUp += this.Main_TBar_MouseLeftButtonUp;
            Main_TBar.PreviewMouseRightButtonUp += Main_TBar_MouseRightButtonUp;
            Zoom_Grid.MouseRightButtonDown += this.Zoom_Grid_MouseRightButtonDown;
            Zoom_Grid.MouseDown += this.Zoom_Grid_MouseDown;
            

            this.Main_TBar.LostMouseCapture += this.Tbar_LostMouseCapture;
            this.Main_TBar.PreviewKeyDown += this.Tbar_PreviewKeyDown;
            this.Main_TBar.PreviewKeyUp += this.Tbar_PreviewKeyUp;
            this.Main_TBar.PreviewMouseDoubleClick += this.Tbar_PreviewMouseDoubleClick;
            this.Main_TBar.PreviewMouseMove += this.Tbar_PreviewMouseMove;

            // The delegate-lighting handler follows the "virtualinputs_delegate" state whenever
            // the shortcut service is already present at initialization.
            if( m_ShortCuts != null )
                this.m_ShortCuts.AttachToStateChange("virtualinputs_delegate", new EventHandler<Shortcuts.FeedbackEventArgs>(this.HandleLightingForDelegateChanged));

            // Modifier rules for Auto: Ctrl runs the fade-to-black; otherwise Shift picks
            // ShortcutPrefix + "_reversed_auto" and no Shift picks ShortcutPrefix + "_auto". The
            // Alt state is passed as Value. For example, Shift+Alt with prefix "p" fires
            // "p_reversed_auto" with Value true.
            _autoAction = () =>
            {
                bool reversed = System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightShift);
                bool wipePosDirect = System.Windows.Input.Keyboard.IsKeyDown(Key.LeftAlt) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightAlt);

                if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    FTBAction();
                }
                else
                    m_ShortCuts.TriggerShortcut(
                        reversed ? ShortcutPrefix + "_reversed_auto" : ShortcutPrefix + "_auto",
                        new Shortcuts.ShortcutEventArgs()
                        {
                            SenderName = "ui.switcher",
                            Value = wipePosDirect
                        });
            };
            // The press is handled in PreviewMouseLeftButtonDown, so a mouse press normally never
            // starts the button's own click. The Click subscription therefore mainly covers
            // keyboard activation, and the two paths do not both fire for one mouse press.
            this.Transition.PreviewMouseLeftButtonDown += (o, ee) =>
            {
                _autoAction();
                ee.Handled = true;
            };

            this.Transition.Click += delegate { _autoAction(); };

            // Take follows the same Ctrl-means-FTB rule. Otherwise it fires ShortcutPrefix +
            // "_take" with ShortcutProcessing.Synchron and only afterwards calls BkgdHasTaken.
            _takeAction = () =>
            {
                if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    FTBAction();
                }
                else
                {
                    m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_take",
                    new Shortcuts.ShortcutEventArgs() { SenderName = "ui.switcher" }, Shortcuts.ShortcutProcessing.Synchron);
                    BkgdHasTaken();
                }
            };
            // As with Transition, handling the preview press keeps a mouse press from also raising
            // Click, so one press runs _takeAction once.
            this.Take.PreviewMouseLeftButtonDown += (o, ee) =>
            {
                _takeAction();
                ee.Handled = true;
            };
            this.Take.Click += (o, ee) =>
            {
                _takeAction();
                ee.Handled = true;
            };

            // Taller button rows when crosspoint outputs are configured.
            if (HasCrosspoints)
            {
                ButtonRowHeight = 36;
            }

            // hide the banks if we only have 1 bank and 2 source buttons
            if (banks.Visibility == Visibility.Visible)
            {
                // With two pages and fewer than three sources, the banks row gets BankRowHeight
                // and shows banks 1 and 2 only. With three or four pages and fewer than three
                // sources, all three banks show. Any other page count, or three or more sources,
                // leaves the row untouched.
                if (Switcher.NumberOfPages == 2)
                {
                    if (SourcesCount < 3)
                    {
                        BanksRow.Height = new GridLength(BankRowHeight);
                        bank1.Visibility = Visibility.Visible;
                        bank2.Visibility = Visibility.Visible;
                        bank3.Visibility = Visibility.Collapsed;
                    }
                }
                else if (Switcher.NumberOfPages == 3)
                {
                    if (SourcesCount < 3)
                    {
                        BanksRow.Height = new GridLength(BankRowHeight);
                        bank1.Visibility = Visibility.Visible;
                        bank2.Visibility = Visibility.Visible;
                        bank3.Visibility = Visibility.Visible;
                        
                    }
                }
                else if (Switcher.NumberOfPages == 4)
                {
                    if (SourcesCount < 3)
                    {
                        BanksRow.Height = new GridLength(BankRowHeight);
                        bank1.Visibility = Visibility.Visible;
                        bank2.Visibility = Visibility.Visible;
                        bank3.Visibility = Visibility.Visible;

                    }
                }

            }//end if (banks.Visibility == Visibility.Visible)
        }

       /// <summary>
       /// Gives the first m_NumRows row controls the current ButtonRowHeight and places them in
       /// grid column 1. RowsColumn's width limits are bound to the first row control, so the
       /// column follows that control's MinWidth and MaxWidth.
       /// </summary>
       private void RowOptionBindings()
        {
            for (int i = 0; i < m_NumRows; i++)
            {
                m_RowControls[i].Height = ButtonRowHeight;
                Grid.SetColumn(m_RowControls[i], 1);
            }

            // With no row controls the column widths stay unbound.
            if (m_RowControls.Count > 0)
            {
                var maxWidth = new System.Windows.Data.Binding("MaxWidth");
                maxWidth.Source = m_RowControls[0];
                RowsColumn.SetBinding(ColumnDefinition.MaxWidthProperty, maxWidth);
                var minWidth = new System.Windows.Data.Binding("MinWidth");
                minWidth.Source = m_RowControls[0];
                RowsColumn.SetBinding(ColumnDefinition.MinWidthProperty, minWidth);

                
            }

            // Main pane labels are the localized "PgmAllCaps" for index 0 and "PrevAllCaps" for
            // every later index. Other panes get letters from 'A' + i, so index 2 becomes "C".
            for (int i = 0; i < AllRowOptions.Count(); i++)
            {
                AllRowOptions[i].RowLabel = IsMain ?
                                i == 0 ? Framework.UI.Localization.LocalizedString.GetStringResource("PgmAllCaps") :
                                            Framework.UI.Localization.LocalizedString.GetStringResource("PrevAllCaps") : ((char)('A' + i)).ToString();
            }

        }

        /// <summary>
        /// Both pane kinds follow the control-surface shift and ctrl changes. The main pane listens
        /// to the main copy shortcuts. ME panes listen to the "me" copy shortcuts, routed to the
        /// same handlers, and also to the ME preview index.
        /// </summary>
        void AttachToShortcuts()
        {
            m_ShortCuts.AttachToShortcut("cs_shift_changed", OnShortcutCSSHIFTChanged);
            m_ShortCuts.AttachToShortcut("cs_ctrl_changed", OnShortcutCSCTRLChanged);

            if( IsMain )
            {
                m_ShortCuts.AttachToShortcut("copy_main_to_previz", OnCopyMAME2PreViz);
                m_ShortCuts.AttachToShortcut("copy_previz_to_main", OnCopyPreViz2MAME);
            }
            else
            {
                m_ShortCuts.AttachToShortcut("copy_me_to_previz", OnCopyMAME2PreViz);
                m_ShortCuts.AttachToShortcut("copy_previz_to_me", OnCopyPreViz2MAME);

                m_ShortCuts.AttachToShortcut("me_preview_index", OnMEIndexChanged);
            }
         
        }
        /// <summary>
        /// Subscribes the same delegate-lighting handler that the Initialized handler attaches when
        /// the shortcut service exists.
        /// </summary>
        void AttachToStates()
        {
            m_ShortCuts.AttachToStateChange("virtualinputs_delegate", this.HandleLightingForDelegateChanged);
        }

        private void TheSwitcherPane_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // m_Loaded is set before the view-model check. A Loaded raised while m_ViewModel is
            // still null therefore skips pane setup for good, so ConnectViewToViewModel must run
            // first.
            if (m_Loaded)
            {
                return;
            }
            m_Loaded = true;
            
            if (m_ViewModel == null)
            {
                return; // not run from production
            }

            // determine whether to call LoadSession() below
            bool bSkipSessionLoad = false;
            // The main pane always loads its session. An ME pane loads it only once
            // Switcher.bMETabOpenedFirstTime is set.
            if (!IsMain && !Switcher.bMETabOpenedFirstTime)
            {
                bSkipSessionLoad = true;
            }

            // Setup runs before LoadSession, so the effect-loaded handler and the deferred save
            // exist when the session data arrives.
            SwitcherPaneViewSetup();
                        
            if (!bSkipSessionLoad)
            {
                LoadSession(SwitcherViewModel.LoadSwitcherXml.FromTCStart);
            }

            Preset_Dock.DockOpenChanged += this.Preset_Dock_DockOpening;

            // The crosspoint pane is found by the logical name "CpPane1" under the parent window.
            // When nothing matches, CpPane stays null and the bank handlers skip it.
            theRoot = Components.UI.Controls.ControlsHelper.GetParentWindow(this);
            CpPane = (CrosspointPane)LogicalTreeHelper.FindLogicalNode(theRoot, "CpPane1");

            
            
        }

        private void SwitcherPaneViewSetup()
        {
            // Subscribes to effect loads; this runs once per instance because the Loaded handler
            // is guarded by m_Loaded.
            Switcher.SwitcherEffectLoadedEvent += new EventHandler<SwitcherEffectLoaded>(Switcher_SwitcherEffectLoadedEvent);

            // Setup the Foreground colors on button rows.
            Brush[] rowCols = new Brush[]{ 
                GetRowAForeground(this), 
                GetRowBForeground(this), 
                GetRowCForeground(this),
                GetRowDForeground(this) };
            
            // Only as many rows as both lists cover get a brush. With two row controls, only the A
            // and B brushes are used.
            for (int i = 0; i < Math.Min(rowCols.Count(), m_RowControls.Count()); i++)
            {
                ((UserControl)m_RowControls[i]).Foreground = rowCols[i];
            }

            // Wraps SaveSession (not a new preset, save source as input name) in a deferred
            // action, so callers can schedule a save rather than run it inline.
            m_DeferSaveToPresetAction = Framework.UI.DeferredAction.Create(() =>
            {
                m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
            });

            Preset_Dock.Visibility = System.Windows.Visibility.Visible;

            (Tab_Background_new as UIElement).Visibility = System.Windows.Visibility.Visible;

            FrameWork.Versions.Base.CLR.ProductType thisProdType = FrameWork.Versions.CLR.Access.ProductType();
            // The right-click handler for the main grid is added for every product type except CS.
            if (thisProdType != FrameWork.Versions.Base.CLR.ProductType.CS) // ADD-2743 Set Right Click on Transition box for Cold start only "Production Switcher Console"
                this.MainGrid.MouseRightButtonDown += OnMainGridMouseRightButtonDown;

        } // SwitcherPaneViewSetup()

        /// <summary>
        /// Handles the end of a message batch. Only for incoming traffic, and only when the
        /// outgoing simulated input data is flagged PreLoad, the flag is cleared. The clearing sits
        /// between BeginChanges and FinishChangesSilently of SwitcherOutXmlMsg, so it is committed
        /// as one change.
        /// </summary>
        void FinishedProcessingIncXml(object sender, FinishedProcessingMsgsEventArgs e)
        {
            // commit incomming data as preset when message have completed
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if (e.Direction == Switcher.eXmlDirection.Incomming && m_ViewModel != null && m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad)
            {
                SwitcherOutXmlMsg.BeginChanges();
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.PreLoad = false;
                SwitcherOutXmlMsg.FinishChangesSilently();
            }
        }
        
        /// <summary>
        /// Binds the view model to this view. The preset dock gets its model and all memory-preset
        /// thumbnails are refreshed. The pane then subscribes to dock, composition and view-model
        /// events and attaches the composition shortcuts named SwitcherName + suffix. Rows are
        /// mapped next, and the section setups run last because they read the mapped rows and pane
        /// data.
        /// </summary>
        void ConnectViewToViewModel(SwitcherViewModel svm)
        {
            m_ViewModel = svm as SwitcherViewModel;
            Preset_Dock.Model = m_ViewModel.MemPresetDockModel;
            m_ViewModel.MemPresetDockModel.MemPresets.ForEach((memPreset) =>
                {
                    memPreset.RefreshThumbnail(false);
                }
            );

            m_ViewModel.MemPresetDockModel.MemPresetSaveRequest += new EventHandler<MemPresetEventArgs>(OnMemPresetSave);
            m_ViewModel.MemPresetDockModel.MemPresetLoadRequest += new EventHandler<MemPresetEventArgs>(OnMemPresetLoad);
            m_ViewModel.MemPresetDockModel.MemPresetRequestDefault += new EventHandler<MemPresetEventArgs>(OnMemPresetDefault);
            m_ViewModel.MemPresetDockModel.MemPresetImportFinished += new EventHandler<MemPresetEventArgs>(MemPresetDockModel_MemPresetImportFinished);

            if (!IsMain)
            {
                // ME panes point their outgoing and incoming look-ahead preview at the shared
                // ME_PREVIEW data and its Twin. SetupLookAheadPreview then runs for every pane
                // kind.
                m_ViewModel.TheSwitcherPaneData.OutSimInpData.LookAheadPreview = Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW];
                m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview = Switcher.AllSimulatedInputData[eSimInpDataType.ME_PREVIEW].Twin;
            }
            m_ViewModel.TheSwitcherPaneData.OutSimInpData.SetupLookAheadPreview();

            m_ViewModel.TheSwitcherPaneData.Composition = m_ViewModel.Composition;
            m_ViewModel.TheSwitcherPaneData.Composition.CompBinItemUpdateRequestChanged += this.CompBinItemUpdateRequestChanged;
            m_ViewModel.TheSwitcherPaneData.Composition.OpenCompBinChanged += this.OpenCompBin;
            m_ViewModel.TheSwitcherPaneData.Composition.CloseCompBinChanged += this.CloseCompBin;

            this.m_ShortCuts.AttachToShortcut(String.Concat(m_ViewModel.TheSwitcherPaneData.SwitcherName, "_comp_preset_focus_select"), OnShortCutCompPresetFocusSelect);
            this.m_ShortCuts.AttachToShortcut(String.Concat(m_ViewModel.TheSwitcherPaneData.SwitcherName, "_comp_preset_select"), OnShortCutCompPresetSelect);

            // Marks the view model as attached before its events are hooked.
            m_ViewModel.ConnectedToSwitcherView = true;
            m_ViewModel.ForcePresetSaveChanged += ViewModelForcePresetSaveChanged;
            m_ViewModel.NotifyViewToSave += ViewModelNotifyToSave;
            m_ViewModel.UnLoadPreset += ViewModelUnLoadPreset;
            m_ViewModel.BkgdHasTakenChanged += this.BkgdHasTakenChanged;

            // The main pane maps two rows and ME panes four. Both m_RowControls and
            // ListOfSwitcherRows must hold at least that many entries, or indexing throws.
            MapSwitcherRow((IViewSwitcherRow)this.m_RowControls[0], m_ViewModel.ListOfSwitcherRows[0]);
            MapSwitcherRow((IViewSwitcherRow)this.m_RowControls[1], m_ViewModel.ListOfSwitcherRows[1]);
            if (!IsMain)
            {
                MapSwitcherRow((IViewSwitcherRow)this.m_RowControls[2], m_ViewModel.ListOfSwitcherRows[2]);
                MapSwitcherRow((IViewSwitcherRow)this.m_RowControls[3], m_ViewModel.ListOfSwitcherRows[3]);
            }

            SourcesChangesSetup();
            BKGDSetup();
            DSKsSetup();
            RowOptionsSetup();
            TransitionDelegateMEChangedSetup();

            FXViewClearShortCutsMacroLogging();
            FXViewPrepareShortCutsMacroLogging();
        }

        private void MapSwitcherRow(IViewSwitcherRow TargetSwitcherRow, SwitcherRow SourceSwitcherRow)
        {
            TargetSwitcherRow.ViewModelSwitcherRow = SourceSwitcherRow;            
        }

        /// <summary>
        /// Returns at once when there are no row models. Otherwise it assumes at least two models
        /// (four for ME panes) and gives each row options control its model. Except in PreViz
        /// panes, each row's GroupColor is bound one-way to its model's GroupColor.
        /// </summary>
        private void RowOptionsSetup()
        {
            if (System.Linq.Enumerable.Count(m_ViewModel.TheSwitcherPaneData.RowModels) == 0)
            {
                return;
            }
            // row 1
            RowOptions_Control row1Control = System.Linq.Enumerable.ElementAt(AllRowOptions, 0);
            RowOptionsModel currentRowModel = m_ViewModel.TheSwitcherPaneData.RowModels[0];
            row1Control.Model = currentRowModel;
            if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz)
            {
                m_RowControls[0].SetBinding(SwitcherButtonRow.GroupColorProperty, new System.Windows.Data.Binding("GroupColor") { Source = currentRowModel, Mode = System.Windows.Data.BindingMode.OneWay});
            }
            // row 2
            RowOptions_Control row2Control = System.Linq.Enumerable.ElementAt(AllRowOptions, 1); 
            currentRowModel = m_ViewModel.TheSwitcherPaneData.RowModels[1];
            row2Control.Model = currentRowModel;
            if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz)
            {
                m_RowControls[1].SetBinding(SwitcherButtonRow.GroupColorProperty, new System.Windows.Data.Binding("GroupColor") { Source = currentRowModel, Mode = System.Windows.Data.BindingMode.OneWay});
            }
            if (!IsMain)
            {
                // row option 3
                RowOptions_Control row3Control = System.Linq.Enumerable.ElementAt(AllRowOptions, 2);
                currentRowModel = m_ViewModel.TheSwitcherPaneData.RowModels[2];
                row3Control.Model = currentRowModel;
                if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz)
                {
                    m_RowControls[2].SetBinding(SwitcherButtonRow.GroupColorProperty, new System.Windows.Data.Binding("GroupColor") { Source = currentRowModel, Mode = System.Windows.Data.BindingMode.OneWay});
                }
                // row option 4
                RowOptions_Control row4Control = System.Linq.Enumerable.ElementAt(AllRowOptions, 3);
                currentRowModel = m_ViewModel.TheSwitcherPaneData.RowModels[3];
                row4Control.Model = currentRowModel;
                if (m_ViewModel.SwitcherPaneType != eSwitcherPaneType.PreViz)
                {
                    m_RowControls[3].SetBinding(SwitcherButtonRow.GroupColorProperty, new System.Windows.Data.Binding("GroupColor") { Source = currentRowModel, Mode = System.Windows.Data.BindingMode.OneWay});
                }
            }
        }

        /// <summary>
        /// Delegates the reset to the view model.
        /// </summary>
        internal void ResetColorGroupsToDefaults()
        {
            m_ViewModel.ResetColorGroupsToDefaults();
        }

        /// <summary>
        /// A simple pane uses a RockerDsk; other panes use a LiveSet_DSK_Toggle_Control. A new
        /// control is created and inserted at gridgrid child index 2 only when gridgrid has no
        /// LiveSet_DSK_Toggle_Control child yet. The model assignments and event subscriptions
        /// below run on every call.
        /// </summary>
        void BKGDSetup()
        {
            if (IsSimple)
            {
                if (System.Linq.Enumerable.Count(gridgrid.Children.OfType<LiveSet_DSK_Toggle_Control>()) == 0)
                {
                    RockerDsk = new RockerDsk();
                    BKGDControlSetup();
                    UpdateMode();
                    gridgrid.Children.Insert(2, RockerDsk);
                }
                // First throws when the pane data has no DSKs, so at least one DSK is required
                // here.
                RockerDsk.Model = (System.Linq.Enumerable.First(m_ViewModel.TheSwitcherPaneData.DSKs));
                SubscribeToBKGDEvents();
            }// end if simple
            else 
            {
                if (System.Linq.Enumerable.Count(gridgrid.Children.OfType<LiveSet_DSK_Toggle_Control>()) == 0)
                {
                    LiveSet_BKGD_Toggle_Control = new LiveSet_DSK_Toggle_Control();
                    // The toggle's DSK source combobox is shared. The main pane hands it to the
                    // first DSK of the first switcher view model, and an ME pane hands it to the
                    // first DSK of every view model after the first.
                    if (IsMain)
                    {
                        (System.Linq.Enumerable.Take(Switcher.ListOfTheSwitcherViewModels, 1)).ForEach(
                            (SwitViewModel) => {
                                System.Linq.Enumerable.ElementAt(SwitViewModel.TheSwitcherPaneData.DSKs, 0).DSKSourceCombobox = LiveSet_BKGD_Toggle_Control.Dsk.DSK_Source_Combobox;
                            }
                        );
                    }
                    else
                    {
                        (System.Linq.Enumerable.Skip(Switcher.ListOfTheSwitcherViewModels, 1)).ForEach(
                            (SwitViewModel) => {
                                System.Linq.Enumerable.ElementAt(SwitViewModel.TheSwitcherPaneData.DSKs, 0).DSKSourceCombobox = LiveSet_BKGD_Toggle_Control.Dsk.DSK_Source_Combobox;
                            }
                        );
                    }
                    BKGDControlSetup();
                    UpdateMode();
                    gridgrid.Children.Insert(2, LiveSet_BKGD_Toggle_Control);
                }
             
                // fxmix setup
                if (m_ViewModel.TheSwitcherPaneData.FXMIXModel != null)
                {
                    LiveSet_BKGD_Toggle_Control.Model = m_ViewModel.TheSwitcherPaneData.FXMIXModel;
                    LiveSet_BKGD_Toggle_Control.Model.ModeChanged += ModeChanged;
                }

                LiveSet_BKGD_Toggle_Control.Dsk.Model = (System.Linq.Enumerable.First(m_ViewModel.TheSwitcherPaneData.DSKs));
                SubscribeToBKGDEvents();
                // Only ME panes bind a LiveSet model and listen for its info changes. The LiveSet
                // list must hold at least one entry.
                if (!IsMain)
                {
                    LiveSet_BKGD_Toggle_Control.LiveSet.Model = System.Linq.Enumerable.First(m_ViewModel.TheSwitcherPaneData.LiveSet);
                    LiveSet_BKGD_Toggle_Control.LiveSet.Model.InfoChanged += LiveSet_InfoChanged;
                    
                }

                // Once the switcher has finished loading, the DSK progress bars are synced to the
                // incoming background T-bar position. Before that point this step is skipped.
                if (Switcher.bFinishedLoading)
                {
                    m_ViewModel.UpdateDSKsPrgBar(0, m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value);
                }

                // The toggle's FTB button runs the same Shift-sensitive fade-to-black as Ctrl+Auto
                // or Ctrl+Take.
                LiveSet_BKGD_Toggle_Control.FTBPressed += delegate(object s, RoutedEventArgs e)
                {
                    FTBAction();
                };

            }
        }

        /// <summary>
        /// Hooks the background DSK's transition, take, auto-take and positioning events. Each call
        /// adds the handlers again, so a second call without UnSubscribeToBKGDEvents in between
        /// makes every handler run twice per event.
        /// </summary>
        internal void SubscribeToBKGDEvents()
        {
            BackgroundDsk.Transition.Changed += Transition_Changed;
            BackgroundDsk.TBar.TakePushed += DSK_TakePushed;
            BackgroundDsk.TBar.AutoTakePushed += TBar_AutoTakePushed;
            BackgroundDsk.Positioning.Changed += Positioning_Changed;
        }

        /// <summary>
        /// Removes exactly the four handlers SubscribeToBKGDEvents adds. Removing one that was
        /// never added is a no-op, so an unbalanced call does not throw.
        /// </summary>
        internal void UnSubscribeToBKGDEvents()
        {
            BackgroundDsk.Transition.Changed -= Transition_Changed;
            BackgroundDsk.TBar.TakePushed -= DSK_TakePushed;
            BackgroundDsk.TBar.AutoTakePushed -= TBar_AutoTakePushed;
            BackgroundDsk.Positioning.Changed -= Positioning_Changed;

        }
        


       
    }
}
