/*
 * A WPF transport bar exposes playback state, timecode, frame rate, duration, speed and warning
 * flags as dependency properties, and adds two converters that bind toggle buttons to an enum or
 * numeric value. When play or stop is clicked, the button's IsChecked is re-read from its bound
 * source and PlayCheckedEvent or StopCheckedEvent is raised; the control never sets IsPlaying or
 * IsStopped itself, so a handler must change the bound state. A change to CurrentItemTimeCode
 * pushes seconds into TheTimeCodeDisplay, and a change to FrameRateN or FrameRateD recomputes
 * FrameRate.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Framework.UI;
using Components.UI.Config;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Interaction logic for TransportControl.xaml
    /// </summary>
    public partial class TransportControl : UserControl
    {
        #region Events
        /// <summary>
        /// Raised with an empty EventArgs on each play click, after the button's checked state has
        /// been reset from its binding.
        /// </summary>
        public event EventHandler PlayCheckedEvent;
        public event EventHandler StopCheckedEvent;
        #endregion

        #region Static Dependency Properties
        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(TransportControl),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsStoppedProperty = DependencyProperty.Register("IsStopped", typeof(bool), typeof(TransportControl),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsLoopEnabledProperty =
           DependencyProperty.Register("IsLoopEnabled", typeof(bool), typeof(TransportControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsAutoPlayEnabledProperty =
           DependencyProperty.Register("IsAutoPlayEnabled", typeof(bool), typeof(TransportControl), new UIPropertyMetadata(false));
        /// <summary>
        /// Only a change callback is given, so the default is the type's zero and
        /// TheTimeCodeDisplay is not updated until the value first changes.
        /// </summary>
        public static readonly DependencyProperty CurrentItemTimeCodeProperty =
           DependencyProperty.Register("CurrentItemTimeCode", typeof(long), typeof(TransportControl),
           new UIPropertyMetadata(OnCurrentTimeTCChanged));
        /// <summary>
        /// FrameRateN and FrameRateD share one callback, so changing either part recomputes
        /// FrameRate from the current pair.
        /// </summary>
        public static readonly DependencyProperty FrameRateNProperty =
            DependencyProperty.Register("FrameRateN", typeof(int), typeof(TransportControl),
            new PropertyMetadata(0, FrameRateChangedCallBack));
        public static readonly DependencyProperty FrameRateDProperty =
            DependencyProperty.Register("FrameRateD", typeof(int), typeof(TransportControl),
            new PropertyMetadata(0, FrameRateChangedCallBack));
        public static readonly DependencyProperty ShowFullAutoPlayButtonProperty =
         DependencyProperty.Register("ShowFullAutoPlayButton", typeof(bool), typeof(TransportControl),
         new UIPropertyMetadata(false));
        /// <summary>
        /// Derived by FrameRateChangedCallBack; a value set here directly is replaced on the next
        /// FrameRateN or FrameRateD change.
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty =
        DependencyProperty.Register("FrameRate", typeof(double), typeof(TransportControl),
         new PropertyMetadata(0.0));
        public static readonly DependencyProperty DurationProperty =
        DependencyProperty.Register("Duration", typeof(double), typeof(TransportControl),
         new UIPropertyMetadata(0.0));
        /// <summary>
        /// Defaults to 100.0, unlike the other numeric properties, which default to zero.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty =
        DependencyProperty.Register("Speed", typeof(double), typeof(TransportControl),
         new UIPropertyMetadata(100.0));
        /// <summary>
        /// Both warning-color flags default to true.
        /// </summary>
        public static readonly DependencyProperty IsWarningColorOnProperty = DependencyProperty.Register("IsWarningColorOn", typeof(bool), typeof(TransportControl), new PropertyMetadata(true));
        public static readonly DependencyProperty WarningColorEnabledProperty = DependencyProperty.Register("WarningColorEnabled", typeof(bool), typeof(TransportControl), new PropertyMetadata(true));

        public static readonly DependencyProperty CountDownProperty = DependencyProperty.Register("CountDown", typeof(bool), typeof(TransportControl),
           new PropertyMetadata(true));
        #endregion

        #region Constructors
        public TransportControl()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) { };
        }
        #endregion

        #region Public Properties
        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            set { SetValue(IsPlayingProperty, value); }
        }
        public bool IsStopped
        {
            get { return (bool)GetValue(IsStoppedProperty); }
            set { SetValue(IsStoppedProperty, value); }
        }
        public bool IsLoopEnabled
        {
            get { return (bool)GetValue(IsLoopEnabledProperty); }
            set { SetValue(IsLoopEnabledProperty, value); }
        }
        public bool IsAutoPlayEnabled
        {
            get { return (bool)GetValue(IsAutoPlayEnabledProperty); }
            set { SetValue(IsAutoPlayEnabledProperty, value); }
        }
        public long CurrentItemTimeCode
        {
            get { return (long)GetValue(CurrentItemTimeCodeProperty); }
            set { SetValue(CurrentItemTimeCodeProperty, value); }
        }
        public int FrameRateN
        {
            get { return (int)GetValue(FrameRateNProperty); }
            set { SetValue(FrameRateNProperty, value); }
        }
        public int FrameRateD
        {
            get { return (int)GetValue(FrameRateDProperty); }
            set { SetValue(FrameRateDProperty, value); }
        }
        public bool ShowFullAutoPlayButton
        {
            get { return (bool)GetValue(ShowFullAutoPlayButtonProperty); }
            set { SetValue(ShowFullAutoPlayButtonProperty, value); }
        }
        public double FrameRate
        {
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }
        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
        public double Speed
        {
            get { return (double)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }

        public bool Countdown
        {
            get { return (bool)GetValue(CountDownProperty); }
            set { SetValue(CountDownProperty, value); }
        }
        
        public bool IsWarningColorOn
        {
            get { return (bool)GetValue(IsWarningColorOnProperty); }
            set { SetValue(IsWarningColorOnProperty, value); }
        }

        public bool WarningColorEnabled
        {
            get { return (bool)GetValue(WarningColorEnabledProperty); }
            set { SetValue(WarningColorEnabledProperty, value); }
        }
        #endregion

        #region Private Voids
        private void UpdateTimeCodeDisplay()
        {
            // CurrentItemTimeCode is read as units of 10,000,000 per second, the .NET tick size;
            // for example 25,000,000 becomes 2.5 seconds.
            TheTimeCodeDisplay.Seconds = (Double)FixedConvert.ToDouble(CurrentItemTimeCode) / 10000000;
        }
        /// <summary>
        /// Canceling 2 way bindings then update them back to their correct values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBoundUntoggle(object sender, RoutedEventArgs e)
        {
            // Senders that are not FrameworkElements, and buttons with no IsChecked binding, are
            // left as they are.
            FrameworkElement theElement = sender as FrameworkElement;
            if (theElement == null) { return; }

            BindingExpression theIsCheckedBinding = theElement.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty);
            if (theIsCheckedBinding == null) { return; }

            // The click has already toggled IsChecked; UpdateTarget writes the source value back
            // into it, so the button shows the bound state rather than the click.
            theIsCheckedBinding.UpdateTarget();
        }
        /// <summary>
        /// Play Button Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayMouseDown(object sender, RoutedEventArgs e)
        {
            // Resetting first means that when a handler then changes the bound state, the new
            // value reaches the button through the binding and is not overwritten.
            CancelBoundUntoggle(sender, e);

            if (PlayCheckedEvent != null) { PlayCheckedEvent(this, new EventArgs()); }

            // Marking the routed event handled stops it from reaching ancestor elements.
            e.Handled = true;
        }
        /// <summary>
        /// Stop Button Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopMouseDown(object sender, RoutedEventArgs e)
        {
            CancelBoundUntoggle(sender, e);

            if (StopCheckedEvent != null) { StopCheckedEvent(this, new EventArgs()); }

            e.Handled = true;
        }
        #endregion

        #region Static Voids

        private static void OnCurrentTimeTCChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TransportControl theTransportControl = d as TransportControl;
            if (theTransportControl == null) { return; }

            // Only changes to CurrentItemTimeCode refresh the display.
            theTransportControl.UpdateTimeCodeDisplay();
        }
        private static void FrameRateChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TransportControl theTransportControl = d as TransportControl;
            if (theTransportControl == null) { return; }
            // A zero FrameRateN falls back to SwitcherProperties.Framerate, which covers the
            // all-zero defaults; otherwise N/D in double arithmetic, e.g. 30000/1001 gives about
            // 29.97. A nonzero N over a zero D gives positive infinity, not an exception.
            theTransportControl.FrameRate = theTransportControl.FrameRateN == 0 ? SwitcherProperties.Framerate : (double)theTransportControl.FrameRateN / theTransportControl.FrameRateD;
        }
        #endregion
    }
    /// <summary>
    /// Turns an enum value into true when it equals the member named by the string
    /// ConverterParameter, so each button in a group can show one member.
    /// </summary>
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            // Without a string parameter the binding does nothing, and the target keeps its
            // current value.
            if (parameterString == null)
                return Binding.DoNothing;

            // Values that are not a defined member, such as an integer cast to the enum, also
            // leave the target unchanged.
            if (Enum.IsDefined(value.GetType(), value) == false)
                return Binding.DoNothing;

            // The parameter is parsed into the value's own enum type, so the comparison below is
            // between two members of the same type; Enum.Parse throws if the text names no member.
            object parameterValue = Enum.Parse(value.GetType(), parameterString);

            // Returns a boxed bool, ready for IsChecked.
            return parameterValue.Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return Binding.DoNothing;

            // A checked button writes back the member its parameter names. An unchecked one
            // writes back nothing, as the checked button of its group sets the source.
            if ((bool)value == false)
            {
                return Binding.DoNothing;
            }

            // Parsed into the binding's target type, so the source receives a member of its own
            // enum.
            return Enum.Parse(targetType, parameterString);
        }
    }
    /// <summary>
    /// Turns a bound number into true when it equals the number in ConverterParameter, and writes
    /// that number back when the button is checked.
    /// </summary>
    public class Convert_IsEqualToNum : IValueConverter
    {
        public Convert_IsEqualToNum() { }
        public object Convert(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            
            // A double is compared with exact equality, so a parameter matches only when its
            // converted value equals the bound value bit for bit.
            if (value is double)
            {
                return ((double)value) == FixedConvert.ToDouble(param.ToString());
            }
            else
            {
                // Any value that is not a double is unboxed as int, so the bound value must be a
                // boxed int here, and the parameter must parse as an integer.
                return ((int)value) == int.Parse(param.ToString());
            }
        }
        public object ConvertBack(object value, Type TargetType, object param, System.Globalization.CultureInfo Culture)
        {
            // A checked button writes back the parameter's number. An unchecked one writes back
            // nothing, as the checked button of its group sets the source.
            if ((bool)value == false)
                return Binding.DoNothing;
            // The target type, not the parameter text, decides whether the source receives a
            // double or an int.
            if (TargetType == typeof(double))
            {
                return FixedConvert.ToDouble(param.ToString());
            }
            else
            {
                return int.Parse(param.ToString());
            }
        }
    }
}
