/*
 * Draws one level bar per channel into a single DrawingVisual child, which the element reports as
 * its only visual child. Channel levels live in Ratio, set one at a time through SetVu or all
 * reset to 1 through NumChannels. SetVu, SetNumChannels, loading and size changes mark
 * m_requiresRefresh. RenderRectangle redraws only while that flag is set, the element has a
 * non-zero size and no draw is already running. MaxVisualRange and MuteVisualRange reserve length
 * at the two ends of each bar's travel, and bars are filled with Background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Components.UI.Controls
{
    public class VUVisual : FrameworkElement
    {
        /// <summary>
        /// Identifies the background dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(VUVisual),
            new UIPropertyMetadata(new SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48))));

        /// <summary>
        /// Identifies the foreground dependency property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(VUVisual),
            new UIPropertyMetadata(new SolidColorBrush(System.Windows.Media.Color.FromRgb(10, 10, 10))));

        /// <summary>
        /// Identifies the VU witdh dependency property.
        /// </summary>
        public static readonly DependencyProperty VuWidthProperty =
            DependencyProperty.Register("VuWidth", typeof(int), typeof(VUVisual),
            new UIPropertyMetadata(8));

        /// <summary>
        /// Minimum length of any bar whose level is above 0.001; RenderRectangle also subtracts it
        /// from the length that the level scales.
        /// </summary>
        public static readonly DependencyProperty MaxVisualRangeProperty =
           DependencyProperty.Register("MaxVisualRange", typeof(double), typeof(VUVisual),
           new UIPropertyMetadata(0.0));

        /// <summary>
        /// Extra length a bar gains only once its scaled length reaches the full size minus this
        /// value, which with RenderRectangle's formula happens only at a level of 1 or more.
        /// </summary>
        public static readonly DependencyProperty MuteVisualRangeProperty =
           DependencyProperty.Register("MuteVisualRange", typeof(double), typeof(VUVisual),
           new UIPropertyMetadata(0.0));

        /// <summary>
        /// Vertical places bars side by side, hanging from the top edge; Horizontal stacks them as
        /// rows growing leftward from the right edge.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
           DependencyProperty.Register("Orientation", typeof(System.Windows.Controls.Orientation), typeof(VUVisual),
           new UIPropertyMetadata(System.Windows.Controls.Orientation.Vertical));

        /// <summary>
        /// RenderRectangle replaces the content of this visual on each draw; GetVisualChild and
        /// VisualChildrenCount hand it to WPF.
        /// </summary>
        DrawingVisual m_Visual = new DrawingVisual();

        /// <summary>
        /// Set while RenderRectangle is drawing, so a nested call returns 0 instead of opening a
        /// second drawing context.
        /// </summary>
        Boolean m_Rendering;
        /// <summary>
        /// Becomes true on the first RenderRectangle call that passes its checks; until then
        /// OnRender keeps asking for a draw.
        /// </summary>
        Boolean m_Initialized;

        /// <summary>
        /// Level per channel; starts with four slots and is reallocated only when more than four
        /// channels are set.
        /// </summary>
        private double[] Ratio;
        /// <summary>
        /// Number of bars drawn, which can be lower than Ratio.Length.
        /// </summary>
        private Int32 m_NoChannels = 1;

        /// <summary>
        /// Initialize members
        /// </summary>
        public VUVisual()
        {
            IsSplit2Channel = false;
            Ratio = new double[4];

            AddVisualChild(m_Visual);

            // Ratio starts as zeros, so setting each slot to 1 changes every one and marks the
            // meter for refresh.
            for (int n = 0; n < 4; n++)
            {
                SetVu(n, 1);
            }

            // RenderSize is still zero before layout, so this call returns 0; the first real draw
            // comes later from OnRender, OnLoaded or a size change.
            RenderRectangle();

            Loaded += new System.Windows.RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Width in pixels of each vertical bar slot; it also decides whether vertical bars fit at
        /// all.
        /// </summary>
        public int VuWidth
        {
            get
            {
                return (int)GetValue(VuWidthProperty);
            }
            set
            {
                SetValue(VuWidthProperty, value);
            }
        }

        /// <summary>
        /// Background.
        /// </summary>
        public Brush Background
        {
            get
            {
                return (Brush)GetValue(BackgroundProperty);
            }
            set
            {
                SetValue(BackgroundProperty, value);
            }
        }

        public Brush Foreground
        {
            get
            {
                return (Brush)GetValue(ForegroundProperty);
            }
            set
            {
                SetValue(ForegroundProperty, value);
            }
        }

        public double MuteVisualRange
        {
            get
            {
                return (double)GetValue(MuteVisualRangeProperty);
            }
            set
            {
                SetValue(MuteVisualRangeProperty, value);
            }
        }

        public double MaxVisualRange
        {
            get
            {
                return (double)GetValue(MaxVisualRangeProperty);
            }
            set
            {
                SetValue(MaxVisualRangeProperty, value);
            }
        }

        public System.Windows.Controls.Orientation Orientation
        {
            get
            {
                return (System.Windows.Controls.Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// Write-only; each set resets every level to 1 and redraws.
        /// </summary>
        public Int32 NumChannels
        {
            set
            {
                SetNumChannels(value);
            }
        }

        /// <summary>
        /// When true, vertical mode places channel 0 at the left edge and channel 1 at the right
        /// edge.
        /// </summary>
        public Boolean IsSplit2Channel
        {
            private get;
            set;
        }

        /// <summary>
        /// Until this runs m_Pen is null and DrawRectangle draws no outline. The pen takes the
        /// Background brush current at load, so a later Background change alters the fill but not
        /// the outline.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
            m_Pen = new Pen(Background, 1.0);

            m_requiresRefresh = true;

            RenderRectangle();
        }

        /// <summary>
        /// SetVu accepts only indexes within the Ratio array and returns true only when the value changes. It marks
        /// the meter for refresh but does not redraw; the caller must call RenderRectangle.
        /// </summary>
        public Boolean SetVu(int index, double value)
        {
            Boolean retVal = false;

            // Writing the level a slot already holds returns false and leaves the refresh flag
            // alone, so RenderRectangle can skip the redraw.
            if (index < Ratio.Length && Ratio[index] != value)
            {
                Ratio[index] = value;
                m_requiresRefresh = true;

                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Returns 1 for an index past the end of Ratio; slots inside Ratio but beyond m_NoChannels
        /// still return their stored value.
        /// </summary>
        public double GetRatio(int channel)
        {
            if (channel < Ratio.Length)
            {
                return Ratio[channel];
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Forces the VU to draw in Mono, L/R, 5.0, or otherwise.
        /// Overrides the two-channel audio behavior.
        /// </summary>
        /// <param name="noChannels"></param>
        private void SetNumChannels(Int32 noChannels)
        {
            m_NoChannels = noChannels;

            // With four or fewer channels the four-slot array is kept, so SetVu still accepts
            // indexes up to 3 on a mono meter.
            if (noChannels > 4)
            {
                Ratio = new double[m_NoChannels];
            }

            for (int n = 0; n < m_NoChannels; n++)
            {
                Ratio[n] = 1;
            }

            m_requiresRefresh = true;

            RenderRectangle();
        }

        /// <summary>
        /// Ignores index because m_Visual is the only child.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return m_Visual;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Draws nothing into dc itself; all content goes through m_Visual, so after the first
        /// successful RenderRectangle this override does nothing.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (!m_Initialized)
            {
                RenderRectangle();
            }
        }
        private Pen m_Pen;

        private Boolean m_requiresRefresh = true;

        private void OnSizeChanged(object sender, EventArgs e)
        {
            m_requiresRefresh = true;
            RenderRectangle();
        }

        /// <summary>
        /// Returns 1 after a redraw and 0 when it skips: no pending refresh, zero size, a draw
        /// already running, or a split layout reaching a fourth channel.
        /// </summary>
        public int RenderRectangle()
        {
            if (!m_requiresRefresh)
            {
                return 0;
            }

            if (this.RenderSize.Width <= 0 || this.RenderSize.Height <= 0)
            {
                return 0;
            }

            if (m_Rendering)
            {
                return 0;
            }

            m_Initialized = true;

            using (DrawingContext dc = m_Visual.RenderOpen())
            {
                m_Rendering = true;
                // Entries default to a zero-size Rect at the origin, so a channel left unset below
                // draws with no area.
                Rect[] rectArray = new Rect[m_NoChannels];

                // Example of the fit check below: VuWidth 8 with 4 channels needs a width of at
                // least 32; if the element is narrower, every entry stays a zero-size rectangle.
                if (Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    // Don't draw the bars if there are too many channels for the width.
                    if ((VuWidth * m_NoChannels) <= RenderSize.Width)
                    {
                        for (int nIndex = 0; nIndex < m_NoChannels; nIndex++)
                        {
                            // Get vu width.
                            double vuWidth = VuWidth;

                            // Calculate height.
                            double vuHeight = ((RenderSize.Height - (MuteVisualRange + MaxVisualRange)) * Ratio[nIndex]) +
                                MaxVisualRange;

                            // Example with Height 100, Mute 10, Max 5: level 0.5 gives 85*0.5+5 =
                            // 47.5; level 1 gives 90, which reaches 100-10, so Mute is added and
                            // the bar spans all 100.
                            if (vuHeight >= (RenderSize.Height - MuteVisualRange))
                            {
                                vuHeight += MuteVisualRange;
                            }

                            // Eliminate tiny render of vu.
                            if (Ratio[nIndex] <= 0.001)
                            {
                                // A level of 0.001 or less draws nothing, even though
                                // MaxVisualRange would otherwise give it length.
                                vuHeight = 0;
                            }

                            // Try to create gutter.
                            double gutterWidth = 1;
                            double adjustedVU = 1;
                            // Every bar but the last is one pixel narrower, and all start one
                            // pixel right of their slot: VuWidth 8 with two channels gives x=1 w=7
                            // and x=9 w=8.
                            if (nIndex == m_NoChannels - 1)
                            {
                                // No gutter at end.
                                adjustedVU = 0;
                            }

                            // Create left & right VU.
                            if (IsSplit2Channel && nIndex <= 2)
                            {
                                // Channel 0 starts at x=1 and channel 1 at Width - VuWidth + 1,
                                // which puts it against the right edge; Width 40 with VuWidth 8
                                // gives x=33.
                                rectArray[nIndex] = new Rect(nIndex * (RenderSize.Width - VuWidth) + gutterWidth,
                                    0,
                                    vuWidth - adjustedVU,
                                    vuHeight);
                            }
                            else
                            {
                                if (IsSplit2Channel)
                                {
                                    // The reset after the using block is skipped by this return,
                                    // so m_Rendering is cleared here; m_requiresRefresh stays
                                    // true, and a later call tries again.
                                    m_Rendering = false;
                                    return 0;
                                }
                                // Create mono & 5.0 VU.
                                rectArray[nIndex] = new Rect((vuWidth * nIndex) + gutterWidth,
                                    0,
                                    vuWidth - adjustedVU,
                                    vuHeight);
                            }
                        }
                    }
                }
                else
                {
                    // Horizontal mode has no fit check. Each row is (Height - (channels - 1)) /
                    // channels high, leaving one pixel between rows: Height 50 with 2 channels
                    // gives rows 24.5 high at y 0 and y 25.5.
                    for (int nIndex = 0; nIndex < m_NoChannels; nIndex++)
                    {
                        // Get heights.
                        double heightSansGutter = (RenderSize.Height - (m_NoChannels - 1)) / m_NoChannels;
                        double widthSansGutter = (RenderSize.Width - (MuteVisualRange + MaxVisualRange)) * Ratio[nIndex] +
                            MaxVisualRange;

                        if (widthSansGutter >= (RenderSize.Width - MuteVisualRange))
                        {
                            widthSansGutter += MuteVisualRange;
                        }

                        // Eliminate tiny render of vu.
                        if (Ratio[nIndex] <= 0.001)
                        {
                            widthSansGutter = 0;
                        }

                        // x is Width minus the bar length, so bars grow leftward from the right
                        // edge.
                        rectArray[nIndex] = new Rect(RenderSize.Width - widthSansGutter,
                            ((heightSansGutter + 1) * nIndex),
                            widthSansGutter,
                            heightSansGutter);
                    }
                }

                foreach (Rect rect in rectArray)
                {
                    // Each bar is filled with Background and outlined with m_Pen.
                    dc.DrawRectangle(Background, m_Pen, rect);
                }

                // Cleared only after a full draw, so any early return leaves the refresh pending.
                m_requiresRefresh = false;
            }

            m_Rendering = false;

            return 1;
        }
    }
}
