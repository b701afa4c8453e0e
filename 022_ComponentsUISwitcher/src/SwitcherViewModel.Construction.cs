/*
 * Builds one switcher pane view model and ties it into shared switcher state. The constructor
 * first normalises the layer prefix and registers the pane under its six DSK values in a shared
 * map. It then binds the pane to an outgoing and incoming simulated input data pair and subscribes
 * to their changes. Next it builds the DSK, live set, row and memory preset models, which differ
 * between the main pane and an ME pane, then sets up shortcuts and deferred progress bar updates.
 * Finally it reloads a saved preset from a per-layer session folder; Dispose releases the deferred
 * progress bar actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.Controls.Models;
using Components.UI.Controls.Utilities;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.FileBrowsers.Models;
using Components.UI.LiveSetControls;
using Versioning = Components.UI.Switcher.Entities.Versioning;
using Components.UI.Services;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Services;
using Components.UI.Services.Services.VersionControl;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Helper;
using Components.UI.Switcher.Interfaces.SwitcherPane;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.Models;
using Components.UI.VideoControls.PresetDock;
using FrameWork.Versions.CLR;
using FrameWork.Versions.Base.CLR;
using Framework.UI;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.VideoControls.Interfaces.Models;
using System.Windows.Controls;
using FrameWork.Data.CLR;
using FrameWork.Communication.CLR.x64;
using Components.UI.FileBrowsers;
using Components.UI.Styles.Components.Switcher;
using Components.UI.Services.PromptPopMessageBox;
using Components.UI.UndoRedoSaveStates;

namespace Components.UI.Switcher
{
  /// <summary>
  /// Implements the <see cref="ViewModelBase"/>
  /// </summary>
  /// <seealso cref="Components.UI.Services.Interfaces.Entities.IPreviewModeSupport" />
  /// <seealso cref="Components.UI.Services.Interfaces.Entities.IShortcutProvider" />
  /// <seealso cref="Components.UI.Services.Interfaces.Entities.ISwitcherPane" />
  public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane, IDisposable
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SwitcherViewModel"/> class.
    /// </summary>
    /// <param name="MEIndex">Our ME Number.</param>
    /// <param name="eLP">The Simmulated Input Data eLayerPrefix.</param>
    public SwitcherViewModel(int MEIndex, eSwitcherPaneType eSPT, eLayerPrefix eLP, eAllSwitcherSources eSA, eAllSwitcherSources eSB, eAllSwitcherSources eSC, eAllSwitcherSources eSD, eDSK eBKGD, eDSK eDSK1, eDSK eDSK2, eDSK eDSK3, eDSK eDSK4, eDSK eFTB, IShortcutProvider parentShortcutProvider)
    {
      // The panes are made with None, Ms1 to Ms8 and Previz; their layers, the names printed into the
      // shortcuts and presets, are main, v1 to v8 and previz.
      if (eLP == eLayerPrefix.None) eLP = eLayerPrefix.main;
      else if (eLP >= eLayerPrefix.Ms1 && eLP <= eLayerPrefix.Ms8) eLP = (eLayerPrefix)Enum.Parse(typeof(eLayerPrefix), "v" + eLP.ToString().Substring(2));
      else if (eLP == eLayerPrefix.Previz) eLP = eLayerPrefix.previz;
      // VirtualInputIndex keeps the raw ME number, which later places this pane's T-Bars in the
      // shared T-Bar numbering.
      VirtualInputIndex = MEIndex;
      // The product type is read once here and reused below for the HCL100 flag, the 460-series
      // flag and the T-Bar colours.
      ProductType producttype = Access.ProductType();
      TheSwitcherPaneData = new SwitcherPaneData() { IsHCL100 = producttype == ProductType.HCL100 };
      SwitcherPaneType = eSPT;
      SwitcherName = eLP;
      IsMain = eSPT == eSwitcherPaneType.SwitcherMain;
      ParentShortcutsProvider = parentShortcutProvider;
      // SwitcherViewModelFinishedSetup stays false until the rows, shortcuts and Setup call are
      // done, and becomes true only near the end of the constructor.
      SwitcherViewModelFinishedSetup = false;
      IsSendingToPreViz = false;
      IsPreparingToSendPreViz = false;
      IsTakingFromPreViz = false;

      _columnList = Switcher.TheColumnList;
      shortCuts = Shortcuts.Shortcuts.GetShortcuts();
      ListOfSwitcherRows = new List<SwitcherRow>();
      TheSwitcherPaneData.PresetFileName = string.Empty;
      // ME_FOLLOW data is optional, so MEFollow is left null when the shared table has no entry
      // for it rather than failing the lookup.
      TheSwitcherPaneData.MEFollow = Switcher.AllSimulatedInputData.ContainsKey(eSimInpDataType.ME_FOLLOW) ? Switcher.AllSimulatedInputData[eSimInpDataType.ME_FOLLOW] : null;
      TheSwitcherPaneData.bIs460AndAbove = (producttype == ProductType.HCS460 || producttype == ProductType.HCS460Std || producttype == ProductType.HCS460Go || producttype == ProductType.HCS460Lt || producttype == ProductType.HCS460GoLt);

      // Each assignment inside the call both stores the DSK value on the pane data and passes it
      // as the key, so the stored field and the map key always match; all six keys point back at
      // this pane.
      Switcher.eDskToSVModel.Add(TheSwitcherPaneData.eDSK_BGKD = eBKGD, this);
      Switcher.eDskToSVModel.Add(TheSwitcherPaneData.eDSK_DSK1 = eDSK1, this);
      Switcher.eDskToSVModel.Add(TheSwitcherPaneData.eDSK_DSK2 = eDSK2, this);
      Switcher.eDskToSVModel.Add(TheSwitcherPaneData.eDSK_DSK3 = eDSK3, this);
      Switcher.eDskToSVModel.Add(TheSwitcherPaneData.eDSK_DSK4 = eDSK4, this);
      Switcher.eDskToSVModel.Add(TheSwitcherPaneData.eDSK_FTB = eFTB, this);

      SetupTBarColours(producttype);

      // The simulated input data is picked below by eLP_ (main's), eLP_PV1_ (previz's) or the layer's name.
      if (eLP == eLayerPrefix.main) eLP = eLayerPrefix.eLP_;
      else if (eLP == eLayerPrefix.previz) eLP = eLayerPrefix.eLP_PV1_;
      // A negative ME number skips the simulated input binding entirely and only breaks into the
      // debugger.
      if (MEIndex >= 0)
      {
        // if we are processing prevz then assign the simm data index with the prevz data index
        if (eLP == eLayerPrefix.eLP_PV1_)
        {
          //this is part of the preview monitor simulated input data
          TheSwitcherPaneData.OutSimInpData = Switcher.AllSimulatedInputData[eSimInpDataType.PREVIZ];
          // The previz pane reads its outgoing data directly from the PREVIZ entry and its
          // incoming data from that entry's Twin, the same pairing used for main and the v layers.
          TheSwitcherPaneData.IncSimInpData = Switcher.AllSimulatedInputData[eSimInpDataType.PREVIZ].Twin;
        }
        else
        {
          if (eLP == eLayerPrefix.eLP_)
          {
            TheSwitcherPaneData.OutSimInpData = Switcher.AllSimulatedInputData[eSimInpDataType.Main];
            TheSwitcherPaneData.IncSimInpData = Switcher.AllSimulatedInputData[eSimInpDataType.Main].Twin;
          }
          else
          {
            // A v layer is turned into a simulated input key by upper-casing its name; for
            // example, Ms3 became v3 above and is parsed here as V3. Enum.Parse throws if no
            // member of eSimInpDataType has that name.
            eSimInpDataType eSimInpData = (eSimInpDataType)Enum.Parse(typeof(eSimInpDataType), eLP.ToString().ToUpper());

            // A parsed key that is missing from the shared table makes the constructor return at
            // this point, so none of the later setup runs for this pane.
            if (Switcher.AllSimulatedInputData.TryGetValue(eSimInpData, out SimulatedInputData siOut))
            {
              TheSwitcherPaneData.OutSimInpData = siOut;
              TheSwitcherPaneData.IncSimInpData = siOut.Twin;
            }
            else
            {
              Switcher.DebuggerBreak();
              return;
            }
          }
        }

        // Both halves of the pair point back at this view model, so code holding either data
        // object can reach the pane.
        TheSwitcherPaneData.OutSimInpData.SwitModel = this;
        TheSwitcherPaneData.IncSimInpData.SwitModel = this;

        // Only the incoming data's change event is subscribed; changes to the outgoing data do not
        // reach this pane through it.
        TheSwitcherPaneData.IncSimInpData.SimulatedInputDataChanged += IncSimInpData_SimulatedInputDataChanged;
      }
      else
      {
        Switcher.DebuggerBreak();
      }

      // Direction changes are watched for BKGD and DSK1 to DSK4 only, each just when the incoming
      // data has a direction entry for it; the FTB direction is not subscribed.
      if (TheSwitcherPaneData.IncSimInpData!=null && TheSwitcherPaneData.IncSimInpData.TBarDirections.ContainsKey(eDSK_BGKD))
      {
        TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_BGKD].PropertyChanged += (s, e) => ProcessTBarDirectionPropertyChanged(s, e);
      }
      if (TheSwitcherPaneData.IncSimInpData.TBarDirections.ContainsKey(eDSK_DSK1)) 
      {
        TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_DSK1].PropertyChanged += (s, e) => ProcessTBarDirectionPropertyChanged(s, e);
      }
      if (TheSwitcherPaneData.IncSimInpData.TBarDirections.ContainsKey(eDSK_DSK2))
      {
        TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_DSK2].PropertyChanged += (s, e) => ProcessTBarDirectionPropertyChanged(s, e);
      }
      if (TheSwitcherPaneData.IncSimInpData.TBarDirections.ContainsKey(eDSK_DSK3))
      {
        TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_DSK3].PropertyChanged += (s, e) => ProcessTBarDirectionPropertyChanged(s, e);
      }
      if (TheSwitcherPaneData.IncSimInpData.TBarDirections.ContainsKey(eDSK_DSK4))
      {
        TheSwitcherPaneData.IncSimInpData.TBarDirections[eDSK_DSK4].PropertyChanged += (s, e) => ProcessTBarDirectionPropertyChanged(s, e);
      }
      // These deferred actions wrap the preset save, the drag-mode check and the undo/redo save,
      // so the Do methods run only when the wrapper is triggered.
      _deferSaveToPresetAction = DeferredAction.Create(() => DoSaveToPreset(), null);
      _deferCheckingDragModeEnabled = DeferredAction.Create(() => DoCheckingDragModeEnabled(), null);
      _deferSwitcherUndoRedoSave = DeferredAction.Create(() => DoSwitcherUndoRedoSave() , null);

      // IsNX1440 is true for both the NX1440 and the HDCompact product types.
      TheSwitcherPaneData.IsNX1440 = Access.ProductType() == ProductType.NX1440 || Access.ProductType() == ProductType.HDCompact;

      // The preset models below are named by the layer again.
      eLP = SwitcherName;
      // Setup the memory preset models.
      string sTEMP = eLP.ToString();

      // The memory preset dock is named after the layer, so each pane keeps its own preset set.
      _MemPresetDockModel = new MemPresetDockModel(eLP.ToString(), "pack://application:,,,/Components.UI.VideoControls;component/Images/Fade.png", 9);
      // The composition preset dock adds the _compisotab suffix to the layer name, holds
      // NUM_COMP_PRESETS entries and creates each entry through the factory as a jpg MemPreset.
      _CompMemPresetModel = new MemPresetDockModel(eLP.ToString() + "_compisotab", null, NUM_COMP_PRESETS,
                                (index, name) => new MemPreset(index, name, "jpg"));


      // INI INFO OVERRIDE
      SimulatedInputData TheOut = TheSwitcherPaneData.OutSimInpData;

      // Sources A to D are written to the pane data, the incoming data and the outgoing data, so
      // all three start with the same source assignment.
      TheSwitcherPaneData.IncSimInpData.eSourceA = TheSwitcherPaneData.eSourceA = eSA;
      TheOut.eSourceA = eSA;
      TheSwitcherPaneData.IncSimInpData.eSourceB = TheSwitcherPaneData.eSourceB = eSB;
      TheOut.eSourceB = eSB;
      TheSwitcherPaneData.IncSimInpData.eSourceC = TheSwitcherPaneData.eSourceC = eSC;
      TheOut.eSourceC = eSC;
      TheSwitcherPaneData.IncSimInpData.eSourceD = TheSwitcherPaneData.eSourceD = eSD;
      TheOut.eSourceD = eSD;

      // The main pane's background T-Bar is index 0. An ME pane's index starts after all main
      // T-Bars, with a block per pane. For example, with iTotalMainTBars 6 and 6 T-Bars per pane,
      // ME 2 gets 6 + (2 - 1) * 6 = 12.
      TheSwitcherPaneData.iBkgdIndex = (IsMain) ? 0 : Switcher.iTotalMainTBars + ((VirtualInputIndex - 1) * Switcher.iTotalMETBarsPerSwitcherPane);
      // FTB sits one past the last DSK number; for example, a main pane with iMain_num_dsks of 4
      // gets FTB index 5.
      TheSwitcherPaneData.iFTBIndex = (IsMain) ? Switcher.iMain_num_dsks + 1 : Switcher.iME_num_dsks + 1;

      // This is due to the way we use TBars to represent the FTB function - always call these x-to-black by default.
      TheSwitcherPaneData.DSKs = new List<DskModel>();

      // Each pane owns exactly one LiveSetModel, which is the one that LiveSet.First() returns
      // below.
      TheSwitcherPaneData.LiveSet = new List<LiveSetModel>();
      TheSwitcherPaneData.LiveSet.Add(new LiveSetModel(this));

      TheSwitcherPaneData.RowModels = new List<RowOptionsModel>();

      InitCompDataItems();

      // The main pane gets a background DSK built with extra arguments, and it hooks undo
      // shortcuts instead of the live set and preset events that an ME pane hooks.
      if (IsMain)
      {
        // DSKs
        DskModel TheMainDSK = new DskModel(eTransitionTypes.Bkgd, 1, false, false, 0);

        // Add the structure to the list.
        TheSwitcherPaneData.DSKs.Add(TheMainDSK);
        // When _DisableLiveSetAndDskModels is set, no effect mix toggler is created and FXMIXModel
        // stays null.
        TheSwitcherPaneData.FXMIXModel = _DisableLiveSetAndDskModels ? null : new EffectMixTogglerModel(this, TheSwitcherPaneData.DSKs.First(), TheSwitcherPaneData.LiveSet.First(), MEIndex);

        TheSwitcherPaneData.DSKs.First().Transition.Changed += Transition_Changed;
        TheSwitcherPaneData.DSKs.First().TBar.TakePushed += DSK_TakePushed;
        TheSwitcherPaneData.DSKs.First().TBar.AutoTakePushed += DSK_AutoPushed;
        TheSwitcherPaneData.DSKs.First().Positioning.Changed += Positioning_Changed;
        TheSwitcherPaneData.DSKs.First().DelegateRequested += DelegateRequested;

        // DSK numbers run from 1 to iMain_num_dsks. They are appended after the first DSK, and
        // their events reach the view model as the first's do.
        ControlsHelper.ForEach(Enumerable.Range(1, Switcher.iMain_num_dsks), (i) => TheSwitcherPaneData.DSKs.Add(new DskModel(eTransitionTypes.Dsk, i, true)));
        // Skip(1) leaves out the first DSK, whose handlers are attached by hand above, so none of
        // its events is subscribed twice.
        ControlsHelper.ForEach(TheSwitcherPaneData.DSKs.Skip(1), HandOnDskEvents);
        // For i from 0 up to the DSK count inclusive, the i-th outgoing source key and the
        // incoming source stored under that same key are pushed through
        // Switcher_PositioningChanged with false. For example, five DSKs visit keys 0 to 5. The
        // outgoing source list needs at least that many keys.
        ControlsHelper.ForEach(Enumerable.Range(0, TheSwitcherPaneData.DSKs.Count() + 1), i => Switcher_PositioningChanged(TheSwitcherPaneData.OutSimInpData.ListOfSimulatedInputSources.Keys.ToList()[i], TheSwitcherPaneData.IncSimInpData.ListOfSimulatedInputSources[TheSwitcherPaneData.OutSimInpData.ListOfSimulatedInputSources.Keys.ToList()[i]], false));

        #region Un/Re/dosetup

        // Undo, redo and save, plus the two min-XML shortcuts, are wired only when
        // Versioning.SwitcherUndo is on.
        if(Versioning.SwitcherUndo)
        {
          shortCuts.AttachToShortcut("switcher_ingminxml", (s, e) => SwitcherOutXmlMsg.IgnMinXml());
          shortCuts.AttachToShortcut("switcher_startminxml", (s, e) => SwitcherOutXmlMsg.StartMinXml());
          SetupUndo();
          SetupRedo();
          SetupSave();
        }
        #endregion

      }
      else
      {
        // An ME pane takes its simulated input number from the mapping keyed by source A.
        TheSwitcherPaneData.iSimulatedInputNumber = ProcessSourceChanges.dict_eSourceButtonRows_Mapped2_VIIndex[eSA];

        TheSwitcherPaneData.DSKs.Add(new DskModel(eTransitionTypes.Bkgd, 1, true));

        TheSwitcherPaneData.FXMIXModel = _DisableLiveSetAndDskModels ? null : new EffectMixTogglerModel(this, TheSwitcherPaneData.DSKs.First(), TheSwitcherPaneData.LiveSet.First(), MEIndex);
        // Live set change, info, preset, T-Bar speed and delegation events are subscribed only on
        // ME panes; the main pane's live set gets none of these handlers here.
        TheSwitcherPaneData.LiveSet.First().Changed += LiveSet_Changed;
        TheSwitcherPaneData.LiveSet.First().InfoChanged += LiveSet_InfoChanged;
        TheSwitcherPaneData.LiveSet.First().PresetChanged += LivesetCntrlPresetChanged;
        TheSwitcherPaneData.LiveSet.First().TBarSpeedChanged += LiveSet_TBarSpeedChanged;
        TheSwitcherPaneData.LiveSet.First().DelegateRequested += DelegateRequested;

        TheSwitcherPaneData.DSKs.First().Transition.Changed += Transition_Changed;
        TheSwitcherPaneData.DSKs.First().TBar.TakePushed += DSK_TakePushed;
        TheSwitcherPaneData.DSKs.First().TBar.AutoTakePushed += DSK_AutoPushed;
        TheSwitcherPaneData.DSKs.First().Positioning.Changed += Positioning_Changed;
        TheSwitcherPaneData.DSKs.First().DelegateRequested += DelegateRequested;

        // As on the main pane, the extra DSKs are appended after position 0, their events handed
        // on as the first's.
        ControlsHelper.ForEach(Enumerable.Range(1, Switcher.iME_num_dsks), (i) => TheSwitcherPaneData.DSKs.Add(new DskModel(eTransitionTypes.Dsk, i, true)));
        ControlsHelper.ForEach(TheSwitcherPaneData.DSKs.Skip(1), HandOnDskEvents);
        // Memory preset load and change requests are handled only by ME panes.
        MemPresetDockModel.MemPresetLoadRequest += this.OnMemPresetLoad;
        MemPresetDockModel.MemPresetChanged += this.MemPresetChanged;

        // The composition preset dock's save, load, default and change requests all route back to
        // this pane.
        _CompMemPresetModel.MemPresetSaveRequest += this.OnCompMemPresetSave;
        _CompMemPresetModel.MemPresetLoadRequest += this.OnCompMemPresetLoad;
        _CompMemPresetModel.MemPresetRequestDefault += this.OnCompMemPresetDefault;
        _CompMemPresetModel.MemPresetChanged += this.MemCompPresetChanged;

        // This is the same initial positioning pass as on the main pane, covering the DSK count
        // plus one source keys.
        ControlsHelper.ForEach(Enumerable.Range(0, TheSwitcherPaneData.DSKs.Count() + 1), i => Switcher_PositioningChanged(TheSwitcherPaneData.OutSimInpData.ListOfSimulatedInputSources.Keys.ToList()[i], TheSwitcherPaneData.IncSimInpData.ListOfSimulatedInputSources[TheSwitcherPaneData.OutSimInpData.ListOfSimulatedInputSources.Keys.ToList()[i]], false));

      }

      // Setup runs only after the DSK, live set and preset models exist and their events are
      // wired.
      Setup(); // setup is complete!

      InitializeShortCuts();

      //Add the rows and the LiveSet first
      if (IsMain)
      {
        // The main pane always gets rows 0 and 1. An ME pane gets rows 0 to 3, or no rows at all
        // when live set and DSK models are disabled.
        TheSwitcherPaneData.RowModels.Add(new RowOptionsModel(0));
        TheSwitcherPaneData.RowModels.Last().TheSwitcherViewModel = this;
        TheSwitcherPaneData.RowModels.Add(new RowOptionsModel(1));
        TheSwitcherPaneData.RowModels.Last().TheSwitcherViewModel = this;
      }
      else
      {
        if (!_DisableLiveSetAndDskModels)
        {
          TheSwitcherPaneData.RowModels.Add(new RowOptionsModel(0));
          TheSwitcherPaneData.RowModels.Last().TheSwitcherViewModel = this;
          TheSwitcherPaneData.RowModels.Add(new RowOptionsModel(1));
          TheSwitcherPaneData.RowModels.Last().TheSwitcherViewModel = this;
          TheSwitcherPaneData.RowModels.Add(new RowOptionsModel(2));
          TheSwitcherPaneData.RowModels.Last().TheSwitcherViewModel = this;
          TheSwitcherPaneData.RowModels.Add(new RowOptionsModel(3));
          TheSwitcherPaneData.RowModels.Last().TheSwitcherViewModel = this;
        }
      }

      // Rows are initialised only after every row has its view model set, so InitRow can reach the
      // pane through it.
      TheSwitcherPaneData.RowModels.ForEach(i => i.InitRow());

      if (!IsMain)
      {
        // Only ME panes react to SwitcherViewModelConnectedChanged.
        SwitcherViewModelConnectedChanged += OnSwitcherViewModelConnectedChanged;
      }

      // The session handler's SaveForExit event calls OnTCHDExit when the session saves on exit.
      SessionHandler.GetSessionHandler().SaveForExit += OnTCHDExit;

      SwitcherViewModelFinishedSetup = true;

      // The six progress bar updaters cover BKGD, DSK1 to DSK4 and FTB. Each is kept both in its
      // own field and in the list, and Dispose releases them through both.
      _deferUpdateBKGDPrgBar = new DeferAction<double>(UpdateBKGDPrgBar);
      _listOfDeferActPgrBar.Add(_deferUpdateBKGDPrgBar);

      _deferUpdateDSK1PrgBar = new DeferAction<double>(UpdateDSK1PrgBar);
      _listOfDeferActPgrBar.Add(_deferUpdateDSK1PrgBar);

      _deferUpdateDSK2PrgBar = new DeferAction<double>(UpdateDSK2PrgBar);
      _listOfDeferActPgrBar.Add(_deferUpdateDSK2PrgBar);

      _deferUpdateDSK3PrgBar = new DeferAction<double>(UpdateDSK3PrgBar);
      _listOfDeferActPgrBar.Add(_deferUpdateDSK3PrgBar);

      _deferUpdateDSK4PrgBar = new DeferAction<double>(UpdateDSK4PrgBar);
      _listOfDeferActPgrBar.Add(_deferUpdateDSK4PrgBar);

      _deferUpdateFTBPrgBar = new DeferAction<double>(UpdateFTBPrgBar);
      _listOfDeferActPgrBar.Add(_deferUpdateFTBPrgBar);

      #region ZONAL PRESETS
      // The pane joins the shared panes collection, which is used for zonal presets.
      SwitcherViewModel.SwitcherPanesCollection.AddSwitcherPane(this);
      #endregion

      #region COMPOSIONS
      _compositions = new Compositions(this);
      #endregion

      // Now load our session...
      TheSwitcherPaneData.SessionPath = SessionHandler.GetSessionHandler().GetDirectory() + "presets\\" + sTEMP + "\\";
      if (!System.IO.Directory.Exists(TheSwitcherPaneData.SessionPath))
        System.IO.Directory.CreateDirectory(TheSwitcherPaneData.SessionPath);

      // A saved state is loaded only when it has children and its first child is named preset.
      // That child is passed to LoadSession with false, and any other shape is ignored.
      XElement TheStateData = RetrieveSessionXml();
      if (TheStateData.HasElements && TheStateData.Elements().FirstOrDefault().Name.LocalName.Equals("preset"))
      {
        // Complete.
        XElement TheUsableData = TheStateData.Elements().FirstOrDefault() as XElement;
        LoadSession(TheUsableData, false);
      }

      ///fx: Bing Test
      _deferUpdatingFXBingPage = DeferredAction.Create(() => DoUpdatingFXBingPage(), null);
      // SourceASourceB starts as a pair of nulls after the session load, so no column pair is held
      // yet.
      TheSwitcherPaneData.SourceASourceB = new Pair<Column, Column>(null, null);
    }
    #endregion //Constructor

    #region dispose
    /// <summary>
    /// Finalizes an instance of the <see cref="SwitcherViewModel"/> class.
    /// </summary>
    ~SwitcherViewModel()
    {
      // The finalizer calls Dispose with false, which does no work because all releasing happens
      // in the disposing branch.
      Dispose(false);
    }
    public void Dispose()
    {
      Dispose(true);
      // After explicit disposal the finalizer is suppressed, since the deferred actions have
      // already been released.
      GC.SuppressFinalize(this);
    }     
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The list's items are disposed and the list is dropped. The same objects are then
        // released through their own fields, which are set to null. The null checks make a second
        // Dispose call do nothing.
        if (_listOfDeferActPgrBar != null)
        {
          foreach (DeferAction<double> item in _listOfDeferActPgrBar)
          {
            item.Dispose();
          }
          _listOfDeferActPgrBar.Clear();
          _listOfDeferActPgrBar = null;
        }
        if (_deferUpdateBKGDPrgBar != null)
        {
          _deferUpdateBKGDPrgBar.Dispose();
          _deferUpdateBKGDPrgBar = null;
        }
        if (_deferUpdateDSK1PrgBar != null)
        {
          _deferUpdateDSK1PrgBar.Dispose();
          _deferUpdateDSK1PrgBar = null;
        }
        if (_deferUpdateDSK2PrgBar != null)
        {
          _deferUpdateDSK2PrgBar.Dispose();
          _deferUpdateDSK2PrgBar = null;
        }
        if (_deferUpdateDSK3PrgBar != null)
        {
          _deferUpdateDSK3PrgBar.Dispose();
          _deferUpdateDSK3PrgBar = null;
        }
        if (_deferUpdateDSK4PrgBar != null)
        {
          _deferUpdateDSK4PrgBar.Dispose();
          _deferUpdateDSK4PrgBar = null;
        }
        if (_deferUpdateFTBPrgBar != null)
        {
          _deferUpdateFTBPrgBar.Dispose();
          _deferUpdateFTBPrgBar = null;
        }
      }
    }
    #endregion dispose

    #region properties
    private int _PreVizTime = 150;

    public List<bool> HaltedInTheMiddle = new List<bool>();
    internal int ForcedDSKIndex = -1;

    #endregion //Properties

    #region public methods

    public HashSet<string> MaMeGeminiDelegated = new HashSet<string>();
    #endregion //public methods

    #region private methods
    /// <summary>
    /// The control surface comes from LazySingleton, so every pane shares the same instance.
    /// </summary>
    private ControlSurface _cS = LazySingleton<ControlSurface>.Instance;

    object SelDelObj = new object();

    StringBuilder _newColSelection = new StringBuilder();

    /// <summary>
    /// Deferred actions..
    /// </summary>
    private List<DeferAction<double>> _listOfDeferActPgrBar = new List<DeferAction<double>>();

    /// <summary>
    /// This variable keeps track of previous value of _TransitionTypeIndex
    /// This variable gets modified in Transition Tbar and Transition button => NOT in TCHD
    /// This variable is being used to update toggle buttons in the DSK Modelclass
    /// In older version, toggle buttons really do not update correctly when transition type is changed from MIX to other or vice versa
    /// </summary>
    private int _previousTransitionIndex = -1;

    /// <summary>
    /// Shows the effect view mode change.
    /// </summary>
    private bool _showFXViewModeChange = Switcher.bPrindOutgoingXML;

    private StringBuilder _sbBkgdDskDelegateFlag = new StringBuilder();

    /// <summary>
    /// Forwards changes of the incoming simulated input data to the source, T-Bar position and T-Bar speed handlers.
    /// </summary>
    private void IncSimInpData_SimulatedInputDataChanged(object sender, SimulatedInputDataChangedEventArgs e)
    {
      // Source changes are handled first, then T-Bar position and then T-Bar speed. The position
      // and speed handlers also receive the previous values so they can compare old and new.
      Dictionary<eSimInpDataChanged, IValueWrapper> dataChanged = e.DataChanged;
      Dictionary<eSimInpDataChanged, IValueWrapper> previousData = e.PreviousData;
      IncSourceChanges(dataChanged);
      IncTBarPositionChanges(dataChanged, previousData);
      IncTBarSpeedChanges(dataChanged, previousData);
    }

    // An appended DSK's transition, take, auto, positioning and delegation reach the view model
    // as the first DSK's do (DSK_TakePushed and DSK_AutoPushed take its layer index).
    private void HandOnDskEvents(DskModel dsk)
    {
      // The same five handlers as the first DSK are attached, so the view model's handlers cannot
      // tell an appended DSK's events from the first DSK's.
      dsk.Transition.Changed += Transition_Changed;
      dsk.TBar.TakePushed += DSK_TakePushed;
      dsk.TBar.AutoTakePushed += DSK_AutoPushed;
      dsk.Positioning.Changed += Positioning_Changed;
      dsk.DelegateRequested += DelegateRequested;
    }
    #endregion //private methods
  }
}
