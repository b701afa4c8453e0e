/*
 * Edits a Procamp's settings through sliders, an eye dropper and a reset button, and keeps a
 * preview colour, YColor, in step with the Procamp's U and V offsets. Assigning Procamp moves this
 * control's PropertyChanged subscription to the new object and clears IsProcampEnabled; the first
 * property change from that object sets it again. Slider changes switch the Procamp's UI flag on
 * only after that has happened and only once the slider has left its default. Offset changes are
 * turned into a new YColor on the UI thread.
 */
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.AutoColor;
using FrameWork.Versions.CLR;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using Color = System.Windows.Media.Color;

namespace Components.UI.RemoteCapture
{
    public partial class ProcampControl : UserControl
    {
        public EventHandler ProcampEnableChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly DependencyProperty AutoColorProperty =
            DependencyProperty.Register("AutoColor", typeof(InputAutoColorConfig), typeof(ProcampControl),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ProcampProperty =
            DependencyProperty.Register("Procamp", typeof(Procamp), typeof(ProcampControl),
                new UIPropertyMetadata(null, ProcampChanged));

        public static readonly DependencyProperty YColorProperty =
            DependencyProperty.Register("YColor", typeof(Color), typeof(ProcampControl),
                new UIPropertyMetadata(Colors.White));

        public InputAutoColorConfig AutoColor
        {
            get { return (InputAutoColorConfig)GetValue(AutoColorProperty); }
            set { SetValue(AutoColorProperty, value); }
        }

        public Procamp Procamp
        {
            get { return (Procamp)GetValue(ProcampProperty); }
            set { SetValue(ProcampProperty, value); }
        }

        public Color YColor
        {
            get { return (Color)GetValue(YColorProperty); }
            set { SetValue(YColorProperty, value); }
        }

        public bool IsProcampEnabled { get; set; }

        
        public bool HideMulticamOption
        {
            // string.Compare here is case-sensitive, so a setting of "True" or a missing setting
            // returns false.
            get { return string.Compare(Access.Setting("/features/hide_mutlicam_autocolor"), "true") == 0; }
        }

        public ProcampControl()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            bool isInDesignMode = System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
            if (isInDesignMode)
                return;
        }

        private void OnTSDeltaChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ProcampSlider procampSlider = sender as ProcampSlider;
            if (procampSlider == null)
                return;

            // IsProcampEnabled is cleared whenever a new Procamp is assigned and is set by that
            // Procamp's first PropertyChanged, so moving a slider before then does not switch the
            // UI flag on. When Default is NaN, the inequality always holds.
            if (IsProcampEnabled)
            {
                if (Procamp != null && !Procamp.IsUiEnabled && procampSlider.Value != procampSlider.Default)
                    Procamp.IsUiEnabled = true;
            }
        }

        private void OnEyeDropperMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Procamp == null)
                return;
            
            // Releasing the mouse on the eye dropper switches the flag on whenever a Procamp is
            // set, without the IsProcampEnabled check that the sliders need.
            Procamp.IsUiEnabled = true;
        }

        private void OnResetAllButtonClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            // Clicks routed from anything other than a Button are ignored above. With no Procamp
            // assigned, the click does nothing.
            if (Procamp != null)
                Procamp.RestoreDefaults(false);
        }

        private void ProcessUVOffset()
        {
            // The current YColor channels feed the calculation and the result is written back to
            // YColor, so each call starts from the colour the previous call produced.
            double y0 = YColor.R/255.0;
            double u0 = YColor.G/255.0;
            double v0 = YColor.B/255.0;

            double yVal = (0.183 * y0 + 0.614 * u0 + 0.062 * v0 + 0.0627);

            // The offsets are read from the Procamp and taken away from 0.502. The weighted sums
            // below then turn them into red, green and blue fractions.
            double uOffset = 0.502 - Procamp.UOffset;
            double vOffset = 0.502 - Procamp.VOffset;

            // Note: Values are hard coded at this point. 
            double r = 1.16414 * (yVal - 0.0627) - 0.0011 * (uOffset - 0.502) + 1.7923 * (vOffset - 0.502);
            double g = 1.1639 * (yVal - 0.0627) - 0.2131 * (uOffset - 0.502) - 0.5342 * (vOffset - 0.502);
            double b = 1.1666 * (yVal - 0.0627) + 2.1131 * (uOffset - 0.502) - 0.0001 * (vOffset - 0.502);

            // Each channel is clamped to 0..1 before scaling, and the byte cast truncates: r = 0.5
            // gives 127 and r = 1.3 gives 255.
            if (r > 1.0f)
                r = 1.0f;
            else if (r < 0)
                r = 0;
            if (g > 1.0f)
                g = 1.0f;
            else if (g < 0)
                g = 0;
            if (b > 1.0f)
                b = 1.0f;
            else if (b < 0)
                b = 0;


            YColor = Color.FromRgb((byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        private void ProcampPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched case-insensitively. YColor is a dependency property,
            // which WPF lets only its owning thread set, so the recompute goes through
            // InvokeIfNecessary.
            if (e.PropertyName.Equals("UOffset", StringComparison.OrdinalIgnoreCase)
                || e.PropertyName.Equals("VOffset", StringComparison.OrdinalIgnoreCase))
                NetUtilities.InvokeIfNecessary(new Action(() => { ProcessUVOffset(); }));

            // Any property change, not only an offset change, marks the procamp as enabled.
            IsProcampEnabled = true;
        }

        private static void ProcampChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ProcampControl thiz = o as ProcampControl;
            if (thiz != null)
                thiz.IsProcampEnabled = false;

            // Unhooking the old Procamp stops it from driving YColor and IsProcampEnabled after it
            // has been replaced.
            if (e.OldValue != null && e.OldValue is Framework.UI.Video.Procamp)
                (e.OldValue as Framework.UI.Video.Procamp).PropertyChanged -= thiz.ProcampPropertyChanged;

            if (thiz.Procamp != null)
                thiz.Procamp.PropertyChanged += thiz.ProcampPropertyChanged;
        }

        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
