/*
 * Handles the switcher's shortcut traffic: row button and named-input presses are mapped to
 * sources A to D and to columns, T-bar speed entries start background or DSK automatics, and
 * delegate choices are kept as a pipe-separated list of layer names. The selected delegates live
 * in TheSwitcherPaneData.SelectedDelegates, guarded by SelDelObj, and mirror the shortcut state
 * named after the switcher plus "_delegate". ProcessClick writes that state, and
 * OnShortcutStateChanged and OnShortcutDelSelChanged read it back into the list. Each change
 * relights the T-bars through SetTBarLighting. Saves are queued through DeferSaveToPreset and, for
 * the main A row, through an undo snapshot.
 */
namespace Components.UI.Switcher
{
  using Components.UI.Controls;
  using Components.UI.LiveSetControls;
  using Versioning = Components.UI.Switcher.Entities.Versioning;
  using Components.UI.Services.Interfaces.Entities;
  using Components.UI.Shortcuts;
  using Components.UI.Switcher.Entities;
  using Components.UI.Switcher.Interfaces.Constants;
  using Components.UI.Switcher.Models;
  using Components.UI.VideoControls.Interfaces;
  using Framework.UI;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Windows;
  using System.Xml.Linq;

  public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane
  {
    #region Shortcut Switcher

    /// <summary>
    /// Keeps hidden sources in step with the last visible one. With two sources, C and D copy B;
    /// with three, D copies C; any other count leaves all four alone. Before
    /// Switcher.bFinishedLoading is set, the preset-loading and mode-change guard is skipped, so
    /// the copy still runs during startup.
    /// </summary>
    public void LockHiddenSourceCAndOrD()
    {
      var bGoAheadAndProcess = true;
      if (!Switcher.bFinishedLoading) {
        bGoAheadAndProcess = false;
      }

      if (bGoAheadAndProcess) {
        if (TheSwitcherPaneData.IsLoadingPreset || TheSwitcherPaneData.IsModeChanging) {
          return;
        }
      }
      var oSimInp = TheSwitcherPaneData.OutSimInpData;
      if (Versioning.MaxLivesetSources == 2) {
        oSimInp.SourceCSource = oSimInp.SourceBSource;
        oSimInp.SourceDSource = oSimInp.SourceBSource;
      }
      else if (Versioning.MaxLivesetSources == 3) {
        oSimInp.SourceDSource = oSimInp.SourceCSource;
      }
    }

    /// <summary>
    /// Returns the outgoing simulated-input value for one of "source_a" through "source_d". Any
    /// other name yields string.Empty rather than null, and an empty or blank name first calls
    /// Switcher.DebuggerBreak.
    /// </summary>
    private object GetSourceABCDOut(string XASource)
    {
      if (!XASource.IsNOTNullOrEmptyOrEmptySpace()) {
        Switcher.DebuggerBreak();
      }
      var oSimInp = TheSwitcherPaneData.OutSimInpData;
      if (XASource.Equals("source_a")) {
        return oSimInp.SourceASource;
      }
      else if (XASource.Equals("source_b")) {
        return oSimInp.SourceBSource;
      }
      else if (XASource.Equals("source_c")) {
        return oSimInp.SourceCSource;
      }
      else if (XASource.Equals("source_d")) {
        return oSimInp.SourceDSource;
      }
      return string.Empty;
    }
    /// <summary>
    /// Same lookup as GetSourceABCDOut, but it reads the incoming IncSimInpData instead of
    /// OutSimInpData.
    /// </summary>
    private object GetSourceABCDInc(string XASource)
    {
      if (!XASource.IsNOTNullOrEmptyOrEmptySpace()) {
        Switcher.DebuggerBreak();
      }
      var oSimInp = TheSwitcherPaneData.IncSimInpData;
      if (XASource.Equals("source_a")) {
        return oSimInp.SourceASource;
      }
      else if (XASource.Equals("source_b")) {
        return oSimInp.SourceBSource;
      }
      else if (XASource.Equals("source_c")) {
        return oSimInp.SourceCSource;
      }
      else if (XASource.Equals("source_d")) {
        return oSimInp.SourceDSource;
      }
      return string.Empty;
    }

    // These are the immediate response to shortcut PRESS or MANUAL movement
    private void OnShortcutStateChanged(object sender, FeedbackEventArgs e)
    {
      // BeginInvoke queues the work on the UI dispatcher, so the selection and lighting updates
      // happen after this handler has returned.
      Application.Current.Dispatcher.BeginInvoke(new Action<string, object>((ShortcutName, Value) =>
      {
        // A blank name or a null value drops the notification.
        if (!(ShortcutName.IsNOTNullOrEmptyOrEmptySpace() && Value != null)) {
          return;
        }
        // ShortcutName:  switcherXX_delegate   Value:  a string of the delegates i.e.: dsk2|dsk3
        if (ShortcutName.Equals(SwitcherName.ToString() + "_delegate")) {
          // Stores the new pipe list in SelectedDelegates, then relights the T-bars from the same
          // string.
          SetIndexedSelectedDelegates((string)e.Value);
          SetTBarLighting((string)e.Value);
        }
        // ShortCutName switcher0_delegate_flags   Value:  int of flag
        else if (ShortcutName.Equals(SwitcherName.ToString() + "_delegate_flags")) {
        }

        // ShortcutName:  virtualinputs_delegate   Value:  <switcher name | | | |> or <CG | | | |>
        else if (ShortcutName.Equals("virtualinputs_delegate")) {
          // The virtual-input delegate concerns this switcher when its value is exactly the
          // switcher name or its first pipe segment is. For example, with the name "switcher0",
          // both "switcher0" and "switcher0|||" match, while "CG|||" does not.
          if (e.Value is string delegateNameValue && (delegateNameValue.Equals(SwitcherName.ToString()) || (delegateNameValue.Contains('|') && delegateNameValue.Split('|')[0].Equals(SwitcherName.ToString())))) {
            var V = shortCuts.GetState(SwitcherName.ToString() + "_delegate");    // GET the value of this.switcherXX_delegate instead.
            // An absent or blank delegate state for this switcher leaves the lighting unchanged.
            if (V != null && V is string vS && vS.IsNOTNullOrEmptyOrEmptySpace()) {
              string sVS = vS;
              SetTBarLighting(sVS);
            }
          }
        }

      }), e.ShortcutName, e.Value);
    }
    /// <summary>
    /// Picks one T-bar position to light. Background wins if it is listed; otherwise the first of
    /// dsk1 to dsk4 found in the string is used. For "switcher0_dsk2|switcher0_dsk3" the result is
    /// GetDSKTBarPositionByIndex(2), and with no match the value stays 0. A null string does
    /// nothing.
    /// </summary>
    private void SetTBarLighting(string Delegate)
    {
      string strDel = Delegate;
      if (strDel is not null) {
        var bListContains_dsk = strDel.Contains("dsk");
        var bListContains_background = strDel.Contains("background");
        double dTBSpeedToLight = 0d;
        if (bListContains_background) {
          if (CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex)) {
            dTBSpeedToLight = TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value;
          }
        }
        else if (bListContains_dsk) {
          if (strDel.Contains("dsk1") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 1)) {
            dTBSpeedToLight = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(1);
          }
          else if (strDel.Contains("dsk2") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 2)) {
            dTBSpeedToLight = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(2);
          }
          else if (strDel.Contains("dsk3") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 3)) {
            dTBSpeedToLight = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(3);
          }
          else if (strDel.Contains("dsk4") && CheckAllTBarValues(TheSwitcherPaneData.iBkgdIndex + 4)) {
            dTBSpeedToLight = TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(4);
          }
        }

        // The main switcher pushes to tbar1. A non-main switcher lights tbar2 only when the first
        // pipe segment of virtualinputs_delegate names it and ConnectedToSwitcherView is true.
        if (IsMain) {
          SetTbarLighting("tbar1", strDel, dTBSpeedToLight, VirtualInputIndex);   // Set on main since we are main
        }
        else {
          if (shortCuts.GetState("virtualinputs_delegate") is string deleState) {
            if (deleState.Split('|').FirstOrDefault().FastEquals(SwitcherName.ToString())) {
              if (ConnectedToSwitcherView) {
                SetTbarLighting("tbar2", strDel, dTBSpeedToLight, VirtualInputIndex);
              }
            }
          }
        }
        // Each strip's own delegate state is checked separately, so several strips can be lit at
        // once when their first segment names this switcher.
        List<string> lsStripVarNames = ["strip1", "strip2", "strip3", "strip4"];
        foreach (var strName in lsStripVarNames) {
          if (shortCuts.GetState(strName.ToString() + "_delegate") is string strDeleStr) {
            if (strDeleStr.Split('|').FirstOrDefault().FastEquals(SwitcherName.ToString())) {
              SetTbarLighting(strName.ToString(), strDel, dTBSpeedToLight, VirtualInputIndex);
            }
          }
        }
      }
    }


    private bool CheckAllTBarValues(int index)
    {
      return true;
    }


    /// <summary>
    /// The undo snapshot is taken before the press is processed, and the handler's result is
    /// discarded. IsMETabIndexChanging is passed as the handler's IgnoreSaving flag.
    /// </summary>
    private void OnShortcutButtonTriggerChanged(object sender, ShortcutEventArgs e)
    {
      UndoRedoMainRowAHandler(e);
      _ = SwitcherButtonShortCutHandler(e, IsMETabIndexChanging);
    }
    /// <summary>
    /// A snapshot is saved only on the main switcher with undo enabled, and only for
    /// "main_a_row_named_input"; "main_a_row" passes the first name test but not the second.
    /// Nothing is saved while a preset is loading or importing.
    /// </summary>
    private void UndoRedoMainRowAHandler(ShortcutEventArgs e)
    {
      if (Versioning.SwitcherUndo) {
        if (IsMain && e.ShortcutName is not null) {
          if (e.ShortcutName.Equals("main_a_row_named_input") || e.ShortcutName.Equals("main_a_row")) {
            if (!TheSwitcherPaneData.IsLoadingPreset && !TheSwitcherPaneData.IsImportingPreset && e.ShortcutName.Equals("main_a_row_named_input")) {
              if (Versioning.SwitcherUndo) {
                // The preset state is captured here, at the time of the press. The queued action
                // only copies it into urss when the queued messages run.
                var PresetXmlAndSimInput = GetMaMEsCurrentPresetState();
                SwitcherUndoRedoSaveMessages.Add(() =>
                {
                  urss.URST = UndoRedoSaveState.UndoRedoSaveType.SaveA1;
                  urss.SICT = SaveOriginatingFrom.MainSourceA;
                  urss.PresetToSave = PresetXmlAndSimInput;
                });
                TriggerUndoRedoSaveAll();
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Maps each switcher row's button and named input shortcut names to the row's source name
    /// So you press a button, it takes the name of the button and turns it into a source name like source_a or source_d
    /// </summary>
    private void SetupSwtBtnShrtCt2SrcNameMappings()
    {
      // Rows that do not exist are skipped, so a switcher with two rows maps only source_a and
      // source_b. Both the button name and the named-input name of a row point at the same source.
      if (VerifyListOfSwitcherRows(0)) {
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[0].RowInput, "source_a");
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[0].RowNamedInput, "source_a");
      }
      if (VerifyListOfSwitcherRows(1)) {
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[1].RowInput, "source_b");
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[1].RowNamedInput, "source_b");
      }
      if (VerifyListOfSwitcherRows(2)) {
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[2].RowInput, "source_c");
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[2].RowNamedInput, "source_c");
      }
      if (VerifyListOfSwitcherRows(3)) {
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[3].RowInput, "source_d");
        SwitcherBtnShrtCt2SrcNameMapping.Add(ListOfSwitcherRows[3].RowNamedInput, "source_d");
      }
    }

    /// <summary>
    /// Turns a button index into a named-input press. Each "button" in the shortcut name becomes
    /// "named_input", and the triggered value is the Id of the column at that index in the
    /// flattened pages. e.Value must be an int, and indexes at or past the end are dropped.
    /// </summary>
    private void OnShortcutRowButton(object sender, ShortcutEventArgs e)
    {
      var contents = ColumnList.GetColumnList().GetFlattenSwitcherBtnColumnListPages();
      if (contents != null && contents.Count > 0) {
        int value = (int)e.Value;
        if (value < contents.Count) {
          var colDef = contents.ElementAt(value);

          if (colDef != null) {
            string shortcutName = e.ShortcutName.Replace("button", "named_input");
            shortCuts.TriggerShortcut(shortcutName, new ShortcutEventArgs() { ShortcutName = shortcutName, Value = colDef.Id }, ShortcutProcessing.Standard, false);
          }
        }
      }
    }

    /// <summary>
    /// Does the reverse of OnShortcutRowButton: it publishes the column's position in the same
    /// flattened list as the shortcut's state. A null column or an empty list leaves the state
    /// unchanged.
    /// </summary>
    private void OnRowButtonSetState(string ShortCutName, Column Col)
    {
      if (Col is not null) {
        var contents = ColumnList.GetColumnList().GetFlattenSwitcherBtnColumnListPages();
        if (contents is not null && contents.Count > 0) {
          var index = contents.IndexOf(Col);
          shortCuts.SetState(ShortCutName, index);
        }
      }
    }

    //NamedInputShortCutNames
    private bool? SwitcherButtonShortCutHandler(ShortcutEventArgs e, bool IgnoreSaving)
    {
      // A null argument returns false without reaching the dispatcher helper.
      if (e is null) {
        return false;
      }
      bool? bGoAheadAndProcess = false;
      // The work runs through InvokeIfNecessary. The returned flag is whatever the delegate has
      // set by the time that call returns, and it stays false when the press is not recognised.
      NetUtilities.InvokeIfNecessary((ShortcutEventArgs E) =>
      {
        if (!(E.ShortcutName.IsNOTNullOrEmptyOrEmptySpace() && E.Value != null)) {
          return;
        }
        string whichSource = string.Empty;
        int index = -1;
        string typedName = string.Empty;
        Column colDef = null;

        #region If Click on Switcher A|B|C|D and nNamedInput Row:
        // The type check and the mapping lookup apply to every row, so a row test only matches
        // when the value has the expected type and the name is mapped to a source.
        if (E.Value is int && SwitcherBtnShrtCt2SrcNameMapping.TryGetValue(E.ShortcutName, out whichSource)
           && ((VerifyListOfSwitcherRows(0) && ListOfSwitcherRows[0].RowInput.Equals(E.ShortcutName))
          || (VerifyListOfSwitcherRows(1) && ListOfSwitcherRows[1].RowInput.Equals(E.ShortcutName))
           || (VerifyListOfSwitcherRows(2) && ListOfSwitcherRows[2].RowInput.Equals(E.ShortcutName))
           || (VerifyListOfSwitcherRows(3) && ListOfSwitcherRows[3].RowInput.Equals(E.ShortcutName)))) {
          // An int value is a column index for the row-input button.
          index = (int)E.Value;
          colDef = _columnList.GetColumn(index);
        }
        else if (E.Value is string && SwitcherBtnShrtCt2SrcNameMapping.TryGetValue(E.ShortcutName, out whichSource)
           && ((VerifyListOfSwitcherRows(0) && ListOfSwitcherRows[0].RowNamedInput.Equals(E.ShortcutName))
          || (VerifyListOfSwitcherRows(1) && ListOfSwitcherRows[1].RowNamedInput.Equals(E.ShortcutName))
           || (VerifyListOfSwitcherRows(2) && ListOfSwitcherRows[2].RowNamedInput.Equals(E.ShortcutName))
           || (VerifyListOfSwitcherRows(3) && ListOfSwitcherRows[3].RowNamedInput.Equals(E.ShortcutName)))) {
          // A string value is a column name sent to the named-input row.
          typedName = (string)E.Value;
          colDef = _columnList.GetColumnByName(typedName);
        }

        #region Button PRESS was GOOD, Load the Button:
        // Processing needs both a mapped source and a resolved column. An unknown index or name
        // leaves colDef null, and nothing happens.
        if (whichSource.IsNOTNullOrEmptyOrEmptySpace() && colDef != null) {
          bGoAheadAndProcess = true;

          if (bGoAheadAndProcess != null && (bool)bGoAheadAndProcess) {
            // The value's type chooses between the index path and the named path, and IgnoreSaving
            // is passed through to both.
            if (E.Value is int) {
              ProcessRowInputShrCutChanged(E.ShortcutName, whichSource, colDef, IgnoreSaving);
            }
            else if (E.Value is string) {
              ProcessRowInputNamedShrCutChanged(E.ShortcutName, whichSource, colDef, IgnoreSaving);
            }
          }
          #region Button PRESS was BAD, Handled=True
          if (bGoAheadAndProcess is null || (bGoAheadAndProcess is not null && !(bool)bGoAheadAndProcess)) {
            E.Handled = true;
          }
          #endregion Button PRESS was BAD, Handled=True
        }
        #endregion Button PRESS was GOOD, Load the Button
        #endregion If Click on Switcher A|B|C|D and nNamedInput Row:
      }, e);
      return bGoAheadAndProcess;
    }

    /// <summary>
    /// Starts an automatic transition at the speed entered. The shortcut name picks the layer:
    /// background maps to DSKs[0] and dskN to DSKs[N]. A layer is used only if the list is long
    /// enough and the layer is not already autoing. For example, "switcher0_dsk2_tbar_speed" with
    /// 1.5 and three DSKs picks DSKs[2].
    /// </summary>
    private void OnShortcutSetTBarSpeedChanged(object sender, ShortcutEventArgs e)
    {
      //This is a an Auto with speed entered in ME1 or PC1
      double dSpeedEntered = 0;
      // "switcher0_background_tbar_pos"         Type:  Double
      // "switcher0_background_tbar_speed"
      // "switcher0_dsk1_tbar_speed"  
      // "switcher0_dsk2_tbar_speed"
      // "switcher0_dsk3_tbar_speed"
      // "switcher0_dsk4_tbar_speed"
      if (e.Value is double) {
        // Only double values get this far; any other value type is ignored.
        dSpeedEntered = (double)e.Value;

        DskModel matchingDSK = null;
        if (e.ShortcutName.Equals(TheSwitcherPaneData.SwitcherName + "_background_tbar_speed")) {
          if (TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 0 && !TheSwitcherPaneData.IncSimInpData.GetIfDskAutoingByIndex(0)) {
            matchingDSK = TheSwitcherPaneData.DSKs[0];
          }
        }
        else if (e.ShortcutName.Equals(TheSwitcherPaneData.SwitcherName + "_dsk1_tbar_speed")) {
          if (TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 1 && !TheSwitcherPaneData.IncSimInpData.GetIfDskAutoingByIndex(1)) {
            matchingDSK = TheSwitcherPaneData.DSKs[1];
          }
        }
        else if (e.ShortcutName.Equals(TheSwitcherPaneData.SwitcherName + "_dsk2_tbar_speed")) {
          if (TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 2 && !TheSwitcherPaneData.IncSimInpData.GetIfDskAutoingByIndex(2)) {
            matchingDSK = TheSwitcherPaneData.DSKs[2];
          }
        }
        else if (e.ShortcutName.Equals(TheSwitcherPaneData.SwitcherName + "_dsk3_tbar_speed")) {
          if (TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 3 && !TheSwitcherPaneData.IncSimInpData.GetIfDskAutoingByIndex(3)) {
            matchingDSK = TheSwitcherPaneData.DSKs[3];
          }
        }
        else if (e.ShortcutName.Equals(TheSwitcherPaneData.SwitcherName + "_dsk4_tbar_speed")) {
          if (TheSwitcherPaneData.DSKs != null && TheSwitcherPaneData.DSKs.Count() > 4 && !TheSwitcherPaneData.IncSimInpData.GetIfDskAutoingByIndex(4)) {
            matchingDSK = TheSwitcherPaneData.DSKs[4];
          }
        }
        // A BKGD-type layer autos only while the pane is in Dsk mode, while a DSK-type layer
        // always does. The deferred save runs whenever a layer matched, even if neither auto
        // started.
        if (matchingDSK != null) {
          // Only allow automatics when in the correct mode;
          if (matchingDSK.TransitionType == eTransitionTypes.BKGD && SwitcherPaneMode == SwitcherConfigurationMode.Dsk) {
            BKGD_Auto(matchingDSK.TransitionType, TheSwitcherPaneData.SwitcherName.ToString(), matchingDSK.TBar.IsReverse, matchingDSK.Transition.Reverse, dSpeedEntered, false);
          }
          else if (matchingDSK.TransitionType == eTransitionTypes.DSK) {
            DSK_Auto(matchingDSK.TransitionType, matchingDSK.LayerPrefix.ToString(), matchingDSK.Transition.SourceIndex, matchingDSK.TBar.IsReverse, dSpeedEntered, matchingDSK.LayerIndex, false);
          }
          DeferSaveToPreset();
        }
      }
    }

    /// <summary>
    /// Returns false as soon as any child of rowopts carries a GroupColor attribute, but only when
    /// every rowopt element has attributes. A null element, a missing or empty rowopts, or a rowopt
    /// without attributes returns true.
    /// </summary>
    internal bool VerifyColorGroupValid(XElement xeStartup)
    {
      var DoNotSeeGroupStuff = true;

      if (xeStartup is not null && xeStartup.Element("rowopts") is not null && xeStartup.Element("rowopts").HasElements) {
        if (xeStartup.Element("rowopts").Elements("rowopt").All(xe => xe.HasAttributes)) {
          foreach (var listXmlItems in (from x in xeStartup.Element("rowopts").Elements().Select((x, i) => new { Value = x, Index = i }) select x)) {
            if (listXmlItems.Value.IsXAttributeExist("GroupColor")) {
              DoNotSeeGroupStuff = false;
              break;
            }
          }
        }
      }
      return DoNotSeeGroupStuff;
    }


    /// <summary>
    /// A "_delegate" name carries the pipe list itself, while a "_delegate_flags" name carries a
    /// BkgdDskDelegateFlag bit mask that is rebuilt into the same form. Either way, the selection
    /// is applied between BeginChanges and FinishChanges on SwitcherOutXmlMsg.
    /// </summary>
    private void OnShortcutDelSelChanged(object sender, ShortcutEventArgs e)
    {
      if (e.ShortcutName.EndsWith("_delegate")) {
        SwitcherOutXmlMsg.BeginChanges();
        ProcessDelegateSelection((string)e.Value);
        SwitcherOutXmlMsg.FinishChanges();
      }
      else if (e.ShortcutName.EndsWith("_delegate_flags")) {
        // The builder is a shared field, so it is emptied first. Bits are read in the order
        // background, then dsk1 to dsk4. With the background and dsk2 bits set and SwitcherName
        // printing as "switcher0", the result is "switcher0_background|switcher0_dsk2", because
        // each enum member's name starts with an underscore.
        _sbBkgdDskDelegateFlag.Length = 0;
        if (((int)(BkgdDskDelegateFlag)e.Value & (int)BkgdDskDelegateFlag._background) != 0) {
          _sbBkgdDskDelegateFlag.Append(SwitcherName.ToString() + BkgdDskDelegateFlag._background.ToString());
        }
        if (((int)(BkgdDskDelegateFlag)e.Value & (int)BkgdDskDelegateFlag._dsk1) != 0) {
          _sbBkgdDskDelegateFlag.Append(string.IsNullOrEmpty(_sbBkgdDskDelegateFlag.ToString()) ? string.Empty : "|").Append(SwitcherName.ToString() + BkgdDskDelegateFlag._dsk1.ToString());
        }
        if (((int)(BkgdDskDelegateFlag)e.Value & (int)BkgdDskDelegateFlag._dsk2) != 0) {
          _sbBkgdDskDelegateFlag.Append(string.IsNullOrEmpty(_sbBkgdDskDelegateFlag.ToString()) ? string.Empty : "|").Append(SwitcherName.ToString() + BkgdDskDelegateFlag._dsk2.ToString());
        }
        if (((int)(BkgdDskDelegateFlag)e.Value & (int)BkgdDskDelegateFlag._dsk3) != 0) {
          _sbBkgdDskDelegateFlag.Append(string.IsNullOrEmpty(_sbBkgdDskDelegateFlag.ToString()) ? string.Empty : "|").Append(SwitcherName.ToString() + BkgdDskDelegateFlag._dsk3.ToString());
        }
        if (((int)(BkgdDskDelegateFlag)e.Value & (int)BkgdDskDelegateFlag._dsk4) != 0) {
          _sbBkgdDskDelegateFlag.Append(string.IsNullOrEmpty(_sbBkgdDskDelegateFlag.ToString()) ? string.Empty : "|").Append(SwitcherName.ToString() + BkgdDskDelegateFlag._dsk4.ToString());
        }
        SwitcherOutXmlMsg.BeginChanges();
        ProcessDelegateSelection(_sbBkgdDskDelegateFlag.ToString());
        SwitcherOutXmlMsg.FinishChanges();
      }
      // No save is deferred while a preset is loading, so applying a preset does not schedule one.
      if (!TheSwitcherPaneData.IsLoadingPreset) {
        DeferSaveToPreset();
      }
    }

    public void ProcessDelegateSelection(string del)
    {

      // A blank string leaves SelectedDelegates and the outgoing data unchanged, but the T-bars
      // are still relit, at 0 since nothing matches. A null string skips the lighting as well.
      if (del.IsNOTNullOrEmptyOrEmptySpace()) {
        TheSwitcherPaneData.SelectedDelegates = [.. del.Split('|')];
        TheSwitcherPaneData.OutSimInpData.ProcessDelegateSelection(del);
      }
      SetTBarLighting(del);
    }

    public void OnDelegateTakeShortcut()
    {
      if (!Switcher.bFinishedLoading) { return; }
    }

    public void OnManualTBar()
    {
      if (!Switcher.bFinishedLoading) { return; }

    }

    /// <summary>
    /// A LiveSetModel sender is treated as the first DSK, so that DSK must exist. ProcessClick
    /// recomputes every layer's IsDelegated flag. Outside express mode, the requested action then
    /// overrides the clicked layer: hide, show and toggle mark it delegated, and cycle clears it.
    /// </summary>
    private void DelegateRequested(object sender, DelegatedEventArgs e)
    {
      if (sender is LiveSetModel) {
        sender = TheSwitcherPaneData.DSKs.First();    // Only styling involved here, mimic MM1 as Main Layer (EX: MainBackground) vs. MM1's PreClean Main Background (Context? ie MonitorAndMainBkgrd)
      }
      var DelTB = (DskModel)sender;
      ProcessClick(sender, true);

      if (!TheSwitcherPaneData.IsExpressMode) {
        if (e.Action == DelegateAction.Req_Hide) {
          DelTB.IsDelegated = true;
        } else if (e.Action == DelegateAction.Req_Show) {
          DelTB.IsDelegated = true;
        } else if (e.Action == DelegateAction.Req_Toggle) {
          DelTB.IsDelegated = true;
        } else if (e.Action == DelegateAction.Req_Cycle) {
          DelTB.IsDelegated = false;
        }
      }
    }

    /// <summary>
    /// Toggles the clicked layer in the delegate list. If it was delegated, the list holds every
    /// other delegated layer; if not, it holds all delegated layers plus this one. A layer whose
    /// LayerPrefix is this switcher is named prefix_shortcut, and others by LayerPrefix alone. With
    /// ShortcutPrefix values dsk1 and dsk2, dsk1 delegated and dsk2 clicked, this gives
    /// "switcher0_dsk1|switcher0_dsk2".
    /// </summary>
    private void ProcessClick(object sender, bool allowTurnOff)
    {
      System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();
      DskModel DelTB = (DskModel)sender;

      var delArray = GetPipedSelectedDelegates().Contains(TheSwitcherPaneData.SwitcherName + "_background");

      var delShortName = DelTB.LayerPrefix == SwitcherName ? DelTB.LayerPrefix.ToString() + "_" + DelTB.ShortcutPrefix : DelTB.LayerPrefix.ToString();

      if (DelTB.IsDelegated) {   // Clicking is toggle between on and off so....
        TheSwitcherPaneData.DSKs.Where(tb0 => tb0 != DelTB && tb0.IsDelegated).ForEach(tb1 => sbTemp.Append('|').Append(tb1.LayerPrefix == SwitcherName ? tb1.LayerPrefix.ToString() + "_" + tb1.ShortcutPrefix : tb1.LayerPrefix.ToString()));
      }
      else {
        TheSwitcherPaneData.DSKs.Where(tb0 => tb0.IsDelegated).ForEach(tb1 => sbTemp.Append(tb1.LayerPrefix == SwitcherName ? tb1.LayerPrefix.ToString() + "_" + tb1.ShortcutPrefix : tb1.LayerPrefix.ToString()).Append('|'));
        sbTemp.Append(delShortName);
      }

      // HCL100 panes always keep the background entry, placed first.
      if (TheSwitcherPaneData.IsHCL100 && !sbTemp.ToString().Contains(TheSwitcherPaneData.SwitcherName + "_background")) {
        sbTemp.Insert(0, TheSwitcherPaneData.SwitcherName + "_background" + "|");
      }
      // Trimming removes the leading or trailing pipe that either loop leaves behind.
      shortCuts.TriggerShortcut(SwitcherName.ToString() + "_delegate", sbTemp.ToString().Trim(['|']));
      // The flags are then recomputed by a substring match of each layer's ShortcutPrefix against
      // the new list.
      TheSwitcherPaneData.DSKs.ForEach(dskModel => dskModel.IsDelegated = sbTemp.ToString().Contains(dskModel.ShortcutPrefix));
    }

    /// <summary>
    /// Reads the raw shortcut state, not SelectedDelegates, so a non-string state makes the cast
    /// throw.
    /// </summary>
    internal string GetSelectedDelegates()
    {
      return (string)shortCuts.GetState(SwitcherName + "_delegate");
    }

    /// <summary>
    /// Replaces the list contents under SelDelObj, and a null or empty string falls back to
    /// BKGD_DSK_ShortCutName. An existing list is cleared and refilled in place, so other
    /// references to it see the new entries.
    /// </summary>
    internal void SetIndexedSelectedDelegates(string Delegates)
    {
      lock (SelDelObj) {
        if (string.IsNullOrEmpty(Delegates)) {
          Delegates = TheSwitcherPaneData.BKGD_DSK_ShortCutName;
        }
        if (TheSwitcherPaneData.SelectedDelegates == null || TheSwitcherPaneData.SelectedDelegates.Count == 0) {
          TheSwitcherPaneData.SelectedDelegates = [.. Delegates.Split('|')];
        }
        else {
          TheSwitcherPaneData.SelectedDelegates.Clear();
          TheSwitcherPaneData.SelectedDelegates.AddRange(Delegates.Split('|'));
        }
      }
    }

    /// <summary>
    /// Joins SelectedDelegates with pipes under SelDelObj. When the list is null or empty, it is
    /// first loaded from the shortcut state, so an empty state gives the background default. The
    /// nested lock in SetIndexedSelectedDelegates re-enters the same monitor. If the join throws,
    /// the list is reloaded from the shortcut state and that string is returned, or an empty string
    /// when the state is empty.
    /// </summary>
    internal string GetPipedSelectedDelegates()
    {
      var value = string.Empty;

      string delegates = string.Empty;
      lock (SelDelObj) {
        if (TheSwitcherPaneData.SelectedDelegates == null || TheSwitcherPaneData.SelectedDelegates.Count == 0) {
          var sds = (string)shortCuts.GetState(SwitcherName + "_delegate");
          SetIndexedSelectedDelegates(sds);
        }

        try {
          delegates = string.Join("|", TheSwitcherPaneData.SelectedDelegates);
        }
        catch {
          var sds = (string)shortCuts.GetState(SwitcherName + "_delegate");
          if (!string.IsNullOrEmpty(sds)) {
            TheSwitcherPaneData.SelectedDelegates.Clear();
            TheSwitcherPaneData.SelectedDelegates.AddRange(sds.Split('|'));
            delegates = sds;
          }
        }

        value = delegates;
      }

      return value;
    }

    /// <summary>
    /// Gets the first selected delegate
    /// </summary>
    /// <returns></returns>
    internal string GetFirstSelectedTransDelegate()
    {
      // Returns string.Empty when nothing is selected. Unlike GetPipedSelectedDelegates, it does
      // not load anything from the shortcut state.
      var result = string.Empty;
      lock (SelDelObj) {
        if (TheSwitcherPaneData.SelectedDelegates == null || TheSwitcherPaneData.SelectedDelegates.Count == 0) {
          return result;
        }
        result = TheSwitcherPaneData.SelectedDelegates.First();
      }
      return result;
    }


    /// <summary>
    /// Gets the last selected delegate
    /// </summary>
    /// <returns></returns>
    internal string GetLastSelectedTransDelegate()
    {
      // Same as the first-delegate lookup, but it takes the final entry.
      var result = string.Empty;
      lock (SelDelObj) {
        if (TheSwitcherPaneData.SelectedDelegates == null || TheSwitcherPaneData.SelectedDelegates.Count == 0) {
          return result;
        }
        result = TheSwitcherPaneData.SelectedDelegates.Last();
      }
      return result;
    }

    internal bool IsBKGDDelOnly()
    {
      // True only when the joined list equals BKGD_DSK_ShortCutName exactly, that is, when that
      // entry alone is selected.
      object DeleIsOn = GetPipedSelectedDelegates();

      return DeleIsOn is string iss && iss.Equals(TheSwitcherPaneData.BKGD_DSK_ShortCutName);
    }

    internal bool IsBKGDDelSelected()
    {
      // A substring test: true whenever the joined list contains BKGD_DSK_ShortCutName anywhere,
      // whether or not other entries are selected too.
      object DeleIsOn = GetPipedSelectedDelegates();
      return DeleIsOn is string ss && ss.Contains(TheSwitcherPaneData.BKGD_DSK_ShortCutName);
    }
    #endregion

  }
}
