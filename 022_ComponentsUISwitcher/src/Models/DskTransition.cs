/*
 * Transition settings for a DskModel: effect path and name, forward and reverse audio paths,
 * duration, speed, source index, and reverse and ping-pong flags. Changes to the effect path,
 * source index, speed, reverse and ping-pong flags go through OnChange, which raises Changed with
 * TransitionChangeEventArgs unless the model is loading or nobody listens. Several changes also
 * push state to the model's ShortcutsService when one is present, such as select_fade and
 * toggle_reverse. The reverse and ping-pong callbacks wrap their work in the model's
 * SuspendChanges and ResumeChanges.
 */
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.VideoControls;
using Framework.UI;
using System;
using System.IO;
using System.Windows;

namespace Components.UI.Switcher.Models
{
    internal class DskTransition : FrameworkElement, ITransition
    {
        string _effectPath;
        string _audiopathfwd, _audiopathrev;
        /// <summary>
        /// Starts at -1 until a source index is set.
        /// </summary>
        int _sourceIndex = -1;

        public DskTransition(DskModel dsk)
        {
            Dsk = dsk;
        }

        public event EventHandler<TransitionChangeEventArgs> Changed;

        public DskModel Dsk { get; private set; }


        public string EffectPath
        {
            get { return _effectPath; }
            internal protected set
            {
                // The path is first resolved among the available drives; if that yields null, the
                // given value is kept.
                value = IoPathUtilities.FindFilePathAmongDrives(value) ?? value;
                if (Dsk.ShortcutsService != null)
                {
                    // A null or empty path, a path with no file name, or a file named exactly Fade
                    // counts as a fade; e.g. C:\fx\Fade.bin is a fade, while C:\fx\Wipe.bin sets
                    // EffectName to Wipe.
                    bool isFade = string.IsNullOrEmpty(value) || string.IsNullOrEmpty(Path.GetFileName(value)) || Path.GetFileNameWithoutExtension(value).Equals("Fade");
                    EffectName = isFade ? (string)EffectNameProperty.DefaultMetadata.DefaultValue : Path.GetFileNameWithoutExtension(value);
                    // The two shortcut states are set to opposite values, so exactly one of them
                    // is true.
                    Dsk.ShortcutsService.UpdateState(Dsk, "select_fade", isFade);
                    Dsk.ShortcutsService.UpdateState(Dsk, "select_saved_nonfade_transition", !isFade);
                }

                // EffectName and shortcut state are refreshed even for an unchanged path; only the
                // stored value and Changed are skipped.
                if (_effectPath == value)
                    return;

                _effectPath = value;

                OnChange();
            }
        }

        public static readonly DependencyProperty EffectNameProperty =
            DependencyProperty.Register("EffectName", typeof(string), typeof(DskTransition),
            new PropertyMetadata("Fade"));

        public string EffectName
        {
            get { return (string)GetValue(EffectNameProperty); }
            set { SetValue(EffectNameProperty, value); }
        }

        /// <summary>
        /// The audio paths are plain stores and raise no Changed.
        /// </summary>
        public string AudioPathFwd
        {
            get { return _audiopathfwd; }
            internal protected set
            {
                _audiopathfwd = value;
            }
        }

        public string AudioPathRev
        {
            get { return _audiopathrev; }
            internal protected set
            {
                _audiopathrev= value;
            }
        }

        /// <summary>
        /// Duration has no change callback, so changing it raises no Changed even though the
        /// interface speed depends on it.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(double), typeof(DskTransition), new PropertyMetadata(1d));

        public static readonly DependencyProperty SpeedProperty =
            DependencyProperty.Register("Speed", typeof(double), typeof(DskTransition),
            new PropertyMetadata(SpeedComboControl.SecondsProperty.DefaultMetadata.DefaultValue, DP_SpeedChanged));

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

        double ITransition.Speed
        {
            // Interface consumers see Speed scaled by Duration; e.g. Speed 2 with Duration 1.5
            // gives 3, and with the default Duration of 1 it equals Speed.
            get { return Speed * Duration; }
        }

        public int SourceIndex
        {
            get { return _sourceIndex; }
            // Raises Changed on every set, even when the index is unchanged.
            set
            {
                _sourceIndex = value;

                OnChange();
            }
        }

        public string SourceName { get; internal protected set; }

        public static readonly DependencyProperty ReverseProperty =
              DependencyProperty.Register("Reverse", typeof(bool), typeof(DskTransition), new PropertyMetadata(DP_ReverseChanged));

        public static readonly DependencyProperty PingPongProperty =
            DependencyProperty.Register("PingPong", typeof(bool), typeof(DskTransition), new PropertyMetadata(DP_PingPongChanged));

        /// <summary>
        /// Separate from Dsk.IsLoading, which is the flag OnChange checks.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(DskTransition));

        static void DP_SourceIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DskTransition).OnChange();
        }

        static void DP_SpeedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DskTransition).OnChange();
        }

        /// <summary>
        /// The toggle_reverse shortcut update and Changed run inside one
        /// SuspendChanges/ResumeChanges pair; finally makes ResumeChanges run even if a listener
        /// throws.
        /// </summary>
        static void DP_ReverseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tran = d as DskTransition;
            tran.Dsk.SuspendChanges();
            try
            {
                if (tran.Dsk.ShortcutsService != null)
                    tran.Dsk.ShortcutsService.UpdateState(tran.Dsk, "toggle_reverse", (bool)e.NewValue);
                tran.OnChange();
            }
            finally { tran.Dsk.ResumeChanges(); }
        }

        /// <summary>
        /// Same pattern as DP_ReverseChanged, reported to the shortcut service as
        /// toggle_autoreverse.
        /// </summary>
        static void DP_PingPongChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tran = d as DskTransition;
            tran.Dsk.SuspendChanges();
            try
            {
                if (tran.Dsk.ShortcutsService != null)
                    tran.Dsk.ShortcutsService.UpdateState(tran.Dsk, "toggle_autoreverse", (bool)e.NewValue);        
                tran.OnChange();
            }
            finally { tran.Dsk.ResumeChanges(); }
        }

        public bool Reverse
        {
            get { return (bool)GetValue(ReverseProperty); }
            set { SetValue(ReverseProperty, value); }
        }

        public bool PingPong
        {
            get { return (bool)GetValue(PingPongProperty); }
            set { SetValue(PingPongProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        internal protected void OnChange()
        {
            // No Changed is raised for changes made while the model is loading, and nothing here
            // records them for later.
            if (Dsk.IsLoading)
                return;

            if (Changed == null)
                return;

            Changed(this, new TransitionChangeEventArgs(this, Dsk));
        }

        /// <summary>
        /// Only forwards the name to the select_named_input shortcut state; it neither sets
        /// SourceName nor raises Changed.
        /// </summary>
        internal void SetSourceInternalName(string sourceName)
        {
            if (Dsk.ShortcutsService != null)
                Dsk.ShortcutsService.UpdateState(Dsk, "select_named_input", sourceName);
        }
    }
}
