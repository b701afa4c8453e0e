/*
 * Drives an eight-segment spinner by lowering each segment's opacity a fixed step on every timer
 * tick and wrapping it back to full opacity. Visibility changes start and stop the timer, and
 * hasStarted records whether it should be running. Unloaded stops the timer and detaches the
 * visibility listener. Loaded reattaches the listener, replays any visibility change made while
 * unloaded, and resumes the timer if it was running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Shapes;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for LoadingAnimationTimerControl.xaml
    /// </summary>
    public partial class LoadingAnimationTimerControl : UserControl
    {

        #region Vars
        /// <summary>
        /// True while the spinner should animate; Unloaded leaves it set so that Loaded can resume
        /// the timer.
        /// </summary>
        public bool hasStarted;
        public DispatcherTimer timer;
        /// <summary>
        /// Visibility captured at the last Unloaded; it stays null until the control is first
        /// unloaded.
        /// </summary>
        private Visibility? m_UnloadedVisibility;
        #endregion

        #region Constructor
        public LoadingAnimationTimerControl()
        {
            InitializeComponent();

            System.ComponentModel.DependencyPropertyDescriptor btnDependencyPropertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(LoadingAnimationTimerControl));
            btnDependencyPropertyDescriptor.AddValueChanged(this, new EventHandler(DpVisibilityChangedTimed));

            timer = new DispatcherTimer();
            // The interval is 8/60 of a second, about 133.3 ms, so a segment steps from 1.0 down
            // to 0.0 and back to 1.0 over nine ticks, about 1.2 s.
            timer.Interval = TimeSpan.FromMilliseconds((8.0 / 60.0) * 1000.0);
            timer.Tick += new EventHandler(TimerTick);

            Loaded += OnLoadedTimed;
            Unloaded += OnUnloadedTimed;
        }
        #endregion

        #region OtherMethods
        private void OnLoadedTimed(object sender, RoutedEventArgs e)
        {
            System.ComponentModel.DependencyPropertyDescriptor descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(LoadingAnimationTimerControl));
            // Removing before adding leaves exactly one subscription, because the constructor
            // already added one that the first Loaded would otherwise duplicate.
            descriptor.RemoveValueChanged(this, DpVisibilityChangedTimed);
            descriptor.AddValueChanged(this, DpVisibilityChangedTimed);
            // A visibility change made while unloaded was not observed, so it is applied now.
            if (m_UnloadedVisibility.HasValue && m_UnloadedVisibility != this.Visibility)
                DpVisibilityChangedTimed(this, EventArgs.Empty);
            // Unloaded stopped the timer without clearing hasStarted, so a spinner that was
            // running restarts here.
            if (hasStarted)
                timer.Start();
        }

        private void OnUnloadedTimed(object sender, RoutedEventArgs e)
        {
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(LoadingAnimationTimerControl)).RemoveValueChanged(this, DpVisibilityChangedTimed);
            m_UnloadedVisibility = this.Visibility;
            timer.Stop();
        }

        private void DpVisibilityChangedTimed(object sender, System.EventArgs e)
        {


            // Hidden matches neither branch, so the timer keeps its current state.
            if (this.Visibility == Visibility.Visible && hasStarted == false)
            {
                timer.Start();
                hasStarted = true;
            }   
            else if(this.Visibility == Visibility.Collapsed)
            {
                timer.Stop();
                hasStarted = false;
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {

            Double opacityDifference = (1.0 / 8.0);

            reduceLoop(segment1, opacityDifference);
            reduceLoop(segment2, opacityDifference);
            reduceLoop(segment3, opacityDifference);
            reduceLoop(segment4, opacityDifference);
            reduceLoop(segment5, opacityDifference);
            reduceLoop(segment6, opacityDifference);
            reduceLoop(segment7, opacityDifference);
            reduceLoop(segment8, opacityDifference);
        }


        /// <summary>
        /// Only a result below zero wraps. A segment at 0.125 drops to 0.0 on one tick, and on the
        /// next tick -0.125 becomes 1.0. Because 0.125 is exact in binary, steps that start from a
        /// multiple of it land exactly on 0.0.
        /// </summary>
        public void reduceLoop(Path theobject, Double amount) {
            Double opacityCounter = theobject.Opacity;

            opacityCounter -= amount;

            if (opacityCounter < 0)
            {
                opacityCounter = 1.0;
            }

            theobject.Opacity = opacityCounter;
        }

        #endregion
    }
}
