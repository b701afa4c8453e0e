/*
 * Shows a two-channel horizontal level meter by setting a cover over the coloured bars, where the
 * louder channel decides how much stays uncovered. Levels arrive in dB through VU1Value and
 * VU2Value, or as a linear ratio through VUBothChannels. UpdateVU only records values and sets the
 * cover amount, and UpdateRender then draws this cover and those of any slave meters. A master
 * forwards each channel value to its slaves, while a slave ignores its own VU1Value and VU2Value
 * changes. Updates are dropped while hidden or before layout and are replayed on resize and when
 * the control becomes visible.
 */
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using Framework.UI;
using System.Collections.Generic;
using Components.UI.Controls;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Components.UI.VideoControls
{
    public partial class HorizontalVuMeter : UserControl, IVUControl
    {
        public static DependencyProperty VU1ValueProperty;
        public static DependencyProperty VU2ValueProperty;
        public static DependencyProperty VUBothChannelsProperty;
        public static DependencyProperty MaximumProperty;
        public static DependencyProperty MinimumProperty;

        /// <summary>
        /// The default brush is parsed once at registration, so every instance starts with the same
        /// brush object.
        /// </summary>
        public static readonly DependencyProperty CoverBrushProperty =
            DependencyProperty.Register("CoverBrush",
            typeof(Brush),
            typeof(HorizontalVuMeter),
            new PropertyMetadata((Brush)new BrushConverter().ConvertFrom("#FF520000")));

        public Brush CoverBrush
        {
            get { return (Brush)GetValue(CoverBrushProperty); }
            set { SetValue(CoverBrushProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("VU1Value")]
        public double VU1Value
        {
            get { return (double)GetValue(VU1ValueProperty); }
            set { SetValue(VU1ValueProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("VU2Value")]
        public double VU2Value
        {
            get { return (double)GetValue(VU2ValueProperty); }
            set { SetValue(VU2ValueProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("VUBothChannels")]
        public double VUBothChannels
        {
            get { return (double)GetValue(VUBothChannelsProperty); }
            set { SetValue(VUBothChannelsProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Maximum value of slider")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Minimum value of slider")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public static readonly DependencyProperty IsGrayscaleProperty =
            DependencyProperty.Register("IsGrayscale",
            typeof(bool),
            typeof(HorizontalVuMeter),
            new PropertyMetadata(false, OnIsGrayscaleChanged));
        public bool IsGrayscale
        {
            get { return (bool)GetValue(IsGrayscaleProperty); }
            set { SetValue(IsGrayscaleProperty, value); }
        }

        private DateTime[] m_LastUpdates = new DateTime[2];
        /// <summary>
        /// Both channels start at -59.8, the level UpdateVU treats as silence.
        /// </summary>
        private double[] m_LastValues = new double[] { -59.8, -59.8 };
        private bool m_Loaded;
        private bool m_IsSlave;
        private Grid m_VU;
        private VUVisual m_VUCover;
        private List<IVUControl> m_SlaveList = new List<IVUControl>();

        public bool IsSlave
        {
            get { return m_IsSlave; }
            set { m_IsSlave = value; }
        }

        /// <summary>
        /// Defaults give a range of -60 to 20 dB and both channel values at -60 dB, matching the
        /// fixed bounds used in UpdateVU.
        /// </summary>
        static HorizontalVuMeter()
        {
            PropertyMetadata l_Maximum = new PropertyMetadata(20.0);
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(HorizontalVuMeter), l_Maximum);

            PropertyMetadata l_Minimum = new PropertyMetadata(-60.0);
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(HorizontalVuMeter), l_Minimum);

            PropertyMetadata l_VU1Value = new PropertyMetadata(-60.0, OnVUValueChanged);
            VU1ValueProperty = DependencyProperty.Register("VU1Value", typeof(double), typeof(HorizontalVuMeter), l_VU1Value);

            PropertyMetadata l_VU2Value = new PropertyMetadata(-60.0, OnVUValueChanged);
            VU2ValueProperty = DependencyProperty.Register("VU2Value", typeof(double), typeof(HorizontalVuMeter), l_VU2Value);

            PropertyMetadata l_VUBothChannelsValue = new PropertyMetadata(-60.0, OnVUBothChannelsChanged);
            VUBothChannelsProperty = DependencyProperty.Register("VUBothChannels", typeof(double), typeof(HorizontalVuMeter), l_VUBothChannelsValue);
        }

        public HorizontalVuMeter()
        {
            InitializeComponent();

            //holds the last vu update for the correct fade
            for (int i = 0; i < 2; i++)
            {
                m_LastUpdates[i] = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Parts are looked up and current values applied before size and visibility changes are
        /// hooked, so a meter visible at load sets its cover without waiting for a resize.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            HandleSizeChange();

            this.SizeChanged += HorizontalVuMeter_SizeChanged;
            this.IsVisibleChanged += HorizontalVuMeter_IsVisibleChanged;

            if (!m_Loaded)
            {
                m_Loaded = true;
            }
        }

        private void HorizontalVuMeter_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // UpdateVU drops values while hidden, so the current bound values are replayed on
            // becoming visible; this does not render.
            if (IsVisible)
            {
                HandleVUValueChanged(VU1ValueProperty);
                HandleVUValueChanged(VU2ValueProperty);
            }
        }

        void HorizontalVuMeter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            HandleSizeChange();
        }

        /// <summary>
        /// A slave's bound values are ignored; it is driven only by UpdateVU calls from its master.
        /// </summary>
        protected static void OnVUValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o as HorizontalVuMeter).IsSlave)
            {
                (o as HorizontalVuMeter).HandleVUValueChanged(e.Property);
            }
        }

        /// <summary>
        /// The ratio is converted to dB and applied to both channels, then rendered at once; unlike
        /// the per-channel path it is not forwarded to slaves and also applies when this meter is a
        /// slave.
        /// </summary>
        protected static void OnVUBothChannelsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as HorizontalVuMeter).UpdateVU(0, AudioUtilities.RatioToDB((double)e.NewValue));
            (o as HorizontalVuMeter).UpdateVU(1, AudioUtilities.RatioToDB((double)e.NewValue));
            (o as HorizontalVuMeter).UpdateRender();
        }

        /// <summary>
        /// Channel 0 only records its value; the cover is set when channel 1 arrives, from the
        /// larger of the two. Example: channel 0 at -40, then channel 1 at -20 gives db = (-20 +
        /// 60) / 80 = 0.5 and a cover of 0.5. A value above 20 is clamped, giving a cover of 0.
        /// </summary>
        public void UpdateVU(int ind, double val)  // val is in dB
        {
            if (ind > 1) return;
            if (!IsVisible)
                return;

            if (m_VU == null || m_VU.ActualHeight < 0.1)
                return;

            if (m_VUCover == null)
                return;

            // For channel 0 this gives 1, and for channel 1 it gives 0.
            int other = Math.Abs(ind - 1);

            // The cover closes fully only when this channel and the other channel are both at or
            // below -59.8 dB.
            if (val <= -59.8 && m_LastValues[other] <= -59.8)
            {
                m_VUCover.SetVu(0, 1.0);
            }
            else
            {
                if (val > 20) // max value
                    val = 20;

                if (ind == 1)
                {
                    double db = (Math.Max(val, m_LastValues[other]) - -60) / 80; // to ratio [-60 => 0; 20 => 1] steps can be negative!!
                    m_VUCover.SetVu(0, 1.0 - db);
                }
            }

            // In the open-cover branch the stored value is the clamped one, so the other channel
            // later compares against at most 20.
            m_LastUpdates[ind] = DateTime.Now;
            m_LastValues[ind] = val;
        }


        /// <summary>
        /// A control already marked as a slave, here or under another master, is refused; once
        /// added, the flag makes it ignore its own VU value changes.
        /// </summary>
        public void AddSlave(IVUControl slave)
        {
            if (!m_SlaveList.Contains(slave) && false == slave.IsSlave)
            {
                m_SlaveList.Add(slave);
                slave.IsSlave = true;
            }
        }

        /// <summary>
        /// The removed controls are released and reset to silence, as in RemoveSlave.
        /// </summary>
        public void ClearSlaves()
        {
            foreach (IVUControl slave in m_SlaveList)
            {
                slave.IsSlave = false;
                slave.ClearVU();
            }
            m_SlaveList.Clear();
        }

        /// <summary>
        /// Controls not in the list are ignored.
        /// </summary>
        public void RemoveSlave(IVUControl slave)
        {
            if (m_SlaveList.Contains(slave))
            {
                m_SlaveList.Remove(slave);
                slave.IsSlave = false;
                slave.ClearVU();
            }
        }
        /// <summary>
        /// After channel 0 is stored at -59.8, the call for channel 1 closes the cover fully,
        /// because both stored values are now at the silence level. Nothing is rendered here.
        /// </summary>
        public void ClearVU()
        {
            UpdateVU(0, -59.8);
            UpdateVU(1, -59.8);
        }

        /// <summary>
        /// Returns the sum of RenderRectangle for this cover and UpdateRender for each slave,
        /// recursively; until the cover part is found it returns 0 and slaves are not rendered.
        /// </summary>
        public int UpdateRender()
        {
            if (m_VUCover == null)
                return 0;

            int nResult = 0;

            if (m_VUCover != null)
            {
                nResult += m_VUCover.RenderRectangle();
            }

            foreach (IVUControl ctrl in m_SlaveList)
            {
                nResult += ctrl.UpdateRender();
            }

            return nResult;
        }

        /// <summary>
        /// FindResource throws when a key cannot be resolved, so all four brushes must be reachable
        /// from the control.
        /// </summary>
        protected static void OnIsGrayscaleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = o as HorizontalVuMeter;
            if (ctrl == null)
                return;

            if (ctrl.IsGrayscale == true)
            {
                ctrl.VuRect1.Fill = (System.Windows.Media.Brush)ctrl.FindResource("AudiomixerFaderVuLeftBrushDisabled");
                ctrl.VuRect2.Fill = (System.Windows.Media.Brush)ctrl.FindResource("AudiomixerFaderVuRightBrushDisabled");
            }
            else
            {
                ctrl.VuRect1.Fill = (System.Windows.Media.Brush)ctrl.FindResource("AudiomixerFaderVuLeftBrush");
                ctrl.VuRect2.Fill = (System.Windows.Media.Brush)ctrl.FindResource("AudiomixerFaderVuRightBrush");
            }
        }

        /// <summary>
        /// Only VU1Value and VU2Value map to channels 0 and 1; any other property returns with no
        /// effect. The master applies the value first, then passes the same dB value to each slave
        /// in list order.
        /// </summary>
        private void HandleVUValueChanged(DependencyProperty dp)
        {
            int nChannel = -1;

            if (dp == VU1ValueProperty)
            {
                nChannel = 0;
            }
            else if (dp == VU2ValueProperty)
            {
                nChannel = 1;
            }
            else
                return;


            double newVal = (double)GetValue(dp);

            UpdateVU(nChannel, newVal);

            foreach (IVUControl ctrl in m_SlaveList)
            {
                ctrl.UpdateVU(nChannel, newVal);
            }

        }

        /// <summary>
        /// The named parts are looked up again on every call, and current values are reapplied so
        /// the cover matches the new size.
        /// </summary>
        private void HandleSizeChange()
        {
            m_VU = (Grid)FindName("Left_VU");
            m_VUCover = (VUVisual)FindName("VU_Cover");

            HandleVUValueChanged(VU1ValueProperty);
            HandleVUValueChanged(VU2ValueProperty);
        }
    }
}
