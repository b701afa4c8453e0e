/*
 * Publishes a running timecode to the WPF UI from one shared instance. A background thread wakes
 * every UPDATE_MILLISECONDS_GAP milliseconds. Each time, it gets a Timecode instance if it has
 * none, reads the current time into m_DateTimeStore and, unless an update is already queued, posts
 * m_TickAction to the dispatcher. That action runs on the UI thread: it formats the stored time as
 * a timecode string with m_Framerate, refreshes IsLocked and raises TimecodeChanged. The two
 * threads share m_DateTimeStore and isUpdateOnDispatcherStack. The loop stops once the
 * application's Exit event sets isExiting.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using System.Windows;
using System.Windows.Threading;

using Components.UI.Controls;

using FrameWork.TimeCode.CLR;

namespace Framework.UI.Video
{
  /// <summary>
  /// This is the Master Timecode Singelton. One should be created in each of the applications.
  /// </summary>
  public class MasterTimecode : DependencyObject, INotifyPropertyChanged
  {
    /// <summary>
    /// Filled lazily by CurrentMasterTimecode; the constructor is private, so that getter is the
    /// way to obtain an instance.
    /// </summary>
    public static MasterTimecode Singleton;

    public event EventHandler TimecodeChanged;

    /// <summary>
    /// Sleep between reads of the timecode source; 50 ms allows at most about twenty reads per
    /// second.
    /// </summary>
    public readonly int UPDATE_MILLISECONDS_GAP = 50;

    /// <summary>
    /// Used as is unless SwitcherProperties are set, in which case the constructor replaces it with
    /// numerator divided by denominator.
    /// </summary>
    private double m_Framerate = 29.97003;
    private TimeSpan m_StartTime = TimeSpan.MinValue;
    private TimeSpan m_EndTime = TimeSpan.MinValue;

    private Timecode TimecodeInstance = null;

    private string m_CurrentTimecode;

    /// <summary>
    /// Set when ThreadTick queues m_TickAction and cleared when that action finishes, so at most
    /// one update waits on the dispatcher; reads taken meanwhile only overwrite m_DateTimeStore,
    /// and the queued action shows the latest one.
    /// </summary>
    private bool isUpdateOnDispatcherStack = false;
    private bool isExiting = false;

    private bool m_IsLocked = false;

    /// <summary>
    /// Written by the static GrabTimecode on each call, which then returns its value.
    /// </summary>
    private static DateTime ms_DateTimeStore = new DateTime();
    private DateTime m_DateTimeStore;

    /// <summary>
    /// Replaced by the static constructor's check, which yields true only when Application.Current
    /// has a MainWindow that the designer reports as in design mode.
    /// </summary>
    private static bool m_DesignMode = true;

    private Action m_TickAction;

    static MasterTimecode()
    {
      // Static constructor
      NetUtilities.InvokeIfNecessary(() =>
        {
          // In Design Mode
          m_DesignMode = ((Application.Current != null) &&
            (Application.Current.MainWindow != null) &&
            DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow));
        });
    }

    public static MasterTimecode CurrentMasterTimecode
    {
      get
      {
        // In design mode any stored instance is dropped and null is returned; otherwise the first
        // call creates the instance, which starts the update thread.
        if (m_DesignMode == true)
          Singleton = null;
        else if (Singleton == null)
          Singleton = new MasterTimecode();

        return Singleton;
      }
    }

    private MasterTimecode()
    {
      // A designer-hosted instance returns here, so no frame rate, thread or Exit handler is set
      // up.
      if (DesignerProperties.GetIsInDesignMode(this) == true)
        return;

      if (Components.UI.Config.SwitcherProperties.PropertiesSet)
      {
        // The double cast keeps the division fractional: 30000 over 1001 gives about 29.97, where
        // integer division would give 29.
        m_Framerate = ((double)Components.UI.Config.SwitcherProperties.FramerateNumerator / Components.UI.Config.SwitcherProperties.FramerateDenominator);
      }

      m_TickAction = (() =>
        {
          // Only the time of day is formatted; when no source exists GrabTimecode gives
          // DateTime.MinValue, whose time of day is zero seconds.
          CurrentTimecode = TimeToTimecode(m_DateTimeStore.TimeOfDay, m_Framerate);

          bool Locked = GetIsTimecodeLocked(TimecodeInstance);
          // IsLocked is written and logged only when the lock state changes.
          if (IsLocked != Locked)
          {
            IsLocked = Locked;
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Timecode Locked: " + IsLocked);
          }

          if (TimecodeChanged != null)
            TimecodeChanged(null, EventArgs.Empty);

          // Cleared last, so ThreadTick can queue the next update only after this one has
          // published its values.
          isUpdateOnDispatcherStack = false;
        });

      // A background thread, so it does not keep the process alive by itself.
      Thread ControlThread = new Thread(UpdateThreadProc) { Name = "UI:MasterTimecodeThread", IsBackground = true };
      ControlThread.Start();

      Application.Current.Exit += OnExit;
    }

    /// <summary>
    /// The thread proc used to manage time code reads 
    /// </summary>
    private void UpdateThreadProc()
    {
      // isExiting is checked once per pass, so the loop ends at most one sleep and tick after
      // Exit.
      while (isExiting == false)
      {
        Thread.Sleep(this.UPDATE_MILLISECONDS_GAP);
        ExceptionLogger.PerformActionAndLogExceptions(ThreadTick);
      }
    }

    private void ThreadTick()
    {
      // Retried on every tick while no instance has been obtained; until then the time reads as
      // DateTime.MinValue and the lock state as false.
      if (TimecodeInstance == null)
      {
        TimecodeInstance = Timecode.GetTimecodeInstance();
      }

      m_DateTimeStore = GrabTimecode(TimecodeInstance);

      if (isUpdateOnDispatcherStack == true)
        return;

      isUpdateOnDispatcherStack = true;
      this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, m_TickAction);
    }

    public TimeSpan StartTime
    {
      get
      {
        return m_StartTime;
      }
      set
      {
        m_StartTime = value;
      }
    }

    public TimeSpan EndTime
    {
      get
      {
        return m_EndTime;
      }
      set
      {
        m_EndTime = value;
      }
    }

    public double Framerate
    {
      get
      {
        return m_Framerate;
      }
      set
      {
        m_Framerate = value;
      }
    }

    public bool IsLocked
    {
      get
      {
        return m_IsLocked;
      }
      set
      {
        m_IsLocked = value;
      }
    }

    public string CurrentTimecode
    {
      get
      {
        return m_CurrentTimecode;
      }

      set
      {
        m_CurrentTimecode = value;
      }
    }

    public DateTime CurrentTimeData
    {
      get
      {
        return m_DateTimeStore;
      }

      set
      {
        m_DateTimeStore = value;
      }
    }

    /// <summary>
    /// Grabs the timecode from the Timecode Instance and returns it as a DateTime
    /// </summary>
    /// <param name="tc">Timecode Instance</param>
    private static DateTime GrabTimecode(Timecode tc)
    {
      if (tc != null)
      {
        // tc.CurrentTime is passed to the DateTime constructor as a tick count.
        ms_DateTimeStore = new DateTime(tc.CurrentTime);
      }
      else
      {
        ms_DateTimeStore = DateTime.MinValue;
      }

      return ms_DateTimeStore;
    }

    private static bool GetIsTimecodeLocked(Timecode tc)
    {
      return (tc != null && tc.IsLocked);
    }

    public static string TimeToTimecode(TimeSpan timespan, double framerate)
    {
      double DayDouble = TimeSpan.FromDays(1).TotalSeconds;
      double SpanDouble = timespan.TotalSeconds;

      // Folds the seconds into one day: 90000 s (25 h) becomes 3600 s and -3600 s becomes 82800 s;
      // exactly 86400 s stays as it is because the test is strictly greater.
      while (SpanDouble > DayDouble)
        SpanDouble -= DayDouble;

      // This condition holds exactly when SpanDouble is negative.
      while ((SpanDouble + DayDouble) < DayDouble)
        SpanDouble += DayDouble;

      string timecode = TimeCodeUtilities.ConvertSecondsToString(SpanDouble, framerate);

      return timecode;
    }

    private void OnExit(object sender, ExitEventArgs e)
    {
      isExiting = true;
    }

    public void NotifyPropertyChanged(string property)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(property));
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
