/*
 * T-bar element tied to a DskModel. Its Position and IsTaking dependency properties keep a derived
 * ShowProgressIndicator flag current, and Position changes raise PositionChanged with the old and
 * new values. Take and TakeAuto raise TakePushed and AutoTakePushed with TBarEventArgs carrying
 * this bar and the model. A rehearsal auto-take hooks a key-up handler on the main window, and
 * releasing Alt removes it and raises RehearsalStopped. When IsTaking turns false while the model
 * holds a transition, the held transition is applied inside a SuspendChanges/ResumeChanges pair.
 */
using Components.UI.Switcher.Interfaces.Models;
using Framework.UI;
using System;
using System.Windows;
using System.Windows.Input;

namespace Components.UI.Switcher.Models
{
    internal class DskTBar : FrameworkElement, ITBar
    {
        bool _isReverse;
        bool _keyupAttached;

        public event EventHandler StatusChanged;
        public event EventHandler<TBarEventArgs> TakePushed;
        public event EventHandler<TBarEventArgs> AutoTakePushed;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler RehearsalStopped;

        /// <summary>
        /// IsTaking changes both recompute the progress indicator and may release a held
        /// transition.
        /// </summary>
        public static DependencyProperty IsTakingProperty = DependencyProperty.Register("IsTaking", typeof(bool), typeof(DskTBar),
            new PropertyMetadata(DP_IsTakingChanged));

        public static DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(double), typeof(DskTBar),
            new PropertyMetadata(DP_PositionChanged));

        /// <summary>
        /// HasTaken has no change callback, so setting it only stores the value.
        /// </summary>
        public static DependencyProperty HasTakenProperty = DependencyProperty.Register("HasTaken", typeof(bool), typeof(DskTBar));

        internal protected DskTBar(DskModel dsk)
        {
            Dsk = dsk;
        }

        public DskModel Dsk { get; private set; }

        public bool HasTaken
        {
            get { return (bool)GetValue(HasTakenProperty); }
            set { SetValue(HasTakenProperty, value); }
        }

        public bool IsTaking
        {
            get { return (bool)GetValue(IsTakingProperty); }
            set { SetValue(IsTakingProperty, value); }
        }

        static void DP_IsTakingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dsk = d as DskTBar;

            // The indicator shows only while the bar sits strictly between 0 and 1 and no take is
            // running; e.g. Position 0.4 with IsTaking going false shows it, while Position 0 or 1
            // hides it.
            dsk.SetValue(ShowProgressIndicatorProperty, dsk.Position > 0 && dsk.Position < 1 && !(bool)e.NewValue);

            // Only the falling edge of IsTaking releases a hold; the flag is cleared before
            // updating so the held transition is applied once, and finally makes ResumeChanges run
            // even if UpdateTransition throws.
            if ((bool)e.NewValue == false && dsk.Dsk._isTransitionOnHold)
            {
                dsk.Dsk._isTransitionOnHold = false;
                dsk.Dsk.SuspendChanges();
                try
                {
                    dsk.Dsk.UpdateTransition(dsk.Dsk.PresetIndex, false);
                }
                finally { dsk.Dsk.ResumeChanges(); }
            }
        }


        /// <summary>
        /// A plain field rather than a dependency property, so setting it triggers no callback or
        /// binding update.
        /// </summary>
        public bool IsReverse
        {
            get { return _isReverse; }
            set { _isReverse = value; }
        }

        public double Position
        {
            get { return (double)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        static void DP_PositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dsk = d as DskTBar;

            // Same rule as in DP_IsTakingChanged, evaluated with the new position and the current
            // IsTaking, so whichever of the two changes last decides the indicator.
            dsk.SetValue(ShowProgressIndicatorProperty, (double)e.NewValue > 0 && (double)e.NewValue < 1 && !dsk.IsTaking);

            // A move from 0.25 to 0.5 reaches listeners as old 0.25 and new 0.5.
            var ev = new PositionChangedEventArgs((double)e.OldValue, (double)e.NewValue);

            if (dsk.PositionChanged != null)
                dsk.PositionChanged(dsk, ev);
        }

        protected virtual void OnStatusChanged()
        {
            if (StatusChanged == null)
                return;

            StatusChanged(this, new EventArgs());
        }

        protected virtual void OnTakePushed(bool createdByDelegate = false)
        {
            if (TakePushed == null)
                return;

            TakePushed(this, new TBarEventArgs(this, Dsk) { CreatedByDelegate = createdByDelegate });
        }

        protected virtual void OnAutoTakePushed(bool rehearsal, bool createdByDelegate = false)
        {
            // With no subscriber this returns before the rehearsal key handler is attached, so
            // nothing listens for Alt either.
            if (AutoTakePushed == null)
                return;

            if (rehearsal && !_keyupAttached)
            {
                // The handler stays on the main window until an Alt release calls StopRehearsal.
                Keyboard.AddKeyUpHandler(Application.Current.MainWindow, AltUp);
            }

            AutoTakePushed(this, new TBarEventArgs(this, Dsk) { Rehearsal = rehearsal, CreatedByDelegate = createdByDelegate });
        }

        internal protected void Take(bool createdByDelegate = false)
        {
            OnTakePushed(createdByDelegate);
        }

        private void StopRehearsal()
        {
            // A new delegate over the same method compares equal, so this removes the handler
            // added in OnAutoTakePushed.
            Keyboard.RemoveKeyUpHandler(Application.Current.MainWindow, new KeyEventHandler(AltUp));
            _keyupAttached = false;
            if (RehearsalStopped != null)
                RehearsalStopped(this, new EventArgs());
        }

        private void AltUp(object sender, KeyEventArgs e)
        {
            // Alt is reported as Key.System with the real key in SystemKey, so both are checked;
            // either Alt key ends the rehearsal.
            if (e.Key == Key.System)
            {
                if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
                    StopRehearsal();
            }
        }

        internal protected void TakeAuto(bool rehearsal, bool createdByDelegate = false)
        {
            OnAutoTakePushed(rehearsal, createdByDelegate);
        }

        /// <summary>
        /// Within this class it is written only by the Position and IsTaking change callbacks.
        /// </summary>
        public static readonly DependencyProperty ShowProgressIndicatorProperty =
            DependencyProperty.Register("ShowProgressIndicator", typeof(bool), typeof(DskTBar));
    }
}
