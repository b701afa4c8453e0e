/*
 * Acts as the main switcher window's glue between on-screen OpenGL previews, the audio mixer,
 * launcher messaging and the built-in web pages. AttachPreviewToOpenGL gives each preview its own
 * display-window slot in _TcModel.DisplaySettings and keeps its audio slider and the mixer faders
 * in step in both directions. Startup runs in order: InitFC3Servers sets directory shortcuts and
 * creates the message servers, then the one-shot OnContentRendered signals the launcher, shares
 * folders, wires DDR decks to workspaces and calls AfterCompletelyLoaded. AfterCompletelyLoaded
 * sets m_completelyLoaded, which ProcessMonitorsSizeChange waits for, and starts a background
 * thread that drains two blocking queues into _pgDict pages until m_ShuttingDown is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

using Components.UI.AudioMixer;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.DDR;
using Components.UI.Ext;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Localization;
using FrameWork.Communication3.CLR;
using static FrameWork.Data.Launcher.configuration.Types;
using Modules.UI.Common;
using Modules.UI.OutputConfig;

using AudioSliderType = Framework.UI.Video.Switcher.DisplaySettings.WindowSettings.AudioSliderType;

namespace Modules.UI
{
  public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
  {

    #region Methods and subrons

    #region Public methods

    /// <summary>
    /// Binds a preview to the crosspoint model and to the display-window slot matching its position
    /// in m_PreviewRECTS. A preview that is already in the list only gets its crosspoints and
    /// window handle refreshed. The two handlers added here stay attached for the control's
    /// lifetime and post their work with BeginInvokeIfNecessary.
    /// </summary>
    public void AttachPreviewToOpenGL(Components.UI.VideoControls.OpenGLPreview prevControl)
    {
      prevControl.Crosspoints = _CrosspointModel;
      // The handle always comes from the application's main window, not from the preview control.
      _TcModel.DisplaySettings.HwndToUse = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle.ToInt64();
      if (!m_PreviewRECTS.Contains(prevControl))
      {
        m_PreviewRECTS.Add(prevControl);

        // Pads the Windows list with defaults so index Count - 1 exists; e.g. a third preview with
        // two windows adds exactly one.
        while (_TcModel.DisplaySettings.Windows.Count < m_PreviewRECTS.Count)
        {
          _TcModel.DisplaySettings.AddDefaultItemToList("Windows");
        }

        prevControl.VideoSource = _TcModel.DisplaySettings.Windows[m_PreviewRECTS.Count - 1];
        // Every preview re-runs its video selection, not only the new one, once the slot list has
        // changed.
        for ( int i=0;i< m_PreviewRECTS.Count; i++ )
        {
          m_PreviewRECTS[i].HandleVideoSelection();
        }

        // When the preview's audio row changes, the slider display is refreshed from the mixer's
        // active preset.
        prevControl.VideoSource.AudioRowNumChanged += delegate (object audioRowChangedSender, EventArgs audioRowChangedArgs)
        {
          NetUtilities.BeginInvokeIfNecessary(new Action(() =>
          {
            if (m_AudioMixer == null) return;
            // Slider support is re-evaluated from the current input count before the type is
            // checked, since the row may no longer fit the preset.
            prevControl.UpdateSupportsAudioSlider(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Count());
            if (prevControl.VideoSource.WindowSettings.SupportsAudioSlider == AudioSliderType.Input)
            {
              // For an input slider, the audio row number is used directly as an index into the
              // preset's inputs.
              prevControl.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs[prevControl.VideoSource.AudioRowNum].FaderLevelDb);
            }
            else if (prevControl.VideoSource.WindowSettings.SupportsAudioSlider == AudioSliderType.Output)
            {
              // An output slider maps the row to a logical output id, looks that id up among
              // outputs and, if none matches, among inputs; if neither matches, the visual is left
              // unchanged.
              string outputId = m_AudioMixer.GetLogicalOutput(prevControl.VideoSource.AudioRowNum);
              var output = m_AudioMixer.AudioMixerConfig.ActivePreset.Outputs.Where(outp => outp.Id == outputId).FirstOrDefault();
              if (output != null)
              {
                prevControl.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(output.FaderLevelDb);
              }
              else
              {
                var input = m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Where(inp => inp.Id == outputId).FirstOrDefault();
                if (input != null)
                  prevControl.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(input.FaderLevelDb);
              }
            }
          }));
        };
        // The initial sync runs only when a mixer exists; the event handlers above and below
        // make the same check when they run.
        if (m_AudioMixer != null)
        {
          prevControl.UpdateSupportsAudioSlider(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Count());
          if (prevControl.VideoSource.WindowSettings.SupportsAudioSlider == AudioSliderType.Input)
          {
            prevControl.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs[prevControl.VideoSource.AudioRowNum].FaderLevelDb);
          }
          else if (prevControl.VideoSource.WindowSettings.SupportsAudioSlider == AudioSliderType.Output)
          {
            string outputId = m_AudioMixer.GetLogicalOutput(prevControl.VideoSource.AudioRowNum);
            var output = m_AudioMixer.AudioMixerConfig.ActivePreset.Outputs.Where(outp => outp.Id == outputId).FirstOrDefault();
            if (output != null)
            {
              prevControl.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(output.FaderLevelDb);
            }
            else
            {
              var input = m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Where(inp => inp.Id == outputId).FirstOrDefault();
              if (input != null)
                prevControl.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(input.FaderLevelDb);
            }
          }
        }
        // Reverse direction: moving the preview slider writes its dB value back into the matching
        // mixer input or output fader, using the same row-to-id lookup as the display path.
        prevControl.VideoSource.WindowSettings.AudioSliderDbChanged += delegate (object monitorSliderChangedSender, EventArgs monitorSliderChangedArgs)
        {
          NetUtilities.BeginInvokeIfNecessary(new Action(() =>
          {
            if (m_AudioMixer == null) return;
            prevControl.UpdateSupportsAudioSlider(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Count());
            if (prevControl.VideoSource.WindowSettings.SupportsAudioSlider == AudioSliderType.Input)
            {
              m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs[prevControl.VideoSource.AudioRowNum].FaderLevelDb = prevControl.VideoSource.WindowSettings.AudioSliderDb;
            }
            else if (prevControl.VideoSource.WindowSettings.SupportsAudioSlider == AudioSliderType.Output)
            {
              string outputId = m_AudioMixer.GetLogicalOutput(prevControl.VideoSource.AudioRowNum);
              var output = m_AudioMixer.AudioMixerConfig.ActivePreset.Outputs.Where(outp => outp.Id == outputId).FirstOrDefault();
              if (output != null)
              {
                output.FaderLevelDb = prevControl.VideoSource.WindowSettings.AudioSliderDb;
              }
              else
              {
                var input = m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Where(inp => inp.Id == outputId).FirstOrDefault();
                if (input != null)
                  input.FaderLevelDb = prevControl.VideoSource.WindowSettings.AudioSliderDb;
              }
            }
          }));
        };

        // The preview's procamp number is the position of its parent display in the attached
        // display list.
        int wProcampNumber = Framework.UI.Graphics.DisplayManager.AttachedDisplays.IndexOf(prevControl.ParentDisplay);
        _TcModel.DisplaySettings.Windows[m_PreviewRECTS.Count - 1].WindowProcampNumber = wProcampNumber;

        // A new preview is run through every output config row, so outputs set up earlier also
        // reach it.
        if (TheOutputConfigPanel != null && TheOutputConfigPanel.Rows != null)
        {
          foreach (OutputConfigRow row in TheOutputConfigPanel.Rows)
            ProcessOutputsForOpenGlPreview(row, prevControl);
        }
      }
    }

    /// <summary>
    /// Sends the exit command to the Launcher.
    /// </summary>
    private static void ExitFromLauncher()
    {
      // Logs the time of day the exit was sent before the message goes out.
      FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Exit sent: " + DateTime.Now.TimeOfDay.ToString());
      // The Xml message is disposed by the using block once Send returns.
      using (Xml exitRoom = new Xml("<exit />"))
      {
        exitRoom.Send("Application.Launcher");
      }
    }

    /// <summary>
    /// This will find the first button in the visual tree below the given element.
    /// </summary>
    /// <param name="parent">the root to search from</param>
    /// <returns>the requested button, if it exists</returns>
    public static Button FindButton(DependencyObject parent)
    {
      // Searches depth first: each child is tested before its own subtree, and the first Button
      // found ends the search; a null root or a tree with no Button gives null.
      if (parent == null) return null;

      Button childit = null;

      int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < childrenCount; ++i)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);

        childit = child as Button;
        if (childit != null)
        {
          return childit;
        }

        // A hit in a subtree stops the loop, so later siblings are not searched.
        childit = FindButton(child);
        if (childit != null)
        {
          break;
        }
      }

      return childit;
    }

    /// <summary>
    /// Sets the ProgramData and product-family directory shortcuts, overrides shortcuts from the
    /// launcher's directory pairs, then creates the command, hardware-output response and
    /// audio-effects response servers. _StartupTime is taken here and later passed to
    /// AfterCompletelyLoaded as the boot-timer start.
    /// </summary>
    private void InitFC3Servers()
    {
      // The family folder is ProgramData, then "ZennoNia", then the product family name, falling
      // back to the product name when no family name is set.
      string _ProgramDataFolder = Environment.GetEnvironmentVariable("ProgramData");
      _ProgramDataFolder = System.IO.Path.Combine(_ProgramDataFolder, "ZennoNia");
      DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.ProgramData, _ProgramDataFolder);
      string _ProgramDataFamilyFolder = Environment.GetEnvironmentVariable("ProgramData");
      _ProgramDataFamilyFolder = System.IO.Path.Combine(_ProgramDataFamilyFolder, "ZennoNia");
      string productFamilySt = FrameWork.Versions.CLR.Access.Setting("/product/family_name");
      // An empty family name falls back to the product name, so the family folder always has a
      // last segment.
      if (string.IsNullOrEmpty(productFamilySt)) productFamilySt = FrameWork.Versions.CLR.Access.Setting("/product/name");
      _ProgramDataFamilyFolder = System.IO.Path.Combine(_ProgramDataFamilyFolder, productFamilySt);
      DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.ProgramDataAppFamily, _ProgramDataFamilyFolder);
      //Set folders
      foreach (directory_pair_type dirPairType in _TcModel.LauncherFc4.GetData().DirectoryPairList)
      {
        DirectoryProperties.ShortcutType sType = DirectoryProperties.GetShortcutType(dirPairType.Tag);
        IList<string> pathsList = dirPairType.PathsList;
        foreach (string dirPath in pathsList)
        {
          if (!string.IsNullOrEmpty(dirPath) && sType != DirectoryProperties.ShortcutType.Data)
          {
            DirectoryProperties.SetProperties(sType, dirPath);
          }
        }
      }

      //Initialize Commands handling server
      m_TCHDCommand = new TCHDCommand("UI:command", this);

      FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Created TCHDCommand Server: " + DateTime.Now.Second + " " + DateTime.Now.Millisecond, "STARTUP");

      _StartupTime = DateTime.Now;
      // HasConfigBeenProcessed only goes from false to true; repeated notifications change
      // nothing.
      m_TCHDCommand.OnConfigProcessed += delegate
      {
        if (HasConfigBeenProcessed) return;

        // At this time launcher would have signalled to start us.
        HasConfigBeenProcessed = true;
      };

      //Initalize Hardware Out Response Server
      m_HWOutResponseServer = new HardwareOutResponseServer("UI|hw_output:response", this);
      // Hardware-output refresh requests from that server are routed to OnHWOutRefreshRequested.
      m_HWOutResponseServer.RefreshRequested += new EventHandler(OnHWOutRefreshRequested);

      //Initalize AudioEffects Response Server.
      m_AudioEffectsResponseServer = new AudioEffectsResponseServer("UI|audioeffects|1:response");
    }

    /// <summary>
    /// Method to uniquely open a tab with name param.
    /// </summary>
    public void OpenTabWithName(string tabname)
    {
      // Opens the named tab in both the lower tab pane and MePane.
      m_LowerTabPane.OpenTabWithName(tabname);
      this.MePane.OpenTabWithName(tabname);
    }

    /// <summary>
    /// Forwards the input number to both panes, like OpenTabWithName.
    /// </summary>
    public void OpenTabForInputNumber(int input)
    {
      m_LowerTabPane.OpenTabForInputNumber(input);
      this.MePane.OpenTabForInputNumber(input);
    }

    /// <summary>
    /// Runs once after the first render: the handler unsubscribes itself, and design mode skips all
    /// work. The end of this method marks the UI as fully loaded.
    /// </summary>
    private void OnContentRendered(object sender, EventArgs e)
    {
      if (DesignerProperties.GetIsInDesignMode(this)) return;

      ContentRendered -= OnContentRendered;

      
      // Inform launcher splash that it is now OK to close.
      ConfigureIPOutputs();
      // Manual-reset named event, created unsignaled and set immediately, so the signal stays
      // visible to the launcher process.
      m_ConfiguredEvent = NativeMethods.CreateEvent(IntPtr.Zero, true, false, "WELLEDEX_UI_CONFIGURED");
      bool cfg = NativeMethods.SetEvent(m_ConfiguredEvent);
      FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("WELLEDEX_UI_CONFIGURED SetEvent returned " + cfg);

      var tcSessionHandler = SessionHandler.GetSessionHandler();
      UserHandler currentHandler = UserHandler.GetUserHandler();

      _TcWndProc = new TcWndproc(this);

      // Share setup runs on a worker thread so it does not delay the UI. All three shares are
      // removed first and then re-created according to the current settings.
      Task.Run(() =>
        {
          ShareUtilities.UnshareShareName(ANIM_SHARE_NAME);
          ShareUtilities.UnshareShareName(LIVESET_SHARE_NAME);
          ShareUtilities.UnshareShareName(FBANIM_SHARE_NAME);

          var maxLivesetSize = FrameWork.Versions.CLR.Access.Setting("/switcher/max_liveset_sources");
          // The liveset folder is shared only when the maximum liveset sources setting is
          // non-empty and not "0".
          if (!string.IsNullOrEmpty(maxLivesetSize) && !maxLivesetSize.Equals("0"))
          {
            ShareUtilities.SharePath(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Liveset), LIVESET_SHARE_NAME);
          }
          // The animation buffer share needs the setting to equal "true" exactly; other spellings
          // leave it unshared.
          if (FrameWork.Versions.CLR.Access.Setting("/animation_buffers/enabled").Equals("true"))
          {
            ShareUtilities.SharePath(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.PersistentAnimationBuffer), FBANIM_SHARE_NAME);
          }

          ShareUtilities.SharePath(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Animations), ANIM_SHARE_NAME);
        }
        );


      List<int> dynamicDDRs = new List<int>();
      // A missing lower pane or DDR list gives an empty list, so the loop below does nothing.
      List<DDR> viDdrs = m_LowerTabPane == null || m_LowerTabPane.DdrList == null ?
        new List<DDR>() : m_LowerTabPane.DdrList.Select(x => x.Ddr).ToList();

      foreach (Column theColumn in Switcher.TheColumnList)
        if (theColumn != null)
          if (theColumn.IsUserDdr)
            dynamicDDRs.Add(theColumn.ColumnIndex);

      // Each DDR deck and its timecode display are bound to its switcher index in every non-null
      // workspace.
      for (int i = 0; i < viDdrs.Count(); i++)
        if (viDdrs[i] != null && m_LowerTabPane.DdrList[i] != null)
        {
          foreach (var wmg in Workspaces)
          {
            if (wmg == null)
              continue;
            wmg.SetDeckOverlord(viDdrs[i], m_LowerTabPane.DdrList[i].SwitIndex);
            wmg.SetTimecodeControlOverlord(viDdrs[i].GetTimeCodeDisplay(), m_LowerTabPane.DdrList[i].SwitIndex);
          }
        }

      // DDRs listed in the config panel are matched to switcher columns whose id equals their
      // shortcuts prefix; a DDR without such a column is skipped.
      int noOfDDRSToCreateVi = TheConfigPanel == null || TheConfigPanel.ListOfDDRHLC == null ? 0 : TheConfigPanel.ListOfDDRHLC.Count;
      for (int i = 0; i < noOfDDRSToCreateVi; i++ )
      {
        foreach (var wmg in Workspaces)
        {
          if (wmg == null)
            continue;
          Column dynamicDDRsColumn = ColumnList.GetColumnList().GetColumnById(TheConfigPanel.ListOfDDRHLC[i].ShortcutsPrefix);
          if(dynamicDDRsColumn == null)
          {
            continue;
          }
          wmg.SetDeckOverlord(TheConfigPanel.ListOfDDRHLC[i], dynamicDDRsColumn.ColumnIndex);
          wmg.SetTimecodeControlOverlord(TheConfigPanel.ListOfDDRHLC[i].GetTimeCodeDisplay(), dynamicDDRsColumn.ColumnIndex);
        }
      }

      var shortcuts = Shortcuts.GetShortcuts();

      shortcuts.AttachToShortcut("virtualinputs_me_preview_current", OnMePreviewToggle);

       // Every Popup in this window's tree is attached through PopupHelper.
       ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<Popup>(this, popup => PopupHelper.SetAttach(popup, true));

      //Setup the hide launcher event
      m_HideEvent = NativeMethods.CreateEvent(IntPtr.Zero, true, false, "ZennoNia_Hide_Launcher");

      //Notifies that the switcher is loaded
      Switcher.SetSwitcherLoaded();

      // The start is complete: saving, the saved workspace slots, the error server and the boot timer start now.
      AfterCompletelyLoaded(_StartupTime);
    }

    /// <summary>
    /// Recomputes each preview's rectangle and audio slider support after a monitor size change. It
    /// does nothing before loading is complete or in design mode, and the work is queued at
    /// background priority.
    /// </summary>
    public void ProcessMonitorsSizeChange()
    {
      if (!m_completelyLoaded) return; //Not ready yet.
      if (Application.Current.MainWindow != null && Application.Current.Dispatcher.CheckAccess() &&
          (Application.Current == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)))
        return;
      Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
      {
        // Shutdown is checked again inside the queued action, since it may run after shutdown has
        // begun.
        if (!m_ShuttingDown) // Blocks calls to this during shutdown.
        using (var ptrRootViewModelChangeBlock = new Framework.UI.Video.RootViewModel.ChangeBlock(_TcModel.DisplaySettings))
        {
          // The pass repeats until ChangedAndSync reports the display settings synced within the
          // change block.
          do
          {
            foreach (var viewModelItem in m_PreviewRECTS)
            {
              viewModelItem.SetRect();
              viewModelItem.UpdateSupportsAudioSlider(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Count());
            }
          } while (!_TcModel.DisplaySettings.Owner.ChangedAndSync(ptrRootViewModelChangeBlock));
        }
      }
        ));
    }

    public void SendXMLPreviewClippingsState()
    {
    }

    #endregion

    #region Private methods



    /// <summary>
    /// Builds a binding on the given path with the given mode that updates its source on every
    /// property change.
    /// </summary>
    private Binding SetAndGetBinding(string BindingName, BindingMode bMode)
    {
      Binding reb = new Binding(BindingName);
      reb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
      reb.Mode = bMode;
      return reb;
    }

    /// <summary>
    /// Builds a context menu with a single localized properties item whose click goes to
    /// RemoveMenuItem_Clicked.
    /// </summary>
    private void SetupDynamicDDRsAndVirtualInputs()
    {

      ContextMenu contextM = new ContextMenu();
      contextM.Items.Add(new MenuItem()
      { Header = LocalizedString.GetStringResource("Properties_Ell") });

      (contextM.Items[0] as MenuItem).Click += new RoutedEventHandler(RemoveMenuItem_Clicked);
    }

    /// <summary>
    /// One-way binding to "Value" that updates on each property change.
    /// </summary>
    private Binding SetVirtualBinding()
    {
      Binding reb = new Binding("Value");
      reb.Mode = BindingMode.OneWay;
      reb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

      return reb;
    }

    /// <summary>
    /// Returns null unless the checkbox is checked. Otherwise it keeps only the first six digits of
    /// the formatted time; for a text such as "01:02:03:04" the result is "010203".
    /// </summary>
    private string TimeXMLStr(TimeSpan tmspn, CheckBox cb)
    {
      if (cb.IsChecked != true) return null;
      string tempSt = Framework.UI.TimeUtilities.ConvertTimeSpanToString(tmspn);
      StringBuilder stb = new StringBuilder();
      foreach (char c in tempSt)
      {
        if (char.IsDigit(c)) stb.Append(c);
        if (stb.Length == 6)
          break;
      }

      return stb.ToString();
    }

    /// <summary>
    /// Stores the title editor's left, top, width and height in the session's
    /// TitleEditWindow_Settings section before closing it; does nothing when no editor exists.
    /// </summary>
    private void CloseTitleEditWindow()
    {
      if(m_TitleEditor != null)
      {
        SessionHandler.GetSessionHandler().SetAttribute("WindowLeft", FixedConvert.ToString(m_TitleEditor.Left), "TitleEditWindow_Settings");
        SessionHandler.GetSessionHandler().SetAttribute("WindowTop", FixedConvert.ToString(m_TitleEditor.Top), "TitleEditWindow_Settings");
        SessionHandler.GetSessionHandler().SetAttribute("WindowWidth", FixedConvert.ToString(m_TitleEditor.Width), "TitleEditWindow_Settings");
        SessionHandler.GetSessionHandler().SetAttribute("WindowHeight", FixedConvert.ToString(m_TitleEditor.Height), "TitleEditWindow_Settings");
              
        m_TitleEditor.Close();
      }
    }

    /// <summary>
    /// Each display change resets the counter and restarts a 1750 ms timer, so a burst of changes
    /// is handled once, after the last one.
    /// </summary>
    private void OnDisplaySettingsChanged(object sender, EventArgs e)
    {
      _SetForegroundForDisplayChangeCount = 0; // Set foreground twice to counter Windows/C-9 display reset issue.

      if (_SetForegroundForDisplayChangeTimer == null)
      {
        _SetForegroundForDisplayChangeTimer = new DispatcherTimer();
        _SetForegroundForDisplayChangeTimer.Interval = TimeSpan.FromMilliseconds(1750);
        // First tick adjusts the display settings; second tick forces focus and stops the timer.
        // For a single change at 0 s: adjust at about 1.75 s, focus at about 3.5 s.
        _SetForegroundForDisplayChangeTimer.Tick += delegate(object send, EventArgs args)
        {
          _SetForegroundForDisplayChangeCount++;
          if (_SetForegroundForDisplayChangeCount == 1)
          {
            AdjustDisplaySettings();
          }
          else if (_SetForegroundForDisplayChangeCount > 1)
          {
            FocusIxteZoWindow(true);
            _SetForegroundForDisplayChangeTimer.Stop();
            _SetForegroundForDisplayChangeCount = 0;
          }
        };
      }


      // Stop before Start restarts the interval even when the timer is already running.
      _SetForegroundForDisplayChangeTimer.Stop();
      _SetForegroundForDisplayChangeTimer.Start();
    }

    /// <summary>
    /// Final startup stage. Sets m_completelyLoaded, creates the error server, forces focus, loads
    /// saved workspace slots, starts the boot timer, enables and saves the session, and starts the
    /// page-update thread.
    /// </summary>
    private void AfterCompletelyLoaded(DateTime startupTime)
    {
      m_completelyLoaded = true;
      m_ErrorServer = new ErrorServer();


      if (System.Windows.Application.Current != null)
      {
        //! Force focus to IxteZo UI at this point.
        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          if (System.Windows.Application.Current.MainWindow != null)
          {
            FocusIxteZoWindow(true);
          }
        }));
      }


      //Load Workspaces saved in different slots.
        foreach (var wmg in Workspaces)
        {
            wmg.LoadSavedSlot();
        }

      NotificationSystem.Instance.StartBootTimer(startupTime, FrameWork.Versions.CLR.Access.Setting("/product/verbose_name"));

      // Saving is turned back on here and one save is done at once, so the loaded state is
      // written.
      SessionHandler.GetSessionHandler().SuppressSaving = false;
      SessionHandler.GetSessionHandler().SaveSession();

      Shortcuts.GetShortcuts().FullStateChanged += OnFullStateChanged;

      // The first shortcut_states page is built on a worker thread; later rebuilds go through
      // OnFullStateChanged.
      Task.Run(() => { _pgDict.UpdatePage("shortcut_states", Shortcuts.GetShortcuts().GetShortcutStatesInfo().ToString()); });

      // These are the two queues the page thread takes from: shortcut feedback first, tally
      // strings second.
      _tallyCollections = new BlockingCollection<object>[] { _ShortcutStatesFc4Queue, _TallyPageQueue };

      // A background thread does not keep the process alive at exit; it loops in
      // UpdatePageThreadProc until m_ShuttingDown.
      var thrUpdatePageThreadProc = new Thread(UpdatePageThreadProc);
      thrUpdatePageThreadProc.Name = "Modules.UI.UpdatePageProcessor";
      thrUpdatePageThreadProc.Priority = ThreadPriority.Normal;
      thrUpdatePageThreadProc.IsBackground = true;
      thrUpdatePageThreadProc.Start();

      // Only rows that have an output index are applied, to every preview attached so far.
      foreach (var row in TheOutputConfigPanel.Rows)
        if (row.OutputIndex.HasValue)
        {
          foreach (OpenGLPreview cntrl in m_PreviewRECTS)
            ProcessOutputsForOpenGlPreview(row, cntrl);
        }

      Components.UI.PTZ.Models.Config.Singleton.PageDictionary = _pgDict;
    }

    /// <summary>
    /// Brings the main window forward. With evilly set it always forces the foreground call;
    /// otherwise only when the active window is neither the main window nor the parent window.
    /// Activate and Focus run in either case.
    /// </summary>
    private void FocusIxteZoWindow(bool evilly = false)
    {
      if (Application.Current == null || Application.Current.MainWindow == null) return;
      IntPtr curWindow = NativeMethods.GetActiveWindow();
      if (curWindow != IntPtr.Zero)
      {
        StringBuilder caption = new StringBuilder(256);
        int length = NativeMethods.GetWindowText(curWindow, caption, 255);
      }

      IntPtr myHwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;

      // The foreground call runs only in this case; Activate and Focus below run regardless.
      bool needToFocus = evilly || (curWindow != myHwnd && curWindow != GetParentHwnd());
      if ( needToFocus)
      {
        //! Use this instead to fix a bug that _interferes_ with drop down operation in cg combobox (Win8 E3 crash).

        FrameWork.Display.CLR.Utilities.SetForegroundWindowEvil(myHwnd);
      }

      Activate();
      Focus();
    }

    /// <summary>
    /// Each iteration is wrapped so a thrown exception is logged and the loop goes on. The shutdown
    /// flag is checked only between items, because each take blocks until something arrives.
    /// </summary>
    private void UpdatePageThreadProc()
    {
      while (!m_ShuttingDown)
      {
        ExceptionLogger.PerformActionAndLogExceptions(UpdatePageProcessor);
      }
    }

    /// <summary>
    /// Receive messages from the other threads and process Blocking collections.
    /// </summary>
    private void UpdatePageProcessor()
    {
      // Blocks until either queue has an item. FeedbackEventArgs update a shortcut state page,
      // strings replace the "tally" page, and other objects are ignored.
      object objReceived;
      BlockingCollection<object>.TakeFromAny(_tallyCollections, out objReceived);
      if (objReceived is FeedbackEventArgs)
      {
        ProcessUpdateStateWebPage(objReceived as FeedbackEventArgs); // Updates Shortcut States webpage
      }
      else if (objReceived is string) // Updates UpdatePage web server.
      {
        _pgDict.UpdatePage("tally", (string)objReceived);
      }
    }

    /// <summary>
    /// Writes the page directly on the caller's thread, bypassing the queues.
    /// </summary>
    public void UpdatePage(string url, string content)
    {
      _pgDict.UpdatePage(url, content);
    }

    /// <summary>
    /// Only queues the feedback; the page and configuration updates happen on the page thread.
    /// </summary>
    private void OnUpdateStateWebPage(object sender, FeedbackEventArgs fargs)
    {
      _ShortcutStatesFc4Queue.Add(fargs);
    }

    // Callback for shortcut states. All shortcuts in layers_view are sent using this callback.
    private void ProcessUpdateStateWebPage(FeedbackEventArgs fargs)
    {
      // Each shortcut gets its own page named "state." plus the shortcut name.
      _pgDict.UpdatePage("state." + fargs.ShortcutName, ShortcutsServer.GenerateShortcutStateTag(fargs));

      // The lock serialises the lazy creation and editing of the shared shortcut state
      // configuration.
      lock (_ShortcutStatesFc4Lock)
      {
        if (_shortcutStateConfiguration == null)
          _shortcutStateConfiguration = new Framework.UI.Video.WebServer.ShortcutStateConfiguration("ShortcutState.configuration");

        using (var roVMChange = new Framework.UI.Video.RootViewModel.ChangeBlock(_shortcutStateConfiguration))
        {
          // Retried until ChangedAndSync succeeds. An existing entry with the same name is
          // updated, otherwise a default entry is appended and filled in.
          do
          {
            var entry = _shortcutStateConfiguration.Entries.ToList().Where(item => item != null && item.Name != null && item.Name.Equals(fargs.ShortcutName)).FirstOrDefault();
            // Add new entry in case it does not exist
            if (entry == null)
            {
              // Add new
              _shortcutStateConfiguration.AddDefaultItemToList("Entries");
              entry = _shortcutStateConfiguration.Entries.Last();
            }

            entry.Name = fargs.ShortcutName;
            // A null sender is stored as the text "null". A null value gives an empty type and
            // value; the integer 5 gives type "System.Int32" and value "5".
            entry.Sender = fargs.SenderName == null ? "null" : fargs.SenderName;
            entry.Type = fargs.Value == null ? "" : fargs.Value.GetType().ToString();
            entry.Value = fargs.Value == null ? "" : fargs.Value.ToString();
          } while (!_shortcutStateConfiguration.Owner.ChangedAndSync(roVMChange));
        }
      }
    }

    /// <summary>
    /// The timer is created once and stopped by its own tick. Events that arrive while it is
    /// running are served by one rebuild of the shortcut_states page at the next tick, built on a
    /// worker thread.
    /// </summary>
    private void OnFullStateChanged(object sender, EventArgs e)
    {
      if (_UpdateStateTimer == null)
      {
        _UpdateStateTimer = new DispatcherTimer();
        _UpdateStateTimer.Interval = TimeSpan.FromMilliseconds(500);
        _UpdateStateTimer.Tick += delegate(object send, EventArgs args)
        {
          _UpdateStateTimer.Stop();
          Task.Run(() => { _pgDict.UpdatePage("shortcut_states", Shortcuts.GetShortcuts().GetShortcutStatesInfo().ToString()); });
        };
      }

      _UpdateStateTimer.Start();
    }

    #endregion

    #endregion

  }
}
