/*
 * Holds one set of procamp settings as dependency properties on a DpRecorder base: an enable flag,
 * brightness, contrast, saturation, hue, U and V gains and offsets, and a Y color. Every
 * property's change callback leads to DataChanged, so one handler sees any setting change with the
 * property and its old and new values. Enabled also raises EnableChanged first. WPF calls these
 * callbacks only when a value actually changes, so setting a property to its current value raises
 * nothing.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Media;
using Components.UI.Shortcuts;

#endregion
namespace Components.UI.VideoControls
{
    public class ProcampData : DpRecorder
    {
        #region Public events

        /// <summary>
        /// These are plain delegate fields rather than events. Subscribers add with +=, because =
        /// would replace every handler already attached, and any holder of the object can invoke
        /// them.
        /// </summary>
        public EventHandler EnableChanged;
        public DependencyPropertyChangedEventHandler DataChanged;

        #endregion
        #region Public dependency properties

        /// <summary>
        /// Enabled defaults to false and, unlike the other properties, has its own callback so that
        /// enable listeners are told separately.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.Register("Enabled", typeof(bool), typeof(ProcampData), new UIPropertyMetadata(false, OnEnableChanged));
        public static readonly DependencyProperty BrightnessProperty =
            DependencyProperty.Register("Brightness", typeof(double), typeof(ProcampData), new UIPropertyMetadata(0.0, OnDataChanged));
        /// <summary>
        /// Defaults are 1.0 for contrast, saturation and the two gains and 0.0 for brightness, hue
        /// and the two offsets; YColor starts at RGB (50,50,50).
        /// </summary>
        public static readonly DependencyProperty ContrastProperty =
            DependencyProperty.Register("Contrast", typeof(double), typeof(ProcampData), new UIPropertyMetadata(1.0, OnDataChanged));
        public static readonly DependencyProperty SaturationProperty =
            DependencyProperty.Register("Saturation", typeof(double), typeof(ProcampData), new UIPropertyMetadata(1.0, OnDataChanged));
        public static readonly DependencyProperty HueProperty =
            DependencyProperty.Register("Hue", typeof(double), typeof(ProcampData), new UIPropertyMetadata(0.0, OnDataChanged));
        public static readonly DependencyProperty UGainProperty =
            DependencyProperty.Register("UGain", typeof(double), typeof(ProcampData), new UIPropertyMetadata(1.0, OnDataChanged));
        public static readonly DependencyProperty VGainProperty =
            DependencyProperty.Register("VGain", typeof(double), typeof(ProcampData), new UIPropertyMetadata(1.0, OnDataChanged));
        public static readonly DependencyProperty UOffsetProperty =
            DependencyProperty.Register("UOffset", typeof(double), typeof(ProcampData), new UIPropertyMetadata(0.0, OnDataChanged));
        public static readonly DependencyProperty VOffsetProperty =
            DependencyProperty.Register("VOffset", typeof(double), typeof(ProcampData), new UIPropertyMetadata(0.0, OnDataChanged));
        public static readonly DependencyProperty YColorProperty =
            DependencyProperty.Register("YColor", typeof(Color), typeof(ProcampData), new UIPropertyMetadata(Color.FromRgb(50, 50, 50), OnDataChanged));

        #endregion
        #region Constructors

        /// <summary>
        /// saveName is passed straight to the DpRecorder base; the parameterless form relies on the
        /// base's own constructor.
        /// </summary>
        public ProcampData(string saveName) : base(saveName)
        {
            
        }
        public ProcampData() : base()
        {

        }

        #endregion
        #region Public properties

        public bool Enabled
        {
            get { return (bool)GetValue(EnabledProperty); }
            set { SetValue(EnabledProperty, value); }
        }

        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }
        public double Contrast
        {
            get { return (double)GetValue(ContrastProperty); }
            set { SetValue(ContrastProperty, value); }
        }
        public double Saturation
        {
            get { return (double)GetValue(SaturationProperty); }
            set { SetValue(SaturationProperty, value); }
        }
        public double Hue
        {
            get { return (double)GetValue(HueProperty); }
            set { SetValue(HueProperty, value); }
        }
        public double UGain
        {
            get { return (double)GetValue(UGainProperty); }
            set { SetValue(UGainProperty, value); }
        }
        public double VGain
        {
            get { return (double)GetValue(VGainProperty); }
            set { SetValue(VGainProperty, value); }
        }
        public double UOffset
        {
            get { return (double)GetValue(UOffsetProperty); }
            set { SetValue(UOffsetProperty, value); }
        }
        public double VOffset
        {
            get { return (double)GetValue(VOffsetProperty); }
            set { SetValue(VOffsetProperty, value); }
        }
        public Color YColor
        {
            get { return (Color)GetValue(YColorProperty); }
            set { SetValue(YColorProperty, value); }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// EnableChanged is raised before DataChanged; both run after the new value is stored, so
        /// either handler can read Enabled directly.
        /// </summary>
        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // d is a ProcampData here because this callback is registered only for this type's
            // properties.
            ProcampData obj = d as ProcampData;
            if (obj.EnableChanged != null)
            {
                obj.EnableChanged(obj, EventArgs.Empty);
            }

            // The rebuilt args carry the same property, old value and new value as e.
            DependencyPropertyChangedEventArgs oo = new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue);

            if (obj.DataChanged != null)
            {
                obj.DataChanged(obj, oo);
            }
        }

        /// <summary>
        /// Shared by the nine properties other than Enabled; e.Property tells DataChanged listeners
        /// which one changed.
        /// </summary>
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DependencyPropertyChangedEventArgs oo = new DependencyPropertyChangedEventArgs(e.Property, e.OldValue, e.NewValue);
            ProcampData obj = d as ProcampData;

            if (obj.DataChanged != null)
            {
                obj.DataChanged(obj, oo);
            }
        }

        #endregion
    }
}
