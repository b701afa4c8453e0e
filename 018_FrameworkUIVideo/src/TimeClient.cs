/*
 * Shows the master timecode as a WPF element and derives from it a signed count toward or away
 * from a production start or end time. Each TimecodeChanged event from the shared MasterTimecode
 * copies the timecode string and picks a brush from the lock state. It then reads the current,
 * start and end ticks and lets DetermineTimecodeFormat choose the reference point and offset.
 * After that, UpdateDataLink pushes formatted time and date strings to DataLinkState, and
 * property-change notifications refresh the label and offset text. The label and offset must be
 * computed before the data link and the notifications read them, which is why the handler runs in
 * this order.
 */
using System;

using System.Windows;

using System.Windows.Media;

using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using Framework.UI.Video.DataLink;
using Framework.UI.Localization;


namespace Framework.UI.Video
{
	public class TimeClient : FrameworkElement, 
        INotifyPropertyChanged
	{
        /// <summary>
        /// Bit flags for which of start and end is set; OnTimecodeChanged ORs them together, so
        /// PT_BOTH is 3.
        /// </summary>
        private const int PT_NONE = 0; // No start or end time defined
        private const int PT_START = 1; // Only start time defined
        private const int PT_END = 2; // Only end time defined
        private const int PT_BOTH = PT_START | PT_END; // Both start and end time defined

        private const int USE_NONE = 0; // Display timecode
        private const int USE_START = 1; // Display timecode relative to start time
        private const int USE_END = 2; // Display timecode relative to end time

		private bool _IsGenlockFrameLocked;
		public bool IsGenlockFrameLocked
		{
		    get { return _IsGenlockFrameLocked; }
		    set { _IsGenlockFrameLocked = value; }
		}

	    /// <summary>
	    /// Shared master clock; the handler subscribed in Init reads all of its time data from it.
	    /// </summary>
	    private MasterTimecode m_master = MasterTimecode.CurrentMasterTimecode;

	    /// <summary>
	    /// All times are in ticks of 100 ns; Int64.MinValue marks a time that is not set or not yet
	    /// received.
	    /// </summary>
	    private long m_start = Int64.MinValue;
	    private long m_end = Int64.MinValue;
	    private long m_curr = Int64.MinValue;
	    private long m_show = Int64.MinValue;
	    /// <summary>
	    /// 24 hours is 864,000,000,000 ticks; the 12-hour value is the wrap threshold used by
	    /// TimeDelta1.
	    /// </summary>
	    private long m_24hrs = 24L * 3600 * 10000000;
	    private long m_12hrs = 12L * 3600 * 10000000;

		private Framework.UI.Video.DataLink.DataLinkStateData _DataLinkState;
		public Framework.UI.Video.DataLink.DataLinkStateData DataLinkState
		{
			get { return _DataLinkState; }
			set { _DataLinkState = value; }
		}

	    /// <summary>
	    /// 61 can never equal a seconds value (0–59), so the first UpdateDataLink call always
	    /// sends; the -1 values likewise force every date and time key into that first send.
	    /// </summary>
	    private int m_DatalinkLastSeconds = 61;
	    private int m_DatalinkLastMinute = -1;
	    private int m_DatalinkLastHour = -1;
	    private int m_DatalinkLastDay = -1;
	    private int m_DatalinkLastMonth = -1;
	    private int m_DatalinkLastYear = -1;

	    private System.Windows.Media.SolidColorBrush m_unlockedBrush;
	    private System.Windows.Media.SolidColorBrush m_lockedBrush;
	    private System.Windows.Media.SolidColorBrush m_genlockFrameLockedBrush;

        /// <summary>
        /// Registered under the name TimecodeColor, which bindings must use; it stays white until
        /// the first timecode event sets a brush.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("TimecodeColor", typeof (System.Windows.Media.Brush), typeof (TimeClient), new UIPropertyMetadata(new SolidColorBrush(Colors.White)));
        public Brush TimecodeColor
        {
            get { return (Brush) GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public static readonly DependencyProperty CurrentTimecodeProperty = DependencyProperty.Register("CurrentTimecode", typeof (string), typeof (TimeClient), new UIPropertyMetadata(""));
        public string CurrentTimecode
        {
            get { return (string) GetValue(CurrentTimecodeProperty); }
            set { SetValue(CurrentTimecodeProperty, value); }
        }

        public TimeSpan CurrentTS
        {
            get { return TimeSpan.FromTicks(m_curr); }
        }

        public TimeSpan MilestoneTS
        {
            get { return TimeSpan.FromTicks(m_show); }
        }

        /// <summary>
        /// Signed offset from the start time, folded into a ±12 hour window by TimeDelta1, or
        /// TimeSpan.MinValue when no start time is set.
        /// </summary>
        public TimeSpan FromStartTS
        {
            get
            {
                if (m_start == Int64.MinValue)
                {
                    return TimeSpan.MinValue;
                }
                else
                {
                    return TimeSpan.FromTicks(TimeDelta1(m_start));
                }
            }
        }

        public TimeSpan FromEndTS
        {
            get
            {
                if (m_end == Int64.MinValue)
                {
                    return TimeSpan.MinValue;
                }
                else
                {
                    return TimeSpan.FromTicks(TimeDelta1(m_end));
                }
            }
        }

        public string TimeUntilNextMilestoneString
        {
            get
            {
                // Empty when no reference point applies; otherwise m_show is shown with only
                // hours, minutes and seconds, so whole days are dropped.
                if (m_label == PT_NONE)
                    return "";
                string sign;
                TimeSpan ts = TimeSpan.FromTicks(Math.Abs(m_show));
                // A negative offset (time still to go) gets a leading space instead of a minus
                // sign: -2 h 5 min becomes " 02:05:00" and +30 s becomes "+00:00:30".
                if (m_show < 0)
                    sign = " ";
                else
                    sign = "+";

                return string.Format("{0}{1:00}:{2:00}:{3:00}", sign, ts.Hours, ts.Minutes, ts.Seconds);
            }
        }

        public string IndicatorLabel
        {
            get
            {
                if (m_label == PT_START)
                    return LocalizedString.GetStringResource("ProductionStart");
                else if (m_label == PT_END)
                    return LocalizedString.GetStringResource("ProductionEnd");
                else
                    return "";
            }
        }

	    /// <summary>
	    /// Set by DetermineTimecodeFormat and the TimeDeltaCase methods to PT_NONE, PT_START or
	    /// PT_END, whose values match the USE_ constants.
	    /// </summary>
	    private int m_label = USE_NONE; // USE_START or USE_END

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
            }
        }

        public TimeClient(string start_lbl, string end_lbl)
        {
            Init();
        }

        public TimeClient()
        {
            Init();
        }

	    private void Init()
        {
            // In the designer no brushes are looked up and no event is subscribed, so the element
            // stays static.
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null && System.ComponentModel.DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.MainWindow))
            {
                return;
            }
            // FindResource throws when a key cannot be found, so all three brush resources must be
            // reachable when this element is constructed.
            m_lockedBrush = FindResource("TimeLockedBrush") as System.Windows.Media.SolidColorBrush;
            m_unlockedBrush = FindResource("TimeUnlockedBrush") as System.Windows.Media.SolidColorBrush;
			m_genlockFrameLockedBrush = FindResource("GenlockFrameLockedBrush") as System.Windows.Media.SolidColorBrush;
            m_lockedBrush.Freeze();
            m_unlockedBrush.Freeze();

            // This subscription is what drives all updates; until the first event, every time
            // stays unset.
            m_master.TimecodeChanged += OnTimecodeChanged;
        }

        private void OnTimecodeChanged(object sender, EventArgs e)
        {
            CurrentTimecode = m_master.CurrentTimecode;
            if (IsGenlockFrameLocked)
            {
                TimecodeColor = m_genlockFrameLockedBrush;
            }
            else
            {
                TimecodeColor = m_master.IsLocked ? m_lockedBrush : m_unlockedBrush;
            }

            // Only the time of day is kept, so every later computation works within a single
            // 24-hour cycle.
            m_curr = m_master.CurrentTimeData.TimeOfDay.Ticks;
            m_start = m_master.StartTime.Ticks;
            m_end = m_master.EndTime.Ticks;

            // For example, a start that is set with no end gives PT_START, so the display counts
            // relative to the start time.
            int pinPoint = PT_NONE;
            if (m_start > Int64.MinValue)
            {
                pinPoint |= PT_START;
            }
            if (m_end > Int64.MinValue)
            {
                pinPoint |= PT_END;
            }
            DetermineTimecodeFormat(pinPoint);

			UpdateDataLink();

            NotifyPropertyChanged("IndicatorLabel");
            NotifyPropertyChanged("TimeUntilNextMilestoneString");
        }
		private void UpdateDataLink()
		{
			// Runs at most once per distinct seconds value. Within that run, each coarser group is
			// added only when its unit changed, and the checks are nested, so the hour keys are
			// rechecked only when the minute changes.
			int seconds = m_master.CurrentTimeData.Second;
			if (DataLinkState != null && seconds != this.m_DatalinkLastSeconds)
			{
				this.m_DatalinkLastSeconds = seconds;
				// Date keys come from the local system clock, not from the master timecode.
				DateTime now = DateTime.Now;
				CultureInfo culture = CultureInfo.InvariantCulture;

				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("Time", m_master.CurrentTimeData.ToString("h:mm:ss tt", culture));
				dictionary.Add("Time (filename)", m_master.CurrentTimeData.ToString("hhmmss tt", culture));
				// A single-letter custom specifier needs the % prefix; without it the letter is
				// read as a standard format string.
				dictionary.Add("Seconds (short)", m_master.CurrentTimeData.ToString("%s", culture));
				dictionary.Add("Seconds (long)", m_master.CurrentTimeData.ToString("ss", culture));
				if (m_master.CurrentTimeData.Minute != this.m_DatalinkLastMinute)
				{
					this.m_DatalinkLastMinute = m_master.CurrentTimeData.Minute;
					dictionary.Add("Minutes (short)", m_master.CurrentTimeData.ToString("%m", culture));
					dictionary.Add("Minutes (long)", m_master.CurrentTimeData.ToString("mm", culture));
					if (m_master.CurrentTimeData.Hour != this.m_DatalinkLastHour)
					{
						this.m_DatalinkLastHour = m_master.CurrentTimeData.Hour;
						dictionary.Add("Hours (short)", m_master.CurrentTimeData.ToString("%h", culture));
						dictionary.Add("Hours (long)", m_master.CurrentTimeData.ToString("hh", culture));
						dictionary.Add("Hours (short, 24h)", m_master.CurrentTimeData.ToString("%H", culture));
						dictionary.Add("Hours (long, 24h)", m_master.CurrentTimeData.ToString("HH", culture));
						dictionary.Add("AM/PM (short)", m_master.CurrentTimeData.ToString("%t", culture));
						dictionary.Add("AM/PM (long)", m_master.CurrentTimeData.ToString("tt", culture));
						if (now.Date.Day != this.m_DatalinkLastDay)
						{
							this.m_DatalinkLastDay = now.Date.Day;
							dictionary.Add("Date", now.ToString("MM/dd/yyyy", culture));
							dictionary.Add("Date (filename)", now.ToString("yyyy-MM-dd", culture));
							dictionary.Add("Date (MM/DD/YY)", now.ToString("MM/dd/yy", culture));
							dictionary.Add("Date (MM/DD/YYYY)", now.ToString("MM/dd/yyyy", culture));
							dictionary.Add("Date (DD/MM/YY)", now.ToString("dd/MM/yy", culture));
							dictionary.Add("Date (DD/MM/YYYY)", now.ToString("dd/MM/yyyy", culture));
							// Uses the current culture's short date pattern for field order, but
							// formats with the invariant culture, so separators and names are
							// invariant.
							dictionary.Add("SystemDate", now.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, culture));
							dictionary.Add("Day (short, numeric)", now.ToString("%d", culture));
							dictionary.Add("Day (long, numeric)", now.ToString("dd", culture));
							dictionary.Add("Day (short)", now.ToString("ddd", culture));
							dictionary.Add("Day (long)", now.ToString("dddd", culture));
							if (now.Month != this.m_DatalinkLastMonth)
							{
								this.m_DatalinkLastMonth = now.Month;
								dictionary.Add("Month (short, numeric)", now.ToString("%M", culture));
								dictionary.Add("Month (long, numeric)", now.ToString("MM", culture));
								dictionary.Add("Month (short)", now.ToString("MMM", culture));
								dictionary.Add("Month (long)", now.ToString("MMMM", culture));
								if (now.Year != this.m_DatalinkLastYear)
								{
									this.m_DatalinkLastYear = now.Year;
									dictionary.Add("Year (short)", now.ToString("yy", culture));
									dictionary.Add("Year (full)", now.ToString("yyyy", culture));
								}
							}
						}
					}
				}
				// These two keys are sent on every update and read m_label and m_show, which
				// DetermineTimecodeFormat has already set for this event.
				dictionary.Add("Next Event", this.IndicatorLabel);
				dictionary.Add("Time Until Next Event", this.TimeUntilNextMilestoneString);
				this.DataLinkState.SetKeys(dictionary);
			}
		}

        /// <summary>
        /// Folds m_curr - Tp into about ±12 hours, so times across midnight read as close. Current
        /// 23:00 against Tp 01:00 gives 22 h, returned as -2 h; current 01:00 against 23:00 gives
        /// +2 h. A gap of exactly 12 hours flips sign.
        /// </summary>
        private long TimeDelta1(long Tp)
        {
            long Tdelta = m_curr - Tp;
            if (Math.Abs(Tdelta) < m_12hrs)
            {
                return Tdelta;
            }
            else if (Tdelta < 0)
            {
                return m_24hrs + Tdelta;
            }
            else
            {
                return Tdelta - m_24hrs;
            }
        }

        /// <summary>
        /// Used when end is not after start, as with start 20:00, end 04:00 and Thw 12:00. Before
        /// Thw it counts from end, then toward start, and after start toward the next day's end, so
        /// 22:00 gives -6 h.
        /// </summary>
        private long TimeDeltaCase1(long Thw)
        {
            if (m_curr < Thw)
            {
                m_label = PT_END;
                return (m_curr - m_end);
            }
            else if (m_curr < m_start)
            {
                m_label = PT_START;
                return (m_curr - m_start);
            }
            m_label = PT_END;
            return (m_curr - (m_end + m_24hrs));
        }

        /// <summary>
        /// Used when start &lt; end and Thw stays within the day, as with start 02:00, end 06:00
        /// and Thw 16:00. Before start it counts toward start, before Thw from end, and after Thw
        /// toward the next day's start, so 17:00 gives -9 h.
        /// </summary>
        private long TimeDeltaCase2(long Thw)
        {
            if (m_curr < m_start)
            {
                m_label = PT_START;
                return (m_curr - m_start);
            }
            else if (m_curr < Thw)
            {
                m_label = PT_END;
                return (m_curr - m_end);
            }
            m_label = PT_START;
            return (m_curr - (m_start + m_24hrs));
        }

        /// <summary>
        /// Used when start &lt; end and Thw wrapped past midnight, as with start 08:00, end 20:00
        /// and Thw 02:00. Before Thw it counts from the previous day's end, so 01:00 gives +5 h,
        /// then toward start, then relative to today's end.
        /// </summary>
        private long TimeDeltaCase3(long Thw)
        {
            if (m_curr < Thw)
            {
                m_label = PT_END;
                return (m_curr + m_24hrs - m_end);
            }
            else if (m_curr < m_start)
            {
                m_label = PT_START;
                return (m_curr - m_start);
            }
            m_label = PT_END;
            return (m_curr - m_end);
        }

        private void DetermineTimecodeFormat(int ptFormat)
        {
            if (ptFormat == PT_NONE)
            { // End and Start time not defined.
                m_show = m_curr;
                m_label = USE_NONE;
            }
            else if (ptFormat == PT_START)
            { // Start time is defined but end time is not.
                m_show = TimeDelta1(m_start);
                m_label = PT_START;
            }
            else if (ptFormat == PT_END)
            { // End time is defined but start time is not.
                m_show = TimeDelta1(m_end);
                m_label = PT_END;
            }
            else
            { // Both End and Start time are defined.
                // Thw marks the midpoint of the span from end to the next start; at that point the
                // display switches from counting after end to counting toward start.
                long Thw;
                if (m_end >= m_start)
                {
                    // Example: start 08:00 and end 20:00 leave a 12-hour span, half of which is 6
                    // h, so Thw becomes 26:00 and is wrapped to 02:00 below.
                    Thw = (m_24hrs - (m_end - m_start)) / 2;
                }
                else
                {
                    // Here end comes before start within the day, so the span lies between them:
                    // end 04:00 and start 20:00 give 8 h and Thw 12:00.
                    Thw = (m_start - m_end) / 2;
                }
                Thw = (m_end + Thw);
                if (m_start < m_end)
                { // Two possible situations for the following cases.
                    if (Thw > m_24hrs)
                    {
                        Thw -= m_24hrs;
                        m_show = TimeDeltaCase3(Thw);
                    }
                    else
                    {
                        m_show = TimeDeltaCase2(Thw);
                    }
                }
                else // m_end <= m_start
                {
                    m_show = TimeDeltaCase1(Thw);
                }
            }
        }
	}
}
