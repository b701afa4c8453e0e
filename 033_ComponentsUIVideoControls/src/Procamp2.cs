/*
 * A WPF user control that edits a procamp object bound through its Procamp property and keeps a
 * preview color, YColor, tinted by that object's U and V offsets. When Procamp is assigned,
 * ProcampChanged moves the PropertyChanged subscription from the old object to the new one. A
 * later UOffset or VOffset change then runs ProcessUVOffset, which derives a luma value from the
 * base color, reapplies the offsets and writes the result back into YColor. Slider, eyedropper and
 * reset handlers switch on the procamp's IsUiEnabled flag or restore single white-balance
 * channels.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using Framework.UI.Video;
using Components.UI.Controls;
using Framework.UI;
using Components.UI.Styles;
using Color = System.Windows.Media.Color;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for Procamp2.xaml
    /// </summary>
    public partial class Procamp2 : UserControl, INotifyPropertyChanged
    {
        // Events
        public EventHandler ProcampEnableChanged;

        #region Public properties

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Assigning Procamp triggers ProcampChanged, which rewires the change subscription that
        /// drives the tint.
        /// </summary>
        public static readonly DependencyProperty ProcampProperty =
            DependencyProperty.Register("Procamp", typeof(Procamp), typeof(Procamp2), new UIPropertyMetadata(null, ProcampChanged));
        public static readonly DependencyProperty YColorProperty =
            DependencyProperty.Register("YColor", typeof(Color), typeof(Procamp2), new UIPropertyMetadata(Colors.White));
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

        #endregion
        #region Private fields

        /// <summary>
        /// Makes the feature check in OnLoaded run only once per instance, even if the control is
        /// loaded again.
        /// </summary>
        private bool m_SessionLoaded;
        /// <summary>
        /// The untinted color that the offsets are applied to; it is kept apart from YColor so
        /// repeated offset changes start from the same source instead of compounding.
        /// </summary>
        private Color m_BaseColor = Colors.White;
        /// <summary>
        /// The last color ProcessUVOffset wrote to YColor; it is null until the first run, so the
        /// first comparison always adopts YColor as the base.
        /// </summary>
        private Color? m_TintedColor;

        #endregion
        #region Constructors

        public Procamp2()
        {
            InitializeComponent();
        }

        #endregion

        #region Private methods

        private void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if (!m_SessionLoaded)
            {
                // Only the exact string "true" keeps the Y balance section visible; any other
                // value collapses it.
                if (!FrameWork.Versions.CLR.Access.Setting("/features/y_balance").Equals("true"))
                {
                    Y_Balance.Visibility = Visibility.Collapsed;
                }
                m_SessionLoaded = true;
            }
        }

        private void TextSliderFinishedEditing(object sender, TextSliderFinishedEditingEventArgs e)
        {
            // Only edits that actually changed the value switch the procamp's UI on; a null
            // Procamp is ignored.
            if (e.ValueChanged && Procamp != null && !Procamp.IsUiEnabled)
            {
                Procamp.IsUiEnabled = true;
            }
        }

        private void OnTSDeltaChanged(object sender, EventArgs e)
        {
            if (Procamp != null && !Procamp.IsUiEnabled)
            {
                Procamp.IsUiEnabled = true;
            }
        }

        private void OnEyeDropperMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Procamp.IsUiEnabled = true;
        }

        private void OnProcampRequestRedDefault(object sender, EventArgs args)
        {
            Procamp.WhiteBalance.RestoreDefault("Red", false);
        }

        private void OnProcampRequestGreenDefault(object sender, EventArgs args)
        {
            Procamp.WhiteBalance.RestoreDefault("Green", false);
        }

        private void OnProcampRequestBlueDefault(object sender, EventArgs args)
        {
            Procamp.WhiteBalance.RestoreDefault("Blue", false);
        }

        /// <summary>
        /// If YColor differs from the last tint written, it was set from outside and becomes the
        /// new base. Example with a white base and both offsets at 0: Y = 0.183+0.614+0.062+0.0627
        /// = 0.9217, and both offset terms are 0. Red ≈ 0.99999 and Green ≈ 0.9998 truncate to 254,
        /// while Blue ≈ 1.0021 clamps to 255, giving (254,254,255).
        /// </summary>
        private void ProcessUVOffset()
        {
            // 0.0 to 1.0.
            if (m_TintedColor != YColor) m_BaseColor = YColor;
            double R = m_BaseColor.R / 255.0;
            double G = m_BaseColor.G / 255.0;
            double B = m_BaseColor.B / 255.0;

            // Convert back to 0.0625 - 1.0
            double Y = 0.183 * R + 0.614 * G + 0.062 * B + 0.0627;

            // We have to reverse the offset or it will switch.
            double U_Offset = 0.502 - Procamp.UOffset;
            // Subtracting from 0.502 here and again below leaves -UOffset and -VOffset, so a
            // VOffset of 0.1 lowers Red by about 0.179 and raises Green by about 0.053.
            double V_Offset = 0.502 - Procamp.VOffset;

            double Red = 1.16414 * (Y - 0.0627) - 0.0011 * (U_Offset - 0.502) + 1.7923 * (V_Offset - 0.502);
            double Green = 1.1639 * (Y - 0.0627) - 0.2131 * (U_Offset - 0.502) - 0.5342 * (V_Offset - 0.502);
            double Blue = 1.1666 * (Y - 0.0627) + 2.1131 * (U_Offset - 0.502) - 0.0001 * (V_Offset - 0.502);

            // Clamping keeps each channel within 0..1 so the byte casts cannot wrap; the casts
            // truncate rather than round.
            if (Red > 1.0) Red = 1.0;
            if (Red < 0.0) Red = 0.0;
            if (Green > 1.0) Green = 1.0;
            if (Green < 0.0) Green = 0.0;
            if (Blue > 1.0) Blue = 1.0;
            if (Blue < 0.0) Blue = 0.0;

            m_TintedColor = Color.FromRgb((byte)(Red * 255), (byte)(Green * 255), (byte)(Blue * 255));
            // m_TintedColor is set before YColor so that the next run recognises this value as its
            // own output.
            YColor = m_TintedColor.Value;
        }

        private void ProcampPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are matched case-insensitively; other procamp changes leave the tint alone.
            if (e.PropertyName.Equals("UOffset", StringComparison.OrdinalIgnoreCase) ||
                e.PropertyName.Equals("VOffset", StringComparison.OrdinalIgnoreCase))
            {
                // The recolor goes through NetUtilities.InvokeIfNecessary because it sets YColor,
                // a dependency property that WPF lets only the control's own thread write.
                NetUtilities.InvokeIfNecessary(() => ProcessUVOffset());
            }
        }

        #endregion
        #region Private methods

        private static void ProcampChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Procamp2 pc = o as Procamp2;
            // pc.Procamp already returns the new value here; unhooking the old object stops it
            // from retinting this control after it has been replaced.
            if (e.OldValue != null && e.OldValue is Procamp)
            {
                (e.OldValue as Procamp).PropertyChanged -= pc.ProcampPropertyChanged;
            }
            if (pc.Procamp != null)
            {
                pc.Procamp.PropertyChanged += pc.ProcampPropertyChanged;
            }
        }
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion
    }
}
