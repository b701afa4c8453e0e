/*
 * A WPF panel that lets the user set a start and end timecode, choose whether each one is active,
 * toggle a subtract-twelve-hours option and turn on automatic record and stream at start and end.
 * LoadTimecode reads these values from the "timecode_config" session section into the controls and
 * the cached flags, and SaveTimecode writes them back. The checkbox and time-field handlers push
 * start and end times into MasterTimecode.CurrentMasterTimecode and show or hide the automatic
 * stacks. Close and subtract changes go to listeners as integer codes through TcConfigUpdate. Both
 * the record/stream options and the subtract option are gated by feature settings.
 */
using System;
using System.ComponentModel;           // To check if we are in design mode
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Components.UI.LiveSetControls;

using Controls       = System.Windows.Controls;
using Framework      = global::Framework;
using Components.UI.Switcher;
using Color               = System.Windows.Media.Color;
using Components.UI.Controls;
using Components.UI.VideoControls;

using Framework.UI.Video;
using Components.UI.Ext;

namespace Modules.UI
{
  // Inside the namespace: at the top it clashes with the global namespace FrameWork (CS0576).
  using FrameWork      = global::FrameWork;
  public partial class TimecodeConfig : Controls.UserControl
  {
    /// <summary>
    /// Session section name shared by every attribute read in LoadTimecode and written in
    /// SaveTimecode.
    /// </summary>
    private const string SESSION = "timecode_config" ;

    /// <summary>
    /// Listeners get TcConfigEventArgs.whatEvent and must decode the code constants below.
    /// </summary>
    public event EventHandler<TcConfigEventArgs>  TcConfigUpdate;
    /// <summary>
    /// Each code is even so that bit 0 is free to carry on or off; for example, TCC_SUBTRACT_ONOFF
    /// 4 becomes 5 when the option is switched on. TCC_CLOSE is sent without that bit.
    /// </summary>
    public const int                              TCC_CLOSE             = 2;
    public const int                              TCC_SUBTRACT_ONOFF    = 4;
    public const int                              TCC_LTC_ONOFF         = 6;
    public const int                              TCC_REC_START_ONOFF   = 8;
    public const int                              TCC_STRM_START_ONOFF  = 10;
    public const int                              TCC_REC_END_ONOFF     = 12;
    public const int                              TCC_STRM_END_ONOFF    = 14;

    /// <summary>
    /// Becomes true at the end of the first real OnLoaded, and until then TcC_CheckboxChanged
    /// ignores every change.
    /// </summary>
    bool                  m_loaded;
    /// <summary>
    /// Mirror the two enable checkboxes; OnLoaded reads them to decide whether the automatic stacks
    /// start out visible.
    /// </summary>
    bool                  m_startEnabled;
    bool                  m_endEnabled;
    /// <summary>
    /// Cached auto record/stream choices that TcC_AutoSettings hands out; they change only in
    /// LoadTimecode and in TcC_CheckboxChanged after load.
    /// </summary>
    bool                  m_recStart;
    bool                  m_recEnd;
    bool                  m_strmStart;
    bool                  m_strmEnd;

    public static readonly DependencyProperty ExternalAudioTimeCodeControllerProperty = DependencyProperty.Register("ExternalAudioTimeCodeController", typeof(ExternalInputSourceController), typeof(TimecodeConfig), new PropertyMetadata(null));
    public ExternalInputSourceController ExternalAudioTimeCodeController
    {
      get { return (ExternalInputSourceController)GetValue(ExternalAudioTimeCodeControllerProperty); }
      set { SetValue(ExternalAudioTimeCodeControllerProperty, value); }
    }

    public static readonly DependencyProperty TimecodeControllerProperty = DependencyProperty.Register( "TimecodeController", typeof(TimecodeController), typeof(TimecodeConfig), new PropertyMetadata(null));
    public TimecodeController TimecodeController
    {
      get { return (TimecodeController)GetValue(TimecodeControllerProperty); }
      set { SetValue(TimecodeControllerProperty, value); }
    }
    public TimecodeConfig()
    {
      this.InitializeComponent();

      this.Loaded += OnLoaded;
    }

    public void LoadTimecode()
    {
      // Clears every cached flag so that values from an earlier load do not survive a missing
      // attribute.
      m_endEnabled = m_startEnabled = false;
        m_recEnd =     m_recStart =  false;
      m_strmEnd =     m_strmStart =  false;
      Components.UI.Config.SessionHandler sh = Components.UI.Config.SessionHandler.GetSessionHandler();

      long seconds = 0;

      // Load start and end times from session, whether or not they are enabled
      // first convert time as string in seconds to TimeSpan

      long.TryParse(sh.GetAttribute("start_time", SESSION), out seconds);
      // A missing or unparsable attribute leaves seconds at 0, so the field shows 00:00:00.
      this.StartTime_field.Time = TimeSpan.FromSeconds(seconds);
      
      seconds = 0;
      long.TryParse(sh.GetAttribute("end_time", SESSION), out seconds);
      this.EndTime_field.Time = TimeSpan.FromSeconds(seconds);

      // bool.TryParse yields false on a missing or bad value, which leaves the timecode disabled.
      bool.TryParse(sh.GetAttribute("start_time_enabled", SESSION), out m_startEnabled);
      this.StartTimecodeEnabled.IsChecked = m_startEnabled;

      bool.TryParse(sh.GetAttribute("end_time_enabled", SESSION), out m_endEnabled);
      this.EndTimecodeEnabled.IsChecked = m_endEnabled;

      bool b = false;
      bool.TryParse(sh.GetAttribute("subtract_enabled", SESSION), out b);
      // The box is ticked only when the saved flag is true and the feature setting is exactly
      // "true".
      this.Subtract12Checkbox.IsChecked = b && (FrameWork.Versions.CLR.Access.Setting("/features/subtract_twelve_hours_from_timecode").Equals("true")) ;  
      
      // The code is built from the saved flag alone, so a saved "True" sends 5 even when the
      // feature setting keeps the box unticked.
      int tcCode = TCC_SUBTRACT_ONOFF;
      if (b)    tcCode |= 1;
      
      // Fired on every load, whether or not the control has been loaded, so current subscribers
      // get the restored subtract state.
      FireEvent(tcCode);
      
      // Now auto-record/stream settings

      b = false;
      // When the auto_record_and_stream feature is off, the saved rec/strm flags are not read, so
      // m_recStart, m_recEnd, m_strmStart and m_strmEnd stay false from the reset above.
      if (FrameWork.Versions.CLR.Access.Setting("/features/auto_record_and_stream").Equals("true")) { 
        bool.TryParse(sh.GetAttribute("rec_start_enabled", SESSION), out m_recStart);
        this.AutoRecordStart.IsChecked = m_recStart;
        bool.TryParse(sh.GetAttribute("rec_end_enabled", SESSION), out m_recEnd);
        this.AutoRecordEnd.IsChecked = m_recEnd;
        bool.TryParse(sh.GetAttribute("strm_start_enabled", SESSION), out m_strmStart);
        this.AutoStreamStart.IsChecked = m_strmStart;
        bool.TryParse(sh.GetAttribute("strm_end_enabled", SESSION), out m_strmEnd);
        this.AutoStreamEnd.IsChecked = m_strmEnd;
      }
    }

    public void SaveTimecode()
    {
      // Write session with start and end times, regardless of whether enabled or not
      Components.UI.Config.SessionHandler sh = Components.UI.Config.SessionHandler.GetSessionHandler();

      // TotalSeconds is written as a double string, e.g. 90 for 1:30; a value with a fractional
      // part such as "90.5" fails long.TryParse in LoadTimecode and reads back as 0.
      sh.SetAttribute("start_time", StartTime_field.Time.TotalSeconds.ToString(), SESSION, false);
      sh.SetAttribute("end_time", EndTime_field.Time.TotalSeconds.ToString(), SESSION, false);

      // IsChecked.Value needs the checkbox to hold true or false; a null state throws here.
      sh.SetAttribute("start_time_enabled", StartTimecodeEnabled.IsChecked.Value.ToString(), SESSION, false);
      sh.SetAttribute("end_time_enabled", EndTimecodeEnabled.IsChecked.Value.ToString(), SESSION, false);
      sh.SetAttribute("subtract_enabled", Subtract12Checkbox.IsChecked.Value.ToString(), SESSION, false);
      
      // The four auto flags are saved only when the feature is on, which matches LoadTimecode.
      if (FrameWork.Versions.CLR.Access.Setting("/features/auto_record_and_stream").Equals("true")) {
        sh.SetAttribute("rec_start_enabled", AutoRecordStart.IsChecked.Value.ToString(), SESSION, false);
        sh.SetAttribute("rec_end_enabled", AutoRecordEnd.IsChecked.Value.ToString(), SESSION, false);
        sh.SetAttribute("strm_start_enabled", AutoStreamStart.IsChecked.Value.ToString(), SESSION, false);
        sh.SetAttribute("strm_end_enabled", AutoStreamEnd.IsChecked.Value.ToString(), SESSION, false);
      }
    }
    
    /// <summary>
    /// Returns the cached flags, not the live checkbox states, so it reflects only changes made
    /// after load or restored by LoadTimecode.
    /// </summary>
    public void TcC_AutoSettings( out bool startRecord, out bool endRecord, out bool startStream, out bool endStream)
    {
      startRecord = m_recStart;
      endRecord = m_recEnd;
      startStream = m_strmStart;
      endStream = m_strmEnd;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Skips all setup in the designer, where the feature settings and session are not in use.
        if (Application.Current != null && Application.Current.MainWindow != null &&
         DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return;
      // Loaded can fire again when the control re-enters the visual tree, so the setup runs once.
      if (m_loaded)  return;              // May be called many times.
 
      if (!FrameWork.Versions.CLR.Access.Setting("/features/subtract_twelve_hours_from_timecode").Equals("true"))
        Subtract12Checkbox.Visibility = Visibility.Collapsed;
      // The grid that holds the subtract option is hidden together with the checkbox.
      if (Subtract12Checkbox.Visibility == Visibility.Collapsed)
        this.Timecode_grid.Visibility = Visibility.Collapsed ;

      if (FrameWork.Versions.CLR.Access.Setting("/features/auto_record_and_stream").Equals("true"))
      {
        // Uses flags set by LoadTimecode, so LoadTimecode must run before the first Loaded for a
        // stack to start out visible.
        if (m_startEnabled)  this.Start_Automatic_stack.Visibility = Visibility.Visible;
        if (m_endEnabled)    this.End_Automatic_stack.Visibility = Visibility.Visible;
      }
    
    m_loaded = true;

    }

    #region Callbacks
    private void TcC_Close(object sender, RoutedEventArgs e)
    {
      // Sends code 2 with no on/off bit.
      FireEvent(TCC_CLOSE);
    }

    void TcC_CheckboxChanged(object sender, RoutedEventArgs e)
    {
      CheckBox w = sender as CheckBox;
      // The m_loaded gate drops the checks that XAML and LoadTimecode make before the control is
      // loaded.
      if (w == null || w.Name == null || (! m_loaded )) return;  // sometimes called early... including XAML
        
       bool    logic;
       int tcCode;
  
      if (w.IsChecked.Value) logic = true; else logic  = false;
      tcCode = 0;
      // Only the subtract box produces an event; the four auto boxes just update their cached
      // flags, and any other name leaves tcCode at 0 and sends nothing.
      if (w.Name == "Subtract12Checkbox") tcCode = TCC_SUBTRACT_ONOFF;
      else if (w.Name == "AutoRecordStart") m_recStart = logic;
      else if (w.Name == "AutoRecordEnd")      m_recEnd = logic;
      else if (w.Name == "AutoStreamStart")  m_strmStart = logic;
      else if (w.Name == "AutoStreamEnd")    m_strmEnd = logic;

      if (tcCode != 0)
        {
        // Sets bit 0 for on: a ticked subtract box sends 4|1 = 5, an unticked one sends 4.
        tcCode |= (logic ? 1 : 0);
        FireEvent(tcCode);
        }
    }

    private void TcC_StartTimeSetByUser(object sender, EventArgs e)
    {
        // When the box is off, only the box is switched on here; the master start time is written
        // here only when the box was already on.
        if (!StartTimecodeEnabled.IsChecked.Value)
        {
            this.StartTimecodeEnabled.IsChecked = true;
        }
        else
        {
            MasterTimecode.CurrentMasterTimecode.StartTime = StartTime_field.Time;
        }
        // Marks the start as enabled in both branches, since the box is now checked either way.
        m_startEnabled = true;
    }

    private void TcC_EndTimeSetByUser(object sender, EventArgs e)
    {
        // Same rule as the start field: switch on an unchecked box, otherwise write the end time
        // directly.
        if (!EndTimecodeEnabled.IsChecked.Value)
        {
            this.EndTimecodeEnabled.IsChecked = true;
        }
        else
        {
            MasterTimecode.CurrentMasterTimecode.EndTime = EndTime_field.Time;
        }
        m_endEnabled = true;
    }
    private void StartTimeCheckedChanged(object sender, RoutedEventArgs e)
    {
        if (StartTimecodeEnabled.IsChecked.Value)
        {
            // Enabling copies the field's current time into the shared master timecode.
            MasterTimecode.CurrentMasterTimecode.StartTime = StartTime_field.Time;
            m_startEnabled = true;
            if (FrameWork.Versions.CLR.Access.Setting("/features/auto_record_and_stream").Equals("true"))
              Start_Automatic_stack.Visibility = Visibility.Visible;
        }
        else
        {
            // TimeSpan.MinValue is the value written to the master timecode when the start is
            // disabled.
            MasterTimecode.CurrentMasterTimecode.StartTime = TimeSpan.MinValue;
            m_startEnabled = false;
            // The stack is hidden without checking the feature setting, since hiding is harmless
            // when it was never shown.
            Start_Automatic_stack.Visibility = Visibility.Collapsed;
        }
    }

    private void EndTimeCheckedChanged(object sender, RoutedEventArgs e)
    {
        if (EndTimecodeEnabled.IsChecked.Value)
        {
            MasterTimecode.CurrentMasterTimecode.EndTime = EndTime_field.Time;
            m_endEnabled = true;
            if (FrameWork.Versions.CLR.Access.Setting("/features/auto_record_and_stream").Equals("true"))
              End_Automatic_stack.Visibility = Visibility.Visible;
        }
        else
        {
            // TimeSpan.MinValue is written as the end time when the end is disabled, matching the
            // start handler.
            MasterTimecode.CurrentMasterTimecode.EndTime = TimeSpan.MinValue;
            m_endEnabled = false;
            End_Automatic_stack.Visibility = Visibility.Collapsed;
        }
    }
    #endregion  // Callbacks

    #region Utility
    private void FireEvent(int ec)
    {
        // Copies the delegate first so that a subscriber removed between the null check and the
        // call cannot cause a null invocation.
        EventHandler<TcConfigEventArgs> handler = TcConfigUpdate;
        if (handler != null) handler(this, new TcConfigEventArgs(ec));
    }
    #endregion        
  }

  #region Event arguments
  public class TcConfigEventArgs : EventArgs
  {
    /// <summary>
    /// Raw code from TimecodeConfig, with bit 0 carrying on or off for the ONOFF codes.
    /// </summary>
    public readonly int whatEvent;

    /// <summary>
    /// The codes the top bars switch on (as LorvolinTopBar's own switch: 2 closes the popup, 4 is
    /// taken and left alone).
    /// </summary>
    public enum Events
    {
        Close  = TimecodeConfig.TCC_CLOSE,
        IsOpen = TimecodeConfig.TCC_SUBTRACT_ONOFF,
    }

    /// <summary>
    /// Stores the code unchanged and does no range check.
    /// </summary>
    public TcConfigEventArgs(int x)
    {
        whatEvent = x;
    }
  }
  #endregion  // Event arguments
}
